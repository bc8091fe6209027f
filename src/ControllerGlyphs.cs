using UnityEngine;
using Rewired;

/// <summary>
/// Button and axis pictures for joysticks, looked up as the sprite
/// "ControllerGlyphs/&lt;hardware type guid&gt;/&lt;element id&gt;_&lt;axis range&gt;".
/// </summary>
public static class ControllerGlyphs
{
    public static Sprite GetGlyph(System.Guid hardwareTypeGuid, int elementIdentifierId, AxisRange axisRange)
    {
        return Resources.Load<Sprite>("ControllerGlyphs/" + hardwareTypeGuid + "/" + elementIdentifierId + "_" + axisRange);
    }
}
