/*
 * Edits the tiling section of the application preferences. TilingPreferenceViewModel builds three
 * child view models from one application service, and each child loads its current values from the
 * preferences at construction. On commit, it replaces the tiling grid with a new grid object
 * matching the grid type chosen in the initial-data child. It then has each child write its values
 * back, in a fixed order.
 */
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using System.Windows;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    class PostProcessPreferenceViewModel : PropertyStoreViewModelBase
    {

        /// <summary>
        /// The shared preference object is read here at construction and written here on apply.
        /// </summary>
        IApplicationService m_ApplicationService;
        public PostProcessPreferenceViewModel(IApplicationService applicationService)
        {
            m_ApplicationService = applicationService;
            // Loads the saved flag during construction, so the property starts from the stored
            // preference, not a default.
            InitializeHatchingDataFromPreference();
        }
        public bool ReApplyHatchForClosedShapes
        {
            get
            {
             
                // The value is held in the base class store, not in a field; the lambda names the
                // entry.
                return GetFromStore(() => ReApplyHatchForClosedShapes);
            }
            set
            {
                SetToStore(() => ReApplyHatchForClosedShapes, value);
            }
        }
        private void InitializeHatchingDataFromPreference()
        {
            var postPreocessData = m_ApplicationService.ApplicationPreference.TilingPreferences.PostPrcessData;
            this.ReApplyHatchForClosedShapes = postPreocessData.ReApplyHatchForClosedShapes;

        }
        /// <summary>
        /// Copies the edited flag back onto the preference's post-process data;
        /// TilingPreferenceViewModel.CommitValues calls it as its last step.
        /// </summary>
        public void ApplyChangesToPreference()
        {
            var postPreocessData = m_ApplicationService.ApplicationPreference.TilingPreferences.PostPrcessData;
            postPreocessData.ReApplyHatchForClosedShapes = this.ReApplyHatchForClosedShapes;
        }
    }


    class TilingPreferenceViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {

        IApplicationService m_ApplicationService;
        public TilingPreferenceViewModel(IApplicationService applicationService)
        {

            m_ApplicationService = applicationService;
            InitilaDataVM = new  TillingInitialDataPreferenceViewModel(applicationService);
            // This child also receives the parent editor, not only the service.
            CellFriendlyNameVM = new TilingPreferenceControlModel(applicationService,this);
            PostProcessVM = new PostProcessPreferenceViewModel(applicationService);

        }
        public PostProcessPreferenceViewModel PostProcessVM
        {
            get;
            set;
        }
        public TilingPreferenceControlModel CellFriendlyNameVM
        {
            get;
            set;
        }
        public TillingInitialDataPreferenceViewModel InitilaDataVM
        {
            get;
            set;
        }

        /// <summary>
        /// Read from the initial-data child on each access, so it follows the grid type currently
        /// set there.
        /// </summary>
        internal ScanMaster.Data.Automation.Tiling.TilingGridType InitilalTilingGridType
        {
            get
            {
                return this.InitilaDataVM.GridType;
            }
        }
        public string CategoryName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_Automation;
            }
        }

        public void CommitValues()
        {
            // For example, if GridType is RectangularCell, TilingGrid becomes a new
            // RectangularCellTilingGrid and the old grid object is dropped. A type matching none
            // of the three branches leaves the grid as it was.
            if (this.InitilalTilingGridType == ScanMaster.Data.Automation.Tiling.TilingGridType.LinearCell)
            {
                this.m_ApplicationService.ApplicationPreference.TilingPreferences.TilingGrid = new ScanMaster.Data.Automation.Tiling.LinearCellTilingGrid();
            }
            else if (this.InitilalTilingGridType == ScanMaster.Data.Automation.Tiling.TilingGridType.RectangularCell)
            {
                this.m_ApplicationService.ApplicationPreference.TilingPreferences.TilingGrid = new ScanMaster.Data.Automation.Tiling.RectangularCellTilingGrid();
            }
            else if (this.InitilalTilingGridType == ScanMaster.Data.Automation.Tiling.TilingGridType.Mosaic)
            {
                this.m_ApplicationService.ApplicationPreference.TilingPreferences.TilingGrid = new ScanMaster.Data.Automation.Tiling.MosaicCellTilingGrid();
            }
      
          
            // The children apply after the grid replacement, so their writes land on preferences
            // that already hold the new grid.
            InitilaDataVM.ApplyChangesToPreference();
            CellFriendlyNameVM.SaveData();
            PostProcessVM.ApplyChangesToPreference();
        }

        public string ItemName
        {
            get
            {
                return LocalizingResources.ApplicationPreferences_Tiling;
            }
        }

        /// <summary>
        /// No checks are made, so this editor never blocks a commit.
        /// </summary>
        public bool ValidateValues()
        {
            return true;
        }

        public System.Windows.DataTemplate Template
        {
            get
            {
                // A new template is built on each read, with a TilingPreferenceView as its root
                // element.
                System.Windows.DataTemplate template = new System.Windows.DataTemplate();
                FrameworkElementFactory boolControlFactory = new FrameworkElementFactory(typeof(TilingPreferenceView));
                template.VisualTree = boolControlFactory;
                return template;
            }
        }

        public object ViewModel
        {
            get
            {
                // The editor itself serves as the view model paired with Template.
                return this;
            }
        }
    }
}
