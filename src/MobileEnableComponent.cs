/*
 * On wake, enables the referenced component, or disables it when disable is set.
 */
using UnityEngine;

public class MobileEnableComponent : MonoBehaviour {

	public MonoBehaviour ToEnable;
    public bool disable;

    public MobileEnableComponent() {

	}
	
	void Awake() {
        ToEnable.enabled = !disable;
    }
	
}
