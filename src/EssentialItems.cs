/*
 * Holds flags for the player's essential items and mirrors some of them onto mannequin objects in
 * the scene. SetEssentialItem updates one flag by name, updates the matching GUI, plays a sound,
 * refreshes the mannequins through TurnOnOff and then saves through SaveScript.
 * ClearEssentialItems resets the flags and refreshes the mannequins without saving.
 */
using UnityEngine;

public class EssentialItems : MonoBehaviour {

    public bool hasBackpack;
    public bool hasWallet;
    public bool hasKeychain;
    public bool hasOutfit;
    public bool hasMap;
    public bool hasJournal;

    public MannequinObject[] manObjects;
    public Animator mannequinAnimator;

    private GUIScript guiScript;
    private AudioManager audioManager;
    private SaveScript saveScript;

	// Use this for initialization
	void Start () {
        FindScripts();
	}

    void FindScripts() {
        guiScript = FindObjectOfType<GUIScript>();
        audioManager = FindObjectOfType<AudioManager>();
        saveScript = FindObjectOfType<SaveScript>();
    }

    /// <summary>
    /// Unknown names change no flag but still refresh the mannequins and save. Backpack sets its
    /// flag to true whatever onOff is, and Outfit plays its sound for both values but only ever
    /// sets its flag on.
    /// </summary>
    public void SetEssentialItem(string whichItem, bool onOff) {
        if (whichItem == "Backpack") {
            hasBackpack = true;
            guiScript.SetBackpackGUIButton();
            audioManager.PlaySFX("bag");
        } else if (whichItem == "Wallet") {
            hasWallet = onOff;
            guiScript.walletCoins.SetActive(onOff);
            if (onOff) {
                audioManager.PlaySFX("fabric");
            }
        } else if (whichItem == "Keys") {
            hasKeychain = onOff;
            if (onOff) {
                audioManager.PlaySFX("keys");
            }
        } else if (whichItem == "Outfit") {
            audioManager.PlaySFX("fabric");
            if (onOff) {
                hasOutfit = onOff;
            }
        } else if (whichItem == "Map") {
            hasMap = onOff;
            if (onOff) {
                audioManager.PlaySFX("paper");
            }
            guiScript.SetMapGUIButton();
        } 
        TurnOnOff();

        // Only saveScript is looked up again; guiScript and audioManager are used above as they
        // were found in Start.
        if (saveScript == null) { FindScripts(); }
        saveScript.SaveState();
    }

    public void ClearEssentialItems() {
        hasBackpack = false;
        hasWallet = false;
        hasKeychain = false;
        hasOutfit = false;
        hasMap = false;
        // Unlike the other flags, hasJournal is set to true here.
        hasJournal = true;
        TurnOnOff();
    }

    public void TurnOnOff() {
        // An empty array triggers a scene search, and FindObjectsOfType returns only active
        // objects. Only backpack, wallet and key mannequins are switched on or off below.
        if (manObjects.Length == 0) {
            manObjects = FindObjectsOfType<MannequinObject>();
        }
        foreach (MannequinObject manObject in manObjects) {
            if (manObject.whatAmI == MannequinObject.TypeEnum.Backpack) {
                manObject.gameObject.SetActive(hasBackpack);
            } else if (manObject.whatAmI == MannequinObject.TypeEnum.Wallet) {
                manObject.gameObject.SetActive(hasWallet);
            } else if (manObject.whatAmI == MannequinObject.TypeEnum.Keys) {
                if (hasKeychain) {
                    manObject.gameObject.SetActive((true));
                } else {
                    manObject.gameObject.SetActive((false));
                }
            }
        }
    }

}

public class EssentialObject : MonoBehaviour {
    public enum TypeEnum { Backpack, Wallet, Outfit, Keys, Map, Journal };
    public TypeEnum whatAmI;
}
