/*
 * Button handler for the credits panel that returns to the main menu through the CameraMover found
 * on the object named Camera at Start.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreditsMenuNavigation : MonoBehaviour
{
    private CameraMover cameraMover;

    void Start()
    {
        cameraMover = GameObject.Find("Camera").GetComponent<CameraMover>();
    }

    public void GoToMainMenu()
    {
        cameraMover.MoveToMainMenu();
    }
}
