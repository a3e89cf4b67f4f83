// Stand-in for Unity's core services: math types, Time, Input, Random, Debug, Application,
// SystemInfo, PlayerPrefs (kept in a file under persistentDataPath), JsonUtility, WWW (a real fetch,
// redirected by the setting UNITY_WWW_HOST), textures, sprites and the inspector attributes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 MoveTowards(Vector2 current, Vector2 target, float maxDistanceDelta)
        {
            float dx = target.x - current.x, dy = target.y - current.y, distance = (float)Math.Sqrt(dx * dx + dy * dy);
            if (distance <= maxDistanceDelta || distance == 0) return target;
            return new Vector2(current.x + dx / distance * maxDistanceDelta, current.y + dy / distance * maxDistanceDelta);
        }
        public static bool operator ==(Vector2 a, Vector2 b) { float dx = a.x - b.x, dy = a.y - b.y; return dx * dx + dy * dy < 1e-10f; }
        public static bool operator !=(Vector2 a, Vector2 b) { return !(a == b); }
        public static implicit operator Vector2(Vector3 v) { return new Vector2(v.x, v.y); }
        public override bool Equals(object other) { return other is Vector2 && this == (Vector2)other; }
        public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode(); }
        public override string ToString() { return "(" + x + ", " + y + ")"; }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y) : this(x, y, 0) { }
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 zero { get { return new Vector3(); } }
    }

    public struct Quaternion
    {
        public float x, y, z, w;
        public static Quaternion identity { get { return new Quaternion { w = 1 }; } }
    }

    public struct Rect
    {
        public float x, y, width, height;
        public Rect(float x, float y, float width, float height) { this.x = x; this.y = y; this.width = width; this.height = height; }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        /// <summary>
        /// Fixed at Engine.step, 0.1 seconds per frame, where Unity measures the real frame time.
        /// </summary>
        public static float deltaTime { get { return Engine.step; } }
        public static int frameCount { get; internal set; }
    }

    public enum KeyCode { Escape }

    public static class Input
    {
        // There is no keyboard here, so no key is ever pressed.
        public static bool GetKeyDown(KeyCode key) { return false; }
    }

    public static class Random
    {
        static System.Random generator = new System.Random();
        public static void InitState(int seed) { generator = new System.Random(seed); }
        public static int Range(int minInclusive, int maxExclusive) { return maxExclusive <= minInclusive ? minInclusive : generator.Next(minInclusive, maxExclusive); }
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
        public static void LogException(Exception exception) { Console.WriteLine("Exception: " + exception); }
    }

    public enum RuntimePlatform { LinuxPlayer, Android, IPhonePlayer }
    public enum DeviceType { Unknown, Handheld, Console, Desktop }

    public static class Application
    {
        // Set by the host, as a device would.
        public static string identifier { get; set; } = "com.example.game";
        public static string persistentDataPath { get; set; } = Path.Combine(Path.GetTempPath(), "unity-standin");
        public static RuntimePlatform platform { get; set; }
        /// <summary>
        /// Only logs the URL; Unity opens it in the browser.
        /// </summary>
        public static void OpenURL(string url) { Debug.Log("Application.OpenURL " + url); }
    }

    public static class SystemInfo
    {
        public static DeviceType deviceType { get; set; } = DeviceType.Desktop;
    }

    public static class PlayerPrefs
    {
        class Store
        {
            public Dictionary<string, string> strings = new Dictionary<string, string>();
            public Dictionary<string, int> ints = new Dictionary<string, int>();
        }
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        static Store store;
        static string storePath;

        static Store Data
        {
            get
            {
                string path = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                if (path != storePath)
                {
                    storePath = path;
                    store = File.Exists(path) ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path), options) : new Store();
                }
                return store;
            }
        }
        static void Save()
        {
            Directory.CreateDirectory(Path.GetDirectoryName(storePath));
            File.WriteAllText(storePath, JsonSerializer.Serialize(store, options));
        }

        public static string GetString(string key, string defaultValue = "") { string v; return Data.strings.TryGetValue(key, out v) ? v : defaultValue; }
        public static int GetInt(string key, int defaultValue = 0) { int v; return Data.ints.TryGetValue(key, out v) ? v : defaultValue; }
        /// <summary>
        /// Every Set writes the file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or quitting.
        /// </summary>
        public static void SetString(string key, string value) { Data.strings[key] = value; Save(); }
        public static void SetInt(string key, int value) { Data.ints[key] = value; Save(); }
        public static void DeleteAll() { Data.strings.Clear(); Data.ints.Clear(); Save(); }
    }

    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        /// <summary>
        /// Uses System.Text.Json, which also writes public properties and skips private
        /// [SerializeField] fields, unlike Unity's JsonUtility.
        /// </summary>
        public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
        public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
    }

    /// <summary>
    /// Fetches its URL at once. UNITY_WWW_HOST, when set, replaces the URL's scheme and host:
    /// file:///folder reads the file at the URL's path there (query dropped, a path ending in "/"
    /// reads index.html), http://127.0.0.1:PORT asks a server on this machine.
    /// </summary>
    public class WWW
    {
        static readonly HttpClient client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
        public string url { get; private set; }
        public string text { get; private set; }
        public string error { get; private set; }
        public byte[] bytes { get; private set; }
        public int bytesDownloaded { get { return bytes.Length; } }
        /// <summary>
        /// The fetch finishes inside the constructor, blocking the caller, so isDone is always
        /// true; Unity's WWW downloads in the background.
        /// </summary>
        public bool isDone { get { return true; } }

        public WWW(string url)
        {
            this.url = url;
            Debug.Log("WWW " + url);
            string host = Environment.GetEnvironmentVariable("UNITY_WWW_HOST");
            try
            {
                Uri uri = new Uri(url);
                if (!string.IsNullOrEmpty(host) && host.StartsWith("file:"))
                {
                    string path = new Uri(host).LocalPath.TrimEnd('/') + Uri.UnescapeDataString(uri.AbsolutePath);
                    bytes = File.ReadAllBytes(path.EndsWith("/") ? path + "index.html" : path);
                }
                else
                {
                    string target = string.IsNullOrEmpty(host) ? url : host.TrimEnd('/') + uri.PathAndQuery;
                    HttpResponseMessage response = client.GetAsync(target).Result;
                    response.EnsureSuccessStatusCode();
                    bytes = response.Content.ReadAsByteArrayAsync().Result;
                }
                text = Encoding.UTF8.GetString(bytes);
            }
            catch (Exception e)
            {
                error = e.GetBaseException().Message;
                bytes = new byte[0];
                text = "";
            }
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        readonly string scene;
        readonly int startFrame = Time.frameCount;
        bool reported;
        internal AsyncOperation(string scene) { this.scene = scene; }
        public bool isDone
        {
            get
            {
                // No scene is loaded: isDone turns true from the frame after creation and only
                // logs the scene name.
                if (Time.frameCount <= startFrame) return false;
                if (!reported) Debug.Log("SceneManager loaded scene " + scene);
                reported = true;
                return true;
            }
        }
    }

    public class Texture : Object
    {
        public int width { get; protected set; }
        public int height { get; protected set; }
    }

    public enum TextureFormat { ARGB32 }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height, TextureFormat format, bool mipChain) { this.width = width; this.height = height; }

        /// <summary>Takes the size from a PNG header; the pixels are not decoded.</summary>
        public bool LoadImage(byte[] data)
        {
            // Only PNG data is read; JPG data gives false here, while Unity's LoadImage also
            // accepts JPG.
            if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
            width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
            height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
            return true;
        }
    }

    public class Sprite : Object
    {
        public Texture2D texture { get; private set; }
        /// <summary>
        /// rect and pivot are ignored; Unity builds the sprite from that part of the texture.
        /// </summary>
        public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture }; }
    }

    [AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
    public class SpaceAttribute : Attribute { public SpaceAttribute(float height) { } }
    public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
    public class HideInInspector : Attribute { }
    public class SerializeField : Attribute { }
}
