/*
 * Lets the user save the energy profile passed to SetEnergyProfile as a named preset file, or pick
 * a stored preset whose profile the caller then reads from SelectedEnergyProfile after an OK
 * result. Presets are binary files in a Presets subfolder of the profile folder. The constructor
 * reads the matching files into the presets list, then PopulatePresetList builds a thumbnail and a
 * list item for each preset, with the Preset kept in the item's Tag. A preset's name is its file
 * name, so delete and rename rebuild the path from the folder, the name and the extension, and
 * delete reloads the whole list afterwards. Apart from the constructor, every method passes
 * unexpected exceptions and its locals to ExceptionMapper.MapAndThrow and rethrows, while I/O
 * errors during save, rename and delete are shown in message boxes.
 */
namespace A {
	using DevComponents.DotNetBar;
	using Ixtador.Framework;
	using System;
	using System.ComponentModel;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Globalization;
	using System.IO;
	using System.Windows.Forms;
	
	using ScanMaster.Data.Shapes;
	using ScanMasterDesigner.Framework;
	using ScanMasterDesigner.Framework.Extensions;
	
	using ApplicationFolders = WelveVex.ScanDevice.Base.ApplicationFolders;
	
	
	/// <summary>
	/// Represents a popup dialog for managing energy profile presets
	/// </summary>
	internal class EnergyProfilePresetDialog : Office2007Form {
		/// <summary>
		/// Set by InitializeMode; ButtonX2_Click and the list handlers branch on it, so Select and
		/// SaveAs behave differently for the dialog's whole life.
		/// </summary>
		private PresetDialogMode presetDialogueMode;
		/// <summary>
		/// Presets in the order Directory.GetFiles returned their files; index i here matches image
		/// i in imageList1 and list item i after PopulatePresetList.
		/// </summary>
		private readonly List<Preset> presets;
		/// <summary>
		/// The Presets subfolder of ApplicationFolders.ProfileFolder, created on demand by
		/// LoadPresets and CreatePreset.
		/// </summary>
		private readonly string presetFolderName;
		/// <summary>
		/// Written by SavePreset and set only through SetEnergyProfile, so the caller must set it
		/// before the user saves in SaveAs mode.
		/// </summary>
		private ImageEnergyProfile energyProfileToSave;
		/// <summary>
		/// Stays null until a closing action in Select mode (or the context menu) stores the
		/// current list selection.
		/// </summary>
		private ImageEnergyProfile selectedEnergyProfile;
		
		/// <summary>
		/// A default constructor which initializes a new instance of the EnergyProfilePresetDialog class.
		/// </summary>
		/// <param name="mode">The mode which the dialog will be in.</param>
		public EnergyProfilePresetDialog(PresetDialogMode mode) {
			// The controls must exist before LoadPresets fills imageList1 and listView1 and
			// InitializeMode sets their text.
			InitializeComponent();
			// In the designer the folder and list stay unset and nothing is read from disk.
			if (!DesignMode) {
				this.presetFolderName = Path.Combine(ApplicationFolders.ProfileFolder, "Presets");
				this.presets = new List<Preset>();
				// The list has to be created first because LoadPresets clears and fills it.
				LoadPresets();
				InitializeMode(mode);
			}
		}
		
		/// <summary>
		/// Gets the selected energy profile.
		/// </summary>
		public ImageEnergyProfile SelectedEnergyProfile {
			get {
				try
				{
					// Null if the dialog was cancelled or closed with nothing selected.
					return this.selectedEnergyProfile;
				}
				catch (System.Exception ex)
				{
					ExceptionMapper.MapAndThrow(ex, (object)this);
					throw;
				}
			}
		}
		
	
		/// <summary>
		/// Populates the preset list with the loaded presets and their preview images.
		/// </summary>
		private void PopulatePresetList() {
			int num = default;
			int num2 = default;
			ListViewItem listViewItem = default;
			try
			{
				// Images are added before items so that a preset's position can double as its
				// image index.
				imageList1.Images.Clear();
				num = 0;
				while (num < this.presets.Count)
				{
					// Thumbnails are added in the same order as presets, so image num belongs to
					// presets[num].
					imageList1.Images.Add(CreatePreviewImage(this.presets[num].EnergyProfile));
					num = num + 1;
				}
	
				listView1.Items.Clear();
				num2 = 0;
				while (num2 < this.presets.Count)
				{
					listViewItem = new ListViewItem();
					listViewItem.Text = this.presets[num2].DisplayName;
					// Relies on the first loop: with three presets, item 2 shows image 2, the
					// thumbnail built from presets[2].
					listViewItem.ImageIndex = num2;
					// The Preset travels in Tag so the selection, rename and double-click handlers
					// read it back without looking it up by name.
					listViewItem.Tag = this.presets[num2];
					ListViewItem listViewItem2 = listView1.Items.Add(listViewItem);
					num2 = num2 + 1;
				}
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)num, (object)num2, (object)listViewItem);
				throw;
			}
		}
		
		/// <summary>
		/// Initializes the dialog according to the preset dialog mode.
		/// </summary>
		/// <param name="mode">The preset mode.</param>
		private void InitializeMode(PresetDialogMode mode) {
			try
			{
				// Stored before the switch, so a mode with no case below still reaches the click
				// and selection handlers.
				this.presetDialogueMode = mode;
				switch (mode)
				{
				case PresetDialogMode.SaveAs:
					buttonX2.Text = Strings.DynamicUIData_PresetDialog_SaveBtnText;
					// Starts empty for a new name; clicking a list item copies that preset's name
					// in, see ListView1_SelectedIndexChanged.
					textBoxX1.Text = string.Empty;
					textBoxX1.Enabled = true;
					groupPanel1.Visible = false;
				
					break;
				case PresetDialogMode.Select:
					buttonX2.Text = Strings.DynamicUIData_PresetDialog_OpenBtnText;
					// In Select mode the name box only mirrors the selected preset.
					textBoxX1.Enabled = false;
					groupPanel1.Visible = true;
				
					break;
				}
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)mode);
				throw;
			}
		}
		
		/// <summary>
		/// Loads all presets from the preset folder and populates the preset list with the loaded presets.
		/// </summary>
		private void LoadPresets() {
			string[] files = default;
			int i = default;
			FileStream fileStream = default;
			BinaryReader binaryReader = default;
			Preset preset = default;
			try
			{
				// Creating the folder first lets GetFiles below run when the folder doesn't exist
				// yet.
				if (!Directory.Exists(this.presetFolderName))
				{
					DirectoryInfo di = Directory.CreateDirectory(this.presetFolderName);
				}
	
				// Clearing first makes this method safe to call again, as DeleteSelectedPreset
				// does after removing a file.
				this.presets.Clear();
				
				// load presets from the preset data folder
				files = Directory.GetFiles(this.presetFolderName, PresetNames.PresetFileFilter);
				for (i = 0; i < files.Length; i = i + 1)
				{
					// Reset on each pass so that if the FileStream constructor throws, finally
					// doesn't close the previous file's stream again.
					fileStream = null;
					try
					{
						fileStream = new FileStream(files[i], FileMode.Open);
						binaryReader = new BinaryReader(fileStream);
						preset = new Preset();
						preset.Deserialize(binaryReader);
						// The name comes from the file, not the stored data, so renaming the file
						// renames the preset.
						preset.DisplayName = Path.GetFileNameWithoutExtension(files[i]);
						this.presets.Add(preset);
					}
					catch (IOException)
					{
						// A file that fails with an IOException is skipped and the rest still
						// load; other exception types reach the outer handler and stop the
						// loading.
						continue;
					}
					finally
					{
						if (fileStream != null)
						{
							fileStream.Close();
						}
					}
				}
	
				// Thumbnails and items are rebuilt from the refreshed list on every load.
				this.PopulatePresetList();
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)files, (object)i, (object)fileStream, (object)binaryReader, (object)preset);
				throw;
			}
		}
		
		/// <summary>
		/// Validates the user input and creates the preset
		/// </summary>
		/// <returns>True if the preset was created, otherwise false.</returns>
		private bool CreatePreset() {
			string message = default;
			MessageBoxOptions options = default;
			string fullPath = default;
			MessageBoxOptions options1 = default;
			try
			{
				message = string.Empty;
				if (!Directory.Exists(this.presetFolderName))
				{
					Directory.CreateDirectory(this.presetFolderName);
				}
	
				// The name must pass IsValidVariableName, which also supplies the error text shown
				// below.
				if (!UserTextInputValidator.IsValidVariableName(textBoxX1.Text, out message))
				{
					// Right-to-left reading and right alignment are used only when the current UI
					// culture is right-to-left; otherwise no options are passed.
					options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
					DialogResult dr = MessageBox.Show(message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
				}
				else
				{
					// The typed name becomes the file name, matching how LoadPresets derives
					// DisplayName.
					fullPath = Path.Combine(this.presetFolderName, textBoxX1.Text + PresetNames.PresetFileExtension);
					if (new FileInfo(fullPath).Exists)
					{
						options1 = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
						// An existing file triggers a question before overwriting; Yes overwrites
						// through SavePreset's FileMode.Create.
						if (MessageBox.Show(Strings.ErrorMsg_PresetDialog_PresetAlreadyExist, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, options1) == DialogResult.Yes)
						{
							this.SavePreset(fullPath);
							return true;
						}
						else
						{
							// On No the name is cleared and focused and false is returned, so the
							// dialog stays open for another name.
							textBoxX1.Text = string.Empty;
							textBoxX1.Focus();
						}
					}
					else
					{
						// SavePreset reports I/O failures in its own message box and returns
						// nothing, so true here means the save was attempted.
						this.SavePreset(fullPath);
						return true;
					}
				}
	
				return false;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)message, (object)options, (object)fullPath, (object)options1);
				throw;
			}
		}
		
		/// <summary>
		/// Create the preset on disk
		/// </summary>
		/// <param name="fullPath">The path to the preset file</param>
		private void SavePreset(string fullPath) {
			FileStream fileStream = default;
			BinaryWriter binaryWriter = default;
			MessageBoxOptions mboptions = default;
			try
			{
				fileStream = null;
				try
				{
					// FileMode.Create creates the file or truncates an existing one, which is how
					// an overwrite replaces the old preset.
					fileStream = new FileStream(fullPath, FileMode.Create);
					binaryWriter = new BinaryWriter(fileStream);
					// Only the profile is stored; the display name is taken from the file name
					// when loading.
					new Preset() { EnergyProfile = this.energyProfileToSave }.Serialize(binaryWriter);
				}
				catch (IOException ex)
				{
					// I/O failures end here in a message box instead of propagating.
					mboptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
					DialogResult dr = MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, mboptions);
				}
				finally
				{
					if (fileStream != null)
					{
						// Closing in finally releases the file even when serializing fails.
						fileStream.Close();
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)fullPath, (object)fileStream, (object)binaryWriter, (object)mboptions);
				throw;
			}
		}
		
		/// <summary>
		/// Deletes the selected preset
		/// </summary>
		private void DeleteSelectedPreset() {
			ListViewItem selectedItem = default;
			try
			{
				// A delete needs a Yes answer and a selected item; the path is rebuilt from the
				// item's label, which equals the preset's DisplayName.
				if (MessageBoxUtil.ShowQuestion(Strings.Presets_DeleteSelectedPreset, MessageBoxButtons.YesNo) == DialogResult.Yes)
					if (listView1.SelectedItems != null)
						if (listView1.SelectedItems.Count > 0)
						{
							selectedItem = listView1.SelectedItems[0];
							// A successful delete reloads presets, thumbnails and items together
							// so image indexes stay aligned.
							if (DeletePresetFile(Path.Combine(presetFolderName, selectedItem.Text + PresetNames.PresetFileExtension)))
								LoadPresets();
						}
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)selectedItem);
				throw;
			}
		}
		
		
		/// <summary>
		/// Delete the preset from disk
		/// </summary>
		/// <param name="fullPath">The path to the preset file</param>
		/// <returns>True of successful, otherwise false</returns>
		private static bool DeletePresetFile(string fullPath) {
			MessageBoxOptions mboptions = default;
			bool functionReturnValue = default;
			try
			{
				functionReturnValue = false;
				try
				{
					// File.Delete doesn't throw when the file is already gone, so a missing file
					// still returns true.
					System.IO.File.Delete(fullPath);
				}
				catch (IOException ex)
				{
					// Only IOException lands here; an UnauthorizedAccessException doesn't derive
					// from it and reaches the outer handler instead.
					mboptions = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
						
					DialogResult dr = MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, mboptions);
					functionReturnValue = false;
					return functionReturnValue;
				}
	
				return true;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)fullPath, (object)mboptions, (object)functionReturnValue);
				throw;
			}
		}
		
		
		// checks if the given preset name exist
		private bool PresetExists(string presetName) {
			int i = default;
			try
			{
				i = 0;
				while (i < this.presets.Count)
				{
					// The comparison is ordinal and case-sensitive, and the last dot-suffix of
					// DisplayName is dropped first: a DisplayName "Soft.v2" is compared as "Soft",
					// and "Ramp" doesn't match "ramp".
					if (Path.GetFileNameWithoutExtension(this.presets[i].DisplayName) == presetName)
						return true;
					i = i + 1;
				}
	
				return false;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)presetName, (object)i);
				throw;
			}
		}
		
		/// <summary>
		/// Renames a preset
		/// </summary>
		/// <param name="newName">The new name.</param>
		/// <param name="preset">The preset.</param>
		/// <returns>True if successful, otherwise false.</returns>
		private bool RenamePreset(string newName, Preset preset) {
			string message = default;
			MessageBoxOptions options = default;
			bool functionReturnValue = default;
			MessageBoxOptions options1 = default;
			try
			{
				try
				{
					message = string.Empty;
					// Same name rule as CreatePreset, applied after the checks in
					// ListView1_AfterLabelEdit.
					if (!UserTextInputValidator.IsValidVariableName(newName, out message))
					{
						options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
						DialogResult dr = MessageBox.Show(message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
						functionReturnValue = false;
						return functionReturnValue;
					}
	
					// File.Move throws IOException if a file with the new name already exists,
					// which the catch below turns into a message and false.
					System.IO.File.Move(Path.Combine(this.presetFolderName, preset.DisplayName + PresetNames.PresetFileExtension), Path.Combine(this.presetFolderName, newName + PresetNames.PresetFileExtension));
					// DisplayName changes only after the move succeeds, keeping it equal to the
					// file name that later deletes and renames rebuild.
					preset.DisplayName = newName;
					functionReturnValue = true;
				}
				catch (IOException ex)
				{
					options1 = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
						
					DialogResult dr = MessageBox.Show(ex.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options1);
					functionReturnValue = false;
				}
	
				return functionReturnValue;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)newName, (object)preset, (object)message, (object)options, (object)functionReturnValue, (object)options1);
				throw;
			}
		}
		
		/// <summary>
		/// Gets the selected energy profile from the list
		/// </summary>
		/// <returns>The selected energy profile, or null if nothing is selected.</returns>
		private ImageEnergyProfile GetSelectedEnergyProfile() {
			try
			{
				// MultiSelect is off, so item 0 is the only possible selection.
				if (listView1.SelectedItems != null)
					if (listView1.SelectedItems.Count > 0)
						return ((Preset)listView1.SelectedItems[0].Tag).EnergyProfile;
				return null;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this);
				throw;
			}
		}
		
		/// <summary>
		/// Generates a preview image for the given energy profile.
		/// </summary>
		/// <param name="energyProfile">The energy profile.</param>
		/// <returns>The preview image, or null for an unknown edit mode.</returns>
		private static Bitmap CreatePreviewImage(ImageEnergyProfile energyProfile) {
			EnergyProfileEditMode editMode = default;
			try
			{
				editMode = energyProfile.EnergyProfileEditMode;
				switch (editMode)
				{
					case EnergyProfileEditMode.Curve:
						// Previews are 80 by 60, and the profile is cast to the type matching its
						// edit mode; a mismatched type makes the as-cast yield null.
						return BezierCurveProfileImage.Create(energyProfile as BezierCurveEnergyProfile, 80, 60);
					case EnergyProfileEditMode.Bar:
						return BarGraphProfileImage.Create(energyProfile as BarGraphEnergyProfile, 80, 60);
				}
				
				return null;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)energyProfile, (object)editMode);
				throw;
			}
		}
		
		private void ButtonX2_Click(object sender, EventArgs e) {
			PresetDialogMode presetDialogueMode = default;
			try
			{
				presetDialogueMode = this.presetDialogueMode;
				switch (presetDialogueMode)
				{
				case PresetDialogMode.Select:
					// With nothing selected the profile is null and the dialog stays open.
					this.selectedEnergyProfile = GetSelectedEnergyProfile();
					
					// close the dialog
					if(this.selectedEnergyProfile != null)
						this.DialogResult = DialogResult.OK;
				
					break;
				case PresetDialogMode.SaveAs:
					// Only a true result closes the dialog; an invalid name or a declined
					// overwrite leaves it open for another try.
					if (CreatePreset())
					{
						this.DialogResult = DialogResult.OK;
					}
				
					break;
				}
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)sender, (object)e, (object)presetDialogueMode);
				throw;
			}
		}
		
		private void ButtonX1_Click(object sender, EventArgs e) {
			try
			{
				// buttonX1 also carries DialogResult.Cancel and is the form's CancelButton, so Esc
				// closes the dialog the same way.
				this.DialogResult = DialogResult.Cancel;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)sender, (object)e);
				throw;
			}
		}
		
		private void ListView1_SelectedIndexChanged(object sender, EventArgs e) {
			Preset selectedPreset = default;
			Preset selectedPreset1 = default;
			try
			{
				// Selection events also fire when an item is deselected, hence the empty-selection
				// branch below.
				if (this.presetDialogueMode == PresetDialogMode.Select)
				{
					if (listView1.SelectedItems != null)
					{
						if (listView1.SelectedItems.Count > 0)
						{
							selectedPreset = listView1.SelectedItems[0].Tag as Preset;
							textBoxX1.Text = selectedPreset.DisplayName;
							textBox1.Text = selectedPreset.EnergyProfile.Description;
							return;
						}
					}
	
					// In Select mode the name and description are cleared when nothing is
					// selected.
					textBoxX1.Text = string.Empty;
					textBox1.Text = string.Empty;
				}
				else
				{
					if (listView1.SelectedItems != null)
					{
						if (listView1.SelectedItems.Count > 0)
						{
							selectedPreset1 = listView1.SelectedItems[0].Tag as Preset;
							// Clicking a preset in SaveAs mode copies its name, so Save targets
							// that file and CreatePreset asks before overwriting; deselecting
							// leaves the typed name alone.
							textBoxX1.Text = selectedPreset1.DisplayName;
						}
					}
				}
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)sender, (object)e, (object)selectedPreset, (object)selectedPreset1);
				throw;
			}
		}
		
		private void ListView1_MouseUp(object sender, MouseEventArgs e) {
			try
			{
				// The menu opens only on a right-click with a selected item, which the rename
				// handler relies on for SelectedItems[0].
				if (e.Button == MouseButtons.Right)
					if (listView1.SelectedItems != null)
						if (listView1.SelectedItems.Count > 0)
							contextMenu.Show(listView1, e.Location);
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)sender, (object)e);
				throw;
			}
		}
		
		private void AddPresetsMenuItem_Click(object sender, EventArgs e) {
			try
			{
				// Closes with OK in either mode; in SaveAs mode nothing is saved and the selection
				// becomes SelectedEnergyProfile.
				this.selectedEnergyProfile = GetSelectedEnergyProfile();
				this.DialogResult = DialogResult.OK;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)sender, (object)e);
				throw;
			}
		}
		
		private void ListView1_DoubleClick(object sender, EventArgs e) {
			try
			{
				// A double-click picks the preset only in Select mode.
				if (this.presetDialogueMode == PresetDialogMode.Select)
					if (listView1.SelectedItems != null)
						if (listView1.SelectedItems.Count > 0)
						{
							this.selectedEnergyProfile = GetSelectedEnergyProfile();
							this.DialogResult = DialogResult.OK;
						}
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)sender, (object)e);
				throw;
			}
		}
		
		private void SToolStripMenuItem2_Click(object sender, EventArgs e) {
			try
			{
				// Label editing is switched on only for this explicit rename;
				// ListView1_AfterLabelEdit switches it off again so ordinary clicks don't start an
				// edit.
				listView1.LabelEdit = true;
				listView1.SelectedItems[0].BeginEdit();
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)sender, (object)e);
				throw;
			}
		}
		
		private void ListView1_AfterLabelEdit(object sender, LabelEditEventArgs e)
		{
			MessageBoxOptions options = default;
			bool isValid = default;
			try
			{
				// Turned off at once; each rejected name turns it back on so the user can retry.
				listView1.LabelEdit = false;
				options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
				isValid = false;
				// Label is null when the edit ended without a change, in which case nothing is
				// renamed.
				if (e.Label != null)
				{
					if (!string.IsNullOrEmpty(e.Label))
					{
						// Space and underscore are refused here; "My_Preset" fails this check.
						if (e.Label.IndexOfAny(new[] { ' ', '_' }) == -1)
						{
							if (this.PresetExists(e.Label))
							{
								// Cancelling restores the old label, and BeginEdit reopens the
								// editor on the same item for another name.
								e.CancelEdit = true;
								listView1.LabelEdit = true;
								var result = MessageBox.Show(Strings.ErrorMsg_PresetDialog_PresetNameAlreadyExists, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
								listView1.Items[e.Item].BeginEdit();
							}
							else
							{
								isValid = true;
							}
						}
						else
						{
							e.CancelEdit = true;
							listView1.LabelEdit = true;
							var result = MessageBox.Show(Strings.ErrorMsg_PresetDialog_PresetNameContainSpecialCharacters, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
							listView1.Items[e.Item].BeginEdit();
						}
					}
					else
					{
						// An empty label is refused, but unlike the other errors the editor isn't
						// reopened.
						e.CancelEdit = true;
						listView1.LabelEdit = true;
						var result = MessageBox.Show(Strings.ErrorMsg_PresetDialog_InvalidPresetName, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options);
					}
				}

				if (isValid)
				{
					// The rename can still fail on IsValidVariableName or an I/O error; cancelling
					// then puts back the old label to match the unchanged file.
					if (!this.RenamePreset(e.Label, (Preset)listView1.Items[e.Item].Tag))
					{
						e.CancelEdit = true;
					}
				}	                                    
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)sender, (object)e, (object)options, (object)isValid);
				throw;
			}
		}
		
		private void DeletePresetMenuItem_Click(object sender, EventArgs e) {
			try
			{
				DeleteSelectedPreset();
				// The description is cleared even when the user answers No to the delete question.
				textBox1.Text = string.Empty;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)sender, (object)e);
				throw;
			}
		}
		
		/// <summary>
		/// Sets the energy profile that is stored when a preset is saved.
		/// </summary>
		public void SetEnergyProfile(ImageEnergyProfile profile) {
			try
			{
				// Stored for SavePreset; it has to be set before the user can press Save in SaveAs
				// mode.
				this.energyProfileToSave = profile;
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)profile);
				throw;
			}
		}
		
		protected override void Dispose(bool disposing) {
			try
			{
				// Container-owned components, imageList1 and contextMenu among them, are released
				// only on explicit disposal.
				if (disposing)
				{
					if (this.components != null)
					{
						components.Dispose();
					}
				}
	
				base.Dispose(disposing);
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)disposing);
				throw;
			}
		}
		
		#region Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = default;
			try
			{
				this.components = new System.ComponentModel.Container();
				resources = new System.ComponentModel.ComponentResourceManager(typeof(EnergyProfilePresetDialog));
				this.labelX5 = new DevComponents.DotNetBar.LabelX();
				this.textBoxX1 = new DevComponents.DotNetBar.Controls.TextBoxX();
				this.buttonX1 = new DevComponents.DotNetBar.ButtonX();
				this.imageList1 = new System.Windows.Forms.ImageList(this.components);
				this.buttonX2 = new DevComponents.DotNetBar.ButtonX();
				this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
				this.addPresetsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				this.sToolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
				this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
				this.deletePresetMenuItem = new System.Windows.Forms.ToolStripMenuItem();
				this.listView1 = new DevComponents.DotNetBar.Controls.ListViewEx();
				this.groupPanel1 = new DevComponents.DotNetBar.Controls.GroupPanel();
				this.textBox1 = new DevComponents.DotNetBar.Controls.TextBoxX();
				this.titleLabel = new DevComponents.DotNetBar.LabelX();
				this.panelEx2 = new System.Windows.Forms.Panel();
				this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
				this.panelEx3 = new System.Windows.Forms.Panel();
				this.contextMenu.SuspendLayout();
				this.groupPanel1.SuspendLayout();
				this.panelEx2.SuspendLayout();
				this.panelEx1.SuspendLayout();
				this.panelEx3.SuspendLayout();
				this.SuspendLayout();
				// labelX5
				resources.ApplyResources(this.labelX5, "labelX5");
				this.labelX5.Name = "labelX5";
				this.labelX5.PaddingBottom = 1;
				this.labelX5.PaddingRight = 1;
				this.labelX5.PaddingTop = 1;
				// textBoxX1
				this.textBoxX1.Border.Class = "TextBoxBorder";
				resources.ApplyResources(this.textBoxX1, "textBoxX1");
				this.textBoxX1.Name = "textBoxX1";
				// buttonX1
				this.buttonX1.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				this.buttonX1.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
				this.buttonX1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
				resources.ApplyResources(this.buttonX1, "buttonX1");
				this.buttonX1.Name = "buttonX1";
				this.buttonX1.Click += new System.EventHandler(this.ButtonX1_Click);
				// imageList1
				this.imageList1.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
				resources.ApplyResources(this.imageList1, "imageList1");
				this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
				// buttonX2
				this.buttonX2.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
				this.buttonX2.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
				resources.ApplyResources(this.buttonX2, "buttonX2");
				this.buttonX2.Name = "buttonX2";
				this.buttonX2.Click += new System.EventHandler(this.ButtonX2_Click);
				// contextMenu
				this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.addPresetsMenuItem,
				this.sToolStripMenuItem2,
				this.toolStripSeparator1,
				this.deletePresetMenuItem});
				this.contextMenu.Name = "contextMenu";
				resources.ApplyResources(this.contextMenu, "contextMenu");
				// addPresetsMenuItem
				this.addPresetsMenuItem.Name = "addPresetsMenuItem";
				resources.ApplyResources(this.addPresetsMenuItem, "addPresetsMenuItem");
				this.addPresetsMenuItem.Click += new System.EventHandler(this.AddPresetsMenuItem_Click);
				// sToolStripMenuItem2
				this.sToolStripMenuItem2.Name = "sToolStripMenuItem2";
				resources.ApplyResources(this.sToolStripMenuItem2, "sToolStripMenuItem2");
				this.sToolStripMenuItem2.Click += new System.EventHandler(this.SToolStripMenuItem2_Click);
				// toolStripSeparator1
				this.toolStripSeparator1.Name = "toolStripSeparator1";
				resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
				// deletePresetMenuItem
				this.deletePresetMenuItem.Name = "deletePresetMenuItem";
				resources.ApplyResources(this.deletePresetMenuItem, "deletePresetMenuItem");
				this.deletePresetMenuItem.Click += new System.EventHandler(this.DeletePresetMenuItem_Click);
				// listView1
				this.listView1.Border.Class = "ListViewBorder";
				resources.ApplyResources(this.listView1, "listView1");
				this.listView1.LargeImageList = this.imageList1;
				this.listView1.MultiSelect = false;
				this.listView1.Name = "listView1";
				this.listView1.UseCompatibleStateImageBehavior = false;
				this.listView1.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ListView1_AfterLabelEdit);
				this.listView1.SelectedIndexChanged += new System.EventHandler(this.ListView1_SelectedIndexChanged);
				this.listView1.DoubleClick += new System.EventHandler(this.ListView1_DoubleClick);
				this.listView1.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListView1_MouseUp);
				// groupPanel1
				this.groupPanel1.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
				this.groupPanel1.Style.BackColorGradientAngle = 90;
				this.groupPanel1.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarBackground;
				this.groupPanel1.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.RoundThin;
				this.groupPanel1.Style.BorderBottomWidth = 1;
				this.groupPanel1.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
				this.groupPanel1.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.RoundThin;
				this.groupPanel1.Style.BorderLeftWidth = 1;
				this.groupPanel1.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.RoundThin;
				this.groupPanel1.Style.BorderRightWidth = 1;
				this.groupPanel1.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.RoundThin;
				this.groupPanel1.Style.BorderTopWidth = 1;
				this.groupPanel1.Style.CornerDiameter = 4;
				this.groupPanel1.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
				this.groupPanel1.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
				this.groupPanel1.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				this.groupPanel1.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
				this.groupPanel1.CanvasColor = System.Drawing.SystemColors.Control;
				this.groupPanel1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.groupPanel1.Controls.Add(this.textBox1);
				this.groupPanel1.Controls.Add(this.titleLabel);
				resources.ApplyResources(this.groupPanel1, "groupPanel1");
				this.groupPanel1.Name = "groupPanel1";
				// textBox1
				this.textBox1.Border.Class = "TextBoxBorder";
				resources.ApplyResources(this.textBox1, "textBox1");
				this.textBox1.Name = "textBox1";
				this.textBox1.ReadOnly = true;
				// titleLabel
				this.titleLabel.BackColor = System.Drawing.Color.Transparent;
				resources.ApplyResources(this.titleLabel, "titleLabel");
				this.titleLabel.Name = "titleLabel";
				// panelEx2
				this.panelEx2.Controls.Add(this.textBoxX1);
				this.panelEx2.Controls.Add(this.labelX5);
				resources.ApplyResources(this.panelEx2, "panelEx2");
				this.panelEx2.Name = "panelEx2";
				// panelEx1
				this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
				this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
				this.panelEx1.Controls.Add(this.panelEx3);
				this.panelEx1.Controls.Add(this.panelEx2);
				this.panelEx1.Controls.Add(this.buttonX2);
				this.panelEx1.Controls.Add(this.buttonX1);
				resources.ApplyResources(this.panelEx1, "panelEx1");
				this.panelEx1.Name = "panelEx1";
				this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
				this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
				this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
				this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
				this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
				this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
				this.panelEx1.Style.GradientAngle = 90;
				// panelEx3
				this.panelEx3.Controls.Add(this.listView1);
				this.panelEx3.Controls.Add(this.groupPanel1);
				resources.ApplyResources(this.panelEx3, "panelEx3");
				this.panelEx3.Name = "panelEx3";
				// EnergyProfilePresetDialog
				resources.ApplyResources(this, "$this");
				this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
				this.CancelButton = this.buttonX1;
				this.Controls.Add(this.panelEx1);
				this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
				this.MaximizeBox = false;
				this.MinimizeBox = false;
				this.Name = "UVK";
				this.ShowIcon = false;
				this.ShowInTaskbar = false;
				this.contextMenu.ResumeLayout(false);
				this.groupPanel1.ResumeLayout(false);
				this.panelEx2.ResumeLayout(false);
				this.panelEx2.PerformLayout();
				this.panelEx1.ResumeLayout(false);
				this.panelEx3.ResumeLayout(false);
				this.ResumeLayout(false);
			}
			catch (System.Exception ex)
			{
				ExceptionMapper.MapAndThrow(ex, (object)this, (object)resources);
				throw;
			}
		}
		
		/// <summary>
		/// Owns imageList1 and contextMenu, which InitializeComponent creates with it, and is
		/// disposed in Dispose.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private DevComponents.DotNetBar.LabelX labelX5;
		private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
		private System.Windows.Forms.ToolStripMenuItem addPresetsMenuItem;
		private System.Windows.Forms.ToolStripMenuItem sToolStripMenuItem2;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripMenuItem deletePresetMenuItem;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ImageList imageList1;
		private DevComponents.DotNetBar.Controls.TextBoxX textBox1;
		private DevComponents.DotNetBar.Controls.ListViewEx listView1;
		private DevComponents.DotNetBar.ButtonX buttonX1;
		private DevComponents.DotNetBar.ButtonX buttonX2;
		private DevComponents.DotNetBar.LabelX titleLabel;
		private System.Windows.Forms.Panel panelEx2;
		private DevComponents.DotNetBar.PanelEx panelEx1;
		private System.Windows.Forms.Panel panelEx3;
		private DevComponents.DotNetBar.Controls.TextBoxX textBoxX1;
		#endregion
	}
}
