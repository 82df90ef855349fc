/*
 * Controls an NPC: it loads the NPC's Ink story from Resources by language and object name, moves
 * it with a NavMeshAgent toward a target, random or exit point, shows its shouts and its share of
 * a multi-NPC dialogue in speech bubbles, and opens a dialog when the player stands in front of
 * it. Update is a per-frame polling loop that retries missing scene lookups and the story load,
 * resets animator flags, consumes movement request flags and casts a short ray forward. SetTarget,
 * StartAgent and StopAgent share the isMoving, pointReached and tryingToFindPath flags with
 * Update. SetShouts and SetNPCDialogues run as coroutines; the shout coroutine is kept in
 * shoutRoutine so that Update can stop it when the event goes out of range.
 */
using System.Collections;
using System.Collections.Generic;
using Ink.Runtime;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.AI;

public class NPCtracker : MonoBehaviour
{
    /// <summary>
    /// Seconds each shout or dialogue line stays on screen; it also seeds turnSeconds in Start.
    /// </summary>
    [Tooltip("Delay between each line, 5 sec is Default.")]
    public float betweenDelay = 5;


    public RaceAndGender raceAndGender;

    /// <summary>
    /// The chosen value's name is passed as a string to the voice-over call, so renaming a member
    /// changes what voice is asked for.
    /// </summary>
    public enum RaceAndGender { human_F, human_M, dwarf_F, dwarf_M, elf_F, elf_M, elf_O, orc_F, orc_M, goblin_F, goblin_M, pet_Cat, phonebooth}

    public string NPCname;

    public bool nameKnown;

    /// <summary>
    /// Stays null until SetDialog finds a matching asset; Update calls SetDialog again every frame
    /// while it is null.
    /// </summary>
    private TextAsset thisNPCsDialogs;
    public Story thisStory;


    public Color primaryColor;
    public bool lightTextInSpeechBubble;
    public bool turnTowardsSpeaker;
    [HideInInspector]
    public string dialogTextColor;

    public Vector3 cameraPlacement = new Vector3(0.025f, 0.1f, 0f);


    [HeaderAttribute("NPC Monologues/Dialogs")]
    [HeaderAttribute(" ")]
    [Tooltip("All NPCs who talks should have this true.")]
    public bool shouldTalk = false;
    [Tooltip("Should this NPC move before talking? OBS needs Should Move checked.")]
    public bool shouldMoveFirst = false;
    [Tooltip("Height for bubble to appear above NPC")]
    [HideInInspector]
    public GameObject speechBubble;
    private GameObject bubbleBorder;
    [HideInInspector]
    public Image bubbleImage;
    [HideInInspector]
    public Text bubbleText;
    [Tooltip("Is this NPCs talking a monologue?")]
    public bool talkIsMonologue = false;
    [Tooltip("Is this NPCs talk a dialogue? IMPORTANT: Only the FIRST NPC in the XML file should have this checked! The others should only have Should Talk checked")]
    public bool talkIsDialogue = false;
    [Tooltip("Should this monologue loop?")]
    public bool loopingMonologue;

    [Tooltip("Delay before NPC starts talking in world, 0 sec is Default.")]
    public float initialDelay = 0;
    [HideInInspector]
    public Dictionary<string, string> myDialogues;
    /// <summary>
    /// Start replaces this list with an empty one; the entries are shown as bubble text exactly as
    /// stored.
    /// </summary>
    public List<string> shoutKeyList;
    [HideInInspector]
    public List<string> keyList;
    private string currentText;
    /// <summary>
    /// Position counter for SetNPCDialogues, reset to 1 each run and advanced once per key whether
    /// or not this NPC speaks it.
    /// </summary>
    private int dialogueNum = 0;
    private int shoutNum = 0;
    private string npcName;
    [HideInInspector]
    public List<string> dialogueNames;
    [HideInInspector]
    private SpeechTracker[] bubbles;
    /// <summary>
    /// turnSeconds grows in Update only while myTurn and dialogueIsRunning are both true; it is
    /// zeroed at the start of each own line, so after a line it is close to betweenDelay, which is
    /// also its value from Start, and other speakers' lines are waited out for that long.
    /// </summary>
    private bool myTurn = false;
    private float turnSeconds;
    [HideInInspector]
    public bool hasBeenShown = false;
    [HideInInspector]
    public bool dialogueIsRunning = false;
    /// <summary>The running shout and dialogue coroutines, kept so that they can be stopped.</summary>
    public IEnumerator shoutRoutine;
    public IEnumerator dialogueRoutine;


    [HeaderAttribute(" ")]
    [HeaderAttribute("NPC Movement")]
    [HeaderAttribute(" ")]
    [Tooltip("Should this NPC move?")]
    public bool shouldMove;
    [Tooltip("Should this NPC move on Start?")]
    public bool shouldMoveOnStart;
    [Tooltip("Should this NPC move around randomly?")]
    public bool shouldWalkRandomly;
    public bool shouldMoveAfterDialogue;
    public bool shouldMoveAfterMonologue;
    [HideInInspector]
    public bool isMoving;
    [Tooltip("The point that the NPC should move to.")]
    public GameObject currentTarget;
    private Vector3 currentTargetVector;
    public GameObject exitPoint;
    private Vector3 targetPoint;
    [HideInInspector]
    public bool pointReached;
    public float desiredDistanceToTarget = 0.5f;
    private bool exitReached;

    [HeaderAttribute(" ")]
    [HeaderAttribute("Player Interaction")]
    public bool shouldInteractWithPlayer;
    public bool shouldInteractOnce;
    public bool shouldMoveBeforeInteract;
    public bool waitForKnownFactToWalk;
    private NavMeshAgent myAgent;
    public float randomTagetRange = 30;
    public Animator myAnimator;
    /// <summary>
    /// Request flag raised by SetRandomTarget and by the forward ray; Update consumes it only when
    /// no dialog with this NPC is open.
    /// </summary>
    private bool lookForRandomTarget;
    /// <summary>
    /// Sums frames in which the position is unchanged; moving updates perviousLocation but leaves
    /// this sum as it is.
    /// </summary>
    private float inTheSameLocationTime;
    private Vector3 perviousLocation;

    /// <summary>
    /// Advances with frame time and wraps to 0 at animationFlavorTimeMax, feeding the "flavor"
    /// animator float; with a max of 10 it ramps 0 to 10 and repeats.
    /// </summary>
    public float animationFlavorTime;
    public float animationFlavorTimeMax;

    //few global variables that are used to check player interaction
    private Ray eyeRay;
    // stores RaycastHit for the detection of the collider
    private RaycastHit eyes;

    /// <summary>
    /// Four counters raised by SetFeeling; an index outside 0 to 3 throws IndexOutOfRangeException.
    /// </summary>
    public int[] allFeelings = new int[4];

    [HideInInspector]
    public EventScript myEvent;

    private DialogScript dialogueScript;
    private SettingsScript settingsScript;
    private SaveScript saveScript;
    private VoiceOver voiceOver;
    private InventoryScript inventoryScript;
    private GUIScript guiScript;
    private CompanionTracker companionTracker;
    /// <summary>
    /// Time the player has been seen straight ahead while no dialog or menu is open; more than 5
    /// seconds starts a dialog.
    /// </summary>
    private float lookAtPlayerTime;
    /// <summary>
    /// Once set, standing in front of this NPC no longer starts a dialog.
    /// </summary>
    private bool hasEnteredDialogFromStanding;
    /// <summary>
    /// Reused buffer for synchronous path checks in SetTarget and in Update's retry.
    /// </summary>
    private NavMeshPath path;
    /// <summary>
    /// Raised when SetTarget finds no complete path; Update then recalculates every frame until one
    /// is complete.
    /// </summary>
    private bool tryingToFindPath;


    // Start is called before the first frame update
    void Start()
    {
        // Forces layer 9 whatever layer the scene gave the object.
        if(this.gameObject.layer != 9)
        {
            this.gameObject.layer = 9;
        }

        // Fresh collections replace anything set in the inspector, so keys must be filled in after
        // Start.
        shoutKeyList = new List<string>();
        myDialogues = new Dictionary<string, string>();
        dialogueNames = new List<string>();

        dialogTextColor = "#" + ColorUtility.ToHtmlStringRGB(primaryColor);

        turnSeconds = betweenDelay;

        // The scene lookups must exist before MoveToTarget and the later frames use them.
        FindScripts();

        if (shouldMove)
        {
            if (shouldMoveOnStart)
            {
                // Runs before myAgent and myAnimator are fetched below; MoveToTarget fetches them
                // itself for this reason.
                MoveToTarget();
                print("1");
            }
        }


        myAgent = this.gameObject.GetComponent<NavMeshAgent>();

        // An animator assigned in the inspector is kept; otherwise the first one found on this
        // object or its children is used.
        if (myAnimator == null)
        {
            myAnimator = this.gameObject.GetComponentInChildren<Animator>();
        }

        path = new NavMeshPath();
    }

    /// <summary>
    /// Looks up single scene objects by type; any not present stays null, which is why Update and
    /// the coroutines call this again whenever a reference they need is null.
    /// </summary>
    void FindScripts()
    {
        dialogueScript = FindObjectOfType<DialogScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
        saveScript = FindObjectOfType<SaveScript>();
        voiceOver = FindObjectOfType<VoiceOver>();
        inventoryScript = FindObjectOfType<InventoryScript>();
        guiScript = FindObjectOfType<GUIScript>();
        companionTracker = FindObjectOfType<CompanionTracker>();
    }

    // Update is called once per frame
    void Update()
    {
        if(myAnimator != null)
        {
            // HasParaMeterOfType reads myAnimator, so it is only called inside the null check.
            if (HasParaMeterOfType("flavor"))
            {
                animationFlavorTime += Time.deltaTime;

                if (myAnimator == null)
                {
                    myAnimator = this.gameObject.GetComponentInChildren<Animator>();
                }

                myAnimator.SetFloat("flavor", animationFlavorTime);

                // Wraps the flavor timer so the float cycles between 0 and the maximum.
                if (animationFlavorTime >= animationFlavorTimeMax)
                {
                    animationFlavorTime = 0;
                }
            }

        }

        if (settingsScript == null)
        {
            FindScripts();
        }

        if (thisNPCsDialogs == null)
        {
            SetDialog();
        }

        if (dialogueScript == null)
        {
            FindScripts();
        }
        else if ((!dialogueScript.isInDialog && myAnimator != null) || (dialogueScript.isInDialog && dialogueScript.currentNPC != this.gameObject && myAnimator != null))
        {
            if (HasParaMeterOfType("talking"))
            {
                myAnimator.SetBool("talking", false);
            }
        }

        // turnSeconds counts only while this NPC speaks its own dialogue line.
        if (dialogueIsRunning)
        {
            if (myTurn)
            {
                turnSeconds += Time.deltaTime;
            }
        }

        // Stopped shouts are cleared with their bubble, so the event loads them again when the
        // player comes back.
        if (myEvent != null && shoutRoutine != null && (!myEvent.inRange || this.gameObject.activeSelf == false))
        {
            StopCoroutine(shoutRoutine);
            shoutRoutine = null;
            shoutKeyList.Clear();
            if (speechBubble != null)
            {
                Destroy(speechBubble);
            }
        }



        if (shouldMove)
        {
            // NPCs that interact once stop moving for good after the save records that the player
            // spoke to them.
            if (shouldInteractOnce && saveScript.CheckHasSpokenToNPC(this.gameObject.name))
            {
                StopAgent();
            }
            else if ((!waitForKnownFactToWalk && shouldInteractWithPlayer && shouldMoveBeforeInteract && shouldInteractOnce == false && pointReached == false) || (!waitForKnownFactToWalk && shouldInteractWithPlayer && shouldMoveBeforeInteract && shouldInteractOnce && !saveScript.CheckHasSpokenToNPC(this.gameObject.name) && pointReached == false))
            {
                SetTarget();
            }
            else if ((pointReached && shouldInteractWithPlayer && shouldMoveBeforeInteract && shouldInteractOnce == false) || (pointReached && shouldInteractWithPlayer && shouldMoveBeforeInteract && shouldInteractOnce && !saveScript.CheckHasSpokenToNPC(this.gameObject.name)))
            {
                dialogueScript.EnterDialog(this.gameObject);
                shouldInteractWithPlayer = false;
                if (HasParaMeterOfType("walking"))
                {
                    myAnimator.SetBool("walking", false);
                }
            }
            else if ((pointReached && shouldWalkRandomly && shouldTalk == false) || (shouldWalkRandomly && shouldTalk && pointReached && hasBeenShown == true))
            {
                SetRandomTarget();
            }
            else if(pointReached && currentTarget.GetComponent<MovePointScript>().isExit)
            {
                RemoveOnExit();
            }

            //check if isMoving and !pointReached
            if(isMoving == true&& pointReached == false)
            {

                if ((dialogueScript.isInDialog && dialogueScript.currentNPC == this.gameObject && shouldMoveAfterDialogue == false))
                {
                    StopAgent();
                }
                else
                {
                    SetTarget();
                }

                // Reached once the agent has come as close as it goes (its stopping distance).
                if(!myAgent.pathPending && myAgent.remainingDistance <= myAgent.stoppingDistance)
                {
                    //destination reached..
                    pointReached = true;
                    StopAgent();

                    //if end destination NPC should be removed
                    if(currentTarget == exitPoint)
                    {
                        RemoveOnExit();
                    }

                }

                if (shouldWalkRandomly)
                {
                    //create a new destination if object doesn't move
                    if (perviousLocation == this.gameObject.transform.position)
                    {
                        // A tenth of a second standing still triggers a new random target.
                        inTheSameLocationTime += Time.deltaTime;
                        if (inTheSameLocationTime > 0.1f)
                        {
                            SetRandomTarget();
                            inTheSameLocationTime = 0;
                        }
                    }
                    else
                    {
                        perviousLocation = this.gameObject.transform.position;
                    }
                }

            }


            // Turns a random-target request into a real destination: a NavMesh point near the NPC
            // is sampled and the shared target object is moved there; if sampling fails the flag
            // stays set and it tries again next frame.
            if ((dialogueScript.isInDialog == false && lookForRandomTarget == true) || (dialogueScript.isInDialog && dialogueScript.currentNPC != this.gameObject && lookForRandomTarget == true))
            {
                StopAgent();
                if (randomPoint(this.gameObject.transform.position, randomTagetRange, out currentTargetVector))
                {
                    currentTarget.transform.position = currentTargetVector;

                    SetTarget();

                    lookForRandomTarget = false;
                }

            }
        }

        if (companionTracker == null)
        {
            FindScripts();
        }
        else if (companionTracker.currentCompanion != this.gameObject.name)
        {
            // creates the world space where it will be drawn
            eyeRay.origin = transform.position;
            // forward so basically our z axis
            eyeRay.direction = transform.forward;

            //if there is one, let's use the raycast and check if we hit any thing within the distance of 1 (which equals to 1 meter)
            Physics.Raycast(eyeRay, out eyes, 1.0f);

            Debug.DrawRay(this.gameObject.transform.position, transform.forward, Color.red);

            //if it detects something!
            if (eyes.collider != null)
            {
                // While walking randomly, anything tagged ahead within the ray makes the NPC pick
                // a new point.
                if (myAgent != null && isMoving && shouldWalkRandomly)
                {
                    if (eyes.collider.tag == "Player" || eyes.collider.tag == "NPC" || eyes.collider.tag == "item" || eyes.collider.tag == "building" || eyes.collider.tag == "building")
                    {
                        lookForRandomTarget = true;
                    }
                }
                else
                {
                    if (eyes.collider.tag == "Player" && hasEnteredDialogFromStanding == false)
                    {
                        // Time only accumulates while no dialog, vendor, container, inventory,
                        // settings, log or travel map is open; the sum is not reset here when the
                        // view is interrupted.
                        if (dialogueScript.isInDialog == false && inventoryScript.vendorOpen == false && inventoryScript.containerOpen == false && guiScript.inventoryMenu.activeSelf == false && guiScript.currentSettingsMenu == null && guiScript.logMenu.activeSelf == false && guiScript.travelMap.travelMap.activeSelf == false)
                        {
                            lookAtPlayerTime += Time.deltaTime;
                            if(lookAtPlayerTime > 5)
                            {
                                dialogueScript.EnterDialog(this.gameObject);

                                hasEnteredDialogFromStanding = true;
                            }
                        }

                    }
                }
            }
        }

        if (tryingToFindPath)
        {
            print("7");
            // Retries the full path each frame; the agent is only restarted once the path is
            // complete.
            myAgent.CalculatePath(currentTarget.transform.position, path);

            if (path.status == NavMeshPathStatus.PathComplete)
            {
                StartAgent();
                tryingToFindPath = false;
            }
        }

    }

    /// <summary>
    /// Matches parameters by name only, whatever their type, scanning the animator's full list; it
    /// needs myAnimator to be set.
    /// </summary>
    bool HasParaMeterOfType(string thisName)
    {
        AnimatorControllerParameter[] allParams = myAnimator.parameters;

        bool isContained = false;
        foreach (AnimatorControllerParameter thisParam in allParams)
        {
            if (thisParam.name == thisName)
            {
                isContained = true;
                break;
            }
        }

        return isContained;
    }

    /// <summary>
    /// Fetches the agent and animator itself because Start can call it before Start reaches its own
    /// lookups.
    /// </summary>
    public void MoveToTarget()
    {
        print("3");
        if (currentTarget != null)
        {
            if(myAgent == null)
            {
                myAgent = this.gameObject.GetComponent<NavMeshAgent>();
            }
            if (myAnimator == null)
            {
                myAnimator = this.gameObject.GetComponentInChildren<Animator>();
            }

            // Random walkers only raise the request flag here; Update does the actual sampling.
            if ((!isMoving && shouldWalkRandomly && shouldTalk == false) || (!isMoving && shouldWalkRandomly && shouldTalk && pointReached && hasBeenShown == true))
            {
                SetRandomTarget();
            }
            else if(exitPoint != null && currentTarget != exitPoint && shouldMoveAfterDialogue)
            {
                currentTarget = exitPoint;

                SetTarget();
            }
            else
            {
                print("4");
                SetTarget();
            }
            print("4");
        }
        else
        {
            // Without a target the exit point is used; if that is null too, SetTarget does
            // nothing.
            if(currentTarget == null && shouldMoveAfterDialogue)
            {
                currentTarget = exitPoint;

                SetTarget();
            }
        }


    }

    /// <summary>
    /// Leaves pointReached untouched, so an arrival stays recorded; needs myAgent to be set.
    /// </summary>
    void StopAgent()
    {
        isMoving = false;
        if (HasParaMeterOfType("walking"))
        {
            myAnimator.SetBool("walking", false);
        }
        myAgent.isStopped = true;
    }

    /// <summary>
    /// Sets the destination and checks the path synchronously: a complete path starts the agent, a
    /// partial or invalid one stops it and hands retrying to Update through tryingToFindPath.
    /// </summary>
    public void SetTarget()
    {
        if (currentTarget != null && myAgent != null)
        {
            currentTargetVector = currentTarget.transform.position;

            myAgent.destination = currentTargetVector;

            if(path == null)
            {
                path = new NavMeshPath();
            }

            myAgent.CalculatePath(currentTargetVector, path);
            print("5");
            if (path.status == NavMeshPathStatus.PathComplete)
            {

                StartAgent();
                print("6");
            }
            else
            {
                StopAgent();

                tryingToFindPath = true;
            }
        }
    }

    /// <summary>
    /// Deferred so sampling happens in Update only when no dialog with this NPC is open.
    /// </summary>
    void SetRandomTarget()
    {
        lookForRandomTarget = true;
    }

    //generate a random target
    bool randomPoint(Vector3 center, float range, out Vector3 result)
    {
        for (int i = 0; i < 10; i++)
        {
            Vector3 randomPoint = center + UnityEngine.Random.insideUnitSphere * range;
            NavMeshHit hit;
            if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }
        result = Vector3.zero;
        return false;
    }

    /// <summary>
    /// Needs myAgent; clearing pointReached lets Update detect the next arrival.
    /// </summary>
    public void StartAgent()
    {
        if (HasParaMeterOfType("walking"))
        {
            myAnimator.SetBool("walking", true);
        }

        myAgent.isStopped = false;
        pointReached = false;
        isMoving = true;
    }

    public void SetDialog()
    {
        if (settingsScript == null)
        {
            FindScripts();
        }
        // Resource path is "DialogsActive/", the current language, "/", then the object name, e.g.
        // "DialogsActive/en/X" for an object named X; a missing asset gives null and Update
        // retries.
        thisNPCsDialogs = Resources.Load("DialogsActive/" + settingsScript.currentLanguage + "/" + this.gameObject.name) as TextAsset;

        if (thisNPCsDialogs != null)
        {
            thisStory = new Story(thisNPCsDialogs.text);
        }
    }

    public void SetFeeling(int whichFeeling)
    {
        allFeelings[whichFeeling]++;
    }

    //SetShouts
    public IEnumerator SetShouts()
    {
        // Runs once per NPC unless the monologue loops; otherwise it only tidies the bubble.
        if (hasBeenShown == false || loopingMonologue == true)
        {
            npcName = this.gameObject.name;

            yield return new WaitForSeconds(initialDelay);

            //check if dialog isn't running
            foreach (string key in shoutKeyList)
            {
                // Pauses while any dialog is open, then waits the dialog fade-in time plus 4 more
                // seconds before going on.
                if (dialogueScript.isInDialog)
                {
                    yield return new WaitUntil(() => dialogueScript.isInDialog == false);
                    yield return new WaitForSeconds(dialogueScript.dialogOppTextFadeInTime + 4);
                }

                //play talking animation if exists
                if (HasParaMeterOfType("talking"))
                {
                    myAnimator.SetBool("talking", true);
                }

                if(voiceOver == null || settingsScript == null)
                {
                    FindScripts();
                }

                if (settingsScript.charactersShouldTalk)
                {
                    // Random.Range with integers excludes the upper bound, so the value passed is
                    // 3 to 6.
                    StartCoroutine(voiceOver.PlayVOenviromnemtal(this.raceAndGender.ToString(), this.gameObject.GetComponent<AudioSource>(), Random.Range(3, 7)));
                }

                //destroy last speechbubble 
                SpeechTracker[] allSpeachTrackers = FindObjectsOfType<SpeechTracker>();
                // Removes this NPC's own earlier bubble, identified through its SpeechTracker
                // owner name, before a new one is made.
                foreach (SpeechTracker foundBubble in allSpeachTrackers)
                {
                    if(speechBubble != null && speechBubble.gameObject.GetComponent<SpeechTracker>().iAmOwnedBy == this.gameObject.name)
                    {
                        Destroy(speechBubble);
                    }
                }

                //instansiate speechbubble
                speechBubble = Instantiate(FindObjectOfType<EventScript>().speechBubble, FindObjectOfType<GUIScript>().allGUI.transform);
                bubbleImage = speechBubble.GetComponentInChildren<Image>(true);
                bubbleImage.gameObject.SetActive(true);
                bubbleImage.color = new Color(primaryColor.r, primaryColor.g, primaryColor.b, 1);
                bubbleText = bubbleImage.gameObject.GetComponentInChildren<Text>();
                bubbleText.fontSize = settingsScript.fontSize;


                bubbleBorder = Instantiate(FindObjectOfType<DialogScript>().bubbleBorder, speechBubble.transform);
                bubbleBorder.GetComponentInChildren<TailFinder>().gameObject.SetActive(true);


                bubbleBorder.GetComponent<BorderScript>().myBubble = speechBubble;
                speechBubble.gameObject.GetComponent<SpeechTracker>().SetBorder(bubbleBorder);


                speechBubble.gameObject.GetComponent<SpeechTracker>().iAmOwnedBy = this.gameObject.name;
                speechBubble.gameObject.GetComponent<SpeechTracker>().SetPosition(this, true);

                if (lightTextInSpeechBubble)
                {
                    bubbleImage.gameObject.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1);
                }
                else
                {
                    bubbleImage.gameObject.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 1);
                }

                // IndexOf returns the key's own entry, so the displayed text is the key string.
                string currentText = shoutKeyList[shoutKeyList.IndexOf(key)];

                if (bubbleText != null)
                {
                    bubbleText.text = currentText;
                }

                yield return new WaitForSeconds(betweenDelay);
            }

            if (loopingMonologue)
            {
                // The new coroutine runs at once up to its initial delay, and then this one
                // carries on and destroys the last bubble of the round.
                RestartShouting();
            }
            else
            {
                // One-shot monologues are marked shown and the event is told to clear this NPC's
                // monologue.
                hasBeenShown = true;
                myEvent.ClearMonologue(this.gameObject);

                //stop talking animation if exists
                if (HasParaMeterOfType("talking"))
                {
                    myAnimator.SetBool("talking", false);
                }
            }

        }

        if (speechBubble != null)
        {
            Destroy(speechBubble);
        }
    }

    public void RestartShouting()
    {
        shoutRoutine = SetShouts();
        StartCoroutine(shoutRoutine);
    }

    public IEnumerator SetNPCDialogues(NPCtracker actor)
    {
        if (hasBeenShown == false && this.gameObject.activeSelf)
        {
            if (HasParaMeterOfType("walking"))
            {
                myAnimator.SetBool("walking", false);
            }

            dialogueIsRunning = true;
            npcName = this.gameObject.name;
            dialogueNum = 1;
            yield return new WaitForSeconds(initialDelay);

            //check if dialog isn't running
            foreach (string key in actor.keyList)
            {
                if (dialogueScript.isInDialog)
                {
                    yield return new WaitUntil(() => dialogueScript.isInDialog == false);
                    yield return new WaitForSeconds(dialogueScript.dialogOppTextFadeInTime + 4);
                }

                // A key's number has to equal its 1-based place in keyList, or the NPC never
                // speaks it.
                if (key == npcName + dialogueNum)
                {
                    turnSeconds = 0;
                    myTurn = true;
                    //destroy last speechbubble 
                    SpeechTracker[] allSpeachTrackers = FindObjectsOfType<SpeechTracker>();
                    foreach (SpeechTracker foundBubble in allSpeachTrackers)
                    {
                        if (speechBubble != null && speechBubble.gameObject.GetComponent<SpeechTracker>().iAmOwnedBy == this.gameObject.name)
                        {
                            Destroy(speechBubble);
                        }
                    }

                    //instansiate speechbubble
                    speechBubble = Instantiate(FindObjectOfType<EventScript>().speechBubble, FindObjectOfType<GUIScript>().allGUI.transform);
                    bubbleImage = speechBubble.GetComponentInChildren<Image>(true);
                    bubbleImage.gameObject.SetActive(true);
                    bubbleImage.color = new Color(primaryColor.r, primaryColor.g, primaryColor.b, 1);
                    bubbleText = bubbleImage.gameObject.GetComponentInChildren<Text>();
                    bubbleText.fontSize = settingsScript.fontSize;
                    bubbleBorder = Instantiate(FindObjectOfType<DialogScript>().bubbleBorder, speechBubble.transform);
                    bubbleBorder.GetComponentInChildren<TailFinder>().gameObject.SetActive(true);
                    bubbleBorder.GetComponent<BorderScript>().myBubble = speechBubble;
                    speechBubble.gameObject.GetComponent<SpeechTracker>().SetBorder(bubbleBorder);


                    speechBubble.gameObject.GetComponent<SpeechTracker>().iAmOwnedBy = this.gameObject.name;
                    speechBubble.gameObject.GetComponent<SpeechTracker>().SetPosition(this, true);

                    if (lightTextInSpeechBubble)
                    {
                        bubbleImage.gameObject.GetComponentInChildren<Text>().color = new Color(1, 1, 1, 1);
                    }
                    else
                    {
                        bubbleImage.gameObject.GetComponentInChildren<Text>().color = new Color(0, 0, 0, 1);
                    }


                    if (HasParaMeterOfType("talking"))
                    {
                        myAnimator.SetBool("talking", true);
                    }


                    if(voiceOver == null || settingsScript == null)
                    {
                        FindScripts();
                    }
                    if (settingsScript.charactersShouldTalk)
                    {
                        StartCoroutine(voiceOver.PlayVOenviromnemtal(this.raceAndGender.ToString(), this.gameObject.GetComponent<AudioSource>(), Random.Range(1, 5)));
                    }

                    string currentText = actor.myDialogues[key];

                    if (bubbleText != null)
                    {
                        bubbleText.text = currentText;
                    }
                    yield return new WaitForSeconds(betweenDelay);

                    // The bubble is hidden rather than destroyed between lines and is handed to
                    // DestroyOnLeave after the last one.
                    if(bubbleBorder != null)
                    {
                        bubbleBorder.SetActive(false);
                    }

                    if (bubbleImage != null)
                    {
                        bubbleImage.gameObject.SetActive(false);
                    }


                    if (HasParaMeterOfType("talking"))
                    {
                        myAnimator.SetBool("talking", false);
                    }

                    myTurn = false;
                }
                else if (key != npcName + dialogueNum)
                {
                    yield return new WaitForSeconds(turnSeconds);
                }

                dialogueNum++;
            }

            // Marks the dialogue as done so a second run does nothing.
            hasBeenShown = true;
            dialogueIsRunning = false;

            if (shouldMoveAfterMonologue)
            {
                WalkOffAfterDialogue();
            }

            if(speechBubble != null)
            {
                speechBubble.GetComponent<SpeechTracker>().DestroyOnLeave();
            }

            StopCoroutine(SetNPCDialogues(actor));
        }

    }
    public void GoToExit()
    {
        if(exitPoint != null)
        {
            currentTarget = exitPoint;
            MoveToTarget();
        }

    }

    /// <summary>
    /// Does nothing without an event; Destroy takes effect at the end of the frame, so the bubble
    /// cleanup below still runs.
    /// </summary>
    public void RemoveOnExit()
    {
        if(myEvent != null)
        {
            myEvent.RemoveActorFromEvent(this.gameObject);
            Destroy(this.gameObject);

            if(speechBubble != null)
            {
                Destroy(speechBubble);
                Destroy(bubbleBorder);
            }

        }
    }

    /// <summary>
    /// Stops the shout and dialogue coroutines and the voice-over coroutines started on this
    /// component.
    /// </summary>
    private void OnDestroy()
    {
        
        StopAllCoroutines();
    }

    /// <summary>
    /// The exit point is preferred; otherwise the NPC walks to its current target.
    /// </summary>
    public void WalkOffAfterDialogue()
    {
        if (exitPoint != null)
        {
            //moveToExit
            GoToExit();
        }
        else if (currentTarget != null)
        {
            MoveToTarget();
        }

    }
}
