using UnityEngine;

// A menu opened when using the X-button in the inventory.

public class InventoryMenu : MonoBehaviour {

    

}
