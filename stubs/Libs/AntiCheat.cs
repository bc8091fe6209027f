// Stand-in for CodeStage Anti-Cheat Toolkit: obscured types as plain values, and a cheating detector that never fires by itself.
using System;
using UnityEngine;

namespace CodeStage.AntiCheat.ObscuredTypes
{
    [Serializable]
    public struct ObscuredInt
    {
        private int value;

        private ObscuredInt(int value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredInt(int value) { return new ObscuredInt(value); }
        public static implicit operator int(ObscuredInt obscured) { return obscured.value; }
        public static ObscuredInt operator ++(ObscuredInt obscured) { return new ObscuredInt(obscured.value + 1); }
        public static ObscuredInt operator --(ObscuredInt obscured) { return new ObscuredInt(obscured.value - 1); }

        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }

    [Serializable]
    public struct ObscuredFloat
    {
        private float value;

        private ObscuredFloat(float value)
        {
            this.value = value;
        }

        public static implicit operator ObscuredFloat(float value) { return new ObscuredFloat(value); }
        public static implicit operator float(ObscuredFloat obscured) { return obscured.value; }

        public override string ToString() { return value.ToString(); }
        public string ToString(string format) { return value.ToString(format); }
    }
}

namespace CodeStage.AntiCheat.Detectors
{
    // Watches the obscured types for tampering; values here are plain, so there is nothing to detect.
    public class ObscuredCheatingDetector : MonoBehaviour
    {
        // Keep the detector across scene loads; otherwise it goes with the scene that started it.
        public bool keepAlive = true;

        private Action onDetection;

        public static ObscuredCheatingDetector Instance { get; private set; }

        public static void StartDetection(Action callback)
        {
            if (Instance == null)
            {
                Instance = new GameObject("Obscured Cheating Detector").AddComponent<ObscuredCheatingDetector>();
            }
            Instance.onDetection = callback;
        }

        void Start()
        {
            if (keepAlive)
            {
                DontDestroyOnLoad(gameObject);
            }
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }
    }
}
