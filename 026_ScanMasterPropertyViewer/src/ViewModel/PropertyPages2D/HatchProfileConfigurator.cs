/*
 * Two view-model pieces for hatch profiles live here. HatchProfileConfigurator keeps the settings
 * for a configuration view model, builds that model lazily on first use or eagerly when the editor
 * is loaded, and exposes the dialog result and the chosen profile. HatchProfileFolderVM stands for
 * one folder of hatch profile files. It reads and writes a small XML config file in that folder to
 * decide whether the folder appears in the profile menu. It moves dropped folders or files into
 * itself on disk, then asks the library view service to rebuild and reselect, and it derives a
 * filtered child list from Items.
 */
using System;
using System.Linq;
using ScanMaster.Data;
using Ixtador.Framework.Hatch;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
using System.Collections.Generic;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using Ixtador.Framework;
using StringResources = A.Resources;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    /// <summary>
    /// Implements the editor interface by handing every call to a HatchProfileConfigurationVM,
    /// which is replaced with a new one each time the editor is loaded.
    /// </summary>
    public class HatchProfileConfigurator : IHatchProfileConfigurationEditor
    {
        private HatchProfileConfigurationVM vm;

        private Unit unit;

        private bool showCloseButton;

        /// <summary>
        /// The settings fields let the lazy build in ConfigurationVM give the view model the same
        /// inputs as an explicit load.
        /// </summary>
        private IList<HatchPattern> defaultHatchPatternProperties;

        private float xFactor;

        private IApplicationService services;

        /// <summary>
        /// False from the constructor until LoadHatchProfileConfigurationEditor sets it. It is
        /// passed to the view model in the showCloseButton position.
        /// </summary>
        private bool needToSelectDefaultHatchProfile;

        private float laserBeamWidthInMM;

        public HatchProfileConfigurator(
            IApplicationService services, 
            Unit unit, 
            float laserBeamWidthInMM, 
            IList<HatchPattern> defaultHatchPatternProperties, 
            float xFactor)
        {
            this.services = services;

            this.unit = unit;

            this.xFactor = xFactor;

            this.defaultHatchPatternProperties = defaultHatchPatternProperties;

            this.needToSelectDefaultHatchProfile = false;

            this.laserBeamWidthInMM = laserBeamWidthInMM;
        }

        /// <summary>
        /// Builds the view model from the stored fields on the first read, so
        /// ShowConfigurationWidow and SelectedHatchProfile work even before
        /// LoadHatchProfileConfigurationEditor is called. After that the same instance is reused
        /// until a reload replaces it.
        /// </summary>
        private HatchProfileConfigurationVM ConfigurationVM
        {
            get
            {
                if (this.vm == null)
                {
                    LoadConfigurationVM(
                        this.services, 
                        this.needToSelectDefaultHatchProfile, 
                        this.unit, 
                        this.laserBeamWidthInMM, 
                        this.defaultHatchPatternProperties, 
                        this.xFactor);
                }
                return this.vm;
            }
        }

        /// <summary>
        /// Always replaces the current view model with a new one, dropping any selection made in
        /// the old one. The arguments are not copied into the fields.
        /// </summary>
        internal void ReloadConfigurationVM(
            IApplicationService services, 
            bool showCloseButton, 
            Unit unit, 
            float laserBeamWidthInMM, 
            IList<HatchPattern> defaultHatchPatternProperties,
            float xFactor)
        {
            LoadConfigurationVM(
                services, 
                showCloseButton, 
                unit, 
                laserBeamWidthInMM, 
                defaultHatchPatternProperties, 
                xFactor);
        }

        void LoadConfigurationVM(
            IApplicationService services, 
            bool showCloseButton, 
            Unit unit, 
            float laserBeamWidthInMM, 
            IList<HatchPattern> defaultHatchPatternProperties,
            float xFactor)
        {
            this.vm = new HatchProfileConfigurationVM(
                services, 
                showCloseButton, 
                unit, 
                laserBeamWidthInMM, 
                defaultHatchPatternProperties, 
                xFactor);
        }

        #region IHatchProfileConfigurationEditor

        /// <summary>
        /// Stores the new settings, then immediately builds a fresh view model in place of any
        /// earlier one. The beam width passed here goes to the new view model but is not written to
        /// the laserBeamWidthInMM field, which keeps its constructor value.
        /// </summary>
        public void LoadHatchProfileConfigurationEditor(
            IApplicationService services, 
            bool needToSelectDefaultHatchProfile,
            Unit unit, 
            float laserBeamWidthInMM,
            IList<HatchPattern> defaultHatchPatternProperties,
            float xFactor)
        {
            this.services = services;
            this.unit = unit;
            this.xFactor = xFactor;
            this.defaultHatchPatternProperties = defaultHatchPatternProperties;
            this.needToSelectDefaultHatchProfile = needToSelectDefaultHatchProfile;

            ReloadConfigurationVM(
                services, 
                needToSelectDefaultHatchProfile, 
                unit, 
                laserBeamWidthInMM,
                defaultHatchPatternProperties,
                xFactor);
        }

        /// <summary>
        /// Reading ConfigurationVM builds the view model first if none exists, so the call always
        /// reaches a model.
        /// </summary>
        public bool ShowConfigurationWidow()
        {
            return this.ConfigurationVM.ShowConfigurationWidow();
        }

        public HatchProfile SelectedHatchProfile
        {
            get
            {
                // The ConfigurationVM check always passes, because reading that property builds
                // the model. Null is returned only when no laser profile view model is selected.
                if (this.ConfigurationVM != null && this.ConfigurationVM.SelectedLaserProfileVM != null)
                {
                    return this.ConfigurationVM.SelectedLaserProfileVM.HatchProfile;
                }
                else
                {
                    return null;
                }
            }
        }

        #endregion IHatchProfileConfigurationEditor
    }

    /// <summary>
    /// Tree node for one hatch profile folder. FilePath is the folder on disk, Items holds its
    /// child folders and profiles, and FilteredItems holds the subset chosen by ApplyFilter.
    /// </summary>
    public class HatchProfileFolderVM : HatchProfileMenuItemVM
    {
        private IHatchLibraryViewService hatchLibraryViewService;

        #region Constructor

        public HatchProfileFolderVM(string filePath, IHatchLibraryViewService materialLibraryViewService)
        {
            this.FilePath = filePath;

            this.hatchLibraryViewService = materialLibraryViewService;

            // The menu state behind the link text and message is read once here from the folder's
            // config file. Both collections start empty.
            bool showMessage = GetShowDirectoryMessageFromFile(filePath);
            this.UpdateVisuals(showMessage);

            this.Items = new System.Collections.ObjectModel.ObservableCollection<HatchProfileMenuItemVM>();
            this.FilteredItems = new System.Collections.ObjectModel.ObservableCollection<HatchProfileMenuItemVM>();
        }
        #endregion

        #region Properties and Fields

        #region Properties

        public string LinkContent { get { return this.GetFromStore(() => LinkContent); } set { this.SetToStore(() => LinkContent, value); } }

        /// <summary>
        /// Each read returns a new command that sends drops to OnDrop and uses CanDrop as its
        /// enabled check.
        /// </summary>
        public System.Windows.Input.ICommand OnDropCommand
        {
            get
            {
                return new ScanMasterDesigner.Framework.Wpf.DelegateCommand<ScanMasterDesigner.Framework.Wpf.TreeViewHelper.TreeViewDragDropData>(OnDrop, delegate (ScanMasterDesigner.Framework.Wpf.TreeViewHelper.TreeViewDragDropData a) { return CanDrop(a); });
            }
        }

        /// <summary>
        /// Both branches return true, so the DataContext type does not change the result. If the
        /// sender is not a FrameworkElement, or its DataContext is null, the type check throws, and
        /// the exception is rethrown with the sender and the data attached.
        /// </summary>
        private static bool CanDrop(ScanMasterDesigner.Framework.Wpf.TreeViewHelper.TreeViewDragDropData data)
        {
            System.Windows.FrameworkElement frameworkElement = null;
            try
            {
                frameworkElement = data.Sender as System.Windows.FrameworkElement;
                if (frameworkElement.DataContext.GetType() == typeof(ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary.MaterialLibraryFolderVM))
                {
                    return true;
                }
                else
                {
                    return true;
                }

            }
            catch (Exception ex)
            {
                ex.Data.Add("frameworkElement", frameworkElement);
                ex.Data.Add("data", data);
                throw;
            }
        }

        /// <summary>
        /// Pulls the dragged view model out of the drag data, trying the folder type before the
        /// profile type, and hands it to the move overload.
        /// </summary>
        private void Drop(ScanMasterDesigner.Framework.Wpf.TreeViewHelper.TreeViewDragDropData data)
        {
            object droppedItem = null;
            try
            {
                //Is this a hatch profile dir item?
                droppedItem = data.DragDropEventArgs.Data.GetData(typeof(HatchProfileFolderVM));

                // Folder data is tried first; a HatchProfileVM is only looked for when no folder
                // is in the drag data.
                if (droppedItem == null)
                {
                    //Must be a file item then
                    droppedItem = data.DragDropEventArgs.Data.GetData(typeof(HatchProfileVM));
                }

                // The cast gives null when the drag data holds neither type.
                HatchProfileMenuItemVM dropped = droppedItem as HatchProfileMenuItemVM;

                Drop(dropped);

            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("data", data);
                ex.Data.Add("droppedItem", droppedItem);
                throw;
            }
        }

        /// <summary>
        /// Moves the dropped folder or file into this folder on disk and keeps its last path
        /// segment as the name. Nothing happens unless this folder exists on disk. Whether the
        /// dropped path is an existing directory decides between a directory move and a file move.
        /// </summary>
        private void Drop(HatchProfileMenuItemVM dropped)
        {
            //Is this a hatch profile folder item?
            string newFilePath = null;
            string newDirPath = null;
            try
            {
                if (System.IO.Directory.Exists(this.FilePath))
                {
                    //Is the dropped somewhat valid?
                    if (System.IO.Directory.Exists(dropped.FilePath))
                    {
                        //Let's move the dir
                        newDirPath = System.IO.Path.Combine(
                            this.FilePath,
                            dropped.FilePath.Substring(dropped.FilePath.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase) + 1));

                        // The new path keeps everything after the source's last backslash. A
                        // source ending in "\Profiles\Steel" dropped on "...\Hatch\Old" becomes
                        // "...\Hatch\Old\Steel". When there is no backslash, LastIndexOf gives -1,
                        // the substring starts at 0, and the whole path is used as the name.
                        try
                        {
                            System.IO.Directory.Move(dropped.FilePath, newDirPath);

                            // The item collection is rebuilt before the selection, so the moved
                            // item already exists under its new path when it is looked up.
                            this.hatchLibraryViewService.CreateItemCollection();
                            this.hatchLibraryViewService.SelectItemInItemList(newDirPath);
                        }
                        catch (System.IO.IOException)
                        {
                            // An existing target, a move into the folder's own subfolder, a locked
                            // item, or missing rights end here as a message box instead of an
                            // exception. Any other exception goes to the outer handler and is
                            // rethrown.
                            OperationFailedImpossible();
                        }
                        catch (System.Security.SecurityException)
                        {
                            OperationFailedImpossible();
                        }
                        catch (System.UnauthorizedAccessException)
                        {
                            OperationFailedImpossible();
                        }
                    }
                    else
                    {
                        //Let's move the file
                        newFilePath = System.IO.Path.Combine(
                            this.FilePath,
                            dropped.FilePath.Substring(dropped.FilePath.LastIndexOf(@"\", StringComparison.OrdinalIgnoreCase) + 1));

                        try
                        {
                            // File.Move throws IOException when a file with that name already
                            // exists in this folder. That case ends in the message box below and
                            // the source stays where it was.
                            System.IO.File.Move(dropped.FilePath, newFilePath);

                            this.hatchLibraryViewService.CreateItemCollection();
                            this.hatchLibraryViewService.SelectItemInItemList(newFilePath);
                        }
                        catch (System.IO.IOException)
                        {
                            OperationFailedImpossible();
                        }
                        catch (System.Security.SecurityException)
                        {
                            OperationFailedImpossible();
                        }
                        catch (System.UnauthorizedAccessException)
                        {
                            OperationFailedImpossible();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add("dropped", dropped);
                ex.Data.Add("newFilePath", newFilePath);
                ex.Data.Add("newDirPath", newDirPath);
                throw;
            }
        }

        /// <summary>
        /// Shows a generic could-not-complete warning with the application name as caption. It adds
        /// right-aligned, right-to-left reading options when the current UI culture reads right to
        /// left.
        /// </summary>
        private static void OperationFailedImpossible()
        {
            System.Windows.Forms.MessageBoxOptions messageBoxOptions = default(System.Windows.Forms.MessageBoxOptions);
            try
            {
                messageBoxOptions = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? System.Windows.Forms.MessageBoxOptions.RightAlign | System.Windows.Forms.MessageBoxOptions.RtlReading : default(System.Windows.Forms.MessageBoxOptions);
                System.Windows.Forms.DialogResult dr = System.Windows.Forms.MessageBox.Show(StringResources.MaterialLibrary_CouldNotCompleteOperation,
                             Ixtador.Framework.ApplicationInformation.ApplicationName,
                             System.Windows.Forms.MessageBoxButtons.OK,
                             System.Windows.Forms.MessageBoxIcon.Exclamation,
                             System.Windows.Forms.MessageBoxDefaultButton.Button1,
                             messageBoxOptions);
            }
            catch (Exception ex)
            {
                ex.Data.Add(nameof(messageBoxOptions), messageBoxOptions);
                throw;
            }
        }

        public string ShowHideMessage { get { return this.GetFromStore(() => ShowHideMessage); } set { this.SetToStore(() => ShowHideMessage, value); } }

        /// <summary>
        /// Each read returns a new command that toggles whether this folder appears in the profile
        /// menu.
        /// </summary>
        public ScanMasterDesigner.Framework.Wpf.DelegateCommand AddRemoveFoldersCommand
        {
            get
            {
                return new ScanMasterDesigner.Framework.Wpf.DelegateCommand(
                  delegate { AddRemoveItselfFromMenu(); }
               );
            }
        }

        /// <summary>
        /// Returns the localized root label when FilePath exactly equals the hatch profile root,
        /// and otherwise the last path segment, such as "Steel" for "...\Hatch\Steel". The string
        /// comparison is ordinal and case-sensitive, so a path that differs only in case or by a
        /// trailing separator is treated as an ordinary folder.
        /// </summary>
        public string Name
        {
            get
            {
                string rootPath = null;
                try
                {
                    //Is this the root path?
                    rootPath = System.IO.Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ProfileFolder, FileNameResources.HatchProfileFolderPath);
                    if (this.FilePath == rootPath)
                    {
                        return StringResources.HatchProfileRoot;
                    }
                    else
                    {
                        System.IO.DirectoryInfo dirInfo = new System.IO.DirectoryInfo(this.FilePath);
                        return dirInfo.Name;
                    }
                }
                catch (Exception ex)
                {
                    ex.Data.Add("rootPath", rootPath);
                    throw;
                }
            }
        }

        public System.Collections.ObjectModel.ObservableCollection<HatchProfileMenuItemVM> Items { get { return this.GetFromStore(() => Items); } private set { this.SetToStore(() => Items, value); } }

        /// <summary>
        /// Set by ApplyFilter. A parent folder's ApplyFilter reads this value to decide whether to
        /// keep this folder.
        /// </summary>
        public IEnumerable<HatchProfileMenuItemVM> FilteredItems { get { return this.GetFromStore(() => FilteredItems); } set { this.SetToStore(() => FilteredItems, value); } }

        /// <summary>
        /// Uses the same exact-string root comparison as Name.
        /// </summary>
        public bool IsRoot => this.FilePath == System.IO.Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ProfileFolder, FileNameResources.HatchProfileFolderPath);
        #endregion

        #region Methods
        private void OnDrop(ScanMasterDesigner.Framework.Wpf.TreeViewHelper.TreeViewDragDropData data)
        {
            try
            {
                Drop(data);
            }
            catch (Exception ex)
            {
                ex.Data.Add("data", data);
                throw;
            }
        }

        /// <summary>
        /// The current state comes from ShowHideMessage rather than a flag. If it equals the
        /// "shown" text that UpdateVisuals(true) assigns, the folder is removed from the menu;
        /// otherwise it is added.
        /// </summary>
        private void AddRemoveItselfFromMenu()
        {
            try
            {
                if (this.ShowHideMessage == StringResources.ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsShownInTheProfileMenu)
                {
                    this.RemoveThisFolderFromLibraryViewMenu();
                }
                else
                {
                    this.AddThisFolderToLibraryViewMenu();
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                throw;
            }
        }
        /// <summary>
        /// Marks the folder for the menu by writing a config XML whose ShowInMenu element is true,
        /// in the shape GetShowDirectoryMessageFromFile reads back. Any existing config file is
        /// overwritten. Visuals change only after the write succeeds, so on an IO or access error
        /// the old state stays and an error box is shown.
        /// </summary>
        private void AddThisFolderToLibraryViewMenu()
        {
            string configFilePath = null;
            string str = null;
            try
            {
                configFilePath = System.IO.Path.Combine(this.FilePath, FileNameResources.FileName_DirConfigXml);

                str = @"<?xml version=""1.0"" encoding=""utf-8""?>" + System.Environment.NewLine;
                str = str + "<DirectoryConfig>" + System.Environment.NewLine;
                str = str + "   <ShowInMenu>true</ShowInMenu>" + System.Environment.NewLine;
                str = str + "</DirectoryConfig>";

                try
                {
                    System.IO.File.WriteAllText(configFilePath, str);

                    this.UpdateVisuals(true);
                }
                catch (System.IO.IOException)
                {
                    System.Windows.Forms.DialogResult drc = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(StringResources.ErrorMsg_MeterialLibraryLoadDialog_CouldNotAddToProfileMenu);
                }
                catch (System.UnauthorizedAccessException)
                {
                    System.Windows.Forms.DialogResult drc = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(StringResources.ErrorMsg_MeterialLibraryLoadDialog_CouldNotAddToProfileMenu);
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add(nameof(configFilePath), configFilePath);
                ex.Data.Add(nameof(str), str);
                throw;
            }
        }

        /// <summary>
        /// Removes the folder from the menu by deleting its config file, which
        /// GetShowDirectoryMessageFromFile then reads as false. File.Delete does not throw when the
        /// file is already gone, so the visuals still switch to hidden in that case.
        /// </summary>
        private void RemoveThisFolderFromLibraryViewMenu()
        {
            string configFilePath = null;
            try
            {
                configFilePath = System.IO.Path.Combine(this.FilePath, FileNameResources.FileName_DirConfigXml);

                try
                {
                    System.IO.File.Delete(configFilePath);

                    this.UpdateVisuals(false);
                }
                catch (System.IO.IOException)
                {
                    System.Windows.Forms.DialogResult drc = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(StringResources.ErrorMsg_MeterialLibraryLoadDialog_CouldNotRemovedFromProfileMenu);
                }
                catch (System.UnauthorizedAccessException)
                {
                    System.Windows.Forms.DialogResult drc = ScanMasterDesigner.Framework.Extensions.MessageBoxUtil.ShowError(StringResources.ErrorMsg_MeterialLibraryLoadDialog_CouldNotRemovedFromProfileMenu);
                }


            }
            catch (Exception ex)
            {
                ex.Data.Add("this", this);
                ex.Data.Add(nameof(configFilePath), configFilePath);
                throw;
            }
        }

        /// <summary>
        /// Returns the ShowInMenu value from the folder's config file, or false when there is no
        /// file or no such element. Only top-level DirectoryConfig nodes and their direct
        /// ShowInMenu children are examined. If several ShowInMenu elements exist, the last one
        /// read wins.
        /// </summary>
        private static bool GetShowDirectoryMessageFromFile(string dirPath)
        {
            bool configFileData = false;
            string configFilePath = null;
            System.Xml.XmlDocument configXmlDoc = null;
            System.Collections.IEnumerator configXmlDocNodeEnum = null;
            System.Xml.XmlNode configXmlDocNode = null;
            System.Collections.IEnumerator configXmlDocChildNodeEnum = null;
            System.Xml.XmlNode configXmlDocChildNode = null;
            IDisposable dispo = null;
            try
            {
                configFileData = false;

                //Load configfile
                configFilePath = System.IO.Path.Combine(dirPath, FileNameResources.FileName_DirConfigXml);

                if (System.IO.File.Exists(configFilePath))
                {
                    //Create the xml document to be used to load the config file.
                    configXmlDoc = new System.Xml.XmlDocument();

                    // Malformed XML and read errors are swallowed here rather than rethrown, so
                    // they do not abort the folder view model's constructor; the walk below still
                    // runs over the document.
                    try
                    {
                        configXmlDoc.Load(configFilePath);
                    }
                    catch (System.Xml.XmlException)
                    {
                        //This file is not a valid config file
                    }
                    catch (System.IO.IOException)
                    {
                        //The file could not be read
                    }

                    //Go trough the config file and check each node
                    configXmlDocNodeEnum = configXmlDoc.ChildNodes.GetEnumerator();
                    try
                    {
                        while (configXmlDocNodeEnum.MoveNext())
                        {
                            configXmlDocNode = (System.Xml.XmlNode)configXmlDocNodeEnum.Current;
                            if (configXmlDocNode.Name == "DirectoryConfig")
                            {
                                //This is the config node
                                //Examine inner node
                                configXmlDocChildNodeEnum = configXmlDocNode.ChildNodes.GetEnumerator();
                                try
                                {
                                    while (configXmlDocChildNodeEnum.MoveNext())
                                    {
                                        configXmlDocChildNode = (System.Xml.XmlNode)configXmlDocChildNodeEnum.Current;
                                        // bool.Parse accepts "true" or "false" in any letter case,
                                        // with surrounding whitespace. Any other text throws
                                        // FormatException, which the outer handler rethrows, and
                                        // that makes the folder view model's constructor fail.
                                        if (configXmlDocChildNode.Name == "ShowInMenu")
                                        {
                                            //We have the configuration that says that this folder shall be shown in the menu
                                            configFileData = bool.Parse(configXmlDocChildNode.InnerText);
                                        }
                                    }
                                }
                                finally
                                {
                                    // Each enumerator is disposed when it implements IDisposable,
                                    // the same cleanup a foreach loop performs.
                                    dispo = configXmlDocChildNodeEnum as IDisposable;
                                    if (dispo != null)
                                    {
                                        dispo.Dispose();
                                    }
                                }
                            }
                        }
                    }
                    finally
                    {
                        dispo = configXmlDocNodeEnum as IDisposable;
                        if (dispo != null)
                        {
                            dispo.Dispose();
                        }
                    }
                }

                return configFileData;
            }
            catch (Exception ex)
            {
                ex.Data.Add(nameof(dirPath), dirPath);
                ex.Data.Add(nameof(configFileData), configFileData);
                ex.Data.Add(nameof(configFilePath), configFilePath);
                ex.Data.Add(nameof(configXmlDoc), configXmlDoc);
                ex.Data.Add(nameof(configXmlDocNodeEnum), configXmlDocNodeEnum);
                ex.Data.Add(nameof(configXmlDocNode), configXmlDocNode);
                ex.Data.Add(nameof(configXmlDocChildNodeEnum), configXmlDocChildNodeEnum);
                ex.Data.Add(nameof(configXmlDocChildNode), configXmlDocChildNode);
                ex.Data.Add(nameof(dispo), dispo);
                throw;
            }
        }

        /// <summary>
        /// Sets the link text and the message as a pair. AddRemoveItselfFromMenu compares the
        /// message text to choose the next toggle, so the two must stay in step.
        /// </summary>
        private void UpdateVisuals(bool show)
        {
            try
            {
                if (show)
                {
                    this.LinkContent = StringResources.RemoveThisFolderFromProfileMenu;
                    this.ShowHideMessage = StringResources.ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsShownInTheProfileMenu;
                }
                else
                {
                    this.LinkContent = StringResources.ShowThisFolderInProfileMenu;
                    this.ShowHideMessage = StringResources.ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsNotShownInTheProfileMenu;
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add(nameof(show), show);
                throw;
            }
        }

        /// <summary>
        /// Apply filters
        /// </summary>
        /// <param name="filterCriteria"></param>
        internal void ApplyFilter(MaterialFilterCriteria filterCriteria)
        {
            // Rebuilds FilteredItems from Items, folders first and then profiles. Every child
            // profile is reloaded from its file before filtering. With the filter active, a
            // profile must match every criterion not set to the any keyword. A folder is kept only
            // if its own FilteredItems is non-empty, so child folders must be filtered first for
            // the result to reflect the current criteria.
            Func<HatchProfileFolderVM, bool> materialFolderCriteria;
            IEnumerable<HatchProfileFolderVM> materialFolders = null;
            IEnumerable<HatchProfileVM> materialProfiles = null;
            System.Collections.ObjectModel.ObservableCollection<HatchProfileMenuItemVM> filteredItems = null;
            try
            {
                materialProfiles = this.Items.OfType<HatchProfileVM>();
                materialProfiles.ForEach(i => i.LoadFromFile());

                if (filterCriteria.FilterActive)
                {
                    if (filterCriteria.Laser != StringResources.MaterialLibrary_SearchKeywordAny)
                    {
                        // Laser, material and process compare case-insensitively, so a Laser
                        // criterion of "FiberA" keeps a profile whose SelectedLaser is "fibera".
                        // The Where clauses are deferred and only run when the items are added
                        // below.
                        materialProfiles = materialProfiles.Where(p => (string.Compare(p.SelectedLaser, filterCriteria.Laser, StringComparison.OrdinalIgnoreCase) == 0));
                    }
                    if (filterCriteria.Material != StringResources.MaterialLibrary_SearchKeywordAny)
                    {
                        materialProfiles = materialProfiles.Where(p => (string.Compare(p.SelectedMaterial, filterCriteria.Material, StringComparison.OrdinalIgnoreCase) == 0));
                    }
                    if (filterCriteria.Process != StringResources.MaterialLibrary_SearchKeywordAny)
                    {
                        materialProfiles = materialProfiles.Where(p => (string.Compare(p.SelectedProcess, filterCriteria.Process, StringComparison.OrdinalIgnoreCase) == 0));
                    }

                    //Contains description?
                    if (!string.IsNullOrEmpty(filterCriteria.DescriptionContains))
                    {
                        // A null Description makes the null-conditional yield null, and null >= 0
                        // is false, so profiles without a description are dropped whenever this
                        // text filter is set.
                        materialProfiles = materialProfiles.Where(c => (c.Description?.IndexOf(filterCriteria.DescriptionContains, StringComparison.OrdinalIgnoreCase) >= 0));
                    }
                }

                // This reads each subfolder's current FilteredItems, which is the result of its
                // last ApplyFilter call, or the empty collection set in its constructor.
                materialFolderCriteria = folder => folder.FilteredItems.Count() > 0;

                materialFolders = this.Items.OfType<HatchProfileFolderVM>();
                

                if (filterCriteria.FilterActive)
                {
                    materialFolders = materialFolders.Where(materialFolderCriteria);
                }

                filteredItems = new System.Collections.ObjectModel.ObservableCollection<HatchProfileMenuItemVM>();
                filteredItems.AddRange(materialFolders);
                filteredItems.AddRange(materialProfiles);

                // A new collection replaces the previous one rather than being edited in place.
                this.FilteredItems = filteredItems;



            }
            catch (Exception ex)
            {
                ex.Data.Add("materialFolders", materialFolders);
                ex.Data.Add("materialProfiles", materialProfiles);
                ex.Data.Add("filteredItems", filteredItems);                
                throw;
            }
        }
        #endregion

        #endregion
    }
}
