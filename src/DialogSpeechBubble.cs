/*
 * Resizes a dialog speech bubble's text to the current font setting while a dialog runs. Once no
 * dialog has been active for more than 4.5 seconds in total, it asks DialogScript to destroy the
 * current dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DialogSpeechBubble : MonoBehaviour
{

    private DialogScript dialogScript;
    private SettingsScript settingsScript;
    private float waitTime;

    void Start() {
        FindScripts();
    }

    void FindScripts() {
        dialogScript = FindObjectOfType<DialogScript>();
        settingsScript = FindObjectOfType<SettingsScript>();
    }

    void Update() {
        if (dialogScript == null || settingsScript == null) {
            FindScripts();
            return;
        }
        if (!dialogScript.isInDialog) {
            waitTime += Time.deltaTime;
            if (waitTime > 4.5f) {
                if (!dialogScript.isInDialog) {
                    dialogScript.DestroyCurrentDialog();
                }
            }
        } else {
            gameObject.GetComponentInChildren<Text>().fontSize = settingsScript.fontSize;
            // Width is fontSize times 15, so font size 20 gives a 300-unit-wide text box; the
            // height is kept as it was.
            gameObject.GetComponentInChildren<Text>().rectTransform.sizeDelta = new Vector2(settingsScript.fontSize * 15, gameObject.GetComponentInChildren<Text>().rectTransform.sizeDelta.y);
        }
    }
}
