/*
 * Drives the dialog that saves the current laser properties as a material library profile. The
 * constructor wraps the given LaserProperties in a LaserProfileVM and passes itself in as the
 * property view service. It also preselects the project's laser and the first material and process
 * from a MaterialManager it owns. The save command checks that laser, material and process are
 * chosen, asks for a file in a nested dialog, then writes the profile and sets CommitDone. The
 * edit commands open a list editor on the same MaterialManager and copy the chosen entry back.
 */
using ScanMaster.Data.Laser;
using ScanMaster.Data.Project;
using ScanMaster.PropertyViewer.View.LaserPropertyExplorer;
using ScanMaster.PropertyViewer.View.LaserPropertyExplorer.MaterialLibrary;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Ixtador.Framework;
using A;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary
{
    public class MaterialLibrarySaveVM : PropertyStoreViewModelBase, ILaserPropertyViewService
    {
        public MaterialLibrarySaveVM(IApplicationService applicationService, ProjectSettings projectSettings, LaserProperties laserProperties, Unit unit)
        {
            this.ApplicationServices = applicationService;
            this.projectSettings = projectSettings;
            Units = unit;
            // This must be created before the lines below, which read its material and process
            // lists. FirstOrDefault leaves the selection null on an empty list, and SaveProfile
            // then refuses to save.
            materialManger = new MaterialManager();
            this.LaserProfileVM = new LaserProfileVM(this, ApplicationPreference.Instance.EnableReverseMappingFromFrequencyToWaveform);
            this.LaserProfileVM.LaserProfile.LaserProperties = laserProperties;
            this.LaserProfileVM.SelectedLaser = projectSettings.LaserType;
            this.LaserProfileVM.SelectedMaterial = materialManger.LaserProfileLibrary.MaterialList.FirstOrDefault();
            this.LaserProfileVM.SelectedProcess = materialManger.LaserProfileLibrary.ProcessList.FirstOrDefault();
            this.LaserProfileVM.Color = Color.Black; 
        }

        #region Public Properties

        public LaserProfileLibrary LaserProfileLibrary
        {
            get
            {
                return materialManger.LaserProfileLibrary;
            }
        }

        public LaserProfileVM LaserProfileVM { get; set; }

        public ScanMasterDesigner.Framework.IApplicationService ApplicationServices { get; set; }

        public DelegateCommand SaveCommand
        {
            // Each read builds a new command object around the handler; nothing is cached.
            get { return new DelegateCommand(this.OnSave); }
        }

        public DelegateCommand EditMaterialCommand
        {
            get { return new DelegateCommand(this.OnEditMaterial); }
        }

        public DelegateCommand EditProcessCommand
        {
            get { return new DelegateCommand(this.OnEditProcess); }
        }

        public IEnumerable<string> LaserList
        {
            get
            {
                // OfType skips values that are not LaserSettings, so the list holds only the names
                // of real laser settings.
                return ApplicationServices.AvailableLaserTypes.Values.OfType<LaserSettings>().Select(l => l.Laser.Name);
            }
        }
        /// <summary>
        /// Set to true once a save dialog was accepted; nothing in this class resets it.
        /// </summary>
        public bool CommitDone
        {
            get { return GetFromStore<bool>(() => CommitDone); }
            set { SetToStore<bool>(() => CommitDone, value); }
        }

        #endregion

        #region Private Members

        MaterialManager materialManger;
        ProjectSettings projectSettings;
        #endregion

        #region Private Delegate Methods

        void SaveProfile()
        {
            // The checks run in the order laser, material, process. The first missing one shows
            // its error and stops the save with nothing written.
            if (this.LaserProfileVM.SelectedLaser == null)
            {
                var result = MessageBoxUtil.ShowError(PUK.MaterialLibrary_SelectALaser);
                return;
            }
            if (this.LaserProfileVM.SelectedMaterial == null)
            {
                MessageBoxUtil.ShowError(PUK.MaterialLibrary_SelectMaterial);
                return;
            }
            if (this.LaserProfileVM.SelectedProcess == null)
            {
                var result = MessageBoxUtil.ShowError(PUK.MaterialLibrary_SelecProcess);
                return;
            }
            // Runs before the dialog, so the profile already holds the selections when the dialog
            // view model is built from this object.
            this.LaserProfileVM.SetLaserProfile();
            SaveProfileDialogView saveProfileDialog = new SaveProfileDialogView();
            MaterialLibrarySaveViewModel viewModel = new MaterialLibrarySaveViewModel(this);
            saveProfileDialog.DataContext = viewModel;
            bool? dialogResult = WindowHelper.ShowDialog(saveProfileDialog);
            if (dialogResult == true)
            {
                String fileName = viewModel.FilePath;
                // An empty path skips writing but still reaches CommitDone below.
                if (!string.IsNullOrEmpty(fileName))
                {
                    string errorMessage;
                    if (!UserTextInputValidator.IsValidFileName(fileName, out errorMessage))
                    {
                        var result = MessageBoxUtil.ShowError(errorMessage);
                    }
                    else
                    {
                        try
                        {
                            // The library folder is made on the first save, as the load dialog
                            // makes it when it reads the library.
                            System.IO.Directory.CreateDirectory(System.IO.Path.GetDirectoryName(fileName));
                            this.LaserProfileVM.LaserProfile.SaveLaserProfile(fileName, (ProfileSaveOption)ApplicationPreference.Instance.LaserProfileSaveMode);
                        }
                        catch (System.IO.IOException)
                        {
                            // Returning here skips setting CommitDone, so a failed write is not
                            // reported as committed.
                            var result = MessageBoxUtil.ShowError(PUK.MaterialLibrary_CouldNotSaveDueToError);
                            return;
                        }
                        catch (UnauthorizedAccessException)
                        {
                            var result = MessageBoxUtil.ShowError(PUK.ErrorMsg_FilePermissionError);
                            return;
                        }
                    }
                }
                CommitDone = true;
            }
        }

        private LaserSettings GetProfile(string laser)
        {
            // Linear search by exact, case-sensitive name. The first match wins, and null comes
            // back when nothing matches or the name is null.
            foreach (LaserSettings laserProfile in ApplicationServices.AvailableLaserTypes.Values)
            {
                if (laserProfile.Laser.Name.Equals(laser))
                {
                    return laserProfile;
                }
            }

            return null;
        }

        void EditList(bool isMaterial)
        {
            MaterialListEditorView materialListEditor = new MaterialListEditorView();
            // The editor gets the shared MaterialManager, so its edits act on the same library
            // this view model shows. The flag picks whether the material or the process list is
            // edited.
            MaterialListEditorViewModel viewModel = new MaterialListEditorViewModel(this.materialManger, isMaterial);
            materialListEditor.DataContext = viewModel;
            // Preselects the current choice so the editor opens on it.
            if (isMaterial)
            {
                viewModel.SelectedItem = this.LaserProfileVM.SelectedMaterial;
            }
            else
            {
                viewModel.SelectedItem = this.LaserProfileVM.SelectedProcess;
            }
            bool? dialogResult = WindowHelper.ShowDialog(materialListEditor);

            if (dialogResult == true)
            { 
                // Only an accepted dialog with a non-empty selection replaces the current material
                // or process; cancelling leaves it as it was.
                if (!string.IsNullOrEmpty(viewModel.SelectedItem))
                {
                    if (isMaterial)
                    {
                        this.LaserProfileVM.SelectedMaterial = viewModel.SelectedItem;
                    }
                    else
                    {
                        this.LaserProfileVM.SelectedProcess = viewModel.SelectedItem;
                    }
                }
            }
        }

        #endregion

        #region ILaserPropertyViewService

        public void OnLaserPropertyValueChanging()
        {
        }

        public void OnLaserPropertyValueChanged()
        {
        }

        public LaserSettings LaserSettings
        {
            // Looked up by name on each read, so it follows whatever laser is selected. It is null
            // if no available laser has that name.
            get { return GetProfile(LaserProfileVM.SelectedLaser); }
        }

        public bool ShowModulationAsFrequency
        {
            get { return projectSettings.ShowModulationAsFrequency; }
        }

        public bool ShowRepeatCount
        {
            get { return false; }
        }

        public float MarkingFieldBaseWidth
        {
            get
            {
                // Example: with XFactor 2 the field is 100.17 / 2 = 50.085 mm, which is then
                // converted from millimetres into the current Units.
                float markingFieldWidthInMM = 100.17f / projectSettings.XFactor;
                return Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, Units, markingFieldWidthInMM);
            }
        }

        public Unit Units { get; set; }

        public bool IsEditingAllowed
        {
            // Queried from UserManager on every read rather than cached.
            get { return UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.ModifyProperties.LaserProperty); }
        }
        /// <summary>
        /// Handles the Save command notification
        /// </summary>
        void OnSave()
        {
            SaveProfile();
        }

        /// <summary>
        /// Handles the EditMaterial command notification
        /// </summary>
        void OnEditMaterial()
        {
            EditList(true);
        }

        /// <summary>
        /// Handles the EditProcess command notification
        /// </summary>
        void OnEditProcess()
        {
            EditList(false);
        }

        #endregion
    }
}
