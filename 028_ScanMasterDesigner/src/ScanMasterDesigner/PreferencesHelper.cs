using ScanMasterDesigner.Forms.ProjectTypePreference;
using ScanMasterDesigner.Framework;

namespace ScanMasterDesigner
{
    /// <summary>
    /// The ribbon's preferences command: opens the preference dialog, which saves the preferences
    /// when its changes are accepted.
    /// </summary>
    internal static class PreferencesHelper
    {
        internal static void UpdatePreferences(IApplicationService applicationService)
        {
            ApplicationPreferenceSettings.Show(applicationService);
        }
    }
}
