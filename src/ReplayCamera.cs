using UnityEngine;

/// <summary>
/// Camera behaviour during replay playback, added to the main camera by ReplayManager and removed
/// when playback stops. An enabled CameraFollowIsometric on the camera already follows the
/// replayed car (in unscaled time during playback); otherwise this keeps the camera at its
/// starting offset from the car, easing in unscaled time so fast-forward and slow motion do not
/// change how it follows. SwitchView cycles that view, a chase view behind the car and an overhead
/// view; Zoom moves the camera nearer or farther in the chase and overhead views.
/// </summary>
public class ReplayCamera : MonoBehaviour
{
    private const float FOLLOW_RATE = 3f;
    private const int VIEW_COUNT = 3;
    private const float MIN_ZOOM = 0.5f;
    private const float MAX_ZOOM = 2f;
    private static readonly Vector3 CHASE_OFFSET = new Vector3(0f, 2.5f, -7f);
    private static readonly Vector3 OVERHEAD_OFFSET = new Vector3(0f, 25f, -0.1f);

    private int view;
    private bool followWasEnabled;
    private float zoom = 1f;

    private CameraFollowIsometric follow;
    private Transform car;
    private Vector3 offset;

    private void Start()
    {
        follow = GetComponent<CameraFollowIsometric>();
        followWasEnabled = follow != null && follow.enabled;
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

    public void SwitchView()
    {
        view = (view + 1) % VIEW_COUNT;
        if (follow != null)
        {
            follow.enabled = view == 0 && followWasEnabled;
        }
    }

    public void Zoom(float amount)
    {
        zoom = Mathf.Clamp(zoom - amount, MIN_ZOOM, MAX_ZOOM);
    }

    private void LateUpdate()
    {
        if (car == null || (view == 0 && follow != null && follow.enabled))
        {
            return;
        }
        Vector3 target = car.position + offset;
        if (view == 1)
        {
            target = car.TransformPoint(CHASE_OFFSET * zoom);
        }
        else if (view == 2)
        {
            target = car.position + OVERHEAD_OFFSET * zoom;
        }
        transform.position = Vector3.Lerp(transform.position, target, Time.unscaledDeltaTime * FOLLOW_RATE);
        transform.LookAt(car);
    }

    private void OnDestroy()
    {
        if (follow != null)
        {
            follow.enabled = followWasEnabled;
        }
    }
}
