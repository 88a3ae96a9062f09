using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;

namespace DesignerInterface.DialogSupport
{
    /// <summary>
    /// ViewModel for the Add New Hardware dialog.
    /// </summary>
    internal class AddNewHardwareVM : PropertyStoreViewModelBase
    {
        private HardwarePreferencesVM _hardwarePreferencesVM;

        /// <summary>
        /// Initializes a new instance of the <see cref="AddNewHardwareVM"/> class.
        /// </summary>
        /// <param name="hardwarePreferencesVM">The hardware preferences vm.</param>
        public AddNewHardwareVM(HardwarePreferencesVM hardwarePreferencesVM)
        {
            // This must be assigned before LoadAvailableHardware, because every item is
            // initialised with this view model.
            HardwarePreferencesVM = hardwarePreferencesVM;
            HardwareTypes = new [] { HardwareType.Scanner, HardwareType.XYTable };
            SelectFromLibrary = true;
            LoadAvailableHardware();
        }

        /// <summary>
        /// Gets or sets the hardware preferences ViewModel.
        /// </summary>
        public HardwarePreferencesVM HardwarePreferencesVM { get => _hardwarePreferencesVM; set => _hardwarePreferencesVM = value; }

        /// <summary>
        /// Gets the commit command.
        /// </summary>
        public DelegateCommand CommitCommand => new DelegateCommand(() => Commit(), () => IsValid());

        /// <summary>
        /// Gets the cancel command.
        /// </summary>
        public DelegateCommand CancelCommand => new DelegateCommand(() => Cancel());

        /// <summary>
        /// Gets or sets  the hardware type.
        /// </summary>
        /// <value>
        /// The type of the hardware.
        /// </value>
        public HardwareType HardwareType { get => GetFromStore(() => HardwareType); set => SetToStore(() => HardwareType, value); }

        /// <summary>
        /// Gets or sets the hardware types.
        /// </summary>
        /// <value>
        /// The hardware types.
        /// </value>
        public IEnumerable<HardwareType> HardwareTypes { get => GetFromStore(() => HardwareTypes); set => SetToStore(() => HardwareTypes, value); }

        /// <summary>
        /// Gets or sets the hardware categories to display.
        /// </summary>
        /// <value>The hardware categories.</value>
        public ObservableCollection<HardwareCategoryVM> HardwareCategories { get => GetFromStore(() => HardwareCategories); set => SetToStore(() => HardwareCategories, value); }

        /// <summary>
        /// Gets or sets the selected hardware profile.
        /// </summary>
        /// <value>
        /// The selected hardware profile.
        /// </value>
        public HardwareItemVM SelectedHardwareProfile { get => GetFromStore(() => SelectedHardwareProfile); set => SetToStore(() => SelectedHardwareProfile, value); }

        /// <summary>
        /// Gets or sets a value indicating whether the hardware is to be chosen from the library or not.
        /// </summary>
        public bool SelectFromLibrary { get => GetFromStore(() => SelectFromLibrary); set => SetToStore(() => SelectFromLibrary, value); }
        
        /// <summary>
        /// Gets or sets a value indicating whether the hardware selection has been done.
        /// </summary>
        public bool? HardwareSelectionDone { get => GetFromStore(() => HardwareSelectionDone); set => SetToStore(() => HardwareSelectionDone, value); }

        /// <summary>
        /// Gets or sets the hardware name.
        /// </summary>
        public string Name
        {
            get => GetFromStore(() => Name);
            set {
                // The value is stored even when it fails the check, so the box keeps what the user
                // typed and NameError shows why it is rejected. The error is cleared whenever a
                // later value passes.
                var isValid = HardwarePreferencesVM.IsNameValid(null, value, out var error);
                NameError = error;
                SetToStore(() => Name, value);
            }
        }

        /// <summary>
        /// Gets or sets the hardware name error.
        /// </summary>
        public string NameError { get => GetFromStore(() => NameError); set => SetToStore(() => NameError, value); }

        private void Initialize(HardwareProfile profile)
        {
            // There is at most one category per HardwareType. It is created when the first profile
            // of that type is found, so the handler is attached only once.
            var category = HardwareCategories.Where(c => c.HardwareType == profile.HardwareType).FirstOrDefault();
            if (category == null)
            {
                category = new HardwareCategoryVM(profile.HardwareType);
                HardwareCategories.Add(category);
                category.PropertyChanged += Category_PropertyChanged;
            }
            var item = HardwareItemVM.Initialize(profile, HardwarePreferencesVM);
            item.PropertyChanged += Item_PropertyChanged;
            category.HardwareItems.Add(item);
        }

        private void LoadAvailableHardware()
        {
            // A fresh collection is created first, because Initialize looks up and adds categories
            // in it.
            HardwareCategories = new ObservableCollection<HardwareCategoryVM>();

            // Subfolders are searched as well. A file that HardwareProfile.LoadHardwareProfile
            // returns as null is skipped instead of stopping the load.
            var files = Directory.GetFiles(ApplicationFolders.HardwareLibrary, "*.xml", SearchOption.AllDirectories);
            for (int i = 0; i < files.Length; ++i)
            {
                var profile = HardwareProfile.LoadHardwareProfile(files[i]);
                if (profile != null)
                {
                    Initialize(profile);
                }
            }
        }

        private void Category_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HardwareItemVM.IsSelected))
            {
                var category = sender as HardwareCategoryVM;
                // Selecting a whole category clears the profile, so only selecting a single item
                // can enable Commit. The nameof check matches here because both view models name
                // the property IsSelected.
                if (category.IsSelected)
                {
                    SelectedHardwareProfile = null;
                }
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(HardwareItemVM.IsSelected))
            {
                var item = sender as HardwareItemVM;
                if (item.IsSelected)
                {
                    SelectedHardwareProfile = item;
                }
            }
        }

        /// <summary>
        /// Gets the built-up hardware profile, based on the user input.
        /// </summary>
        /// <returns></returns>
        public HardwareProfile GetHardwareProfile()
        {
            if (SelectFromLibrary)
            {
                // Precondition: with SelectFromLibrary set, SelectedHardwareProfile must be
                // non-null. IsValid only enables Commit in that case, so call this only after a
                // commit.
                return SelectedHardwareProfile.HardwareProfile;
            }

            // Create from scratch
            if (HardwareType == HardwareType.Scanner)
            {
                // A new scanner gets a single migration script with an empty body.
                var profile = new HardwareProfile { Name = Name };
                // Create one empty migration script
                profile.Scripts.Add(new HardwareScript
                {
                    Name = CommonStrings.Migration_Script_Name.FormatInvariant(Name),
                    Script = string.Empty
                });
                return profile;
            }
            else if (HardwareType == HardwareType.XYTable)
            {
                // XY tables get starter move, initialise and get-location bodies, each formatted
                // with the chosen name.
                var profile = new XYTableProfile();
                profile.Name = Name;
                profile.MoveFunction = CommonStrings.Move_Function_Body.FormatInvariant(Name);
                profile.InitializeFunction = CommonStrings.Initialize_North_Function_Body.FormatInvariant(Name);
                profile.GetLocationFunction = CommonStrings.Get_Location_North_Function_Body.FormatInvariant(Name);

                // The script text is the three comment blocks joined in this order.
                var script = CommonStrings.Use_Double_AddEmpty_File_Comment.FormatInvariant(Name) +
                    CommonStrings.Preface_File_Comment_Double.FormatInvariant(Name) +
                    CommonStrings.North_File_Comment_Double.FormatInvariant(Name);
                profile.Scripts.Add(new HardwareScript
                {
                    Name = CommonStrings.Migration_Script_Name.FormatInvariant(Name),
                    Script = script
                });
                return profile;
            }
            // Only Scanner and XYTable are built, which are the two types offered in
            // HardwareTypes. Any other type yields null.
            return default;
        }

        private void Commit()
        {
            // HardwareSelectionDone stays null while the dialog is open. It is true after Commit
            // and false after Cancel.
            HardwareSelectionDone = true;
        }

        private bool IsValid()
        {
            if (SelectFromLibrary && SelectedHardwareProfile != null)
            {
                return true;
            }
            else if (!SelectFromLibrary)
            {
                // The name is checked again here rather than read from NameError, so a name that
                // has never been set is also tested.
                var isValid = HardwarePreferencesVM.IsNameValid(null, Name, out var error);
                return isValid;
            }
            return false;
        }

        private void Cancel()
        {
            HardwareSelectionDone = false;
        }
    }
}
