/*
 * Offers two modes for a scan job: saving it to a local path with a chosen storage location, or
 * uploading it under a file name whose type marker and extension follow the selected scan type.
 * The constructor fills the storage list, sets which mode is checked, stores the scan types and
 * only then builds the type list, because the list builder reads the stored types. Type changes
 * and file picks send the upload name through ConvertFileExt, which rewrites per-type markers with
 * ReplaceFirst. On OK the click handler validates the name for the checked mode and keeps the
 * dialog open on failure by resetting DialogResult. Callers then read the outcome through the
 * public properties.
 */
using A;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.Globalization;
using DevComponents.DotNetBar;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;

namespace ScanMaster
{
    /// <summary>
    /// Dialog for saving a scan job locally or uploading it to the scan device.
    /// </summary>
    internal class UploadJobDialog
        : Office2007Form
    {
        /// <summary>
        /// Scan Project file name.
        /// </summary>
        private string scanProjectFileName;

        /// <summary>
        /// The list of Scan types (from Scan Device initialization information file).
        /// </summary>
        private string[] scanTypes;

        /// <summary>
        /// Flag for blocking info update method from within it self.
        /// </summary>
        private bool updatingScanTypes;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxUploaded;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelLocalSave;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.Controls.GroupPanel groupPanelUpload;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.Editors.ComboItem comboItem1;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.LabelX labelX1;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX buttonChooseScanProject;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxLocalSave;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxUpload;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxScanProjectType;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.LabelX labelX4;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.Editors.ComboItem comboItem3;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.Editors.ComboItem comboItem2;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.LabelX labelX2;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.LabelX labelX3;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.Editors.ComboItem comboItemLocalSave;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.Editors.ComboItem comboItemUpload;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxDestStorageLoc;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX buttonCancel;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX buttonOk;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.Controls.TextBoxX textBoxLocalPath;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.ButtonItem buttonItem2;

        /// <summary>
        /// Designer's field.
        /// </summary>
        private DevComponents.DotNetBar.PanelEx panelEx1;

        /// <summary>
        /// Initializes a new instance of the UploadJobDialog class.
        /// </summary>
        /// <param name="sProjFileName">Scan Project file name.</param>
        /// <param name="bLocalSave">Whether only the local save is offered.</param>
        /// <param name="aScanTypes">The list of Scan types.</param>
        public UploadJobDialog(string sProjFileName, bool bLocalSave, string[] aScanTypes)
        {
            // InitializeComponent must run first, since every following line touches controls it
            // creates.
            InitializeComponent();

            scanProjectFileName = sProjFileName;

            textBoxLocalPath.WatermarkText = scanProjectFileName;
            // The watermark keeps the name as given, while the text gets every occurrence of the
            // internal project extension string replaced by the laser scanning job one. A null
            // file name fails here on Replace.
            textBoxLocalPath.Text = scanProjectFileName.Replace(
                PMJKeys.DynamicUIData_UploadJobDialog_Watermark_InteralProjectFileExt,
                PMJKeys.DynamicUIData_UploadJobDialog_Watermark_LaserScanningJobExt);

            ////

            DevComponents.DotNetBar.ComboBoxItem item = new DevComponents.DotNetBar.ComboBoxItem();
            // The three entries land at indexes 0, 1 and 2 in this order. Each Tag holds the
            // StorageLocation value that DestinationStorageLocation unboxes later.
            item.Text = MJJ.DynamicUIData_UploadJobDialog_Usb;
            item.Tag = StorageLocation.Usb;
            int index = comboBoxDestStorageLoc.Items.Add(item);

            item = new DevComponents.DotNetBar.ComboBoxItem();
            item.Text = MJJ.DynamicUIData_UploadJobDialog_Flash;
            item.Tag = StorageLocation.Flash;
            index = comboBoxDestStorageLoc.Items.Add(item);

            item = new DevComponents.DotNetBar.ComboBoxItem();
            item.Text = MJJ.DynamicUIData_UploadJobDialog_Temp;
            item.Tag = StorageLocation.TempOnDevice;
            index = comboBoxDestStorageLoc.Items.Add(item);

            // Selecting index 0 makes Usb the default destination for a local save.
            comboBoxDestStorageLoc.SelectedIndex = 0;

            ////

            if (bLocalSave)
            {
                // Assigning Checked raises the CheckedChanged handlers when the value changes, and
                // they enable only the group panel of the checked mode. In local-only mode the box
                // is disabled so the user cannot leave that mode.
                checkBoxLocalSave.Checked = true;
                checkBoxLocalSave.Enabled = false;
                checkBoxUpload.Checked = false;
            }
            else
            {
                checkBoxLocalSave.Checked = false;
                checkBoxLocalSave.Enabled = true;
                checkBoxUpload.Checked = true;
            }

            // scanTypes must be set before UpdateWhenTypeChanged runs, because that method and
            // ConvertFileExt loop over it. A null array fails there on Length.
            scanTypes = aScanTypes;

            ////////

            UpdateWhenTypeChanged();
        }

        #region public properties
        /// <summary>
        /// The value of "Upload" radio button.
        /// </summary>
        public bool IsUploadingSelected
        {
            get
            {
                try
                {
                    // Every catch block in this class passes the exception and nearby values to a
                    // QPK method and then rethrows with throw;, so callers see the original
                    // exception and stack trace.
                    return checkBoxUpload.Checked;
                }
                catch (Exception x)
                {
                    QPK.A(x, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The text entered by user in the corresponding textbox.
        /// </summary>
        public string UploadingFile
        {
            get
            {
                try
                {
                    // The text comes from the box of the checked mode, untrimmed, even though
                    // buttonOk_Click trims it before its rooted-path check.
                    if (checkBoxUpload.Checked)
                    {
                        return textBoxUploaded.Text;
                    }
                    else
                    {
                        return textBoxLocalPath.Text;
                    }
                }
                catch (Exception x)
                {
                    QPK.A(x, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the Tag string of the selected type entry, or an empty string when nothing is
        /// selected. An entry that is not a DotNetBar ComboBoxItem would make the as-cast yield
        /// null and fail on Tag. After construction the list holds only ComboBoxItem entries,
        /// because UpdateWhenTypeChanged clears the designer items first.
        /// </summary>
        public string ScanTypeTag
        {
            get
            {
                try
                {
                    if (null != comboBoxScanProjectType.SelectedItem)
                    {
                        return (comboBoxScanProjectType.SelectedItem as DevComponents.DotNetBar.ComboBoxItem).Tag.ToString();
                    }

                    return string.Empty;
                }
                catch (Exception x)
                {
                    QPK.A(x, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// One of the values of StorageLocation enum.
        /// </summary>
        public StorageLocation DestinationStorageLocation
        {
            get
            {
                try
                {
                    // Uploading always reports TempOnDevice and ignores the storage list, which
                    // counts only for a local save.
                    if (checkBoxUpload.Checked)
                    {
                        return StorageLocation.TempOnDevice;
                    }
                    else
                    {
                        // Unboxes the enum stored in the Tag by the constructor. With no selection
                        // the as-cast gives null and this throws.
                        return (StorageLocation)(comboBoxDestStorageLoc.SelectedItem as ComboBoxItem).Tag;
                    }
                }
                catch (Exception x)
                {
                    QPK.A(x, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// The selected Scan Type (task) we will pack (it is from Scan Device initialization information file).
        /// </summary>
        public string SelectedScanType
        {
            get
            {
                try
                {
                    // Unlike ScanTypeTag there is no null check, so reading this with no selected
                    // type throws.
                    return comboBoxScanProjectType.SelectedItem.ToString();
                }
                catch (Exception x)
                {
                    QPK.A(x, this);
                    throw;
                }
            }
        }
        #endregion


        #region private handlers
        /// <summary>
        /// InitializeComponent gives buttonOk the DialogResult OK, so the form closes with OK after
        /// this handler. The exception is a failed check that sets DialogResult to None, which
        /// keeps the dialog open for correction.
        /// </summary>
        private void buttonOk_Click(System.Object sender, System.EventArgs e)
        {
            MessageBoxOptions mmap = default(MessageBoxOptions);

            string sOutput = null;

            string sFullFileName = null;

            try
            {
                // Message boxes read right to left under an RTL UI culture; otherwise they use
                // DefaultDesktopOnly.
                if (!System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft)
                {
                    mmap = MessageBoxOptions.DefaultDesktopOnly;
                }
                else
                {
                    mmap = MessageBoxOptions.RtlReading;
                }

                sOutput = string.Empty;

                sFullFileName = null;

                if (checkBoxUpload.Checked)
                {
                    // uploading to device

                    if (UploadJobDialog.ValidateFileName(System.IO.Path.GetFileName(textBoxUploaded.Text), out sOutput))
                    {
                        // Only the file-name part was validated above. The trimmed full text must
                        // also be an absolute path, and an empty trimmed text skips that check.
                        sFullFileName = textBoxUploaded.Text.Trim();

                        if(false == string.IsNullOrEmpty(sFullFileName))
                        {
                            if(false == System.IO.Path.IsPathRooted(sFullFileName))
                            {
                                MessageBox.Show(MJJ.ErrorMsg_ScanProjectEditor_UploadingFileNameShouldBeAbsolute, ApplicationInformation.ApplicationName,
                                    MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, mmap);
                                DialogResult = DialogResult.None;
                                return;
                            }
                        }
                    }
                    else
                    {
                        // if file name is wrong or empty

                        DialogResult qTmp = MessageBox.Show(sOutput, ApplicationInformation.ApplicationName,
                            MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, mmap);

                        // There is no return here, so a failed upload name still falls through to
                        // the local save check. A later successful local check returns without
                        // restoring OK, so DialogResult stays None and the dialog stays open.
                        DialogResult = DialogResult.None;
                    }
                }

                if (checkBoxLocalSave.Checked)
                {
                    // local save (is needed regardless to upload is needed or not)

                    if (UploadJobDialog.ValidateFileName(System.IO.Path.GetFileName(textBoxLocalPath.Text), out sOutput))
                    {
                        sFullFileName = textBoxLocalPath.Text.Trim();
                        // A valid local name returns with DialogResult untouched, which is
                        // normally OK from the button.
                        return;
                    }

                    // if file name is wrong or empty

                    DialogResult q = MessageBox.Show(sOutput, ApplicationInformation.ApplicationName,
                        MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, mmap);

                    DialogResult = DialogResult.None;
                    return;
                }
            }
            catch (Exception x)
            {
                QPK.F(x, this, sender, e, mmap, sOutput, sFullFileName);
                throw;
            }
        }

        private void checkBoxLocalSave_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // Both CheckedChanged handlers run the same two lines. A change to either box
                // therefore resynchronises both panels from the current state of both boxes.
                groupPanelUpload.Enabled = checkBoxUpload.Checked;
                groupPanelLocalSave.Enabled = checkBoxLocalSave.Checked;
            }
            catch (Exception x)
            {
                QPK.B(x, this, sender, e);
                throw;
            }
        }

        private void checkBoxUpload_CheckedChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                groupPanelUpload.Enabled = checkBoxUpload.Checked;
                groupPanelLocalSave.Enabled = checkBoxLocalSave.Checked;
            }
            catch (Exception x)
            {
                QPK.B(x, this, sender, e);
                throw;
            }
        }

        private void buttonChooseScanProject_Click(System.Object sender, System.EventArgs e)
        {
            SaveFileDialog sfd = null;

            string sFilter = null;

            try
            {
                sfd = new SaveFileDialog();
                sfd.RestoreDirectory = true;

                // Index 0 uses a fixed filter resource. Any other index formats the filter pattern
                // with the selected entry's Tag, using the invariant culture.
                if (comboBoxScanProjectType.SelectedIndex == 0)
                {
                    sfd.Filter = MJJ.DynamicUIData_UploadJobDialog_LaserScanningJob;
                }
                else
                {
                    sFilter = string.Format(CultureInfo.InvariantCulture,
                       PMJKeys.DynamicUIData_UploadJobDialog_EOBD_Filter,
                           (comboBoxScanProjectType.SelectedItem as ComboBoxItem).Tag.ToString());

                    sfd.Filter = sFilter;
                }

                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    // The chosen path goes through ConvertFileExt, so its type marker and
                    // extension match the selected type before it is shown. Cancelling the save
                    // dialog leaves the text as it was.
                    textBoxUploaded.Text = ConvertFileExt(sfd.FileName);
                }
            }
            catch (Exception x)
            {
                QPK.C(x, this, sender, e, sfd, sFilter);
                throw;
            }
        }

        /// <summary>
        /// Returns text with only the first ordinal occurrence of oldValue swapped for newValue, or
        /// text unchanged when there is none. Example: ReplaceFirst("abcabc", "bc", "X") finds
        /// index 1, keeps "a", appends "X" and then the remaining "abc", giving "aXabc". An empty
        /// oldValue matches at index 0, so ("abc", "", "X") gives "Xabc".
        /// </summary>
        private static string ReplaceFirst(string text, string oldValue, string newValue)
        {
            string sRes = null;

            int index = -1;

            try
            {
                sRes = string.Empty;

                index = text.IndexOf(oldValue, StringComparison.Ordinal);

                if (index >= 0)
                {
                    sRes = text.Substring(0, index);
                    sRes += newValue;
                    // The second Substring argument is just the length of the rest after the
                    // match, so this takes everything that follows oldValue.
                    sRes += text.Substring(index + oldValue.Length, text.Length - index - oldValue.Length);
                }
                else
                {
                    sRes = text;
                }

                return sRes;
            }
            catch (Exception x)
            {
                QPK.C(x, text, oldValue, newValue, sRes, index);
                throw;
            }
        }

        /// <summary>
        /// Rewrites a file name so it carries the destination extension and the marker of the
        /// selected scan type, built as PMJKeys.A on both sides of the type. With a selected type,
        /// each other non-empty type's marker is replaced once by the selected marker. With an
        /// empty selected Tag, each type's marker is instead collapsed to a single PMJKeys.A.
        /// Example with types T1 and T2 and T2 selected: a name holding the T1 marker before an old
        /// extension gets the T2 marker in its place and then the destination extension, and the
        /// final step finds the marker already in front of it.
        /// </summary>
        private string ConvertFileExt(string sFileNameOld)
        {
            string sCurType = null, sCurTypeWithExt = null;

            string[] aList = null;
            int t = -1;

            string sCur = null, sCurExt = null, sCurExt2 = null, sNew2 = null;

            try
            {
                // With no selected item this throws, since the as-cast yields null.
                sCurType = (comboBoxScanProjectType.SelectedItem as ComboBoxItem).Tag.ToString();

                if (false == string.IsNullOrEmpty(sCurType))
                {
                    sCurTypeWithExt = PMJKeys.A + sCurType + PMJKeys.A;

                    aList = scanTypes;

                    for (t = 0; t < aList.Length; ++t)
                    {
                        sCur = aList[t];

                        if (false == string.IsNullOrEmpty(sCur))
                        {
                            sCurExt = PMJKeys.A + sCur + PMJKeys.A;

                            // The selected type's own marker is skipped, so an existing copy of it
                            // is left in place. Only the first occurrence of each other marker is
                            // replaced.
                            if (string.Compare(sCurExt, sCurTypeWithExt, StringComparison.Ordinal) != 0)
                            {
                                sFileNameOld = UploadJobDialog.ReplaceFirst(sFileNameOld, sCurExt, sCurTypeWithExt);
                            }
                        }
                    }

                    // Path.ChangeExtension swaps the last extension, or appends one when the name
                    // has none.
                    sFileNameOld = System.IO.Path.ChangeExtension(sFileNameOld, PMJKeys.DynamicUIData_UploadJobDialog_DestinationFileExt);

                    // If the selected marker does not already sit directly before the extension,
                    // it is inserted in front of the final dot and extension of the name.
                    // Repeated calls therefore do not stack markers.
                    if (sFileNameOld.EndsWith("." + PMJKeys.DynamicUIData_UploadJobDialog_DestinationFileExt, StringComparison.Ordinal)
                        && false == sFileNameOld.EndsWith(sCurTypeWithExt + "." + PMJKeys.DynamicUIData_UploadJobDialog_DestinationFileExt, StringComparison.Ordinal))
                    {
                        sFileNameOld = sFileNameOld.Substring(0, sFileNameOld.Length - PMJKeys.DynamicUIData_UploadJobDialog_DestinationFileExt.Length - 1)
                            + sCurTypeWithExt + "." + PMJKeys.DynamicUIData_UploadJobDialog_DestinationFileExt;
                    }
                }
                else
                {
                    aList = scanTypes;

                    for (t = 0; t < aList.Length; ++t)
                    {
                        sCurExt2 = aList[t];

                        if (false == string.IsNullOrEmpty(sCurExt2))
                        {
                            sNew2 = PMJKeys.A + sCurExt2 + PMJKeys.A;

                            // With an empty selected type, each known marker is stripped down to
                            // one PMJKeys.A.
                            sFileNameOld = UploadJobDialog.ReplaceFirst(sFileNameOld, sNew2, PMJKeys.A);

                            // This sits inside the non-empty check, so when scanTypes holds no
                            // non-empty entry the extension is left unchanged in this branch.
                            sFileNameOld = System.IO.Path.ChangeExtension(sFileNameOld, PMJKeys.DynamicUIData_UploadJobDialog_DestinationFileExt);
                        }
                    }
                }

                return sFileNameOld;
            }
            catch (Exception x)
            {
                QPK.H(x, this, sFileNameOld, sCurType, sCurTypeWithExt, aList, t, sCur, sCurExt, sCurExt2, sNew2);
                throw;
            }
        }

        private void comboBoxScanProjectType_SelectedIndexChanged(System.Object sender, System.EventArgs e)
        {
            try
            {
                // updatingScanTypes is true while UpdateWhenTypeChanged rebuilds the list. The
                // SelectedIndexChanged event that rebuild raises therefore does not rewrite the
                // upload name midway.
                if (false == updatingScanTypes)
                {
                    textBoxUploaded.Text = ConvertFileExt(textBoxUploaded.Text);
                }
            }
            catch (Exception x)
            {
                QPK.B(x, this, sender, e);
                throw;
            }
        }
        #endregion

        /// <summary>
        /// Public static wrapper over UserTextInputValidator.IsValidFileName. buttonOk_Click passes
        /// it only the file-name part of a path, and errorMessage receives the text shown in the
        /// error box.
        /// </summary>
        public static bool ValidateFileName(string fileName, out string errorMessage)
        {
            // Assigning before the try lets the catch block pass errorMessage on. The compiler
            // would otherwise reject it as an unassigned out parameter.
            errorMessage = null;

            try
            {
                return UserTextInputValidator.IsValidFileName(fileName, out errorMessage);
            }
            catch (Exception x)
            {
                QPK.D(x, fileName, errorMessage);
                throw;
            }
        }

        /// <summary>
        /// Refresh list of this device tasks.
        /// </summary>
        private void UpdateWhenTypeChanged()
        {
            string[] aList = null;

            int i = -1;

            string sCur = null;

            DevComponents.DotNetBar.ComboBoxItem item = null;

            try
            {
                // The flag blocks comboBoxScanProjectType_SelectedIndexChanged while items are
                // cleared and re-added.
                updatingScanTypes = true;

                // Clearing drops the three designer items, so afterwards every entry is a
                // ComboBoxItem whose Tag holds its type string.
                comboBoxScanProjectType.Items.Clear();

                aList = scanTypes;

                for (i = 0; i < aList.Length; ++i)
                {
                    sCur = aList[i];

                    // Only types whose upper-cased form equals PMJKeys.DefaultScanType are listed,
                    // and they keep their original spelling in Text and Tag. A null entry fails
                    // here on ToUpper, and duplicate entries are each added.
                    if (sCur.ToUpper().Equals(PMJKeys.DefaultScanType))
                    {
                        item = new DevComponents.DotNetBar.ComboBoxItem();
                        item.Text = sCur;
                        item.Tag = sCur;

                        int tmpIndex = comboBoxScanProjectType.Items.Add(item);
                    }
                }

                // If no type matched, the list is empty and setting index 0 throws
                // ArgumentOutOfRangeException, which is rethrown out of the constructor.
                comboBoxScanProjectType.SelectedIndex = 0;

                updatingScanTypes = false;
            }
            catch (Exception x)
            {
                QPK.C(x, this, aList, i, sCur, item);
                throw;
            }
        }

        /// <summary>
        /// Releases the unmanaged resources used by the UploadJobDialog and optionally
        /// releases the managed resources.
        /// </summary>
        /// <param name="disposing">true to release both managed and unmanaged resources; false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Components are disposed only on an explicit Dispose call, not on the finalizer
                // path.
                if (disposing)
                {
                    if (this.components != null)
                        this.components.Dispose();
                }

                base.Dispose(disposing);
            }
            catch (Exception x)
            {
                QPK.D(x, this, disposing);
                throw;
            }
        }

        #region Designer
        /// <summary>
        /// Builds the designer layout: creates the controls, loads their text and placement from
        /// the form resources, and wires the click, check and selection handlers. It also gives OK
        /// and Cancel their dialog results and makes Cancel the form's CancelButton. It must run
        /// before any other member touches a control.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = null;

            try
            {
                resources = new System.ComponentModel.ComponentResourceManager(typeof(UploadJobDialog));

                this.buttonItem2 = new DevComponents.DotNetBar.ButtonItem();
                this.buttonOk = new DevComponents.DotNetBar.ButtonX();
                this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
                this.comboItemLocalSave = new DevComponents.Editors.ComboItem();
                this.comboItemUpload = new DevComponents.Editors.ComboItem();
                this.groupPanelLocalSave = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.comboBoxDestStorageLoc = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.labelX2 = new DevComponents.DotNetBar.LabelX();
                this.labelX1 = new DevComponents.DotNetBar.LabelX();
                this.textBoxLocalPath = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.comboBoxScanProjectType = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.comboItem1 = new DevComponents.Editors.ComboItem();
                this.comboItem2 = new DevComponents.Editors.ComboItem();
                this.comboItem3 = new DevComponents.Editors.ComboItem();
                this.labelX4 = new DevComponents.DotNetBar.LabelX();
                this.checkBoxLocalSave = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.checkBoxUpload = new DevComponents.DotNetBar.Controls.CheckBoxX();
                this.buttonChooseScanProject = new DevComponents.DotNetBar.ButtonX();
                this.groupPanelUpload = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.labelX3 = new DevComponents.DotNetBar.LabelX();
                this.textBoxUploaded = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.panelEx1 = new DevComponents.DotNetBar.PanelEx();
                this.groupPanelLocalSave.SuspendLayout();
                this.groupPanelUpload.SuspendLayout();
                this.panelEx1.SuspendLayout();
                this.SuspendLayout();
                // 
                // buttonItem2
                // 
                this.buttonItem2.ImagePaddingHorizontal = 8;
                this.buttonItem2.Name = "buttonItem2";
                this.buttonOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.buttonOk.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
                this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
                resources.ApplyResources(this.buttonOk, "ButtonOk");
                this.buttonOk.Name = "ButtonOk";
                this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
                // 
                // buttonCancel
                // 
                this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
                this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                resources.ApplyResources(this.buttonCancel, "ButtonCancel");
                this.buttonCancel.Name = "ButtonCancel";
                // 
                // comboItemLocalSave
                // 
                resources.ApplyResources(this.comboItemLocalSave, "ComboItemLocalSave");
                // 
                // comboItemUpload
                // 
                resources.ApplyResources(this.comboItemUpload, "ComboItemUpload");
                // 
                // groupPanelLocalSave
                // 
                this.groupPanelLocalSave.BackColor = System.Drawing.Color.Transparent;
                this.groupPanelLocalSave.CanvasColor = System.Drawing.Color.Transparent;
                this.groupPanelLocalSave.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.groupPanelLocalSave.Controls.Add(this.comboBoxDestStorageLoc);
                this.groupPanelLocalSave.Controls.Add(this.labelX2);
                this.groupPanelLocalSave.Controls.Add(this.labelX1);
                this.groupPanelLocalSave.Controls.Add(this.textBoxLocalPath);
                resources.ApplyResources(this.groupPanelLocalSave, "groupPanelLocalSave");
                this.groupPanelLocalSave.Name = "groupPanelLocalSave";
                this.groupPanelLocalSave.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.groupPanelLocalSave.Style.BackColorGradientAngle = 90;
                this.groupPanelLocalSave.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.groupPanelLocalSave.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanelLocalSave.Style.BorderBottomWidth = 1;
                this.groupPanelLocalSave.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.groupPanelLocalSave.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanelLocalSave.Style.BorderLeftWidth = 1;
                this.groupPanelLocalSave.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanelLocalSave.Style.BorderRightWidth = 1;
                this.groupPanelLocalSave.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanelLocalSave.Style.BorderTopWidth = 1;
                this.groupPanelLocalSave.Style.CornerDiameter = 8;
                this.groupPanelLocalSave.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                this.groupPanelLocalSave.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                this.groupPanelLocalSave.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.groupPanelLocalSave.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                // 
                // comboBoxDestStorageLoc
                // 
                this.comboBoxDestStorageLoc.DisplayMember = "Text";
                this.comboBoxDestStorageLoc.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
                this.comboBoxDestStorageLoc.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxDestStorageLoc.FormattingEnabled = true;
                resources.ApplyResources(this.comboBoxDestStorageLoc, "comboBoxExDestStorageLoc");
                this.comboBoxDestStorageLoc.Name = "comboBoxExDestStorageLoc";
                // 
                // labelX2
                // 
                resources.ApplyResources(this.labelX2, "LabelX2");
                this.labelX2.BackColor = System.Drawing.Color.Transparent;
                this.labelX2.Name = "LabelX2";
                // 
                // labelX1
                // 
                resources.ApplyResources(this.labelX1, "LabelX1");
                this.labelX1.BackColor = System.Drawing.Color.Transparent;
                this.labelX1.Name = "LabelX1";
                // 
                // textBoxLocalPath
                // 
                this.textBoxLocalPath.Border.Class = "TextBoxBorder";
                resources.ApplyResources(this.textBoxLocalPath, "textBoxLocalPath");
                this.textBoxLocalPath.Name = "textBoxLocalPath";
                this.textBoxLocalPath.WatermarkEnabled = false;
                // 
                // comboBoxScanProjectType
                // 
                this.comboBoxScanProjectType.DisplayMember = "Text";
                this.comboBoxScanProjectType.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
                this.comboBoxScanProjectType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
                this.comboBoxScanProjectType.FormattingEnabled = true;
                resources.ApplyResources(this.comboBoxScanProjectType, "comboBoxEx1ScanProjectType");
                this.comboBoxScanProjectType.Items.AddRange(new object[] {
            this.comboItem1,
            this.comboItem2,
            this.comboItem3});
                this.comboBoxScanProjectType.Name = "comboBoxEx1ScanProjectType";
                this.comboBoxScanProjectType.SelectedIndexChanged += new System.EventHandler(this.comboBoxScanProjectType_SelectedIndexChanged);
                // 
                // comboItem1
                // 
                resources.ApplyResources(this.comboItem1, "comboItem1");
                // 
                // comboItem2
                // 
                resources.ApplyResources(this.comboItem2, "comboItem2");
                // 
                // comboItem3
                // 
                resources.ApplyResources(this.comboItem3, "comboItem3");
                // 
                // labelX4
                // 
                this.labelX4.BackColor = System.Drawing.Color.Transparent;
                resources.ApplyResources(this.labelX4, "labelX4");
                this.labelX4.Name = "labelX4";
                // 
                // checkBoxLocalSave
                // 
                resources.ApplyResources(this.checkBoxLocalSave, "checkBoxUpload");
                this.checkBoxLocalSave.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                this.checkBoxLocalSave.Name = "checkBoxUpload";
                this.checkBoxLocalSave.CheckedChanged += new System.EventHandler(this.checkBoxLocalSave_CheckedChanged);
                // 
                // checkBoxUpload
                // 
                resources.ApplyResources(this.checkBoxUpload, "checkBoxLocalSave");
                this.checkBoxUpload.CheckBoxStyle = DevComponents.DotNetBar.eCheckBoxStyle.RadioButton;
                this.checkBoxUpload.Name = "checkBoxLocalSave";
                this.checkBoxUpload.CheckedChanged += new System.EventHandler(this.checkBoxUpload_CheckedChanged);
                // 
                // buttonChooseScanProject
                // 
                this.buttonChooseScanProject.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.buttonChooseScanProject.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
                resources.ApplyResources(this.buttonChooseScanProject, "buttonChooseScanProject");
                this.buttonChooseScanProject.Name = "buttonChooseScanProject";
                this.buttonChooseScanProject.Click += new System.EventHandler(this.buttonChooseScanProject_Click);
                // 
                // groupPanelUpload
                // 
                this.groupPanelUpload.BackColor = System.Drawing.Color.Transparent;
                this.groupPanelUpload.CanvasColor = System.Drawing.Color.Transparent;
                this.groupPanelUpload.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.groupPanelUpload.Controls.Add(this.comboBoxScanProjectType);
                this.groupPanelUpload.Controls.Add(this.labelX3);
                this.groupPanelUpload.Controls.Add(this.buttonChooseScanProject);
                this.groupPanelUpload.Controls.Add(this.labelX4);
                this.groupPanelUpload.Controls.Add(this.textBoxUploaded);
                resources.ApplyResources(this.groupPanelUpload, "groupPanelUpload");
                this.groupPanelUpload.Name = "groupPanelUpload";
                this.groupPanelUpload.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.groupPanelUpload.Style.BackColorGradientAngle = 90;
                this.groupPanelUpload.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.groupPanelUpload.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanelUpload.Style.BorderBottomWidth = 1;
                this.groupPanelUpload.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.groupPanelUpload.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanelUpload.Style.BorderLeftWidth = 1;
                this.groupPanelUpload.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanelUpload.Style.BorderRightWidth = 1;
                this.groupPanelUpload.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanelUpload.Style.BorderTopWidth = 1;
                this.groupPanelUpload.Style.CornerDiameter = 8;
                this.groupPanelUpload.Style.CornerType = DevComponents.DotNetBar.eCornerType.Square;
                this.groupPanelUpload.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                this.groupPanelUpload.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.groupPanelUpload.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                // 
                // labelX3
                // 
                resources.ApplyResources(this.labelX3, "labelX3");
                this.labelX3.BackColor = System.Drawing.Color.Transparent;
                this.labelX3.Name = "labelX3";
                // 
                // textBoxUploaded
                // 
                this.textBoxUploaded.Border.Class = "TextBoxBorder";
                resources.ApplyResources(this.textBoxUploaded, "textBoxUploaded");
                this.textBoxUploaded.Name = "textBoxUploaded";
                // 
                // panelEx1
                // 
                this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
                this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.panelEx1.Controls.Add(this.checkBoxLocalSave);
                this.panelEx1.Controls.Add(this.groupPanelUpload);
                this.panelEx1.Controls.Add(this.buttonOk);
                this.panelEx1.Controls.Add(this.checkBoxUpload);
                this.panelEx1.Controls.Add(this.buttonCancel);
                this.panelEx1.Controls.Add(this.groupPanelLocalSave);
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
                // UploadJobDialog
                // 
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.buttonCancel;
                this.ControlBox = false;
                this.Controls.Add(this.panelEx1);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "PMJ";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.groupPanelLocalSave.ResumeLayout(false);
                this.groupPanelLocalSave.PerformLayout();
                this.groupPanelUpload.ResumeLayout(false);
                this.groupPanelUpload.PerformLayout();
                this.panelEx1.ResumeLayout(false);
                this.panelEx1.PerformLayout();
                this.ResumeLayout(false);
            }
            catch (Exception x)
            {
                QPK.D(x, this, resources);
                throw;
            }
        }
        #endregion
    }
}
