/// <summary>
/// Sound effect indices (AudioManagerIndices) for the start countdown.
/// </summary>
public static class AudioNamesSoundEffects
{
    public const int COUNTDOWN_BEEP = AudioManagerIndices.AUDIO_SOURCE_COUNTDOWN_LOW;
    public const int COUNTDOWN_FINISHEDBEEP = AudioManagerIndices.AUDIO_SOURCE_COUNTDOWN_HIGH;
}
