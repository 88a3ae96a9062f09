namespace ScanMaster {
    using System;
    using System.Diagnostics.CodeAnalysis;
    using DevComponents.DotNetBar;
    using Ixtador.Forms;
    using ScanMasterDesigner.Framework;

    [SuppressMessage("Microsoft.Maintainability", "CA1506:AvoidExcessiveClassCoupling")]
    internal partial class NumberOfSidesDialogForm {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;

        private DevComponents.DotNetBar.Controls.GroupPanel groupPanel;

        private NumericTextBox numberOfSidesTextBox;

        private ButtonX cancelButton;

        private ButtonX okButton;

        private LabelX numberOfSidesLabel;

        private PanelEx mainPanel;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing) {
            try {
                if (disposing) {
                    if (this.components != null) {
                        this.components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception exception) {
                Logger.Log(exception, this, disposing);
                throw;
            }
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            try {
                System.ComponentModel.ComponentResourceManager ComponentResourceManager = new System.ComponentModel.ComponentResourceManager(typeof(NumberOfSidesDialogForm));
                this.okButton = new DevComponents.DotNetBar.ButtonX();
                this.numberOfSidesTextBox = new NumericTextBox();
                this.numberOfSidesLabel = new LabelX();
                this.cancelButton = new DevComponents.DotNetBar.ButtonX();
                this.groupPanel = new DevComponents.DotNetBar.Controls.GroupPanel();
                this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
                this.mainPanel = new DevComponents.DotNetBar.PanelEx();
                this.groupPanel.SuspendLayout();
                this.tableLayoutPanel.SuspendLayout();
                this.mainPanel.SuspendLayout();
                this.SuspendLayout();
                ////
                //// buttonOk
                ////
                this.okButton.AccessibleDescription = null;
                ComponentResourceManager.ApplyResources(this.okButton, "buttonOk");
                this.okButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.okButton.BackColor = System.Drawing.Color.Transparent;
                this.okButton.ColorTable = eButtonColor.Office2007WithBackground;
                this.okButton.CommandParameter = null;
                this.okButton.DialogResult = System.Windows.Forms.DialogResult.OK;
                this.okButton.Font = null;
                this.okButton.Name = "buttonOk";
                this.okButton.Click += this.OkButton_Click;
                //// 
                //// numberOfSidesTextBox
                //// 
                this.numberOfSidesTextBox.AccessibleDescription = null;
                this.numberOfSidesTextBox.AccessibleName = null;
                this.numberOfSidesTextBox.AllowEmptyText = false;
                this.numberOfSidesTextBox.AllowEqualToMaximumLimit = false;
                this.numberOfSidesTextBox.AllowEqualToMinimumLimit = false;
                this.numberOfSidesTextBox.AllowIntegersOnly = true;
                ComponentResourceManager.ApplyResources(this.numberOfSidesTextBox, "numberOfSidesTextBox");
                this.numberOfSidesTextBox.BackColor = System.Drawing.SystemColors.Window;
                this.numberOfSidesTextBox.BackgroundImage = null;
                this.numberOfSidesTextBox.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.numberOfSidesTextBox.ErrorMessageShowingDelay = 1000;
                this.numberOfSidesTextBox.MaximumAllowed = 0F;
                this.numberOfSidesTextBox.MinimumAllowed = 0F;
                this.numberOfSidesTextBox.Name = "numberOfSidesTextBox";
                this.numberOfSidesTextBox.NegativeNotAllowed = false;
                this.numberOfSidesTextBox.ShowErrorMessageAtTextChange = false;
                this.numberOfSidesTextBox.ShowScientificNotations = false;
                this.numberOfSidesTextBox.ShowWatermarkText = false;
                this.numberOfSidesTextBox.TextBoxBackgroundColor = System.Drawing.SystemColors.Window;
                this.numberOfSidesTextBox.TextBoxValue = 0F;
                this.numberOfSidesTextBox.TextFormat = "N1";
                this.numberOfSidesTextBox.Tooltip = "";
                this.numberOfSidesTextBox.WatermarkText = "";
                this.numberOfSidesTextBox.ZeroNotAllowed = false;
                this.numberOfSidesTextBox.TextChanged += this.NumberOfSidesTextBox_TextChanged;
                //// 
                //// numberOfSidesLabel
                //// 
                this.numberOfSidesLabel.AccessibleDescription = null;
                this.numberOfSidesLabel.AccessibleName = null;
                ComponentResourceManager.ApplyResources(this.numberOfSidesLabel, "cza");
                this.numberOfSidesLabel.BackgroundImage = null;
                this.numberOfSidesLabel.CommandParameter = null;
                this.numberOfSidesLabel.Font = null;
                this.numberOfSidesLabel.Name = "cza";
                ////
                //// buttonCancel
                ////
                this.cancelButton.AccessibleDescription = null;
                ComponentResourceManager.ApplyResources(this.cancelButton, "buttonCancel");
                this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.cancelButton.BackColor = System.Drawing.Color.Transparent;
                this.cancelButton.ColorTable = eButtonColor.Office2007WithBackground;
                this.cancelButton.CommandParameter = null;
                this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.cancelButton.Font = null;
                this.cancelButton.Name = "buttonCancel";
                this.cancelButton.Click += this.CancelButton_Click;
                ////
                //// groupPanel1
                ////
                this.groupPanel.AccessibleDescription = null;
                this.groupPanel.AccessibleName = null;
                ComponentResourceManager.ApplyResources(this.groupPanel, "groupPanel1");
                this.groupPanel.BackColor = System.Drawing.Color.Transparent;
                this.groupPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.groupPanel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
                this.groupPanel.Controls.Add(this.tableLayoutPanel);
                this.groupPanel.Font = null;
                this.groupPanel.Name = "groupPanel1";
                this.groupPanel.Style.BackColor2SchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.groupPanel.Style.BackColorGradientAngle = 90;
                this.groupPanel.Style.BackColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.groupPanel.Style.BorderBottom = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel.Style.BorderBottomWidth = 1;
                this.groupPanel.Style.BorderColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.groupPanel.Style.BorderLeft = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel.Style.BorderLeftWidth = 1;
                this.groupPanel.Style.BorderRight = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel.Style.BorderRightWidth = 1;
                this.groupPanel.Style.BorderTop = DevComponents.DotNetBar.eStyleBorderType.Solid;
                this.groupPanel.Style.BorderTopWidth = 1;
                this.groupPanel.Style.CornerDiameter = 4;
                this.groupPanel.Style.CornerType = DevComponents.DotNetBar.eCornerType.Rounded;
                this.groupPanel.Style.TextAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                this.groupPanel.Style.TextColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.groupPanel.Style.TextLineAlignment = DevComponents.DotNetBar.eStyleTextAlignment.Center;
                ////
                //// tableLayoutPanel1
                ////
                this.tableLayoutPanel.AccessibleDescription = null;
                this.tableLayoutPanel.AccessibleName = null;
                ComponentResourceManager.ApplyResources(this.tableLayoutPanel, "tableLayoutPanel1");
                this.tableLayoutPanel.BackgroundImage = null;
                this.tableLayoutPanel.Controls.Add(this.numberOfSidesLabel, 0, 0);
                this.tableLayoutPanel.Controls.Add(this.numberOfSidesTextBox, 1, 0);
                this.tableLayoutPanel.Font = null;
                this.tableLayoutPanel.Name = "tableLayoutPanel1";
                ////
                //// panelEx1
                ////
                this.mainPanel.AccessibleDescription = null;
                this.mainPanel.AccessibleName = null;
                ComponentResourceManager.ApplyResources(this.mainPanel, "panelEx1");
                this.mainPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.mainPanel.ColorSchemeStyle = eDotNetBarStyle.Office2007;
                this.mainPanel.Controls.Add(this.groupPanel);
                this.mainPanel.Controls.Add(this.okButton);
                this.mainPanel.Controls.Add(this.cancelButton);
                this.mainPanel.Font = null;
                this.mainPanel.Name = "panelEx1";
                this.mainPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
                this.mainPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.mainPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.mainPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
                this.mainPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.mainPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.mainPanel.Style.GradientAngle = 90;
                ////
                //// NumberOfSidesDialogForm
                ////
                this.AcceptButton = this.okButton;
                this.AccessibleDescription = null;
                this.AccessibleName = null;
                ComponentResourceManager.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
                this.BackgroundImage = null;
                this.CancelButton = this.cancelButton;
                this.ControlBox = false;
                this.Controls.Add(this.mainPanel);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
                this.Icon = null;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "NumberOfSidesDialogForm";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.MouseUp += this.NumberOfSidesDialogForm_MouseUp;
                this.groupPanel.ResumeLayout(false);
                this.tableLayoutPanel.ResumeLayout(false);
                this.tableLayoutPanel.PerformLayout();
                this.mainPanel.ResumeLayout(false);
                this.ResumeLayout(false);
            }
            catch (Exception exception) {
                Logger.Log(exception, this);
                throw;
            }
        }
        #endregion
    }
}
