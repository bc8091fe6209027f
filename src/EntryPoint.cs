/*
 * Boots the game. It sets the frame-rate cap, creates the platform and event-challenge singletons,
 * and runs two coroutines. One starts analytics only after consent handling is ready and no
 * consent prompt is required. The other waits for the save game to load, or for three seconds to
 * pass, then enables the singletons object and loads the initial startup scene.
 */
using UnityEngine;

public class EntryPoint : MonoBehaviour
{
    public GameObject singletons;

    private static System.Func<bool> adk;

    private void Start()
    {
        // A value of 200 caps the frame rate on platforms that honour targetFrameRate.
        Application.targetFrameRate = 200;
        Platform.Create();
        EventChallengeManager.Instance();

        print("---------------------Entry Point---------------------");
        print("---------------------UNITY 5.6.0b11---------------------");

        StartCoroutine(InitFlurryAfterGdprInit());
        StartCoroutine(WaitForSaveLoad());
    }

    //Conditionally starts analytics after Gdpr initialization
    private System.Collections.IEnumerator InitFlurryAfterGdprInit()
    {
        var trackingAllowed = true;

        // The check runs only once initialization is complete, because the prompt flag is read
        // after that point.
        yield return new WaitUntil(() => Noodle.Gdpr.Gdpr.IsInitialized);
        if (Noodle.Gdpr.Gdpr.IsConsentPromptRequired) {
            trackingAllowed = false;
        }

        if(trackingAllowed)
            Noodle.NoodleSingleton<Noodle.NoodleAnalytics>.Instance.InitializeAnalytics();

        Debug.Log("flurry tracking allowed: " + trackingAllowed);

    }

    System.Collections.IEnumerator WaitForSaveLoad()
    {
        float timer = 0.0f;
        // The timer caps the wait at about three seconds, so a save that never reports loaded
        // still lets startup continue.
        while (!Platform.Get().IsSaveGameLoaded() && timer < 3.0f)
        {
            timer += Time.deltaTime;
            yield return new WaitForEndOfFrame();
        }
        Debug.Log("Finished loading save.");
        // The singletons object is enabled before the scene change, so it exists when the next
        // scene starts.
        singletons.SetActive(true);
        UnityEngine.SceneManagement.SceneManager.LoadScene((int)Platform.SceneIndex.FLAGS_INITIAL_STARTUP);
    }
}
