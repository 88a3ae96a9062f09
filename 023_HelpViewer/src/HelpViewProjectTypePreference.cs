using System;
using ScanMasterDesigner.Framework;

namespace HelpViewer
{
    /// <summary>
    /// Preferences of the help viewer project type: it keeps none, so it saves nothing and reads
    /// nothing back.
    /// </summary>
    internal class HelpViewProjectTypePreference : IProjectTypePreference
    {
        public event EventHandler<ApplicationPreferenceChangedEventArgs> ApplicationPreferenceChanged;

        public string ProjectTypeName
        {
            get { return "HelpView"; }
        }

        public string SaveToXml(PreferenceType preferenceType)
        {
            return string.Empty;
        }

        public void LoadFromXml(string xmlCode, PreferenceType preferenceType)
        {
        }

        public void ValidatePreferences()
        {
        }
    }
}
