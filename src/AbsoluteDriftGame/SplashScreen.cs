/*
 * Runs the splash sequence as one chained coroutine: after a short delay a full-screen overlay
 * fades out, a prompt slides in from the left, then the first key or player-0 button press loads
 * level 40 through AutoFade. Start must place the prompt before the chain begins, because the
 * slide reads the prompt's starting offset.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;




using Rewired;

namespace AbsoluteDriftGame
{
public class SplashScreen : MonoBehaviour {
	public RectTransform anyKeyToEnter;
	public RawImage fadeInHack;

	private Vector3 target;

    void Start() {
	    print ("---------------------Splash Screen---------------------");

		target = Vector3.zero;

		// Parks the prompt 400 units left of its resting point so SlideInControl has a path to
		// animate.
		anyKeyToEnter.anchoredPosition = new Vector3 (target.x - 400, target.y, target.z);

		fadeInHack.transform.position = new Vector3 (Screen.width/2, Screen.height/2, -5);
		fadeInHack.rectTransform.sizeDelta = new Vector2 (Screen.width, Screen.height);

		StartCoroutine (TheWay ());
	}

	IEnumerator TheWay() {
		
		
		yield return StartCoroutine (FadeIn());
		print ("Splash Screen Fade In"); 

		yield return StartCoroutine(SlideInControl());
		print ("Splash Screen - Slide in Press Any Key"); 

		yield return StartCoroutine (CheckInput());
		print ("Splash Screen - Check for Input"); 
	}

	IEnumerator FadeIn () {
		yield return new WaitForSeconds (1.4f);

		float time = 80f;
		float alpha = 1f;
		
		// Alpha drops by 1/80 per frame, not per second, so the fade takes about 81 frames and its
		// duration depends on frame rate.
		float rate = 1.0f / time;
		while (alpha >= 0) {
			alpha -= rate;
			fadeInHack.color = new Color (fadeInHack.color.r, fadeInHack.color.g, fadeInHack.color.b, alpha);
			yield return null;
		}
	}

	IEnumerator SlideInControl() {
		yield return new WaitForSeconds (0.5f);
	    
		float time = 1f;
		float t = 0;
		Vector3 startpos = anyKeyToEnter.anchoredPosition;
		while (t <= 1) {
			t += Time.deltaTime / time;
			anyKeyToEnter.anchoredPosition = Vector3.Lerp(startpos, target, Mathf.SmoothStep(0f, 1f, t));
			yield return 0;
		}
	}

	IEnumerator CheckInput() {
	    while(true) {
	    	if (Input.anyKeyDown || ReInput.players.GetPlayer(0).GetAnyButtonDown()) {
	            print("Key Pressed: Going to Main Menu");
				AutoFade.LoadLevel(40, 0.9f, 1f, Color.white);
				break;
	        }
	        yield return null;
	    }
	}	


}
}
