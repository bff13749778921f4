/*
 * Drives the game-mode selection panel. Awake publishes the singleton and Start hides the panel.
 * The first call to show spawns three mode buttons, and every call to show animates each button
 * along its own list of positions. A mode's click method plays a sound and opens the tutorial for
 * that mode. Its callback hides the other two buttons and selects the chosen one, then 2.8 seconds
 * later stores the mode on the main controller and loads the GamePlay scene.
 */
using UnityEngine;

public class SelectModeManager : MonoBehaviour
{
    private SoundManager soundScript;
	private SettingManager settingScript;
	private GameManager gameManager;

	/// <summary>
	/// Set in Awake, which runs before Start deactivates the object, so the reference stays valid
	/// while the panel is hidden.
	/// </summary>
	public static SelectModeManager instance { get; private set; }

	private HomeButtonManager arcadeModeButton;
	private HomeButtonManager crushModeButton;
	private HomeButtonManager survivalModeButton;

	private void Awake() {
		instance = this;
	}

	void Start ()
	{
		this.gameObject.SetActive (false);
	}

	void Init ()
	{
		arcadeModeButton = HomeButtonManager.Spawn ("ArcadeMode", false);
		crushModeButton = HomeButtonManager.Spawn ("CrushMode", false);
		survivalModeButton = HomeButtonManager.Spawn ("SurvivalMode", false);
	}

	public void show ()
	{
		SoundManager.instance.PlaySound(SoundManager.SOUND_TYPE.EXPLODE,false);
		this.gameObject.SetActive (true);
		// Init spawns all three buttons together, so checking only the arcade button is enough to
		// tell whether spawning has happened.
		if (arcadeModeButton == null) {
			Init ();
		}

		// Each array is the path passed to showModeButtons; the arcade and survival hide paths in
		// commonModeButtonClickProcess list these same points in reverse order.
		Vector3[] arcadePositions = new Vector3[] {
			new Vector3 (500, -370),
			new Vector3(0, -300),
			new Vector3(-100, 0),
			new Vector3(0, 120)
		};
		arcadeModeButton.showModeButtons (arcadePositions);

		Vector3[] crushPositions = new Vector3[]{
			new Vector3(290, 700),
			new Vector3(120, -70),
			new Vector3(-170, -130)
		};
		crushModeButton.showModeButtons (crushPositions);

		Vector3[] survivalPosition = new Vector3[]{
			new Vector3(-490, 370),
			new Vector3(-200, -90),
			new Vector3(170, -130)
		};
		survivalModeButton.showModeButtons (survivalPosition);
	}

	public void arcadeModeButtonClick ()
	{
		SoundManager.instance.PlaySound(SoundManager.SOUND_TYPE.INGAME,false);
		TutorialManager.instance.show (GameManager.GameMode.ARCADE);
	}

	public void arcadeModeButtonCallback ()
	{
		commonModeButtonClickProcess (arcadeModeButton);
		// Invoke looks the method up by its name string, so renaming loadArcadeMode stops the
		// scene load without a compile error.
		Invoke ("loadArcadeMode", 2.8f);
	}

	private void loadArcadeMode ()
	{
		MainController.mainController.gameMode = GameManager.GameMode.ARCADE;
		MainController.SwitchScene ("GamePlay");
	}

	//Crush Mode

	public void crushModeButtonClick ()
	{
		SoundManager.instance.PlaySound(SoundManager.SOUND_TYPE.INGAME,false);
		TutorialManager.instance.show (GameManager.GameMode.CRUSH);
	}

	public void crushModeButtonCallback ()
	{
		commonModeButtonClickProcess (crushModeButton);
		Invoke ("loadCrushMode", 2.8f);
	}

	private void loadCrushMode ()
	{
		MainController.mainController.gameMode = GameManager.GameMode.CRUSH;
		MainController.SwitchScene ("GamePlay");
	}

	//Survival Mode

	public void survivalModeButtonClick ()
	{
		SoundManager.instance.PlaySound(SoundManager.SOUND_TYPE.INGAME,false);
		TutorialManager.instance.show (GameManager.GameMode.SURVIVAL);
	}

	public void survivalModeButtonCallback ()
	{
		commonModeButtonClickProcess (survivalModeButton);
		Invoke ("loadSurvivalMode", 2.8f);
	}

	private void loadSurvivalMode ()
	{
		MainController.mainController.gameMode = GameManager.GameMode.SURVIVAL;
		MainController.SwitchScene ("GamePlay");
	}

	//Common Control

	private void commonModeButtonClickProcess (HomeButtonManager excludeButton)
	{
		SoundManager.instance.PlaySound(SoundManager.SOUND_TYPE.DYING,false);
		if (excludeButton != arcadeModeButton) {
			Vector3[] arcadePositions = new Vector3[] {
				new Vector3(0, 120),
				new Vector3(-100, 0),
				new Vector3(0, -300),
				new Vector3(500, -370)
			};

			arcadeModeButton.hideModeButtons (arcadePositions);
		}

		if (excludeButton != survivalModeButton) {
			Vector3[] survivalPositions = new Vector3[]{
				new Vector3(170, -130),
				new Vector3(-200, -90),
				new Vector3(-490, 370)
			};
			survivalModeButton.hideModeButtons (survivalPositions);
		}

		if (excludeButton != crushModeButton) {
			Vector3[] crushPositions = new Vector3[]{
				new Vector3(-170, -130),
				new Vector3(120, -70),
				new Vector3(290, 600)
			};
			crushModeButton.hideModeButtons (crushPositions);
		}

		excludeButton.selectMode ();
		HomeController.instance.hideAllButtons (0.3f);
	}

	public void setAllButtonsStatus (bool status)
	{
		// Before show has run Init the buttons are null, and then the call does nothing.
		if (arcadeModeButton == null || survivalModeButton == null || crushModeButton == null) {
			return;
		}
		Utils.SetColliderStatus (arcadeModeButton.gameObject, status);
		Utils.SetColliderStatus (survivalModeButton.gameObject, status);
		Utils.SetColliderStatus (crushModeButton.gameObject, status);
	}
}
