/*
 * Shows the input bound to a Rewired action as a joystick glyph sprite or as keyboard key text.
 * OnEnable caches the Image and child Text before calling UpdateGlyph; SetupGlyph finds the
 * action's first element map on a controller and switches which of the two is shown.
 */
using UnityEngine;
using UnityEngine.UI;
using Rewired;

public class ControllerButtonDisplay : MonoBehaviour
{
	public string RewiredActionName;
	private Image displayImage;
	private Text displayText;

	private Controller currentControllerGlyphType;
    private InputAction currentInputAction;

	void OnEnable()
	{
		displayImage = GetComponent<Image>();
		displayText = GetComponentInChildren<Text>();
        UpdateGlyph();
	}

	void Update ()
	{

	}

	void UpdateGlyph()
	{
	}

	void SetupGlyph(Player p, Controller controller, InputAction action)
	{
        if (p == null || controller == null || action == null)
            return;
		
		ActionElementMap am = p.controllers.maps.GetFirstElementMapWithAction(controller, action.id, true);
		
		if (am == null)
			return;

		if (controller.type == ControllerType.Joystick)
		{
			displayText.enabled = false;
			Sprite s = ControllerGlyphs.GetGlyph((controller as Joystick).hardwareTypeGuid, am.elementIdentifierId, am.axisRange);
			if (s == null)
				return;            
            displayImage.sprite = s;
			displayImage.enabled = true;
		}

		if (controller.type == ControllerType.Keyboard)
		{
            displayImage.enabled = false;

            // A keyboard map with no key code returns after hiding the image, leaving the text as
            // it was.
            if (am.keyCode == KeyCode.None )
                return;

			displayText.text = am.keyCode.ToString();
			displayText.enabled = true;
		}
	}
}
