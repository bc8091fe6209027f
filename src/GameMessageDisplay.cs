using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Status and error messages for the player, shown one after another for SHOW_TIME seconds each.
/// AddMessage can be called from any scene and from static callbacks: the first call creates a
/// persistent object of this name with an overlay Canvas and a "Text" child that shows the current
/// message (inactive while there is none). Every message is also logged.
/// </summary>
public class GameMessageDisplay : MonoBehaviour
{
    private const float SHOW_TIME = 3f;

    private static GameMessageDisplay display;

    private readonly Queue<string> messages = new Queue<string>();
    private Text label;
    private float shownTime;

    public static void AddMessage(string message)
    {
        Enqueue(ref display, "GameMessageDisplay", message);
    }

    protected static void Enqueue<T>(ref T runner, string objectName, string message) where T : GameMessageDisplay
    {
        Debug.Log(objectName + ": " + message);
        if (runner == null)
        {
            GameObject go = new GameObject(objectName);
            DontDestroyOnLoad(go);
            go.AddComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
            runner = go.AddComponent<T>();
        }
        runner.messages.Enqueue(message);
    }

    protected void Awake()
    {
        GameObject textObject = new GameObject("Text");
        textObject.transform.SetParent(transform);
        label = textObject.AddComponent<Text>();
        label.text = string.Empty;
        textObject.SetActive(false);
    }

    protected void Update()
    {
        // Unscaled, so messages also move on while the game is paused or slowed.
        shownTime += Time.unscaledDeltaTime;
        if (label.gameObject.activeSelf && shownTime < SHOW_TIME)
        {
            return;
        }
        bool hasNext = messages.Count > 0;
        label.text = hasNext ? messages.Dequeue() : string.Empty;
        label.gameObject.SetActive(hasNext);
        shownTime = 0f;
    }
}
