// Stand-in for Unity's UnityEngine.UI selectables (Selectable, Navigation, Button, Slider): state and events only; no input module drives them.
using System;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        [Flags]
        public enum Mode
        {
            None = 0,
            Horizontal = 1,
            Vertical = 2,
            Automatic = 3,
            Explicit = 4
        }

        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }

        public static Navigation defaultNavigation
        {
            get { return new Navigation { mode = Mode.Automatic }; }
        }
    }

    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = Navigation.defaultNavigation;

        public virtual void Select()
        {
            // Unlike Unity's, this does not skip when the event system is already selecting an
            // object.
            EventSystem system = EventSystem.current;
            if (system != null)
            {
                system.SetSelectedGameObject(gameObject);
            }
        }
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    public class Slider : Selectable
    {
        public class SliderEvent : UnityEvent<float>
        {
        }

        float current;
        float min;
        float max = 1f;
        bool whole;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        public float minValue { get { return min; } set { min = value; Set(current); } }
        public float maxValue { get { return max; } set { max = value; Set(current); } }
        public bool wholeNumbers { get { return whole; } set { whole = value; Set(current); } }

        // Kept within [minValue, maxValue] (rounded when wholeNumbers); listeners hear each change.
        public float value
        {
            get { return current; }
            set { Set(value); }
        }

        void Set(float input)
        {
            float v = Mathf.Clamp(input, min, max);
            if (whole)
            {
                v = Mathf.Round(v);
            }
            if (v != current)
            {
                current = v;
                onValueChanged.Invoke(v);
            }
        }
    }
}
