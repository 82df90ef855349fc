/*
 * Drives the player's idle animation: outside dialog, the Idleflavor parameter counts seconds from
 * 0 and wraps past 26. Other scripts locate the player object through this component.
 */
using UnityEngine;

public class PlayerFinder : MonoBehaviour
{
    private Animator playerAnimator;
    private float currentTime;
    private DialogScript dialogScript;
    // Start is called before the first frame update
    void Start()
    {
        FindScripts();
    }
    private void FindScripts()
    {
        dialogScript = FindObjectOfType<DialogScript>();
        playerAnimator = gameObject.GetComponentInChildren<Animator>();
    }
    // Update is called once per frame
    void Update()
    {
        if(dialogScript == null)
        {
            FindScripts();
        }
        else if (!dialogScript.isInDialog)
        {
            currentTime += Time.deltaTime;
            playerAnimator.SetFloat("Idleflavor", currentTime);
            // The count pauses during dialog and resets to 0 once it passes 26.
            if (currentTime > 26)
            {
                currentTime = 0;
            }
        }
    }
}
