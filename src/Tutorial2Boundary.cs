using UnityEngine;

public class Tutorial2Boundary : WorldBoundary {
    // Use this for initialization
    void Start () {
        this.currentIndex = PlayerSpawnSingleton.WORLD_TUTORIAL_2;
    }
}
