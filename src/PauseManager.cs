/*
 * Pause panel for a running game. Start caches the sound and music buttons, applies the stored
 * settings and hides the panel. show reactivates it and fills the tutorial steps for the mode in
 * gameInfo. Resume hides the panel and resumes play. Menu resumes, saves, deactivates GameManager
 * and switches to Home. Restart resumes after clearing the saved game for the mode and then
 * reloads GamePlay. The sound and music toggles work like the home screen's, but without a click
 * sound.
 */
using UnityEngine;

public class PauseManager : MonoBehaviour {

	public static PauseManager instance {get; private set;}
	
	/// <summary>
	/// Supplies the game mode that show and onRestartClick use.
	/// </summary>
	public GameInfo gameInfo;
	private bool soundStatus;
	private bool musicStatus; 
	private UIButton soundButton;
	private UIButton musicButton;
	
	private void Awake (){
		instance = this;
	}
	
	// Use this for initialization
	private void Start () {
		SoundManager.instance.PlayMusic(0, 1);
		
		// Both lookups expect child objects at Buttons/SoundButton and Buttons/MusicButton under
		// this panel.
		soundButton = transform.FindChild ("Buttons").FindChild ("SoundButton").gameObject.GetComponent<UIButton>();
		musicButton = transform.FindChild ("Buttons").FindChild ("MusicButton").gameObject.GetComponent<UIButton>();
		
		soundStatus = SettingManager.instance.getSound(false);
		musicStatus = SettingManager.instance.getMusic(false);
		setSoundStatus(soundStatus);
		setMusicStatus(musicStatus);
		gameObject.SetActive(false);
	}

	public void show (){
		// Step numbers run from 1, so step i reads titles[i-1]; e.g. i = 3 in arcade pairs
		// "tutorial_arcade_step3" with the Bomb Shape title. Each loop's bound matches its array
		// length, 5 or 3, and any other mode only clears the old steps.
		int i=0;
		gameObject.SetActive(true);
		TutorialStepManager.hideAll();
		switch (gameInfo.gameMode){
		case GameManager.GameMode.ARCADE:
			string[] titles = {"Swipe to move ALL the shapes TOGETHER and add more shapes.", "Try to MATCH 3 from the same color until no more moves.", "Match 4 or more shapes to create a Special Shape!", "Match an L or T match to create Bomb Shape.", "Use Items when you are going to lose."};
			for (i=1;i<=5;i++){
				TutorialStepManager step = TutorialStepManager.Spawn("TutorialStep"+i);
				step.setData("tutorial_arcade_step" + i, titles[i-1]);
			}
			break;
		case GameManager.GameMode.SURVIVAL:
			titles = new string[]{"The progress bar is decreased OVER TIME.", "Game is over when the progress bar is reach to zero.", "Fill progress bar by matching 3 or more shapes."};
			for (i=1;i<=3;i++){
				TutorialStepManager step = TutorialStepManager.Spawn("TutorialStep"+i);
				step.setData("tutorial_survival_step" + i, titles[i-1]);
			}
			break;
		case GameManager.GameMode.CRUSH:
			titles = new string[]{"There are 3 levels of  BLOCKS.", "Clear the BLOCKS by matching 3 or more shapes.", "NO MORE MOVES means game is over."};
			for (i=1;i<=3;i++){
				TutorialStepManager step = TutorialStepManager.Spawn("TutorialStep"+i);
				step.setData("tutorial_crush_step" + i, titles[i-1]);
			}
			
			break;
		}
	}
	
	private void setSoundStatus(bool status){
		if (status) {
			soundButton.normalSprite = "icon_sound_on";
			SoundManager.instance.ResumeSound();
		}else{
			soundButton.normalSprite = "icon_sound_off";
			SoundManager.instance.StopSound();
		}
	}
	
	private void setMusicStatus(bool status){
		if (status) {
			musicButton.normalSprite = "icon_music_on";
			SoundManager.instance.ResumeMusic();
		}else{
			musicButton.normalSprite = "icon_music_off";
			SoundManager.instance.StopMusic();
		}
	}

	public void onResumeClick (){
		SoundManager.instance.PlaySound(17, false, 1);
		gameObject.SetActive(false);
		GameManager.instance.resumeGame();
	}
	
	public void onMenuClick (){
		SoundManager.instance.PlaySound(17, false, 1);
		// Unlike restart, the current game is saved before returning to Home.
		GameManager.instance.resumeGame();
		GameManager.instance.saveGame();
		GameManager.instance.gameObject.SetActive(false);
		MainController.SwitchScene("Home");
	}
	
	public void onRestartClick (){
		SoundManager.instance.PlaySound(17, false, 1);
		// The mode's saved game is dropped before GamePlay reloads.
		SettingManager.instance.clearSaveGame(gameInfo.gameMode);
		GameManager.instance.resumeGame();
		GameManager.instance.gameObject.SetActive(false);
		MainController.SwitchScene("GamePlay");
	}
	
	public void onSoundButtonClick(){
		soundStatus = !soundStatus;
		SettingManager.instance.setSound(soundStatus);
		setSoundStatus(soundStatus);
	}
	
	public void onMusicButtonClick(){
		musicStatus = !musicStatus;
		SettingManager.instance.setMusic(musicStatus);
		setMusicStatus(musicStatus);
	}
}
