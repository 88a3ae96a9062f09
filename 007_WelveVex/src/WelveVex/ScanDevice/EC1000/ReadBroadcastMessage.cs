/*
 * Groups what belongs to one received broadcast, the device, its name and its system and status
 * information, as plain settable properties with no checks.
 */
namespace WelveVex.ScanDevice.EC1000
{
    #region Internal Types

    /// <summary>
    /// Read broadcast message structure..
    /// </summary>
    internal class ReadBroadcastMessage
    {
        /// <summary>
        /// Nothing is set here, so every property is null until it is assigned.
        /// </summary>
        public ReadBroadcastMessage()
        {
        }

        public LEC LecDevice
        {
            get { return _LecDevice; }
            set { _LecDevice = value; }
        }

        public string DeviceName
        {
            get { return _DeviceName; }
            set { _DeviceName = value; }
        }

        public BroadcastSystemInfo BroadcastSystemInfo
        {
            get { return _BroadcastSystemInfo; }
            set { _BroadcastSystemInfo = value; }
        }

        public BroadcastStatusInfo BroadcastStatusInfo
        {
            get { return _BroadcastStatusInfo; }
            set { _BroadcastStatusInfo = value; }
        }

        private LEC _LecDevice;
        private string _DeviceName;
        private BroadcastSystemInfo _BroadcastSystemInfo;
        private BroadcastStatusInfo _BroadcastStatusInfo;
    }

    #endregion
}
