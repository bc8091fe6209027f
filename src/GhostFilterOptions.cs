/*
 * Lets the player pick a ghost filter from two localized choices. Every change is written to the
 * save game and forwarded to the pregame screen.
 */
using UnityEngine;
using System.Collections.Generic;

public class GhostFilterOptions : Option 
{
    // Called when the optionsParent screen is enabled
    public void OnEnable()
    {
        stringList = new List<string>();

        stringList.Add(Localization.getString("txt_No"));
        stringList.Add(Localization.getString("txt_Personal"));

        optionListLength = (stringList.Count - 1);

        // This runs on every enable, so the saved choice is restored each time the screen opens,
        // with 0 as the default. Start is overridden empty, so base startup runs only through
        // StartInit.
        index = SaveGame.GetInt(PlayerPrefsConstants.SELECTED_GHOST_FILTER, 0);

        if (Debug.isDebugBuild)
            Debug.Log("Ghost filter save key: " + index);

        StartInit();
    }

    public override void Start()
    {
        
    }

    public override void Previous()
    {
        if (index > 0)
        {
            index--;
            UpdateOptionTextAndArrows();
            GameEntryPoint.levelManager.screenManager.pregameScreen.PrevGhostFilter();
            Save();
        }
        StartCoroutine(WaitToSetSelectedGameObject());
    }

    public override void Next()
    {
        if (index < optionListLength)
        {
            index++;
            UpdateOptionTextAndArrows();
            GameEntryPoint.levelManager.screenManager.pregameScreen.NextGhostFilter();
            Save();
        }
        StartCoroutine(WaitToSetSelectedGameObject());
    }

    public override void Save()
    {
        SaveGame.SetInt(PlayerPrefsConstants.SELECTED_GHOST_FILTER, index);
    }
}
