using UnityEngine;
using UnityEngine.UI;

// The least of an event scene that the obstacles reach: the score HUD texts, the player's car (built
// from its prefab by PlayerManager) and a level manager holding the driftkhana points manager.
public class ObstacleLevel : LevelManager
{
    public ObstacleLevel()
    {
        pointsManager = new GymkhanaPointsManager();
    }
}

public static class ObstacleScene
{
    public static ObstacleLevel BuildLevel()
    {
        EventScene.Hud();
        new GameObject("PlayerPrefabPosition");

        GameObject holder = new GameObject("Prefabs");
        holder.SetActive(false);
        GameObject car = EventScene.CarBase(Child(holder, "Player_AE86"));
        car.AddComponent<CarController>();
        for (int i = 0; i < 4; i++)
        {
            Child(car, "Wheel" + i).AddComponent<Wheel>();
        }
        GameObject collider = Child(car, "Collider");
        collider.tag = "Car";
        collider.AddComponent<Collider>();
        Resources.Register("Prefabs/Cars/Player_AE86", car);

        ObstacleLevel level = new ObstacleLevel();
        GameEntryPoint.levelManager = level;
        return level;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        return EventScene.Child(parent, name);
    }

    public static Collider CarCollider()
    {
        return GameEntryPoint.levelManager.playerManager.PlayerObject.transform.Find("Collider").GetComponent<Collider>();
    }

    // The car's velocity in its own frame (x sideways, z forward).
    public static void Slide(float sideways, float forward, float slip = 0f)
    {
        GameObject car = GameEntryPoint.levelManager.playerManager.PlayerObject;
        car.GetComponent<Rigidbody>().velocity = car.transform.TransformDirection(new Vector3(sideways, 0f, forward));
        foreach (Wheel wheel in car.GetComponentsInChildren<Wheel>())
        {
            wheel.slipVelo = slip;
        }
    }

    // An obstacle under a parent holding the "ScoreDisplay" text and a "Target" mesh, as the prefabs are.
    public static T Obstacle<T>(out GameObject root) where T : Component
    {
        root = new GameObject("ObstacleRoot");
        GameObject score = Child(root, "ScoreDisplay");
        score.AddComponent<MeshRenderer>();
        score.AddComponent<TextMesh>();
        GameObject target = Child(root, "Target");
        target.AddComponent<MeshRenderer>().material = new Material(Shader.Find("Diffuse")) { name = "Red" };
        GameObject current = Child(root, "CurrentAngle");
        GameObject trigger = Child(root, "Trigger");
        trigger.AddComponent<Collider>().isTrigger = true;
        T obstacle = trigger.AddComponent<T>();
        if (obstacle is Donut donut)
        {
            donut.TargetGameObject = target;
            donut.CurrentAngleGameObject = current;
        }
        if (obstacle is SpinZone zone)
        {
            zone.TargetGameObject = target;
            zone.CurrentAngleGameObject = current;
        }
        return obstacle;
    }

    // Turns the car by `degrees` and delivers one OnTriggerStay, as one physics step inside the trigger.
    public static void StayTurning(Component obstacle, float degrees)
    {
        StayTurning(obstacle, degrees, GameEntryPoint.levelManager.playerManager.PlayerObject, CarCollider());
    }

    // The same for a given car, reported by the given collider; the car keeps its velocity in its own frame.
    public static void StayTurning(Component obstacle, float degrees, GameObject car, Collider collider)
    {
        Rigidbody body = car.GetComponent<Rigidbody>();
        Vector3 local = car.transform.InverseTransformDirection(body.velocity);
        car.transform.rotation = car.transform.rotation * Quaternion.Euler(0f, degrees, 0f);
        body.velocity = car.transform.TransformDirection(local);
        obstacle.SendMessage("OnTriggerStay", collider);
        EngineLoop.Step(0.02f);
    }
}
