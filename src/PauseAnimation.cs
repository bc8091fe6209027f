using System.Collections;
using UnityEngine;
using UnityStandardAssets.ImageEffects;

/// <summary>
/// Animates a pause screen (LevelPauseScreen, MenuPauseScreen): its "Canvas/SafeRegionScale/Screens"
/// menu and, in free roam, the "WorldInfo" panel grow in and shrink out. The menu is deactivated
/// while hidden; WorldInfo only shrinks to nothing, so GameObject.Find still reaches its labels. Showing also blurs the
/// main camera and turns on its AudioHighPassFilter. The owner activates and deactivates the
/// canvas itself. Coroutines run in unscaled time, since the game is slowed while paused.
/// </summary>
public class PauseAnimation : MonoBehaviour
{
    private const float ANIMATION_TIME = 0.25f;
    private const float WORLD_INFO_TIME = 3f;

    private Transform screens;
    private Transform worldInfo;
    // Set only when this screen turned the filter on, so the airborne effect's use of the same
    // filter is left alone.
    private bool audioFilterOn;

    public void Init()
    {
        screens = transform.Find("Canvas/SafeRegionScale/Screens");
        worldInfo = FindInChildren(transform, "WorldInfo");
    }

    public IEnumerator Show()
    {
        SetBlur(true);
        AudioHighPassFilter filter = GetAudioFilter();
        if (filter != null && !filter.enabled)
        {
            filter.enabled = true;
            audioFilterOn = true;
        }
        SetShown(screens, true);
        yield return StartCoroutine(Scale(0f, 1f, screens, worldInfo));
    }

    public IEnumerator Hide()
    {
        yield return StartCoroutine(Scale(1f, 0f, screens, worldInfo));
        SetShown(screens, false);
    }

    /// <summary>
    /// On entering free roam: shows only the world info, without the menu, for a few seconds.
    /// </summary>
    public IEnumerator HideWorldInfoOnly()
    {
        SetShown(screens, false);
        yield return StartCoroutine(Scale(0f, 1f, worldInfo, null));
        yield return new WaitForSecondsRealtime(WORLD_INFO_TIME);
        yield return StartCoroutine(Scale(1f, 0f, worldInfo, null));
    }

    public void DisableBlur()
    {
        SetBlur(false);
    }

    public void DisableAudioFilter()
    {
        if (audioFilterOn)
        {
            AudioHighPassFilter filter = GetAudioFilter();
            if (filter != null)
            {
                filter.enabled = false;
            }
            audioFilterOn = false;
        }
    }

    private IEnumerator Scale(float from, float to, Transform a, Transform b)
    {
        for (float t = 0f; t < 1f; t += Time.unscaledDeltaTime / ANIMATION_TIME)
        {
            SetScale(a, Mathf.SmoothStep(from, to, t));
            SetScale(b, Mathf.SmoothStep(from, to, t));
            yield return null;
        }
        SetScale(a, to);
        SetScale(b, to);
    }

    private static void SetScale(Transform target, float scale)
    {
        if (target != null)
        {
            target.localScale = new Vector3(scale, scale, 1f);
        }
    }

    private static void SetShown(Transform target, bool shown)
    {
        if (target != null)
        {
            target.gameObject.SetActive(shown);
            SetScale(target, 1f);
        }
    }

    private static void SetBlur(bool on)
    {
        BlurOptimized blur = Camera.main != null ? Camera.main.GetComponent<BlurOptimized>() : null;
        if (blur != null)
        {
            blur.enabled = on;
        }
    }

    private static AudioHighPassFilter GetAudioFilter()
    {
        return Camera.main != null ? Camera.main.GetComponent<AudioHighPassFilter>() : null;
    }

    private static Transform FindInChildren(Transform parent, string childName)
    {
        foreach (Transform child in parent)
        {
            Transform found = child.name == childName ? child : FindInChildren(child, childName);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }
}
