/*
 * A singleton that loads a CSV string table once, persists across scenes and resolves string ids
 * to text in the current language. Awake parses the table, then takes the language from the saved
 * preference or, on first run, from the system language and saves it. Each language maps to a
 * fixed column, and getString returns that column of the row whose first cell equals the id.
 * UpdateLanguage switches the column and then makes every LocalizeMe and active Option redraw its
 * text.
 */
using System.Collections.Generic;
using UnityEngine;

public class Localization : MonoBehaviour {
	public static Localization i;
    public static string LANGUAGE_PREF = "LANGUAGE";

    /// <summary>
    /// Column indices into each CSV row; column 0 holds the id, and column 2 is not mapped to any
    /// language.
    /// </summary>
    public static int ENGLISH_COLUMN = 1;
    public static int SIMP_CHINESE_COLUMN = 3;
    public static int TRAD_CHINESE_COLUMN = 4;
    public static int FRENCH_COLUMN = 5;
    public static int GERMAN_COLUMN = 6;
    public static int ITALIAN_COLUMN = 7;
    public static int JAPANESE_COLUMN = 8;
    public static int KOREAN_COLUMN = 9;
    public static int PORTUGESE_COLUMN = 10;
    public static int RUSSIAN_COLUMN = 11;
    public static int SPANISH_COLUMN = 12;

	public TextAsset textCSV;

	List<List<string> > strings;
	int idColumnIndex = 0;

	/// <summary>
	/// Starts at the English column until detectLanguage runs.
	/// </summary>
	int currentLanguageIndex = 1;

    public SystemLanguage currentLanguage;


	void Awake() {
		// Only the first instance initialises and survives scene loads; later instances leave the
		// static reference and the table untouched.
		if(i == null) {
			DontDestroyOnLoad(gameObject);
			i = this;
			readCSV();
            int savedData = SaveGame.GetInt(LANGUAGE_PREF, -1);
            if (savedData == -1)
            {
                detectLanguage(Application.systemLanguage);
                // An unsupported system language is saved and kept here as is, so the font holders
                // see it and fall back to English, while detectLanguage maps the text to the
                // English column.
                currentLanguage = Application.systemLanguage;
                SaveGame.SetInt(LANGUAGE_PREF, (int)Application.systemLanguage);
            }
            else
            {
                currentLanguage = (SystemLanguage)savedData;
                detectLanguage((SystemLanguage)savedData);
            }
        }
	}

    private void detectLanguage(SystemLanguage lang)
    {
        switch (lang)
        {
            case SystemLanguage.English:
                currentLanguageIndex = ENGLISH_COLUMN;
                break;
            case SystemLanguage.ChineseSimplified:
                currentLanguageIndex = SIMP_CHINESE_COLUMN;
                break;
            case SystemLanguage.ChineseTraditional:
                currentLanguageIndex = TRAD_CHINESE_COLUMN;
                break;
            case SystemLanguage.French:
                currentLanguageIndex = FRENCH_COLUMN;
                break;
            case SystemLanguage.German:
                currentLanguageIndex = GERMAN_COLUMN;
                break;
            case SystemLanguage.Italian:
                currentLanguageIndex = ITALIAN_COLUMN;
                break;
            case SystemLanguage.Japanese:
                currentLanguageIndex = JAPANESE_COLUMN;
                break;
            case SystemLanguage.Korean:
                currentLanguageIndex = KOREAN_COLUMN;
                break;
            case SystemLanguage.Portuguese:
                currentLanguageIndex = PORTUGESE_COLUMN;
                break;
            case SystemLanguage.Russian:
                currentLanguageIndex = RUSSIAN_COLUMN;
                break;
            case SystemLanguage.Spanish:
                currentLanguageIndex = SPANISH_COLUMN;
                break;
            default:
                currentLanguageIndex = ENGLISH_COLUMN;
                break;
        }
    }
	
    void readCSV() {
		strings = new List<List<string> >();
		string[][] grid = CSVReader.SplitCsvGrid(textCSV.text);

		for (int i = 0; i < grid.Length; i++) {
			var row = new List<string>();
			for (int j = 0; j < grid[i].Length; j++) {
				// Null cells are skipped rather than kept as placeholders, so any later cells in
				// the row move down one index.
				if(grid[i][j] != null)
					row.Add(grid[i][j]);
			}
			// Empty rows and rows holding only a single cell are discarded.
			if(row.Count > 1) {
				strings.Add(row);
			}
		}
	}

	public static string getString(string id) {
		// Without a loaded instance, the id itself is returned as the text; an unknown id also
		// comes back unchanged.
		if(i == null)
			return id;
		
		List<string> langs = i.findId(id);
		if(langs != null) {
			// Falls back to English when the row is too short for the current column; for example,
			// a 6-cell row can serve column 5 (French) but not column 8 (Japanese).
			if(i.currentLanguageIndex != i.idColumnIndex && i.currentLanguageIndex < langs.Count)
				return langs[i.currentLanguageIndex];
			return langs[ENGLISH_COLUMN];
		}
		
		return id;
	}
	
	List<string> findId(string id) {
		// A linear search that returns the first row whose id cell matches, or null.
		return strings.Find(x => x[idColumnIndex] == id);
	}

	public static void UpdateLanguage(SystemLanguage sl)
    {
		if(i != null) {
            i.currentLanguage = sl;
            i.detectLanguage(sl);
			
            // FindObjectsOfTypeAll also reaches inactive LocalizeMe objects, whereas
            // FindObjectsOfType below finds only active Options.
            LocalizeMe[] all = Resources.FindObjectsOfTypeAll<LocalizeMe>();
            foreach (LocalizeMe lz in all)
            {
                lz.UpdateLanguage();
            }			
			Option[] ops = FindObjectsOfType<Option>();
			foreach(Option o in ops) {
				o.UpdateOptionTextAndArrows();
			}
		}
		
	}
}
