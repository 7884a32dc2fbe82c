using UnityEngine;

namespace SyreVik.Network
{
    /// <summary>
    /// The game server's address, loaded from the "NetworkSetting" asset in Resources; a fresh
    /// in-memory default is used when the asset is missing.
    /// </summary>
    public class NetworkSetting : ScriptableObject
    {
        private const string settingsAssetName = "NetworkSetting";

        private static NetworkSetting instance;

        [SerializeField]
        private string _serverIP = "127.0.0.1";

        [SerializeField]
        private int _port = 80;

        [SerializeField]
        private string _callPath = "Router/RouterHandler.ashx";

        public static NetworkSetting Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load(settingsAssetName) as NetworkSetting;
                    if (instance == null)
                    {
                        instance = ScriptableObject.CreateInstance<NetworkSetting>();
                    }
                }
                return instance;
            }
        }

        public string ServerIP
        {
            get { return _serverIP; }
        }

        public int Port
        {
            get { return _port; }
        }

        public string CallPath
        {
            get { return _callPath; }
        }
    }
}
