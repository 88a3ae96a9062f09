using System.Windows.Forms;
using ScanMasterDesigner.Framework;

namespace ScanMasterDesigner
{
    /// <summary>
    /// Lets the user edit the application preferences and saves them when the dialog is closed
    /// with OK.
    /// </summary>
    internal static class PreferencesHelper
    {
        internal static void UpdatePreferences(IApplicationService applicationService)
        {
            using (var form = new Form { Text = LocalizingResources.RibbonManager_Preferences, StartPosition = FormStartPosition.CenterScreen, ShowInTaskbar = false, Width = 480, Height = 600 })
            {
                var grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = applicationService.ApplicationPreference };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
                form.Controls.Add(grid);
                form.Controls.Add(ok);
                form.AcceptButton = ok;
                if (form.ShowDialog() == DialogResult.OK)
                    applicationService.ApplicationPreference.Save();
            }
        }
    }
}
