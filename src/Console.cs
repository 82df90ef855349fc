using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// The game's debug console: keeps the lines the game logs and, while show is on, shows the latest of them.
public class Console : MonoBehaviour
{
    public bool show;
    public Text logText;
    public int maxLines = 20;
    private List<string> lines = new List<string>();

    void OnEnable()
    {
        Application.logMessageReceived += HandleLog;
    }

    void OnDisable()
    {
        Application.logMessageReceived -= HandleLog;
    }

    void HandleLog(string logString, string stackTrace, LogType type)
    {
        lines.Add(logString);
        if (lines.Count > maxLines)
        {
            lines.RemoveAt(0);
        }
    }

    void Update()
    {
        logText.gameObject.SetActive(show);
        if (show)
        {
            logText.text = string.Join("\n", lines.ToArray());
        }
    }
}
