using UnityEngine;

public class StartInActive : MonoBehaviour {

	// Use this for initialization
	void Start () {
        // The object stays active through Awake and OnEnable, then hides before its first Update.
        this.gameObject.SetActive(false);
    }
}
