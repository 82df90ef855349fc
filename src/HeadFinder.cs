/*
 * Component whose Start and Update are empty; it keeps no state.
 */
using UnityEngine;

public class HeadFinder : MonoBehaviour {

	void Start () {
	}
    void Update()
    {
    }
}
