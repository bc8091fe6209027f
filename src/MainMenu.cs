/*
 * Loads build scene 6 asynchronously at start and lets it activate once loading completes.
 */
using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;

public class MainMenu : MonoBehaviour
{
	IEnumerator Start() {
		AsyncOperation async = SceneManager.LoadSceneAsync(6);
		yield return async;
		Debug.Log("Loading complete");
		
		if(async != null) {
			async.allowSceneActivation = true;
		}
	}
}
