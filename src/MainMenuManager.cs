using UnityEngine;

public class MainMenuManager : MonoBehaviour {
	
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
}
