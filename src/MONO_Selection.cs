using UnityEngine;


public class MONO_Selection : CarSelection {
	
	// Use this for initialization
	public override void Start () {
        print("NOT IMPLEMENTED");
		base.Start();
	}
}
