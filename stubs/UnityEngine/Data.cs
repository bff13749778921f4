// Stand-in for Unity's engine: resources, saved preferences, JSON, logging, audio and attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text;
	}

	public static class Resources
	{
		/// <summary>Reads Resources/path.* beside the game assembly; null when missing.</summary>
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string folder = Path.GetDirectoryName(file);
			if (!Directory.Exists(folder)) return null;
			foreach (string found in Directory.GetFiles(folder, Path.GetFileName(file) + ".*")) {
				TextAsset asset = new TextAsset();
				asset.name = Path.GetFileNameWithoutExtension(found);
				asset.text = File.ReadAllText(found);
				return asset;
			}
			return null;
		}
	}

	public static class PlayerPrefs
	{
		static string file;
		static Dictionary<string, string> values;

		/// <summary>The file that keeps the preferences across runs.</summary>
		public static string path {
			get { return file ?? Path.Combine(Directory.GetCurrentDirectory(), "player.prefs"); }
			set { file = value; values = null; }
		}

		static Dictionary<string, string> data {
			get {
				if (values == null) {
					values = File.Exists(path) ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path)) : new Dictionary<string, string>();
				}
				return values;
			}
		}

		public static bool HasKey(string key) { return data.ContainsKey(key); }
		public static void DeleteKey(string key) { data.Remove(key); Save(); }
		public static int GetInt(string key, int defaultValue = 0) { string v; return data.TryGetValue(key, out v) && int.TryParse(v, out int i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { string v; return data.TryGetValue(key, out v) ? v : defaultValue; }
		/// <summary>
		/// Every Set and DeleteKey writes the whole file at once, whereas Unity keeps changes in
		/// memory until Save or a normal quit.
		/// </summary>
		public static void SetInt(string key, int value) { data[key] = value.ToString(); Save(); }
		public static void SetString(string key, string value) { data[key] = value; Save(); }
		public static void Save() { File.WriteAllText(path, JsonSerializer.Serialize(data)); }
	}

	public static class JsonUtility
	{
		static JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, NumberHandling = System.Text.Json.Serialization.JsonNumberHandling.AllowNamedFloatingPointLiterals };

		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
		public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
	}

	/// <summary>A device stand-in: no sound is made, it prints what it plays.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1f;
		/// <summary>
		/// Stays true until Stop is called, even for a clip that is not looping; Unity sets it
		/// false once such a clip has finished.
		/// </summary>
		public bool isPlaying { get; private set; }

		public void Play()
		{
			isPlaying = true;
			if (clip != null) Debug.Log("[audio] play " + clip.name + (loop ? " (loop)" : ""));
		}

		public void Stop()
		{
			if (isPlaying && clip != null) Debug.Log("[audio] stop " + clip.name);
			isPlaying = false;
		}

		public void PlayOneShot(AudioClip oneShot, float volumeScale = 1f)
		{
			if (oneShot != null) Debug.Log("[audio] play " + oneShot.name);
		}
	}

	public class AudioClip : Object
	{
		public AudioClip(string name) { this.name = name; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class AddComponentMenu : Attribute
	{
		public AddComponentMenu(string menuName) { }
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		public RequireComponent(Type type) { }
	}
}
