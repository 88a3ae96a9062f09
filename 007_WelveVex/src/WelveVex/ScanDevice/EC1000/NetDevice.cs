/*
 * Plain mutable data holder pairing a device object and its name with two broadcast info records,
 * with no logic.
 */
namespace WelveVex.ScanDevice.EC1000
{
    internal class NetDevice
    {
        public LEC LecDevice { get; set; }

        public string DeviceName { get; set; }

        public BroadcastSystemInfo BroadcastSystemInfo { get; set; }

        public BroadcastStatusInfo BroadcastStatusInfo { get; set; }
    }
}
