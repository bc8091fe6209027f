/*
 * Saves a screenshot at three times the screen resolution to a fixed desktop file path each time
 * the middle mouse button is pressed.
 */
using UnityEngine;

public class HighResScreenShotTaker : MonoBehaviour {
    void Update()
    {
        if (Input.GetMouseButtonDown(2))
        {
            print("screenshot taken");
            Application.CaptureScreenshot("C:/Users/Example/Desktop/HIGH-RES SCREENSHOTS/Screenshot.png", 3);
        }
    }
}
