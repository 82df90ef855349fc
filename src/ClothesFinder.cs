/*
 * Marks an outfit object, which CharacterCustomization shows when myTag matches the worn outfit.
 */
using UnityEngine;

public class ClothesFinder : MonoBehaviour {

	public string myName;
	public string myTag;
	public bool isMannequin;

}
