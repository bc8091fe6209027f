/*
 * The TextMeshPro counterpart of FontHolder, holding one font asset per supported language.
 * getTMPFont returns the asset for Localization's current language, or the English asset when
 * Localization has not started or the language is not listed.
 */
using UnityEngine;

public class TextMeshFontHolder : MonoBehaviour {
	public TMPro.TMP_FontAsset en_us;
	public TMPro.TMP_FontAsset ru_ru;
	public TMPro.TMP_FontAsset de_de;
	public TMPro.TMP_FontAsset es_es;
	public TMPro.TMP_FontAsset fr_fr;
	public TMPro.TMP_FontAsset it_it;
	public TMPro.TMP_FontAsset pt_br;
	public TMPro.TMP_FontAsset ja_jp;
	public TMPro.TMP_FontAsset ko_kr;
	public TMPro.TMP_FontAsset zh_cn;
	public TMPro.TMP_FontAsset zh_tw;

	public static TextMeshFontHolder i;

	public static SystemLanguage locale;

	void Awake(){
		// Only the first instance to wake becomes the static reference.
		if (i == null)
			i = this;
	}


	/// <summary>
	/// Dereferences the static instance directly, so a TextMeshFontHolder must have woken before
	/// LocalizeMe or any other caller asks for a font.
	/// </summary>
	public static TMPro.TMP_FontAsset getTMPFont(){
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
