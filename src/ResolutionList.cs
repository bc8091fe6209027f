/*
 * Lazily built, shared table of resolutions. Index 0 has width and height 0, followed by eighteen
 * fixed sizes from 1024x768 up to 2560x1440. GetList and GetResolution build the table on first
 * use and return the same list afterwards. The 0 by 0 entry uses the same values that
 * SettingsManager.SetFullscreen replaces with the largest screen mode.
 */
using UnityEngine;

using System.Collections.Generic;
using Rewired;

public class ResolutionList
{
	/// <summary>
	/// Public and static, so every caller shares one list. It stays null until the first Get call.
	/// </summary>
	public static List<Resolution> resolutionList;
	
	public static List<Resolution> GetList()
	{
		if( resolutionList == null )
		{
			InitResolutions();
		}
		
		return resolutionList;
	}
	
	/// <summary>
	/// Valid indexes run from 0 to 18. Index 0 returns the 0 by 0 entry, and anything outside that
	/// range throws from the List indexer.
	/// </summary>
	public static Resolution GetResolution( int index )
	{
		if( resolutionList == null )
		{
			InitResolutions();
		}
		
		return resolutionList[index];
	}
	
	private static void InitResolutions()
	{
		// Creates a new list. Both callers run this only while the field is null.
		resolutionList = new List<Resolution>();
		
		// Width and height 0 equal the stored defaults for the resolution keys.
		Resolution res_auto = new Resolution();
			res_auto.width = 0;
			res_auto.height = 0;
			
		Resolution res_0 = new Resolution();
			res_0.width = 1024;
			res_0.height = 768;
			
		Resolution res_1 = new Resolution();
			res_1.width = 1152;
			res_1.height = 864;
		
		Resolution res_2 = new Resolution();
			res_2.width = 1280;
			res_2.height = 720;
			
		Resolution res_3 = new Resolution();
			res_3.width = 1280;
			res_3.height = 800;
			
		Resolution res_4 = new Resolution();
			res_4.width = 1280;
			res_4.height = 960;
			
		Resolution res_5 = new Resolution();
			res_5.width = 1280;
			res_5.height = 1024;
			
		Resolution res_6 = new Resolution();
			res_6.width = 1360;
			res_6.height = 768;
		
		Resolution res_7 = new Resolution();
			res_7.width = 1366;
			res_7.height = 768;
			
		Resolution res_8 = new Resolution();
			res_8.width = 1400;
			res_8.height = 1050;
			
		Resolution res_9 = new Resolution();
			res_9.width = 1440;
			res_9.height = 1050;
			
		Resolution res_10 = new Resolution();
			res_10.width = 1440;
			res_10.height = 900;
			
		Resolution res_11 = new Resolution();
			res_11.width = 1600;
			res_11.height = 900;
		
		Resolution res_12 = new Resolution();
			res_12.width = 1600;
			res_12.height = 1024;
			
		Resolution res_13 = new Resolution();
			res_13.width = 1680;
			res_13.height = 1050;
			
		Resolution res_14 = new Resolution();
			res_14.width = 1920;
			res_14.height = 1080;
			
		Resolution res_15 = new Resolution();
			res_15.width = 1920;
			res_15.height = 1200;
			
		Resolution res_16 = new Resolution();
			res_16.width = 2560;
			res_16.height = 1080;
		
		Resolution res_17 = new Resolution();
			res_17.width = 2560;
			res_17.height = 1440;
		
		// Added first so it sits at index 0. This shifts res_0 to index 1 and res_17 to index 18.
		resolutionList.Add( res_auto );
		
		resolutionList.Add( res_0 );
		resolutionList.Add( res_1 );
		resolutionList.Add( res_2 );
		resolutionList.Add( res_3 );
		resolutionList.Add( res_4 );
		resolutionList.Add( res_5 );
		resolutionList.Add( res_6 );
		resolutionList.Add( res_7 );
		resolutionList.Add( res_8 );
		resolutionList.Add( res_9 );
		
		resolutionList.Add( res_10 );
		resolutionList.Add( res_11 );
		resolutionList.Add( res_12 );
		resolutionList.Add( res_13 );
		resolutionList.Add( res_14 );
		resolutionList.Add( res_15 );
		resolutionList.Add( res_16 );
		resolutionList.Add( res_17 );
	}
}
