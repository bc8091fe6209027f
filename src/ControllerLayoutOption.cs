/*
 * Lets the player step through four controller layouts, showing the matching layout object under
 * the grandparent's Layouts child and passing the matching ID to ControlSchemeManager. Start reads
 * the saved index, fills the labels, builds the object and ID lists in the same order, applies the
 * saved layout and then runs the base setup, which draws the label and arrows. Each step calls
 * Save, which applies the new layout and stores its index.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerLayoutOption : Option
{
    private List<GameObject> LayoutObjects;
    private List<int> LayoutIDs;

    public override void Start()
    {
        this.index = 0;
        // The saved index replaces the zero set just above; the default 0 is the first layout.
        index = SaveGame.GetInt(PlayerPrefsConstants.GAME_SETTINGS_CONTROLLER_LAYOUT, 0);

        this.stringList = new List<string>();
        this.stringList.Add("layout 1");
        this.stringList.Add("layout 2");
        this.stringList.Add("layout 3");
        this.stringList.Add("layout 4");

        // This is the last valid index, not a count: four labels give 3.
        this.optionListLength = this.stringList.Count - 1;

        InitLayoutObjects();
        InitIDs();

        // InitLayoutObjects and InitIDs must run before this line and before base.Start, because
        // this lookup and UpdateOptionTextAndArrows both index into those lists.
        ControlSchemeManager.LoadNewLayout(LayoutIDs[index]);

        base.Start();
    }

    private void InitLayoutObjects()
    {
        this.LayoutObjects = new List<GameObject>();

        // Paths are relative to the parent's parent. Find returns null for a missing child, and
        // .gameObject would then throw.
        this.LayoutObjects.Add(this.gameObject.transform.parent.parent.Find("Layouts/Layout1").gameObject);
        this.LayoutObjects.Add(this.gameObject.transform.parent.parent.Find("Layouts/Layout2").gameObject);
        this.LayoutObjects.Add(this.gameObject.transform.parent.parent.Find("Layouts/Layout3").gameObject);
        this.LayoutObjects.Add(this.gameObject.transform.parent.parent.Find("Layouts/Layout4").gameObject);
    }

    private void InitIDs()
    {
        this.LayoutIDs = new List<int>();

        // The order must match LayoutObjects and stringList, so that one index picks the same
        // layout in all three lists.
        this.LayoutIDs.Add(ControlSchemeManager.LAYOUT_1_ID);
        this.LayoutIDs.Add(ControlSchemeManager.LAYOUT_2_ID);
        this.LayoutIDs.Add(ControlSchemeManager.LAYOUT_3_ID);
        this.LayoutIDs.Add(ControlSchemeManager.LAYOUT_4_ID);
    }

    public override void UpdateOptionTextAndArrows()
    {
        // Every layout is hidden first, so only the selected one stays visible.
        foreach (GameObject g in this.LayoutObjects)
        {
            g.SetActive(false);
        }

        this.LayoutObjects[index].SetActive(true);

        base.UpdateOptionTextAndArrows();
    }

    public override void Save()
    {
        ControlSchemeManager.LoadNewLayout(LayoutIDs[index]);

        SaveGame.SetInt(PlayerPrefsConstants.GAME_SETTINGS_CONTROLLER_LAYOUT, index);
    }
}
