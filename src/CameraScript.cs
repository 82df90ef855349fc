/*
 * Keeps an orthographic camera following the player from a fixed offset, with an AntiCamera object
 * held at the mirrored offset on the far side. Zoom input, from the mouse wheel on desktop or a
 * two-finger pinch on mobile, changes a target size that Update eases toward, and dialogs can
 * force a close zoom. LateUpdate either snaps the camera to its destination or eases it there, and
 * EventCameraMove can point it at another actor for a while. GetDrunk, GetSmashed and GetSober
 * swap post-processing profiles.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;

public class CameraScript : MonoBehaviour
{
    Camera mainCamera;
    AntiCamera antiCamera;

    public PostProcessingBehaviour ppp;
    public PostProcessingProfile standardProfile;
    public PostProcessingProfile drunkProfile;
    public PostProcessingProfile smashedProfile;

    public float closeCameraSize;
    public float midCameraSize;
    public float farCameraSize;

    public float currentCamerasize;
    /// <summary>
    /// Size saved by DialogZoomIn(true) and restored by DialogZoomIn(false).
    /// </summary>
    float beforeDialogCamerasize;

    public float standardBuffer;
    public float zoomSpeed = 1f;

    /// <summary>
    /// Offset of the camera from the player: x and z are subtracted and y is added.
    /// </summary>
    public float bufferx;
    public float buffery;
    public float bufferz;

    Vector3 cameraDest;
    float cameraDestX;
    float cameraDestZ;

    float pastPlayerX;
    float pastPlayerZ;

    /// <summary>
    /// Interpolation factor for the current zoom; reset to 0 when the target size is reached.
    /// </summary>
    float zoomTime;

    GameObject player;

    RaycastHit hit;

    bool hittingFront;
    bool hittingLeft;
    bool hittingRight;
    bool hittingBack;

    [HideInInspector]
    public bool inEventMove;
    GameObject focusActor;

    Quaternion defaultRot;

    bool zoom;

    public bool resting;

    public float idleMove;
    public float restMoveSpeed;

    float restwaittime;

    public bool isInDialog;

    DialogScript dialogScript;
    SettingsScript settingsScript;

    float moveTime;

    CharacterCustomization charCustom;

    // Start is called before the first frame update
    void Start()
    {
        // FindPlayer needs objects with MainCamera, PlayerFinder and AntiCamera components in the
        // scene.
        FindScripts();
        FindPlayer();
        currentCamerasize = midCameraSize;
        mainCamera.orthographicSize = currentCamerasize;
        // The profile active at start becomes the standard one, so GetSober restores it.
        standardProfile = FindObjectOfType<PostProcessingBehaviour>().profile;
    }

    void FindScripts ()
    {
        dialogScript = FindObjectOfType<DialogScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
        charCustom = FindObjectOfType<CharacterCustomization>();
    }

    public void FindPlayer ()
    {
        Camera[] tempCameras = FindObjectsOfType<Camera>();

        foreach (Camera c in tempCameras)
        {
            // If several cameras carry MainCamera, the last one in the array is used.
            if (c.gameObject.GetComponent<MainCamera>() != null)
            {
                mainCamera = c;
            }
        }

        player = FindObjectOfType<PlayerFinder>().gameObject;
        // For example, with buffers 10, 8 and 10 and the player at the origin, the camera starts
        // at (-10, 8, -10) and the AntiCamera at (10, 8, 10).
        mainCamera.transform.position = new Vector3(player.transform.position.x - bufferx, player.transform.position.y + buffery, player.transform.position.z - bufferz);

        antiCamera = FindObjectOfType<AntiCamera>();
        antiCamera.transform.position = new Vector3(player.transform.position.x + bufferx, player.transform.position.y + buffery, player.transform.position.z + bufferz);

        defaultRot = Quaternion.LookRotation(player.transform.position - mainCamera.transform.position);
        mainCamera.transform.rotation = defaultRot;
    }

    // Update is called once per frame
    void Update()
    {
        // Until SettingsScript is found, the frame handles no zoom input.
        if (settingsScript == null)
        {
            FindScripts();
        }
        else
        {
            if (!settingsScript.isMobileBuild)
            {
                if (Input.GetAxis("Mouse ScrollWheel") > 0f && !isInDialog) // forward
                {
                    ZoomIn();
                }
                else if (Input.GetAxis("Mouse ScrollWheel") < 0f && !isInDialog) // backwards
                {
                    ZoomOut();
                }
            }
            else // if in mobile
            {
                if (Input.touchCount >= 2) // if there are two touches on the device...
                {
                    // Store both touches.
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);

                    // Find the position in the previous frame of each touch.
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    // Find the magnitude of the vector (the distance) between the touches in each frame.
                    float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

                    // Find the difference in the distances between each frame.
                    float deltaMagnitudeDiff = prevTouchDeltaMag - touchDeltaMag;

                    // Each frame in which the fingers move apart or together changes the target
                    // size by one zoomSpeed step.
                    if (deltaMagnitudeDiff > 0) // if the fingers were further apart in the previous frame...
                    {
                        // zoom out
                        ZoomOut();

                    }
                    if (deltaMagnitudeDiff < 0)
                    {
                        // zoom in
                        ZoomIn();
                    }
                }
            }
        }

        if (zoom)
        {
            // zoomTime grows by 1.2 per second, so Lerp returns the target exactly once it reaches
            // 1, after about 0.83 seconds, which ends the zoom.
            mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, currentCamerasize, zoomTime);
            zoomTime += Time.deltaTime * 1.2f;

            if (mainCamera.orthographicSize == currentCamerasize)
            {
                zoom = false;
                zoomTime = 0;
            }
        }

        if (player != null)
        {
            // This object follows the camera's position but keeps an identity rotation.
            gameObject.transform.rotation = Quaternion.identity;
            gameObject.transform.position = mainCamera.transform.position;

            // Once the camera sits at its destination, this puts the AntiCamera at the player plus
            // the offset, mirroring the camera; y is copied from the camera.
            antiCamera.transform.position = new Vector3(
            mainCamera.transform.position.x + (bufferx * 2),
            mainCamera.transform.position.y,
            mainCamera.transform.position.z + (bufferz * 2)
            );
        }
    }

    void LateUpdate ()
    {
        if (player != null)
        {
            // LateUpdate runs after every Update, so the destination uses the player's position
            // after this frame's Update calls.
            cameraDestX = player.transform.position.x - bufferx;
            cameraDestZ = player.transform.position.z - bufferz;

            cameraDest = new Vector3(cameraDestX, player.transform.position.y + buffery, cameraDestZ);

            if (inEventMove)
            {
                // With cameraOneToOne, the camera snaps to the player's destination even during an
                // event move, and its rotation is left unchanged.
                if (settingsScript.cameraOneToOne)
                {
                    mainCamera.transform.position = cameraDest;
                }
                else
                {
                    cameraDest = new Vector3(focusActor.transform.position.x - bufferx, focusActor.transform.position.y + buffery, focusActor.transform.position.z - bufferz);
                    mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, defaultRot, Time.deltaTime);
                    // Lerping by deltaTime covers a share of the remaining distance each frame,
                    // about 1/60 at 60 fps, so the camera slows as it nears its target.
                    mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, cameraDest, Time.deltaTime);
                }

                moveTime += Time.deltaTime;
            }
            else
            {
                if (settingsScript.cameraOneToOne)
                {
                    mainCamera.transform.position = cameraDest;
                }
                else
                {
                    defaultRot = Quaternion.LookRotation(player.transform.position - mainCamera.transform.position);
                    mainCamera.transform.rotation = Quaternion.Slerp(mainCamera.transform.rotation, defaultRot, Time.deltaTime * 3);

                    // When drunk, the factor is halved, so the camera trails the player further
                    // behind.
                    if (charCustom.isDrunk)
                    {
                        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, cameraDest, Time.deltaTime / 2);
                    }
                    else
                    {
                        mainCamera.transform.position = Vector3.Lerp(mainCamera.transform.position, cameraDest, Time.deltaTime);
                    }
                }
            }
        }
    }

    public void DialogZoomIn (bool trueFalse)
    {
        if (trueFalse)
        {
            // Calling with true twice saves the close size, so the following false call stays
            // zoomed in.
            beforeDialogCamerasize = currentCamerasize;
            currentCamerasize = closeCameraSize;
        }
        else
        {
            currentCamerasize = beforeDialogCamerasize;
        }
        zoom = true;
        isInDialog = trueFalse;
    }

    void ZoomIn()
    {
        if (currentCamerasize > closeCameraSize)
        {
            // Steps are not clamped: with close size 3, current size 3.5 and zoomSpeed 1, one step
            // gives 2.5, and later steps stop.
            currentCamerasize -= zoomSpeed;
        }
        zoom = true;
    }

    void ZoomOut()
    {
        if (currentCamerasize < farCameraSize)
        {
            currentCamerasize += zoomSpeed;
        }
        zoom = true;
    }

    /// <summary>
    /// Run with StartCoroutine. It waits for any dialog to end, then the initial delay, then
    /// focuses the actor for focusTime seconds.
    /// </summary>
    public IEnumerator EventCameraMove (GameObject actor, float initialDelay, float focusTime)
    {
        moveTime = 0;

        if (dialogScript == null)
        {
            FindScripts();
        }

        if (dialogScript.isInDialog)
        {
            yield return new WaitUntil(() => dialogScript.isInDialog == false);
        }

        yield return new WaitForSeconds(initialDelay);
        focusActor = actor;
        // While inEventMove is true, LateUpdate eases the camera toward this actor instead of the
        // player.
        inEventMove = true;
        yield return new WaitForSeconds(focusTime);
        defaultRot = Quaternion.LookRotation(player.transform.position - mainCamera.transform.position);

        inEventMove = false;
    }

    public void GetDrunk()
    {
        if (charCustom == null)
        {
            FindScripts();
        }
        print("2");
        ppp.profile = drunkProfile;
    }

    public void GetSmashed()
    {
        if (charCustom == null)
        {
            FindScripts();
        }
        if (ppp == null)
        {
            // Falls back to any PostProcessingBehaviour in the scene if none is assigned.
            ppp = FindObjectOfType<PostProcessingBehaviour>();
        }
        ppp.profile = smashedProfile;
    }

    public void GetSober()
    {
        if (charCustom == null)
        {
            FindScripts();
        }
        if (ppp == null)
        {
            ppp = FindObjectOfType<PostProcessingBehaviour>();
        }
        ppp.profile = standardProfile;
    }

}
