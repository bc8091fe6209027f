/*
 * Shows or hides the replay controls canvas found among its children and tracks its visibility in
 * isActive.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayControlsOverlay : MonoBehaviour
{
    Canvas ReplayScreen;
    bool isActive;

    void Start()
    {
        CheckInitialized();   
    }

    /// <summary>
    /// Starts with the canvas hidden.
    /// </summary>
    void Init()
    {
        ReplayScreen = GetComponentInChildren<Canvas>();
        isActive = false;
        ReplayScreen.enabled = isActive;
    }

    public void Toggle()
    {
        if ( isActive == true )
        {
            Disable();
        }
        else
        {
            Enable();
        }
    }

    /// <summary>
    /// Enable and Disable do nothing when the overlay is already in the requested state. Each first
    /// makes sure the canvas reference exists.
    /// </summary>
    public void Disable()
    {
        if ( isActive == true )
        {
            CheckInitialized();
            ReplayScreen.enabled = false;
            isActive = !isActive;
        }
    }

    public void Enable()
    {
        if ( isActive == false )
        {
            CheckInitialized();
            ReplayScreen.enabled = true;
            isActive = !isActive;
        }
    }

    /// <summary>
    /// Lazy setup means Enable or Disable can be called before Start has run.
    /// </summary>
    void CheckInitialized()
    {
        if ( ReplayScreen == null )
        {
            Init();
        }
    }


}
