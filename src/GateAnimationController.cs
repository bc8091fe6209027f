/*
 * Raises a gate when a collider tagged Car enters its trigger and lowers it when one leaves, by
 * playing the Default Take clip forward or backward. If the clip is still playing, the request is
 * stored in lazyUp or lazyDown, and Update applies it on the first frame the clip has stopped. A
 * running motion is therefore never cut short.
 */
using UnityEngine;

public class GateAnimationController : MonoBehaviour
{
    private bool isUp;

    private bool lazyUp;
    private bool lazyDown;

    // Use this for initialization
    void Start ()
    {
        isUp = false;
        lazyUp = false;
        lazyDown = false;
	}
	
	// Update is called once per frame
	void Update ()
    {
        // lazyUp is checked first, so when both requests are pending the gate rises first and the
        // lowering is applied once that clip stops.
        if (lazyUp)
        {
            if (!GetComponent<Animation>().isPlaying)
            {
                UpAnimation();
                lazyUp = false;
            }
        }
        else if (lazyDown)
        {
            if (!GetComponent<Animation>().isPlaying)
            {
                DownAnimation();
                lazyDown = false;
            }
        }
	}

    private void OnTriggerEnter(Collider hit)
    {
        if(hit.CompareTag("Car") && !GetComponent<Animation>().isPlaying && !isUp)
        {
            UpAnimation();
        }
        else if (hit.CompareTag("Car") && !isUp)
        {
            lazyUp = true;
        }
    }

    private void OnTriggerExit(Collider hit)
    {
        if (hit.CompareTag("Car") && !GetComponent<Animation>().isPlaying && isUp)
        {
            DownAnimation();
        }
        else if (hit.CompareTag("Car") && (isUp || lazyUp))
        {
            lazyDown = true;
        }
    }

    private void UpAnimation()
    {
        isUp = true;
        GetComponent<Animation>()["Default Take"].speed = 1F;
        GetComponent<Animation>().Play("Default Take");
    }

    /// <summary>
    /// Plays the clip in reverse from its end: speed -1 with time set to the clip length makes it
    /// run back to the start.
    /// </summary>
    private void DownAnimation()
    {
        isUp = false;
        GetComponent<Animation>().Rewind();
        GetComponent<Animation>()["Default Take"].speed = -1F;
        GetComponent<Animation>()["Default Take"].time = GetComponent<Animation>()["Default Take"].length;
        GetComponent<Animation>().Play("Default Take");
    }

}
