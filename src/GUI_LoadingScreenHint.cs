using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gameplay hint on the loading screen, in the Text on this object. AutoFade sets showHintOnLoad
/// when it loads the overworld (scene 6); LoadingScreen then also holds the screen long enough to
/// read the hint. On other loads the Text stays off.
/// </summary>
public class GUI_LoadingScreenHint : MonoBehaviour
{
    public static bool showHintOnLoad;

    private void Start()
    {
        Text hintText = GetComponent<Text>();
        if (showHintOnLoad)
        {
            hintText.text = Localization.getString(HintManager.instance.GetNextHint());
        }
        hintText.enabled = showHintOnLoad;
    }
}
