/*
 * Destroys this object once its bubble is gone, but only if a bubble was set at the end of its
 * first second.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class BorderScript : MonoBehaviour
{
    public GameObject myBubble;

    public bool dialogChoiceBorder;

    float lifetime;

    bool checkForBubble;

    // Update is called once per frame
    private void Update()
    {
        lifetime += Time.deltaTime;

        // During the first second this records whether a bubble is set; after that, the last
        // recorded value decides.
        if (myBubble == null && lifetime < 1)
        {
            checkForBubble = false;
        }
        else if (myBubble != null && lifetime < 1)
        {
            checkForBubble = true;
        }
        else if (myBubble == null && checkForBubble)
        {
            Destroy(gameObject);
        }
    }

    private void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        Destroy(this.gameObject);
    }
}
