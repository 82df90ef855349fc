/*
 * Moves the player's NavMeshAgent and picks the cursor and hover text for whatever the player
 * points at. Desktop builds use mouse clicks and console builds use movement axes and the Submit
 * button. A click sets endPos, and an interactable target also sets moveToInteract and
 * interactObject. Later frames fire the interaction when a short forward ray touches the target or
 * the agent reaches its destination. Both control branches then share one block that turns the
 * walking and running flags into agent speed and animator booleans. The component survives scene
 * loads, so Initiate has to run again in each scene to rebind the agent, camera, marker prefab and
 * interactable list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.SceneManagement;

public class MoveScript : MonoBehaviour
{

    public Camera mainCamera;
    public NavMeshAgent agent;

    /// <summary>
    /// Reused by every CalculatePath call, so a click only moves the player when the path to the
    /// clicked point is complete. FindScripts replaces it with a new instance.
    /// </summary>
    private NavMeshPath path;

    public Animator playerAnimator;

    /// <summary>
    /// walking and running are kept apart by SetWalking, ToggleRunning and the double-click logic
    /// in Update. Both false means the player is standing. Update copies both flags to the animator
    /// every frame.
    /// </summary>
    public bool walking;
    public bool running;

    public float walkSpeed = 1.5f;
    public float runSpeed = 4.1f;

    /// <summary>
    /// The point SetWalking hands to the agent. On desktop it is the clicked ground point, or an
    /// object's x and z at the agent's own height. On console it is recomputed every frame as a
    /// point one axis-step away.
    /// </summary>
    public Vector3 endPos;

    /// <summary>
    /// The prefab that Initiate picks by scene name: the Fantasy marker in the four home scenes and
    /// the Deco marker elsewhere.
    /// </summary>
    private GameObject moveToMarker;

    public GameObject moveToMarkerFantasy;
    public GameObject moveToMarkerDeco;

    /// <summary>
    /// The one live marker instance. A new click sends the old marker GoDie(0) before spawning a
    /// new one, and Stop sends it GoDie(1f).
    /// </summary>
    private GameObject marker;

    /// <summary>
    /// True while the player walks toward interactObject. It is cleared once the interaction fires,
    /// and also by any plain ground click.
    /// </summary>
    private bool moveToInteract;

    private Ray ray;
    /// <summary>
    /// A ray 0.5 units long, cast forward from the player's position each frame. Its hit (eyes)
    /// lets an interaction fire as soon as the player touches the target, before the destination is
    /// reached.
    /// </summary>
    private Ray eyeRay;

    private RaycastHit hit;

    private RaycastHit eyes;

    /// <summary>
    /// Either the clicked collider's object or its child MoveToAid. In the MoveToAid case, the
    /// arrival code finds the real owner through GetComponentInParent.
    /// </summary>
    private GameObject interactObject;

    public string nextLevel;
    public string currentLevel;

    public int moveToWhichNumber;

    private float prevHitY;

    /// <summary>
    /// Set only while the StopOnEvent coroutine runs. It blocks all click and console movement, and
    /// on desktop it forces the standard cursor.
    /// </summary>
    private bool inEventStop;

    private CameraScript camScript;

    public float extraRotationSpeed;
    private Quaternion standardHeadRoation;

    private AnimationState protAnimState;

    /// <summary>
    /// These three fields form the double-click-to-run detector in Update. clickMaxTime is the
    /// window in seconds, and clickWaitTime is the time since the first release.
    /// </summary>
    private bool clickedOnceWhileRunning;
    private float clickMaxTime = 0.5f;
    private float clickWaitTime;

    /// <summary>
    /// Set through StopFromDialogWalking. It blocks desktop click handling, dialog walk-away, and
    /// console movement.
    /// </summary>
    private bool stopFromWalking;

    /// <summary>
    /// Console only. It suppresses hover text while an ItemDescription exists in the scene, and any
    /// axis input clears it again.
    /// </summary>
    private bool stopHoverTextConsole;

    /// <summary>
    /// Built by FindInteractables. For each interactable it holds the LookAtMe child if one exists,
    /// otherwise the object itself. SetInteractMarkers spawns one UI marker per entry into
    /// allInteractMarkers.
    /// </summary>
    private List<GameObject> allInteractableObjects;
    public GameObject interactableMarker;
    private List<GameObject> allInteractMarkers;

    [HideInInspector]
    public bool isInDialog;

    public bool isInPuzzle;
    public bool menuOpen;
    public bool containerVendorOpen;
    /// <summary>
    /// In the console branch, a non-null value takes priority over the forward eye ray for both
    /// hover text and Submit.
    /// </summary>
    public GameObject currentMoveToObject;

    private bool showingMarkers;

    private InteractScript interactScript;
    private SettingsScript settingsScript;
    private GUIScript guiScript;
    private DialogScript dialogScript;
    private SaveScript saveScript;
    private HintSystem hintSystem;
    // Use this for initialization

    void Start()
    {
        // Created here because FindInteractables builds only the object list, while
        // SetInteractMarkers adds spawned markers to this list.
        allInteractMarkers = new List<GameObject>();

        Initiate();
        // Keeps this component alive across scene loads. This is why the scene-bound references
        // are refreshed through Initiate and FindScripts rather than assigned once.
        DontDestroyOnLoad(this.gameObject);

        // Looked up only here. StopOnEvent waits on this camera script's inEventMove flag.
        camScript = FindObjectOfType<CameraScript>();
        FindScripts();
    }

    /// <summary>
    /// Rebinds everything that lives in the current scene: the helper scripts, the player agent and
    /// its animator, the main camera, the marker prefab and the interactable list. Update calls it
    /// again every frame while the camera or agent is still missing.
    /// </summary>
    public void Initiate()
    {
        FindScripts();
        // The credits scene is skipped, so the agent is not looked up there.
        if (SceneManager.GetActiveScene().name != "credits")
        {
            agent = FindObjectOfType<PlayerFinder>().GetComponent<NavMeshAgent>();
        }

        if (agent != null)
        {
            // The Animator is taken from the agent's children. Update's gait block runs only when
            // one is found.
            playerAnimator = agent.gameObject.GetComponentInChildren<Animator>();
        }
        

        if (FindObjectOfType<MainCamera>() != null)
        {
            mainCamera = FindObjectOfType<MainCamera>().gameObject.GetComponent<Camera>();
        }

        // Only these four scene names select the Fantasy marker. Any other name, including a
        // renamed home scene, gets the Deco marker.
        if (SceneManager.GetActiveScene().name == "home-bedroom" || SceneManager.GetActiveScene().name == "home-kitchen" || SceneManager.GetActiveScene().name == "home-livingroom" || SceneManager.GetActiveScene().name == "home-garden")
        {
            moveToMarker = moveToMarkerFantasy;
        }
        else
        {
            moveToMarker = moveToMarkerDeco;
        }

        // The interactable list is rebuilt for the scene that is now active.
        FindInteractables();
    }

    /// <summary>
    /// Fetches the six helper scripts by type from the loaded scene and replaces the path object.
    /// Update calls it when a core reference is missing. ToggleRunning, GetPlayerLocation and
    /// SetPlayerPosition call it lazily when their own reference is null.
    /// </summary>
    private void FindScripts()
    {
        interactScript = FindObjectOfType<InteractScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
        guiScript = FindObjectOfType<GUIScript>();
        dialogScript = FindObjectOfType<DialogScript>();
        saveScript = FindObjectOfType<SaveScript>();
        hintSystem = FindObjectOfType<HintSystem>();

        path = new NavMeshPath();
    }

    // Update is called once per frame
    void Update()
    {
        // Only these four references are checked. hintSystem and saveScript are refreshed only as
        // a side effect of this call.
        if (interactScript == null || settingsScript == null || guiScript == null || dialogScript == null)
        {
            FindScripts();
        }
        // No player control happens in these three scenes. The gait and animator block is also
        // inside this check, so it is skipped there too.
        if (SceneManager.GetActiveScene().name != "intro-cinematic" && SceneManager.GetActiveScene().name != "loading-screen" && SceneManager.GetActiveScene().name != "main-menu")
        {
            if (agent != null)
            {
                // An agent that is not on the NavMesh is warped to the scene's PlayerSpawnLocation
                // when one exists. Destinations and path calculation need the agent to be on the
                // mesh.
                if (!agent.isOnNavMesh)
                {
                    if (FindObjectOfType<PlayerSpawnLocation>() != null)
                    {
                        agent.Warp(FindObjectOfType<PlayerSpawnLocation>().gameObject.transform.position);
                    }
                }
            }

            // The desktop branch is mouse driven. The else branch handles the console axes and
            // Submit.
            if (!settingsScript.isConsoleBuild)
            {
                if (inEventStop)
                {
                    interactScript.SetCursor("standard");
                }

                // Until both the camera and the agent are found, Initiate is retried every frame
                // and the pointer ray keeps its previous value.
                if (mainCamera == null || agent == null)
                {
                    Initiate();
                } else
                {
                    ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                }

                if (!inEventStop && !isInDialog && !menuOpen && !isInPuzzle && !containerVendorOpen && !guiScript.companionSelectPopup.activeSelf && agent != null)
                {
                    if (!hintSystem.listeningToHints)
                    {
                        // The reveal key shows the markers only while it is held: pressing it
                        // spawns them and releasing it destroys them. A hintLevel of 0 disables
                        // this.
                        if (Input.GetKeyDown(settingsScript.keyMouseRevealKey) && settingsScript.hintLevel != 0)
                        {
                            SetInteractMarkers(true);
                        } else if (Input.GetKeyUp(settingsScript.keyMouseRevealKey) && settingsScript.hintLevel != 0)
                        {
                            SetInteractMarkers(false);
                        }

                        eyeRay.origin = agent.gameObject.transform.position;
                        eyeRay.direction = agent.gameObject.transform.TransformDirection(Vector3.forward);

                        Physics.Raycast(eyeRay, out eyes, 0.5f);

                        if (moveToInteract && eyes.collider != null)
                        {
                            // On a mobile build, two or more touches stop the touch-based
                            // interaction. Other builds are not affected.
                            if (!settingsScript.isMobileBuild || settingsScript.isMobileBuild && Input.touchCount < 2)
                            {
                                // The eye ray touched the exact item, exit or NPC the player is
                                // walking to. The player interacts, halts and turns toward it
                                // without finishing the walk.
                                if (eyes.collider.tag == "item" && eyes.collider.gameObject == interactObject || eyes.collider.tag == "exit" && eyes.collider.gameObject == interactObject || eyes.collider.tag == "NPC" && eyes.collider.gameObject == interactObject)
                                {
                                    interactScript.InteractWith(interactObject);
                                    moveToInteract = false;
                                    Stop();
                                    TurnTowards(interactObject);
                                }
                                else if (eyes.collider.tag == "movetoaid" && eyes.collider.gameObject == interactObject)
                                {
                                    // For a MoveToAid target, the interaction goes to the first
                                    // parent found in this order: ItemTracker, NPCtracker,
                                    // SwitchArea. No ContainerScript parent is tried here, so a
                                    // container's aid is only handled by the arrival check below.
                                    if (interactObject.GetComponentInParent<ItemTracker>() != null)
                                    {
                                        interactScript.InteractWith(interactObject.GetComponentInParent<ItemTracker>().gameObject);

                                        // Turn toward it if there's a lookatme spot
                                        TurnTowards(interactObject.GetComponentInParent<ItemTracker>().gameObject);
                                    }
                                    else if (interactObject.GetComponentInParent<NPCtracker>() != null)
                                    {
                                        interactScript.InteractWith(interactObject.GetComponentInParent<NPCtracker>().gameObject);

                                        // Turn toward it if there's a lookatme spot
                                        TurnTowards(interactObject.GetComponentInParent<NPCtracker>().gameObject);
                                    }
                                    else if (interactObject.GetComponentInParent<SwitchArea>() != null)
                                    {
                                        interactScript.InteractWith(interactObject.GetComponentInParent<SwitchArea>().gameObject);

                                        // Turn toward it if there's a lookatme spot
                                        TurnTowards(interactObject.GetComponentInParent<SwitchArea>().gameObject);
                                    }

                                    moveToInteract = false;
                                    Stop();
                                }
                            }
                        }

                        // A pointer ray of up to 1000 units. Hover and click handling only happen
                        // when no log, inventory, end-episode, map, settings menu or other
                        // blocking state is open.
                        if (Physics.Raycast(ray, out hit, 1000) && !inEventStop && !containerVendorOpen && !guiScript.logMenu.activeSelf && !guiScript.inventoryMenu.activeSelf && !guiScript.endEpisodePopup.activeSelf && !guiScript.mapGUI.activeSelf && !FindObjectOfType<SettingsMenuScript>() && !menuOpen && !stopFromWalking)
                        {

                            // These three tags are walk targets. Clicking a movetoaid directly
                            // only walks there, because moveToInteract is set to false.
                            if (hit.collider.gameObject.tag == "ground" || hit.collider.gameObject.tag == "trigger" || hit.collider.gameObject.tag == "movetoaid")
                            {
                                interactScript.SetCursor("walk");
                                // GetMouseButtonDown handles only the first frame of a press. The
                                // held branch below runs on every later frame, recalculating the
                                // path and replacing the marker, so the player follows the cursor
                                // while the button is down.
                                if (Input.GetMouseButtonDown(0))
                                {
                                    agent.CalculatePath(hit.point, path);
                                    // Points without a complete path are ignored: no marker is
                                    // spawned and the agent is not moved.
                                    if (path.status == NavMeshPathStatus.PathComplete)
                                    {
                                        if (marker != null)
                                        {
                                            marker.gameObject.GetComponent<MoveToMarker>().GoDie(0);
                                        }

                                        marker = Instantiate(moveToMarker);
                                        moveToInteract = false;

                                        marker.transform.position = hit.point;

                                        // endPos is read back from the marker, so SetWalking sends
                                        // the agent to the exact clicked point.
                                        endPos = marker.transform.position;
                                        // Starting to walk closes an open inspect dialog. Only the
                                        // initial press does this; the held branch does not.
                                        if (guiScript.inspectOpen)
                                        {
                                            guiScript.DialogInspectExit();
                                        }
                                        SetWalking();
                                    }

                                }
                                else if (Input.GetMouseButton(0))
                                {
                                    // Runs on each frame the button stays held after the initial
                                    // press, with the same path check as a single click.
                                    agent.CalculatePath(hit.point, path);
                                    if (path.status == NavMeshPathStatus.PathComplete)
                                    {
                                        if (marker != null)
                                        {
                                            marker.gameObject.GetComponent<MoveToMarker>().GoDie(0);
                                        }

                                        marker = Instantiate(moveToMarker);
                                        moveToInteract = false;

                                        marker.transform.position = hit.point;

                                        endPos = marker.transform.position;

                                        SetWalking();
                                        // Holding the button picks the gait from
                                        // agent.remainingDistance. For example, 8 units left gives
                                        // running and 3 units left gives walking.
                                        if (agent.remainingDistance > 5f)
                                        {
                                            ToggleRunning(true);
                                        }
                                        else
                                        {
                                            ToggleRunning(false);
                                        }
                                    }
                                }
                            }
                            else if (hit.collider.gameObject.tag == "NPC" || hit.collider.gameObject.tag == "exit" || hit.collider.gameObject.tag == "item" || hit.collider.gameObject.tag == "container")
                            {
                                // The cursor is chosen by tag. For items, the ItemTracker flags
                                // decide between investigate, interact and view.
                                if (hit.collider.gameObject.tag == "NPC")
                                {
                                    interactScript.SetCursor("talk");
                                }
                                else if (hit.collider.gameObject.tag == "exit")
                                {
                                    interactScript.SetCursor("exit");
                                }
                                else if (hit.collider.gameObject.tag == "container")
                                {
                                    interactScript.SetCursor("open");
                                }
                                else if (hit.collider.gameObject.tag == "item" && hit.collider.gameObject.GetComponent<ItemTracker>() != null)
                                {
                                    // A clue always shows investigate, even if its other action
                                    // flags are also set.
                                    if (hit.collider.gameObject.GetComponent<ItemTracker>().isAClue)
                                    {
                                        interactScript.SetCursor("investigate");
                                    }
                                    else if (hit.collider.gameObject.GetComponent<ItemTracker>().canBePickedUp || hit.collider.gameObject.GetComponent<ItemTracker>().canBeConsumed || hit.collider.gameObject.GetComponent<ItemTracker>().endTaskOnInspect || hit.collider.gameObject.GetComponent<EssentialObject>() != null || hit.collider.gameObject.GetComponent<RadioScript>() != null || hit.collider.gameObject.GetComponent<ItemTracker>().iAmAChest)
                                    {
                                        // Interact is shown for items that can be picked up,
                                        // consumed, end a task on inspect, carry an
                                        // EssentialObject or RadioScript, or are chests. All other
                                        // items show view.
                                        interactScript.SetCursor("interact");
                                    }
                                    else
                                    {
                                        interactScript.SetCursor("view");
                                    }
                                }

                                // An item without an ItemTracker has nothing to do, so a click on it is ignored.
                                if (Input.GetMouseButtonDown(0) && (hit.collider.gameObject.tag != "item" || hit.collider.gameObject.GetComponent<ItemTracker>() != null))
                                {
                                    // An item with none of these flags is inspected where it
                                    // stands: the player stops and faces it. This test also checks
                                    // walkOverToMe but not EssentialObject or RadioScript, so
                                    // those items count as action items here only if they have one
                                    // of the listed flags.
                                    if (hit.collider.gameObject.tag == "item" && !hit.collider.gameObject.GetComponent<ItemTracker>().isAClue && !hit.collider.gameObject.GetComponent<ItemTracker>().canBePickedUp && !hit.collider.gameObject.GetComponent<ItemTracker>().canBeConsumed && !hit.collider.gameObject.GetComponent<ItemTracker>().endTaskOnInspect && !hit.collider.gameObject.GetComponent<ItemTracker>().walkOverToMe && !hit.collider.gameObject.GetComponent<ItemTracker>().iAmAChest)
                                    {
                                        interactScript.Inspecting(hit.collider.gameObject);
                                        moveToInteract = false;
                                        Stop();
                                        // The target is flattened to the agent's own y, so LookAt
                                        // only turns the player around the vertical axis.
                                        agent.gameObject.transform.LookAt(new Vector3(hit.collider.gameObject.transform.position.x, agent.gameObject.transform.position.y, hit.collider.gameObject.transform.position.z));
                                    }
                                    else
                                    {
                                        if (marker != null)
                                        {
                                            marker.gameObject.GetComponent<MoveToMarker>().GoDie(0);
                                        }

                                        // Any other target is walked to first. The interaction
                                        // fires later, either from the eye ray or on arrival.
                                        moveToInteract = true;

                                        // A child MoveToAid gives the approach point, taken as its
                                        // x and z at the agent's height. It also becomes
                                        // interactObject, so arrival resolves the owner through
                                        // its parents.
                                        if (hit.collider.gameObject.GetComponentInChildren<MoveToAid>() != null)
                                        {
                                            endPos = new Vector3(hit.collider.gameObject.GetComponentInChildren<MoveToAid>().gameObject.transform.position.x, agent.gameObject.transform.position.y, hit.collider.gameObject.GetComponentInChildren<MoveToAid>().gameObject.transform.position.z);
                                            interactObject = hit.collider.gameObject.GetComponentInChildren<MoveToAid>().gameObject;
                                        }
                                        else
                                        {
                                            endPos = new Vector3(hit.collider.transform.position.x, agent.gameObject.transform.position.y, hit.collider.transform.position.z);
                                            interactObject = hit.collider.gameObject;
                                        }

                                        SetWalking();

                                        if (guiScript.inspectOpen)
                                        {
                                            guiScript.DialogInspectExit();
                                        }
                                    }

                                }
                            }
                            else
                            {
                                interactScript.SetCursor("standard");
                            }

                            // Hover text is set for whatever the pointer ray hits, whatever its
                            // tag, on every frame the gate above passes.
                            interactScript.SetHoverText(hit.collider.gameObject);
                        }

                        // Arrival means being within 0.1 of agent.destination on both x and z,
                        // with y ignored. For example, with a destination of (4, 0, 2), an agent
                        // at (4.08, 0.5, 1.95) counts as arrived.
                        if (walking || running)
                        {

                            if (agent.transform.position.x <= agent.destination.x + 0.1f && agent.transform.position.x >= agent.destination.x - 0.1f)
                            {
                                if (agent.transform.position.z <= agent.destination.z + 0.1f && agent.transform.position.z >= agent.destination.z - 0.1f)
                                {
                                    Stop();
                                    if (moveToInteract)
                                    {
                                        // The arrival interaction is held back only when the eye
                                        // ray is hitting something tagged building. An empty hit
                                        // lets it fire.
                                        if ((eyes.collider != null && eyes.collider.tag != "building") || eyes.collider == null)
                                        {
                                            // Here, unlike in the eye-ray check, containers also
                                            // count as direct targets.
                                            if (interactObject.tag == "item" || interactObject.tag == "NPC" || interactObject.tag == "exit" || interactObject.tag == "container")
                                            {
                                                interactScript.InteractWith(interactObject);
                                                moveToInteract = false;

                                                TurnTowards(interactObject);
                                            }
                                            else if (interactObject.tag == "movetoaid")
                                            {
                                                // The owner lookup order here is ItemTracker,
                                                // ContainerScript, NPCtracker, then SwitchArea. The
                                                // first match receives the interaction and the turn.
                                                if (interactObject.GetComponentInParent<ItemTracker>() != null)
                                                {
                                                    interactScript.InteractWith(interactObject.GetComponentInParent<ItemTracker>().gameObject);

                                                    if (interactObject.GetComponentInParent<ItemTracker>() != null)
                                                    {
                                                        TurnTowards(interactObject.GetComponentInParent<ItemTracker>().gameObject);
                                                    }
                                                }
                                                else if (interactObject.GetComponentInParent<ContainerScript>() != null)
                                                {
                                                    interactScript.InteractWith(interactObject.GetComponentInParent<ContainerScript>().gameObject);

                                                    // Turn toward it if there's a lookatme spot
                                                    TurnTowards(interactObject.GetComponentInParent<ContainerScript>().gameObject);
                                                }
                                                else if (interactObject.GetComponentInParent<NPCtracker>() != null)
                                                {
                                                    interactScript.InteractWith(interactObject.GetComponentInParent<NPCtracker>().gameObject);

                                                    // Turn toward it if there's a lookatme spot
                                                    TurnTowards(interactObject.GetComponentInParent<NPCtracker>().gameObject);
                                                }
                                                else if (interactObject.GetComponentInParent<SwitchArea>() != null)
                                                {
                                                    interactScript.InteractWith(interactObject.GetComponentInParent<SwitchArea>().gameObject);

                                                    // Turn toward it if there's a lookatme spot
                                                    TurnTowards(interactObject.GetComponentInParent<SwitchArea>().gameObject);
                                                }

                                                // Cleared even when no owner component is found, so
                                                // an aid without an owner ends the approach
                                                // silently.
                                                moveToInteract = false;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                    }

                }
                else if (isInDialog)
                {
                    // During dialog, if clickToWalkOff is enabled and the old dialog UI is in use,
                    // any point the pointer ray hits offers "Walk away". Holding the button calls
                    // WalkAway.
                    ray = mainCamera.ScreenPointToRay(Input.mousePosition);
                    if (Physics.Raycast(ray, out hit, 1000f))
                    {
                        if (!stopFromWalking && !guiScript.menuOpen && settingsScript.clickToWalkOff && !dialogScript.useNewUI)
                        {
                            interactScript.SetCursor("walk");
                            interactScript.SetHoverTextSpecific("Walk away");
                            if (Input.GetMouseButton(0))
                            {
                                dialogScript.WalkAway();
                            }
                        }
                        else
                        {
                            interactScript.SetCursor("standard");
                        }
                    }
                }
                else
                {
                    // Any other blocking state (event stop, menu, puzzle, vendor or companion
                    // popup) leaves the standard cursor.
                    interactScript.SetCursor("standard");
                }
            } else
            {
                // While an ItemDescription exists in the scene, console hover text is suppressed.
                if (FindObjectOfType<ItemDescription>() != null)
                {
                    stopHoverTextConsole = true;
                } else
                {
                    stopHoverTextConsole = false;
                }

                if (inEventStop)
                {
                    interactScript.SetHoverText(null);
                }
                else if (!inEventStop && !isInDialog && !menuOpen && !isInPuzzle && agent != null && agent.isOnNavMesh && !stopFromWalking)
                {
                    // Everything below is skipped while the hint system is listening.
                    if (!hintSystem.listeningToHints)
                    {
                        // Updated Controls for the Console version
                        endPos = new Vector3(agent.gameObject.transform.position.x - Input.GetAxis("Vertical"), agent.gameObject.transform.position.y, agent.gameObject.transform.position.z + Input.GetAxis("Horizontal"));

                        // Any nonzero axis value walks. A centred stick calls Stop every frame,
                        // which pins the destination to the current position.
                        if (Input.GetAxis("Vertical") > 0 || Input.GetAxis("Vertical") < 0 || Input.GetAxis("Horizontal") > 0 || Input.GetAxis("Horizontal") < 0)
                        {
                            SetWalking();
                            stopHoverTextConsole = false;
                        } 
                        else
                        {
                            Stop();
                        }

                        eyeRay.origin = agent.gameObject.transform.position;
                        eyeRay.direction = agent.gameObject.transform.TransformDirection(Vector3.forward);

                        Physics.Raycast(eyeRay, out eyes, 0.5f);

                        // currentMoveToObject is handled first. The eye-ray target is used only
                        // when currentMoveToObject is null.
                        if (currentMoveToObject != null && !stopHoverTextConsole)
                        {
                            if (currentMoveToObject.GetComponentInParent<ItemTracker>() != null)
                            {
                                interactScript.SetHoverText(currentMoveToObject.GetComponentInParent<ItemTracker>().gameObject);
                            }
                            else if (currentMoveToObject.GetComponentInParent<NPCtracker>() != null)
                            {
                                interactScript.SetHoverText(currentMoveToObject.GetComponentInParent<NPCtracker>().gameObject);
                            }
                            else if (currentMoveToObject.GetComponentInParent<SwitchArea>() != null)
                            {
                                interactScript.SetHoverText(currentMoveToObject.GetComponentInParent<SwitchArea>().gameObject);
                            }

                            // Submit interacts with the first owner found among ItemTracker,
                            // NPCtracker and SwitchArea, then halts and clears the hover text.
                            if (Input.GetButtonDown("Submit"))
                            {
                                if (currentMoveToObject.GetComponentInParent<ItemTracker>() != null)
                                {
                                    interactScript.InteractWith(currentMoveToObject.GetComponentInParent<ItemTracker>().gameObject);
                                }
                                else if (currentMoveToObject.GetComponentInParent<NPCtracker>() != null)
                                {
                                    interactScript.InteractWith(currentMoveToObject.GetComponentInParent<NPCtracker>().gameObject);
                                }
                                else if (currentMoveToObject.GetComponentInParent<SwitchArea>() != null)
                                {
                                    interactScript.InteractWith(currentMoveToObject.GetComponentInParent<SwitchArea>().gameObject);
                                }

                                Stop();
                                interactScript.SetHoverText(null);
                            }
                        }
                        else if (eyes.collider != null && !stopHoverTextConsole)
                        {
                            // A collider with its own MoveToAid shows its owner's hover text.
                            // Other colliders with these tags show their own.
                            if (eyes.collider.tag == "item" || eyes.collider.tag == "exit" || eyes.collider.tag == "NPC" || eyes.collider.tag == "movetoaid")
                            {
                                // Move To Aid
                                if (eyes.collider.gameObject.GetComponent<MoveToAid>() != null)
                                {
                                    if (eyes.collider.gameObject.GetComponentInParent<ItemTracker>() != null)
                                    {
                                        interactScript.SetHoverText(eyes.collider.gameObject.GetComponentInParent<ItemTracker>().gameObject);
                                    }
                                    else if (eyes.collider.gameObject.GetComponentInParent<NPCtracker>() != null)
                                    {
                                        interactScript.SetHoverText(eyes.collider.gameObject.GetComponentInParent<NPCtracker>().gameObject);
                                    }
                                    else if (eyes.collider.gameObject.GetComponentInParent<SwitchArea>() != null)
                                    {
                                        interactScript.SetHoverText(eyes.collider.gameObject.GetComponentInParent<SwitchArea>().gameObject);
                                    }
                                }
                                else
                                {
                                    interactScript.SetHoverText(eyes.collider.gameObject);
                                }

                                if (Input.GetButtonDown("Submit"))
                                {
                                    // For a movetoaid, Submit checks owners in this order:
                                    // ItemTracker, SwitchArea, NPCtracker. This differs from the
                                    // hover order above.
                                    if (eyes.collider.tag == "movetoaid")
                                    {
                                        if (eyes.collider.gameObject.GetComponentInParent<ItemTracker>() != null)
                                        {
                                            interactScript.InteractWith(eyes.collider.gameObject.GetComponentInParent<ItemTracker>().gameObject);
                                        }
                                        else if (eyes.collider.gameObject.GetComponentInParent<SwitchArea>() != null)
                                        {
                                            interactScript.InteractWith(eyes.collider.gameObject.GetComponentInParent<SwitchArea>().gameObject);
                                        }
                                        else if (eyes.collider.gameObject.GetComponentInParent<NPCtracker>() != null)
                                        {
                                            interactScript.InteractWith(eyes.collider.gameObject.GetComponentInParent<NPCtracker>().gameObject);
                                        }
                                    }
                                    else
                                    {
                                        interactScript.InteractWith(eyes.collider.gameObject);
                                    }

                                    Stop();
                                    interactScript.SetHoverText(null);
                                }
                            }
                            else
                            {
                                interactScript.SetHoverText(null);
                            }
                        }
                        else
                        {
                            interactScript.SetHoverText(null);
                        }
                    }
                    
                }
            }

            // The gait block is shared by both builds and runs only when an animator was found.
            if (playerAnimator != null)
            {
                // Double-click to run. The first mouse release while walking arms the detector,
                // and a second release between 0.1 and clickMaxTime (0.5) seconds later switches
                // to running. The arming frame already adds its deltaTime, about 0.016 at 60 fps,
                // and that stays under the 0.1 floor, so one release cannot count twice.
                if (walking && Input.GetMouseButtonUp(0) && !clickedOnceWhileRunning)
                {
                    clickedOnceWhileRunning = true;
                }

                if (clickedOnceWhileRunning && walking)
                {
                    clickWaitTime += Time.deltaTime;

                    if (Input.GetMouseButtonUp(0) && clickWaitTime > 0.1f && clickWaitTime < clickMaxTime)
                    {
                        running = true;
                        walking = false;
                        clickedOnceWhileRunning = false;
                        clickWaitTime = 0;
                    }
                    else if (clickWaitTime > clickMaxTime)
                    {
                        // If no second release arrives within the window, the detector resets and
                        // the player keeps walking.
                        clickedOnceWhileRunning = false;
                        clickWaitTime = 0;
                    }
                }
                else if ((walking && Input.GetButton("Running")) || (running && Input.GetButton("Running")))
                {
                    // Holding the Running button while moving switches to running. On desktop,
                    // running then lasts until Stop.
                    running = true;
                    walking = false;
                }
                else if (!Input.GetButton("Running") && settingsScript.isConsoleBuild)
                {
                    // On console, releasing Running clears running. The next SetWalking call, made
                    // while an axis is held, sets walking again.
                    running = false;
                }

                // Speed is set only while the player is moving. A standing player keeps whatever
                // speed was last set.
                if (running)
                {
                    agent.speed = runSpeed;
                }
                else if (walking)
                {
                    agent.speed = walkSpeed;
                }

                playerAnimator.SetBool("Running", running);
                playerAnimator.SetBool("Walking", walking);
            }
        }
    }

    /// <summary>
    /// Turns the player toward an active LookAtMe child if one exists, otherwise toward the
    /// object's pivot. The target is flattened to the player's height, so only the heading changes.
    /// </summary>
    private void TurnTowards(GameObject turnObject)
    {
        if (turnObject.GetComponentInChildren<LookAtMe>() != null && turnObject.GetComponentInChildren<LookAtMe>().gameObject.activeSelf)
        {
            agent.gameObject.transform.LookAt(new Vector3(turnObject.GetComponentInChildren<LookAtMe>().gameObject.transform.position.x, agent.gameObject.transform.position.y, turnObject.GetComponentInChildren<LookAtMe>().gameObject.transform.position.z));
        }
        else
        {
            agent.gameObject.transform.LookAt(new Vector3(turnObject.transform.position.x, agent.gameObject.transform.position.y, turnObject.transform.position.z));
        }
    }

    /// <summary>
    /// Sends the agent to endPos and resumes it. walking is set only when the player is not already
    /// running, so a running player keeps running through new clicks.
    /// </summary>
    private void SetWalking()
    {
        agent.destination = endPos;
        agent.isStopped = false;

        if (!running)
        {
            walking = true;
        }
    }

    /// <summary>
    /// Does nothing while DialogScript reports a dialog, or while the player is standing. Otherwise
    /// it sets exactly one of running or walking.
    /// </summary>
    public void ToggleRunning(bool truefalse)
    {
        if (dialogScript == null)
        {
            FindScripts();
        }

        if (!dialogScript.isInDialog)
        {
            if (walking || running)
            {
                running = truefalse;
                walking = !truefalse;
            }
        }
}

    /// <summary>
    /// Halts the player by making its current position the destination, clears both gait flags, and
    /// sends the marker GoDie(1f).
    /// </summary>
    public void Stop()
    {
        if (marker != null)
        {
            marker.gameObject.GetComponent<MoveToMarker>().GoDie(1f);
        }

        walking = false;
        running = false;
        agent.destination = agent.transform.position;
    }

    /// <summary>
    /// A coroutine, so it must be started with StartCoroutine. It halts the player and holds
    /// inEventStop true for the whole wait. With cameraMove, it waits timeBeforeMove and then until
    /// camScript.inEventMove is false, and stoptime is ignored. Without cameraMove, it waits
    /// stoptime seconds.
    /// </summary>
    public IEnumerator StopOnEvent(float stoptime, bool cameraMove, float timeBeforeMove)
    {
        Stop();
        inEventStop = true;
        if (cameraMove)
        {
            yield return new WaitForSeconds(timeBeforeMove);
            yield return new WaitUntil(() => camScript.inEventMove == false);
        }
        else
        {
            yield return new WaitForSeconds(stoptime);
        }
        inEventStop = false;
    }

    /// <summary>
    /// Slerps the agent's rotation toward endPos by a fraction of extraRotationSpeed * deltaTime.
    /// For example, a speed of 5 at 60 fps moves about 8% of the remaining angle per frame.
    /// </summary>
    private void RotateFaster()
    {
        Vector3 newDir = endPos - agent.transform.position;
        agent.transform.rotation = Quaternion.Slerp(agent.transform.rotation, Quaternion.LookRotation(newDir), extraRotationSpeed * Time.deltaTime);
    }

    /// <summary>
    /// Blocks click walking, dialog walk-away and console movement while set, and clears the hover
    /// text when blocking starts.
    /// </summary>
    public void StopFromDialogWalking(bool truefalse)
    {
        stopFromWalking = truefalse;
        if (truefalse)
        {
            interactScript.SetHoverText(null);
        }
    }

    /// <summary>
    /// true spawns one InteractableMarker under guiScript.allGUI for each listed object, so each
    /// true call adds a full new set. false destroys every spawned marker and empties the list. If
    /// either list is null, it is filled from the scene first.
    /// </summary>
    public void SetInteractMarkers(bool truefalse)
    {
        if (allInteractableObjects == null || allInteractMarkers == null)
        {
            FindInteractables();
        }

        if (truefalse)
        {
            foreach (GameObject obj in allInteractableObjects)
            {
                GameObject newObj = Instantiate(interactableMarker, guiScript.allGUI.transform);
                newObj.GetComponent<InteractableMarker>().SetMyObject(obj);
                allInteractMarkers.Add(newObj);
            }
        }
        else if (allInteractMarkers != null)
        {
            foreach (GameObject obj in allInteractMarkers)
            {
                Destroy(obj);
            }
            allInteractMarkers.Clear();
        }

        showingMarkers = truefalse;
    }

    /// <summary>
    /// Flips between showing and hiding using the last state passed to SetInteractMarkers.
    /// </summary>
    public void ToggleInteractableMarkers()
    {
        SetInteractMarkers(!showingMarkers);
    }

    /// <summary>
    /// Rebuilds the list from the scene. Each ItemTracker, NPCtracker, ContainerScript and
    /// SwitchArea adds its LookAtMe child if present, otherwise itself. Items need the item tag and
    /// containers the container tag. NPCs need the NPC tag only when they have no LookAtMe. Switch
    /// areas are added with no tag or active check.
    /// </summary>
    public void FindInteractables()
    {
        if (allInteractableObjects != null)
        {
            allInteractableObjects.Clear();
        }
        else
        {
            allInteractableObjects = new List<GameObject>();
        }

        ItemTracker[] tempItems = FindObjectsOfType<ItemTracker>();
        foreach (ItemTracker obj in tempItems)
        {
            if (obj.gameObject.GetComponentInChildren<LookAtMe>() != null && obj.gameObject.tag == "item" && obj.gameObject.activeSelf)
            {
                allInteractableObjects.Add(obj.gameObject.GetComponentInChildren<LookAtMe>().gameObject);
            } else if (obj.gameObject.tag == "item" && obj.gameObject.activeSelf)
            {
                allInteractableObjects.Add(obj.gameObject);
            }
        }

        NPCtracker[] tempNPCs = FindObjectsOfType<NPCtracker>();
        foreach (NPCtracker obj in tempNPCs)
        {
            if (obj.gameObject.GetComponentInChildren<LookAtMe>() != null && obj.gameObject.activeSelf)
            {
                allInteractableObjects.Add(obj.gameObject.GetComponentInChildren<LookAtMe>().gameObject);
            }
            else if (obj.gameObject.tag == "NPC" && obj.gameObject.activeSelf)
            {
                allInteractableObjects.Add(obj.gameObject);
            }
        }

        ContainerScript[] tempContainers = FindObjectsOfType<ContainerScript>();
        foreach (ContainerScript obj in tempContainers)
        {
            if (obj.gameObject.GetComponentInChildren<LookAtMe>() != null && obj.gameObject.tag == "container" && obj.gameObject.activeSelf)
            {
                allInteractableObjects.Add(obj.gameObject.GetComponentInChildren<LookAtMe>().gameObject);
            }
            else if (obj.gameObject.tag == "container" && obj.gameObject.activeSelf)
            {
                allInteractableObjects.Add(obj.gameObject);
            }
        }

        SwitchArea[] tempSwitches = FindObjectsOfType<SwitchArea>();
        foreach (SwitchArea obj in tempSwitches)
        {
            if (obj.gameObject.GetComponentInChildren<LookAtMe>() != null)
            {
                allInteractableObjects.Add(obj.gameObject.GetComponentInChildren<LookAtMe>().gameObject);
            }
            else 
            {
                allInteractableObjects.Add(obj.gameObject);
            }
        }
    }

    /// <summary>
    /// Returns nothing. It copies the agent's world position into the save script's three
    /// coordinate fields.
    /// </summary>
    public void GetPlayerLocation()
    {
        if (saveScript == null)
        {
            FindScripts();
        }

        saveScript.playerPositionX = agent.transform.position.x;
        saveScript.playerPositionY = agent.transform.position.y;
        saveScript.playerPositionZ = agent.transform.position.z;
    }

    /// <summary>
    /// Warps the agent to the coordinates last written to the save script, such as those stored by
    /// GetPlayerLocation.
    /// </summary>
    public void SetPlayerPosition()
    {
        if (saveScript == null)
        {
            FindScripts();
        }

        agent.Warp(new Vector3(saveScript.playerPositionX, saveScript.playerPositionY, saveScript.playerPositionZ));
    }
}
