using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Player;
using SyreVik.Framework;
using SyreVik.UUI;
using UnityEngine;

// The engine is one process-wide state, so tests run one at a time.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// The tests' one helper: a fresh engine, the scenes built as the player builds them, and
    /// what the screen shows.
    /// </summary>
    internal static class Play
    {
        /// <summary>
        /// A fresh engine with the project's settings and no scene, for parts run on their own.
        /// </summary>
        public static void Bare()
        {
            EngineHost.PlayerPrefsPath = null;
            EngineHost.Reset();
            Scenes.Setup();
        }

        /// <summary>
        /// The title scene after its first second, preferences in memory.
        /// </summary>
        public static Session Title()
        {
            return new Session();
        }

        /// <summary>
        /// The game scene reached from the title's Start button, after its first second.
        /// </summary>
        public static Session Game()
        {
            Session session = new Session();
            session.Execute("click StartButton");
            EngineHost.Run(1f);
            return session;
        }

        public static T Make<T>(string name = "Test") where T : Component
        {
            return new GameObject(name).AddComponent<T>();
        }

        /// <summary>
        /// The open panel of the type, or null.
        /// </summary>
        public static T Panel<T>() where T : BaseUiPanel
        {
            return Session.OpenPanels().OfType<T>().FirstOrDefault();
        }

        /// <summary>
        /// Lays out the board of the game scene, top row first (0 for an empty slot), with blocks
        /// made from the board's own template, as if play had led there.
        /// </summary>
        public static void SetBoard(params int[][] rows)
        {
            BoardManager board = GameManager.GetFramework<BoardManager>();
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic;
            List<Block> blocks = (List<Block>)typeof(BoardManager).GetField("mBlocks", flags).GetValue(board);
            GameObject template = (GameObject)typeof(BoardManager).GetField("mBlockTemplate", flags).GetValue(board);
            blocks.Clear();
            foreach (Slot slot in GameObject.Find("Board").GetComponentsInChildren<Slot>())
            {
                slot.Clear();
                int value = rows[BoardManager.HEIGHT - 1 - slot.Y][slot.X];
                if (value == 0)
                    continue;
                GameObject go = Object.Instantiate(template);
                go.SetActive(true);
                go.transform.SetParent(slot.transform.parent);
                Block block = go.GetComponent<Block>();
                block.Value = value;
                slot.Block = block;
                blocks.Add(block);
            }
        }

        /// <summary>
        /// The board's values, top row first, as rows.
        /// </summary>
        public static int[][] Board()
        {
            int[,] values = Session.Board();
            return Enumerable.Range(0, values.GetLength(0))
                .Select(r => Enumerable.Range(0, values.GetLength(1)).Select(c => values[r, c]).ToArray()).ToArray();
        }

        /// <summary>
        /// After a test removed the ads: PlatformPlugins, which lives as long as the process,
        /// gets an interstitial again for the next test's fresh preferences.
        /// </summary>
        public static void RestoreAds()
        {
            FieldInfo field = typeof(Meow2048.Plugins.PlatformPlugins).GetField("_interstitialAd", BindingFlags.Static | BindingFlags.NonPublic);
            if (field.GetValue(null) == null)
                field.SetValue(null, new AdMobInterstitialAds());
        }

        public static bool Logged(string text)
        {
            return EngineHost.Logs.Any(line => line.Contains(text));
        }
    }
}
