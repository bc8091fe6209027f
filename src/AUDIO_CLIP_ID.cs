/// <summary>
/// Sound effect indices (AudioManagerIndices) for car selection and obstacle rewards.
/// </summary>
public static class AUDIO_CLIP_ID
{
    public const int CAR_SELECTION_2 = AudioManagerIndices.AUDIO_SOURCE_CAR_SELECTION_1;
    public const int CAR_SELECTION_3 = AudioManagerIndices.AUDIO_SOURCE_CAR_SELECTION_2;
    // Each dot of a drift line, played at a rising pitch.
    public const int DRIFT_LINE = AudioManagerIndices.AUDIO_SOURCE_DRIFTING_POINTS;
    // A whole drift line driven (perfect bonus).
    public const int ACHIEVEMENT_3 = AudioManagerIndices.AUDIO_SOURCE_MISSION_COMPLETE;
    // A bonus box smashed or a donut spin completed.
    public const int COLLECT_BOX = AudioManagerIndices.AUDIO_SOURCE_MISSION_SWAG_FOUND;
}
