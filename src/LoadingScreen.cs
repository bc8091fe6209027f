using UnityEngine;
using System.Collections;

using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Loads the scene requested through AutoFade, holding activation until loaded and, with hints on,
/// LOAD_TIME_MIN_FOR_HINT seconds passed.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	AsyncOperation async;
	private float loadTime = 0f;
	
	static bool isLoading = false;
	static float LOAD_TIME_MIN_FOR_HINT = 4.5f;

	void Start()
	{
		print ("---------------------Loading Screen---------------------");
		StartCoroutine(Load ());
	}

	void Update()
	{
		// Switch to loaded scene after loading time if showing hints is enabled or when async load is finished
		if (async != null) {
			loadTime += Time.deltaTime;
			// While activation is held, progress stops at 0.9, so this means fully loaded; once activated,
			// isLoading is false and the scene is not activated again while it switches.
			if (async.progress >= 0.9f && isLoading) {
				// With hints on, a load ready after 2 s still waits until 4.5 s.
				if(!GUI_LoadingScreenHint.showHintOnLoad || loadTime > LOAD_TIME_MIN_FOR_HINT) {
					ActivateScene();
				}
			}
		} else {
			print ("error: async is null");
		}
	}
	IEnumerator Load()
	{
		yield return StartCoroutine(LoadNextLevel());
		
		print ("loading finished");
	}
	
	IEnumerator LoadNextLevel()
	{	
		GC.Collect();
		Resources.UnloadUnusedAssets(); // free up memory

		isLoading = true;

		// Loading scene by string name
		if(AutoFade.m_Instance.NavigateToSceneName != null && AutoFade.m_Instance.NavigateToSceneName != "") {
			if(Debug.isDebugBuild)
				Debug.Log( "Loading scene: " + AutoFade.m_Instance.NavigateToSceneName );
			async = SceneManager.LoadSceneAsync(AutoFade.m_Instance.NavigateToSceneName);
		} else	// Loading scene by index id
			async = SceneManager.LoadSceneAsync(AutoFade.m_Instance.NavigateToScene);

		// Clears the request once this load has started.
		AutoFade.m_Instance.NavigateToScene = -1;
		AutoFade.m_Instance.NavigateToSceneName = null;
		
		//Don't let the Scene activate until you allow it to.
		async.allowSceneActivation = false;

		yield return async;
	}

	public void ActivateScene() {
		AutoFade.FadeForFun(999, 0.1f, 1f, Color.white);
		//Activate the Scene
		async.allowSceneActivation = true;

		isLoading = false;
	}

	/// <summary>
	/// True while AutoFade is loading or this screen has not yet activated.
	/// </summary>
	public static bool IsLoading() {
		return AutoFade.IsLoadingAScene() || isLoading;
	}
}
