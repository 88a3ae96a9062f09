/*
 * Modal dialog that hosts a PermissionEditor for viewing or changing the team-role permissions of
 * a user or a role. The three-argument constructor creates the editor, docks it inside the entry
 * panel, locks it when viewOnly is set and fills it from the given roles. OK and Cancel only set
 * DialogResult. After an OK, the caller reads SelectedTeamRoles, which queries the editor for its
 * current state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Ixtador.Framework;
using ScanMaster.Data;
using ScanMasterDesigner.Framework.Properties;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary> Dialog for viewing or editing the permissions of a User or a Role. </summary>
    public class ViewEditPermissionsDialog : Office2007Form
    {
        /// <summary>
        /// Created only by the three-argument constructor; the parameterless constructor leaves it
        /// null, so SelectedTeamRoles needs the other constructor.
        /// </summary>
        private PermissionEditor m_PermissionEditor;
        private System.ComponentModel.IContainer components;
        private PanelEx canvasPanel;
        private ButtonX cancelButton;
        private ButtonX OkButton;
        private Panel Entry1Panel;
        private LabelX Entry1Label;
        private OpenFileDialog openFileDialog1;
        private Panel ContentPanel;
        private Panel panel1;

        /// <summary> A Constructor </summary>
        public ViewEditPermissionsDialog()
        {
            InitializeComponent();
        }

        /// <summary> Another Constructor </summary>
        /// <param name="editType">If the intention of the dialog is to edit a User or Edit a Role, select the proper enum.</param>
        /// <param name="viewOnly">If the dialog is "view only" for the permissions.</param>
        /// <param name="teamRoles">A list of Roles that define the Team permissions.</param>
        internal ViewEditPermissionsDialog(UserRoleEditType editType, bool viewOnly, IList<Role> teamRoles)
        {
            InitializeComponent();

            // True is passed only for EditUser; any other edit type builds the editor in its role
            // mode.
            m_PermissionEditor = new PermissionEditor(UserRoleEditType.EditUser == editType);
            m_PermissionEditor.Dock = DockStyle.Fill;
            Entry1Panel.Controls.Add(m_PermissionEditor);
            // Editing is locked before UpdateDisplay loads the roles, so the editor is filled
            // while already read-only.
            m_PermissionEditor.DisablePermissionEditing = viewOnly;
            m_PermissionEditor.UpdateDisplay(teamRoles);
        }

        /// <summary> A dictionary of app permission name and whether it is permitted, designating the Team Roles Selected</summary>
        internal Dictionary<string, bool> SelectedTeamRoles
        {
            // The state is read from the editor on each access, so it reflects changes made since
            // the dialog opened, whatever DialogResult was.
            get { return m_PermissionEditor.GetRuleStateDictionary(); }
        }

        #region Event Handlers

        /// <summary> An event handler called when the Ok Button is clicked. </summary>
        /// <param name="sender">The object the event is bound to.</param>
        /// <param name="e">The Arguments needed for this Event.</param>
        void OkButtonClick(object sender, System.EventArgs e)
        {
            // Nothing is checked or committed here; the caller decides what to do with
            // SelectedTeamRoles after OK.
            DialogResult = DialogResult.OK;
        }

        /// <summary> An event handler called when the Cancel Button is clicked. </summary>
        /// <param name="sender">The object the event is bound to.</param>
        /// <param name="e">The Arguments needed for this Event.</param>
        void CancelButtonClick(object sender, System.EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
        }

        #endregion

        /// <summary> Clean up any resources being used. </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            // The components container may be null here, so it is disposed only when it exists.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary> This method is required for Windows Forms designer support. Do not change the contents of this method with the code editor. </summary>
        private void InitializeComponent()
        {
            this.canvasPanel = new DevComponents.DotNetBar.PanelEx();
            this.ContentPanel = new System.Windows.Forms.Panel();
            this.Entry1Panel = new System.Windows.Forms.Panel();
            this.Entry1Label = new DevComponents.DotNetBar.LabelX();
            this.panel1 = new System.Windows.Forms.Panel();
            this.OkButton = new DevComponents.DotNetBar.ButtonX();
            this.cancelButton = new DevComponents.DotNetBar.ButtonX();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.canvasPanel.SuspendLayout();
            this.ContentPanel.SuspendLayout();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // canvasPanel
            // 
            this.canvasPanel.CanvasColor = System.Drawing.SystemColors.Control;
            this.canvasPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.canvasPanel.Controls.Add(this.ContentPanel);
            this.canvasPanel.Controls.Add(this.panel1);
            this.canvasPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.canvasPanel.Location = new System.Drawing.Point(0, 0);
            this.canvasPanel.Name = "canvasPanel";
            this.canvasPanel.Size = new System.Drawing.Size(542, 459);
            this.canvasPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
            this.canvasPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.canvasPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.canvasPanel.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.canvasPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.canvasPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.canvasPanel.Style.GradientAngle = 90;
            this.canvasPanel.TabIndex = 0;
            // 
            // ContentPanel
            // 
            this.ContentPanel.BackColor = System.Drawing.Color.Transparent;
            this.ContentPanel.Controls.Add(this.Entry1Panel);
            this.ContentPanel.Controls.Add(this.Entry1Label);
            this.ContentPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ContentPanel.Location = new System.Drawing.Point(0, 0);
            this.ContentPanel.Name = "ContentPanel";
            this.ContentPanel.Size = new System.Drawing.Size(542, 409);
            this.ContentPanel.TabIndex = 2;
            // 
            // Entry1Panel
            // 
            this.Entry1Panel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.Entry1Panel.BackColor = System.Drawing.Color.Transparent;
            this.Entry1Panel.Location = new System.Drawing.Point(5, 32);
            this.Entry1Panel.Name = "Entry1Panel";
            this.Entry1Panel.Size = new System.Drawing.Size(534, 367);
            this.Entry1Panel.TabIndex = 11;
            // 
            // Entry1Label
            // 
            this.Entry1Label.AutoSize = true;
            this.Entry1Label.Location = new System.Drawing.Point(5, 7);
            this.Entry1Label.Name = "Entry1Label";
            this.Entry1Label.Size = new System.Drawing.Size(39, 15);
            this.Entry1Label.TabIndex = 10;
            this.Entry1Label.Text = "Teams";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.OkButton);
            this.panel1.Controls.Add(this.cancelButton);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 409);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(542, 50);
            this.panel1.TabIndex = 3;
            // 
            // OkButton
            // 
            this.OkButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.OkButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.OkButton.Location = new System.Drawing.Point(398, 13);
            this.OkButton.Name = "OkButton";
            this.OkButton.Size = new System.Drawing.Size(63, 23);
            this.OkButton.TabIndex = 4;
            this.OkButton.Text = "OK";
            this.OkButton.Click += new System.EventHandler(this.OkButtonClick);
            // 
            // cancelButton
            // 
            this.cancelButton.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
            this.cancelButton.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.cancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.cancelButton.Location = new System.Drawing.Point(464, 13);
            this.cancelButton.Name = "CancelButton";
            this.cancelButton.Size = new System.Drawing.Size(63, 23);
            this.cancelButton.TabIndex = 5;
            this.cancelButton.Text = "Cancel";
            this.cancelButton.Click += new System.EventHandler(this.CancelButtonClick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            this.openFileDialog1.Filter = "Comma Separated Values with Header (*.csvh)|*.csvh";
            // 
            // ViewEditPermissionsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.cancelButton;
            this.ClientSize = new System.Drawing.Size(542, 459);
            this.Controls.Add(this.canvasPanel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ViewEditPermissionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Permissions Editor";
            this.canvasPanel.ResumeLayout(false);
            this.ContentPanel.ResumeLayout(false);
            this.ContentPanel.PerformLayout();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);

        }
    }
}
