/*
 * Adds no behaviour, since both Start and Update have empty bodies.
 */
using UnityEngine;

public class TasklogButtonFinder : MonoBehaviour {

	void Start () {
		
	}
	
	void Update () {
		
	}
}
