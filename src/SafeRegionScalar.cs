/*
 * Shrinks this RectTransform about its centre by scaleFactor, but with scaleFactor at 1 the
 * condition fails and nothing changes.
 */
using UnityEngine;

public class SafeRegionScalar : MonoBehaviour {
    public bool testExtremeSafeRegion = false;
    private float scaleFactor = 1f; 
    void Start () {
        if (scaleFactor < 1)
        {
            var rectTranform = GetComponent<RectTransform>();
            var w = rectTranform.rect.width;
            var h = rectTranform.rect.height;

            // Each edge moves in by half the lost size: a width of 1000 at 0.9 gives an inset of
            // 50 per side.
            float inset = (1 - scaleFactor);

            w = inset * 0.5f * w;
            h = inset * 0.5f * h;
            
            var offsetMax = new Vector2(-w, -h);
            
            var offsetMin = new Vector2(w, h);

            rectTranform.offsetMax = offsetMax;
            rectTranform.offsetMin = offsetMin;
        }
    }
}
