/*
 * A component whose empty Start method makes it do nothing when attached.
 */
using UnityEngine;

public class DisableQuitToDesktopOnPS4 : MonoBehaviour
{
	void Start()
	{

	}
}
