/// <summary>
/// Fixed integer slots naming each sound effect, from 0 up to 25, with NUM_AUDIO_EFFECTS one past
/// the highest slot so it equals the number of effects. WatchReplayFromLeaderboard passes
/// AUDIO_SOURCE_GUI_SELECT and AUDIO_SOURCE_CLIPPINGPOINT to
/// AudioSingleton.instance.PlaySoundEffect. A new effect needs the next free number, and
/// NUM_AUDIO_EFFECTS must be raised with it.
/// </summary>
public class AudioManagerIndices
{
    public const int AUDIO_SOURCE_GUI_AFFIRMATIVE = 0;
    public const int AUDIO_SOURCE_GUI_SELECT = 1;
    public const int AUDIO_SOURCE_GUI_TAP = 2;
    public const int AUDIO_SOURCE_BOOM = 3;
    public const int AUDIO_SOURCE_BELL_LOW = 4;
    public const int AUDIO_SOURCE_BELL_MED = 5;
    public const int AUDIO_SOURCE_BELL_HI = 6;
    public const int AUDIO_SOURCE_CLIPPINGPOINT = 7;
    public const int AUDIO_SOURCE_WATER_SPLASH = 8;
    public const int AUDIO_SOURCE_XP_METER = 9;
    public const int AUDIO_SOURCE_MISSION_COMPLETE = 10;
    public const int AUDIO_SOURCE_MISSION_SWAG_FOUND = 11;
    public const int AUDIO_SOURCE_COUNTDOWN_LOW = 12;
    public const int AUDIO_SOURCE_COUNTDOWN_HIGH = 13;
    public const int AUDIO_SOURCE_GAME_OVER_BOOM = 14;
    public const int AUDIO_SOURCE_TUTORIAL_OVER_STINGER = 15;
    public const int AUDIO_SOURCE_TUTORIAL_STONE_GRIND = 16;
    public const int AUDIO_SOURCE_WORLD_UNLOCKED = 17;
    public const int AUDIO_SOURCE_PAINT_CAR_1 = 18;
    public const int AUDIO_SOURCE_PAINT_CAR_2 = 19;
    public const int AUDIO_SOURCE_DRIFTING_POINTS = 20;
    public const int AUDIO_SOURCE_MULTIPLIER_UP = 21;
    public const int AUDIO_SOURCE_MULTIPLIER_EXPIRED = 22;
    public const int AUDIO_SOURCE_CAR_SELECTION_1 = 23;
    public const int AUDIO_SOURCE_CAR_SELECTION_2 = 24;
    public const int AUDIO_SOURCE_TURBO_BLOW_OFF = 25;
    /// <summary>
    /// Kept equal to the highest slot plus one: 25 + 1 = 26.
    /// </summary>
    public const int NUM_AUDIO_EFFECTS = 26;
}
