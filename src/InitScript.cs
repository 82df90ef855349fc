using UnityEngine;

// This initiates the system. So that Unity loves it.
public class InitScript : MonoBehaviour {

    /// <summary>
    /// Loads "main-menu" in single mode, so the scene holding this script is unloaded; the name
    /// must match a scene in the build.
    /// </summary>
    void Start () {
        // Starts the game with the main menu.
        UnityEngine.SceneManagement.SceneManager.LoadScene("main-menu");
	}

}
