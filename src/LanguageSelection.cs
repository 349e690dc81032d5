/*
 * Fills the attached popup list with the names of the localization's language assets, preselects
 * the current language and, on each selection change, makes the chosen name the current language.
 */
using UnityEngine;

/// <summary>
/// Example script showing how to activate a different language.
/// </summary>

[RequireComponent(typeof(UIPopupList))]
[AddComponentMenu("NGUI/Interaction/Language Selection")]
public class LanguageSelection : MonoBehaviour
{
	UIPopupList mList;

	void Start ()
	{
		mList = GetComponent<UIPopupList>();

		// Automatically add all available languages
		if (Localization.instance != null && Localization.instance.languages != null && Localization.instance.languages.Length > 0)
		{
			// Old items are cleared only when at least one language asset exists; null assets are
			// skipped.
			mList.items.Clear();

			for (int i = 0, imax = Localization.instance.languages.Length; i < imax; ++i)
			{
				TextAsset asset = Localization.instance.languages[i];
				if (asset != null) mList.items.Add(asset.name);
			}

			mList.value = Localization.instance.currentLanguage;
		}

		EventDelegate.Add(mList.onChange, OnChange);
	}

	void OnChange () { if (Localization.instance != null) Localization.instance.currentLanguage = UIPopupList.current.value; }
}
