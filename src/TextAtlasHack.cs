/*
 * While the game is in the GAME_OVER state, it pads the first text component found with spaces
 * every two seconds. The components are checked in order: UI Text, TextMesh, TextMeshPro, then
 * TextMeshProUGUI. The padding lasts one frame before the text is restored, which forces the text
 * to rebuild. Centred text gets a space on each side so it stays centred; other alignments get one
 * trailing space.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

public class TextAtlasHack : MonoBehaviour {

	
	Text t;
	TextMesh tm;
	TMPro.TextMeshPro tmp;
	TMPro.TextMeshProUGUI tmpugui;

	public TextAtlasHack() {
		
	}

	void Start() {
		t = GetComponent<Text>();
		if(t == null) {
			tm = GetComponent<TextMesh>();
			if(tm == null) {
				tmp = GetComponent<TMPro.TextMeshPro>();
				if (tmp == null) {
					tmpugui = GetComponent<TMPro.TextMeshProUGUI>();
				}
			}
		}
		
		StartCoroutine(changeText());

	}
	
	IEnumerator changeText() {
		
		// Runs for the object's lifetime; the state is checked only after each two-second wait, so
		// a game over can go unnoticed for up to two seconds.
		while(true) {
			
			yield return new WaitForSeconds(2);
			
			if( 
				GameStates.currentState == GameStates.CURRENT_STATE.GAME_OVER) {
				
				
				if(t != null) {
					string txt = t.text;
					if(t.alignment == TextAnchor.MiddleCenter) {
						t.text = " " + txt + " ";
					} else {
						t.text = txt + " ";
					}
					yield return new WaitForEndOfFrame();
					t.text = txt;
				} else if(tm != null) {
					string txt = tm.text;
					if(tm.alignment == TextAlignment.Center) {
						tm.text = " " + txt + " ";
					} else {
						tm.text = txt + " ";
					}
					yield return new WaitForEndOfFrame();
					tm.text = txt;
				} else if(tmp != null) {
					string txt = tmp.text;
					if(tmp.alignment == TMPro.TextAlignmentOptions.Center) {
						tmp.text = " " + txt + " ";
					} else {
						tmp.text = txt + " ";
					}
					yield return new WaitForEndOfFrame();
					tmp.text = txt;
				} else if(tmpugui != null) {
					string txt = tmpugui.text;
					if(tmpugui.alignment == TMPro.TextAlignmentOptions.Center) {
						tmpugui.text = " " + txt + " ";
					} else {
						tmpugui.text = txt + " ";
					}
					yield return new WaitForEndOfFrame();
					tmpugui.text = txt;
				}
			}
		}
		
	}

}
