// Stand-in for Unity's player loop (headless): object registry, lifecycle messages, frames, destroys, Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public static partial class EngineLoop
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
        internal static int suspend;
        static readonly List<Object> pendingDestroys = new List<Object>();
        static readonly List<KeyValuePair<Object, double>> timedDestroys = new List<KeyValuePair<Object, double>>();
        static readonly List<Invocation> invokes = new List<Invocation>();
        static bool quitSent;

        class Invocation
        {
            public MonoBehaviour owner;
            public string method;
            public double due;
        }

        // ---- Frames ----

        public static void Step(float seconds = 1f / 60f)
        {
            // A frame happens only when Step is called; nothing advances frames on its own the way
            // Unity's player loop does.
            Time.BeginFrame(seconds);
            RunStarts();
            double fdt = Time.fixedDeltaTime;
            // Each fixed step runs only FixedUpdate and WaitForFixedUpdate resumptions; no physics
            // simulation or collision and trigger messages follow them, as they would in Unity.
            while (fdt > 0 && Time.s_FixedTime + fdt <= Time.s_Time + 1e-7)
            {
                Time.s_FixedTime += fdt;
                Time.s_InFixedStep = true;
                CallAll(Msg.FixedUpdate);
                ResumeCoroutines(Resume.Fixed);
                Time.s_InFixedStep = false;
            }
            CallAll(Msg.Update);
            RunInvokes();
            ResumeCoroutines(Resume.AfterUpdate);
            CallAll(Msg.LateUpdate);
            GUI.Labels.Clear();
            // OnGUI is called once per frame here, whereas Unity calls it at least twice per
            // frame, for the Layout and Repaint events, and again for each input event.
            CallAll(Msg.OnGUI);
            ResumeCoroutines(Resume.EndOfFrame);
            ProcessDestroys();
            ProcessLoads();
        }

        // Whole steps, the last one shortened if seconds is not a multiple of step.
        public static void Run(float seconds, float step = 1f / 60f)
        {
            int whole = (int)Math.Floor(seconds / step + 1e-4);
            for (int i = 0; i < whole; i++)
            {
                Step(step);
            }
            float rest = seconds - whole * step;
            if (rest > step * 1e-3f)
            {
                Step(rest);
            }
        }

        public static bool RunUntil(Func<bool> done, float maxSeconds, float step = 1f / 60f)
        {
            int frames = (int)Math.Ceiling(maxSeconds / step - 1e-4);
            for (int i = 0; i < frames; i++)
            {
                if (done())
                {
                    return true;
                }
                Step(step);
            }
            return done();
        }

        public static void Reset()
        {
            // Objects are only flagged destroyed, with no OnDisable or OnDestroy sent, whereas
            // unloading a scene in Unity sends both to the behaviours in it.
            foreach (GameObject go in objects)
            {
                MarkDestroyed(go);
            }
            objects.Clear();
            behaviours.Clear();
            coroutines.Clear();
            invokes.Clear();
            pendingDestroys.Clear();
            timedDestroys.Clear();
            pendingLoads.Clear();
            suspend = 0;
            quitSent = false;
            Time.Reset();
            Input.Reset();
            Screen.dpi = 96f;
            Debug.Lines.Clear();
            Resources.Reset();
            Application.QuitRequested = false;
            activeScene = MakeScene(0);
            SceneManagement.SceneManager.DropDestroyedHandlers();
            PlayerPrefs.Reload();
        }

        // ---- Lifecycle ----

        enum Msg
        {
            Awake,
            OnEnable,
            Start,
            FixedUpdate,
            Update,
            LateUpdate,
            OnDisable,
            OnDestroy,
            OnApplicationQuit,
            OnGUI,
            Count
        }

        static readonly Dictionary<Type, MethodInfo[]> lifecycle = new Dictionary<Type, MethodInfo[]>();

        static MethodInfo[] Lifecycle(Type type)
        {
            MethodInfo[] found;
            if (!lifecycle.TryGetValue(type, out found))
            {
                found = new MethodInfo[(int)Msg.Count];
                for (int i = 0; i < found.Length; i++)
                {
                    found[i] = FindMethod(type, ((Msg)i).ToString(), m => m.GetParameters().Length == 0);
                }
                lifecycle[type] = found;
            }
            return found;
        }

        // Most derived method of that name (any visibility) declared below MonoBehaviour.
        static MethodInfo FindMethod(Type type, string name, Func<MethodInfo, bool> accept)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(flags))
                {
                    if (m.Name == name && !m.IsGenericMethodDefinition && accept(m))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        // A message receiver: one parameter taking the value if a value is given, else none (or one).
        internal static MethodInfo FindMessage(Type type, string name, object value)
        {
            Func<MethodInfo, bool> one = m =>
            {
                ParameterInfo[] p = m.GetParameters();
                return p.Length == 1 && (value == null || p[0].ParameterType.IsInstanceOfType(value));
            };
            Func<MethodInfo, bool> none = m => m.GetParameters().Length == 0;
            return value != null
                ? FindMethod(type, name, one) ?? FindMethod(type, name, none)
                : FindMethod(type, name, none) ?? FindMethod(type, name, one);
        }

        // Calls a script method the way the engine does: an exception is logged, not thrown.
        internal static object Invoke(MonoBehaviour target, MethodInfo m, object[] args)
        {
            try
            {
                return m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e, target);
                return null;
            }
        }

        static void Call(MonoBehaviour b, Msg msg)
        {
            MethodInfo m = Lifecycle(b.GetType())[(int)msg];
            if (m != null)
            {
                object r = Invoke(b, m, null);
                if (msg == Msg.Start && r is IEnumerator && !b.m_Destroyed)
                {
                    b.StartCoroutine((IEnumerator)r);
                }
            }
        }

        static void CallAll(Msg msg)
        {
            // Behaviours are called in list order; Unity's Script Execution Order settings have no
            // counterpart here.
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (b.m_Started && b.m_EnabledCalled && !b.m_Destroyed)
                {
                    Call(b, msg);
                }
            }
        }

        static void RunStarts()
        {
            for (int pass = 0; pass < 10; pass++)
            {
                bool any = false;
                foreach (MonoBehaviour b in behaviours.ToArray())
                {
                    if (!b.m_Started && b.m_EnabledCalled && !b.m_Destroyed)
                    {
                        any = true;
                        b.m_Started = true;
                        Call(b, Msg.Start);
                    }
                }
                if (!any)
                {
                    return;
                }
            }
        }

        // Brings one behaviour's Awake/OnEnable/OnDisable state in line with its object's activity.
        internal static void Refresh(MonoBehaviour b)
        {
            if (suspend > 0 || b.m_Destroyed || b.m_GameObject.m_IsAsset)
            {
                return;
            }
            bool active = b.m_GameObject.activeInHierarchy;
            if (active && !b.m_Awoken)
            {
                b.m_Awoken = true;
                Call(b, Msg.Awake);
                active = b.m_GameObject.activeInHierarchy && !b.m_Destroyed;
            }
            bool on = active && b.m_Enabled;
            if (on && !b.m_EnabledCalled)
            {
                b.m_EnabledCalled = true;
                Call(b, Msg.OnEnable);
            }
            else if (!on && b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                Call(b, Msg.OnDisable);
            }
            if (!active)
            {
                StopCoroutines(b, c => true);
            }
        }

        internal static void Sweep(Transform root = null)
        {
            if (suspend > 0)
            {
                return;
            }
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                // A change under one object wakes only that object's hierarchy.
                if (root == null || b.m_GameObject.m_Transform.IsChildOf(root))
                {
                    Refresh(b);
                }
            }
        }

        internal static void SendQuit()
        {
            if (quitSent)
            {
                return;
            }
            quitSent = true;
            foreach (MonoBehaviour b in behaviours.ToArray())
            {
                if (!b.m_Destroyed && b.m_GameObject.activeInHierarchy)
                {
                    Call(b, Msg.OnApplicationQuit);
                }
            }
        }

        // ---- Invoke ----

        internal static void AddInvoke(MonoBehaviour owner, string method, float delay)
        {
            invokes.Add(new Invocation { owner = owner, method = method, due = Time.s_Time + delay });
        }

        internal static void CancelInvokes(MonoBehaviour owner, string method)
        {
            invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
        }

        static void RunInvokes()
        {
            foreach (Invocation i in invokes.ToArray())
            {
                if (i.due > Time.s_Time || !invokes.Remove(i) || i.owner.m_Destroyed)
                {
                    continue;
                }
                MethodInfo m = FindMethod(i.owner.GetType(), i.method, x => x.GetParameters().Length == 0);
                if (m == null)
                {
                    Debug.LogError("Trying to Invoke method: " + i.owner.GetType().Name + "." + i.method + " couldn't be called.");
                }
                else
                {
                    Invoke(i.owner, m, null);
                }
            }
        }

        // ---- Destroy ----

        internal static void Destroy(Object obj, float delay)
        {
            if (obj == null)
            {
                return;
            }
            if (delay > 0f)
            {
                timedDestroys.Add(new KeyValuePair<Object, double>(obj, Time.s_Time + delay));
            }
            else if (!pendingDestroys.Contains(obj))
            {
                pendingDestroys.Add(obj);
            }
        }

        static void ProcessDestroys()
        {
            foreach (KeyValuePair<Object, double> t in timedDestroys.ToArray())
            {
                if (t.Value <= Time.s_Time)
                {
                    timedDestroys.Remove(t);
                    Destroy(t.Key, 0f);
                }
            }
            while (pendingDestroys.Count > 0)
            {
                Object o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (obj == null)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Destroying the transform component is not allowed.");
                return;
            }
            GameObject go = obj as GameObject;
            if (go == null)
            {
                Component c = obj as Component;
                if (c != null)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null)
                    {
                        EndBehaviour(b);
                        behaviours.Remove(b);
                    }
                    c.m_GameObject.m_Components.Remove(c);
                }
                obj.m_Destroyed = true;
                return;
            }
            List<Transform> tree = go.transform.SelfAndDescendants();
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (Transform t in tree)
            {
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    if (c is MonoBehaviour)
                    {
                        all.Add((MonoBehaviour)c);
                    }
                }
            }
            foreach (MonoBehaviour b in all)
            {
                if (b.m_EnabledCalled && !b.m_Destroyed)
                {
                    b.m_EnabledCalled = false;
                    Call(b, Msg.OnDisable);
                }
            }
            foreach (MonoBehaviour b in all)
            {
                EndBehaviour(b);
            }
            if (go.transform.m_Parent != null)
            {
                go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            foreach (Transform t in tree)
            {
                objects.Remove(t.m_GameObject);
                MarkDestroyed(t.m_GameObject);
            }
            behaviours.RemoveAll(b => b.m_Destroyed);
        }

        static void EndBehaviour(MonoBehaviour b)
        {
            if (b.m_Destroyed)
            {
                return;
            }
            if (b.m_EnabledCalled)
            {
                b.m_EnabledCalled = false;
                Call(b, Msg.OnDisable);
            }
            if (b.m_Awoken)
            {
                Call(b, Msg.OnDestroy);
            }
            b.m_Destroyed = true;
            StopCoroutines(b, c => true);
            CancelInvokes(b, null);
        }

        static void MarkDestroyed(GameObject go)
        {
            go.m_Destroyed = true;
            foreach (Component c in go.m_Components)
            {
                c.m_Destroyed = true;
            }
        }

        // Takes a hierarchy out of the scene: it becomes an asset (a prefab) with no lifecycle.
        internal static void MakeAsset(GameObject go)
        {
            if (go.transform.m_Parent != null)
            {
                go.transform.m_Parent.m_Children.Remove(go.transform);
                go.transform.m_Parent = null;
            }
            foreach (Transform t in go.transform.SelfAndDescendants())
            {
                t.m_GameObject.m_IsAsset = true;
                objects.Remove(t.m_GameObject);
                foreach (Component c in t.m_GameObject.m_Components)
                {
                    MonoBehaviour b = c as MonoBehaviour;
                    if (b != null)
                    {
                        behaviours.Remove(b);
                        StopCoroutines(b, x => true);
                        CancelInvokes(b, null);
                    }
                }
            }
        }

        // ---- Instantiate ----

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            if (original == null)
            {
                throw new ArgumentException("The Object you want to instantiate is null.");
            }
            GameObject source = original as GameObject;
            if (source == null && original is Component)
            {
                source = ((Component)original).gameObject;
            }
            if (source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject root;
            suspend++;
            try
            {
                root = CopyTree(source, null, map);
                root.name = source.name + "(Clone)";
                root.transform.localPosition = place ? position : source.transform.position;
                root.transform.localRotation = place ? rotation : source.transform.rotation;
                foreach (KeyValuePair<Object, Object> pair in map)
                {
                    if (pair.Key is Component && pair.Key.GetType() != typeof(Transform))
                    {
                        CopyFields((Component)pair.Key, (Component)pair.Value, map);
                    }
                }
            }
            finally
            {
                suspend--;
            }
            Sweep();
            return original is GameObject ? root : map[original];
        }

        static GameObject CopyTree(GameObject source, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(source.name);
            go.m_ActiveSelf = source.m_ActiveSelf;
            go.tag = source.tag;
            go.layer = source.layer;
            map[source] = go;
            if (source.transform is RectTransform)
            {
                go.transform.ReplaceWith(new RectTransform());
            }
            go.transform.CopyPose(source.transform);
            if (parent != null)
            {
                go.transform.m_Parent = parent;
                parent.m_Children.Add(go.transform);
                go.m_Persistent = parent.m_GameObject.m_Persistent;
            }
            map[source.transform] = go.transform;
            foreach (Component c in source.m_Components)
            {
                if (!(c is Transform))
                {
                    Component copy = go.AddComponent(c.GetType());
                    Behaviour b = copy as Behaviour;
                    if (b != null)
                    {
                        b.m_Enabled = ((Behaviour)c).m_Enabled;
                    }
                    map[c] = copy;
                }
            }
            foreach (Transform child in source.transform.m_Children)
            {
                CopyTree(child.m_GameObject, go.transform, map);
            }
            return go;
        }

        static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

        /// <summary>
        /// Every instance field declared below the engine base types is copied, private and
        /// non-serialized ones too, with only delegate fields left out; Unity's Instantiate copies
        /// serialized fields only, so there the others keep the values the new component was
        /// created with.
        /// </summary>
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(flags))
                {
                    if (!typeof(Delegate).IsAssignableFrom(f.FieldType))
                    {
                        f.SetValue(to, CopyValue(f.GetValue(from), map));
                    }
                }
            }
        }

        // References into the copied hierarchy point at the copies; arrays and lists are new ones.
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (!ReferenceEquals(o, null))
            {
                Object copy;
                return map.TryGetValue(o, out copy) ? copy : o;
            }
            Array a = value as Array;
            if (a != null)
            {
                Array copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length && copy.Rank == 1; i++)
                {
                    copy.SetValue(CopyValue(copy.GetValue(i), map), i);
                }
                return copy;
            }
            if (value != null && value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                IList list = (IList)Activator.CreateInstance(value.GetType());
                foreach (object item in (IList)value)
                {
                    list.Add(CopyValue(item, map));
                }
                return list;
            }
            // Any other reference, such as an instance of a serializable class or a dictionary,
            // ends up shared by original and clone, whereas Unity's serialization gives the clone
            // its own copy of a serializable class instance.
            return value;
        }
    }
}
