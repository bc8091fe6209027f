// Stand-in for Unity's UnityEngine.Screen, Resolution, QualitySettings, Graphics and GraphicsTier (headless desktop player: one 1920x1080 screen).
namespace UnityEngine
{
    /// <summary>
    /// Screen holds one size, 1920x1080 until SetResolution changes it; quality level and graphics
    /// tier are plain stored values.
    /// </summary>
    public struct Resolution
    {
        public int width { get; set; }
        public int height { get; set; }
        public int refreshRate { get; set; }

        public override string ToString()
        {
            return width + " x " + height + " @ " + refreshRate + "Hz";
        }
    }

    public static class Screen
    {
        static int w = 1920;
        static int h = 1080;

        public static int width { get { return w; } }
        public static int height { get { return h; } }
        // 96 on the desktop; a test may set what a device reports (0 when it does not know).
        public static float dpi { get; set; } = 96f;
        public static bool fullScreen { get; set; } = true;

        public static Resolution currentResolution
        {
            get { return new Resolution { width = w, height = h, refreshRate = 60 }; }
        }

        // The modes the desktop offers, smallest first, as Unity lists them.
        public static Resolution[] resolutions
        {
            get
            {
                return new Resolution[]
                {
                    new Resolution { width = 1280, height = 720, refreshRate = 60 },
                    new Resolution { width = 1600, height = 900, refreshRate = 60 },
                    new Resolution { width = 1920, height = 1080, refreshRate = 60 },
                    new Resolution { width = 2560, height = 1440, refreshRate = 60 }
                };
            }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            SetResolution(width, height, fullscreen, 0);
        }

        public static void SetResolution(int width, int height, bool fullscreen, int preferredRefreshRate)
        {
            // Unity switches resolution only once the frame ends, but here the new size shows at
            // once, and the refresh rate argument is ignored.
            if (width > 0 && height > 0)
            {
                w = width;
                h = height;
            }
            fullScreen = fullscreen;
        }
    }

    public static class QualitySettings
    {
        static int level = 2;

        public static int vSyncCount { get; set; } = 1;

        public static int GetQualityLevel()
        {
            return level;
        }

        public static void SetQualityLevel(int index)
        {
            SetQualityLevel(index, true);
        }

        public static void SetQualityLevel(int index, bool applyExpensiveChanges)
        {
            level = index;
        }
    }

    public enum GraphicsTier
    {
        Tier1 = 0,
        Tier2 = 1,
        Tier3 = 2
    }

    public sealed class Graphics
    {
        // A desktop player runs on the top tier.
        public static GraphicsTier activeTier { get; set; } = GraphicsTier.Tier3;
    }
}
