// Stand-in for UnityCar 2.x's SoundController: the car's engine and tyre sounds; the game only switches it off on ghost cars.
using UnityEngine;

public class SoundController : MonoBehaviour
{
}
