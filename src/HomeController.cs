/*
 * Builds and runs the home screen. Start caps the frame rate, stretches the NGUI root for tall
 * screens, hides the object and schedules Init, which spawns the logo and buttons and reveals them
 * one after another. While the object is active, Escape opens an exit confirmation and disables
 * the colliders on this screen and the mode selector until the answer is No. The sound and music
 * toggles each keep a local flag, store it through SettingManager, swap the button sprite and stop
 * or resume playback. buttonArray is only filled by Init, so hideAllButtons and
 * setAllButtonsStatus depend on Init having run.
 */
using UnityEngine;

public class HomeController : MonoBehaviour {
	
	public static HomeController instance {get; private set;}
	
	/// <summary>
	/// Delay in seconds between Start and Init.
	/// </summary>
	private const float START_WAIT_TIME = 0.5f;
	private HomeButtonManager gameLogo;
	private HomeButtonManager playButton;
	private HomeButtonManager leaderBoardButton;
	private HomeButtonManager archivementButton;
	private HomeButtonManager musicButton;
	private HomeButtonManager soundButton;
	private HomeButtonManager twitterButton;
	/// <summary>
	/// Order here sets the reveal and hide stagger order; Init builds it.
	/// </summary>
	private HomeButtonManager[] buttonArray;
	private bool soundStatus;
	private bool musicStatus; 
	public GameObject root;
	
	private void Awake (){
		instance = this;
	}
	
	private void Start () {
		Application.targetFrameRate = 60;
		
		float screen_height = Screen.height*1.0f;
		float screen_width = Screen.width*1.0f;
		// Height-to-width ratio; a 1080x1920 screen gives about 1.78, above 1.5, so manualHeight
		// becomes ceil(640*1920/1080) = 1138, while a 2:3 screen (exactly 1.5) keeps the root's
		// own setting.
		float rate = (screen_height/screen_width);
		if (rate > 1.5f){
			UIRoot ui_root = root.GetComponent<UIRoot>();
			ui_root.manualHeight = Mathf.CeilToInt(640f*screen_height/screen_width);
		}
		
		// Without GPG the leaderboard anchor is hidden, and Init also leaves the leaderboard and
		// achievement buttons out of buttonArray.
		if (!GameCenterManager.instance.isEnableGPG){
			transform.FindChild("LeaderboardTopLeft").gameObject.SetActive(false);
		}
		
		gameObject.SetActive(false);
		Invoke("Init", START_WAIT_TIME);
		AdmobAd.instance.hideAllAd();
	}
	
	private void Update(){
		if (Input.GetKeyDown(KeyCode.Escape)){
			// Escape is ignored while the mode popup is open, because that popup has already
			// disabled these buttons and re-enables them itself when it closes.
			if (TutorialManager.instance.gameObject.activeSelf){
				return;
			}
			
			setAllButtonsStatus(false);
			SelectModeManager.instance.setAllButtonsStatus(false);
			
			// YES quits and NO re-enables both screens' buttons; any other answer leaves the
			// colliders disabled.
			PopupController.instance.showConfirm ("Do you want to exit?",
				delegate(PopupController.PopupButtons buttons){
					if (buttons == PopupController.PopupButtons.YES){
						SoundManager.instance.PlaySound(1, false, 1);
						Application.Quit();
					}
					
					if (buttons == PopupController.PopupButtons.NO){
						SoundManager.instance.PlaySound(1, false, 1);
						setAllButtonsStatus(true);
						SelectModeManager.instance.setAllButtonsStatus(true);
					}
				}
			);
		}
	}
	
	private void Init (){
		SoundManager.instance.PlayMusic(0, 1);
		SoundManager.instance.PlaySound(0, false, 1);
		gameLogo = HomeButtonManager.Spawn("GameLogo", false);
		playButton = HomeButtonManager.Spawn("PlayButton", false);
		leaderBoardButton = HomeButtonManager.Spawn("LeaderboardIcon", false);
		archivementButton = HomeButtonManager.Spawn("AchivementIcon", false);
		musicButton = HomeButtonManager.Spawn("MusicButton", false);
		soundButton = HomeButtonManager.Spawn("SoundButton", false);
		twitterButton = HomeButtonManager.Spawn("TwitterIcon", false);
		
		gameObject.SetActive(true);
		gameLogo.showGameLogo();
		// Each button appears 0.6 + 0.2*i seconds after Init with a matching sound, so six buttons
		// appear at 0.6, 0.8 and so on up to 1.6 s. Without GPG only four are revealed, and the
		// spawned leaderboard and achievement buttons stay hidden.
		buttonArray = new HomeButtonManager[]{playButton,leaderBoardButton, archivementButton, musicButton, soundButton, twitterButton};
		if (!GameCenterManager.instance.isEnableGPG){
			buttonArray = new HomeButtonManager[]{playButton, musicButton, soundButton, twitterButton};
		}
		for (int i=0;i<buttonArray.Length;i++){
			buttonArray[i].showCommonButtonWithDelay(0.6f+0.2f*i);
			SoundManager.instance.PlaySoundPending(6, 0.6f+0.2f*i);
		}
		
		// The stored flags are applied at once so the sprites and playback match the saved
		// settings from the first frame.
		soundStatus = SettingManager.instance.getSound(false);
		musicStatus = SettingManager.instance.getMusic(false);
		setSoundStatus(soundStatus);
		setMusicStatus(musicStatus);
	}
	
	/// <summary>
	/// The sprite and the playback state change together, so the icon always reflects whether
	/// sounds are playing.
	/// </summary>
	private void setSoundStatus(bool status){
		UIButton buttonComponent = soundButton.gameObject.GetComponent<UIButton>();
		if (status) {
			buttonComponent.normalSprite = "icon_sound_on";
			SoundManager.instance.ResumeSound();
		}else{
			buttonComponent.normalSprite = "icon_sound_off";
			SoundManager.instance.StopSound();
		}
	}
	
	private void setMusicStatus(bool status){
		UIButton buttonComponent = musicButton.gameObject.GetComponent<UIButton>();
		if (status) {
			buttonComponent.normalSprite = "icon_music_on";
			SoundManager.instance.ResumeMusic();
		}else{
			buttonComponent.normalSprite = "icon_music_off";
			SoundManager.instance.StopMusic();
		}
	}
	
	public void playButtonPress(){
		SoundManager.instance.PlaySound(1, false, 1);
		// The play collider is switched off so the button cannot fire again during the 0.6 s
		// before the mode selector opens.
		playButton.hideCommonButton();
		Utils.SetColliderStatus(playButton.gameObject, false, null);
		gameLogo.hideGameLogo();
		Invoke("onPlayButtonPressCompleted", 0.6f);
	}
	
	private void onPlayButtonPressCompleted(){
		SelectModeManager.instance.show();
	}
	
	/// <summary>
	/// Hides buttons in array order with 0.2 s between them, and each sound plays 0.2 s after its
	/// button; with delayTime 0.5 the buttons go at 0.5, 0.7, ... and the sounds at 0.7, 0.9, ....
	/// </summary>
	public void hideAllButtons (float delayTime=0){
		for (int i=0;i<buttonArray.Length;i++){
			buttonArray[i].hideCommonButtonWithDelay(delayTime+0.2f*i);
			SoundManager.instance.PlaySoundPending(6, delayTime+0.2f*i+0.2f);
		}
	}
	
	/// <summary>
	/// Only switches colliders, so the buttons stay visible but ignore input while false.
	/// </summary>
	public void setAllButtonsStatus (bool status){
		for (int i=0;i<buttonArray.Length;i++){
			Utils.SetColliderStatus(buttonArray[i].gameObject, status, null);
		}
		
	}
	
	public void onSoundButtonClick(){
		SoundManager.instance.PlaySound(1, false, 1);
		// The flag is flipped first, then stored, then applied, so the stored value and the sprite
		// always agree.
		soundStatus = !soundStatus;
		SettingManager.instance.setSound(soundStatus);
		setSoundStatus(soundStatus);
	}
	
	public void onMusicButtonClick(){
		SoundManager.instance.PlaySound(1, false, 1);
		musicStatus = !musicStatus;
		SettingManager.instance.setMusic(musicStatus);
		setMusicStatus(musicStatus);
	}
	
	public void onLeaderboardButtonClick(){
		SoundManager.instance.PlaySound(1, false, 1);
		GameCenterManager.instance.showAllLeaderboards();
	}
	
	public void onAchivementButtonClick(){
		SoundManager.instance.PlaySound(1, false, 1);
		GameCenterManager.instance.showAchivement();
	}
	
	public void onTwitterButtonClick(){
		SoundManager.instance.PlaySound(1, false, 1);
		Application.OpenURL("https://twitter.com/intent/tweet?text=Moove%20Blitz%20-%20Checkout%20and%20enjoy%20this%20additive%20board%20game%20at&url=https://game.example/app");
	}
}
