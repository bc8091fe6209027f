using UnityEngine;


public class MobileStatsAndAchievements : StatsAndAchievements
{
    public void Start()
    {
         
    }

    public override void Init()
    {
        m_bStatsValid = true;

        // We need to check which Achievements have already passed, and submit them
        SubmitUnlockedAchievements();
    }

	private string[] achievementsToSubmit;

    void SubmitUnlockedAchievements()
    {
        // unlock any achievements that are locally marked as achieved, but we haven't informed the server yet
        foreach (Achievement_t ach in m_Achievements)
        {
            if (ach.m_bAchieved)
            {
                    UnlockAchievement(ach.m_strAchievementID);
            }
        }
    }

    // Update is called once per frame
    protected override void Update()
    {
		// Standard functoin calls first
        base.Update();
    }

    protected override bool SaveStats()
    {
        base.SaveStats();
        return true;
    }

    public override void PlatformUnlockAchievement(string achievementID)
    {
        Noodle.NoodleSingleton<Noodle.NoodleSocial>.Instance.UnlockAchievement(achievementID, null);
    }

    protected override bool CacheStatFromPlatform_INT(string statID)
    {
        int data = SaveGame.GetInt(statID, -1);
        if (data != -1)
        {
            m_LocalStatsCache[statID] = data;
            return true;
        }
        return false;
    }

    protected override bool CacheStatFromPlatform_FLOAT(string statID)
    {
		float data = SaveGame.GetFloat(statID, -1);
		if (data != -1)
		{
			m_LocalStatsCache[statID] = data;
			return true;
		}
		return false;
    }

    protected override void SetPlatformStat_INT(string statID)
    {
        object o;
        if (m_LocalStatsCache.TryGetValue(statID, out o))
        {
            SaveGame.SetInt(statID, (int)o);
        }
    }

    protected override void SetPlatformStat_FLOAT(string statID)
    {
        object o;
        if (m_LocalStatsCache.TryGetValue(statID, out o))
        {
            SaveGame.SetFloat(statID, (float)o);
        }
    }
}
