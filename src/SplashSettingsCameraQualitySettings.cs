/*
 * Applies the saved quality level to the splash camera's SSAOPro component at scene start: level 0
 * disables it, and higher levels raise sample count and cutoff distance.
 */
using UnityEngine;

public class SplashSettingsCameraQualitySettings : MonoBehaviour
{
    public SSAOPro ssao;
    // Use this for initialization
    void Start()
    {
        print("Starting Load Splash Screen Camera Quality Settings");
        LoadSettings();
        print("Load Splash Screen Camera Quality Settings Complete");
    }

    public void LoadSettings()
    {
        // Defaults to 2 when no level is saved; values outside 0..3 leave the component as
        // configured in the scene.
        switch (SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL, 2))
        {
            case 0: //ULTRA LOW
                print("ultra low settings");
                ssao.enabled = false;
                break;
            case 1: //LOW
                print("low settings");
                ssao.enabled = true;
                ssao.Samples = SSAOPro.SampleCount.VeryLow;
                ssao.Blur = SSAOPro.BlurMode.None;
                // Only level 1 sets blur and downsampling; levels 2 and 3 keep whatever values the
                // component already has.
                ssao.Downsampling = 2;
                ssao.CutoffDistance = 150;
                break;
            case 2: //MED
                print("med settings");
                ssao.enabled = true;
                ssao.Samples = SSAOPro.SampleCount.Low;
                ssao.CutoffDistance = 170;
                break;
            case 3: //HIGH
                print("high settings");
                ssao.enabled = true;
                ssao.Samples = SSAOPro.SampleCount.Medium;
                ssao.CutoffDistance = 190;
                break;
            default:
                print("unknown quality setting");
                break;
        }
    }
}
