/*
 * Keeps one persistent instance that holds every localized string list, indexed by (int)language.
 * The static language field holds the current choice. LanguageChange fires after each scene load,
 * using the language from save data, and fires again whenever a language button saves a new
 * choice, so listeners can reapply their text.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using UnityEngine.SceneManagement;


/// <summary>
/// Wraps a list so that a list of lists can be edited and serialized in the inspector. For rarity,
/// the outer index is the tier and the inner index is the language.
/// </summary>
[System.Serializable]
public class StringList
{
	public List<string> strings;
}

public class LanguageController : MonoBehaviour 
{
	/// <summary>
	/// Static, so subscribers persist across scenes and do not need a reference to the instance.
	/// </summary>
	public static UnityEngine.Events.UnityEvent LanguageChange = new UnityEngine.Events.UnityEvent();
	
	public static LanguageController instance;
	public static Language language;

	/// <summary>
	/// Each list holds one entry per language, read as list[(int)LanguageController.language].
	/// </summary>
	[Header("Common Button Texts")]
	public List<string> continueString;
	public List<string> equipString;
	public List<string> levelString;
	public List<string> failedString;
	
	[Header("Rarity Texts")]
	public List<StringList> rarity;
	
	[Header("Colors Text")]
	public List<string> greenColorTitle;
	public List<string> yellowColorTitle;
	public List<string> redColorTitle;
	public List<string> universalColorTitle;
	
	[Header("Prize Manager Text")]
	[TextArea]
	public List<string> greenCurrencyString;
	[TextArea]
	public List<string> yellowCurrencyString;
	[TextArea]
	public List<string> redCurrencyString;
	[TextArea]
	public List<string> universalCurrencyString;
	[TextArea]
	public List<string> gentlemanString;
	[TextArea]
	public List<string> rentalString;
	public List<string> rentalFlavorString;
	
	
	[Header("Misc")]
	public List<string> highScoreString;
	public List<string> shareString;
	
	public List<string> dayString;
	
	public List<Font> languageFonts;

	void Awake()
	{
		// The first instance survives scene loads. Any later copy, such as one placed in a
		// reloaded scene, destroys itself.
		if (!instance)
		{
			instance = this;
			// Make sure the object stays available when loading new Scenes
			DontDestroyOnLoad(gameObject);
		}
		else
		{
			Destroy(gameObject);
			return;
		}
	}

	void OnEnable()
	{
		SceneManager.sceneLoaded += OnSceneLoaded;
	}
	void OnDisable()
	{
		
		SceneManager.sceneLoaded -= OnSceneLoaded;
	}

	
	void OnSceneLoaded(Scene scene, LoadSceneMode mode)
	{
		// Re-reads the saved language on every scene load, so newly loaded text picks up the
		// stored choice.
		language = SaveManager.instance.saveData.languageSetting;
		LanguageChange.Invoke();
	}
	
	public void English()
	{
		// Each language setter writes save data and the static field before notifying, so
		// listeners read the new language.
		SaveManager.instance.saveData.languageSetting = Language.English;
		language = Language.English;
		StartCoroutine(ChangeLanguageRoutine());
	}
	
	public void ChineseSimple()
	{
		SaveManager.instance.saveData.languageSetting = Language.ChineseSimplified;
		language = Language.ChineseSimplified;
		StartCoroutine(ChangeLanguageRoutine());
	}
	
	public void ChineseTraditional()
	{
		SaveManager.instance.saveData.languageSetting = Language.ChineseTraditional;
		language = Language.ChineseTraditional;
		StartCoroutine(ChangeLanguageRoutine());
	}

	public void Spanish()
	{
		SaveManager.instance.saveData.languageSetting = Language.Spanish;
		language = Language.Spanish;
		StartCoroutine(ChangeLanguageRoutine());
	}

	public void Arabic()
	{
		SaveManager.instance.saveData.languageSetting = Language.Arabic;
		language = Language.Arabic;
		StartCoroutine(ChangeLanguageRoutine());
	}

	IEnumerator ChangeLanguageRoutine()
	{
		// The event fires immediately when the coroutine starts; the end-of-frame wait comes after
		// it and delays nothing.
		LanguageChange.Invoke();
		
		yield return new WaitForEndOfFrame();
	}
}
