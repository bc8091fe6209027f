using UnityEngine;

public class LoadingManager : MonoBehaviour
{
	public static PlayerManager playerManager;
	
	// Use this for initialization
	void Start ()
	{
		playerManager = new PlayerManager ();
	}
}
