/*
 * Loads the localized texts for the left and right pages of a book from Resources at Start, using
 * the two tags and the current language.
 */
using UnityEngine;

public class BookTracker : MonoBehaviour
{

    public string leftSideTextTag;
    public string rightSideTextTag;

    TextAsset fetchedLeftText;
    TextAsset fetchedRightText;

    public string leftSideText;
    public string rightSideText;

    SettingsScript settingsScript;

    // Start is called before the first frame update
    void Start()
    {
        FindScripts();
    }

    void FindScripts ()
    {
        settingsScript = FindObjectOfType<SettingsScript>();

        GetTexts();
    }

    void GetTexts ()
    {
        if (settingsScript != null)
        {
            // The path is Localization/Books/<tag>_<language>. With no SettingsScript, both texts
            // keep their inspector values.
            fetchedLeftText = Resources.Load("Localization/Books/" + leftSideTextTag + "_" + settingsScript.currentLanguage) as TextAsset;
            fetchedRightText = Resources.Load("Localization/Books/" + rightSideTextTag + "_" + settingsScript.currentLanguage) as TextAsset;

            leftSideText = fetchedLeftText.text;
            rightSideText = fetchedRightText.text;
        }
    }
}
