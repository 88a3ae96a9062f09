using System;
using System.Windows;
using System.Windows.Interop;
using ScanMasterDesigner.Framework;

namespace ScanMasterDesigner
{
    /// <summary>
    /// Watches Windows for devices being plugged in or removed (WM_DEVICECHANGE) and has the
    /// scanning service of the main window look for its scan devices again.
    /// </summary>
    internal class DeviceConnectionMonitor
    {
        private const int WM_DEVICECHANGE = 0x0219;
        private const int DBT_DEVNODES_CHANGED = 0x0007;
        private const int DBT_DEVICEARRIVAL = 0x8000;
        private const int DBT_DEVICEREMOVECOMPLETE = 0x8004;

        private static DeviceConnectionMonitor instance;

        private HwndSource source;

        public static DeviceConnectionMonitor Instance
        {
            get { return instance ?? (instance = new DeviceConnectionMonitor()); }
        }

        /// <summary>
        /// Creates the hidden window that receives the notifications; a second call does nothing.
        /// </summary>
        public void Initialize()
        {
            if (source != null)
                return;
            source = new HwndSource(new HwndSourceParameters("DeviceConnectionMonitor") { Width = 0, Height = 0, WindowStyle = 0 });
            source.AddHook(WndProc);
        }

        /// <summary>
        /// Stops watching.
        /// </summary>
        public void Stop()
        {
            if (source == null)
                return;
            source.RemoveHook(WndProc);
            source.Dispose();
            source = null;
        }

        private static IntPtr WndProc(IntPtr hwnd, int msg, IntPtr wParam, IntPtr lParam, ref bool handled)
        {
            if (msg == WM_DEVICECHANGE)
            {
                int eventType = wParam.ToInt32();
                if (eventType == DBT_DEVNODES_CHANGED || eventType == DBT_DEVICEARRIVAL || eventType == DBT_DEVICEREMOVECOMPLETE)
                {
                    // Before the main window shows, there is no scanning service to tell.
                    var application = Application.Current?.MainWindow?.DataContext as MainframeApplication;
                    (application?.ScanningService as ScanMasterDesigner.Designer.ScanningService)?.RescanDevices();
                }
            }
            return IntPtr.Zero;
        }
    }
}
