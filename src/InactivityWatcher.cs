/*
 * Sends the game back to another scene after a long stretch without input, but only while the
 * splash screen setting is on. Each frame it first tries to get SettingsManager from the
 * AudioSingleton object. Once it has one, any key or nonzero stick axis on Rewired player 0 resets
 * a timer, and otherwise frame time is added. After 200 seconds it closes the leaderboard screen
 * if it is open, resets and saves state, and fades to scene index 2.
 */
using UnityEngine;
using Rewired;

public class InactivityWatcher : MonoBehaviour
{
    private float elapsedTime = 0;
    /// <summary>
    /// Measured in seconds, because the timer adds up Time.deltaTime; for example, at 60 frames per
    /// second it is reached after 12000 idle frames.
    /// </summary>
    private const float INACTIVITY_TIME = 200.0f;
    private SettingsManager settingsManager;

    // Use this for initialization
    void Start ()
    {
        print("---------------------Main Menu---------------------");
        elapsedTime = 0;
    }

    void InitSettingsManager()
    {
        if (AudioSingleton.instance != null)
        {
            settingsManager = AudioSingleton.instance.gameObject.GetComponent<SettingsManager>();
        }
    }

    // Update is called once per frame
    void Update ()
    {

        // AudioSingleton may not exist yet, so the lookup is retried every frame, and the
        // inactivity timer only starts after a SettingsManager has been found.
        if (settingsManager == null)
        {
            InitSettingsManager();
        }
        else if (settingsManager.isSplashScreenEnabled())
        {

            // --- TIMER ---
            if (Input.anyKey || Mathf.Abs(ReInput.players.GetPlayer(0).GetAxis("Vertical")) > 0.0f || Mathf.Abs(ReInput.players.GetPlayer(0).GetAxis("Horizontal")) > 0.0f)
            {
                elapsedTime = 0;
            }

            else
            {
                elapsedTime += Time.deltaTime;
            }

            // --- LOAD SCENE IF NECESSARY ---
            if (elapsedTime >= INACTIVITY_TIME)
            {
                // Lets the leaderboard clear LeaderboardScreenIsActive before the scene changes,
                // so a replay download still in progress will not start playback afterwards.
                if (LeaderboardScreenUpdater.LeaderboardScreenIsActive)
                {
                    LeaderboardScreenUpdater lsu = LeaderboardScreenUpdater.Instance();
                    if (lsu)
                    {
                        lsu.OnExitScreen();
                    }
                }
                UIStateCache.Reset();
                SaveGame.Save();
                PreGameScreen.NotifyExitingEvent();
                AutoFade.LoadLevel(2, 0.9f, 1f, Color.white);
                // Resetting the timer keeps the load from being requested again on every frame
                // while the fade plays.
                elapsedTime = 0;
            }
        }
    }
}
