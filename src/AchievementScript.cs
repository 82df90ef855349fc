/*
 * Looks up the scene's SettingsScript at Start and, when asked to unlock an achievement, checks
 * whether the running build is a Steam build.
 */
using UnityEngine;

public class AchievementScript : MonoBehaviour
{
    SettingsScript settingsScript;

    // Start is called before the first frame update
    void Start()
    {
        FindScripts();
    }

    void FindScripts ()
    {
        settingsScript = FindObjectOfType<SettingsScript>();
    }

    public void UnlockThisAchievement (string whichAchievement)
    {
        // Fetches SettingsScript again if this runs before Start did.
        if (settingsScript == null)
        {
            FindScripts();
        }

        if (settingsScript.isSteamBuild)
        {
            
        }
    }
}
