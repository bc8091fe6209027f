/*
 * Acts as a trigger that, when a car drives through, stores its own difficulty (0 to 2) in the
 * saved settings, reloads the player's difficulty and sets stability assist to match. It then
 * refreshes the underline on every chooser in the scene, so only the chooser whose value equals
 * the saved difficulty stays underlined, and then saves. On Start each chooser underlines itself
 * if it matches the saved value.
 */
using UnityEngine;

public class TutorialDifficultyChooser : MonoBehaviour 
{
	[Range(0,2)]
	public int difficulty;
	public GameObject underlineObject;

	void Start()
	{
		CheckDifficulty();
	}

	public void CheckDifficulty()
	{
		// With no saved setting the default is 1, so on first run the middle chooser is
		// underlined.
		if (difficulty == SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY, 1))
		{
			underlineObject.SetActive(true);
		}
		else
		{
			underlineObject.SetActive(false);
		}
	}

	void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Car"))
		{
			// change poweredge difficulty (game settings difficulty)
			SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY, difficulty);
			WorldManager.playerManager.LoadDifficulty ();
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_CAR_SELECTION_1);

			// change stability assist to match new difficulty
			SetStabilityAssistFromDifficulty(difficulty);

			// refresh respective checkboxes to reflect changes
			CheckDifficulty();
			// Refreshing every chooser, this one included, clears the underline from the one
			// chosen before.
			TutorialDifficultyChooser[] difficultyObjects = FindObjectsOfType<TutorialDifficultyChooser>();
			
			foreach (var difficultyObject in difficultyObjects)
			{
				difficultyObject.CheckDifficulty();
			}

			// save
			SaveGame.Save();
		}
	}

	private void SetStabilityAssistFromDifficulty(int difficulty)
	{
		// Difficulty 0 sets assist 10, 1 sets 5, 2 sets 0; any other value leaves the setting as
		// it was.
		switch (difficulty)
		{
			case 0:
				SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 10);
				break;
			
			case 1:
				SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 5);
				break;
			
			case 2:
				SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 0);
				break;

			default:
				break;
		}
		
		// Runs after the setting is written, so the helper picks up the new strength.
		WorldManager.playerManager.PlayerObject.GetComponent<Arcader>().RefreshStabilityHelperStrength();
	}
}
