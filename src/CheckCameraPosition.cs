/*
 * Chooses the menu camera's starting panel at Start: the event list when UIStateCache requests it,
 * clearing the request so it applies only once, and the main menu otherwise.
 */
using UnityEngine;

public class CheckCameraPosition : MonoBehaviour
{
    public CameraMover cameraMover;
    // Use this for initialization
    void Start ()
    {
        if (UIStateCache.SpawnInMainMenuEventList)
        {
            cameraMover.StartCameraAtEventSelection();
            UIStateCache.SpawnInMainMenuEventList = false;
        }
        else
        {
            cameraMover.StartCameraAtDefaultPosition();
        }
    }
}
