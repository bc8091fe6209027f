using UnityEngine;


public class SX_240_Selection : CarSelection {
	
	// Use this for initialization
	public override void Start () {
        CAR_INDEX = 3;
		base.Start();
	}
}
