/*
 * Persistent holder of the current overworld world and of where the player should reappear. One
 * instance survives scene loads: Awake or the instance getter registers it, and duplicates destroy
 * themselves. InitWorldLocations must run in a scene with the SpawnLocations objects before any
 * overworld spawn is requested, because it fills the per-world pose lists. SetLevelSpawnLocation
 * sets a one-shot custom spawn that takes priority and is cleared when its rotation is read. A
 * world switch is saved only if CheckWorldUnlocked allows it.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerSpawnSingleton : MonoBehaviour {
    private static PlayerSpawnSingleton _instance;

    /// <summary>
    /// Indices into the spawn lists, in the same order InitWorldLocations adds them.
    /// </summary>
    public const int WORLD_1 = 0;
    public const int WORLD_2 = 1;
    public const int WORLD_3 = 2;
    public const int WORLD_4 = 3;
    public const int WORLD_5 = 4;
    public const int WORLD_6 = 5;
    public const int WORLD_TUTORIAL_1 = 6;
    public const int WORLD_TUTORIAL_2 = 7;

    private int currentWorldIndex = 0;

    List<Vector3> OverworldSpawnPositions;
    List<Quaternion> OverworldSpawnRotations;

    Vector3 LevelSpawnPosition = Vector3.zero;
    Quaternion LevelSpawnRotation = Quaternion.identity;
    
    /// <summary>
    /// Lazily finds an instance in the scene when Awake has not yet registered one, and marks it
    /// persistent.
    /// </summary>
    public static PlayerSpawnSingleton instance
    {
        get{
            if(_instance==null){
                  _instance = GameObject.FindObjectOfType<PlayerSpawnSingleton>();          
                  DontDestroyOnLoad(_instance.gameObject);          
                  _instance.Init();
            }
            return _instance;
        }
    }

    void Awake()
    {
        // The first instance wins; later copies, such as one loaded again with a scene, destroy
        // themselves.
        if(_instance == null){          
            _instance = this;
            DontDestroyOnLoad(this);          
            Init();
        }else if(this != _instance){
            Destroy(gameObject);
        }
    }
    
    public void Init()
    {          
        print ("PlayerSpawnSingleton Initialized");
    }
    
    /// <summary>
    /// One-based, so index 0 gives world 1.
    /// </summary>
    public int GetCurrentWorldNumber()
    {
        return currentWorldIndex + 1;
    }

    public void InitWorldLocations()
    {
        // Defaults to the first tutorial when nothing is saved; a saved world that is locked falls
        // back to world 1.
        currentWorldIndex = SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_WORLD_INDEX, WORLD_TUTORIAL_1);

        if(!CheckWorldUnlocked(currentWorldIndex))
        {
            currentWorldIndex = WORLD_1;
        }

        Debug.Log("Current World: " + currentWorldIndex);

        OverworldSpawnPositions = new List<Vector3>();
        OverworldSpawnRotations = new List<Quaternion>();
        OverworldSpawnPositions.Add(GameObject.Find("SpawnLocations/World1Spawn").transform.position);
        OverworldSpawnPositions.Add(GameObject.Find("SpawnLocations/World2Spawn").transform.position);
        OverworldSpawnPositions.Add(GameObject.Find("SpawnLocations/World3Spawn").transform.position);
        OverworldSpawnPositions.Add(GameObject.Find("SpawnLocations/World4Spawn").transform.position);
        OverworldSpawnPositions.Add(GameObject.Find("SpawnLocations/World5Spawn").transform.position);
        OverworldSpawnPositions.Add(GameObject.Find("SpawnLocations/World6Spawn").transform.position);
        OverworldSpawnPositions.Add(GameObject.Find("SpawnLocations/Tutorial1Spawn").transform.position);
        OverworldSpawnPositions.Add(GameObject.Find("SpawnLocations/Tutorial2Spawn").transform.position);

        OverworldSpawnRotations.Add(GameObject.Find("SpawnLocations/World1Spawn").transform.rotation);
        OverworldSpawnRotations.Add(GameObject.Find("SpawnLocations/World2Spawn").transform.rotation);
        OverworldSpawnRotations.Add(GameObject.Find("SpawnLocations/World3Spawn").transform.rotation);
        OverworldSpawnRotations.Add(GameObject.Find("SpawnLocations/World4Spawn").transform.rotation);
        OverworldSpawnRotations.Add(GameObject.Find("SpawnLocations/World5Spawn").transform.rotation);
        OverworldSpawnRotations.Add(GameObject.Find("SpawnLocations/World6Spawn").transform.rotation);
        OverworldSpawnRotations.Add(GameObject.Find("SpawnLocations/Tutorial1Spawn").transform.rotation);
        OverworldSpawnRotations.Add(GameObject.Find("SpawnLocations/Tutorial2Spawn").transform.rotation);
    }

    /// <summary>
    /// Locked worlds are only logged; unlocked ones are stored and saved at once.
    /// </summary>
    public void SetCurrentWorld(int worldIndex)
    {
        print ( worldIndex + 1 );

        if (CheckWorldUnlocked(worldIndex))
        {
            currentWorldIndex = worldIndex;

            SaveGame.SetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_WORLD_INDEX, currentWorldIndex);
            SaveGame.Save();

            Debug.Log("VALID: Entered World " + (worldIndex + 1));
        }
        else
        {
            Debug.Log("INVALID: Entered World " + (worldIndex + 1));    
        }
    }

    /// <summary>
    /// Only worlds 2 to 6 have unlock flags; world 1, both tutorials and any other index count as
    /// unlocked.
    /// </summary>
    private bool CheckWorldUnlocked(int worldIndex)
    {
        if(worldIndex == WORLD_2 && SaveGame.GetInt(PlayerPrefsConstants.WORLD_2_IS_UNLOCKED, 0) == 0)
        {
            return false;
        }

        if(worldIndex == WORLD_3 && SaveGame.GetInt(PlayerPrefsConstants.WORLD_3_IS_UNLOCKED, 0) == 0)
        {
            return false;
        }

        if(worldIndex == WORLD_4 && SaveGame.GetInt(PlayerPrefsConstants.WORLD_4_IS_UNLOCKED, 0) == 0)
        {
            return false;
        }

        if(worldIndex == WORLD_5 && SaveGame.GetInt(PlayerPrefsConstants.WORLD_5_IS_UNLOCKED, 0) == 0)
        {
            return false;
        }

        if(worldIndex == WORLD_6 && SaveGame.GetInt(PlayerPrefsConstants.WORLD_6_IS_UNLOCKED, 0) == 0)
        {
            return false;
        }

        return true;
    }
	
    // set this with location where player spawns after returning to overworld
    public void SetLevelSpawnLocation(Transform theTransform)
    {
        // A null transform leaves any earlier custom spawn in place.
        if (theTransform != null)
        {
            LevelSpawnPosition = theTransform.position;
            LevelSpawnRotation = theTransform.rotation;
        }
        else
        {
            Debug.Log("Must create PlayerSpawnPosition");
        }
    }

    public Vector3 GetOverworldSpawnPosition()
    {
        Vector3 returnVal;
        // use custom position if one exists
        if (LevelSpawnPosition != Vector3.zero)            
        {
            returnVal= LevelSpawnPosition;
        }
        else
        {
            // Requires InitWorldLocations to have filled the list.
            returnVal = OverworldSpawnPositions[this.currentWorldIndex];
        }
        return returnVal;
    }

    public Quaternion GetOverworldSpawnRotation()
    {
        Quaternion returnVal;

        // Uses the position, not the rotation, to tell whether a custom spawn is set, so a custom
        // spawn exactly at the origin is ignored.
        if (LevelSpawnPosition != Vector3.zero)
        {
            returnVal = LevelSpawnRotation;

            // reset as we use it
            ResetLevelSpawnLocation();
        }
        else
        {
            returnVal = OverworldSpawnRotations[this.currentWorldIndex];
        }
        return returnVal;
    }

    private void OnApplicationQuit()
    {
        // Clears the custom spawn; 666 is only the fallback logged when no index was saved.
        ResetLevelSpawnLocation();
        Debug.Log("GAME QUIT - LAST WORLD INDEX: " + SaveGame.GetInt(PlayerPrefsConstants.PLAYER_PREFS_CURRENT_WORLD_INDEX, 666));
    }

    public void ResetLevelSpawnLocation()
    {
        LevelSpawnPosition = Vector3.zero;
        LevelSpawnRotation = Quaternion.identity;
    }

}
