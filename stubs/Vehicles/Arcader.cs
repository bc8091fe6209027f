// Stand-in for the vehicle asset's Arcader component (UnityCar 2.x), extended by the game: it keeps the stability helper's strength from the saved stability assist.
using UnityEngine;

public class Arcader : MonoBehaviour
{
    // 0 (off) to 1 (full), from the stability assist option's steps 0..10 (0%..100%).
    public float stabilityHelperStrength;

    void Start()
    {
        RefreshStabilityHelperStrength();
    }

    public void RefreshStabilityHelperStrength()
    {
        stabilityHelperStrength = Mathf.Clamp01(SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_STABILITY_ASSIST, 5) / 10f);
    }
}
