/*
 * A camera behaviour whose Start and Update methods do nothing.
 */
using UnityEngine;

public class MainCamera : MonoBehaviour
{
	void Start()
	{
	
	}

	void Update()
	{
	
	}
}
