// The people one talks to (tag NPC, NPCtracker; the dialog is DialogsActive/en/<object name>): the
// neighbour in the bedroom, the stall keeper (a vendor) in the business street, the old phone booth
// in the kitchen, whose person gives hints, and the constable in the police station.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Areas
    {
        static partial void PlaceDialog()
        {
            Add("home-bedroom", () => Person("npc_001", 2, 5, NPCtracker.RaceAndGender.human_F, "Edda Brin", new Color(0.4f, 0.6f, 0.3f)));
            Add("business-street", () =>
            {
                VendorScript v = Person("npc_002", -4, 5, NPCtracker.RaceAndGender.dwarf_M, "Tobin Marsh", new Color(0.7f, 0.4f, 0.2f)).Add<VendorScript>();
                v.typeOfVendor = VendorScript.ContainerEnum.Items;
                v.myItems = new[] { "BRD", "APL", "FEE", "ALE", "TRM", null, null, null, null, null, null, null };
                v.currentItemStacks = new[] { 5, 5, 3, 2, 1, 0, 0, 0, 0, 0, 0, 0 };
            });
            // The booth turns its back to the bedroom door, where one comes from: NPCtracker greets whoever
            // stands before it for five seconds, and a booth would then give its hints a second time.
            Add("home-kitchen", () => Person("npc_003", -5, 7, NPCtracker.RaceAndGender.phonebooth, "", new Color(0.7f, 0.1f, 0.1f)).transform.rotation = Quaternion.Euler(0, 180, 0));
            Add("business-policestation", () => Person("npc_020", -2, 5, NPCtracker.RaceAndGender.human_F, "Ida Stone", new Color(0.2f, 0.3f, 0.6f)));
        }

        static GameObject Person(string name, float x, float z, NPCtracker.RaceAndGender race, string npcName, Color color)
        {
            GameObject p = Obj(name, null, "NPC").At(x, 0, z).Box(0.6f, 1.8f, 0.6f);
            // Standing on the ground, head high.
            p.GetComponent<BoxCollider>().center = new Vector3(0, 0.9f, 0);
            NPCtracker t = p.Add<NPCtracker>();
            t.raceAndGender = race;
            t.NPCname = npcName;
            t.primaryColor = color;
            p.Add<Animator>();
            p.Add<AudioSource>();
            // Where the face is: the face camera looks at it.
            Obj("Face", p.transform).At(x, 1.6f, z).Add<LookAtMe>();
            return p;
        }
    }
}
