using SyreVik.Transition;
using SyreVik.UUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// The project's settings and its two scenes as the editor would have them: the Input
    /// Manager's buttons, the layers, the screen, and each scene's objects. Tests build the scenes
    /// through this class just as the player does.
    /// </summary>
    public static class Scenes
    {
        public const string Title = "TitleScene";
        public const string Game = "GameScene";

        /// <summary>
        /// Sets the project's settings and registers both scenes with the engine.
        /// </summary>
        public static void Setup()
        {
            EngineHost.SetScreen(1080, 1920);
            EngineHost.AddLayer(8, "tk2d");
            EngineHost.AddLayer(9, "CrossAd");
            EngineHost.SetButton("left", KeyCode.LeftArrow);
            EngineHost.SetButton("right", KeyCode.RightArrow);
            EngineHost.SetButton("up", KeyCode.UpArrow);
            EngineHost.SetButton("down", KeyCode.DownArrow);
            EngineHost.SetButton("new", KeyCode.N);
            EngineHost.RegisterScene(Title, BuildTitleScene);
            EngineHost.RegisterScene(Game, BuildGameScene);
        }

        /// <summary>
        /// Camera, event system, canvas, fade, and the title's entry point.
        /// </summary>
        public static void BuildTitleScene()
        {
            GameObject camera = CreateCamera();
            GameObject eventSystem = Create("EventSystem", typeof(EventSystem));
            GameObject canvas = CreateCanvas();
            GameObject fade = CreateFade();
            GameObject entry = Create("TitleEntryPoint", typeof(TitleEntryPoint));
            entry.GetComponent<TitleEntryPoint>().FadeOutTransition = fade.GetComponentInChildren<UguiFadeTransition>(true);
            Activate(camera, eventSystem, canvas, fade, entry);
        }

        /// <summary>
        /// Camera, event system, canvas with the "Board" under it, fade, the game's entry point and
        /// the keyboard's TestButton.
        /// </summary>
        public static void BuildGameScene()
        {
            GameObject camera = CreateCamera();
            GameObject eventSystem = Create("EventSystem", typeof(EventSystem));
            GameObject canvas = CreateCanvas();
            GameObject board = Create("Board");
            board.transform.SetParent(canvas.transform, false);
            GameObject fade = CreateFade();
            GameObject entry = Create("GameEntryPoint", typeof(GameEntryPoint));
            entry.GetComponent<GameEntryPoint>().FadeTransition = fade.GetComponentInChildren<UguiFadeTransition>(true);
            GameObject testButton = Create("TestButton", typeof(TestButton));
            Activate(camera, eventSystem, canvas, board, fade, entry, testButton);
        }

        /// <summary>
        /// An object that stays inactive, and so asleep, until Activate.
        /// </summary>
        private static GameObject Create(string name, params System.Type[] components)
        {
            GameObject go = new GameObject(name);
            go.SetActive(false);
            foreach (System.Type type in components)
                go.AddComponent(type);
            return go;
        }

        private static void Activate(params GameObject[] objects)
        {
            foreach (GameObject go in objects)
                go.SetActive(true);
        }

        /// <summary>
        /// An orthographic camera showing the screen one world unit to the pixel, centred on 0.
        /// </summary>
        private static GameObject CreateCamera()
        {
            GameObject go = Create("Main Camera", typeof(Camera), typeof(AudioListener));
            go.tag = "MainCamera";
            go.transform.position = new Vector3(0f, 0f, -10f);
            Camera camera = go.GetComponent<Camera>();
            camera.orthographic = true;
            camera.orthographicSize = Screen.height / 2f;
            return go;
        }

        private static GameObject CreateCanvas()
        {
            GameObject go = Create("Canvas", typeof(Canvas), typeof(CanvasScaler), typeof(CanvasControl));
            ((RectTransform)go.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            return go;
        }

        /// <summary>
        /// A canvas of its own, drawn over the UI, with the full-screen fade image.
        /// </summary>
        private static GameObject CreateFade()
        {
            GameObject go = Create("FadeCanvas", typeof(Canvas));
            go.GetComponent<Canvas>().sortingOrder = 100;
            GameObject fade = new GameObject("Fade");
            fade.transform.SetParent(go.transform, false);
            ((RectTransform)fade.transform).sizeDelta = new Vector2(Screen.width, Screen.height);
            fade.AddComponent<Image>().color = Color.black;
            fade.AddComponent<UguiFadeTransition>();
            return go;
        }
    }
}
