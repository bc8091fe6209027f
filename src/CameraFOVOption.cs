	/*
	 * Builds a camera field-of-view setting with sixteen choices from 50 to 80 in steps of 2, and
	 * loads and saves the chosen index through SaveGame. Every entry uses the same label key; the
	 * values differ.
	 */
	using UnityEngine;
	using System.Collections.Generic;
	using UnityEngine.UI;

	public class CameraFOVOption : Option
	{
		public override void Start( )
		{
			// With no saved value the index defaults to 10, which selects valueList[10], the "70"
			// entry.
			index = SaveGame.GetInt( PlayerPrefsConstants.GAME_SETTINGS_CAMERA_FOV, 10 );

			stringList = new List<string>();
			valueList = new List<string>();
			delimeter = " - ";
			stringList.Add( "txt_camera1" );
			valueList.Add( "50" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "52" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "54" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "56" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "58" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "60" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "62" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "64" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "66" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "68" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "70" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "72" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "74" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "76" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "78" );
			stringList.Add( "txt_camera1"  );
			valueList.Add( "80" );
			
			// This is the last valid index, not the count: sixteen entries give 15.
			optionListLength = stringList.Count-1;
			
			// Runs after the lists, the delimiter and optionListLength are set, so the base Start
			// sees them filled.
			base.Start();
		}
		
		public override void Save( )
		{
			SaveGame.SetInt( PlayerPrefsConstants.GAME_SETTINGS_CAMERA_FOV, index );
		}
	}
