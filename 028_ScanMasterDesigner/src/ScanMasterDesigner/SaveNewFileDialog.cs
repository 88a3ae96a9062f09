/*
 * Modal prompt for a file name. The constructor fills the text box with a suggested name and
 * selects it. The OK handler accepts any non-empty text into ResultText and closes with
 * DialogResult.OK, while empty text shows an error and keeps the dialog open.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar.Rendering;
using System.ComponentModel;
using System.Globalization;
using DevComponents.DotNetBar;
using ScanMasterDesigner;
using DevComponents.DotNetBar.Controls;
using Ixtador.Framework;

namespace ScanMasterDesigner
{
    class SaveNewFileDialog : Office2007Form
    {
        private string _resultText;
        private IContainer components = null;
        private TextBoxX _nameTextBox;
        private ButtonX _okButton;
        private ButtonX _cancelButton;
        private PanelEx panelEx1;
        private LabelX labelX1;

        /// <summary>
        /// Null until OK accepts a name; after Cancel it stays null.
        /// </summary>
        public string ResultText
        {
            get
            {
                try
                {
                    return _resultText;
                }
                catch (Exception exception)
                {
                    ExceptionLogging.TraceExceptionAndSave(exception, this);
                    throw;
                }
            }
        }

        public SaveNewFileDialog(string fileName)
        {
            // InitializeComponent never assigns components, so it stays null and Dispose skips it.
            components = null;

            InitializeComponent();

            _nameTextBox.Text = fileName;
            _nameTextBox.SelectAll();
        }

        private void _okButton_Click(object sender, EventArgs e)
        {
            bool isValidName = false;
            MessageBoxOptions options = 0;
            try
            {
                // Only empty text is refused; a name made only of spaces passes and is returned
                // exactly as typed.
                isValidName = !string.IsNullOrEmpty(_nameTextBox.Text);
                if (isValidName)
                {
                    _resultText = _nameTextBox.Text;
                    DialogResult = DialogResult.OK;
                }
                else
                {
                    // Right-to-left UI cultures get right-aligned, RTL-reading message boxes;
                    // other cultures get no options.
                    options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading : 0;
                    MessageBox.Show(LocalizingResources.ErrorMsg_General_FileNameEmpty,
                        ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Hand,
                        MessageBoxDefaultButton.Button1, options);
                }
            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, sender, e, isValidName, options);
                throw;
            }
        }

        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Builds the controls and applies localized layout and text from the form's resources,
        /// keyed by control name. It wires Enter to the OK button and Esc to Cancel, whose
        /// DialogResult closes the form.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = null;
            try
            {
                resources = new System.ComponentModel.ComponentResourceManager(typeof(SaveNewFileDialog));

                this._nameTextBox = new DevComponents.DotNetBar.Controls.TextBoxX();
                this._okButton = new DevComponents.DotNetBar.ButtonX();
                this._cancelButton = new DevComponents.DotNetBar.ButtonX();
                panelEx1 = new DevComponents.DotNetBar.PanelEx();
                labelX1 = new LabelX();
                this.panelEx1.SuspendLayout();
                this.SuspendLayout();
            
                this._nameTextBox.Border.Class = "TextBoxBorder";
                resources.ApplyResources(this._nameTextBox, "_nameTextBox");
                this._nameTextBox.Name = "_nameTextBox";
            
                this._okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this._okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007;
                resources.ApplyResources(this._okButton, "_okButton");
                this._okButton.Name = "_okButton";
                this._okButton.Click += new System.EventHandler(this._okButton_Click);
            
                this._cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this._cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007;
                this._cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                resources.ApplyResources(this._cancelButton, "_cancelButton");
                this._cancelButton.Name = "_cancelButton";
            
                this.panelEx1.CanvasColor = System.Drawing.SystemColors.Control;
                this.panelEx1.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.VS2005;
                this.panelEx1.Controls.Add(this.labelX1);
                this.panelEx1.Controls.Add(this._okButton);
                this.panelEx1.Controls.Add(this._cancelButton);
                this.panelEx1.Controls.Add(this._nameTextBox);
                resources.ApplyResources(this.panelEx1, "panelEx1");
                this.panelEx1.Name = "panelEx1";
                this.panelEx1.Style.Alignment = System.Drawing.StringAlignment.Center;
                this.panelEx1.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.panelEx1.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.panelEx1.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
                this.panelEx1.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.BarDockedBorder;
                this.panelEx1.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.panelEx1.Style.GradientAngle = 90;
            
                resources.ApplyResources(this.labelX1, "labelX1");
                this.labelX1.Name = "labelX1";
            
                this.AcceptButton = this._okButton;
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this._cancelButton;
                this.ControlBox = false;
                this.Controls.Add(this.panelEx1);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "SaveNewFileDialog";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.panelEx1.ResumeLayout(false);
                this.panelEx1.PerformLayout();
                this.ResumeLayout(false);
            }
            catch (Exception exception)
            {
                ExceptionLogging.TraceExceptionAndSave(exception, this, resources);
                throw;
            }
        }
    }
}
