/*
 * Keeps static menu navigation state that outlives any one screen, such as the mode and event
 * indices of the event screen and where to return after a replay. Reset puts every field back to
 * its initial value.
 */
using UnityEngine;

public class UIStateCache : MonoBehaviour {

    //pre event leaderboards
    public static int EventScreenModeIndex = 0;

    //post event local leaderboards
    public static int EventScreenEventIndex = 0;
    public static bool EventScreenInLeaderboards = false;
    public static bool ReturnToMainMenuLeaderboardsAfterReplay = false;
    public static bool ReturnToPregameLeaderboardsAfterReplay = false;
    public static bool SpawnInMainMenuEventList = false;

    public static void Reset()
    {
        EventScreenModeIndex = 0;
        EventScreenEventIndex = 0;
        EventScreenInLeaderboards = false;
        ReturnToMainMenuLeaderboardsAfterReplay = false;
        ReturnToPregameLeaderboardsAfterReplay = false;
        SpawnInMainMenuEventList = false;
    }
}
