/*
 * Holds an inspector-editable list of hints, each with text, special type and priority.
 */
using UnityEngine;
using System;



[System.Serializable]
public class GameplayHint
{
	public string text;
	public HintManager.HintSpecialType specialType;
	public int priority;
}

public class HintCollection : MonoBehaviour
{
	public GameplayHint[] hints;
}
