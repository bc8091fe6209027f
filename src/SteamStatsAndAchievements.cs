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

	public void Start()
	{
		// Removes this component at its first Start and leaves the GameObject in place.
		Destroy(this);
	}
}
