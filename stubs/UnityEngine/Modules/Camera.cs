// Stand-in for Unity's UnityEngine.Camera and Light (headless: data holders, nothing is rendered or lit).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView { get; set; } = 60f;
        public bool orthographic { get; set; }
        public float orthographicSize { get; set; } = 5f;
        public float depth { get; set; }

        // The first enabled camera on an active GameObject tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c && c.enabled && c.gameObject.activeInHierarchy && c.CompareTag("MainCamera"))
                    {
                        return c;
                    }
                }
                return null;
            }
        }

        // Every enabled camera on an active GameObject, in drawing order (lowest depth first).
        public static Camera[] allCameras
        {
            get
            {
                List<Camera> list = new List<Camera>();
                foreach (Camera c in FindObjectsOfType<Camera>())
                {
                    if (c && c.enabled && c.gameObject.activeInHierarchy)
                    {
                        int i = list.Count;
                        while (i > 0 && list[i - 1].depth > c.depth)
                        {
                            i--;
                        }
                        list.Insert(i, c);
                    }
                }
                return list.ToArray();
            }
        }
    }

    public class Light : Behaviour
    {
    }
}
