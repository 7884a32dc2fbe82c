using UnityEngine;

namespace SyreVik.Notification
{
    /// <summary>
    /// Schedules the regular reminder through the Android plugin whenever the app goes to the
    /// background.
    /// </summary>
    public class LocalNotificationManager : MonoBehaviour
    {
        private static LocalNotificationManager sInstance;

        /// <summary>
        /// The existing manager, or a new persistent one.
        /// </summary>
        public static LocalNotificationManager NotificationInstance
        {
            get
            {
                if (sInstance == null)
                {
                    sInstance = FindObjectOfType<LocalNotificationManager>();
                }
                if (sInstance == null)
                {
                    GameObject go = new GameObject("LocalNotificationManager");
                    sInstance = go.AddComponent<LocalNotificationManager>();
                    DontDestroyOnLoad(go);
                }
                return sInstance;
            }
        }

        /// <summary>
        /// Seconds from going to the background until the reminder shows.
        /// </summary>
        public long RegularNotificationTime;

        public string RegularNotificationMsg;

        void OnApplicationPause(bool paused)
        {
            if (paused)
            {
                using (var c = new AndroidJavaClass("com.syrevik.androidplugin.NotificationHelper"))
                {
                    c.CallStatic("startNotification", RegularNotificationTime, RegularNotificationMsg);
                }
            }
        }
    }
}
