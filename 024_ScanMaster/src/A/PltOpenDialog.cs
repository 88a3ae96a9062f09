/*
 * Runs a file-open dialog for vector, section and drill imports that shows a preview and gathers
 * import options for the caller. The constructor sets up controls for the chosen open type and
 * subscribes to the preview generator's PreviewImageChanged event. When that event fires, possibly
 * off the UI thread, OnPreviewGenerated updates the drill file information and shows the image,
 * each step marshalling itself onto the UI thread. For drill files, the unit read from the file
 * drives the unit combo box, the digit-format combo boxes and the scale factor. Callers read these
 * back through ScaleFactor, DrillFormat, UseMappingFile and MappingFileName. Most members pass any
 * exception and their local values to QPK and then rethrow it.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using Ixtador.Conversion.Files.Readers;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using Ixtador.Framework.BYD;

namespace A;

internal partial class PltOpenDialog : ZVJ
{
	/// <summary>
	/// Drawn once in the constructor with the generating-preview text, and released in Dispose.
	/// </summary>
	private System.Drawing.Bitmap generatingPreviewBitmap;

	/// <summary>
	/// Blank image of the picture box's size, shown by OnPreviewReset.
	/// </summary>
	private System.Drawing.Bitmap emptyPreviewBitmap;

	private string fileName;

	/// <summary>
	/// Chosen by open type in the constructor; vector and drill files use VectorPreviewGenerator,
	/// section files use ImagePreviewGenerator.
	/// </summary>
	private IPreviewGenerator previewGenerator;

	private ScanMaster.MyFileOpenType fileOpenType;

	private bool applyFill;

	/// <summary>
	/// Unit detected from the loaded drill file by UpdateFileInfo; it selects which digit lists the
	/// format combo boxes offer.
	/// </summary>
	private PlotLengthUnit fileUnit;

	private Unit unit;

	/// <summary>
	/// Unit currently picked in unitComboBox, set by OnUnitChanged.
	/// </summary>
	private PlotLengthUnit selectedUnit;

	/// <summary>
	/// Derived in OnUnitChanged as the custom units per inch divided by the selected unit's units
	/// per inch.
	/// </summary>
	private float scaleFactor;

	/// <summary>
	/// Data source of unitComboBox, so every combo item is a FileUnitItem, which SelectFileUnit and
	/// OnUnitChanged rely on when they cast.
	/// </summary>
	private List<FileUnitItem> units;

	private bool canChangeLocation;

	/// <summary>
	/// Set from whichever mapping combo box changed last, so it holds a name without path or
	/// extension.
	/// </summary>
	private string mappingFileName;

	/// <summary>
	/// Makes Dispose run its cleanup at most once.
	/// </summary>
	private bool disposed;

	private IContainer components;

	private GroupBox previewGroupBox;

	private PictureBox previewPictureBox;

	private Label errorLabel;

	private CheckBox fillCheckBox;

	private Label optionLabel;

	private CheckBox optionCheckBox;

	private CheckBox multipleShapesCheckBox;

	private Panel optionsPanel;

	private Panel drillPanel;

	private Label formatLabel;

	private ComboBox decimalPartComboBox;

	private ComboBox integerPartComboBox;

	private Label integerPartLabel;

	private Label decimalPartLabel;

	private TextBox scaleTextBox;

	private Label scaleLabel;

	private Label unitLabel;

	private ComboBox unitComboBox;

	private TextBox fileUnitTextBox;

	private Label heightLabel;

	private Label widthLabel;

	private TextBox widthTextBox;

	private TextBox heightTextBox;

	private Label drillMappingLabel;

	private ComboBox drillMappingComboBox;

	private Label vectorMappingLabel;

	private ComboBox vectorMappingComboBox;

	private CheckBox vectorMappingCheckBox;

	private CheckBox drillMappingCheckBox;

	public bool ApplyFill
	{
		get
		{
			try
			{
				return applyFill;
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				applyFill = value;
				// The preview is only regenerated when a generator exists and a file name is set;
				// otherwise only the flag is stored.
				if (previewGenerator != null && !string.IsNullOrEmpty(fileName))
				{
					previewGenerator.Generate(fileName, previewPictureBox.Width, previewPictureBox.Height, applyFill);
				}
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, value);
				throw;
			}
		}
	}

	public float ScaleFactor
	{
		get
		{
			float result = 39370.06f;
			string text = null;
			float result2 = 39370.06f;
			try
			{
				// Only drill files use a scale; every other open type gets the default value.
				if (fileOpenType == ScanMaster.MyFileOpenType.Drill)
				{
					if (fileUnit == 0)
					{
						// When both the file unit and the selected unit have the enum value 0, the
						// user's text is used instead of the computed factor. It is parsed with
						// the invariant culture, so "1.5" works under any locale. Empty or
						// unparsable text keeps the default, because the failed TryParse result is
						// never copied into result.
						if (selectedUnit == 0)
						{
							text = scaleTextBox.Text;
							if (!string.IsNullOrEmpty(text))
							{
								result2 = 39370.06f;
								if (float.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out result2))
								{
									result = result2;
								}
							}
						}
						else
						{
							result = scaleFactor;
						}
					}
					else
					{
						result = scaleFactor;
					}
				}
				return result;
			}
			catch (Exception ex)
			{
				QPK.E(ex, this, result, text, result2);
				throw;
			}
		}
	}

	public DrillFileDataFormatInfo DrillFormat
	{
		get
		{
			DrillFileDataFormatInfo drillFileDataFormatInfo = null;
			string text = null;
			int result = 0;
			string text2 = null;
			int result2 = 0;
			try
			{
				// A new object is built on each read. A part is set only when its combo box has a
				// selection that parses as an integer; the values 3 and 4 assigned before TryParse
				// are overwritten by it and never reach the object.
				drillFileDataFormatInfo = new DrillFileDataFormatInfo();
				if (decimalPartComboBox.SelectedItem != null)
				{
					text = decimalPartComboBox.SelectedItem.ToString();
					if (!string.IsNullOrEmpty(text))
					{
						result = 3;
						if (int.TryParse(text, out result))
						{
							drillFileDataFormatInfo.DecimalPart = result;
						}
					}
				}
				if (integerPartComboBox.SelectedItem != null)
				{
					text2 = integerPartComboBox.SelectedItem.ToString();
					if (!string.IsNullOrEmpty(text2))
					{
						result2 = 4;
						if (int.TryParse(text2, out result2))
						{
							drillFileDataFormatInfo.IntegerPart = result2;
						}
					}
				}
				return drillFileDataFormatInfo;
			}
			catch (Exception ex)
			{
				QPK.F(ex, this, drillFileDataFormatInfo, text, result, text2, result2);
				throw;
			}
		}
	}

	public bool IsOptionChecked
	{
		get
		{
			try
			{
				return optionCheckBox.Checked;
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}
	}

	public bool CanChangeLocation
	{
		get
		{
			try
			{
				return canChangeLocation;
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				canChangeLocation = value;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, value);
				throw;
			}
		}
	}

	public bool ImportIntoMultipleShapes
	{
		get
		{
			try
			{
				return multipleShapesCheckBox.Checked;
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}
	}

	public string MappingFileName
	{
		get
		{
			try
			{
				return mappingFileName;
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}
		set
		{
			try
			{
				mappingFileName = value;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, value);
				throw;
			}
		}
	}

	public bool UseMappingFile
	{
		get
		{
			bool flag = false;
			try
			{
				flag = false;
				// Section files fall through the switch, so they always report false.
				switch (fileOpenType)
				{
				case ScanMaster.MyFileOpenType.Vector:
					flag = vectorMappingCheckBox.Checked;
					break;
				case ScanMaster.MyFileOpenType.Drill:
					flag = drillMappingCheckBox.Checked;
					break;
				}
				return flag;
			}
			catch (Exception ex)
			{
				QPK.D(ex, this, flag);
				throw;
			}
		}
	}

	public PltOpenDialog(ScanMaster.MyFileOpenType openType, Unit customUnit)
	{
		J();
		fileOpenType = openType;
		unit = customUnit;
		// Starting value; OnUnitChanged replaces it once a unit is selected.
		scaleFactor = 39370.06f;
		units = new List<FileUnitItem>();
		fillCheckBox.Visible = true;
		optionCheckBox.Visible = true;
		optionLabel.Visible = true;
		fileUnitTextBox.Visible = true;
		unitLabel.Visible = true;
		unitComboBox.Visible = true;
		multipleShapesCheckBox.Visible = false;
		// Checked by default even though hidden; the drill branch below replaces it with the
		// stored preference.
		multipleShapesCheckBox.Checked = true;
		optionsPanel.Visible = true;
		drillPanel.Visible = false;
		formatLabel.Visible = true;
		integerPartLabel.Visible = true;
		integerPartComboBox.Visible = true;
		decimalPartComboBox.Visible = true;
		decimalPartLabel.Visible = true;
		scaleLabel.Visible = true;
		scaleTextBox.Visible = true;
		widthLabel.Visible = true;
		widthTextBox.Visible = true;
		heightLabel.Visible = true;
		heightTextBox.Visible = true;
		// Width and height are display-only; UpdateFileInfo fills them from the loaded file.
		widthTextBox.Enabled = false;
		heightTextBox.Enabled = false;
		decimalPartComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		integerPartComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		unitComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		drillMappingLabel.Visible = false;
		drillMappingComboBox.Visible = false;
		drillMappingComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		vectorMappingLabel.Visible = false;
		vectorMappingComboBox.Visible = false;
		vectorMappingCheckBox.Visible = false;
		drillMappingCheckBox.Visible = false;
		vectorMappingCheckBox.Checked = false;
		vectorMappingComboBox.DropDownStyle = ComboBoxStyle.DropDownList;
		// openType must be one of these three values, because previewGenerator is dereferenced
		// right after the switch.
		switch (openType)
		{
		case ScanMaster.MyFileOpenType.Vector:
		{
			previewGenerator = new VectorPreviewGenerator();
			base.D = "Open 2D Gravy file";
			optionsPanel.Visible = false;
			fillCheckBox.Checked = ApplicationPreference.Instance.ApplyDefaultFillToTextWhenImportingFiles;
			// Vector dialogs hide the options panel and list the vector mapping profiles.
			LoadVectorMappingFiles();
			break;
		}
		case ScanMaster.MyFileOpenType.Section:
		{
			previewGenerator = new ImagePreviewGenerator();
			base.D = "Open Gravy Section Definition file";
			fillCheckBox.Checked = false;
			break;
		}
		case ScanMaster.MyFileOpenType.Drill:
		{
			previewGenerator = new VectorPreviewGenerator();
			base.D = "Open Drill file";
			drillPanel.Visible = true;
			fillCheckBox.Checked = true;
			drillMappingCheckBox.Checked = true;
			multipleShapesCheckBox.Checked = ApplicationPreference.Instance.ImportIntoMultipleDrillShapes;
			// Also fills the integer-part list and loads the drill mapping files.
			InitializeUnits();
			break;
		}
		}
		previewGenerator.PreviewImageChanged += OnPreviewGenerated;
		emptyPreviewBitmap = new System.Drawing.Bitmap(previewPictureBox.Width, previewPictureBox.Height);
		generatingPreviewBitmap = new System.Drawing.Bitmap(previewPictureBox.Width, previewPictureBox.Height);
		Graphics graphics = Graphics.FromImage(generatingPreviewBitmap);
		Font font = new Font("Arial", 12f);
		SizeF sizeF = graphics.MeasureString(MJJ.PltOpenDialog_GeneratingPreview, font);
		// The text is placed at half the width minus a third of its measured width, and at half
		// the height. For example, a 300-pixel-wide box and 120-pixel-wide text give x = 150 - 40
		// = 110.
		graphics.DrawString(MJJ.PltOpenDialog_GeneratingPreview, font, Brushes.Black, previewPictureBox.Width / 2 - sizeF.Width / 3f, (float)(previewPictureBox.Height / 2));
		graphics.Dispose();
	}

	private void ShowPreview(IPreviewGenerator generator)
	{
		try
		{
			// The generator can raise its event from another thread; BeginInvoke queues this same
			// method on the UI thread and returns without waiting.
			if (InvokeRequired)
			{
				object[] args = new object[1] { generator };
				IAsyncResult asyncResult = BeginInvoke(new Action<IPreviewGenerator>(ShowPreview), args);
				return;
			}
			previewPictureBox.Image = generator.PreviewImage;
			errorLabel.Text = generator.ErrorMessage;
			// The error label is shown only when the generator reports a non-empty message.
			errorLabel.Visible = !string.IsNullOrEmpty(generator.ErrorMessage);
		}
		catch (Exception ex)
		{
			QPK.D(ex, this, generator);
			throw;
		}
	}

	private void OnDialogClosing(object sender, CancelEventArgs e)
	{
		try
		{
			// The generator is stopped before its image is released, so it does not keep working
			// while the dialog closes.
			previewGenerator.Stop();
			if (previewPictureBox.Image != null)
			{
				previewPictureBox.Image.Dispose();
			}
			e.Cancel = false;
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, sender, e);
			throw;
		}
	}

	private void OnPreviewReset(object sender, PreviewEventArgs e)
	{
		try
		{
			previewPictureBox.Image = emptyPreviewBitmap;
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, sender, e);
			throw;
		}
	}

	private void OnFillCheckedChanged(object sender, EventArgs e)
	{
		try
		{
			// Goes through the property setter so a fill change also regenerates the preview.
			ApplyFill = fillCheckBox.Checked;
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, sender, e);
			throw;
		}
	}

	private void InitializeUnits()
	{
		try
		{
			// Six units are offered, all bound through UnitName for display and UnitId for value.
			units.Add(new FileUnitItem
			{
				UnitId = PlotLengthUnit.A,
				UnitName = "Inch"
			});
			units.Add(new FileUnitItem
			{
				UnitId = PlotLengthUnit.C,
				UnitName = "Mil"
			});
			units.Add(new FileUnitItem
			{
				UnitId = PlotLengthUnit.D,
				UnitName = "Micron"
			});
			units.Add(new FileUnitItem
			{
				UnitId = PlotLengthUnit.E,
				UnitName = "Centimeter"
			});
			units.Add(new FileUnitItem
			{
				UnitId = PlotLengthUnit.F,
				UnitName = "Millimeter"
			});
			units.Add(new FileUnitItem
			{
				UnitId = PlotLengthUnit.B,
				UnitName = "Foot"
			});
			unitComboBox.DisplayMember = "UnitName";
			unitComboBox.ValueMember = "UnitId";
			unitComboBox.DataSource = units;
			// Index 2 selects the third entry, Micron, as the starting unit.
			unitComboBox.SelectedIndex = 2;
			FillIntegerPartComboBox();
			LoadDrillMappingFiles();
		}
		catch (Exception ex)
		{
			QPK.A(ex, this);
			throw;
		}
	}

	private void LoadDrillMappingFiles()
	{
		string[] files = null;
		string[] array = null;
		int i = 0;
		string value = null;
		try
		{
			// Lists files in the Drill folder under the profile folder that carry the drill
			// mapping extension. The combo box shows their names without extension. If the folder
			// is missing, GetFiles throws, and the exception is rethrown after logging.
			files = Directory.GetFiles(Path.Combine(ApplicationFolders.ProfileFolder, "Drill"), "*" + ScanMasterDesignerMessage.DrillShape_MappingFileExtension);
			drillMappingComboBox.Items.Clear();
			if (files.Length != 0)
			{
				array = files;
				for (i = 0; i < array.Length; i++)
				{
					value = Path.GetFileNameWithoutExtension(array[i]);
					drillMappingComboBox.Items.Add(value);
				}
			}
			// Runs even when no files were found, so the combo box's enabled state still follows
			// the multiple-shapes check box.
			UpdateDrillMappingSelection();
		}
		catch (Exception ex)
		{
			QPK.C(ex, this, files, array, i, value);
			throw;
		}
	}

	private void LoadVectorMappingFiles()
	{
		string[] files = null;
		string[] array = null;
		int i = 0;
		string item = null;
		string defaultVectorMappingFileName = null;
		int num = 0;
		try
		{
			files = Directory.GetFiles(Path.Combine(ApplicationFolders.ProfileFolder, "Vector"), "*" + ScanMasterDesignerMessage.Laser_MappingFileExtension);
			vectorMappingComboBox.Items.Clear();
			if (files.Length == 0)
			{
				return;
			}
			array = files;
			for (i = 0; i < array.Length; i++)
			{
				item = Path.GetFileNameWithoutExtension(array[i]);
				vectorMappingComboBox.Items.Add(item);
			}
			// Selects the first profile, then moves to the preferred default only when that
			// preference is on and the name is in the list. For example, a default of "Fine" among
			// ["Coarse", "Fine"] selects index 1. An unknown name leaves index 0 selected.
			if (vectorMappingComboBox.Items.Count > 0)
			{
				vectorMappingComboBox.SelectedIndex = 0;
				if (ApplicationPreference.Instance.IsDefaultRasterProfileUse)
				{
					defaultVectorMappingFileName = ApplicationPreference.Instance.DefaultVectorMappingFileName;
					if (!string.IsNullOrEmpty(defaultVectorMappingFileName))
					{
						num = vectorMappingComboBox.Items.IndexOf(defaultVectorMappingFileName);
						if (num >= 0)
						{
							vectorMappingComboBox.SelectedIndex = num;
						}
					}
				}
			}
		}
		catch (Exception ex)
		{
			QPK.D(ex, this, files, array, i, item, defaultVectorMappingFileName, num);
			throw;
		}
	}

	private void OnPreviewGenerated(object sender, EventArgs e)
	{
		try
		{
			// Both calls marshal themselves to the UI thread, and UpdateFileInfo is queued first.
			UpdateFileInfo();
			ShowPreview(previewGenerator);
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, sender, e);
			throw;
		}
	}

	private void UpdateFileInfo()
	{
		bool flag = false;
		VectorPreviewGenerator generator = null;
		PlotLengthUnit xVJ = default(PlotLengthUnit);
		PlotLengthUnit previousUnit = default(PlotLengthUnit);
		float num = 0f;
		float num2 = 0f;
		Unit currentUnit = default(Unit);
		UnitType unitType = default(UnitType);
		try
		{
			// Only drill dialogs show file units and sizes.
			if (fileOpenType != ScanMaster.MyFileOpenType.Drill)
			{
				return;
			}
			if (InvokeRequired)
			{
				IAsyncResult asyncResult = BeginInvoke(new Action(UpdateFileInfo));
				return;
			}
			flag = false;
			generator = previewGenerator as VectorPreviewGenerator;
			// Starts at PlotLengthUnit.F, which is kept for a Millimeter file unit, for any
			// unlisted unit type and for Inch-type units whose name matches none of the four
			// checks.
			xVJ = PlotLengthUnit.F;
			// The unit from before this file was read, kept so UpdateFormatComboBoxes can tell
			// whether the digit lists must be rebuilt.
			previousUnit = fileUnit;
			if (generator != null && generator.PreviewImage != null)
			{
				flag = true;
				currentUnit = generator.CurrentFileUnit;
				unitType = currentUnit.UnitType;
				switch (unitType)
				{
				case UnitType.Inch:
					if (string.Equals(currentUnit.UnitName, "Micron", StringComparison.OrdinalIgnoreCase))
					{
						xVJ = PlotLengthUnit.A;
					}
					else if (string.Equals(currentUnit.UnitName, "Centimeter", StringComparison.OrdinalIgnoreCase))
					{
						xVJ = PlotLengthUnit.C;
					}
					else if (string.Equals(currentUnit.UnitName, "Foot", StringComparison.OrdinalIgnoreCase))
					{
						xVJ = PlotLengthUnit.F;
					}
					else if (string.Equals(currentUnit.UnitName, "Millimeter", StringComparison.OrdinalIgnoreCase))
					{
						xVJ = PlotLengthUnit.D;
					}
					break;
				case UnitType.Centimeter:
					xVJ = PlotLengthUnit.E;
					break;
				case UnitType.Foot:
					xVJ = PlotLengthUnit.B;
					break;
				case UnitType.Millimeter:
					break;
				}
				fileUnit = xVJ;
				// The text box shows "Centimeter" for C or D, "Inch" for A, and "Foot" for
				// anything else. For example, an Inch-type unit named "Micron" maps to A and
				// displays "Inch".
				switch (xVJ)
				{
				case PlotLengthUnit.C:
				case PlotLengthUnit.D:
					fileUnitTextBox.Text = "Centimeter";
					break;
				case PlotLengthUnit.A:
					fileUnitTextBox.Text = "Inch";
					break;
				case PlotLengthUnit.F:
				default:
					fileUnitTextBox.Text = "Foot";
					break;
				}
				SelectFileUnit();
			}
			D(flag);
			UpdateFormatComboBoxes(flag, previousUnit);
			// Runs even when no preview image exists, so the size boxes are refreshed either way.
			// With "#.000", 12.5 shows as "12.500" and 0 as ".000".
			num = generator.CurrentFileWidth;
			num2 = generator.CurrentFileHeight;
			widthTextBox.Text = num.ToString("#.000", CultureInfo.InvariantCulture);
			heightTextBox.Text = num2.ToString("#.000", CultureInfo.InvariantCulture);
		}
		catch (Exception ex)
		{
			QPK.E(ex, this, flag, generator, xVJ, previousUnit, num, num2, currentUnit, unitType);
			throw;
		}
	}

	private void UpdateFormatComboBoxes(bool hasFile, PlotLengthUnit previousUnit)
	{
		try
		{
			// With no file loaded, both digit combo boxes are disabled.
			if (!hasFile)
			{
				integerPartComboBox.Enabled = false;
				decimalPartComboBox.Enabled = false;
				return;
			}
			// A change of unit rebuilds the integer list, which leaves it disabled; the enable
			// rules below apply only when the unit is the same as before.
			if (previousUnit != fileUnit)
			{
				FillIntegerPartComboBox();
				return;
			}
			switch (fileUnit)
			{
			case PlotLengthUnit.C:
			case PlotLengthUnit.D:
				integerPartComboBox.Enabled = true;
				if (integerPartComboBox.SelectedIndex == 2)
				{
					decimalPartComboBox.Enabled = false;
				}
				else
				{
					decimalPartComboBox.Enabled = true;
				}
				break;
			// For unit A, the decimal part can be chosen only when the third integer option, "6",
			// is selected.
			case PlotLengthUnit.A:
				integerPartComboBox.Enabled = true;
				if (integerPartComboBox.SelectedIndex == 2)
				{
					decimalPartComboBox.Enabled = true;
				}
				else
				{
					decimalPartComboBox.Enabled = false;
				}
				break;
			case PlotLengthUnit.F:
			default:
				integerPartComboBox.Enabled = false;
				decimalPartComboBox.Enabled = false;
				break;
			}
		}
		catch (Exception ex)
		{
			QPK.E(ex, this, hasFile, previousUnit, fileUnit);
			throw;
		}
	}

	private void FillIntegerPartComboBox()
	{
		try
		{
			// The integer options depend on the file unit: C or D give "4" and "6" with "6"
			// selected; A gives "3", "4" and "6" with "4" selected; any other unit gives only "3".
			// The list is always left disabled.
			integerPartComboBox.Items.Clear();
			switch (fileUnit)
			{
			case PlotLengthUnit.C:
			case PlotLengthUnit.D:
			{
				integerPartComboBox.Items.Add("4");
				integerPartComboBox.Items.Add("6");
				integerPartComboBox.SelectedIndex = 1;
				integerPartComboBox.Enabled = false;
				break;
			}
			case PlotLengthUnit.A:
			{
				integerPartComboBox.Items.Add("3");
				integerPartComboBox.Items.Add("4");
				integerPartComboBox.Items.Add("6");
				integerPartComboBox.SelectedIndex = 1;
				integerPartComboBox.Enabled = false;
				break;
			}
			default:
			{
				integerPartComboBox.Items.Add("3");
				integerPartComboBox.SelectedIndex = 0;
				integerPartComboBox.Enabled = false;
				break;
			}
			}
		}
		catch (Exception ex)
		{
			QPK.D(ex, this, fileUnit);
			throw;
		}
	}

	private void OnIntegerPartChanged(object sender, EventArgs e)
	{
		try
		{
			// Rebuilds the decimal options from the selected integer position, and always leaves
			// the list disabled. For unit A, "3" gives "6", "4" gives "3" or "4" with "4"
			// selected, and "6" gives "3". For example, A with "3" makes DrillFormat return 3 and
			// 6.
			decimalPartComboBox.Items.Clear();
			switch (fileUnit)
			{
			case PlotLengthUnit.C:
			case PlotLengthUnit.D:
				// For C or D, only position 2 gives a single "3"; any other index, including -1
				// after the list is cleared, gives "3" and "4" with "4" selected.
				if (integerPartComboBox.SelectedIndex == 2)
				{
					decimalPartComboBox.Items.Add("3");
					decimalPartComboBox.SelectedIndex = 0;
					decimalPartComboBox.Enabled = false;
					break;
				}
				decimalPartComboBox.Items.Add("3");
				decimalPartComboBox.Items.Add("4");
				decimalPartComboBox.SelectedIndex = 1;
				decimalPartComboBox.Enabled = false;
				break;
			case PlotLengthUnit.A:
				if (integerPartComboBox.SelectedIndex == 0)
				{
					decimalPartComboBox.Items.Add("6");
					decimalPartComboBox.SelectedIndex = 0;
					decimalPartComboBox.Enabled = false;
					break;
				}
				if (integerPartComboBox.SelectedIndex == 1)
				{
					decimalPartComboBox.Items.Add("3");
					decimalPartComboBox.Items.Add("4");
					decimalPartComboBox.SelectedIndex = 1;
					decimalPartComboBox.Enabled = false;
					break;
				}
				decimalPartComboBox.Items.Add("3");
				decimalPartComboBox.SelectedIndex = 0;
				decimalPartComboBox.Enabled = false;
				break;
			default:
				decimalPartComboBox.Items.Add("6");
				decimalPartComboBox.SelectedIndex = 0;
				decimalPartComboBox.Enabled = false;
				break;
			}
		}
		catch (Exception ex)
		{
			QPK.E(ex, this, sender, e, fileUnit);
			throw;
		}
	}

	private void SelectFileUnit()
	{
		// Falls back to the third entry when no item matches the file unit.
		int selectedIndex = 2;
		int i = 0;
		try
		{
			selectedIndex = 2;
			for (i = 0; i < unitComboBox.Items.Count; i++)
			{
				if (((FileUnitItem)unitComboBox.Items[i]).UnitId == fileUnit)
				{
					selectedIndex = i;
					break;
				}
			}
			unitComboBox.SelectedIndex = selectedIndex;
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, selectedIndex, i);
			throw;
		}
	}

	private void OnUnitChanged(object sender, EventArgs e)
	{
		FileUnitItem unitItem = null;
		float num = 0f;
		try
		{
			// If nothing is selected, C is used for the scale computation.
			selectedUnit = PlotLengthUnit.C;
			unitItem = (FileUnitItem)unitComboBox.SelectedItem;
			if (unitItem != null)
			{
				selectedUnit = unitItem.UnitId;
				// Only the enum value 0 lets the user type a scale; ScaleFactor reads that text
				// back only when the file unit is also 0.
				if (selectedUnit == 0)
				{
					scaleTextBox.Enabled = true;
				}
				else
				{
					scaleTextBox.Enabled = false;
				}
			}
			num = GetUnitsPerInch(selectedUnit);
			// For value 0, the divisor equals the custom units per inch, so the factor is 1 and
			// the text shows "1.000". For example, custom units per inch of 500 with unit value 2
			// (1000) give 0.5, shown as ".500".
			scaleFactor = unit.CustomUnitsPerInch / num;
			scaleTextBox.Text = scaleFactor.ToString("#.000", CultureInfo.InvariantCulture);
		}
		catch (Exception ex)
		{
			QPK.C(ex, this, sender, e, unitItem, num);
			throw;
		}
	}

	private float GetUnitsPerInch(PlotLengthUnit unitId)
	{
		float result = 39370.06f;
		try
		{
			// Value 0, and any value outside 1 to 5, keeps the custom unit's own units per inch.
			result = unit.CustomUnitsPerInch;
			if (unitId != 0)
			{
				// Subtracting 1 maps enum values 1 to 5 onto the five cases.
				switch ((int)unitId - 1)
				{
				case 0:
					result = 25400.05f;
					break;
				case 1:
					result = 1000f;
					break;
				case 2:
					result = 12f;
					break;
				case 3:
					result = 2540.005f;
					break;
				case 4:
					result = 39370.06f;
					break;
				}
			}
			return result;
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, unitId, result);
			throw;
		}
	}

	private void OnDrillMappingChanged(object sender, EventArgs e)
	{
		try
		{
			// The items are plain strings, so the cast holds; with no selection, MappingFileName
			// becomes null.
			MappingFileName = (string)drillMappingComboBox.SelectedItem;
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, sender, e);
			throw;
		}
	}

	private void OnVectorMappingChanged(object sender, EventArgs e)
	{
		try
		{
			MappingFileName = (string)vectorMappingComboBox.SelectedItem;
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, sender, e);
			throw;
		}
	}

	private void OnMultipleShapesCheckedChanged(object sender, EventArgs e)
	{
		try
		{
			UpdateDrillMappingSelection();
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, sender, e);
			throw;
		}
	}

	private void UpdateDrillMappingSelection()
	{
		bool flag = false;
		try
		{
			// The mapping combo box is enabled only for multi-shape import. When it is off, the
			// first mapping is forced. When it is on, a first or missing selection moves to the
			// second entry if one exists; for example, items [a, b, c] at index 0 move to b.
			flag = multipleShapesCheckBox.Checked;
			drillMappingComboBox.Enabled = flag;
			if (!flag)
			{
				if (drillMappingComboBox.Items.Count > 0)
				{
					drillMappingComboBox.SelectedIndex = 0;
				}
			}
			else if (drillMappingComboBox.Items.Count > 1 && drillMappingComboBox.SelectedIndex <= 0)
			{
				drillMappingComboBox.SelectedIndex = 1;
			}
		}
		catch (Exception ex)
		{
			QPK.D(ex, this, flag);
			throw;
		}
	}

	private void OnVectorMappingCheckedChanged(object sender, EventArgs e)
	{
		try
		{
			vectorMappingComboBox.Enabled = vectorMappingCheckBox.Checked;
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, sender, e);
			throw;
		}
	}

	private void OnDrillMappingCheckedChanged(object sender, EventArgs e)
	{
		try
		{
			// This writes the same Enabled flag as UpdateDrillMappingSelection, so whichever
			// handler runs last decides it.
			drillMappingComboBox.Enabled = drillMappingCheckBox.Checked;
		}
		catch (Exception ex)
		{
			QPK.B(ex, this, sender, e);
			throw;
		}
	}

	protected override void Dispose(bool disposing)
	{
		try
		{
			if (disposed)
			{
				return;
			}
			// Managed resources are released only on explicit disposal; base.Dispose still runs on
			// the first call either way.
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
				if (generatingPreviewBitmap != null)
				{
					generatingPreviewBitmap.Dispose();
				}
				if (emptyPreviewBitmap != null)
				{
					emptyPreviewBitmap.Dispose();
				}
				if (previewGenerator != null)
				{
					previewGenerator.Dispose();
				}
			}
			disposed = true;
			base.Dispose(disposing);
		}
		catch (Exception ex)
		{
			QPK.D(ex, this, disposing);
			throw;
		}
	}

	protected override void B()
	{
		try
		{
			base.B();
		}
		catch (Exception ex)
		{
			QPK.A(ex, this);
			throw;
		}
	}
}
/// <summary>
/// Event data holding one read-only message set at construction; OnPreviewReset takes it as its
/// argument type.
/// </summary>
internal class PreviewEventArgs : EventArgs
{
	private string message;

	public string Message
	{
		get
		{
			try
			{
				return message;
			}
			catch (Exception ex)
			{
				QPK.A(ex, this);
				throw;
			}
		}
	}

	public PreviewEventArgs(string message)
	{
		this.message = message;
	}
}
