/*
 * Spawns and configures the player's car and keeps its gear display and physics in step with the
 * game loop. The constructor calls RefreshPlayer, which picks the saved car, or the replay's car
 * during playback, and builds it through CreateCar. InitializePlayer then caches the car's
 * rigidbody and drivetrain, sets up the gear display, collects tagged car audio and applies the
 * saved difficulty. CreateCar also builds ghost cars from replay data, and SetupGhostCar strips
 * them of collisions and physics. Update, UpdatePaused and the kinematic helpers dereference
 * PlayerObject without a null check, so a car must exist before they run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Assertions;
using UnityEngine.UI;

public class PlayerManager : Manager
{
    public GameObject PlayerObject;
    public Rigidbody playerRigidBody;
    private List<AudioSource> carAudioSources;
    private Drivetrain drivetrain;
    private Text gearDisplay;
    public GameObject gearDisplayGameObject;
    /// <summary>
    /// Indexed directly by drivetrain.gear: 0 is reverse, 1 is neutral and 2 is first gear, which
    /// is why StartInFirstGear sets gear 2.
    /// </summary>
    string[] gear_names = { "R", "N", "1", "2", "3", "4", "5", "6" };

    /// <summary>
    /// Remembers where the last PlayerPrefabPosition marker stood, because that marker is destroyed
    /// after its first use; ghost cars reuse this pose.
    /// </summary>
    private Vector3 prefabSpawnPos = Vector3.zero;
    private Quaternion prefabSpawnRotation = Quaternion.identity;

    /// <summary>
    /// Indexed by the car constants below, so each constant must match the position of its prefab
    /// name here.
    /// </summary>
    public string[] car_prefab_names = { "Player_AE86", "Player_Supra", "Player_E30", "Player_240", "Player_AE71", "Player_MINIVAN" };

    /// <summary>
    /// Text keys in the same order as car_prefab_names.
    /// </summary>
    public static string[] car_names = { "txt_the16" ,"txt_the17", "txt_das3" , "txt_missile" ,"txt_hooniwagon" , "txt_hoonivan"};

    /// <summary>
    /// Static, so it holds the setting read by the most recently initialized player.
    /// </summary>
    public static bool isTransmissionAutomatic;

    public const int AE_86 = 0;
    public const int SUPRA = 1;
    public const int BMW_E30 = 2;
    public const int SX_240 = 3;
    public const int AE_71 = 4;
    public const int MINIVAN = 5;

    public PlayerManager()
    {
        RefreshPlayer();
    }

    /// <summary>
    /// Must follow a successful CreateCar; LoadDifficulty relies on the drivetrain cached here.
    /// </summary>
    void InitializePlayer()
    {
        playerRigidBody = PlayerObject.GetComponent<Rigidbody>();
        drivetrain = PlayerObject.GetComponent<Drivetrain>();
        carAudioSources = new List<AudioSource>();

        SetTransmission();

        // Collects every object tagged CarAudio in the scene, not only those under this car.
        GameObject[] carAudioObjects = GameObject.FindGameObjectsWithTag("CarAudio");
        foreach (var carAudioObject in carAudioObjects)
            carAudioSources.Add(carAudioObject.GetComponent<AudioSource>());

        LoadDifficulty();
    }

    public static void SetSelectedCar(int carConstant)
    {
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_CAR, carConstant);
        SaveGame.Save();
    }

    /// <summary>
    /// A missing setting defaults to 1, so automatic is the default. The gear label is cached only
    /// in manual mode, and Update shows the gear only when that label is set.
    /// </summary>
    private void SetTransmission()
    {
        if (gearDisplayGameObject == null)
        {
            gearDisplayGameObject = GameObject.Find("InGameOverlay/Canvas/SafeRegionScale/GearDisplay");
        }
        if (SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_AUTOMATIC_TRANSMISSION, 1) == 1)
        {
            gearDisplayGameObject.SetActive(false);
            isTransmissionAutomatic = true;
            Debug.Log("hide gear display");
        }
        else
        {
            gearDisplayGameObject.SetActive(true);
            gearDisplay = gearDisplayGameObject.transform.Find("label").GetComponent<Text>();
            isTransmissionAutomatic = false;
        }
    }

    public static void ResetColorAndLivery()
    {
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_COLOR, 0);
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_LIVERY, 0);
        SaveGame.Save();
    }

    public static void ResetLivery()
    {
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_LIVERY, 0);
        SaveGame.Save();
    }

    /// <summary>
    /// Destroys any existing car first so that only one player car is live. An unknown car constant
    /// creates no new car.
    /// </summary>
    public void RefreshPlayer()
    {
        if (PlayerObject != null)
            GameObject.Destroy(PlayerObject);
        Debug.Log("RefreshPlayer");

        int carConstant = GetCarConstant();
        // During replay playback the recorded car overrides the saved selection.
        if (ReplayManager.Instance().CurrentState == ReplayManager.ReplayState.Playback)
            carConstant = ReplayManager.Instance().CurrentReplayCarIndex();
        // Each known constant builds its own car; any other value only logs an error.
        switch (carConstant)
        {
            case BMW_E30:
                PlayerObject = CreateCar(BMW_E30);
                break;
            case AE_86:
                PlayerObject = CreateCar(AE_86);
                break;
            case SUPRA:
                PlayerObject = CreateCar(SUPRA);
                break;
            case SX_240:
                PlayerObject = CreateCar(SX_240);
                break;
            case AE_71:
                PlayerObject = CreateCar(AE_71);
                break;
            case MINIVAN:
                PlayerObject = CreateCar(MINIVAN);
                break;
            default:
                Debug.Log("ERROR: unknown car");
                break;
        }

        if (PlayerObject != null)
            InitializePlayer();
        else
            Debug.Log("PlayerObject is null");
    }

    public void RefreshColorAndLivery()
    {
        PlayerObject.transform.GetComponentInChildren<LoadLivery>().LoadAndSaveRandomLivery();
        PlayerObject.transform.GetComponentInChildren<LoadCarColor>().LoadAndSaveRandomColor();
    }

    /// <summary>
    /// Passing ghostReplayData makes a ghost. Without it the result is an ordinary car, and the
    /// caller must store it.
    /// </summary>
    public GameObject CreateCar(int carConstant, ReplayManager.ReplayData ghostReplayData = null)
    {
        Vector3 spawnPosition = Vector3.zero;
        Quaternion spawnRotation = Quaternion.identity;

        bool isCreatingAGhost = !(ghostReplayData == null);
        // Spawn pose priority: a PlayerPrefabPosition marker (consumed and remembered), then the
        // remembered pose but only for ghosts, then PlayerSpawnPositionNew, then the overworld
        // spawn. For example, the first player car in a level consumes the marker, and a ghost
        // built later in that level finds no marker and reuses the stored pose.
        var replayPrefabPosition = GameObject.Find("PlayerPrefabPosition");
        if (replayPrefabPosition)
        {
            spawnPosition = replayPrefabPosition.transform.position;
            spawnRotation = replayPrefabPosition.transform.rotation;
            prefabSpawnPos = spawnPosition;
            prefabSpawnRotation = spawnRotation;
            GameObject.Destroy(replayPrefabPosition);
        }
        else if (prefabSpawnPos != Vector3.zero && isCreatingAGhost)
        {
            spawnPosition = prefabSpawnPos;
            spawnRotation = prefabSpawnRotation;
        }
        else if (GameObject.Find("PlayerSpawnPositionNew"))
        {
            Debug.Log("spawned in CAR??");
            var spawnPoint = GameObject.Find("PlayerSpawnPositionNew");
            spawnPosition = spawnPoint.transform.position;
            spawnRotation = spawnPoint.transform.rotation;
        }
        else
        {
            Debug.Log("spawned in overworld");
            // Reading the rotation may clear a custom level spawn, so the position must be read
            // first.
            spawnPosition = PlayerSpawnSingleton.instance.GetOverworldSpawnPosition();
            spawnRotation = PlayerSpawnSingleton.instance.GetOverworldSpawnRotation();
        }

        // carConstant must be a valid index into car_prefab_names.
        GameObject car = GameObject.Instantiate(Resources.Load("Prefabs/Cars/" + car_prefab_names[carConstant]), spawnPosition, spawnRotation) as GameObject;

        var defaultMaterial = (Material)Resources.Load("Materials/whiteLegacy", typeof(Material));

        // Expects the prefab to have Body/Mesh/Body and Body/Mesh/Misc children.
        MeshRenderer playerMeshRenderer = car.transform.Find("Body/Mesh/Body").GetComponent<MeshRenderer>();
        playerMeshRenderer.material = defaultMaterial;
        MeshRenderer bodyTintMeshRenderer = car.transform.Find("Body/Mesh/Misc").GetComponent<MeshRenderer>();
        bodyTintMeshRenderer.material = (Material)Resources.Load("Materials/NoirLegacy", typeof(Material));

        Transform liveryMesh = car.transform.Find("Body/Liveries");
        for (int i = 0; i < liveryMesh.childCount; ++i)
        {
            Transform livery = liveryMesh.GetChild(i);
            MeshRenderer[] liveryRenderers = livery.GetComponentsInChildren<MeshRenderer>();
            foreach (var meshRenderer in liveryRenderers)
            {
                // Replaces each livery material whose instance name matches a known colour with
                // its Legacy counterpart; materials that match no name keep their current value.
                for (int j = 0; j < meshRenderer.materials.Length; ++j)
                {
                    // Renderer.materials returns a copy of the array, so the edited array has to
                    // be assigned back.
                    Material[] mats = meshRenderer.materials;

                    if (mats[j].name == "white (Instance)")
                        mats[j] = (Material)Resources.Load("Materials/whiteLegacy", typeof(Material));
                    if (mats[j].name == "Blue (Instance)")
                        mats[j] = (Material)Resources.Load("Materials/BlueLegacy", typeof(Material));
                    if (mats[j].name == "Green (Instance)")
                        mats[j] = (Material)Resources.Load("Materials/GreenLegacy", typeof(Material));
                    if (mats[j].name == "Grey (Instance)")
                        mats[j] = (Material)Resources.Load("Materials/GreyLegacy", typeof(Material));
                    if (mats[j].name == "Noir (Instance)")
                        mats[j] = (Material)Resources.Load("Materials/NoirLegacy", typeof(Material));
                    if (mats[j].name == "Orange (Instance)")
                        mats[j] = (Material)Resources.Load("Materials/OrangeLegacy", typeof(Material));
                    if (mats[j].name == "Pink (Instance)")
                        mats[j] = (Material)Resources.Load("Materials/PinkLegacy", typeof(Material));
                    if (mats[j].name == "Red (Instance)")
                        mats[j] = (Material)Resources.Load("Materials/RedLegacy", typeof(Material));
                    if (mats[j].name == "Yellow (Instance)")
                        mats[j] = (Material)Resources.Load("Materials/YellowLegacy", typeof(Material));
                    meshRenderer.materials = mats;
                }
            }
        }
        if (isCreatingAGhost)
        {
            SetupGhostCar(car, ghostReplayData);
        }
        return car;
    }

    /// <summary>
    /// Disables every child collider and makes the rigidbody kinematic, so the ghost neither
    /// collides nor is moved by physics. Its livery and colour come from the replay data, and its
    /// skidmarks are turned grey.
    /// </summary>
    private void SetupGhostCar(GameObject carObject, ReplayManager.ReplayData ghostReplayData)
    {
        Collider[] collidersArray = carObject.GetComponentsInChildren<Collider>();
        foreach (Collider collider in collidersArray)
        {
            collider.enabled = false;
        }
        Rigidbody carRigidBody = carObject.GetComponentInChildren<Rigidbody>();
        if (carRigidBody)
        {
            carRigidBody.isKinematic = true;
        }

        LoadLivery loadLivery = carObject.GetComponentInChildren<LoadLivery>();
        if (loadLivery)
        {
            loadLivery.SetLivery(ghostReplayData.carLivery);
            loadLivery.isGhost = true;
        }
        LoadCarColor loadCarColor = carObject.GetComponentInChildren<LoadCarColor>();
        if (loadCarColor)
        {
            loadCarColor.SetColor(ghostReplayData.carColor);
            loadCarColor.isGhost = true;
        }

        // Only the front-left path is checked; the other three wheels are expected to have
        // matching skidmark objects.
        if (carObject.transform.Find("Body/Wheels/WheelFL/Skidmarks") != null)
        {
            carObject.transform.Find("Body/Wheels/WheelFL/Skidmarks").GetComponent<Renderer>().material.color = Color.gray;
            carObject.transform.Find("Body/Wheels/WheelFR/Skidmarks").GetComponent<Renderer>().material.color = Color.gray;
            carObject.transform.Find("Body/Wheels/WheelRL/Skidmarks").GetComponent<Renderer>().material.color = Color.gray;
            carObject.transform.Find("Body/Wheels/WheelRR/Skidmarks").GetComponent<Renderer>().material.color = Color.gray;
        }
    }

    /// <summary>
    /// Moves an existing car to the overworld spawn and zeroes its velocities and input axes so no
    /// motion carries over. With no car, a new one is built instead.
    /// </summary>
    public void SpawnInOverworld()
    {
        if (PlayerObject != null)
        {
            PlayerObject.transform.position = PlayerSpawnSingleton.instance.GetOverworldSpawnPosition();
            PlayerObject.transform.rotation = PlayerSpawnSingleton.instance.GetOverworldSpawnRotation();

            PlayerObject.GetComponent<Rigidbody>().angularVelocity = Vector3.zero;
            PlayerObject.GetComponent<Rigidbody>().velocity = Vector3.zero;

            Input.ResetInputAxes();
        }
        else
        {
            Debug.Log("Player is null in SpawnInOverworld()");
            RefreshPlayer();
        }
    }

    /// <summary>
    /// A missing setting defaults to 1. Case 0 also sets the last gear ratio to 1.2, and that
    /// change stays on this drivetrain. Values outside 0 to 2 get the same settings as 2.
    /// </summary>
    public void LoadDifficulty()
    {
        switch (SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_DIFFICULTY, 1))
        {
            case 0:
                drivetrain.maxPower = 370f;
                drivetrain.maxTorque = 370f;
                drivetrain.finalDriveRatio = 6.8f;
                drivetrain.gearRatios[drivetrain.gearRatios.Length - 1] = 1.2f;
                break;
            case 1:
                drivetrain.maxPower = 490f;
                drivetrain.maxTorque = 420f;
                drivetrain.finalDriveRatio = 5.8f;
                break;
            case 2:
                drivetrain.maxPower = 600f;
                drivetrain.maxTorque = 510f;
                drivetrain.finalDriveRatio = 4.5f;
                break;
            default:
                drivetrain.maxPower = 600f;
                drivetrain.maxTorque = 510f;
                drivetrain.finalDriveRatio = 4.5f;
                break;
        }
    }

    public static int GetCarConstant()
    {
        return SaveGame.GetInt(PlayerPrefsConstants.SELECTED_CAR, AE_86);
    }

    /// <summary>
    /// Indices from 1 to the last entry return their own key; 0, negative and too-large values all
    /// return the AE_86 key, so 7 gives txt_the16.
    /// </summary>
    public static string GetCurrentCarString(int index)
    {
        if (index > 0 && index < car_names.Length)
        {
            return car_names[index];
        }
        else
        {
            return car_names[AE_86];
        }
    }

    /// <summary>
    /// Returns the shared static array itself, so a caller's edits affect every other user.
    /// </summary>
    public static string[] GetCarNamesArray()
    {
        return car_names;
    }

    /// <summary>
    /// Runs on each RUNNING frame and releases the kinematic hold set while paused.
    /// </summary>
    public void Update()
    {
        if (!isTransmissionAutomatic && gearDisplay != null)
        {
            // Shows the label for the current gear; for example gear 2 shows 1.
            gearDisplay.text = string.Empty + gear_names[drivetrain.gear];

            // flash red if near redline
            if (Mathf.Abs(drivetrain.maxRPM - drivetrain.rpm) < 200f)
            {
                // Red within 200 rpm of maxRPM on either side, for example 7850 against 8000.
                gearDisplay.color = Color.red;
            }
            else
            {
                gearDisplay.color = Color.white;
            }
        }
        DisableKinematic();
    }

    public void UpdatePaused()
    {
        MakeKinematic();
    }

    /// <summary>
    /// Writes the flag only when it changes; used to freeze the car before the race runs.
    /// </summary>
    public void MakeKinematic()
    {
        if (PlayerObject.GetComponent<Rigidbody>().isKinematic == false)
            PlayerObject.GetComponent<Rigidbody>().isKinematic = true;
    }

    public void DisableKinematic()
    {
        if (PlayerObject.GetComponent<Rigidbody>().isKinematic == true)
            PlayerObject.GetComponent<Rigidbody>().isKinematic = false;
    }

    /// <summary>
    /// Gear 2 is first gear in gear_names.
    /// </summary>
    public void StartInFirstGear()
    {
        drivetrain.gear = 2;
    }

    /// <summary>
    /// Coroutine that keeps forcing gear 2 each frame until 0.5 seconds of frame time have passed,
    /// overriding any gear change in that window.
    /// </summary>
    public IEnumerator StartInFirstGearHack()
    {
        StartInFirstGear();

        float elapsedTime = 0;
        while (elapsedTime < 0.5f)
        {
            drivetrain.gear = 2;
            elapsedTime += Time.deltaTime;
            yield return null;
        }
    }

    /// <summary>
    /// Looks up CarAudio objects again rather than using carAudioSources, so it also covers objects
    /// found after initialization.
    /// </summary>
    public void MuteAllAudioSources()
    {
        GameObject[] carAudioObjects = GameObject.FindGameObjectsWithTag("CarAudio");
        foreach (var carAudioObject in carAudioObjects)
        {
            carAudioObject.GetComponent<AudioSource>().mute = true;
        }
    }

    public void UnMuteAllAudioSources()
    {
        GameObject[] carAudioObjects = GameObject.FindGameObjectsWithTag("CarAudio");
        foreach (var carAudioObject in carAudioObjects)
        {
            carAudioObject.GetComponent<AudioSource>().mute = false;
        }
    }
}
