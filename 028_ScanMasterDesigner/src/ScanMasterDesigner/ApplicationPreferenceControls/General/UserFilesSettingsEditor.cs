using ScanMasterDesigner.Framework.UsersAndGroups;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ScanMasterDesigner.ApplicationPreferenceControls.General
{
    /// <summary>
    /// Preference page hosting a UserJobFileEditor that fills the whole control. Its dirty state
    /// and edited user come from that editor.
    /// </summary>
    public class UserFilesSettingsEditor : UserControl
    {
        UserJobFileEditor m_userJobFileEditor;

        private System.ComponentModel.IContainer components;

        public UserFilesSettingsEditor()
        {
            InitializeComponent();
            // This overload gives the editor no user data. The editor is docked to fill the page.
            m_userJobFileEditor = new UserJobFileEditor();

            m_userJobFileEditor.Dock = DockStyle.Fill;
            Controls.Add(m_userJobFileEditor);
        }

        public UserFilesSettingsEditor(UserAndRoleData editingUserAndRoleData)
        {
            InitializeComponent();
            // The given user and role data is handed to the hosted editor.
            m_userJobFileEditor = new UserJobFileEditor(editingUserAndRoleData);

            m_userJobFileEditor.Dock = DockStyle.Fill;
            Controls.Add(m_userJobFileEditor);
        }
        public bool ValidatePreferences()
        {
            // This page runs no checks of its own, so it is always valid.
            return true;
        }
        /// <summary>
        /// Return  wether datasource edited or not.
        /// </summary>
        public bool IsDirty { get { return m_userJobFileEditor.IsDirty; } }

        /// <summary>
        /// Get the editted user role
        /// </summary>
        public UserAndRoleData EditingUserAndRoleData { get { return m_userJobFileEditor.EditingUserAndRoleData; } }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // UserFilesSettingsEditor
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "UserFilesSettingsEditor";
            this.Size = new System.Drawing.Size(600, 400);
            this.ResumeLayout(false);
        }

    }
}
