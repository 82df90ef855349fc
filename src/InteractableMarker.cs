using UnityEngine;
using UnityEngine.UI;

// A script that is placed on a GUI element when it is to stay over another object.
public class InteractableMarker : MonoBehaviour {

    GameObject myObject;
    MoveScript moveScript;
    
    // This sets the object to stay over.

    public void SetMyObject(GameObject thisObject)
    {
        myObject = thisObject;
        moveScript = FindObjectOfType<MoveScript>();
    }

	/// <summary>
	/// The marker is screen-space UI and is repositioned every frame from its world target.
	/// </summary>
	void Update () {
		// Updates the position so taht the marker stays above the spot.
        if(myObject != null)
        {
            gameObject.transform.position = moveScript.mainCamera.WorldToScreenPoint(myObject.transform.position);
        } else
        {
            // Removes itself once its target is destroyed or if SetMyObject was never called.
            Destroy(gameObject);
        }

	}
}
