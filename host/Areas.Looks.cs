// What the areas hold for looks and the like: in the bedroom the mirror, the dress mannequin with its cloak,
// the wardrobe, the town map, a 3-D text over the bed and the cat that lives there (and its companion
// prefab, Items/Companions/com_001); in the kitchen a person who walks to the table and off through the
// door, and a second cat (com_002); in the garden a chicken after its feed; on the harbour street a sailor
// who strolls about; in the police station the officer on duty, who comes up to whoever walks in.
using UnityEngine;
using UnityEngine.AI;
using static Host.Build;

namespace Host
{
    public static partial class Areas
    {
        static partial void PlaceLooks()
        {
            // The cats as they come along with the player (CompanionTracker.SpawnCompanion loads them by name).
            Engine.Assets["Items/Companions/com_001"] = Engine.BuildPrefab(() => Looks.Cat("com_001", "Pebble", false));
            Engine.Assets["Items/Companions/com_002"] = Engine.BuildPrefab(() => Looks.Cat("com_002", "Juniper", false));

            Add("home-bedroom", () =>
            {
                ItemTracker mirror = Obj("Mirror", null, "item").At(-4, 1, 3).Box(1, 2, 0.2f).Add<ItemTracker>();
                mirror.whatAmI = "MIR"; mirror.iAmMirror = true;
                mirror.highlightObject = Obj("MirrorHighlight", mirror.transform); // marks it until it is looked at

                // The dress mannequin wears the travel cloak; the cloak is taken off it and worn at once.
                GameObject stand = Obj("DressMannequin", null, "mannequin").At(-6, 0, 0);
                stand.Add<MeshRenderer>();
                GameObject cloak = Obj("TravelCloak", stand.transform, "item").At(-6, 1, 0).Box(0.8f, 1.6f, 0.4f);
                ItemTracker t = cloak.Add<ItemTracker>();
                t.whatAmI = "CLK"; t.walkOverToMe = true;
                cloak.Add<EssentialObject>().whatAmI = EssentialObject.TypeEnum.Outfit;

                // The wardrobe: an outfit worn is taken off into it (InventoryScript.ClickedOutfit).
                ContainerScript wardrobe = Obj("Wardrobe", null, "container").At(-7, 1, 5).Box(1.5f, 2, 1).Add<ContainerScript>();
                wardrobe.whatAmI = "WRD";
                wardrobe.typeOfContent = ContainerScript.ContainerEnum.Clothes;

                // The town map on the desk: taken, it opens the travel map (EssentialItems: Map).
                GameObject map = Obj("TownMap", null, "item").At(1, 0.3f, -3).Box(0.6f, 0.1f, 0.4f);
                ItemTracker m = map.Add<ItemTracker>();
                m.whatAmI = "TRM"; m.walkOverToMe = true;
                map.Add<EssentialObject>().whatAmI = EssentialObject.TypeEnum.Map;

                Looks.Cat("com_001", "Pebble", true).transform.position = new Vector3(-2, 0, 4);

                // Words over the bed that fade after a while (TextMeshScript).
                GameObject words = Obj("BedText").At(0, 0.5f, 6);
                words.Add<TextMesh>();
                TextMeshScript w = words.Add<TextMeshScript>();
                w.inspectString = "Home, sweet home"; w.lifeTime = 20;
            });

            Add("home-kitchen", () =>
            {
                // He walks to the table; after a word with the player he goes off through the living-room door.
                NPCtracker brother = Looks.Person("npc_004", "Ossian", NPCtracker.RaceAndGender.human_M, -4, 6);
                brother.shouldMove = brother.shouldMoveOnStart = true;
                // His animator is not set in the scene: the script finds it on him.
                brother.myAnimator = null;
                brother.currentTarget = Looks.MovePoint("TablePoint", 2, 4, false);
                brother.exitPoint = Looks.MovePoint("DoorPoint", 8, 11, true);
                // A second cat: asked along while Pebble is, it makes the player choose between them. Its back is
                // to the bedroom door, where one comes from (NPCtracker greets whoever stands before it for five seconds).
                Transform juniper = Looks.Cat("com_002", "Juniper", true).transform;
                juniper.position = new Vector3(-8, 0, 6); juniper.rotation = Quaternion.Euler(0, 180, 0);
            });

            Add("home-garden", () =>
            {
                // The chicken goes for the feed while it lies out, and eats at the spot by it.
                GameObject feed = Obj("ChickenFeed").At(5, 0, -3);
                GameObject hen = Obj("Chicken").At(-3, 0, -5);
                hen.Add<NavMeshAgent>().speed = 1.5f;
                Obj("ChickenBody", hen.transform).Add<Animator>();
                ChickenAI ai = hen.Add<ChickenAI>();
                ai.chickenFood = feed;
                ai.endPosition = Obj("FeedingSpot").At(4.5f, 0, -3).transform;
            });

            Add("harbor-street", () =>
            {
                // He walks from one random spot to another, each within a few steps of the last.
                NPCtracker sailor = Looks.Person("npc_006", "Bram", NPCtracker.RaceAndGender.human_M, 0, 0);
                sailor.shouldMove = sailor.shouldMoveOnStart = sailor.shouldWalkRandomly = true;
                sailor.currentTarget = Looks.MovePoint("StrollPoint", 0, 0, false);
                sailor.randomTagetRange = 6;
            });

            Add("business-policestation", () =>
            {
                // From her desk she walks up to the door (spawn 2 at -8, 10) and talks to whoever came in, once.
                NPCtracker officer = Looks.Person("npc_005", "Constable Ivy", NPCtracker.RaceAndGender.human_F, 4, 2);
                officer.shouldMove = officer.shouldInteractWithPlayer = officer.shouldMoveBeforeInteract = officer.shouldInteractOnce = true;
                officer.currentTarget = Looks.MovePoint("DoorPoint", -7, 8.5f, false);
                // She stops half a step short of the point.
                officer.GetComponent<NavMeshAgent>().stoppingDistance = 0.5f;
            });
        }

        /// <summary>The people and the cats of these areas.</summary>
        static class Looks
        {
            /// <summary>A person as the scenes hold one: talks (DialogsActive/en/name), walks, and has a head that the camera and the bubbles look at.</summary>
            internal static NPCtracker Person(string name, string shownName, NPCtracker.RaceAndGender kind, float x, float z, float height = 1.8f)
            {
                GameObject g = Obj(name, null, "NPC").At(x, 0, z).Box(0.6f, height, 0.6f);
                // Standing on the ground.
                g.GetComponent<BoxCollider>().center = new Vector3(0, height / 2, 0);
                g.Add<NavMeshAgent>().speed = 2f;
                g.Add<AudioSource>();
                NPCtracker t = g.Add<NPCtracker>();
                t.NPCname = shownName; t.raceAndGender = kind;
                t.primaryColor = new Color(0.8f, 0.5f, 0.2f);
                t.myAnimator = g.Add<Animator>();
                t.myAnimator.parameters = new[] { new AnimatorControllerParameter { name = "walking", type = AnimatorControllerParameterType.Bool } };
                Obj("Head", g.transform).Add<HeadFinder>().transform.localPosition = new Vector3(0, height * 0.9f, 0);
                Obj("LookAtMe", g.transform).Add<LookAtMe>();
                Obj("NPCCam", g.transform).Add<PlaceNPCCamHere>().transform.localPosition = new Vector3(0, height * 0.85f, -1.2f);
                return t;
            }

            /// <summary>A cat: at home it stays where it lives; along with the player it follows them.</summary>
            internal static GameObject Cat(string name, string shownName, bool atHome)
            {
                NPCtracker t = Person(name, shownName, NPCtracker.RaceAndGender.pet_Cat, 0, 0, 0.4f);
                PetScript pet = t.gameObject.Add<PetScript>();
                pet.iAmHome = atHome;
                pet.walkSpeed = 2; pet.runSpeed = 4; pet.runThreshold = 4; pet.preferedDistance = 1.5f;
                pet.mySound = "meow";
                return t.gameObject;
            }

            internal static GameObject MovePoint(string name, float x, float z, bool exit)
            {
                GameObject g = Obj(name).At(x, 0, z);
                g.Add<MovePointScript>().isExit = exit;
                return g;
            }
        }
    }
}
