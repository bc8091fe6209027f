/*
 * Offers a livery choice for the current car: Start reads the saved index, Previous and Next step
 * it within the row, and each step saves it and reloads the liveries. Labels come from a table
 * indexed first by car constant, then by livery index.
 */
using System.Collections.Generic;
using UnityEngine;

public class LiverySelectOptions : Option
{
	private List<List<string>> liveryStrings;

	public override void Start()
	{
		index = SaveGame.GetInt( PlayerPrefsConstants.SELECTED_LIVERY, 0 );
		InitLiveries();
		// Each row holds four keys, so this is 3, the last valid index, and Next stops once index
		// reaches it.
		optionListLength = liveryStrings[0].Count - 1;
		base.Start();
	}

	private void InitLiveries()
	{
		liveryStrings = new List<List<string>>();
		liveryStrings.Add( new List<string>(){"txt_blank", "txt_camo", "txt_rising", 
			"txt_carbon"} );
		liveryStrings.Add(new List<string>() {"txt_blank", "txt_rasta", "txt_rising", 
			"txt_stripes"});
		liveryStrings.Add( new List<string>(){"txt_blank", "txt_das", "txt_das1", 
			"txt_das2" } );
		liveryStrings.Add( new List<string>(){ "txt_blank", "txt_bash", "txt_rising", 
			"txt_camo" } );
		liveryStrings.Add( new List<string>(){"txt_blank", "txt_white", "txt_rising", 
			"txt_camo"});
		liveryStrings.Add( new List<string>(){"txt_blank", "txt_polka", "txt_stripes", 
			"txt_surf's" } );
	}

	public override void Previous()
	{
		if(optionListLength > 1 && index > 0)
		{
			index--;
			UpdateOptionTextAndArrows();
			Save();
		}
		StartCoroutine(WaitToSetSelectedGameObject());
	}

	public override void Next()
	{
		if ( optionListLength > 1 && index < optionListLength )
		{
			index++;
			UpdateOptionTextAndArrows();
			Save();
		}
		StartCoroutine(WaitToSetSelectedGameObject());
	}

	public override void UpdateOptionTextAndArrows()
	{
		string textString = string.Empty;

		// The row is picked by the car constant on every call, so the same index can name a
		// different livery after a car change.
		textString = Localization.getString( liveryStrings[ PlayerManager.GetCarConstant() ][ index ] );

		parentGameobject.transform.Find( "Selected/Label" ).GetComponent< TMPro.TextMeshPro >().text = textString;
		parentGameobject.transform.Find( "DeSelected/Label" ).GetComponent< TMPro.TextMeshPro >().text = textString;

		UpdateArrows();
	}

	public void CarChanged()
	{
		// Does nothing before Start builds the table; afterwards it shows the first entry without
		// saving it.
		if(liveryStrings != null) {
			index = 0;
			UpdateOptionTextAndArrows();
		}
	}

	public override void Save()
	{
		SaveGame.SetInt( PlayerPrefsConstants.SELECTED_LIVERY, index );
		GameObject.Find( "Liveries" ).GetComponent< LoadLivery >().Load();
	}
}
