/*
 * Offers the event modes the save has unlocked: Start builds a list of label keys and a parallel
 * list of mode constants, restores the last chosen position from the UI cache, and Previous and
 * Next move through it. Each move sets selectedMode from the parallel list and tells the
 * leaderboard option, so its choices follow the mode.
 */
using System.Collections.Generic;

public class ModeSelectOptions : Option
{
	public int selectedMode;

    public const int Tutorial = 0,
        Drift_Track = 1,
        Driftkhana = 2,
        Mtn_Drift = 3,
        Night_Drift = 4;
    public enum GameModes { Tutorial, Drift, Drifkhana, MtnDrift, NightDrift }

    private List<int> unlockedModes;
    /// <summary>
    /// Static, so the night unlock check runs once for all instances rather than on each Start.
    /// </summary>
    private static bool checkedNightEventUnlock = false;
    
    /// <summary>
    /// The leaderboard select option 
    /// </summary>
    public LeaderboardSelectOptions levelSelectOption;

	public override void Start()
	{
        stringList = new List< string >();
        unlockedModes = new List<int>();

        // A cached position of 0 leaves index untouched.
        if( UIStateCache.EventScreenModeIndex != Tutorial )
        {
            index = UIStateCache.EventScreenModeIndex;
        }

        //this shouldn't need to be here, but if a user is in the process of unlocking night mode when they finish an event,
        //they don't have enough time to get into the pregame screen w/o crashing. if we find that night event requirements aren't being
        //updated in a the prod build, this is probably why
        if( !checkedNightEventUnlock )
        {
            EventChallengeProgress.CheckAllNightEventUnlocks();
            checkedNightEventUnlock = true;
        }

        InitModes();
		// Positions and constants differ once a mode is locked: with only world 4 unlocked the
		// lists are Tutorial, Drift, Mtn, so index 2 gives Mtn_Drift, which is 3.
		selectedMode = unlockedModes[ index ];
		optionListLength = stringList.Count - 1;
		base.Start();
	}

	private void InitModes()
	{
        stringList.Add( "txt_Tutorial" );
        unlockedModes.Add( Tutorial );

        stringList.Add( "txt_Drift" );
        unlockedModes.Add( Drift_Track );

        // Tutorial and Drift are always listed; Driftkhana and Mtn need their world flag or the
        // completed-game flag set to 1, and night drift needs any of the five night flags.
        if ( SaveGame.GetInt( PlayerPrefsConstants.WORLD_2_IS_UNLOCKED, 0 ) == 1 || SaveGame.GetInt( PlayerPrefsConstants.HAS_COMPLETED_GAME, 0 ) == 1 )
        {
            stringList.Add( "txt_Driftkhana" );
            unlockedModes.Add( Driftkhana );
        }


        if ( SaveGame.GetInt( PlayerPrefsConstants.WORLD_4_IS_UNLOCKED, 0 ) == 1 || SaveGame.GetInt( PlayerPrefsConstants.HAS_COMPLETED_GAME, 0 ) == 1 )
        {
            stringList.Add( "txt_Mtn" );
            unlockedModes.Add( Mtn_Drift );
        }

        if ( SaveGame.GetInt( PlayerPrefsConstants.WORLD_1_NIGHT_EVENT_UNLOCKED, 0 ) == 1 ||
             SaveGame.GetInt( PlayerPrefsConstants.WORLD_2_NIGHT_EVENT_UNLOCKED, 0 ) == 1 ||
             SaveGame.GetInt( PlayerPrefsConstants.WORLD_3_NIGHT_EVENT_UNLOCKED, 0 ) == 1 ||
             SaveGame.GetInt( PlayerPrefsConstants.WORLD_4_NIGHT_EVENT_UNLOCKED, 0 ) == 1 ||
             SaveGame.GetInt( PlayerPrefsConstants.WORLD_5_NIGHT_EVENT_UNLOCKED, 0 ) == 1
            )
        {
            stringList.Add( "txt_Midnight" );
            unlockedModes.Add( Night_Drift );
        }
    }

	public override void Previous()
	{
		if( stringList.Count > 1 && index > 0 )
		{
			index--;
			selectedMode = unlockedModes[ index ];
			UpdateOptionTextAndArrows();
			levelSelectOption.ModeChanged();
		}

        // Stored even when no move happened, so returning to this screen restores the current
        // position.
        UIStateCache.EventScreenModeIndex = index;
        StartCoroutine(WaitToSetSelectedGameObject());
	}

	public override void Next()
	{
        if ( stringList.Count > 1 && index < optionListLength )
        {
            index++;
            selectedMode = unlockedModes[ index ];
            UpdateOptionTextAndArrows();
            levelSelectOption.ModeChanged();
        }

        UIStateCache.EventScreenModeIndex = index;
        StartCoroutine(WaitToSetSelectedGameObject());
	}

	public override void Save()
	{
    }
}
