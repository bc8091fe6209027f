/*
 * Serves as the base class for tutorial gates that open once at least one challenge of a
 * leaderboard event is complete. Subclasses must set saveConstant and leaderboard before calling
 * base.Start, because Start uses both. Start gets the challenge counts and reads the saved flag.
 * If the gate should open and has not yet been shown opening, a coroutine waits 3 seconds,
 * triggers the animation, runs UnlockThingsHere and saves the flag. If the flag is already set,
 * the animation jumps straight to its end.
 */
using UnityEngine;
using System.Collections;

public abstract class TutorialObstacle : MonoBehaviour
{

	[HideInInspector]
	public int numChallengesComplete;
	[HideInInspector]
	public int numChallenges;
	protected bool hasAnimationPlayed;
	TextMesh NumberCompletedText;
	const int MIN_CHALLENGES_TO_CONTINUE = 1;
	GameObject Collider;
	Animator animator;
	[HideInInspector]
	public Leaderboard leaderboard;
	[HideInInspector]
	public string saveConstant;
	[HideInInspector]
	public string EventID;
	[HideInInspector]
	public bool hasEventPlayed;
	public bool isAlternateAnimation = false;

	public virtual void Start()
	{
		animator = transform.GetComponentInChildren<Animator>();
		
		// Fills both counts through out parameters for the leaderboard the subclass set.
		EventChallengeManager.Instance().GetEventChallengeInfo(leaderboard, out numChallenges, out numChallengesComplete);


		// Only a stored 1 counts as played; a missing key reads as 0.
		hasAnimationPlayed = SaveGame.GetInt(saveConstant, 0) == 1 ? true : false;

		NumberCompletedText = transform.Find("NumberCompleted").GetComponent<TextMesh>();
		// Shows the required count, 1, not the player's progress.
		NumberCompletedText.text = "" + MIN_CHALLENGES_TO_CONTINUE;

		if (numChallengesComplete >= MIN_CHALLENGES_TO_CONTINUE && !hasAnimationPlayed)
		{
			StartCoroutine(PlayAnimation(true));

		}
		else if (hasAnimationPlayed)
		{
			
			int animHash;

			if (isAlternateAnimation)
			{
				animHash = Animator.StringToHash("TutorialObstacleAlternate");
			}
			else
			{
				animHash = Animator.StringToHash("TutorialObstacle");
			}
			
			// Normalized time 1 on layer 0 places the state at its final frame, so the gate
			// appears open without replaying.
			animator.Play (animHash, 0, 1);
		}
	}

	public IEnumerator PlayAnimation(bool playSoundEffect)
	{
		float time = 3f;
		
		yield return new WaitForSeconds(time);
		animator.SetTrigger("Go");
		if (playSoundEffect)
		{
			AudioSingleton.instance.PlaySoundEffect(AudioManagerIndices.AUDIO_SOURCE_MISSION_COMPLETE);
		}

		UnlockThingsHere();

		// save animation played, once what it unlocks is saved
		SaveGame.SetInt(saveConstant, 1);
		SaveGame.Save();
	}

	protected virtual void UnlockThingsHere()
	{
		// nothing happens by default...
	}
}
