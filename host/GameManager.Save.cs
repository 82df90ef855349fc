// The game manager prefab's part for saving and continuing.
using UnityEngine;

namespace Host
{
    public static partial class GameManager
    {
        static partial void BuildSave(GameObject gm, GameObject gui)
        {
            // The prefab's spawn number: a new run's "continue" sets no spawn, and the saved position is
            // put back by the spawn location with this number (PlayerSpawnLocation.SetCharacterUp).
            gm.GetComponent<MoveScript>().moveToWhichNumber = 1;
        }
    }
}
