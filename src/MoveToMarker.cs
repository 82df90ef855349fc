using UnityEngine;

public class MoveToMarker : MonoBehaviour
{
    private bool timeToDie;
    public GameObject ring;

    private Animator myAnimator;
    private float dyingTime;
    private float totalTime;

    // Start is called before the first frame update
    void Start()
    {
        myAnimator = this.gameObject.GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (timeToDie)
        {
            myAnimator.Play("godie");
        }
    }

    /// <summary>
    /// Plays the fade animation every frame until the object is destroyed after the given number of
    /// seconds.
    /// </summary>
    public void GoDie(float delay)
    {
        totalTime = delay;
        timeToDie = true;
        Destroy(this.gameObject, delay);
    }
}
