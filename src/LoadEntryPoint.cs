/*
 * Loads the scene at build index 1 as soon as this object wakes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadEntryPoint : MonoBehaviour {

	public LoadEntryPoint() {
	}

	void Awake() {
		SceneManager.LoadScene(1);
	}

}
