namespace ScanMaster.NewStructure
{
    using System.Windows;
    using Ixtador.Forms.Cad;
    using ScanMasterDesigner.Framework;
    using ScanMasterDesigner.Framework.Wpf;
    using ScanMaster.View;

    /// <summary>
    /// The preference page of the 2D project type: the canvas grid its projects show. The edit is
    /// held here until the preference dialog commits it.
    /// </summary>
    internal class TwoDProjectTypePreferenceEditorVM : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        private readonly TwoDProjectTypePreference preference;
        private readonly IApplicationService applicationService;

        public TwoDProjectTypePreferenceEditorVM(TwoDProjectTypePreference preference, IApplicationService applicationService)
        {
            this.preference = preference;
            this.applicationService = applicationService;
            GridStyle = preference.GridStyle;
        }

        public GridStyle GridStyle
        {
            get { return GetFromStore(() => GridStyle); }
            set { SetToStore(() => GridStyle, value); }
        }

        public string CategoryName => TwoDScanProjectTypeManager.TwoDProjectTypeName;

        public string ItemName => TwoDScanProjectTypeManager.TwoDProjectTypeName;

        public bool ValidateValues()
        {
            return true;
        }

        public void CommitValues()
        {
            preference.GridStyle = GridStyle;
        }

        public DataTemplate Template
        {
            get
            {
                DataTemplate template = new DataTemplate();
                template.VisualTree = new FrameworkElementFactory(typeof(TwoDProjectTypePreferenceView));
                return template;
            }
        }
    }
}
