/*
 * Registers an empty handler on a Unity event at Start, so invoking the event has no visible
 * effect.
 */
using UnityEngine;
using UnityEngine.Events;

public class EventTester : MonoBehaviour
{
    public UnityEvent myEvent = new UnityEvent();

    void Start()
    {
        myEvent.AddListener(MyAction);
    }

    public void MyAction()
    {

    }

    void Update()
    {

    }
}
