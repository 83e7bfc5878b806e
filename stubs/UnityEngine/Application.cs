// Plain stand-in for the Unity engine (Application, Resources, WWW, Time, Input, Screen, Debug, Random, JsonUtility,
// attributes and plain assets): paths are settable statics, files are read from disk, time advances with EngineLoop.RunFrame.
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace UnityEngine
{
    public static class Application
    {
        static string _streamingAssetsPath;

        public static string dataPath { get; set; } = "Assets";
        public static string persistentDataPath { get; set; } = "PersistentData";

        public static string streamingAssetsPath
        {
            get { return _streamingAssetsPath ?? dataPath + "/StreamingAssets"; }
            set { _streamingAssetsPath = value; }
        }

        public static int targetFrameRate { get; set; } = -1;

        // Raised by Quit(); the launcher ends the run there.
        public static event Action quitting;

        // The level is loaded at the end of the current frame, as in Unity (see EngineLoop.SceneLoader).
        public static void LoadLevel(int index)
        {
            EngineLoop.pendingLevel = index;
        }

        public static void Quit()
        {
            if (quitting != null)
            {
                quitting();
            }
        }
    }

    public static class Time
    {
        internal const float frameStep = 1f / 60f;
        internal const float fixedStep = 0.02f;
        internal static float frameDelta = frameStep;
        internal static bool inFixed;
        static float _timeScale = 1f;

        public static float time { get; internal set; }
        public static float realtimeSinceStartup { get; internal set; }
        public static float unscaledDeltaTime { get; internal set; } = frameStep;
        internal static int frameCount;

        public static float deltaTime
        {
            get { return inFixed ? fixedStep : frameDelta; }
        }

        public static float timeScale
        {
            get { return _timeScale; }
            set { _timeScale = Math.Max(0f, value); }
        }

        internal static void Reset()
        {
            time = 0f;
            realtimeSinceStartup = 0f;
            unscaledDeltaTime = frameStep;
            frameDelta = frameStep;
            frameCount = 0;
            _timeScale = 1f;
            inFixed = false;
        }
    }

    public enum KeyCode
    {
        None = 0,
        Escape = 27,
        P = 112
    }

    public static class Input
    {
        static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();
        static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
        static readonly HashSet<int> mouseButtons = new HashSet<int>();

        // Stand-in only: settable (no touches here).
        public static int touchCount { get; set; }

        // Stand-in only: settable (screen pixels, origin bottom-left).
        public static Vector3 mousePosition { get; set; }

        public static bool GetKeyDown(KeyCode key)
        {
            return down.Contains(key);
        }

        public static bool GetMouseButton(int button)
        {
            return mouseButtons.Contains(button);
        }

        // Stand-in only: holds a mouse button down (true) or lets it go (false).
        public static void SetMouseButton(int button, bool held)
        {
            if (held)
            {
                mouseButtons.Add(button);
            }
            else
            {
                mouseButtons.Remove(button);
            }
        }

        // Stand-in only: the key is down during the next frame.
        public static void PressKey(KeyCode key)
        {
            pressed.Add(key);
        }

        internal static void BeginFrame()
        {
            down.UnionWith(pressed);
            pressed.Clear();
        }

        internal static void EndFrame()
        {
            down.Clear();
        }

        internal static void Reset()
        {
            pressed.Clear();
            down.Clear();
            mouseButtons.Clear();
            touchCount = 0;
            mousePosition = Vector3.zero;
        }
    }

    public sealed class Screen
    {
        /// <summary>
        /// Screen size is a fixed 1920 by 1080 that callers may set, unlike Unity, where width and
        /// height are read-only and follow the real window.
        /// </summary>
        public static int width { get; set; } = 1920;
        public static int height { get; set; } = 1080;
        public static int sleepTimeout { get; set; }
    }

    public static class SystemInfo
    {
        // The machine's name stands for the device; the tests set another device's.
        public static string deviceUniqueIdentifier { get; set; } = Environment.MachineName;
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            Console.Out.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            Console.Out.WriteLine("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Console.Out.WriteLine("Error: " + message);
        }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which shows the line in the Scene view.
        /// </summary>
        public static void DrawLine(Vector3 start, Vector3 end, Color color)
        {
        }
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        /// <summary>
        /// Draws nothing in this stub, unlike Unity, which draws the wire sphere in the Scene view
        /// during gizmo drawing.
        /// </summary>
        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public static class Random
    {
        static int _seed = Environment.TickCount;
        static System.Random rng = new System.Random(_seed);

        public static int seed
        {
            get { return _seed; }
            set { InitState(value); }
        }

        public static void InitState(int seed)
        {
            _seed = seed;
            rng = new System.Random(seed);
        }

        public static float Range(float min, float max)
        {
            // NextDouble is always below 1, so max itself never comes back, unlike Unity, whose
            // float Range includes both ends.
            return min + (max - min) * (float)rng.NextDouble();
        }

        public static int Range(int min, int max)
        {
            return max <= min ? min : rng.Next(min, max);
        }

        public static float RandomRange(float min, float max)
        {
            return Range(min, max);
        }
    }

    // Unity's field rules on System.Text.Json: public or [SerializeField] fields, no properties.
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions compact = Options(false);
        static readonly JsonSerializerOptions pretty = Options(true);

        static JsonSerializerOptions Options(bool indented)
        {
            DefaultJsonTypeInfoResolver resolver = new DefaultJsonTypeInfoResolver();
            resolver.Modifiers.Add(UnityFields);
            return new JsonSerializerOptions
            {
                IncludeFields = true,
                WriteIndented = indented,
                AllowTrailingCommas = true,
                ReadCommentHandling = JsonCommentHandling.Skip,
                TypeInfoResolver = resolver
            };
        }

        static void UnityFields(JsonTypeInfo info)
        {
            if (info.Kind != JsonTypeInfoKind.Object)
            {
                return;
            }
            info.Properties.Clear();
            List<Type> chain = new List<Type>();
            for (Type t = info.Type; t != null && t != typeof(object); t = t.BaseType)
            {
                chain.Insert(0, t);
            }
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if ((f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && !f.IsDefined(typeof(NonSerializedAttribute), false) && !f.IsInitOnly)
                    {
                        FieldInfo field = f;
                        JsonPropertyInfo p = info.CreateJsonPropertyInfo(f.FieldType, f.Name);
                        p.Get = o => field.GetValue(o);
                        p.Set = (o, v) => field.SetValue(o, v);
                        info.Properties.Add(p);
                    }
                }
            }
        }

        public static string ToJson(object obj, bool prettyPrint)
        {
            return obj == null ? "" : JsonSerializer.Serialize(obj, obj.GetType(), prettyPrint ? pretty : compact);
        }

        public static T FromJson<T>(string json)
        {
            return string.IsNullOrEmpty(json) ? default(T) : JsonSerializer.Deserialize<T>(json, compact);
        }
    }

    public static class Resources
    {
        // Reads dataPath/Resources/path.*: a sprite, clip or controller is a blank placeholder; a prefab (GameObject)
        // is null unless a placeholder file stands for it.
        public static Object Load(string path)
        {
            return Load(path, typeof(Object));
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path, typeof(T)) as T;
        }

        public static Object Load(string path, Type systemTypeInstance)
        {
            string file = FindFile(path);
            if (file != null && file.EndsWith(".prefab") && (systemTypeInstance == typeof(Object) || systemTypeInstance == typeof(GameObject)))
            {
                return Placeholder(file);
            }
            if (systemTypeInstance == typeof(Object) || typeof(GameObject).IsAssignableFrom(systemTypeInstance) || typeof(Component).IsAssignableFrom(systemTypeInstance) || systemTypeInstance.IsAbstract)
            {
                return null;
            }
            Object asset = (Object)Activator.CreateInstance(systemTypeInstance, true);
            asset.name = Path.GetFileName(path);
            return asset;
        }

        // A blank placeholder for missing art that is a prefab: a file NAME.prefab listing the engine
        // components it holds, one a line. The asset itself stays out of the scene; Instantiate copies it.
        static GameObject Placeholder(string file)
        {
            GameObject asset = new GameObject(Path.GetFileNameWithoutExtension(file), false);
            foreach (string line in File.ReadAllLines(file))
            {
                if (line.Trim().Length > 0)
                {
                    asset.AddComponent(typeof(GameObject).Assembly.GetType("UnityEngine." + line.Trim(), true));
                }
            }
            return asset;
        }

        static string FindFile(string path)
        {
            string full = Path.Combine(Application.dataPath, "Resources", path);
            string dir = Path.GetDirectoryName(full);
            if (!Directory.Exists(dir))
            {
                return null;
            }
            foreach (string file in Directory.GetFiles(dir, Path.GetFileName(full) + ".*"))
            {
                if (Path.GetFileNameWithoutExtension(file) == Path.GetFileName(full) && !file.EndsWith(".meta"))
                {
                    return file;
                }
            }
            return null;
        }
    }

    // Reads a local path or file:// URL at once (isDone is true when the constructor returns).
    public class WWW : CustomYieldInstruction, IDisposable
    {
        readonly byte[] _bytes = new byte[0];

        public WWW(string url)
        {
            string path = url.StartsWith("file://") ? url.Substring(7) : url;
            while (path.StartsWith("//"))
            {
                path = path.Substring(1);
            }
            if (path.Length > 2 && path[0] == '/' && path[2] == ':')
            {
                path = path.Substring(1);
            }
            // A missing file just leaves bytes empty and text blank, and this stub has no error
            // field, whereas Unity's WWW reports the failure through error.
            if (File.Exists(path))
            {
                _bytes = File.ReadAllBytes(path);
            }
        }

        public byte[] bytes
        {
            get { return _bytes; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(_bytes); }
        }

        public bool isDone
        {
            get { return true; }
        }

        public override bool keepWaiting
        {
            get { return false; }
        }

        public void Dispose()
        {
        }
    }

    public sealed class Sprite : Object
    {
    }

    public sealed class Font : Object
    {
    }

    // A blank clip: it lasts no time.
    public sealed class AudioClip : Object
    {
        public float length
        {
            get { return 0f; }
        }
    }

    public sealed class AnimationClip : Object
    {
    }

    public class RuntimeAnimatorController : Object
    {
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
    public class TooltipAttribute : Attribute
    {
        public TooltipAttribute(string tooltip)
        {
        }
    }
}
