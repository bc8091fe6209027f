/// <summary>
/// Awards a finished donut only when a level manager exists: adds POINTS, shows POINTS times the
/// multiplier, raises the donut statistic outside replay playback, and notifies challenges.
/// </summary>
public class LevelDonut : Donut {
	public override void OnDonutCompleted () {
		if (GameEntryPoint.levelManager != null) {
			GameEntryPoint.levelManager.pointsManager.AddPoints (POINTS);
			scoreDisplay.text = "" + POINTS * GameEntryPoint.levelManager.pointsManager.GetMultiplier ();
			if (ReplayManager.Instance ().CurrentState != ReplayManager.ReplayState.Playback) {
				print ("Increment Donut Stat");
				Platform.Get ().IncrementStat (GameStatNames.DonutCount, 1);
			}
			EventChallengeManager.Instance ().NotifyDonut ();
		}
	}
}
