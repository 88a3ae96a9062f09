/*
 * Represents one hatch profile entry in a menu. It holds the profile's file path and a reference
 * to a material library load editor, keeps its selection state in the base class's property store,
 * and picks a menu icon by comparing the path with one fixed profile location. The editor
 * reference and the selection command are plain settable values that callers assign after
 * construction.
 */
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
using ScanMasterDesigner.Framework.Wpf;

using System;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
    public class HatchProfileMenuItemVM : PropertyStoreViewModelBase
    {
        #region Private Variables

        private MaterialLibraryLoadEditorVM materialLibraryLoadEditorVM;
        private string filePath;

        #endregion

        #region Constructor

        public HatchProfileMenuItemVM()
        {

        }

        #endregion

        #region Properties

        /// <summary>
        /// The material library.
        /// </summary>
        public MaterialLibraryLoadEditorVM MaterialLibraryLoadEditorVM
        {
            get { return materialLibraryLoadEditorVM; }
            set { materialLibraryLoadEditorVM = value; }
        }

        /// <summary>
        /// The file path of the hatch profile
        /// </summary>
        public string FilePath
        {
            get { return filePath; }
            set { filePath = value; }
        }

        public bool IsSelected
        {
            // Unlike FilePath, selection state lives in the base class store, keyed by this
            // property expression rather than a backing field.
            get { return GetFromStore(() => IsSelected); }
            set { SetToStore(() => IsSelected, value); }
        }

        public Uri ImageSource
        {
            get
            {
                // The phase estimated hatch profile gets another image
                string phaseEstimatedHatchPath = System.IO.Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ProfileFolder,
                                                                       ApplicationResources.HatchProjectOptimizationPhaseEstimatedHatchName);

                // The match is an exact, case-sensitive string comparison against the combined
                // profile folder path. A path that differs only in letter case or separators, or a
                // null FilePath, gets the regular icon.
                return FilePath == phaseEstimatedHatchPath ?
                    new Uri("/Resources;component/Images/HatchProfileTemplate.png", UriKind.Relative) :
                    new Uri("/Resources;component/Images/HatchProfile.png", UriKind.Relative);
            }
        }

        /// <summary>
        /// The selection command.
        /// </summary>
        public DelegateCommand<MaterialLibraryMenuItemVM> SelectionCommand
        {
            get { return selectionCommand; }
            set { selectionCommand = value; }
        }
        /// <summary>
        /// Stays null until a caller assigns it through SelectionCommand.
        /// </summary>
        private DelegateCommand<MaterialLibraryMenuItemVM> selectionCommand;

        #endregion

        #region Public functions

        /// <summary>
        /// Set material library load editor VM.
        /// </summary>
        /// <param name="materialLibraryLoadEditorVM"></param>
        public void SetMaterialLibraryLoadEditorVM(MaterialLibraryLoadEditorVM materialLibraryLoadEditorVM)
        {
            // Goes through the property setter, so it has the same effect as assigning
            // MaterialLibraryLoadEditorVM directly.
            MaterialLibraryLoadEditorVM = materialLibraryLoadEditorVM;
        }
        #endregion
    }
}
