/*
 * A language picker option with eleven entries that all share one label key. A parallel langs list
 * maps each index to a SystemLanguage. Start derives the index from the saved language preference.
 * Save stores the chosen language and passes it to Localization, which refreshes all localized
 * text and option rows; it then asks any LeaderboardSelectOptions in the scene to refresh its
 * challenges.
 */
using System.Collections.Generic;
using UnityEngine;

public class LanguageOption : Option {
    /// <summary>
    /// Kept index-aligned with stringList; Save reads langs[index], so this list, stringList and
    /// the switch in getIndex must all list the languages in the same order.
    /// </summary>
    private List<SystemLanguage> langs;
	public LanguageOption() : base() {
		
	}

	public override void Start() {
		index = getIndex();
		stringList = new List<string>();
        langs = new List<SystemLanguage>();
		stringList.Add("txt_language");
        langs.Add(SystemLanguage.English);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.ChineseSimplified);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.ChineseTraditional);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.French);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.German);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.Italian);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.Japanese);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.Korean);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.Portuguese);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.Russian);
        stringList.Add("txt_language");
        langs.Add(SystemLanguage.Spanish);

        optionListLength = stringList.Count - 1;
		
		base.Start();
	}

	public override void Save() {
        // Stored as the enum's integer value, the same form Localization reads back in Awake.
        SaveGame.SetInt(Localization.LANGUAGE_PREF, (int)langs[index]);
        Localization.UpdateLanguage(langs[index]);
		// Looked up on every save; when no such menu is in the scene, the refresh is skipped.
		LeaderboardSelectOptions menu = FindObjectOfType<LeaderboardSelectOptions>();
		if (menu != null)
		{
			menu.RefreshChallenges();
		}
	}
	
	int getIndex() {
		// A value of -1 means no saved language and maps to index 0 (English), as does any saved
		// language outside the eleven; for example, a saved SystemLanguage.Korean maps to 7,
		// Korean's position in langs.
		int val = SaveGame.GetInt(Localization.LANGUAGE_PREF, -1);
		if(val == -1) {
			return 0;
		} else {
            switch ((SystemLanguage)val)
            {
                case SystemLanguage.English:
                    return 0;
                case SystemLanguage.ChineseSimplified:
                    return 1;
                case SystemLanguage.ChineseTraditional:
                    return 2;
                case SystemLanguage.French:
                    return 3;
                case SystemLanguage.German:
                    return 4;
                case SystemLanguage.Italian:
                    return 5;
                case SystemLanguage.Japanese:
                    return 6;
                case SystemLanguage.Korean:
                    return 7;
                case SystemLanguage.Portuguese:
                    return 8;
                case SystemLanguage.Russian:
                    return 9;
                case SystemLanguage.Spanish:
                    return 10;
                default:
                    return 0;          
            }			
		}
	}
}
