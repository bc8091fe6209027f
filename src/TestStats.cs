/*
 * Draws a debug list of every achievement's ID, name, description and unlocked flag, or a notice
 * when Steam is not initialized.
 */
using UnityEngine;

public class TestStats : MonoBehaviour {
	
	void OnGUI()
	{
		if (!PlatformSteam.Initialized)
		{
			GUILayout.Label("Steamworks not enabled!", new GUILayoutOption[0]);
			return;
		}
		
		foreach (Achievement_t achievement in PlatformSteam.StatsAndAchievements.Achievements)
		{
			GUILayout.Label(achievement.m_strAchievementID + " - " + achievement.m_strName + " - " + achievement.m_strDescription + " - " + achievement.m_bAchieved, new GUILayoutOption[0]);
		}
		
	}
}
