/*
 * Runs a loading screen that shows one random trivia line from a localized text resource and loads
 * the scene named by the scene's MoveScript in the background. Awake sets up the cursor, panels
 * and trivia first, because Start and SetTrivia rely on the settingsScript that Awake finds. Start
 * waits briefly, begins the load with activation held back, and plays the done animation when
 * Unity reports 0.9 progress. If the settings ask for it, Start then waits for any input before it
 * lets the new scene activate. Meanwhile, Update moves the progress bar toward the reported
 * progress.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using UnityEngine;
using UnityEngine.UI;
using System;

public class LoadingScreen : MonoBehaviour {

    public Image sceneImage;
    public Text triviaText;
    public GameObject pressAnyKey;
    public GameObject holdOn;
    public Animator loadingAnimator;
    public Image progressBar;

    List<string> triviaTexts;  
    TextAsset fetchedTriviaList;
    AsyncOperation async;
    InteractScript interactScript;
    SettingsScript settingsScript;

    private void Awake()
    {
        interactScript = FindObjectOfType<InteractScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
        interactScript.SetCursor("standard");
        pressAnyKey.SetActive(false);
        holdOn.SetActive(false);
        LoadTrivia();
        SetTrivia();
    }

    void Update()
    {
        if (async != null)
        {
            if (async.progress < .9f && progressBar.fillAmount < async.progress)
            {
                // The bar moves toward the progress in steps of progress/20 per frame. For
                // example, at progress 0.5 it gains 0.025 each frame, so it catches up in about 20
                // frames.
                progressBar.fillAmount += async.progress / 20f;
            }
            else if (async.progress >= .9f)
            {
                // With activation disallowed, Unity stops the reported progress at 0.9, so the bar
                // is forced to full at that point.
                progressBar.fillAmount = 1f;
            }
        }
    }

    IEnumerator Start()
    {
        yield return new WaitForSeconds(0.3f);

        async = SceneManager.LoadSceneAsync(FindObjectOfType<MoveScript>().nextLevel);
        // This holds the loaded scene back until the last line of Start allows it to activate.
        async.allowSceneActivation = false;

        yield return new WaitUntil(() => async.progress >= .9f);
        loadingAnimator.Play("loading_done");

        if (settingsScript.clickReqInLoading)
        {
            pressAnyKey.SetActive(true);
            if (settingsScript.isMobileBuild)
            {
                pressAnyKey.GetComponent<Text>().text = "Tap Screen To Continue";
            }
            else
            {
                pressAnyKey.GetComponent<Text>().text = "Press Any Key To Continue";
            }
            if (settingsScript == null)
                settingsScript = FindObjectOfType<SettingsScript>();

            yield return new WaitUntil(() => Input.anyKey);
            pressAnyKey.SetActive(false);
            holdOn.SetActive(true);
        }
        async.allowSceneActivation = true;
    }

    void SetTrivia()
    {
        // The integer Random.Range excludes its upper bound, so the index falls in 0..Count-1. The
        // list needs at least one entry.
        triviaText.text = triviaTexts[UnityEngine.Random.Range(0, triviaTexts.Count)];
        triviaText.fontSize = settingsScript.fontSize;
    }

    void LoadTrivia()
    {
        triviaTexts = new List<string>();
        fetchedTriviaList = Resources.Load<TextAsset>("Localization/trivia_"+ FindObjectOfType<SettingsScript>().currentLanguage);
        int i = 0;
        int count = 0;
        string triviaEntry = string.Empty;
        // Entries are separated by '+'. Text before the first '+' is dropped, and an entry is
        // stored only when the next '+' arrives. So "+A+B+" gives A and B, while "+A+B" gives only
        // A.
        foreach (char cr in fetchedTriviaList.text)
        {
            if (cr.ToString() == "+")
            {
                if(count !=0)
                    triviaTexts.Add(triviaEntry);
                count++;
                triviaEntry = string.Empty;
                i = 0;
            }

            if (cr.ToString() != "+")
                triviaEntry += cr.ToString();

            i++;
        }
    }
}
