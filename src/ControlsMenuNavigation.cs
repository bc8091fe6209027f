/*
 * Button handlers for the settings and controls panels, which forward to the CameraMover on the
 * object named Camera. Each handler calls Start again while the reference is still null, so a
 * handler invoked before Start has run still finds the mover.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ControlsMenuNavigation : MonoBehaviour
{
    private CameraMover cameraMover;

    void Start()
    {
        cameraMover = GameObject.Find("Camera").GetComponent<CameraMover>();
    }

    public void GoToSettings()
    {
        if(cameraMover == null)
        {
            // Start only performs the lookup; if no object named Camera exists, the call on the
            // next line still throws.
            Start();
        }
        cameraMover.MoveToSettings();
    }

    public void GoToControls()
    {
        if(cameraMover == null)
        {
            Start();
        }
        cameraMover.MoveToControls();
    }

    public void GoToViewControls()
    {
        if(cameraMover == null)
        {
            Start();
        }
        cameraMover.MoveToViewControls();
    }

    public void GoToKeyboardControls()
    {
        if(cameraMover == null)
        {
            Start();
        }
        cameraMover.MoveToKeyboardControls();
    }

    public void GoToXboxController()
    {
        if(cameraMover == null)
        {
            Start();
        }
        cameraMover.MoveToXboxControls();
    }

    public void GoToPS4Controller()
    {
        if(cameraMover == null)
        {
            Start();
        }
        cameraMover.MoveToPS4Controls();
    }

    public void ExitGame()
    {
        Application.Quit();
    }
}
