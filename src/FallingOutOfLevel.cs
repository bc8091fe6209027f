using UnityEngine;

public class FallingOutOfLevel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(transform.position.y < -150f)
		{
			GameEntryPoint.levelManager.GameOver(false);
		}
	}
}
