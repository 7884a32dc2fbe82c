using System.Linq;
using Player;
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

        public static bool Logged(string text)
        {
            return EngineHost.Logs.Any(line => line.Contains(text));
        }
    }
}
