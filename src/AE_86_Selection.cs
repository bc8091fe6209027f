using UnityEngine;


public class AE_86_Selection : CarSelection {
	
	// Use this for initialization
	public override void Start () {
        CAR_INDEX = 0;
		base.Start();
	}
}
