using UnityEngine;

/// <summary>
/// On "AudioForUI": sets its AudioSources (the menu sounds) to the saved effects volume times
/// each source's own volume, on Awake and whenever the setting changes (LoadVolume).
/// </summary>
public class SetVolumeOnAwake : MonoBehaviour
{
    private AudioSource[] sources;
    private float[] sourceVolumes;

    private void Awake()
    {
        LoadVolume();
    }

    public void LoadVolume()
    {
        if (sources == null)
        {
            sources = GetComponentsInChildren<AudioSource>();
            sourceVolumes = new float[sources.Length];
            for (int i = 0; i < sources.Length; i++)
            {
                sourceVolumes[i] = sources[i].volume;
            }
        }
        float volume = SettingsManager.GetEffectsVolume();
        for (int i = 0; i < sources.Length; i++)
        {
            sources[i].volume = sourceVolumes[i] * volume;
        }
    }
}
