// Stand-in for the Unity engine (UnityEngine core object model): a headless replacement, not Unity.
// CONTRACT SKELETON: the core helper replaces this file with the full core; members below keep their signatures.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Object
    {
        public string name { get; set; }
        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null); }
        public static void Destroy(Object obj) { }
        public static void Destroy(Object obj, float t) { }
        public static void DontDestroyOnLoad(Object target) { }
        public static T Instantiate<T>(T original) where T : Object { return original; }
        public static T FindObjectOfType<T>() where T : Object { return null; }
        public int GetInstanceID() { return 0; }
    }

    public class GameObject : Object
    {
        public GameObject() { }
        public GameObject(string name) { this.name = name; }
        public Transform transform { get { return null; } }
        public string tag { get; set; }
        public int layer { get; set; }
        public bool activeSelf { get { return true; } }
        public bool activeInHierarchy { get { return true; } }
        public void SetActive(bool value) { }
        public T AddComponent<T>() where T : Component { return null; }
        public T GetComponent<T>() { return default(T); }
        public bool CompareTag(string tag) { return this.tag == tag; }
        public static GameObject Find(string name) { return null; }
        public void SendMessage(string methodName, object value = null) { }
    }

    public class Component : Object
    {
        public GameObject gameObject { get { return null; } }
        public Transform transform { get { return null; } }
        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
        public T GetComponent<T>() { return default(T); }
        public T[] GetComponentsInChildren<T>() { return new T[0]; }
        public bool CompareTag(string tag) { return gameObject.CompareTag(tag); }
        public void SendMessage(string methodName, object value = null) { }
    }

    public class Behaviour : Component
    {
        public bool enabled { get; set; }
        public bool isActiveAndEnabled { get { return enabled; } }
    }

    public class MonoBehaviour : Behaviour
    {
        public Coroutine StartCoroutine(IEnumerator routine) { return null; }
        public void StopCoroutine(Coroutine routine) { }
        public void StopAllCoroutines() { }
        public void Invoke(string methodName, float time) { }
        public static void print(object message) { }
    }

    public sealed class Coroutine : YieldInstruction { }
    public class YieldInstruction { }

    public class Transform : Component, IEnumerable
    {
        public Transform parent { get; set; }
        public int childCount { get { return 0; } }
        public Transform GetChild(int index) { return null; }
        public Transform Find(string n) { return null; }
        public void SetParent(Transform p) { }
        public IEnumerator GetEnumerator() { yield break; }
    }

    public static class Application
    {
        public static string persistentDataPath { get { return "."; } }
        public static void Quit() { }
    }

    public static class Debug
    {
        public static void Log(object message) { System.Console.WriteLine(message); }
        public static void Log(object message, Object context) { System.Console.WriteLine(message); }
        public static void LogWarning(object message) { System.Console.WriteLine(message); }
        public static void LogWarning(object message, Object context) { System.Console.WriteLine(message); }
        public static void LogError(object message) { System.Console.WriteLine(message); }
        public static void LogError(object message, Object context) { System.Console.WriteLine(message); }
    }

    public static class Time
    {
        public static float deltaTime { get { return 0.02f; } }
        public static float time { get { return 0f; } }
    }
}
