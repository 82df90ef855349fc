/*
 * Builds two lookup tables from text resources. The first maps an area tag to its localized name,
 * read from a file chosen by the current language. The second maps the same kind of tag to a scene
 * name. Both files share one format, parsed character by character, and both tables are rebuilt on
 * each GetAllAreas call. CheckIfIsCurrentScene uses the scene table to tell whether a tag names
 * the active scene.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class AreaInventory : MonoBehaviour
{

    public Dictionary<string, string> areaTagName;
    public Dictionary<string, string> areaTagScene;

    TextAsset fetchedAreaList;


    // Start is called before the first frame update
    void Start()
    {
        GetAllAreas();
    }


    public void GetAllAreas ()
    {
        areaTagName = new Dictionary<string, string>();
        areaTagScene = new Dictionary<string, string>();

        // Needs a SettingsScript in the scene, because the file name ends with its current
        // language.
        fetchedAreaList = Resources.Load("Localization/allareas_" + FindObjectOfType<SettingsScript>().currentLanguage) as TextAsset;

        int counter = 0;
        int firstCounter = 0;

        string newAreaText = "";
        string newAreaTag = "";

        bool tag = false;

        
        // Each entry starts with '+'. The next four characters, with spaces dropped, form the tag,
        // and the rest up to the next '+' is the text, with newlines removed. For "+ab1 Kitchen"
        // the tag is "ab1" and the text is "Kitchen".
        foreach (char c in fetchedAreaList.text)
        {
            if (c.ToString() == "+")
            {
                tag = true;
                // An entry is stored only when the next '+' or the end of the file is reached, so
                // the first '+' has nothing to store yet.
                if (firstCounter != 0)
                {
                    // Add throws if two entries share a tag.
                    areaTagName.Add(newAreaTag, newAreaText);
                }
                firstCounter++;
                newAreaText = "";
                newAreaTag = "";
                counter = 0;
            }
            else if (c.ToString() != "\n")
            {
                if (tag)
                {
                    if (c.ToString() != "+" && c.ToString() != " ")
                    {
                        newAreaTag += c.ToString();
                    }

                    if (counter == 3)
                    {
                        tag = false;
                    }
                }
                else
                {

                    newAreaText += c.ToString();
                }
                counter++;
            }
        }
        // Stores the last entry; an empty file still adds one entry with an empty tag and an empty
        // text.
        areaTagName.Add(newAreaTag, newAreaText);

        fetchedAreaList = Resources.Load("Items/areacodes") as TextAsset;

        counter = 0;
        firstCounter = 0;

        newAreaText = "";
        newAreaTag = "";

        tag = false;

        foreach (char c in fetchedAreaList.text)
        {
            if (c.ToString() == "+")
            {
                tag = true;
                if (firstCounter != 0)
                {
                    // Here the last character of each text is dropped, except for the final entry,
                    // which is added after the loop.
                    areaTagScene.Add(newAreaTag, newAreaText.Substring(0, newAreaText.Length - 1));
                }
                firstCounter++;
                newAreaText = "";
                newAreaTag = "";
                counter = 0;
            }
            else if (c.ToString() != "\n")
            {
                if (tag)
                {
                    if (c.ToString() != "+" && c.ToString() != " ")
                    {
                        newAreaTag += c.ToString();
                    }

                    if (counter == 3)
                    {
                        tag = false;
                    }
                }
                else
                {

                    newAreaText += c.ToString();
                }
                counter++;
            }
        }
        areaTagScene.Add(newAreaTag, newAreaText);
    }

    public bool CheckIfIsCurrentScene (string checkAgainst)
    {
        string fetchedScene = "";

        // When the tag is missing, TryGetValue sets fetchedScene to null, so the method returns
        // false.
        areaTagScene.TryGetValue(checkAgainst, out fetchedScene);

        if (fetchedScene != null)
        {
            if (fetchedScene == SceneManager.GetActiveScene().name)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }
    
}
