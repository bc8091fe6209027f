// Stand-in for Unity's UnityEngine.Animator, legacy Animation, AnimationState and AnimationClip (headless: nothing is posed; triggers, states and play times are recorded).
using System.Collections.Generic;
using System.Text;

namespace UnityEngine
{
    public class AnimationClip : Object
    {
        // Stand-in: no curves are loaded, so the length is whatever the host or a test sets.
        public float length { get; set; } = 1f;
    }

    // One clip's playback on a legacy Animation; its time runs with Time.time while it plays.
    public sealed class AnimationState
    {
        float baseTime;
        float clock;
        float rate = 1f;
        bool playing;

        public string name { get; set; }
        public AnimationClip clip { get; set; }
        public float length { get { return clip != null ? clip.length : 1f; } }

        public float speed
        {
            get { return rate; }
            set { Rebase(); rate = value; }
        }

        public bool enabled
        {
            get { Advance(); return playing; }
            set { Rebase(); playing = value; }
        }

        public float time
        {
            get { Advance(); return playing ? baseTime + (Time.time - clock) * rate : baseTime; }
            set { baseTime = value; clock = Time.time; }
        }

        public float normalizedTime
        {
            get { return length > 0f ? time / length : 0f; }
            set { time = value * length; }
        }

        void Rebase()
        {
            float t = time;
            baseTime = t;
            clock = Time.time;
        }

        // Once the clip runs off its end (or its start, when played backwards) it stops and
        // rewinds, as a legacy clip with the default wrap mode does.
        void Advance()
        {
            if (!playing)
            {
                return;
            }
            float t = baseTime + (Time.time - clock) * rate;
            if ((rate > 0f && t >= length) || (rate < 0f && t <= 0f))
            {
                playing = false;
                baseTime = 0f;
            }
        }
    }

    public sealed class Animation : Behaviour
    {
        readonly List<AnimationState> states = new List<AnimationState>();

        public AnimationClip clip { get; set; }

        // Unknown names get a state on first use: the clips a scene would hold are not loaded here.
        public AnimationState this[string name]
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.name == name)
                    {
                        return s;
                    }
                }
                AnimationState created = new AnimationState { name = name };
                if (clip != null && clip.name == name)
                {
                    created.clip = clip;
                }
                states.Add(created);
                return created;
            }
        }

        public bool isPlaying
        {
            get
            {
                foreach (AnimationState s in states)
                {
                    if (s.enabled)
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        public void AddClip(AnimationClip clip, string newName)
        {
            this[newName].clip = clip;
        }

        public bool Play()
        {
            if (clip != null)
            {
                return Play(clip.name);
            }
            if (states.Count > 0)
            {
                return Play(states[0].name);
            }
            return false;
        }

        // Stops the others; a clip already playing carries on from where it is.
        public bool Play(string animation)
        {
            AnimationState state = this[animation];
            foreach (AnimationState s in states)
            {
                if (s != state && s.enabled)
                {
                    s.enabled = false;
                    s.time = 0f;
                }
            }
            state.enabled = true;
            return true;
        }

        public void Stop()
        {
            foreach (AnimationState s in states)
            {
                s.enabled = false;
                s.time = 0f;
            }
        }

        public void Rewind()
        {
            foreach (AnimationState s in states)
            {
                s.time = 0f;
            }
        }
    }

    public class Animator : Behaviour
    {
        readonly Dictionary<string, object> parameters = new Dictionary<string, object>();

        public float speed { get; set; } = 1f;

        // Stand-in record (not Unity API): no state machine runs, so a set trigger stays set
        // until ResetTrigger, every SetTrigger is logged, and Play just records the state.
        public readonly HashSet<string> activeTriggers = new HashSet<string>();
        public readonly List<string> triggerLog = new List<string>();
        public int currentStateHash;
        public string currentStateName;
        public int currentStateLayer;
        public float currentStateNormalizedTime;

        public static int StringToHash(string name)
        {
            uint crc = 0xFFFFFFFFu;
            foreach (byte b in Encoding.UTF8.GetBytes(name))
            {
                crc ^= b;
                for (int k = 0; k < 8; k++)
                {
                    crc = (crc & 1u) != 0 ? (crc >> 1) ^ 0xEDB88320u : crc >> 1;
                }
            }
            return (int)~crc;
        }

        public void SetTrigger(string name)
        {
            activeTriggers.Add(name);
            triggerLog.Add(name);
        }

        public void ResetTrigger(string name)
        {
            activeTriggers.Remove(name);
        }

        public void SetBool(string name, bool value) { parameters[name] = value; }
        public bool GetBool(string name) { object v; return parameters.TryGetValue(name, out v) && v is bool && (bool)v; }
        public void SetFloat(string name, float value) { parameters[name] = value; }
        public float GetFloat(string name) { object v; return parameters.TryGetValue(name, out v) && v is float ? (float)v : 0f; }
        public void SetInteger(string name, int value) { parameters[name] = value; }
        public int GetInteger(string name) { object v; return parameters.TryGetValue(name, out v) && v is int ? (int)v : 0; }

        public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            Play(StringToHash(stateName), layer, normalizedTime);
            currentStateName = stateName;
        }

        public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
        {
            currentStateHash = stateNameHash;
            currentStateName = null;
            currentStateLayer = layer < 0 ? 0 : layer;
            currentStateNormalizedTime = float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime;
        }
    }
}
