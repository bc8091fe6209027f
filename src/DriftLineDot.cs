/*
 * One dot of a drift line: it registers with its owning DriftLine, detects the car drifting
 * through its trigger and shows its state by color. A dot that is drifted or disabled has its
 * collider off. It can therefore report to the owner only once until the owner sets it back to
 * ReadyToDrift.
 */
using UnityEngine;
using System.Collections;

public class DriftLineDot : MonoBehaviour {
	private DriftLine myOwner;
	public SpriteRenderer mySprite;
	public Collider myCollider;

    public enum DotState
    {
        ReadyToDrift,
        Drifted,
        Disabled
    }

    private float COLLISION_RADIUS_DEFAULT = 1.2f;

	// Use this for initialization
	public void Init (DriftLine owner) {
		myOwner = owner;
		if( !mySprite )
			mySprite = GetComponent<SpriteRenderer>();
		
		if( !myCollider )
			myCollider = GetComponent<Collider>();

        // Dividing by the x scale keeps the sphere's world radius at 1.2 under uniform scale; a
        // scale of 2 gives a local radius of 0.6.
        SphereCollider sc = myCollider as SphereCollider;
        if (sc)
        {
            float scale = transform.localScale.x;
            sc.radius = COLLISION_RADIUS_DEFAULT / scale;
        }
	}
	
	void OnTriggerEnter(Collider other)
    {
        // Dots that Init has not yet given an owner ignore triggers.
        if (!myOwner)
        {
            return;
        }
		if(other.GetComponent<Collider>().CompareTag("Car") )
		{
		    if (DirectionChecker.state == DirectionChecker.STATE.CORRECT_DIRECTION)
		    {
		        Vector3 localVelocity =
		            GameEntryPoint.levelManager.playerManager.PlayerObject.transform.InverseTransformDirection(
		                GameEntryPoint.levelManager.playerManager.PlayerObject.GetComponent<Rigidbody>().velocity);

		        float sidewaysSpeed = Mathf.Abs(localVelocity.x);
		        float forwardSpeed = Mathf.Abs(localVelocity.z);
		        // Counts as a drift only when going the correct way, with local sideways speed
		        // above 4.5 and forward speed above 2.
		        if (sidewaysSpeed > 4.5f && forwardSpeed > 2)
		        {
		            SetDotState(DotState.Drifted);
		            myOwner.ChildDrifted(this);
		        }
		    }
		}
	}

    public void SetDotState(DotState state)
    {
        Color c = Color.white;
        bool colliderEnabled = false;

        switch (state)
        {
            case DotState.Disabled:
                c = myOwner.disabledColor;
                colliderEnabled = false;
                break;
            case DotState.Drifted:
                c = myOwner.driftedColor;
                colliderEnabled = false;
                break;
            case DotState.ReadyToDrift:
                c = myOwner.defaultColor;
                colliderEnabled = true;
                break;
        }

        // The color fades over 0.25 seconds while the collider switches at once.
        StartCoroutine(SetDotColor(c));

        GetComponent<Collider>().enabled = colliderEnabled;
    }
    
    IEnumerator SetDotColor(Color targetColor)
    {
        float lerpTime = 0.25f;

        SpriteRenderer sr = GetComponent<SpriteRenderer>();
        Color startColor = sr.color;
        float time = 0;
        while(time < lerpTime)
        {
            time += Time.deltaTime;

            float pct = Mathf.Clamp(time / lerpTime, 0, 1);
            sr.color = Color.Lerp(startColor, targetColor, pct);
            yield return null;
        }
    }
}
