/*
 * Shows one shared string on every TextFade instance's TextMesh and fades it in and then out
 * through static state. BeginFade sets the text, resets alpha and starts the fade-in. Each frame
 * every instance copies the text and alpha onto its mesh, and one instance steps alpha toward 1,
 * then back toward 0, ending with both flags cleared.
 */
using UnityEngine;

public class TextFade : MonoBehaviour {

    public TextMesh textMesh;

	// Use this for initialization
	void Start () {
        this.textMesh.GetComponent<Renderer>().material.color = new Color(this.textMesh.GetComponent<Renderer>().material.color.r, this.textMesh.GetComponent<Renderer>().material.color.g, this.textMesh.GetComponent<Renderer>().material.color.b, 0.0f);
        stringToDisplay = string.Empty;
        alpha = 0.0f;

        isFadingIn = false;
        isFadingOut = false;
	}
	
	// Update is called once per frame
	void Update () {
        this.textMesh.text = stringToDisplay;
        // Written before the frame guard, so every instance shows the current alpha, including
        // those that do not advance it this frame.
        this.textMesh.GetComponent<Renderer>().material.color = new Color(this.textMesh.GetComponent<Renderer>().material.color.r, this.textMesh.GetComponent<Renderer>().material.color.g, this.textMesh.GetComponent<Renderer>().material.color.b, alpha);

        // The alpha is shared, so only the first instance to update in a frame advances it.
        if (fadeFrame == Time.frameCount)
            return;
        fadeFrame = Time.frameCount;

        if (isFadingIn)
        {
            FadeIn();
        }
        else if (isFadingOut)
        {
            FadeOut();
        }
    }

    #region Singeton
    private const float FADE_IN_TIME = 1.0f;
    private const float FADE_OUT_TIME = 6.0f;
    private static float alpha;
    private static int fadeFrame = -1;
    #endregion

    #region Static_API
    public static bool isFadingIn;
    public static bool isFadingOut;

    public static string stringToDisplay;

    public static void BeginFade(string value, float time)
    {
        stringToDisplay = value;
        alpha = 0.0f;
        isFadingIn = true;
        isFadingOut = false;
    }
    #endregion


    #region Fade_Animation
    void FadeIn()
    {
        if (alpha < 0.99f)
        {
            // Moves a fixed fraction of the remaining gap each frame, so the rise slows near the
            // target. At 50 fps t is 0.04, and alpha goes from 0 to 0.04 and then to about 0.078.
            // It snaps to 1 at 0.99 because the lerp alone would never quite reach 1.
            alpha = Mathf.Lerp(alpha, 1.0f, Time.deltaTime * 2.0f);
        }
        else
        {
            alpha = 1.0f;
            isFadingIn = false;
            isFadingOut = true;
        }
    }

    void FadeOut()
    {
        if (alpha > 0.01f)
        {
            alpha = Mathf.Lerp(alpha, 0.0f, Time.deltaTime * 2.0f);
        }
        else
        {
            alpha = 0.0f;
            isFadingOut = false;
        }
    }
    #endregion
}
