/*
 * Models one folder of the laser-profile library tree: the list of child folders and profiles it
 * shows, whether the folder appears in the profile menu, and drag-and-drop moves into it. The
 * profile-menu flag lives on disk as a small XML config file inside the folder. The constructor
 * reads that file, and the show/hide command writes or deletes it; either way the two display
 * strings are then reset from the result. ApplyFilter rebuilds FilteredItems from Items, and a
 * drop moves the dragged folder or file on disk before the view service rebuilds the whole item
 * list.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMaster.PropertyViewer;
using A;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.TreeViewHelper;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Security;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Xml;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxOptions = System.Windows.Forms.MessageBoxOptions;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary
{
    public class MaterialLibraryFolderVM : MaterialLibraryMenuItemVM
    {
        /// <summary>
        /// Service used after a drop to rebuild the tree's item collection and select the moved
        /// entry.
        /// </summary>
        private IMaterialLibraryViewService _materialLibraryViewService;
        /// <summary>
        /// Mutable backing list; Items exposes it read-only, so changes go only through
        /// AddMaterialLibraryMenuItems and ClearMaterialLibraryMenuItems.
        /// </summary>
        private ObservableCollection<MaterialLibraryMenuItemVM>             _items;

        // ================================================================
        public MaterialLibraryFolderVM(string filePath, IMaterialLibraryViewService materialLibraryViewService)
            // --------------------------------------------
        {            
            this.FilePath = filePath;
            _materialLibraryViewService = materialLibraryViewService;
            // The on-disk config is read once here; later toggles update the strings directly
            // instead of rereading the file.
            var showInProfileMenu = GetShowInProfileMenuValue(filePath);
            this.SetShowInProfileMenuValues(showInProfileMenu);   
         
            _items = new ObservableCollection<MaterialLibraryMenuItemVM>();
            // The wrapper reflects every later change to _items without letting callers modify it.
            this.Items = new ReadOnlyObservableCollection<MaterialLibraryMenuItemVM>(_items);
            this.FilteredItems = new ObservableCollection<MaterialLibraryMenuItemVM>();
        }

        /// <summary>
        /// Text of the link that toggles menu visibility; it names the action opposite to the
        /// current state.
        /// </summary>
        public string LinkContent
        {
            get { return base.GetFromStore(() => this.LinkContent); }
            set { base.SetToStore(() => this.LinkContent, value); }
        }

        public ICommand OnDropCommand
        {
            // -----------------------                              
            get { return new DelegateCommand<TreeViewDragDropData>(this.OnDrop, data => CanDropDataContext(data)); }
        }

        /// <summary>
        /// Accepts a drop only when the target element's DataContext is exactly a folder or profile
        /// view model; subclasses do not match because the check compares exact types.
        /// </summary>
        private static bool CanDropDataContext(TreeViewDragDropData data)
            // -------------------------------------------------------------
        {
            FrameworkElement dropDest = null;
            try
            {
                dropDest = data.Sender as FrameworkElement;
                return dropDest.DataContext.GetType() == typeof(MaterialLibraryFolderVM)
                       || dropDest.DataContext.GetType() == typeof(LaserProfileVM);
            }
            catch (Exception ex)
            {
                // Attaches the local values under key "_" for diagnostics, and the bare throw
                // keeps the original stack trace; the same pattern recurs in this class.
                ex.Data.Add("_", new { data, dropDest });
                throw;
            }
        }

        /// <summary>
        /// Besides being displayed, this string is the state OnShowHideFolder compares against to
        /// decide which way to toggle.
        /// </summary>
        public string ShowHideMessage
        {
            get { return base.GetFromStore(() => this.ShowHideMessage); }
            set { base.SetToStore(() => this.ShowHideMessage, value); }
        }

        public DelegateCommand AddRemoveFoldersCommand
        {
            // A new command instance is built on every read of the property, as with
            // OnDropCommand.
            get { return new DelegateCommand(DoAddRemoveFolders); }
        }

        public string Name
        {
            get
            {
                string rootDir = null;
                try
                {
                    rootDir = Path.Combine(ApplicationFolders.ProfileFolder, "Laser Profiles");
                    // The root folder shows a resource label; any other folder shows its last path
                    // segment, so "...\Laser Profiles\Steel" gives "Steel". The comparison is an
                    // exact string match, so a trailing separator or different casing is not
                    // treated as the root.
                    return this.FilePath == rootDir? PUK.LaserRecipeRoot: new DirectoryInfo(this.FilePath).Name;
                }
                catch (Exception ex)
                {
                    ex.Data.Add("_", new { rootDir });
                    throw;
                }
            }
        }

        public ReadOnlyObservableCollection<MaterialLibraryMenuItemVM> Items
        {
            get { return base.GetFromStore(() => this.Items); }
            private set { base.SetToStore(() => this.Items, value); }
        }

        public IEnumerable<MaterialLibraryMenuItemVM> FilteredItems
        {
            get { return base.GetFromStore(() => this.FilteredItems); }
            set { base.SetToStore(() => this.FilteredItems, value); }
        }

        // ================================================================
        public bool IsRoot
            // ----------------------------
        {
            get { return this.FilePath == Path.Combine(ApplicationFolders.ProfileFolder, @"Laser Profiles"); }
        }
        public void AddMaterialLibraryMenuItems(MaterialLibraryMenuItemVM materialLibraryMenuItemVM)
            // --------------------------------------------------------------------------
        {
            // Items whose FilePath the validator rejects are dropped without notice.
            if (UserTextInputValidator.IsValidLaserProfileName(materialLibraryMenuItemVM.FilePath))
                _items.Add(materialLibraryMenuItemVM);
        }

        public void AddMaterialLibraryMenuItems(ObservableCollection<MaterialLibraryMenuItemVM> materialLibraryMenuItemList)
            // -----------------------------------------------------------------------------------------------------------------------
        {
            foreach (var materialLibraryMenuItemVM in materialLibraryMenuItemList)
            {
                this.AddMaterialLibraryMenuItems(materialLibraryMenuItemVM);
            }
        }

        public void ClearMaterialLibraryMenuItems()
        {
            _items.Clear();
        }

        private void OnShowHideFolder()
            // ------------------------------
        {
            // Matching the "is shown" message means the folder is currently in the menu, so the
            // toggle removes it; any other value adds it.
            if (this.ShowHideMessage == PUK.ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsShownInTheProfileMenu)
                RemoveFromProfileMenu();
            else
                AddToProfileMenu();
        }

        // ================================================================
        private void AddToProfileMenu()
            // ---------------------------
        {
            string xmlFile  = null;
            string xmlData  = null;
            try
            {
                // Writing the fixed XML overwrites any existing config file in the folder.
                xmlFile = Path.Combine(this.FilePath, PropertyViewerDotNetBar.Resources.FileName_DirConfigXml);
                xmlData = "<config><showInProfileMenu>true</showInProfileMenu></config>";
                File.WriteAllText(xmlFile, xmlData);

                // The display strings change only after the write succeeds; on a caught error they
                // keep their previous state.
                this.SetShowInProfileMenuValues(true);
            }
            catch (IOException)
            {
                MessageBoxUtil.ShowError(PUK.ErrorMsg_MeterialLibraryLoadDialog_CouldNotAddToProfileMenu);
            }
            catch (System.UnauthorizedAccessException)
            {
                DialogResult result = MessageBoxUtil.ShowError(PUK.ErrorMsg_MeterialLibraryLoadDialog_CouldNotAddToProfileMenu);
            }            
        }

        // ================================================================
        private void RemoveFromProfileMenu()
            // --------------------------------
        {
            string xmlFile = null;
            try
            {
                xmlFile = Path.Combine(this.FilePath, PropertyViewerDotNetBar.Resources.FileName_DirConfigXml);
                // File.Delete does not throw when the file is already absent, so removing twice
                // still resets the strings to "not shown".
                File.Delete(xmlFile);

                this.SetShowInProfileMenuValues(false);
            }
            catch (IOException)
            {
                MessageBoxUtil.ShowError(PUK.ErrorMsg_MeterialLibraryLoadDialog_CouldNotRemovedFromProfileMenu);
            }
            catch (System.UnauthorizedAccessException)
            {
                MessageBoxUtil.ShowError(PUK.ErrorMsg_MeterialLibraryLoadDialog_CouldNotRemovedFromProfileMenu);
            }
        }

        // ================================================================  
        private static bool GetShowInProfileMenuValue(string filePath)
            // --------------------------------------------------------------
        {
            bool showInProfileMenuValue = false;
            string xmlFile              = null;
            try
            {
                // A missing config file leaves the result false, so folders are hidden from the
                // profile menu by default.
                xmlFile = Path.Combine(filePath, PropertyViewerDotNetBar.Resources.FileName_DirConfigXml);
                if (File.Exists(xmlFile))
                {
                    var doc = new XmlDocument();
                    try
                    {
                        // Parse or read errors are swallowed so they do not stop the view model
                        // from being built; the walk below then runs over whatever the document
                        // holds.
                        doc.Load(xmlFile);
                    }
                    catch (XmlException)
                    {
                        // unable to read the directory config file
                    }
                    catch (IOException)
                    {
                        // unable to read the directory config file
                    }

                    // Only a top-level element named "config" is examined, and only its direct
                    // children named "showInProfileMenu"; if several exist, the last one wins.
                    foreach (XmlNode childNode in doc.ChildNodes)
                    {
                        if (childNode.Name == "config")
                        {
                            foreach (XmlNode grandChildNode in childNode.ChildNodes)
                            {
                                if (grandChildNode.Name == "showInProfileMenu")
                                    showInProfileMenuValue = Boolean.Parse(grandChildNode.InnerText);
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                ex.Data.Add("_", new {filePath, showInProfileMenuValue, xmlFile });
                throw;
            }
            return showInProfileMenuValue;
        }

        // ================================================================  
        private void SetShowInProfileMenuValues(bool showInProfileMenu)
            // -----------------------------------------------------------
        {
            // Keeps LinkContent and ShowHideMessage consistent with each other: shown gives a
            // "remove" link, hidden gives a "show" link.
            if (showInProfileMenu)
            {
                this.LinkContent  = PUK.RemoveThisFolderFromProfileMenu;
                ShowHideMessage = PUK.ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsShownInTheProfileMenu;
            }
            else
            {
                this.LinkContent  = PUK.ShowThisFolderInProfileMenu;
                ShowHideMessage = PUK.ErrorMsg_MeterialLibraryLoadingDialog_ThisDirectoryIsNotShownInTheProfileMenu;
            }
        }

        // ----------------------------------------------------------------------------

        internal void ApplyFilter(MaterialFilterCriteria filterCriteria)
            // -----------------------------------------------
        {
            IEnumerable<MaterialLibraryFolderVM> folders = null;
            IEnumerable<LaserProfileVM> laserRecipes = null;
            ObservableCollection<MaterialLibraryMenuItemVM> filteredItems = null;
            try
            {
                // Both sequences are deferred queries; the Where clauses below only stack up
                // conditions, and the real evaluation happens at the AddRange calls.
                folders    = Items.OfType<MaterialLibraryFolderVM>();
                laserRecipes = Items.OfType<LaserProfileVM>();
                // Each profile is reloaded from its file so the laser, material, process and
                // description compared below reflect the file's current contents.
                laserRecipes.ForEach(laserProfileVm => laserProfileVm.LoadFromFile());
                if (filterCriteria.FilterActive)
                {
                    // A subfolder survives only if its own FilteredItems is non-empty, so child
                    // folders must be filtered before their parent or the parent sees stale
                    // results.
                    folders  = folders.Where(folder => folder.FilteredItems.Count() > 0);
                    // A criterion equal to the "any" keyword adds no condition; the others compare
                    // case-insensitively, so with Laser "X" and Material "any" only the laser is
                    // checked.
                    if (filterCriteria.Laser         != PUK.MaterialLibrary_SearchKeywordAny)
                        laserRecipes = laserRecipes.Where(item => String.Compare(item.SelectedLaser, filterCriteria.Laser, System.StringComparison.OrdinalIgnoreCase) == 0);
                    if (filterCriteria.Material      != PUK.MaterialLibrary_SearchKeywordAny)
                        laserRecipes = laserRecipes.Where(item => String.Compare(item.SelectedMaterial, filterCriteria.Material, System.StringComparison.OrdinalIgnoreCase) == 0);
                    if (filterCriteria.Process       != PUK.MaterialLibrary_SearchKeywordAny)
                        laserRecipes = laserRecipes.Where(item => String.Compare(item.SelectedProcess, filterCriteria.Process, System.StringComparison.OrdinalIgnoreCase) == 0);
                    if (!String.IsNullOrEmpty(filterCriteria.DescriptionContains))
                        laserRecipes = laserRecipes.Where(item => item.Description != null && item.Description.IndexOf(filterCriteria.DescriptionContains, System.StringComparison.OrdinalIgnoreCase) >= 0);
                }
                // Folders come first, then profiles, each in Items order; with the filter off this
                // is every child.
                filteredItems = new ObservableCollection<MaterialLibraryMenuItemVM>();
                filteredItems.AddRange(folders);
                filteredItems.AddRange(laserRecipes);
                // A fresh collection is assigned rather than the old one being edited.
                FilteredItems = filteredItems;
            }
            catch (Exception ex)
            {
                ex.Data.Add("_", new { filterCriteria, folders, laserRecipes, filteredItems });
                throw;
            }

        }
        // ================================================================
        private void OnDrop(TreeViewDragDropData data)
            // ------------------------------------------
        {
            CheckIfDrop(data);
        }

        // ================================================================
        private void DoAddRemoveFolders()
            // ------------------------------
        {
            this.OnShowHideFolder();
        }

        // ================================================================
        private void CheckIfDrop(TreeViewDragDropData e)
            // ------------------------------------
        {
            object data = null;
            try
            {
                // The folder type is tried first, then the profile type; other payloads give null
                // and nothing is moved.
                data = e.DragDropEventArgs.Data.GetData(typeof(MaterialLibraryFolderVM)) ??
                       e.DragDropEventArgs.Data.GetData(typeof(LaserProfileVM));
                if (data is MaterialLibraryMenuItemVM materialLibraryMenuItemVM)
                    try
                    {
                        // Nothing happens if this folder no longer exists on disk.
                        if (Directory.Exists(FilePath))
                        {
                            // The dragged path's form on disk, not its view model type, decides
                            // between a directory move and a file move.
                            if (Directory.Exists(materialLibraryMenuItemVM.FilePath))
                            {
                                // The new path is this folder plus the text after the last
                                // SeparatorChar of the dragged path; if no separator is found,
                                // LastIndexOf returns -1, the start index becomes 0 and the whole
                                // path is used.
                                var folderName =
                                    Path.Combine(FilePath,
                                        materialLibraryMenuItemVM.FilePath.Substring(
                                            materialLibraryMenuItemVM.FilePath.LastIndexOf(
                                                MaterialLibraryMenuItemVM.SeparatorChar,
                                                StringComparison.Ordinal) + 1));
                                Directory.Move(materialLibraryMenuItemVM.FilePath, folderName);
                                // The whole collection is rebuilt instead of patched, and the
                                // moved item is then reselected by its new path.
                                _materialLibraryViewService.CreateItemCollection();
                                _materialLibraryViewService.SelectItemInItemList(folderName);
                            }
                            else
                            {
                                var fileName   =
                                    Path.Combine(FilePath,
                                        materialLibraryMenuItemVM.FilePath.Substring(
                                            materialLibraryMenuItemVM.FilePath.LastIndexOf(MaterialLibraryMenuItemVM.SeparatorChar,
                                                StringComparison.Ordinal) + 1));
                                // File.Move throws IOException when the destination already
                                // exists, which shows the "could not complete" message below.
                                File.Move(materialLibraryMenuItemVM.FilePath, fileName);
                                _materialLibraryViewService.CreateItemCollection();
                                _materialLibraryViewService.SelectItemInItemList(fileName);
                            }
                        }
                    }
                    catch (IOException e2)
                    {
                        // I/O, security and access errors become a user message; any other
                        // exception reaches the outer catch and is rethrown.
                        ShowMoveNotAllowdMsg();
                    }
                    catch (System.Security.SecurityException e3)
                    { ShowMoveNotAllowdMsg(); }
                    catch (System.UnauthorizedAccessException)
                    { ShowMoveNotAllowdMsg(); }
            }
            catch (Exception ex)
            {
                ex.Data.Add("_", new { e, FilePath, data });
                throw;
            }
        }

        // ================================================================
        private static void ShowMoveNotAllowdMsg()
        {
            // A right-to-left UI culture gets RTL reading order; otherwise no options are passed
            // (value 0).
            MessageBoxOptions msgBoxOptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft 
                                                ? MessageBoxOptions.RtlReading
                                                : 0;
            // The application name is used as the caption, with a single OK button and an
            // exclamation icon.
            var result = MessageBox.Show(PUK.MaterialLibrary_CouldNotCompleteOperation, ApplicationInformation.ApplicationName, 
                MessageBoxButtons.OK, MessageBoxIcon.Exclamation, MessageBoxDefaultButton.Button1, msgBoxOptions);
        }
    }
}
