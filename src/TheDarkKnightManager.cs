/*
 * Controls the lighting for night events. Start finds three pre-game lights and turns them on,
 * collects the first two Light components under the player object as headlights, and unlocks the
 * MidnightDrifter achievement. ScreenManager switches both groups as the game state changes.
 */
using UnityEngine;
using System.Collections.Generic;

public class TheDarkKnightManager : MonoBehaviour {

    private Light PreGameDirectionalLight;
    private Light PreGameDirectionalLight2;
    private Light PreGameSpotLight;
    private List<Light> PlayerHeadlights;
    private const float AmbientLightIntensity = .03f;


	// Use this for initialization
	void Start () {

        //find lights
        //prefind some references
        PreGameDirectionalLight = GameObject.Find("PreGameScreens/DirectionalLightNight").GetComponent<Light>();
        PreGameDirectionalLight2 = GameObject.Find("PreGameScreens/Camera/DirectionalLightNight2").GetComponent<Light>();
        PreGameSpotLight = GameObject.Find("PreGameScreens/Camera/SpotLightNight").GetComponent<Light>();
        
        ToggleLights(true);

        PlayerHeadlights = new List<Light>();
        // Takes entries 0 and 1 of the player's child lights, so the player object needs at least
        // two Light components or the indexing throws.
        PlayerHeadlights.Add(GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponentsInChildren<Light>()[0]);
        PlayerHeadlights.Add(GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponentsInChildren<Light>()[1]);

        // Update Achievement
        Platform.Get().UnlockAchievement(GameAchievementNames.MidnightDrifter);
	}

    /// <summary>
    /// Switches the three pre-game lights found in Start together, so Start must have run before
    /// any call.
    /// </summary>
    public void ToggleLights(bool on)
    {
        PreGameDirectionalLight.enabled = on;
        PreGameDirectionalLight2.enabled = on;
        PreGameSpotLight.enabled = on;
    }

    public void TogglePlayerHeadlights(bool on)
    {
        foreach (Light light in PlayerHeadlights)
        {
            light.enabled = on;
        }
    }

}
