// Stand-in for NGUI's helpers NGUITools, NGUIJson and Localization (no language data is loaded here).
using System.Collections;
using System.Text.Json;
using UnityEngine;

public static class NGUITools {
	public static void SetActiveSelf(GameObject go, bool state) {
		go.SetActive(state);
	}
}

public static class NGUIJson {
	// Objects become Hashtables, arrays ArrayLists, numbers doubles; invalid JSON gives null.
	public static object jsonDecode(string json) {
		try {
			using (JsonDocument doc = JsonDocument.Parse(json)) {
				return convert(doc.RootElement);
			}
		} catch (JsonException) {
			return null;
		}
	}

	static object convert(JsonElement element) {
		switch (element.ValueKind) {
			case JsonValueKind.Object:
				Hashtable table = new Hashtable();
				foreach (JsonProperty property in element.EnumerateObject()) {
					table[property.Name] = convert(property.Value);
				}
				return table;
			case JsonValueKind.Array:
				ArrayList list = new ArrayList();
				foreach (JsonElement item in element.EnumerateArray()) {
					list.Add(convert(item));
				}
				return list;
			case JsonValueKind.String:
				return element.GetString();
			case JsonValueKind.Number:
				return element.GetDouble();
			case JsonValueKind.True:
				return true;
			case JsonValueKind.False:
				return false;
		}
		return null;
	}
}

public static class Localization {
	public static string[] knownLanguages;

	public static string language {
		get { return PlayerPrefs.GetString("Language", "English"); }
		// This setter only stores the name; NGUI's setter also loads that language and tells
		// localized widgets to refresh.
		set { PlayerPrefs.SetString("Language", value); }
	}
}
