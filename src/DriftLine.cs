/*
 * Manages a row of DriftLineDot children that award points when the car drifts through them. Each
 * dot reports to ChildDrifted, which plays a rising-pitch sound. It scores at once when every dot
 * has been hit, or restarts a 1 second countdown that scores the partial run if no further dot is
 * reached. Scoring disables all dots, which are re-armed when the lap number changes or, with
 * autoReset, 10 seconds later.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class DriftLine : MonoBehaviour {
	[HideInInspector] public Color defaultColor = new Color(1.0f, 0.23f, 0.23f, 1.0f);
	[HideInInspector] public Color driftedColor = new Color(0.21f, 0.21f, 0.21f, 1.0f);
	[HideInInspector] public Color disabledColor = new Color(0.5f, 0.5f, 0.5f, 0.2f);
	[HideInInspector] public static float SPACE_BETWEEN_DOTS = 5.0f;
    private float SOUND_PITCH_MIN = 1.0f;
    private float SOUND_PITCH_MAX = 1.55f;

    private static float AUTO_RESET_TIME = 10.0f;
    private static float DRIFT_FINISH_DELAY = 1.0f;

    private static int POINTS_PER_DOT_BASE = 100;
    private static int POINTS_PER_DOT_ADD = 20;

	public Vector3 endPointLocalSpace = new Vector3(10f,0f,0f);	
	public Vector3 controlPointLocalSpace = new Vector3(5f,0f,2f);
	
	/// <summary>
	/// Filled in Start from the child dots, each of which is handed this line as its owner.
	/// </summary>
	[System.NonSerialized] public List<DriftLineDot> childrenDots = new List<DriftLineDot>();

    public bool autoReset;
    private int lastLapIndex;

	public DriftLineDot dotPrefab;

    private int childrenDriftedCount;
    private bool disabled;

    // Use this for initialization
	void Start () {
		DriftLineDot[] drift_line_dots = gameObject.GetComponentsInChildren<DriftLineDot>();
		for( int i = 0; i < drift_line_dots.Length; ++i )
		{
			childrenDots.Add(drift_line_dots[i]);
			drift_line_dots[i].Init(this);
		}
	}
	
	// Update is called once per frame
	void Update () {
	    // A lap change re-arms a line that has already scored; a line still in progress is left
	    // alone.
	    int lapIndex = (int)GameEntryPoint.levelManager.currentLap;
        if (lapIndex != lastLapIndex)
        {
            lastLapIndex = lapIndex;

            if (disabled)
            {
                ResetLine();
            }
        }
	}

    /// <summary>
    /// Stops a pending auto reset, clears the hit count and returns every dot to ReadyToDrift.
    /// </summary>
    private void ResetLine()
    {
        Debug.Log("Resetting line.");
        StopCoroutine("AutoReset");
        childrenDriftedCount = 0;

        for (int i = 0; i < childrenDots.Count; ++i)
        {
            childrenDots[i].SetDotState(DriftLineDot.DotState.ReadyToDrift);
        }

        disabled = false;
    }
	
	public void ChildDrifted(DriftLineDot d)
	{
        // Pitch uses the count before this hit. With 5 dots, the first plays at 1.0 and the fifth
        // at 1.0 + 0.55 * 4/5 = 1.44.
        float pitch = Mathf.Lerp(SOUND_PITCH_MIN, SOUND_PITCH_MAX, (float)childrenDriftedCount / childrenDots.Count);
        AudioSingleton.instance.PlaySoundEffect(AUDIO_CLIP_ID.DRIFT_LINE, pitch);

        // Hitting the last dot scores immediately and cancels the pending countdown.
        if (++childrenDriftedCount >= childrenDots.Count)
        {
            DoPoints();
            StopCoroutine("ChildDriftCountdown");
        }
        else
        {
            StopCoroutine("ChildDriftCountdown");
            StartCoroutine("ChildDriftCountdown");
        }
	}

    IEnumerator ChildDriftCountdown()
    {
        yield return new WaitForSeconds(DRIFT_FINISH_DELAY);

        DoPoints();
    }

    IEnumerator AutoReset()
    {
        print(" autorest waiting");
        yield return new WaitForSeconds(AUTO_RESET_TIME);
        ResetLine();

        print(" autorest finished");
    }

    private void DisableLine()
    {
        for (int i = 0; i < childrenDots.Count; ++i)
        {
            childrenDots[i].SetDotState(DriftLineDot.DotState.Disabled);
        }

        disabled = true;
    }

    IEnumerator TimedReset()
    {
        yield return new WaitForSeconds(3f);
        ResetLine();
    }

    private void DoPoints()
    {
        if (childrenDriftedCount > 0)
        {
            int factoredDots = (childrenDriftedCount - 1);
            // Base 100 per dot plus a triangular bonus: 4 dots give 400 + 20 * 3 * 4 / 2 = 520.
            int points = POINTS_PER_DOT_BASE * childrenDriftedCount + POINTS_PER_DOT_ADD * factoredDots * (factoredDots + 1) / 2;

            int multiplier = GameEntryPoint.levelManager.pointsManager.GetMultiplier();
            bool hasPerfectBonus = false;

            // Hitting every dot doubles the points after the bonus text is built. The text
            // therefore shows the undoubled total times the multiplier, followed by X2.
            if (childrenDriftedCount >= childrenDots.Count)
            {
                AudioSingleton.instance.PlaySoundEffect(AUDIO_CLIP_ID.ACHIEVEMENT_3);
                BonusDisplay.AddBonus("+" + points * multiplier + " X2");
                points *= 2;
                hasPerfectBonus = true;

                // The perfect-line stat is not counted during replay playback.
                if (ReplayManager.Instance().CurrentState != ReplayManager.ReplayState.Playback)
                {
                    Platform.Get().IncrementStat(GameStatNames.PerfectDriftLineCount, 1);
                }
            }
            else
            {
                BonusDisplay.AddBonus("+" + points * multiplier);
            }
            EventChallengeManager.Instance().NotifyDriftLine(points * multiplier, hasPerfectBonus);

            if (GameEntryPoint.levelManager != null)
            {
                GameEntryPoint.levelManager.pointsManager.AddPoints(points);
            }
            else
            {
                BonusDisplay.AddBonus(Mathf.Abs(points));
            }
        }

        // The line is disabled even when no dot was hit.
        DisableLine();
        if (autoReset)
        {
            // Stopping first clears any earlier timer, so the reset comes 10 seconds after this
            // score.
            StopCoroutine("AutoReset");
            StartCoroutine("AutoReset");
            print("started autorest");
        }
    }

	/// <summary>
	/// Quadratic Bezier from this object's position through the control point to the end point,
	/// both converted from local space. At t = 0.5 it gives 0.25 P0 + 0.5 P1 + 0.25 P2.
	/// </summary>
	public Vector3 EvaluateCurve(float t)
	{
		Vector3 P0 = transform.position;
		Vector3 P1 = transform.TransformPoint(controlPointLocalSpace);
		Vector3 P2 = transform.TransformPoint(endPointLocalSpace);
		
		return (1f-t)*(1f-t)*P0 + 2f*(1f-t)*t*P1 + t*t*P2;
	}
}
