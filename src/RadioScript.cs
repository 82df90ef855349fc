using UnityEngine;

// turns radio music on and off
public class RadioScript : MonoBehaviour {

    public bool startOn; // is music playing at start? if not, set to false

    public bool isOn; // is music playing?

    public GameObject myParticles; // make particles visible if radio is on
    
    AudioSource audioSource;

    AudioManager audioManager;

    void Start() {
        FindScripts();

        // Starts inverted because TurnMusicOnOff flips it first; startOn true gives isOn false
        // here, then true after the call.
        isOn = !startOn; // isOn is switched in TurnMusicOnOff-method
        TurnMusicOnOff();
    }

    void FindScripts() {
        audioSource = GetComponentInChildren<AudioSource>();
        audioManager = FindObjectOfType<AudioManager>();
    }

    // turn the radio music on/off
    public void TurnMusicOnOff() {
        if (audioSource == null || audioManager==null) {
            FindScripts();
        }

        isOn = !isOn;

        myParticles.SetActive(isOn);

        if (isOn) {
            // Scaled by the ambience volume read at toggle time; a later volume change does not
            // reach a radio that is already on.
            audioSource.volume = 1 * audioManager.ambienceVolume;
        }
        else {
            audioSource.volume = 0;
        }

        audioManager.PlayPitchedSFX("knob");
    }
}
