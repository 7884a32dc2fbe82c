using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using SyreVik.UUI;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Player
{
    /// <summary>
    /// A run of the game as the host plays it: starts the title scene, carries out the player's
    /// commands as input, and describes the screen. Tests drive the game through it too.
    /// </summary>
    public class Session
    {
        private const float SwipeDistance = 200f;
        private const int SwipeSteps = 4;

        /// <summary>
        /// Starts anew: engine reset (preferences from the file named, none for memory only), the
        /// scenes registered, the title scene loaded and one second run.
        /// </summary>
        public Session(string prefsPath = null, int seed = 0)
        {
            EngineHost.PlayerPrefsPath = prefsPath;
            EngineHost.Reset(seed);
            Scenes.Setup();
            EngineHost.LoadScene(Scenes.Title);
            EngineHost.Run(1f);
        }

        /// <summary>
        /// Carries out one command line; returns false for quit. Every command but wait and quit
        /// is followed by a second of frames.
        /// </summary>
        public bool Execute(string line)
        {
            string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                return true;
            string argument = words.Length > 1 ? words[1].Trim() : "";
            switch (words[0])
            {
                case "click":
                    if (!Click(argument))
                        throw new ArgumentException("no active button or toggle named " + argument);
                    break;
                case "swipe":
                    Swipe(argument);
                    break;
                case "key":
                    EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), argument, true));
                    break;
                case "wait":
                    EngineHost.Run(float.Parse(argument, CultureInfo.InvariantCulture));
                    return true;
                case "quit":
                    EngineHost.ApplicationPause(true);
                    EngineHost.Quit();
                    return false;
                default:
                    throw new ArgumentException("unknown command " + words[0]);
            }
            EngineHost.Run(1f);
            return true;
        }

        /// <summary>
        /// Taps the active button or toggle on the object of that name: in the open panels, topmost
        /// first, then anywhere in the scene.
        /// </summary>
        public bool Click(string name)
        {
            IEnumerable<GameObject> places = OpenPanels().Select(p => p.gameObject).Concat(EngineHost.Roots);
            foreach (GameObject place in places)
            {
                foreach (Selectable target in place.GetComponentsInChildren<Selectable>())
                {
                    if (target.name != name || !target.IsActive())
                        continue;
                    PointerEventData tap = new PointerEventData(EventSystem.current);
                    if (target is Button button)
                        button.OnPointerClick(tap);
                    else if (target is Toggle toggle)
                        toggle.OnPointerClick(tap);
                    else
                        continue;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A drag of 200 pixels from the screen's centre over a few frames, then the release.
        /// </summary>
        public void Swipe(string direction)
        {
            Vector2 step;
            switch (direction)
            {
                case "left": step = new Vector2(-1f, 0f); break;
                case "right": step = new Vector2(1f, 0f); break;
                case "up": step = new Vector2(0f, 1f); break;
                case "down": step = new Vector2(0f, -1f); break;
                default: throw new ArgumentException("swipe left, right, up or down");
            }
            Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
            Vector2 point = centre;
            EngineHost.SetMouse(centre, true);
            EngineHost.Step();
            for (int i = 1; i <= SwipeSteps; i++)
            {
                point = centre + step * (SwipeDistance * i / SwipeSteps);
                EngineHost.SetMouse(point, true);
                EngineHost.Step();
            }
            EngineHost.SetMouse(point, false);
            EngineHost.Step();
        }

        /// <summary>
        /// The panels shown on the scene's canvas, topmost first.
        /// </summary>
        public static List<BaseUiPanel> OpenPanels()
        {
            List<BaseUiPanel> panels = new List<BaseUiPanel>();
            if (CanvasControl.Instance == null)
                return panels;
            foreach (Transform child in CanvasControl.Instance.transform)
            {
                BaseUiPanel panel = child.GetComponent<BaseUiPanel>();
                if (panel != null && panel.gameObject.activeSelf)
                    panels.Insert(0, panel);
            }
            return panels;
        }

        /// <summary>
        /// The board's block values by row, top row first; 0 for an empty slot. Null outside the
        /// game scene.
        /// </summary>
        public static int[,] Board()
        {
            GameObject board = GameObject.Find("Board");
            if (board == null)
                return null;
            int[,] values = new int[BoardManager.HEIGHT, BoardManager.WIDTH];
            foreach (Slot slot in board.GetComponentsInChildren<Slot>())
            {
                if (!slot.IsEmpty())
                    values[BoardManager.HEIGHT - 1 - slot.Y, slot.X] = slot.Block.Value;
            }
            return values;
        }

        /// <summary>
        /// The screen as text: the scene, each open panel (topmost first) with its labels, images,
        /// toggles and buttons, and in the game scene the board.
        /// </summary>
        public string Describe()
        {
            StringBuilder text = new StringBuilder();
            text.AppendLine("== " + EngineHost.ActiveScene + " ==");
            foreach (BaseUiPanel panel in OpenPanels())
            {
                text.AppendLine("[" + panel.GetType().Name + "]");
                foreach (Text label in panel.GetComponentsInChildren<Text>())
                    text.AppendLine("  " + label.name + ": \"" + label.text + "\"");
                foreach (Image image in panel.GetComponentsInChildren<Image>())
                {
                    if (image.sprite != null)
                        text.AppendLine("  " + image.name + ": <" + image.sprite.name + ">");
                    else if (image.color != Color.white)
                        text.AppendLine("  " + image.name + ": " + ColorText(image.color));
                }
                foreach (Toggle toggle in panel.GetComponentsInChildren<Toggle>())
                    text.AppendLine("  " + toggle.name + ": " + (toggle.isOn ? "on" : "off"));
                string buttons = string.Join(" ", panel.GetComponentsInChildren<Button>().Where(b => b.enabled).Select(b => "(" + b.name + ")"));
                if (buttons.Length > 0)
                    text.AppendLine("  " + buttons);
            }
            int[,] board = Board();
            if (board != null)
            {
                for (int row = 0; row < board.GetLength(0); row++)
                {
                    text.Append(' ');
                    for (int column = 0; column < board.GetLength(1); column++)
                        text.Append((board[row, column] == 0 ? "." : board[row, column].ToString()).PadLeft(6));
                    text.AppendLine();
                }
            }
            return text.ToString();
        }

        private static string ColorText(Color color)
        {
            return string.Format(CultureInfo.InvariantCulture, "colour {0:F2},{1:F2},{2:F2}", color.r, color.g, color.b);
        }
    }
}
