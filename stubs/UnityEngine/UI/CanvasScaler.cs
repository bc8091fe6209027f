// Stand-in for Unity's UnityEngine.UI.CanvasScaler (headless: holds the scaling settings).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode
        {
            ConstantPixelSize = 0,
            ScaleWithScreenSize = 1,
            ConstantPhysicalSize = 2
        }

        /// <summary>
        /// Only stored; Unity's scaler applies these to the canvas.
        /// </summary>
        public ScaleMode uiScaleMode { get; set; } = ScaleMode.ConstantPixelSize;
        public Vector2 referenceResolution { get; set; } = new Vector2(800f, 600f);
        public float matchWidthOrHeight { get; set; }
        public float scaleFactor { get; set; } = 1f;
    }
}
