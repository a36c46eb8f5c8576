// Stand-in for the Unity engine (UnityEngine): Resources, PlayerPrefs, WWW, JsonUtility, Debug,
// Application, Input and the inspector attributes, with only the members that the game's scripts
// call. Resources.Register and Input.SetAxis are host-facing members that Unity does not have.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;

namespace UnityEngine
{
    public static class Resources
    {
        static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
        static readonly Dictionary<(Type, string), Object> assets = new Dictionary<(Type, string), Object>();

        /// <summary>
        /// A TextAsset is read from the Resources folder beside the build; a GameObject is a prefab
        /// registered by the host; any other asset is missing art, a blank placeholder named after
        /// the path. The same path gives the same asset.
        /// </summary>
        public static T Load<T>(string path) where T : Object
        {
            if (typeof(T) == typeof(GameObject)) return prefabs.TryGetValue(path, out GameObject prefab) ? (T)(Object)prefab : null;
            if (!assets.TryGetValue((typeof(T), path), out Object asset))
            {
                if (typeof(T) == typeof(TextAsset))
                {
                    string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
                    string file = Directory.Exists(folder) ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
                    if (file == null) return null;
                    asset = new TextAsset(File.ReadAllText(file));
                }
                else
                {
                    asset = (Object)Activator.CreateInstance(typeof(T), true);
                }
                asset.name = path;
                assets[(typeof(T), path)] = asset;
            }
            return (T)asset;
        }

        /// <summary>Host-facing: registers a prefab under its Resources path. A prefab never runs itself.</summary>
        public static GameObject Register(string path, GameObject prefab)
        {
            prefab.isAsset = true;
            prefabs[path] = prefab;
            return prefab;
        }
    }

    /// <summary>Kept in a JSON file: the PLAYERPREFS_PATH setting, or PlayerPrefs.json in the working folder.</summary>
    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, int> ints = new Dictionary<string, int>();
            public Dictionary<string, float> floats = new Dictionary<string, float>();
            public Dictionary<string, string> strings = new Dictionary<string, string>();
        }

        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true };
        static Store store;

        static string FilePath
        {
            get
            {
                string path = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH");
                return string.IsNullOrEmpty(path) ? "PlayerPrefs.json" : path;
            }
        }

        static Store Values
        {
            get
            {
                if (store == null) store = File.Exists(FilePath) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(FilePath), options) : new Store();
                return store;
            }
        }

        public static bool HasKey(string key)
        {
            return Values.ints.ContainsKey(key) || Values.floats.ContainsKey(key) || Values.strings.ContainsKey(key);
        }

        public static int GetInt(string key) { return Values.ints.TryGetValue(key, out int value) ? value : 0; }
        public static float GetFloat(string key) { return Values.floats.TryGetValue(key, out float value) ? value : 0; }
        public static string GetString(string key) { return Values.strings.TryGetValue(key, out string value) ? value : string.Empty; }

        public static void SetInt(string key, int value) { Remove(key); Values.ints[key] = value; Save(); }
        public static void SetFloat(string key, float value) { Remove(key); Values.floats[key] = value; Save(); }
        public static void SetString(string key, string value) { Remove(key); Values.strings[key] = value; Save(); }

        static void Remove(string key)
        {
            Values.ints.Remove(key);
            Values.floats.Remove(key);
            Values.strings.Remove(key);
        }

        public static void Save()
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(FilePath));
            Directory.CreateDirectory(folder);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values, options));
        }
    }

    /// <summary>A real HTTP GET through HttpClient, which honours the http_proxy setting.</summary>
    public class WWW
    {
        readonly Task<string> request;

        public WWW(string url)
        {
            request = Get(url);
        }

        static async Task<string> Get(string url)
        {
            using (HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) })
            {
                return await client.GetStringAsync(url);
            }
        }

        internal void Wait()
        {
            ((IAsyncResult)request).AsyncWaitHandle.WaitOne();
        }

        /// <summary>The body, or empty when the request failed.</summary>
        public string text
        {
            get
            {
                Wait();
                return request.Status == TaskStatus.RanToCompletion ? request.Result : string.Empty;
            }
        }
    }

    /// <summary>Reads public fields, as Unity does.</summary>
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };

        public static T FromJson<T>(string json)
        {
            return JsonSerializer.Deserialize<T>(json, options);
        }
    }

    /// <summary>Writes to standard error.</summary>
    public static class Debug
    {
        public static void Log(object message) { Console.Error.WriteLine(message); }
        public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.Error.WriteLine("Exception: " + exception); }
    }

    public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

    public static class Application
    {
        public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
    }

    public static class Input
    {
        static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string axisName) { return axes.TryGetValue(axisName, out float value) ? value : 0; }

        /// <summary>No mouse button is ever pressed; drags reach IDragHandler from the host.</summary>
        public static bool GetMouseButtonDown(int button) { return false; }

        /// <summary>Host-facing: sets an axis, such as the mouse delta of a drag.</summary>
        public static void SetAxis(string axisName, float value) { axes[axisName] = value; }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public sealed class SpaceAttribute : Attribute
    {
        public SpaceAttribute(float height)
        {
        }
    }
}
