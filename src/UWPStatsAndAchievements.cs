/*
 * Batches stat increments in memory and passes their totals to the base class at most once per
 * DELAY seconds, reading and writing stat values through SaveGame. Init loads every stat through
 * DoLoadStats and marks the stats valid. The IncrementStat overrides only add to interimStats.
 * Update later replays each positive total through IncrementStat_Internal into the base cache,
 * then clears the batch.
 */
using UnityEngine;
using System.Collections.Generic;

public class UWPStatsAndAchievements : StatsAndAchievements
{
	/// <summary>
	/// Seconds between flushes. lastSend starts at 0, so the first flush waits until Time.time
	/// passes 2.
	/// </summary>
	static float DELAY = 2; // number of seconds to wait before sending to platform

	private float lastSend;

	private struct statInstance
	{
		public GameStatNames.StatInstance inst;
		/// <summary>
		/// Running total for the batch; int stats also accumulate here as float.
		/// </summary>
		public float value;
	}

	Dictionary<string, statInstance> interimStats;

	private Dictionary<string, int> trophyIndexMap;

	public UWPStatsAndAchievements()
	{
		interimStats = new Dictionary<string, statInstance>();

		Dictionary<string, int> newDict = new Dictionary<string, int>();
		newDict.Add(GameAchievementNames.BuzzControlTower,  1);
		newDict.Add(GameAchievementNames.SakeBombs,         2);
		newDict.Add(GameAchievementNames.DoubleRainbow,     3);
		newDict.Add(GameAchievementNames.CubicRuckus,       4);
		newDict.Add(GameAchievementNames.SpinDoctor,        5);
		newDict.Add(GameAchievementNames.JellyFilledDonuts, 6);
		newDict.Add(GameAchievementNames.DriftLineApprentice, 7);
		newDict.Add(GameAchievementNames.MultiplierMaster,  8);
		newDict.Add(GameAchievementNames.HoonAirlines,      9);
		newDict.Add(GameAchievementNames.BaconDonuts,       10);
		newDict.Add(GameAchievementNames.WashingMachine,    11);
		newDict.Add(GameAchievementNames.DriftLineMaster,   12);
		newDict.Add(GameAchievementNames.MidnightDrifter,   13);
		newDict.Add(GameAchievementNames.MidnightMaster,    14);
		newDict.Add(GameAchievementNames.TheCompletionist,  15);

		newDict.Add(GameAchievementNames.InsaneSkills,		16);
		newDict.Add(GameAchievementNames.MadSkills,			17);
		newDict.Add(GameAchievementNames.GoodSkills,		18);
		newDict.Add(GameAchievementNames.MasterDrifer,		19);
		newDict.Add(GameAchievementNames.TheLongDrift,		20);


		trophyIndexMap = newDict;
	}

	override public void Init()
	{
		base.Init();
		this.DoLoadStats();
	}

	public void SendImmediate()
	{
		// Setting lastSend to 0 makes the next Update flush as soon as Time.time exceeds DELAY.
		this.lastSend = 0.0f;
	}

	/// <summary>
	/// base.Update is not called, so the base achievement check and SaveStats pass do not run from
	/// this method.
	/// </summary>
	protected override void Update()
	{
		// Don't flood updates
		if (Time.time - this.lastSend > UWPStatsAndAchievements.DELAY)
		{
			foreach(string id in this.interimStats.Keys)
			{
				statInstance inst = this.interimStats[id];
				float val = inst.value;

				// Only positive totals are passed on; zero or negative batches are dropped by the
				// Clear below. Int totals are truncated: adds of 1, 1 and 1 give 3.0, sent as 3.
				if(val > 0)
				{
					if(inst.inst.type == GameStatNames.StatType.Float)
					{
						this.IncrementStat_Internal(id, val);
					}
					else
					{
						this.IncrementStat_Internal(id, (int)val);
					}
				}
			}
			this.lastSend = Time.time;
			// If DoLoadStats has not run yet, base IncrementStat returns early while the batch is
			// still cleared, so those additions are lost.
			this.interimStats.Clear();
		}
	}

	public bool IsLoaded()
	{
		return this.m_bStatsValid;
	}

	public void DoLoadStats()
	{
		this.LoadStats();

		this.m_bStatsValid = true;

		UnityEngine.Debug.Log("UWP stats initialized in DoLoadStats()");
	}


	public override void IncrementStat(string id, float valueAdd)
	{
		// Cache stat adds between uploads to the store
		if(this.interimStats.ContainsKey(id))
		{
			statInstance inst = this.interimStats[id];
			inst.value += valueAdd;
			this.interimStats[id] = inst;
		}
		else
		{
			statInstance inst = new statInstance();
			// The stat type recorded for an id comes from whichever overload first adds it within
			// a batch.
			inst.inst = new GameStatNames.StatInstance(){id = id, type = GameStatNames.StatType.Float};
			inst.value = valueAdd;
			this.interimStats.Add(id, inst);
		}
	}

	private void IncrementStat_Internal(string id, float valueAdd)
	{
		// Calls the base directly, because going through this.IncrementStat would land back in the
		// batching override.
		base.IncrementStat(id, valueAdd);
	}


	public override void IncrementStat(string id, int valueAdd)
	{
		// Cache stat adds between uploads to the store
		if(this.interimStats.ContainsKey(id))
		{
			statInstance inst = this.interimStats[id];
			inst.value += valueAdd;
			this.interimStats[id] = inst;
		}
		else
		{
			statInstance inst = new statInstance();
			inst.inst = new GameStatNames.StatInstance(){id = id, type = GameStatNames.StatType.Int};
			inst.value = valueAdd;
			this.interimStats.Add(id, inst);
		}
	}

	private void IncrementStat_Internal(string id, int valueAdd)
	{
		base.IncrementStat(id, valueAdd);
	}

	public override void PlatformUnlockAchievement(string achievementId)
	{
	}

	protected override bool CacheStatFromPlatform_INT(string statID)
	{
		// Missing keys read as 0, and the value is boxed as int to match the base class's
		// unboxing.
		int val = SaveGame.GetInt(statID, 0);
		this.m_LocalStatsCache[ statID ] = val;
		return true;
	}

	protected override bool CacheStatFromPlatform_FLOAT(string statID)
	{
		float val = SaveGame.GetFloat(statID, 0.0f);
		this.m_LocalStatsCache[ statID ] = val;
		return true;
	}

	protected override void SetPlatformStat_INT( string statID )
	{
		object val;
		if ( m_LocalStatsCache.TryGetValue( statID, out val ) )
		{
			SaveGame.SetInt( statID, (int)val );
		}
	}

	// Platform-specific cache dump for float stats
	protected override void SetPlatformStat_FLOAT( string statID )
	{
		object val;
		if ( m_LocalStatsCache.TryGetValue( statID, out val ) )
		{
			SaveGame.SetFloat( statID, (float)val );
		}
	}
}
