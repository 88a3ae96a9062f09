/*
 * A view model for a dialog that either picks an existing hardware profile from the on-disk
 * library or creates a new one from a typed name and a hardware type. The constructor scans the
 * library folder, groups the loaded profiles into one category per hardware type, and subscribes
 * to selection changes. Those handlers keep SelectedHardwareProfile in step with what the user
 * selects. Commit and Cancel only set HardwareSelectionDone to true or false.
 * CreateHardwareProfile then builds the result from the current mode, and name checks are
 * delegated to the shared HardwarePreferencesViewModel.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;
using UserControl=System.Windows.Controls.UserControl;

namespace ScanMasterDesigner.Views.Hardware
{
    internal class HardwarePreferencesWindowViewModel : PropertyStoreViewModelBase
    {
        #region fields

        private HardwarePreferencesViewModel _hardwarePreferencesVM;

        #endregion

        #region constructors

        public HardwarePreferencesWindowViewModel(HardwarePreferencesViewModel hardwarePreferencesVM)
        {
            HardwarePreferencesVM = hardwarePreferencesVM;
            // Only these two types are offered, and they are the two that CreateHardwareProfile
            // can build when not selecting from the library.
            HardwareTypes = new HardwareType[] { HardwareType.Scriptable, HardwareType.XYTable};
            // Starts in library mode, so CanCommit requires a selected profile until the user
            // switches to creating a new one.
            SelectFromLibrary = true;

            // Must run after HardwarePreferencesVM is assigned, because AddHardwareProfile passes
            // it to HardwareProfileVM.Create.
            LoadHardwareLibrary();
        }
        #endregion

        #region properties
        public HardwarePreferencesViewModel HardwarePreferencesVM
        {
            get { return _hardwarePreferencesVM; }
            set { _hardwarePreferencesVM = value; }
        }

        public DelegateCommand CommitCommand
        {
            // A new command object is built on every read, pairing Commit with the CanCommit
            // check.
            get { return new DelegateCommand(Commit, CanCommit); }
        }

        public DelegateCommand CancelCommand
        {
            get { return new DelegateCommand(Cancel); }
        }

        public HardwareType HardwareType
        {
            get { return GetFromStore(() => HardwareType);  }
            set { SetToStore(() => HardwareType, value); }
        }

        public IEnumerable<HardwareType> HardwareTypes
        {
            get { return GetFromStore(() => HardwareTypes); }
            set { SetToStore(() => HardwareTypes, value); }
        }

        public ObservableCollection<HardwareCategoryVM> HardwareCategories
        {
            get { return GetFromStore(() => HardwareCategories); }
            set { SetToStore(() => HardwareCategories, value); }
        }

        public HardwareProfileVM SelectedHardwareProfile
        {
            get { return GetFromStore(() => SelectedHardwareProfile); }
            set { SetToStore(() => SelectedHardwareProfile, value); }
        }

        public bool SelectFromLibrary
        {
            get { return GetFromStore(() => SelectFromLibrary); }
            set { SetToStore(() => SelectFromLibrary, value); }
        }
        public Nullable<bool> HardwareSelectionDone
        {
            get { return GetFromStore(() => HardwareSelectionDone); }
            set { SetToStore(() => HardwareSelectionDone, value); }
        }

        public string Name
        {
            get { return GetFromStore(() => Name); }
            set
            {
                string errorMessage;

                // The message is stored in NameError whether or not the name is valid, and the
                // value is stored regardless, so an invalid name stays visible with its error.
                HardwarePreferencesVM.ValidateName(null, value, out errorMessage);
                NameError = errorMessage;

                SetToStore(() => Name, value);
            }
        }
        public string NameError
        {
            get { return GetFromStore(() => NameError); }
            set { SetToStore(() => NameError, value); }
        }
        #endregion

        #region Private methods

        private void AddHardwareProfile(HardwareProfile hardwareProfile)
        {
            // Looks up the category for this profile's type; the first profile of a given type
            // creates that category.
            HardwareCategoryVM hardwareCategory = HardwareCategories.Where(hc => hc.HardwareType == hardwareProfile.HardwareType).FirstOrDefault();
            if (hardwareCategory == null)
            {
                hardwareCategory = new HardwareCategoryVM(hardwareProfile.HardwareType);
                HardwareCategories.Add(hardwareCategory);
                // Selecting a category rather than a profile clears SelectedHardwareProfile
                // through this handler.
                hardwareCategory.PropertyChanged += OnHardwareCategoryPropertyChanged;
            }

            HardwareProfileVM hardwareProfileVM = HardwareProfileVM.Create(hardwareProfile, HardwarePreferencesVM);
            hardwareProfileVM.PropertyChanged += OnHardwareProfilePropertyChanged;
            hardwareCategory.HardwareItems.Add(hardwareProfileVM);
        }

        private void LoadHardwareLibrary()
        {
            HardwareCategories = new ObservableCollection<HardwareCategoryVM>();

            // Searches subfolders too, so a profile nested at any depth under the library folder
            // is loaded.
            var hardwareProfileFiles = Directory.GetFiles(ApplicationFolders.HardwareLibrary, "*.hardware", SearchOption.AllDirectories);
            for (int i = 0; i < hardwareProfileFiles.Length; i++)
            {
                HardwareProfile hardwareProfile = HardwareProfile.LoadHardwareProfile(hardwareProfileFiles[i]);
                // A file that yields no profile is skipped rather than stopping the load.
                if (hardwareProfile != null)
                    AddHardwareProfile(hardwareProfile);
            }
        }

        private void OnHardwareCategoryPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                var hardwareCategory = sender as HardwareCategoryVM;
                // Only selection clears the profile; deselecting a category leaves
                // SelectedHardwareProfile unchanged.
                if (hardwareCategory.IsSelected)
                    SelectedHardwareProfile = null;
            }
        }

        private void OnHardwareProfilePropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "IsSelected")
            {
                var hardwareProfile = sender as HardwareProfileVM;
                // Deselection is ignored, so the last selected profile stays until another profile
                // or a category is selected.
                if (hardwareProfile.IsSelected)
                    SelectedHardwareProfile = hardwareProfile;
            }
        }

        public HardwareProfile CreateHardwareProfile()
        {
            if (SelectFromLibrary)
            {
                // Returns the profile object held by the selected item; CanCommit keeps commit
                // disabled while nothing is selected.
                return SelectedHardwareProfile.HardwareProfile;
            }

            if (HardwareType == HardwareType.Scriptable)
            {
                var hardwareProfile = new HardwareProfile() { Name = this.Name};
                // For a name such as "Arm", this adds one empty script named "Arm Initialize".
                hardwareProfile.Scripts.Add(new HardwareScript() { Name = "{0} Initialize".FormatInvariant(Name), Script = String.Empty });
                return hardwareProfile;
            }
            else if (HardwareType == ScanMasterDesigner.Framework.Hardware.HardwareType.XYTable)
            {
                // With the name "Arm", the function names become "ArmMove", "ArmInitialize" and
                // "ArmGetLocation", matching the functions defined in the script below.
                var hardwareProfile = new XYTableProfile()
                {
                    Name = this.Name,
                    MoveFunction = "{0}Move".FormatInvariant(Name),
                    InitializeFunction = "{0}Initialize".FormatInvariant(Name),
                    GetLocationFunction = "{0}GetLocation".FormatInvariant(Name)
                };
                // The template defines the three functions named above, with {0} replaced by Name.
                // The doubled backslashes put a literal \r escape into the script text instead of
                // a carriage return.
                string scipt = ("{0}Move = function(xPos, yPos)\n\tSendPrint('A ' .. xPos .. ' ' .. yPos .. '\\r') \nend\n\n"
                    + "{0}Initialize = function()\n\tSendPrint('H123\\r')\nend\n\n"
                    + "{0}GetLocation = function()\n\tlocal response = SendPrintAndWaitForOKPrompt('P\\r')\n\tlocal x, y = GetXYPositionFromResponse(response)\n\t"
                    + "local gotreply = true\n\treturn x, y, gotreply\nend").FormatInvariant(Name);
                hardwareProfile.Scripts.Add(new HardwareScript() { Name = "{0} Initialize".FormatInvariant(Name), Script = scipt });
                return hardwareProfile;
            }

            // Any hardware type other than the two handled above yields no profile.
            return null;
        }

        #endregion
        #region Hardware Preferences Window operations

        void Commit()
        {
            // Sets the flag to true; Cancel sets it to false, and it stays null while the dialog
            // is still open.
            HardwareSelectionDone = true;
        }

        /// <summary>
        /// Validate the selection or the entry in the name textBox
        /// </summary>
        bool CanCommit()
        {
           // In library mode, committing needs only a selection; the name field is not checked.
           if (this.SelectFromLibrary)
            {
                return (this.SelectedHardwareProfile != null);
            }
            else if (SelectFromLibrary == false)
            {
                string v;
                // When creating a new profile, the name must pass the same validation the Name
                // setter uses; the error text is discarded here.
                return HardwarePreferencesVM.ValidateName(null, this.Name, out v);
            }
            else
            {
                return false;
            }
        }

        void Cancel()
        {
            HardwareSelectionDone = false;
        }
        #endregion
    }
}
