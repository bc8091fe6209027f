// Stand-in for UnityCar 2.x's Wheel: one wheel's size, ground contact and slip, as data (no tyre simulation).
using UnityEngine;

public class Wheel : MonoBehaviour
{
    public float radius = 0.3f;
    public bool onGroundDown = true;    // the tyre touches the ground below it
    public float slipVelo;              // speed of the contact patch sliding over the ground, m/s
}
