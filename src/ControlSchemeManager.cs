/*
 * Manages Rewired controller maps for player 0 in three categories: default, UI and replay. Each
 * Enable method records whether its category should be on and disables that category's maps. When
 * enabling, it then reloads keyboard layout 1 and the saved joystick layout for every joystick.
 * Init runs on the first Enable call; it logs the joysticks and hooks connection events so a newly
 * connected joystick gets the enabled categories reloaded. LoadNewLayout puts every joystick on
 * one given layout in all three categories.
 */
using System;
using UnityEngine;
using Rewired;
using Controller = Rewired.Controller;

public class ControlSchemeManager
{
  /// <summary>
  /// Rewired layout IDs; layout 1 is ID 0, which the keyboard and custom controllers always use
  /// whatever the saved setting.
  /// </summary>
  public static int LAYOUT_1_ID = 0;
  public static int LAYOUT_2_ID = 6;
  public static int LAYOUT_3_ID = 7;
  public static int LAYOUT_4_ID = 8;

  /// <summary>
  /// Maps the saved controller layout setting (0 to 3) to a layout ID, e.g. setting 2 gives ID 7.
  /// </summary>
  public static int[] LayoutIDList = new int[] {LAYOUT_1_ID, LAYOUT_2_ID, LAYOUT_3_ID, LAYOUT_4_ID};

  /// <summary>
  /// Last requested state of each category, replayed by JoystickConnected so new joysticks receive
  /// the same maps.
  /// </summary>
  static bool bDefaultMapEnabled = false;
  static bool bUIMapEnabled = false;
  static bool bReplayMapEnabled = false;

  static bool initialized = false;

  /// <summary>
  /// Guarded by the initialized flag so the event handlers are added once, however many Enable
  /// calls happen.
  /// </summary>
  static void Init ()
  {
    if (!initialized) {
      initialized = true;
      LogAllConnectedJoysticks();
      ReInput.ControllerConnectedEvent += JoystickConnected;
      ReInput.ControllerDisconnectedEvent += JoystickDisconnected;
    }
  }

  static void JoystickConnected(ControllerStatusChangedEventArgs args)
  {
    // Re-running the enable path also loads maps for the new joystick, since it loops over all
    // current joysticks.
    if(bDefaultMapEnabled) EnableDefaultMap(true);
    if(bUIMapEnabled) EnableUIMap(true);
    if(bReplayMapEnabled) EnableReplayMap(true);
  }
  
  static void JoystickDisconnected(ControllerStatusChangedEventArgs args)
  {
  }

  //Enabling
  public static void EnableDefaultMap(bool enabled)
  {
    Init();
    bDefaultMapEnabled = enabled;
    Player player = ReInput.players.GetPlayer(0);
    // Disabling first means a false argument leaves the category fully off, and a true one starts
    // from a cleared category before loading.
    player.controllers.maps.SetMapsEnabled(false, RewiredCategoryName.DefaultName);
    if(enabled)
    {
      Player.ControllerHelper.MapHelper map = player.controllers.maps;
      map.LoadMap(ControllerType.Keyboard, 0, RewiredCategoryName.DefaultName, LAYOUT_1_ID, true);
      foreach (Joystick joystick in player.controllers.Joysticks) 
      {
        // Uses the saved layout setting, falling back to 0 (layout ID 0) when none is stored.
        map.LoadMap(ControllerType.Joystick, joystick.id, RewiredCategoryName.DefaultName, LayoutIDList[SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_CONTROLLER_LAYOUT, 0)], true);
      }
      // Only the default category gets maps for custom controllers; the UI and replay paths skip
      // them.
      foreach(CustomController controller in player.controllers.CustomControllers)
          map.LoadMap(ControllerType.Custom, controller.id, RewiredCategoryName.DefaultName, LAYOUT_1_ID, true);
    }
  }

  public static void EnableUIMap(bool enabled)
  {
    Init();
    bUIMapEnabled = enabled;
    Player player = ReInput.players.GetPlayer(0);
    player.controllers.maps.SetMapsEnabled(false, RewiredCategoryName.UIName);
    if(enabled)
    {
      Player.ControllerHelper.MapHelper map = player.controllers.maps;
      map.LoadMap(ControllerType.Keyboard, 0, RewiredCategoryName.UIName, LAYOUT_1_ID, true);
      foreach (Joystick joystick in player.controllers.Joysticks) 
      {
        map.LoadMap(ControllerType.Joystick, joystick.id, RewiredCategoryName.UIName, LayoutIDList[SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_CONTROLLER_LAYOUT, 0)], true);
      }
    }
  }

  public static void EnableReplayMap(bool enabled)
  {
    Init();
    bReplayMapEnabled = enabled;
    Player player = ReInput.players.GetPlayer(0);
    player.controllers.maps.SetMapsEnabled(false, RewiredCategoryName.ReplayName);
    if(enabled)
    {
      Player.ControllerHelper.MapHelper map = player.controllers.maps;
      map.LoadMap(ControllerType.Keyboard, 0, RewiredCategoryName.ReplayName, LAYOUT_1_ID, true);
      foreach (Joystick joystick in player.controllers.Joysticks) 
      {
        map.LoadMap(ControllerType.Joystick, joystick.id, RewiredCategoryName.ReplayName, LayoutIDList[SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_CONTROLLER_LAYOUT, 0)], true);
      }
    }
  }

  //New Layout
  public static void LoadNewLayout(int index)
  {
    // Takes a layout ID, not a LayoutIDList position. Every map is disabled, then all three
    // categories are loaded enabled; the category flags are neither read nor changed, so a
    // category switched off earlier comes back on.
    Player player = ReInput.players.GetPlayer(0);
    Player.ControllerHelper.MapHelper map = player.controllers.maps;
    map.SetAllMapsEnabled(false);
    foreach (Joystick joystick in player.controllers.Joysticks) 
    {
      map.LoadMap(ControllerType.Joystick, joystick.id, RewiredCategoryName.DefaultName, index, true);
      map.LoadMap(ControllerType.Joystick, joystick.id, RewiredCategoryName.UIName, index, true);
      map.LoadMap(ControllerType.Joystick, joystick.id, RewiredCategoryName.ReplayName, index, true);
    }
    map.LoadMap(ControllerType.Keyboard, 0, RewiredCategoryName.DefaultName, LAYOUT_1_ID, true);
    map.LoadMap(ControllerType.Keyboard, 0, RewiredCategoryName.UIName, LAYOUT_1_ID, true);
    map.LoadMap(ControllerType.Keyboard, 0, RewiredCategoryName.ReplayName, LAYOUT_1_ID, true);
    foreach(CustomController controller in player.controllers.CustomControllers) {
      map.LoadMap(ControllerType.Custom, controller.id, RewiredCategoryName.DefaultName, LAYOUT_1_ID, true);
    }
  }

  /// <summary>
  /// A joystick counts as recognized when Rewired reports a non-empty hardware type GUID.
  /// </summary>
  private static void LogAllConnectedJoysticks()
  {
    Debug.Log ("Rewired found " + ReInput.controllers.joystickCount + " joysticks attached.");
    for(int i = 0; i < ReInput.controllers.joystickCount; i++) {
      Joystick joystick = ReInput.controllers.Joysticks[i];
      Debug.Log("[" + i + "] " +
                "Joystick: " + joystick.name + "\n" +
                "Hardware Name: " + joystick.hardwareName + "\n" +
                "Is Recognized: " + (joystick.hardwareTypeGuid != System.Guid.Empty ? "Yes" : "No") + "\n" +
                "Is Assigned: " + (ReInput.controllers.IsControllerAssigned(joystick.type, joystick) ? "Yes" : "No")
      );
    }
  }
}
