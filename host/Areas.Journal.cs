// A rose on the bedroom sill that a fact from a dialog puts there, and five sweet wrappers on the floor that
// count toward tidying up (TID); the goose in the garden, hungry until the player brings the feed; Edda's
// letter on the kitchen table and the post box on the business street (LE1 → LE2 → LE3); the player's
// remarks (events that wait for a task or a fact, and the one that rings the journal's alert) by the goose,
// by the bread in the kitchen and in the harbor street; and the living room: the family at
// breakfast (an event with two people talking, and a door that stands open while the player is near), the
// small brother and sister shouting (an event whose fact puts his toy train on the rug), a trigger that sets the task
// of greeting them, a family photo and two books on the table; and the seven clues to the stolen money box
// (the CLU task) on the business and harbor streets.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class Areas
    {
        static GameObject speechBubble;

        static partial void PlaceJournal()
        {
            Add("home-bedroom", PlaceRose);
            Add("home-bedroom", () =>
            {
                // Picked up with the backpack, each counts once toward the CLE task (InteractScript: TID).
                for (int i = 1; i <= 5; i++) Thing("Wrapper" + i, "WRP", -6 + 2 * i, -6).setsKnownFact = "TID";
            });
            Add("home-garden", () =>
            {
                // The goose the player meets: one that only looks hungry, or, while the feed is in the
                // backpack, one that takes it and ends the GOO task.
                ItemTracker hungry = WhileHolding("HungryGoose", "GOO", "FEE", OnOffAtScenelaunch.TypeOfOnOff.offWhenHasItem, -6, 4);
                WhileHolding("Goose", "GOO", "FEE", OnOffAtScenelaunch.TypeOfOnOff.onWhenHasItem, -6, 4).endTaskOnInspect = true;
                // On the path past the goose, while it is to be fed (GOO): the player wonders at it (RE1), once,
                // and while it looks hungry (no feed along) stands still while the camera looks at it.
                EventScript wonder = Remark("GooseEvent", -6, 7, 6, 3, EventScript.EventEnum.NeedsOngoingTaskToShow, "RE1");
                wonder.factKey = "GOO"; wonder.Reactions = EventScript.ReactionEnum.Question;
                wonder.stopOnReact = wonder.shouldMoveCamera = true;
                wonder.focusObject = hungry.gameObject; wonder.timeOnFocus = 5;
            });
            Add("home-kitchen", () =>
            {
                // Taking the letter finishes LE1 (its fact), which starts LE2.
                ItemTracker letter = Thing("Letter", "LET", 6, 2);
                letter.setsKnownFact = "LE1"; letter.endTaskOnPickup = true;
            });
            Add("business-street", () =>
            {
                // The post box takes the letter (ItemTracker: POS) and, while it is held, finishes LE2, which starts LE3.
                WhileHolding("PostBox", "POS", "LET", OnOffAtScenelaunch.TypeOfOnOff.offWhenHasItem, 5, 4);
                ItemTracker post = WhileHolding("PostBoxForTheLetter", "POS", "LET", OnOffAtScenelaunch.TypeOfOnOff.onWhenHasItem, 5, 4);
                post.setsKnownFact = "LE2"; post.endTaskOnInspect = true;
            });
            // By the bread on the table; the event keyed RE0 rings the journal's alert.
            Add("home-kitchen", () => Remark("BreadEvent", 3.5f, 3, 3, 2, EventScript.EventEnum.StopWhenShown, "RE0"));
            // Coming into the harbor street once Ossian has told that he is off to the harbor (fact HAR).
            Add("harbor-street", () => Remark("HarborEvent", -8, 8, 6, 6, EventScript.EventEnum.NeedsFactToShow, "RE2").factKey = "HAR");
            Add("home-livingroom", () =>
            {
                // By the garden door, across the room from the kitchen door (spawn 2 at -8, 10).
                SetTaskTrigger greeting = Obj("TaskTrigger", null, "trigger").At(2, 1, 8).Box(2, 2, 2, true).Add<SetTaskTrigger>();
                greeting.whichTask = "HEL";

                Book("Cookbook", "CBK", -2, 6, "CB1", "CB2");
                Book("Leaflet", "LEA", 0, 6, "LF1", "");
                // Each look at the photo finds another detail.
                ItemTracker photo = Obj("FamilyPhoto", null, "item").At(0, 1.5f, -8).Box(1, 0.8f, 0.1f).Add<ItemTracker>();
                photo.whatAmI = "PHO"; photo.alternativeDescription = new[] { "PHO", "PH2" };

                // Mum and Dad talk by the porch door; the door stands open while the player is with them.
                NPCtracker mum = Actor("npc_010", 4, 2, 90, NPCtracker.RaceAndGender.human_F, new Color(0.8f, 0.4f, 0.3f));
                mum.talkIsDialogue = true;
                NPCtracker dad = Actor("npc_011", 6, 2, -90, NPCtracker.RaceAndGender.human_M, new Color(0.3f, 0.5f, 0.8f));
                // They step up to each other; she talks once she is there.
                mum.shouldMove = mum.shouldMoveFirst = dad.shouldMove = true;
                mum.gameObject.Add<UnityEngine.AI.NavMeshAgent>(); mum.currentTarget = Looks.MovePoint("MumsPlace", 4.5f, 2, false);
                dad.gameObject.Add<UnityEngine.AI.NavMeshAgent>(); dad.currentTarget = Looks.MovePoint("DadsPlace", 5.5f, 2, false);
                GameObject door = Obj("PorchDoor").At(9.5f, 1, 2);
                EventItem porch = door.Add<EventItem>();
                porch.itemKey = "DOR"; porch.soundEffect = "dooropen"; porch.reverseSoundEffect = "doorclose";
                AnimatorShows.Add(door.Add<Animator>(), "open", Label(door.transform, "PorchDoorOpen", "The porch door stands open.").gameObject);
                GameObject family = Obj("FamilyEvent", null, "trigger").At(5, 1, 2).Box(6, 2, 4, true);
                EventScript breakfast = Event(family, mum, dad);
                breakfast.typeOfEvent = EventScript.EventEnum.Looping;
                breakfast.reverseWhenLeaving = true;
                breakfast.shouldReact = true;
                breakfast.Reactions = EventScript.ReactionEnum.Remark;
                breakfast.reactKey = "RE3";
                breakfast.items = new[] { porch };
                // Walking up to them is the greeting.
                SetTaskTrigger greeted = family.Add<SetTaskTrigger>();
                greeted.whichTask = "HEL"; greeted.endsTask = true;

                // The brother and his sister shout once; after that (fact BRO) his toy train lies on the rug.
                NPCtracker boy = Actor("npc_012", -5, -4, 90, NPCtracker.RaceAndGender.human_M, new Color(0.9f, 0.8f, 0.2f));
                boy.talkIsMonologue = true;
                NPCtracker sister = Actor("npc_013", -4, -2, 180, NPCtracker.RaceAndGender.human_F, new Color(0.9f, 0.5f, 0.7f));
                sister.talkIsMonologue = true;
                GameObject train = Obj("ToyTrain", null, "item").At(-4, 0.2f, -7).Box(0.8f, 0.4f, 0.4f);
                train.Add<ItemTracker>().whatAmI = "TOY";
                OnOffAtScenelaunch onRug = train.Add<OnOffAtScenelaunch>();
                onRug.setStateDependingOn = OnOffAtScenelaunch.TypeOfOnOff.onWhenKnownFact; onRug.primaryTag = "BRO";
                GameObject playing = Obj("BrotherEvent", null, "trigger").At(-5, 1, -3).Box(4, 2, 4, true);
                EventScript shouting = Event(playing, boy, sister);
                shouting.typeOfEvent = EventScript.EventEnum.StopWhenShown;
                shouting.eventKey = "BRO";
                playing.Add<EventStarterContinuous>();
                StateChanger putDown = playing.Add<StateChanger>();
                putDown.whichFact = "BRO"; putDown.setThisItemOn = train;
            });
            Add("business-street", () => { Clue("StallSign", "SGN", -6, 2); Clue("Lantern", "LAN", -2, 2); Clue("Bootprint", "BTP", 3, 4); Clue("BrassLid", "LID", 6, 0); });
            Add("harbor-street", () => { Clue("BootNail", "NAI", -5, 4); Clue("ScrapeMarks", "DRG", -1, 0); Clue("CutRope", "ROP", 3, -2); });
        }

        /// <summary>
        /// A clue (InteractScript: TRA), looked at where it lies: the first look counts it once. It lies
        /// there only while the CLU task is current.
        /// </summary>
        static void Clue(string name, string id, float x, float z)
        {
            GameObject c = Obj(name, null, "item").At(x, 0.1f, z).Box(0.5f, 0.2f, 0.5f);
            OnOffAtScenelaunch current = c.Add<OnOffAtScenelaunch>();
            current.setStateDependingOn = OnOffAtScenelaunch.TypeOfOnOff.onWhenThisTaskActive; current.primaryTag = "CLU";
            ItemTracker t = c.Add<ItemTracker>();
            t.whatAmI = id; t.isAClue = true; t.setsKnownFact = "TRA";
        }

        static void PlaceRose()
        {
            // Once the player knows that Edda tends the roses (fact ROS, from her dialog), one of them
            // stands in a glass on the sill whenever the bedroom loads.
            GameObject rose = Obj("RoseInAGlass", null, "item").At(7, 0.9f, 2).Box(0.2f, 0.5f, 0.2f);
            rose.Add<ItemTracker>().whatAmI = "RSE";
            OnOffAtScenelaunch known = rose.Add<OnOffAtScenelaunch>();
            known.setStateDependingOn = OnOffAtScenelaunch.TypeOfOnOff.onWhenKnownFact; known.primaryTag = "ROS";
        }

        /// <summary>One of two look-alikes (a goose, a post box): which of them the area holds depends on holding the item when it loads.</summary>
        static ItemTracker WhileHolding(string name, string id, string item, OnOffAtScenelaunch.TypeOfOnOff onOff, float x, float z)
        {
            GameObject g = Obj(name, null, "item").At(x, 0.4f, z).Box(0.6f, 0.8f, 0.8f);
            OnOffAtScenelaunch o = g.Add<OnOffAtScenelaunch>();
            o.setStateDependingOn = onOff; o.primaryTag = item;
            ItemTracker t = g.Add<ItemTracker>();
            t.whatAmI = id;
            return t;
        }

        static void Book(string name, string id, float x, float z, string left, string right)
        {
            GameObject b = Obj(name, null, "item").At(x, 0.8f, z).Box(0.6f, 0.2f, 0.4f);
            ItemTracker t = b.Add<ItemTracker>();
            t.whatAmI = id; t.iAmReadableBook = true;
            BookTracker pages = b.Add<BookTracker>();
            pages.leftSideTextTag = left; pages.rightSideTextTag = right;
        }

        /// <summary>A person of an event: talks (in speech bubbles that follow the head), has a voice and a rig.</summary>
        static NPCtracker Actor(string name, float x, float z, float facing, NPCtracker.RaceAndGender who, Color color)
        {
            GameObject p = Obj(name).At(x, 0, z);
            p.transform.rotation = Quaternion.Euler(0, facing, 0);
            p.Add<Animator>();
            p.Add<AudioSource>();
            Obj("Head", p.transform).At(x, 1.6f, z).Add<LookAtMe>();
            NPCtracker n = p.Add<NPCtracker>();
            n.raceAndGender = who; n.primaryColor = color; n.shouldTalk = true;
            return n;
        }

        /// <summary>An event without people, on a trigger at x, z: the player's remark (reactions_en) once, its key also the event's.</summary>
        static EventScript Remark(string name, float x, float z, float width, float depth, EventScript.EventEnum kind, string key)
        {
            GameObject trigger = Obj(name, null, "trigger").At(x, 1, z).Box(width, 2, depth, true);
            // Clicks pass through it (Ignore Raycast) to the ground and the things inside.
            trigger.layer = 2;
            EventScript e = Event(trigger);
            e.typeOfEvent = kind;
            e.eventKey = e.reactKey = key;
            e.shouldReact = true;
            e.Reactions = EventScript.ReactionEnum.Remark;
            return e;
        }

        static EventScript Event(GameObject trigger, params NPCtracker[] people)
        {
            EventScript e = trigger.Add<EventScript>();
            e.NPCActors = System.Array.ConvertAll(people, p => p.gameObject);
            e.speechBubble = speechBubble ??= Engine.BuildPrefab(() =>
            {
                // The bubble: its image (shown while a line is spoken) holds the line.
                GameObject bubble = Obj("SpeechBubble");
                bubble.Add<SpeechTracker>();
                GameObject image = Obj("BubbleImage", bubble.transform);
                image.Add<Image>();
                Label(image.transform, "BubbleText");
                image.SetActive(false);
                return bubble;
            });
            return e;
        }
    }
}
