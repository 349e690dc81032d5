/*
 * Keeps one persistent localization object that picks a language from the device's system
 * language, swaps in a dynamic font for Japanese, Korean and Chinese, loads the matching master
 * text asset from Resources and parses it into a key-to-text dictionary. Other components call
 * Instance().LocalizedString(key). When no text asset loaded, or a key is missing, the key itself
 * comes back, so untranslated keys show up on screen rather than failing.
 */
using UnityEngine;
using System.Collections.Generic;

public class LocalizationController : MonoBehaviour {
	
	public List<string> LanguageArray;
	public string SelectedLanguage;
	public TextAsset MasterTextFile;
	public Dictionary<string, string> textDictionary;
	public Font ariel;
	public Material arielMat;
	public UIFont bebas;
	
	private string defaultLanguage="en-US";
	
	private static LocalizationController instance = null;
	
	private void Awake()
	{
		// Only the first controller registers as the instance and survives scene loads, but every
		// copy still runs the language, font and text loading below.
		if( instance == null )
		{
			instance = this;
			DontDestroyOnLoad( transform.gameObject );
			
			//Create a list of languages
			LanguageArray = new List<string>();
			LanguageArray.Add(LocalizationConstants.Language_French);
			LanguageArray.Add(LocalizationConstants.Language_Italian);
			LanguageArray.Add(LocalizationConstants.Language_German);
			LanguageArray.Add(LocalizationConstants.Language_CastilianSpanish);
			LanguageArray.Add("es_419");
			LanguageArray.Add(LocalizationConstants.Language_BrazilianPortuguese);
			LanguageArray.Add(LocalizationConstants.Language_UnitedStatesEnglish);
			LanguageArray.Add("zh-S");
			LanguageArray.Add("zh-T");
			LanguageArray.Add("ja");
			LanguageArray.Add("ko");
		}
		
		//this overrides the language used using the preferred Language 
		SelectedLanguage = LanguageUsingPreferredLanguage(Application.systemLanguage.ToString());
		
		Debug.Log("LANGUAGE: " + Application.systemLanguage.ToString() + " " + PlayerPrefs.GetString("YourLanguageKey")+ " " +PlayerPrefs.GetString("YourLanguageKeyRegion"));

		if(SelectedLanguage == null || SelectedLanguage == string.Empty)
		{
			Debug.Log("Default Language");
			SelectedLanguage = defaultLanguage;
		}
		
		if(bebas != null)
		{
			// Japanese, Korean and Chinese switch the bebas UIFont to the dynamic ariel font and
			// its material at size 90; other languages drop the ariel references and clear
			// bebas.dynamicFont.
			if(SelectedLanguage == "ja" || SelectedLanguage == "ko" || SelectedLanguage == "zh-S" || SelectedLanguage == "zh-T")
			{
				bebas.dynamicFont = ariel;
				bebas.material = arielMat;
				bebas.defaultSize = 90;
			}
			else
			{
				ariel = null;
				arielMat = null;
				bebas.dynamicFont = null;
			}
		}
	
		
		// French gives Txt/masterText_fr; if no asset has that path the cast yields null, and
		// CreateTextDictionary leaves the dictionary unset.
		MasterTextFile= (TextAsset)Resources.Load("Txt/" +LocalizationConstants.masterTextFileName + SelectedLanguage);
		
		
		//create a dictionary to read the file data faster
		CreateTextDictionary();
	}	
	
	public static LocalizationController Instance()
	{
		// Each call searches the scene again rather than returning the cached field; if none
		// exists, AddComponent runs Awake at once, so the returned controller has already loaded
		// its text.
		instance = FindObjectOfType( typeof( LocalizationController ) ) as LocalizationController;
		if( instance == null )
		{
			instance = new GameObject( "LocalizationController" ).AddComponent<LocalizationController>();
		}
		return instance;
	}
	
	void CreateTextDictionary()
	{
		//load in the text and break it down into a dictionary for faster use during the game
		if(MasterTextFile == null)
		{
			Debug.Log("Dictionary is blank");
			return;
		}
		ByteReader masterTextByteReader = new ByteReader(MasterTextFile);
		textDictionary = masterTextByteReader.ReadDictionary();
		
		if(textDictionary!=null)
			Debug.Log("Dictionary exists");
		else
			Debug.Log("Dictionary is blank");
		
	}
	
	/// <summary>
	/// The choice reads Application.systemLanguage directly. Spanish and Portuguese map to the
	/// Castilian and Brazilian codes, Chinese splits on a stored preference, and any unlisted
	/// language returns en-US.
	/// </summary>
	string LanguageUsingPreferredLanguage(string LanguageKey)
	{
		if(Application.systemLanguage.ToString() == "Spanish")
		{
			return LocalizationConstants.Language_CastilianSpanish;
		}
		else if(Application.systemLanguage.ToString() == "Portuguese")
		{
			return LocalizationConstants.Language_BrazilianPortuguese;
		}
		else if(Application.systemLanguage.ToString() == "French")
		{
			return LocalizationConstants.Language_French;
		}
		else if(Application.systemLanguage.ToString() == "German")
		{
			return LocalizationConstants.Language_German;
		}
		else if(Application.systemLanguage.ToString() == "Italian")
		{
			return LocalizationConstants.Language_Italian;
		}
		else if(Application.systemLanguage.ToString() == "Korean")
		{
			return "ko";
		}
		else if(Application.systemLanguage.ToString() == "Japanese")
		{
			return "ja";
		}
		else if(Application.systemLanguage.ToString() == "Chinese")
		{
			// Traditional versus simplified Chinese is decided by whether the stored
			// YourLanguageKey preference contains "Hant".
			if(PlayerPrefs.GetString("YourLanguageKey").Contains("Hant"))
			{
				return "zh-T";
			}
			else
			{
				return "zh-S";
			}
		}
		else
			return defaultLanguage;

	}
	
	public string LocalizedFilePath(string baseFileName, string baseDirectory)
	{
		
		// Uses the SystemLanguage name, not a code: baseFileName "intro" in "Audio" on a French
		// device gives Audio/French/intro_French.
		return baseDirectory + "/" + Application.systemLanguage.ToString() + "/" + baseFileName + "_" + Application.systemLanguage.ToString();
	}
	
	public string LocalizedString(string textToLocalize)
	{
		string returnedText=string.Empty;
		
		if(MasterTextFile==null)
		{
			return textToLocalize;
		}
		
		if(textDictionary.TryGetValue(textToLocalize,out returnedText))
			return returnedText;
		else
		{
			Debug.LogError("Localization key not found: '" + textToLocalize + "'");
			return textToLocalize;
		}
	}
}
