/*
 * Tracks which episodes the player owns and either moves the player to an owned episode's first
 * area or opens the store for one that isn't owned. Start resolves scene references, builds
 * availableEpisodes, then fills ownedEpisodes from PlayerPrefs flags on mobile builds and adds EP1
 * on every build. MoveToEpisode picks goToLevel and moveToWhichNumber and then runs FadeAndMove.
 * If the target is the current scene, FadeAndMove closes the travel map. Otherwise it fades out,
 * hands the target to MoveScript, records the area tag on the travel map and loads the
 * loading-screen scene. EpisodeStore reads HasEpisode and availableEpisodes and calls
 * UnlockEpisode.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class DLCTracker : MonoBehaviour {

    public bool hasDLC1;
    public List<string> availableEpisodes;
    public List<string> ownedEpisodes;
    public GameObject episodeStorePrefab;
    public string goToLevel;
    public int moveToWhichNumber;

    private Animator fadeToBackAnimator;
    private SettingsScript settingsScript;
    private GUIScript guiScript;
    private TravelMapScript travelMap;
    private AreaInventory areaInventory;

    private IStoreController iStoreController;

    void Start () {
        FindScripts();
        // The list is created here because FindOwnedEpisodes only appends. Each later call appends
        // again, so repeated calls leave duplicate entries, which HasEpisode's Contains check
        // ignores.
        ownedEpisodes = new List<string>();
        FindAvailableEpisodes();
        FindOwnedEpisodes();
	}

    void FindScripts() {

        settingsScript = FindObjectOfType<SettingsScript>();
        guiScript = FindObjectOfType<GUIScript>();
        travelMap = FindObjectOfType<TravelMapScript>();
        // The fade animator is the Animator on the object that holds the StateChanger under the
        // MoveScript object. If either is missing, the field stays null and FadeAndMove retries
        // this lookup.
        if (FindObjectOfType<MoveScript>() != null) {
            if (FindObjectOfType<MoveScript>().gameObject.GetComponentInChildren<StateChanger>() != null) {
                fadeToBackAnimator = FindObjectOfType<MoveScript>().gameObject.GetComponentInChildren<StateChanger>().gameObject.GetComponent<Animator>();
            }
        }
        areaInventory = FindObjectOfType<AreaInventory>();
    }

    public void MoveToEpisode(string whichEpisode) {

        // The tag must already be in ownedEpisodes. An owned tag outside EP1–EP7 leaves the
        // previous goToLevel and moveToWhichNumber in place, so the coroutine reuses the last
        // target.
        if (HasEpisode(whichEpisode)) {
            if (whichEpisode == "EP1") {
                goToLevel = "home-garden";
                moveToWhichNumber = 1;
            } else if (whichEpisode == "EP2") {
                goToLevel = "business-street";
                moveToWhichNumber = 1;
            } else if (whichEpisode == "EP3") {
                goToLevel = "harbor-street";
                moveToWhichNumber = 1;
            } else if (whichEpisode == "EP4") {
                goToLevel = "oldtown-street";
                moveToWhichNumber = 1;
            } else if (whichEpisode == "EP5") {
                goToLevel = "academic-street";
                moveToWhichNumber = 1;
            } else if (whichEpisode == "EP6") {
                goToLevel = "entertainment-street";
                moveToWhichNumber = 1;
            } else if (whichEpisode == "EP7") {
                goToLevel = "industrial-street";
                moveToWhichNumber = 1;
            }
            StartCoroutine(FadeAndMove());
        } else {
            OpenEpisodeStore();
        }
    }

    public void OpenEpisodeStore() {
        if (guiScript == null) {
            FindScripts();
        }

        // The store is parented under guiScript.allGUI so it sits inside the game GUI; the created
        // object is not kept.
        GameObject episodeStore = Instantiate(episodeStorePrefab, guiScript.allGUI.transform);
    }

    public void FindOwnedEpisodes() {
        if (settingsScript == null) {
            FindScripts();
        }

        // Mobile builds treat a PlayerPrefs value of 1 as owned, and GetInt returns 0 for missing
        // keys. For example, if only EP3 is set to 1, the list ends as EP3, EP1.
        if (settingsScript.isSteamBuild) {

        } else if (settingsScript.isMobileBuild) {
            if (PlayerPrefs.GetInt("EP2") == 1) {
                ownedEpisodes.Add("EP2");
            }
            if (PlayerPrefs.GetInt("EP3") == 1) {
                ownedEpisodes.Add("EP3");
            }
            if (PlayerPrefs.GetInt("EP4") == 1) {
                ownedEpisodes.Add("EP4");
            }
            if (PlayerPrefs.GetInt("EP5") == 1) {
                ownedEpisodes.Add("EP5");
            }
            if (PlayerPrefs.GetInt("EP6") == 1) {
                ownedEpisodes.Add("EP6");
            }
            if (PlayerPrefs.GetInt("EP7") == 1) {
                ownedEpisodes.Add("EP7");
            }
        }
        ownedEpisodes.Add("EP1");
    }

    /// <summary>
    /// Only EP1–EP3 are listed. EpisodeStore disables buttons for episodes missing from this list
    /// unless they are already owned.
    /// </summary>
    void FindAvailableEpisodes() {
        availableEpisodes = new List<string>();
        availableEpisodes.Add("EP1");
        availableEpisodes.Add("EP2");
        availableEpisodes.Add("EP3");
    }

    public IEnumerator FadeAndMove() {

        if (travelMap == null || fadeToBackAnimator == null) {
            FindScripts();
        }

        // When the target is the active scene, there is no fade and no scene load; the zero-second
        // wait only yields before the map closes.
        if (goToLevel == SceneManager.GetActiveScene().name) {
            yield return new WaitForSeconds(0f);
            travelMap.CloseTravelMap();
        } else {
            // Waits 0.5 s, starts the fade animation, then waits 1.1 s before handing the target
            // to MoveScript.
            yield return new WaitForSeconds(0.5f);
            fadeToBackAnimator.Play("fadeoutofscene");
            yield return new WaitForSeconds(1.1f);

            FindObjectOfType<MoveScript>().nextLevel = goToLevel;
            FindObjectOfType<MoveScript>().moveToWhichNumber = moveToWhichNumber;
            // The area tag is the first key in areaTagScene whose scene name equals goToLevel. If
            // no entry matches, an empty tag is passed to SetCurrentAreaName.
            string thisTag = string.Empty;
            if (areaInventory == null) {
                FindScripts();
            }
            foreach (KeyValuePair<string, string> pair in areaInventory.areaTagScene) {
                if (pair.Value == goToLevel) {
                    thisTag = pair.Key;
                    break;
                }
            }
            travelMap.SetCurrentAreaName(thisTag);
            // The target scene is not loaded directly here: it is left in MoveScript.nextLevel,
            // and only the loading-screen scene is opened.
            SceneManager.LoadScene("loading-screen");
        }
    }

    public bool HasEpisode(string threeLetterTag) {

        if (ownedEpisodes.Contains(threeLetterTag)) {
            return true;
        } else {
            return false;
        }


    }

    /// <summary>
    /// Adds to the in-memory list only, without writing PlayerPrefs, and adds again if the tag is
    /// already present.
    /// </summary>
    public void UnlockEpisode(string threeLetterTag) {
        ownedEpisodes.Add(threeLetterTag);
    }
}
