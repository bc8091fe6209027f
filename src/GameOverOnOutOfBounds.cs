/*
 * Calls GameOver(false) on the level manager whenever any collider, of any tag, enters this
 * trigger.
 */
using UnityEngine;

public class GameOverOnOutOfBounds : MonoBehaviour
{
	void OnTriggerEnter(Collider other) {
		GameEntryPoint.levelManager.GameOver (false);
	}
}
