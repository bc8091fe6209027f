/*
 * Holds a sound source and point counters, but its Start and Update do nothing.
 */
using UnityEngine;

public class CarHud : MonoBehaviour
{
	public AudioSource incrementingSound;
	private int displayedValue;
    private int pointsToBeAdded;
	private int totalPointsLastUpdate;

    void Start()
    {
    }

	void Update()
	{
	}
}
