using UnityEngine;

public class World2Boundary : WorldBoundary {
	// Use this for initialization
	void Start () {
	    this.currentIndex = PlayerSpawnSingleton.WORLD_2;
	}
}
