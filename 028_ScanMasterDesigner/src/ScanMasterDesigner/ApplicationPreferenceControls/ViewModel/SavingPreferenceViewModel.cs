/*
 * Keeps editable copies of four saving preferences (auto-save interval, device-independent
 * scanning data, reopening last files, keeping scan shapes) in the property store. They are loaded
 * from the shared application preference object when the object is built and written back only by
 * CommitValues. As a preference editor page it supplies category and item names and a template
 * that creates SavingPreferenceView, with itself as the view model. Turning device-independent
 * scanning data on also forces the keep-scan-shapes option on.
 */
using ScanMasterDesigner.Framework;
using ScanMaster.Data;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.ApplicationPreferenceControls.View;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    partial class SavingPreferenceViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
       

        public SavingPreferenceViewModel( IApplicationService applicationServices )
        {
            this.ApplicationServices = applicationServices;
            this.Initialize( );
        }

        /// <summary>
        /// Store-backed flag; setting it can also change KeepScanShapesWithLsjFile, so the view is
        /// told to refresh both that value and its editability.
        /// </summary>
        public bool SaveWithDeviceIndependentScanningData
        {
            get
            {
                return base.GetFromStore( ( ) => this.SaveWithDeviceIndependentScanningData );
            }
            set
            {
                base.SetToStore( ( ) => this.SaveWithDeviceIndependentScanningData, value );
                // Only switching on forces keep-shapes to true; switching off leaves keep-shapes
                // at whatever it was.
                if( this.SaveWithDeviceIndependentScanningData == true)
                    this.KeepScanShapesWithLsjFile = true;
                // These notifications are raised on every set, even if nothing changed, so the
                // view rereads the dependent state after any change.
                base.RaisePropertyChanged(()=>this.IsKeepScanShapesPropertyEditable);
                base.RaisePropertyChanged(()=>this.KeepScanShapesWithLsjFile);
           }
        }
        public bool AreReopenedLastOpenedFiles
        {
            get
            {
                return base.GetFromStore( ( ) => this.AreReopenedLastOpenedFiles );
            }
            set
            {
                bool result = base.SetToStore( ( ) => this.AreReopenedLastOpenedFiles, value );
            }
        }

        public int AutoSaveInterval
        {
            get
            {
                return base.GetFromStore( ( ) => this.AutoSaveInterval );
            }
            set
            {
                bool result = base.SetToStore( ( ) => this.AutoSaveInterval, value );
            }
        }

        public bool KeepScanShapesWithLsjFile
        {
            get
            {
                return base.GetFromStore( ( ) => this.KeepScanShapesWithLsjFile );
            }
            set
            {
                base.SetToStore( ( ) => this.KeepScanShapesWithLsjFile, value );
            }
        }

        /// <summary>
        /// Re-evaluated on each read from the user's permission for save options, so a permission
        /// change is seen on the next binding refresh.
        /// </summary>
        public bool IsPropertyEditable
        {
            get
            {
                return UserManager.IsFeatureAllowed( ApplicationRule.ModifyApplicationPreference.SaveOptions );
            }
        }

        public IApplicationService ApplicationServices
        {
            get; set;
        }

        /// <summary>
        /// ApplicationServices must already be assigned, as the constructor does, because every
        /// line here reads its preference object.
        /// </summary>
        void Initialize()
        {
            this.AutoSaveInterval = ApplicationServices.ApplicationPreference.AutoSaveInterval;
            // Assigning this before KeepScanShapesWithLsjFile matters: the setter may force
            // keep-shapes to true, and the later assignment then replaces that with the stored
            // value.
            this.SaveWithDeviceIndependentScanningData = ApplicationServices.ApplicationPreference.SaveWithDeviceIndependentScanningData;
            this.AreReopenedLastOpenedFiles = ApplicationServices.ApplicationPreference.AreReopenedLastOpenedFiles;
            this.KeepScanShapesWithLsjFile = ApplicationServices.ApplicationPreference.KeepScanShapesWithLsjFile;
        }

        #region IProjectTypePreferenceEditor Members

        public string CategoryName
        {
            get 
            {
                return LocalizingResources.ApplicationPreferences_Application;
            }
        }

        public string ItemName
        {
            get 
            {
                return LocalizingResources.ApplicationPreferences_Saving;
            }
        }

        /// <summary>
        /// Each read builds a new DataTemplate whose visual tree is a single SavingPreferenceView.
        /// </summary>
        public DataTemplate Template
        {
            get 
        {
                var template = new DataTemplate();
                var visualTreeFactory = new FrameworkElementFactory( typeof( SavingPreferenceView ) );
                template.VisualTree = visualTreeFactory;
                return template;
            }
        }

        public object ViewModel
        {
            get 
            {
                return this;
            }
        }

        /// <summary>
        /// Until this runs, edits live only in the property store; cancelling the dialog without
        /// calling it leaves the shared preferences untouched.
        /// </summary>
        public void CommitValues()
        {
            this.ApplicationServices.ApplicationPreference.SaveWithDeviceIndependentScanningData = this.SaveWithDeviceIndependentScanningData;
            this.ApplicationServices.ApplicationPreference.AutoSaveInterval = this.AutoSaveInterval;
            this.ApplicationServices.ApplicationPreference.AreReopenedLastOpenedFiles = this.AreReopenedLastOpenedFiles;
            this.ApplicationServices.ApplicationPreference.KeepScanShapesWithLsjFile = this.KeepScanShapesWithLsjFile;
        }

        /// <summary>
        /// No checks are made, so any interval value, including zero or negative, passes on to
        /// CommitValues.
        /// </summary>
        public bool ValidateValues()
        {
         	return true;
        }

        #endregion
    }
}
