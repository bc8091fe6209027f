using UnityEngine;

public class DisableExitButtonOnConsole : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
}
