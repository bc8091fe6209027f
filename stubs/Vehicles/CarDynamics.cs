// Stand-in for UnityCar 2.x's CarDynamics: the car's state read from its wheels; no forces are simulated.
using UnityEngine;

public class CarDynamics : MonoBehaviour
{
    public bool AllWheelsOnGround()
    {
        Axles axles = GetComponent<Axles>();
        Wheel[] wheels = axles ? axles.allWheels : GetComponentsInChildren<Wheel>();
        foreach (Wheel wheel in wheels)
        {
            if (!wheel.onGroundDown)
            {
                return false;
            }
        }
        return true;
    }
}
