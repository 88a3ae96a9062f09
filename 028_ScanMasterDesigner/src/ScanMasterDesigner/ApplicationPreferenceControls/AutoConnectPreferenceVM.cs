/*
 * Lets the user pick which scanning devices connect automatically and which device is the default.
 * The constructor fills the rows. Saved entries come first, copied and marked checked. Then each
 * detected device whose unique name is not yet listed is added with fixed defaults and without the
 * checked flag. Every row gets a back-reference to this view model. CommitValues rebuilds the
 * saved auto-connect list from the checked rows and rewrites the default device.
 */
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.ApplicationPreferenceControls
{
	internal class AutoConnectPreferenceVM : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
	{
		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private IApplicationService m_applicationService;

		private ScanningDeviceAutoConnectInfo m_defaultDevice;

		private AutoConnectDeviceVM m_selectedDevice;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private ObservableCollection<AutoConnectDeviceVM> m_AutoConnectDevices;

		public ObservableCollection<AutoConnectDeviceVM> AutoConnectDevices
		{
			get
			{
				return m_AutoConnectDevices;
			}
			private set
			{
				m_AutoConnectDevices = value;
			}
		}

		public ApplicationPreference ApplicationPreferences => ApplicationServices.ApplicationPreference;

		/// <summary>
		/// True only when the user manager allows the feature cast from the preference-modification
		/// rule.
		/// </summary>
		public bool IsPropertyEditable => UserManager.IsFeatureAllowed((Feature)ApplicationRule.ModifyApplicationPreference.Controlers);

		private IApplicationService ApplicationServices
		{
			get
			{
				return m_applicationService;
			}
			set
			{
				m_applicationService = value;
			}
		}

		public AutoConnectDeviceVM SelectedDevice
		{
			get
			{
				return m_selectedDevice;
			}
			set
			{
				// Both derived properties read the selection, so they are raised here too;
				// otherwise bound controls would keep showing the previous device's state.
				m_selectedDevice = value;
				RaisePropertyChanged(() => SelectedDevice);
				RaisePropertyChanged(() => AutoConnectSelectedDevice);
				RaisePropertyChanged(() => IsDefaultDevice);
			}
		}

		public bool AutoConnectSelectedDevice
		{
			get
			{
				if (SelectedDevice != null)
				{
					return SelectedDevice.AutoConnect;
				}
				return false;
			}
		}

		public bool IsDefaultDevice
		{
			// A read reports whether the selected device is the default. With no device selected the value is ignored. Otherwise
			// it writes the default to the preferences at once, without waiting for CommitValues.
			get
			{
				if (m_selectedDevice != null && m_defaultDevice != null)
				{
					// Compared by unique name, not by reference: rows hold fresh copies built in
					// RefreshDevices, so the stored default is never the same object.
					return m_defaultDevice.UniqueName == m_selectedDevice.DeviceInfo.UniqueName;
				}
				return false;
			}
			set
			{
				if (m_selectedDevice != null)
				{
					if (value)
					{
						m_defaultDevice = m_selectedDevice.DeviceInfo;
					}
					else
					{
						m_defaultDevice = null;
					}
					RaisePropertyChanged(() => IsDefaultDevice);
					ApplicationPreferences.DefaultSelectedDevice = m_defaultDevice;
				}
			}
		}

		public string CategoryName => LocalizingResources.ApplicationPreferences_Hardware;

		public string ItemName => LocalizingResources.ApplicationPreferences_AutoConnect;

		public DataTemplate Template
		{
			get
			{
				// A new template is built on every read; its visual tree creates an
				// AutoConnectPreferenceView.
				DataTemplate dataTemplate = new DataTemplate();
				FrameworkElementFactory frameworkElementFactory = new FrameworkElementFactory(typeof(AutoConnectPreferenceView));
				dataTemplate.VisualTree = frameworkElementFactory;
				return dataTemplate;
			}
		}

		public object ViewModel => this;

		public AutoConnectPreferenceVM(ScanMasterDesigner.Framework.IApplicationService applicationServices)
		{
			// The collection and the service must both be set before RefreshDevices, which adds to
			// the one and queries the other.
			AutoConnectDevices = new ObservableCollection<AutoConnectDeviceVM>();
			ApplicationServices = applicationServices;
			RefreshDevices();
		}

		public void CommitValues()
		{
			AccumulateResults();
		}

		private void AccumulateResults()
		{
			// The saved list becomes exactly the rows with AutoConnect set, in row order. With
			// rows A, B and C and only B checked, it holds just B.
			ApplicationPreferences.AutoConnectDeviceList.Clear();
			foreach (AutoConnectDeviceVM autoConnectDevice in AutoConnectDevices)
			{
				bool autoConnect = autoConnectDevice.AutoConnect;
				if (autoConnect)
				{
					ApplicationPreferences.AutoConnectDeviceList.Add(autoConnectDevice.DeviceInfo);
				}
			}
			// Written again even though the IsDefaultDevice setter already stores it, so a commit
			// always leaves the preference matching this editor.
			ApplicationPreferences.DefaultSelectedDevice = m_defaultDevice;
		}

		public void RefreshDevices()
		{
			// Saved entries are read from the static instance. Each is copied field by field, so
			// editing a row leaves the saved entry unchanged until CommitValues replaces the list.
			foreach (ScanningDeviceAutoConnectInfo savedInfo in ApplicationPreference.Instance.AutoConnectDeviceList)
			{
				ScanningDeviceAutoConnectInfo scanningDeviceAutoConnectInfo = new ScanningDeviceAutoConnectInfo();
				scanningDeviceAutoConnectInfo.NotifyOnFailure = savedInfo.NotifyOnFailure;
				scanningDeviceAutoConnectInfo.RetryTimeout = savedInfo.RetryTimeout;
				scanningDeviceAutoConnectInfo.UniqueName = savedInfo.UniqueName;
				scanningDeviceAutoConnectInfo.FriendlyName = savedInfo.FriendlyName;
				AutoConnectDeviceVM autoConnectDeviceVM = new AutoConnectDeviceVM(scanningDeviceAutoConnectInfo, bChecked: true);
				autoConnectDeviceVM.PreferenceVM = this;
				AutoConnectDevices.Add(autoConnectDeviceVM);
			}
			// Detected devices are matched to existing rows by unique name. With A saved and A and
			// B detected, there are two rows: A checked and B new.
			ScanningDevice[] detectedDevices = ApplicationServices.ScanningService.GetDetectedDevices();
			ScanningDevice[] array = detectedDevices;
			foreach (ScanningDevice scanningDevice in array)
			{
				bool flag = false;
				foreach (AutoConnectDeviceVM autoConnectDevice in AutoConnectDevices)
				{
					if (autoConnectDevice.DeviceInfo.UniqueName == scanningDevice.DeviceUniqueName)
					{
						flag = true;
						break;
					}
				}
				if (!flag)
				{
					ScanningDeviceAutoConnectInfo scanningDeviceAutoConnectInfo2 = new ScanningDeviceAutoConnectInfo();
					scanningDeviceAutoConnectInfo2.NotifyOnFailure = false;
					// New detected rows start with failure notification off and this fixed retry
					// timeout.
					scanningDeviceAutoConnectInfo2.RetryTimeout = 120;
					scanningDeviceAutoConnectInfo2.UniqueName = scanningDevice.DeviceUniqueName;
					scanningDeviceAutoConnectInfo2.FriendlyName = scanningDevice.DeviceFriendlyName;
					AutoConnectDeviceVM autoConnectDeviceVM2 = new AutoConnectDeviceVM(scanningDeviceAutoConnectInfo2);
					AutoConnectDevices.Add(autoConnectDeviceVM2);
					autoConnectDeviceVM2.PreferenceVM = this;
				}
			}
			// The default is read last. IsDefaultDevice matches it to the selected row by unique
			// name, so it may name a device that has no row.
			m_defaultDevice = ApplicationPreferences.DefaultSelectedDevice;
		}

		public bool ValidateValues()
		{
			// Nothing is checked here, so a commit is never blocked by validation.
			return true;
		}
	}
}
