// The moving part of the game manager prefab: the markers MoveScript places, the hover label by the
// cursor, the inspect bubble and the art viewer, the camera's offsets, and the player's footsteps.
using UnityEngine;
using UnityEngine.UI;
using static Host.Build;

namespace Host
{
    public static partial class GameManager
    {
        static partial void BuildMoving(GameObject gm, GameObject gui)
        {
            // The camera looks down on the player from a height below its distance.
            gm.GetComponentInChildren<CameraScript>().buffery = 8;

            // Where a click sends the player (MoveScript instantiates one per click), and the markers
            // the reveal key shows over everything the player can use.
            MoveScript move = gm.GetComponent<MoveScript>();
            move.moveToMarkerFantasy = Engine.BuildPrefab(() => MoveMarker("MoveToMarkerFantasy"));
            move.moveToMarkerDeco = Engine.BuildPrefab(() => MoveMarker("MoveToMarkerDeco"));
            move.interactableMarker = Engine.BuildPrefab(() =>
            {
                GameObject g = Obj("InteractableMarker");
                g.Add<Image>();
                g.Add<InteractableMarker>();
                return g;
            });

            // The label by the cursor (InteractScript.SetHoverText); the cursors come from Resources by
            // their field names.
            InteractScript interact = gm.GetComponent<InteractScript>();
            interact.cursorHoverBox = Obj("HoverBox", gui.transform).Add<Image>();
            interact.cursorHoverBox.rectTransform.sizeDelta = new Vector2(300, 40);
            interact.cursorHoverText = Label(interact.cursorHoverBox.transform, "HoverText");
            interact.hoverTextBorder = Obj("HoverTextBorder", interact.cursorHoverBox.transform);
            interact.hoverTextBorder.Add<HoverTextBorder>();
            interact.hoverTextBorder.SetActive(false);
            interact.standardHoverColor = new Color(0, 0, 0, 0.7f);

            // The bubble an inspected item's text shows in (GUIScript.InspectSomething), over the item.
            GUIScript guiScript = gm.GetComponent<GUIScript>();
            guiScript.itemDescription = interact.itemDescription = Engine.BuildPrefab(() =>
            {
                GameObject g = Obj("ItemDescription");
                g.Add<ItemDescription>();
                Obj("Bubble", g.transform).Add<Image>().rectTransform.sizeDelta = new Vector2(400, 120);
                Label(g.transform, "InspectText");
                return g;
            });

            // The art viewer (GUIScript.ViewArt): the picture and its description, and a button that closes it.
            GameObject art = guiScript.artViewPanel = Obj("ArtViewPanel", gui.transform);
            art.Add<Image>();
            guiScript.artViewArt = Obj("Art", art.transform).Add<Image>();
            guiScript.artViewArt.rectTransform.sizeDelta = new Vector2(600, 600);
            guiScript.artViewDescImage = Obj("ArtDescBox", art.transform).Add<Image>();
            guiScript.artViewDesc = Label(guiScript.artViewDescImage.transform, "ArtDesc");
            Btn(art.transform, "CloseArt", guiScript, "CloseArtViewer");
            art.SetActive(false);

            // Footsteps: the walk and run clips' step events, and the feeler at the feet that finds the floor.
            GameObject player = gm.transform.Find("Player").gameObject;
            player.Add<Footstep>();
            player.Add<StepEvents>();
            GameObject feeler = Obj("FloorFeeler", player.transform).Box(0.3f, 0.3f, 0.3f, true);
            feeler.layer = 2;
            feeler.Add<FloorFeeler>();
        }

        static GameObject MoveMarker(string name)
        {
            GameObject g = Obj(name);
            g.Add<Animator>();
            g.Add<MoveToMarker>().ring = Obj("Ring", g.transform);
            return g;
        }
    }

    /// <summary>
    /// What the player's walk and run clips do with their animation events: a step every half second
    /// while walking, and every 0.3 s while running, sets Footstep.makeSoundNow.
    /// </summary>
    public class StepEvents : MonoBehaviour
    {
        float time;

        void Update()
        {
            Animator a = GetComponent<Animator>();
            bool running = a.GetBool("Running");
            if (!running && !a.GetBool("Walking")) { time = 0; return; }
            time += Time.deltaTime;
            if (time < (running ? 0.3f : 0.5f)) return;
            time = 0;
            GetComponent<Footstep>().makeSoundNow = true;
        }
    }
}
