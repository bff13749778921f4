using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test plays the real scenes through the player, from its own clean saves and a seeded Random.</summary>
public abstract class Play : IDisposable
{
	readonly TextWriter console = Console.Out;
	protected readonly StringWriter output = new StringWriter();
	protected readonly string prefs = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".prefs");

	protected Play()
	{
		Console.SetOut(output);
		GameCenterManager.instance.isEnableGPG = true;
		Player.Start(false, prefs, 1);
	}

	public void Dispose()
	{
		Console.SetOut(console);
		Engine.Reset();
		File.Delete(prefs);
	}

	protected void run(params string[] commands)
	{
		foreach (string command in commands) Assert.True(Player.Execute(command) || command == "quit" || command == "click YesButton", command);
		Assert.DoesNotContain("Exception", output.ToString());
	}

	/// <summary>The component T on the active object with that name.</summary>
	protected static T find<T>(string name)
	{
		foreach (GameObject root in Engine.rootObjects) {
			foreach (Transform t in root.GetComponentsInChildren<Transform>()) {
				if (t.gameObject.name == name && t.GetComponent<T>() != null) return t.GetComponent<T>();
			}
		}
		return default(T);
	}

	protected static string text(string name) { return find<UILabel>(name).text; }

	protected static bool clickable(string name)
	{
		UIButton button = Player.FindButton(name);
		return button != null && button.isEnabled;
	}

	/// <summary>A saved game of level 1 of that mode holding this board, to be played on through Continue.</summary>
	protected static GameInfo save(GameManager.GameMode mode, int[] boards, Action<GameInfo> change = null)
	{
		GameInfo info = new GameInfo();
		info.gameMode = mode;
		info.loadLevel(1);
		info.boards = boards;
		info.backgroundTiles = new int[info.boardLength];
		if (change != null) change(info);
		SettingManager.instance.saveGame(info);
		return info;
	}

	/// <summary>From Home to a playing game of that mode, by New or Continue.</summary>
	protected void start(string mode = "ArcadeMode", string button = "ButtonNew")
	{
		run("wait 2", "click PlayButton", "wait 3", "click " + mode, "wait 1.5", "click " + button, "wait 12");
	}

	protected static GameInfo game { get { return GameManager.instance.gameInfo; } }
}
