/*
 * Backs a hatch-pattern editor dialog: it keeps an observable list of hatch patterns, mirrors it
 * into per-pattern view models through a synced collection, and exposes commands to add, delete,
 * accept, cancel, load and save patterns. One of three Initialize overloads fills the list before
 * the window is shown, modally or modelessly. The overloads take the patterns from defaults when
 * inserting a hatch, from an existing hatch when editing, or from supplied lists when editing a
 * configuration, and each sets the unit, title and rectangle mode. New patterns take settings from
 * a default pattern of the same style and pick up laser profile names read from the profile
 * folder. Whether the dialog may be accepted depends on the pattern count, a shared error
 * container and the active pattern's laser profile choice, and results leave through events or the
 * modal dialog result.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Forms.Cad.Dialog;
using ScanMaster.Data;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Util;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Wpf.Controls;
using System.Windows.Forms;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using HatchingStyle = Ixtador.Framework.Hatch.HatchingStyle;
using HatchPatternLine = Ixtador.Framework.Hatch.HatchPatternLine;
using HatchPatternRectLine = Ixtador.Framework.Hatch.HatchPatternRectLine;
using HatchPatternHelix = Ixtador.Framework.Hatch.HatchPatternHelix;
using HatchPatternOffset = Ixtador.Framework.Hatch.HatchPatternOffset;
using HatchPatternOffsetInOut = Ixtador.Framework.Hatch.HatchPatternOffsetInOut;

namespace A
{
	/// <summary>
	/// Serves the insert, edit and configuration-editor dialog roles through one instance; which
	/// role applies depends on the constructor and the Initialize overload called before showing a
	/// window.
	/// </summary>
	internal class HatchConfigurator : PropertyStoreViewModelBase, IHatchInsertingDialog, ICanvasDialog, IHatchEditingDialog, IHatchPatternHelper, IHatchConfigurationEditor
	{
		/// <summary>
		/// Source list of patterns; adding or removing here makes HatchPatterns create or drop the
		/// matching view model, so code edits this list and reads the view models from
		/// HatchPatterns.
		/// </summary>
		private ObservableCollection<HatchPattern> patterns;

		/// <summary>
		/// Filled only by the configuration-editor Initialize overload; AddPattern copies settings
		/// from the entry whose Style matches, and when the list is empty new patterns keep the
		/// settings HatchUtil gave them.
		/// </summary>
		private List<HatchPattern> defaultHatchPatterns;

		/// <summary>
		/// Set only by the edit overload of Initialize and handed to each view model as it is
		/// created; it stays null in the other roles.
		/// </summary>
		private IxtadorHatch editedHatch;

		/// <summary>
		/// Created by ShowForm; HideForm and CloseForm use it directly, so ShowForm has to run
		/// first.
		/// </summary>
		private ModelessHatchConfiguratorWindow form;

		/// <summary>
		/// Kept only in rectangle mode; the `as` cast leaves it null when the chosen boundary shape
		/// is not a polyline.
		/// </summary>
		private IxtadorPolyline rectangleBoundaryShape;

		/// <summary>
		/// Written through CuurentUnit so the line-gap limits are recomputed whenever it changes.
		/// </summary>
		private Unit currentUnit;

		/// <summary>
		/// Taken from the project or application settings and passed to the line-gap limit helpers
		/// and to the profile configurator.
		/// </summary>
		private float xFactor;

		/// <summary>
		/// Bounds the location fields symmetrically; both Initialize overloads that take an action
		/// receiver replace the constructor value with the environment's on-screen maximum.
		/// </summary>
		private float locationMaxValue;

		/// <summary>
		/// Write-only through IsEmptyPatternsAccept; it changes both the accept rule in
		/// EvaluateCanAccept and the result mapping in ShowFormModal.
		/// </summary>
		private bool isEmptyPatternsAccept;

		private IApplicationService applicationService;

		/// <summary>
		/// Stored after conversion into a fixed unit at construction; BeamWidth converts it into
		/// the current unit on every read.
		/// </summary>
		private float laserBeamWidth;

		private SyncedCollection<HatchPattern, HatchPatternVM> hatchPatterns;

		private bool isRectHatch;

		private bool isModalWindow;

		private bool showHatchPatternControlButtons;

		private string dialogTitle;

		private float lineGapMinimumValue;

		private float lineGapMaximumValue;

		private ErrorContainer errorContainer;

		/// <summary>
		/// Project-level setup that reads the X factor and beam width from the project settings.
		/// </summary>
		public HatchConfigurator(IScanProjectContext projectContext)
		{
			applicationService = projectContext.TwoDScanProjectService.ApplicationService;
			ShowHatchPatternControlButtons = (ROK.A(99499) != 0);
			xFactor = projectContext.ScanProject.ProjectSettings.XFactor;
			laserBeamWidth = Unit.ConvertToUnits(projectContext.ScanProject.ProjectSettings.DefaultUnit, new Unit((UnitType)ROK.A(99503)), projectContext.ScanProject.ProjectSettings.LaserBeamWidth);
			locationMaxValue = ROK.esw(99507);
			this.patterns = new ObservableCollection<HatchPattern>();
			defaultHatchPatterns = new List<HatchPattern>();
			// The callback runs for each pattern added to `patterns`, so every view model is built
			// by CreatePatternVM.
			HatchPatterns = new SyncedCollection<HatchPattern, HatchPatternVM>(this.patterns, CreateProjectPatternVM);
			DialogTitle = QOK.A(90470);
			// Gives the instance an error container before any Initialize call; each Initialize
			// replaces it with a new one.
			InitializeErrorContainer();
		}

		/// <summary>
		/// Application-level setup; it differs from the project constructor only in taking its
		/// settings from the application preferences.
		/// </summary>
		public HatchConfigurator(IApplicationService service)
		{
			ShowHatchPatternControlButtons = (ROK.A(99511) != 0);
			applicationService = service;
			xFactor = service.ApplicationPreference.XFactor;
			laserBeamWidth = Unit.ConvertToUnits(service.ApplicationPreference.ApplicationDefaultUnit, new Unit((UnitType)ROK.A(99515)), service.ApplicationPreference.LaserBeamWidth);
			locationMaxValue = ROK.esw(99519);
			this.patterns = new ObservableCollection<HatchPattern>();
			defaultHatchPatterns = new List<HatchPattern>();
			HatchPatterns = new SyncedCollection<HatchPattern, HatchPatternVM>(this.patterns, CreateApplicationPatternVM);
			DialogTitle = QOK.A(90470);
			InitializeErrorContainer();
		}

		/// <summary>
		/// Setter side effects keep the line-gap limits in step with the unit, for example when
		/// Initialize switches to a document's units.
		/// </summary>
		private Unit CuurentUnit
		{
			get
			{
				return currentUnit;
			}
			set
			{
				currentUnit = value;
				HatchPatternLineGapMinimumValue = BarcodePropertyUtil.GetMinimumLineGapValue(currentUnit, xFactor);
				HatchPatternLineGapMaximumValue = BarcodePropertyUtil.GetMaximumLineGapValue(currentUnit, xFactor);
				// The overlap minimum is derived from the line-gap maximum just recomputed, so
				// bound controls must re-read it.
				base.RaisePropertyChanged(() => HatchPatternBeamOverlapPercentageMinimumValue);
			}
		}

		public SyncedCollection<HatchPattern, HatchPatternVM> HatchPatterns
		{
			get
			{
				return hatchPatterns;
			}
			set
			{
				hatchPatterns = value;
			}
		}

		/// <summary>
		/// Each command getter returns a new DelegateCommand, so bindings hold no shared command
		/// state.
		/// </summary>
		public DelegateCommand AddLinePatternCommand
		{
			get
			{
				return new DelegateCommand(OnAddLinePattern);
			}
		}

		public DelegateCommand AddOffsetPatternCommand
		{
			get
			{
				return new DelegateCommand(OnAddOffsetPattern);
			}
		}

		public DelegateCommand AddOffsetInOutPatternCommand
		{
			get
			{
				return new DelegateCommand(OnAddOffsetInOutPattern);
			}
		}

		public DelegateCommand AddHelixPatternCommand
		{
			get
			{
				return new DelegateCommand(OnAddHelixPattern);
			}
		}

		/// <summary>
		/// The can-execute check reuses EvaluateCanAccept, the same rule behind CanAccept and
		/// CanSaveProfile.
		/// </summary>
		public DelegateCommand AcceptCommand
		{
			get
			{
				return new DelegateCommand(OnAccept, () => CanExecuteAccept());
			}
		}

		public DelegateCommand CancelCommand
		{
			get
			{
				return new DelegateCommand(OnCancel);
			}
		}

		public DelegateCommand DeletePatternCommand
		{
			get
			{
				return new DelegateCommand(OnDeletePattern, () => CanDeletePattern());
			}
		}

		public DelegateCommand LoadProfileCommand
		{
			get
			{
				return new DelegateCommand(OnLoadProfile);
			}
		}

		/// <summary>
		/// Recomputed on every read; OnErrorContainerPropertyChanged and
		/// OnApplyLaserProfileErrorStateChange raise change notifications for it.
		/// </summary>
		public bool CanAccept
		{
			get
			{
				return EvaluateCanAccept();
			}
		}

		public bool IsRectHatch
		{
			get
			{
				return isRectHatch;
			}
			set
			{
				isRectHatch = value;
			}
		}

		public bool IsModalWindow
		{
			get
			{
				return isModalWindow;
			}
			set
			{
				isModalWindow = value;
			}
		}

		public DelegateCommand ClosingCommand
		{
			get
			{
				return new DelegateCommand(OnClosing);
			}
		}

		public bool ShowHatchPatternControlButtons
		{
			get
			{
				return showHatchPatternControlButtons;
			}
			set
			{
				showHatchPatternControlButtons = value;
			}
		}

		public event EventHandler ValuesEntered;

		public event EventHandler Terminated;

		public string DialogTitle
		{
			get
			{
				return dialogTitle;
			}
			set
			{
				dialogTitle = value;
			}
		}

		public DelegateCommand SaveProfileCommand
		{
			get
			{
				return new DelegateCommand(OnSaveProfile, () => CanSaveProfile());
			}
		}

		public event EventHandler DialogClosed;

		private void RaiseTerminated()
		{
			if (Terminated != null)
			{
				Terminated(this, new EventArgs());
			}
		}

		/// <summary>
		/// Raises ValuesEntered when the view-model count is above the threshold; otherwise, with
		/// no patterns, it warns the user and raises nothing.
		/// </summary>
		private void Accept()
		{
			if (((Collection<HatchPatternVM>)HatchPatterns).Count > ROK.A(99139))
			{
				if (ValuesEntered != null)
				{
					ValuesEntered(this, new EventArgs());
				}
				return;
			}
			if (patterns.Count == 0)
			{
				// The message-box options depend on whether the current UI culture reads right to
				// left.
				System.Windows.Forms.MessageBoxOptions options = (System.Windows.Forms.MessageBoxOptions)((!CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft) ? ROK.A(99143) : ROK.A(99147));
				System.Windows.Forms.DialogResult dialogResult = System.Windows.Forms.MessageBox.Show(MJJ.ErrorMsg_HatchEditingDialog_NoHatchPatterns, ApplicationInformation.ApplicationName, (MessageBoxButtons)ROK.A(99151), (MessageBoxIcon)ROK.A(99155), (MessageBoxDefaultButton)ROK.A(99159), options);
			}
		}

		/// <summary>
		/// The index is read before removal, so after the removal the item that moved into that
		/// slot becomes active. Example: with three patterns, deleting index 1 selects the former
		/// third item. Deleting index 2 leaves index 2 equal to the new count of 2, so
		/// LastOrDefault picks index 1. When the list becomes empty, the active view model becomes
		/// null.
		/// </summary>
		private void DeletePattern()
		{
			if (ActiveHatchPatternVM == null)
			{
				return;
			}
			int index = ((Collection<HatchPatternVM>)HatchPatterns).IndexOf(ActiveHatchPatternVM);
			bool flag = patterns.Remove(ActiveHatchPatternVM.Pattern);
			ActiveHatchPatternVM = ((index < ((Collection<HatchPatternVM>)HatchPatterns).Count) ? ((Collection<HatchPatternVM>)HatchPatterns)[index] : ((Collection<HatchPatternVM>)HatchPatterns).LastOrDefault<HatchPatternVM>());
		}

		/// <summary>
		/// When empty lists are not accepted, the view-model count decides between the
		/// error-container test and a fixed result. When they are accepted, only the error
		/// container counts. In both cases an active pattern that asks for a laser profile but has
		/// a null or blank name blocks acceptance.
		/// </summary>
		private bool EvaluateCanAccept()
		{
			bool flag;
			if (!isEmptyPatternsAccept)
			{
				flag = (((Collection<HatchPatternVM>)HatchPatterns).Count > ROK.A(99163)) ? ((ErrorContainer.HasError ? 1 : 0) == ROK.A(99171)) : (ROK.A(99167) != 0);
			}
			else
			{
				flag = ((ErrorContainer.HasError ? 1 : 0) == ROK.A(99175));
			}
			if (ActiveHatchPatternVM != null && ActiveHatchPatternVM.ApplyLaserProfile != null && ActiveHatchPatternVM.ApplyLaserProfile.Value && (ActiveHatchPatternVM.SelectedLaserProfile == null || ActiveHatchPatternVM.SelectedLaserProfile.Trim().Length < ROK.A(99179)))
			{
				flag = (ROK.A(99183) != 0);
			}
			return flag;
		}

		/// <summary>
		/// Any change in the error container may change CanAccept, so the binding is told to
		/// re-read it.
		/// </summary>
		private void OnErrorContainerPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			base.RaisePropertyChanged<bool>(() => CanAccept);
		}

		private void RaiseDialogClosed()
		{
			if (DialogClosed != null)
			{
				DialogClosed(this, new EventArgs());
			}
		}

		/// <summary>
		/// Replaces the container and hooks its change notification so CanAccept follows validation
		/// state.
		/// </summary>
		private void InitializeErrorContainer()
		{
			ErrorContainer = new ErrorContainer();
			ErrorContainer.PropertyChanged += new PropertyChangedEventHandler(OnErrorContainerPropertyChanged);
		}

		/// <summary>
		/// Loads the laser profile library file from the profile library folder; when the file is
		/// missing, an empty library is created and written there first. Material and process are
		/// taken from a fixed index of each list only when the list is long enough, and the laser
		/// type is always set from the preferences.
		/// </summary>
		private void ApplyDefaultLaserSettings(HatchProfile profile)
		{
			LaserProfileLibrary laserProfileLibrary = null;
			string text = Path.Combine(ApplicationFolders.ProfileLibraryFolder, QOK.A(214441));
			if (!File.Exists(text))
			{
				laserProfileLibrary = new LaserProfileLibrary();
				laserProfileLibrary.XmlSerialize(text);
			}
			else
			{
				laserProfileLibrary = LaserProfileLibrary.XmlDeserialize(text);
			}
			if (laserProfileLibrary != null)
			{
				if (laserProfileLibrary.MaterialList.Count > ROK.A(99187))
				{
					profile.Material = laserProfileLibrary.MaterialList[ROK.A(99191)];
				}
				if (laserProfileLibrary.ProcessList.Count > ROK.A(99195))
				{
					profile.LaserProcess = laserProfileLibrary.ProcessList[ROK.A(99199)];
				}
			}
			profile.Laser = ApplicationPreference.Instance.PreferredLaserType;
		}

		/// <summary>
		/// Builds a fresh pattern of the given style, converting from the application default unit
		/// to the current unit, then runs the shared add path.
		/// </summary>
		private void AddPattern(HatchingStyle style)
		{
			HatchPattern hatchPattern = HatchUtil.GetHatchPattern(style, ApplicationInformation.ApplicationDefaultUnit, CuurentUnit);
			AddPattern(hatchPattern);
		}

		/// <summary>
		/// Shared add path for new, loaded and initial patterns: it applies the default settings
		/// for the style, appends the pattern, fills the new view model's laser profile list and
		/// makes that view model active. A null pattern is ignored.
		/// </summary>
		private void AddPattern(HatchPattern pattern)
		{
			if (pattern == null)
			{
				return;
			}
			// No default of this style gives null, and CopyDefaultSettings then changes nothing.
			HatchPattern hatchPattern = defaultHatchPatterns.FirstOrDefault((HatchPattern item) => item.Style == pattern.Style);
			CopyDefaultSettings(pattern, hatchPattern);
			// Appending triggers the synced collection callback, so the new view model is the last
			// in HatchPatterns.
			this.patterns.Add(pattern);
			HatchPatternVM hatchPatternVM = HatchPatterns.LastOrDefault<HatchPatternVM>();
			if (hatchPatternVM != null)
			{
				if (hatchPatternVM.LaserProfileList == null)
				{
					hatchPatternVM.LaserProfileList = new List<string>();
				}
				// When the pattern names a laser profile, the list is refilled from disk and the
				// name is added even if no matching file exists, so it can be shown as selected.
				if (pattern.LaserProfileName != null && pattern.LaserProfileName.Trim().Length > ROK.A(99203))
				{
					List<string> list = GetLaserProfileNames();
					if (list != null && list.Count > ROK.A(99207))
					{
						hatchPatternVM.LaserProfileList.Clear();
						hatchPatternVM.LaserProfileList.AddRange(list);
					}
					if (!hatchPatternVM.LaserProfileList.Contains(pattern.LaserProfileName))
					{
						hatchPatternVM.LaserProfileList.Add(pattern.LaserProfileName);
					}
					hatchPatternVM.SelectedLaserProfile = pattern.LaserProfileName;
				}
			}
			// Setting the active view model goes through the setter, which may change
			// ApplyLaserProfile when no profile name is selected.
			ActiveHatchPatternVM = hatchPatternVM;
			// With no profile selected, the apply flag is set and the profile names on disk are
			// appended without duplicates.
			if (ActiveHatchPatternVM.SelectedLaserProfile == null)
			{
				ActiveHatchPatternVM.ApplyLaserProfile = (ROK.A(99211) != 0);
				List<string> list = GetLaserProfileNames();
				if (list != null && list.Count > ROK.A(99215))
				{
					foreach (string text in list)
					{
						if (!hatchPatternVM.LaserProfileList.Contains(text))
						{
							hatchPatternVM.LaserProfileList.Add(text);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns the file names, without extension, that match a search pattern in a subfolder of
		/// the profile folder. The list is empty when no file matches. Exceptions from
		/// Directory.GetFiles, such as for a missing folder, pass to the caller.
		/// </summary>
		private List<string> GetLaserProfileNames()
		{
			List<string> list = new List<string>();
			string path = Path.Combine(ApplicationFolders.ProfileFolder, QOK.A(83582));
			string path2 = QOK.A(214478);
			string[] array = Directory.GetFiles(path, path2);
			for (int i = ROK.A(99219); i < array.Length; i += ROK.A(99223))
			{
				string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(array[i]);
				list.Add(fileNameWithoutExtension);
			}
			return list;
		}

		/// <summary>
		/// Copies per-style fields only when the default and the new pattern both match one of the
		/// five style branches. The extender step after the branches runs for any style whenever
		/// both arguments are non-null. Cloning the extender keeps later edits from reaching the
		/// stored default.
		/// </summary>
		private void CopyDefaultSettings(HatchPattern pattern, HatchPattern defaultPattern)
		{
			if (defaultPattern != null && pattern != null)
			{
				// Line style: copies angle, base point, border gap, corner and line style,
				// spacing, offset, smoothing, repeat count, incremental rotation and the laser
				// profile name.
				if ((int)defaultPattern.Style == ROK.A(99227) && (int)pattern.Style == ROK.A(99231))
				{
					HatchPatternLine hatchPatternLine = defaultPattern as HatchPatternLine;
					HatchPatternLine hatchPatternLine2 = pattern as HatchPatternLine;
					(pattern as HatchPatternLine).Angle = hatchPatternLine.Angle;
					hatchPatternLine2.BaseX = hatchPatternLine.BaseX;
					hatchPatternLine2.BaseY = hatchPatternLine.BaseY;
					hatchPatternLine2.BorderGap = hatchPatternLine.BorderGap;
					hatchPatternLine2.BorderGapDirection = hatchPatternLine.BorderGapDirection;
					hatchPatternLine2.CornerStyle = hatchPatternLine.CornerStyle;
					hatchPatternLine2.LineStyle = hatchPatternLine.LineStyle;
					hatchPatternLine2.Spacing = hatchPatternLine.Spacing;
					hatchPatternLine2.WithOffset = hatchPatternLine.WithOffset;
					hatchPatternLine2.OffsetAlgorithm = hatchPatternLine.OffsetAlgorithm;
					hatchPatternLine2.ApplySmoothing = hatchPatternLine.ApplySmoothing;
					hatchPatternLine2.IndividualHatchLineRepeatCount = hatchPatternLine.IndividualHatchLineRepeatCount;
					hatchPatternLine2.IsIncrementalRotationEnabled = hatchPatternLine.IsIncrementalRotationEnabled;
					hatchPatternLine2.IncrementalStepAngle = hatchPatternLine.IncrementalStepAngle;
					hatchPatternLine2.IncrementalStartAngle = hatchPatternLine.IncrementalStartAngle;
					hatchPatternLine2.IncrementalStepCount = hatchPatternLine.IncrementalStepCount;
					hatchPatternLine2.LaserProfileName = hatchPatternLine.LaserProfileName;
				}
				else if ((int)defaultPattern.Style == ROK.A(99235) && (int)pattern.Style == ROK.A(99239))
				{
					HatchPatternRectLine hatchPatternRectLine = defaultPattern as HatchPatternRectLine;
					(pattern as HatchPatternRectLine).Angle = hatchPatternRectLine.Angle;
					(pattern as HatchPatternRectLine).BaseX = hatchPatternRectLine.BaseX;
					HatchPatternRectLine obj = pattern as HatchPatternRectLine;
					(pattern as HatchPatternRectLine).BaseY = hatchPatternRectLine.BaseY;
					obj.BorderGap = hatchPatternRectLine.BorderGap;
					obj.BorderGapDirection = hatchPatternRectLine.BorderGapDirection;
					obj.CornerStyle = hatchPatternRectLine.CornerStyle;
					obj.LineStyle = hatchPatternRectLine.LineStyle;
					obj.Spacing = hatchPatternRectLine.Spacing;
					obj.WithOffset = hatchPatternRectLine.WithOffset;
					obj.OffsetAlgorithm = hatchPatternRectLine.OffsetAlgorithm;
					obj.ApplySmoothing = hatchPatternRectLine.ApplySmoothing;
					obj.IndividualHatchLineRepeatCount = hatchPatternRectLine.IndividualHatchLineRepeatCount;
					obj.IsIncrementalRotationEnabled = hatchPatternRectLine.IsIncrementalRotationEnabled;
					obj.IncrementalStepAngle = hatchPatternRectLine.IncrementalStepAngle;
					obj.IncrementalStartAngle = hatchPatternRectLine.IncrementalStartAngle;
					obj.IncrementalStepCount = hatchPatternRectLine.IncrementalStepCount;
					obj.StartOffset = hatchPatternRectLine.StartOffset;
					obj.EndOffset = hatchPatternRectLine.EndOffset;
					obj.LineReduction = hatchPatternRectLine.LineReduction;
					obj.EqualizeDistance = hatchPatternRectLine.EqualizeDistance;
					obj.ApplySmoothing = hatchPatternRectLine.ApplySmoothing;
					obj.IndividualHatchLineRepeatCount = hatchPatternRectLine.IndividualHatchLineRepeatCount;
					obj.IsIncrementalRotationEnabled = hatchPatternRectLine.IsIncrementalRotationEnabled;
					obj.IncrementalStepAngle = hatchPatternRectLine.IncrementalStepAngle;
					obj.IncrementalStartAngle = hatchPatternRectLine.IncrementalStartAngle;
					obj.IncrementalStepCount = hatchPatternRectLine.IncrementalStepCount;
					obj.LaserProfileName = hatchPatternRectLine.LaserProfileName;
				}
				else if ((int)defaultPattern.Style == ROK.A(99243) && (int)pattern.Style == ROK.A(99247))
				{
					HatchPatternHelix hatchPatternHelix = defaultPattern as HatchPatternHelix;
					HatchPatternHelix hatchPatternHelix2 = pattern as HatchPatternHelix;
					(pattern as HatchPatternHelix).HelixGap = hatchPatternHelix.HelixGap;
					hatchPatternHelix2.CornerStyle = hatchPatternHelix.CornerStyle;
					hatchPatternHelix2.OffsetAlgorithm = hatchPatternHelix.OffsetAlgorithm;
					hatchPatternHelix2.HelixStyle = hatchPatternHelix.HelixStyle;
					hatchPatternHelix2.ApplySmoothing = hatchPatternHelix.ApplySmoothing;
					hatchPatternHelix2.IndividualHatchLineRepeatCount = hatchPatternHelix.IndividualHatchLineRepeatCount;
					hatchPatternHelix2.LaserProfileName = hatchPatternHelix.LaserProfileName;
				}
				else if ((int)defaultPattern.Style == ROK.A(99251) && (int)pattern.Style == ROK.A(99255))
				{
					HatchPatternOffset hatchPatternOffset = defaultPattern as HatchPatternOffset;
					HatchPatternOffset hatchPatternOffset2 = pattern as HatchPatternOffset;
					(pattern as HatchPatternOffset).OffsetGap = hatchPatternOffset.OffsetGap;
					hatchPatternOffset2.CornerStyle = hatchPatternOffset.CornerStyle;
					hatchPatternOffset2.OffsetAlgorithm = hatchPatternOffset.OffsetAlgorithm;
					hatchPatternOffset2.OffsetStyle = hatchPatternOffset.OffsetStyle;
					hatchPatternOffset2.ApplySmoothing = hatchPatternOffset.ApplySmoothing;
					hatchPatternOffset2.IndividualHatchLineRepeatCount = hatchPatternOffset.IndividualHatchLineRepeatCount;
					hatchPatternOffset2.LaserProfileName = hatchPatternOffset.LaserProfileName;
				}
				else if ((int)defaultPattern.Style == ROK.A(99259) && (int)pattern.Style == ROK.A(99263))
				{
					HatchPatternOffsetInOut hatchPatternOffsetInOut = defaultPattern as HatchPatternOffsetInOut;
					(pattern as HatchPatternOffsetInOut).InsideOffsetCount = hatchPatternOffsetInOut.InsideOffsetCount;
					HatchPatternOffsetInOut hatchPatternOffsetInOut2 = pattern as HatchPatternOffsetInOut;
					(pattern as HatchPatternOffsetInOut).InsideOffsetGap = hatchPatternOffsetInOut.InsideOffsetGap;
					hatchPatternOffsetInOut2.OutsideOffsetCount = hatchPatternOffsetInOut.OutsideOffsetCount;
					hatchPatternOffsetInOut2.OutsideOffsetGap = hatchPatternOffsetInOut.OutsideOffsetGap;
					hatchPatternOffsetInOut2.CornerStyle = hatchPatternOffsetInOut.CornerStyle;
					hatchPatternOffsetInOut2.OffsetAlgorithm = hatchPatternOffsetInOut.OffsetAlgorithm;
					hatchPatternOffsetInOut2.ApplySmoothing = hatchPatternOffsetInOut.ApplySmoothing;
					hatchPatternOffsetInOut2.IndividualHatchLineRepeatCount = hatchPatternOffsetInOut.IndividualHatchLineRepeatCount;
					hatchPatternOffsetInOut2.LaserProfileName = hatchPatternOffsetInOut.LaserProfileName;
				}
				// A default without an extender clears any extender the new pattern had.
				if (defaultPattern.Extender != null)
				{
					pattern.Extender = defaultPattern.Extender.Clone();
					return;
				}
				pattern.Extender = null;
			}
		}

		/// <summary>
		/// The line command adds the rectangle variant of the line style when the dialog is in
		/// rectangle mode.
		/// </summary>
		private void AddLinePattern()
		{
			if (!IsRectHatch)
			{
				AddPattern((HatchingStyle)ROK.A(99267));
				return;
			}
			AddPattern((HatchingStyle)ROK.A(99271));
		}

		/// <summary>
		/// Called by HatchPatterns for each added pattern. It passes the edited hatch and this
		/// helper to the view model, gives it a fresh list of profile names when any exist, and
		/// subscribes to its laser-profile error change.
		/// </summary>
		private HatchPatternVM CreatePatternVM(HatchPattern pattern)
		{
			HatchPatternVM hatchPatternVM = HatchPatternVM.CreatePattern(pattern, IsRectHatch, ROK.A(99275) != 0, editedHatch, this, null);
			if (hatchPatternVM != null)
			{
				List<string> list = GetLaserProfileNames();
				if (list != null && list.Count > ROK.A(99279))
				{
					hatchPatternVM.LaserProfileList = new List<string>();
					hatchPatternVM.LaserProfileList.AddRange(list);
				}
				// The view model's laser-profile error state feeds EvaluateCanAccept, so its
				// change must refresh CanAccept.
				hatchPatternVM.ApplyLaserProfileErrorStateChange += new EventHandler(OnApplyLaserProfileErrorStateChange);
			}
			return hatchPatternVM;
		}

		private void OnApplyLaserProfileErrorStateChange(object sender, EventArgs e)
		{
			base.RaisePropertyChanged<bool>(() => CanAccept);
		}

		/// <summary>
		/// Opens the profile configurator with the current unit, beam width, default pattern
		/// properties and X factor. When a profile is chosen, all patterns are replaced through
		/// AddPattern, so the per-style defaults overwrite the profile's matching fields and the
		/// last loaded pattern becomes active.
		/// </summary>
		private void LoadProfile()
		{
			HatchProfileConfigurator hatchProfileConfigurator = new HatchProfileConfigurator(applicationService, currentUnit, laserBeamWidth, applicationService.ApplicationPreference.DefaultHatchPatternProperties, xFactor);
			if (hatchProfileConfigurator.ShowConfigurationWidow())
			{
				HatchProfile selectedHatchProfile = hatchProfileConfigurator.SelectedHatchProfile;
				if (selectedHatchProfile != null)
				{
					patterns.Clear();
					foreach (HatchPattern hatchPattern in selectedHatchProfile.HatchPatternList)
					{
						AddPattern(hatchPattern);
					}
				}
			}
		}

		/// <summary>
		/// Runs only when the accept rule holds. It builds a profile with default laser settings,
		/// proposes a name not yet used by any file in the profile folder, and after the user
		/// confirms, saves clones of the current patterns. IO, access and argument errors are
		/// reported in message boxes.
		/// </summary>
		private void SaveProfile()
		{
			if (EvaluateCanAccept())
			{
				try
				{
					HatchProfile hatchProfile = new HatchProfile();
					ApplyDefaultLaserSettings(hatchProfile);
					string path = Path.Combine(ApplicationFolders.ProfileFolder, QOK.A(90470));
					string text = QOK.A(214489);
					string[] array = Directory.GetFiles(path);
					List<string> list = new List<string>();
					string[] array2 = array;
					// Collects only the existing file names that start with the name prefix, the
					// only ones that can clash with a proposal.
					for (int i = ROK.A(99283); i < array2.Length; i += ROK.A(99287))
					{
						string fileNameWithoutExtension = Path.GetFileNameWithoutExtension(array2[i]);
						if (fileNameWithoutExtension.StartsWith(text))
						{
							list.Add(fileNameWithoutExtension);
						}
					}
					int num = ROK.A(99291);
					string extra = text + QOK.A(82738) + num.ToString();
					bool flag = ROK.A(99295) != 0;
					// Each pass checks the candidate against the collected names; a match advances
					// the number, rebuilds the candidate and starts another pass, and the loop
					// ends on the first pass that finds no match.
					while (!flag)
					{
						flag = (ROK.A(99299) != 0);
						foreach (string value in list)
						{
							if (Path.GetFileNameWithoutExtension(value).Equals(extra))
							{
								flag = (ROK.A(99303) != 0);
								num += ROK.A(99307);
								extra = text + QOK.A(82738) + num.ToString();
								break;
							}
						}
					}
					// InputBox returns an empty string when the user cancels, so nothing is saved
					// in that case.
					string name = Microsoft.VisualBasic.Interaction.InputBox(QOK.A(214516), QOK.A(214595), extra, ROK.A(99311), ROK.A(99315));
					if (!string.IsNullOrEmpty(name))
					{
						hatchProfile.ProfileName = name;
						foreach (HatchPattern hatchPattern in patterns)
						{
							// Saved patterns are clones, so later edits in the dialog don't change
							// the written profile.
							hatchProfile.HatchPatternList.Add(hatchPattern.Clone());
						}
						string text2 = name + QOK.A(206299);
						string path2 = Path.Combine(path, text2);
						hatchProfile.SaveHatchProfile(path2);
					}
				}
				catch (IOException)
				{
					System.Windows.Forms.DialogResult dialogResult = MessageBoxUtil.ShowError(QOK.A(214632));
				}
				catch (UnauthorizedAccessException)
				{
					MessageBoxUtil.ShowError(QOK.A(214687));
				}
				catch (ArgumentException)
				{
					MessageBoxUtil.ShowError(QOK.A(214632));
				}
			}
		}

		/// <summary>
		/// Insert role: it refreshes the error container, takes the unit from the document (which
		/// recomputes the gap limits), sets the title and location limit, and enables rectangle
		/// mode only for a selection of the set size whose indexed shape has the matching
		/// manipulator type. The given list is deep-cloned into `patterns` and is not stored as
		/// defaults.
		/// </summary>
		public virtual void Initialize(IList<HatchPattern> defaultHatchPatternList, IActionReceiver actReceiver)
		{
			InitializeErrorContainer();
			ShapeDocument document = actReceiver.Document;
			CuurentUnit = document.Units;
			DialogTitle = QOK.A(214764);
			locationMaxValue = actReceiver.Environment.OnscreenValueBoxesMaxValue;
			IList<IxtadorShape> selectedShapes = actReceiver.SelectedShapes;
			IsRectHatch = ((selectedShapes.Count != ROK.A(99391)) ? (ROK.A(99403) != 0) : ((int)selectedShapes[ROK.A(99395)].Manipulator.ManipulatorType == ROK.A(99399)));
			if (IsRectHatch)
			{
				rectangleBoundaryShape = (selectedShapes[ROK.A(99407)] as IxtadorPolyline);
			}
			patterns.AddRange(HatchUtil.CreateDeepClone(defaultHatchPatternList));
			ActiveHatchPatternVM = HatchPatterns.FirstOrDefault<HatchPatternVM>();
		}

		/// <summary>
		/// Opens a modeless window bound to this instance and keeps it in `form` for later hide or
		/// close.
		/// </summary>
		public void ShowForm()
		{
			form = new ModelessHatchConfiguratorWindow(this);
			form.Show();
		}

		public void CloseForm()
		{
			form.Close();
		}

		/// <summary>
		/// Returns a new list on each read, but it holds the same pattern objects the dialog edits.
		/// </summary>
		public List<HatchPattern> PatternList
		{
			get
			{
				return Enumerable.ToList<HatchPattern>(patterns);
			}
		}

		/// <summary>
		/// Goes through the same add path as the toolbar commands, including default settings and
		/// laser profiles.
		/// </summary>
		public void LoadInitialPattern(HatchingStyle hatchStyle)
		{
			AddPattern(hatchStyle);
		}

		public void HideForm()
		{
			form.Hide();
		}

		/// <summary>
		/// Edit role: it stores the hatch and decides rectangle mode from its boundary shapes by
		/// the same rule as the insert overload. It deep-clones the hatch's patterns so edits stay
		/// local until accepted, then merges profile names on disk into the first view model's
		/// list.
		/// </summary>
		public virtual void Initialize(IxtadorHatch hatch, IActionReceiver actReceiver)
		{
			InitializeErrorContainer();
			editedHatch = hatch;
			CuurentUnit = actReceiver.Document.Units;
			DialogTitle = QOK.A(214801);
			locationMaxValue = actReceiver.Environment.OnscreenValueBoxesMaxValue;
			IList<IxtadorShape> boundaryShapeList = hatch.BoundaryShapeList;
			IsRectHatch = ((boundaryShapeList.Count != ROK.A(99411)) ? (ROK.A(99423) != 0) : ((int)boundaryShapeList[ROK.A(99415)].Manipulator.ManipulatorType == ROK.A(99419)));
			if (IsRectHatch)
			{
				rectangleBoundaryShape = (boundaryShapeList[ROK.A(99427)] as IxtadorPolyline);
			}
			patterns.AddRange(HatchUtil.CreateDeepClone(hatch.PatternList));
			ActiveHatchPatternVM = HatchPatterns.FirstOrDefault<HatchPatternVM>();
			if (ActiveHatchPatternVM != null)
			{
				List<string> list = GetLaserProfileNames();
				if (list != null && list.Count > ROK.A(99431))
				{
					foreach (string item in list)
					{
						if (!ActiveHatchPatternVM.LaserProfileList.Contains(item))
						{
							ActiveHatchPatternVM.LaserProfileList.Add(item);
						}
					}
				}
			}
		}

		/// <summary>
		/// Fixed for this class; the overloads are virtual, so a subclass can report a different
		/// type.
		/// </summary>
		public virtual CanvasDialogType DialogType
		{
			get
			{
				return (CanvasDialogType)ROK.A(99435);
			}
		}

		/// <summary>
		/// Shows the window modally and maps its result. A not-true result gives one value. An
		/// accepted dialog gives a fixed value in empty-accept mode, and otherwise one of two
		/// values depending on the view-model count.
		/// </summary>
		public System.Windows.Forms.DialogResult ShowFormModal()
		{
			IsModalWindow = (ROK.A(99439) != 0);
			bool? flag = WindowHelper.ShowDialog(new HatchConfiguratorWindow(this));
			if (flag.Value)
			{
				if (isEmptyPatternsAccept)
				{
					return (System.Windows.Forms.DialogResult)ROK.A(99443);
				}
				if (((Collection<HatchPatternVM>)HatchPatterns).Count > ROK.A(99447))
				{
					return (System.Windows.Forms.DialogResult)ROK.A(99451);
				}
				return (System.Windows.Forms.DialogResult)ROK.A(99455);
			}
			return (System.Windows.Forms.DialogResult)ROK.A(99459);
		}

		/// <summary>
		/// Mirrors the maximum, so a maximum of 500 gives a range of -500 to 500.
		/// </summary>
		public float HatchPatternLocationMinimumValue
		{
			get
			{
				return -locationMaxValue;
			}
		}

		public float HatchPatternLocationMaximumValue
		{
			get
			{
				return locationMaxValue;
			}
		}

		public float HatchPatternLineGapMinimumValue
		{
			get
			{
				return lineGapMinimumValue;
			}
			set
			{
				lineGapMinimumValue = value;
			}
		}

		public float HatchPatternLineGapMaximumValue
		{
			get
			{
				return lineGapMaximumValue;
			}
			set
			{
				lineGapMaximumValue = value;
			}
		}

		/// <summary>
		/// Derived from the beam width and the largest allowed line gap, both of which depend on
		/// the current unit.
		/// </summary>
		public float HatchPatternBeamOverlapPercentageMinimumValue
		{
			get
			{
				return HatchSupportiveFunctions.GetPercentageGap(BeamWidth, new float?(HatchPatternLineGapMaximumValue));
			}
		}

		/// <summary>
		/// Converts the stored beam width from a fixed unit into the current unit on every read.
		/// </summary>
		public float BeamWidth
		{
			get
			{
				return Unit.ConvertToUnits(new Unit((UnitType)ROK.A(99463)), CuurentUnit, laserBeamWidth);
			}
		}

		/// <summary>
		/// Stored in the base class property store rather than in a field.
		/// </summary>
		public HatchPatternVM ActiveHatchPatternVM
		{
			get
			{
				return GetFromStore<HatchPatternVM>(() => ActiveHatchPatternVM);
			}
			set
			{
				SetToStore<HatchPatternVM>(() => ActiveHatchPatternVM, value);
				// A view model with no usable profile name (null, or blank after trimming) has its
				// apply flag set to a fixed value.
				if (ActiveHatchPatternVM != null && (ActiveHatchPatternVM.SelectedLaserProfile == null || ActiveHatchPatternVM.SelectedLaserProfile.Trim().Length < ROK.A(99471)))
				{
					ActiveHatchPatternVM.ApplyLaserProfile = (ROK.A(99475) != 0);
				}
				base.RaisePropertyChanged<HatchPatternVM>(() => ActiveHatchPatternVM);
			}
		}

		public ErrorContainer ErrorContainer
		{
			get
			{
				return errorContainer;
			}
			set
			{
				errorContainer = value;
			}
		}

		/// <summary>
		/// Fixed value reported to the pattern view models through the helper interface.
		/// </summary>
		public bool IsHatchPatternPropertyEditable
		{
			get
			{
				return ROK.A(99479) != 0;
			}
		}

		public IxtadorPolyline RectangleHatchPatternBoundaryShape
		{
			get
			{
				return rectangleBoundaryShape;
			}
		}

		/// <summary>
		/// Configuration-editor role: it replaces both lists from the arguments and clones the
		/// defaults, so AddPattern copies from private copies the caller's later edits cannot
		/// reach.
		/// </summary>
		public void Initialize(IList<HatchPattern> hatchPatternList, IList<HatchPattern> defaultHatchPropertyList, string configurationEditorName, bool isRectangularHatchAvailable, Unit unit)
		{
			InitializeErrorContainer();
			CuurentUnit = unit;
			DialogTitle = configurationEditorName;
			IsRectHatch = isRectangularHatchAvailable;
			patterns.Clear();
			patterns.AddRange(HatchUtil.CreateDeepClone(hatchPatternList));
			defaultHatchPatterns.Clear();
			foreach (HatchPattern hatchPattern in defaultHatchPropertyList)
			{
				defaultHatchPatterns.Add(hatchPattern.Clone());
			}
			ActiveHatchPatternVM = HatchPatterns.FirstOrDefault<HatchPatternVM>();
		}

		/// <summary>
		/// Returns true only when the modal result equals one specific value.
		/// </summary>
		public bool ShowHatchConfigurationWidow()
		{
			return (int)ShowFormModal() == ROK.A(99483);
		}

		/// <summary>
		/// Setter only; set it before showing the window so the accept rule and the modal result
		/// use it.
		/// </summary>
		public bool IsEmptyPatternsAccept
		{
			set
			{
				isEmptyPatternsAccept = value;
			}
		}

		/// <summary>
		/// The command handlers below only forward to the matching private methods.
		/// </summary>
		private void OnAddLinePattern()
		{
			AddLinePattern();
		}

		private void OnAddOffsetPattern()
		{
			AddPattern((HatchingStyle)ROK.A(99487));
		}

		private void OnAddOffsetInOutPattern()
		{
			AddPattern((HatchingStyle)ROK.A(99491));
		}

		private void OnAddHelixPattern()
		{
			AddPattern((HatchingStyle)ROK.A(99495));
		}

		private void OnAccept()
		{
			Accept();
		}

		private bool CanExecuteAccept()
		{
			return EvaluateCanAccept();
		}

		private void OnCancel()
		{
			RaiseTerminated();
		}

		private void OnDeletePattern()
		{
			DeletePattern();
		}

		/// <summary>
		/// Deleting needs an active view model, which DeletePattern also checks.
		/// </summary>
		private bool CanDeletePattern()
		{
			return ActiveHatchPatternVM != null;
		}

		private void OnLoadProfile()
		{
			LoadProfile();
		}

		private void OnClosing()
		{
			RaiseDialogClosed();
		}

		private void OnSaveProfile()
		{
			SaveProfile();
		}

		private bool CanSaveProfile()
		{
			return EvaluateCanAccept();
		}

		/// <summary>
		/// Callback for the project constructor; it builds the view model the same way as the
		/// application callback.
		/// </summary>
		private HatchPatternVM CreateProjectPatternVM(HatchPattern pattern)
		{
			return CreatePatternVM(pattern);
		}

		/// <summary>
		/// Callback for the application constructor; it also goes through CreatePatternVM.
		/// </summary>
		private HatchPatternVM CreateApplicationPatternVM(HatchPattern pattern)
		{
			return CreatePatternVM(pattern);
		}
	}
}
