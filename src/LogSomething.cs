/*
 * A Rewired input debug helper. Each frame, for every player pressing PlayPause, it logs the
 * player's identity and custom controller count. It then logs details of every source returned by
 * GetCurrentInputSources(4). doSomething presses PlayPause1 and button id 4 on custom controller 0
 * and logs that controller's buttons; doSomethingElse releases both.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;

using Rewired;

public class LogSomething : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		foreach (var player in ReInput.players.AllPlayers){
			if (player.GetButtonDown("PlayPause")){
				Debug.Log(player.descriptiveName);
				Debug.Log(player.id);
				Debug.Log(player.name);
				Debug.Log(player.ToString());
				Debug.Log("customControllerCount: " + player.controllers.customControllerCount);

				Debug.Log("Press PlayPause");
				IList<InputActionSourceData> srcData = player.GetCurrentInputSources(4);
				// For each source, logs the element, controller, map and type, then the action id
				// and element of the matching action-element map.
				foreach(InputActionSourceData src in srcData){
					Debug.Log(src.elementIdentifierName);
					Debug.Log(src.controller.name);
					Debug.Log(src.controllerMap.name);
					Debug.Log(src.controllerType);


					Debug.Log(src.actionElementMap.actionId);
					Debug.Log(src.actionElementMap.elementIdentifierName);
					Debug.Log(src.actionElementMap.elementIdentifierId);
				}
			}
		}
	}

	public void doSomething(){

		Debug.Log("SOMETHING###################");
		// Sets a button both by name and by id; doSomethingElse clears the same pair.
		ReInput.controllers.GetCustomController(0).SetButtonValue("PlayPause1", true);
		ReInput.controllers.GetCustomController(0).SetButtonValueById(4, true);

		Debug.Log("CCName: " + ReInput.controllers.GetCustomController(0).name);
		foreach (var eid in ReInput.controllers.GetCustomController(0).ButtonElementIdentifiers){
			Debug.Log("eid: " + eid.name + ", " + eid.id);
		}

		foreach (var b in ReInput.controllers.GetCustomController(0).Buttons){
			Debug.Log("b: " + b.name);
		}
	}

	public void doSomethingElse(){
		Debug.Log("SOMETHING      ELSE###################");

		ReInput.controllers.GetCustomController(0).SetButtonValue("PlayPause1", false);
		ReInput.controllers.GetCustomController(0).SetButtonValueById(4, false);
	}
}
