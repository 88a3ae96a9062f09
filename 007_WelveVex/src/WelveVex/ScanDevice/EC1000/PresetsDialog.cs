/*
 * Shows a modal list of saved energy-profile presets and either hands back the one the user picks
 * or writes the caller's profile to disk under a name the user types. The constructor fixes the
 * mode from DialogState, reads the matching files in the energy_profile subfolder of the profile
 * folder into presetList, and rebuilds the list view with a 64x64 thumbnail per preset. In open
 * mode, OK, double-click or the context menu's Open put the selected profile in
 * openingEnergyProfileObject, which callers read through SelectedEnergyProfile. In save mode the
 * caller first passes a profile to SetEnergyProfileObject, and OK validates the name and
 * serializes that profile. Rename and delete work on the files directly.
 */
using System;
using System.Globalization;
using System.Windows.Forms;
using System.IO;
using System.Collections.Generic;
using System.Drawing;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice.EC1000.Extensions;
using Ixtador.Framework;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// This class implement preset dialog.
    /// </summary>
    internal class PresetsDialog : Office2007Form
    {
        /// <summary>
        /// Profile written by SavePresets(string); it is set only through SetEnergyProfileObject,
        /// so a save-mode caller sets it before the user confirms.
        /// </summary>
        private BarGraphEnergyProfile savingEnergyProfileObject;
        /// <summary>
        /// Profile chosen in open mode and returned by SelectedEnergyProfile; it stays null until
        /// one of the open paths assigns it.
        /// </summary>
        private BarGraphEnergyProfile openingEnergyProfileObject;
        /// <summary>
        /// Mode set once by UpdateFormWithState; the OK, selection and double-click handlers branch
        /// on it.
        /// </summary>
        private DialogState state;
        /// <summary>
        /// In-memory copy of the preset files, in the order Directory.GetFiles returned them;
        /// UpdateUI relies on this order to line up images with items.
        /// </summary>
        private List<Preset> presetList;
        /// <summary>
        /// Full path of the preset folder; every load, save, rename and delete builds its file
        /// paths from it.
        /// </summary>
        private string presetsDirectoryName;

        /// <summary>
        /// Designer container that owns the image list and context menu and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private LabelX labelX2;
        private GroupPanel grpPnlDiscription;
        private ToolStripMenuItem deleteToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem renameToolStripMenuItem;
        private ToolStripMenuItem openToolStripMenuItem;
        private ContextMenuStrip ctxMenuPresetDialog;
        private ImageList imgListPresets;
        private TextBoxX textBoxName;
        /// <summary>
        /// Each item's Tag holds the Preset it shows and its ImageIndex is its position in
        /// presetList.
        /// </summary>
        private ListViewEx listViewPresets;
        private ButtonX btnCancel;
        private ButtonX BtnOk;
        private LabelX labelX1;
        private Panel panel1;
        private PanelEx panelEx1;
        private Panel panel2;
        private TextBoxX lblDescription;

        /// <summary>
        /// Gets the selected energy profile
        /// </summary>
        public BarGraphEnergyProfile SelectedEnergyProfile
        {
            // Null until an open path succeeds, so callers check the dialog result before reading
            // it.
            get { return openingEnergyProfileObject; }
        }

        /// <summary>
        /// Initializes a new instance of the PresetsDialog class
        /// </summary>
        /// <param name="state">Dialog State</param>
        public PresetsDialog(DialogState state)
        {
            // The steps below run in order: the folder path and list must exist before LoadPresets
            // reads into them, and the state is applied last so save mode can clear the name box.
            InitializeComponent();

            // Skipped in the designer so that no folders are created or files read at design time.
            if (!this.DesignMode)
            {
                this.presetsDirectoryName = Path.Combine(ApplicationFolders.ProfileFolder, "energy_profile");
                this.presetList = new List<Preset>();
                this.LoadPresets();
                this.UpdateFormWithState(state);
            }
        }

        /// <summary>
        /// Update the preset dialog UI with values from presets array list
        /// </summary>
        private void UpdateUI()
        {
            // Images are rebuilt first so that index i in the image list is the thumbnail of
            // presetList[i], which the item loop below assigns as ImageIndex i.
            this.imgListPresets.Images.Clear();
            for (int loop = 0; loop < this.presetList.Count; loop++)
            {
                this.imgListPresets.Images.Add(CreateThumbnail(this.presetList[loop].EnergyProfile));
            }

            // The whole list is rebuilt instead of patched; with three presets, items 0 to 2 get
            // images 0 to 2 and their Presets as Tag.
            this.listViewPresets.Items.Clear();

            for (int i = 0; i < this.presetList.Count; i++)
            {
                ListViewItem item = new ListViewItem();
                item.Text = this.presetList[i].DisplayName;
                item.ImageIndex = i;
                item.Tag = this.presetList[i];
                this.listViewPresets.Items.Add(item);
            }
        }

        /// <summary>
        /// Update the preset dialog form with dialog state
        /// </summary>
        /// <param name="state">Dialog state</param>
        private void UpdateFormWithState(DialogState state)
        {
            // Stored so later handlers know whether OK means open or save.
            this.state = state;

            switch (state)
            {
                case DialogState.OpenDialog:
                    this.BtnOk.Text = Customize.Resource.LocalizingResources.DynamicUIData_PresetDialog_OpenBtnText;
                    // In open mode the name box only mirrors the selection, so the user cannot
                    // type into it.
                    this.textBoxName.Enabled = false;
                    this.grpPnlDiscription.Visible = true;
                    break;

                case DialogState.SaveDialog:
                    this.BtnOk.Text = Customize.Resource.LocalizingResources.DynamicUIData_PresetDialog_SaveBtnText;
                    // Save mode starts with an empty name so the user must type one or pick an
                    // existing preset to overwrite.
                    this.textBoxName.Text = string.Empty; //Clear the textbox
                    this.textBoxName.Enabled = true;
                    this.grpPnlDiscription.Visible = false;
                    break;
            }
        }

        /// <summary>
        /// Loads the file content into current display list
        /// </summary>
        private void LoadPresets()
        {
            // The folder is created on first use, so a missing folder gives an empty list rather
            // than an exception.
            if (!Directory.Exists(this.presetsDirectoryName))
            {
                Directory.CreateDirectory(this.presetsDirectoryName);
            }

            // Cleared before reading because LoadPresets is also called after a delete to resync
            // with the disk.
            this.presetList.Clear();
            // Only files matching the resource filter pattern are treated as presets.
            string[] filesList = Directory.GetFiles(this.presetsDirectoryName, Customize.Resource.LocalizingResources.PresetFileFilter);
            for (int loop = 0; loop < filesList.Length; loop++)
            {
                FileStream nestedStream = null;
                try
                {
                    nestedStream = new FileStream(filesList[loop], FileMode.Open);
                    BinaryReader reader = new BinaryReader(nestedStream);

                    Preset preset = new Preset();
                    preset.Deserialize(reader);
                    // The display name comes from the file name, not from the file contents, so
                    // renaming the file renames the preset.
                    preset.DisplayName = Path.GetFileNameWithoutExtension(filesList[loop]);
                    this.presetList.Add(preset);
                }
                catch (IOException)
                {
                    // A file that fails with an IOException is skipped and the remaining files
                    // still load; the finally block still closes its stream.
                    continue;
                }
                finally
                {
                    if (nestedStream != null)
                    {
                        nestedStream.Close();
                    }
                }
            }

            // Refreshes thumbnails and items from the freshly loaded list.
            this.UpdateUI();
        }

        /// <summary>
        /// Saves to current configuration into user defined file name
        /// </summary>
        /// <returns>true indicates success and false for failure</returns>
        private bool SavePresets()
        {
            string messageBoxDescription = string.Empty;
            if (!Directory.Exists(this.presetsDirectoryName))
            {
                Directory.CreateDirectory(this.presetsDirectoryName);
            }

            // Fills messageBoxDescription with the reason shown below when the typed name is
            // rejected.
            bool validFileName = UserTextInputValidator.IsValidFileName(this.textBoxName.Text, out messageBoxDescription);
            if (!validFileName)
            {
                // Right-to-left cultures get mirrored reading and right alignment; other cultures
                // pass 0, meaning no extra options.
                MessageBoxOptions messgeBoxRTLOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                MessageBox.Show(messageBoxDescription, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messgeBoxRTLOption);
                // Returning false keeps the dialog open so the user can correct the name.
                return false;
            }

            // For a typed name of "Night" the file is "Night" plus the preset extension inside the
            // preset folder.
            string fileFullPath = Path.Combine(this.presetsDirectoryName, this.textBoxName.Text + Customize.Resource.LocalizingResources.PresetFileExtension);
            FileInfo fileInfo = new FileInfo(fileFullPath);
            if (fileInfo.Exists)
            {
                MessageBoxOptions messgeBoxRTLOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                DialogResult result = MessageBox.Show(Customize.Resource.LocalizingResources.ErrorMsg_PresetDialog_PresetAlreadyExist, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messgeBoxRTLOption);

                // Yes overwrites the existing file, since SavePresets(string) opens it with
                // FileMode.Create, which truncates it.
                if (result == DialogResult.Yes)
                {
                    this.SavePresets(fileFullPath);
                    return true;
                }
                else
                {
                    // On No the name is cleared and focused, and the method falls through to
                    // return false, so the dialog stays open.
                    this.textBoxName.Text = string.Empty; //Clear the textbox
                    this.textBoxName.Focus();
                }
            }
            else
            {
                this.SavePresets(fileFullPath);
                return true;
            }

            // Reached only when the user declined to overwrite.
            return false;
        }

        /// <summary>
        /// Saves to current configuration into user defined file name
        /// </summary>
        /// <param name="savedPresetName">Name of preset file</param>
        private void SavePresets(string savedPresetName)
        {
            FileStream writerStream = null;
            try
            {
                // FileMode.Create makes a new file or truncates an existing one, so an old preset
                // with this name is replaced in full.
                writerStream = new FileStream(savedPresetName, System.IO.FileMode.Create);
                BinaryWriter writer = new BinaryWriter(writerStream);
                Preset preset = new Preset();
                // Wraps the caller's profile in a new Preset; the name is not stored here, because
                // LoadPresets takes it from the file name.
                preset.EnergyProfile = this.savingEnergyProfileObject;
                preset.Serialize(writer);
            }
            catch (IOException exception)
            {
                // An IOException is shown to the user instead of being thrown, so the caller still
                // returns true after this.
                MessageBoxOptions messgeBoxRTLOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                MessageBox.Show(exception.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messgeBoxRTLOption);
            }
            finally
            {
                if (writerStream != null)
                {
                    // Closing the stream in finally runs on both success and error.
                    writerStream.Close();
                }
            }
        }

        /// <summary>
        /// Deletes the presets
        /// </summary>
        private void DeletePresets()
        {
            // The confirmation is asked first; the file is deleted only if the answer is Yes and
            // an item is selected.
            if (MessageBoxUtil.ShowQuestion(Customize.Resource.LocalizingResources.Presets_DeleteSelectedPreset, MessageBoxButtons.YesNo) == DialogResult.Yes
                && this.listViewPresets.SelectedItems != null && this.listViewPresets.SelectedItems.Count > 0)
            {
                ListViewItem itemToErase = this.listViewPresets.SelectedItems[0];
                // The path is rebuilt from the item's text, which matches the preset's DisplayName
                // and thus its file name.
                bool deletedFile = DeletePresetFile(Path.Combine(this.presetsDirectoryName, itemToErase.Text + Customize.Resource.LocalizingResources.PresetFileExtension));
                if (deletedFile)
                {
                    // A full reload drops the deleted preset and rebuilds all image indexes so
                    // they stay aligned with the items.
                    this.LoadPresets();
                }
            }
        }

        /// <summary>
        /// Deletes the preset file
        /// </summary>
        /// <param name="deleteFileName">Preset file path with file name</param>
        /// <returns>true if file deleted</returns>
        private static bool DeletePresetFile(string deleteFileName)
        {
            try
            {
                // File.Delete does not throw for a missing file, so a preset already gone from
                // disk still counts as deleted and triggers a reload.
                File.Delete(deleteFileName);
            }
            catch (IOException exception)
            {
                MessageBoxOptions messgeBoxRTLOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                MessageBox.Show(exception.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messgeBoxRTLOption);
                // Returning false tells DeletePresets not to reload, leaving the list as it was.
                return false;
            }

            return true;
        }

        /// <summary>
        /// Validates the new name
        /// </summary>
        /// <param name="newName">Preset new file name</param>
        /// <returns>true if same preset name exist</returns>
        private bool UsingAnExistingName(string newName)
        {
            for (int i = 0; i < this.presetList.Count; i++)
            {
                // The comparison is case-sensitive string equality against each loaded preset's
                // name.
                if (Path.GetFileNameWithoutExtension(this.presetList[i].DisplayName) == newName)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Renames the presets
        /// </summary>
        /// <param name="newName">Preset new file name</param>
        /// <param name="preset">Preset instance</param>
        /// <returns>true if success else false</returns>
        private bool RenamePreset(string newName, Preset preset)
        {
            try
            {
                string messageBoxDescription = string.Empty;
                // Uses the same file-name rules as saving, so a rename cannot produce a name that
                // Save would refuse.
                bool validFileName = UserTextInputValidator.IsValidFileName(newName, out messageBoxDescription);
                if (!validFileName)
                {
                    MessageBoxOptions messgeBoxRTLOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                    MessageBox.Show(messageBoxDescription, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messgeBoxRTLOption);
                    return false;
                }

                // File.Move throws an IOException when the target file already exists, which the
                // catch below reports.
                File.Move(Path.Combine(this.presetsDirectoryName, preset.DisplayName + Customize.Resource.LocalizingResources.PresetFileExtension), Path.Combine(this.presetsDirectoryName, newName + Customize.Resource.LocalizingResources.PresetFileExtension));
                // Updated only after the move succeeds, so the in-memory name always matches a
                // file that exists.
                preset.DisplayName = newName;
                return true;
            }
            catch (IOException exception)
            {
                MessageBoxOptions messgeBoxRTLOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                MessageBox.Show(exception.Message, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messgeBoxRTLOption);
                return false;
            }
        }

        /// <summary>
        /// Returns the selected item from presets if any otherwise returns null
        /// </summary>
        /// <returns>Selected Preset instance or null</returns>
        private BarGraphEnergyProfile GetSelectedPresetEnergyProfile()
        {
            if (this.listViewPresets.SelectedItems != null && this.listViewPresets.SelectedItems.Count > 0)
            {
                // MultiSelect is off in the designer, so at most one item is selected and its Tag
                // holds the Preset set in UpdateUI.
                return (this.listViewPresets.SelectedItems[0].Tag as Preset).EnergyProfile;
            }

            // Null here lets BtnOkClick keep the dialog open when nothing is selected.
            return null;
        }

        /// <summary>
        /// Creates the preset thumbnail.
        /// </summary>
        /// <param name="barEnergyProfile">bar energy profile object</param>
        /// <returns>System.Drawing.Bitmap object</returns>
        private static Bitmap CreateThumbnail(BarGraphEnergyProfile barEnergyProfile)
        {
            // Fixed 64x64 size used for every item in the large-icon image list.
            return barEnergyProfile.GetThumbnail(64, 64);
        }

        #region Events

        /// <summary>
        /// Invoked when the Ok button is clicked in Preset Dialog
        /// </summary>
        /// <param name="sender">Object from where the event originated</param>
        /// <param name="e">Event Argument</param>
        private void BtnOkClick(object sender, EventArgs e)
        {
            switch (this.state)
            {
                case DialogState.OpenDialog:
                    // Setting DialogResult closes the modal dialog, so it is set only when a
                    // preset is actually selected.
                    this.openingEnergyProfileObject = this.GetSelectedPresetEnergyProfile();
                    if (this.openingEnergyProfileObject != null)
                    {
                        this.DialogResult = DialogResult.OK;
                    }
                    break;

                case DialogState.SaveDialog:
                    // SavePresets returns false on an invalid name or a declined overwrite, and
                    // the dialog then stays open.
                    if (this.SavePresets())
                    {
                        this.DialogResult = DialogResult.OK;
                    }

                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Invoked when the cancel button is clicked in Preset Dialog
        /// </summary>
        /// <param name="sender">Object from where the event originated</param>
        /// <param name="e">Event Argument</param>
        private void BtnCancelClick(object sender, EventArgs e)
        {
            // btnCancel also has DialogResult Cancel and is the form's CancelButton, so Escape
            // closes the dialog as well.
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Invoked when the user makes different selections in presets listview
        /// </summary>
        /// <param name="sender">Object from where the event originated</param>
        /// <param name="e">Event Argument</param>
        private void ListViewPresetsSelectedIndexChanged(object sender, EventArgs e)
        {
            if (this.state == DialogState.OpenDialog)
            {
                if (this.listViewPresets.SelectedItems != null && this.listViewPresets.SelectedItems.Count > 0)
                {
                    Preset selectedPreset = this.listViewPresets.SelectedItems[0].Tag as Preset;
                    // Mirrors the chosen preset's name and description into the read-only fields
                    // of open mode.
                    this.textBoxName.Text = selectedPreset.DisplayName;
                    this.lblDescription.Text = selectedPreset.EnergyProfile.Description;
                }
                else
                {
                    // Clearing on deselect keeps the fields from showing a preset that is no
                    // longer selected.
                    this.textBoxName.Text = string.Empty;
                    this.lblDescription.Text = string.Empty;
                }
            }
            else 
            {
                if (this.listViewPresets.SelectedItems != null && this.listViewPresets.SelectedItems.Count > 0)
                {
                    Preset selectedPreset = this.listViewPresets.SelectedItems[0].Tag as Preset;
                    // In save mode picking a preset copies its name into the box, so pressing OK
                    // leads to the overwrite prompt; deselecting leaves the typed name alone.
                    this.textBoxName.Text = selectedPreset.DisplayName;
                }
            }
        }

        /// <summary>
        /// Invoked when the right click is done in presets listview
        /// </summary>
        /// <param name="sender">Object from where the event originated</param>
        /// <param name="e">Event Argument</param>
        private void ListViewPresetsMouseUp(object sender, MouseEventArgs e)
        {
            // The menu appears only for a right click while an item is selected, so the menu
            // handlers can index SelectedItems[0].
            if (e.Button == MouseButtons.Right && this.listViewPresets.SelectedItems != null && this.listViewPresets.SelectedItems.Count > 0)
            {
                // e.Location is relative to the list view, so the menu opens at the pointer.
                this.ctxMenuPresetDialog.Show(this.listViewPresets, e.Location);
            }
        }

        /// <summary>
        /// Invoked when the open menu item in context menu is clicked
        /// </summary>
        /// <param name="sender">Object from where the event originated</param>
        /// <param name="e">Event Argument</param>
        private void OpenToolStripMenuItemClick(object sender, EventArgs e)
        {
            // This path does not check the state, so the menu's Open closes the dialog with the
            // selected profile in either mode.
            this.openingEnergyProfileObject = this.GetSelectedPresetEnergyProfile();
            this.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Invoked when the user double clicks on the listiew item
        /// </summary>
        /// <param name="sender">Object from where the event originated</param>
        /// <param name="e">Event Argument</param>
        private void ListViewPresetsDoubleClick(object sender, EventArgs e)
        {
            // Double-click opens a preset only in open mode; in save mode it just selects.
            if (this.state == DialogState.OpenDialog && this.listViewPresets.SelectedItems != null && this.listViewPresets.SelectedItems.Count > 0)
            {
                this.openingEnergyProfileObject = this.GetSelectedPresetEnergyProfile();
                this.DialogResult = DialogResult.OK;
            }
        }

        /// <summary>
        /// Invoked when the rename menu item in context menu is clicked
        /// </summary>
        /// <param name="sender">Object from where the event originated</param>
        /// <param name="e">Event Argument</param>
        private void RenameToolStripMenuItemClick(object sender, EventArgs e)
        {
            // Label editing is switched on only for this edit; ListViewPresetsAfterLabelEdit
            // switches it off again.
            this.listViewPresets.LabelEdit = true;
            this.listViewPresets.SelectedItems[0].BeginEdit();
        }

        /// <summary>
        /// Invoked after user edit the label in presets list view
        /// </summary>
        /// <param name="sender">Object from where the event originated</param>
        /// <param name="e">Event Argument</param>
        private void ListViewPresetsAfterLabelEdit(object sender, LabelEditEventArgs e)
        {
            // Turned off first, and turned back on only in the branches that restart editing after
            // an error.
            this.listViewPresets.LabelEdit = false;
            MessageBoxOptions messgeBoxRTLOption = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;

            bool renamePreset = false;
            // Label is null when the user leaves the edit unchanged or cancels it, so nothing is
            // renamed or reported.
            if (e.Label != null)
            {
                if (!string.IsNullOrEmpty(e.Label))
                {
                    // A name is accepted only with none of these characters; for example "night 2"
                    // is refused for its space and "night_2" for its underscore.
                    if (e.Label.IndexOfAny(new char[] { '\\', '/', ':', '\"', '<', '>', '~', '!', '@', '#', '$', '%', '^', '&', '*', '(', ')', '_', '+', '{', '}', '|', ';', '\'', ',', '.', '?', ' ' }) == -1)
                    {
                        if (!this.UsingAnExistingName(e.Label))
                        {
                            renamePreset = true;
                        }
                        else
                        {
                            // CancelEdit restores the old label; editing is re-enabled so
                            // BeginEdit can reopen the same item after the message.
                            e.CancelEdit = true;
                            this.listViewPresets.LabelEdit = true;
                            MessageBox.Show(Customize.Resource.LocalizingResources.ErrorMsg_PresetDialog_PresetNameAlreadyExists, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messgeBoxRTLOption);
                            this.listViewPresets.Items[e.Item].BeginEdit();
                        }
                    }
                    else
                    {
                        e.CancelEdit = true;
                        this.listViewPresets.LabelEdit = true;
                        MessageBox.Show(Customize.Resource.LocalizingResources.ErrorMsg_PresetDialog_PresetNameContainSpecialCharacters, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messgeBoxRTLOption);
                        this.listViewPresets.Items[e.Item].BeginEdit();
                    }
                }
                else
                {
                    // An empty label is refused and the old name restored, but editing is not
                    // restarted here.
                    e.CancelEdit = true;
                    this.listViewPresets.LabelEdit = true;
                    MessageBox.Show(Customize.Resource.LocalizingResources.ErrorMsg_PresetDialog_InvalidPresetName, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, messgeBoxRTLOption);
                }
            }

            if (renamePreset)
            {
                // Renames the file first; if that fails the list label is rolled back, and on
                // success the ListView keeps the new text, which now equals the preset's
                // DisplayName.
                if (!this.RenamePreset(e.Label, (Preset)this.listViewPresets.Items[e.Item].Tag))
                {
                    e.CancelEdit = true;
                }
            }
        }

        /// <summary>
        /// Invoked when the delete menu item in context menu is clicked
        /// </summary>
        /// <param name="sender">Object from where the event originated</param>
        /// <param name="e">Event Argument</param>
        private void DeleteToolStripMenuItemClick(object sender, EventArgs e)
        {
            this.DeletePresets();
            // The description of the deleted preset may still be showing, so it is cleared whether
            // or not the delete went ahead.
            this.lblDescription.Text = string.Empty;
        }

        #endregion

        /// <summary>
        /// Hands over the profile that a save-mode OK will write; it is not written until
        /// SavePresets succeeds.
        /// </summary>
        public void SetEnergyProfileObject(BarGraphEnergyProfile energyProfile)
        {
            savingEnergyProfileObject = energyProfile;
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // Releases the designer container and so the image list and context menu it owns.
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Builds the controls, pulls text and layout from the form's resources, and wires the list
        /// view, button and menu events to the handlers above.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PresetsDialog));
            this.labelX1 = new DevComponents.DotNetBar.LabelX();
            this.textBoxName = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.btnCancel = new DevComponents.DotNetBar.ButtonX();
            this.imgListPresets = new System.Windows.Forms.ImageList(this.components);
            this.BtnOk = new DevComponents.DotNetBar.ButtonX();
            this.ctxMenuPresetDialog = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.openToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.listViewPresets = new DevComponents.DotNetBar.Controls.ListViewEx();
            this.grpPnlDiscription = new DevComponents.DotNetBar.Controls.GroupPanel();
            this.lblDescription = new DevComponents.DotNetBar.Controls.TextBoxX();
            this.labelX2 = new DevComponents.DotNetBar.LabelX();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
            this.panel2 = new System.Windows.Forms.Panel();
            this.ctxMenuPresetDialog.SuspendLayout();
            this.grpPnlDiscription.SuspendLayout();
            this.panel1.SuspendLayout();
            this.panelEx1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // labelX1
            // 
            resources.ApplyResources(this.labelX1, "labelX1");
            this.labelX1.Name = "labelX1";
            this.labelX1.PaddingBottom = 5;
            this.labelX1.PaddingRight = 5;
            this.labelX1.PaddingTop = 1;
            // 
            // textBoxName
            // 
            this.textBoxName.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.textBoxName, "textBoxName");
            this.textBoxName.Name = "textBoxName";
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.btnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Click += new System.EventHandler(this.BtnCancelClick);
            // 
            // imgListPresets
            // 
            this.imgListPresets.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imgListPresets, "imgListPresets");
            this.imgListPresets.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // BtnOk
            // 
            this.BtnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.BtnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            resources.ApplyResources(this.BtnOk, "BtnOk");
            this.BtnOk.Name = "BtnOk";
            this.BtnOk.Click += new System.EventHandler(this.BtnOkClick);
            // 
            // ctxMenuPresetDialog
            // 
            this.ctxMenuPresetDialog.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.openToolStripMenuItem,
            this.renameToolStripMenuItem,
            this.toolStripMenuItem1,
            this.deleteToolStripMenuItem});
            this.ctxMenuPresetDialog.Name = "ctxMenuPresetDialog";
            resources.ApplyResources(this.ctxMenuPresetDialog, "ctxMenuPresetDialog");
            // 
            // openToolStripMenuItem
            // 
            this.openToolStripMenuItem.Name = "openToolStripMenuItem";
            resources.ApplyResources(this.openToolStripMenuItem, "openToolStripMenuItem");
            this.openToolStripMenuItem.Click += new System.EventHandler(this.OpenToolStripMenuItemClick);
            // 
            // renameToolStripMenuItem
            // 
            this.renameToolStripMenuItem.Name = "renameToolStripMenuItem";
            resources.ApplyResources(this.renameToolStripMenuItem, "renameToolStripMenuItem");
            this.renameToolStripMenuItem.Click += new System.EventHandler(this.RenameToolStripMenuItemClick);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // deleteToolStripMenuItem
            // 
            this.deleteToolStripMenuItem.Name = "deleteToolStripMenuItem";
            resources.ApplyResources(this.deleteToolStripMenuItem, "deleteToolStripMenuItem");
            this.deleteToolStripMenuItem.Click += new System.EventHandler(this.DeleteToolStripMenuItemClick);
            // 
            // listViewPresets
            // 
            this.listViewPresets.Border.Class = "ListViewBorder";
            resources.ApplyResources(this.listViewPresets, "listViewPresets");
            this.listViewPresets.LargeImageList = this.imgListPresets;
            this.listViewPresets.MultiSelect = false;
            this.listViewPresets.Name = "listViewPresets";
            this.listViewPresets.UseCompatibleStateImageBehavior = false;
            this.listViewPresets.AfterLabelEdit += new System.Windows.Forms.LabelEditEventHandler(this.ListViewPresetsAfterLabelEdit);
            this.listViewPresets.SelectedIndexChanged += new System.EventHandler(this.ListViewPresetsSelectedIndexChanged);
            this.listViewPresets.DoubleClick += new System.EventHandler(this.ListViewPresetsDoubleClick);
            this.listViewPresets.MouseUp += new System.Windows.Forms.MouseEventHandler(this.ListViewPresetsMouseUp);
            // 
            // grpPnlDiscription
            // 
            this.grpPnlDiscription.CanvasColor = System.Drawing.SystemColors.Control;
            this.grpPnlDiscription.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.grpPnlDiscription.Controls.Add(this.lblDescription);
            this.grpPnlDiscription.Controls.Add(this.labelX2);
            resources.ApplyResources(this.grpPnlDiscription, "grpPnlDiscription");
            this.grpPnlDiscription.Name = "grpPnlDiscription";
            this.grpPnlDiscription.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.grpPnlDiscription.Style.BackColorGradientAngle = 90;
            this.grpPnlDiscription.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.grpPnlDiscription.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpPnlDiscription.Style.BorderBottomWidth = 1;
            this.grpPnlDiscription.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.grpPnlDiscription.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpPnlDiscription.Style.BorderLeftWidth = 1;
            this.grpPnlDiscription.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpPnlDiscription.Style.BorderRightWidth = 1;
            this.grpPnlDiscription.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
            this.grpPnlDiscription.Style.BorderTopWidth = 1;
            this.grpPnlDiscription.Style.CornerDiameter = 4;
            this.grpPnlDiscription.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
            this.grpPnlDiscription.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
            this.grpPnlDiscription.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.grpPnlDiscription.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Near;
            // 
            // lblDescription
            // 
            this.lblDescription.Border.Class = "TextBoxBorder";
            resources.ApplyResources(this.lblDescription, "lblDescription");
            this.lblDescription.Name = "lblDescription";
            this.lblDescription.ReadOnly = true;
            // 
            // labelX2
            // 
            this.labelX2.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.labelX2, "labelX2");
            this.labelX2.Name = "labelX2";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.textBoxName);
            this.panel1.Controls.Add(this.labelX1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // panelEx1
            // 
            this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
            this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx1.Controls.Add(this.panel2);
            this.panelEx1.Controls.Add(this.panel1);
            this.panelEx1.Controls.Add(this.BtnOk);
            this.panelEx1.Controls.Add(this.btnCancel);
            resources.ApplyResources(this.panelEx1, "panelEx1");
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx1.Style.GradientAngle = 90;
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.listViewPresets);
            this.panel2.Controls.Add(this.grpPnlDiscription);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // PresetsDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PresetsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ctxMenuPresetDialog.ResumeLayout(false);
            this.grpPnlDiscription.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panelEx1.ResumeLayout(false);
            this.panel2.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
