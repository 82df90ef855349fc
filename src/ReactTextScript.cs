using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A reaction bubble that sits under the main canvas and follows a point reactHeight world units
/// above the player.
/// </summary>
public class ReactTextScript : MonoBehaviour {

    // changing between two different text reactions
    public enum Reaction {
        Question,
        Remark
    }

    public Text thisText; // the reaction text used in UI

    Canvas mainGUI;
    GameObject player;
    Camera mainCamera;

    // floating above the player
    public float reactHeight=2.5f;

    public Animator anim;

    void Start() {
        FindEverything();
    }

    // if some of the values is null refresh the values
    private void FindEverything() {
        player = GameObject.FindGameObjectWithTag("Player");
        mainGUI = FindObjectOfType<Canvas>();
        Camera[] allCams = FindObjectsOfType<Camera>();
        foreach (Camera thisCam in allCams) {
            // Takes the camera carrying a MainCamera component; if several have one, the last
            // found wins.
            if (thisCam.gameObject.GetComponent<MainCamera>() != null) {
                mainCamera = thisCam;
            }
        }

        // Reparented to the canvas so the screen position from WorldToScreenPoint applies.
        // SetAsFirstSibling draws it behind the other UI.
        this.gameObject.transform.SetParent(mainGUI.transform);
        this.gameObject.transform.SetAsFirstSibling();
    }

    void Update () {
        // Lookups are repeated every frame until both are found, for example after a scene change
        // or if the player spawns late.
        if (player == null || mainCamera == null) {
            FindEverything();
        }
        else {
            this.gameObject.transform.position = mainCamera.WorldToScreenPoint(new Vector3(player.transform.position.x, player.transform.position.y + reactHeight, player.transform.position.z));
        }
	}

    // gets text from another script and decides which of the two text style animations to use
    public void SetReaction (string reaction) {
        // Both known kinds fire the same trigger; any other string does nothing.
        if (reaction == Reaction.Question.ToString() ) {
            anim.SetTrigger("react");
        }
        else if (reaction == Reaction.Remark.ToString()) {
            anim.SetTrigger("react");
        }

    }

    // destroys text gameobject after animation ends
    public void DestroyOnAnimEnd() {
        Destroy(this.gameObject);
    }
}
