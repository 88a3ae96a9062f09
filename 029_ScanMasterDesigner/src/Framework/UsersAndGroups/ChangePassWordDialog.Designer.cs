using System;
using System.Windows.Forms;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    partial class ChangePasswordDialog
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx mPanel;
        private DevComponents.DotNetBar.Controls.TextBoxX mTxtConfirmPassword;
        private DevComponents.DotNetBar.Controls.TextBoxX mTxtPassword;
        private DevComponents.DotNetBar.Controls.TextBoxX mTxtCurrentPassword;
        private DevComponents.DotNetBar.LabelX mLblConfirmPassword;
        private DevComponents.DotNetBar.LabelX mLblNewPassword;
        private DevComponents.DotNetBar.LabelX mLblCurrentPassword;
        private DevComponents.DotNetBar.LabelX mLblUserName;
        private DevComponents.DotNetBar.ButtonX mBtnCancel;
        private DevComponents.DotNetBar.ButtonX mBtnOk;
        private System.Windows.Forms.ErrorProvider mPswdErrorProvider;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (this.components != null)
                    {
                        this.components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, disposing);
                throw;
            }
        }

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePasswordDialog));
                this.mPanel = new DevComponents.DotNetBar.PanelEx();
                this.mBtnCancel = new DevComponents.DotNetBar.ButtonX();
                this.mBtnOk = new DevComponents.DotNetBar.ButtonX();
                this.mTxtConfirmPassword = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.mTxtPassword = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.mTxtCurrentPassword = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.mLblConfirmPassword = new DevComponents.DotNetBar.LabelX();
                this.mLblNewPassword = new DevComponents.DotNetBar.LabelX();
                this.mLblCurrentPassword = new DevComponents.DotNetBar.LabelX();
                this.mLblUserName = new DevComponents.DotNetBar.LabelX();
                this.mPswdErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
                this.mPanel.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.mPswdErrorProvider)).BeginInit();
                this.SuspendLayout();
                // 
                // mPanel
                // 
                this.mPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.mPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.mPanel.Controls.Add(this.mBtnCancel);
                this.mPanel.Controls.Add(this.mBtnOk);
                this.mPanel.Controls.Add(this.mTxtConfirmPassword);
                this.mPanel.Controls.Add(this.mTxtPassword);
                this.mPanel.Controls.Add(this.mTxtCurrentPassword);
                this.mPanel.Controls.Add(this.mLblConfirmPassword);
                this.mPanel.Controls.Add(this.mLblNewPassword);
                this.mPanel.Controls.Add(this.mLblCurrentPassword);
                this.mPanel.Controls.Add(this.mLblUserName);
                resources.ApplyResources(this.mPanel, "mPanel");
                this.mPanel.Name = "mPanel";
                this.mPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
                this.mPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.mPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.mPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
                this.mPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.mPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.mPanel.Style.GradientAngle = 90;
                // 
                // mBtnCancel
                // 
                this.mBtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.mBtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.mBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                resources.ApplyResources(this.mBtnCancel, "mBtnCancel");
                this.mBtnCancel.Name = "mBtnCancel";
                this.mBtnCancel.Click += new System.EventHandler(this.pCancel_Click);
                // 
                // mBtnOk
                // 
                this.mBtnOk.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.mBtnOk.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                resources.ApplyResources(this.mBtnOk, "mBtnOk");
                this.mBtnOk.Name = "mBtnOk";
                this.mBtnOk.Click += new System.EventHandler(this.pBtnOk_Click);
                // 
                // mTxtConfirmPassword
                // 
                this.mTxtConfirmPassword.Border.Class = "TextBoxBorder";
                resources.ApplyResources(this.mTxtConfirmPassword, "mTxtConfirmPassword");
                this.mTxtConfirmPassword.Name = "mTxtConfirmPassword";
                this.mTxtConfirmPassword.TextChanged += new System.EventHandler(this.pTextPasswordChanged_TextChanged);
                // 
                // mTxtPassword
                // 
                this.mTxtPassword.Border.Class = "TextBoxBorder";
                resources.ApplyResources(this.mTxtPassword, "mTxtPassword");
                this.mTxtPassword.Name = "mTxtPassword";
                this.mTxtPassword.TextChanged += new System.EventHandler(this.pTextPasswordChanged_TextChanged);
                // 
                // mTxtCurrentPassword
                // 
                this.mTxtCurrentPassword.Border.Class = "TextBoxBorder";
                resources.ApplyResources(this.mTxtCurrentPassword, "mTxtCurrentPassword");
                this.mTxtCurrentPassword.Name = "mTxtCurrentPassword";
                this.mTxtCurrentPassword.TextChanged += new System.EventHandler(this.pTextPasswordChanged_TextChanged);
                // 
                // mLblConfirmPassword
                // 
                resources.ApplyResources(this.mLblConfirmPassword, "mLblConfirmPassword");
                this.mLblConfirmPassword.Name = "mLblConfirmPassword";
                // 
                // mLblNewPassword
                // 
                resources.ApplyResources(this.mLblNewPassword, "mLblNewPassword");
                this.mLblNewPassword.Name = "mLblNewPassword";
                // 
                // mLblCurrentPassword
                // 
                resources.ApplyResources(this.mLblCurrentPassword, "mLblCurrentPassword");
                this.mLblCurrentPassword.Name = "mLblCurrentPassword";
                // 
                // mLblUserName
                // 
                resources.ApplyResources(this.mLblUserName, "mLblUserName");
                this.mLblUserName.Name = "mLblUserName";
                // 
                // mPswdErrorProvider
                // 
                this.mPswdErrorProvider.ContainerControl = this;
                // 
                // ChangePasswordDialog
                // 
                this.AcceptButton = this.mBtnOk;
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.mBtnCancel;
                this.Controls.Add(this.mPanel);
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "ChangePasswordDialog";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.mPanel.ResumeLayout(false);
                this.mPanel.PerformLayout();
                ((System.ComponentModel.ISupportInitialize)(this.mPswdErrorProvider)).EndInit();
                this.ResumeLayout(false);
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this);
                throw;
            }
        }
    }
}
