/*
 * Drives the uGUI texts for total points, pending drift points and laps/time, reading live scores
 * from the level's points manager. The constructor finds its Text objects by scene name, so they
 * must exist when it is built. Each Update shows pending drift points with the multiplier, then
 * advances a fade-in begun by AddPoints or a fade-out begun by PointsExpired. During the fade-out
 * the total text counts toward the real total and a progress sound ticks. When the fade ends, the
 * total snaps to its exact value.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScoreHUD {
    public Text pointsText;
    public Text pointsToAddText;
    public Text lapsAndTimeLabelText;
    public Text lapsAndTimeText;

    public int pointsToAdd;
    public int pointsAddedToTotal;

    private bool isPointsAddedTextFadingIn;
    private bool isPointsAddedTextFadingOut;

    private float timeSinceLastProgressSound;

    public ScoreHUD() {
        pointsText = GameObject.Find("GUI_Points").GetComponent<Text>();
        pointsToAddText = GameObject.Find("GUI_Points_Added").GetComponent<Text>();

        lapsAndTimeText = GameObject.Find("TimeLaps/GUI_Laps_Time").GetComponent<Text>();
        lapsAndTimeLabelText = GameObject.Find("TimeLaps/label").GetComponent<Text>();

        isPointsAddedTextFadingIn = false;
        pointsToAdd = pointsAddedToTotal = 0;
    }

	public void Update () {
        // This shows text such as "+1,234 x3", and while a fade-out is showing the banked amount,
        // that text is left in place.
        if ((int)GameEntryPoint.levelManager.pointsManager.currentDriftPoints > 0) {
            pointsToAddText.text = "+" + GameEntryPoint.levelManager.pointsManager.currentDriftPoints.ToString("#,#") +
                " <color=red>x" + GameEntryPoint.levelManager.pointsManager.GetMultiplier() + "</color>";
        }
        else if (!isPointsAddedTextFadingOut) {
            pointsToAddText.text = string.Empty;
        }

        if (isPointsAddedTextFadingIn) {
            FadeIn();
        }
        else if (isPointsAddedTextFadingOut) {
            FadeOut();
        }
    }

    void FadeIn() {
        // Alpha closes deltaTime*2 of the gap each frame, about 3% at 60 fps, and snaps to 1 past
        // 0.99.
        if (pointsToAddText.color.a < 0.99f) {
            pointsToAddText.color = new Color(pointsToAddText.color.r, pointsToAddText.color.g, pointsToAddText.color.b, Mathf.Lerp(pointsToAddText.color.a, 1f, Time.deltaTime * 2f));
        }
        else {
            pointsToAddText.color = new Color(pointsToAddText.color.r, pointsToAddText.color.g, pointsToAddText.color.b, 1f);
            isPointsAddedTextFadingIn = false;
        }
    }

    void FadeOut() {
        if (pointsToAddText.color.a > 0.01f) {
            // Alpha falls linearly at one unit per second, so the fade lasts about a second, while
            // the shown total closes deltaTime*18 of its gap, about 30% per frame at 60 fps.
            pointsToAddText.color = new Color(pointsToAddText.color.r, pointsToAddText.color.g, pointsToAddText.color.b, pointsToAddText.color.a - Time.deltaTime * 1f);
            pointsAddedToTotal = (int)Mathf.Lerp(pointsAddedToTotal, (int)GameEntryPoint.levelManager.pointsManager.totalPoints, Time.deltaTime * 18f);
            pointsText.text = string.Empty + pointsAddedToTotal.ToString("#,#");
            UpdateProgressAudio();
        }
        else {
            pointsToAddText.color = new Color(pointsToAddText.color.r, pointsToAddText.color.g, pointsToAddText.color.b, 0f);
            isPointsAddedTextFadingOut = false;
            pointsAddedToTotal = (int)GameEntryPoint.levelManager.pointsManager.totalPoints;
            // The "#,#" format renders zero as an empty string.
            pointsText.text = string.Empty + GameEntryPoint.levelManager.pointsManager.totalPoints.ToString("#,#");
        }
    }

    public void AddPoints(int points) {
        // Alpha is set to 1 on every call, so a fade-in begun here ends at its next FadeIn check.
        pointsToAddText.color = new Color(pointsToAddText.color.r, pointsToAddText.color.g, pointsToAddText.color.b, 1f);
        if (!isPointsAddedTextFadingIn) {
            pointsToAddText.color = new Color(pointsToAddText.color.r, pointsToAddText.color.g, pointsToAddText.color.b, 1f);
            isPointsAddedTextFadingIn = true;
            isPointsAddedTextFadingOut = false;
        }
    }

    public void UpdateLapsTimeText(string text) {
        if (lapsAndTimeText != null) {
            lapsAndTimeText.text = text;
        }
    }

    public void PointsExpired() {
        // The banked amount is the drift points truncated to int times the multiplier, for example
        // 250 at x3 showing "+750". The text needs a ShakeText component.
        pointsToAddText.text = "+" + ((int)GameEntryPoint.levelManager.pointsManager.currentDriftPoints * GameEntryPoint.levelManager.pointsManager.GetMultiplier()).ToString("#,#");
        pointsToAddText.GetComponent<ShakeText>().MoveOut();
        isPointsAddedTextFadingIn = false;
        isPointsAddedTextFadingOut = true;
    }

    public void UpdateProgressAudio() {
        timeSinceLastProgressSound += Time.deltaTime;
        // The timer grows only while this is called, so the sound plays at most about twenty times
        // per second during a count.
        if (timeSinceLastProgressSound > 0.05f) {
            timeSinceLastProgressSound = 0f;
            AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_XP_METER);
        }
    }
}
