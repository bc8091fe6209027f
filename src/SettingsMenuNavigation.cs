/*
 * Settings screen handlers. Awake caches the CameraMover on the object named "Camera", and each
 * button moves it to a sub-screen or back to the main menu; only Save writes through SaveGame.
 */
using UnityEngine;

public class SettingsMenuNavigation : MonoBehaviour {

    private CameraMover cameraMover;

    void Awake()
    {
        cameraMover = GameObject.Find("Camera").GetComponent<CameraMover>();
    }

    public void GoToOverworld()
    {
        AutoFade.LoadLevel(6, 0.9f, 1f, Color.white);
    }

    /// <summary>
    /// Persists settings, posts a message, then returns to the main menu, whereas Cancel returns
    /// without saving.
    /// </summary>
    public void Save()
    {
        SaveGame.Save();
        GameMessageDisplay.AddMessage("Saving Settings...");
        cameraMover.MoveToMainMenu();
    }

    public void GoToControls()
    {
        cameraMover.MoveToControls();
    }

    public void GoToAudio()
    {
        cameraMover.MoveToAudio();
    }

    public void GoToGraphics()
    {
        cameraMover.MoveToGraphics();
    }

    public void Cancel()
    {
        cameraMover.MoveToMainMenu();
    }

    public void GoToResetProgress()
    {
        cameraMover.MoveToResetProgress();
    }
}
