/*
 * Makes a pet follow the player over the NavMesh while companionTracker.currentCompanion equals
 * this GameObject's name. It picks stop, walk or run from the agent's remaining distance and plays
 * its sound at random intervals. Appear flags the pet to be warped to a NavMesh point near the
 * player on the next Update, and GoAway plays a goodbye animation and destroys it. Manager
 * references are looked up lazily and fetched again whenever one is found missing.
 */
using UnityEngine;
using UnityEngine.AI;

public class PetScript : MonoBehaviour
{
    private GameObject player;
    private Animator myAnimator;
    public float runSpeed;
    public float walkSpeed;
    public float runThreshold;
    public bool stay;
    public string mySound;
    private float waitBetweenSounds;
    private float waitTime;
    private AudioManager audioManager;
    private CompanionTracker companionTracker;
    private DialogScript dialogScript;
    public bool iAmHome;
    public float preferedDistance;
    private NavMeshAgent myAgent;
    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerFinder>().gameObject;
        FindScript();
        

    }
    private void FindScript()
    {
        // The Animator is taken from this object if present, otherwise from the first one found
        // among its children.
        if(gameObject.GetComponent<Animator>() != null)
        {
            myAnimator = gameObject.GetComponent<Animator>();
        }
        else if(gameObject.GetComponentInChildren<Animator>() != null)
        {
            myAnimator = gameObject.GetComponentInChildren<Animator>();
        }
        audioManager = FindObjectOfType<AudioManager>();
        companionTracker = FindObjectOfType<CompanionTracker>();
        dialogScript = FindObjectOfType<DialogScript>();
        myAgent = gameObject.GetComponent<NavMeshAgent>();
    }
    // Update is called once per frame
    void Update()
    {
        if (companionTracker == null)
        {
            FindScript();
        }
        else if (companionTracker.currentCompanion != null && companionTracker.currentCompanion == gameObject.name)
        {
 
            // The destination is refreshed every frame so the agent keeps tracking the moving
            // player.
            gameObject.GetComponent<NavMeshAgent>().destination = player.transform.position;
            if (dialogScript == null)
            {
                FindScript();
            }
            else if(!dialogScript.isInDialog || (dialogScript.isInDialog && dialogScript.currentNPC != gameObject))
            {
                // Sets the walk animation only when the agent moves horizontally and the pet is
                // not the current dialog partner. The distance branches below set both flags again
                // in the same frame.
                if(myAgent.velocity.x > 0 || myAgent.velocity.x < 0 || myAgent.velocity.z > 0 || myAgent.velocity.z < 0)
                {
                    myAnimator.SetBool("walking", true);
                    myAnimator.SetBool("running", false);
                }
            }
            // Example with preferedDistance 2 and runThreshold 6: a remaining distance of 1.5
            // stops the agent, 4 walks at walkSpeed, and 10 runs at runSpeed. stay forces the
            // stop, and the walk and run branches clear isStopped again.
            if (myAgent.remainingDistance < preferedDistance || stay)
            {
                
                myAnimator.SetBool("walking", false);
                myAnimator.SetBool("running", false);
                gameObject.GetComponent<NavMeshAgent>().speed = 0;
                gameObject.GetComponent<NavMeshAgent>().isStopped = true;
            }
            else if (myAgent.remainingDistance < runThreshold)
            {
                myAnimator.SetBool("walking", true);
                myAnimator.SetBool("running", false);
                gameObject.GetComponent<NavMeshAgent>().speed = walkSpeed;
                gameObject.GetComponent<NavMeshAgent>().isStopped = false;
            }

            else
            {
                myAnimator.SetBool("walking", false);
                myAnimator.SetBool("running", true);
                gameObject.GetComponent<NavMeshAgent>().speed = runSpeed;
                gameObject.GetComponent<NavMeshAgent>().isStopped = false;
            }
            // waitBetweenSounds starts at 0, so the first sound plays almost at once. Later gaps
            // use the int overload of Random.Range, giving a whole 5 to 19 seconds.
            if (mySound != string.Empty)
            {
                waitTime += Time.deltaTime;
                if (waitTime > waitBetweenSounds)
                {
                    MakeSound();
                    waitTime = 0;
                    waitBetweenSounds = Random.Range(5, 20);
                }
            }
        }
        // Checked outside the companion branch. The flag is cleared even when no point is found,
        // so a failed search leaves the pet where it is.
        if (findASpawnPoint)
        {
            if (randomPoint(player.transform.position, preferedDistance, out currentTargetVector))
            {
                gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(currentTargetVector);
            }
            findASpawnPoint = false;
        }
    }

    private Vector3 currentTargetVector;
    private bool findASpawnPoint;


    /// <summary>
    /// Tries up to 10 random points inside a sphere of radius range around center, snapping each to
    /// the NavMesh within 1 unit. Returns the first hit, or false with Vector3.zero.
    /// </summary>
    bool randomPoint(Vector3 center, float range, out Vector3 result)
    {
        for (int i = 0; i < 10; i++)
        {
            Vector3 randomPoint = center + Random.insideUnitSphere * range; //random point in a sphere
            UnityEngine.AI.NavMeshHit hit;
            if (UnityEngine.AI.NavMesh.SamplePosition(randomPoint, out hit, 1.0f, UnityEngine.AI.NavMesh.AllAreas))
            {
                result = hit.position;
                return true;
            }
        }
        result = Vector3.zero;
        return false;
    }

    void MakeSound()
    {
        if(audioManager == null)
        {
            FindScript();
        }
        audioManager.PlaySFXFromSource(gameObject.GetComponent<AudioSource>(), mySound);
    }
    public void GoAway(bool rightaway)
    {
        if (myAnimator == null)
        {
            FindScript();
        }
        myAnimator.Play("com_goodbye");
        // true delays destruction by 3 seconds, leaving time for the goodbye animation; false
        // destroys the pet at the end of this frame.
        if (rightaway)
        {

            Destroy(gameObject, 3);

        }
        else
        {

            Destroy(gameObject);

        }

    }
    public void Appear()
    {
        if(companionTracker == null)
        {
            FindScript();
        }
        // Only the current companion is warped near the player; RemoveHomePet runs either way.
        if(companionTracker.currentCompanion != string.Empty && companionTracker.currentCompanion == gameObject.name)
        {
            findASpawnPoint = true;
        }
        companionTracker.RemoveHomePet();

    }
}
