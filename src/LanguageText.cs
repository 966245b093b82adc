using ArabicSupport;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displays a text component in the currently selected language.
/// </summary>

[ExecuteInEditMode]
public class LanguageText : MonoBehaviour
{
    //Public UI references
    [HideInInspector]
    public Text text;

    //Multiline text field in editor for storing the text in different languages
    [Multiline]
    public List<string> languageText;

    //Forcing certain fonts to be used on this component
    public List<Font> forcedFont;


    /// <summary>
    /// Functions which perform task upon creation of this object instance.
    /// </summary>
    void Awake()
    {
        //Grabbing UI reference
        text = GetComponent<Text>();
    }


    /// <summary>
    /// Functions which are called at initialization.
    /// </summary>
	void Start ()
    {
        //Adding function to call upon changing language on events
        LanguageController.LanguageChange.AddListener(ChangeLanguage);
    }


    /// <summary>
    /// The event is static, so a text destroyed with its scene must not stay listening.
    /// </summary>
    private void OnDestroy()
    {
        LanguageController.LanguageChange.RemoveListener(ChangeLanguage);
    }


    /// <summary>
    /// Functions which are called every time this object is enabled.
    /// </summary>
    private void OnEnable()
    {
        //Changing the language of this text
        ChangeLanguage();
    }

    /// <summary>
    /// Functions which changes the language of this text to the currently selected language.
    /// </summary>
    public void ChangeLanguage()
    {
        //Retrieving current language from language controller
        int currentLang = (int)LanguageController.language;

        //Making sure the text component exists
        if (text)
        {
            //Making sure there is a specified string for the selected language
            if (currentLang < languageText.Count)
            {
                //Arabic text needs to be fixed before display
                if (currentLang == (int)Language.Arabic)
                {
                    // Unity's Text component does not join Arabic letters or lay them out right to
                    // left, so the stored string is reshaped first. With no string for the current
                    // language, the text keeps what it showed before, though the font below still
                    // changes.
                    text.text = ArabicFixer.Fix(languageText[currentLang], true, true);

                }
                else
                {
                    text.text = languageText[currentLang];
                }
            }

            //Forcing a certain font if necessary
            if (currentLang < forcedFont.Count && forcedFont[currentLang] != null)
            {
                // A non-null forced font for this language wins; a missing or null slot falls back
                // to the controller's font for that language.
                text.font = forcedFont[currentLang];
            }
            else if (LanguageController.instance)
            {
                // languageFonts is expected to hold one font per Language value, in enum order.
                text.font = LanguageController.instance.languageFonts[currentLang];
            }
        }
    }
}
