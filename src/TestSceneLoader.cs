/*
 * Debug scene switcher: the first instance survives scene loads and later copies destroy
 * themselves. In debug builds the number keys load fixed scenes, and C only forces garbage
 * collection and unloads unused assets.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TestSceneLoader : MonoBehaviour {
	static TestSceneLoader _instance;
	void Start () {
		if(!_instance){
			_instance = this;
			DontDestroyOnLoad(this.gameObject);
		}else{
			Destroy(this.gameObject);
		}
	}
	void Update () {
		if ( Debug.isDebugBuild )
		{
			if(Input.GetKeyDown(KeyCode.Alpha1)){
				UnityEngine.SceneManagement.SceneManager.LoadScene ("DriftTrack1");
                // LoadScene completes on a later frame, so this cleanup runs while the old scene
                // is still loaded.
                Cleanup();
			}
			if(Input.GetKeyDown(KeyCode.Alpha2)){
                UnityEngine.SceneManagement.SceneManager.LoadScene ("Menu");
                Cleanup();
			}
			if(Input.GetKeyDown(KeyCode.Alpha3)){
                UnityEngine.SceneManagement.SceneManager.LoadScene ("MenuWorld");
                Cleanup();
			}
			if(Input.GetKeyDown(KeyCode.Alpha0)){
                UnityEngine.SceneManagement.SceneManager.LoadScene ("EmptyTest");
                Cleanup();
			}
			if(Input.GetKeyDown(KeyCode.C)){
                Cleanup();
			}
		}
	}
    private void Cleanup()
    {
        System.GC.Collect();
        Resources.UnloadUnusedAssets();
    }
}
