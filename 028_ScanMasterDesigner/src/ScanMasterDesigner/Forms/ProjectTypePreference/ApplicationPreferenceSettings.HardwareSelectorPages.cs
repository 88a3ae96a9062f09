/*
 * Builds and drives a modal preferences dialog. Show uses a static flag to refuse a second entry,
 * stops all cameras and creates the view model over the shared preference instance. It then has
 * Initialize fill a flat list of preference editors, built-in pages first and then each project
 * type manager's pages, and group that list by category into a selectable tree. While the window
 * is open, the commit command validates every page through the tree and, only if all pass, commits
 * each editor, saves the preferences and copies values into application-wide settings.
 * Users-and-groups events reload or add the user role page and rebuild the tree.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;

using WelveVex.ScanDevice;
using DevComponents.DotNetBar.Controls;
using Ixtador.Framework;
using Ixtador.Forms.CustomShapes.Camera;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;


namespace ScanMasterDesigner.Forms.ProjectTypePreference
{
    /// <summary>
    /// Main Aplication Preference Editor.
    /// </summary>
    internal partial class ApplicationPreferenceSettings
        : PropertyStoreViewModelBase
        , IProjectTypePreferenceEditingService
        , IApplicationPreferenceEditorServices
        , IDisposable
    {
        #region Static Methods
        /// <summary>
        /// Show the ApplicationPreference Settings window and handle the retrieval of data 
        /// as a result of the modification
        /// </summary>
        /// <param name="applicationService">The application service.</param>
        public static void Show(IApplicationService applicationService)
        {
            // A static flag shared by every instance: a call made while the dialog is already open
            // returns at once and does nothing.
            if (!_inUse)
            {
                _inUse = true;

                // ApplicationPreferences is the shared singleton, so the Save in CommitChanges
                // writes the same object that Update_app_dimension later reads through
                // ApplicationPreference.Instance.
                var preferences = new ApplicationPreferenceSettings()
                    {
                        ApplicationService = applicationService,
                        ApplicationPreferences = ApplicationPreference.Instance
                    };

                // Cameras are stopped before any page is built. Once the dialog closes, the loop
                // below asks each project type manager to update its camera.
                CameraManager.Instance.StopAllCameras();

                // This must run before the window is created, since it fills PreferenceEditors and
                // the category tree that the window is handed.
                preferences.Initialize();

                var settingsWindow =
                    new ApplicationPreferenceSettingsWindow(preferences)
                        {
                            WindowStartupLocation = WindowStartupLocation.CenterScreen,
                            ShowInTaskbar = false
                        };
                // ShowDialog blocks until the window closes, so everything below runs only after
                // the dialog has ended.
                WindowHelper.ShowDialog(settingsWindow);

                // Clearing the flag lets the next call open the dialog again.
                _inUse = false;

                // This runs whether or not changes were committed; ChangesAccepted is not
                // consulted.
                foreach (IProjectTypeManager typeManager in applicationService.ProjectTypeManagers)
                {
                    typeManager.UpdateCamera();
                }
            }
        }
        #endregion

        #region Commands
        /// <summary>
        /// Gets a command for committing changes.
        /// </summary>
        public DelegateCommand CommitChangesCommand
        {
            get
            {
                // Each get returns a new DelegateCommand that wraps CommitChanges; the command
                // holds no state of its own.
                return new DelegateCommand(() => this.CommitChanges());
            }
        }
        #endregion

        #region Data Properties

        /// <summary>
        /// Distinct laser type names gathered from all project type managers during Initialize.
        /// </summary>
        public System.Collections.ObjectModel.Collection<string> LaserSettingsInUse { get; set; }

        public Collection<HardwareProfileIdentity> HardwareInUse { get; set; }

        public IApplicationService ApplicationService { get; set; }

        public ApplicationPreference ApplicationPreferences { get; set; }

        /// <summary>
        /// The flat, ordered list of every page. Within each category, tree items appear in this
        /// list's order, and commit walks this list. Initialize replaces it with a new list.
        /// </summary>
        private ObservableCollection<IProjectTypePreferenceEditor> PreferenceEditors
        {
            get => this.GetFromStore(() => this.PreferenceEditors);
            set
            {
                if (this.SetToStore(() => this.PreferenceEditors, value))
                {
                }
            }
        }

        /// <summary>
        /// Replaced wholesale by each tree rebuild rather than cleared, so any reference held to an
        /// earlier collection stops reflecting the tree.
        /// </summary>
        public ObservableCollection<ApplicationPreferenceEditorCatagory> ApplicationPreferenceEditorCatagories
        {
            get => this.GetFromStore(() => this.ApplicationPreferenceEditorCatagories);
            set => this.SetToStore(() => this.ApplicationPreferenceEditorCatagories, value);
        }

        /// <summary>
        /// All the application preferences are selected items for the tree.
        /// </summary>
        public ApplicationPreferenceEditorControlItem SelectedApplicationPreferenceControlItem
        {
            // Set only through UpdateSelectedApplicationPreferenceControlItem and may become null
            // when nothing is selected.
            get => this.GetFromStore(() => this.SelectedApplicationPreferenceControlItem);
            set
            {
                if (this.SetToStore(() => this.SelectedApplicationPreferenceControlItem, value))
                {
                }
            }
        }

        /// <summary>
        /// Set to true by CommitChanges once every page has validated and been committed; nothing
        /// here ever sets it back to false.
        /// </summary>
        public bool ChangesAccepted
        {
            get => this.GetFromStore(() => this.ChangesAccepted);
            set
            {
                if (this.SetToStore(() => this.ChangesAccepted, value))
                {

                }
            }
        }
        #endregion

        #region Methods Public

        /// <summary>
        /// The order matters: the new list has to exist before the two initializer steps add to it,
        /// built-in pages are added before project-type pages so they come first, and the tree is
        /// built last from the complete list.
        /// </summary>
        public void Initialize()
        {
            // Clear previous instances
            this.PreferenceEditors = new ObservableCollection<IProjectTypePreferenceEditor>();

            // Add the laser settings in use
            this.LaserSettingsInUse = this.GetLaserSettingsInUse();

            // Add the hardware in use
            this.HardwareInUse = this.GetHardwareInUse();

            // Add Application Preferences
            this.InitializeApplicationPreferenceEditor();

            // Add ProjectTypeManager Preferences
            this.InitializeProjectTypeSpecificPreferenceEditor();

            // Update/Refresh the editor tree.
            this.UpdateApplicationPreferenceEditorTree();
        }

        /// <summary>
        /// Updates the selected item of the tree from the current selection.
        /// </summary>
        public void UpdateSelectedApplicationPreferenceControlItem()
        {
            // FindSelectedItem can also mark an item as selected as a side effect (see there), so
            // calling this may change the tree's selection.
            this.SelectedApplicationPreferenceControlItem = this.FindSelectedItem();
        }
        #endregion

        #region Methods Private

        /// <summary>
        /// Passes the event's user role data to the current user role page. The null-conditional
        /// skips the call if that page has not been created.
        /// </summary>
        private void OnNewUserAndRoleAdded(object sender, UserDataEventArgs e)
        {
            // Get the user and role data
            this._userRolePreferenceEditor?.Initialize(e.UserRoleEditorData);
        }

        /// <summary>
        /// Creates a fresh user role page, built over the users-and-groups settings editor's data
        /// when there is any, and appends it to PreferenceEditors. Each call appends another page,
        /// and earlier ones stay in the list. The tree rebuild then selects its first item, after
        /// which the users-and-groups item is selected again. First throws
        /// InvalidOperationException if no category has the Application name or that category lacks
        /// the users-and-groups item.
        /// </summary>
        private void OnExistingUserAndRoleEdited(object sender, UserDataEventArgs e)
        {
            UserAndRoleEditor editingUserAndRoleData = null;

            // Both the users-and-groups editor and its settings editor must be present; otherwise
            // the page is created empty.
            if (this._usersAndGroupPreferenceEditor?.UserRoleSettingsEditor != null)
            {
                editingUserAndRoleData = this._usersAndGroupPreferenceEditor.UserRoleSettingsEditor.EditingUserAndRoleData;
            }

            bool hasEditing = editingUserAndRoleData != null;

            if (hasEditing)
            {
                this._userRolePreferenceEditor = new UserRolePreferenceEditor(editingUserAndRoleData);
            }
            else
            {
                this._userRolePreferenceEditor = new UserRolePreferenceEditor();
            }

            // Add the tab
            this.PreferenceEditors.Add(this._userRolePreferenceEditor);

            // Update the tree
            this.UpdateApplicationPreferenceEditorTree();

            // Get the new tab to select it
            var itemCatagory = this.ApplicationPreferenceEditorCatagories.Where(p => p.Name == LocalizingResources.ApplicationPreferences_Application).First();

            // Get the editor and flag as selected
            var itemEditor = itemCatagory.ApplicationPreferenceEditorControls.Where(this.IsUsersAndGroupsItem).First();

            // Select the new TAB
            itemEditor.IsSelected = true;
        }

        /// <summary>
        /// Checks whether the item holds the users and groups editor.
        /// </summary>
        private bool IsUsersAndGroupsItem(ApplicationPreferenceEditorControlItem item)
        {
            // Uses reference identity, so only the exact instance created in
            // InitializeApplicationPreferenceEditor matches, even if another editor compares
            // equal.
            return ReferenceEquals(item.ProjectTypePreferenceEditor, this._usersAndGroupPreferenceEditor);
        }

        /// <summary>
        /// Creates the built-in pages, wires the two users-and-groups events and adds the pages to
        /// PreferenceEditors. The user role page is created here but not added; it reaches the list
        /// only through OnExistingUserAndRoleEdited.
        /// </summary>
        private void InitializeApplicationPreferenceEditor()
        {
            this._usersAndGroupPreferenceEditor = new UsersAndGroupsVM();
            // Both handlers reference this view model. Because Initialize replaces the editors, a
            // second call would subscribe the new instance too.
            this._usersAndGroupPreferenceEditor.NewUserAndRoleAdded += this.OnNewUserAndRoleAdded;
            this._usersAndGroupPreferenceEditor.EditExistingUserAndRole += this.OnExistingUserAndRoleEdited;

            // Created up front so OnNewUserAndRoleAdded has a target before any edit event
            // arrives.
            this._userRolePreferenceEditor = new UserRolePreferenceEditor();

            this._hardwareSelectorPreferenceEditor = new HardwareSelectorPreferenceVM();
            this._laserPreferenceEditor = new LaserEditorControlVM();
            this._projectPreferenceEditor = new ProjectPreferenceVM();
            this._namePreferenceEditor = new NamePreferenceVM();
            this._visualPreferenceEditor = new VisualPreferenceVM();
            this._cameraPreferenceEditor = new CameraPreferenceVM();
            this._powerControlPage = new PowerControlVM();
            this._qualityControlPage = new QualityControlVM();
            this._focusPreferenceEditor = new FocusPreferenceVM();
            this._shortcutPreferenceEditor = new ShortcutCommandEditorVM();
            
            // This add order becomes the order of items within each category in the tree. The
            // first category yielded by the tree rebuild supplies the item that is selected at
            // start.
            this.PreferenceEditors.Add(this._usersAndGroupPreferenceEditor);
            this.PreferenceEditors.Add(this._hardwareSelectorPreferenceEditor);
            this.PreferenceEditors.Add(this._laserPreferenceEditor);
            this.PreferenceEditors.Add(this._projectPreferenceEditor);
            this.PreferenceEditors.Add(this._namePreferenceEditor);
            this.PreferenceEditors.Add(this._visualPreferenceEditor);
            this.PreferenceEditors.Add(this._cameraPreferenceEditor);
            this.PreferenceEditors.Add(this._powerControlPage);
            this.PreferenceEditors.Add(this._qualityControlPage);
            this.PreferenceEditors.Add(this._focusPreferenceEditor);
            this.PreferenceEditors.Add(this._shortcutPreferenceEditor);

        }

        private void InitializeProjectTypeSpecificPreferenceEditor()
        {
            // Each manager's ProjectTypePreferenceEditors must be non-null, because it is
            // enumerated without a check, unlike the results used in GetLaserSettingsInUse.
            foreach (var projectTypeManager in this.ApplicationService.ProjectTypeManagers)
            {
                var preferenceEditors = projectTypeManager.ProjectTypePreferenceEditors;

                foreach (var projectTypePreferenceEditor in preferenceEditors)
                {
                    this.PreferenceEditors.Add(projectTypePreferenceEditor);
                }
            }
        }

        /// <summary>
        /// Groups PreferenceEditors by CategoryName into new category and item objects. For
        /// example, editors in categories X, Y, X yield X holding items 1 and 3 and Y holding item
        /// 2. Earlier selection flags are lost because every object is new. The list must hold at
        /// least one editor, or the [0] indexing throws, and a null CategoryName throws in
        /// ContainsKey.
        /// </summary>
        private void UpdateApplicationPreferenceEditorTree()
        {
            var editorCatagoryDictionary = new Dictionary<string, ApplicationPreferenceEditorCatagory>();

            // Add the child tree dynamically...
            foreach (var item in this.PreferenceEditors)
            {
                // Use this category as the collection key
                if (!editorCatagoryDictionary.ContainsKey(item.CategoryName))
                {
                    var editorCategory = new ApplicationPreferenceEditorCatagory { Name = item.CategoryName };

                    editorCatagoryDictionary.Add(item.CategoryName, editorCategory);
                }

                // Every item is new on each rebuild but keeps a reference to the same editor
                // instance, so edits made in a page survive the rebuild.
                editorCatagoryDictionary[item.CategoryName].ApplicationPreferenceEditorControls.Add(new ApplicationPreferenceEditorControlItem { Name = item.ItemName, ProjectTypePreferenceEditor = item });
            }


            this.ApplicationPreferenceEditorCatagories = new ObservableCollection<ApplicationPreferenceEditorCatagory>();
            // Categories appear in the order Dictionary.Values yields them, and the category
            // selected at start is whichever comes first there.
            var dictionaryOjbectList = editorCatagoryDictionary.Values.ToList();

            foreach (var item in dictionaryOjbectList)
            {
                this.ApplicationPreferenceEditorCatagories.Add(item);
            }

            // Select the General tablet
            this.ApplicationPreferenceEditorCatagories[0].ApplicationPreferenceEditorControls[0].IsSelected = true;
        }

        /// <summary>
        /// Finds the currently selected ApplicationPreferenceEditorControlItem.
        /// </summary>
        private ApplicationPreferenceEditorControlItem FindSelectedItem()
        {
            // Walks the categories in order. A selected category wins: its first item is marked
            // selected and returned, or null if it has no items, and the search stops there.
            // Otherwise the first selected child of that category is taken. For example, with A
            // (nothing selected) followed by B (selected, items p and q), the result is p, and
            // p.IsSelected becomes true.
            ApplicationPreferenceEditorControlItem returnItem = null;

            // Find the selected one
            foreach (var activePreferenceCatagory in this.ApplicationPreferenceEditorCatagories)
            {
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
                    var childItems = activePreferenceCatagory.ApplicationPreferenceEditorControls.Where(p => p.IsSelected);
                    if (childItems != null)
                    {
                        returnItem = childItems.FirstOrDefault();
                    }

                    // Stops at the first category that has a selected child; later categories are
                    // not examined.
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

            // Validation walks the tree rather than PreferenceEditors. The break leaves only the
            // inner loop, so each category that holds an invalid page selects its first failing
            // item and shows its own error box. Two categories with bad pages therefore produce
            // two boxes.
            foreach (var activeCatagory in this.ApplicationPreferenceEditorCatagories)
            {
                foreach (var editor in activeCatagory.ApplicationPreferenceEditorControls)
                {
                    if (editor.ProjectTypePreferenceEditor.ValidateValues() == false)
                    {
                        editor.IsSelected = true;
                        var result = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(LocalizingResources.CommitChanges_InvalidValues);
                        validValues = false;
                        break;
                    }
                }
            }

            // Nothing is committed unless every page validated; otherwise the dialog stays as it
            // is, with the failing items selected.
            if (validValues)
            {
                // Commit all changes
                foreach (var preferenceEditor in this.PreferenceEditors)
                {
                    // Commits every editor in the flat list, including project-type pages, before
                    // the preferences are saved, so the save sees all committed values.
                    preferenceEditor.CommitValues();
                }

                this.ApplicationPreferences.Save();

                // Update Application Level Changes
                // Raise the UPDATE from C#.NET
                this.RaiseApplicationLevelChanges();
                
                // Applies the saved number of decimal places to numeric text boxes through the
                // theme helper.
                UpdateDecimalFormat(this.ApplicationPreferences.NumericTextBoxDecimalPlacesToShow);

                // Runs after Save, and its reads from ApplicationPreference.Instance see the
                // committed values, since Show binds that same instance.
                Update_app_dimension();
                this.ChangesAccepted = true;
            }
        }

        /// <summary>
        /// Copies the default shape, unit, font and hatch preferences into the static
        /// ApplicationInformation settings. The hatch patterns are looked up from the default hatch
        /// profile name through a helper rather than copied directly.
        /// </summary>
        private void Update_app_dimension()
        {
            Ixtador.Framework.ApplicationInformation.ShapeReferencePosition = ApplicationPreference.Instance.ShapeDefaultReferencePosition;
            
            Ixtador.Framework.ApplicationInformation.ShapeEditingMode = ApplicationPreference.Instance.ShapeDefaultEditingStyle;
            
            Ixtador.Framework.ApplicationInformation.ApplicationDefaultUnit = ApplicationPreference.Instance.ApplicationDefaultUnit;
            
            ApplicationInformation.DefaultFontName = ApplicationPreference.Instance.DefaultFontName;
            
            ApplicationInformation.ShowInitializeHatchWindow = ApplicationPreference.Instance.ShowInitializeHatchWindow;
            
            ApplicationInformation.DefaultHatchPatterns = ScanMaster.Data.Util.HatchSupportiveFunctions.GetDefaultHatchPatterns(ApplicationPreference.Instance.DefaultHatchProfileName);
            
            Ixtador.Framework.ApplicationInformation.DefaultHatchPatternProperties = ApplicationPreference.Instance.DefaultHatchPatternProperties;
        }

        /// <summary>
        /// Checks the flat list with no UI and stops at the first editor that fails, returning
        /// false.
        /// </summary>
        private bool ValidateValues()
        {
            bool validValues = true;

            foreach (var preferenceEditor in this.PreferenceEditors)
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
        /// Merges each manager's laser type names, skipping null results and duplicates in
        /// first-seen order. For example, [a, b] and [b, c] give [a, b, c].
        /// </summary>
        private Collection<string> GetLaserSettingsInUse()
        {
            var lasers = new Collection<string>();
            
            foreach (var projectTypeManager in this.ApplicationService.ProjectTypeManagers)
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
        /// Same merge for hardware profiles. Duplicates are detected by Collection.Contains, which
        /// uses HardwareProfileIdentity's equality.
        /// </summary>
        private Collection<HardwareProfileIdentity> GetHardwareInUse()
        {
            var hardwareProfiles = new Collection<HardwareProfileIdentity>();

            foreach (var projectTypeManager in this.ApplicationService.ProjectTypeManagers)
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
        #endregion

        #region Methods Support IProjectTypePreferenceEditingService

        /// <summary>
        /// Raised by OnApplicationPreferenceChanged for every property change a page reports.
        /// </summary>
        public event EventHandler<ApplicationPreferenceChangedEventArgs> ApplicationPreferenceChanged;

        /// <summary>
        /// Handler for application preference changes.
        /// </summary>
        /// <param name="changedPropertyName"></param>
        /// <param name="propertyValue"></param>
        public void OnApplicationPreferenceChanged(string changedPropertyName, object propertyValue)
        {
            // An ordinal, case-sensitive match against the property name that nameof produces. The
            // value must be a boxed int, or the cast throws InvalidCastException. The new format
            // takes effect at once, before any commit.
            if (string.Compare(changedPropertyName, nameof(ScanMaster.Data.UIPreference.NumericTextBoxDecimalPlaces), StringComparison.Ordinal) == 0)
            {
                UpdateDecimalFormat((int)propertyValue);
            }

            // Listeners are notified for every change, including the decimal places one handled
            // above.
            if (this.ApplicationPreferenceChanged != null)
            {
                this.ApplicationPreferenceChanged(this, new ApplicationPreferenceChangedEventArgs(changedPropertyName, propertyValue));
            }
        }

        /// <summary>
        /// Always millimeters, independent of the ApplicationDefaultUnit preference copied in
        /// Update_app_dimension.
        /// </summary>
        public Unit DefaultUnit => Unit.Millimeters;

        #endregion
        #region Methods Support IDisposable

        /// <summary>
        /// An explicit interface implementation, so callers must cast to IDisposable to reach it.
        /// </summary>
        void IDisposable.Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Disposes only the laser and camera pages, and only on the first call. Both fields are
        /// assigned in InitializeApplicationPreferenceEditor, so disposing before Initialize throws
        /// NullReferenceException. isDisposed is set whether or not disposing is true.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (this.isDisposed == false)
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

        #endregion

        #region Data Members

        private UsersAndGroupsVM _usersAndGroupPreferenceEditor;
        private ShortcutCommandEditorVM _shortcutPreferenceEditor = null;
        /// <summary>
        /// Replaced with a new page each time OnExistingUserAndRoleEdited runs.
        /// </summary>
        private UserRolePreferenceEditor _userRolePreferenceEditor;
        private LaserEditorControlVM _laserPreferenceEditor;
        private PowerControlVM _powerControlPage;
        private ProjectPreferenceVM _projectPreferenceEditor;
        private NamePreferenceVM _namePreferenceEditor;
        private VisualPreferenceVM _visualPreferenceEditor;

        private HardwareSelectorPreferenceVM _hardwareSelectorPreferenceEditor;

        private QualityControlVM _qualityControlPage;

        private CameraPreferenceVM _cameraPreferenceEditor;

        private FocusPreferenceVM _focusPreferenceEditor;

        private bool isDisposed;

        /// <summary>
        /// Static, so it guards Show across every instance for as long as the process runs.
        /// </summary>
        private static bool _inUse = false;
        #endregion Data Members
    }
}
