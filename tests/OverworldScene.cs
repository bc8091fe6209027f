/*
 * Registers six player car prefabs, a red material and two particle prefabs as named resources. It
 * also registers Build as the builder for scene index 6 under the name MenuWorld. Register has to
 * run before that scene loads. Loading it then calls Build, which creates the camera, spawn
 * points, overlays, touch controls, pause menu and tutorial objects under the exact hierarchy
 * names the game code finds them by. Build invokes the static Extra hook just before adding
 * WorldManager, so anything a caller adds there already exists when WorldManager starts.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

// Builds what the free-roam scene (6) and the car prefabs hold, with the names the code looks up.
public static class OverworldScene
{
    /// <summary>
    /// Build index that Build is registered under; tests pass it to LoadScene and compare it with
    /// the active scene's build index.
    /// </summary>
    public const int FREE_ROAM = 6;
    /// <summary>
    /// Being static, a value set here is used by every later load until it is reassigned; a null
    /// value builds nothing extra.
    /// </summary>
    public static Action Extra;   // more scene objects, built before the WorldManager

    public static void Register()
    {
        // Each name becomes its own prefab at "Prefabs/Cars/" plus the name, so every selectable
        // car can be loaded by that path.
        foreach (string car in new[] { "Player_AE86", "Player_Supra", "Player_E30", "Player_240", "Player_AE71", "Player_MINIVAN" })
        {
            Resources.Register("Prefabs/Cars/" + car, Car(car));
        }
        // Registered under "Materials/Red" so a scene object can be given a red material through
        // Resources.Load and later checked for a colour change.
        Material red = new Material { name = "Red", color = Color.red };
        Resources.Register("Materials/Red", red);
        // Each particle prefab is built under its own inactive holder, so the registered object is
        // inactive in the hierarchy and survives scene loads.
        Resources.Register("Prefabs/Particles/WaterSplash", Child(Holder(), "WaterSplash"));
        Resources.Register("Prefabs/Particles/SwagSparks", Child(Holder(), "SwagSparks"));
        EngineLoop.RegisterScene(FREE_ROAM, "MenuWorld", Build);
    }

    /// <summary>
    /// Makes a fresh inactive root kept across scene loads; objects built under it stay inactive in
    /// the hierarchy, so their components do not run until a copy is instantiated.
    /// </summary>
    static GameObject Holder()
    {
        GameObject holder = new GameObject("prefabs");
        holder.SetActive(false);
        UnityEngine.Object.DontDestroyOnLoad(holder);
        return holder;
    }

    /// <summary>
    /// Starts from EventScene.CarBase on a child of a new holder, then adds the arcade, airborne
    /// and sphere-collider parts plus a Wheel on WheelFL and an AudioSource on Engine.
    /// </summary>
    static GameObject Car(string name)
    {
        GameObject car = EventScene.CarBase(Child(Holder(), name));
        car.AddComponent<Arcader>();
        car.AddComponent<SphereCollider>();
        car.AddComponent<AirborneController>();
        Child(car, "WheelFL").AddComponent<Wheel>();
        Child(car, "Engine").AddComponent<AudioSource>();
        return car;
    }

    /// <summary>
    /// Delegates to EventScene.Child so both scene builders make named children the same way;
    /// callers pass slash paths such as "Canvas/SafeRegionScale/GearDisplay/label" and add
    /// components to the returned object.
    /// </summary>
    public static GameObject Child(GameObject parent, string path)
    {
        return EventScene.Child(parent, path);
    }

    static void Build()
    {
        new GameObject("EventSystem").AddComponent<EventSystem>();
        GameObject cam = new GameObject("Camera Main");
        // The MainCamera tag is what lets Camera.main return this camera.
        cam.tag = "MainCamera";
        cam.AddComponent<Camera>();
        cam.AddComponent<AudioHighPassFilter>();
        cam.AddComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
        cam.AddComponent<ChromaticaBase>();
        // The quality settings component gets its SSAO and bloom references from components on the
        // same camera.
        CameraQualitySettings quality = cam.AddComponent<CameraQualitySettings>();
        quality.ssao = cam.AddComponent<SSAOPro>();
        quality.bloom = cam.AddComponent<UnityStandardAssets.ImageEffects.Bloom>();
        // With a distance of 20 the camera settles 20 units above the car, which the boundary test
        // checks.
        cam.AddComponent<CameraFollowIsometric>().distance = 20f;

        new GameObject("Wheels");
        GameObject spawns = new GameObject("SpawnLocations");
        // Spawn i sits at x = 100 * (i + 1): World1Spawn at (100, 0, 0), Tutorial1Spawn at (700,
        // 0, 0), Tutorial2Spawn at (800, 0, 0), so each spawn has a distinct position a test can
        // match.
        string[] names = { "World1Spawn", "World2Spawn", "World3Spawn", "World4Spawn", "World5Spawn", "World6Spawn", "Tutorial1Spawn", "Tutorial2Spawn" };
        for (int i = 0; i < names.Length; i++)
        {
            Child(spawns, names[i]).transform.position = new Vector3(100f * (i + 1), 0f, 0f);
        }
        Child(new GameObject("InGameOverlay"), "Canvas/SafeRegionScale/GearDisplay/label").AddComponent<Text>();

        // The object starts inactive so the selector's lists are assigned before its Awake runs,
        // which only happens when the object is activated further down.
        GameObject touch = new GameObject("TouchControls");
        touch.SetActive(false);
        ControlSchemeSelector selector = touch.AddComponent<ControlSchemeSelector>();
        selector.joystick = new System.Collections.Generic.List<GameObject>();
        selector.accelerometer = new System.Collections.Generic.List<GameObject>();
        selector.accelerometer2 = new System.Collections.Generic.List<GameObject>();
        selector.controlButtons = new System.Collections.Generic.List<GameObject>();
        selector.startButtons = new System.Collections.Generic.List<GameObject>();
        // Only the buttons list holds an object; every other control-scheme list is empty but not
        // null.
        selector.buttons = new System.Collections.Generic.List<GameObject> { Child(touch, "Buttons") };
        touch.SetActive(true);

        GameObject overlay = new GameObject("CameraAnimationOverlay");
        overlay.AddComponent<LetterboxingAnimation>();
        Child(overlay, "SafeRegionScale/Text").AddComponent<Text>();

        GameObject pause = new GameObject("OverworldPauseOverlay");
        GameObject canvas = Child(pause, "Canvas");
        canvas.AddComponent<Canvas>();
        Child(canvas, "SafeRegionScale/Screens/SelectionOptions/Continue");
        foreach (string label in new[] { "WorldLabel", "MissionsComplete", "EventChallengesComplete" })
        {
            Child(canvas, "SafeRegionScale/WorldInfo/" + label).AddComponent<Text>();
        }
        pause.AddComponent<PauseAnimation>();
        pause.AddComponent<MenuPauseScreen>();

        // Same inactive-then-activate order as the touch controls: every cutscene reference is
        // filled in before TutorialCutscene wakes.
        GameObject tutorial = new GameObject("TutorialManager");
        tutorial.SetActive(false);
        TutorialCutscene cutscene = tutorial.AddComponent<TutorialCutscene>();
        cutscene.Buddah = Child(tutorial, "Buddah");
        cutscene.smoke = Child(tutorial, "Smoke").AddComponent<ParticleSystem>();
        cutscene.PC_Controls_Left = Child(tutorial, "PCL");
        cutscene.PC_Controls_Right = Child(tutorial, "PCR");
        cutscene.PS4_Controls_Left = Child(tutorial, "PS4L");
        cutscene.PS4_Controls_Right = Child(tutorial, "PS4R");
        cutscene.Xbone_Controls_Left = Child(tutorial, "XBL");
        cutscene.Xbone_Controls_Right = Child(tutorial, "XBR");
        cutscene.Mobile_Controls_Left = Child(tutorial, "MobL");
        cutscene.Mobile_Controls_Right = Child(tutorial, "MobR");
        foreach (string name in new[] { "Instruction1", "Instruction2" })
        {
            GameObject text = Child(tutorial, name);
            // Each instruction gets its own new material, so a colour set on one does not affect
            // the other.
            text.AddComponent<MeshRenderer>().material = new Material();
            TextMesh mesh = text.AddComponent<TextMesh>();
            // The loop name picks which cutscene field receives the TextMesh.
            if (name == "Instruction1") cutscene.Instruction1 = mesh; else cutscene.Instruction2 = mesh;
        }
        tutorial.SetActive(true);

        // Extra runs after every fixed object exists and before WorldManager is added, so anything
        // it builds is already in the scene when WorldManager wakes.
        if (Extra != null) Extra();
        new GameObject("WorldManager").AddComponent<WorldManager>();
    }

    // A zone object under a parent holding what its component looks up among its siblings.
    public static T Zone<T>(string parentName, Vector3 position, params string[] siblings) where T : Component
    {
        // Generic form of the overload below; it casts the added component back to T.
        return (T)Zone(typeof(T), parentName, position, siblings);
    }

    /// <summary>
    /// Names ending in "isplay" (such as "Challengedisplay" or "Locked/ProgressDisplay") get a
    /// TextMesh. "Text" gets a TextMesh plus a renderer with its own material. Names ending in
    /// "Label" get a TextMeshPro. Other names, such as "PlayerSpawnPosition", stay empty. The
    /// component itself goes on the Trigger child, which has a trigger sphere collider.
    /// </summary>
    public static Component Zone(Type type, string parentName, Vector3 position, params string[] siblings)
    {
        GameObject parent = new GameObject(parentName);
        foreach (string sibling in siblings)
        {
            GameObject go = Child(parent, sibling);
            if (sibling.EndsWith("isplay") || sibling == "Text") go.AddComponent<TextMesh>();
            if (sibling == "Text") go.AddComponent<MeshRenderer>().material = new Material();
            if (sibling.EndsWith("Label")) go.AddComponent<TMPro.TextMeshPro>();
        }
        GameObject zone = Child(parent, "Trigger");
        zone.AddComponent<SphereCollider>().isTrigger = true;
        // The parent is placed after its children are made, so they move with it. The component is
        // added last, once the position is final.
        parent.transform.position = position;
        return zone.AddComponent(type);
    }
}
