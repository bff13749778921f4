/*
 * Drives the home screen through the Play harness with player commands (waits, clicks, back), then
 * checks which objects exist, which buttons can be clicked, sprite names and the console log
 * captured in output. The wait times mark when the logo, the Play button and the service icons
 * have appeared. said reads that log, and restart clears it and starts the player again on the
 * same prefs file, so saved settings and games carry into the second run.
 */
using UnityEngine;
using Xunit;

public class HomeTests : Play
{
	/// <summary>
	/// Holds everything written since the test began or since the last restart, so Contains can
	/// also match earlier lines.
	/// </summary>
	string said() { return output.ToString(); }

	/// <summary>
	/// find gives null when no active object of that name has a UISprite, so this throws for an
	/// absent sprite.
	/// </summary>
	static string sprite(string name) { return find<UISprite>(name).spriteName; }

	/// <summary>
	/// The log is cleared first so later assertions cannot match lines from the first run; reusing
	/// the prefs path from the constructor keeps the saved toggles and games.
	/// </summary>
	void restart()
	{
		output.GetStringBuilder().Clear();
		Player.Start(false, prefs, 1);
	}

	[Fact]
	public void StartShowsTheLogoThenTheButtonsOneByOneWithTheSavedSoundAndMusic()
	{
		SettingManager.instance.setMusic(true);
		SettingManager.instance.setSound(true);
		// At 0.6 s the logo is up but the Play button is not, and with both toggles on, music
		// index 0 and sound index 0 have played.
		run("wait 0.6");
		Assert.NotNull(find<UISprite>("GameLogo"));
		Assert.Null(find<UIButton>("PlayButton"));
		Assert.Contains("play music0", said());
		Assert.Contains("play sound0", said());
		run("wait 0.6");
		Assert.True(clickable("PlayButton"));
		Assert.Null(find<UIButton>("TwitterIcon"));
		run("wait 1");
		Assert.True(clickable("TwitterIcon"));
	}

	[Fact]
	public void SoundAndMusicTogglesAreSavedFollowedAndKeptAfterARestart()
	{
		// A fresh prefs file starts with music off, so clicking an icon must log no line tagged
		// [audio].
		run("wait 2.5", "click TwitterIcon");
		Assert.DoesNotContain("[audio]", said());
		Assert.Equal("icon_music_off", sprite("MusicButton"));
		// Turning both on and then clicking an icon logs music index 0 and sound index 1.
		run("click MusicButton", "click SoundButton", "click TwitterIcon");
		Assert.Contains("play music0", said());
		Assert.Contains("play sound1", said());
		// After the restart the saved toggles must be applied again: music plays and both icons
		// show on.
		restart();
		run("wait 2.5");
		Assert.Contains("play music0", said());
		Assert.Equal("icon_music_on", sprite("MusicButton"));
		Assert.Equal("icon_sound_on", sprite("SoundButton"));
		run("click MusicButton");
		Assert.Contains("stop music0", said());
		Assert.Equal("icon_music_off", sprite("MusicButton"));
		Assert.False(SettingManager.instance.getMusic(true));
	}

	[Fact]
	public void ServiceButtonsReachTheirServiceAndLeaderboardsHideWithoutSignIn()
	{
		// The Play constructor turns isEnableGPG on, so both game-service icons are present and
		// each logs its call.
		run("wait 2.5", "click TwitterIcon", "click LeaderboardIcon", "click AchivementIcon");
		Assert.Contains("OpenURL https://twitter.com/intent/tweet", said());
		Assert.Contains("GameCenterManager: showAllLeaderboards()", said());
		Assert.Contains("GameCenterManager: showAchivement()", said());
		// Turned off before restart, so the new home screen is built without the leaderboard and
		// achievement icons.
		GameCenterManager.instance.isEnableGPG = false;
		restart();
		run("wait 1.8");
		Assert.Null(find<UIButton>("LeaderboardIcon"));
		Assert.Null(find<UIButton>("AchivementIcon"));
		Assert.True(clickable("TwitterIcon"));
	}

	/// <summary>
	/// Checks one mode popup: the first tutorial image comes from the lowered title, e.g. "CRUSH"
	/// gives "tutorial_crush_step1". Continue is clickable only when saved is true, and the mode
	/// button stays disabled until the popup closes.
	/// </summary>
	void popup(string mode, string title, string objective, int steps, bool saved)
	{
		run("click " + mode, "wait 1.5");
		Assert.Equal(title, text("Title"));
		Assert.StartsWith(objective, text("Objective"));
		Assert.Equal("tutorial_" + title.ToLower() + "_step1", sprite("Image"));
		int shown = 0;
		// Only TutorialStep1 to TutorialStep5 are looked up, so at most five steps are counted.
		for (int i = 1; i <= 5; i++) if (find<TutorialStepManager>("TutorialStep" + i) != null) shown++;
		Assert.Equal(steps, shown);
		Assert.Equal(saved, clickable("ButtonContinue"));
		Assert.False(clickable(mode));
		run("click ButtonClose", "wait 1");
		Assert.Null(find<UILabel>("Objective"));
		Assert.True(clickable(mode));
	}

	[Fact]
	public void ModesFlyInAndEachOpensItsPopupUntilClosed()
	{
		// Only a crush game is saved, so among the three popups only CrushMode offers Continue.
		save(GameManager.GameMode.CRUSH, new int[16]);
		run("wait 2.5", "click PlayButton");
		Assert.False(clickable("PlayButton"));
		Assert.Null(find<UIButton>("ArcadeMode"));
		run("wait 3");
		Assert.Equal(new Vector3(0, 120), find<Transform>("ArcadeMode").localPosition);
		popup("ArcadeMode", "ARCADE", "Score", 5, false);
		popup("CrushMode", "CRUSH", "Clear", 3, true);
		popup("SurvivalMode", "SURVIVAL", "Fill", 3, false);
		Assert.True(clickable("TwitterIcon"));
	}

	[Fact]
	public void ContinueGoesOnWithTheSaveAndNewClearsIt()
	{
		// Continue takes the saved score, shown with grouping as "1,234".
		save(GameManager.GameMode.ARCADE, new int[16], g => g.score = 1234);
		start("ArcadeMode", "ButtonContinue");
		Assert.Equal("GamePlay", Engine.loadedScene);
		Assert.Equal(1234, game.score);
		Assert.Equal("1,234", text("ScoreLabel"));
		// New on crush resets the score to 0 but keeps the high score of 500, and drops only the
		// crush save.
		save(GameManager.GameMode.CRUSH, new int[16], g => { g.score = 99; g.highScore = 500; });
		restart();
		start("CrushMode");
		Assert.Equal("GamePlay", Engine.loadedScene);
		Assert.Equal(GameManager.GameMode.CRUSH, MainController.mainController.gameMode);
		Assert.Equal(GameManager.GameMode.CRUSH, game.gameMode);
		Assert.Equal(0, game.score);
		Assert.Equal(500, game.highScore);
		Assert.False(SettingManager.instance.hasSaveGame(GameManager.GameMode.CRUSH));
		Assert.True(SettingManager.instance.hasSaveGame(GameManager.GameMode.ARCADE));
	}

	[Fact]
	public void BackAsksToExitNoGivesTheButtonsBackYesQuits()
	{
		run("wait 2.5", "back");
		Assert.Equal("Do you want to exit?", text("Message"));
		Assert.False(clickable("TwitterIcon"));
		run("click NoButton");
		Assert.Null(find<UILabel>("Message"));
		Assert.True(clickable("TwitterIcon"));
		run("click PlayButton", "wait 3", "back");
		Assert.False(clickable("ArcadeMode"));
		run("click NoButton");
		Assert.True(clickable("ArcadeMode"));
		Assert.False(Engine.quitRequested);
		// run lets "click YesButton" pass even when Execute returns false, since that click quits.
		run("back", "click YesButton");
		Assert.True(Engine.quitRequested);
	}

	/// <summary>
	/// The first case presses back at 0.2 s, before the buttons; the second with the arcade popup
	/// open. The 0.1 s wait gives any dialog time to appear.
	/// </summary>
	[Theory]
	[InlineData("wait 0.2")]
	[InlineData("wait 2.5", "click PlayButton", "wait 3", "click ArcadeMode", "wait 1.5")]
	public void BackIsIgnoredBeforeTheButtonsAndWhileTheModePopupIsOpen(params string[] before)
	{
		run(before);
		run("back", "wait 0.1");
		Assert.Null(find<UILabel>("Message"));
	}
}
