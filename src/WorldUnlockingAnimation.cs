/*
 * Plays a one-off camera cinematic for a world bridge. Begin records the main camera position,
 * disables its follow script and starts a coroutine. The coroutine letterboxes the screen, pauses
 * the player and mutes audio, then glides the camera above the CameraTarget child. Next it fires
 * the sibling WorldUnlocker's bridge animation with vibration and sound, glides back, and restores
 * camera, pause and audio. Start must have run before Begin so the target position is cached, and
 * WorldManager.isAnimationOrCutsceneRunning stays true for the whole sequence.
 */
using UnityEngine;
using System.Collections;


public class WorldUnlockingAnimation : MonoBehaviour {

	private Vector3 BridgeTarget;
	private Vector3 CameraStartPosition;
	
	private Vector3 savedVelocity = new Vector3();
	private Vector3 savedAngularVelocity = new Vector3();
	
	private const float CAMERA_MOVE_TIME = 3f;
	private const float VIBRATION_TIME = 3.5f;
	
	void Start() {
		BridgeTarget = transform.Find("CameraTarget").position;
	}
	
	public void Begin () {

		CameraStartPosition = Camera.main.transform.position;
		GameObject.Find("Camera Main").GetComponent<CameraFollowIsometric>().enabled = false;
		StartCoroutine(CameraAnimation());
	}

	IEnumerator CameraAnimation () {
		WorldManager.isAnimationOrCutsceneRunning = true;
		WorldManager.playerManager.UpdatePaused();
		WorldManager.playerManager.MuteAllAudioSources();
		
		GameObject.Find("CameraAnimationOverlay").GetComponent<LetterboxingAnimation>().Show();
		yield return new WaitForSeconds(1.7f);

		yield return StartCoroutine(MoveCameraToBridge(GameObject.Find("Camera Main").transform.position, BridgeTarget, CAMERA_MOVE_TIME));
		
		// This needs a WorldUnlocker on the same GameObject; its PlayAnimation fires the Go
		// trigger and disables the Collider child.
		transform.gameObject.GetComponent<WorldUnlocker>().PlayAnimation();
		VibrationSingleton.instance.VibrateRightMotor(2.5f, 0.6f);
		AudioSingleton.instance.PlaySoundEffect(SoundTypes.BridgeUnlock);
		
		yield return new WaitForSeconds(1.5f);

		yield return StartCoroutine(MoveCameraToCar(GameObject.Find("Camera Main").transform.position, CameraStartPosition, CAMERA_MOVE_TIME));

		GameObject.Find("Camera Main").GetComponent<CameraFollowIsometric>().enabled = true;
		GameObject.Find("CameraAnimationOverlay").GetComponent<LetterboxingAnimation>().Hide();
		
		WorldManager.isAnimationOrCutsceneRunning = false;
		
		WorldManager.playerManager.Update();
		WorldManager.playerManager.UnMuteAllAudioSources();
		

		NoodleFlurryHandler.ShowRateGamePopup();
		if (SaveGame.GetInt (PlayerPrefsConstants.HAS_COMPLETED_GAME, 0)==0)
		{
			EventNotification.AddMessage(Localization.getString("txt_new"));
		}
	}
	
	IEnumerator MoveCameraToBridge(Vector3 startPosition, Vector3 endPosition, float time) {
		float t = 0;
		// The camera ends raised by the follow script's distance above the target, matching the
		// height it keeps over the car.
		float heightOfCameraOverCar = Camera.main.GetComponent<CameraFollowIsometric>().distance;
		while(t <= 1)
        {
            // t grows by the fraction of time elapsed: with time 3 at 60 fps each frame adds about
            // 0.0056, so the glide takes roughly 180 frames, and SmoothStep clamps the last
            // overshoot past 1 onto the target exactly.
            t += (Time.deltaTime/time);
			Camera.main.transform.position = Vector3.Lerp(startPosition, new Vector3(endPosition.x,endPosition.y+heightOfCameraOverCar,endPosition.z), Mathf.SmoothStep(0.0f, 1.0f, t));
			yield return 0;
        }
    }
	
	IEnumerator MoveCameraToCar(Vector3 startPosition, Vector3 endPosition, float time) {
		float t = 0;
		while(t <= 1)
        {
            t += (Time.deltaTime/time);
			Camera.main.transform.position = Vector3.Lerp(startPosition, new Vector3(endPosition.x,endPosition.y,endPosition.z), Mathf.SmoothStep(0.0f, 1.0f, t));
			yield return 0;
        }
    }
}
