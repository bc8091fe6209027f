using UnityEngine;

public class Waypoint
{
	public Transform currentTransform;
	public bool isPassed;    // Has Waypoint been in in a lap.

    public Waypoint(Transform currentTransform, bool isPassed)
    {
		this.currentTransform = currentTransform;
		this.isPassed = isPassed;
	}
}
