/*
 * Lets an administrator edit the list of job file paths for each user who may open job-list files
 * but may not browse for projects. The role data comes either from
 * UserAndRoleData.DeserializeFully or from the caller, and Initialize stores it before UpdateUI
 * rebuilds the user combo box and the file tree. Changing the combo selection refills the tree
 * unless suspendUIEvents is set. The add and remove handlers edit the FileSet of the User object
 * stored in the selected combo item, mirror the change in the tree, and set isDirty. Callers read
 * the edited data through EditingUserAndRoleData and IsDirty.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using DevComponents.DotNetBar.Controls;
using Ixtador.Framework;
using Ixtador.Forms;
using ScanMaster.Data;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    using System.Windows.Forms.Layout;

    /// <summary>
    /// User control that performs file managemnet.
    /// </summary>
    public class UserJobFileEditor : UserControl
    {
        /// <summary>
        /// User and roles data
        /// </summary>
        private UserAndRoleData userAndRoleData;

        /// <summary>
        /// Suspend UI
        /// </summary>
        private bool suspendUIEvents;

        /// <summary>
        /// IsDirty
        /// </summary>
        private bool isDirty;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// UI
        /// </summary>
        private DevComponents.DotNetBar.PanelEx panelEx;

        /// <summary>
        /// UI
        /// </summary>
        private DevComponents.DotNetBar.ButtonX buttonAddFile;

        /// <summary>
        /// UI
        /// </summary>
        private DevComponents.DotNetBar.ButtonX buttonRemoveFile;

        /// <summary>
        /// UI
        /// </summary>
        private DevComponents.DotNetBar.LabelX labelUsers;

        /// <summary>
        /// UI
        /// </summary>
        private DevComponents.DotNetBar.LabelX labelFiles;

        /// <summary>
        /// UI
        /// </summary>
        private DevComponents.DotNetBar.Controls.ComboBoxEx comboBoxEx;

        /// <summary>
        /// UI
        /// </summary>
        private TreeView treeView;

        /// <summary>
        /// UI
        /// </summary>
        private OpenFileDialog openFileDialog;

        /// <summary>
        /// Initializes a new instance of the UserJobFileEditor class
        /// </summary>
        public UserJobFileEditor()
        {
            // This must run before Initialize, because UpdateUI uses the combo box, tree and
            // buttons that InitializeComponent creates; they are null before it runs.
            this.InitializeComponent();

            // Without a caller-supplied object, the control loads the data itself and then takes
            // the same Initialize path as the other constructor.
            UserAndRoleData data = UserAndRoleData.DeserializeFully();
            this.Initialize(data);
        }

        /// <summary>
        /// Initializes a new instance of the UserJobFileEditor class
        /// </summary>
        /// <param name="userRoleData">User and roles data</param>
        public UserJobFileEditor(UserAndRoleData userRoleData)
        {
            this.InitializeComponent();

            this.Initialize(userRoleData);
        }

        /// <summary>
        /// Gets or sets a value indicating whether [suspend UI events].
        /// </summary>
        /// <value><c>true</c> if [suspend UI events]; otherwise, <c>false</c>.
        /// </value>
        public bool SuspendUIEvents
        {
            get
            {
                return this.suspendUIEvents;
            }

            // UpdateUI sets this flag to true and back to false, so a value set by a caller is
            // overwritten on the next refresh.
            set
            {
                this.suspendUIEvents = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is dirty.
        /// </summary>
        /// <value><c>true</c> if this instance is dirty; otherwise, <c>false</c>.
        /// </value>
        public bool IsDirty
        {
            // There is no setter; only AddFileClickHandler and RemoveFileEventHandler set the
            // flag.
            get
            {
                return this.isDirty;
            }
        }

        /// <summary>
        /// Gets the editing userAndRoleData.
        /// </summary>
        public UserAndRoleData EditingUserAndRoleData
        {
            // Returns the object stored by Initialize, so FileSet changes made through the
            // handlers can be read from here.
            get
            {
                return this.userAndRoleData;
            }
        }

        /// <summary>
        /// Populates the combo box with users.
        /// </summary>
        private void PopulateComboBox()
        {
            // The list is cleared first, so a repeated UpdateUI does not list any user twice.
            comboBoxEx.Items.Clear();

            foreach (User user in this.userAndRoleData.AllUsers)
            {
                // A user is listed only when OpenProjectbyBrowsing is denied and
                // OpenJobListFilesOnly is allowed. For example, a user allowed to browse is
                // skipped even if the job-list rule is also allowed.
                if (!UserManagerHelper.IsFeatureAllowed(
                    this.userAndRoleData, user, RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing.Name))
                {
                    if (UserManagerHelper.IsFeatureAllowed(
                        this.userAndRoleData, user, RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly.Name))
                    {
                        DevComponents.DotNetBar.ComboBoxItem item = new  DevComponents.DotNetBar.ComboBoxItem();
                        item.Text = user.UserName;
                        // The handlers recover the User from this Tag, so each combo item carries
                        // its User object.
                        item.Tag = user;
                        comboBoxEx.Items.Add(item);
                    }
                }
            }
        }

        /// <summary>
        /// Populates the list view.
        /// </summary>
        private void PopulateTreeView()
        {
            // Clearing also removes the placeholder nodes "Node0" and "Node1" that
            // InitializeComponent adds.
            this.treeView.Nodes.Clear();

            // With no user selected, for example when the combo box is empty, the tree stays
            // empty.
            if (comboBoxEx.SelectedItem != null)
            {
                User user
                    = (User)(comboBoxEx.SelectedItem as DevComponents.DotNetBar.ComboBoxItem).Tag;
                foreach (string file in user.FileSet)
                {
                    this.treeView.Nodes.Add(new TreeNode(file));
                }
            }
        }

        /// <summary>
        /// Initializes this control with the specified data.
        /// </summary>
        /// <param name="userAndRoleData">
        /// User and Role Data to initialize with.</param>
        public void Initialize(UserAndRoleData userAndRoleData)
        {
            this.userAndRoleData = userAndRoleData;
            this.UpdateUI();
        }

        /// <summary>
        /// Updates the UI.
        /// </summary>
        public void UpdateUI()
        {
            // Setting SelectedIndex below raises SelectedIndexChanged. The flag makes
            // ComponentSelectionChanged skip its refill, so the tree is filled exactly once, at
            // the PopulateTreeView call below.
            this.suspendUIEvents = true;

            this.PopulateComboBox();
            // The add and remove buttons are enabled only when at least one eligible user exists,
            // so the handlers normally see a selected item.
            if (comboBoxEx.Items.Count > 0)
            {
                comboBoxEx.SelectedIndex = 0;

                this.buttonRemoveFile.Enabled = true;
                this.buttonAddFile.Enabled = true;
            }
            else
            {
                this.buttonRemoveFile.Enabled = false;
                this.buttonAddFile.Enabled = false;
            }

            this.PopulateTreeView();

            // The flag is cleared only after both lists are rebuilt, so later user selections
            // refill the tree again.
            this.suspendUIEvents = false;
        }

        #region Event Handlers

        /// <summary>
        /// Component selection changed event to handle to perform required operation.
        /// </summary>
        /// <param name="sender">
        /// The object that raised the event.</param>
        /// <param name="e">
        /// Contains the event data.</param>
        private void ComponentSelectionChanged(object sender, EventArgs e)
        {
            // This check ignores selection events raised while UpdateUI is repopulating the combo
            // box.
            if (!this.suspendUIEvents)
            {
                this.PopulateTreeView();
            }
        }

        /// <summary>
        /// Event to handle add file.
        /// </summary>
        /// <param name="sender">
        /// The object that raised the event.</param>
        /// <param name="e">
        /// Contains the event data.</param>
        private void AddFileClickHandler(object sender, EventArgs e)
        {
            if (comboBoxEx.SelectedItem != null)
            {
                User user
                    = (User)(comboBoxEx.SelectedItem as DevComponents.DotNetBar.ComboBoxItem).Tag;
                // Nothing changes if the dialog is cancelled.
                if (this.openFileDialog.ShowDialog() == DialogResult.OK)
                {
                    string fileName = this.openFileDialog.FileName;
                    // The extension must match ".jsf" exactly, and CurrentCulture comparison is
                    // case-sensitive. So "job.jsf" passes, while "job.JSF" or "job.txt" falls
                    // through to the error message. The dialog filter alone does not stop a typed
                    // name with another extension.
                    if (string.Compare(
                        Path.GetExtension(fileName),
                        ".jsf",
                        StringComparison.CurrentCulture) == 0)
                    {
                        // A path already in the set is not added again and also reaches the error
                        // message below.
                        if (!user.FileSet.Contains(fileName))
                        {
                            user.FileSet.Add(fileName);
                            // The tree gets the new node directly instead of being rebuilt, and
                            // the node text is the full path.
                            this.treeView.Nodes.Add(new TreeNode(fileName));
                            this.isDirty = true;
                            // Returning here skips the error message, which is shown for every
                            // rejected file.
                            return;
                        }
                    }

                    // Right-to-left UI cultures get RTL reading. Otherwise
                    // default(MessageBoxOptions) applies no options.
                    MessageBoxOptions options
                        = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                        ? MessageBoxOptions.RtlReading
                        : default(MessageBoxOptions);
                    // The result is not used, because the box has only an OK button.
                    DialogResult add
                        = MessageBox.Show(
                        Properties.ResourceMessages.ErrorMsg_UserJobFileEditor_FileCannotBeAddedInvalid,
                        ApplicationInformation.ApplicationName,
                        MessageBoxButtons.OK,
                        MessageBoxIcon.Error,
                        MessageBoxDefaultButton.Button1,
                        options);
                }
            }
        }

        /// <summary>
        /// Event to handle remove file.
        /// </summary>
        /// <param name="sender">
        /// The object that raised the event.</param>
        /// <param name="e">
        /// Contains the event data.</param>
        private void RemoveFileEventHandler(object sender, EventArgs e)
        {
            if (comboBoxEx.SelectedItem != null)
            {
                User user
                    = (User)(comboBoxEx.SelectedItem as DevComponents.DotNetBar.ComboBoxItem).Tag;
                if (this.treeView.SelectedNode != null)
                {
                    // The node text is the path stored by PopulateTreeView or AddFileClickHandler,
                    // so it matches the FileSet entry to remove.
                    string text = this.treeView.SelectedNode.Text;
                    user.FileSet.Remove(text);
                    // The node is removed from the tree along with the FileSet entry, so the tree
                    // matches the set without a full refill.
                    this.treeView.Nodes.Remove(this.treeView.SelectedNode);
                    this.isDirty = true;
                }
            }
        }
        #endregion Event Handlers

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">
        /// true to release both managed and unmanaged resources;
        /// false to release only unmanaged resources.</param>
        protected override void Dispose(bool disposing)
        {
            // InitializeComponent never assigns components, so the null check keeps Dispose from
            // failing here.
            if (disposing && (null != this.components))
            {
                this.components.Dispose();
            }

            // The base call runs in every case, so child controls are still released when
            // components is null.
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources
                = new System.ComponentModel.ComponentResourceManager(typeof(UserJobFileEditor));

            TreeNode treeNode = new TreeNode("Node0");
            TreeNode treeNode2 = new TreeNode("Node1");

            // 
            // panelEx
            // 
            this.panelEx = new DevComponents.DotNetBar.PanelEx();
            this.buttonAddFile = new DevComponents.DotNetBar.ButtonX();
            this.buttonRemoveFile = new DevComponents.DotNetBar.ButtonX();
            this.labelUsers = new DevComponents.DotNetBar.LabelX();
            this.labelFiles = new DevComponents.DotNetBar.LabelX();
            this.comboBoxEx = new DevComponents.DotNetBar.Controls.ComboBoxEx();
            this.treeView = new TreeView();
            this.openFileDialog = new OpenFileDialog();
            this.panelEx.SuspendLayout();
            this.SuspendLayout();

            this.panelEx.CanvasColor = SystemColors.Control;
            this.panelEx.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
            this.panelEx.Controls.Add(this.buttonAddFile);
            this.panelEx.Controls.Add(this.buttonRemoveFile);
            this.panelEx.Controls.Add(this.labelUsers);
            this.panelEx.Controls.Add(this.labelFiles);
            this.panelEx.Controls.Add(this.comboBoxEx);
            this.panelEx.Controls.Add(this.treeView);
            this.panelEx.Dock = DockStyle.Fill;
            this.panelEx.Location = new System.Drawing.Point(0, 0);
            this.panelEx.Name = "panelEx";
            this.panelEx.Size = new Size(568, 156);
            this.panelEx.Style.Alignment
                = System.Drawing.StringAlignment.Center;
            this.panelEx.Style.BackColor1.ColorSchemePart
                = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
            this.panelEx.Style.BackColor2.ColorSchemePart
                = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
            this.panelEx.Style.Border = DevComponents.DotNetBar.eBorderType.SingleLine;
            this.panelEx.Style.BorderColor.ColorSchemePart
                = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
            this.panelEx.Style.ForeColor.ColorSchemePart
                = DevComponents.DotNetBar.eColorSchemePart.PanelText;
            this.panelEx.Style.GradientAngle = 90;
            this.panelEx.TabIndex = 8;

            // 
            // buttonAddFile
            // 
            this.buttonAddFile.AccessibleRole = AccessibleRole.PushButton;
            this.buttonAddFile.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonAddFile.Image = ((Image)(resources.GetObject("buttonAddFile.Image")));
            this.buttonAddFile.Location = new System.Drawing.Point(533, 31);
            this.buttonAddFile.Name = "buttonAddFile";
            this.buttonAddFile.Size = new Size(24, 24);
            this.buttonAddFile.TabIndex = 4;
            this.buttonAddFile.Tooltip = "Add File...";
            this.buttonAddFile.Click += this.AddFileClickHandler;

            // 
            // buttonRemoveFile
            // 
            this.buttonRemoveFile.AccessibleRole = AccessibleRole.PushButton;
            this.buttonRemoveFile.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
            this.buttonRemoveFile.Image = ((Image)(resources.GetObject("buttonRemoveFile.Image")));
            this.buttonRemoveFile.Location = new System.Drawing.Point(533, 61);
            this.buttonRemoveFile.Name = "buttonRemoveFile";
            this.buttonRemoveFile.Size = new Size(24, 24);
            this.buttonRemoveFile.TabIndex = 5;
            this.buttonRemoveFile.Tooltip = "Remove File...";
            this.buttonRemoveFile.Click += this.RemoveFileEventHandler;

            // 
            // labelUsers
            // 
            this.labelUsers.AutoSize = true;
            this.labelUsers.Location = new System.Drawing.Point(3, 9);
            this.labelUsers.Name = "labelUsers";
            this.labelUsers.Size = new Size(35, 13);
            this.labelUsers.TabIndex = 1;
            this.labelUsers.Text = "&Users:";

            // 
            // labelFiles
            // 
            this.labelFiles.AutoSize = true;
            this.labelFiles.Location = new System.Drawing.Point(3, 37);
            this.labelFiles.Name = "labelFiles";
            this.labelFiles.Size = new Size(31, 13);
            this.labelFiles.TabIndex = 2;
            this.labelFiles.Text = "F&iles:";

            // 
            // comboBoxEx
            // 
            this.comboBoxEx.DisplayMember = "Text";
            this.comboBoxEx.DrawMode = DrawMode.OwnerDrawFixed;
            this.comboBoxEx.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxEx.FormattingEnabled = true;
            this.comboBoxEx.ItemHeight = 14;
            this.comboBoxEx.Location = new System.Drawing.Point(47, 5);
            this.comboBoxEx.Name = "comboBoxEx";
            this.comboBoxEx.Size = new Size(481, 20);
            this.comboBoxEx.TabIndex = 3;
            this.comboBoxEx.SelectedIndexChanged += this.ComponentSelectionChanged;

            // 
            // treeView
            // 
            this.treeView.Location = new System.Drawing.Point(47, 33);
            this.treeView.Name = "treeView";
            treeNode.Name = "Node0";
            treeNode.Text = "Node0";
            treeNode2.Name = "Node1";
            treeNode2.Text = "Node1";
            this.treeView.Nodes.AddRange(new[] { treeNode, treeNode2 });
            this.treeView.ShowLines = false;
            this.treeView.ShowPlusMinus = false;
            this.treeView.ShowRootLines = false;
            this.treeView.Size = new Size(480, 96);
            this.treeView.TabIndex = 0;

            // 
            // openFileDialog
            // 
            this.openFileDialog.Filter = @"Scanmaster Job Files|*.jsf";

            // 
            // this
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.panelEx);
            this.Name = "UserJobFileEditor";
            this.Size = new Size(568, 156);

            this.panelEx.ResumeLayout(false);
            this.panelEx.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion Windows Form Designer generated code
    }
}
