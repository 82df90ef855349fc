using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Screen-space label that follows one item each frame; it destroys itself after 5 seconds whether
/// or not it was deactivated first.
/// </summary>
public class ItemDescription : MonoBehaviour
{
    //This is the item that this textbox is shadowing.
    private GameObject thisObject;
    //The main camera is where we convert the worldspace location of the item into screenpos of the text box. Screenpos is all coordinates of the ObjectDescription.//
    private Camera mainCamera;

    // Start is called before the first frame update
    void Start()
    {
        //In case something goes wrong and the object can't deactivate itself, we destroy after 5 seconds, even if the description is inactive.//
        Destroy(this.gameObject, 5);

        //Find main camera//
        Camera[] cams = Object.FindObjectsOfType<Camera>();
        // If several cameras carry MainCamera, the last one found wins; if none do, mainCamera
        // stays null and PlaceMe will throw.
        foreach (Camera cam in cams)
        {
            if (cam.gameObject.GetComponent<MainCamera>() != null)
            {
                mainCamera = cam;
            }
        }
        // Placing once in Start keeps the label from showing at its prefab position for one frame.
        PlaceMe();
    }

    // Update is called once per frame
    void Update()
    {
        PlaceMe();
    }

    void PlaceMe()
    {
        if (thisObject != null)
        {
            // The player gets a 1.5 unit offset, raised by half the child Image height, so the box
            // sits above the head instead of over the body.
            if (thisObject.GetComponent<PlayerFinder>() != null)
            {
                //If we aim this at the player, we don't want the textbox to appear inside the player character.//
                gameObject.transform.position = mainCamera.WorldToScreenPoint(new Vector3(thisObject.transform.position.x, thisObject.transform.position.y + 1.5f, thisObject.transform.position.z));
                if (this.gameObject.GetComponentInChildren<Image>() != null)
                {
                    gameObject.transform.position = new Vector2(gameObject.transform.position.x, gameObject.transform.position.y + gameObject.GetComponentInChildren<Image>().rectTransform.sizeDelta.y / 2);
                }
            }
            else if (thisObject.GetComponentInChildren<LookAtMe>() != null)
            {
                //If this thing looks at me, we know where to aim it.//
                gameObject.transform.position = mainCamera.WorldToScreenPoint(new Vector3(thisObject.GetComponentInChildren<LookAtMe>().transform.position.x
                   , thisObject.GetComponentInChildren<LookAtMe>().transform.position.y + 1f, thisObject.GetComponentInChildren<LookAtMe>().transform.position.z));
            }
            else
            {
                gameObject.transform.position = mainCamera.WorldToScreenPoint(new Vector3(thisObject.transform.position.x
                    , thisObject.transform.position.y + 1f, thisObject.transform.position.z));
            }

            //We have to that we don't escape the top of the screen.//
            if (gameObject.transform.position.y > Screen.height - gameObject.GetComponentInChildren<Image>().rectTransform.sizeDelta.y / 2)
            {
                // Clamps the centre so the top edge stays on screen; a 100 pixel tall image on a
                // 1080 screen caps y at 1030. This needs a child Image on every label.
                gameObject.transform.position = new Vector2(gameObject.transform.position.x, Screen.height - gameObject.GetComponentInChildren<Image>().rectTransform.sizeDelta.y / 2);
            }
        }
    }

    public void SetMyObject(GameObject myObject)
    {
        // A MoveToAid child, when present, becomes the anchor instead of the root object.
        if (myObject.GetComponentInChildren<MoveToAid>() != null)
        {
            thisObject = myObject.GetComponentInChildren<MoveToAid>().gameObject;
        }
        else
        {
            thisObject = myObject;
        }
    }
}
