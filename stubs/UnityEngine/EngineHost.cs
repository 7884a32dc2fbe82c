// Stand-in for the Unity engine: the host's side. Unity's own player would load the scenes, feed
// input and run frames; here the start program (player/) and the tests do it through this class.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    /// <summary>
    /// What the host sets and drives: scenes, frames, input, screen, layers, where resources and
    /// saved preferences live, and where the log goes.
    /// </summary>
    public static class EngineHost
    {
        /// <summary>Virtual seconds per frame: Time.deltaTime and the fixed step.</summary>
        public static float FrameTime = 0.02f;

        /// <summary>The folder Resources.Load reads; by default Resources beside the program.</summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");

        /// <summary>The file PlayerPrefs keeps; null keeps them in memory only.</summary>
        public static string PlayerPrefsPath;

        /// <summary>Where Debug lines are echoed; null echoes none.</summary>
        public static TextWriter LogWriter;

        /// <summary>Where the stand-in devices and services print (browser, store, ads, plugins).</summary>
        public static TextWriter DeviceWriter = Console.Out;

        /// <summary>Every Debug and device line since the last Reset, as "Level: text".</summary>
        public static readonly List<string> Logs = new List<string>();

        /// <summary>Every exception a script threw since the last Reset; Unity logs them and goes on.</summary>
        public static readonly List<Exception> Exceptions = new List<Exception>();

        internal static void Write(string level, object message)
        {
            string line = level + ": " + message;
            Logs.Add(line);
            LogWriter?.WriteLine(line);
        }

        /// <summary>
        /// A line from a stand-in device or service.
        /// </summary>
        public static void Print(string line)
        {
            Logs.Add("Device: " + line);
            DeviceWriter?.WriteLine("[device] " + line);
        }

        /// <summary>
        /// Starts over as a new process would: no objects, time 0, no input, preferences read
        /// anew from PlayerPrefsPath, the random generator seeded, no log.
        /// </summary>
        public static void Reset(int seed = 0)
        {
            Engine.Reset();
            SceneManager.Reset();
            Input.Reset();
            Resources.Forget();
            PlayerPrefs.Forget();
            Random.seed = seed;
            Screen.s_SafeArea = null;
            Logs.Clear();
            Exceptions.Clear();
        }

        public static void RegisterScene(string name, Action build)
        {
            Engine.s_Scenes[name] = build;
        }

        /// <summary>
        /// Loads the scene now, as the player does for its first scene.
        /// </summary>
        public static void LoadScene(string name)
        {
            Engine.LoadScene(name);
        }

        public static string ActiveScene
        {
            get { return SceneManager.s_ActiveScene.name; }
        }

        public static void Step()
        {
            Engine.Step();
        }

        /// <summary>
        /// Runs frames for that many virtual seconds.
        /// </summary>
        public static void Run(float seconds)
        {
            int frames = Mathf.CeilToInt(seconds / FrameTime - 1e-4f);
            for (int i = 0; i < frames; i++)
                Engine.Step();
        }

        /// <summary>
        /// A named button of the project's Input Manager.
        /// </summary>
        public static void SetButton(string name, KeyCode key)
        {
            Input.s_Buttons[name] = key;
        }

        /// <summary>
        /// The key reads as pressed down during the next frame.
        /// </summary>
        public static void PressKey(KeyCode key)
        {
            Input.s_PendingKeys.Add(key);
        }

        /// <summary>
        /// The mouse (or finger) from the next frame on: its place in screen pixels and whether it
        /// is held.
        /// </summary>
        public static void SetMouse(Vector2 position, bool held)
        {
            Input.s_MousePosition = position;
            Input.s_MouseFed = held;
        }

        public static void SetGyro(Quaternion attitude, Vector3 gravity)
        {
            Input.s_Gyro.attitude = attitude;
            Input.s_Gyro.gravity = gravity;
        }

        public static void SetScreen(int width, int height, Rect? safeArea = null)
        {
            Screen.SetResolution(width, height, true);
            Screen.s_SafeArea = safeArea;
        }

        /// <summary>
        /// A user layer of the project's Tags and Layers settings.
        /// </summary>
        public static void AddLayer(int index, string name)
        {
            LayerMask.s_Layers[name] = index;
        }

        /// <summary>
        /// The application goes to the background (true) or comes back (false).
        /// </summary>
        public static void ApplicationPause(bool paused)
        {
            foreach (MonoBehaviour mb in Engine.s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.isActiveAndEnabled)
                    Engine.Call(mb, "OnApplicationPause", paused);
            }
        }

        /// <summary>
        /// The application quits: OnApplicationQuit on every behaviour, preferences saved.
        /// </summary>
        public static void Quit()
        {
            foreach (MonoBehaviour mb in Engine.s_Behaviours.ToArray())
            {
                if (!mb.m_Destroyed && mb.isActiveAndEnabled)
                    Engine.Call(mb, "OnApplicationQuit");
            }
            PlayerPrefs.Save();
        }

        /// <summary>
        /// The live root objects of the scene, in order.
        /// </summary>
        public static GameObject[] Roots
        {
            get { return Engine.s_Objects.FindAll(go => !go.m_Destroyed && go.transform.parent == null).ToArray(); }
        }
    }
}
