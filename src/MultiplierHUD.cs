/*
 * Tracks a drift-score multiplier from x1 to x5 and draws it with immediate-mode GUI as two fill
 * circles plus an outline. Callers change currentValue from outside. They call Update each frame
 * to refresh the front circle through PointsDynamicCircle and to promote the level once the value
 * passes that level's threshold. They call Draw from an OnGUI pass, Penalize to decay the value,
 * and Reset to return to x1. The black and white fills swap front and back at each promotion, so
 * the back one keeps the previous level's size.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class MultiplierHUD
{
    /// <summary>
    /// There are five levels, matching the five thresholds below, so currentMultiplier runs 0 to 4
    /// and is shown as x1 to x5.
    /// </summary>
    private const int MAX_MULTIPLIER = 5;

    /// <summary>
    /// currentValue must exceed the threshold of its level to promote: at level 0, a value of 101
    /// moves to level 1.
    /// </summary>
    private const int MULTIPLIER_1 = 100;
    private const int MULTIPLIER_2 = 600;
    private const int MULTIPLIER_3 = 950;
    private const int MULTIPLIER_4 = 1400;
    private const int MULTIPLIER_5 = 2200;

    public List<int> multiplierValues;

    public int currentValue;

    public int currentMultiplier;
    public bool multiplierJustChanged = false;
    public bool isBlackInFront = false;

    private GUIStyle guiStyleNumbers;
    private GUIStyle guiStyleMultiplier;

    public int defaultCurrentValue = 0;

    private Texture pointsCircleFillTextureBlack;
    private Texture pointsCircleFillTextureWhite;
    private Texture pointsCircleOutlineTexture;
    private PointsDynamicCircle pointsFillCircleBlack;
    private PointsDynamicCircle pointsFillCircleWhite;
    private PointsDynamicCircle pointsOutlineCircle;

    /// <summary>
    /// The circles are centred at (width - height/6, height - height/6) with size width/8. That
    /// size uses integer division, so a 1366-pixel-wide screen gives 170.
    /// </summary>
    const float POSITION_WIDTHSCALE = 7f;
    const float POSITION_HEIGHTSCALE = 6f;
    const int MAXRADIUS = 8;

    public MultiplierHUD()
    {
        guiStyleNumbers = new GUIStyle();
        guiStyleMultiplier = new GUIStyle();

        guiStyleNumbers.fontSize = 30;
        guiStyleMultiplier.fontSize = 30;

        multiplierValues = new List<int>();
        multiplierValues.Add(MULTIPLIER_1);
        multiplierValues.Add(MULTIPLIER_2);
        multiplierValues.Add(MULTIPLIER_3);
        multiplierValues.Add(MULTIPLIER_4);
        multiplierValues.Add(MULTIPLIER_5);

        // Reset indexes multiplierValues, so it must run after the list is filled.
        Reset();

        pointsCircleFillTextureBlack = (Texture)Resources.Load("Textures/circleFillBlack", typeof(Texture));
        pointsCircleFillTextureWhite = (Texture)Resources.Load("Textures/circleFillWhite", typeof(Texture));
        pointsCircleOutlineTexture = (Texture)Resources.Load("Textures/circleOutline", typeof(Texture));
        pointsFillCircleBlack = new PointsDynamicCircle(Screen.width - (Screen.height / POSITION_HEIGHTSCALE),
            Screen.height - (Screen.height / POSITION_HEIGHTSCALE), Screen.width / MAXRADIUS, pointsCircleFillTextureBlack);

        pointsFillCircleWhite = new PointsDynamicCircle(Screen.width - (Screen.height / POSITION_HEIGHTSCALE),
            Screen.height - (Screen.height / POSITION_HEIGHTSCALE), Screen.width / MAXRADIUS, pointsCircleFillTextureWhite);

        pointsOutlineCircle = new PointsDynamicCircle(Screen.width - (Screen.height / POSITION_HEIGHTSCALE),
            Screen.height - (Screen.height / POSITION_HEIGHTSCALE), Screen.width / MAXRADIUS, pointsCircleOutlineTexture);
    }

    public void Update()
    {
        // The flag is raised by a promotion on the previous call, so the front circle flips
        // exactly once per level change.
        if (multiplierJustChanged)
        {
            isBlackInFront = !isBlackInFront;
            multiplierJustChanged = false;
        }

        // Only the front circle is updated, so the back one holds its last size.
        if (isBlackInFront)
        {
            pointsFillCircleBlack.Update(currentValue, multiplierValues, currentMultiplier);
        }
        else
        {
            pointsFillCircleWhite.Update(currentValue, multiplierValues, currentMultiplier);
        }

        // The MAX_MULTIPLIER - 1 guard keeps the index inside the list, so level 4 never promotes
        // further.
        if (currentMultiplier < MAX_MULTIPLIER - 1 && currentValue > multiplierValues[currentMultiplier])
        {
            currentMultiplier++;
            multiplierJustChanged = true;
            // The new value and its floor are both set to 2% of the new threshold, for example 12
            // for the level-1 threshold of 600.
            currentValue = defaultCurrentValue = getStartingCurrentValue(multiplierValues[currentMultiplier]);
        }
    }

    public void Draw()
    {
        if (isBlackInFront)
        {
            // With black in front the white fill is drawn first so the black one covers it.
            GUI.DrawTexture(new Rect(pointsFillCircleWhite.x - pointsFillCircleWhite.currentRadius / 2,
                pointsFillCircleWhite.y - pointsFillCircleWhite.currentRadius / 2, pointsFillCircleWhite.currentRadius, pointsFillCircleWhite.currentRadius), pointsFillCircleWhite.texture);

			GUI.DrawTexture(new Rect(pointsFillCircleBlack.x - pointsFillCircleBlack.currentRadius / 2,
				pointsFillCircleBlack.y - pointsFillCircleBlack.currentRadius / 2, pointsFillCircleBlack.currentRadius, pointsFillCircleBlack.currentRadius), pointsFillCircleBlack.texture);

            // White text contrasts with the black fill that now sits in front.
            guiStyleMultiplier.normal.textColor = Color.white;
            DrawMultiplierLabel();
        }
        else
        {
            // With white in front, the black fill is drawn first and the white one covers it.
            GUI.DrawTexture(new Rect(pointsFillCircleBlack.x - pointsFillCircleBlack.currentRadius / 2,
                pointsFillCircleBlack.y - pointsFillCircleBlack.currentRadius / 2, pointsFillCircleBlack.currentRadius, pointsFillCircleBlack.currentRadius), pointsFillCircleBlack.texture);

            GUI.DrawTexture(new Rect(pointsFillCircleWhite.x - pointsFillCircleWhite.currentRadius / 2,
                pointsFillCircleWhite.y - pointsFillCircleWhite.currentRadius / 2, pointsFillCircleWhite.currentRadius, pointsFillCircleWhite.currentRadius), pointsFillCircleWhite.texture);

            guiStyleMultiplier.normal.textColor = Color.black;
            DrawMultiplierLabel();
        }

        // The outline is drawn last at maxRadius, on top of both fills, in a square of that side
        // centred on the circle.
        GUI.DrawTexture(new Rect(pointsOutlineCircle.x - pointsOutlineCircle.maxRadius / 2,
            pointsOutlineCircle.y - pointsOutlineCircle.maxRadius / 2, pointsOutlineCircle.maxRadius, pointsOutlineCircle.maxRadius), pointsOutlineCircle.texture);
    }

    private int getStartingCurrentValue(float maxValue)
    {
        // The cast truncates: 100 gives 2 and 950 gives 19.
        return (int)(0.02f * maxValue);
    }

    public void Penalize(float deltaTime)
    {
        // Each call lowers the value by one, never below the current level's floor.
        currentValue--;
        if (currentValue < defaultCurrentValue)
        {
            currentValue = defaultCurrentValue;
        }
    }

    public void Reset()
	{
        currentMultiplier = 0;
        // Level 0 starts at 2, which is 2% of 100.
        currentValue = defaultCurrentValue = getStartingCurrentValue(multiplierValues[currentMultiplier]);
        multiplierJustChanged = false;
        isBlackInFront = false;
    }

    private void DrawMultiplierLabel()
    {
        // The concatenation runs left to right, so level 0 measures the string "01", the same two
        // characters wide as the drawn "x1".
        var measuredText = String.Empty + currentMultiplier + 1;
        Vector2 textDimensions = guiStyleMultiplier.CalcSize(new GUIContent(measuredText));
        GUI.Label(new Rect(pointsOutlineCircle.x - textDimensions.x / 2, 
            pointsOutlineCircle.y - textDimensions.y / 2, textDimensions.x, textDimensions.y),
            "x" + (currentMultiplier + 1), guiStyleMultiplier);
    }
}
