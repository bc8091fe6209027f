/*
 * Holds one UI font per supported language in the scene; getFont returns the font for
 * Localization's current language, or English when Localization is absent or the language is not
 * listed.
 */
using UnityEngine;

public class FontHolder : MonoBehaviour {
	public Font en_us;
	public Font ru_ru;
	public Font de_de;
	public Font es_es;
	public Font fr_fr;
	public Font it_it;
	public Font pt_br;
	public Font ja_jp;
	public Font ko_kr;
	public Font zh_cn;
	public Font zh_tw;

	public static FontHolder i;

	public static SystemLanguage locale;

	void Awake(){
		// The first instance to wake wins; later instances do not replace the static reference.
		if (i == null)
			i = this;
	}


	/// <summary>
	/// Reads the static instance without a null check, so a FontHolder must have run Awake before
	/// any call.
	/// </summary>
	public static Font getFont(){
		SystemLanguage lang = SystemLanguage.English;
		if (Localization.i != null)
			lang = Localization.i.currentLanguage;

		switch (lang) {
		case SystemLanguage.English:
			return i.en_us;
		case SystemLanguage.Russian:
			return i.ru_ru;
		case SystemLanguage.German:
			return i.de_de;
		case SystemLanguage.Spanish:
			return i.es_es;
		case SystemLanguage.French:
			return i.fr_fr;
		case SystemLanguage.Italian:
			return i.it_it;
		case SystemLanguage.Portuguese:
			return i.pt_br;
		case SystemLanguage.Japanese:
			return i.ja_jp;
		case SystemLanguage.Korean:
			return i.ko_kr;
		case SystemLanguage.ChineseSimplified:
			return i.zh_cn;
		case SystemLanguage.ChineseTraditional:
			return i.zh_tw;
		default:
			return i.en_us;
		}
	}
}
