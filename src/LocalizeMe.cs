/*
 * Localizes the text of whichever text component is on the same object, checking UI Text,
 * TextMesh, TextMeshPro and TextMeshProUGUI in that order. Start records the authored text as the
 * id, sets the current language's font (except on TextMesh) and replaces the text with the lookup.
 * UpdateLanguage repeats that from the stored id.
 */
using UnityEngine;
using UnityEngine.UI;


public class LocalizeMe : MonoBehaviour {
	Text t;
	TextMesh tm;
	TMPro.TextMeshPro tmp;
	TMPro.TextMeshProUGUI ugui;
	
	/// <summary>
	/// The authored text, kept so that later language changes look up the id rather than text that
	/// is already translated.
	/// </summary>
	string id;

	void Start () {
		t = GetComponent<Text>();
		if(t != null) {
			id = t.text;
			t.font = FontHolder.getFont();
			t.text = Localization.getString(t.text);
		} else {
			tm = GetComponent<TextMesh>();
			if(tm != null) {
				id = tm.text;
				tm.text = Localization.getString(tm.text);
			} else {
                tmp = GetComponent<TMPro.TextMeshPro>();
                if (tmp != null)
                {
                    id = tmp.text;
					tmp.font = TextMeshFontHolder.getTMPFont();
                    tmp.text = Localization.getString(tmp.text);
                }
				else
				{
					ugui = GetComponent<TMPro.TextMeshProUGUI>();
					if (ugui != null)
					{
						id = ugui.text;
						ugui.font = TextMeshFontHolder.getTMPFont();
						ugui.text = Localization.getString(ugui.text);
					}
				}
			}
		}
	}
	
	public void UpdateLanguage() {
		if(t != null) {
			t.font = FontHolder.getFont();
			t.text = Localization.getString(id);
		} else if(tm != null) {
			tm.text = Localization.getString(id);
		} else if(tmp != null) {
			tmp.font = TextMeshFontHolder.getTMPFont();
			tmp.text = Localization.getString(id);
		} else if (ugui != null) {
			ugui.font = TextMeshFontHolder.getTMPFont();
			ugui.text = Localization.getString(id);
		}
	}
}
