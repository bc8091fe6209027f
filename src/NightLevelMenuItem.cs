/*
 * Extends LevelMenuItem so a night level shows as locked or unlocked from EventChallengeProgress
 * for WorldNumber. It swaps sibling objects, shows the challenge count while locked, and posts a
 * one-time unlock message.
 */
using UnityEngine;

public class NightLevelMenuItem : LevelMenuItem
{
	// For unlock-by-event functionality
	[HideInInspector]
	public GameObject
		UnlockedGameObject;
	[HideInInspector]
	public GameObject
		LockedGameObject;
	[HideInInspector]
	public TextMesh
		ProgressDisplay;
	[HideInInspector]
	public TMPro.TextMeshPro LabelDisplay;
	[HideInInspector]
	public int WorldNumber;

	public override void Start()
	{
		base.Start();

		// Sibling objects are found by name under the parent, so these hidden public fields are
		// overwritten at Start.
		UnlockedGameObject = transform.parent.Find("Unlocked").gameObject;
		LockedGameObject = transform.parent.Find("Locked").gameObject;
		ProgressDisplay = transform.parent.Find("Locked/ProgressDisplay").GetComponent<TextMesh>();
		LabelDisplay = transform.parent.Find("Locked/Label").GetComponent<TMPro.TextMeshPro>();

		if (EventChallengeProgress.IsNightEventUnlocked(WorldNumber))
		{
			UnlockedGameObject.SetActive(true);
			LockedGameObject.SetActive(false);
			challengeDisplay.gameObject.SetActive(true);

			if (EventChallengeProgress.DidJustUnlockNightEvent(WorldNumber))
			{
				// The message is formatted with WorldNumber + 1, so WorldNumber 0 shows as 1.
				EventNotification.AddMessage(
					string.Format(Localization.getString("txt_world6"), WorldNumber + 1));
				// The just-unlocked flag is cleared after posting, so the message appears only
				// once.
				EventChallengeProgress.ClearJustUnlockedNightEvent(WorldNumber);
			}
		}
		else
		{
			UnlockedGameObject.SetActive(false);
			LockedGameObject.SetActive(true);
			challengeDisplay.gameObject.SetActive(false);

			int progressCount = EventChallengeProgress.GetEventChallengeProgress(WorldNumber);
			ProgressDisplay.text = "" + progressCount;
			// Only a count of exactly 1 uses the singular label; 0 and higher counts use
			// txt_event.
			if (progressCount == 1)
			{
				LabelDisplay.text = (Localization.getString("txt_event1"));
			}
			else
			{
				LabelDisplay.text = (Localization.getString("txt_event"));
			}
		}
	}
}
