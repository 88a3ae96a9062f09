/*
 * Holds a project's trace-align laser settings in the property store for editing. It loads them
 * from ProjectSettings at construction and writes them back only when SaveSettings is called. When
 * UseAppicationSettings is true, the nine speed, count and delay values are overwritten with the
 * dry-run values from ApplicationPreference.Instance. A handler on the owner's
 * ProjectSettingChanged event converts the speeds and segmentation-error bounds when the project
 * unit changes. Each method logs any exception with its context and rethrows it.
 */
using System;
using System.Windows;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;

namespace A
{
	internal class TraceAlignProjectSettingsVM : PropertyStoreViewModelBase
	{
		private IProjectSettingsOwner scanTool;
		private ScanMaster.Data.Project.ProjectSettings projectSettings;
		private const float MillimetersPerInch = 25.4f;
		private bool enableTextBoxes;
		private IApplicationService applicationService;

		/// <summary>
		/// The handler is attached before Initialize runs, and Initialize fills the store from
		/// project, so the getters return project values once construction ends.
		/// </summary>
		public TraceAlignProjectSettingsVM(ScanMaster.Data.Project.ProjectSettings project, IProjectSettingsOwner scanTool, IApplicationService a_appService)
		{
			projectSettings = project;
			ApplicationServices = a_appService;
			this.scanTool = scanTool;
			this.scanTool.ProjectSettingChanged += OnScanToolPropertyChanged;
			Initialize();
		}

		public IApplicationService ApplicationServices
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

		public Unit ProjectUnit
		{
			get
			{
				return GetFromStore<Unit>(() => ProjectUnit);
			}

			set
			{
				SetToStore<Unit>(() => ProjectUnit, value);
			}
		}

		public float TraceAlignMarkingSpeed
		{
			get
			{
				return GetFromStore<float>(() => TraceAlignMarkingSpeed);
			}
			set
			{
				bool setresult = SetToStore<float>(() => TraceAlignMarkingSpeed, value);
			}
		}

		public float TraceAlignJumpSpeed
		{
			get
			{
				return GetFromStore<float>(() => TraceAlignJumpSpeed);
			}
			set
			{
				bool setresult = SetToStore<float>(() => TraceAlignJumpSpeed, value);
			}
		}

		/// <summary>
		/// The getter maps a stored value of exactly 1 to 0 and returns any other value unchanged:
		/// stored 1 reads as 0, stored 3 reads as 3. Every reader of this property, including
		/// SaveSettings and the unit-change handler, sees the mapped value.
		/// </summary>
		public float TraceAlignMarkingCount
		{
			get
			{
				float value=0;
				try{
					value = GetFromStore<float>(() => TraceAlignMarkingCount);
					if (value != 1f) {
						return value;
					}

					return 0f;
				}
				catch (Exception ex)
				{
					PublicFunctions.PublicFunctions.AddLogFile(ex, this, value);
					throw;
				}
			}
			set
			{
				bool setresult = SetToStore<float>(() => TraceAlignMarkingCount, value);
			}
		}

		public float TraceAlignMarkDelay
		{
			get
			{
				return GetFromStore<float>(() => TraceAlignMarkDelay);
			}
			set
			{
				SetToStore<float>(() => TraceAlignMarkDelay, value);
			}
		}

		public float TraceAlignJumpDelay
		{
			get
			{
				return GetFromStore<float>(() => TraceAlignJumpDelay);
			}
			set
			{
				bool setresult = SetToStore<float>(() => TraceAlignJumpDelay, value);
			}
		}

		public float TraceAlignLaserOnDelay
		{
			get
			{
				return GetFromStore<float>(() => TraceAlignLaserOnDelay);
			}

			set
			{
				var setresult = SetToStore<float>(() => TraceAlignLaserOnDelay, value);
			}
		}

		public float TraceAlignLaserOffDelay
		{
			get
			{
				return GetFromStore<float>(() => TraceAlignLaserOffDelay);
			}

			set
			{
				SetToStore<float>(() => TraceAlignLaserOffDelay, value);
			}
		}



		public float TraceAlignPolyDelay
		{
			get
			{
				return GetFromStore<float>(() => TraceAlignPolyDelay);
			}
			set
			{
				SetToStore<float>(() => TraceAlignPolyDelay, value);
			}
		}

		public float TraceAlignPipelineDelay
		{
			get
			{
				return GetFromStore<float>(() => TraceAlignPipelineDelay);
			}

			set
			{
				bool setresult = SetToStore<float>(() => TraceAlignPipelineDelay, value);
			}
		}

		public float MinimumMaximumSegmentationError
		{
			get
			{
				return GetFromStore<float>(() => MinimumMaximumSegmentationError);
			}

			set
			{
				var setresult = SetToStore<float>(() => MinimumMaximumSegmentationError, value);
			}
		}

		public float MaximumMaximumSegmentationError
		{
			get
			{
				return GetFromStore<float>(() => MaximumMaximumSegmentationError);
			}

			set
			{
				bool setresult = SetToStore<float>(() => MaximumMaximumSegmentationError, value);
			}
		}

		/// <summary>
		/// Storing true immediately overwrites the nine trace-align values with the application's
		/// dry-run values. Storing false leaves the current values as they are.
		/// </summary>
		public bool UseAppicationSettings
		{
			get
			{
				return GetFromStore<bool>(() => UseAppicationSettings);
			}

			set
			{
				bool setresult = SetToStore<bool>(() => UseAppicationSettings, value);
				SetAppSettings();
			}
		}

		public bool EnableTextBoxes
		{
			get
			{
				return enableTextBoxes;
			}
		}

		/// <summary>
		/// Only the nine trace-align values and the flag are copied back. ProjectUnit and the two
		/// segmentation-error bounds stay only in this view model. The marking count is read
		/// through its getter, so a stored 1 is saved as 0.
		/// </summary>
		public void SaveSettings()
		{
			try
			{
				projectSettings.TraceAlignMarkingSpeed = TraceAlignMarkingSpeed;
				projectSettings.TraceAlignJumpSpeed = TraceAlignJumpSpeed;
				projectSettings.TraceAlignMarkingCount = TraceAlignMarkingCount;
				projectSettings.TraceAlignMarkDelay = TraceAlignMarkDelay;
				projectSettings.TraceAlignJumpDelay = TraceAlignJumpDelay;
				projectSettings.TraceAlignLaserOnDelay = TraceAlignLaserOnDelay;
				projectSettings.TraceAlignLaserOffDelay = TraceAlignLaserOffDelay;
				projectSettings.TraceAlignPolyDelay = TraceAlignPolyDelay;
				projectSettings.TraceAlignPipelineDelay = TraceAlignPipelineDelay;
				projectSettings.UseTraceAlignApplicationSettings = UseAppicationSettings;
			}
			catch (Exception ex)
			{
				PublicFunctions.PublicFunctions.AddLogFile(ex, this);
				throw;
			}
		}

		/// <summary>
		/// Does nothing when the flag is false. appSettings stays null until the instance is
		/// fetched, so the log call receives null if the failure happens before that.
		/// </summary>
		private void SetAppSettings()
		{
			ApplicationPreference appSettings=null;
			try
			{
				if (UseAppicationSettings)
				{
					appSettings = ApplicationPreference.Instance;

					// DryRunCount goes through the normal setter, and the count getter then
					// applies its 1-to-0 mapping when this value is read.
					TraceAlignMarkingSpeed = appSettings.DryRunSpeed;
					TraceAlignJumpSpeed = appSettings.DryJumpSpeed;
					TraceAlignMarkingCount = appSettings.DryRunCount;
					TraceAlignMarkDelay = appSettings.DryMarkDelay;
					TraceAlignJumpDelay = appSettings.DryJumpDelay;
					TraceAlignLaserOnDelay = appSettings.DryLaserOnDelay;
					TraceAlignLaserOffDelay = appSettings.DryLaserOffDelay;
					TraceAlignPolyDelay = appSettings.DryPolyDelay;
					TraceAlignPipelineDelay = appSettings.DryPipelineDelay;

				}

			}
			catch (Exception ex)
			{
				PublicFunctions.PublicFunctions.AddLogFile(ex, this, appSettings);
				throw;
			}
		}

		/// <summary>
		/// Reacts only to a ProjectUnit change, matched by ordinal, case-sensitive name comparison.
		/// Other property names are ignored. If ChangedProperty is not a Unit, the cast throws
		/// before newUnit is assigned, so the log receives null for it.
		/// </summary>
		private void OnScanToolPropertyChanged(object sender, ProjectSettingChangedEventArgs e)
		{
			Unit newUnit = null;
			try
			{
				if(string.Compare(e.ChangedPropertyName, nameof(ProjectUnit), StringComparison.Ordinal)==0)
				{
					newUnit = (Unit)e.ChangedProperty;
					// ConvertToUnits reads ProjectUnit as the source unit, so every conversion
					// must run before ProjectUnit is overwritten below. Otherwise the source and
					// target units would be the same.
					MaximumMaximumSegmentationError = Unit.ConvertToUnits(ProjectUnit, newUnit, MaximumMaximumSegmentationError);
					MinimumMaximumSegmentationError = Unit.ConvertToUnits(ProjectUnit, newUnit, MinimumMaximumSegmentationError);

					TraceAlignMarkingSpeed = Unit.ConvertToUnits(ProjectUnit, newUnit, TraceAlignMarkingSpeed);
					// The value is written back through the getter without conversion, so a stored
					// 1 becomes 0 here.
					TraceAlignMarkingCount = TraceAlignMarkingCount;
					TraceAlignJumpSpeed = Unit.ConvertToUnits(ProjectUnit, newUnit, TraceAlignJumpSpeed);
					// Assigned after the speed conversions for the reason given above. The delays
					// below are plain self-assignments and are not converted.
					ProjectUnit = newUnit;
					TraceAlignMarkDelay = TraceAlignMarkDelay;
					TraceAlignJumpDelay = TraceAlignJumpDelay;
					TraceAlignLaserOnDelay = TraceAlignLaserOnDelay;
					TraceAlignLaserOffDelay = TraceAlignLaserOffDelay;
					TraceAlignPolyDelay = TraceAlignPolyDelay;
					TraceAlignPipelineDelay = TraceAlignPipelineDelay;
				}
			}
			catch (Exception ex)
			{
				PublicFunctions.PublicFunctions.AddLogFile(ex, this, sender, e, newUnit);
				throw;
			}
		}

		private void Initialize()
		{
			try
			{
				TraceAlignMarkingSpeed = projectSettings.TraceAlignMarkingSpeed;
				TraceAlignMarkingCount = projectSettings.TraceAlignMarkingCount;
				TraceAlignJumpSpeed = projectSettings.TraceAlignJumpSpeed;
				TraceAlignMarkDelay = projectSettings.TraceAlignMarkDelay;
				TraceAlignJumpDelay = projectSettings.TraceAlignJumpDelay;
				TraceAlignLaserOnDelay = projectSettings.TraceAlignLaserOnDelay;
				TraceAlignLaserOffDelay = projectSettings.TraceAlignLaserOffDelay;
				TraceAlignPolyDelay = projectSettings.TraceAlignPolyDelay;
				TraceAlignPipelineDelay = projectSettings.TraceAlignPipelineDelay;
				// The setter already calls SetAppSettings, so when the flag is true the dry-run
				// values are copied twice. When it is false, neither call changes anything.
				UseAppicationSettings = projectSettings.UseTraceAlignApplicationSettings;
				SetAppSettings();

				// These bounds are set to the same fixed values on every construction, without
				// conversion to ProjectUnit. Only a later unit change converts them.
				MaximumMaximumSegmentationError = 50;
				MinimumMaximumSegmentationError = 10;
			}
			catch (Exception ex)
			{
				PublicFunctions.PublicFunctions.AddLogFile(ex, this);
				throw;
			}
		}
	}
}
