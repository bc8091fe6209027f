/*
 * Spawns tire smoke and tire chunk particle effects as children of this object and switches their
 * emission on while the player's car slides. Start loads both prefabs with emission off, finds the
 * player and sets the smoke rate and particle cap from the saved quality level. Update enables
 * both emitters when the car's sideways speed exceeds 2 and all wheels are on the ground, and
 * disables them otherwise.
 */
using UnityEngine;

public class Smoke : MonoBehaviour {

    private Vector3 velocityCur;
    ParticleSystem smokeParticleSystem;
    ParticleSystem.EmissionModule smokeModule;

    ParticleSystem tireChunkParticleSystem;

    ParticleSystem.EmissionModule tireParticleModule;

    CarDynamics playerCarDynamics;
    GameObject player;

	// Use this for initialization
	void Start () 
	{
        LoadSmoke();
        LoadTireChunks();

		velocityCur = Vector3.zero;
	    AssignPlayer();

        smokeModule = smokeParticleSystem.emission;
        tireParticleModule = tireChunkParticleSystem.emission;
        // Quality levels 0 to 3 map to smoke rates 1, 5, 20 and 30 with caps 1, 200, 800 and 1200;
        // the default 2 gives 20 and 800. Other values keep the prefab's settings, and tire chunks
        // are not affected.
        switch (SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_QUALITY_LEVEL, 2))
        {
            case 0:
                smokeModule.rate = new ParticleSystem.MinMaxCurve(1);
                smokeParticleSystem.maxParticles = 1;
                break;
            case 1:
                smokeModule.rate = new ParticleSystem.MinMaxCurve(5);
                smokeParticleSystem.maxParticles = 200;
                break;
            case 2:
                smokeModule.rate = new ParticleSystem.MinMaxCurve(20);
                smokeParticleSystem.maxParticles = 800;
                break;
            case 3:
                smokeModule.rate = new ParticleSystem.MinMaxCurve(30);
                smokeParticleSystem.maxParticles = 1200;
                break;
            default:
                print("unknown quality setting");
                break;
        }

	}

    void LoadTireChunks()
    {
        GameObject tireChunkObject = (GameObject)Instantiate(Resources.Load("Prefabs/CarEffects/TireChunks", typeof(GameObject)));
        tireChunkObject.transform.parent = transform;
        tireChunkObject.transform.position = transform.position;
        tireChunkParticleSystem = tireChunkObject.GetComponent<ParticleSystem>();
        tireParticleModule = tireChunkParticleSystem.emission;
        tireParticleModule.enabled = false;
    }

    void LoadSmoke()
    {
        GameObject tireSmokeObject;
        // The night smoke variant is used whenever an object named TheDarkKnightManager exists in
        // the scene.
        if (GameObject.Find("TheDarkKnightManager") != null)
        {
            tireSmokeObject = (GameObject)Instantiate(Resources.Load("Prefabs/CarEffects/WhiteSmokeNight", typeof(GameObject)));
        }
        else
        {
            tireSmokeObject = (GameObject)Instantiate(Resources.Load("Prefabs/CarEffects/WhiteSmoke", typeof(GameObject)));
        }
        
        // Parented and positioned here so the emitter follows this object.
        tireSmokeObject.transform.parent = transform;
        tireSmokeObject.transform.position = transform.position;
        smokeParticleSystem = tireSmokeObject.GetComponent<ParticleSystem>();
        smokeModule = smokeParticleSystem.emission;
        smokeModule.enabled = false;
    }
	
	// Update is called once per frame
    void Update()
    {
        if(player != null)
        {
            velocityCur = Vector3.zero;
            // Velocity is converted to the car's local frame, so x is the sideways slip regardless
            // of heading.
            velocityCur = player.GetComponent<Rigidbody>().transform.InverseTransformDirection(player.GetComponent<Rigidbody>().velocity);
            if (Mathf.Abs(velocityCur.x) > 2 && playerCarDynamics.AllWheelsOnGround())
            {
                smokeModule.enabled = true;
                tireParticleModule.enabled = true;
            }
            else
            {
                smokeModule.enabled = false;
                tireParticleModule.enabled = false;
            }
        }

	}

    /// <summary>
    /// Takes the player from WorldManager first, then from the level manager. With neither, player
    /// stays null and Update skips all work.
    /// </summary>
    private void AssignPlayer()
    {
        if (WorldManager.playerManager != null)
        {
            player = WorldManager.playerManager.PlayerObject;
        }
        else if (GameEntryPoint.levelManager != null)
        {
            player = GameEntryPoint.levelManager.playerManager.PlayerObject;
        }
        else
        {
            return; //no player
        }
        playerCarDynamics = player.GetComponent<CarDynamics>();
    }

}
