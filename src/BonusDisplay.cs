using UnityEngine;
using UnityEngine.UI;

public class BonusDisplay : MonoBehaviour
{
    private const float FADE_IN_TIME = 1;
    private const float FADE_OUT_TIME = 6;
    private static float bonusTextAlpha;
    private static float trickTextAlpha;
    public TextMesh textMeshBonus;
    public TextMesh textMeshTrick;
    public Renderer bonusRenderer;
    public Renderer trickRenderer;

    public Color bonusColor;
    public Color trickColor;
    public static bool isBonusFadingIn = false;
    public static bool isBonusFadingOut = false;
    public static bool isTrickFadingIn = false;
    public static bool isTrickFadingOut = false;

    public static string bonusAmount;
    public static string trickDisplay;

    void Start()
    {
        bonusRenderer = textMeshBonus.GetComponent<Renderer>();
        trickRenderer = textMeshTrick.GetComponent<Renderer>();
        bonusColor = bonusRenderer.material.color;
        trickColor = trickRenderer.material.color;
        //start with the bonus text alpha at 0
        bonusRenderer.material.color = new Color(bonusRenderer.material.color.r, bonusRenderer.material.color.g,
            bonusRenderer.material.color.b, 0f);
        bonusAmount = string.Empty;
        bonusTextAlpha = 0f;
        trickTextAlpha = 0f;
        isBonusFadingIn = isBonusFadingOut = false;
        isTrickFadingIn = isTrickFadingOut = false;
    }

    void Update()
    {
        //update the text in the 3d text
        textMeshBonus.text = bonusAmount;
        textMeshTrick.text = trickDisplay;

        bonusRenderer.material.color = new Color(bonusColor.r, bonusColor.g,
            bonusColor.b, bonusTextAlpha);

        trickRenderer.material.color = new Color(trickColor.r, trickColor.g,
            trickColor.b, trickTextAlpha);

        //if the bonus text is fading in do the following:
        if (isBonusFadingIn)
        {
            FadeIn();
        }
        else if (isBonusFadingOut)
        {
            FadeOut();
        }

        if (isTrickFadingIn)
        {
            FadeTrickIn();
        }
        else if (isTrickFadingOut)
        {
            FadeTrickOut();
        }
    }

    /// <summary>
    /// Static function called to kick off the display of the score bonus.
    /// </summary>
    /// <param name="bonus">The amount of bonus awarded to the player</param>
    /// <param name="time">The amount of time they were in the streak</param>
    public static void AddBonus(int bonus, float time = 0f)
    {
        bonusAmount = "+" + bonus;
        bonusTextAlpha = 0f;
        isBonusFadingIn = true;
        isBonusFadingOut = false;
    }


    /// <summary>
    /// Static function called to kick off the display of the score bonus with custom text.
    /// </summary>
    /// <param name="bonus">The text to display for the bonus</param>
    /// <param name="time">The amount of time they were in the streak</param>
    public static void AddBonus(string bonus, float time = 0f)
    {
        bonusAmount = bonus;
        bonusTextAlpha = 0f;
        isBonusFadingIn = true;
        isBonusFadingOut = false;
    }

    /// <summary>
    /// Static function called to kick off the display of the tricks and bonuses earned for doing them.
    /// </summary>
    /// <param name="trickName">The name of the tricks and the bonus earned for performing it</param>
    public static void AddTrick(string trickName, int bonus)
    {
        if (trickTextAlpha == 0f)
        {
            AddBonus(bonus, 999);
            trickDisplay = trickName;
            trickTextAlpha = 0f;
            isTrickFadingIn = true;
            isTrickFadingOut = false;
        }
    }

    public static void MissionComplete(string trickName)
    {
        trickDisplay = trickName;
        trickTextAlpha = 0f;
        isTrickFadingIn = true;
        isTrickFadingOut = false;
    }

    void FadeIn()
    {
        //if the Color.a is less than 1
        if (bonusTextAlpha < .99f)
        {
            //interpolate between the text alpha and 1 over time
            bonusTextAlpha = Mathf.Lerp(bonusTextAlpha, 1, Time.deltaTime * 2);
        }
        else
        {
            //make sure the alpha = 1
            bonusTextAlpha = 1;
            isBonusFadingIn = false;
            isBonusFadingOut = true;
        }
    }

    void FadeOut()
    {
        //if the Color.a is greater than 0
        if (bonusTextAlpha > 0.01f)
        {
            //interpolate between the text alpha and 0 over time
            bonusTextAlpha = Mathf.Lerp(bonusTextAlpha, 0, Time.deltaTime * 2);
        }
        else
        {
            //make sure the alpha = 0
            bonusTextAlpha = 0;
            isBonusFadingOut = false;
        }
    }

    void FadeTrickIn()
    {
        //if the Color.a is less than 1
        if (trickTextAlpha < .99f)
        {
            //interpolate between the text alpha and 1 over time
            trickTextAlpha = Mathf.Lerp(trickTextAlpha, 1, Time.deltaTime * 2);
        }
        else
        {
            //make sure the alpha = 1
            trickTextAlpha = 1;
            isTrickFadingIn = false;
            isTrickFadingOut = true;
        }
    }

    void FadeTrickOut()
    {
        //if the Color.a is greater than 0
        if (trickTextAlpha > 0.01f)
        {
            //interpolate between the text alpha and 0 over time
            trickTextAlpha = Mathf.Lerp(trickTextAlpha, 0, Time.deltaTime * 2);
        }
        else
        {
            //make sure the alpha = 0
            trickTextAlpha = 0;
            isTrickFadingOut = false;
        }
    }

}
