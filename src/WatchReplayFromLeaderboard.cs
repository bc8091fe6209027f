/*
 * Row button handler: asks the leaderboard component, spawning one if needed, to play the replay
 * at the given row index. It plays the select sound when a download starts, and the clipping-point
 * sound when that row has no replay.
 */
using UnityEngine;

public class WatchReplayFromLeaderboard : MonoBehaviour
{
	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}

    public void WatchReplay(int index)
    {
        print("Watch Replay: " + index);
        if (LeaderboardScreenUpdater.Instance(true).TryDownloadAndPlayReplay(index))
        {
            print("replay exists");
            AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_GUI_SELECT);
        }
        else
        {
            print("replay does NOT exist");
            AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_CLIPPINGPOINT);
        }
    }
}
