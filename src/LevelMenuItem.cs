/*
 * Scene-select trigger zones. Each subclass of the abstract base sets one leaderboard in Start,
 * and the base then shows that leaderboard's completed/total challenge count on a sibling text
 * mesh. When a collider tagged "Car" enters a zone, the handler records the track position in
 * LevelData and persists the game mode and leaderboard enum through SaveGame. It then stores the
 * sibling spawn point with PlayerSpawnSingleton, clears vibration and fades to a fixed scene
 * index. MenuItem_Garage follows the same trigger path but skips the leaderboard and save steps.
 */
using UnityEngine;

//abstract to avoid "can't find class name: MenuItem" error on load
public abstract class LevelMenuItem : MonoBehaviour
{	
	/// <summary>
	/// Hidden from the Inspector because each subclass assigns it in its Start override just before
	/// calling base.Start, which reads it.
	/// </summary>
	[HideInInspector]
	public Leaderboard leaderboard;
	/// <summary>
	/// Hidden from the Inspector and filled in Start by looking up a sibling object, so nothing has
	/// to be wired in the editor.
	/// </summary>
	[HideInInspector]
	public TextMesh challengeDisplay;

    /// <summary>
    /// Looks up the sibling named exactly "Challengedisplay" under the same parent; if it is
    /// absent, Find returns null and the GetComponent call throws. It must run after leaderboard is
    /// set, which is why every override assigns it first and calls base.Start last.
    /// </summary>
    public virtual void Start()
    {
		//CHALLENGES_DISPLAY
		challengeDisplay = transform.parent.Find ("Challengedisplay").GetComponent<TextMesh>();
		// The text is the completed count, a bar, then the total, so 2 of 5 challenges done shows
		// "2|5". It is set once in Start and is not refreshed anywhere in this code.
		challengeDisplay.text = EventChallengeManager.Instance().GetNumChallengesComplete(leaderboard) + "|" + EventChallengeManager.Instance().GetNumChallenges(leaderboard);
    }

    /// <summary>
    /// Passes the Transform of the sibling named "PlayerSpawnPosition" to PlayerSpawnSingleton, so
    /// the zone's parent must contain that child. Reading .transform on a Transform returns the
    /// same Transform.
    /// </summary>
    public void SavePlayerSpawn() { 
		PlayerSpawnSingleton.instance.SetLevelSpawnLocation(transform.parent.Find("PlayerSpawnPosition").transform);        
    }
}

/// <summary>
/// Tutorial zone for Drift_Tutorial_2. The three tutorial zones here use tutorial positions 1, 2
/// and 3 and load scenes 8, 9 and 10.
/// </summary>
public class MenuItemBonusBlockTutorial : LevelMenuItem
{
    public override void Start()
    {
        // Set before base.Start so the challenge display counts this leaderboard rather than the
        // enum's default value.
        leaderboard = Leaderboard.Drift_Tutorial_2;
        base.Start();
    }

    void OnTriggerEnter(Collider hit)
    {
        // CompareTag ignores every other collider entering the trigger, so only the car starts a
        // level.
        if (hit.CompareTag("Car"))
        {
			LevelData.TutorialTracksPosition = 1;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_TUTORIALS);                      
            SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Tutorial_2);
            // Save follows both SetInt calls so the game mode and leaderboard are persisted before
            // the scene fade begins.
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			// Vibration is cleared before leaving the scene, in the same order in every zone.
			VibrationSingleton.instance.ClearVibration();
            // Scene index 8 is passed with the same fade arguments every zone in this file uses;
            // only the index differs between zones.
            AutoFade.LoadLevel(8, 0.9f, 1, Color.white);
        }
    }
}

/// <summary>
/// Tutorial zone for Drift_Tutorial_3 at tutorial position 2, loading scene 9.
/// </summary>
public class MenuItemClippingPoints : LevelMenuItem
{
    //tutorial 3
    public override void Start()
    {
        leaderboard = Leaderboard.Drift_Tutorial_3;
        base.Start();
    }

    void OnTriggerEnter(Collider hit)
    {
        if (hit.CompareTag("Car"))
        {   
			LevelData.TutorialTracksPosition = 2;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_TUTORIALS);           
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Tutorial_3);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(9, 0.9f, 1, Color.white);
        }
    }   
}

/// <summary>
/// Uses tutorial game mode together with a Driftkhana leaderboard, Driftkhana_Tutorial_1, at
/// tutorial position 3, loading scene 10.
/// </summary>
public class MenuItemDonutTutorial : LevelMenuItem
{
    //tutorial 1 - DK 1 (forcing the first DK default, so player doesn't have to change it when going to it for first time)
    public override void Start()
    {
        leaderboard = Leaderboard.Driftkhana_Tutorial_1;
        base.Start();
    }

    void OnTriggerEnter(Collider hit)
    {
        if (hit.CompareTag("Car"))
        {
			LevelData.TutorialTracksPosition = 3;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_TUTORIALS);            
            SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Tutorial_1);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(10, 0.9f, 1, Color.white);
        }
    }
}

/// <summary>
/// Drift zones keep a zero-based DriftTracksPosition equal to the track number minus one and load
/// scene 20 plus the track number. For example, track 1 gives position 0 and scene 21, track 6
/// gives 5 and 26, and track 10 gives 9 and 30.
/// </summary>
public class MenuItemDriftTrack1 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Drift_Track_1;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			//keep track of current track in array (for scrolling left and right)
			LevelData.DriftTracksPosition = 0;
			//set game mode to drift, so game knows how to parse leaderboard string for leaderboard display/posting
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);  		
			
			//keep track of leaderboard name (and hence tracktype)
            SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_1);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(21, 0.9f, 1, Color.white);
		}
	}
}

/// <summary>
/// Track 10 at position 9 loading scene 30, following the same offsets traced for track 1.
/// </summary>
public class MenuItemDriftTrack10 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Drift_Track_10;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.DriftTracksPosition = 9;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);            
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_10);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(30, 0.9f, 1, Color.white);
		}
	}
}

/// <summary>
/// Track 2 at position 1 loading scene 22.
/// </summary>
public class MenuItemDriftTrack2 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Drift_Track_2;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.DriftTracksPosition = 1;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);            
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_2);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(22, 0.9f, 1, Color.white);
		}
	}
}

/// <summary>
/// Track 3 at position 2 loading scene 23.
/// </summary>
public class MenuItemDriftTrack3 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Drift_Track_3;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.DriftTracksPosition = 2;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);            
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_3);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(23, 0.9f, 1, Color.white);
		}
	}
}

/// <summary>
/// Track 4 at position 3 loading scene 24.
/// </summary>
public class MenuItemDriftTrack4 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Drift_Track_4;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.DriftTracksPosition = 3;
			SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);            
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_4);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(24, 0.9f, 1, Color.white);
		}
	}
}

/// <summary>
/// Track 5 at position 4 loading scene 25.
/// </summary>
public class MenuItemDriftTrack5 : LevelMenuItem{	
    public override void Start()
    {
		leaderboard = Leaderboard.Drift_Track_5;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.DriftTracksPosition = 4;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);                        
            SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_5);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(25, 0.9f, 1, Color.white);
		}
	}
}

/// <summary>
/// Track 6 at position 5 loading scene 26.
/// </summary>
public class MenuItemDriftTrack6 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Drift_Track_6;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.DriftTracksPosition = 5;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_DRIFT);
            SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Drift_Track_6);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
	        SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(26, 0.9f, 1, Color.white);
		}
	}
}

/// <summary>
/// Garage zone that derives straight from MonoBehaviour, so it has no leaderboard or challenge
/// display and writes nothing to SaveGame or LevelData. It only stores the spawn point, clears
/// vibration and loads scene 41.
/// </summary>
public class MenuItem_Garage : MonoBehaviour
{
    void OnTriggerEnter(Collider hit)
    {
        if (hit.CompareTag("Car"))
        {
			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(41, 0.9f, 1, Color.white);
        }
    }

    /// <summary>
    /// Same lookup as LevelMenuItem.SavePlayerSpawn, repeated here because this class does not
    /// inherit it. It also needs a "PlayerSpawnPosition" sibling.
    /// </summary>
    public void SavePlayerSpawn()
    {
		PlayerSpawnSingleton.instance.SetLevelSpawnLocation (transform.parent.Find ("PlayerSpawnPosition").transform);
    }
}

/// <summary>
/// Gymkhana zones use Driftkhana_Track_n leaderboards, a zero-based GymkhanaTracksPosition of n
/// minus one, and scene 11 plus n. For example, track 1 gives position 0 and scene 12, and track 7
/// gives 6 and 18.
/// </summary>
public class MenuItem_Gymkhana1 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Driftkhana_Track_1;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.GymkhanaTracksPosition = 0;
            // Gymkhana mode is stored here instead of drift mode, alongside the leaderboard enum
            // written next.
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_GYMKHANA);                     
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_1);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(12, 0.9f, 1, Color.white);
		}
	}
}

public class MenuItem_Gymkhana2 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Driftkhana_Track_2;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.GymkhanaTracksPosition = 1;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_GYMKHANA);                    
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_2);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(13, 0.9f, 1, Color.white);
		}
	}
}

public class MenuItem_Gymkhana3 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Driftkhana_Track_3;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.GymkhanaTracksPosition = 2;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_GYMKHANA);			
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_3);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(14, 0.9f, 1, Color.white);
		}
	}
}

public class MenuItem_Gymkhana4 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Driftkhana_Track_4;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.GymkhanaTracksPosition = 3;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_GYMKHANA);                       
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_4);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(15, 0.9f, 1, Color.white);
		}
	}
}

/// <summary>
/// Track 5 at position 4 loading scene 16.
/// </summary>
public class MenuItem_Gymkhana5 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Driftkhana_Track_5;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.GymkhanaTracksPosition = 4;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_GYMKHANA);                    
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_5);
            SaveGame.Save();

			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(16, 0.9f, 1, Color.white);
		}
	}
}

public class MenuItem_Gymkhana6 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Driftkhana_Track_6;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.GymkhanaTracksPosition = 5;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_GYMKHANA);
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_6);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(17, 0.9f, 1, Color.white);
		}
	}
}

/// <summary>
/// Last gymkhana zone, at position 6 loading scene 18.
/// </summary>
public class MenuItem_Gymkhana7 : LevelMenuItem{
    public override void Start()
    {
		leaderboard = Leaderboard.Driftkhana_Track_7;
        base.Start();
    }
	
	void OnTriggerEnter(Collider hit){
		if(hit.CompareTag("Car")){
			LevelData.GymkhanaTracksPosition = 6;
            SaveGame.SetInt(PlayerPrefsConstants.GAME_MODE, (int)Event_Mode.EVENT_GYMKHANA);          
			SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_LEADERBOARD_ENUM, (int)Leaderboard.Driftkhana_Track_7);
            SaveGame.Save();

			//CHALLENGES_DISPLAY
			SavePlayerSpawn();
			VibrationSingleton.instance.ClearVibration();
            AutoFade.LoadLevel(18, 0.9f, 1, Color.white);
		}
	}
}
