/*
 * Edits one hatch profile, meaning its list of hatch patterns plus material, laser, process,
 * color, description and sample image, and keeps the HatchProfile model and the bound view-model
 * state in step. LoadFromFile runs once per instance, guarded by hasBeenLoadedFile. It reads
 * FilePath into HatchProfile, rescales each pattern into the service's units, wraps each pattern
 * in a HatchPatternVM and copies the profile's fields into the stored properties;
 * UpdateHatchProfile copies those properties back. The add and delete commands change
 * HatchProfile.HatchPatternList and HatchPatterns together, so both lists keep the same order, and
 * UpdateHatchProfile relies on that order. Changes to the active pattern, and additions and
 * removals of patterns, are reported to the hatch profile view service. The class also supplies
 * the value limits that pattern editors read through IHatchPatternHelper.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Forms.Wpf.Controls;
using ScanMaster.Data.Util;
using ScanMaster.Data;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;
using HatchingStyle = Ixtador.Framework.Hatch.HatchingStyle;
using HatchPatternLine = Ixtador.Framework.Hatch.HatchPatternLine;
using HatchPatternRectLine = Ixtador.Framework.Hatch.HatchPatternRectLine;
using HatchPatternHelix = Ixtador.Framework.Hatch.HatchPatternHelix;
using HatchPatternOffset = Ixtador.Framework.Hatch.HatchPatternOffset;
using HatchPatternOffsetInOut = Ixtador.Framework.Hatch.HatchPatternOffsetInOut;
using PUK = A.PUK;

namespace ScanMaster.PropertyViewer.ViewModel.PropertyPages2D
{
	/// <summary>
	/// Passes itself to HatchPatternVM.CreatePattern for every pattern view model it builds, so
	/// those view models are created with this instance at hand.
	/// </summary>
	public class HatchProfileVM : HatchProfileMenuItemVM, IHatchPatternHelper
	{
		/// <summary>
		/// Name of the subfolder under ApplicationFolders.ProfileFolder that
		/// LoadLaserProfileFromFile scans.
		/// </summary>
		private const string LaserProfileFolderName = "LaserProfiles";

		/// <summary>
		/// Matches every file in that folder; each name is listed without its extension.
		/// </summary>
		private const string LaserProfileSearchPattern = "*.*";

		/// <summary>
		/// The new profile starts with no patterns and no active pattern, and nothing is read from
		/// disk until LoadFromFile runs. The limits are set here: pattern location from -10 to 10
		/// and line gap from 0.001 to 10.
		/// </summary>
		public HatchProfileVM(ILaserPropertyViewService laserPropertyViewService, IHatchProfileViewService hatchProfileViewService, IList<HatchPattern> defaultHatchPatternProperties, Unit unit, float laserBeamWidthInMM)
		{
			this.LaserPropertyViewService = laserPropertyViewService;
			this.hatchProfileViewService = hatchProfileViewService;
			this.HatchPatterns = new ObservableCollection<HatchPatternVM>();
			this.laserProfileNameList = new List<string>();
			this.hatchProfile = new HatchProfile();
			this.ActiveHatchPatternVM = null;
			this.unit = unit;
			this.defaultHatchPatternProperties = defaultHatchPatternProperties;
			this.beamWidthInMM = laserBeamWidthInMM;
			this.rectangleHatchPatternBoundaryShape = null;
			this.maxHatchPatternLocation = 10f;
			this.HatchPatternLineGapMinimumValue = 0.001f;
			this.HatchPatternLineGapMaximumValue = 10f;
			this.ErrorContainer = new ErrorContainer();
			this.MaterialList = new ObservableCollection<string>();
			this.ProcessList = new ObservableCollection<string>();
		}

		protected ILaserPropertyViewService LaserPropertyViewService
		{
			get
			{
				return this.laserPropertyViewService;
			}
			set
			{
				this.laserPropertyViewService = value;
			}
		}

		public string Name
		{
			get
			{
				// Only the bare file name is returned: a FilePath ending in Steel.xml gives Steel.
				return Path.GetFileNameWithoutExtension(this.FilePath);
			}
		}

		public HatchProfile HatchProfile
		{
			get
			{
				return this.hatchProfile;
			}
			set
			{
				// Replacing the profile rebuilds every pattern view model from the new
				// HatchPatternList. ActiveHatchPatternVM is not changed here.
				this.hatchProfile = value;
				this.HatchPatterns.Clear();
				foreach (HatchPattern hatchPattern in this.hatchProfile.HatchPatternList)
				{
					this.HatchPatterns.Add(this.CreateHatchVM(hatchPattern));
				}
				base.RaisePropertyChanged<ObservableCollection<HatchPatternVM>>(() => this.HatchPatterns);
			}
		}

		public ObservableCollection<HatchPatternVM> HatchPatterns
		{
			get
			{
				return this.hatchPatterns;
			}
			set
			{
				this.hatchPatterns = value;
			}
		}

		public Color Color
		{
			get
			{
				// Color, SampleImage, the Selected* values, Description and ActiveHatchPatternVM
				// live in the base store rather than in fields.
				return base.GetFromStore<Color>(() => this.Color);
			}
			set
			{
				base.SetToStore<Color>(() => this.Color, value);
			}
		}

		/// <summary>
		/// Reading this triggers the one-time file load, so callers get the file's color without
		/// calling LoadFromFile themselves.
		/// </summary>
		public Color ColorFromFile
		{
			get
			{
				if (!this.hasBeenLoadedFile)
				{
					this.LoadFromFile();
				}
				return this.Color;
			}
		}

		public Bitmap SampleImage
		{
			get
			{
				return base.GetFromStore<Bitmap>(() => this.SampleImage);
			}
			set
			{
				base.SetToStore<Bitmap>(() => this.SampleImage, value);
			}
		}

		public string SelectedMaterial
		{
			get
			{
				return base.GetFromStore<string>(() => this.SelectedMaterial);
			}
			set
			{
				// MaterialError is raised again only when SetToStore reports a change, but a
				// change for SelectedMaterial is raised on every set, even when the value is the
				// same.
				if (base.SetToStore<string>(() => this.SelectedMaterial, value))
				{
					base.RaisePropertyChanged<string>(() => this.MaterialError);
				}
				base.RaisePropertyChanged<string>(() => this.SelectedMaterial);
			}
		}

		public string SelectedProcess
		{
			get
			{
				return base.GetFromStore<string>(() => this.SelectedProcess);
			}
			set
			{
				// SelectedProcess and SelectedLaser raise only their error property, and only when
				// the stored value changed.
				if (base.SetToStore<string>(() => this.SelectedProcess, value))
				{
					base.RaisePropertyChanged<string>(() => this.ProcessError);
				}
			}
		}

		public string SelectedLaser
		{
			get
			{
				return base.GetFromStore<string>(() => this.SelectedLaser);
			}
			set
			{
				if (base.SetToStore<string>(() => this.SelectedLaser, value))
				{
					base.RaisePropertyChanged<string>(() => this.LaserError);
				}
			}
		}

		public List<string> LaserProfileNameList
		{
			get
			{
				return this.laserProfileNameList;
			}
			set
			{
				this.laserProfileNameList = value;
			}
		}

		public string Description
		{
			get
			{
				return base.GetFromStore<string>(() => this.Description);
			}
			set
			{
				base.SetToStore<string>(() => this.Description, value);
			}
		}

		/// <summary>
		/// An empty string means a material is chosen. The three error properties return a message
		/// only when their selection is null or empty, and IsSelectedLaserMaterialCorrect reads
		/// them.
		/// </summary>
		public string MaterialError
		{
			get
			{
				if (string.IsNullOrEmpty(this.SelectedMaterial))
				{
					return PUK.ErrorMsg_MaterialError;
				}
				return string.Empty;
			}
		}

		public string LaserError
		{
			get
			{
				if (string.IsNullOrEmpty(this.SelectedLaser))
				{
					return PUK.ErrorMsg_LaserError;
				}
				return string.Empty;
			}
		}

		public string ProcessError
		{
			get
			{
				if (string.IsNullOrEmpty(this.SelectedProcess))
				{
					return PUK.ErrorMsg_ProcessError;
				}
				return string.Empty;
			}
		}

		/// <summary>
		/// Each read of a command property builds a new DelegateCommand tied to this instance.
		/// </summary>
		public DelegateCommand LoadImageCommand
		{
			get
			{
				return new DelegateCommand(delegate()
				{
					this.LoadImage();
				});
			}
		}

		/// <summary>
		/// Can execute only while a sample image is loaded.
		/// </summary>
		public DelegateCommand RemoveImageCommand
		{
			get
			{
				return new DelegateCommand(delegate()
				{
					this.RemoveImage();
				}, () => this.CanRemoveImage());
			}
		}

		/// <summary>
		/// The Add*PatternCommand properties differ only in the HatchingStyle they pass to
		/// AddHatchPattern(HatchingStyle).
		/// </summary>
		public DelegateCommand AddLinePatternCommand
		{
			get
			{
				return new DelegateCommand(delegate()
				{
					this.AddHatchPattern(HatchingStyle.Line);
				});
			}
		}

		public DelegateCommand AddOffsetPatternCommand
		{
			get
			{
				return new DelegateCommand(delegate()
				{
					this.AddHatchPattern(HatchingStyle.Offset);
				});
			}
		}

		public DelegateCommand AddOffsetInOutPatternCommand
		{
			get
			{
				return new DelegateCommand(delegate()
				{
					this.AddHatchPattern(HatchingStyle.OffsetInOut);
				});
			}
		}

		public DelegateCommand AddHelixPatternCommand
		{
			get
			{
				return new DelegateCommand(delegate()
				{
					this.AddHatchPattern(HatchingStyle.Helix);
				});
			}
		}

		public DelegateCommand DeletePatternCommand
		{
			get
			{
				return new DelegateCommand(delegate()
				{
					this.DeletePattern();
				}, () => this.ActiveHatchPatternVM != null);
			}
		}

		public ObservableCollection<string> MaterialList
		{
			get
			{
				return this.materialList;
			}
			set
			{
				this.materialList = value;
			}
		}

		public ObservableCollection<string> ProcessList
		{
			get
			{
				return this.processList;
			}
			set
			{
				this.processList = value;
			}
		}

		/// <summary>
		/// True only when the active pattern is Helix. The ActiveHatchPatternVM setter raises this
		/// again on every change of the active pattern.
		/// </summary>
		public bool IsScrollNeedToShow
		{
			get
			{
				if (this.ActiveHatchPatternVM == null)
				{
					return false;
				}
				return this.ActiveHatchPatternVM.Pattern.Style == HatchingStyle.Helix;
			}
		}

		/// <summary>
		/// The three Selected*Name properties show the selection, or LaserNameEmpty ("-") when it
		/// is null or empty.
		/// </summary>
		public string SelectedProcessName
		{
			get
			{
				if (!string.IsNullOrEmpty(this.SelectedProcess))
				{
					return this.SelectedProcess;
				}
				return this.LaserNameEmpty;
			}
		}

		public string SelectedMaterialName
		{
			get
			{
				if (!string.IsNullOrEmpty(this.SelectedMaterial))
				{
					return this.SelectedMaterial;
				}
				return this.LaserNameEmpty;
			}
		}

		public string SelectedLaserName
		{
			get
			{
				if (!string.IsNullOrEmpty(this.SelectedLaser))
				{
					return this.SelectedLaser;
				}
				return this.LaserNameEmpty;
			}
		}

		/// <summary>
		/// Clears both the shown bitmap and the Base64 text, so the profile written back loses the
		/// image too.
		/// </summary>
		private void RemoveImage()
		{
			this.SampleImage = null;
			this.HatchProfile.ImageByteString = string.Empty;
		}

		/// <summary>
		/// On OK, shows the picked file and also stores the same file's bytes in the profile as
		/// Base64; cancelling leaves both unchanged.
		/// </summary>
		private void LoadImage()
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.Title = PUK.OpenFileDialog_LoadImage;
			openFileDialog.Filter = PUK.LaserProfile_LoadImageFilter;
			if (openFileDialog.ShowDialog() == DialogResult.OK)
			{
				this.SampleImage = new Bitmap(openFileDialog.FileName);
				this.HatchProfile.ImageByteString = HatchProfileVM.SaveImageToBase64String(openFileDialog.FileName);
			}
		}

		/// <summary>
		/// Saving with image.RawFormat keeps the file's own encoding, so a PNG stays PNG bytes.
		/// LoadFromFile later turns this string back into a bitmap with BitmapUtil.StringToBitmap.
		/// </summary>
		private static string SaveImageToBase64String(string path)
		{
			Image image = Image.FromFile(path);
			MemoryStream memoryStream = new MemoryStream();
			image.Save(memoryStream, image.RawFormat);
			byte[] array = memoryStream.ToArray();
			image.Dispose();
			return Convert.ToBase64String(array);
		}

		/// <summary>
		/// Equal when neither side has an image, or when both have one and ImageUtil.IsEquals
		/// accepts them. An image on one side only counts as different.
		/// </summary>
		private bool IsImageEqual(LaserProfile laserProfile)
		{
			if (this.SampleImage == null)
			{
				if (string.IsNullOrEmpty(laserProfile.ImageByteString))
				{
					return true;
				}
			}
			if (this.SampleImage != null && !string.IsNullOrEmpty(laserProfile.ImageByteString) && ImageUtil.IsEquals(this.SampleImage, BitmapUtil.StringToBitmap(laserProfile.ImageByteString)))
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Compares only the ARGB channels. Color's == operator also compares known-color and name
		/// state, so Color.Red and Color.FromArgb(255, 255, 0, 0) match here but not with ==.
		/// </summary>
		private static bool IsColourEqual(Color color1, Color color2)
		{
			return color1.A == color2.A && color1.R == color2.R && color1.G == color2.G && color1.B == color2.B;
		}

		private bool CanRemoveImage()
		{
			return this.SampleImage != null;
		}

		/// <summary>
		/// The pattern's stored LaserProfileName becomes the view model's selection;
		/// UpdateHatchProfile writes that selection back by index.
		/// </summary>
		private HatchPatternVM CreateHatchVM(HatchPattern item)
		{
			HatchPatternVM hatchPatternVM = HatchPatternVM.CreatePattern(item, false, false, null, this, null);
			hatchPatternVM.SelectedLaserProfile = item.LaserProfileName;
			return hatchPatternVM;
		}

		/// <summary>
		/// Only the current ActiveHatchPatternVM is subscribed, through its setter, so edits to
		/// other patterns are not forwarded from here.
		/// </summary>
		private void ActiveHatchPatternVM_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			this.OnHatchProfilePropertyChanged();
		}

		private void OnHatchProfilePropertyChanged()
		{
			this.hatchProfileViewService.HatchProfilePropertyChanged();
		}

		/// <summary>
		/// Builds a pattern of the requested style converted from the application default unit to
		/// this.unit. It then copies the settings of the first default pattern with the same style
		/// onto it. If there is no such default, CopyHatchPattern gets a null source and leaves the
		/// new pattern as built. A null result from HatchUtil adds nothing and sends no
		/// notification.
		/// </summary>
		private void AddHatchPattern(HatchingStyle hatchingStyle)
		{
			HatchPattern newHatchPattern = HatchUtil.GetHatchPattern(hatchingStyle, ApplicationInformation.ApplicationDefaultUnit, this.unit);
			if (newHatchPattern != null)
			{
				HatchPattern hatchPattern = this.defaultHatchPatternProperties.FirstOrDefault((HatchPattern pattern) => pattern.Style == newHatchPattern.Style);
				this.CopyHatchPattern(newHatchPattern, hatchPattern);
				this.AddHatchPattern(newHatchPattern);
				this.OnHatchProfilePropertyChanged();
			}
		}

		private void DeletePattern()
		{
			this.RemoveHatchPattern();
		}

		/// <summary>
		/// Returns the extension-free names of all files in ProfileFolder\LaserProfiles.
		/// Directory.GetFiles throws when that folder does not exist.
		/// </summary>
		private List<string> LoadLaserProfileFromFile()
		{
			List<string> list = new List<string>();
			string path = Path.Combine(ApplicationFolders.ProfileFolder, HatchProfileVM.LaserProfileFolderName);
			string[] array = Directory.GetFiles(path, HatchProfileVM.LaserProfileSearchPattern);
			for (int num = 0; num < array.Length; num++)
			{
				string text = Path.GetFileNameWithoutExtension(array[num]);
				list.Add(text);
			}
			return list;
		}

		/// <summary>
		/// Copies the style-specific settings only when source and target have the same style. A
		/// null argument, or styles that differ, skip all copying, including the Extender step.
		/// </summary>
		private void CopyHatchPattern(HatchPattern target, HatchPattern source)
		{
			if (source != null && target != null)
			{
				if (source.Style == HatchingStyle.Line && target.Style == HatchingStyle.Line)
				{
					HatchPatternLine hatchPatternLine = source as HatchPatternLine;
					HatchPatternLine hatchPatternLine2 = target as HatchPatternLine;
					hatchPatternLine2.Angle = hatchPatternLine.Angle;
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
				}
				else if (source.Style == HatchingStyle.RectLine && target.Style == HatchingStyle.RectLine)
				{
					HatchPatternRectLine hatchPatternRectLine = source as HatchPatternRectLine;
					HatchPatternRectLine hatchPatternRectLine2 = target as HatchPatternRectLine;
					hatchPatternRectLine2.Angle = hatchPatternRectLine.Angle;
					hatchPatternRectLine2.BaseX = hatchPatternRectLine.BaseX;
					hatchPatternRectLine2.BaseY = hatchPatternRectLine.BaseY;
					hatchPatternRectLine2.BorderGap = hatchPatternRectLine.BorderGap;
					hatchPatternRectLine2.BorderGapDirection = hatchPatternRectLine.BorderGapDirection;
					hatchPatternRectLine2.CornerStyle = hatchPatternRectLine.CornerStyle;
					hatchPatternRectLine2.LineStyle = hatchPatternRectLine.LineStyle;
					hatchPatternRectLine2.Spacing = hatchPatternRectLine.Spacing;
					hatchPatternRectLine2.WithOffset = hatchPatternRectLine.WithOffset;
					hatchPatternRectLine2.OffsetAlgorithm = hatchPatternRectLine.OffsetAlgorithm;
					hatchPatternRectLine2.ApplySmoothing = hatchPatternRectLine.ApplySmoothing;
					hatchPatternRectLine2.IndividualHatchLineRepeatCount = hatchPatternRectLine.IndividualHatchLineRepeatCount;
					hatchPatternRectLine2.IsIncrementalRotationEnabled = hatchPatternRectLine.IsIncrementalRotationEnabled;
					hatchPatternRectLine2.IncrementalStepAngle = hatchPatternRectLine.IncrementalStepAngle;
					hatchPatternRectLine2.IncrementalStartAngle = hatchPatternRectLine.IncrementalStartAngle;
					hatchPatternRectLine2.IncrementalStepCount = hatchPatternRectLine.IncrementalStepCount;
					hatchPatternRectLine2.StartOffset = hatchPatternRectLine.StartOffset;
					hatchPatternRectLine2.EndOffset = hatchPatternRectLine.EndOffset;
					hatchPatternRectLine2.LineReduction = hatchPatternRectLine.LineReduction;
					hatchPatternRectLine2.EqualizeDistance = hatchPatternRectLine.EqualizeDistance;
					hatchPatternRectLine2.ApplySmoothing = hatchPatternRectLine.ApplySmoothing;
					hatchPatternRectLine2.IndividualHatchLineRepeatCount = hatchPatternRectLine.IndividualHatchLineRepeatCount;
					hatchPatternRectLine2.IsIncrementalRotationEnabled = hatchPatternRectLine.IsIncrementalRotationEnabled;
					hatchPatternRectLine2.IncrementalStepAngle = hatchPatternRectLine.IncrementalStepAngle;
					hatchPatternRectLine2.IncrementalStartAngle = hatchPatternRectLine.IncrementalStartAngle;
					hatchPatternRectLine2.IncrementalStepCount = hatchPatternRectLine.IncrementalStepCount;
				}
				else if (source.Style == HatchingStyle.Helix && target.Style == HatchingStyle.Helix)
				{
					HatchPatternHelix hatchPatternHelix = source as HatchPatternHelix;
					HatchPatternHelix hatchPatternHelix2 = target as HatchPatternHelix;
					hatchPatternHelix2.HelixGap = hatchPatternHelix.HelixGap;
					hatchPatternHelix2.CornerStyle = hatchPatternHelix.CornerStyle;
					hatchPatternHelix2.OffsetAlgorithm = hatchPatternHelix.OffsetAlgorithm;
					hatchPatternHelix2.HelixStyle = hatchPatternHelix.HelixStyle;
					hatchPatternHelix2.ApplySmoothing = hatchPatternHelix.ApplySmoothing;
					hatchPatternHelix2.IndividualHatchLineRepeatCount = hatchPatternHelix.IndividualHatchLineRepeatCount;
				}
				else if (source.Style == HatchingStyle.Offset && target.Style == HatchingStyle.Offset)
				{
					HatchPatternOffset hatchPatternOffset = source as HatchPatternOffset;
					HatchPatternOffset hatchPatternOffset2 = target as HatchPatternOffset;
					hatchPatternOffset2.OffsetGap = hatchPatternOffset.OffsetGap;
					hatchPatternOffset2.CornerStyle = hatchPatternOffset.CornerStyle;
					hatchPatternOffset2.OffsetAlgorithm = hatchPatternOffset.OffsetAlgorithm;
					hatchPatternOffset2.OffsetStyle = hatchPatternOffset.OffsetStyle;
					hatchPatternOffset2.ApplySmoothing = hatchPatternOffset.ApplySmoothing;
					hatchPatternOffset2.IndividualHatchLineRepeatCount = hatchPatternOffset.IndividualHatchLineRepeatCount;
				}
				else if (source.Style == HatchingStyle.OffsetInOut && target.Style == HatchingStyle.OffsetInOut)
				{
					HatchPatternOffsetInOut hatchPatternOffsetInOut = source as HatchPatternOffsetInOut;
					HatchPatternOffsetInOut hatchPatternOffsetInOut2 = target as HatchPatternOffsetInOut;
					hatchPatternOffsetInOut2.InsideOffsetCount = hatchPatternOffsetInOut.InsideOffsetCount;
					hatchPatternOffsetInOut2.InsideOffsetGap = hatchPatternOffsetInOut.InsideOffsetGap;
					hatchPatternOffsetInOut2.OutsideOffsetCount = hatchPatternOffsetInOut.OutsideOffsetCount;
					hatchPatternOffsetInOut2.OutsideOffsetGap = hatchPatternOffsetInOut.OutsideOffsetGap;
					hatchPatternOffsetInOut2.CornerStyle = hatchPatternOffsetInOut.CornerStyle;
					hatchPatternOffsetInOut2.OffsetAlgorithm = hatchPatternOffsetInOut.OffsetAlgorithm;
					hatchPatternOffsetInOut2.ApplySmoothing = hatchPatternOffsetInOut.ApplySmoothing;
					hatchPatternOffsetInOut2.IndividualHatchLineRepeatCount = hatchPatternOffsetInOut.IndividualHatchLineRepeatCount;
				}
				// The target keeps a clone of the source's Extender only when both have one. In
				// every other case it ends with none; a source with an Extender and a target
				// without one leaves the target at null.
				if (source.Extender != null && target.Extender != null)
				{
					target.Extender = source.Extender.Clone();
				}
				else
				{
					target.Extender = null;
				}
			}
		}

		/// <summary>
		/// Does nothing after a completed attempt. If the file is missing, the flag stays false, so
		/// a later call tries again. A failed parse shows its message and still sets the flag, so
		/// the load is not retried until ReloadFromFile.
		/// </summary>
		public void LoadFromFile()
		{
			if (!this.hasBeenLoadedFile)
			{
				if (File.Exists(this.FilePath))
				{
					string text;
					if (this.HatchProfile.LoadHatchProfile(this.FilePath, out text))
					{
						foreach (HatchPattern hatchPattern in this.HatchProfile.HatchPatternList)
						{
							// Each pattern is scaled from the unit recorded in the file to the
							// service's units, and DistanceUnit is then set to that unit, so the
							// recorded unit matches the values now held.
							HatchUtil.ScaleHatchPattern(hatchPattern, UnitHelper.CreateUnit(this.HatchProfile.DistanceUnit), this.LaserPropertyViewService.Units);
						}
						this.HatchProfile.DistanceUnit = this.LaserPropertyViewService.Units.UnitType;
						this.HatchPatterns.Clear();
						if (this.HatchProfile.HatchPatternList.Count > 0)
						{
							foreach (HatchPattern hatchPattern in this.HatchProfile.HatchPatternList)
							{
								HatchPatternVM hatchPatternVM = this.CreateHatchVM(hatchPattern);
								// When any laser profile files exist, their names replace the view
								// model's list and AutoSelectLaserProfile is turned off for that
								// pattern.
								List<string> list = this.LoadLaserProfileFromFile();
								if (list != null && list.Count > 0)
								{
									hatchPatternVM.LaserProfileList.Clear();
									hatchPatternVM.LaserProfileList.AddRange(list);
									hatchPatternVM.AutoSelectLaserProfile = false;
								}
								this.HatchPatterns.Add(hatchPatternVM);
							}
							// Making the first pattern active also subscribes to its changes
							// through the ActiveHatchPatternVM setter.
							this.ActiveHatchPatternVM = this.HatchPatterns[0];
						}
						// The material and process choice lists are refilled before the selections
						// are assigned from the profile.
						this.UpdateMaterialList(this.HatchProfile.Material);
						this.UpdateProcessList(this.HatchProfile.LaserProcess);
						this.SelectedMaterial = this.HatchProfile.Material;
						this.SelectedLaser = this.HatchProfile.Laser;
						this.SelectedProcess = this.HatchProfile.LaserProcess;
						this.Color = this.HatchProfile.Color;
						this.Description = this.HatchProfile.Description;
						// A null image string leaves SampleImage as it was.
						if (this.HatchProfile.ImageByteString != null)
						{
							this.SampleImage = BitmapUtil.StringToBitmap(this.HatchProfile.ImageByteString);
						}
					}
					else
					{
						MessageBoxUtil.ShowError(text);
					}
					this.hasBeenLoadedFile = true;
				}
			}
		}

		public void UpdateMaterialList(string materialName)
		{
			// Acts only when the service's runtime type is exactly HatchProfileConfigurationVM; a
			// GetType comparison does not match subclasses. Otherwise MaterialList keeps its
			// contents. Blank library entries are skipped.
			if (this.LaserPropertyViewService.GetType() == typeof(HatchProfileConfigurationVM))
			{
				HatchProfileConfigurationVM hatchProfileConfigurationVM = (HatchProfileConfigurationVM)this.LaserPropertyViewService;
				this.MaterialList.Clear();
				foreach (string text in hatchProfileConfigurationVM.LaserProfileLibrary.MaterialList)
				{
					if (!string.IsNullOrEmpty(text))
					{
						this.MaterialList.Add(text);
					}
				}
			}
		}

		public void UpdateProcessList(string processName)
		{
			// Same type check and rebuild as UpdateMaterialList, drawn from the library's
			// ProcessList.
			if (this.LaserPropertyViewService.GetType() == typeof(HatchProfileConfigurationVM))
			{
				HatchProfileConfigurationVM hatchProfileConfigurationVM = (HatchProfileConfigurationVM)this.LaserPropertyViewService;
				this.ProcessList.Clear();
				foreach (string text in hatchProfileConfigurationVM.LaserProfileLibrary.ProcessList)
				{
					if (!string.IsNullOrEmpty(text))
					{
						this.ProcessList.Add(text);
					}
				}
			}
		}

		/// <summary>
		/// Copies the editor state back into the model, with the current service unit as
		/// DistanceUnit. Pattern i in HatchPatterns is paired with entry i in HatchPatternList, and
		/// a null laser profile selection leaves the stored name unchanged.
		/// </summary>
		internal void UpdateHatchProfile()
		{
			this.HatchProfile.DistanceUnit = this.LaserPropertyViewService.Units.UnitType;
			this.HatchProfile.Laser = this.SelectedLaser;
			this.HatchProfile.Material = this.SelectedMaterial;
			this.HatchProfile.LaserProcess = this.SelectedProcess;
			this.HatchProfile.Description = this.Description;
			this.HatchProfile.Color = this.Color;
			for (int num = 0; num < this.HatchPatterns.Count; num++)
			{
				HatchPatternVM hatchPatternVM = this.HatchPatterns[num];
				if (hatchPatternVM != null && hatchPatternVM.SelectedLaserProfile != null && this.HatchProfile != null && this.HatchProfile.HatchPatternList[num] != null)
				{
					this.HatchProfile.HatchPatternList[num].LaserProfileName = hatchPatternVM.SelectedLaserProfile;
				}
			}
		}

		/// <summary>
		/// Appends the pattern to the model and the view list and makes it active. When a pattern
		/// is already active, its laser profile names are added to the new view model and
		/// ApplyLaserProfile is set to false.
		/// </summary>
		internal void AddHatchPattern(HatchPattern hatchPattern)
		{
			this.HatchProfile.HatchPatternList.Add(hatchPattern);
			HatchPatternVM hatchPatternVM = this.CreateHatchVM(hatchPattern);
			if (this.ActiveHatchPatternVM != null && this.ActiveHatchPatternVM.LaserProfileList != null)
			{
				List<string> list = this.ActiveHatchPatternVM.LaserProfileList;
				if (hatchPatternVM.LaserProfileList == null)
				{
					hatchPatternVM.LaserProfileList = new List<string>();
				}
				hatchPatternVM.LaserProfileList.AddRange(list);
				hatchPatternVM.ApplyLaserProfile = new bool?(false);
			}
			this.HatchPatterns.Add(hatchPatternVM);
			this.ActiveHatchPatternVM = hatchPatternVM;
			base.RaisePropertyChanged<ObservableCollection<HatchPatternVM>>(() => this.HatchPatterns);
			base.RaisePropertyChanged<HatchPatternVM>(() => this.ActiveHatchPatternVM);
		}

		internal void RemoveHatchPattern()
		{
			if (this.ActiveHatchPatternVM != null)
			{
				// The index is taken before removal so that the pattern after the removed one can
				// take its place.
				int num = this.HatchPatterns.IndexOf(this.ActiveHatchPatternVM);
				this.HatchProfile.HatchPatternList.Remove(this.ActiveHatchPatternVM.Pattern);
				this.HatchPatterns.Remove(this.ActiveHatchPatternVM);
				// The view service is told about the removal before the new active pattern is
				// chosen.
				this.OnHatchProfilePropertyChanged();
				// With three patterns, removing index 1 makes the old third pattern (now index 1)
				// active; removing index 2 falls back to the last one, index 1; removing the only
				// pattern leaves none active.
				if (num >= 0 && num < this.HatchPatterns.Count)
				{
					this.ActiveHatchPatternVM = this.HatchPatterns[num];
				}
				else if (this.HatchPatterns.Count > 0)
				{
					this.ActiveHatchPatternVM = this.HatchPatterns[this.HatchPatterns.Count - 1];
				}
				else
				{
					this.ActiveHatchPatternVM = null;
				}
				base.RaisePropertyChanged<ObservableCollection<HatchPatternVM>>(() => this.HatchPatterns);
				base.RaisePropertyChanged<HatchPatternVM>(() => this.ActiveHatchPatternVM);
			}
		}

		/// <summary>
		/// Checks laser, then material, then process, and shows only the first message found.
		/// </summary>
		internal bool IsSelectedLaserMaterialCorrect()
		{
			if (!string.IsNullOrEmpty(this.LaserError))
			{
				MessageBoxUtil.ShowError(this.LaserError);
				return false;
			}
			if (!string.IsNullOrEmpty(this.MaterialError))
			{
				MessageBoxUtil.ShowError(this.MaterialError);
				return false;
			}
			if (!string.IsNullOrEmpty(this.ProcessError))
			{
				MessageBoxUtil.ShowError(this.ProcessError);
				return false;
			}
			return true;
		}

		/// <summary>
		/// Compares only color (by ARGB), description, laser, process, material and image against
		/// the given profile; the hatch patterns are not part of this comparison.
		/// </summary>
		internal bool HasChanged(LaserProfile oriLaserProfile)
		{
			bool result = false;
			if (!HatchProfileVM.IsColourEqual(oriLaserProfile.Color, this.Color) || oriLaserProfile.Description != this.Description || oriLaserProfile.Laser != this.SelectedLaser || oriLaserProfile.LaserProcess != this.SelectedProcess || oriLaserProfile.Material != this.SelectedMaterial || !this.IsImageEqual(oriLaserProfile))
			{
				result = true;
			}
			return result;
		}

		/// <summary>
		/// Clearing the flag forces LoadFromFile to read the file again into the current
		/// HatchProfile object.
		/// </summary>
		internal void ReloadFromFile()
		{
			this.hasBeenLoadedFile = false;
			this.LoadFromFile();
		}

		/// <summary>
		/// Lets other code have bindings re-read LaserError without setting SelectedLaser.
		/// </summary>
		internal void RefreshLaserError()
		{
			base.RaisePropertyChanged<string>(() => this.LaserError);
		}

		/// <summary>
		/// The location range is symmetric around zero: with maxHatchPatternLocation at 10 it runs
		/// from -10 to 10.
		/// </summary>
		public float HatchPatternLocationMinimumValue
		{
			get
			{
				return -this.maxHatchPatternLocation;
			}
		}

		public float HatchPatternLocationMaximumValue
		{
			get
			{
				return this.maxHatchPatternLocation;
			}
		}

		public float HatchPatternLineGapMinimumValue
		{
			get
			{
				return this.lineGapMinimumValue;
			}
			set
			{
				this.lineGapMinimumValue = value;
			}
		}

		public float HatchPatternLineGapMaximumValue
		{
			get
			{
				return this.lineGapMaximumValue;
			}
			set
			{
				this.lineGapMaximumValue = value;
			}
		}

		public float HatchPatternBeamOverlapPercentageMinimumValue
		{
			get
			{
				// The overlap minimum is computed from the beam width at the largest allowed line
				// gap, using HatchSupportiveFunctions.GetPercentageGap.
				return HatchSupportiveFunctions.GetPercentageGap(this.BeamWidth, new float?(this.HatchPatternLineGapMaximumValue));
			}
		}

		public float BeamWidth
		{
			get
			{
				// Converts the beam width given in millimetres at construction into this.unit on
				// every read.
				return Unit.ConvertToUnits(new Unit(UnitType.Millimeter), this.unit, this.beamWidthInMM);
			}
		}

		public HatchPatternVM ActiveHatchPatternVM
		{
			get
			{
				return base.GetFromStore<HatchPatternVM>(() => this.ActiveHatchPatternVM);
			}
			set
			{
				// The old value is read before storing so it can be unsubscribed. When SetToStore
				// reports no change, nothing is unsubscribed, subscribed or raised.
				HatchPatternVM hatchPatternVM = this.ActiveHatchPatternVM;
				if (base.SetToStore<HatchPatternVM>(() => this.ActiveHatchPatternVM, value))
				{
					if (hatchPatternVM != null)
					{
						hatchPatternVM.PropertyChanged -= new PropertyChangedEventHandler(this.ActiveHatchPatternVM_PropertyChanged);
					}
					HatchPatternVM hatchPatternVM2 = this.ActiveHatchPatternVM;
					if (hatchPatternVM2 != null)
					{
						hatchPatternVM2.PropertyChanged += new PropertyChangedEventHandler(this.ActiveHatchPatternVM_PropertyChanged);
					}
					base.RaisePropertyChanged<HatchPatternVM>(() => this.ActiveHatchPatternVM);
					base.RaisePropertyChanged<bool>(() => this.IsScrollNeedToShow);
				}
			}
		}

		public ErrorContainer ErrorContainer
		{
			get
			{
				return this.errorContainer;
			}
			set
			{
				this.errorContainer = value;
			}
		}

		public bool IsHatchPatternPropertyEditable
		{
			get
			{
				// Always true for this view model.
				return true;
			}
		}

		public IxtadorPolyline RectangleHatchPatternBoundaryShape
		{
			get
			{
				// Has no setter; the constructor sets it to null.
				return this.rectangleHatchPatternBoundaryShape;
			}
		}

		/// <summary>
		/// Placeholder shown by the Selected*Name properties when a selection is empty.
		/// </summary>
		private string LaserNameEmpty = "-";

		private float maxHatchPatternLocation;

		private ILaserPropertyViewService laserPropertyViewService;

		/// <summary>
		/// Set by LoadFromFile after a completed attempt and cleared only by ReloadFromFile.
		/// </summary>
		private bool hasBeenLoadedFile;

		private IxtadorPolyline rectangleHatchPatternBoundaryShape;

		private Unit unit;

		private HatchProfile hatchProfile;

		/// <summary>
		/// Per-style templates that AddHatchPattern copies onto new patterns. When a style appears
		/// more than once, the first match is used.
		/// </summary>
		private IList<HatchPattern> defaultHatchPatternProperties;

		private IHatchProfileViewService hatchProfileViewService;

		/// <summary>
		/// Kept in millimetres; BeamWidth converts it to this.unit on demand.
		/// </summary>
		private float beamWidthInMM;

		private List<string> laserProfileNameList;

		private ObservableCollection<HatchPatternVM> hatchPatterns;

		private ObservableCollection<string> materialList;

		private ObservableCollection<string> processList;

		private float lineGapMinimumValue;

		private float lineGapMaximumValue;

		private ErrorContainer errorContainer;
	}
}
