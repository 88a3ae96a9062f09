using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Forms.ProjectTypePreference
{
    /// <summary>
    /// A page in the preference dialog's tree, under its category (ApplicationPreferenceGroupViewModel).
    /// </summary>
    internal class ApplicationPreferenceEditorControlItem : PropertyStoreViewModelBase
    {
        public string Name
        {
            get { return GetFromStore(() => Name); }
            set { SetToStore(() => Name, value); }
        }

        public IProjectTypePreferenceEditor ProjectTypePreferenceEditor
        {
            get { return GetFromStore(() => ProjectTypePreferenceEditor); }
            set { SetToStore(() => ProjectTypePreferenceEditor, value); }
        }

        public bool IsSelected
        {
            get { return GetFromStore(() => IsSelected); }
            set { SetToStore(() => IsSelected, value); }
        }
    }
}
