// Stand-in for UnityCar 2.x's Drivetrain: engine and gearbox settings, the engaged gear, and the engine speed that gear gives at the car's speed; no torque is simulated.
using UnityEngine;

public class Drivetrain : MonoBehaviour
{
    // Gear indices: reverse, neutral, then the forward gears (the game shows "R", "N", "1".."6").
    public const int REVERSE = 0;
    public const int NEUTRAL = 1;
    public const int FIRST = 2;

    public float maxPower = 490f;
    public float maxTorque = 420f;
    public float finalDriveRatio = 5.8f;
    public float[] gearRatios = { -3.5f, 0f, 3.6f, 2.2f, 1.6f, 1.25f, 1.0f, 0.85f };
    public int gear = NEUTRAL;
    public bool automatic = true;

    public float minRPM = 1000f;
    public float maxRPM = 7500f;
    public float shiftUpRPM = 6500f;
    public float shiftDownRPM = 3500f;
    public float rpm = 1000f;

    private Wheel drivenWheel;

    void FixedUpdate()
    {
        if (!drivenWheel)
        {
            drivenWheel = GetComponentInChildren<Wheel>();
        }
        Rigidbody body = GetComponent<Rigidbody>();
        float speed = body ? Vector3.Dot(body.velocity, transform.forward) : 0f;
        float radius = drivenWheel ? drivenWheel.radius : 0.3f;
        float ratio = gearRatios[Mathf.Clamp(gear, 0, gearRatios.Length - 1)] * finalDriveRatio;
        float wheelRPM = speed / radius * 60f / (2f * Mathf.PI);
        rpm = Mathf.Clamp(Mathf.Abs(wheelRPM * ratio), minRPM, maxRPM);
    }
}
