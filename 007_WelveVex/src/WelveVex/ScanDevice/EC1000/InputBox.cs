/*
 * Modal dialog that collects either a file name or a language. The mode passed to the constructor
 * decides which input is visible: a free text box for XmlFileUpload and None, or a drop-down of
 * specific culture names for SelectLanguage. OK_Click checks the input for the current mode and
 * sets DialogResult to OK, which closes the dialog, only once the input passes. Result then reads
 * the value back according to the same mode. In file mode the dialog also asks whether to
 * overwrite an existing device file and exposes the answer through OverWriteFiles.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;

namespace WelveVex.ScanDevice.EC1000
{
    internal class InputBox : Form
    {
        /// <summary>
        /// Set only by the four-argument constructor; OK_Click uses it in file mode to check
        /// whether the device file already exists.
        /// </summary>
        private OnlineKeyboard onlineKeyboard;
        private InputBoxMode _boxType;
        private bool overWrite;
        private System.ComponentModel.IContainer components = null;

        public InputBox(InputBoxMode boxType, string title, string info, OnlineKeyboard onlineKeyboard)
            : this(boxType, title, info)
        {
            this.onlineKeyboard = onlineKeyboard;
        }

        public InputBox(InputBoxMode boxType, string title, string info)
        {
            InitializeComponent();

            _lblInfo.Text = info;
            this.Text = title;

            _boxType = boxType;

            // Must run after InitializeComponent, since it toggles and fills the controls created
            // there.
            showComboBoxesIfNecessary();
        }

        /// <summary>
        /// True when the user confirmed overwriting an existing file; OK_Click sets it before
        /// closing in file mode.
        /// </summary>
        public bool OverWriteFiles
        {
            get
            {
                return overWrite;
            }
            set
            {
                overWrite = value;
            }
        }

        public string Result
        {
            get
            {
                {
                    // Read after the dialog closes. For example, in SelectLanguage mode with
                    // English (en-US) chosen this returns en-US, and with nothing chosen it
                    // returns an empty string.
                    switch (_boxType)
                    {
                        case InputBoxMode.XmlFileUpload:
                            return _inputTB.Text;
                        case InputBoxMode.SelectLanguage:
                            {
                                if (_availableLanguages.SelectedItem != null && _availableLanguages.SelectedItem is BootDownloadingInput)
                                    return (_availableLanguages.SelectedItem as BootDownloadingInput).SpecName;

                                return string.Empty;
                            }
                        default:
                            return string.Empty;
                    }
                }
            }
        }

        private void showComboBoxesIfNecessary()
        {
            switch (_boxType)
            {
                case InputBoxMode.None:
                case InputBoxMode.XmlFileUpload:
                    _inputTB.Visible = true;
                    _availableLanguages.Visible = false;
                    break;
                case InputBoxMode.SelectLanguage:
                    _inputTB.Visible = false;
                    _availableLanguages.Visible = true;
                    var bootDownloadingInputs = new List<BootDownloadingInput>();

                    // Add available languages
                    foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
                    {
                        string specName = string.Empty;
                        try
                        {
                            // CreateSpecificCulture turns a neutral culture into a specific one,
                            // for example en becomes en-US, so each entry carries a specific name.
                            // Cultures it rejects are skipped.
                            specName = CultureInfo.CreateSpecificCulture(ci.Name).Name;
                        }
                        catch (ArgumentException)
                        {
                            // The name is not supported.
                            continue;
                        }

                        // The label combines the display name and the specific name. Several
                        // cultures can map to the same specific name, so entries may share a
                        // SpecName.
                        var input = new BootDownloadingInput(string.Format(CultureInfo.InvariantCulture, "{0} ({1})", ci.DisplayName, specName), specName);
                        bootDownloadingInputs.Add(input);
                    }

                    // Items are added to the drop-down sorted by their display label.
                    foreach(var input in bootDownloadingInputs.OrderBy(i => i.DisplayName))
                    {
                        var index = _availableLanguages.Items.Add(input);
                    }

                    break;
            }
        }

        private void OK_Click(object sender, EventArgs e)
        {
            switch (_boxType)
            {
                case InputBoxMode.XmlFileUpload:
                    // Nested if: the else below belongs to this file-name check, so an invalid
                    // name shows an error and keeps the dialog open.
                    if (FileUtilities.isFileNameValid(_inputTB.Text))
                        if (!onlineKeyboard.checkIfDeviceFileExist(System.IO.Path.ChangeExtension(_inputTB.Text, Constants.xmlFileExtention)))
                        {
                            OverWriteFiles = false;
                            // Assigning DialogResult on a modal form closes it.
                            DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            var options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
                            // Answering No leaves the dialog open with OverWriteFiles unchanged.
                            if (MessageBox.Show(Properties.Resources.ErrorMsg_General_FileAlreadyExisting, Properties.Resources.MsgBoxTitle_ConfigurationEditor, MessageBoxButtons.YesNo, MessageBoxIcon.Question,
                    MessageBoxDefaultButton.Button2, options) == DialogResult.Yes)
                            {
                                OverWriteFiles = true;
                                DialogResult = DialogResult.OK;
                            }
                        }
                    else
                    {
                        var options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
                        MessageBox.Show(Properties.Resources.ErrorMsg_General_ProvideValidFileName, Properties.Resources.MsgBoxTitle_ConfigurationEditor, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, options).ToString();
                    }
                    break;
                case InputBoxMode.SelectLanguage:
                    {
                        // A language must be picked; otherwise a message is shown and the dialog
                        // stays open.
                        if (_availableLanguages.SelectedItem != null)
                        {
                            DialogResult = DialogResult.OK;
                        }
                        else
                        {
                            var options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;
                            MessageBox.Show(Properties.Resources.ErrorMsg_General_ProvideAValidCultureName, 
                                Properties.Resources.MsgBoxTitle_ConfigurationEditor, MessageBoxButtons.OK, 
                                MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, options);
                        }

                        break;
                    }
                // None mode accepts any input.
                case InputBoxMode.None:
                    DialogResult = DialogResult.OK;
                    break;
            }
        }

        /// <summary>
        /// The Cancel button also has DialogResult.Cancel set in InitializeComponent.
        /// </summary>
        private void Cancel_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Returns true when the name matches, ignoring case, the specific name of some available
        /// culture; for example, en-us matches en-US. Null or empty input returns false, and
        /// cultures that throw are skipped.
        /// </summary>
        private static bool isCultureValid(string cultureName)
        {
            if (!string.IsNullOrEmpty(cultureName))
            {
                foreach (CultureInfo ci in CultureInfo.GetCultures(CultureTypes.AllCultures))
                {
                    string cultureSpecName = string.Empty;

                    try
                    {
                        cultureSpecName = CultureInfo.CreateSpecificCulture(ci.Name).Name;

                        if (string.Compare(cultureName, cultureSpecName, StringComparison.OrdinalIgnoreCase) == 0)
                            return true;
                    }
                    catch (ArgumentException)
                    {
                        // The name is not supported.
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
            }

            return false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Layout and texts come from resources. AcceptButton and CancelButton map Enter to
        /// OK_Click and Escape to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(InputBox));
            this._lblInfo = new System.Windows.Forms.Label();
            this._inputTB = new System.Windows.Forms.TextBox();
            this._btnOK = new System.Windows.Forms.Button();
            this._btnCancel = new System.Windows.Forms.Button();
            this._availableLanguages = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // _label1
            // 
            resources.ApplyResources(this._lblInfo, "_label1");
            this._lblInfo.Name = "_label1";
            // 
            // _TB1
            // 
            resources.ApplyResources(this._inputTB, "_TB1");
            this._inputTB.Name = "_TB1";
            // 
            // _btnOK
            // 
            resources.ApplyResources(this._btnOK, "_btnOK");
            this._btnOK.Name = "_btnOK";
            this._btnOK.UseVisualStyleBackColor = true;
            this._btnOK.Click += new System.EventHandler(this.OK_Click);
            // 
            // _btnCancel
            // 
            this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this._btnCancel, "_btnCancel");
            this._btnCancel.Name = "_btnCancel";
            this._btnCancel.UseVisualStyleBackColor = true;
            this._btnCancel.Click += new System.EventHandler(this.Cancel_Click);
            // 
            // cbLanguage
            // 
            this._availableLanguages.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this._availableLanguages.FormattingEnabled = true;
            resources.ApplyResources(this._availableLanguages, "cbLanguage");
            this._availableLanguages.Name = "cbLanguage";
            // 
            // InputBox
            // 
            this.AcceptButton = this._btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._btnCancel;
            this.Controls.Add(this._availableLanguages);
            this.Controls.Add(this._btnCancel);
            this.Controls.Add(this._btnOK);
            this.Controls.Add(this._inputTB);
            this.Controls.Add(this._lblInfo);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "InputBox";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label _lblInfo;
        private System.Windows.Forms.TextBox _inputTB;
        private System.Windows.Forms.Button _btnOK;
        private System.Windows.Forms.Button _btnCancel;
        private System.Windows.Forms.ComboBox _availableLanguages;

        /// <summary>
        /// Drop-down item that pairs the label shown to the user with the specific culture name
        /// that Result returns.
        /// </summary>
        private class BootDownloadingInput
        {
            public BootDownloadingInput(string displayName, string specName)
            {
                DisplayName = displayName;
                SpecName = specName;
            }

            public string SpecName { get; private set; }
            public string DisplayName { get; private set; }

            /// <summary>
            /// The drop-down shows each item through ToString, which falls back to a resource text
            /// when the label is empty.
            /// </summary>
            public override string ToString()
            {
                if (string.IsNullOrEmpty(DisplayName))
                    return Properties.Resources.InputBox_UnknownLanguage;
                else
                    return DisplayName;
            }
        }
    }
}
