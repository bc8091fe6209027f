// Stand-in for Unity's UnityEngine.TextMesh and the old GUIText / GUITexture elements (headless: they hold what would be drawn).
namespace UnityEngine
{
    [RequireComponent(typeof(MeshRenderer))]
    public sealed class TextMesh : Component
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
        public Font font { get; set; }
        public int fontSize { get; set; }
        public float characterSize { get; set; } = 1f;
        public TextAnchor anchor { get; set; } = TextAnchor.UpperLeft;
        public TextAlignment alignment { get; set; } = TextAlignment.Left;
    }

    public sealed class GUIText : Behaviour
    {
    }

    public sealed class GUITexture : Behaviour
    {
    }
}
