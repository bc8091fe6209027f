using UnityEngine;


public class SUPRA_Selection : CarSelection {
	
	// Use this for initialization
	public override void Start () {
        CAR_INDEX = 1;
		base.Start();
	}
}
