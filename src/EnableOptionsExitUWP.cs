using UnityEngine;

public class EnableOptionsExitUWP : MonoBehaviour {

	// Use this for initialization
	void Start () {
        gameObject.SetActive(false);
	}
}
