// Stand-in for the Unity engine (not Unity's code): maths, time, input, screen, camera, rendering parts,
// resources, saved preferences and web requests, with only the members the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Threading.Tasks;

namespace UnityEngine
{
    public struct Vector2
    {
        public float x, y;
        public Vector2(float x, float y) { this.x = x; this.y = y; }
        public static Vector2 operator +(Vector2 a, Vector2 b) { return new Vector2(a.x + b.x, a.y + b.y); }
        public static Vector2 operator /(Vector2 a, float d) { return new Vector2(a.x / d, a.y / d); }
    }

    public struct Vector3
    {
        public float x, y, z;
        public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
        public static Vector3 operator +(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
        public static Vector3 operator -(Vector3 a, Vector3 b) { return new Vector3(a.x - b.x, a.y - b.y, a.z - b.z); }
        public static Vector3 operator /(Vector3 a, float d) { return new Vector3(a.x / d, a.y / d, a.z / d); }
        public override string ToString() { return string.Format("({0:F2}, {1:F2}, {2:F2})", x, y, z); }
    }

    public struct Vector4
    {
        public float x, y, z, w;
    }

    public struct Color
    {
        public float r, g, b, a;
        public Color(float r, float g, float b, float a = 1) { this.r = r; this.g = g; this.b = b; this.a = a; }
        public static Color white { get { return new Color(1, 1, 1); } }

        public static Color Lerp(Color from, Color to, float t)
        {
            t = Math.Clamp(t, 0, 1);
            return new Color(from.r + (to.r - from.r) * t, from.g + (to.g - from.g) * t, from.b + (to.b - from.b) * t, from.a + (to.a - from.a) * t);
        }

        public override string ToString() { return string.Format("RGBA({0:F3}, {1:F3}, {2:F3}, {3:F3})", r, g, b, a); }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public static class Time
    {
        public static float time, deltaTime, unscaledTime, unscaledDeltaTime;
        public static float timeScale = 1;
    }

    public static class Debug
    {
        public static void Log(object message) { Console.WriteLine(message); }
        public static void LogWarning(object message) { Console.WriteLine("Warning: " + message); }
        public static void LogError(object message) { Console.WriteLine("Error: " + message); }
    }

    public enum RuntimePlatform { OSXEditor, WindowsEditor, IPhonePlayer, Android }

    public static class Application
    {
        /// <summary>The game runs here as it does on the phone.</summary>
        public static RuntimePlatform platform = RuntimePlatform.Android;

        public static void Quit()
        {
            Debug.Log("Application.Quit");
            // Nothing ends here but the frame loop: the calling code goes on, and Host.Run stops
            // before its next frame.
            Host.HasQuit = true;
        }
    }

    public static class Screen
    {
        public static int width = 640;
        public static int height = 1136;
        public static int sleepTimeout;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public enum KeyCode { None, Escape }

    public static class Input
    {
        public static bool multiTouchEnabled = true;
        public static Vector3 mousePosition;
        internal static bool down, up;
        internal static readonly HashSet<KeyCode> keys = new HashSet<KeyCode>();

        public static bool GetMouseButtonDown(int button) { return button == 0 && down; }
        public static bool GetMouseButtonUp(int button) { return button == 0 && up; }
        public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }

        internal static void NextFrame()
        {
            down = up = false;
            keys.Clear();
        }
    }

    public static class Random
    {
        static readonly System.Random random = new System.Random();

        /// <summary>A float in [min, max).</summary>
        public static float Range(float min, float max)
        {
            // The maximum is never returned, whereas Unity's float Range can return it.
            return min + (float)random.NextDouble() * (max - min);
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>Pixels on the screen for one unit of the world, in the plain mapping below.</summary>
        const float PixelsPerUnit = 50;
        public float depth;
        public Color backgroundColor;

        public static Camera main
        {
            get { return Host.Components().OfType<Camera>().FirstOrDefault(c => c.tag == "MainCamera" && c.enabled); }
        }

        /// <summary>x and y are seen flat from the camera, centred on the screen; z is the distance ahead of it.</summary>
        public Vector3 WorldToScreenPoint(Vector3 p)
        {
            Vector3 c = transform.position;
            return new Vector3((p.x - c.x) * PixelsPerUnit + Screen.width / 2f, (p.y - c.y) * PixelsPerUnit + Screen.height / 2f, p.z - c.z);
        }

        public Vector3 ScreenToWorldPoint(Vector3 s)
        {
            Vector3 c = transform.position;
            return new Vector3((s.x - Screen.width / 2f) / PixelsPerUnit + c.x, (s.y - Screen.height / 2f) / PixelsPerUnit + c.y, s.z + c.z);
        }
    }

    public class Texture : Object { }

    public class Texture2D : Texture
    {
        public int width, height;

        /// <summary>Reads the size from a PNG's header; other data gives an empty texture.</summary>
        internal Texture2D(byte[] png)
        {
            if (png.Length >= 24 && png[1] == 'P' && png[2] == 'N' && png[3] == 'G')
            {
                width = png[16] << 24 | png[17] << 16 | png[18] << 8 | png[19];
                height = png[20] << 24 | png[21] << 16 | png[22] << 8 | png[23];
            }
        }
    }

    public class TextAsset : Object
    {
        public string text;
    }

    public class Material
    {
        public Texture mainTexture;
    }

    public class MeshRenderer : Component
    {
        public Material material = new Material();
    }

    public class TextMesh : Component
    {
        public string text;
    }

    public class Collider : Component { }

    public class Animation : Behaviour
    {
        public string clip;

        public bool Play(string animation)
        {
            clip = animation;
            // Any name counts as played, unlike Unity, which returns false when the clip is not
            // found.
            return true;
        }
    }

    public class Animator : Behaviour { }

    public static class Resources
    {
        /// <summary>A file under the Resources folder beside the program, named without its extension.</summary>
        public static Object Load(string path)
        {
            string dir = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path));
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(path) + ".*").FirstOrDefault() : null;
            if (file == null)
                return null;
            // Only .png files become textures. Any other file, whatever its type, loads as a
            // TextAsset.
            Object asset = file.EndsWith(".png") ? new Texture2D(File.ReadAllBytes(file)) : new TextAsset { text = File.ReadAllText(file) };
            asset.name = Path.GetFileName(path);
            return asset;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    /// <summary>Saved in a file in the working directory, so values last from one start to the next.</summary>
    public static class PlayerPrefs
    {
        public static string path = "PlayerPrefs.txt";
        static Dictionary<string, string> values;

        static Dictionary<string, string> Values
        {
            get
            {
                if (values == null)
                {
                    values = new Dictionary<string, string>();
                    if (File.Exists(path))
                    {
                        foreach (string line in File.ReadAllLines(path))
                        {
                            string[] pair = line.Split('\t');
                            values[pair[0]] = pair[1];
                        }
                    }
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            string value;
            return Values.TryGetValue(key, out value) && int.TryParse(value, out int number) ? number : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            SetString(key, value.ToString());
        }

        public static string GetString(string key, string defaultValue = "")
        {
            string value;
            return Values.TryGetValue(key, out value) ? value : defaultValue;
        }

        public static void SetString(string key, string value)
        {
            Values[key] = value;
            // Each change rewrites the whole file at once, while Unity writes its values to disk
            // on Save or when the application quits.
            Save();
        }

        public static void DeleteAll()
        {
            Values.Clear();
            Save();
        }

        public static void Save()
        {
            File.WriteAllLines(path, Values.Select(p => p.Key + "\t" + p.Value));
        }

        public static IEnumerable<KeyValuePair<string, string>> All()
        {
            return Values;
        }
    }

    public class AsyncOperation
    {
        internal string scene;
        internal Action build;
        public bool allowSceneActivation = true;
        public float progress;
        public bool isDone;
    }

    /// <summary>A real HTTP GET.</summary>
    public class WWW
    {
        readonly Task<byte[]> request;

        public WWW(string url)
        {
            request = Task.Run(async () =>
            {
                using (HttpClient client = new HttpClient())
                {
                    HttpResponseMessage response = await client.GetAsync(url);
                    response.EnsureSuccessStatusCode();
                    return await response.Content.ReadAsByteArrayAsync();
                }
            });
        }

        public bool isDone { get { return request.IsCompleted; } }

        public string error { get { return request.IsFaulted ? request.Exception.InnerException.Message : null; } }

        public string text { get { return error == null ? System.Text.Encoding.UTF8.GetString(request.Result) : ""; } }

        public Texture2D texture { get { return new Texture2D(error == null ? request.Result : new byte[0]); } }
    }
}
