// Stand-in for the Unity editor's scenes: builds "Home" and "GamePlay" in code with the game's real components.
using System;
using UnityEngine;

public static class Scenes
{
	public static void Register()
	{
		Engine.RegisterScene("Home", buildHome);
		Engine.RegisterScene("GamePlay", buildGamePlay);
	}

	static GameObject node(string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent.transform;
		foreach (Type type in components) go.AddComponent(type);
		return go;
	}

	static T add<T>(string name, GameObject parent) where T : Component
	{
		return node(name, parent, typeof(T)).GetComponent<T>();
	}

	static GameObject label(string name, GameObject parent, string text, params Type[] components)
	{
		GameObject go = node(name, parent, components);
		go.AddComponent<UILabel>().text = text;
		return go;
	}

	static GameObject sprite(string name, GameObject parent, string spriteName, params Type[] components)
	{
		GameObject go = node(name, parent, components);
		go.AddComponent<UISprite>().spriteName = spriteName;
		return go;
	}

	static GameObject button(string name, GameObject parent, MonoBehaviour target, string method, float x = 0, float y = 0, params Type[] components)
	{
		GameObject go = sprite(name, parent, name, components);
		go.transform.localPosition = new Vector3(x, y);
		go.AddComponent<BoxCollider>().size = new Vector3(100, 100);
		UIButton uiButton = go.AddComponent<UIButton>();
		EventDelegate.Add(uiButton.onClick, new EventDelegate(target, method));
		return go;
	}

	static GameObject uiRoot()
	{
		GameObject root = node("UI Root", null, typeof(UIRoot));
		node("Camera", root, typeof(Camera));
		return root;
	}

	static void common(GameObject root)
	{
		GameObject popup = node("Popup", root, typeof(PopupController));
		label("Message", popup, "");
		button("YesButton", popup, popup.GetComponent<PopupController>(), "onYesClick", -100, -100);
		button("NoButton", popup, popup.GetComponent<PopupController>(), "onNoClick", 100, -100);
		SoundManager sound = add<SoundManager>("SoundManager", root);
		sound.soundClips = clips("sound", 35);
		sound.musicClips = clips("music", 2);
		sound.typeClips = new AudioClip[] { new AudioClip("explode"), new AudioClip("ingame"), new AudioClip("dying") };
		node("SettingManager", root, typeof(SettingManager));
	}

	static AudioClip[] clips(string prefix, int count)
	{
		AudioClip[] result = new AudioClip[count];
		for (int i = 0; i < count; i++) result[i] = new AudioClip(prefix + i);
		return result;
	}

	static void tutorialSteps(GameObject parent)
	{
		for (int i = 1; i <= 5; i++) {
			GameObject step = node("TutorialStep" + i, parent, typeof(TutorialStepManager));
			// Steps sit at local y 40, -20, -80, -140 and -200.
			step.transform.localPosition = new Vector3(0, 100 - 60 * i);
			sprite("Image", step, "");
			label("Title", step, "");
		}
	}

	static void buildHome()
	{
		GameObject root = uiRoot();
		node("MainController", null, typeof(MainController));

		GameObject homeObject = node("HomeController", root, typeof(HomeController));
		HomeController home = homeObject.GetComponent<HomeController>();
		home.root = root;
		sprite("GameLogo", homeObject, "game_logo", typeof(HomeButtonManager)).transform.localPosition = new Vector3(0, 250);
		button("PlayButton", homeObject, home, "playButtonPress", 0, -50, typeof(HomeButtonManager)).tag = "Button";
		GameObject topLeft = node("LeaderboardTopLeft", homeObject);
		button("LeaderboardIcon", topLeft, home, "onLeaderboardButtonClick", -260, 420, typeof(HomeButtonManager));
		button("AchivementIcon", topLeft, home, "onAchivementButtonClick", -160, 420, typeof(HomeButtonManager));
		button("MusicButton", homeObject, home, "onMusicButtonClick", 60, -400, typeof(HomeButtonManager));
		button("SoundButton", homeObject, home, "onSoundButtonClick", 160, -400, typeof(HomeButtonManager));
		button("TwitterIcon", homeObject, home, "onTwitterButtonClick", 260, -400, typeof(HomeButtonManager));

		GameObject selectObject = node("SelectModeManager", root, typeof(SelectModeManager));
		SelectModeManager select = selectObject.GetComponent<SelectModeManager>();
		label("ArcadeText", selectObject, "ARCADE");
		label("CrushText", selectObject, "CRUSH");
		label("SurvivalText", selectObject, "SURVIVAL");
		button("ArcadeMode", selectObject, select, "arcadeModeButtonClick", 0, 0, typeof(HomeButtonManager));
		button("CrushMode", selectObject, select, "crushModeButtonClick", 0, 0, typeof(HomeButtonManager));
		button("SurvivalMode", selectObject, select, "survivalModeButtonClick", 0, 0, typeof(HomeButtonManager));

		GameObject tutorialObject = node("TutorialManager", root, typeof(TutorialManager));
		TutorialManager tutorial = tutorialObject.GetComponent<TutorialManager>();
		GameObject modePanel = node("ModePanel", tutorialObject);
		label("Title", modePanel, "");
		label("Objective", modePanel, "");
		tutorialSteps(node("ScrollWrapper", modePanel, typeof(UIPanel)));
		sprite("ModeBackground", tutorialObject, "bg_popup", typeof(HomeButtonManager));
		button("ButtonNew", tutorialObject, tutorial, "onNewButtonClick", 0, -300, typeof(HomeButtonManager));
		button("ButtonContinue", tutorialObject, tutorial, "onContinueButtonClick", 120, -300, typeof(HomeButtonManager));
		button("ButtonClose", tutorialObject, tutorial, "onCloseButtonClick", 230, 330, typeof(HomeButtonManager));

		common(root);
	}

	static void buildGamePlay()
	{
		GameObject root = uiRoot();
		GameObject managerObject = node("GameManager", root, typeof(UIPanel), typeof(GameManager));
		GameManager manager = managerObject.GetComponent<GameManager>();
		manager.root = root;
		// Built inside the scene, then taken out by MakePrefab, which drops its behaviours; the
		// build has not awoken them yet, so nothing of it runs.
		manager.itemBlowParticlePrefab = Engine.MakePrefab(sprite("ItemBlowParticle", null, "eff_item_blow"));

		GameObject board = node("GameBoard", managerObject);
		GameObject progress = node("Progress", board);
		progress.transform.localPosition = new Vector3(0, 330);
		sprite("ProgressFill", progress, "progress_fill").GetComponent<UISprite>().fillAmount = 0;
		label("ProgressText", progress, "LEVEL 1");

		GameObject items = node("Items", board);
		item(items, manager, "Undo", "undoClick", -200);
		item(items, manager, "Bomb", "bombClick", 0);
		item(items, manager, "Move", "swapClick", 200);

		GameObject backgrounds = node("Backgrounds", board);
		for (int i = 0; i < 36; i++) sprite("BackgroundTile", backgrounds, "bg_white", typeof(BackgroundTilesManager));
		GameObject shapes = node("ShapeContainer", board);
		for (int i = 0; i < 72; i++) {
			GameObject shape = sprite("Shape", shapes, "", typeof(ShapeController));
			shape.AddComponent<BoxCollider>().enabled = false;
		}
		GameObject effects = node("Effects", board);
		for (int i = 0; i < 20; i++) sprite("Effect", effects, "", typeof(EffectManager));
		for (int i = 0; i < 4; i++) sprite("Selected", effects, "selected", typeof(SelectedManager));
		for (int i = 0; i < 20; i++) label("MatchedScore", effects, "", typeof(TweenColor), typeof(MatchedScoreManager)).GetComponent<TweenColor>().enabled = false;
		node("ParticleEffects", board, typeof(ParticleEffectManager));
		label("HighlightText", board, "", typeof(OtherShapeManager));
		label("NotificationText", board, "", typeof(TweenAlpha), typeof(OtherShapeManager));
		sprite("ItemBomb", board, "item_bomb", typeof(OtherShapeManager));
		sprite("BoardMark", board, "board_mark", typeof(OtherShapeManager));

		label("MultiplierLabel", node("Multiplier", managerObject), "x 1").transform.parent.localPosition = new Vector3(200, 400);
		label("ScoreLabel", managerObject, "0").transform.localPosition = new Vector3(0, 400);
		button("PauseSprite", managerObject, manager, "pauseClick", -260, 420);

		GameObject pauseObject = node("PauseManager", root, typeof(PauseManager));
		PauseManager pause = pauseObject.GetComponent<PauseManager>();
		GameObject pauseButtons = node("Buttons", pauseObject);
		button("SoundButton", pauseButtons, pause, "onSoundButtonClick", -100, -300);
		button("MusicButton", pauseButtons, pause, "onMusicButtonClick", 100, -300);
		button("ResumeButton", pauseButtons, pause, "onResumeClick", -200, -400);
		button("MenuButton", pauseButtons, pause, "onMenuClick", 0, -400);
		button("RestartButton", pauseButtons, pause, "onRestartClick", 200, -400);
		tutorialSteps(pauseObject);

		GameObject overObject = node("GameOverController", root, typeof(GameOverController));
		GameOverController over = overObject.GetComponent<GameOverController>();
		GameObject body = node("Components", overObject, typeof(UIPanel));
		over.bodyPanel = body;
		// The buttons slide in from the right to local x -210.
		GameObject overButtons = node("Buttons", body);
		overButtons.transform.localPosition = new Vector3(530, 0);
		button("MenuButton", overButtons, over, "onMenuClick", 10, -400);
		button("RateButton", overButtons, over, "onRateClick", 140, -400);
		button("LeaderboardButton", overButtons, over, "onLeaderBoardClick", 280, -400);
		button("RestartButton", overButtons, over, "onRestartClick", 410, -400);
		string[] points = { "BombLabel", "HurricanLabel", "MatchAllLabel", "MultiplierScore", "ShapeDestroyerScore", "ShapeDestoryedTitle", "BestMoveScore", "TimeScore", "FinalScoreUnit", "HighScoreUnit" };
		for (int i = 0; i < points.Length; i++) label(points[i], body, "", typeof(PointManager)).transform.localPosition = new Vector3(0, 250 - 50 * i);
		label("GameOverTitle", overObject, "GAME OVER", typeof(OtherShapeManager));
		label("NewRecord", overObject, "NEW RECORD", typeof(OtherShapeManager));

		label("Loading", root, "LOADING", typeof(UIPanel), typeof(LoadingManager));
		common(root);
	}

	static void item(GameObject items, GameManager manager, string name, string method, float x)
	{
		GameObject holder = node(name, items);
		holder.transform.localPosition = new Vector3(x, -400);
		button(name + "Sprite", holder, manager, method);
		label(name + "Label", holder, "x 0");
		sprite("ItemIndicator", holder, "item_indicator", typeof(EffectManager));
	}
}
