/*
 * Slides a camera between a pre-game panel and a leaderboard panel, keeping UI selection and
 * back-button handling in step with the shown panel. Init finds both camera targets and the
 * EventSystem once, then places the camera at the pre-game offset. The move methods set the first
 * selected control, start a smoothed move and record the current target. A single isAnimating flag
 * is set by IsCoroutineRunning and cleared when MoveCamera finishes, so move requests made
 * mid-move are dropped. Cancel or Escape leaves for the overworld from pre-game and returns to
 * pre-game from the leaderboard.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

public class PreGameCameraMover : MonoBehaviour
{
    private bool isAnimating;
    private Transform LeaderboardTarget;
    private Transform PreGameTarget;
    private EventSystem eventSystem;
    public GameObject LeaderboardFirstSelected;
    public GameObject PreGameFirstSelected;
    public GameObject PreGamePostGameFirstSelected;
    private bool initialized = false;
    private Target currentTarget;

    void Awake()
    {
        Camera camera = transform.GetComponent<Camera>();
        // The orthographic size is fixed at 38 in Awake, before any Start runs.
        camera.orthographicSize = 38f;
    }

    void Start ()
    {
        Init();
    }

    public void MoveToLeaderboard()
    {
        if (!IsCoroutineRunning()) {
            // Init is called here because this method may be called before Start.
            Init();
            eventSystem.SetSelectedGameObject(LeaderboardFirstSelected, null);
            StartCoroutine(MoveCamera(LeaderboardTarget.position));
            currentTarget = Target.Leaderboard;
            LeaderboardScreenUpdater.Instance(true).OnEnterScreen();
        }
    }

    private void Init()
    {
        if (!initialized) {
            initialized = true;
            LeaderboardTarget = transform.parent.Find("Canvas/Leaderboard/CameraTarget").GetComponent<Transform>();
            PreGameTarget = transform.parent.Find("Canvas/PreGame/CameraTarget").GetComponent<Transform>();
            eventSystem = GameObject.Find("EventSystem").GetComponent<EventSystem>();
            isAnimating = false;
            // This uses the same (-28, keep y, -6) offset as NavigateTo, so the starting spot
            // matches where a move to pre-game ends.
            transform.position = new Vector3(PreGameTarget.position.x - 28, transform.position.y,
                        PreGameTarget.position.z - 6);
            currentTarget = Target.PreGame;
        }
    }
	
	void Update ()
    {
        if (Rewired.ReInput.players.GetPlayer(0).GetButtonDown("UICancel") || Input.GetKeyDown(KeyCode.Escape))
        {
            switch (currentTarget)
            {
                case Target.PreGame:
                    gameObject.GetComponent<PreGameNavigation>().GoToOverworld();
                    break;
                case Target.Leaderboard:
                    MoveToPreGame();
                    break;
            }
        }
    }

    public void MoveToPreGame()
    {
        // The leaderboard exit is signalled even when the move request below is dropped.
        if (LeaderboardScreenUpdater.LeaderboardScreenIsActive) {
            LeaderboardScreenUpdater.Instance().OnExitScreen();
        }

        // This uses eventSystem without calling Init, so it relies on Start having run.
        if (!IsCoroutineRunning()) {
            if (PreGameScreen.IsInPostGame()) {
                eventSystem.SetSelectedGameObject(PreGamePostGameFirstSelected, null);
                StartCoroutine(MoveCamera(PreGameTarget.position));
            }
            else {
                eventSystem.SetSelectedGameObject(PreGameFirstSelected, null);
                StartCoroutine(MoveCamera(PreGameTarget.position));
            }
            currentTarget = Target.PreGame;
        }
    }

    /// <summary>
    /// Test-and-set: the first call claims the flag and returns false, so the caller must then
    /// start MoveCamera, which releases it.
    /// </summary>
    private bool IsCoroutineRunning()
    {
        if (!isAnimating) {
            isAnimating = true;
            return false;
        }
        else {
            return true;
        }
    }

    IEnumerator MoveCamera(Vector3 target)
    {
        yield return StartCoroutine(NavigateTo(target));
        // The flag is cleared only after the whole move finishes, which blocks new moves until
        // then.
        isAnimating = false;
    }

    public IEnumerator NavigateTo(Vector3 target)
    {
        target = new Vector3(target.x - 28, transform.position.y, target.z - 6);
        float elapsedTime = 0;
        float smoothTime = 0.15f;

        Vector3 velocity = Vector3.zero;
        // The loop runs for about 0.15 s of frames, roughly nine at 60 fps. SmoothDamp with that
        // smoothTime does not fully arrive, so the final assignment snaps into place.
        while (elapsedTime < smoothTime) {
            transform.position = Vector3.SmoothDamp(transform.position, target, ref velocity, smoothTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
        transform.position = target;
    }

    private enum Target
    {
        PreGame,
        Leaderboard
    }
}
