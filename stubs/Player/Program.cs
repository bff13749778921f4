// Stand-in for Unity's player: loads "Home" and plays the game from commands read on stdin.
using System;
using System.Globalization;
using UnityEngine;

public static class Player
{
	public static void Main(string[] args)
	{
		bool android = Array.IndexOf(args, "--android") >= 0;
		int prefs = Array.IndexOf(args, "--prefs");
		int seed = Array.IndexOf(args, "--seed");
		Start(android, prefs >= 0 ? args[prefs + 1] : null, seed >= 0 ? int.Parse(args[seed + 1]) : (int?)null);
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (!Execute(line)) break;
		}
	}

	/// <summary>A fresh engine with the two scenes, "Home" loaded.</summary>
	public static void Start(bool android = false, string prefsFile = null, int? seed = null)
	{
		Engine.Reset();
		if (prefsFile != null) PlayerPrefs.path = prefsFile;
		if (seed.HasValue) UnityEngine.Random.InitState(seed.Value);
		Application.platform = android ? RuntimePlatform.Android : RuntimePlatform.LinuxPlayer;
		Scenes.Register();
		Engine.LoadScene("Home");
	}

	/// <summary>Runs one command; false once the game has quit.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		Console.WriteLine("> " + line.Trim());
		try {
			switch (words[0]) {
			case "wait":
				Engine.Run(number(words[1]));
				break;
			case "up":
				key(KeyCode.UpArrow);
				break;
			case "down":
				key(KeyCode.DownArrow);
				break;
			case "left":
				key(KeyCode.LeftArrow);
				break;
			case "right":
				key(KeyCode.RightArrow);
				break;
			case "back":
				key(KeyCode.Escape);
				break;
			case "click":
				click(words[1]);
				break;
			case "tap":
				Input.Click(new Vector3(number(words[1]), number(words[2])));
				Engine.Frame();
				break;
			case "swipe":
				swipe(new Vector2(number(words[1]), number(words[2])), new Vector2(number(words[3]), number(words[4])));
				break;
			case "screen":
				screen();
				break;
			case "background":
				Engine.ApplicationPause(true);
				Engine.Frame();
				break;
			case "foreground":
				Engine.ApplicationPause(false);
				Engine.Frame();
				break;
			case "quit":
				Engine.ApplicationQuit();
				break;
			default:
				Console.WriteLine("unknown command: " + words[0]);
				break;
			}
		} catch (Exception e) {
			Console.WriteLine("Exception: " + e);
		}
		// Application.Quit here only sets the flag, so OnApplicationQuit is broadcast now, as
		// Unity sends it before the player quits.
		if (Engine.quitRequested && words[0] != "quit") Engine.ApplicationQuit();
		return !Engine.quitRequested;
	}

	static float number(string word) { return float.Parse(word, CultureInfo.InvariantCulture); }

	static void key(KeyCode code)
	{
		Input.PressKey(code);
		Engine.Frame();
	}

	static void swipe(Vector2 from, Vector2 to)
	{
		Input.SetTouches(new Touch { position = from, phase = TouchPhase.Began });
		Engine.Frame();
		Input.SetTouches(new Touch { position = to, phase = TouchPhase.Moved });
		Engine.Frame();
		Input.SetTouches(new Touch { position = to, phase = TouchPhase.Ended });
		Engine.Frame();
	}

	/// <summary>The active button with that name, or null.</summary>
	public static UIButton FindButton(string name)
	{
		foreach (GameObject root in Engine.rootObjects) {
			foreach (UIButton b in root.GetComponentsInChildren<UIButton>()) {
				if (b.gameObject.name == name) return b;
			}
		}
		return null;
	}

	static void click(string name)
	{
		UIButton b = FindButton(name);
		if (b == null) {
			Console.WriteLine("no active button " + name);
		} else if (!b.isEnabled) {
			Console.WriteLine(name + " is not clickable");
		} else {
			b.OnClick();
			Engine.Frame();
		}
	}

	static string at(Transform t)
	{
		Vector3 p = t.position;
		return "at (" + Mathf.RoundToInt(p.x + Screen.width / 2f) + ", " + Mathf.RoundToInt(p.y + Screen.height / 2f) + ")";
	}

	static void screen()
	{
		Console.WriteLine("scene " + Engine.loadedScene);
		foreach (GameObject root in Engine.rootObjects) {
			foreach (UIWidget w in root.GetComponentsInChildren<UIWidget>()) {
				UIButton b = w.GetComponent<UIButton>();
				if (w is UILabel) {
					Console.WriteLine("label " + w.name + ": \"" + ((UILabel)w).text.Replace("\n", "\\n") + "\" " + at(w.transform));
				} else if (b != null) {
					Console.WriteLine("button " + w.name + " " + ((UISprite)w).spriteName + " " + at(w.transform) + (b.isEnabled ? "" : " not clickable"));
				} else if (!string.IsNullOrEmpty(((UISprite)w).spriteName)) {
					UISprite s = (UISprite)w;
					Console.WriteLine("sprite " + w.name + " " + s.spriteName + " " + at(w.transform) + (s.fillAmount < 1f ? " fill " + s.fillAmount.ToString("0.00", CultureInfo.InvariantCulture) : ""));
				}
			}
		}
	}
}
