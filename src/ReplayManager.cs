/*
 * Records the player's car as compact keyframes while a level runs, and plays them back either as
 * a full replay with camera and input controls or as a kinematic ghost car beside the player. The
 * singleton is created on the first Instance() call and survives scene loads. FixedUpdate starts a
 * recording once the game state is RUNNING, and the car feeds its inputs through
 * UpdatePlayerInputs. Playback reuses that recording, or data read from a GZip-compressed XML
 * buffer or file. UpdatePlayback interpolates the rigidbody between neighbouring keys, while
 * Update turns pause, rewind, scrub and exit input into playbackSpeed and Time.timeScale.
 */
#pragma warning disable 618
using UnityEngine;
using System.Collections.Generic;
using System;   //for Serializable and File,Directory
using System.IO;    //for file reading/writing
using System.Reflection;
using System.Xml;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using Rewired;
using UnityEngine.SceneManagement;
using Ionic.Zlib;

public class ReplayManager : MonoBehaviour
{
    //SINGLETON CLASS - accessed via ReplayManager.Instance() method

    private static ReplayManager _instance;
    /// <summary>
    /// Time.time at the last recording or playback start; EndReplay subtracts it from Time.time to
    /// log playback duration in the editor.
    /// </summary>
    private float playbackStartTime = 0;

    // input names
    const string INPUT_PLAYPAUSE_BTN = "PlayPause";
    /// <summary>
    /// Action names looked up by name on Rewired player 0 in Update.
    /// </summary>
    const string INPUT_FASTFORWARD_AXIS = "FastForward";
    const string INPUT_SWITCHCAMERA = "SwitchCamera";
    const string INPUT_TOGGLEHUD = "ToggleHud";
    const string INPUT_EXIT = "Exit";
    const string INPUT_ZOOM = "Zoom";

    //Configuration
    static int FRAMES_PER_KEYFRAME = 5;                 //Represents one non-time based keyframe, calculated to store spline control points
    /// <summary>
    /// Copied into ReplayData.replayVersion when a recording or test replay is created.
    /// </summary>
    public static byte REPLAY_VERSION_CURRENT = 2;
    public static int REPLAY_FRAMERATE = 10;            // How many keyframes per second

    /// <summary>
    /// Target of UpdatePlayback, which runs on every physics step while this is non-null, for both
    /// ghosts and full replays.
    /// </summary>
    ReplayInstance currentReplay = null;                //Replay being played back
    /// <summary>
    /// Kept after the run ends so StartPlayback can replay it and GetlastReplayDataCompressed can
    /// upload it, until ClearRecording, StartReplayFromReplayData, NotifyEventEnded(false) or a new
    /// StartRecord replaces it.
    /// </summary>
    ReplayInstance currentRecording = null;             //Replay being recorded
    /// <summary>
    /// A ghost plays while this stays Recording, so OverrideInputForPlayback, which needs Playback,
    /// returns false during ghost runs.
    /// </summary>
    ReplayState replayState;

    /// <summary>
    /// Lazily creates a GameObject that carries the manager; DontDestroyOnLoad keeps it, with its
    /// recording and pending ghost data, across level loads such as the one
    /// StartReplayFromReplayData triggers.
    /// </summary>
    public static ReplayManager Instance()
    {
        if (_instance == null)
        {
            _instance = new GameObject("ReplayManager").AddComponent<ReplayManager>();
            DontDestroyOnLoad(_instance.gameObject);
        }
        return _instance;
    }

    //PUBLIC
    //Check if there's a valid recording for a loaded level so we can run a Ghost
    public bool HasRecordingOrReplay()
    {
        // A live recording takes precedence over a loaded replay, and either counts once it has a
        // key list, even an empty one.
        ReplayInstance replay = currentRecording != null ? currentRecording : currentReplay;
        return replay != null && replay.data != null && replay.data.keys != null;
    }

    //Controls playback state
    public ReplayState CurrentState
    {
        get { return replayState; }
    }

    /// <summary>
    /// Returns 0 when nothing is playing, which is also a valid car index.
    /// </summary>
    public int CurrentReplayCarIndex()
    {
        if (currentReplay != null)
        {
            return currentReplay.data.carIndex;
        }

        return 0;
    }

    public ReplayData CurrentReplayData()
    {
        if (currentReplay != null)
        {
            return currentReplay.data;
        }

        return null;
    }

    /// <summary>
    /// Returns a 0..1 fraction, not a percentage: frame 50 of 200 keys gives 0.25. Rewinding past
    /// the start can make currentFrame negative, and the result negative with it.
    /// </summary>
    public float CurrentReplayProgressPCT()
    {
        if (currentReplay != null)
        {
            return (float)currentReplay.currentFrame / (float)currentReplay.data.keys.Count;
        }
        else
        {
            return 0f;
        }
    }

    // Used for uploading replay data
    public byte[] GetlastReplayDataCompressed()
    {
        // Serializes the recording to XML and compresses it with Ionic GZip, the format
        // GetReplayDataFromCompressedBuffer reads back; returns null with no recording.
        if (currentRecording != null && currentRecording.data != null)
        {
            MemoryStream memoryStream = WriteToStream(currentRecording);
            return GZipStream.CompressBuffer(memoryStream.ToArray());
        }
        return null;
    }

    //Reset ghost and playback state for a new round
    public void StartRound()
    {
        // Clearing startedGhost lets FixedUpdate spawn the pending ghost again next round, and the
        // spawn check also needs currentReplay to be null.
        startedGhost = false;
        currentReplay = null;
    }

    /// <summary>
    /// Attaches a fresh recording to the player's car and fills its header from the car constant
    /// and the saved livery and colour. Switching replayState to Recording stops FixedUpdate from
    /// calling this again.
    /// </summary>
    private void StartRecord(AxisCarController c)
    {
        currentRecording = new ReplayInstance();
        currentRecording.currentFrame = 0;
        currentRecording.car = c;
        currentRecording.carRB = c.gameObject.GetComponent<Rigidbody>();

        currentRecording.data = new ReplayData();
        playbackStartTime = Time.time;

        currentRecording.data.carIndex = PlayerManager.GetCarConstant();
        currentRecording.data.carLivery = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_LIVERY, 0);
        currentRecording.data.carColor = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_COLOR, 0);
        currentRecording.data.replayVersion = REPLAY_VERSION_CURRENT;
        // Pre-sized for 18000 keys, 30 minutes at 10 keys per second; a longer run lets the list
        // grow.
        currentRecording.data.keys = new List<ReplayKey_Car>(18000);
        // The scene name lets StartReplayFromReplayData load the same level when the replay is
        // watched later.
        currentRecording.data.levelName = SceneManager.GetActiveScene().name;

        replayState = ReplayState.Recording;
    }

    /// <summary>
    /// Builds ten synthetic keys at positions (i,i,i) with default rotation and velocity and runs
    /// them through WriteToStream; only in-memory XML serialization is exercised and the stream is
    /// discarded.
    /// </summary>
    public void TestReplay()
    {
        Debug.Log("******************************TEST WRITE REPLAY*****************************");
        ReplayInstance testReplay = new ReplayInstance();
        testReplay.data = new ReplayData();
        testReplay.data.carIndex = 0;
        testReplay.data.carLivery = 0;
        testReplay.data.carColor = 0;
        testReplay.data.replayVersion = REPLAY_VERSION_CURRENT;
        testReplay.data.keys = new List<ReplayKey_Car>(18000);
        testReplay.data.levelName = SceneManager.GetActiveScene().name;

        for (int i = 0; i < 10; i++)
        {
            ReplayKey_Car key = new ReplayKey_Car();
            key.frame = i;
            key.position = new Vector3Serializer(new Vector3(i, i, i));
            key.rotation = new RotationApproximate();
            key.velocity = new Vector3Serializer();
            testReplay.data.keys.Add(key);
        }

        Debug.Log("keys " + testReplay.data.keys.Count);
        WriteToStream(testReplay);
    }

    public enum ReplayState { Idle, Recording, Playback }
    /// <summary>
    /// 5 * 1 / 50 = 0.1 seconds between keys, the same value UpdatePlayback computes inline.
    /// </summary>
    public static float SecondPerKeyframe()
    {
        return (FRAMES_PER_KEYFRAME * 1f / 50f);
    }

    //End current recording/playback
    public void NotifyEventEnded(bool storeRecording = true)
    {
        // We just finished an event. So only finalize it if it isn't just a playback!
        if (CurrentState == ReplayState.Recording)
        {
            // Only a recording is finalized here; currentReplay is still cleared below, which
            // stops UpdatePlayback from driving any ghost or replay.
            replayState = ReplayState.Idle;

            // Sometimes we want to remove the active recording. IE, if we crash.
            if (!storeRecording)
            {
                // Passing false, as for a crash, drops the recording so it can be neither played
                // back nor uploaded.
                currentRecording = null;
            }

            if (currentRecording != null && Application.isEditor)
            {
                Debug.Log(string.Format("Recored {0} frames of replay data.", currentRecording.data.keys.Count));
            }
        }

        currentReplay = null;
    }
        
    //Start watching a replay
    private ReplayData pendingGhostReplayData;
    /// <summary>
    /// The leaderboard and filter are kept only so HasGhostReplayData can match the pending ghost
    /// against a request.
    /// </summary>
    private Leaderboard pendingGhostLeaderboard;
    private LeaderboardTypes.GhostCarFilterType pendingGhostFilterType;
    /// <summary>
    /// FixedUpdate keeps re-entering its start block until a recording begins, so this flag limits
    /// spawning to one ghost per round.
    /// </summary>
    private bool startedGhost = false;
    /// <summary>
    /// Spawns a second car from the replay's car index, turns off its SoundController, Setup,
    /// Arcader and Smoke components and its Information child, and makes it the currentReplay
    /// target for UpdatePlayback.
    /// </summary>
    public void StartGhostPlayback(ReplayData ghostData)
    {
        startedGhost = true;
        GameObject car = GetPlayerManager().CreateCar(ghostData.carIndex, ghostData);
        if (car)
        {
            AxisCarController carController = car.GetComponent<AxisCarController>();

            // Disable some components that we don't need while ghosting.
            car.GetComponent<SoundController>().enabled = false;
            car.GetComponent<Setup>().enabled = false;
            car.GetComponent<Arcader>().enabled = false;
            car.GetComponent<Smoke>().enabled = false;
            car.transform.Find("Information").gameObject.SetActive(false);
            // replayState is left alone here, so the player's recording keeps running in parallel
            // with the ghost.
            currentReplay = GetNewReplayInstance(ghostData);
            currentReplay.car = carController;
            currentReplay.carRB = carController.gameObject.GetComponent<Rigidbody>();
            currentReplay.isGhost = true;
        }
        else
        {
            Debug.LogError("Couldn't spawn a ghost car for replay!");
        }
    }
    /// <summary>
    /// Replays the player's own last run on the player car, resetting time and speed to 1 and
    /// enabling the ReplayCamera, overlay and Rewired replay map.
    /// </summary>
    public void StartPlayback()
    {
        AxisCarController playerCar = GetCar();
        if (playerCar)
        {
            if (currentRecording != null)
            {
                // A recording takes precedence over any loaded replay; with neither, playback is
                // refused.
                currentReplay = currentRecording;
            }
            if (currentReplay == null || currentReplay.data == null)
            {
                Debug.LogError("CurrentReplay or data was null, so canceling start playback!");
                return;
            }
            replayState = ReplayState.Playback;
            currentReplay.currentFrame = 0;
            playbackSpeed = 1f;
            // Clears any pause or fast-forward left in Time.timeScale by an earlier playback.
            Time.timeScale = 1f;
            currentReplay.car = playerCar;
            currentReplay.carRB = playerCar.gameObject.GetComponent<Rigidbody>();
            Debug.Log("Starting playback of " + currentReplay.data.keys.Count + " keys");

            playbackStartTime = Time.time;

            Camera.main.gameObject.AddComponent<ReplayCamera>();
            GameObject.Find("ReplayOverlay").GetComponent<ReplayControlsOverlay>().Enable();
            ControlSchemeManager.EnableReplayMap(true);
        }
        else
        {
            Debug.Log("Car not found in ReplayManager.StartPlayback!()");
        }
    }
    /// <summary>
    /// Restoring timeScale to 1 matters because pausing sets it to 0, which would keep the game
    /// frozen after leaving the replay.
    /// </summary>
    public void StopPlayback()
    {
        replayState = ReplayState.Idle;
        Time.timeScale = 1f;
        ReplayCamera cam = Camera.main.gameObject.GetComponent<ReplayCamera>();
        if (cam)
        {
            Destroy(cam);
        }
        currentReplay = null;
        GameObject.Find("ReplayOverlay").GetComponent<ReplayControlsOverlay>().Disable();
    }
    /// <summary>
    /// During playback, Update's scrub step eases timeScale from here back toward its input-driven
    /// target (1 with no input), so the boost fades within about a second.
    /// </summary>
    public void FastForwardPlayback()
    {
        Time.timeScale = 2f;
        playbackSpeed = 2f;
    }

    /// <summary>
    /// Adds the debug picker only if the replays folder exists and holds at least one .replay file
    /// in its top level.
    /// </summary>
    public void LoadLocalReplay()
    {
        //Look for replays and load debug picker
        string path = ReplayFolderPath();
        if (Directory.Exists(path))
        {
            string[] fileNames = Directory.GetFiles(path, "*.replay", SearchOption.TopDirectoryOnly);
            if (fileNames.Length > 0)
            {
                ReplayDebugPicker debugPicker = gameObject.AddComponent<ReplayDebugPicker>();
                debugPicker.replayFilenames = fileNames;
            }
        }
    }

    /// <summary>
    /// Reverses GetlastReplayDataCompressed: GZip-decompress, then XML-deserialize into ReplayData.
    /// DTD processing is prohibited and no XmlResolver is set, so the reader fetches no external
    /// entities. Any failure is logged and yields null.
    /// </summary>
    public static ReplayManager.ReplayData GetReplayDataFromCompressedBuffer(byte[] compressed)
    {
        try
        {
            byte[] decompressed = GZipStream.UncompressBuffer(compressed);
            if (decompressed.Length > 0)
            {
                MemoryStream stream = new MemoryStream(decompressed);
                XmlSerializer serial = new XmlSerializer(typeof(ReplayManager.ReplayData));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ProhibitDtd = true;
                settings.XmlResolver = null;
                ReplayData replayData;
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    replayData = (ReplayData)serial.Deserialize(reader);
                }
                stream.Close();

                if (replayData != null)
                {
                    return replayData;
                }
                else
                {
                    Debug.Log("Replay data was null after deserializing!");
                }
            }
            else
            {
                Debug.LogError("Error decompressing byte array into replay data.");
            }
        }
        catch (Exception e)
        {
            Debug.Log("Couldn't decompress byte array into replay data. Data length: " + compressed.Length + " Error: " + e.Message);
        }

        return null;
    }

    /// <summary>
    /// Reads, decompresses and parses a .replay file the same way, then starts it. There is no
    /// try/catch here, so read, GZip or XML exceptions reach the caller; a missing file or an empty
    /// payload returns false.
    /// </summary>
    public bool LoadReplayFromFile(string pathName)
    {
        Debug.Log("Loading replay from file: " + pathName);
        if (File.Exists(pathName))
        {
            byte[] fileContents = File.ReadAllBytes(pathName);
            byte[] decompressed = GZipStream.UncompressBuffer(fileContents);
            if (decompressed.Length > 0)
            {
                MemoryStream stream = new MemoryStream(decompressed);
                XmlSerializer serial = new XmlSerializer(typeof(ReplayManager.ReplayData));
                XmlReaderSettings settings = new XmlReaderSettings();
                settings.ProhibitDtd = true;
                settings.XmlResolver = null;
                ReplayManager.ReplayData replayData;
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    replayData = (ReplayManager.ReplayData)serial.Deserialize(reader);
                }
                stream.Close();

                if (replayData != null)
                {
                    Debug.Log("Successfully loaded replay file: " + pathName);
                    return StartReplayFromReplayData(replayData);
                }
                else
                {
                    Debug.Log("Couldn't load replay data!");
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Load a replay from the specifed ReplayData object.
    /// THIS DATA IS THE WHOLE SCOPE.
    /// </summary>
    /// <param name="data">the data to load</param>
    public bool StartReplayFromReplayData(ReplayData data)
    {
        // The name is preferred; levelIndex is the fallback, and its default of -1 means no index.
        string levelName = data.levelName;

        if (!string.IsNullOrEmpty(data.levelName) || data.levelIndex >= 0)
        {
            // With the recording gone, HasRecordingOrReplay and StartPlayback see this loaded data
            // instead.
            currentRecording = null; // clear current saved recording.
            GameStates.SetState(GameStates.CURRENT_STATE.REPLAY);
            replayState = ReplayState.Playback;
            Time.timeScale = 1f;
            playbackSpeed = 1f;

            // Set before the level load and kept across it along with the manager; UpdatePlayback
            // does nothing with it until a car and rigidbody are attached, for instance by
            // StartPlayback.
            currentReplay = GetNewReplayInstance(data);

            if (!string.IsNullOrEmpty(levelName))
            {
                AutoFade.LoadLevel(data.levelName, 0.01f, 1f, Color.white);
            }
            else
            {
                AutoFade.LoadLevel(data.levelIndex, 0.01f, 1f, Color.white);
            }

            return true;
        }
        else
        {
            Debug.Log("No level name specified in replay file!");
        }

        return false;
    }

    /// <summary>
    /// Draws white segments between consecutive key positions for 120 s, plus red direction marks 5
    /// units above each key that last one frame because no duration is given.
    /// </summary>
    private void DebugDrawReplayPath(ReplayData data)
    {
        Vector3 offset = Vector3.up * 5;
        for (var i = 0; i < data.keys.Count - 1; i++)
        {
            Vector3 a = data.keys[i].position.V3;
            Vector3 b = data.keys[i + 1].position.V3;
            Debug.DrawLine(a, b, Color.white, 120f);
            Debug.DrawLine(a + offset, a + offset + (b - a).normalized * 3f, Color.red);
        }
    }

    //INTERNAL
    private static ReplayInstance GetNewReplayInstance(ReplayData data)
    {
        ReplayInstance replay = new ReplayInstance();
        replay.currentFrame = 0;
        replay.data = data;
        return replay;
    }

    /// <summary>
    /// Serializes the whole ReplayData to XML in memory. TrimExcess first shrinks the key list's
    /// capacity on the live object. The returned stream is positioned at its end, so callers use
    /// ToArray.
    /// </summary>
    private static MemoryStream WriteToStream(ReplayInstance replay)
    {
        Debug.Log("Begin write to stream");
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer serial = new XmlSerializer(typeof(ReplayData));
        replay.data.keys.TrimExcess();
        serial.Serialize(memoryStream, replay.data);
        Debug.Log("End write to stream");

        return memoryStream;
    }

    #region Replay Class

    /// <summary>
    /// Mutable cursor around a ReplayData: the car and rigidbody being recorded or driven, plus the
    /// counters that UpdatePlayerInputs and UpdatePlayback advance.
    /// </summary>
    public class ReplayInstance
    {
        public AxisCarController car;
        public Rigidbody carRB;

        /// <summary>
        /// Index of the next key to record, or of the key being interpolated from during playback;
        /// it can go negative while rewinding.
        /// </summary>
        public int currentFrame;
        public float currentTime;
        /// <summary>
        /// Seconds since the current key during playback; divided by 0.1 it gives the interpolation
        /// factor.
        /// </summary>
        public float timeIntoKeyframe;
        public float timeSinceKeyframe;
        /// <summary>
        /// Counts physics steps within the current key, from 0 up to FRAMES_PER_KEYFRAME, in both
        /// recording and playback.
        /// </summary>
        public int framesIntoKeyframe;
        public ReplayData data;

        public bool isGhost;
    }

    /// <summary>
    /// Plain float triple written by XmlSerializer as x, y and z; V3 rebuilds a Unity Vector3.
    /// </summary>
    [XmlType("Vector3Serializer")]
    [Serializable]
    public struct Vector3Serializer
    {
        public float x, y, z;

        public Vector3Serializer(Vector3 v3)
        {
            this.x = v3.x;
            this.y = v3.y;
            this.z = v3.z;
        }

        public Vector3 V3
        {
            get { return new Vector3(x, y, z); }
        }
    }

    /// <summary>
    /// Stores each Euler angle in one byte, about 1.41 degrees per step.
    /// </summary>
    [XmlType("RotationApproximate")]
    [Serializable]
    public struct RotationApproximate
    {
        public byte x, y, z;

        public RotationApproximate(Quaternion q)
        {
            Vector3 eulerAngles = q.eulerAngles;
            // Unity Euler angles lie in [0,360), so 255*angle/360 stays below 255 and fits a byte.
            // The cast truncates: 90 degrees gives 63.75 and stores 63.
            x = (byte)(255 * eulerAngles.x / 360);
            y = (byte)(255 * eulerAngles.y / 360);
            z = (byte)(255 * eulerAngles.z / 360);
        }

        public Quaternion Q
        {
            get
            {
                // Decoding scales back without undoing the truncation: 63 becomes 360*63/255,
                // about 88.9 degrees.
                float xrot = 360 * (float)x / 255;
                float yrot = 360 * (float)y / 255;
                float zrot = 360 * (float)z / 255;
                return Quaternion.Euler(xrot, yrot, zrot);
            }
        }
    }

    /// <summary>
    /// Root of the XML payload; its public fields are what XmlSerializer writes and reads back.
    /// </summary>
    [Serializable]
    public class ReplayData
    {
        /// <summary>
        /// Deserialized data lacking this element keeps the default 2.
        /// </summary>
        public byte replayVersion = 2;
        public int carIndex;
        public int carColor;
        public int carLivery;
        public string levelName;
        /// <summary>
        /// StartReplayFromReplayData accepts the data only if this is 0 or more or levelName is
        /// set.
        /// </summary>
        public int levelIndex = -1;     // Used if the levelName is empty.

        /// <summary>
        /// These attribute names fix the XML element names, so renaming the field alone leaves the
        /// format unchanged.
        /// </summary>
        [XmlArray("keys"), XmlArrayItem("ReplayKey_Car")]
        public List<ReplayKey_Car> keys;

        public int FPS;
    }

    /// <summary>
    /// One keyframe: the pose and velocity UpdatePlayback interpolates, plus the driver inputs
    /// OverrideInputForPlayback hands back to the car.
    /// </summary>
    [XmlType("ReplayKey_Car"), Serializable]
    public struct ReplayKey_Car
    {
        /// <summary>
        /// Taken from currentRecording.currentFrame, which increments once per stored key, so in a
        /// recording it equals the key's index in the list.
        /// </summary>
        public int frame;
        [XmlElement("position")]
        public Vector3Serializer position;
        [XmlElement("rotation")]
        public RotationApproximate rotation;
        [XmlElement("velocity")]
        public Vector3Serializer velocity;
        //Inputs
        public sbyte throttleInput;
        /// <summary>
        /// Inputs are quantized to sbyte by NormalizedFloatToSByte.
        /// </summary>
        public sbyte steeringInput;
        public sbyte brakeInput;
        public Boolean handbrakeInput;
        public Byte gear;
    }

    #endregion


    /// <summary>
    /// Truncates f * 127: 1 gives 127, -1 gives -127 and 0.5 gives 63, so inputs are expected in
    /// [-1,1].
    /// </summary>
    private sbyte NormalizedFloatToSByte(float f)
    {
        return (sbyte)(f * (sbyte.MaxValue));
    }

    /// <summary>
    /// Inverse scale: 63 reads back as about 0.496, so each input loses under 1/127 of precision.
    /// </summary>
    private float SByteToNormalizedFloat(sbyte b)
    {
        return ((float)b / (sbyte.MaxValue));
    }

    /// <summary>
    /// This is called from the axis car controller to provide the inputs for the car.
    /// So that we can just simulate the physics.
    /// </summary>
    /// <param name="throttle">The throttle input.</param>
    /// <param name="brake">The brake input.</param>
    /// <param name="steering">The steering input.</param>
    /// <param name="handbrake">The handbrake input.</param>
    /// <returns>True if we actually overrode the input</returns>
    public bool OverrideInputForPlayback(ref float throttle, ref float brake, ref float steering, ref float handbrake, ref int gear)
    {
        // Returns false whenever there is nothing to drive, so the car keeps its live input.
        if (currentReplay == null || currentReplay.data == null || currentReplay.data.keys == null)
        {
            return false;
        }

        if (currentReplay.currentFrame < 0)
        {
            Debug.Log("Current replay had negative current frame.");
            return false;
        }

        // Inputs come from the key at currentFrame without interpolation and only in Playback
        // state; out-of-range frames and ghost runs return false.
        if (replayState == ReplayState.Playback && currentReplay.currentFrame < currentReplay.data.keys.Count)
        {
            ReplayKey_Car curKey = currentReplay.data.keys[currentReplay.currentFrame];
            throttle = SByteToNormalizedFloat(curKey.throttleInput);
            steering = SByteToNormalizedFloat(curKey.steeringInput);
            brake = SByteToNormalizedFloat(curKey.brakeInput);
            handbrake = curKey.handbrakeInput ? 1f : 0f;
            gear = curKey.gear;
            return true;
        }

        return false;
    }

    //Called by the car with its current inputs while recording
    public void UpdatePlayerInputs(CarController car, float throttle, float steering, float brake, float handbrake, int gear)
    {
        // Only the car that started the recording is sampled, so a ghost car calling in is
        // ignored, and only while the game state is RUNNING.
        if (currentRecording != null && replayState == ReplayState.Recording && currentRecording.car == car && GameStates.currentState == GameStates.CURRENT_STATE.RUNNING)
        {
            currentRecording.framesIntoKeyframe++;
            // The first call records at once so the replay starts on the run's first step; after
            // that one key is stored every FRAMES_PER_KEYFRAME calls, i.e. on calls 1, 6, 11 and
            // so on.
            bool isFirstKey = currentRecording.data.keys.Count == 0;
            if (currentRecording.framesIntoKeyframe >= FRAMES_PER_KEYFRAME || isFirstKey)
            {
                RecordKeyframe(car, car.gameObject.GetComponent<Rigidbody>(), throttle, steering, brake, handbrake, gear);
                currentRecording.framesIntoKeyframe = 0;
            }
        }
    }

    //Stores one keyframe of the current recording
    private void RecordKeyframe(CarController Car, Rigidbody RB, float Throttle, float Steering, float Brake, float Handbrake, int Gear)
    {
        ReplayKey_Car key = new ReplayKey_Car();
        // The frame counter stamps the key, not elapsed time.
        key.frame = currentRecording.currentFrame;
        key.position = new Vector3Serializer(RB.position);
        key.rotation = new RotationApproximate(RB.rotation);
        key.velocity = new Vector3Serializer(RB.velocity);
        key.throttleInput = NormalizedFloatToSByte(Throttle);
        key.brakeInput = NormalizedFloatToSByte(Brake);
        key.steeringInput = NormalizedFloatToSByte(Steering);
        // Any positive handbrake counts as fully on and plays back as 1.
        key.handbrakeInput = Handbrake > 0 ? true : false;
        key.gear = (byte)Gear;

        currentRecording.data.keys.Add(key);
        

        currentRecording.currentFrame++;
    }

    //Gets play capsule
    private AxisCarController GetCar()
    {
        // Tries the world's player manager first and then the level manager's; returns null when
        // neither yields a player object.
        PlayerManager pManager = null;
        if (WorldManager.playerManager != null)
        {
            pManager = WorldManager.playerManager;
        }
        else if (GameEntryPoint.levelManager != null)
        {
            pManager = GameEntryPoint.levelManager.playerManager;
        }
        
        GameObject pObj = null;
        if (pManager != null)
        {
            pObj = pManager.PlayerObject;
        }

        if (pObj)
        {
            return pObj.GetComponent<AxisCarController>();
        }

        return null;
    }

    /// <summary>
    /// Same lookup order as GetCar; used to spawn ghost cars.
    /// </summary>
    private PlayerManager GetPlayerManager()
    {
        if (WorldManager.playerManager != null)
        {
            return WorldManager.playerManager;
        }
        else if (GameEntryPoint.levelManager != null)
        {
            return GameEntryPoint.levelManager.playerManager;
        }
        return null;
    }

    //Called during FixedUpdate to process recordings/playbacks
    private void FixedUpdate()
    {
        // Runs on every physics step while RUNNING and not yet recording; if no player car exists
        // yet, the block repeats on the next step.
        if (GameStates.currentState == GameStates.CURRENT_STATE.RUNNING && replayState != ReplayState.Recording)
        {
            Debug.Log("Starting recording.");
            AxisCarController playerCar = GetCar();
            if (playerCar)
            {
                StartRecord(playerCar);
            }

            // A ghost spawns only when pending data exists, no replay is active and none has
            // spawned this round.
            if (pendingGhostReplayData != null && currentReplay == null && startedGhost == false)
            {
                Debug.Log("Starting ghost playback!");
                StartGhostPlayback(pendingGhostReplayData);
            }
            else
            {
                bool hasPendingGhostReplayData = pendingGhostReplayData != null;
                bool hasCurrentReplay = currentReplay != null;

                Debug.Log(string.Format("Not playing ghost. pendingGhostReplayData:{0}. currentReplay != null: {1}. startedGhost: {2} ",hasPendingGhostReplayData, hasCurrentReplay, startedGhost));
            }


        }
        // Playback advances per physics step, so Time.timeScale directly sets how many keys are
        // consumed per real second.
        if (currentReplay != null)
        {
            UpdatePlayback();
        }
    }

    //If playback is running, we fowards through the recording
    private void Update()
    {
        // Controls read player 0 only; without that player, neither recording time nor playback
        // controls update.
        Player rewiredPlayer = ReInput.players.GetPlayer(0);

        if (rewiredPlayer == null)
        {
            return;   
        }

        //If we're recording, increase the timer and record every keyframe
        if (CurrentState == ReplayState.Recording)
        {
            if (currentRecording != null)
            {
                currentRecording.timeSinceKeyframe += Time.deltaTime;
            }
            else
            {
                Debug.LogError("CurrentState == recording but there's no recording!");
            }
        }

        //If we're playing back, update frames
        if (CurrentState == ReplayState.Playback && currentReplay != null && currentReplay.car)
        {
            DirectionChecker.isDirectionCheckerDisabledInReplay = true;

            //Play pause
            if (rewiredPlayer.GetButtonDown(INPUT_PLAYPAUSE_BTN)|| TouchReplayControls.getPlayPause())
            {
                // Pause sets both playbackSpeed and Time.timeScale to 0, which halts FixedUpdate
                // and with it UpdatePlayback; a second press resumes at 1x.
                if (playbackSpeed == 0)
                {
                    playbackSpeed = 1f;
                    VibrationSingleton.instance.UnPause();
                }
                else
                {
                    playbackSpeed = 0f;
                    VibrationSingleton.instance.Pause();
                }
                Time.timeScale = playbackSpeed;
            }

            // Rewind
            float rewindInput = rewiredPlayer.GetAxis("Rewind");
            // While rewind is held, playbackSpeed is -1 at 1x time and UpdatePlayback steps
            // backwards; releasing it returns to forward play at 1.
            if (rewindInput > 0.5f || TouchReplayControls.getRewind())
            {
                playbackSpeed = -1;
                Time.timeScale = 1f;
            }
            else if (playbackSpeed < 0)
            {
                playbackSpeed = 1f;
            }

            // Scrub time based on input
            if (playbackSpeed > 0)
            {
                // Skipped while paused or rewinding. The axis and touch inputs add up, and below
                // the 0.1 dead zone the target is 1x. Example: input 0.55 remaps to (0.55-0.1)/0.9
                // = 0.5, squared 0.25, target Lerp(0.1, 3, 0.25) = 0.825, so light pressure slows
                // time and full pressure reaches 3x.
                float inputDeadZone = 0.1f;
                float fastForwardInput = rewiredPlayer.GetAxis(INPUT_FASTFORWARD_AXIS) + TouchReplayControls.getFastForward();
                float timeScaleLerpSpeed = 5f;
                float targetTimeScale = 1f;

                // If we have a bit of input, apply acceleration curve, and remap input into MIN/MAX
                if (fastForwardInput > inputDeadZone)
                {
                    // Remap to [0,1] after deadzone culled input
                    float remapInput = (fastForwardInput - inputDeadZone) / (1f - inputDeadZone);

                    // Apply exponential curve
                    remapInput *= remapInput;

                    targetTimeScale = Mathf.Lerp(MIN_TIME_SCALE, MAX_TIME_SCALE, remapInput);
                }

                // Uses unscaled time so the easing rate does not depend on the time scale it sets;
                // at 60 fps each frame closes about 8% of the gap.
                playbackSpeed = Mathf.Lerp(Time.timeScale, targetTimeScale, Time.unscaledDeltaTime * timeScaleLerpSpeed);

                Time.timeScale = playbackSpeed;
            }

            // Change camera
            if (rewiredPlayer.GetButtonDown(INPUT_SWITCHCAMERA)|| TouchReplayControls.getChangeCamera())
            {
                ReplayCamera replayCamera = Camera.main.GetComponent<ReplayCamera>();
                if (replayCamera)
                {
                    replayCamera.SwitchView();
                }
            }

            // Toggle HUD
            if (rewiredPlayer.GetButtonDown(INPUT_TOGGLEHUD)|| TouchReplayControls.getHide())
            {
                GameObject.Find("ReplayOverlay").GetComponent<ReplayControlsOverlay>().Toggle();
            }

            // Exit button or Esc key stops playback
            if (rewiredPlayer.GetButtonDown(INPUT_EXIT) || TouchReplayControls.getBack() || Input.GetKeyDown(KeyCode.Escape))
            {
                // Escape is read directly from Unity input as well as through Rewired.
                EndReplay();
            }

            if (rewiredPlayer.GetAxis(INPUT_ZOOM) != 0)
            {
                ReplayCamera replayCamera = Camera.main.GetComponent<ReplayCamera>();
                if (replayCamera)
                {
                    // Scaled by unscaled delta so zoom speed stays the same when paused or
                    // fast-forwarded.
                    replayCamera.Zoom(rewiredPlayer.GetAxis(INPUT_ZOOM) * Time.unscaledDeltaTime);
                }
            }
        }
    }

    //Run playback by lerping between keyframes
    private void UpdatePlayback()
    {
        // A freshly loaded replay waits here until a car and its rigidbody are attached.
        if (currentReplay.car && currentReplay.carRB)
        {
            // Play back time slower if we're rewinding
            float deltaTime = Time.deltaTime;
            // Called from FixedUpdate, so Time.deltaTime is the fixed step; rewinding makes it
            // negative.
            if (playbackSpeed < 0)
            {
                deltaTime = Time.deltaTime * playbackSpeed;
            }

            currentReplay.currentTime += deltaTime;

            int lastKeyFrame = currentReplay.data.keys.Count;

            float secondPerKeyframe = FRAMES_PER_KEYFRAME * 1f / 50f;

            //playing back
            if (deltaTime > 0)
            {
                // Keys advance by step count, not accumulated time: every fifth step moves to the
                // next key and restarts timeIntoKeyframe. At 0.02 s steps the factor runs 0.2,
                // 0.4, 0.6, 0.8, then 0 on the next key.
                currentReplay.timeIntoKeyframe += deltaTime;

                currentReplay.framesIntoKeyframe++;
                if(currentReplay.framesIntoKeyframe >= FRAMES_PER_KEYFRAME)
                {
                    currentReplay.framesIntoKeyframe = 0;
                    currentReplay.currentFrame++;
                    currentReplay.timeIntoKeyframe = 0f;
                }
            }
            else
            {
                //rewinding
                currentReplay.timeIntoKeyframe += deltaTime;

                // Backward: the counter wraps from 0 back up by 5 while stepping to the previous
                // key with timeIntoKeyframe at the full 0.1 s, then counts down, so the car moves
                // from key1 toward key0.
                currentReplay.framesIntoKeyframe--;
                if (currentReplay.framesIntoKeyframe <= 0)
                {
                    currentReplay.framesIntoKeyframe += FRAMES_PER_KEYFRAME;
                    currentReplay.currentFrame--;
                    currentReplay.timeIntoKeyframe = secondPerKeyframe;
                   
                }
            }

            // After rewinding past the start, clamping holds the car on the first segment, and
            // Lerp and Slerp clamp the negative factor to 0.
            int key0Index = Mathf.Max(0, currentReplay.currentFrame); // Make sure key 0 is valid.
            // Interpolation needs a following key; reaching the last key, or having fewer than two
            // keys, ends the run in the branch below.
            if (key0Index < lastKeyFrame - 1)
                    {
                        // Playing back
                        // Key 0
                        // Key 1
                        ReplayKey_Car key0 = currentReplay.data.keys[key0Index];
                        ReplayKey_Car key1 = currentReplay.data.keys[key0Index + 1];
                        
                        float lerpInterval = (currentReplay.timeIntoKeyframe) / secondPerKeyframe;

                        // Kinematic so physics does not fight the interpolated pose while
                        // MovePosition and MoveRotation place the body.
                        currentReplay.carRB.isKinematic = true;
                        // Interpolate between the key frames with the lerp interval.
                        currentReplay.carRB.velocity = Vector3.Lerp(key0.velocity.V3, key1.velocity.V3, lerpInterval);
                        currentReplay.carRB.MovePosition(Vector3.Lerp(key0.position.V3, key1.position.V3, lerpInterval));
                        currentReplay.carRB.MoveRotation(Quaternion.Slerp(key0.rotation.Q, key1.rotation.Q, lerpInterval));
                    }
            else
            {
                // end playback. We actually finished watching the replay!
                if (replayState == ReplayState.Playback)
                {
                    // Only a full playback ends the round; a ghost runs in Recording state, so it
                    // just stops at its last pose.
                    EndReplay();
                }
                currentReplay = null;
            }
        }
    }

    /// <summary>
    /// Ends the round through GameOver(false) when a level manager exists, then tears playback down
    /// via StopPlayback.
    /// </summary>
    public void EndReplay()
    {
        if (GameEntryPoint.levelManager != null)
        {
            GameEntryPoint.levelManager.GameOver(false);
        }

        if (Application.isEditor)
        {
            float playbackEndTime = Time.time;
            float playbackAmount = playbackEndTime - playbackStartTime;
            Debug.Log("Playback time: " + playbackAmount);
        }

        StopPlayback();
    }

    /// <summary>
    /// Held until FixedUpdate spawns the ghost when a run starts; null data means no ghost.
    /// </summary>
    public void SetPendingGhostData(ReplayData data, Leaderboard forBoard, LeaderboardTypes.GhostCarFilterType filter)
    {
        pendingGhostReplayData = data;
        pendingGhostLeaderboard = forBoard;
        pendingGhostFilterType = filter;
    }

    /// <summary>
    /// True only when the stored board and filter both equal the request and data is present.
    /// </summary>
    public bool HasGhostReplayData(Leaderboard forBoard, LeaderboardTypes.GhostCarFilterType filter)
    {
        return (pendingGhostLeaderboard == forBoard && pendingGhostFilterType == filter && pendingGhostReplayData != null);
    }

    // Use when we return to main menu
    public void ClearPendingGhostData()
    {
        if (Debug.isDebugBuild)
        {
            Debug.Log("pendingGhostReplayData cleared.");
        }
        // Board and filter stay set, but HasGhostReplayData turns false because the data is null.
        pendingGhostReplayData = null;
    }

    public void ClearRecording()
    {
        currentRecording = null;
    }

    // INTERNALS

    private float MIN_TIME_SCALE = 0.1f;
    /// <summary>
    /// Range of the scrub target time scale: 0.1 just past the dead zone, 3 at full input.
    /// </summary>
    private float MAX_TIME_SCALE = 3f;

    // private members
    private float playbackSpeed = 1f;

    //Directory to save replays
    private static string ReplayFolderPath()
    {
        // A Replays folder one level above the data folder.
        return System.IO.Path.Combine(Application.dataPath, "../Replays");
    }

    //Writes a file to specified directory
    private static void WriteReplayFile_Test(MemoryStream memoryStream)
    {
        // Writes the GZip-compressed stream to the next free Replay<n>_<scene>.replay name,
        // creating the folder first if needed.
        string path = ReplayFolderPath();
        if (!Directory.Exists(path))
        {
            Directory.CreateDirectory(path);
        }

        string filePath = FindAvailableFileName(path);
        var fs = new FileStream(filePath, FileMode.Create, FileAccess.Write);
        byte[] compressed = GZipStream.CompressBuffer(memoryStream.ToArray());
        fs.Write(compressed, 0, compressed.Length);

        if (Debug.isDebugBuild)
        {
            Debug.Log("Compressed replay size in kb: " + compressed.Length / 1024f);
        }
        fs.Dispose();
    }

    /// <summary>
    /// Tries Replay0_&lt;scene&gt;.replay, then Replay1 and so on, and returns the first name that
    /// does not exist; with Replay0 and Replay1 present it returns Replay2.
    /// </summary>
    private static string FindAvailableFileName(string path)
    {
        int number = 0;
        string outputPath = string.Empty;
        do
        {
            outputPath = Path.Combine(path, "Replay" + number + "_" + SceneManager.GetActiveScene().name + ".replay");
            number++;
        }
        while (File.Exists(outputPath));
        return outputPath;
    }


    /// <summary>
    /// Ignores the assembly name stored in the data and resolves the type name against the
    /// executing assembly, so a differing recorded assembly version does not block binding.
    /// </summary>
    private sealed class AllowAllAssemblyVersionsDeserializationBinder : SerializationBinder
    {
        public override Type BindToType(string assemblyName, string typeName)
        {
            Type typeToDeserialize = null;

            string exeAssembly = Assembly.GetExecutingAssembly().FullName;

            assemblyName = exeAssembly;
            // The following line of code returns the type.
            typeToDeserialize = Type.GetType(String.Format("{0}, {1}",
                typeName, assemblyName));

            return typeToDeserialize;
        }
    }

}
