/*
 * Empty abstract base class whose constructor does nothing.
 */
using UnityEngine;

public abstract class Manager {
	
	public Manager()
	{
	    
	}
}
