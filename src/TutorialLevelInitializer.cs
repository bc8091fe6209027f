/*
 * Tutorial base that saves no game mode itself; each tutorial subclass stores its own after
 * calling this Awake.
 */
using UnityEngine;

public class TutorialLevelInitializer : LevelInitializer
{
  override public void Awake() 
  { 
    base.Awake();
  }
}
