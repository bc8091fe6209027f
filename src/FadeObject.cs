/*
 * Fades an object and its whole hierarchy to transparent, starting five seconds after a left
 * click. When the fade finishes, each object is disabled.
 */
using UnityEngine;

public class FadeObject : MonoBehaviour {

	Color startColor;
	Color currentColor;
	Color endColor;
	float seconds = 10f;
	float waitTime = 5f;

	bool shouldFade = false;
	float startTime;
	float endTime;
	float t;

	float currentWaitTime;
	bool shouldWait;

	void Start() {
		// A child without a Renderer, such as an empty grouping transform, only passes the fade on.
		if (gameObject.GetComponent<Renderer>() != null) {
			startColor = gameObject.GetComponent<Renderer>().material.color;
			endColor = new Color(startColor.r, startColor.g, startColor.b, 0f);
		}

		// Each added copy runs its own Start, so the component spreads down every level of the
		// hierarchy.
		for (int i = 0; i < gameObject.transform.childCount; i++) {
			Transform child = gameObject.transform.GetChild(i);
			child.gameObject.AddComponent<FadeObject>();
		}
	}

	void Update() {
		if (Input.GetMouseButtonDown(0)) {
			shouldWait = true;
			startTime = 0f;
			endTime = seconds;
		}

		if (shouldWait) {
			currentWaitTime += Time.deltaTime;
			if (currentWaitTime > waitTime && GetComponent<Renderer>() != null) {
				GetComponent<Renderer>().material.shader = Shader.Find("Transparent/Diffuse");
				shouldFade = true;
			}
		}

		Fade();
	}

	void Fade() {
		if (shouldFade == true) {
			startTime += Time.deltaTime;
			// With the ten-second fade, at five seconds t is 0.5 and alpha is half the start
			// alpha.
			t = startTime/endTime;
			currentColor = Color.Lerp (startColor, endColor, t);
			gameObject.GetComponent<Renderer>().material.SetColor("_Color", currentColor);

			// Color.Lerp clamps t at 1, so this matches once the full fade time has passed.
			if (currentColor == endColor) {
				shouldFade = false;
				startTime = 0f;
				endTime = 0f;
				t = 0f;
				gameObject.SetActive(false);
			}
		}
	}
}
