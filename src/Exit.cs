/*
 * Quits the application in any frame where the Escape key is pressed.
 */
using UnityEngine;

public class Exit : MonoBehaviour {

    void Start()
    {

    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
            Application.Quit();
    }
}
