/*
 * Static helpers for app rating. ShowRateGamePopup opens the Android review dialog with a
 * localized title and text, except on TV devices; SupportsNativeReviews returns false.
 */
using UnityEngine;
using Prime31;

using Noodle;

public static class NoodleFlurryHandler {
    #region Native Review

    public static void ShowRateGamePopup()
    {
        if (!NoodleSingleton<NoodleNewsManager>.Instance.IsTV())
        {
            EtceteraAndroid.askForReview(0, 0, 48, Localization.getString("review-Title"), 
                Localization.getString("review-Text").Replace(" \\n",string.Empty), false);
        }
    }
    public static bool SupportsNativeReviews()
    {
        return false;
    }
    #endregion
}
