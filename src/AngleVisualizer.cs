/*
 * Scales a marker object in proportion to a current angle, so that it matches the target object's
 * x scale when the angle reaches targetAngle.
 */
using UnityEngine;

public class AngleVisualizer {

    private GameObject TargetObject;
    private GameObject CurrentScoreObject;
    private float targetAngle;

    public AngleVisualizer(GameObject TargetObject, GameObject CurrentScoreObject, float targetAngle)
    {
        this.TargetObject = TargetObject;
        this.CurrentScoreObject = CurrentScoreObject;
        this.targetAngle = targetAngle;
    }

    public void Update (float currentAngle) {
        // Example: a target x scale of 2 with a targetAngle of 90 and a current angle of 45 gives
        // a scale of 1.
        float scale = (currentAngle*TargetObject.transform.localScale.x)/targetAngle;
        CurrentScoreObject.transform.localScale = new Vector3(scale, CurrentScoreObject.transform.localScale.y, scale);
	}
}
