using UnityEngine;

public class World3Boundary : WorldBoundary {
	// Use this for initialization
	void Start () {
	    this.currentIndex = PlayerSpawnSingleton.WORLD_3;
	}
}
