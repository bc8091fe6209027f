/*
 * Builds bare scene objects for settings tests, using the exact names and nesting that game code
 * looks up by path: settings rows, the main menu camera rig, the player car prefab, the gear
 * display and particle prefabs. Prefabs go under an inactive "prefabs" holder and are registered
 * with Resources so loads find them. Row, Label and Shown work together. Row builds Selected and
 * DeSelected copies of the label and arrows. Label checks that both copies show the same text.
 * Shown reads arrow visibility on the Selected copy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

// Builders for the settings screens' objects, with the names the options and menus look up.
public static class SettingsScene
{
    public static GameObject Child(GameObject parent, string name)
    {
        return EventScene.Child(parent, name);
    }

    // A settings row: the row object (parentGameobject) with Selected|DeSelected/Label|LArrow|RArrow
    // and the option below it with its Prev and Next.
    public static T Row<T>(GameObject parent = null) where T : Option
    {
        // The row is named after the option type plus "Row"; a class named Foo gives FooRow.
        GameObject row = Child(parent, typeof(T).Name + "Row");
        foreach (string state in new[] { "Selected", "DeSelected" })
        {
            GameObject s = Child(row, state);
            Child(s, "Label").AddComponent<Text>();
            Child(s, "LArrow");
            Child(s, "RArrow");
        }
        GameObject option = Child(row, typeof(T).Name);
        Child(option, "Prev");
        Child(option, "Next");
        T o = option.AddComponent<T>();
        // Label reaches the row through parentGameobject and Shown through transform.parent; Row
        // makes both point at the same object.
        o.parentGameobject = row;
        return o;
    }

    public static string Label(Option option)
    {
        // Fails through Xunit if the Selected and DeSelected labels differ.
        Assert(option.parentGameobject.transform.Find("DeSelected/Label").GetComponent<Text>().text == option.parentGameobject.transform.Find("Selected/Label").GetComponent<Text>().text);
        return option.parentGameobject.transform.Find("Selected/Label").GetComponent<Text>().text;
    }

    public static bool Shown(Option option, string arrow)
    {
        return option.transform.parent.Find("Selected/" + arrow).gameObject.activeSelf;
    }

    /// <summary>
    /// Routes the bare Assert calls in this class to Xunit.
    /// </summary>
    static void Assert(bool condition)
    {
        Xunit.Assert.True(condition);
    }

    // The main menu's camera rig: the pages' camera targets CameraMover looks up, the camera and the event system.
    public static CameraMover MenuCamera()
    {
        GameObject canvas = new GameObject("Canvas");
        // Paths with slashes reuse or create each nested object, e.g. "Controls/PC/XboxControls"
        // finds Controls, creates PC once, then adds XboxControls; each leaf gets a CameraTarget.
        foreach (string page in new[] { "Settings", "MainMenu", "SelectEvent", "SelectCar", "Challenges", "Leaderboard", "Credits", "Controls", "ResetProgress", "Audio", "Graphics", "ViewControls",
            "Controls/PC/KeyboardControls", "Controls/PC/XboxControls", "Controls/PC/PS4Controls" })
        {
            GameObject at = canvas;
            foreach (string part in page.Split('/'))
            {
                Transform t = at.transform.Find(part);
                at = t != null ? t.gameObject : Child(at, part);
            }
            Child(at, "CameraTarget");
        }
        // These extra children hang under pages the loop has already created.
        Child(canvas.transform.Find("Settings").gameObject, "Consoles");
        Child(canvas.transform.Find("Controls").gameObject, "PS4");
        Child(canvas.transform.Find("Controls").gameObject, "XBone");
        new GameObject("EventSystem").AddComponent<UnityEngine.EventSystems.EventSystem>();
        GameObject camera = new GameObject("Camera");
        camera.AddComponent<Camera>();
        return camera.AddComponent<CameraMover>();
    }

    // The player car prefab PlayerManager spawns (AE86), with the pieces its spawn and settings touch.
    public static void RegisterCar()
    {
        GameObject holder = new GameObject("prefabs");
        // Under an inactive holder the car stays inactive until something instantiates it from
        // Resources.
        holder.SetActive(false);
        GameObject car = Child(holder, "Player_AE86");
        car.tag = "Car";
        GameObject body = Child(car, "Body");
        GameObject mesh = Child(body, "Mesh");
        Child(mesh, "Body").AddComponent<MeshRenderer>();
        Child(mesh, "Misc").AddComponent<MeshRenderer>();
        Child(body, "Liveries");
        car.AddComponent<Rigidbody>();
        car.AddComponent<Drivetrain>();
        car.AddComponent<Arcader>();
        Resources.Register("Prefabs/Cars/Player_AE86", car);
        // An empty spawn marker at the origin.
        new GameObject("PlayerSpawnPositionNew");
    }

    public static Text GearDisplay()
    {
        // Builds the nested InGameOverlay/Canvas/SafeRegionScale/GearDisplay/label path.
        GameObject gear = Child(Child(Child(new GameObject("InGameOverlay"), "Canvas"), "SafeRegionScale"), "GearDisplay");
        return Child(gear, "label").AddComponent<Text>();
    }

    public static ParticleSystem RegisterParticles(string path)
    {
        GameObject holder = new GameObject("prefabs");
        holder.SetActive(false);
        // The prefab takes the last path segment as its name, e.g. "Effects/Smoke" gives "Smoke".
        GameObject prefab = Child(holder, path.Substring(path.LastIndexOf('/') + 1));
        ParticleSystem ps = prefab.AddComponent<ParticleSystem>();
        Resources.Register(path, prefab);
        return ps;
    }

    public static List<GameObject> Objects(params string[] names)
    {
        List<GameObject> list = new List<GameObject>();
        // Each object starts inactive.
        foreach (string n in names) { GameObject go = new GameObject(n); go.SetActive(false); list.Add(go); }
        return list;
    }
}
