/*
 * Runs a pre-race countdown: a UI object slides in from the left, the text counts down with a beep
 * each second, then shows a localized go message. Afterwards the object slides back out and the
 * game state switches to running. Callers start Overview as a coroutine, and Init runs first so
 * the slide endpoints come from the object's current position.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class CountdownTimer : MonoBehaviour {

    public Text timerDisplay;
    private int currentCountdownTime;
    private int COUNTDOWN_TIME_FROM = 3;
    private bool IsCountdownRunning;

    public GameObject TheGameObject;
    Vector3 InitialPosition;
    Vector3 FinalPosition;

	void Awake () {
        TheGameObject.SetActive(false);
	}

    void Init()
    {
        timerDisplay.text = string.Empty;
        currentCountdownTime = COUNTDOWN_TIME_FROM;
        IsCountdownRunning = false;
        FinalPosition = TheGameObject.transform.position;
        // Screen.width / 2 is integer division, so a width of 1920 moves the start point 960 units
        // left of the resting x.
        InitialPosition = new Vector3(TheGameObject.transform.position.x - Screen.width / 2, TheGameObject.transform.position.y, TheGameObject.transform.position.z);
        TheGameObject.transform.position = InitialPosition;
        TheGameObject.SetActive(false);
    }

    public IEnumerator Overview()
    {
        Init();

        if (!IsCountdownRunning)
        {
            IsCountdownRunning = true;
            yield return StartCoroutine(Countdown());
        }

        IsCountdownRunning = false;
        timerDisplay.text = string.Empty;
    }

    private IEnumerator Countdown()
    {
        yield return StartCoroutine(SlideIn());

        // With COUNTDOWN_TIME_FROM at 3, this shows 3, 2 and 1, each with a beep and a one-second
        // wait.
        while (currentCountdownTime > 0)
        {
            timerDisplay.text = string.Empty + currentCountdownTime;
            AudioSingleton.instance.PlaySoundEffect(AudioNamesSoundEffects.COUNTDOWN_BEEP);
            yield return new WaitForSeconds(1f);
            currentCountdownTime -= 1;
            yield return 0;
        }

        timerDisplay.text = Localization.getString("txt_Go!");
        AudioSingleton.instance.PlaySoundEffect(AudioNamesSoundEffects.COUNTDOWN_FINISHEDBEEP);
        yield return StartCoroutine(SlideOut());
        TheGameObject.SetActive(false);
        // The gear coroutine is started but not awaited, so this coroutine ends right after the
        // state change.
        GameStates.SetState(GameStates.CURRENT_STATE.RUNNING);

        StartCoroutine(GameEntryPoint.levelManager.playerManager.StartInFirstGearHack());
    }

    public IEnumerator SlideIn()
    {

        float elapsedTime = 0.0f;
        float smoothTime = 0.4f;
        Vector3 velocity = Vector3.zero;

        // The loop ends after 0.8 s of frame time, not on arrival, so the object ends close to the
        // target but not exactly on it. velocity is passed by ref so the damping carries over
        // between frames.
        while (elapsedTime < (2 * smoothTime))
        {
            TheGameObject.transform.position = Vector3.SmoothDamp(TheGameObject.transform.position, FinalPosition, ref velocity, smoothTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    public IEnumerator SlideOut()
    {

        float elapsedTime = 0.0f;
        float smoothTime = 0.4f;
        Vector3 velocity = Vector3.zero;

        while (elapsedTime < (2 * smoothTime))
        {
            TheGameObject.transform.position = Vector3.SmoothDamp(TheGameObject.transform.position, InitialPosition, ref velocity, smoothTime);
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    public void Toggle(bool value)
    {
        if (TheGameObject != null)
        {
            TheGameObject.SetActive(value);
        }
    }
}
