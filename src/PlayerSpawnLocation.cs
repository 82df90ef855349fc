/*
 * Only the spawn point with myNumber 1 acts. It creates the game manager prefab if no MoveScript
 * exists, then initializes the manager scripts in a fixed order. Outside the main-menu,
 * loading-screen, credits and intro-cinematic scenes, it places the player at the spawn whose
 * number matches MoveScript.moveToWhichNumber. SetCharacterUp either warps the player there or,
 * when a save is being loaded, hands placement to MoveScript; it then saves state and lets the
 * camera find the player.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;
public class PlayerSpawnLocation : MonoBehaviour
{
    public GameObject gameManagerPrefab;
    private GameObject[] allObjects;
    public int myNumber;
    private MoveScript[] moveScripts;
    private PlayerFinder player;
    // Start is called before the first frame update

    void Start()
    {
        // Other spawns do nothing at Start and act only when spawn 1 calls SetCharacterUp on them.
        if (myNumber == 1)
        {
            SpawnGameManager();


            if (SceneManager.GetActiveScene().name != "main-menu" && SceneManager.GetActiveScene().name != "loading-screen" && SceneManager.GetActiveScene().name != "credits" && SceneManager.GetActiveScene().name != "intro-cinematic" )
            {
                if (myNumber == FindObjectOfType<MoveScript>().moveToWhichNumber)
                {
                    SetCharacterUp();
                }
                else
                {
                    // Every spawn sharing the target number gets SetCharacterUp, so duplicate
                    // numbers would each warp the player and save.
                    PlayerSpawnLocation[] spawns = FindObjectsOfType<PlayerSpawnLocation>();
                    foreach (PlayerSpawnLocation spawn in spawns)
                    {
                        if (spawn.myNumber == FindObjectOfType<MoveScript>().moveToWhichNumber)
                        {
                            spawn.SetCharacterUp();
                        }
                    }
                }
            }
        }
    }
    private void SpawnGameManager()
    {
        moveScripts = FindObjectsOfType<MoveScript>();
        if (moveScripts.Length == 0)
        {
            // Created before InitializeScripts so that its lookups run after the prefab exists;
            // the "trueGM" tag is set only on this spawned copy.
            GameObject spawnedPrefab = Instantiate(gameManagerPrefab);
            spawnedPrefab.tag = "trueGM";
        }
        InitializeScripts();
    }
    public void SetCharacterUp()
    {
        // movingCharacterOnLoad is consumed once: it is cleared here, and MoveScript positions the
        // player instead of this spawn.
        if (!FindObjectOfType<SaveScript>().movingCharacterOnLoad)
        {
            if(player == null)
            {
                player = FindObjectOfType<PlayerFinder>();
            }
            player.gameObject.GetComponent<UnityEngine.AI.NavMeshAgent>().Warp(gameObject.transform.position);
        }
        else
        {
            FindObjectOfType<SaveScript>().movingCharacterOnLoad = false;
            FindObjectOfType<MoveScript>().SetPlayerPosition();
            
        }
        FindObjectOfType<SaveScript>().SaveState();
        if (FindObjectOfType<CameraScript>() != null)
        {
            FindObjectOfType<CameraScript>().FindPlayer();
        }

    }
    private void InitializeScripts()
    {
        FindObjectOfType<MoveScript>().Initiate();
        FindObjectOfType<DialogScript>().Initialize();
        FindObjectOfType<GUIScript>().Initiate();

        FindObjectOfType<AudioManager>().SetAudioVolumes();
        FindObjectOfType<AudioManager>().FigureOutMusic();
        FindObjectOfType<CharacterCustomization>().FindClothes();
        FindObjectOfType<CharacterCustomization>().SetClothes();
        // The coroutine runs on this spawn's component, so Unity stops it if this object is
        // destroyed or deactivated.
        StartCoroutine(FindObjectOfType<CompanionTracker>().SpawnCompanion());
        FindObjectOfType<SaveScript>().CheckObjectState();
        StateChanger[] stateChangers = FindObjectsOfType<StateChanger>();
        foreach (StateChanger stateChanger in stateChangers)
        {
            stateChanger.FadeInScene();
        }
        ItemTracker[] allItems = FindObjectsOfType<ItemTracker>();
        foreach(ItemTracker itemTracker in allItems)
        {
            itemTracker.InitializeScript();
        }
    }
}
