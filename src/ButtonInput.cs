using UnityEngine;
using Rewired;
public class ButtonInput : MonoBehaviour {

	public string elementName;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	}
	/// <summary>
	/// Meant to be wired to press and release events. Every onDown needs a matching onUp, or the
	/// button stays held.
	/// </summary>
	public void onDown(){
		ReInput.controllers.GetCustomController(0).SetButtonValue(elementName, true);
	}
	public void onUp(){
		ReInput.controllers.GetCustomController(0).SetButtonValue(elementName, false);
	}
}
