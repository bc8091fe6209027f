/*
 * Tints the car body's mesh from a colour index, which comes from the saved choice or, during
 * replay playback, from the replay's recorded colour. The colour is applied on Start unless the
 * car is a ghost. A random pick is saved, counted as a stat and then reapplied.
 */
using UnityEngine;

public class LoadCarColor: MonoBehaviour {
	[System.NonSerialized]public bool isGhost = false;
	
	void Start()
	{
		Load();	
	}

	public void Load()
	{
		if (!isGhost) {
			int color = SaveGame.GetInt (PlayerPrefsConstants.SELECTED_COLOR, 0);
			if (ReplayManager.Instance ().CurrentState == ReplayManager.ReplayState.Playback && ReplayManager.Instance ().CurrentReplayData () != null) {
				color = ReplayManager.Instance ().CurrentReplayData ().carColor;
			}
			SetColor (color);
		}
	}

	public void SetColor(int colorIdx)
	{
		// The material is found by the carColors name plus "Legacy" under Resources/Materials, and
		// only its color is copied.
		Material newMaterial = (Material) Resources.Load("Materials/" + CarColorStrings.carColors[colorIdx] + "Legacy", typeof(Material));
		MeshRenderer meshRenderer = gameObject.GetComponent<MeshRenderer>();
		if (meshRenderer != null) {
			meshRenderer.material.color = newMaterial.color;
		} else {
			print ("Car body mesh is null");
		}
	}

	public void LoadAndSaveRandomColor()
	{
		int current = SaveGame.GetInt (PlayerPrefsConstants.SELECTED_COLOR, 0);
		int randomColor = current;
		// Rerolls until the pick differs from the saved colour.
		while (randomColor == current) {
			randomColor = Random.Range (0, CarColorStrings.GetNumColors () + 1);
		}
		SaveGame.SetInt (PlayerPrefsConstants.SELECTED_COLOR, randomColor);
		SaveGame.Save ();
		Platform.Get ().IncrementStat (GameStatNames.PaintJobCount, 1);
		Load ();
	}
	
}
