/*
 * A view model for editing a project's laser settings, keeping each value in the base class's
 * property store. The constructor subscribes to the owner's setting-change event and then loads
 * values from the ProjectSettings object, and SaveSettings copies the edited values back. When the
 * project unit changes, the length-valued settings are converted from the old unit to the new one
 * before the unit itself is replaced, and the labels and bounds that depend on the unit are
 * refreshed. Picking a laser type resets the simmer current and the modulation display to that
 * type's configured defaults.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
    internal class LaserProjectSettingsVM : ScanMasterDesigner.Framework.Wpf.PropertyStoreViewModelBase
	{
		private const int ScaleFactor = 100000;

		private const float MillimetersPerInch = 25.4f;

		private const float MaximumWidthMillimeters = 10f;

		private const float MinimumWidthMillimeters = 0.0001f;

		private IProjectSettingsOwner generalSettings;

		private ScanMaster.Data.Project.ProjectSettings projectSettings;

		private ScanMasterDesigner.Framework.IApplicationService applicationService;

		/// <summary>
		/// The fields must be assigned before LoadSettings runs, because loading reads
		/// projectSettings and calls ApplicationServices to get laser types and simmer defaults.
		/// </summary>
		public LaserProjectSettingsVM(ScanMaster.Data.Project.ProjectSettings settings, IProjectSettingsOwner owner, ScanMasterDesigner.Framework.IApplicationService services)
		{
			projectSettings = settings;
			ApplicationServices = services;
			generalSettings = owner;
			generalSettings.ProjectSettingChanged += OnSettingChanged;
			LoadSettings();
		}

		public ScanMasterDesigner.Framework.IApplicationService ApplicationServices
		{
			get
			{
				return applicationService;
			}
			set
			{
				applicationService = value;
			}
		}

		/// <summary>
		/// This is recomputed from the user's permissions on every read, so it reflects the current
		/// user rather than a cached value.
		/// </summary>
		public bool IsEditable => ScanMasterDesigner.Framework.UsersAndGroups.UserManager.IsFeatureAllowed(ScanMasterDesigner.Framework.UsersAndGroups.RuleMatrix.ProjectManagementRule.ProjectProperties.ModifyProjectProperties.LaserSettings);

		public Ixtador.Framework.Unit ProjectUnit
		{
			get
			{
				return GetFromStore(() => ProjectUnit);
			}
			set
			{
				// The dependent notifications are raised on every set, whether or not the store
				// changed, so bound views recompute the labels and width bounds for the new unit.
				bool flag = SetToStore(() => ProjectUnit, value);
				RaisePropertyChanged(() => MaximumSegmentationErrorUnitLabel);
				RaisePropertyChanged(() => LabelLaserBeamWidth);
				RaisePropertyChanged(() => LaserBeamWidth);
				RaisePropertyChanged(() => MaximumLaserBeamWidth);
				RaisePropertyChanged(() => MinimumLaserBeamWidth);
			}
		}

		public ObservableCollection<string> LaserTypeList
		{
			get
			{
				return GetFromStore(() => LaserTypeList);
			}
			set
			{
				SetToStore(() => LaserTypeList, value);
			}
		}

		public string PreferredLaserType
		{
			get
			{
				return GetFromStore(() => PreferredLaserType);
			}
			set
			{
				bool flag = SetToStore(() => PreferredLaserType, value);
				// The laser type's configuration is looked up twice, once for the simmer current
				// and once for the modulation display, and both values override whatever was set
				// before.
				SimmerCurrent = (float)ApplicationServices.GetLaserSettingOfLaserType(PreferredLaserType).Config.Default.SimmerCurrentDefault;
				PreferredModulation = ApplicationServices.GetLaserSettingOfLaserType(PreferredLaserType).Config.Display.ShowAsFrequencyAndDutyCycle;
			}
		}

		public bool PreferredModulation
		{
			get
			{
				return GetFromStore(() => PreferredModulation);
			}
			set
			{
				SetToStore(() => PreferredModulation, value);
			}
		}

        public float SimmerCurrent
		{
			get
			{
				return GetFromStore(() => SimmerCurrent);
			}
			set
			{
				bool flag = SetToStore(() => SimmerCurrent, value);
			}
		}

		public bool EnableVariablePolyDelay
		{
			get
			{
				return GetFromStore(() => EnableVariablePolyDelay);
			}
			set
			{
				bool flag = SetToStore(() => EnableVariablePolyDelay, value);
			}
		}

		public bool SimulatedSkyWritingEnabled
		{
			get
			{
				return GetFromStore(() => SimulatedSkyWritingEnabled);
			}
			set
			{
				SetToStore(() => SimulatedSkyWritingEnabled, value);
			}
		}

		public string MaximumSegmentationErrorUnitLabel
		{
			get
			{
				// The localized format string is filled with the current unit's display name.
				return MJJ.GeneralProjectSettings_MarkingQualityMaxError.FormatCulture(new object[1] { GetUnitName() });
			}
		}

		public bool EnableImageStreamingByDefault
		{
			get
			{
				return GetFromStore(() => EnableImageStreamingByDefault);
			}
			set
			{
				SetToStore(() => EnableImageStreamingByDefault, value);
			}
		}

		public float MaximumSegmentationError
		{
			get
			{
				return GetFromStore(() => MaximumSegmentationError);
			}
			set
			{
				bool flag = SetToStore(() => MaximumSegmentationError, value);
			}
		}

		public float MinimumMaximumSegmentationError
		{
			get
			{
				return GetFromStore(() => MinimumMaximumSegmentationError);
			}
			set
			{
				bool flag = SetToStore(() => MinimumMaximumSegmentationError, value);
			}
		}

		public float MaximumMaximumSegmentationError
		{
			get
			{
				return GetFromStore(() => MaximumMaximumSegmentationError);
			}
			set
			{
				SetToStore(() => MaximumMaximumSegmentationError, value);
			}
		}

		public float LaserModulationDelay
		{
			get
			{
				return GetFromStore(() => LaserModulationDelay);
			}
			set
			{
				bool flag = SetToStore(() => LaserModulationDelay, value);
			}
		}

		public float LaserPulseSkew
		{
			get
			{
				return GetFromStore(() => LaserPulseSkew);
			}
			set
			{
				bool flag = SetToStore(() => LaserPulseSkew, value);
			}
		}

		public float LaserOffLag
		{
			get
			{
				return GetFromStore(() => LaserOffLag);
			}
			set
			{
				bool flag = SetToStore(() => LaserOffLag, value);
			}
		}

		public float LaserBeamWidth
		{
			get
			{
				return GetFromStore(() => LaserBeamWidth);
			}
			set
			{
				bool flag = SetToStore(() => LaserBeamWidth, value);
			}
		}

		public float MaximumLaserBeamWidth
		{
			get
			{
				Ixtador.Framework.UnitType unitType = ProjectUnit.UnitType;
				// This bound is computed from the unit on each read, so values passed to the
				// setter do not affect what the getter returns.
				if (unitType != Ixtador.Framework.UnitType.Inch)
				{
					return 10f;
				}
				// In inches the 10 mm maximum becomes 10 / 25.4, about 0.3937.
				return MaximumWidthMillimeters / MillimetersPerInch;
			}
			set
			{
				bool flag = SetToStore(() => MaximumLaserBeamWidth, value);
			}
		}

		public float MinimumLaserBeamWidth
		{
			get
			{
				Ixtador.Framework.UnitType unitType = ProjectUnit.UnitType;
				if (unitType != Ixtador.Framework.UnitType.Inch)
				{
					return 0.0001f;
				}
				// In inches the minimum is 1E-05 instead of the millimeter minimum of 0.0001.
				return 1E-05f;
			}
			set
			{
				bool flag = SetToStore(() => MinimumLaserBeamWidth, value);
			}
		}

		public string LabelLaserBeamWidth
		{
			get
			{
				Ixtador.Framework.UnitType unitType = ProjectUnit.UnitType;
				if (unitType == Ixtador.Framework.UnitType.Inch)
				{
					return MJJ.LaserProjectSettings_LaserBeamWidthInch;
				}
				if (unitType == Ixtador.Framework.UnitType.Millimeter)
				{
					return MJJ.LaserProjectSettings_LaserBeamWidthMM;
				}
				// Any unit other than inch or millimeter gets an empty label.
				return string.Empty;
			}
			set
			{
				bool flag = SetToStore(() => LabelLaserBeamWidth, value);
			}
		}

		private void OnSettingChanged(object sender, ProjectSettingChangedEventArgs e)
		{
			// The handler reacts only to an ordinal match on the "ProjectUnit" property name and
			// ignores every other change.
			if (string.Compare(e.ChangedPropertyName, "ProjectUnit", StringComparison.Ordinal) == 0)
			{
				Ixtador.Framework.Unit changedProperty = (Ixtador.Framework.Unit)e.ChangedProperty;
				// ProjectUnit still holds the old unit here, so each value is converted from the
				// old unit to the new one; for example, a beam width of 0.1 mm becomes about
				// 0.0039 inches.
				MaximumSegmentationError = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, changedProperty, MaximumSegmentationError);
				MaximumMaximumSegmentationError = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, changedProperty, MaximumMaximumSegmentationError);
				MinimumMaximumSegmentationError = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, changedProperty, MinimumMaximumSegmentationError);
				LaserBeamWidth = Ixtador.Framework.Unit.ConvertToUnits(ProjectUnit, changedProperty, LaserBeamWidth);
				// The unit is assigned last, because assigning it earlier would make every
				// conversion above go from the new unit to itself, leaving the values unchanged.
				ProjectUnit = changedProperty;
			}
		}

		/// <summary>
		/// Eleven values are written back; the unit, the segmentation-error bounds and the laser
		/// type list are not saved, and no range checks are applied here.
		/// </summary>
		public void SaveSettings()
		{
			projectSettings.LaserType = PreferredLaserType;
			projectSettings.VariablePolyDelayEnabled = EnableVariablePolyDelay;
			projectSettings.MaximumSegmentationError = MaximumSegmentationError;
			projectSettings.EnableImageStreamingByDefault = EnableImageStreamingByDefault;
			projectSettings.ShowModulationAsFrequency = PreferredModulation;
			projectSettings.SimmerCurrentDefault = SimmerCurrent;
			projectSettings.LaserModulationDelay = LaserModulationDelay;
			projectSettings.LaserOffLag = LaserOffLag;
			projectSettings.LaserPulseSkew = LaserPulseSkew;
			projectSettings.SimulatedSkyWritingEnabled = SimulatedSkyWritingEnabled;
			projectSettings.LaserBeamWidth = LaserBeamWidth;
		}

		private void LoadSettings()
		{
			// The unit is set first so that the bound conversions below produce values in the
			// project's unit.
			ProjectUnit = projectSettings.DefaultUnit;
			// The collection must exist before LoadLaserTypes adds to it.
			LaserTypeList = new ObservableCollection<string>();
			LoadLaserTypes();
			EnableVariablePolyDelay = projectSettings.VariablePolyDelayEnabled;
			MaximumSegmentationError = projectSettings.MaximumSegmentationError;
			EnableImageStreamingByDefault = projectSettings.EnableImageStreamingByDefault;
			// The upper bound for segmentation error is 10 mm, expressed in the project unit.
			MaximumMaximumSegmentationError = Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Millimeters, ProjectUnit, 10f);
			// The lower bound is derived in inches from XFactor; an XFactor of 1 gives 0.001 ×
			// 1E-05 = 1E-08 inches before conversion, and an XFactor of 0 gives float infinity
			// rather than an exception.
			MinimumMaximumSegmentationError = Ixtador.Framework.Unit.ConvertToUnits(Ixtador.Framework.Unit.Inches, ProjectUnit, 0.001f / projectSettings.XFactor * 1E-05f);
			RaisePropertyChanged(() => MaximumSegmentationErrorUnitLabel);
			// A stored value of -1000000000 is treated as unset, and the current laser type's
			// configured default is used instead; this overwrites the simmer current already set
			// by the PreferredLaserType setter during LoadLaserTypes.
			SimmerCurrent = ((!(projectSettings.SimmerCurrentDefault == -1000000000f)) ? projectSettings.SimmerCurrentDefault : ((float)ApplicationServices.GetLaserSettingOfLaserType(PreferredLaserType).Config.Default.SimmerCurrentDefault));
			LaserModulationDelay = projectSettings.LaserModulationDelay;
			LaserOffLag = projectSettings.LaserOffLag;
			LaserPulseSkew = projectSettings.LaserPulseSkew;
			SimulatedSkyWritingEnabled = projectSettings.SimulatedSkyWritingEnabled;
			LaserBeamWidth = projectSettings.LaserBeamWidth;
		}

		private void LoadLaserTypes()
		{
			List<string> list = new List<string>();
			// Names are gathered from every available laser type, then sorted with the default
			// string comparer before being added one at a time, so views bound to the existing
			// collection see each addition.
			foreach (ScanMaster.Data.Laser.LaserSettings laserSettings in ApplicationServices.AvailableLaserTypes.Values)
			{
				list.Add(laserSettings.Laser.Name);
			}
			list.Sort();
			foreach (string item in list)
			{
				LaserTypeList.Add(item);
			}
			PreferredLaserType = projectSettings.LaserType;
			// This must follow the PreferredLaserType assignment, whose setter replaces the
			// modulation flag with the laser type's default; reading it afterwards restores the
			// project's stored choice.
			PreferredModulation = projectSettings.ShowModulationAsFrequency;
		}

		/// <summary>
		/// Every unit that is not inch is reported as millimeters, unlike LabelLaserBeamWidth,
		/// which returns an empty label for units it does not recognise.
		/// </summary>
		private string GetUnitName()
		{
			Ixtador.Framework.UnitType unitType = ProjectUnit.UnitType;
			if (unitType != Ixtador.Framework.UnitType.Inch)
			{
				return MJJ.DynamicUIData_General_milimeters;
			}
			return MJJ.DynamicUIData_General_Inches;
		}
	}
}
