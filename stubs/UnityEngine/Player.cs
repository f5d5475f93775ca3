// Stand-in for the Unity engine (not the engine itself): the player loop, application, platform
// and math members the client calls. Player.RunFrame is the one call a host makes to run a frame.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>Runs the frames: Start and Update of each enabled behaviour, then the waiting coroutines.</summary>
    public static class Player
    {
        private class Routine
        {
            public MonoBehaviour owner;
            public IEnumerator body;
            public int frame;
        }

        private static readonly List<Routine> routines = new List<Routine>();

        private static int frameCount;

        internal static void StartCoroutine(MonoBehaviour owner, IEnumerator body)
        {
            Step(new Routine { owner = owner, body = body });
        }

        /// <summary>Runs a coroutine to its next yield; whatever it yields waits one frame.</summary>
        private static void Step(Routine routine)
        {
            try
            {
                if (routine.body.MoveNext())
                {
                    routine.frame = frameCount;
                    routines.Add(routine);
                }
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public static void RunFrame()
        {
            frameCount++;
            foreach (GameObject go in GameObject.scene.ToArray())
            {
                foreach (Component component in go.components.ToArray())
                {
                    Behaviour behaviour = component as Behaviour;
                    if (behaviour == null || !behaviour.enabled || !go.inScene || !go.activeInHierarchy)
                    {
                        continue;
                    }
                    try
                    {
                        component.Wake();
                        if (!component.started)
                        {
                            component.started = true;
                            component.Invoke("Start", null);
                        }
                        component.Invoke("Update", null);
                    }
                    catch (Exception e)
                    {
                        Debug.LogError(e);
                    }
                }
            }
            Routine[] waiting = routines.ToArray();
            routines.Clear();
            foreach (Routine routine in waiting)
            {
                if (routine.frame == frameCount)
                {
                    routines.Add(routine);
                }
                else if (routine.owner.gameObject.inScene)
                {
                    Step(routine);
                }
            }
        }
    }

    public enum RuntimePlatform
    {
        OSXEditor = 0,
        WindowsPlayer = 2,
        WindowsEditor = 7,
        IPhonePlayer = 8,
        Android = 11,
        LinuxPlayer = 13,
    }

    public enum NetworkReachability
    {
        NotReachable,
        ReachableViaCarrierDataNetwork,
        ReachableViaLocalAreaNetwork,
    }

    /// <summary>The host sets the platform, the paths and the reachability; Quit only marks hasQuit.</summary>
    public static class Application
    {
        public static RuntimePlatform platform { get; set; } = RuntimePlatform.LinuxPlayer;

        public static string dataPath { get; set; }

        public static string streamingAssetsPath
        {
            get { return dataPath + "/StreamingAssets"; }
        }

        public static string persistentDataPath { get; set; }

        public static NetworkReachability internetReachability { get; set; } = NetworkReachability.ReachableViaLocalAreaNetwork;

        public static int targetFrameRate { get; set; } = -1;

        public static bool hasQuit { get; set; }

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            hasQuit = true;
        }

        public static void OpenURL(string url)
        {
            Debug.Log("Application.OpenURL " + url);
        }
    }

    public static class Screen
    {
        public static int sleepTimeout { get; set; }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.WriteLine("Error: " + message);
        }
    }

    public enum KeyCode
    {
        Escape = 27,
    }

    /// <summary>There is no device here: no key is ever pressed.</summary>
    public static class Input
    {
        public static bool GetKeyDown(KeyCode key)
        {
            return false;
        }
    }

    public static class Time
    {
        public static float deltaTime
        {
            get { return 1f / 30f; }
        }
    }

    public static class Random
    {
        private static readonly System.Random random = new System.Random();

        public static int Range(int min, int max)
        {
            return random.Next(min, max);
        }

        public static float Range(float min, float max)
        {
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public static class Mathf
    {
        public static float Round(float f)
        {
            return (float)Math.Round(f);
        }
    }

    public struct LayerMask
    {
        private static readonly string[] layers = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI" };

        public static int NameToLayer(string layerName)
        {
            return Array.IndexOf(layers, layerName);
        }
    }

    public struct Vector3
    {
        public float x;
        public float y;
        public float z;

        public Vector3(float x, float y, float z)
        {
            this.x = x;
            this.y = y;
            this.z = z;
        }

        public static Vector3 one
        {
            get { return new Vector3(1f, 1f, 1f); }
        }

        public static Vector3 operator +(Vector3 a, Vector3 b)
        {
            return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z);
        }

        public override string ToString()
        {
            return "(" + x + ", " + y + ", " + z + ")";
        }
    }

    public struct Quaternion
    {
        public float x;
        public float y;
        public float z;
        public float w;

        public static Quaternion identity
        {
            get { return new Quaternion { w = 1f }; }
        }
    }

    /// <summary>
    /// Stand-in for the Android activity (a device and its sign-in/billing SDK are not rebuilt):
    /// each Call is recorded in calls and printed; nothing answers, so no login or payment happens.
    /// </summary>
    public class AndroidJavaObject
    {
        public static readonly List<string> calls = new List<string>();

        private readonly string className;

        public AndroidJavaObject(string className)
        {
            this.className = className;
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)(object)new AndroidJavaObject(className + "." + fieldName);
        }

        public void Call(string methodName, params object[] args)
        {
            string call = methodName + "(" + string.Join(", ", args) + ")";
            lock (calls)
            {
                calls.Add(call);
            }
            Debug.Log("[android] " + className + "." + call);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
