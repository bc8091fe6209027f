/*
 * Chooses a default quality level from the Android SDK level read through JNI: 0 below API 24,
 * otherwise 1. It also logs the decision.
 */
using UnityEngine;

public class NoodleDefaultQualitySetting {

	static AndroidJavaClass versionInfo;

	public static int getDefaultQualitySetting() {
		
		versionInfo = new AndroidJavaClass("android.os.Build$VERSION");
		int AndroidVersion = versionInfo.GetStatic<int>("SDK_INT");
		
		Debug.Log("Android Version: " + AndroidVersion + " , Low settings: " + (AndroidVersion < 24));
		
		if (AndroidVersion < 24) return 0;
		else return 1;

	}

}
