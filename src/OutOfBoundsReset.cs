/*
 * Sends a car that falls into this trigger back to a reset point, which is the object's first
 * child. On entry it finds the player through whichever manager is set, starts a coroutine that
 * fades to white, waits a second and places the player at the reset point, adds to the fall count
 * unless a replay is playing back, and notifies the event challenge manager.
 */
using System.Collections;
using UnityEngine;

public class OutOfBoundsReset : MonoBehaviour
{
    private Transform placeToPutPlayer;
    public bool playSplashSound = true;
    private GameObject player;

    private void Start()
    {
        // Only the first child is used; with no children the reset point stays unset.
        if (transform.childCount >= 1)
        {
            placeToPutPlayer = transform.GetChild(0);
        }
        else
        {
            Debug.Log("ERROR: NO OUT OF BOUNDS RESET POSITION");
        }
    }

    private void OnTriggerEnter(Collider other) 
    {
        // Car-tagged colliders named ColliderWall are ignored.
        if (other.CompareTag("Car") && other.name != "ColliderWall")
        {
            print("out of bounds");
            if (WorldManager.playerManager != null)
            {
                player = WorldManager.playerManager.PlayerObject;
            }
            else if (GameEntryPoint.levelManager != null)
            {
                player = GameEntryPoint.levelManager.playerManager.PlayerObject;
            }
            // A kinematic body skips the move, but the stat and challenge notice below still run.
            if( !player.GetComponent<Rigidbody>().isKinematic)  
            {
                StartCoroutine(Wait(other));
            }
            if (playSplashSound)
            {
                IncrementAchievement();
            }

            EventChallengeManager.Instance().NotifyFellIntoWater();
        }
    }

    private void IncrementAchievement()
    {
        if (ReplayManager.Instance().CurrentState != ReplayManager.ReplayState.Playback)
        {
            Platform.Get().IncrementStat(GameStatNames.FellIntoWaterCount, 1);
        }
    }

    private IEnumerator Wait(Collider other)
    {
        if (playSplashSound)
        {
            AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_WATER_SPLASH);
            Instantiate(Resources.Load("Prefabs/Particles/WaterSplash"), other.transform.position, Quaternion.identity);
        }
        AutoFade.FadeForFun(999, 1, 0, Color.white);
        yield return new WaitForSeconds(1);
        // The car is lifted 0.5 above the marker, with pitch and roll cleared and heading kept,
        // and both velocities are zeroed so it does not keep its falling speed.
        player.transform.position = new Vector3(placeToPutPlayer.transform.position.x, placeToPutPlayer.transform.position.y + 0.5f, placeToPutPlayer.transform.position.z);
        player.transform.eulerAngles = new Vector3(0, player.transform.eulerAngles.y, 0);
        player.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
        player.GetComponent<Rigidbody>().velocity = Vector3.zero;
        AutoFade.FadeForFun(999, 0, 1, Color.white);
    }
}
