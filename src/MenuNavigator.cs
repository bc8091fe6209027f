using UnityEngine;

public abstract class MenuNavigator : MonoBehaviour{
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}	
}
