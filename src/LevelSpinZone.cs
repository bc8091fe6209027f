/*
 * Finishes the abstract spin zone for levels by awarding points and recording the spin, and does
 * nothing unless a level manager exists.
 */
using UnityEngine;

public class LevelSpinZone : SpinZone {
	public LevelSpinZone () : base () {}

	public override void OnSpinZoneCompleted () {
		if (GameEntryPoint.levelManager != null) {
			GameEntryPoint.levelManager.pointsManager.AddPoints (POINTS);
			// The text shows POINTS times the multiplier, so 3000 at multiplier 2 shows 6000,
			// while AddPoints receives the unscaled 3000.
			scoreDisplay.text = "" + POINTS * GameEntryPoint.levelManager.pointsManager.GetMultiplier ();
			if (ReplayManager.Instance ().CurrentState != ReplayManager.ReplayState.Playback) {
				print ("Increment SpinZone Stat");
				Platform.Get ().IncrementStat (GameStatNames.SpinZoneCount, 1);
			}
			EventChallengeManager.Instance ().NotifySpinZone ();
		}
	}
}
