/*
 * Holds a PlayerPrefs key and its integer value; the constructor copies both arguments unchanged.
 */
using UnityEngine;

public class Level
{
    public string playerPrefsKey;
    public int playerPrefsValue;

    public Level(string playerPrefsKey, int playerPrefsValue)
    {
        this.playerPrefsKey = playerPrefsKey;
        this.playerPrefsValue = playerPrefsValue;
    }
}
