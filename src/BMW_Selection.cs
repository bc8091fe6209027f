using UnityEngine;


public class BMW_Selection : CarSelection {
	
	// Use this for initialization
	public override void Start () {
        CAR_INDEX = 2;
		base.Start();
	}
}
