// Stand-in for Unity's UnityEngine.Renderer, MeshRenderer, SpriteRenderer and TrailRenderer (headless: they hold materials and colours, nothing is drawn).
namespace UnityEngine
{
    public class Renderer : Component
    {
        Material[] shared = new Material[0];

        public bool enabled { get; set; } = true;

        public Material sharedMaterial
        {
            get { return shared.Length > 0 ? shared[0] : null; }
            set
            {
                Material[] m = shared.Length > 0 ? (Material[])shared.Clone() : new Material[1];
                m[0] = value;
                shared = m;
            }
        }

        public Material[] sharedMaterials
        {
            get { return (Material[])shared.Clone(); }
            set { shared = value == null ? new Material[0] : (Material[])value.Clone(); }
        }

        // As in Unity, reading .material / .materials gives this renderer its own copies, named
        // "<name> (Instance)", so changing them leaves the shared material alone.
        public Material material
        {
            get
            {
                Material[] m = materials;
                return m.Length > 0 ? m[0] : null;
            }
            set { sharedMaterial = value; }
        }

        public Material[] materials
        {
            get
            {
                Material[] m = shared.Length > 0 ? (Material[])shared.Clone() : new Material[] { new Material { name = "Default-Material" } };
                for (int i = 0; i < m.Length; i++)
                {
                    if (m[i] != null && !ReferenceEquals(m[i].owner, this))
                    {
                        Material copy = new Material(m[i]);
                        copy.name = m[i].name + " (Instance)";
                        copy.owner = this;
                        m[i] = copy;
                    }
                }
                shared = m;
                return (Material[])m.Clone();
            }
            set { sharedMaterials = value; }
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public sealed class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;
    }

    public sealed class TrailRenderer : Renderer
    {
    }
}
