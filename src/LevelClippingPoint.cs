/// <summary>
/// Level variant of the clipping point. It adds the rounded bonus to the level's points, reports it
/// to challenges scaled by the multiplier, and accepts a pass only while DirectionChecker reports
/// the correct direction.
/// </summary>
public class LevelClippingPoint : ClippingPoint
{
	public override void OnClippingPointCompleted(int bestBonus) {
		if(GameEntryPoint.levelManager!=null){
			GameEntryPoint.levelManager.pointsManager.AddPoints(bestBonus);
            int pointsMult = GameEntryPoint.levelManager.pointsManager.GetMultiplier();
            EventChallengeManager.Instance().NotifyClippingPoint(bestBonus * pointsMult);
        }
	}

    public override bool IsPlayerTravellingInCorrectDirection() {
        return DirectionChecker.state == DirectionChecker.STATE.CORRECT_DIRECTION;
    }
}
