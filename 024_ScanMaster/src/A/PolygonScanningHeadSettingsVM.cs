/*
 * Backs an editor page for polygon scanning head settings by editing a clone of the project's
 * polygon data held in the property store. On command it refills that data from the selected
 * scanning device, and SaveSettings writes a clone back to the project. The owner's
 * ProjectSettingChanged event keeps the marking speed and the unit labels in step with the default
 * unit, which is tracked in currentUnit. The command's CanExecute, IsDeviceDataAvailable and the
 * device update all treat a selected device with status zero or ConnectedAndGood as usable.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMaster.Data;
using ScanMaster.Data.Project;
using ScanMaster.Data.Util;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;

namespace A;

internal class PolygonScanningHeadSettingsVM : PropertyStoreViewModelBase
{
	private ProjectSettings projectSettings;

	private IProjectSettingsOwner settingsViewModel;

	private IApplicationService applicationService;

	private TwoDScanProjectEditorVM projectViewModel;

	/// <summary>
	/// Unit that the stored marking speed is expressed in. It is the source unit of the next
	/// conversion, so it may only change after converting.
	/// </summary>
	private Unit currentUnit;

	private DelegateCommand getFromDeviceCommand;

	private IApplicationService ApplicationService
	{
		get
		{
			try
			{
				return applicationService;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
		set
		{
			try
			{
				applicationService = value;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public bool IsEditable
	{
		get
		{
			try
			{
				return UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.GeneralSettings);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	/// <summary>
	/// Kept in the property store. Code here changes members of the stored object and then raises
	/// PropertyChanged for it explicitly.
	/// </summary>
	public PolygonScanningHeadSettings PolygonScanningHeadData
	{
		get
		{
			try
			{
				return GetFromStore(() => PolygonScanningHeadData);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore(() => PolygonScanningHeadData, value);
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public DelegateCommand GetFromDeviceCommand
	{
		get
		{
			try
			{
				return getFromDeviceCommand;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
		set
		{
			try
			{
				getFromDeviceCommand = value;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public bool IsDeviceDataAvailable
	{
		get
		{
			try
			{
				return IsDeviceConnected();
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	/// <summary>
	/// The text carries the current unit's abbreviation, so it is re-raised whenever currentUnit
	/// changes.
	/// </summary>
	public string LabelPolygonScanningMarkingSpeed
	{
		get
		{
			try
			{
				return MJJ.PolygonScanningMarkingSpeed.FormatCulture(GetUnitName());
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public string LabelPolygonScanningJumpSpeed
	{
		get
		{
			try
			{
				return MJJ.PolygonScanningJumpSpeed.FormatCulture(GetUnitName());
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public bool IsPolygonFileValuesEditable
	{
		get
		{
			try
			{
				return false;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public string LabelDiscreteSpeedsInLinesPerSec
	{
		get
		{
			try
			{
				return "Discrete Speeds (lines/sec)";
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public string LabelScanFieldInDegrees
	{
		get
		{
			try
			{
				return "Scan Field (degrees)";
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	/// <summary>
	/// Visible only when SpeedControlMode is zero. IsDiscreteSpeedMode is its exact complement, so
	/// exactly one of the two is Visible.
	/// </summary>
	public Visibility IsVariableSpeedMode
	{
		get
		{
			try
			{
				return (PolygonScanningHeadData.SpeedControlMode != 0) ? Visibility.Hidden : Visibility.Visible;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public Visibility IsDiscreteSpeedMode
	{
		get
		{
			try
			{
				if (PolygonScanningHeadData.SpeedControlMode != 0)
				{
					return Visibility.Visible;
				}
				return Visibility.Hidden;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public string LabelVariableSpeedSetPointInLinesPerSec
	{
		get
		{
			try
			{
				return "Variable Speed Set-Point (lines/sec)";
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public PolygonScanningHeadSettingsVM(TwoDScanProjectEditorVM project, ProjectSettings settings, IProjectSettingsOwner settingsViewModel, IApplicationService applicationService)
	{
		projectViewModel = project;
		projectSettings = settings;
		this.settingsViewModel = settingsViewModel;
		this.settingsViewModel.ProjectSettingChanged += OnSettingsPropertyChanged;
		ApplicationService = applicationService;
		// CanGetFromDevice is the CanExecute predicate, so the command is enabled only while
		// IsDeviceConnected reports a usable device.
		GetFromDeviceCommand = new DelegateCommand(GetFromDevice, CanGetFromDevice);
		Initialize(project);
	}

	private void Initialize(TwoDScanProjectEditorVM project)
	{
		try
		{
			currentUnit = projectSettings.DefaultUnit;
			// Edits go to this clone, so the project's own settings object is not changed until
			// SaveSettings assigns a clone back.
			PolygonScanningHeadData = (PolygonScanningHeadSettings)project.ScanProject.ProjectSettings.PolygonScanningHeadSupportData.Clone();
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private void OnSettingsPropertyChanged(object sender, ProjectSettingChangedEventArgs e)
	{
		Unit unit = default(Unit);
		try
		{
			if (string.Compare(e.ChangedPropertyName, "DefaultUnit", StringComparison.Ordinal) == 0)
			{
				unit = (Unit)e.ChangedProperty;
				// Converts MarkingSpeed from the old unit, still held in currentUnit, to the new
				// one. currentUnit is overwritten only afterwards, since updating it first would
				// pass the new unit as both source and target.
				PolygonScanningHeadData.MarkingSpeed = Unit.ConvertToUnits(currentUnit, unit, PolygonScanningHeadData.MarkingSpeed);
				currentUnit = (Unit)e.ChangedProperty;
				// The object notification refreshes bindings to the converted speed, and the two
				// label names refresh their unit suffix.
				RaisePropertyChanged(() => PolygonScanningHeadData);
				RaisePropertyChanged("LabelPolygonScanningMarkingSpeed");
				RaisePropertyChanged("LabelPolygonScanningJumpSpeed");
			}
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private string GetUnitName()
	{
		UnitType unitType = default(UnitType);
		try
		{
			unitType = currentUnit.UnitType;
			// A UnitType of zero yields "mm" and any other value yields "in"; with an inch unit,
			// for example, the marking label gets "in".
			if (unitType != 0)
			{
				return "in";
			}
			return "mm";
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private bool IsDeviceConnected()
	{
		ScanningDevice scanningDevice = default(ScanningDevice);
		try
		{
			scanningDevice = ApplicationService.ScanningService.SelectedDevice;
			// A null selected device counts as unavailable. Otherwise a status of zero or
			// ConnectedAndGood counts as connected, and every other status does not.
			if (scanningDevice != null && (scanningDevice.ConnectionStatus == (ConnectionStatus)0 || scanningDevice.ConnectionStatus == ConnectionStatus.ConnectedAndGood))
			{
				return true;
			}
			return false;
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private void UpdateFromDevice()
	{
		ScanningDevice scanningDevice = default(ScanningDevice);
		DeviceConfigurationData deviceConfigurationData = default(DeviceConfigurationData);
		try
		{
			scanningDevice = ApplicationService.ScanningService.SelectedDevice;
			// With no selected device the command does nothing and no message is shown.
			if (scanningDevice == null)
			{
				return;
			}
			// The status is checked again when the command runs. A device with any other status
			// gets an error message, and the data is left unchanged.
			if (scanningDevice.ConnectionStatus == (ConnectionStatus)0 || scanningDevice.ConnectionStatus == ConnectionStatus.ConnectedAndGood)
			{
				deviceConfigurationData = ApplicationService.ScanningService.GetDeviceConfigurationData(scanningDevice);
				// The existing PolygonScanningHeadData object is passed to the helper with
				// currentUnit and the device configuration. No new object is stored, so the
				// notifications below are what make bindings re-read it.
				RasterShapeSupportiveUtil.UpdatePolygonScanningHeadSettings(PolygonScanningHeadData, deviceConfigurationData, currentUnit);
				RaisePropertyChanged(() => PolygonScanningHeadData);
				RaisePropertyChanged("LabelPolygonScanningMarkingSpeed");
				RaisePropertyChanged("LabelPolygonScanningJumpSpeed");
			}
			else
			{
				DialogResult dialogResult = MessageBoxUtil.ShowError(MJJ.PolygonScanningProjectSettings_ParametersWereNotUpdated);
			}
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	public void SaveSettings()
	{
		try
		{
			// A clone is stored, so later edits in this view model do not reach the project until
			// the next save.
			projectViewModel.ScanProject.ProjectSettings.PolygonScanningHeadSupportData = (PolygonScanningHeadSettings)PolygonScanningHeadData.Clone();
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	public void YE()
	{
	}

	private void GetFromDevice()
	{
		try
		{
			UpdateFromDevice();
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}

	private bool CanGetFromDevice()
	{
		try
		{
			return IsDeviceConnected();
		}
		catch (Exception ex)
		{
			_ = ex;
			throw;
		}
	}
}
