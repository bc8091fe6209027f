/*
 * On Awake, applies the fullscreen setting through SettingsManager as soon as this object loads.
 */
using UnityEngine;

public class CheckIfFullScreen : MonoBehaviour {
    
	void Awake () {
        SettingsManager.SetFullscreen();
    }
}
