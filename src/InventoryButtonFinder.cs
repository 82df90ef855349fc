/*
 * A MonoBehaviour whose Start and Update bodies are empty; it keeps no state.
 */
using UnityEngine;
using UnityEngine.UI;

public class InventoryButtonFinder : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {

    }
}
