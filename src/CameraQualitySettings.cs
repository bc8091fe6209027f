/*
 * Applies the saved frame-rate choice and switches off SSAO, bloom and the main camera's
 * Chromatica effect. Start runs it once, and other code calls LoadSettings again, for example
 * CarSelection after a car swap.
 */
using UnityEngine;

public class CameraQualitySettings : MonoBehaviour {

    public SSAOPro ssao;
    public UnityStandardAssets.ImageEffects.Bloom bloom;

    public Texture XboxLut;

    // Use this for initialization
    void Start()
    {
        LoadSettings();
    }

    public void LoadSettings()
    {
        TrailRenderer[] skidMarks = GameObject.Find("Wheels").GetComponentsInChildren<TrailRenderer>();
        if (skidMarks == null)
        {
            print("Error: Skidmarks are null");
            return;
        }

        Debug.Log("Active Tier: " + Graphics.activeTier);
        // A stored value of 0 selects 30 fps; any other value, including the default 1, selects
        // 60.
        switch (SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_TARGET_FPS, 1))
        {
            case 0:
                Debug.Log("Camera quality fps: " + 30);
                Application.targetFrameRate = 30;
                break;
            default:
                Debug.Log("Camera quality fps: " + 60);
                Application.targetFrameRate = 60;
                break;
        }

        ssao.enabled = false;
        bloom.enabled = false;
        Camera.main.GetComponent<ChromaticaBase>().enabled = false;

        foreach (TrailRenderer skidMark in skidMarks)
        {
        }
    }
}
