/// <summary>
/// Sound effect indices (AudioManagerIndices) for world events.
/// </summary>
public static class SoundTypes
{
    public const int BridgeUnlock = AudioManagerIndices.AUDIO_SOURCE_WORLD_UNLOCKED;
}
