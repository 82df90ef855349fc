/*
 * Plays alternating footstep sounds whose clip name is "footsteps/" plus the current floor's
 * material plus 1 or 2. FloorFeeler supplies the floor through SetCurrentFloor. A step is
 * requested either by setting makeSoundNow, which Update handles once per frame, or by calling
 * MakeSound directly.
 */
using UnityEngine;
using UnityEngine.Audio;

public class Footstep : MonoBehaviour
{
    public bool makeSoundNow;
    FloorScript currentFloor;
    bool isLeftStep;
    AudioManager audioManager;
    public AudioSource audioSource;
    public float cooldownTime;

	void Start ()
    {
        audioManager = FindObjectOfType<AudioManager>();
	}

    // Update is called once per frame
    void Update ()
    {
        if (makeSoundNow)
        {
            MakeSound();
            makeSoundNow = false;
            // The timer is reset after each Update-triggered attempt, so a step under 0.1 s later
            // is dropped; direct MakeSound calls never reset it.
            cooldownTime = 0.0f;
        }
        cooldownTime += Time.deltaTime;
    }

    public void SetCurrentFloor(FloorScript thisFloor)
    {
        currentFloor = thisFloor;
    }

    public void MakeSound()
    {
        // With the timer at 0.05 s nothing plays, and the left/right alternation does not advance.
        if (cooldownTime > 0.1f)
        {
            if (audioSource == null)
            {
                audioSource = this.GetComponentInParent<AudioSource>();
            }

            if (audioManager == null)
            {
                audioManager = FindObjectOfType<AudioManager>();
            }

            // isLeftStep starts false, so the first step that plays uses clip 2.
            if (isLeftStep)
            { 
                // Objects without a PlayerFinder above them play through their own AudioSource,
                // while the player uses the pitched SFX call.
                if (GetComponentInParent<PlayerFinder>() == null)
                {
                    if (audioSource != null && audioManager != null && currentFloor != null)
                    {
                        audioManager.PlaySFXFromSource(audioSource, "footsteps/" + currentFloor.myMaterial + "1");
                    }
                }
                else
                {
                    if (audioSource != null && audioManager != null && currentFloor != null)
                    {
                        audioManager.PlayPitchedSFX("footsteps/" + currentFloor.myMaterial + "1");
                    }
                }
                isLeftStep = false;
            }
            else
            {
                if (GetComponentInParent<PlayerFinder>() == null)
                {
                    if (audioSource != null && audioManager != null && currentFloor != null)
                    {
                        audioManager.PlaySFXFromSource(audioSource, "footsteps/" + currentFloor.myMaterial + "2");
                    }
                }
                else
                {
                    if (audioSource != null && audioManager != null && currentFloor != null)
                    {
                        audioManager.PlayPitchedSFX("footsteps/" + currentFloor.myMaterial + "2");
                    }
                }
                isLeftStep = true;
            }
        }
    }
}
