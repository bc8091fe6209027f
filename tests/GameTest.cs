using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Base of every test: a fresh engine, input, Steam client, data folder and game statics
// (as at the program's start), and the boot scenes registered.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath;

    static List<KeyValuePair<FieldInfo, object>> initialStatics;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dataPath);
        Application.SetPersistentDataPath(dataPath);
        Steamworks.SteamStandIn.Reset();
        Rewired.ReInput.ResetStandIn();
        EngineLoop.ClearScenes();
        EngineLoop.Reset();
        RestoreStatics();
        Scenes.Register();
    }

    public virtual void Dispose()
    {
        EngineLoop.Reset();
        try { Directory.Delete(dataPath, true); } catch (IOException) { }
    }

    // Boots the game as the program does, up to the first scene with the save loaded.
    protected void Boot()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(Scenes.BOOT);
        Assert.True(EngineLoop.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().buildIndex == (int)Platform.SceneIndex.FLAGS_INITIAL_STARTUP, 10f));
    }

    // Stops the program and starts it again on the same data folder; Steam keeps what it holds.
    protected void Restart()
    {
        EngineLoop.Reset();
        RestoreStatics();
        Boot();
    }

    // The game keeps state in statics; each test starts from the values they had before the first test.
    static void RestoreStatics()
    {
        if (initialStatics == null)
        {
            initialStatics = new List<KeyValuePair<FieldInfo, object>>();
            foreach (Type type in typeof(EntryPoint).Assembly.GetTypes())
            {
                if (type.ContainsGenericParameters) continue;
                RuntimeHelpers.RunClassConstructor(type.TypeHandle);
                foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (!field.IsLiteral) initialStatics.Add(new KeyValuePair<FieldInfo, object>(field, Copy(field.GetValue(null))));
                }
            }
        }
        foreach (KeyValuePair<FieldInfo, object> saved in initialStatics)
        {
            object current = saved.Key.GetValue(null);
            if (!saved.Key.IsInitOnly) saved.Key.SetValue(null, Copy(saved.Value));
            else if (current is Array array) Array.Copy((Array)saved.Value, array, array.Length);
            else if (current is IDictionary dictionary) { dictionary.Clear(); foreach (DictionaryEntry e in (IDictionary)saved.Value) dictionary[e.Key] = e.Value; }
            else if (current is IList list) { list.Clear(); foreach (object o in (IList)saved.Value) list.Add(o); }
        }
    }

    static object Copy(object value)
    {
        if (value is Array array) return array.Clone();
        if (value is IDictionary || value is IList) return Activator.CreateInstance(value.GetType(), value);
        return value;
    }
}
