// What the moving and sound jobs place in the areas: what each floor is made of (for footsteps), a rug,
// a painting to look at, a radio to switch on and off, the tram that toots on the business street, the
// gangway to the guest harbour, and the dance there.
using UnityEngine;
using static Host.Build;

namespace Host
{
    public static partial class Areas
    {
        static partial void PlaceMoving()
        {
            foreach (var a in all)
            {
                string floor = a.area == "home-garden" ? "grass" : a.area.StartsWith("home-") ? "wood" : "stone";
                Add(a.area, () => GameObject.Find("Ground").Add<FloorScript>().myMaterial = floor);
            }

            Add("home-bedroom", () =>
            {
                // A rug by the bed: steps on it sound of the rug.
                FloorScript rug = Obj("Rug", null, "ground").At(-3, 0, 3).Box(3, 0.04f, 2).Add<FloorScript>();
                rug.myMaterial = "rug";
                rug.amRug = true;

                // A painting on the wall, looked at from where the player stands (ViewArt).
                ItemTracker painting = Obj("Painting", null, "item").At(-4, 1.5f, 8).Box(1.6f, 1, 0.1f).Add<ItemTracker>();
                painting.whatAmI = "PNT";
                painting.iAmViewableArt = true;

                // A vase on the sill: tagged item, but with nothing to do (no ItemTracker), so a click on it goes unheard.
                Obj("Vase", null, "item").At(7, 0.9f, -1).Box(0.3f, 0.5f, 0.3f);

                // A radio on a low table: the player walks to the spot in front of its dial and switches it.
                GameObject radio = Obj("Radio", null, "item").At(5, 0.4f, 6).Box(1.2f, 0.5f, 0.5f);
                ItemTracker radioItem = radio.Add<ItemTracker>();
                radioItem.whatAmI = "RAD";
                radioItem.iAmRadio = true;
                radioItem.walkOverToMe = true;
                RadioScript r = radio.Add<RadioScript>();
                r.myParticles = Obj("Notes", radio.transform);
                r.myParticles.Add<ParticleSystem>();
                AudioSource speaker = Obj("RadioSpeaker", radio.transform).Add<AudioSource>();
                speaker.clip = Resources.Load<AudioClip>("Audio/Music/radio");
                speaker.loop = true;
                speaker.Play();
                Obj("Dial", radio.transform).At(5.5f, 0.4f, 6).Add<LookAtMe>();
                Obj("RadioSpot", radio.transform, "movetoaid").At(5.5f, 0.6f, 4.5f).Box(1, 1, 1, true).Add<MoveToAid>();
            });

            Add("harbor-street", () =>
            {
                // The gangway to the guest harbour: walking onto it loads that area (AsyncSceneLoad's trigger).
                Obj("Gangway", null, "trigger").At(8, 0.5f, -6).Box(2, 1, 2, true).Add<AsyncSceneLoad>().sceneToLoad = "duberdon-guest-harbor";
            });

            Add("duberdon-guest-harbor", () =>
            {
                // A dance on the guest harbour: every animator keeps the beat (BPMScript).
                BPMScript beat = Obj("Dance").Add<BPMScript>();
                beat.isDanceScene = true;
                beat.newBPM = 120;
            });

            Add("business-street", () =>
            {
                // The tram runs along the far side of the street; its front toots at whoever steps in its way.
                GameObject tram = Obj("Tram").At(0, 1.5f, -12);
                tram.Add<Animator>();
                GameObject front = Obj("TramFront", tram.transform).At(0, 1, -10).Box(4, 2, 3, true);
                front.layer = 2;
                front.Add<AudioSource>();
                front.Add<TramToot>();
            });
        }
    }
}
