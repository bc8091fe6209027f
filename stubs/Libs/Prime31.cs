// Stand-in for Prime31's Etcetera plugin for Android: the native review prompt is only logged.
using UnityEngine;

namespace Prime31
{
    public static class EtceteraAndroid
    {
        public static void askForReview(int launchesUntilPrompt, int hoursUntilFirstPrompt, int hoursBetweenPrompts, string title, string message, bool isCustomLayout)
        {
            Debug.Log("EtceteraAndroid: askForReview \"" + title + "\" \"" + message + "\" (launches " + launchesUntilPrompt + ", first after " + hoursUntilFirstPrompt + " h, every " + hoursBetweenPrompts + " h)");
        }
    }
}
