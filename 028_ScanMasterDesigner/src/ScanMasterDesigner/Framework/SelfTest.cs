using System.Globalization;
using System.Windows.Forms;
using Ixtador.Framework;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Checks the selected scan device: whether it answers (is connected) and is idle, as its
    /// status snapshot shows.
    /// </summary>
    internal class SelfTest
    {
        private readonly ScanningService scanningService;

        public SelfTest(ScanningService scanningService)
        {
            this.scanningService = scanningService;
        }

        public void Run()
        {
            var device = scanningService.SelectedDevice;
            if (device == null)
                return;
            var snapshot = scanningService.GetDeviceStatusSnapshot(device);
            string result = snapshot == null
                ? LocalizingResources.ErrorMsg_General_DeviceIsNotConected
                : string.Format(CultureInfo.CurrentCulture, "{0}: {1}, {2}", device.DeviceUniqueName, snapshot.ConnectionStatus, snapshot.ScanningStatus);
            MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign : 0;
            MessageBox.Show(result, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, options);
        }
    }
}
