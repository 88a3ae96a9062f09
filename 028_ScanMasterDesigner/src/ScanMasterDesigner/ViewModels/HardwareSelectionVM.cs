/*
 * Backs a hardware-choice dialog where the user either picks an existing profile from the hardware
 * library folder or names a new profile of a chosen type. The constructor loads every library file
 * into one category per hardware type and subscribes to each category and profile selector. Those
 * handlers keep SelectedHardwareProfile in step with the tree's IsSelected flags. The Commit and
 * Cancel commands only set HardwareSelectionDone. GetHardwareProfileToUse then builds the result
 * from either the library selection or the typed name.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.ViewModels
{
	internal partial class HardwareSelectionVM : PropertyStoreViewModelBase
	{
		/// <summary>
		/// Library mode starts off, and ManualXYTable is the only type offered for a new profile.
		/// The library is read from disk during construction.
		/// </summary>
		public HardwareSelectionVM(HardwarePreferencesVM hardwarePreferencesVM)
		{
			HardwarePreferencesVM = hardwarePreferencesVM;
			HardwareTypes = new HardwareType[1]
			{
				HardwareType.ManualXYTable
			};
			SelectFromLibrary = false;
			LoadHardwareLibrary();
		}

		public HardwarePreferencesVM HardwarePreferencesVM { get; set; }

		public DelegateCommand CommitCommand
		{
			get
			{
				// Each read of the property creates a new command instance.
				return new DelegateCommand(CommitCommandAction, CanCommitCommand);
			}
		}

		public DelegateCommand CancelCommand
		{
			get
			{
				return new DelegateCommand(CancelCommandAction);
			}
		}

		public HardwareType HardwareType
		{
			get
			{
				return GetFromStore(() => HardwareType);
			}
			set
			{
				SetToStore(() => HardwareType, value);
			}
		}

		public IEnumerable<HardwareType> HardwareTypes
		{
			get
			{
				return GetFromStore(() => HardwareTypes);
			}
			set
			{
				SetToStore(() => HardwareTypes, value);
			}
		}

		public ObservableCollection<HardwareCategory> HardwareCategories
		{
			get
			{
				return GetFromStore(() => HardwareCategories);
			}
			set
			{
				SetToStore(() => HardwareCategories, value);
			}
		}

		public HardwareProfileSelector SelectedHardwareProfile
		{
			get
			{
				return GetFromStore(() => SelectedHardwareProfile);
			}
			set
			{
				SetToStore(() => SelectedHardwareProfile, value);
			}
		}

		public bool SelectFromLibrary
		{
			get
			{
				return GetFromStore(() => SelectFromLibrary);
			}
			set
			{
				SetToStore(() => SelectFromLibrary, value);
			}
		}

		/// <summary>
		/// Stays null until the dialog ends, then holds true for commit and false for cancel.
		/// </summary>
		public bool? HardwareSelectionDone
		{
			get
			{
				return GetFromStore(() => HardwareSelectionDone);
			}
			set
			{
				SetToStore(() => HardwareSelectionDone, value);
			}
		}

		public string Name
		{
			get
			{
				return GetFromStore(() => Name);
			}
			set
			{
				string info;
				// The existing-name check runs on every edit and its message replaces NameError.
				// The name is stored even when a message is produced.
				HardwarePreferencesVM.VerifyExisting(null, value, out info);
				NameError = info;
				SetToStore(() => Name, value);
			}
		}

		public string NameError
		{
			get
			{
				return GetFromStore(() => NameError);
			}
			set
			{
				SetToStore(() => NameError, value);
			}
		}

		private void AddHardwareProfile(HardwareProfile hardwareProfile)
		{
			// Categories are keyed by HardwareType, so the first profile of a type creates and
			// subscribes its category and later profiles join it.
			HardwareCategory hardwareCategory = HardwareCategories.Where(category => category.HardwareType == hardwareProfile.HardwareType).FirstOrDefault();
			if (hardwareCategory == null)
			{
				hardwareCategory = new HardwareCategory(hardwareProfile.HardwareType);
				HardwareCategories.Add(hardwareCategory);
				hardwareCategory.PropertyChanged += OnCategoryPropertyChanged;
			}
			HardwareProfileSelector hardwareProfileSelector = HardwareProfileSelector.FromProfile(hardwareProfile, HardwarePreferencesVM);
			hardwareProfileSelector.PropertyChanged += OnProfilePropertyChanged;
			hardwareCategory.HardwareItems.Add(hardwareProfileSelector);
		}

		private void LoadHardwareLibrary()
		{
			HardwareCategories = new ObservableCollection<HardwareCategory>();
			// Only top-level files with this extension are read. Files whose load returns null are
			// skipped.
			string[] files = Directory.GetFiles(ApplicationFolders.HardwareLibrary, "*.ScanMasterHardware", SearchOption.TopDirectoryOnly);
			foreach (string file in files)
			{
				HardwareProfile hardwareProfile = HardwareProfile.LoadHardwareProfile(file);
				if (hardwareProfile != null)
				{
					AddHardwareProfile(hardwareProfile);
				}
			}
		}

		private void OnCategoryPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Selecting a category clears the profile selection, so a category node never stands
			// in for a profile.
			if (e.PropertyName == "IsSelected")
			{
				if ((sender as HardwareCategory).IsSelected)
				{
					SelectedHardwareProfile = null;
				}
			}
		}

		private void OnProfilePropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == "IsSelected")
			{
				HardwareProfileSelector hardwareProfileSelector = sender as HardwareProfileSelector;
				// Only selection is tracked here. Deselecting a profile leaves
				// SelectedHardwareProfile unchanged until another node is selected.
				if (hardwareProfileSelector.IsSelected)
				{
					SelectedHardwareProfile = hardwareProfileSelector;
				}
			}
		}

		public HardwareProfile GetHardwareProfileToUse()
		{
			// Library mode needs a non-null SelectedHardwareProfile.
			if (SelectFromLibrary)
			{
				return SelectedHardwareProfile.HardwareProfile;
			}
			if (HardwareType == HardwareType.Script)
			{
				return new HardwareProfile
				{
					Name = Name,
					Scripts = 
					{
						new HardwareScript
						{
							Name = "{0} Script".FormatInvariant(Name),
							Script = string.Empty
						}
					}
				};
			}
			// For Name "T1", the functions become T1_Move, T1_Initialize and T1_GetLocation. The
			// single script "T1 Script" holds the text "T1_InitializeT1_GetLocationT1_Move".
			if (HardwareType == HardwareType.ManualXYTable)
			{
				XYTableProfile xyTableProfile = new XYTableProfile();
				xyTableProfile.Name = Name;
				xyTableProfile.MoveFunction = "{0}_Move".FormatInvariant(Name);
				xyTableProfile.InitializeFunction = "{0}_Initialize".FormatInvariant(Name);
				xyTableProfile.GetLocationFunction = "{0}_GetLocation".FormatInvariant(Name);
				string initializeScript = "{0}_Initialize".FormatInvariant(Name);
				string getLocationScript = "{0}_GetLocation".FormatInvariant(Name);
				string value = initializeScript + getLocationScript + "{0}_Move".FormatInvariant(Name);
				xyTableProfile.Scripts.Add(new HardwareScript
				{
					Name = "{0} Script".FormatInvariant(Name),
					Script = value
				});
				return xyTableProfile;
			}
			// Any other hardware type yields no profile.
			return null;
		}

		private void CommitCommandAction()
		{
			HardwareSelectionDone = true;
		}

		private void CancelCommandAction()
		{
			HardwareSelectionDone = false;
		}
	}
}
