/*
 * Picks a gameplay hint text from a configured collection. It favours hints tied to currently
 * flagged special circumstances and avoids the last few shown. Gameplay code flags circumstances
 * through ActivateSpecialCircumstance. GetNextHint then keeps hints that are either unspecialised
 * or flagged, narrows them to the highest priority, and drops recently used ones while another top
 * candidate remains. It picks one at random, records it, and clears the flags. One instance
 * persists across scene loads, set either in Awake or lazily by the instance property.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class HintManager : MonoBehaviour {
	private static HintManager _instance;
	public static HintManager instance {
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<HintManager>();
				DontDestroyOnLoad(_instance.gameObject);
				_instance.Init();
			}
			return _instance;
		}
	}

	/// <summary>
	/// The first instance keeps itself and persists across scenes, and any later duplicate destroys
	/// its own game object.
	/// </summary>
	void Awake() {
		if (_instance == null) {
			_instance = this;
			DontDestroyOnLoad(this);

			Init();
		} else {
			if (this != _instance) {
				Destroy(gameObject);
			}
		}
	}

	public enum HintSpecialType {
		Undefined,
		Spinnouts,
		Crashes,
		DifficultyTooLow,
		NoDrifting
	}

	/// <summary>
	/// Holds the indices of recent picks, capped at RECENT_HINT_LIMIT by the enqueue/dequeue step
	/// in GetNextHint.
	/// </summary>
	private Queue<int> recentHints = new Queue<int>(3);
	private bool[] specialCircumstancesActive;
	private List<int> validHintHelper = new List<int>(30);

	public HintCollection hintCollection;
	private int RECENT_HINT_LIMIT = 3;

	private void Init() {
		int specialTypeCount = Enum.GetValues(typeof(HintSpecialType)).Length;
		// There is one flag per enum value, indexed by its int value, with the Undefined slot
		// included but never read.
		specialCircumstancesActive = new bool[specialTypeCount];
		ClearSpecialCircumstances();
	}

	public void ActivateSpecialCircumstance(HintSpecialType type) {
		specialCircumstancesActive[(int)type] = true;
	}

	private void ClearSpecialCircumstances() {
		for (int i = 0; i < specialCircumstancesActive.Length; i++) {
			specialCircumstancesActive[i] = false;
		}
	}

	public string GetNextHint() {
		validHintHelper.Clear();
		GameplayHint[] hints = hintCollection.hints;

		// find all hints that comply with special type and set highest priority
		int currentMaxPriority = 0;
		for (int iHint = 0; iHint < hints.Length; iHint++) {
			bool isSpecialHint = hints[iHint].specialType != HintSpecialType.Undefined;
			bool specialCircumstanceIsActive = true;
			if (isSpecialHint)
			{
				specialCircumstanceIsActive = specialCircumstancesActive[(int)hints[iHint].specialType];
			}

			if (specialCircumstanceIsActive) {
				validHintHelper.Add(iHint);
				if (hints[iHint].priority > currentMaxPriority) {
					currentMaxPriority = hints[iHint].priority;
				}
			}
		}

		if (Debug.isDebugBuild) {
			string recentHintList = string.Empty;
			foreach (int recentHint in recentHints) {
				recentHintList += recentHint + ",";
			}
			Debug.Log("Recent hint indices: " + recentHintList);
		}

		// from all valid hints (corresponding to special type), use the ones with the highest priority
		for (int i = validHintHelper.Count - 1; i >= 0; i--)
        {
            int iHint = validHintHelper[i];
			// Example with priorities [2,2,1] where index 0 is recent: scanning backwards drops
			// index 2 for low priority, then drops index 0 because index 1 is still a top
			// candidate. If both 0 and 1 are recent, index 1 goes and 0 survives as the last top
			// one.
			bool doesNotHaveHighestPriority = hints[iHint].priority < currentMaxPriority;
			bool hintRecentlyUsed = recentHints.Contains(iHint);
			// A recently used hint is removed only while another highest-priority candidate is left.
			if (doesNotHaveHighestPriority || (hintRecentlyUsed && validHintHelper.Exists(h => h != iHint && hints[h].priority == currentMaxPriority))) {
				validHintHelper.RemoveAt(i);
			}
		}

		// This happens when the collection is empty or every hint is special with no flag set, and
		// the flags then stay set.
		if (validHintHelper.Count == 0) {
			Debug.LogError("Hint manager has a bug where it couldn't chose any valid hint");
			return string.Empty;
		}

		int hintIndex = validHintHelper[Random.Range(0, validHintHelper.Count)];
        Debug.Log("Recently used: " + recentHints.Contains(hintIndex));

        // The pick is queued even if it was already recent, and the oldest entry drops once more
        // than three are held.
        recentHints.Enqueue(hintIndex);
		if (recentHints.Count > RECENT_HINT_LIMIT) {
			recentHints.Dequeue();
		}

		// Clearing after every successful pick makes each flagged circumstance influence only the
		// next hint.
		ClearSpecialCircumstances();
        Debug.Log("Chosen hint index: " + hintIndex);
		return hints[hintIndex].text;
	}
}
