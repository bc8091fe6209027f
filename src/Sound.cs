/// <summary>
/// Gameplay sounds by name; the value is the effect index in AudioManagerIndices, passed to
/// AudioSingleton.PlaySoundEffect as (int).
/// </summary>
public enum Sound
{
    CountdownTimer = AudioManagerIndices.AUDIO_SOURCE_COUNTDOWN_LOW,
    ProgressTone = AudioManagerIndices.AUDIO_SOURCE_DRIFTING_POINTS,
    MultiplierIncrease = AudioManagerIndices.AUDIO_SOURCE_MULTIPLIER_UP,
    MultiplierLost = AudioManagerIndices.AUDIO_SOURCE_MULTIPLIER_EXPIRED,
    MultiplierDecrease = AudioManagerIndices.AUDIO_SOURCE_MULTIPLIER_EXPIRED
}
