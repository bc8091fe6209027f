using UnityEngine;

public class NoodleGDPRHandler : MonoBehaviour {
    public NoodleGDPRHandler()
    {

    }


    // Use this for initialization
    void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
