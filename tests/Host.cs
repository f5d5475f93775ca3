/*
 * The static constructor walks up from the test binaries until Client.slnx appears, points
 * Application paths at src/Assets and a per-process temp folder, and redirects Console output into
 * a log buffer. Tests then reset through Begin, drive frames with RunUntil and RunFrames, and
 * inspect the captured log, the recorded native calls and the server requests through
 * lock-protected snapshots.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Threading;
using Assets.Plugins;
using com.game.start;
using Microsoft.AspNetCore.Builder;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Does the Unity host's part as the host example does (Android, src/Assets as data, one
/// persistent folder), with the resource-server stand-in in this process behind the proxy.
/// Begin() puts every test on a clean start.
/// </summary>
public static class Host
{
    /// <summary>
    /// Both folders sit under a per-process temp folder, which keeps separate test runs apart.
    /// Begin empties and refills them for each test.
    /// </summary>
    public static readonly string ServerFolder = Folder("server");

    public static readonly string Persistent = Folder("persistent");

    public const string View = "uiroot(Clone)/viewtree/LoadingView(Clone)/center/offset/";

    private static readonly StringBuilder log = new StringBuilder();

    private static readonly List<GameObject> spawned = new List<GameObject>();

    private static WebApplication server;

    private static int port;

    static Host()
    {
        string root = AppContext.BaseDirectory;
        while (!File.Exists(Path.Combine(root, "Client.slnx")))
        {
            root = Path.GetDirectoryName(root);
        }
        Application.platform = RuntimePlatform.Android;
        Application.dataPath = Path.Combine(root, "src", "Assets");
        Application.persistentDataPath = Persistent;
        // The writer is synchronized so that console writes from several threads do not interleave
        // inside the StringWriter.
        Console.SetOut(TextWriter.Synchronized(new StringWriter(log)));
        StartServer();
        // On the first start port is still 0, so the bound port is read back from the server URL
        // and kept. Restarts after StopServer then reuse the same proxy address.
        port = new Uri(server.Urls.First()).Port;
        IWebProxy proxy = new WebProxy("http://127.0.0.1:" + port);
        // Setting both defaults sends HttpClient and WebRequest traffic, whatever its host name,
        // to the in-process server.
        HttpClient.DefaultProxy = proxy;
#pragma warning disable SYSLIB0014
        WebRequest.DefaultWebProxy = proxy;
#pragma warning restore SYSLIB0014
    }

    public static string Log
    {
        get { lock (log) { return log.ToString(); } }
    }

    public static void Begin()
    {
        foreach (GameObject go in spawned)
        {
            UnityEngine.Object.Destroy(go);
        }
        spawned.Clear();
        // This empties the persistent folder but keeps the folder itself, which persistentDataPath
        // points at.
        foreach (string path in Directory.GetFileSystemEntries(Persistent))
        {
            if (Directory.Exists(path)) Directory.Delete(path, true); else File.Delete(path);
        }
        // Server content is rebuilt from scratch, which undoes any patches or deletions made by
        // the previous test.
        Directory.Delete(ServerFolder, true);
        ResourceServer.WriteDefaultContent(ServerFolder);
        if (server == null)
        {
            StartServer();
        }
        lock (log) { log.Clear(); }
        lock (ResourceServer.Requests) { ResourceServer.Requests.Clear(); }
        lock (AndroidJavaObject.calls) { AndroidJavaObject.calls.Clear(); }
        // These lines restore the statics that tests change: Android platform, not quit, LAN
        // reachability, the Tw_gardavex run mode, no loaded main assembly and no forced server
        // version.
        Application.platform = RuntimePlatform.Android;
        Application.hasQuit = false;
        Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
        AppStart.RunMode = SdkRunMode.RunModeTw_gardavex;
        AppStart.MainAssembly = null;
        AppStart.UpdateFinished = false;
        ClientUpdate.ServerAssetVersionForTest = null;
    }

    public static GameObject Spawn(string name)
    {
        GameObject go = new GameObject(name);
        spawned.Add(go);
        return go;
    }

    /// <summary>A new GameObject with AppStart, as the host example starts the client.</summary>
    public static GameObject StartClient()
    {
        GameObject go = Spawn("AppStart");
        go.AddComponent<AppStart>();
        return go;
    }

    public static bool RunUntil(Func<bool> done, int frames = 1000)
    {
        // The condition is checked before each frame and once more after the loop, so the result
        // is true whenever it holds within the frame budget. The 2 ms sleep gives background
        // download threads time to make progress.
        for (int i = 0; i < frames && !done(); i++)
        {
            Player.RunFrame();
            Thread.Sleep(2);
        }
        return done();
    }

    public static void RunFrames(int frames)
    {
        // Because the condition never holds, this runs exactly the given number of frames.
        RunUntil(() => false, frames);
    }

    public static bool MainStarted()
    {
        return Log.Contains("com.game.Main started");
    }

    public static string[] Calls()
    {
        lock (AndroidJavaObject.calls) { return AndroidJavaObject.calls.ToArray(); }
    }

    public static string[] Requests()
    {
        lock (ResourceServer.Requests) { return ResourceServer.Requests.ToArray(); }
    }

    public static void StopServer()
    {
        server.StopAsync().GetAwaiter().GetResult();
        server = null;
    }

    private static void StartServer()
    {
        server = ResourceServer.Start(ServerFolder, port);
    }

    private static string Folder(string name)
    {
        string path = Path.Combine(Path.GetTempPath(), "client-tests-" + Environment.ProcessId, name);
        Directory.CreateDirectory(path);
        return path;
    }
}
