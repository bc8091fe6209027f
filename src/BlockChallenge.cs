/*
 * Awards a single point the first time a car-tagged collider enters this trigger, showing a bonus,
 * playing a collect sound and rumbling the right motor. After that hit both isActive and the
 * collider are switched off, so the block cannot pay out again.
 */
using UnityEngine;

public class BlockChallenge : MonoBehaviour {

    private bool isActive;
    /// <summary>
    /// The amount of points we add per block
    /// </summary>
    private const int POINTS = 1;

    // Use this for initialization
    void Start () {
        isActive = true;
        
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Car") && isActive)
        {
            BonusDisplay.AddBonus(POINTS);

            GameEntryPoint.levelManager.pointsManager.AddPoints(POINTS);
            isActive = false;

            GetComponent<Collider>().enabled = false;
            AudioSingleton.instance.PlaySoundEffect(AUDIO_CLIP_ID.COLLECT_BOX);

            // Hits below 15 units per second use the 0.3, 0.5 rumble arguments; hits at 15 or more
            // use the 0.6, 0.2 pair.
            if (other.attachedRigidbody.velocity.magnitude < 15)
            {
                VibrationSingleton.instance.VibrateRightMotor(0.3f, 0.5f);
            }
            else
            {
                VibrationSingleton.instance.VibrateRightMotor(0.6f, 0.2f);
            }
        }
    }
}
