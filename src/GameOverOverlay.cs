using System.Collections;
using UnityEngine;

/// <summary>
/// The game-over banner, on "GameOverOverlay/Canvas": its children are the banner. They are hidden
/// until Show, which shows them for SHOW_TIME real seconds (the game runs slowed meanwhile), and
/// DisableOverlay hides them again. The canvas object itself stays active so it can still be found.
/// </summary>
public class GameOverOverlay : MonoBehaviour
{
    private const float SHOW_TIME = 1.5f;

    private void Awake()
    {
        SetBannerActive(false);
    }

    public IEnumerator Show()
    {
        SetBannerActive(true);
        yield return new WaitForSecondsRealtime(SHOW_TIME);
    }

    public void DisableOverlay()
    {
        SetBannerActive(false);
    }

    private void SetBannerActive(bool active)
    {
        foreach (Transform child in transform)
        {
            child.gameObject.SetActive(active);
        }
    }
}
