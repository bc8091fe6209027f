/*
 * Prints "hit ground" to the console on every collision it enters.
 */
using UnityEngine;

public class PlayerColliderGround : MonoBehaviour {

	void OnCollisionEnter(Collision other)
	{
		print("hit ground");
	}
}
