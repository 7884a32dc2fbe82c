// Stand-in for the Flurry analytics SDK (Analytics.Flurry): an analytics service, not rebuilt. It
// prints that a session started.
using UnityEngine;

namespace Analytics
{
    /// <summary>
    /// The analytics session.
    /// </summary>
    public sealed class Flurry
    {
        public static Flurry Instance { get; } = new Flurry();

        public void StartSession(string apiKey)
        {
            EngineHost.Print("Flurry session started (" + apiKey + ")");
        }
    }
}
