using UnityEngine;

/// <summary>
/// This script replaces the UI popup list with one that supports language serialization.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Language Selection")]
[RequireComponent(typeof(UIPopupList))]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;
	
	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// When Localization knows its languages, they replace the popup items and the current
		// language is preselected. Otherwise the items set in the inspector stay.
		if (Localization.knownLanguages != null)
		{
			mList.items.Clear();
			for (int i = 0, imax = Localization.knownLanguages.Length; i < imax; ++i) mList.items.Add(Localization.knownLanguages[i]);
			mList.value = Localization.language;
		}

		// Set the callback event
		EventDelegate.Add(mList.onChange, OnChange);
	}

	/// <summary>
	/// UIPopupList.current is the list raising onChange. Its value becomes the active language.
	/// </summary>
	void OnChange () { Localization.language = UIPopupList.current.value; }
}
