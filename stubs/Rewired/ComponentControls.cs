// Stand-in for Rewired.ComponentControls touch controls (TouchButton, TouchRegion): behaviours holding their interaction state.
using UnityEngine;

namespace Rewired.ComponentControls
{
    public abstract class TouchInteractable : MonoBehaviour
    {
        public enum InteractionState
        {
            Normal = 0,
            Highlighted = 1,
            Pressed = 2,
            Disabled = 3
        }

        // Set by the touch input (here: the host or a test) as a finger presses and releases the control.
        public InteractionState interactionState { get; set; }
    }

    public class TouchButton : TouchInteractable
    {
    }

    public class TouchRegion : TouchInteractable
    {
    }
}
