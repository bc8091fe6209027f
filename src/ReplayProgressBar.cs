/*
 * Scales its Image horizontally each frame to the replay progress from ReplayManager, keeping the
 * y and z scale.
 */
using UnityEngine;
using UnityEngine.UI;

public class ReplayProgressBar : MonoBehaviour
{
    Image progressImage;

    void Start()
    {
        progressImage = gameObject.GetComponent<Image>();
    }

    void Update()
    {
        // Used as the x scale unchanged, so 0.5 draws the bar at half its width.
        float progressPCT = ReplayManager.Instance().CurrentReplayProgressPCT();
        Vector3 currentScale = progressImage.rectTransform.localScale;
        progressImage.rectTransform.localScale = new Vector3( progressPCT, currentScale.y, currentScale.z );
    }
}
