/*
 * Holds a circle's screen position, texture and radius; Update sets the radius to the fill ratio
 * of the current multiplier level times maxRadius, capped at maxRadius.
 */
using System.Collections.Generic;
using UnityEngine;

public class PointsDynamicCircle
{
    public float x, y;
    public float maxRadius, currentRadius;
    public Texture texture;

    public PointsDynamicCircle(float x, float y, float maxRadius, Texture texture)
    {
        this.x = x;
        this.y = y;
        this.maxRadius = maxRadius;
        currentRadius = 0;
        this.texture = texture;
    }

    public void Update(int currentValue, List<int> multiplierValues, int currentMultiplier)
    {
        // E.g. value 125 against a threshold of 250 gives scale 0.5, half of maxRadius.
        float currentCircleScale = (float)currentValue / (float)multiplierValues[currentMultiplier] ;
        currentRadius = currentCircleScale * maxRadius;
        if (currentRadius > maxRadius)
        {
            currentRadius = maxRadius;
            Debug.Log("Warning: current radius exceeds maxradius");
        }

    }

    public void Reset()
    {
        currentRadius = 0;
    }

}
