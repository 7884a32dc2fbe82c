using System;
using System.IO;
using UnityEngine;

namespace Player
{
    /// <summary>
    /// Plays the game from standard input, one command a line (click NAME, swipe DIRECTION,
    /// key KEYCODE, wait SECONDS, quit), printing the screen after each. PlayerPrefs live in
    /// playerprefs.json beside the program unless PLAYERPREFS_PATH names another file; --log echoes
    /// the game's Debug lines to standard error.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (Array.IndexOf(args, "--log") >= 0)
                EngineHost.LogWriter = Console.Error;
            string prefs = Environment.GetEnvironmentVariable("PLAYERPREFS_PATH")
                ?? Path.Combine(AppContext.BaseDirectory, "playerprefs.json");
            Session session = new Session(prefs, Environment.TickCount);
            int reported = ReportExceptions(0);
            Console.Write(session.Describe());
            while (true)
            {
                Console.Write("> ");
                string line = Console.ReadLine();
                bool goOn;
                try
                {
                    goOn = session.Execute(line ?? "quit");
                }
                catch (ArgumentException e)
                {
                    Console.WriteLine(e.Message);
                    continue;
                }
                reported = ReportExceptions(reported);
                if (!goOn)
                    return 0;
                Console.Write(session.Describe());
            }
        }

        /// <summary>
        /// Prints the scripts' exceptions that came since the last report.
        /// </summary>
        private static int ReportExceptions(int reported)
        {
            for (int i = reported; i < EngineHost.Exceptions.Count; i++)
                Console.Error.WriteLine("Exception: " + EngineHost.Exceptions[i]);
            return EngineHost.Exceptions.Count;
        }
    }
}
