/*
 * Holds two parallel arrays: the display names of car colors and, at the same indices, their
 * localisation keys.
 */
using UnityEngine;

public class CarColorStrings  {

    public static string[] carColors = new string[] { 
        "White",
        "Blue",
        "Grey",
        "Noir",
        "Orange",
        "Green",
        "Yellow",
        "Pink" 
    };

    public static string[] carColorStrings = new string[] { 
        "txt_White", 
        "txt_Blue", 
        "txt_Grey", 
        "txt_Noir", 
        "txt_Orange", 
        "txt_Green", 
        "txt_Yellow", 
        "txt_Pink" 
    };

    /// <summary>
    /// Returns one less than the array length, which is 7 for the eight colors listed.
    /// </summary>
    public static int GetNumColors()
    {
        return carColors.Length - 1;
    }
}
