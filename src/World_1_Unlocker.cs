/*
 * Gives the base unlocker World1's unlock key and name, then runs base Start.
 */
using UnityEngine;

/// <summary>
/// Since the world number is 1, base Start never auto-unlocks this world.
/// </summary>
public class World_1_Unlocker : WorldUnlocker {
	
    public override void Start() 
	{
		UNLOCK_WORLD_CONSTANT = PlayerPrefsConstants.WORLD_1_IS_UNLOCKED;
		WORLD_STRING = "World1";
		
		base.Start ();
	}
}
