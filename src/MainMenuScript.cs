/*
 * Drives the main menu. On start it shows Continue only when a save exists, hides the settings and
 * overwrite panels, and writes the build text. Most buttons forward to the scene's GUIScript,
 * SaveScript or SettingsMenuScript, and they search for these again if a reference is missing.
 * Starting a new game over an existing save takes two clicks: the first opens the overwrite panel,
 * and the second starts the game.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuScript : MonoBehaviour
{
    GUIScript guiScript;
    SaveScript saveScript;
    SettingsMenuScript settingsMenuScript;

    public Text buildVersion;
    public GameObject continueButton, settingsMenu, buttonsPanel;
    public GameObject episodePanelPrefab;
    GameObject currentEpisodePanelPrefab;
    public GameObject overWriteSavePanel;


    // Use this for initialization
    void Start ()
    {
        FindScripts();
        continueButton.SetActive(saveScript.hasSaveFile);

        settingsMenu.SetActive(false);
        SetOverWritePanelOnOff(false);
        buttonsPanel.SetActive(true);
        buildVersion.text = "© Example Game Studio 2018" + "\n" + "Build version: " + Application.version;
    }

    void FindScripts()
    {
        guiScript = FindObjectOfType<GUIScript>();
        saveScript = FindObjectOfType<SaveScript>();
        settingsMenuScript = FindObjectOfType<SettingsMenuScript>();
    }

    public void Continue()
    {
        if (guiScript == null)
        {
            FindScripts();
        }
        guiScript.Continue();

    }

    public void StartNewGame()
    {
        if (guiScript == null || saveScript == null)
        {
            FindScripts();
        }
        // The panel's own visibility serves as the confirmation state. The first click shows it,
        // and a click while it is showing goes on to start the game.
        if (saveScript.hasSaveFile && !overWriteSavePanel.activeSelf)
        {
            SetOverWritePanelOnOff(true);

        }
        else
        {
            SetOverWritePanelOnOff(false);
            StartGame();

        }
    }

    public void StartGame()
    {
        guiScript.StartGame();
    }
    public void SetOverWritePanelOnOff(bool truefalse)
    {
        overWriteSavePanel.SetActive(truefalse);
    }
    public void Settings()
    {
        // Both panels flip relative to their current state, so a second call returns to the
        // buttons.
        settingsMenu.SetActive(!settingsMenu.activeSelf);
        buttonsPanel.SetActive(!buttonsPanel.activeSelf);

        if (settingsMenuScript == null)
        {
            FindScripts();
        }
        settingsMenuScript.OpenSettings();

    }
    public void SettingsClose()
    {
        settingsMenu.SetActive(false);
        buttonsPanel.SetActive(true);
    }

    public void Episode()
    {
        // Each call adds a new episode panel under this menu. CloseEpisode only shows the buttons
        // again.
        Instantiate(episodePanelPrefab, gameObject.transform);
        settingsMenu.SetActive(false);
        buttonsPanel.SetActive(false);
    }
    public void CloseEpisode()
    {
        buttonsPanel.SetActive(true);
    }
    public void Credits()
    {
        if (guiScript == null)
        {
            FindScripts();
        }
        guiScript.Credits();
    }

    public void QuitGame()
    {
        if (guiScript == null)
        {
            FindScripts();
        }
        guiScript.QuitGame();
    }

    public void SocialClick(string whichButton)
    {
        // Each known code opens its matching page, and any other code does nothing.
        if(whichButton == "FB")
        {
            Application.OpenURL("https://www.facebook.com/examplegamestudio");
        }
        else if(whichButton == "TW")
        {
            Application.OpenURL("https://www.twitter.com/Example_GS");
        }
        else if (whichButton == "PS")
        {
            Application.OpenURL("http://www.publisher.example");
        }
    }
}
