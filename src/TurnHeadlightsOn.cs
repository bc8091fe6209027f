/*
 * Toggles the headlight object with the Z key. Because active starts false, the first press
 * switches the headlights off and the next switches them on.
 */
using UnityEngine;

public class TurnHeadlightsOn : MonoBehaviour
{
     public GameObject HeadlightGameobject;

    bool active;

	// Update is called once per frame
	void Update () {

        if (Input.GetKeyDown(KeyCode.Z))
        {
            print("TOGGLING HEADLIGHTS");
            HeadlightGameobject.SetActive(active);
            active = !active;
        }
	}
}
