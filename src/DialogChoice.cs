/*
 * Fixes the width of the first child Text at 890 while keeping its height.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogChoice : MonoBehaviour
{
	void Start ()
	{
		this.GetComponentInChildren<Text> ().rectTransform.sizeDelta = new Vector2 (
            890f,
            this.GetComponentInChildren<Text> ().rectTransform.sizeDelta.y
        );
	}
}
