/*
 * Unlocks the BuzzControlTower achievement when a collider tagged Car enters this trigger, unless
 * that collider is named ColliderWall.
 */
using UnityEngine;

public class Achievement_BuzzControlTower : MonoBehaviour {
    void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Car") && other.name != "ColliderWall")
        {
            Platform.Get().UnlockAchievement(GameAchievementNames.BuzzControlTower);
        }
    }
}
