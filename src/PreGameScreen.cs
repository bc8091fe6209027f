/*
 * Drives the screen shown before and after a run. Start finds its UI pieces by scene path and
 * shows the mode and track names. Update polls the leaderboard and personal best and rewrites the
 * score, best and rank labels when any of them changes. Play moves the state from pregame to
 * countdown; after a game over it reloads the active scene with IsReloadingEventScene set, so the
 * next Start starts the round at once. GameOverAnimations slows time, shows the overlay, then
 * either leaves for the menu or brings the navigation back. Ghost-car downloads use static
 * Platform callbacks that find the live instance, and the static fields carry post-game state
 * across reloads until NotifyExitingEvent clears it.
 */
using UnityEngine;
using System;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityStandardAssets.ImageEffects;

public class PreGameScreen : MonoBehaviour
{

    Text gameModeText;
    Text trackTitleText;
    GameObject guiCamera;
    RawImage fadeImage;
    /// <summary>
    /// Static, so it survives a scene reload. Play sets it when a round starts and
    /// NotifyExitingEvent clears it. It picks the post-game navigation and turns on the score
    /// display.
    /// </summary>
    static bool HasPlayedOneGame = false;
    /// <summary>
    /// Holds the last non-zero score, so a zero points reading can still show the previous result.
    /// </summary>
    static int LastPlayScore = 0;
    static bool PlayingReplay = false;

    /// <summary>
    /// These cached values are compared in Update against fresh readings, so SetScores runs only
    /// when one of them changes.
    /// </summary>
    int GlobalLeaderboardRank;
    int GlobalLeaderboardCount;
    int GlobalBestScore;

    LeaderboardScreenUpdater leaderboard;
    public EventChallengeDisplayer eventChallengeDisplayer;

    Text ScoreText;
    Text PersonalBestText;
    Text RankText;

    GameObject PreGameNavigationGameObject;
    GameObject PostGameNavigationGameObject;

    GameObject FirstSelectedObject;
    GameObject PostGameFirstSelectedObject;
    GameObject WrongDirectionSystem;
    GameObject WrongDirectionWarningOverlay;

    LeaderboardTypes.GhostCarFilterType ghostFilter;
    bool isActive = false;
    /// <summary>
    /// Play sets this on game over just before reloading the scene. Start reads it to begin the
    /// round immediately and then clears it.
    /// </summary>
    public static bool IsReloadingEventScene = false;
    BlurOptimized cameraBlur;

    Leaderboard currentLeaderboard;

    public LeaderboardTypes.GhostCarFilterType GhostFilterCurrent
    {
        get { return ghostFilter; }
    }

    /// <summary>
    /// Static so that the static GhostFetchFailed callback can reach it without an instance.
    /// </summary>
    static ShowGhostDownloadStatus showGhostDownloadStatus;

    void Start()
    {
        // Every lookup here depends on exact hierarchy names; if one is renamed, Find returns null
        // and later calls on it fail.
        guiCamera = GameObject.Find("PreGameScreens/Camera");

        PreGameNavigationGameObject = GameObject.Find("PreGame/Navigation");
        PostGameNavigationGameObject = GameObject.Find("PreGame/PostGameNavigation");

        FirstSelectedObject = GameObject.Find("PreGame/Navigation/Play");
        PostGameFirstSelectedObject = GameObject.Find("PreGame/PostGameNavigation/Retry");

        WrongDirectionSystem = GameObject.Find("Waypoints");
        WrongDirectionWarningOverlay = GameObject.Find("WarningGameOverlay");

        gameModeText = GameObject.Find("PreGame/LevelInfo/GameMode").GetComponent<Text>();
        trackTitleText = GameObject.Find("PreGame/LevelInfo/TrackName").GetComponent<Text>();

        GlobalLeaderboardRank = 0;

        leaderboard = GameObject.Find("LeaderboardManager").GetComponent<LeaderboardScreenUpdater>();

        eventChallengeDisplayer = new EventChallengeDisplayer();

        ScoreText = transform.Find("ScoreInfo/Score/Value").GetComponent<Text>();
        PersonalBestText = transform.Find("ScoreInfo/PersonalBest/Value").GetComponent<Text>();
        RankText = transform.Find("ScoreInfo/Rank/Value").GetComponent<Text>();

        showGhostDownloadStatus = GetComponent<ShowGhostDownloadStatus>();

        // The labels show "-" until SetScores has values to write.
        ScoreText.text = RankText.text = PersonalBestText.text = "-";

        isActive = false;

        // Blur stays off until GameOverAnimations turns it on.
        cameraBlur = Camera.main.GetComponent<BlurOptimized>();
        cameraBlur.enabled = false;

        // The saved leaderboard index is cast straight to the enum; 0 is used when nothing is
        // saved.
        currentLeaderboard = (Leaderboard)SaveGame.GetInt( PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 0 );

        ghostFilter = (LeaderboardTypes.GhostCarFilterType) SaveGame.GetInt( PlayerPrefsConstants.SELECTED_GHOST_FILTER, 0 );

        // Refresh runs before the state branch, so the labels and ghost data are set up even when
        // a replay or an immediate restart follows.
        Refresh();

        if ( GameStates.currentState == GameStates.CURRENT_STATE.REPLAY )
        {
            if ( ReplayManager.Instance().HasRecordingOrReplay() )
            {
                StartReplay();
            }
            else
            {
                Debug.LogError( "PreGameScreen in replay mode, but replay manager doesn't have recording!" );
            }
        }
        else
        {
            if ( IsReloadingEventScene )
            {
                // On a reload after game over the menu is skipped and the round starts straight
                // away.
                Play();
            }
            else
            {
                leaderboard.UpdateRankAndLeaderboardCountInfo( currentLeaderboard, false );
            }
        }

        // Cleared only here, after Play has run, so that Play and the ghost and score code above
        // still see the reload flag during this Start.
        IsReloadingEventScene = false;
    }

    public void Update()
    {
        // Runs every frame. The first non-zero reading differs from the zero defaults and triggers
        // the first SetScores.
        int curRank = leaderboard.GetRank( currentLeaderboard );
        int curBoardCount = leaderboard.GetKnownLeaderboardNumEntries( currentLeaderboard );
        int curScore = GameEntryPoint.levelManager.pointsManager.GetPersonalBest();

        if ( (curRank != GlobalLeaderboardRank) ||
            (curBoardCount != GlobalLeaderboardCount) ||
            (curScore != GlobalBestScore) )
        {
            GlobalLeaderboardRank = curRank;
            GlobalLeaderboardCount = curBoardCount;
            GlobalBestScore = curScore;

            SetScores();
        }
    }

    public void Refresh()
    {
        UpdateGhostData();

        SetInfo();
        SetScores();

        eventChallengeDisplayer.Refresh( HasPlayedOneGame );
    }

    void SetInfo()
    {
        if ( gameModeText != null && trackTitleText != null )
        {

            // With no saved mode this falls back to GYMKHANA. The matching text is also pushed to
            // the pause overlay.
            int currentModeInt = SaveGame.GetInt( PlayerPrefsConstants.GAME_MODE, (int)Challenge.GYMKHANA );
            switch ( currentModeInt )
            {
            case (int)Challenge.NORMAL_DRIFT:
                gameModeText.text = Localization.getString( "txt_drift2" );
                trackTitleText.text = LevelData.getDriftTrackString();
                GameObject.Find( "LevelPauseOverlay" ).GetComponent<LevelPauseScreen>().SetText( Localization.getString( "txt_Drift1" ), LevelData.getDriftTrackString() );
                break;
            case (int)Challenge.GYMKHANA:
                gameModeText.text = Localization.getString( "txt_driftkhana" );
                trackTitleText.text = LevelData.getGymkhanaTrackString();
                GameObject.Find( "LevelPauseOverlay" ).GetComponent<LevelPauseScreen>().SetText( Localization.getString( "txt_Driftkhana" ), LevelData.getGymkhanaTrackString() );
                break;
            case (int)Challenge.MOUNTAIN_DRIFT:
                gameModeText.text = Localization.getString( "txt_mtn" );
                trackTitleText.text = LevelData.getMtnDriftTrackString();
                GameObject.Find( "LevelPauseOverlay" ).GetComponent<LevelPauseScreen>().SetText( Localization.getString( "txt_mtn" ), LevelData.getMtnDriftTrackString() );
                break;
            case (int)Challenge.TUTORIAL:
                gameModeText.text = Localization.getString( "txt_tutorial" );
                trackTitleText.text = LevelData.getTutorialTrackString();
                GameObject.Find( "LevelPauseOverlay" ).GetComponent<LevelPauseScreen>().SetText( Localization.getString( "txt_tutorial" ), LevelData.getTutorialTrackString() );
                break;
            // TIMED_TUTORIAL shows the same texts as TUTORIAL.
            case (int)Challenge.TIMED_TUTORIAL:
                gameModeText.text = Localization.getString( "txt_tutorial" );
                trackTitleText.text = LevelData.getTutorialTrackString();
                GameObject.Find( "LevelPauseOverlay" ).GetComponent<LevelPauseScreen>().SetText( Localization.getString( "txt_tutorial" ), LevelData.getTutorialTrackString() );
                break;
            case (int)Challenge.MIDNIGHT_DRIFT:
                gameModeText.text = Localization.getString( "txt_midnight" );
                trackTitleText.text = LevelData.getNightDriftString();
                GameObject.Find( "LevelPauseOverlay" ).GetComponent<LevelPauseScreen>().SetText( Localization.getString( "txt_midnight" ), LevelData.getNightDriftString() );
                break;
            default:
                // An unknown mode leaves both labels unchanged.
                print( "unknown game mode" );
                break;
            }
        }
    }

    public void OnGameOver()
    {
        StartCoroutine( GameOverAnimations() );
    }

    public IEnumerator GameOverAnimations()
    {
        // Read once at the start, so both later branches act on the same value.
        bool returningToMain = UIStateCache.ReturnToMainMenuLeaderboardsAfterReplay;

        print( "Starting GameOverAnimations" );
        VibrationSingleton.instance.Pause();

        print( "GameOverAnimations - vibration successful" );

        if ( WrongDirectionSystem != null )
        {
            WrongDirectionSystem.SetActive( false );
            WrongDirectionWarningOverlay.SetActive( false );
        }

        cameraBlur.enabled = true;

        AudioSingleton.instance.PlaySoundEffectOverrideGameState( AudioManagerIndices.AUDIO_SOURCE_GAME_OVER_BOOM );
        // WaitForSeconds below runs on scaled time, so at 0.2 the 0.3 s wait lasts about 1.5 real
        // seconds and the 0.14 s wait about 0.7.
        Time.timeScale = 0.2f;
        GameEntryPoint.levelManager.playerManager.DisableKinematic();

        Debug.Log( "timescale slowed" );

        bool inReplay = ( ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback );

        // During replay playback the game-over overlay is not shown and the leaderboard is not
        // notified.
        if ( !inReplay )
        {
            yield return StartCoroutine( GameObject.Find( "GameOverOverlay/Canvas" ).GetComponent<GameOverOverlay>().Show() );
        }

        yield return new WaitForSeconds( .3f );

        // we don't want the timebomb to hide our fade from full-black!
        if ( !returningToMain )
        {
            AutoFade.FadeForFun( 999, .13f, 0.5f, Color.white );

            if ( !inReplay )
            {
                leaderboard.StateChanged();
            }
        }

        GameObject.Find( "GameOverOverlay/Canvas" ).GetComponent<GameOverOverlay>().DisableOverlay();

        yield return new WaitForSeconds( .14f );

        Time.timeScale = 1f;
        Debug.Log( "timescale normal" );

        // Returning to the menu clears the post-game state before loading another scene. Otherwise
        // the GUI camera, kinematic player and navigation are restored here.
        if ( returningToMain )
        {
            NotifyExitingEvent();
            AutoFade.LoadLevel( 40, 0.9f, 1f, Color.white );
        }
        else
        {
            guiCamera.SetActive( true );
            GameEntryPoint.levelManager.playerManager.MakeKinematic();
            ToggleNavigation( state: true );

            Refresh();
        }

        print( "Finished GameOverAnimations" );
    }

    /// <summary>
    /// Passing false hides both navigation sets and clears isActive. Passing true acts only when
    /// the navigation is inactive, so repeated calls keep the current selection. It then shows
    /// either the post-game set with Retry selected or the pre-game set with Play selected.
    /// </summary>
    public void ToggleNavigation( bool state )
    {
        if ( state == false )
        {
            isActive = false;
            PostGameNavigationGameObject.SetActive( state );
            PreGameNavigationGameObject.SetActive( state );
        }
        else if ( ( isActive == false ) && ( state == true ) )
        {
            isActive = true;
            if ( HasPlayedOneGame == true )
            {
                EventSystem.current.SetSelectedGameObject( PostGameFirstSelectedObject, null );
                PostGameNavigationGameObject.SetActive( state );
                PreGameNavigationGameObject.SetActive( !state );
            }
            else
            {
                EventSystem.current.SetSelectedGameObject( FirstSelectedObject, null );
                PostGameNavigationGameObject.SetActive( !state );
                PreGameNavigationGameObject.SetActive( state );
            }
        }
    }

    void SetScores()
    {
        // While the reload flag is set, the labels are left untouched.
        if ( IsReloadingEventScene == true )
        {
            return;
        }

        int score = 0;
        int bestScore = 0;

        // The current score is shown only after a round has been played and the points are not
        // negative.
        if ( HasPlayedOneGame == true && (int)GameEntryPoint.levelManager.pointsManager.totalPoints >= 0)
        {
            score = (int)GameEntryPoint.levelManager.pointsManager.totalPoints;

            // A positive score is remembered. A zero reading falls back to the last positive one.
            if ( score > 0 )
            {
                LastPlayScore = score;
            }
            else if ( score == 0 )
            {
                score = LastPlayScore;
            }

            if ( score == 0 )
            {
                // The "#,#" format renders 0 as an empty string, so zero needs its own text.
                ScoreText.text = "0 pts";
            }
            else
            {
                ScoreText.text = string.Empty + score.ToString( "#,#" ) + " pts";
            }

            ShowPostGameUI();
        }
        else
        {
            LastPlayScore = 0;
        }

        bestScore = GlobalBestScore;
        if ( bestScore == 0 )
        {
            PersonalBestText.text = "-";
        }
        else
        {
            // For example, 12345 becomes "12,345 pts" under an invariant-style culture.
            PersonalBestText.text = string.Empty + bestScore.ToString( "#,#" ) + " pts";
        }

        float percent = 0;
        int numEntries = 0;

        numEntries = GlobalLeaderboardCount;

        // A percentage is shown only when there are more than 20 entries and the rank is known.
        // Otherwise the plain rank is shown, or the label is left as is when the rank is 0.
        if ( numEntries != 0
         && numEntries > 20
         && GlobalLeaderboardRank != 0 )
        {
            // Worked example: rank 37 of 200 gives 18.5, which rounds to the nearest 5 as
            // (int)(3.7 + 0.5) * 5 = 20, shown as "37 | top 20%". Rank 300 of 400 gives 75, shown
            // as "lower 25%".
            percent = 100f * ( GlobalLeaderboardRank / (float)numEntries );

            // The result is clamped to 1..95. Values from 1 to 5 are not rounded to 5 and are only
            // truncated by the int cast below.
            if ( percent < 1f )
            {
                percent = 1f;
            }
            else if ( percent > 95f )
            {
                percent = 95f;
            }
            else if ( percent > 5f )
            {
                percent = (int)( ( percent / 5f ) + 0.5f ) * 5;
            }

            if ( percent <= 50f )
            {
                RankText.text = "" + GlobalLeaderboardRank + " | " + "top " + (int)percent + "%" + "";
            }
            else
            {
                RankText.text = "" + GlobalLeaderboardRank + " | " + "lower " + (int)( 100f - percent ) + "%" + "";
            }
        }
        else if ( GlobalLeaderboardRank > 0 )
        {
            RankText.text = "# " + GlobalLeaderboardRank.ToString( "#,#" );
        }
    }

    void ShowPostGameUI()
    {
    }

    public void Play()
    {
        // A new round starts only from PREGAME. COUNTDOWN, RUNNING and PAUSED fall into the empty
        // branch and do nothing.
        if ( (int)GameStates.currentState == (int)GameStates.CURRENT_STATE.PREGAME )
        {
            Time.timeScale = 1f;

            HasPlayedOneGame = true;
            GameStates.SetState( GameStates.CURRENT_STATE.COUNTDOWN );
            guiCamera.SetActive( false );

            EventChallengeManager.Instance().NotifyEventStarted( GameEntryPoint.levelManager.leaderboardEnum );

            // On a reload the countdown is skipped and the state goes straight to RUNNING.
            if ( IsReloadingEventScene == true )
            {
                GameStates.SetState( GameStates.CURRENT_STATE.RUNNING );
                StartCoroutine( GameEntryPoint.levelManager.playerManager.StartInFirstGearHack() );
            }
            else
            {
                StartCoroutine( Countdown() );
            }

            // Called on both paths, after the state has been changed.
            ReplayManager.Instance().StartRound();
        }
        else if ( (int)GameStates.currentState == (int)GameStates.CURRENT_STATE.COUNTDOWN
            || (int)GameStates.currentState == (int)GameStates.CURRENT_STATE.RUNNING
            || (int)GameStates.currentState == (int)GameStates.CURRENT_STATE.PAUSED )
        {
        }
        else if ( (int)GameStates.currentState == (int)GameStates.CURRENT_STATE.GAME_OVER )
        {
            // Restores normal time before reloading the same scene. The static reload flag then
            // makes the next Start call Play.
            Time.timeScale = 1f;
            IsReloadingEventScene = true;

            AutoFade.LoadLevel( SceneManager.GetActiveScene().buildIndex, 0.01f, 1f, Color.white );
        }
    }

    IEnumerator Countdown()
    {
        // Waits until the countdown overlay's coroutine has finished.
        yield return StartCoroutine( GameObject.Find( "CountdownOverlay" ).GetComponent<CountdownTimer>().Overview() );
    }

    void StartReplay()
    {
        guiCamera.SetActive( false );
        ReplayManager.Instance().StartPlayback();
    }

    public void NotifyGhostUploaded()
    {
        if ( Debug.isDebugBuild )
        {
            Debug.Log( "Ghost uploaded, updating ghost data for local ghost." );
        }

        // Forces a fresh download even when ghost data for this filter is already held.
        UpdateGhostData( forceDownload: true );
    }

    /// <summary>
    /// Resets the static post-game state, clears pending ghost and recording data, and removes the
    /// leaderboard updater. It is called when leaving for the menu.
    /// </summary>
    public static void NotifyExitingEvent()
    {
        HasPlayedOneGame = false;
        LastPlayScore = 0;

        ReplayManager.Instance().ClearPendingGhostData();
        ReplayManager.Instance().ClearRecording();

        LeaderboardScreenUpdater.DestroyMe();
    }

    public static bool IsInPostGame()
    {
        return HasPlayedOneGame;
    }

    public void PrevGhostFilter()
    {
        // Steps back one filter; below the first value it wraps to the last. This relies on the
        // enum values running from 0 to count-1.
        ghostFilter--;

        if ( (int)ghostFilter == -1 )
        {
            ghostFilter = (LeaderboardTypes.GhostCarFilterType)( Enum.GetValues( ghostFilter.GetType() ).Length - 1 );
        }

        UpdateGhostData();
    }

    public void NextGhostFilter()
    {
        // Steps forward one filter; at one past the last value it wraps to None.
        ghostFilter++;

        if ( ghostFilter == (LeaderboardTypes.GhostCarFilterType)Enum.GetValues( ghostFilter.GetType() ).Length )
        {
            ghostFilter = LeaderboardTypes.GhostCarFilterType.None;
        }

        UpdateGhostData();
    }

    void UpdateGhostData( bool forceDownload = false )
    {
        if ( Debug.isDebugBuild )
        {
            Debug.Log( "Updating ghost data..." );
        }

        // not for event replays
        if( !IsReloadingEventScene )
        {
            Leaderboard currLeaderboard = (Leaderboard)SaveGame.GetInt( PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 0 );

            if ( ghostFilter != LeaderboardTypes.GhostCarFilterType.None )
            {
                // Data is downloaded when none is held for this leaderboard and filter, or when a
                // download is forced. Any pending data is cleared first, and the result comes back
                // through GhostFetched or GhostFetchFailed.
                if ( ReplayManager.Instance().HasGhostReplayData( currLeaderboard, ghostFilter ) == false
                    || forceDownload == true )
                {
                    ReplayManager.Instance().ClearPendingGhostData(); // prevent accidentally overwriting
                    showGhostDownloadStatus.SetDownloadStatus( ShowGhostDownloadStatus.DownloadStatus.DOWNLOADING );
                    Platform.Get().GetBestReplayForLeaderboard( currLeaderboard, ghostFilter, GhostFetched, GhostFetchFailed );
                }
                else
                {
                    showGhostDownloadStatus.SetDownloadStatus( ShowGhostDownloadStatus.DownloadStatus.HIDDEN );
                }
            }
            else
            {
                // With filter None, the pending ghost is set to null and the icons are hidden.
                ReplayManager.Instance().SetPendingGhostData( null, currLeaderboard, LeaderboardTypes.GhostCarFilterType.None );
                showGhostDownloadStatus.SetDownloadStatus( ShowGhostDownloadStatus.DownloadStatus.HIDDEN );
            }

            // Restarts the icon pulse from its initial colours each time this runs.
            showGhostDownloadStatus.ResetColors();
        }
    }

    static PreGameScreen FindInstance()
    {
        // Walks the chain with null checks and returns null if any link is missing, for example
        // after the scene has changed.
        if ( GameEntryPoint.levelManager != null &&
            GameEntryPoint.levelManager.screenManager != null &&
            GameEntryPoint.levelManager.screenManager.pregameScreen != null )
        {
            return GameEntryPoint.levelManager.screenManager.pregameScreen;
        }
        else
        {
            return null;
        }
    }

    static void GhostFetched( Leaderboard leaderboard, LeaderboardTypes.GhostCarFilterType type, byte[] replayDataCompressed )
    {
        var instance = FindInstance();

        // Uses Unity's object truth test, so a destroyed screen counts as absent and the result is
        // dropped.
        if ( instance )
        {
            instance.GhostFetched_Internal( leaderboard, type, replayDataCompressed );
        }
    }

    private void GhostFetched_Internal( Leaderboard leaderboard, LeaderboardTypes.GhostCarFilterType type, byte[] replayDataCompressed )
    {
        Leaderboard currLeaderboard = (Leaderboard)SaveGame.GetInt( PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 0 );

        // A result is used only if it matches the current leaderboard and filter. Replies to an
        // earlier request are ignored, since the selection can change while a download is in
        // flight.
        if ( leaderboard == currLeaderboard && ghostFilter == type )
        {
            ReplayManager.ReplayData replayData = ReplayManager.GetReplayDataFromCompressedBuffer( replayDataCompressed );
            if ( replayData != null )
            {
                if ( Debug.isDebugBuild )
                {
                    Debug.Log( "Found ghost data! keyframes: " + replayData.keys.Count );
                }

                showGhostDownloadStatus.SetDownloadStatus( ShowGhostDownloadStatus.DownloadStatus.DOWNLOADED );
            }
            else
            {
                Debug.LogWarning( "Downloaded ghost data from leaderboard entry but couldn't unpack it!" );
                GameMessageDisplay.AddMessage( "Replay data was corrupted." );
                showGhostDownloadStatus.SetDownloadStatus( ShowGhostDownloadStatus.DownloadStatus.DOWNLOADFAILED );
            }

            // On failed unpacking replayData is null, so the pending ghost is cleared rather than
            // kept.
            ReplayManager.Instance().SetPendingGhostData( replayData, leaderboard, type );
        }
        else
        {
            if ( Debug.isDebugBuild )
            {
                Debug.Log( "Ignoring downloaded ghost data because we're in a different leaderboard now" );
            }
        }
    }

    static void GhostFetchFailed( string reason )
    {
        Debug.Log( "Couldn't load ghost: " + reason );
        GameMessageDisplay.AddMessage( "Error loading ghost:\n" + reason );
        // Goes through the static field, so it works even when no instance is found.
        showGhostDownloadStatus.SetDownloadStatus( ShowGhostDownloadStatus.DownloadStatus.DOWNLOADFAILED );
    }
}
