using UnityEngine;

public class World4Boundary : WorldBoundary {
	// Use this for initialization
	void Start () {
	    this.currentIndex = PlayerSpawnSingleton.WORLD_4;
	}
}
