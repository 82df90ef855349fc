/*
 * Starts an asynchronous load of sceneToLoad each time any collider enters this object's trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class AsyncSceneLoad : MonoBehaviour
{
    public string sceneToLoad;
    public string sceneToUnload;

    private void OnTriggerEnter(Collider other)
    {
        SceneManager.LoadSceneAsync(sceneToLoad);
    }
}
