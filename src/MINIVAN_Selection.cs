using UnityEngine;


public class MINIVAN_Selection : CarSelection {
	
	// Use this for initialization
	public override void Start () {
        CAR_INDEX = 5;
		base.Start();
	}
}
