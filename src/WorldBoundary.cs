/*
 * Trigger that, when a collider tagged Car and not named ColliderWall enters, asks the spawn
 * singleton to switch to this boundary's world.
 */
using UnityEngine;

public abstract class WorldBoundary : MonoBehaviour
{
    [HideInInspector]
    public int currentIndex = 999;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Car")
            && other.name != "ColliderWall")
        {
            PlayerSpawnSingleton.instance.SetCurrentWorld(this.currentIndex);
        }
    }
}
