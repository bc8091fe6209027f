/*
 * Spins the object about its local up axis at 100 degrees per second.
 */
using UnityEngine;

public class HiddenSwagScript : MonoBehaviour {

	void Update () {
		this.transform.Rotate (Vector3.up * Time.deltaTime * 100f);
	}
	
	void OnTriggerEnter(Collider other) {
	}
}
