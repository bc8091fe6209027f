/*
 * A trigger that swaps the player's car when a car drives into it. The screen fades to white,
 * CAR_INDEX is stored as the selected car, the player is rebuilt and camera settings are reloaded,
 * then the screen fades back. A 3 second timeout blocks repeat triggers while this runs.
 */
using UnityEngine;
using System.Collections;

public abstract class CarSelection : MonoBehaviour
{
    GameObject SpawnPosition;

    [HideInInspector]
    public int CAR_INDEX;

    bool isTimedOut;

    public virtual void Start()
    {
        // The sibling spawn marker stays inactive except during the short window around
        // RefreshPlayer.
        SpawnPosition = transform.parent.Find("PlayerSpawnPositionNew").gameObject;
        SpawnPosition.SetActive(false);
        isTimedOut = false;
    }

    void OnTriggerEnter(Collider other)
    {
        // Objects named ColliderWall are ignored even when they are tagged Car.
        if (other.CompareTag("Car") && other.name != "ColliderWall" && !isTimedOut)
        {
            StartCoroutine(ChangeCarAnimation(other));
            isTimedOut = true;
            StartCoroutine(TimeOut());
        }
    }

    IEnumerator ChangeCarAnimation(Collider other)
    {
        AutoFade.FadeForFun(999, 1, 0, Color.white);
        yield return new WaitForSeconds(0.9f);
        PlayerManager.ResetColorAndLivery();
        PlayerManager.SetSelectedCar(CAR_INDEX);
        SpawnPosition.SetActive(true);
        yield return new WaitForSeconds(0.1f);
        PlayRandomSound();
        WorldManager.playerManager.RefreshPlayer();
        GameObject.Find("Camera Main").GetComponent<CameraQualitySettings>().LoadSettings();
        SpawnPosition.SetActive(false);
        AutoFade.FadeForFun(999, 0, 1, Color.white);
    }

    void PlayRandomSound()
    {
        // The integer overload excludes 2, so each of the two sounds has an even chance.
        int random = Random.Range(0, 2);
        if (random == 0)
        {
            AudioSingleton.instance.PlaySoundEffect(AUDIO_CLIP_ID.CAR_SELECTION_2);
        }
        else
        {
            AudioSingleton.instance.PlaySoundEffect(AUDIO_CLIP_ID.CAR_SELECTION_3);
        }
    }

    IEnumerator TimeOut()
    {
        yield return new WaitForSeconds(3f);
        isTimedOut = false;
    } 
}
