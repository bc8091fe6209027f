// Stand-in for UnityCar 2.x's AxisCarController: each physics step takes the driver's Rewired inputs, or a replay's during playback, and reports them to the recording.
using Rewired;
using UnityEngine;

public class AxisCarController : CarController
{
    const string STEER_ACTION = "Horizontal";
    const string THROTTLE_BRAKE_ACTION = "Vertical";
    const string HANDBRAKE_ACTION = "Handbrake";

    void FixedUpdate()
    {
        float throttleInput = 0f, brakeInput = 0f, steeringInput = 0f, handbrakeInput = 0f;
        Player player = ReInput.players.GetPlayer(0);
        if (player != null)
        {
            float vertical = player.GetAxis(THROTTLE_BRAKE_ACTION);
            throttleInput = Mathf.Clamp01(vertical);
            brakeInput = Mathf.Clamp01(-vertical);
            steeringInput = Mathf.Clamp(player.GetAxis(STEER_ACTION), -1f, 1f);
            handbrakeInput = player.GetButton(HANDBRAKE_ACTION) ? 1f : 0f;
        }

        if (!drivetrain)
        {
            drivetrain = GetComponent<Drivetrain>();
        }
        int gear = drivetrain ? drivetrain.gear : Drivetrain.NEUTRAL;

        ReplayManager replayManager = ReplayManager.Instance();
        if (!replayManager.OverrideInputForPlayback(ref throttleInput, ref brakeInput, ref steeringInput, ref handbrakeInput, ref gear))
        {
            gear = SelectGear(gear, throttleInput, brakeInput);
        }
        ApplyInputs(throttleInput, brakeInput, steeringInput, handbrakeInput, gear);
        replayManager.UpdatePlayerInputs(this, throttle, steering, brake, handbrake, drivetrain ? drivetrain.gear : gear);
    }
}
