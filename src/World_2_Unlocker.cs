/*
 * Gives the base unlocker World2's unlock key, animation-played key and name, then runs base
 * Start, which checks world 1's challenges (index 0).
 */
using UnityEngine;

public class World_2_Unlocker : WorldUnlocker {
	
	 public override void Start() 
	{
		UNLOCK_WORLD_CONSTANT = PlayerPrefsConstants.WORLD_2_IS_UNLOCKED;
		HAS_ANIMATION_PLAYED_CONSTANT = PlayerPrefsConstants.WORLD_2_HAS_UNLOCKED_ANIMATION_PLAYED;
		WORLD_STRING = "World2";
		
		base.Start ();
	}
}
