using UnityEngine;

public class World6Boundary : WorldBoundary {
	// Use this for initialization
	void Start () {
	    this.currentIndex = PlayerSpawnSingleton.WORLD_6;
	}
}
