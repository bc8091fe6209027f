/*
 * On wake, sets the first active camera's orthographic size to 38.
 */
using UnityEngine;

public class MobileCameraRotate : MonoBehaviour {

	public MobileCameraRotate() {

	}
	
	void Awake() {
		Camera.allCameras[0].orthographicSize = (38f);
	}
	
}
