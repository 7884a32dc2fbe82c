// Stand-in for the Unity engine: logging, time, screen, application, input, saved preferences and
// scene management, all fed and read by the host through EngineHost.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            EngineHost.Write("Log", message);
        }

        public static void LogWarning(object message)
        {
            EngineHost.Write("Warning", message);
        }

        public static void LogError(object message)
        {
            EngineHost.Write("Error", message);
        }

        public static void LogException(Exception exception)
        {
            EngineHost.Exceptions.Add(exception);
            EngineHost.Write("Exception", exception);
        }
    }

    /// <summary>
    /// Virtual time: every frame lasts EngineHost.FrameTime.
    /// </summary>
    public static class Time
    {
        public static float deltaTime
        {
            get { return EngineHost.FrameTime; }
        }

        public static float time
        {
            get { return (float)Engine.s_Time; }
        }
    }

    public static class Screen
    {
        internal static int s_Width = 1080;
        internal static int s_Height = 1920;
        internal static Rect? s_SafeArea;

        public static int width
        {
            get { return s_Width; }
        }

        public static int height
        {
            get { return s_Height; }
        }

        /// <summary>
        /// The whole screen unless the host set a smaller area.
        /// </summary>
        public static Rect safeArea
        {
            get { return s_SafeArea ?? new Rect(0, 0, s_Width, s_Height); }
        }

        public static void SetResolution(int width, int height, bool fullscreen)
        {
            s_Width = width;
            s_Height = height;
        }
    }

    public static class Application
    {
        /// <summary>
        /// The phone's browser or store is a device: the address is printed.
        /// </summary>
        public static void OpenURL(string url)
        {
            EngineHost.Print("OpenURL " + url);
        }
    }

    /// <summary>
    /// Saved preferences, kept in the file EngineHost.PlayerPrefsPath names (in memory only when
    /// it names none; an empty file holds none yet); every change is written through.
    /// </summary>
    public static class PlayerPrefs
    {
        private sealed class Store
        {
            public Dictionary<string, int> Ints { get; set; } = new Dictionary<string, int>();
            public Dictionary<string, string> Strings { get; set; } = new Dictionary<string, string>();
        }

        private static Store s_Store;

        private static Store Data
        {
            get
            {
                if (s_Store == null)
                {
                    string path = EngineHost.PlayerPrefsPath;
                    s_Store = path != null && File.Exists(path) && new FileInfo(path).Length > 0
                        ? JsonSerializer.Deserialize<Store>(File.ReadAllText(path))
                        : new Store();
                }
                return s_Store;
            }
        }

        internal static void Forget()
        {
            s_Store = null;
        }

        public static int GetInt(string key)
        {
            return GetInt(key, 0);
        }

        public static int GetInt(string key, int defaultValue)
        {
            return Data.Ints.TryGetValue(key, out int value) ? value : defaultValue;
        }

        public static string GetString(string key)
        {
            return GetString(key, "");
        }

        public static string GetString(string key, string defaultValue)
        {
            return Data.Strings.TryGetValue(key, out string value) ? value : defaultValue;
        }

        public static void SetInt(string key, int value)
        {
            Remove(key);
            Data.Ints[key] = value;
            Save();
        }

        public static void SetString(string key, string value)
        {
            Remove(key);
            Data.Strings[key] = value;
            Save();
        }

        public static bool HasKey(string key)
        {
            return Data.Ints.ContainsKey(key) || Data.Strings.ContainsKey(key);
        }

        private static void Remove(string key)
        {
            Data.Ints.Remove(key);
            Data.Strings.Remove(key);
        }

        public static void Save()
        {
            string path = EngineHost.PlayerPrefsPath;
            if (path != null)
                File.WriteAllText(path, JsonSerializer.Serialize(Data));
        }
    }

    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48, Alpha1, Alpha2, Alpha3, Alpha4, Alpha5, Alpha6, Alpha7, Alpha8, Alpha9,
        A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276
    }

    /// <summary>
    /// The device's gyroscope; the host sets what it reads.
    /// </summary>
    public class Gyroscope
    {
        public bool enabled { get; set; }
        public Quaternion attitude { get; internal set; } = Quaternion.identity;
        public Vector3 gravity { get; internal set; } = new Vector3(0f, -1f, 0f);
    }

    /// <summary>
    /// Input as the host feeds it: the mouse (or one finger), keys pressed for one frame, the
    /// named buttons of the project's Input Manager, the gyroscope.
    /// </summary>
    public static class Input
    {
        internal static readonly Dictionary<string, KeyCode> s_Buttons = new Dictionary<string, KeyCode>();
        internal static readonly HashSet<KeyCode> s_PendingKeys = new HashSet<KeyCode>();
        private static readonly HashSet<KeyCode> s_KeysDown = new HashSet<KeyCode>();
        internal static bool s_MouseFed;
        internal static Vector3 s_MousePosition;
        private static bool s_MouseHeld;
        private static bool s_MouseDown;
        private static bool s_MouseUp;
        internal static Gyroscope s_Gyro = new Gyroscope();

        internal static void BeginFrame()
        {
            s_KeysDown.Clear();
            s_KeysDown.UnionWith(s_PendingKeys);
            s_PendingKeys.Clear();
            s_MouseDown = s_MouseFed && !s_MouseHeld;
            s_MouseUp = !s_MouseFed && s_MouseHeld;
            s_MouseHeld = s_MouseFed;
        }

        internal static void Reset()
        {
            s_PendingKeys.Clear();
            s_KeysDown.Clear();
            s_MouseFed = s_MouseHeld = s_MouseDown = s_MouseUp = false;
            s_MousePosition = Vector3.zero;
            s_Gyro = new Gyroscope();
        }

        public static Vector3 mousePosition
        {
            get { return s_MousePosition; }
        }

        public static bool GetMouseButtonDown(int button)
        {
            return button == 0 && s_MouseDown;
        }

        public static bool GetMouseButton(int button)
        {
            return button == 0 && s_MouseHeld;
        }

        public static bool GetMouseButtonUp(int button)
        {
            return button == 0 && s_MouseUp;
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return s_KeysDown.Contains(key);
        }

        /// <summary>
        /// A button of the Input Manager; one that is not set up throws, as in Unity.
        /// </summary>
        public static bool GetButtonDown(string buttonName)
        {
            if (!s_Buttons.TryGetValue(buttonName, out KeyCode key))
                throw new ArgumentException("Input Button " + buttonName + " is not setup.\n To change the input settings use: Edit -> Settings -> Input");
            return s_KeysDown.Contains(key);
        }

        public static Gyroscope gyro
        {
            get { return s_Gyro; }
        }
    }

    /// <summary>
    /// 2D hit tests against the box colliders of the scene.
    /// </summary>
    public static class Physics2D
    {
        public const int DefaultRaycastLayers = ~(1 << 2);

        /// <summary>
        /// A zero direction tests the point itself; the first enabled collider on an active object
        /// of the mask's layers that holds the point is hit.
        /// </summary>
        public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers)
        {
            foreach (GameObject go in Engine.s_Objects.ToArray())
            {
                if (go.m_Destroyed || !go.activeInHierarchy || (layerMask & (1 << go.layer)) == 0)
                    continue;
                foreach (BoxCollider2D box in go.GetComponents<BoxCollider2D>())
                {
                    if (box.enabled && box.OverlapPoint(origin))
                        return new RaycastHit2D { collider = box };
                }
            }
            return new RaycastHit2D();
        }
    }

    public struct RaycastHit2D
    {
        public Collider2D collider;

        public static implicit operator bool(RaycastHit2D hit)
        {
            return hit.collider != null;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public Scene(string name)
        {
            this.name = name;
        }

        public string name { get; }
    }

    public enum LoadSceneMode
    {
        Single,
        Additive
    }

    /// <summary>
    /// Scenes are built by the builders the host registers with EngineHost.RegisterScene.
    /// </summary>
    public static class SceneManager
    {
        internal static Scene s_ActiveScene;

        public static event UnityAction<Scene, LoadSceneMode> sceneLoaded;

        internal static void RaiseSceneLoaded()
        {
            sceneLoaded?.Invoke(s_ActiveScene, LoadSceneMode.Single);
        }

        internal static void Reset()
        {
            sceneLoaded = null;
            s_ActiveScene = default(Scene);
        }

        /// <summary>
        /// Loads at the end of the frame.
        /// </summary>
        public static void LoadScene(string sceneName)
        {
            Engine.s_PendingScene = sceneName;
        }

        /// <summary>
        /// Progress rises a quarter a frame up to 0.9; the scene loads once allowSceneActivation
        /// is true.
        /// </summary>
        public static AsyncOperation LoadSceneAsync(string sceneName)
        {
            return new SceneLoadOperation(sceneName);
        }

        private sealed class SceneLoadOperation : AsyncOperation
        {
            private readonly string m_Scene;

            public SceneLoadOperation(string scene)
            {
                m_Scene = scene;
                Engine.s_Operations.Add(this);
            }

            internal override void Tick()
            {
                progress = Math.Min(0.9f, progress + 0.25f);
                if (progress >= 0.9f && allowSceneActivation)
                {
                    progress = 1f;
                    isDone = true;
                    Engine.s_Operations.Remove(this);
                    Engine.s_PendingScene = m_Scene;
                }
            }
        }
    }
}
