using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Cinematic black bars for camera animations and cutscenes, on "CameraAnimationOverlay": Show
/// slides a bar in from the top and bottom edges, Hide slides them out. The bars are the children
/// "TopBar" and "BottomBar", made here when the scene has none.
/// </summary>
public class LetterboxingAnimation : MonoBehaviour
{
    private const float SLIDE_TIME = 0.5f;
    // Share of the screen height each bar covers once in.
    private const float BAR_SIZE = 0.12f;

    private RectTransform topBar;
    private RectTransform bottomBar;
    private float shown;

    private void Awake()
    {
        topBar = GetBar("TopBar");
        bottomBar = GetBar("BottomBar");
        SetBars(0f);
    }

    public void Show()
    {
        StopAllCoroutines();
        StartCoroutine(Slide(1f));
    }

    public void Hide()
    {
        StopAllCoroutines();
        StartCoroutine(Slide(0f));
    }

    private IEnumerator Slide(float target)
    {
        while (shown != target)
        {
            shown = Mathf.MoveTowards(shown, target, Time.unscaledDeltaTime / SLIDE_TIME);
            SetBars(shown);
            yield return null;
        }
    }

    private void SetBars(float amount)
    {
        float height = BAR_SIZE * Screen.height * amount;
        // Centred bars, moved so that their outer edges stay on the screen's top and bottom.
        float offset = (Screen.height - height) / 2f;
        topBar.sizeDelta = bottomBar.sizeDelta = new Vector2(Screen.width, height);
        topBar.anchoredPosition = new Vector2(0f, offset);
        bottomBar.anchoredPosition = new Vector2(0f, -offset);
        topBar.gameObject.SetActive(amount > 0f);
        bottomBar.gameObject.SetActive(amount > 0f);
    }

    private RectTransform GetBar(string barName)
    {
        Transform bar = transform.Find(barName);
        if (bar == null)
        {
            GameObject barObject = new GameObject(barName);
            barObject.transform.SetParent(transform);
            barObject.AddComponent<RectTransform>();
            barObject.AddComponent<Image>().color = Color.black;
            bar = barObject.transform;
        }
        return bar.GetComponent<RectTransform>();
    }
}
