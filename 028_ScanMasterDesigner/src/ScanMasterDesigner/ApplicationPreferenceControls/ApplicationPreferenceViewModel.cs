using System.Linq;
using System.Windows;
using System.Windows.Controls;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework;
using Ixtador.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System.Linq.Expressions;
using System.Drawing.Text;

namespace ScanMasterDesigner.ApplicationPreferenceControls
{
    /// <summary>
    /// Saving preference page that serves as its own view model; edits stay in the property store
    /// until CommitValues copies them to the application preferences.
    /// </summary>
    class ApplicationPreferenceViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        public ApplicationPreferenceViewModel(IApplicationService applicationService)
        {
            // Must be assigned before loading, since the load reads
            // ApplicationServices.ApplicationPreference.
            ApplicationServices = applicationService;
            SaveAppPreferenceFromStore();
        }
        #region properties
        /// <summary>
        /// Flag to indicate whether saved output file should also contain scanning info
        /// </summary>
        public bool SaveWithDeviceIndependentScanningData
        {
            get
            {
                return GetFromStore(() => SaveWithDeviceIndependentScanningData);
            }
            set
            {
                // The follow-up work runs only when SetToStore returns true.
                if (SetToStore(() => SaveWithDeviceIndependentScanningData, value))
                {
                    // Device-independent data and kept scan shapes exclude each other: switching
                    // this flag on clears KeepScanShapesWithLsjFile.
                    if (SaveWithDeviceIndependentScanningData)
                    {
                        KeepScanShapesWithLsjFile = false;
                    }
                    // Whether the keep-shapes option is editable follows this flag, and its value
                    // may just have been cleared, so both are announced again.
                    RaisePropertyChanged(() => IsKeepScanShapesPropertyEditable);
                    RaisePropertyChanged(() => KeepScanShapesWithLsjFile);
                }
            }
        }

        /// <summary>
        /// Flag indicate reopen last opened files
        /// </summary>
        public bool AreReopenedLastOpenedFiles
        {
            get
            {
                return GetFromStore(() => AreReopenedLastOpenedFiles);
            }
            set
            {
                SetToStore(() => AreReopenedLastOpenedFiles, value);
            }
        }

        /// <summary>
        /// Auto save interval
        /// </summary>
        public int AutoSaveInterval
        {
            get
            {
                return GetFromStore(() => AutoSaveInterval);
            }
            set
            {
                SetToStore(() => AutoSaveInterval, value);
            }
        }

        /// <summary>
        /// Flag to indicate whether saved lsj file for CMM application data should also contain scan shapes info
        /// </summary>
        public bool KeepScanShapesWithLsjFile
        {
            get
            {
                return GetFromStore(() => KeepScanShapesWithLsjFile);
            }
            set
            {
                SetToStore(() => KeepScanShapesWithLsjFile, value);
            }
        }


        #region Visiblity
        /// <summary>
        /// Flag to indicate whether the saving option can be changed.
        /// </summary>
        public bool IsPropertyEditable
        {
            get 
            {
                // Asked of UserManager on every read; nothing here caches the answer.
                return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.SaveOptions);
            }
        }

        /// <summary>
        /// Flag to indicate whether the keep scan shapes property whether the value can be changed.
        /// </summary>
        public bool IsKeepScanShapesPropertyEditable
        {
            get
            {
                // Editable only when the user may change save options and device-independent data
                // is off.
                if (IsPropertyEditable)
                {
                    return !SaveWithDeviceIndependentScanningData;
                }
                else
                {
                    return false;
                }
            }
        }
        #endregion

        #endregion
        #region fields

        private IApplicationService _applicationService;

        public IApplicationService ApplicationServices
        {
            get
            {
                return _applicationService;
            }
            set
            {
                _applicationService = value;
            }
        }
        #endregion
        
        #region methods

        /// <summary>
        /// Load the application preference properties from the application into the store
        /// </summary>
        private void SaveAppPreferenceFromStore()
        {
            // Values go through the setters, so the device-independent rule also fires while the
            // page is being built.
            AutoSaveInterval = ApplicationServices.ApplicationPreference.AutoSaveInterval;
            SaveWithDeviceIndependentScanningData = ApplicationServices.ApplicationPreference.SaveWithDeviceIndependentScanningData;
            AreReopenedLastOpenedFiles = ApplicationServices.ApplicationPreference.AreReopenedLastOpenedFiles;
            // Loaded after the device-independent flag, so the stored value replaces whatever that
            // flag's setter wrote; if both flags are stored as true, both stay true.
            KeepScanShapesWithLsjFile = ApplicationServices.ApplicationPreference.KeepScanShapesWithLsjFile;
        }

        #endregion

        #region IProjectTypePreferenceEditor Members

        /// <summary>
        /// Show the name of the category of this preference page
        /// </summary>
        public string CategoryName
        {
            get 
            {
                return LocalizingResources.ApplicationPreferences_Application;
            }
        }

        /// <summary>
        /// Show the name of this preference page
        /// </summary>
        public string ItemName
        {
            get 
            { 
                return LocalizingResources.ApplicationPreferences_Saving;
            }
        }

        /// <summary>
        /// Holds the UI layout of this preference page
        /// </summary>
        public System.Windows.DataTemplate Template
        {
            get 
            {
                // Each read builds a new template whose root is a SavingPreferenceView.
                FrameworkElementFactory dataTemplateFactory = null;
                DataTemplate dataTemplate = new DataTemplate();
                dataTemplateFactory = new FrameworkElementFactory(typeof(ApplicationPreferenceControls.View.SavingPreferenceView));
                dataTemplate.VisualTree = dataTemplateFactory;
                return dataTemplate;
            }
        }

        /// <summary>
        /// The viewmodel of this template
        /// </summary>
        public object ViewModel
        {
            get 
            {
                return this;
            }
        }

        /// <summary>
        /// Store the property value to the application
        /// </summary>
        public void CommitValues()
        {
            // The only place where edits leave the store; all four values are written together.
            ApplicationServices.ApplicationPreference.SaveWithDeviceIndependentScanningData = SaveWithDeviceIndependentScanningData;
            ApplicationServices.ApplicationPreference.AutoSaveInterval = AutoSaveInterval;
            ApplicationServices.ApplicationPreference.AreReopenedLastOpenedFiles = AreReopenedLastOpenedFiles;
            ApplicationServices.ApplicationPreference.KeepScanShapesWithLsjFile = KeepScanShapesWithLsjFile;
        }

        /// <summary>
        /// Validate the property value
        /// </summary>
        public bool ValidateValues()
        {
            // Always true, so any value in the store, including a zero or negative
            // AutoSaveInterval, reaches CommitValues.
            return true;
        }
        #endregion
    }
}
