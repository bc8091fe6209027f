using UnityEngine;
using Rewired;

public class AccelerometerInput : MonoBehaviour {
	public AnimationCurve accelerometerFeel;
	// Use this for initialization
	void Start () {	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 dir = Input.acceleration;
		// Normalizing keeps only the tilt direction, not its strength. The curve then scales each
		// axis: for example x 0.5 with curve value 0.8 gives 0.4, which is sent as 0.8.
		dir.Normalize();
		dir.x *= accelerometerFeel.Evaluate(dir.x);
		dir.y *= accelerometerFeel.Evaluate(dir.y);
		// clamp x and y to the range -1..1
		if (dir.x > 1f)
			dir.x = 1f;
		if (dir.x < -1f)
			dir.x = -1f;
		if (dir.y > 1f)
			dir.y = 1f;
		if (dir.y < -1f)
			dir.y = -1f;
		// After the clamp, values sent to custom controller 0 range from -2 to 2.
		ReInput.controllers.GetCustomController(0).SetAxisValue ("Stick X", dir.x * 2.0f);
		ReInput.controllers.GetCustomController(0).SetAxisValue ("Stick Y", dir.y * 2.0f);
	}
}
