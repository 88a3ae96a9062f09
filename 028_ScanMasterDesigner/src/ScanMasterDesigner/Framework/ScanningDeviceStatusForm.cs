using System.Windows.Forms;
using WelveVex.ScanDevice;

namespace ScanMasterDesigner.Framework
{
    /// <summary>
    /// Shows the status snapshot of one scan device, read when the dialog opens.
    /// </summary>
    internal class ScanningDeviceStatusForm : Form
    {
        public ScanningDeviceStatusForm(ScanDeviceManager scanDeviceManager, string deviceUniqueName)
        {
            Text = deviceUniqueName;
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            MinimizeBox = false;
            MaximizeBox = false;
            var grid = new PropertyGrid { Dock = DockStyle.Fill, ToolbarVisible = false, HelpVisible = false };
            grid.SelectedObject = scanDeviceManager.GetDeviceStatusSnapshot(deviceUniqueName);
            var close = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(grid);
            Controls.Add(close);
            AcceptButton = close;
            CancelButton = close;
        }
    }
}
