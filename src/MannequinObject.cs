/*
 * Marks a mannequin object with one of five item kinds and a free-form tag string.
 */
using UnityEngine;

public class MannequinObject : MonoBehaviour
{
	public TypeEnum whatAmI;

	public enum TypeEnum
	{
		Backpack = 0,
		Wallet = 1,
		Outfit = 2,
		Keys = 3,
		Map = 4
	}

	public string myTag;
}
