/*
 * In dance scenes, sets every Animator found at Start to a speed derived from newBPM.
 */
using UnityEngine;

public class BPMScript : MonoBehaviour
{

    public float newBPM;
    float currentBPM;

    float animationSpeed;
    Animator[] allAnimators;

    public bool isDanceScene;

    // Start is called before the first frame update
    void Start()
    {
        if (isDanceScene)
        {
            // Animators added after Start are not in this array.
            allAnimators = FindObjectsOfType<Animator>();
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isDanceScene)
        {
            if (newBPM != currentBPM)
            {
                SetAnimSpeed();
            }
        }
    }

    void SetAnimSpeed()
    {
        currentBPM = newBPM * 2;
        // The speed is twice the BPM divided by 60: 120 BPM gives 240 / 60 = 4.
        animationSpeed = currentBPM / 60;

        foreach (Animator a in allAnimators)
        {
            a.speed = animationSpeed;
        }
    }
}
