/*
 * Steam side of StatsAndAchievements. Init registers the stat callbacks and asks Steam for the
 * current stats, and Update keeps retrying until a request goes out. When stats for this game
 * arrive, they are marked valid and loaded through the base class, and each achievement's unlocked
 * flag is read back. Writes go to Steam's local copy and reach the servers through StoreStats in
 * SaveStats.
 */
using UnityEngine;
using Steamworks;

public class SteamStatsAndAchievements : StatsAndAchievements
{
	// Game ID
	private CGameID m_GameID;
	// Did we get the stats from Steam?
	private bool m_bRequestedStats;

	protected Callback<UserStatsReceived_t> m_UserStatsReceived;
	protected Callback<UserStatsStored_t> m_UserStatsStored;

	public override void Init()
	{
		m_GameID = new CGameID(SteamUtils.GetAppID());
		m_UserStatsReceived = Callback<UserStatsReceived_t>.Create(OnUserStatsReceived);
		m_UserStatsStored = Callback<UserStatsStored_t>.Create(OnUserStatsStored);
		// RequestCurrentStats returns false when it cannot send; Update retries while this flag is
		// false and Steam is initialized.
		m_bRequestedStats = SteamUserStats.RequestCurrentStats();
	}

	protected override void Update()
	{
		if (!m_bRequestedStats && PlatformSteam.Initialized)
		{
			m_bRequestedStats = SteamUserStats.RequestCurrentStats();
		}
		base.Update();
	}

	private void OnUserStatsReceived(UserStatsReceived_t pCallback)
	{
		// Stats callbacks can arrive for other game IDs, so those results are ignored.
		if ((ulong)m_GameID != pCallback.m_nGameID)
			return;
		if (pCallback.m_eResult != EResult.k_EResultOK)
		{
			Debug.Log("RequestStats - failed, " + pCallback.m_eResult);
			return;
		}
		m_bStatsValid = true;
		LoadStats();
		foreach (Achievement_t ach in m_Achievements)
		{
			SteamUserStats.GetAchievement(ach.m_strAchievementID, out ach.m_bAchieved);
		}
	}

	private void OnUserStatsStored(UserStatsStored_t pCallback)
	{
		if ((ulong)m_GameID == pCallback.m_nGameID && pCallback.m_eResult != EResult.k_EResultOK)
		{
			Debug.Log("StoreStats - failed, " + pCallback.m_eResult);
		}
	}

	protected override bool SaveStats()
	{
		base.SaveStats();
		return SteamUserStats.StoreStats();
	}

	public override void PlatformUnlockAchievement(string achievementID)
	{
		SteamUserStats.SetAchievement(achievementID);
		// Marks the change for storing; the unlock reaches Steam's servers only through StoreStats
		// in SaveStats.
		m_bStoreStats = true;
	}

	protected override bool CacheStatFromPlatform_INT(string statID)
	{
		int value;
		bool found = SteamUserStats.GetStat(statID, out value);
		m_LocalStatsCache[statID] = value;
		return found;
	}

	protected override bool CacheStatFromPlatform_FLOAT(string statID)
	{
		float value;
		bool found = SteamUserStats.GetStat(statID, out value);
		m_LocalStatsCache[statID] = value;
		return found;
	}

	protected override void SetPlatformStat_INT(string statID)
	{
		SteamUserStats.SetStat(statID, GetStat_Int(statID));
	}

	protected override void SetPlatformStat_FLOAT(string statID)
	{
		SteamUserStats.SetStat(statID, GetStat_Float(statID));
	}
}
