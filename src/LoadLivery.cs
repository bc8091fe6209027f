/*
 * Shows one of the children Livery1 to Livery3 by index, taken from the saved choice or from
 * replay data during playback. It is reapplied on every enable unless the car is a ghost.
 */
using UnityEngine;

public class LoadLivery: MonoBehaviour
{
	[System.NonSerialized]public bool isGhost = false;

	void OnEnable()
	{
		Load();	
	}

	public void Load()
	{
		if (!isGhost) {
			int livery = SaveGame.GetInt (PlayerPrefsConstants.SELECTED_LIVERY, 0);
			if (ReplayManager.Instance ().CurrentState == ReplayManager.ReplayState.Playback && ReplayManager.Instance ().CurrentReplayData () != null) {
				livery = ReplayManager.Instance ().CurrentReplayData ().carLivery;
			}
			SetLivery (livery);
		}
	}

	public void SetLivery(int index)
	{
		for (int i = 1; i <= 3; i++) {
			transform.Find("Livery"+i).gameObject.SetActive(true);
		}
		
		// Any index outside 1 to 3, such as 0, leaves all three hidden.
		for (int i = 1; i <= 3; i++) {
			if(i != index)
			{
				transform.Find("Livery"+i).gameObject.SetActive(false);
			}
		}
	}

	public void LoadAndSaveRandomLivery()
	{
		int current = SaveGame.GetInt (PlayerPrefsConstants.SELECTED_LIVERY, 0);
		int randomLivery = current;
		// Range(0, 4) yields 0 to 3, and it rerolls until the pick differs from the saved value.
		while (randomLivery == current) {
			randomLivery = Random.Range (0, 4);
		}
		SaveGame.SetInt (PlayerPrefsConstants.SELECTED_LIVERY, randomLivery);
		SaveGame.Save ();
		Load ();
	}
}
