// Stand-in for UnityCar 2.x's CarController (vehicle asset): the driver's inputs and the gear they select; no forces are simulated.
using UnityEngine;

public class CarController : MonoBehaviour
{
    public float throttle;      // 0..1
    public float brake;         // 0..1
    public float steering;      // -1 (left) .. 1 (right)
    public float handbrake;     // 0..1
    public bool reverse;        // the reverse gear is engaged

    protected Drivetrain drivetrain;

    // Speed along the car's nose in m/s, negative when rolling backwards.
    protected float ForwardSpeed()
    {
        Rigidbody body = GetComponent<Rigidbody>();
        return body ? Vector3.Dot(body.velocity, transform.forward) : 0f;
    }

    // The automatic gearbox: braking to a stop engages reverse, throttle from reverse or neutral
    // engages first, and the forward gears follow the engine speed.
    protected int SelectGear(int gear, float throttleInput, float brakeInput)
    {
        if (!drivetrain || !drivetrain.automatic)
        {
            return gear;
        }
        float speed = ForwardSpeed();
        if (gear == Drivetrain.REVERSE)
        {
            return throttleInput > 0f && speed > -1f ? Drivetrain.FIRST : gear;
        }
        if (brakeInput > 0f && throttleInput <= 0f && speed < 1f)
        {
            return Drivetrain.REVERSE;
        }
        if (gear == Drivetrain.NEUTRAL)
        {
            return throttleInput > 0f ? Drivetrain.FIRST : gear;
        }
        if (drivetrain.rpm >= drivetrain.shiftUpRPM && gear < drivetrain.gearRatios.Length - 1)
        {
            return gear + 1;
        }
        if (drivetrain.rpm <= drivetrain.shiftDownRPM && gear > Drivetrain.FIRST)
        {
            return gear - 1;
        }
        return gear;
    }

    protected void ApplyInputs(float throttleInput, float brakeInput, float steeringInput, float handbrakeInput, int gear)
    {
        throttle = throttleInput;
        brake = brakeInput;
        steering = steeringInput;
        handbrake = handbrakeInput;
        if (drivetrain)
        {
            drivetrain.gear = Mathf.Clamp(gear, 0, drivetrain.gearRatios.Length - 1);
            reverse = drivetrain.gear == Drivetrain.REVERSE;
        }
    }
}
