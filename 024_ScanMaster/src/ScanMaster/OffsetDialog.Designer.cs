namespace ScanMaster
{
    using System;
    using System.Diagnostics.CodeAnalysis;
    using Ixtador.Forms;
    using ScanMasterDesigner.Framework;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal partial class OffsetDialog
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Widget that contains the ok button.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX okButton;

        /// <summary>
        /// Widget that contains the cancel button.
        /// </summary>
        private DevComponents.DotNetBar.ButtonX cancelButton;

        /// <summary>
        /// Widget that contains the offset value.
        /// </summary>
        private NumericTextBox offsetTextBox;

        /// <summary>
        /// Holds the panel widget.
        /// </summary>
        private DevComponents.DotNetBar.PanelEx mainPanel;

        /// <summary>
        /// Holds the label widget.
        /// </summary>
        private DevComponents.DotNetBar.LabelX offsetLabel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                // Managed components are released only when disposing is true. A call from the
                // finalizer path skips them.
                if (disposing)
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                }

                // The base class is always called, whatever the value of disposing, so the form's
                // own handle and controls are released as well.
                base.Dispose(disposing);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                System.ComponentModel.ComponentResourceManager ComponentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(OffsetDialog));
                this.okButton = new DevComponents.DotNetBar.ButtonX();
                this.cancelButton = new DevComponents.DotNetBar.ButtonX();
                this.offsetTextBox = new NumericTextBox();
                this.mainPanel = new DevComponents.DotNetBar.PanelEx();
                this.offsetLabel = new DevComponents.DotNetBar.LabelX();
                this.mainPanel.SuspendLayout();
                this.SuspendLayout();

                ////
                //// buttonOk
                ////
                this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.okButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
                ComponentResourceManager.ApplyResources(this.okButton, "buttonOk");
                this.okButton.Name = "buttonOk";
                this.okButton.Click += new System.EventHandler(this.OkButton_Click);

                ////
                //// buttonCancel
                ////
                this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.Office2007WithBackground;
                this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                ComponentResourceManager.ApplyResources(this.cancelButton, "buttonCancel");
                this.cancelButton.Name = "buttonCancel";
                this.cancelButton.Click += new System.EventHandler(this.CancelButton_Click);

                ////
                //// textBoxOffsetValue
                ////
                this.offsetTextBox.AllowEmptyText = false;
                this.offsetTextBox.AllowEqualToMaximumLimit = false;
                this.offsetTextBox.AllowEqualToMinimumLimit = false;
                this.offsetTextBox.AllowIntegersOnly = false;
                this.offsetTextBox.BackColor = System.Drawing.SystemColors.Window;
                this.offsetTextBox.ErrorMessageShowingDelay = 1000;
                ComponentResourceManager.ApplyResources(this.offsetTextBox, "textBoxOffsetValue");
                this.offsetTextBox.MaximumAllowed = 0F;
                this.offsetTextBox.MinimumAllowed = 0F;
                this.offsetTextBox.Name = "textBoxOffsetValue";
                this.offsetTextBox.NegativeNotAllowed = false;
                this.offsetTextBox.ShowErrorMessageAtTextChange = false;
                this.offsetTextBox.ShowScientificNotations = false;
                this.offsetTextBox.ShowWatermarkText = false;
                this.offsetTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.offsetTextBox.TextBoxValue = 0F;
                this.offsetTextBox.TextFormat = "N3";
                this.offsetTextBox.Tooltip = "";
                this.offsetTextBox.UseDefaultTabOrder = false;
                this.offsetTextBox.WatermarkText = "";
                this.offsetTextBox.ZeroNotAllowed = false;
                this.offsetTextBox.TextChanged += new System.EventHandler(this.OffsetTextBox_TextChanged);

                ////
                //// panelEx1
                ////
                this.mainPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.mainPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.mainPanel.Controls.Add(this.offsetLabel);
                this.mainPanel.Controls.Add(this.offsetTextBox);
                this.mainPanel.Controls.Add(this.okButton);
                this.mainPanel.Controls.Add(this.cancelButton);
                ComponentResourceManager.ApplyResources(this.mainPanel, "panelEx1");
                this.mainPanel.Name = "panelEx1";
                this.mainPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
                this.mainPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.mainPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.mainPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
                this.mainPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.mainPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.mainPanel.Style.GradientAngle = 90;

                ////
                //// labelX
                ////
                ComponentResourceManager.ApplyResources(this.offsetLabel, "lArNBLx");
                this.offsetLabel.Name = "lArNBLx";

                ////
                //// OffsetDialog
                ////
                this.AcceptButton = this.okButton;
                ComponentResourceManager.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
                this.CancelButton = this.cancelButton;
                this.ControlBox = false;
                this.Controls.Add(this.mainPanel);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "OffsetDialog";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.mainPanel.ResumeLayout(false);
                this.mainPanel.PerformLayout();
                this.ResumeLayout(false);
            }
            catch (Exception exception)
            {
                Logger.Log(exception, this);
                throw;
            }
        }
    }
}
