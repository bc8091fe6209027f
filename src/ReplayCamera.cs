using UnityEngine;

/// <summary>
/// Camera behaviour during replay playback, added to the main camera by ReplayManager and removed
/// when playback stops. An enabled CameraFollowIsometric on the camera already follows the
/// replayed car (in unscaled time during playback); otherwise this keeps the camera at its
/// starting offset from the car, easing in unscaled time so fast-forward and slow motion do not
/// change how it follows.
/// </summary>
public class ReplayCamera : MonoBehaviour
{
    private const float FOLLOW_RATE = 3f;

    private CameraFollowIsometric follow;
    private Transform car;
    private Vector3 offset;

    private void Start()
    {
        follow = GetComponent<CameraFollowIsometric>();
        PlayerManager playerManager = WorldManager.playerManager;
        if (playerManager == null && GameEntryPoint.levelManager != null)
        {
            playerManager = GameEntryPoint.levelManager.playerManager;
        }
        if (playerManager != null && playerManager.PlayerObject != null)
        {
            car = playerManager.PlayerObject.transform;
            offset = transform.position - car.position;
        }
    }

    private void LateUpdate()
    {
        if (car == null || (follow != null && follow.enabled))
        {
            return;
        }
        transform.position = Vector3.Lerp(transform.position, car.position + offset, Time.unscaledDeltaTime * FOLLOW_RATE);
        transform.LookAt(car);
    }
}
