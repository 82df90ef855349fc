using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Trigger-driven event. Entering with the Player tag runs StartEvent once per entry; the event
/// type and saved facts decide whether EventDefault runs.
/// </summary>
public class EventScript : MonoBehaviour
{
    // EventKey is used when saving events, should be unique for each event
    // Reverse When Leaving should only be ticked off for events that are looping, if unticked one time is event default, if ticked will default and reverse
    // TypeOfEvent: looping, stop when shown, needs fact to show or needs ongoing task to show
    // FactKey is used for NeedsFactToShow, where event fact key is needed to say which fact needs to be true to let event start
    // AreaEnum to apply sound fx and such to only be active in its specified area
    [Header("Event Set-Up")]
    [Header(" ")]
    [Tooltip("Key for this event in KnownFacts. If Event Type is Looping, this is not needed")]
    public string eventKey;
    public bool reverseWhenLeaving;
    [Tooltip("Type of event. NeedsFactToShow will also stop showing when it has been shown once.")]
    public EventEnum typeOfEvent;
    [Tooltip("Key from KnownFact. Only needed if Event Type is Needs Fact to Show.")]
    public string factKey;
    /// <summary>
    /// Scene singletons filled by FindScripts, which is also called lazily because other scripts
    /// can call public methods before Start has run.
    /// </summary>
    KnownFacts knownFacts;
    SettingsScript settingsScript;
    PlayerFinder playerFinder;
    AudioManager audioManager;
    JournalManager questLog;
    public enum AreaEnum { Home, Streets, PoliceStation, Slums }
    public enum EventEnum { Looping, StopWhenShown, NeedsFactToShow, NeedsOngoingTaskToShow, Passive }
    public enum ReactionEnum { None, Question, Remark }

    // NPCActors is used when event involves NPC barks, shouts or dialogues
    // InRange is used to check if NPC objects are to be set active, they are not active if object is too far away from player 
    // All contents of SpeechBubble get assigned to bubble[] in SpeechTracker.cs for easier tracking of active and non-active objects
    [Header("NPC Barks (monologues/dialogs)")]
    [Header(" ")]
    [Tooltip("Actors that should talk/move/act in event (set size and drag from level)")]
    public GameObject[] NPCActors;
    [HideInInspector]
    public bool inRange;
    [Tooltip("Reference for SpeechBubble prefab")]
    public GameObject speechBubble;

    // If shouldReact is ticked, player should react on event. If Reactions are None, only stopping and camera moves will occur
    // Tick stops on react to make player stop and/or let camera move to focus on a point. If unticked, player will not stop never mind the rest
    // SecToStop and ShouldMoveCamera has no effect unless StopsOnReact is ticked
    // FocusObject needs to be applied in editor to focus properly
    // TimeOnFocus declares how long camera is to stay on focusObject before returning to player
    // Tooltip in settings, though Language key is unique for each Area, can be used to siggest player's mood
    // ReactKey is used to specify which of many reactions in xml is to be used, if ReactKey is Empty xml won't be read
    [Header(" ")]
    [Header("Player Reactions")]
    [Header(" ")]
    [Tooltip("Should player react in this event?")]
    public bool shouldReact;
    [Tooltip("Player reaction on event")]
    public ReactionEnum Reactions;     
    [Tooltip("Should the player stop?")]
    public bool stopOnReact;     
    [Tooltip("How many seconds should the movement be disabled?")]
    public float secToStop;     
    [Tooltip("Should the camera move to focus on object?")]
    public bool shouldMoveCamera;     
    [Tooltip("Object the camera should focus on")]
    public GameObject focusObject;     
    [Tooltip("Time to stay on focus object")]
    public float timeOnFocus;
    MoveScript moveScript;
    TextAsset areaReactions;
    [Tooltip("Key for Reaction in .xml file")]
    public string reactKey;
    string currentReact;
    string reactionKey;
    string reactionBody;
    List<string> reactionKeys = new List<string>();
    Dictionary<string, string> reactions = new Dictionary<string, string>();

    // Bubbles are objects that will contain text from shouts and dialogues, should appear if NPC objects TalkMonologue or TalkDialogue are ticked
    // Bubbles are assigned to NPCs in SpeechTracker.cs and SetPosition depend on NPCtracker's YAxisAdjustment
    SpeechTracker[] bubbles;
    GameObject bubble;

    // Misc variables
    List<string> keyList = new List<string>();
    string npcText;
    string npcTag;
    bool newLine;
    TextAsset npcShouts;    
    TextAsset npcDialogues;    
    bool npcTalking;
    int dialogueNum;
    bool isShouting;
    string bodyText;
    Color npcColor;
    NPCtracker npc;
    GameObject walkingNPC;
    GUIScript gUIScript;

    // If NPC move, we need to wait until NPC has reach point to get dialouges, npcName also used for Voice, Monologues and Dialogues
    bool newName;
    [Tooltip("Time before camera should move, 1 sec is default")]
    public float timeBeforeMove = 1.0f;
    string npcName;
    bool hasReacted;
    CameraScript mainCam;
    JournalManager journalManager;

    // Used to check if a gameobject is still in list, used when regetting shouts and dialogues
    bool hasCreatedList;

    // For interactions with Items
    [Header(" ")]
    [Header("Item Interactions")]
    [Header(" ")]
    public EventItem [] items;

    // For printouts to be consistent
    [HideInInspector]
    public GameObject previousSpeaker;
    public bool hasEntered;

    /// <summary>
    /// hasEntered is reset here so a trigger that starts with the player already inside still
    /// fires.
    /// </summary>
    private void Start()
    {
        FindScripts();

        if (shouldReact) GetReactions();

        hasEntered = false;
    }

    void FindScripts()
    {
        gUIScript = FindObjectOfType<GUIScript>();
        moveScript = FindObjectOfType<MoveScript>();
        mainCam = FindObjectOfType<CameraScript>();
        reactions = new Dictionary<string, string>();
        knownFacts = FindObjectOfType<KnownFacts>();
        settingsScript = FindObjectOfType<SettingsScript>();
        playerFinder = FindObjectOfType<PlayerFinder>();
        audioManager = FindObjectOfType<AudioManager>();
        questLog = FindObjectOfType<JournalManager>();
        journalManager = FindObjectOfType<JournalManager>();
    }

    /// <summary>
    /// A walking NPC only gets its dialogue once it reaches its point; npcDialogues being null
    /// keeps the file from being reloaded every frame.
    /// </summary>
    private void Update()
    {
        if (walkingNPC != null)
        {
            if (walkingNPC.GetComponent<NPCtracker>().pointReached && npcDialogues == null)
            {
                GetNames(walkingNPC.GetComponent<NPCtracker>());
            }
        }
    }

    void OnTriggerEnter(Collider other)
    {
        if (!hasEntered && other.tag == "Player")
        {
            StartEvent(other);
            hasEntered = true;
        }
    }

    /// <summary>
    /// NeedsFactToShow is re-checked every frame while the player stays inside, so a fact or quest
    /// gained mid-stay still starts the event; the eventKey fact keeps it to one showing.
    /// </summary>
    private void OnTriggerStay(Collider other)
    {
        if(typeOfEvent.ToString() == "NeedsFactToShow")
        {
            StartEvent(other);
        }
    }

    /// <summary>
    /// Passive has no branch here, so it never runs EventDefault from a trigger.
    /// </summary>
    public void StartEvent(Collider other)
    {
        if(knownFacts == null)
        {
            FindScripts();
        }

        if (other.tag == "Player")
        {
            // If Stop When Shown does not exist in knownFacts 
            if (typeOfEvent.ToString() == "StopWhenShown")
            {
                if (!knownFacts.getFact(eventKey))
                {
                    EventDefault();
                    knownFacts.setFact(eventKey, true);
                    // Only the event keyed RE0 raises the journal alert.
                    if (eventKey == "RE0")
                        journalManager.JournalAlert();
                }
            }
            // If NeedsFactToShow exists in knownFacts, but the event has not been shown, also include quest prompt
            else if (typeOfEvent.ToString() == "NeedsFactToShow")
            {
                // Either the fact being true or factKey being an active quest is enough, but only
                // while eventKey is still unset.
                if ((knownFacts.getFact(factKey) && !knownFacts.getFact(eventKey)) || (questLog.currentQuests.Contains(factKey) && !knownFacts.getFact(eventKey)))
                {
                    EventDefault();
                    knownFacts.setFact(eventKey, true);
                }
            }
            // If task/event is current, but has not been shown yet
            else if (typeOfEvent.ToString() == "NeedsOngoingTaskToShow")
            {
                if (questLog.currentQuests.Contains(factKey) && !knownFacts.getFact(eventKey))
                {
                    EventDefault();
                    knownFacts.setFact(eventKey, true);
                }
            }
            // If Looping, no knownFacts need to be checked
            else if (typeOfEvent.ToString() == "Looping")
            {
                EventDefault();
            }
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.tag == "Player")
        {
            inRange = false;

            // Looping events that reverse when player leaves must have reverseWhenLeaving ticked
            if (typeOfEvent.ToString() == "Looping" && reverseWhenLeaving && hasEntered)
            {
                ReverseEvent();
            }

            // Cleared so the next entry starts the event again.
            hasEntered = false;
        }
    }

    // A bubble is assigned to each NPC, and are checked in SpeechTracker
    void AssignBubble(NPCtracker npcActor)
    {
        // The loop does not break, so every unused bubble is claimed by this one NPC and the last
        // one assigned wins.
        foreach (SpeechTracker bubble in bubbles)
        {
            if (!bubble.isUsed)
            {
                bubble.iAmOwnedBy = npcActor.name;
                npcActor.speechBubble = bubble.gameObject;
                npcActor.bubbleImage = bubble.GetComponentInChildren<Image>(true);
                npcActor.bubbleText = bubble.GetComponentInChildren<Text>(true);
                bubble.SetPosition(npcActor, true);
                bubble.isUsed = true;
            }
        }
    }

    // Opens shouts if TalkMonologue was ticked for NPC
    public void GetShouts(NPCtracker npcActor)
    {
        // hasCreatedList makes this run once until EventDefault asks again for an NPC whose shouts
        // are not loaded.
        if(npcActor.gameObject.activeSelf && !hasCreatedList)
        {
            if (settingsScript == null)
            {
                FindScripts();
            }

            int shoutKeyIndex = 0;
            newLine = false;
            // Path is Shouts/<language>/<NPC object name>; a missing file makes npcShouts null and
            // the loop throws.
            npcShouts = Resources.Load("Shouts/" + settingsScript.currentLanguage + "/" + npcActor.name) as TextAsset;

            foreach (char letter in npcShouts.text)
            {
                // Currently the + is used to declare new line in dialogue xml file
                // and consider it a good practice to NEVER touch that file in Emacs, as emacs has something wrong with line breaks
                if (letter == '+')
                {
                    // Text before the first '+' is skipped because shoutKeyIndex is still 0; it is
                    // emptied here, as is leftover text from an earlier parse in the shared npcText.
                    if (npcText != string.Empty && shoutKeyIndex != 0)
                    {
                        npcActor.shoutKeyList.Add(npcText);
                        npcText = string.Empty;
                        newLine = true;
                    }
                    npcText = string.Empty;
                    shoutKeyIndex++;
                }
                else if (letter != '\n')
                {
                    npcText += letter;
                }
            }
            // The text after the last '+' is added here unless it duplicates an entry already in
            // the list.
            if (!npcActor.shoutKeyList.Contains(npcText))
            {
                npcActor.shoutKeyList.Add(npcText);
            }
            npcActor.RestartShouting();
            hasCreatedList = true;              
        }
    }

    // First checks if NPC is set to Dialogue, then if npcDialogue file has not yet been opened
    // This is to make sure dialoge file is not opened mid dialogute, thus overwriting previous myDialogues dictionary contents
    public void GetNames(NPCtracker firstNPC)
    {
        if (settingsScript == null)
        {
            FindScripts();
        }

        if(npcDialogues == null)
        {
            GetDialogue(firstNPC);
        }
    }

    // Opens dialogue according to ID's found in dialogue.xml and adds ID as key in myDialogues dictionary,
    public void GetDialogue(NPCtracker firstNPC)
    {
        if (settingsScript == null)
        {
            FindScripts();
        }

        int dialogueKey = 0;
        newLine = false;
        // Path is DialogsPassive/<language>/<NPC object name>; a missing file leaves npcDialogues
        // null, which Update retries while the walking NPC is at its point.
        npcDialogues = Resources.Load("DialogsPassive/" + settingsScript.currentLanguage + "/" + firstNPC.name) as TextAsset;

        if (npcDialogues != null)
        {
            foreach (char letter in npcDialogues.text)
            {
                // Currently the + is used to declare new line in dialogue xml file
                // and consider it a good practice to NEVER touch that file in Emacs
                if (letter == '+')
                {
                    // Each '+' closes the previous entry. The key is the 7-character tag plus the
                    // count, so tag "ABCDEFG" closed at the second '+' becomes "ABCDEFG1".
                    if (dialogueKey != 0)
                    {
                        // The check looks for the bare tag, but the key added carries the counter,
                        // so duplicate tags still get separate keys.
                        if (!firstNPC.myDialogues.ContainsKey(npcTag))
                        {
                            firstNPC.myDialogues.Add(npcTag + dialogueKey, npcText);
                        }
                    }
                    npcTag = string.Empty;
                    npcText = string.Empty;
                    newLine = true;
                    dialogueKey++;
                }

                if (newLine)
                {
                    if (letter.ToString() != "+" && letter.ToString() != "\n")
                    {
                        npcTag += letter;
                        // The first 7 non-newline characters after a '+' form the tag; everything
                        // after that is body text.
                        if (npcTag.Length >= 7)
                        {
                            newLine = false;
                        }
                    }
                }
                else if (!newLine)
                {
                    if (letter != '\n')
                    {
                        npcText = npcText + letter;
                    }
                }
            }
            if (!firstNPC.myDialogues.ContainsKey(npcTag))
            {
                firstNPC.myDialogues.Add(npcTag + dialogueKey, npcText);
            }
            // Reset previous entries of keys (keys are the file id's of the dialogues)
            if (firstNPC.keyList != null)
            {
                firstNPC.keyList.Clear();
            }
            // keyList follows the dictionary's key order, which the dialogue coroutines then read.
            firstNPC.keyList = new List<string>(firstNPC.myDialogues.Keys);
            // Adds all NPC actors in event to the Dialogue file, which all will read throughout the dialogue
            // If another dialogue is started, reset keyList and token will be 0
            foreach (GameObject actor in NPCActors)
            {
                // Actors already in a dialogue are skipped, so a restart does not run a second
                // coroutine on them.
                if (actor.activeSelf && !actor.GetComponent<NPCtracker>().dialogueIsRunning)
                {
                    actor.GetComponent<NPCtracker>().dialogueRoutine = actor.GetComponent<NPCtracker>().SetNPCDialogues(firstNPC);
                    StartCoroutine(actor.GetComponent<NPCtracker>().dialogueRoutine);
                    previousSpeaker = firstNPC.gameObject;
                }
            }
        }
    }

    // RemoveActorFromEvent is used to remove a character from an event, typically when player leaves area but event is still going
    // Typically used before an event is cleared. The actors are removed from the array before the event is cleared so the area can be safely left
    public void RemoveActorFromEvent(GameObject actor)
    {
        if (actor.GetComponent<NPCtracker>().speechBubble != null)
        {
            List<SpeechTracker> newBubbleArray = new List<SpeechTracker>(bubbles);
            newBubbleArray.Remove(actor.GetComponent<NPCtracker>().speechBubble.GetComponent<SpeechTracker>());
            bubbles = newBubbleArray.ToArray();
        }
        List<GameObject> newActorArray = new List<GameObject>(NPCActors);
        newActorArray.Remove(actor);
        NPCActors = newActorArray.ToArray();
    }

    // Finds localized reaction .xml file from Areas and assigns reaction text to areaReactions
    void GetReactions()
    {
        if (settingsScript == null)
        {
            FindScripts();
        }

        // One reactions file per language, shared by all areas.
        areaReactions = Resources.Load("Localization/reactions_" + settingsScript.currentLanguage) as TextAsset; 
        newLine = false;
        int reactionKeyIndex = 0;

        if (areaReactions != null)
        {
            foreach (char letter in areaReactions.text)
            {
                if (letter == '+')
                {
                    if (reactionKeyIndex != 0 && !reactions.ContainsKey(reactionKey))
                    {
                        reactions.Add(reactionKey, reactionBody);
                    }
                    reactionKey = string.Empty;
                    reactionBody = string.Empty;
                    newLine = true;
                    reactionKeyIndex++;
                }

                if (newLine)
                {
                    if (letter.ToString() != "+")
                    {
                        reactionKey += letter;
                        // Reaction keys are the 3 characters after each '+'. Unlike the dialogue
                        // parser, newlines are kept, so a line break right after '+' counts toward
                        // the key.
                        if (reactionKey.Length >= 3)
                        {
                            newLine = false;
                        }
                    }
                }
                else if (!newLine)
                {
                    reactionBody += letter;
                }
            }
            if (!reactions.ContainsKey(reactionKey))
            {
                reactions.Add(reactionKey, reactionBody);
            }
        }
    }

    // Is called from StartEvent, will stop player, move camera and/or post a comment dependant on reactkey
    void React()
    {
        // On WebGL a running player gets no reaction at all.
        if (Application.platform != RuntimePlatform.WebGLPlayer || Application.platform == RuntimePlatform.WebGLPlayer && !moveScript.running)
        {
            if (shouldMoveCamera && focusObject != null && focusObject.activeSelf)
            {
                StartCoroutine(mainCam.EventCameraMove(focusObject, timeBeforeMove, timeOnFocus));
            }
            // An inactive focus object suppresses the stop and the sound, but the text below still
            // shows.
            if (focusObject != null && focusObject.activeSelf || focusObject == null)
            {
                if (stopOnReact)
                {
                    StartCoroutine(moveScript.StopOnEvent(secToStop, shouldMoveCamera, timeBeforeMove));
                }
                if(Reactions != ReactionEnum.None)
                {
                    if (Reactions == ReactionEnum.Question)
                    {
                        audioManager.PlayPitchedSFX("voice/Prot/hm2");
                    }
                    else if(Reactions == ReactionEnum.Remark)
                    {
                        audioManager.PlayPitchedSFX("voice/Prot/gasp");
                    }
                }
            }
            // Only a real empty string skips the lookup; a null reactKey still loops without
            // finding a match.
            if (reactKey != string.Empty)
            {
                reactionKeys = new List<string>(reactions.Keys);
                foreach (string key in reactionKeys)
                {
                    if (key == reactKey)
                    {
                        currentReact = reactions[key];
                        // The last character of each body is cut off, which drops the trailing
                        // newline before the next '+'.
                        gUIScript.InspectSomething(currentReact.Substring(0, currentReact.Length - 1), playerFinder.gameObject);
                        questLog.AddToLog(currentReact.Substring(0, currentReact.Length - 1));
                        hasReacted = true;
                    }
                }
            }
            // Set even when no text matched, so React runs once per EventScript for its lifetime.
            hasReacted = true;
        }
    }

    // ClearMonologue kills the coroutine, clears the list of shout keys
    // Destroys bubble gameObject and sets .cs to used = false so another NPC can use it
    public void ClearMonologue(GameObject actor)
    {
        // The shouts run on the NPC (RestartShouting), so they are stopped there.
        actor.GetComponent<NPCtracker>().StopCoroutine(actor.GetComponent<NPCtracker>().shoutRoutine);
        actor.GetComponent<NPCtracker>().shoutKeyList.Clear();
        if(actor.GetComponent<NPCtracker>().speechBubble != null && bubbles != null)
        {
            foreach(SpeechTracker bubble in bubbles)
            {
                if(bubble.iAmOwnedBy == actor.name)
                {
                    bubble.DestroyOnLeave();
                }
            }
        }
    }

    // ClearDialogue kills the coroutine, clears the list myDialogues dictionary and un-assigns the list of ID's
    // Destroys bublle gameObject and sets .cs to used = false so another NPC can use it
    public void ClearDialogue(GameObject actor)
    {
        StopCoroutine(actor.GetComponent<NPCtracker>().dialogueRoutine);
        actor.GetComponent<NPCtracker>().myDialogues.Clear();
        actor.GetComponent<NPCtracker>().keyList.Clear();
        if (actor.GetComponent<NPCtracker>().speechBubble != null && bubbles != null)
        {
            foreach (SpeechTracker bubble in bubbles)
            {
                if (bubble.iAmOwnedBy == actor.name)
                {
                    bubble.DestroyOnLeave();
                }
            }
        }
    }

    private void ReverseEvent()
    {
        if (items != null)
        {
            foreach (EventItem item in items)
            {
                item.ReverseInteract(item.itemKey);
            }
        }
    }

    // EventDefault is a function that is called for all events
    // Looping events are default to happen each time player enters collider, TalkMonologue and TalkDialogue checks in npc.shouts/Dialogues lists
    // are applied to avoid reentry if dialogue is aborted and player reenters collider
    public void EventDefault()
    {
        inRange = true;

        if (shouldReact && !hasReacted)
        {
            React();
        }
        if(NPCActors != null)
        {
            foreach (GameObject npcActor in NPCActors)
            {
                if (npcActor.activeSelf)
                {
                    npcActor.GetComponent<NPCtracker>().myEvent = this;

                    // First we check which NPCs are to TalkMonologue or TalkDialogue
                    // If they are to talk shouts and dialouges are read
                    if (npcActor.GetComponent<NPCtracker>().shouldTalk)
                    {
                        npc = npcActor.GetComponent<NPCtracker>();
                        // An NPC is only loaded when it has no shouts and no dialogue left, so
                        // lines are not duplicated on re-entry.
                        if (npc.shoutKeyList.Count == 0 && npc.myDialogues.Count == 0)
                        {
                            if (npc.talkIsMonologue)
                            {
                                hasCreatedList = false;
                                GetShouts(npcActor.GetComponent<NPCtracker>());
                            }
                            if (npc.talkIsDialogue && !npc.dialogueIsRunning)
                            {
                                if (!npc.shouldMoveFirst)
                                {
                                    GetNames(npcActor.GetComponent<NPCtracker>());
                                }
                                else if (npc.shouldMoveFirst)
                                {
                                    // Update watches walkingNPC and loads its dialogue when
                                    // pointReached becomes true.
                                    walkingNPC = npcActor;

                                    if (!npc.pointReached && !npc.isMoving)
                                    {
                                        walkingNPC.GetComponent<NPCtracker>().MoveToTarget();
                                    }
                                }
                            }
                        }
                    }
                    // If any NPCs are to move when event is started
                    // Multiple checks to avoid errors
                    if(npcActor.GetComponent<NPCtracker>().shouldMove && !npcActor.GetComponent<NPCtracker>().shouldMoveAfterDialogue)
                    {
                        // walkingNPC is left to a move-first dialogue NPC, whose dialogue Update loads
                        // on arrival.
                        npcActor.GetComponent<NPCtracker>().MoveToTarget();
                    }
                    if(npcActor.GetComponent<NPCtracker>().shouldInteractWithPlayer && npcActor.GetComponent<NPCtracker>().shouldMoveBeforeInteract)
                    {
                        npcActor.GetComponent<NPCtracker>().SetTarget();
                    }
                }
            }
        }
        if(items != null)
        {
            foreach(EventItem item in items)
            {
                item.Interact(item.itemKey);
            }
        }
    }
}
