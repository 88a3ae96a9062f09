using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using DevComponents.DotNetBar.Controls;
using Ixtador.Framework;
using Ixtador.Forms.CustomShapes.Camera;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.ApplicationPreferenceControls;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModels;
using ScanMasterDesigner.ProjectType;
using ApplicationPreferenceGroupViewModel = A.ApplicationPreferenceGroupViewModel;


namespace ScanMasterDesigner.Forms.ProjectTypePreference
{
    /// <summary>
    /// Main Aplication Preference Editor.
    /// </summary>
    internal partial class ApplicationPreferenceSettings : PropertyStoreViewModelBase, IProjectTypePreferenceEditingService, IApplicationPreferenceEditorServices, IDisposable
    {
        #region Static Methods
        /// <summary>
        /// Show the ApplicationPreference Settings window and handler the retrieval of data 
        /// as a result of the modification
        /// </summary>
        /// <param name="applicationService">The application service.</param>
        public static void Show(IApplicationService applicationService)
        {
            // Blocks a second dialog while one is open. The window is modal, so the flag stays set
            // until ShowDialog returns.
            if (!_inUse)
            {
                _inUse = true;

                var prferences = new ApplicationPreferenceSettings()
                    {
                        ApplicationService = applicationService,
                        ApplicationPreferences = ApplicationPreference.Instance
                    };

                // Cameras are stopped before any page is built. They are refreshed per project
                // type through UpdateCamera after the dialog closes, whether or not changes were
                // accepted.
                CameraManager.Instance.StopAllCameras();

                prferences.Initialize();

                var settingsWindow =
                    new ApplicationPreferenceSettingsWindow(prferences)
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            ShowInTaskbar = false
                        };
                WindowHelper.ShowDialog(settingsWindow);
                
                // Cleared before the camera refresh, so the dialog can be opened again even if an
                // UpdateCamera call throws.
                _inUse = false;

                ((IDisposable)prferences).Dispose();

                foreach (IProjectTypeManager typeManager in applicationService.ProjectTypeManagers)
                {
                    typeManager.UpdateCamera();
                }
            }
        }
        #endregion Static Methods

        #region Commands

        #endregion Commands

        #region Public Methods
        /// <summary>
        /// Rebuilds from scratch. The editor list is replaced, so a repeat call does not pile up
        /// pages. The tree is built last because it groups whatever editors are in the list at that
        /// point.
        /// </summary>
        public void Initialize()
        {
            // Clear previous instances
            PreferenceEditors = new ObservableCollection<IProjectTypePreferenceEditor>();

            // Add the laser settings in use
            LaserSettingsInUse = GetLaserSettingsInUse();

            // Add the hardware in use
            HardwareInUse = GetHardwareInUse();

            // Add Application Preferences
            InitializeApplicationPreferenceEditor();

            // Add ProjectTypeManager Preferences
            InitializeProjectTypeSpecificPreferenceEditor();

            // Update/Refresh the editor tree.
            UpdateApplicationPreferenceEditorTree();
        }

        /// <summary>
        /// Updates the selected item of the tree from the current selection.
        /// </summary>
        public void UpdateSelectedApplicationPreferenceControlItem()
        {
            // Null when nothing in the tree is selected.
            SelectedApplicationPreferenceControlItem = FindSelectedItem();
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Hands the users and roles edited in the users and groups page (a user or role added,
        /// changed or removed) to the user files page. The null check skips it before
        /// InitializeApplicationPreferenceEditor has run.
        /// </summary>
        private void OnNewUserAndRoleAdded(object sender, UserDataEventArgs e)
        {
            // Get the user and role data
            _userRolePreferenceEditor?.Initialize(e.UserRoleEditorData);
        }

        /// <summary>
        /// Once a user has logged on in the users and groups page, the user files page is made
        /// again over the data that page edits, in the place of the one the list holds, and the
        /// tree is rebuilt. The rebuild selects the first item, and then the users-and-groups item
        /// is selected again. First throws InvalidOperationException if no category carries the
        /// Application name or that category lacks the users-and-groups item.
        /// </summary>
        private void OnExistingUserAndRoleEdited(object sender, UserDataEventArgs e)
        {
            UserAndRoleData editingUserAndRoleData = null;

            if (_usersAndGroupPreferenceEditor?.UserRoleSettingsEditor != null)
            {
                editingUserAndRoleData = _usersAndGroupPreferenceEditor.UserRoleSettingsEditor.EditingUserAndRoleData;
            }

            int index = PreferenceEditors.IndexOf(_userRolePreferenceEditor);

            // A page over its own copy is used when the settings editor holds no data being edited.
            if (editingUserAndRoleData != null)
            {
                _userRolePreferenceEditor = new global::A.UserFilesPreferenceEditor(editingUserAndRoleData);
            }
            else
            {
                _userRolePreferenceEditor = new global::A.UserFilesPreferenceEditor();
            }

            // Replace the tab
            PreferenceEditors[index] = _userRolePreferenceEditor;

            // Update the tree
            UpdateApplicationPreferenceEditorTree();

            // Get the users and groups tab to select it
            var itemCatagory = ApplicationPreferenceEditorCatagories.Where(p => p.Name == LocalizingResources.ApplicationPreferences_Application).First();

            // Get the editor and flag as selected
            var itemEditor = itemCatagory.ApplicationPreferenceEditorControls.Where(IsUsersAndGroupsItem).First();

            // Select the TAB
            itemEditor.IsSelected = true;
        }

        /// <summary>
        /// Checks whether the item holds the users and groups editor.
        /// </summary>
        private bool IsUsersAndGroupsItem(ApplicationPreferenceEditorControlItem item)
        {
            // Matches by reference against the current field, so a rebuilt tree still finds the
            // item that wraps this instance.
            return ReferenceEquals(item.ProjectTypePreferenceEditor, _usersAndGroupPreferenceEditor);
        }

        /// <summary>
        /// The order of adding sets the order of items within each category.
        /// </summary>
        private void InitializeApplicationPreferenceEditor()
        {
            _usersAndGroupPreferenceEditor = new UsersAndGroupsVM();
            _usersAndGroupPreferenceEditor.UserRoleDataChanged += OnNewUserAndRoleAdded;
            _usersAndGroupPreferenceEditor.LogOnSucceeded += OnExistingUserAndRoleEdited;

            _userRolePreferenceEditor = new global::A.UserFilesPreferenceEditor();

            _laserPreferenceEditor = new LaserEditorControlVM(ApplicationService, this);
            _cameraPreferenceEditor = new CameraPreferenceVM(ApplicationService, this);

            _shortcutPreferenceEditor = new ShortcutCommandEditorVM(ApplicationService);

            // Application-level pages are added before project-type pages, so they come first
            // within any category they share.
            PreferenceEditors.Add(_usersAndGroupPreferenceEditor);
            PreferenceEditors.Add(_laserPreferenceEditor);
            PreferenceEditors.Add(_cameraPreferenceEditor);
            PreferenceEditors.Add(new GeneralPreferenceViewModel(ApplicationService, this));
            PreferenceEditors.Add(new ApplicationFoldersViewModel());
            PreferenceEditors.Add(new ApplicationPreferenceViewModel(ApplicationService));
            PreferenceEditors.Add(_userRolePreferenceEditor);
            PreferenceEditors.Add(new global::A.HardwarePreferencesViewModel(ApplicationService, HardwareInUse));
            PreferenceEditors.Add(new AutoConnectPreferenceVM(ApplicationService));
            PreferenceEditors.Add(new MarkingAreaPreferenceViewModel(ApplicationService, this));
            PreferenceEditors.Add(new TransformationPreferenceViewModel(ApplicationService, this));
            PreferenceEditors.Add(new ProjectScriptsPreferenceViewModel());
            PreferenceEditors.Add(new TilingPreferenceViewModel(ApplicationService));
            PreferenceEditors.Add(new ScriptEditorPreferenceView(ApplicationService));
            PreferenceEditors.Add(new global::A.Canvas2DPreferenceEditor(ApplicationService));
            PreferenceEditors.Add(_shortcutPreferenceEditor);
        }

        /// <summary>
        /// Project-type pages are appended in manager order. A manager with no editors adds
        /// nothing.
        /// </summary>
        private void InitializeProjectTypeSpecificPreferenceEditor()
        {
            foreach (var projectTypeManager in ApplicationService.ProjectTypeManagers)
            {
                var preferenceEditors = projectTypeManager.ProjectTypePreferenceEditors;

                foreach (var projectTypePreferenceEditor in preferenceEditors)
                {
                    PreferenceEditors.Add(projectTypePreferenceEditor);
                }
            }
        }

        /// <summary>
        /// Groups editors by CategoryName with the default ordinal, case-sensitive comparer, so
        /// names that differ only in case give separate categories. A null CategoryName throws from
        /// the dictionary.
        /// </summary>
        private void UpdateApplicationPreferenceEditorTree()
        {
            var editorCatagoryDictionary = new Dictionary<string, ApplicationPreferenceGroupViewModel>();

            // Add the child tree dynamically...
            foreach (var item in PreferenceEditors)
            {
                // Use this category as the collection key
                if (!editorCatagoryDictionary.ContainsKey(item.CategoryName))
                {
                    var editorCategory = new ApplicationPreferenceGroupViewModel { Name = item.CategoryName };

                    editorCatagoryDictionary.Add(item.CategoryName, editorCategory);
                }

                editorCatagoryDictionary[item.CategoryName].ApplicationPreferenceEditorControls.Add(new ApplicationPreferenceEditorControlItem { Name = item.ItemName, ProjectTypePreferenceEditor = item });
            }


            // A new collection is assigned instead of clearing the old one, so the bound tree is
            // replaced and earlier selection flags are lost. At least one editor is required: the
            // first item of the first category is then selected, and an empty list makes that
            // indexing throw.
            ApplicationPreferenceEditorCatagories = new ObservableCollection<ApplicationPreferenceGroupViewModel>();
            var dictionaryOjbectList = editorCatagoryDictionary.Values.ToList();

            foreach (var item in dictionaryOjbectList)
            {
                ApplicationPreferenceEditorCatagories.Add(item);
            }

            // Select the General tablet
            ApplicationPreferenceEditorCatagories[0].ApplicationPreferenceEditorControls[0].IsSelected = true;
        }

        /// <summary>
        /// Finds the currently selected ApplicationPreferenceEditorControlItem.
        /// </summary>
        private ApplicationPreferenceEditorControlItem FindSelectedItem()
        {
            ApplicationPreferenceEditorControlItem returnItem = null;

            // Find the selected one
            foreach (var activePreferenceCatagory in this.ApplicationPreferenceEditorCatagories)
            {
                // A selected category stands for its first item, which is marked selected and
                // returned. An empty category returns null and ends the search.
                if (activePreferenceCatagory.IsSelected)
                {
                    if (activePreferenceCatagory.ApplicationPreferenceEditorControls.Count > 0)
                    {
                        activePreferenceCatagory.ApplicationPreferenceEditorControls[0].IsSelected = true;
                        returnItem = activePreferenceCatagory.ApplicationPreferenceEditorControls[0];
                    }

                    break;
                }
                else
                {
                    // Otherwise the first selected item in this category wins. Categories are
                    // searched in tree order.
                    var childItems = activePreferenceCatagory.ApplicationPreferenceEditorControls.Where(p => p.IsSelected);
                    if (childItems != null)
                    {
                        returnItem = childItems.FirstOrDefault();
                    }

                    if (returnItem != null)
                    {
                        break;
                    }
                }
            }

            return returnItem;
        }

        /// <summary>
        ///  This method is called when the commit changes command is executed.
        /// </summary>
        private void CommitChanges()
        {
            // Validate all preference editors
            bool validValues = true;

            // Every page is validated before any is committed, so a single invalid page leaves all
            // preferences unsaved and ChangesAccepted unset.
            foreach (var activeCatagory in this.ApplicationPreferenceEditorCatagories)
            {
                foreach (var editor in activeCatagory.ApplicationPreferenceEditorControls)
                {
                    if (editor.ProjectTypePreferenceEditor.ValidateValues() == false)
                    {
                        editor.IsSelected = true;
                        ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(LocalizingResources.CommitChanges_InvalidValues);
                        validValues = false;
                        // The break leaves only this category's loop. Later categories are still
                        // checked, and each one with an invalid page shows the message and selects
                        // that page.
                        break;
                    }
                }
            }

            if (validValues)
            {
                // Commit all changes
                foreach (var preferenceEditor in PreferenceEditors)
                {
                    // Values go into the shared ApplicationPreference first. Save and the steps
                    // below read them back, so they must follow this loop.
                    preferenceEditor.CommitValues();
                }

                ApplicationPreferences.Save();

                // Update Application Level Changes
                // Raise the UPDATE from C#.NET
                RaiseApplicationLevelChanges();

                // Reapplies the format from the saved value. This replaces any preview set through
                // OnApplicationPreferenceChanged.
                UpdateDecimalFormat(ApplicationPreferences.NumericTextBoxDecimalPlacesToShow);

                UpdateApplicationDimension();

                // Set last, and only after a fully successful commit.
                ChangesAccepted = true;
            }
        }

        /// <summary>
        /// Reads ApplicationPreference.Instance, the object Show assigned to
        /// ApplicationPreferences, so it sees the values just committed. Hatch patterns are looked
        /// up by profile name rather than copied.
        /// </summary>
        private void UpdateApplicationDimension()
        {
            ApplicationInformation.ShapeReferencePosition = ApplicationPreference.Instance.ShapeDefaultReferencePosition;
            ApplicationInformation.ShapeEditingMode = ApplicationPreference.Instance.ShapeDefaultEditingStyle;
            ApplicationInformation.ApplicationDefaultUnit = ApplicationPreference.Instance.ApplicationDefaultUnit;
            ApplicationInformation.DefaultFontName = ApplicationPreference.Instance.DefaultFontName;
            ApplicationInformation.ShowInitializeHatchWindow = ApplicationPreference.Instance.ShowInitializeHatchWindow;
            ApplicationInformation.DefaultHatchPatterns = ScanMaster.Data.Util.HatchSupportiveFunctions.GetDefaultHatchPatterns(ApplicationPreference.Instance.DefaultHatchProfileName);
            ApplicationInformation.DefaultHatchPatternProperties = ApplicationPreference.Instance.DefaultHatchPatternProperties;
        }

        /// <summary>
        /// Hands the committed preferences on to what reads them only at start: the application's
        /// UI style and each project type's.
        /// </summary>
        private void RaiseApplicationLevelChanges()
        {
            ApplicationService.UpdateUIStyle(ApplicationPreferences.UIColorScheme, ApplicationPreferences.UIBaseSchemeColor);
            foreach (IProjectTypeManager typeManager in ApplicationService.ProjectTypeManagers)
            {
                typeManager.UpdateUIStyle();
            }
        }

        private bool ValidateValues()
        {
            bool validValues = true;

            foreach (var preferenceEditor in PreferenceEditors)
            {
                if (preferenceEditor.ValidateValues() == false)
                {
                    validValues = false;
                    break;
                }
            }

            return validValues;
        }

        /// <summary>
        /// Merges laser types from all project-type managers, keeps first-seen order and drops
        /// duplicates by string equality. A manager that returns null is skipped. Each Contains is
        /// a linear scan.
        /// </summary>
        private Collection<string> GetLaserSettingsInUse()
        {
            var lasers = new Collection<string>();
            
            foreach (var projectTypeManager in ApplicationService.ProjectTypeManagers)
            {
                var tempLaserSettingsInUse = projectTypeManager.GetLaserTypesInUse();

                if (tempLaserSettingsInUse != null)
                {
                    foreach (string laserItem in tempLaserSettingsInUse)
                    {
                        if (!lasers.Contains(laserItem))
                        {
                            lasers.Add(laserItem);
                        }
                    }
                }
            }

            return lasers;
        }

        /// <summary>
        /// Same merge for hardware profiles. Duplicates are found through HardwareProfileIdentity's
        /// Equals.
        /// </summary>
        private Collection<HardwareProfileIdentity> GetHardwareInUse()
        {
            var hardwareProfiles = new Collection<HardwareProfileIdentity>();

            foreach (var projectTypeManager in ApplicationService.ProjectTypeManagers)
            {
                var tempHardwareInUse = projectTypeManager.GetHardwareInUse();

                if (tempHardwareInUse != null)
                {
                    foreach (var hardwareProfileItem in tempHardwareInUse)
                    {
                        if (!hardwareProfiles.Contains(hardwareProfileItem))
                        {
                            hardwareProfiles.Add(hardwareProfileItem);
                        }
                    }
                }
            }

            return hardwareProfiles;
        }

        /// <summary>
        /// Update the decimal format in all themes
        /// except RadScheduler
        /// </summary>
        /// <param name="decimalPlaceToShow"></param>
        private static void UpdateDecimalFormat(int decimalPlaceToShow)
        {
            ThemeHelper.UpdateNumericTextBoxFormat(decimalPlaceToShow);
        }

        #endregion Private Methods

        #region Events
        public event EventHandler<ApplicationPreferenceChangedEventArgs> ApplicationPreferenceChanged;
        #endregion Events

        #region Public Methods
        /// <summary>
        /// Handler for application preference changes.
        /// </summary>
        /// <param name="changedPropertyName"></param>
        /// <param name="propertyValue"></param>
        public void OnApplicationPreferenceChanged(string changedPropertyName, object propertyValue)
        {
            // Ordinal, case-sensitive match, so the literal must equal exactly the name the
            // general page sends (NumericTextBoxDecimalPlaces). The value must be a boxed int or the
            // cast throws InvalidCastException. The format is applied at once, before any commit.
            if (string.Compare(changedPropertyName, "NumericTextBoxDecimalPlaces", StringComparison.Ordinal) == 0)
            {
                UpdateDecimalFormat((int)propertyValue);
            }

            // Listeners are raised for every change, including decimal places.
            if (ApplicationPreferenceChanged != null)
            {
                ApplicationPreferenceChanged(this, new ApplicationPreferenceChangedEventArgs(changedPropertyName, propertyValue));
            }
        }

        /// <summary>
        /// Dispose of objects within this class.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of objects within this class (protected).
        /// </summary>
        /// <param name="disposing">If this value is true, then dispose of managed objects.</param>
        protected virtual void Dispose(bool disposing)
        {
            // The flag makes later calls skip the managed cleanup. Only the laser and camera pages
            // are disposed, and both fields are set by Initialize.
            if (!this.isDisposed)
            {
                if (disposing)
                {
                    // This object is being used to Dispose of objects

                    // Make Laser Preference Editor dispose its resources
                    this._laserPreferenceEditor.Dispose();
                    this._cameraPreferenceEditor.Dispose();
                }
            }

            this.isDisposed = true;
        }

        #endregion Public Methods

        #region Command Delegate Bindings

        #region Public Command Delegate Bindings
        /// <summary>
        /// Gets a command for committing changes.
        /// </summary>
        public DelegateCommand CommitChangesCommand
        {
            get
            {
                // Each read returns a new command object.
                return new DelegateCommand(() => this.CommitChanges());
            }
        }

        /// <summary>
        /// Fixed at millimeters, independent of the ApplicationDefaultUnit preference.
        /// </summary>
        public Unit DefaultUnit => Unit.Millimeters;

        #endregion

        #endregion Command Delegate Bindings

        #region Private Data Members

        private UsersAndGroupsVM _usersAndGroupPreferenceEditor;
        private global::A.UserFilesPreferenceEditor _userRolePreferenceEditor;
        private LaserEditorControlVM _laserPreferenceEditor;
        private CameraPreferenceVM _cameraPreferenceEditor;
        private ShortcutCommandEditorVM _shortcutPreferenceEditor = null;
        private bool isDisposed;
        /// <summary>
        /// Static, so it is shared by every instance in the process.
        /// </summary>
        private static bool _inUse = false;
        #endregion Private Data Members

        #region Data Binding Properties

        public Collection<string> LaserSettingsInUse { get; set; }
        public Collection<HardwareProfileIdentity> HardwareInUse { get; set; }
        public IApplicationService ApplicationService { get; set; }
        public ApplicationPreference ApplicationPreferences { get; set; }
        private ObservableCollection<IProjectTypePreferenceEditor> PreferenceEditors
        {
            get
            {
                return this.GetFromStore(() => this.PreferenceEditors);
            }
            set
            {
                if (this.SetToStore(() => this.PreferenceEditors, value))
                {
                }
            }
        }

        /// <summary>
        /// Property for getting a binding to collection of ApplicationPreferenceGroupViewModel
        /// </summary>
        public ObservableCollection<ApplicationPreferenceGroupViewModel> ApplicationPreferenceEditorCatagories
        {
            get
            {
                return this.GetFromStore(() => this.ApplicationPreferenceEditorCatagories);
            }
            set
            {
                this.SetToStore(() => this.ApplicationPreferenceEditorCatagories, value);
            }
        }

        /// <summary>
        /// All the application preferences are selected items for the tree.
        /// </summary>
        public ApplicationPreferenceEditorControlItem SelectedApplicationPreferenceControlItem
        {
            get
            {
                return this.GetFromStore(() => this.SelectedApplicationPreferenceControlItem);
            }
            set
            {
                if (this.SetToStore(() => this.SelectedApplicationPreferenceControlItem, value))
                {
                }
            }
        }
        #endregion Data Binding Properties

        #region UI Operation
        public bool ChangesAccepted
        {
            get
            {
                return this.GetFromStore(() => this.ChangesAccepted);
            }
            set
            {
                if (this.SetToStore(() => this.ChangesAccepted, value))
                {

                }
            }
        }
        #endregion UI Operation
    }
}
