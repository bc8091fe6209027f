// Stand-in for Unity's UnityEngine.AudioSource and AudioHighPassFilter (headless: no sound; what is played is recorded for tests).
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioSource : Behaviour
    {
        bool playing;
        float startedAt;
        float pausedAfter = -1f;   // seconds played when paused; -1 when not paused

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public float pitch { get; set; } = 1f;
        public bool loop { get; set; }
        public bool mute { get; set; }

        // Stand-in record (not Unity API): every clip started here, by Play or PlayOneShot, in order.
        public readonly List<AudioClip> playedClips = new List<AudioClip>();

        public int PlayCount { get { return playedClips.Count; } }

        public AudioClip lastPlayedClip { get { return playedClips.Count > 0 ? playedClips[playedClips.Count - 1] : null; } }

        // A clip of known length (set by the host or a test) ends on its own in real time unless
        // looping; a placeholder clip (length 0) plays until Stop or Pause.
        public bool isPlaying
        {
            get
            {
                if (playing && !loop && clip != null && clip.length > 0f && (Time.unscaledTime - startedAt) * Mathf.Abs(pitch) >= clip.length)
                {
                    playing = false;
                }
                return playing;
            }
        }

        public void Play()
        {
            startedAt = Time.unscaledTime;
            pausedAfter = -1f;
            playing = true;
            playedClips.Add(clip);
        }

        public void Stop()
        {
            playing = false;
            pausedAfter = -1f;
        }

        public void Pause()
        {
            if (isPlaying)
            {
                pausedAfter = Time.unscaledTime - startedAt;
                playing = false;
            }
        }

        public void UnPause()
        {
            if (pausedAfter >= 0f)
            {
                startedAt = Time.unscaledTime - pausedAfter;
                pausedAfter = -1f;
                playing = true;
            }
        }

        public void PlayOneShot(AudioClip clip)
        {
            PlayOneShot(clip, 1f);
        }

        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            playedClips.Add(clip);
        }
    }

    public sealed class AudioHighPassFilter : Behaviour
    {
        public float cutoffFrequency { get; set; } = 5000f;
    }
}
