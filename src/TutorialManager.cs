/*
 * Mode details popup on the home screen. Start spawns the panel, New, Continue and Close buttons
 * and caches the title and objective labels, then hides itself. show(mode) lays out the buttons by
 * whether a save exists, disables the home and selector buttons, fills the labels and steps after
 * 0.6 s and reveals Close at 0.8 s. Close, New and Continue all run clearData, wait 0.6 s, then
 * either re-enable the home buttons or pass the stored mode to the matching SelectModeManager
 * callback.
 */
using UnityEngine;

public class TutorialManager : MonoBehaviour {
	public static TutorialManager instance {get; private set;}
	private const float POPUP_TIME = 0.5f;
	
	private HomeButtonManager panel;
	private HomeButtonManager newButton;
	private HomeButtonManager continueButton;
	private HomeButtonManager closeButton;
	/// <summary>
	/// Set by show and read by the delayed showModeData and onButtonClickFinished.
	/// </summary>
	private GameManager.GameMode selectedGameMode;
	private UILabel title;
	private UILabel objective;
	
	private void Awake (){
		instance = this;
	}
	
	public void Init (){
	}
	
	// Update is called once per frame
	private void Update () {
	}
	
	private void Start(){
		panel = HomeButtonManager.Spawn("ModeBackground", true);
		newButton = HomeButtonManager.Spawn("ButtonNew", true);
		continueButton = HomeButtonManager.Spawn("ButtonContinue", true);
		closeButton = HomeButtonManager.Spawn("ButtonClose", false);
		
		title = transform.FindChild("ModePanel").FindChild("Title").gameObject.GetComponent<UILabel>();
		objective = transform.FindChild("ModePanel").FindChild("Objective").gameObject.GetComponent<UILabel>();
		
		gameObject.SetActive(false);
	}
	
	public void show(GameManager.GameMode mode){
		SoundManager.instance.PlaySound(2, false, 1);
		gameObject.SetActive(true);
		panel.showCommbonButton();
		
		// With a save, New moves to x = -120 beside Continue. Without one, New is centred at x = 0
		// and Continue is deactivated.
		if (SettingManager.instance.hasSaveGame(mode)){
			newButton.gameObject.transform.localPosition = new Vector3(-120, 0);
			continueButton.showCommbonButton();
		}else{
			newButton.gameObject.transform.localPosition = new Vector3(0, 0);
			continueButton.gameObject.SetActive(false);
		}
		newButton.showCommbonButton();
		
		selectedGameMode = mode;
		Invoke("showModeData", 0.6f);
		
		closeButton.showCommonButtonWithDelay(0.8f);
		
		// The buttons behind the popup stay disabled until close runs.
		HomeController.instance.setAllButtonsStatus(false);
		SelectModeManager.instance.setAllButtonsStatus(false);
	}
	
	private void showModeData(){
		// The title is the enum name, e.g. ARCADE.
		title.text = selectedGameMode.ToString();
		Utils.FadeIn(objective.gameObject, 0.2f, 1f, 0f);
		TutorialStepManager.hideAll();
		int i=0;
		string[] titles;
		
		Transform scroll = transform.FindChild("ModePanel").FindChild("ScrollWrapper");
		// The scroll view is reset each time, so every opening starts the step list at the same
		// position.
		scroll.localPosition = new Vector3(0,0);
		UIPanel panelComponent = scroll.gameObject.GetComponent<UIPanel>();
		panelComponent.clipOffset = new Vector2(0f, -110f);
		switch (selectedGameMode){
		case GameManager.GameMode.ARCADE:
			objective.text = "Score as many points as possible until no more moves.";
			titles = new string[]{"Swipe to move ALL the shapes TOGETHER and add more shapes.", "Try to MATCH 3 from the same color until no more moves.", "Match 4 or more shapes to create a Special Shape!", "Match an L or T match to create Bomb Shape.", "Use Items when you are going to lose."};
			// Steps are 1-based, so step i uses titles[i-1] and the key "tutorial_<mode>_step" +
			// i; the arcade mode gets 5 steps and the others 3.
			for (i=1;i<=5;i++){
				TutorialStepManager step = TutorialStepManager.Spawn("TutorialStep"+i);
				step.setData("tutorial_arcade_step" + i, titles[i-1]);
			}
			break;
		case GameManager.GameMode.SURVIVAL:
			objective.text = "Fill the progress bar until the time run out.";
			titles = new string[]{"The progress bar is decreased OVER TIME.", "Game is over when the progress bar is reach to zero.", "Fill progress bar by matching 3 or more shapes."};
			for (i=1;i<=3;i++){
				TutorialStepManager step = TutorialStepManager.Spawn("TutorialStep"+i);
				step.setData("tutorial_survival_step" + i, titles[i-1]);
			}
			break;
		case GameManager.GameMode.CRUSH:
			objective.text = "Clear ALL the BLOCKS.";
			titles = new string[]{"There are 3 levels of  BLOCKS.", "Clear the BLOCKS by matching 3 or more shapes.", "NO MORE MOVES means game is over."};
			for (i=1;i<=3;i++){
				TutorialStepManager step = TutorialStepManager.Spawn("TutorialStep"+i);
				step.setData("tutorial_crush_step" + i, titles[i-1]);
			}
			break;
		}
	}
	
	private void clearData(){
		// Cancelling here keeps a close within the first 0.6 s from filling the labels after they
		// were cleared.
		CancelInvoke("showModeData");
		closeButton.CancelInvoke("showCommbonButton");
		title.text = string.Empty;
		objective.text = string.Empty;
		TutorialStepManager.hideAll();
		closeButton.hideCommonButton();
		newButton.hideCommonButton();
		continueButton.hideCommonButton();
		panel.hideCommonButton();
	}
	
	public void onCloseButtonClick(){
		SoundManager.instance.PlaySound(1, false, 1);
		clearData();
		SoundManager.instance.PlaySoundPending(3, 0.3f);
		// Re-enables the home and selector buttons only after the 0.6 s hide animation.
		Invoke("close", 0.6f);
	}
	
	private void close(){
		gameObject.SetActive(false);
		HomeController.instance.setAllButtonsStatus(true);
		SelectModeManager.instance.setAllButtonsStatus(true);
	}
	
	public void onNewButtonClick(){
		SoundManager.instance.PlaySound(1, false, 1);
		// New discards the mode's saved game before the handoff, while Continue keeps it.
		SettingManager.instance.clearSaveGame(selectedGameMode);
		clearData();
		
		SoundManager.instance.PlaySoundPending(3, 0.3f);
		Invoke("onButtonClickFinished", 0.6f);
		
	}
	
	public void onContinueButtonClick(){
		SoundManager.instance.PlaySound(1, false, 1);
		clearData();
		SoundManager.instance.PlaySoundPending(3, 0.3f);
		Invoke("onButtonClickFinished", 0.6f);
	}
	
	private void onButtonClickFinished(){
		gameObject.SetActive(false);
		// Any mode without a case here just closes the popup.
		switch(selectedGameMode){
		case GameManager.GameMode.ARCADE:
			SelectModeManager.instance.arcadeModeButtonCallback();
			break;
		case GameManager.GameMode.SURVIVAL:
			SelectModeManager.instance.survivalModeButtonCallback();
			break;
		case GameManager.GameMode.CRUSH:
			SelectModeManager.instance.crushModeButtonCallback();
			break;
		}
	}
}
