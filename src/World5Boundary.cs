using UnityEngine;

public class World5Boundary : WorldBoundary {
	// Use this for initialization
	void Start () {
	    this.currentIndex = PlayerSpawnSingleton.WORLD_5;
	}
}
