using UnityEngine;

/// <summary>
/// Trigger zone that, on console builds only, makes this object the player's current move target
/// while the player stands inside it.
/// </summary>
public class MoveToAid : MonoBehaviour
{
    private MoveScript moveScript;
    private SettingsScript settingsScript;


    // Start is called before the first frame update
    void Start()
    {
        SetScripts();
    }

    private void OnTriggerEnter(Collider other)
    {
        // Looked up again here because a trigger can fire before Start has run on this object.
        if(settingsScript == null || moveScript == null)
        {
            SetScripts();
        }

        if (settingsScript.isConsoleBuild)
        {
            if(other.gameObject.tag == "Player")
            {
                moveScript.currentMoveToObject = this.gameObject;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (settingsScript == null || moveScript == null)
        {
            SetScripts();
        }

        if (settingsScript.isConsoleBuild)
        {
            if (other.gameObject.tag == "Player" && moveScript.currentMoveToObject == this.gameObject)
            {
                // Cleared only when this zone is the target, so leaving another aid zone keeps
                // the one the player still stands in.
                moveScript.currentMoveToObject = null;
            }
        }
    }

    private void SetScripts()
    {
        moveScript = FindObjectOfType<MoveScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
    }
}
