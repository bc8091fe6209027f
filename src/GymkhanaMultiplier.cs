/*
 * Tracks a five-level score multiplier with its own HUD text and slider. AddPoints raises the
 * current level's value and switches to ACTIVE, where any overflow past a level's threshold
 * carries into the next level. After TIME_TILL_IDLE seconds without points it enters FADING,
 * draining five points every half second and stepping down a level each time the bar empties,
 * until it rests in IDLE at level zero. Nothing here runs by itself: the owner must call Update
 * every frame.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using CodeStage.AntiCheat.Detectors;

public class GymkhanaMultiplier
{

    public  enum CURRENT_STATE
    {
        IDLE = 0,
        ACTIVE = 1,
        FADING = 2
    }
	public  CURRENT_STATE currentState;

    public  float fadeWaitTime, fadingDeltaTime, timeSinceLastProgressSound;
    public  float timeSincePointsAddedLast;
    public const float TIME_TILL_IDLE = 5.0f;
    public   Text multiplierText, currentValueText;

    private Slider multiplierSlider;
	[HideInInspector]
	public GameObject player;


    /// <summary>
    /// Point threshold of each level, indexed by currentMultiplier from 0 to 4; the level shown on
    /// the HUD is the index plus one.
    /// </summary>
    public List<int> multiplierValues;
    public int currentMultiplier;
    public int currentValue;
    private const int MAX_MULTIPLIER = 5;
    private const int MULTIPLIER_1 = 250;
    private const int MULTIPLIER_2 = 250;
    private const int MULTIPLIER_3 = 250;
    private const int MULTIPLIER_4 = 250;
    private const int MULTIPLIER_5 = 250;

    /// <summary>
    /// GameObject.Find returns null when a named object is missing, and the GetComponent call after
    /// it then throws, so the three HUD objects must exist before construction.
    /// </summary>
    public GymkhanaMultiplier()
    {
        SetState(CURRENT_STATE.IDLE);
        fadingDeltaTime = fadeWaitTime = timeSincePointsAddedLast = 0f;
        multiplierValues = new List<int>();
        multiplierValues.Add(MULTIPLIER_1);
        multiplierValues.Add(MULTIPLIER_2);
        multiplierValues.Add(MULTIPLIER_3);
        multiplierValues.Add(MULTIPLIER_4);
        multiplierValues.Add(MULTIPLIER_5);

        currentMultiplier = 0;

        multiplierText = GameObject.Find("GUI_MultiplierDisplay").GetComponent<Text>();
        currentValueText = GameObject.Find("GUI_MultiplierValue").GetComponent<Text>();
        multiplierSlider = GameObject.Find("Slider").GetComponent<Slider>();
        
    }

    public  void SetState(GymkhanaMultiplier.CURRENT_STATE newState)
    {
        currentState = newState;
    }

    public  void Update()
    {
        switch (currentState)
        {
            case CURRENT_STATE.IDLE: UpdateIdle(); break;
            case CURRENT_STATE.ACTIVE: UpdateActive(); break;
            case CURRENT_STATE.FADING: UpdateFading(); break;
        }
    }

    private  void UpdateIdle()
    {

    }

    private  void UpdateActive()
    {
        // Shown one-based, so index 0 displays 1.
        multiplierText.text = "" + (currentMultiplier + 1);
        currentValueText.text = Localization.getString("txt_value:") + currentValue + "/" + multiplierValues[currentMultiplier];
        // Eases the slider toward the fill ratio rather than jumping: with deltaTime 0.016 the
        // lerp factor is 0.032, so moving from 0 toward 100/250 = 0.4 reaches about 0.013 in one
        // frame.
        multiplierSlider.value = Mathf.Lerp(multiplierSlider.value, (float)currentValue / (float)multiplierValues[currentMultiplier], Time.deltaTime * 2.0f);
        //add next multiplier
        if (currentMultiplier < MAX_MULTIPLIER - 1)
        {
            // Strictly greater: with threshold 250, a value of 260 becomes 10 at the next level,
            // while exactly 250 stays. At the top index 4 no carry happens, so the value can grow
            // past the threshold.
            if (currentValue > multiplierValues[currentMultiplier])
            {
                currentValue -= multiplierValues[currentMultiplier];
                currentMultiplier++;
            }
        }

        // AddPoints zeroes this, so it counts seconds since the last award; after more than 5 of
        // them fading starts.
        timeSincePointsAddedLast += Time.deltaTime;
        if (timeSincePointsAddedLast > TIME_TILL_IDLE)
        {
            SetState(CURRENT_STATE.FADING);
            Debug.Log("IDLE");
        }
    }

    private  void UpdateFading()
    {
        
        fadingDeltaTime += Time.deltaTime;
        // Drains in steps instead of every frame: 5 points per half second, so a full 250-point
        // bar empties in about 25 seconds.
        if (fadingDeltaTime > 0.50f)
        {
                currentValue -= 5;
                multiplierSlider.value = (float)currentValue / (float)multiplierValues[currentMultiplier];
                
                if (currentValue <= 0)
                {
                    // Dropping a level refills the bar to that level's full threshold, so fading
                    // passes through every lower level before going idle.
                    if (currentMultiplier > 0)
                    {
                        currentMultiplier--;
                        currentValue = multiplierValues[currentMultiplier];
                        multiplierText.text = "" + (currentMultiplier + 1);
                        AudioSingleton.instance.PlaySoundEffect((int)Sound.MultiplierDecrease);
                    }
                    else
                    {
                        SetState(CURRENT_STATE.IDLE);
                        Debug.Log("idle");
                    }
                }
            fadingDeltaTime = 0;

        }

    }

    /// <summary>
    /// No guard on the amount: any call, even with zero or negative points, makes the multiplier
    /// ACTIVE again and clears all fade timers.
    /// </summary>
    public void AddPoints(int points)
    {

        currentValue += points;
        SetState(CURRENT_STATE.ACTIVE);
        fadeWaitTime = fadingDeltaTime = timeSincePointsAddedLast = 0;
    }

    /// <summary>
    /// Clears level and value only; currentState and the HUD text stay as they are until the next
    /// Update changes them.
    /// </summary>
    public void ResetMultiplier()
    {
        currentMultiplier = currentValue = 0;
    }

}
