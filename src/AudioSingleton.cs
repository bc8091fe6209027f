using UnityEngine;

/// <summary>
/// Persistent player of the game's sound effects, on scene 1's singletons object (with
/// SettingsManager and MusicAudioManager). Its child AudioSources are, in order, the music source
/// and then one source per effect, numbered as in AudioManagerIndices. Effects play at the saved
/// effects volume times each source's own volume.
/// </summary>
public class AudioSingleton : MonoBehaviour
{
    public static AudioSingleton instance;

    /// <summary>
    /// Spin zone sounds, the same effects Donut plays at the same moments.
    /// </summary>
    public enum SOUND_FX
    {
        Obstacle_SpinZoneCollection = AudioManagerIndices.AUDIO_SOURCE_BELL_LOW,
        Spinning = AudioManagerIndices.AUDIO_SOURCE_XP_METER
    }

    private AudioSource[] effectSources;
    private float[] effectVolumes;

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(this);
            return;
        }
        instance = this;
        // Scene loads keep only root objects, so the whole singletons hierarchy is kept.
        Transform root = transform;
        while (root.parent != null)
        {
            root = root.parent;
        }
        DontDestroyOnLoad(root.gameObject);

        AudioSource[] sources = GetComponentsInChildren<AudioSource>();
        int count = Mathf.Max(sources.Length - 1, 0);
        effectSources = new AudioSource[count];
        effectVolumes = new float[count];
        for (int i = 0; i < count; i++)
        {
            effectSources[i] = sources[i + 1];
            effectVolumes[i] = sources[i + 1].volume;
        }
        InitializeVolumes();
    }

    public void InitializeVolumes()
    {
        float volume = SettingsManager.GetEffectsVolume();
        for (int i = 0; i < effectSources.Length; i++)
        {
            effectSources[i].volume = effectVolumes[i] * volume;
        }
    }

    public void PlaySoundEffect(int effect)
    {
        PlaySoundEffect(effect, 1f);
    }

    public void PlaySoundEffect(SOUND_FX effect)
    {
        PlaySoundEffect((int)effect, 1f);
    }

    public void PlaySoundEffect(int effect, float pitch)
    {
        // In an event, gameplay sounds stop while it is paused and once it is over.
        if (GameEntryPoint.levelManager != null
            && (GameStates.currentState == GameStates.CURRENT_STATE.PAUSED
                || GameStates.currentState == GameStates.CURRENT_STATE.GAME_OVER))
        {
            return;
        }
        Play(effect, pitch);
    }

    public void PlaySoundEffectOverrideGameState(int effect)
    {
        Play(effect, 1f);
    }

    private void Play(int effect, float pitch)
    {
        if (effect < 0 || effect >= effectSources.Length)
        {
            Debug.LogWarning("AudioSingleton: no AudioSource for sound effect " + effect);
            return;
        }
        effectSources[effect].pitch = pitch;
        effectSources[effect].Play();
    }
}
