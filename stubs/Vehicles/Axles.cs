// Stand-in for UnityCar 2.x's Axles: the car's wheels.
using UnityEngine;

public class Axles : MonoBehaviour
{
    public Wheel[] allWheels
    {
        get { return GetComponentsInChildren<Wheel>(); }
    }
}
