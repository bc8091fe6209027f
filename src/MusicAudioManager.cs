using UnityEngine;

/// <summary>
/// Plays the songs in turn, from the first again after the last, on the AudioSingleton's music
/// source (the first AudioSource under this object) at the saved music volume. Without songs it
/// repeats the clip the source already holds. SettingsManager disables it and calls KillAllMusic
/// when the music volume is 0.
/// </summary>
public class MusicAudioManager : MonoBehaviour
{
    public AudioClip[] songs;

    private AudioSource musicSource;
    private int songIndex = -1;

    private void OnEnable()
    {
        PlayNextSong();
    }

    private void Update()
    {
        if (musicSource != null && !musicSource.isPlaying)
        {
            PlayNextSong();
        }
    }

    public void KillAllMusic()
    {
        if (GetMusicSource() != null)
        {
            musicSource.Stop();
        }
    }

    private void PlayNextSong()
    {
        if (GetMusicSource() == null)
        {
            return;
        }
        if (songs != null && songs.Length > 0)
        {
            songIndex = (songIndex + 1) % songs.Length;
            musicSource.clip = songs[songIndex];
        }
        if (musicSource.clip != null)
        {
            musicSource.volume = SettingsManager.GetMusicVolume();
            musicSource.Play();
        }
    }

    private AudioSource GetMusicSource()
    {
        if (musicSource == null)
        {
            AudioSource[] sources = GetComponentsInChildren<AudioSource>();
            musicSource = sources.Length > 0 ? sources[0] : null;
        }
        return musicSource;
    }
}
