/*
 * Lets the user edit either the material list or the process list of the laser profile library
 * held by a MaterialManager, and writes the library file when the user confirms. The constructor
 * copies the chosen list into ItemList, which the Add, Rename and Remove commands then change
 * through modal dialogs and a confirmation box. Only the Set command copies ItemList back into the
 * library, and only when the comparison helpers find a difference. After that it serializes the
 * library to the profile folder. Until Set runs, the library itself is left untouched.
 */
using ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
using A;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework.Wpf;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework.Extensions;
using System.Windows.Forms;

#pragma warning disable CA1416
#nullable enable

namespace ScanMaster.PropertyViewer.View.LaserPropertyExplorer
{
    class MaterialListEditorViewModel : PropertyStoreViewModelBase 
    {
        #region private fields

        /// <summary>
        /// Owner of the LaserProfileLibrary; it is read when the list is first loaded and written
        /// to only in SetMaterialListOrProcessList.
        /// </summary>
        private MaterialManager m_PParentWindowModel;
        private bool m_POverrideEnabled;
        /// <summary>
        /// Chooses which of the two library lists this instance edits; it is fixed at construction
        /// and decides the list, the titles and the dialog prompts.
        /// </summary>
        private bool m_PIsMaterialLibrary;
        
        #endregion

        #region public interface

        public MaterialListEditorViewModel(MaterialManager parentWindow, bool isMaterialLibrary)
        {
            this.m_PParentWindowModel = parentWindow;
            this.m_PIsMaterialLibrary = isMaterialLibrary;

            // ItemList is a working copy, so edits stay local until Set is pressed.
            this.ItemList = new ObservableCollection<string>();
            if (this.m_PIsMaterialLibrary)
            {
                foreach (string item in parentWindow.LaserProfileLibrary.MaterialList)
                {
                    // Null or empty entries in the library are dropped here, so a later Set writes
                    // the list back without them.
                    if (string.IsNullOrEmpty(item)) continue;

                    this.ItemList.Add(item);
                }

                this.Title = PUK.MaterialLibrary_MaterialList;
            }
            else
            {
                foreach (string item in parentWindow.LaserProfileLibrary.ProcessList)
                {
                    if (string.IsNullOrEmpty(item)) continue;

                    this.ItemList.Add(item);
                }
                this.Title = PUK.MaterialLibrary_ProcessList;
            }
            // The enable flags are computed from ItemList.Count rather than stored, so the view is
            // told to read them again whenever the count may have changed.
            RaisePropertyChanged(() => this.IsRemoveEnabled);
            RaisePropertyChanged(() => this.IsRenameEnabled);
        }

        #endregion

        #region binding properties and commands - Public

        public ObservableCollection<string> ItemList
        {
            get
            {
                return this.GetFromStore(() => this.ItemList);
            }
            private set
            {
                this.SetToStore(() => this.ItemList, value);
            }
        }

        public string Title
        {
            get
            {
                return this.GetFromStore(() => this.Title);
            }
            set
            {
                this.SetToStore(() => this.Title, value);
            }
        }

        public string SelectedItem //currently selected material or process item
        {
            get
            {
                return this.GetFromStore(() => this.SelectedItem);
            }
            set
            {
                this.SetToStore(() => this.SelectedItem, value);
            }
        }

        /// <summary>
        /// True whenever the list has at least one entry; it does not check whether SelectedItem is
        /// set.
        /// </summary>
        public bool IsRenameEnabled
        {
            get
            {
                return (ItemList.Count == 0) ? false : true;
            }
        }

        public bool IsRemoveEnabled
        {
            get
            {
                return (ItemList.Count == 0) ? false : true;
            }
        }

        /// <summary>
        /// Each read of the property builds a new DelegateCommand that wraps the matching private
        /// method.
        /// </summary>
        public DelegateCommand AddCommand //For the "Add" Button.
        {
            get
            {
                return new DelegateCommand(() => this.AddMaterialOrProcess());
            }
        }
        public DelegateCommand RenameCommand //For the "Rename" Button.
        {
            get
            {
                return new DelegateCommand(() => this.RenameMaterialOrProcess());
            }
        }
        public DelegateCommand RemoveCommand //For the "Remove" Button.
        {
            get
            {
                return new DelegateCommand(() => this.RemoveMaterialOrProcess());
            }
        }

        public DelegateCommand SetCommand//For the "Set" Button.
        {
            get
            {
                return new DelegateCommand(() => this.SetMaterialListOrProcessList());
            }
        }

        #endregion
        #region private methods


        /// <summary>
        /// Add a material/process to the List.
        /// </summary>
        private void AddMaterialOrProcess()
        {
            var renameDialog = new RenameDialogView();
            RenameItemViewModel rm;
            if (this.m_PIsMaterialLibrary)
            {
                // The dialog gets an empty starting name and the current ItemList, the same list
                // that this method then adds to.
                rm = new RenameItemViewModel(string.Empty, PUK.MaterialLibrary_RenameTheMaterial, this.ItemList, this.m_PIsMaterialLibrary);
            }
            else
            {
                rm = new RenameItemViewModel(String.Empty, PUK.MaterialLibrary_RenameTheProcess, this.ItemList, this.m_PIsMaterialLibrary);
            }
            renameDialog.DataContext = rm;
            rm.Title = PUK.MaterialLibrary_Add;

            var dr = WindowHelper.ShowDialog(renameDialog);
            // A null result or false from the dialog, such as Cancel, leaves the list unchanged.
            if (dr.HasValue && dr == true)
            {
                // An empty name from the dialog is ignored, even when the dialog was accepted.
                if (!string.IsNullOrEmpty(rm.ModifiedName))
                {
                    this.ItemList.Add(rm.ModifiedName);
                    this.SelectedItem = rm.ModifiedName;
                }
            }

            RaisePropertyChanged(() => this.IsRemoveEnabled);
            RaisePropertyChanged(() => this.IsRenameEnabled);
        }

        /// <summary>
        /// Remove a material/process from the List
        /// </summary>
        private void RemoveMaterialOrProcess()
        {
            string strMessage = string.Empty;
            if (this.m_PIsMaterialLibrary)
            {
                strMessage = PUK.MaterialListEditor_DoYouWantToRemoveTheMaterial;
            }
            else
            {
                strMessage = PUK.MaterialListEditor_DoYouWantToRemoveTheProcess;
            }

            // Nothing is removed unless the user answers OK; the change notifications below are
            // still raised either way.
            if (MessageBoxUtil.ShowQuestion(strMessage, MessageBoxButtons.OKCancel) == DialogResult.OK)
            {
                // If SelectedItem is null or not in the list, IndexOf returns -1 and nothing is
                // removed.
                var id = this.ItemList.IndexOf(this.SelectedItem);
                if (id >= 0)
                {
                    this.ItemList.Remove(this.SelectedItem);
                    // The selection moves to the item that took the removed one's place, or else
                    // to the new last item. For example, removing B from [A, B, C] selects C,
                    // removing C selects B, and removing the only item leaves the selection null.
                    this.SelectedItem = (this.ItemList.Count > id) ? this.ItemList[id] : ((this.ItemList.Count > 0) ? this.ItemList[this.ItemList.Count - 1] : null);
                }
            }

            RaisePropertyChanged(() => this.SelectedItem);
            RaisePropertyChanged(() => this.IsRemoveEnabled);
            RaisePropertyChanged(() => this.IsRenameEnabled);
        }

        /// <summary>
        /// Rename the material/process from the List and set the New one
        /// </summary>
        private void RenameMaterialOrProcess()
        {
            var renameDialog = new RenameDialogView();
            // With no selection, the dialog is created but never shown.
            if (this.SelectedItem != null)
            {
                // The index is taken before the dialog opens, so the rename replaces the entry in
                // place and keeps its position.
                var itemIndex = this.ItemList.IndexOf(this.SelectedItem);
                RenameItemViewModel rm;
                if (this.m_PIsMaterialLibrary)
                {
                    rm = new RenameItemViewModel(this.SelectedItem, PUK.MaterialLibrary_RenameTheMaterial, this.ItemList, this.m_PIsMaterialLibrary);
                }
                else
                {
                    rm = new RenameItemViewModel(this.SelectedItem, PUK.MaterialLibrary_RenameTheProcess, this.ItemList, this.m_PIsMaterialLibrary);
                }

                rm.Title = PUK.MaterialLibrary_Rename;
                renameDialog.DataContext = rm;

                var dr = WindowHelper.ShowDialog(renameDialog);
                if (dr.HasValue && dr == true)
                {
                    if (!string.IsNullOrEmpty(rm.ModifiedName))
                    {
                        // Assigning by index replaces the entry in the ObservableCollection, which
                        // tells bound views about the change.
                        this.ItemList[itemIndex] = rm.ModifiedName;
                        this.SelectedItem = rm.ModifiedName;
                    }
                }
            }
        }

        /// <summary>
        /// First replace the new material list with the old list if its modified
        /// Then Save the material lists
        /// </summary>
        private void SetMaterialListOrProcessList()
        {
            // The library is always written to this fixed file in the profile folder, whichever
            // list is being edited.
            string profilePath = Path.Combine(ApplicationFolders.ProfileFolder, FileNameResources.LaserProfileLibraryFileName);
            if (this.m_PIsMaterialLibrary)
            {
                // The library list is cleared and refilled only when the comparison reports a
                // difference, so an unchanged list keeps its original contents.
                if (CheckDifferenceinMaterialOrProcessList(this.m_PParentWindowModel.LaserProfileLibrary.MaterialList, this.ItemList))
                {
                    this.m_PParentWindowModel.LaserProfileLibrary.MaterialList.Clear();
                    this.m_PParentWindowModel.LaserProfileLibrary.MaterialList.AddRange(this.ItemList);
                }

            }
            else
            {
                if (CheckDifferenceinMaterialOrProcessList(this.m_PParentWindowModel.LaserProfileLibrary.ProcessList, this.ItemList))
                {
                    this.m_PParentWindowModel.LaserProfileLibrary.ProcessList.Clear();
                    this.m_PParentWindowModel.LaserProfileLibrary.ProcessList.AddRange(this.ItemList);
                }
            }

            // Serialization runs even when neither list was replaced.
            this.m_PParentWindowModel.LaserProfileLibrary.XmlSerialize(profilePath);
        }

        /// <summary>
        /// Check the difference between old and new Lists. 
        /// </summary>
        /// <param name="ListA"> Material list inside the collection </param>
        /// <param name="ListB"> New Material list,modified by the user</param>
        /// <returns>True => if the collection List was modified
        ///          False => if its unmodified</returns>
        private static bool CheckDifferenceinMaterialOrProcessList(Collection<string> ListA, Collection<string> ListB)
        {
            // Two lists count as equal when they have the same length and every new entry matches
            // some old entry, ignoring case and order. For example, old [Steel, Wood] and new
            // [wood, Steel] count as unchanged, so a case-only rename or a reorder is not copied
            // back.
            if (ListA.Count == ListB.Count)
            {
                foreach (string item in ListB)
                {
                    // This calls the string overload, which is true when a match is found; one
                    // entry with no match is enough to report the lists as different.
                    if (!CheckDifferenceinMaterialOrProcessList(ListA, item))
                    {
                        return true;
                    }
                }
                return false;
            }
            else return true;
        }

        /// <summary>
        /// Helper Function to <see cref="CheckDifferenceinMaterialOrProcessList(Collection{string},Collection{string})"/> 
        /// This function does a string comparison to check the matching strings
        /// </summary>
        /// <param name="ListA">
        /// List to compare 
        /// </param>
        /// <param name="str"> String to compare with</param>
        /// <returns>True => if there is similar string in ListA and string str
        ///           false=> if there is no similar string in ListA and string str</returns>
        private static bool CheckDifferenceinMaterialOrProcessList(Collection<string> ListA, string str)
        {
            foreach (string item in ListA)
            {
                // The comparison is ordinal and ignores case, so "steel" matches "Steel".
                if (string.Compare(item, str, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return true;
                }
            }
            return false;
        }

        #endregion private methods


    }
}
