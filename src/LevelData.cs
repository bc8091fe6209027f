/*
 * Keeps the static catalogue of game modes and track lists, each name array paired with an equally
 * long array of localization keys in the same order. Each track group also has a static position
 * index, which any caller may set, and that is shared by all code. The getters read the key at the
 * group's current position and pass it to Localization.getString, so what they return depends on
 * whichever code last set that position. A position outside its array's range makes the matching
 * getter throw.
 */
using UnityEngine;
using System.Collections.Generic;

public class LevelData
{
    public static int ModesPosition = 0;
    public static string[] Modes = { "Drift", "Gymkhana", "Mountain", "Tutorial", "TutorialNoDriftPoints", "NightEvent" };
    public static string[] ModesStrings = { "txt_Drift1", "txt_Gymkhana", "txt_Mountain", "txt_Tutorial", "txt_TutorialNoDriftPoints", "txt_NightEvent" };
    /// <summary>
    /// Has no initializer here, so it stays null until something assigns it.
    /// </summary>
    public static List<string> ModeStrings;

    public static int GymkhanaTracksPosition = 0;
    public static string[] GymkhanaTracks = { "Nagano", "Sendai", "Sapporo", "Chiba", "Fukuoka", "Saitama", "Hiroshima", "Sakai", "Okayama" };
    public static string[] GymkhanaTracksStrings = { "txt_Nagano1", "txt_Sendai1", "txt_Sapporo1", "txt_Chiba1", "txt_Fukuoka1", "txt_Saitama1", "txt_Hiroshima1", "txt_Sakai1", "txt_Okayama1" };

    /// <summary>
    /// Valid range is 0 to 9, matching the ten drift tracks.
    /// </summary>
    public static int DriftTracksPosition = 0;
    public static string[] DriftTracks = { "Hamamatsu", "Osaka", "Nagoya", "Yokohama", "Kobe", "Kyoto", "Tokyo", "Yamaguchi", "Kochi", "Suzuka" };
    public static string[] DriftTracksStrings = { "txt_Hamamatsu1", "txt_Osaka1", "txt_Nagoya1", "txt_Yokohama1", "txt_Kobe1", "txt_Kyoto1", "txt_Tokyo1", "txt_Yamaguchi1", "txt_Kochi1", "txt_Suzuka1" };

    /// <summary>
    /// Valid range is 0 to 3; there are only four mountain tracks.
    /// </summary>
    public static int MtnDriftTracksPosition = 0;
    public static string[] MtnDriftTracks = { "Mount Hotaka", "Mount Haruna", "Mount Kasa", "Mount Nikko" };
    public static string[] MtnDriftTracksStrings = { "txt_Mount4", "txt_Mount5", "txt_Mount6", "txt_Mount7" };

    /// <summary>
    /// Valid range is 0 to 4 for the five night tracks.
    /// </summary>
    public static int NightDriftTracksPosition = 0;
    public static string[] NightDriftTracks = { "Mount Kzumo", "Mount Naeba", "Mount Aka", "Mount Hokuchin", "Mount Hotakadake" };
    public static string[] NightDriftTracksStrings = { "txt_Mount8", "txt_Mount9", "txt_Mount10", "txt_Mount11", "txt_Mount12" };

    public static int TutorialTracksPosition = 0;
    public static string[] TutorialTracks = { "Drifting", "Bonus Blocks", "Clipping Points", "Donuts", "Spin-Zones" };
    public static string[] TutorialTracksStrings = { "txt_Drifting", "txt_Bonus", "txt_Clipping", "txt_Donuts", "txt_Spin-Zones" };

    public static string getDriftTrackString()
    {
        // For example, with DriftTracksPosition at 2 the key is "txt_Nagoya1", and the localized
        // text for it is returned.
        return Localization.getString(DriftTracksStrings[DriftTracksPosition]);
    }

    public static string getMtnDriftTrackString()
    {
        return Localization.getString(MtnDriftTracksStrings[MtnDriftTracksPosition]);
    }

    public static string getGymkhanaTrackString()
    {
        return Localization.getString(GymkhanaTracksStrings[GymkhanaTracksPosition]);
    }

    public static string getTutorialTrackString()
    {
        return Localization.getString(TutorialTracksStrings[TutorialTracksPosition]);
    }

    public static string getNightDriftString()
    {
        return Localization.getString(NightDriftTracksStrings[NightDriftTracksPosition]);
    }
}
