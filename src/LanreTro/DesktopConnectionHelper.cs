using UnityEngine;

namespace LanreTro
{
    /// <summary>
    /// Holds what DesktopService puts into each URL, and starts the services with this object as
    /// the receiver of their replies.
    /// </summary>
    public class DesktopConnectionHelper : MonoBehaviour
    {
        public string Server;
        public string Device;
        public string DeviceID;
        public string UiVersion;
        public string SessionID = "";
        public string GameID;

        void Start()
        {
            ZaldaVoServices.Init(gameObject.name);
        }
    }
}
