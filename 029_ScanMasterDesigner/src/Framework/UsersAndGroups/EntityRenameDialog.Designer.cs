using System;
using System.Windows.Forms;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    partial class EntityRenameDialog
    {
        private System.ComponentModel.IContainer components;
        private DevComponents.DotNetBar.PanelEx mPanel;
        private DevComponents.DotNetBar.ButtonX mBtnCancel;
        private DevComponents.DotNetBar.ButtonX mBtnOK;
        private DevComponents.DotNetBar.LabelX mLblEntityName;
        private DevComponents.DotNetBar.Controls.TextBoxX mTxtEntityName;
        private System.Windows.Forms.ErrorProvider mErrorProvider;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">True if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing && this.components != null)
                {
                    this.components.Dispose();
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
            System.ComponentModel.ComponentResourceManager resources = null;
            try
            {
                this.components = new System.ComponentModel.Container();
                resources = new System.ComponentModel.ComponentResourceManager(typeof(EntityRenameDialog));
                this.mPanel = new DevComponents.DotNetBar.PanelEx();
                this.mBtnCancel = new DevComponents.DotNetBar.ButtonX();
                this.mBtnOK = new DevComponents.DotNetBar.ButtonX();
                this.mLblEntityName = new DevComponents.DotNetBar.LabelX();
                this.mTxtEntityName = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.mErrorProvider = new System.Windows.Forms.ErrorProvider(this.components);
                this.mPanel.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).BeginInit();
                this.SuspendLayout();
                // 
                // mPanel
                // 
                resources.ApplyResources(this.mPanel, "mPanel");
                this.mPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.mPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.mPanel.Controls.Add(this.mBtnCancel);
                this.mPanel.Controls.Add(this.mBtnOK);
                this.mPanel.Controls.Add(this.mLblEntityName);
                this.mPanel.Controls.Add(this.mTxtEntityName);
                this.mErrorProvider.SetError(this.mPanel, resources.GetString("mPanel.Error"));
                this.mErrorProvider.SetIconAlignment(this.mPanel, (System.Windows.Forms.ErrorIconAlignment)resources.GetObject("mPanel.IconAlignment"));
                this.mErrorProvider.SetIconPadding(this.mPanel, (int)resources.GetObject("mPanel.IconPadding"));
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
                resources.ApplyResources(this.mBtnCancel, "mBtnCancel");
                this.mBtnCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.mBtnCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.mBtnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.mErrorProvider.SetError(this.mBtnCancel, resources.GetString("mBtnCancel.Error"));
                this.mErrorProvider.SetIconAlignment(this.mBtnCancel, (System.Windows.Forms.ErrorIconAlignment)resources.GetObject("mBtnCancel.IconAlignment"));
                this.mErrorProvider.SetIconPadding(this.mBtnCancel, (int)resources.GetObject("mBtnCancel.IconPadding"));
                this.mBtnCancel.Name = "mBtnCancel";
                this.mBtnCancel.Click += new System.EventHandler(this.pBtnCancel_Click);
                // 
                // mBtnOK
                // 
                resources.ApplyResources(this.mBtnOK, "mBtnOK");
                this.mBtnOK.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                this.mBtnOK.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.mErrorProvider.SetError(this.mBtnOK, resources.GetString("mBtnOK.Error"));
                this.mErrorProvider.SetIconAlignment(this.mBtnOK, (System.Windows.Forms.ErrorIconAlignment)resources.GetObject("mBtnOK.IconAlignment"));
                this.mErrorProvider.SetIconPadding(this.mBtnOK, (int)resources.GetObject("mBtnOK.IconPadding"));
                this.mBtnOK.Name = "mBtnOK";
                this.mBtnOK.Click += new System.EventHandler(this.pBtnOk_Click);
                // 
                // mLblEntityName
                // 
                resources.ApplyResources(this.mLblEntityName, "mLblEntityName");
                this.mErrorProvider.SetError(this.mLblEntityName, resources.GetString("mLblEntityName.Error"));
                this.mErrorProvider.SetIconAlignment(this.mLblEntityName, (System.Windows.Forms.ErrorIconAlignment)resources.GetObject("mLblEntityName.IconAlignment"));
                this.mErrorProvider.SetIconPadding(this.mLblEntityName, (int)resources.GetObject("mLblEntityName.IconPadding"));
                this.mLblEntityName.Name = "mLblEntityName";
                // 
                // mTxtEntityName
                // 
                resources.ApplyResources(this.mTxtEntityName, "mTxtEntityName");
                this.mTxtEntityName.Border.Class = "TextBoxBorder";
                this.mTxtEntityName.ButtonCustom.DisplayPosition = (int)resources.GetObject("mTxtEntityName.ButtonCustom.DisplayPosition");
                this.mTxtEntityName.ButtonCustom.Image = (System.Drawing.Image)resources.GetObject("mTxtEntityName.ButtonCustom.Image");
                this.mTxtEntityName.ButtonCustom.Text = resources.GetString("mTxtEntityName.ButtonCustom.Text");
                this.mTxtEntityName.ButtonCustom2.DisplayPosition = (int)resources.GetObject("mTxtEntityName.ButtonCustom2.DisplayPosition");
                this.mTxtEntityName.ButtonCustom2.Image = (System.Drawing.Image)resources.GetObject("mTxtEntityName.ButtonCustom2.Image");
                this.mTxtEntityName.ButtonCustom2.Text = resources.GetString("mTxtEntityName.ButtonCustom2.Text");
                this.mErrorProvider.SetError(this.mTxtEntityName, resources.GetString("mTxtEntityName.Error"));
                this.mErrorProvider.SetIconAlignment(this.mTxtEntityName, (System.Windows.Forms.ErrorIconAlignment)resources.GetObject("mTxtEntityName.IconAlignment"));
                this.mErrorProvider.SetIconPadding(this.mTxtEntityName, (int)resources.GetObject("mTxtEntityName.IconPadding"));
                this.mTxtEntityName.Name = "mTxtEntityName";
                // 
                // mErrorProvider
                // 
                this.mErrorProvider.ContainerControl = this;
                resources.ApplyResources(this.mErrorProvider, "mErrorProvider");
                // 
                // EntityRenameDialog
                // 
                this.AcceptButton = this.mBtnOK;
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
                this.CancelButton = this.mBtnCancel;
                this.Controls.Add(this.mPanel);
                this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "EntityRenameDialog";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.mPanel.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.mErrorProvider)).EndInit();
                this.ResumeLayout(false);
            }
            catch (Exception objException)
            {
                new ExceptionHandler.ExceptionHandler().LogSystemException(objException, this, resources);
                throw;
            }
        }
    }
}
