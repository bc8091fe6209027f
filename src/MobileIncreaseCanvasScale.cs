/*
 * At start, sets the canvas scaler's reference width to scale, keeping its reference height.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileIncreaseCanvasScale : MonoBehaviour {

	public CanvasScaler scaler;

	public float scale = 500;

	public MobileIncreaseCanvasScale() {

	}
	
	void Start() {
		scaler.referenceResolution = new Vector2(scale, scaler.referenceResolution.y);
	}
}
