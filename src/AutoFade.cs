/*
 * Runs a full-screen fade to a colour and back, optionally loading a scene while the screen is
 * covered. A single instance, created on first use by the Instance property, owns an overlay
 * canvas with one image whose alpha follows t. The static entry points set the target and call
 * StartFade, whose Fade coroutine raises t to 1, loads m_LevelIndex unless it is 999, then lowers
 * t to 0 and clears m_Fading. Calls made while m_Fading is set are ignored.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class AutoFade : MonoBehaviour
{
	private int m_LevelIndex;
	public static AutoFade m_Instance = null;
	private bool m_Fading = false;

	public int NavigateToScene;
	public string NavigateToSceneName;

    float t = 0.0f;
    Image backgroundColor;
    static bool isLoadingAScene;

	static AutoFade Instance
	{
		get
		{
			// AddComponent runs Awake at once, so the returned instance already has its canvas and
			// image.
			if (m_Instance == null)
			{
				m_Instance = new GameObject("AutoFade").AddComponent<AutoFade>();
			}
			return m_Instance;
		}
	}

	public static bool Fading
	{
		get { return Instance.m_Fading; }
	}

    void Awake()
    {
        m_Instance = this;
        m_Instance.gameObject.AddComponent<Canvas>();
        m_Instance.gameObject.GetComponent<Canvas>().renderMode = RenderMode.ScreenSpaceOverlay;
        m_Instance.gameObject.GetComponent<Canvas>().sortingLayerID = 1;

        GameObject newImage = new GameObject("White_Background");

        newImage.transform.parent = m_Instance.transform;
        newImage.AddComponent<RectTransform>();
        newImage.transform.position = new Vector3(Screen.width / 2, Screen.height / 2, -5);
        backgroundColor = newImage.AddComponent<Image>();
        backgroundColor.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
        backgroundColor.color = Color.clear;

        NavigateToScene = -1;
        t = 0.0f;

        // Keeps the object, and the Fade coroutine running on it, alive through the scene load
        // that happens mid-fade.
        DontDestroyOnLoad(this);
    }
 
    public static void FadeForFun(int aLevelIndex, float aFadeOutTime, float aFadeInTime, Color aColor)
	{
        if (Fading)
			return;

        // An index of 999 fades out and back with no scene load; Fade then resets the index to -1.
        Instance.m_LevelIndex = aLevelIndex;
		Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
	}

    public static void LoadLevel(string sceneName, float aFadeOutTime, float aFadeInTime, Color aColor)
    {
        // The name is stored before the other overload checks Fading, so it is overwritten even
        // when the call is ignored.
        Instance.NavigateToSceneName = sceneName;
        LoadLevel(-1, aFadeOutTime, aFadeInTime, aColor);
    }

    public static void LoadLevel(int aLevelIndex, float aFadeOutTime, float aFadeInTime, Color aColor)
	{
        if (Fading)
            return;

        if (aLevelIndex == 6)
            GUI_LoadingScreenHint.showHintOnLoad = true;
        else
            GUI_LoadingScreenHint.showHintOnLoad = false;

        // The fade always loads build index 3; the requested index is only kept in
        // NavigateToScene.
        Instance.m_LevelIndex = 3;
        Instance.NavigateToScene = aLevelIndex;
        Instance.StartFade(aFadeOutTime, aFadeInTime, aColor);
	}

	void StartFade(float aFadeOutTime, float aFadeInTime, Color aColor)
	{
		m_Fading = true;
        // Resized to the current screen on each fade so the overlay still covers it.
        backgroundColor.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
        StartCoroutine(Fade(aFadeOutTime, aFadeInTime, aColor));
	}

	IEnumerator Fade(float aFadeOutTime, float aFadeInTime, Color aColor)
	{
        t = 0.0f;
        isLoadingAScene = true;

		yield return StartCoroutine(FadeIn(aFadeOutTime, aColor));	

        if (m_LevelIndex != 999)
            SceneManager.LoadScene(m_LevelIndex);
        else
            m_LevelIndex = -1;

		isLoadingAScene = false;

		yield return StartCoroutine(FadeOut(aFadeInTime, aColor));		
		
		m_Fading = false;		
	}

	IEnumerator FadeIn(float aFadeOutTime, Color aColor)
	{
        t = 0.0f;

		// With aFadeOutTime 0.5 and 0.02 s frames, t rises by 0.04 per frame and reaches 1 after
		// 25 frames.
		while (t < 1.0f)
		{
			yield return new WaitForEndOfFrame();
			t = Mathf.Clamp01(t + Time.deltaTime / aFadeOutTime);
            DrawQuad(aColor, t);
		}
	}

	IEnumerator FadeOut(float aFadeInTime, Color aColor)
	{
		// Starts from the t that FadeIn left at 1.
		while (t > 0.0f)
		{
			yield return new WaitForEndOfFrame();
			t = Mathf.Clamp01(t - Time.deltaTime / aFadeInTime);
            DrawQuad(aColor, t);
		}

    }

    void DrawQuad(Color aColor, float aAlpha)
    {
        backgroundColor.color = new Color(aColor.r, aColor.g, aColor.b, aAlpha);
    }

    public static bool IsLoadingAScene()
    {
        return isLoadingAScene;
    }
}
