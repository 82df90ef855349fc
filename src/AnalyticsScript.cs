/*
 * Sends Unity Analytics events for finished levels, scene transitions and task totals, each keyed
 * by a scene or task name.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;

public class AnalyticsScript : MonoBehaviour
{

    public void LevelComplete (float timeSpent)
    {
        // The active scene's name is the key and timeSpent its value, so each scene reports under
        // its own key.
        Dictionary<string, object> whichScene = new Dictionary<string, object>()
        {
            { SceneManager.GetActiveScene().name, timeSpent }
        };

        AnalyticsEvent.LevelComplete(1, whichScene);
    }

    public void LevelTransition (string moveToScene)
    {
        // The active scene's name is the key and the target scene's name its value.
        Dictionary<string, object> whichScene = new Dictionary<string, object>()
        {
            { SceneManager.GetActiveScene().name, moveToScene }
        };

        AnalyticsEvent.LevelComplete(1, whichScene);
    }


    public void TaskDone (string whichTask, int totalAmount)
    {
        Dictionary<string, object> taskTotal = new Dictionary<string, object>()
        {
            { whichTask, totalAmount }
        };

        AnalyticsEvent.Custom("task_done", taskTotal);
    }
}
