using UnityEngine;


public class AE_71_Selection : CarSelection {
	
	// Use this for initialization
	public override void Start () {
        CAR_INDEX = 4;
		base.Start();
	}
}
