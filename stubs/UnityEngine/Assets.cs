// Stand-in for the Unity engine (not the engine itself): Resources, asset bundles and WWW.
// An asset file is a text asset (its bytes), unless its first line is "#prefab": then each line
// after it is one object of a hierarchy, two spaces of indent per level, its name ('!' before it:
// inactive) and the type names of its components, e.g. "    silder UISlider".
// WWW reads file paths, file:// and http:// (through HttpClient, so the http_proxy setting applies);
// it is done when constructed.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;

namespace UnityEngine
{
    public static class Resources
    {
        /// <summary>Loads the file under dataPath/Resources whose name without extension is the path.</summary>
        public static Object Load(string path)
        {
            string folder = Path.Combine(Application.dataPath, "Resources", Path.GetDirectoryName(path));
            string[] files = Directory.GetFiles(folder, Path.GetFileName(path) + ".*");
            return files.Length == 0 ? null : AssetBundle.Read(File.ReadAllBytes(files[0]));
        }

        public static void UnloadUnusedAssets()
        {
        }
    }

    public class TextAsset : Object
    {
        public TextAsset(byte[] bytes)
        {
            this.bytes = bytes;
        }

        public byte[] bytes { get; private set; }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }
    }

    public class AssetBundle : Object
    {
        private const string PrefabHeader = "#prefab";

        internal AssetBundle(byte[] bytes)
        {
            mainAsset = Read(bytes);
        }

        public Object mainAsset { get; private set; }

        public Object Load(string name, Type type)
        {
            GameObject root = mainAsset as GameObject;
            Transform found = root == null ? null : root.name == name ? root.transform : root.transform.Find(name);
            return found == null ? null : found.gameObject;
        }

        public void Unload(bool unloadAllLoadedObjects)
        {
        }

        internal static Object Read(byte[] bytes)
        {
            string text = Encoding.UTF8.GetString(bytes);
            if (!text.StartsWith(PrefabHeader, StringComparison.Ordinal))
            {
                return new TextAsset(bytes);
            }
            List<Transform> path = new List<Transform>();
            foreach (string line in text.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (line == PrefabHeader || words.Length == 0)
                {
                    continue;
                }
                int depth = (line.Length - line.TrimStart(' ').Length) / 2;
                GameObject go = new GameObject(words[0].TrimStart('!'), false);
                go.SetActive(!words[0].StartsWith("!", StringComparison.Ordinal));
                for (int i = 1; i < words.Length; i++)
                {
                    go.AddComponent(ComponentType(words[i]));
                }
                path.RemoveRange(depth, path.Count - depth);
                go.transform.parent = depth == 0 ? null : path[depth - 1];
                path.Add(go.transform);
            }
            return path[0].gameObject;
        }

        private static Type ComponentType(string name)
        {
            foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type type = assembly.GetType(name) ?? assembly.GetType("UnityEngine." + name);
                if (type != null && type.IsSubclassOf(typeof(Component)))
                {
                    return type;
                }
            }
            throw new TypeLoadException("No component type " + name);
        }
    }

    public class WWW : IDisposable
    {
        private AssetBundle _assetBundle;

        public WWW(string url)
        {
            try
            {
                if (url.StartsWith("http://", StringComparison.Ordinal) || url.StartsWith("https://", StringComparison.Ordinal))
                {
                    using (HttpClient client = new HttpClient())
                    using (HttpResponseMessage response = client.GetAsync(url).GetAwaiter().GetResult())
                    {
                        if (response.IsSuccessStatusCode)
                        {
                            bytes = response.Content.ReadAsByteArrayAsync().GetAwaiter().GetResult();
                        }
                        else
                        {
                            error = (int)response.StatusCode + " " + response.ReasonPhrase;
                        }
                    }
                }
                else
                {
                    string path = url.StartsWith("file://", StringComparison.Ordinal) ? url.Substring("file://".Length) : url;
                    while (path.StartsWith("//", StringComparison.Ordinal))
                    {
                        path = path.Substring(1);
                    }
                    bytes = File.ReadAllBytes(path);
                }
            }
            catch (Exception e)
            {
                error = e.Message;
            }
        }

        public string error { get; private set; }

        public byte[] bytes { get; private set; }

        public float progress
        {
            get { return 1f; }
        }

        public AssetBundle assetBundle
        {
            get
            {
                if (_assetBundle == null && bytes != null)
                {
                    _assetBundle = new AssetBundle(bytes);
                }
                return _assetBundle;
            }
        }

        public void Dispose()
        {
        }
    }
}
