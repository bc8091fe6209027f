/*
 * Deactivates the GameObject it sits on as soon as Start runs, so that object stays hidden from
 * the first frame.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableSignInButtonOnConsole : MonoBehaviour {

    public Text labelOne;
    public Text labelTwo;
    public Button toHijack;
    public Button toSelect;
    public Button optionalExitButton;

        
    // Use this for initialization
    void Start () {
        gameObject.SetActive(false);
	}

    void Update () {
    }
}
