/*
 * Sets its GameObject active or inactive once at Start, using the flag for the running platform.
 * The Windows and macOS flags also apply in their editors, while Android and iOS are checked only
 * as players.
 */
using UnityEngine;

public class PlatformSpecific : MonoBehaviour
{
    public bool showOnPC;
    public bool showOnMac;
    public bool showOnAndroid;
    public bool showOnIOS;
    // Start is called before the first frame update
    void Start()
    {
        // Any platform not listed here, such as Linux or WebGL, leaves the object in whatever
        // active state the scene gave it.
        if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor )
        {
            if(showOnPC)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
       else if (Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
        {
            if (showOnMac)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if (Application.platform == RuntimePlatform.Android)
        {
            if (showOnAndroid)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
        else if (Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if (showOnIOS)
            {
                gameObject.SetActive(true);
            }
            else
            {
                gameObject.SetActive(false);
            }
        }

    }

}
