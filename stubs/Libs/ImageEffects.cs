// Stand-in for the camera image effects (SSAO Pro, Standard Assets Bloom and BlurOptimized, Chromatica): settings holders; nothing is rendered.
using UnityEngine;

public class SSAOPro : MonoBehaviour
{
    public enum SampleCount { VeryLow, Low, Medium, High, Ultra }
    public enum BlurMode { None, Gaussian, Bilateral }

    public SampleCount Samples = SampleCount.Medium;
    public BlurMode Blur = BlurMode.None;
    public int Downsampling = 1;
    public float CutoffDistance = 150f;
}

public class ChromaticaBase : MonoBehaviour
{
}

namespace UnityStandardAssets.ImageEffects
{
    public class Bloom : MonoBehaviour
    {
    }

    public class BlurOptimized : MonoBehaviour
    {
    }
}
