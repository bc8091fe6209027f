// The start: runs the game headless on the engine stand-in from the boot scene, for a bounded time.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static int Main(string[] args)
    {
        float seconds = 10f;
        for (int i = 0; i < args.Length - 1; i++)
        {
            if (args[i] == "--seconds")
            {
                seconds = float.Parse(args[i + 1], System.Globalization.CultureInfo.InvariantCulture);
            }
        }
        Scenes.Register();
        SceneManager.LoadScene(Scenes.BOOT);
        EngineLoop.RunUntil(() => Application.QuitRequested, seconds);
        Console.WriteLine("Stopped at scene " + SceneManager.GetActiveScene().buildIndex + " after " + Time.unscaledTime.ToString("0.0") + " s.");
        return 0;
    }
}
