// Stand-in for Unity's UnityEngine.Resources and TextAsset (files beside the binaries, registered prefabs, blank art).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        byte[] m_Bytes;

        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            m_Bytes = Encoding.UTF8.GetBytes(text ?? "");
        }

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get
            {
                int bom = m_Bytes.Length >= 3 && m_Bytes[0] == 0xEF && m_Bytes[1] == 0xBB && m_Bytes[2] == 0xBF ? 3 : 0;
                return Encoding.UTF8.GetString(m_Bytes, bom, m_Bytes.Length - bom);
            }
        }

        public override string ToString()
        {
            return text;
        }
    }

    public static class Resources
    {
        static readonly Dictionary<string, Object> s_Registered = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);
        static readonly Dictionary<string, Object> s_Loaded = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

        // Stand-in API: what Resources.Load returns for that path (a prefab GameObject leaves the scene).
        public static void Register(string path, Object asset)
        {
            GameObject go = asset as GameObject;
            if (go != null)
            {
                EngineLoop.MakeAsset(go);
            }
            s_Registered[path] = asset;
        }

        internal static void Reset()
        {
            foreach (Object o in s_Registered.Values)
            {
                if (!ReferenceEquals(o, null))
                {
                    o.m_Destroyed = true;
                }
            }
            s_Registered.Clear();
            s_Loaded.Clear();
        }

        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            Type type = systemTypeInstance ?? typeof(Object);
            Object found;
            if (s_Registered.TryGetValue(path, out found) && found != null)
            {
                if (type.IsInstanceOfType(found))
                {
                    return found;
                }
                if (found is GameObject && typeof(Component).IsAssignableFrom(type))
                {
                    return ((GameObject)found).GetComponent(type);
                }
            }
            string key = type.FullName + ":" + path;
            if (s_Loaded.TryGetValue(key, out found))
            {
                return found;
            }
            found = null;
            if (type.IsAssignableFrom(typeof(TextAsset)))
            {
                string file = FindFile(path);
                if (file != null)
                {
                    found = new TextAsset(File.ReadAllBytes(file));
                }
            }
            // A path with no asset still gives a new blank instance when the type is a concrete,
            // non-component Object type other than Object and GameObject; Unity returns null in
            // that case. The instance is named after the last part of the path and cached for
            // later loads of the same type and path.
            if (found == null && typeof(Object).IsAssignableFrom(type) && type != typeof(Object) && type != typeof(GameObject)
                && !typeof(Component).IsAssignableFrom(type) && !type.IsAbstract)
            {
                try
                {
                    found = (Object)Activator.CreateInstance(type, true);
                }
                catch (MissingMethodException)
                {
                    return null;
                }
            }
            if (found != null)
            {
                found.name = Path.GetFileName(path);
                s_Loaded[key] = found;
            }
            return found;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            string wanted = Path.GetFileName(full);
            string[] files = Directory.GetFiles(dir);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                if (string.Equals(Path.GetFileNameWithoutExtension(file), wanted, StringComparison.OrdinalIgnoreCase) && !file.EndsWith(".meta"))
                {
                    return file;
                }
            }
            return null;
        }

        // Every scene object of that type, inactive ones included.
        public static Object[] FindObjectsOfTypeAll(Type type)
        {
            // Only scene objects are returned. Unity's FindObjectsOfTypeAll also returns loaded
            // assets such as prefabs.
            return Object.FindSceneObjects(type, true);
        }

        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return Array.ConvertAll(FindObjectsOfTypeAll(typeof(T)), o => (T)o);
        }

        public static AsyncOperation UnloadUnusedAssets()
        {
            // Nothing is unloaded here, and the operation comes back already done. Unity's
            // operation completes over later frames.
            return new AsyncOperation { m_Progress = 1f, m_IsDone = true };
        }
    }
}
