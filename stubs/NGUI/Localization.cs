// Stand-in for the older NGUI instance-style Localization (used by LanguageSelection): a
// persistent object holding the language text assets and the chosen language's name.
using UnityEngine;

public class Localization : MonoBehaviour
{
	static Localization mInst;

	public string startingLanguage = "English";
	public TextAsset[] languages;
	string mLanguage;

	// The one in the scene, else a new persistent one.
	public static Localization instance
	{
		get
		{
			if (mInst == null)
			{
				mInst = FindObjectOfType(typeof(Localization)) as Localization;
				if (mInst == null)
				{
					GameObject go = new GameObject("_Localization");
					DontDestroyOnLoad(go);
					mInst = go.AddComponent<Localization>();
				}
			}
			return mInst;
		}
	}

	// The language in use: a name from `languages`, else a text asset under Resources; the
	// choice is kept in PlayerPrefs "Language".
	public string currentLanguage
	{
		get
		{
			if (string.IsNullOrEmpty(mLanguage))
				currentLanguage = PlayerPrefs.GetString("Language", startingLanguage);
			if (string.IsNullOrEmpty(mLanguage) && languages != null && languages.Length > 0 && languages[0] != null)
				currentLanguage = languages[0].name;
			return mLanguage;
		}
		set
		{
			if (string.IsNullOrEmpty(value) || value == mLanguage) return;
			TextAsset asset = null;
			if (languages != null)
				foreach (TextAsset a in languages)
					if (a != null && a.name == value) asset = a;
			if (asset == null) asset = Resources.Load(value) as TextAsset;
			if (asset == null) return;
			mLanguage = asset.name;
			PlayerPrefs.SetString("Language", mLanguage);
		}
	}
}
