/*
 * Forwards hover and click events from an inventory button to the scene's InteractScript and
 * InventoryScript, passing its own GameObject so they can read myKey; leaving hover passes null to
 * clear both.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryButton : MonoBehaviour {

    // References to the object.
    public string myKey;
    public int myPlaceInInventory;

    public void SetHoverText(bool truefalse)
    {
        if (truefalse)
        {
            FindObjectOfType<InteractScript>().SetHoverText(gameObject);
            FindObjectOfType<InventoryScript>().HoverInvItem(gameObject);
        } else
        {
            FindObjectOfType<InteractScript>().SetHoverText(null);
            FindObjectOfType<InventoryScript>().HoverInvItem(null);
        }
    }

    public void ClickMe()
    {
        FindObjectOfType<InventoryScript>().ClickedItem(gameObject);
    }

}
