using UnityEngine;

namespace SyreVik.Util
{
    /// <summary>
    /// Logging front for the project's own code.
    /// </summary>
    public static class WelviraLog
    {
        public static void LogError(string message)
        {
            Debug.LogError(message);
        }
    }
}
