// Stand-in for the push-notification plug-in's settings component as the game uses it (it must be a
// TORVATRAMonoBehaviour for SingletonMonoBehaviour, so it sits in src/ beside the plug-in's Platform.cs):
// it keeps the push status it is given, and its object is kept across scene loads as the plug-in keeps it (ErrorManager.Reset
// spares the root "NCMBManager"); there is no push service to register the device with.
using TORVATRA.Game.Touken.Common;

namespace NCMB
{
    public class NCMBSettings : SingletonMonoBehaviour<NCMBSettings>
    {
        /// <summary>"0" when push notices are on, "1" when off.</summary>
        public string pushStatus;

        /// <summary>True once the device has asked to be registered for push notices.</summary>
        public bool deviceRegistered;

        void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        public void DeviceRegistr()
        {
            deviceRegistered = true;
        }

        public void PushSetting(string status)
        {
            pushStatus = status;
        }
    }
}
