using UnityEngine;

public class Tutorial1Boundary : WorldBoundary {
    // Use this for initialization
    void Start () {
        this.currentIndex = PlayerSpawnSingleton.WORLD_TUTORIAL_1;
    }
}
