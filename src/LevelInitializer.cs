/*
 * Base for scene initializers: a MonoBehaviour whose virtual Awake subclasses override to save
 * level settings and then chain up.
 */
using UnityEngine;

public class LevelInitializer : MonoBehaviour
{

	public LevelInitializer () {}
	virtual public void Awake() {}
}
