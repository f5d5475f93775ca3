// Host example: does the Unity player's part for the client start-up, on the engine stand-in:
// Android platform, the shipped src/Assets as data, a persistent-data folder, AppStart on a new
// GameObject, then frames until the application quits, the main code has started, or a limit.
// The stand-ins print the log and the native calls.
using System;
using System.IO;
using System.Threading;
using com.game.start;
using UnityEngine;

public static class Program
{
    public static void Main(string[] args)
    {
        Application.platform = RuntimePlatform.Android;
        Application.dataPath = Path.GetFullPath(args.Length > 0 ? args[0] : "src/Assets");
        Application.persistentDataPath = Path.GetFullPath(args.Length > 1 ? args[1] : Path.Combine(Path.GetTempPath(), "client-persistent"));
        Directory.CreateDirectory(Application.persistentDataPath);
        new GameObject("AppStart").AddComponent<AppStart>();
        for (int frame = 0; frame < 1000 && !Application.hasQuit; frame++)
        {
            Player.RunFrame();
            if (AppStart.MainAssembly != null)
            {
                Player.RunFrame();
                break;
            }
            Thread.Sleep(10);
        }
    }
}
