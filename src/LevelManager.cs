/*
 * Abstract base for a level's per-frame driver. It owns the player, HUD, points, screen and GUI
 * input managers, and each Update calls only the ones that suit the current global game state. The
 * constructor builds the player, GUI input and HUD managers. screenManager and pointsManager are
 * not created here, so they must be assigned before Update or GameOver runs. GameOver runs its end
 * sequence once.
 */
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public abstract class LevelManager
{
    public PlayerManager playerManager;
    public ScoreHUD scoreHUD;
    public PointsManager pointsManager;
    private GUI_InputManager guiInputManager;
    public ScreenManager screenManager;
    public Leaderboard leaderboardEnum;
    public ObscuredInt totalLaps;
    public ObscuredInt currentLap;
    public bool ignoreDriftPoints;


    public LevelManager()
    {
        playerManager = new PlayerManager();
        guiInputManager = new GUI_InputManager();
        scoreHUD = new ScoreHUD();

        // Entering a replay keeps the REPLAY state; any other state is reset to PREGAME.
        if (GameStates.currentState != GameStates.CURRENT_STATE.REPLAY)
            GameStates.SetState(GameStates.CURRENT_STATE.PREGAME);

        // Falls back to the leaderboard with value 0 when none is saved.
        leaderboardEnum = (Leaderboard)SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, 0);

    }

    public virtual void Update()
    {
        if (GameStates.currentState == GameStates.CURRENT_STATE.PREGAME || GameStates.currentState == GameStates.CURRENT_STATE.COUNTDOWN)
        {
            screenManager.Update();
            // Before the race runs, the car is held kinematic so it cannot move.
            playerManager.UpdatePaused();
        }
        else if (GameStates.currentState == GameStates.CURRENT_STATE.RUNNING)
        {
            playerManager.Update();
            scoreHUD.Update();
            if (!ignoreDriftPoints)
            {
                pointsManager.Update();
            }

            screenManager.Update();
            guiInputManager.Update();

        }
        else if (GameStates.currentState == GameStates.CURRENT_STATE.PAUSED)
        {
            guiInputManager.Update();
            screenManager.Update();

        }
        else if (GameStates.currentState == GameStates.CURRENT_STATE.GAME_OVER)
        {
            screenManager.Update();

        }
        else if (GameStates.currentState == GameStates.CURRENT_STATE.REPLAY)
        {
            screenManager.Update();

        }
    }

    public virtual void GameOver(bool finishedEvent = false)
    {
        // The guard turns repeat calls into no-ops. The state is set to GAME_OVER before the
        // points and screen managers are notified.
        if( GameStates.currentState != GameStates.CURRENT_STATE.GAME_OVER ) {
            EventChallengeManager.Instance().NotifyEventEnded(finishedEvent);
            GameStates.SetState(GameStates.CURRENT_STATE.GAME_OVER);
            pointsManager.onGameOver();
            screenManager.OnGameOver();

            ReplayManager.Instance().NotifyEventEnded(true);
        }

    }

}
