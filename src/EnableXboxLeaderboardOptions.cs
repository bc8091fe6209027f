using UnityEngine;

public class EnableXboxLeaderboardOptions : MonoBehaviour 
{
	void Start()
	{
		gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
