/*
 * Keeps per-track challenge unlock flags in SaveGame and shows or hides the matching challenge
 * menu objects in the scene. The constructor builds the track list, then finds each world's
 * challenge menu object under World1 to World3 and its Levels child. It sets that object active by
 * its unlock flag, so those objects have to be in the scene at construction. Track and world
 * numbers are 1-based and mapped to list index minus one. Obstacle checks read a separate key
 * built from a Leaderboard value plus "_IS_PASSED".
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A plain class, not a component, so it gets no Unity callbacks and does all its work in the
/// constructor and method calls.
/// </summary>
public class ChallengeManager
{
	// List of Levels etc
	List<Level> ChallengeTrackList;
    List<GameObject> challengeGameObjects;
    List<GameObject> unlockableObstacleGameObjects;
    /// <summary>
    /// Values stored in SaveGame for each key: 1 means unlocked and 0 means locked.
    /// </summary>
    private const int UNLOCKED = 1;
	private const int LOCKED = 0;

    public ChallengeManager()
    {
        //needs to check if its unlocked and which gameobjects you need to turn on
        LoadChallenges();
        LoadChallengeGameObjects();
        LoadUnlockableObstacleGameObjects ();
    }

    public void UnlockChallenge(int trackNumber)
    {
        // trackNumber is 1-based: track 1 updates list entry 0 and activates
        // challengeGameObjects[0].
        ChallengeTrackList[trackNumber - 1].playerPrefsValue = UNLOCKED;
        // Save rewrites every level's key, not just the one changed here.
        Save();
        Debug.Log("challenge unlocked");
        challengeGameObjects[trackNumber - 1].SetActive(true);
    }

    public bool isChallengeUnlocked(int WorldNumber)
    {
        // Also 1-based, so world 1 reads entry 0.
        return ChallengeTrackList[WorldNumber - 1].playerPrefsValue == UNLOCKED;
    }

	public bool isWorldObstacleUnlocked(Leaderboard leaderboardEntry)
	{
		string leaderboardString = GetChallengeString(leaderboardEntry);
		// A missing key defaults to LOCKED, so an obstacle counts as unlocked only when its stored
		// value is not 0.
		if (SaveGame.GetInt (leaderboardString, LOCKED) == LOCKED)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	// Function to init track lists
	void LoadChallenges ()
	{
		// The list starts empty and nothing is added to it here.
		ChallengeTrackList = new List<Level>();
	}

    void LoadChallengeGameObjects()
    {
        challengeGameObjects = new List<GameObject>();
        // GameObject.Find only returns active objects, so World1 has to be active when this runs.
        GameObject challenge1 = GameObject.Find("World1").gameObject.transform.Find("Levels").gameObject.transform.Find("MenuItemChallenge1").gameObject;
        challengeGameObjects.Add(challenge1);
        challengeGameObjects[0].SetActive(isChallengeUnlocked(1));

        GameObject challenge2 = GameObject.Find("World2").gameObject.transform.Find("Levels").gameObject.transform.Find("MenuItemChallenge1").gameObject;
        challengeGameObjects.Add(challenge2);
        challengeGameObjects[1].SetActive(isChallengeUnlocked(2));

        GameObject challenge3 = GameObject.Find("World3").gameObject.transform.Find("Levels").gameObject.transform.Find("MenuItemChallenge1").gameObject;
        challengeGameObjects.Add(challenge3);
        challengeGameObjects[2].SetActive(isChallengeUnlocked(3));
    }

	
	void LoadUnlockableObstacleGameObjects()
	{
	}


	// Save edited levels back to playerprefs
	public void Save()
	{
		// save every level using its playerpref key
		foreach (Level level in ChallengeTrackList)
		{
            // Writes each level's playerPrefsValue under its playerPrefsKey; this method does not
            // call SaveGame.Save.
            SaveGame.SetInt(level.playerPrefsKey, level.playerPrefsValue);
		}
	}

	// Returns key from ENUM "_IS_PASSED"
	public string GetChallengeString(Leaderboard leaderboardEntry)
    {
        // The enum member's name becomes the key prefix, so a member named X gives "X_IS_PASSED".
        return leaderboardEntry.ToString() + "_IS_PASSED";
    }

	// Returns key from ENUM "_IS_UNLOCKED"
	public static string GetChallengeUnlockedString(Leaderboard leaderboardEntry)
    {
        // This is static, so callers can build the "_IS_UNLOCKED" key without a ChallengeManager
        // instance.
        return leaderboardEntry.ToString() + "_IS_UNLOCKED";
    }
}
