/*
 * Keeps the camera at a fixed height above the player and at a fixed x/z offset from a child named
 * CameraTarget, which it slides forward or back along the car's local z axis according to speed.
 * Start sets the field of view from the saved setting, finds the player and drops the camera at a
 * random spot up to 500 units away on x and z, so the first frames sweep in toward the car.
 * LateUpdate retries the player lookup until it succeeds, then moves the lead target and eases the
 * camera toward it.
 */
using UnityEngine;

public class CameraFollowIsometric : MonoBehaviour {

    public float distance;
    public float xOffset;
    public float zOffset;

    private Transform currentTransform;
    private Transform cameraTarget;
    public float MAX_CAMERA_TARGET_DISTANCE = 20;
    public float MAX_VELOCITY = 20;
    public float MAX_ANGULAR_VELOCITY = 4.5f;
    public float heightDamping = 3.0f;
    public float rotationDamping = 3.0f;
    private float defaultFOV;

	public float mFollowRate = 3;

    private void Start()
    {
		// With the default setting of 10 the field of view is 2 * (25 + 10) = 70, and defaultFOV
		// keeps that value as the reference for scaling the lead.
		int fovSetting = SaveGame.GetInt (PlayerPrefsConstants.GAME_SETTINGS_CAMERA_FOV, 10);
		GetComponent<Camera>().fieldOfView = 2* (25 + fovSetting);
        defaultFOV = GetComponent<Camera>().fieldOfView;
        Initialize();
        if (currentTransform == null) return; // no player yet: LateUpdate keeps looking for one
        transform.position = new Vector3(currentTransform.position.x + Random.Range(-500.0f, 500.0f), currentTransform.position.y + distance, currentTransform.position.z + Random.Range(-500.0f, 500.0f));
    }

    /// <summary>
    /// Takes the player from the first of the three managers that is not null. If none exists, both
    /// transforms stay null and LateUpdate tries again next frame.
    /// </summary>
    private void Initialize()
    {
        if (WorldManager.playerManager != null)
        {
            cameraTarget = WorldManager.playerManager.PlayerObject.transform.Find("CameraTarget").transform;
            currentTransform = WorldManager.playerManager.PlayerObject.transform;
        }
        else if (GameEntryPoint.levelManager != null)
        {
            cameraTarget = GameEntryPoint.levelManager.playerManager.PlayerObject.transform.Find("CameraTarget").transform;
            currentTransform = GameEntryPoint.levelManager.playerManager.PlayerObject.transform;
        }
        else if (LoadingManager.playerManager != null)
        {
            cameraTarget = LoadingManager.playerManager.PlayerObject.transform.Find("CameraTarget").transform;
            currentTransform = LoadingManager.playerManager.PlayerObject.transform;
        }
        else
        {
            Debug.Log("error finding player");
        }
    }

    public void LateUpdate()
    {
        if (cameraTarget == null)
        {
            Initialize();
            if (cameraTarget == null) return;
        }
        float deltaTime = Time.deltaTime;
        // During replay playback unscaled time is used, so the follow speed does not change with
        // Time.timeScale.
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
        {
            deltaTime = Time.unscaledDeltaTime;
        }

        CalculateCameraTargetLead();

		// Each frame this covers a fraction deltaTime * mFollowRate of the remaining distance. At
		// 60 fps with a rate of 3 that is 5 percent, so the camera trails the target instead of
		// snapping to it.
		transform.position = Vector3.Lerp (
			transform.position, 
			new Vector3( cameraTarget.position.x + xOffset
				, currentTransform.position.y + distance
				, cameraTarget.position.z + zOffset
			),deltaTime * mFollowRate
		);

    }

    /// <summary>
    /// Returns true when forward speed in the car's local frame is below 5, which includes
    /// reversing.
    /// </summary>
    private bool CheckCarGoingSlow()
    {
        if (currentTransform.InverseTransformDirection(currentTransform.GetComponent<Rigidbody>().velocity).z < 5)
        {
            return true;
        }
        return false;
    }

    /*
     * The camera will lead ahead or behind along the Z axis based on the player's current velocity
     */
    private void CalculateCameraTargetLead()
    {
        // With the defaults, a local forward speed of 10 gives 10 / 20 * 20 = 10 units of lead.
        // Reversing gives a negative lead, which puts the target behind the car.
        Vector3 localVelocity = currentTransform.InverseTransformDirection(currentTransform.GetComponent<Rigidbody>().velocity);
        float normalizedSpeed = localVelocity.z / MAX_VELOCITY;
        float lead = normalizedSpeed * MAX_CAMERA_TARGET_DISTANCE;
        float fov = GetComponent<Camera>().fieldOfView;
        if (fov < defaultFOV)
        {
            lead = lead * (fov / defaultFOV);
        }

        // Up to an angular speed of 3 the factor stays 1 and the lead is unchanged. At 4.5 the
        // factor is 1.5 and the lead is halved, and at 6 the lead reaches zero.
        float angularVelocityRot = 1.0f;
        if (currentTransform.GetComponent<Rigidbody>().angularVelocity.magnitude > 3.0f)
        {
            angularVelocityRot = Mathf.Abs(currentTransform.GetComponent<Rigidbody>().angularVelocity.magnitude / 3.0f);
        }

        /// if there is a lot of angular velocity make the camera lead a lot less
        lead = lead * (2.0f - angularVelocityRot);
        // With the default maximum, the clamp keeps the target within 20 units either way.
        lead = Mathf.Clamp(lead, -MAX_CAMERA_TARGET_DISTANCE, MAX_CAMERA_TARGET_DISTANCE);

        cameraTarget.localPosition = new Vector3(0, 0, lead);
    }
}
