// Stand-in for Unity's UnityEngine.Input (keys, mouse buttons, touches and acceleration set by stand-in API).
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only part of Unity's key codes is defined, with the same numbers as Unity; keys such as the
    /// function keys or the keypad have no member here.
    /// </summary>
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        Delete = 127,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        Mouse0 = 323, Mouse1, Mouse2, Mouse3, Mouse4, Mouse5, Mouse6
    }

    public enum TouchPhase
    {
        Began = 0,
        Moved = 1,
        Stationary = 2,
        Ended = 3,
        Canceled = 4
    }

    public struct Touch
    {
        public int fingerId { get; set; }
        public Vector2 position { get; set; }
        public Vector2 deltaPosition { get; set; }
        public float deltaTime { get; set; }
        public int tapCount { get; set; }
        public TouchPhase phase { get; set; }
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> s_Held = new HashSet<KeyCode>();
        static readonly Dictionary<KeyCode, int> s_DownFrame = new Dictionary<KeyCode, int>();
        static readonly Dictionary<KeyCode, int> s_UpFrame = new Dictionary<KeyCode, int>();
        static int s_ResetFrame = -1;
        static Touch[] s_Touches = new Touch[0];
        static Vector3 s_Acceleration;

        internal static void Reset()
        {
            s_Held.Clear();
            s_DownFrame.Clear();
            s_UpFrame.Clear();
            s_ResetFrame = -1;
            s_Touches = new Touch[0];
            s_Acceleration = Vector3.zero;
        }

        // Stand-in API: a change shows as Down/Up in the next frame that runs.
        public static void SetKey(KeyCode key, bool down)
        {
            if (down == s_Held.Contains(key))
            {
                return;
            }
            if (down)
            {
                s_Held.Add(key);
                s_DownFrame[key] = Time.frameCount + 1;
            }
            else
            {
                s_Held.Remove(key);
                s_UpFrame[key] = Time.frameCount + 1;
            }
        }

        public static void SetMouseButton(int button, bool down)
        {
            SetKey(KeyCode.Mouse0 + button, down);
        }

        public static void SetTouches(Touch[] touches)
        {
            s_Touches = touches ?? new Touch[0];
        }

        public static void SetAcceleration(Vector3 value)
        {
            s_Acceleration = value;
        }

        static bool InFrame(Dictionary<KeyCode, int> frames, KeyCode key)
        {
            int f;
            return s_ResetFrame != Time.frameCount && frames.TryGetValue(key, out f) && f == Time.frameCount;
        }

        public static bool GetKey(KeyCode key)
        {
            return s_Held.Contains(key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return InFrame(s_DownFrame, key);
        }

        public static bool GetKeyUp(KeyCode key)
        {
            return InFrame(s_UpFrame, key);
        }

        public static bool GetMouseButton(int button)
        {
            return GetKey(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return GetKeyDown(KeyCode.Mouse0 + button);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return GetKeyUp(KeyCode.Mouse0 + button);
        }

        public static bool anyKey
        {
            get { return s_Held.Count > 0; }
        }

        public static bool anyKeyDown
        {
            get
            {
                foreach (KeyCode key in s_DownFrame.Keys)
                {
                    if (InFrame(s_DownFrame, key))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        // Clears this frame's Down and Up states.
        public static void ResetInputAxes()
        {
            s_ResetFrame = Time.frameCount;
        }

        public static Touch[] touches
        {
            get { return (Touch[])s_Touches.Clone(); }
        }

        public static int touchCount
        {
            get { return s_Touches.Length; }
        }

        public static Touch GetTouch(int index)
        {
            return s_Touches[index];
        }

        public static Vector3 acceleration
        {
            get { return s_Acceleration; }
        }
    }
}
