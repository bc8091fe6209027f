using UnityEngine;

public class SpinObject : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Turns about world up at 100 degrees per second, whatever the frame rate.
        transform.Rotate(Vector3.up * Time.deltaTime * 100, Space.World);
    }
}
