/*
 * Drives the episode store panel. On Start it marks or enables each episode button from DLCTracker
 * ownership and availability, and it stops the player walking until KillMe closes the panel.
 * AskBuyEpisode chooses the purchase flow by build flags: conference builds ask for an email
 * first, mobile builds on Android go through CompleteProject.Purchaser, and builds with no
 * conference, isSteamBuild or mobile flag show a confirmation popup. BuyEpisode then unlocks
 * currentWannaBuyEpisode in DLCTracker and marks the image set by SetMyImage as owned.
 */
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class EpisodeStore : MonoBehaviour {

    public Button[] allEpidoseButtons;
    public GameObject surePopup;
    public GameObject addEmailPopup;
    public InputField emailAdd;
    public Text emailInfoText;

    public Color ownedColor = new Color(0, 255, 0);
    public Color notOwnedColor = new Color(1, 1, 1);
    public Color notAvaliableColor = new Color(1, 1, 1, 0.5f);

    private Animator storeAnimator;
    private DLCTracker dlcTracker;
    private SettingsScript settingsScript;
    private MoveScript moveScript;

    private string currentWannaBuyEpisode;
    private Image currentEpisodeImage;

	void Start () {
        FindScripts();
        SetEpisodeButtons();
        moveScript.StopFromDialogWalking(true);
        storeAnimator.speed = 1f;
    }

    void FindScripts() {
        dlcTracker = FindObjectOfType<DLCTracker>();
        settingsScript = FindObjectOfType<SettingsScript>();
        moveScript = FindObjectOfType<MoveScript>();
        storeAnimator = gameObject.GetComponent<Animator>();
    }

    /// <summary>
    /// On builds with isSteamBuild set, ownership is re-read every frame while the store exists.
    /// </summary>
    void Update() {
        if (settingsScript == null || dlcTracker == null) {
            FindScripts();
        } else {
            if (settingsScript.isSteamBuild) {
                dlcTracker.FindOwnedEpisodes();
            }
        }
    }

    public void AskBuyEpisode(string whichEpisode) {
        if (dlcTracker == null || settingsScript == null) {
            FindScripts();
        }

        // The episode is stored before a popup opens so that BuyEpisode, reached after the popup,
        // unlocks the right episode.
        if (settingsScript.isConferenceBuild) {
            currentWannaBuyEpisode = whichEpisode;
            addEmailPopup.SetActive(true);
            emailInfoText.text = "(We'll send you occasional info about the game)";
        } else if (settingsScript.isSteamBuild) {
            
        } else if (settingsScript.isMobileBuild) {
            // On mobile builds the purchase is started only on Android; on any other platform this
            // call does nothing.
            if (Application.platform == RuntimePlatform.Android) {
                gameObject.GetComponent<CompleteProject.Purchaser>().BuyEpisode(whichEpisode);
            }
        } else {
            currentWannaBuyEpisode = whichEpisode;
            surePopup.SetActive(true);
        }
    }

    public void CloseEpisodeSurePopup() {
        surePopup.SetActive(false);
        addEmailPopup.SetActive(false);
    }

    public void EnterEmail() {
        // The check only needs "@" and "." somewhere in the text, so for example "a.b@c" passes.
        if (emailAdd.text.Contains("@") && emailAdd.text.Contains(".")) {
            emailInfoText.text = "Thanks!";
            if (!File.Exists("Emails.txt")) {
                using (StreamWriter emailFile = File.CreateText("Emails.txt")) {

                }
            } 
            string currentFile = File.ReadAllText("Emails.txt");
            File.WriteAllText("Emails.txt", currentFile + ", " + emailAdd.text);
            BuyEpisode();
        } else {
            emailInfoText.text = "That doesn't appear to be a real email address.";
        }
    }

    /// <summary>
    /// Expects SetMyImage to have been called for the clicked button, because TurnMeOff reads
    /// currentEpisodeImage.
    /// </summary>
    public void BuyEpisode() {
        CloseEpisodeSurePopup();

        if (dlcTracker == null || settingsScript == null) {
            FindScripts();
        }

        dlcTracker.UnlockEpisode(currentWannaBuyEpisode);
        TurnMeOff(currentEpisodeImage);
    }

    /// <summary>
    /// Only writes PlayerPrefs flags. DLCTracker reads them in FindOwnedEpisodes on mobile builds,
    /// so ownedEpisodes changes only after that method runs again.
    /// </summary>
    public void FreeEpisodes() {
        PlayerPrefs.SetInt("EP2", 1);
        PlayerPrefs.SetInt("EP3", 1);
    }

    public void SetEpisodeButtons() {
        if (dlcTracker == null) {
            FindScripts();
        }
        //To do this, it has to check every button, and see if each EP is in DLC Tracker.
        foreach (Button b in allEpidoseButtons) {
            if (dlcTracker.HasEpisode(b.gameObject.name)) {
                TurnMeOff(b.gameObject.GetComponent<Image>());
            } else if (!dlcTracker.availableEpisodes.Contains(b.gameObject.name)) {
                b.interactable = false;
            } else {
                b.interactable = true;
            }
        }
    }

    public void SetMyImage(Image me) {
        currentEpisodeImage = me;
    }

    public void TurnMeOff(Image me) {
        me.color = ownedColor;
        me.gameObject.GetComponent<Button>().interactable = false;
    }

    void GrayMeOut(Image me) {
        me.color = notAvaliableColor;
        me.gameObject.GetComponent<Button>().interactable = false;
    }

    public void KillMe() {
        // MainMenuScript is told to close only when one exists in the scene, and the walking that
        // Start stopped is restored before the store is destroyed.
        if (FindObjectOfType<MainMenuScript>() != null) {
            FindObjectOfType<MainMenuScript>().CloseEpisode();
        }

        moveScript.StopFromDialogWalking(false);

        Destroy(gameObject);
    }

    public void ScrollEpisodeStore(bool onOff) {
        if (storeAnimator == null) {
            FindScripts();
        }

        // true plays the right-scroll animation, false the left-scroll animation.
        if (onOff) {
            storeAnimator.Play("episodescrollright");
        } else {
            storeAnimator.Play("episodescrollleft");
        }
    }

}
