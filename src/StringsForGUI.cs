/*
 * Holds a shared static label string that can be read without an instance.
 */
using UnityEngine;

public class StringsForGUI : MonoBehaviour {
    public static string MODE = "Mode";
}
