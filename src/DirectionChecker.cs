using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class DirectionChecker : MonoBehaviour
{
	// Variables
	private List<Waypoint> waypoints;
	private int closestWaypointIndex;
	private int previousClosestWaypointIndex;
	private int lastCorrectWaypoint;
	private WrongDirectionTimer wrongDirectionTimer;

	private List<ClippingPoint> bonusGameObjects;

	public static bool isDirectionCheckerDisabledInReplay = false;

	public enum STATE
	{
		CORRECT_DIRECTION = 0,
		RECOVERING = 1,
		WRONG_DIRECTION = 2,
		BEHIND_FINISH_LINE = 3
	}
	public static STATE state;

	// Use this for initialization
	void Start ()
	{
		closestWaypointIndex = previousClosestWaypointIndex = 0;
		lastCorrectWaypoint = 0;
		state = STATE.CORRECT_DIRECTION;
		InitWaypoints();

		isDirectionCheckerDisabledInReplay = false;
		wrongDirectionTimer = new WrongDirectionTimer();
	}

    private void FindBonusGameObjects()
    {
    }

    private void ToggleBonusGameObjects(bool isOn)
    {
    }

    /// <summary>
    /// Initializes the waypoints. Should only be called once per game start. Not in replay mode.
    /// </summary>
    private void InitWaypoints()
	{
		// Get waypoints from current scene.
		waypoints = new List<Waypoint>();
		GameObject [] waypointsArray = GameObject.FindGameObjectsWithTag("Waypoint")
			.OrderBy(go=>go.name).ToArray();

		foreach (var waypoint in waypointsArray)
		{
			waypoints.Add(new Waypoint(waypoint.transform, false));
		}
		waypoints [closestWaypointIndex].isPassed = true;
	}
		
	// Update is called once per frame
	void Update ()
	{
		 
		FindClosestWaypoint();

		if (isDirectionCheckerDisabledInReplay)
		{
			return;
        }

        switch (state)
		{
			case STATE.CORRECT_DIRECTION:	UpdateCorrectDirection(); break;
			case STATE.RECOVERING:			UpdateRecovering();		  break;
			case STATE.WRONG_DIRECTION:		UpdateWrongDirection();	  break;
			case STATE.BEHIND_FINISH_LINE:	UpdateBehindFinishLine(); break;
		}

		wrongDirectionTimer.Update();
    }

	void UpdateCorrectDirection()
    {
        ToggleBonusGameObjects(true);
    }

	void UpdateRecovering()
    {
        ToggleBonusGameObjects(false);
    }

	void UpdateWrongDirection()
	{
        ToggleBonusGameObjects(false);
    }

	void UpdateBehindFinishLine()
	{
        ToggleBonusGameObjects(false);
    }

	/// <summary>
	/// Returns true if the player has gone passed the finish line in the wrong direction.
	/// </summary>
	/// <returns><c>true</c>, if going backwards was ised, <c>false</c> otherwise.</returns>
	bool isGoingBackwards()
	{
		if (closestWaypointIndex < previousClosestWaypointIndex)
		{
			// Check if the index has wrapped around to the last point.
			if (!(closestWaypointIndex == 0 && previousClosestWaypointIndex == waypoints.Count - 1))
			{
				return true;
			}
		}
		return false;
	}

    /// <summary>
    /// Returns true if the player has passed the wrong direction and is behind the finish line
    /// Note that it is still possible to be behind the finish line and not be in wrong direction.
    /// </summary>
    /// <returns><c>true</c>, if behind finish line was ised, <c>false</c> otherwise.</returns>
    bool isBehindFinishLine()
    {
		if (closestWaypointIndex == waypoints.Count - 1 && previousClosestWaypointIndex == 0)
		{
			state = STATE.WRONG_DIRECTION;
			print("BEHIND DA FINISH LINE!!");
            return true;
		}
        return false;
    }

    /// <summary>
    /// check if its still wrong direction
    /// </summary>
    void CheckBackwardsInRecovery()
	{
		if (closestWaypointIndex < previousClosestWaypointIndex)
		{
			state = STATE.WRONG_DIRECTION;
		}
	}

	void FindClosestWaypoint()
	{
		int curClosestIndex = ClosestWaypoint();

		// Only update when there is a change in closest waypoint.
		if (curClosestIndex != closestWaypointIndex)
		{
			ValidateClosestWaypoint(curClosestIndex);
		}
	}

	/// <summary>
	/// Finds the closest waypoint. This is the one with the closest distance to players current car position.
	/// </summary>
	/// <returns>The index.</returns>
	int ClosestWaypoint()
	{
		int closestIndex = 0;
		float closestDistance = 0;

		GameObject player = GameEntryPoint.levelManager.playerManager.PlayerObject;

        for (int i = 0; i < waypoints.Count; i++)
		{
			float curWayPDist = Vector3.Distance(waypoints[i].currentTransform.position, player.transform.position);
			if(curWayPDist < closestDistance || i == 0) // initial case for setting closestDistance
			{
				closestIndex = i;
				closestDistance = curWayPDist;
			}
		}
		return closestIndex;
	}

	void ValidateClosestWaypoint(int closestIndex)
	{
		previousClosestWaypointIndex = closestWaypointIndex;
		closestWaypointIndex = closestIndex;

		switch (state)
		{
			case STATE.CORRECT_DIRECTION:
				if(isBehindFinishLine()) {
					lastCorrectWaypoint = previousClosestWaypointIndex;
					if (!isDirectionCheckerDisabledInReplay)
					{
						wrongDirectionTimer.Show();
					}
					state = STATE.BEHIND_FINISH_LINE;
				}
				else if (isGoingBackwards()) {
					lastCorrectWaypoint = previousClosestWaypointIndex;
					state = STATE.WRONG_DIRECTION;
					if (!isDirectionCheckerDisabledInReplay)
					{
						wrongDirectionTimer.Show();
					}
				}
				else if (!waypoints[closestWaypointIndex].isPassed){
					waypoints[closestWaypointIndex].isPassed = true;
					wrongDirectionTimer.Hide();
				}
				else if (closestWaypointIndex == 0 && areAllWaypointsPassed() && GameStates.currentState == GameStates.CURRENT_STATE.RUNNING)
					LapCompleted();
				else
				    print("Warning: Passed an already passed waypoint");
				break;
			case STATE.RECOVERING:
				if(isGoingBackwards()) {
					state = STATE.WRONG_DIRECTION;
					if (!isDirectionCheckerDisabledInReplay)
					{
						wrongDirectionTimer.Show();
					}
				}
				else if(closestWaypointIndex == lastCorrectWaypoint) {
					state = STATE.CORRECT_DIRECTION;
					wrongDirectionTimer.Hide();
				}
                break;
			case STATE.WRONG_DIRECTION:
				if(isBehindFinishLine()) {
					lastCorrectWaypoint = previousClosestWaypointIndex;
					if (!isDirectionCheckerDisabledInReplay)
					{
						wrongDirectionTimer.Show();
					}
					state = STATE.BEHIND_FINISH_LINE;
				}
				else if(closestWaypointIndex == lastCorrectWaypoint) {
					state = STATE.CORRECT_DIRECTION;
					wrongDirectionTimer.Hide();
				}
				else if(closestWaypointIndex > previousClosestWaypointIndex) {
					state = STATE.RECOVERING;
					wrongDirectionTimer.Hide();
				}
                break;
			case STATE.BEHIND_FINISH_LINE:
                // No need to check isGoingBackwards, since it'll just go back to wrong direction
                if (closestWaypointIndex == lastCorrectWaypoint) {
					state = STATE.CORRECT_DIRECTION;
					wrongDirectionTimer.Hide();
				}
		        break;
		}
	}

	/// <summary>
	/// Determines whether all the waypoints are isPassed in a lap for the player.
	/// </summary>
	/// <returns><c>true</c> if this instance are all waypoints passed; otherwise, <c>false</c>.</returns>
	public bool areAllWaypointsPassed()
	{
		foreach (var waypoint in waypoints)
		{
			if (!waypoint.isPassed)
				return false;
		}
		return true;
	}

    public bool areSomeWaypointsPassed()
    {
        foreach (var waypoint in waypoints)
        {
            if (waypoint.isPassed)
                return true;
        }
        return false;
    }

	/// <summary>
	/// Crossing the finish line after every waypoint: the last lap ends the event, any other starts the next.
	/// </summary>
	void LapCompleted()
	{
		LevelManager levelManager = GameEntryPoint.levelManager;
		if (levelManager.currentLap >= levelManager.totalLaps)
		{
			levelManager.GameOver(true);
		}
		else
		{
			levelManager.currentLap++;
			NewLap();
		}
	}

	public void NewLap()
	{
		print("new lap");
		ResetWaypoints();
	}

	void ResetWaypoints()
	{
		closestWaypointIndex = previousClosestWaypointIndex = 0;
		lastCorrectWaypoint = 0;
		foreach (var waypoint in waypoints)
		{
			waypoint.isPassed = false;
		}
		waypoints[closestWaypointIndex].isPassed = true;
		state = STATE.CORRECT_DIRECTION;
	}

	public bool isPlayerTravellingInCorrectDirection()
	{
		return state == STATE.CORRECT_DIRECTION;
	}

    void OnDisable()
    {
        //fail safe
        state = STATE.CORRECT_DIRECTION;
    }
}
