// Stand-in for UnityCar 2.x's Setup: the car's setup loader; the game only switches it off on ghost cars.
using UnityEngine;

public class Setup : MonoBehaviour
{
}
