/*
 * Toggles the console's show flag on each call, using the Console found at Start.
 */
using UnityEngine;

public class ConsoleOpener : MonoBehaviour
{
	private Console consoleScript;

	void Start ()
	{
		this.consoleScript = FindObjectOfType<Console> ();
	}

	public void OpenConsole ()
	{
		this.consoleScript.show = !this.consoleScript.show;
	}
}
