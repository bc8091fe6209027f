/*
 * Keeps a local cache of boxed int and float stat values keyed by stat id. It evaluates
 * achievements whose conditions read those stats, and sends stats and unlocks through virtual
 * platform hooks that are empty here. A subclass fills the cache through LoadStats and sets
 * m_bStatsValid; until then increments are ignored and Update does nothing. IncrementStat updates
 * the cache and raises flags, and the next Update tests the flagged achievements and calls
 * SaveStats.
 */
using UnityEngine;
using System.Collections.Generic;

// Helper class to manage your stats and achievements--basically checks to see
// if stats have been updated, and sends the results to the platform if necessary.

public class StatsAndAchievements : MonoBehaviour
{
	/// <summary>
	/// Set by a subclass once stats are loaded; it gates IncrementStat and Update.
	/// </summary>
	protected bool m_bStatsValid = false;
	/// <summary>
	/// Pending-write flag, which Update keeps set only while SaveStats returns false.
	/// </summary>
	protected bool m_bStoreStats = false;
	protected bool m_bCheckAchievements = false;

	/// <summary>
	/// Twenty entries. Those with a null evaluator and stat are never unlocked by Update, only by a
	/// direct UnlockAchievement call. Some share a stat at two thresholds: SpinZoneCount unlocks
	/// SpinDoctor at 5 and WashingMachine at 25, so one increment flags both.
	/// </summary>
	protected Achievement_t[] m_Achievements = new Achievement_t[]
	{
		new Achievement_t( GameAchievementNames.BuzzControlTower, Localization.getString("txt_Maverick"), Localization.getString("txt_Buzz"), null, null ),
		new Achievement_t( GameAchievementNames.GoodSkills, Localization.getString("txt_Good"), Localization.getString("txt_Score"), null, null ),
		new Achievement_t( GameAchievementNames.MadSkills, Localization.getString("txt_Mad"), Localization.getString("txt_Score1"), null, null ),
		new Achievement_t( GameAchievementNames.InsaneSkills, Localization.getString("txt_Insane"), Localization.getString("txt_Score2"), null, null ),
		new Achievement_t( GameAchievementNames.MasterDrifer, Localization.getString("txt_Master"), Localization.getString("txt_Completed"), null, null ),
		new Achievement_t( GameAchievementNames.SakeBombs, Localization.getString("txt_Sake"), Localization.getString("txt_Fall"), stats => { return stats.GetStat_Int(GameStatNames.FellIntoWaterCount) >= 5; }, GameStatNames.FellIntoWaterCount),
		new Achievement_t( GameAchievementNames.HoonAirlines, Localization.getString("txt_Hoon"), Localization.getString("txt_Spend"), stats => { return stats.GetStat_Float(GameStatNames.TimeAirborneInFreeRoam) >= 120; }, GameStatNames.TimeAirborneInFreeRoam),
		new Achievement_t( GameAchievementNames.DoubleRainbow, Localization.getString("txt_Double"), Localization.getString("txt_Paint"), stats => { return stats.GetStat_Int(GameStatNames.PaintJobCount) >= 20;}, GameStatNames.PaintJobCount),
		new Achievement_t( GameAchievementNames.CubicRuckus, Localization.getString("txt_Bring"), Localization.getString("txt_Smash"), stats => { return stats.GetStat_Int(GameStatNames.BlocksSmashedCount) >= 100; }, GameStatNames.BlocksSmashedCount),
		new Achievement_t( GameAchievementNames.SpinDoctor, Localization.getString("txt_Spin"), Localization.getString("txt_Complete"), stats => {return stats.GetStat_Int(GameStatNames.SpinZoneCount) >= 5;}, GameStatNames.SpinZoneCount),
		new Achievement_t( GameAchievementNames.WashingMachine, Localization.getString("txt_Washing"), Localization.getString("txt_Complete1"), stats => {return stats.GetStat_Int(GameStatNames.SpinZoneCount) >= 25;}, GameStatNames.SpinZoneCount),
		new Achievement_t( GameAchievementNames.JellyFilledDonuts, Localization.getString("txt_Jelly"), Localization.getString("txt_Complete2"), stats => {return stats.GetStat_Int(GameStatNames.DonutCount) >= 5; }, GameStatNames.DonutCount),
		new Achievement_t( GameAchievementNames.BaconDonuts, Localization.getString("txt_Bacon"), Localization.getString("txt_Complete3"), stats => { return stats.GetStat_Int(GameStatNames.DonutCount) >= 25; }, GameStatNames.DonutCount),
		new Achievement_t( GameAchievementNames.TheLongDrift, Localization.getString("txt_The"), Localization.getString("txt_Do"), null, null ),
		new Achievement_t( GameAchievementNames.DriftLineApprentice, Localization.getString("txt_Drift3"), Localization.getString("txt_Complete4"), stats => { return stats.GetStat_Int(GameStatNames.PerfectDriftLineCount) >= 1; }, GameStatNames.PerfectDriftLineCount),
		new Achievement_t( GameAchievementNames.DriftLineMaster, Localization.getString("txt_Drift4"), Localization.getString("txt_Complete5"), stats => { return stats.GetStat_Int(GameStatNames.PerfectDriftLineCount) >= 10; }, GameStatNames.PerfectDriftLineCount),
		new Achievement_t( GameAchievementNames.MultiplierMaster, Localization.getString("txt_Multiplier"), Localization.getString("txt_Reach"), null, null ),
		new Achievement_t( GameAchievementNames.MidnightDrifter, Localization.getString("txt_Midnight1"), Localization.getString("txt_Unlock"), null, null ),
		new Achievement_t( GameAchievementNames.MidnightMaster, Localization.getString("txt_Midnight2"), Localization.getString("txt_Complete6"), null, null ),
		new Achievement_t( GameAchievementNames.TheCompletionist, Localization.getString("txt_The1"), Localization.getString("txt_Complete7"), null, null )
	};

	/// <summary>
	/// Values are boxed as int or float to match each stat's type. IncrementStat's unboxing throws
	/// on a type mismatch, while the Get accessors catch it and return 0.
	/// </summary>
	protected Dictionary<string, object> m_LocalStatsCache = new Dictionary<string, object>( 20 );


	protected void LoadStats()
	{
		// Pulls every stat in GameStatNames.allStats into the cache through the typed hook. The
		// hooks' return values are ignored, and the base hooks load nothing.
		for(int i = 0; i < GameStatNames.allStats.Length; ++i)
		{
			// Load Stats
			GameStatNames.StatInstance stat = GameStatNames.allStats[ i ];

			if ( stat.type == GameStatNames.StatType.Int )
			{
				CacheStatFromPlatform_INT( stat.id );
			}

			if ( stat.type == GameStatNames.StatType.Float )
			{
				CacheStatFromPlatform_FLOAT( stat.id );
			}
		}
	}

	// write stats to the platform
	protected virtual bool SaveStats()
	{
		for(int i = 0; i < GameStatNames.allStats.Length; ++i)
		{
			GameStatNames.StatInstance stat = GameStatNames.allStats[ i ];

			if ( stat.type == GameStatNames.StatType.Int )
			{
				SetPlatformStat_INT( stat.id );
			}

			if ( stat.type == GameStatNames.StatType.Float )
			{
				SetPlatformStat_FLOAT( stat.id );
			}
		}
		// Always true here, so the failure message in Update appears only if an override returns
		// false.
		return true;
	}


	// accessors for achievements
	public Achievement_t[] Achievements { get { return m_Achievements; } }

	virtual public void Init()
	{
	}

	// Accessors for stats
	public float GetStat_Float( string id )
	{
		object val;

		// A missing id returns 0.0f, as does a value that fails to unbox as float.
		if ( m_LocalStatsCache.TryGetValue( id, out val ) )
		{
			try
			{
				return (float)val;
			}
			// Cast failed, return 0;
			catch( System.Exception )
			{
				UnityEngine.Debug.Log( "failed to cast stat to int" + id );
				return 0.0f;
			}
		}

		return 0.0f;
	}

	public int GetStat_Int( string id )
	{
		object val;

		if ( m_LocalStatsCache.TryGetValue( id, out val ) )
		{
			try
			{
				return (int)val;
			}
			// Cast failed, return 0;
			catch( System.Exception )
			{
				UnityEngine.Debug.Log( "failed to cast stat to int" + id );
				return 0;
			}
		}

		return 0;
	}

	public virtual void IncrementStat( string id, int valueAdd )
	{
		if ( !m_bStatsValid )
			return;

		// Example: a cached 3 plus valueAdd 2 stores 5; an id not yet cached starts from valueAdd
		// alone.
		int val = valueAdd;
		object cached;

		// Load existing value
		if ( m_LocalStatsCache.TryGetValue( id, out cached ) )
		{
			val += (int)cached;
		}

		// Store
		m_LocalStatsCache[ id ] = val;
		// Both flags are handled on the next Update: the save, and a test of the achievements
		// marked below.
		m_bStoreStats = true;

		m_bCheckAchievements = true;
		MarkAchievementsForUpdate( id );
	}

	public virtual void IncrementStat( string id, float valueAdd )
	{
		if ( !m_bStatsValid )
			return;

		float val = valueAdd;
		object cached;

		// Load existing value
		if ( m_LocalStatsCache.TryGetValue( id, out cached ) )
		{
			val += (float)cached;
		}

		// Store
		m_LocalStatsCache[ id ] = val;
		m_bStoreStats = true;

		m_bCheckAchievements = true;
		MarkAchievementsForUpdate( id );
	}


	private void MarkAchievementsForUpdate( string statName )
	{
		for ( int i = 0; i < Achievements.Length; i++ )
		{
			// Entries whose associatedStat is null never match a non-null stat id, so only
			// achievements with an evaluator and stat get flagged.
			if ( Achievements[ i ].associatedStat == statName )
			{
				Achievements[ i ].needsCheck = true;
			}
		}
	}

	protected virtual void Update()
	{
		if ( !m_bStatsValid )
			return;
		if ( m_bCheckAchievements )
		{
			foreach ( Achievement_t ach in m_Achievements )
			{
				if (ach.EvaluateAchievement != null)
				{
					// needsCheck is never cleared, so a flagged achievement is re-tested on every
					// later check pass until it unlocks.
					if ( !ach.m_bAchieved && ach.needsCheck)
					{
						// Example: once FellIntoWaterCount reaches 5, the SakeBombs evaluator
						// returns true and the achievement unlocks.
						if ( ach.EvaluateAchievement( this ) )
						{
							print("Unlocking achievement: " + ach.m_strName );
							UnlockAchievement( ach.m_strAchievementID );
						}
					}
				}
			}
			m_bCheckAchievements = false;
		}

		if ( m_bStoreStats )
		{
			// Keeps the flag set when SaveStats reports failure, so the save is retried on the
			// next Update.
			m_bStoreStats = !SaveStats();
			if ( m_bStoreStats )
				print("Couldn't upload Stats - nothing sent to server");
		}


	}


	public void UnlockAchievement( string achievementId )
	{
		foreach ( Achievement_t ach in m_Achievements )
		{
			if ( ach.m_strAchievementID == achievementId )
			{
				// Mark as achieved if not already so
				if ( !ach.m_bAchieved )
				{

					// Only the first unlock calls the platform hook; a repeated call for the same
					// id does nothing, and an unknown id is ignored.
					ach.m_bAchieved = true;

					PlatformUnlockAchievement( achievementId );
				}
				// Stops at the first matching id, so a duplicated id in the table would update
				// only the first entry.
				break;
			}
		}
	}

	/// <summary>
	/// The platform hooks below are empty or return false here; subclasses override them to read
	/// and write real storage.
	/// </summary>
	public virtual void PlatformUnlockAchievement( string achievementID )
	{
	}

	// Platform-specific cache retreival for int stats
	protected virtual bool CacheStatFromPlatform_INT( string statID )
	{
		return false;
	}

	// Platform-specific cache retreival for float stats
	protected virtual bool CacheStatFromPlatform_FLOAT( string statID )
	{
		return false;
	}

	// Platform-specific cache dump for int stats
	protected virtual void SetPlatformStat_INT( string statID ) { }

	// Platform-specific cache dump for float stats
	protected virtual void SetPlatformStat_FLOAT( string statID ) { }
}

public class Achievement_t
{
	/// <summary>
	/// Condition test that receives the stats object so it can read values through GetStat_Int or
	/// GetStat_Float.
	/// </summary>
	public delegate bool del( StatsAndAchievements stats );

	public Achievement_t( string achievementID, string name, string desc, del func, string statName)
	{
		m_strAchievementID = achievementID;
		m_strName = name;
		m_strDescription = desc;
		m_bAchieved = false;
		EvaluateAchievement = func;
		associatedStat = statName;
	}

	public string associatedStat;
	/// <summary>
	/// Set by MarkAchievementsForUpdate when associatedStat changes; starts false.
	/// </summary>
	public bool needsCheck;
	public string m_strAchievementID;
	public string m_strName;
	public string m_strDescription;
	public bool m_bAchieved;
	public del EvaluateAchievement;
};
