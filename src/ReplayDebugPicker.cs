using System.IO;
using UnityEngine;

/// <summary>
/// Debug menu for the local replay files found by ReplayManager.LoadLocalReplay: lists the first
/// nine with a number each; pressing that number key loads and starts the replay, and the picker
/// goes away.
/// </summary>
public class ReplayDebugPicker : MonoBehaviour
{
    private const int MAX_LISTED = 9;

    public string[] replayFilenames;

    private void Update()
    {
        for (int i = 0; replayFilenames != null && i < replayFilenames.Length && i < MAX_LISTED; i++)
        {
            if (Input.GetKeyDown(KeyCode.Alpha1 + i))
            {
                Pick(i);
                return;
            }
        }
    }

    private void OnGUI()
    {
        for (int i = 0; replayFilenames != null && i < replayFilenames.Length && i < MAX_LISTED; i++)
        {
            GUILayout.Label((i + 1) + ": " + Path.GetFileName(replayFilenames[i]));
        }
    }

    public void Pick(int index)
    {
        ReplayManager.Instance().LoadReplayFromFile(replayFilenames[index]);
        Destroy(this);
    }
}
