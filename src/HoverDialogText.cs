using UnityEngine;
using UnityEngine.UI;

public class HoverDialogText : MonoBehaviour {

    public Color highlightColor;
    public Color standardColor;
    public GameObject[] highlightImages = new GameObject[0];

    AudioManager audioManager;
    DialogScript dialogScript;
    bool hasSaidLine;

    void Start () {
        // Calls Initiate indirectly and paints the text in standardColor before any hover.
        HoverText(false);
	}

    void Initiate()
    {
        audioManager = FindObjectOfType<AudioManager>();
        dialogScript = FindObjectOfType<DialogScript>();
    }

    public void HasSaid(bool truefalse)
    {
        hasSaidLine = truefalse;
        SetButtonColor();
    }

    //  Sets if the color of the button.
    void SetButtonColor()
    {
        // Already-said lines keep black but at 0.6 alpha so they read as faded.
        if (hasSaidLine)
        {
            // Default color for says that the player has already said to the NPC.
            standardColor = new Color(0f, 0f, 0f, 0.6f);
        }
        else
        {
            // Default color for the lines that the player has not yet said to the NPC.
            standardColor = new Color(0f, 0f, 0f, 1f);
        }

        // Sets the color.
        gameObject.GetComponentInChildren<Text>().color = standardColor;
    }

    public void HoverText(bool onOff)
    {
        // References are filled lazily on first hover, so Start order between objects does not
        // matter.
        if(audioManager == null || dialogScript == null)
        {
            Initiate();
        }

        if (onOff)
        {
            gameObject.GetComponentInChildren<Text>().color = highlightColor;
            if(audioManager != null)
            {
                audioManager.PlayPitchedSFX("hover");
            }
        }
        else
        {
            // Restores standardColor, which HasSaid may have changed to the faded or full value.
            gameObject.GetComponentInChildren<Text>().color = standardColor;
        }

        // Extra highlight images follow the hover state; an empty array leaves only the text
        // colour change.
        foreach (GameObject thisImage in highlightImages)
        {
            thisImage.SetActive(onOff);
        }

    }
}
