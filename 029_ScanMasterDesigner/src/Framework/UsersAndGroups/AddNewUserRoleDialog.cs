using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Resources;
using System.Windows.Forms;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    public class AddNewUserRoleDialog : Office2007Form
    {
        #region Fields
        private UserAndRoleData currentUserAndRoleData;
        private UserRoleEditType editType;

        /// <summary>
        /// Permission editor control.
        /// </summary>
        private PermissionEditor permissionEditor;
        private bool isInitializing = true;
        #endregion Fields

        #region Constructors

        public AddNewUserRoleDialog()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Constructor for new user and role creation.
        /// </summary>
        /// <param name="type">Type of the entry to create.</param>
        /// <param name="addNewUserAndRoleData">User and role data parameter.</param>
        internal AddNewUserRoleDialog(UserRoleEditType type, UserAndRoleData addNewUserAndRoleData)
        {
            InitializeComponent();

            this.editType = type;
            this.currentUserAndRoleData = addNewUserAndRoleData;
        }
        #endregion Constructors

        #region Properties
        /// <summary>
        /// Gets the current user and role data.
        /// </summary>
        internal UserAndRoleData UserAndRoleData
        {
            get { return this.currentUserAndRoleData; }
        }
        #endregion Properties

        #region Methods
        /// <summary>
        /// Entry point of the dialog.
        /// </summary>
        internal void InitializeDialog()
        {
            // Do not remove. This boolean is to prevent from executing certain function that might
            // create un-desirable result when initializing.
            
                this.isInitializing = true;

                // By default password panel is hidden.
                this.panelPasswordPanel.Visible = false;

                // By default available roles panel is hidden.
                this.panelRightSideRightPanel.Visible = false;

            // Place holder to display permission control.
                this.permissionControlPlaceHolder.Controls.Clear();

                switch (this.editType)
                {
                    case UserRoleEditType.User:
                        // Set dialog texts for new user dialog.
                        this.labelNewName.Text = DynamicUiData.AddNewUserRoleDialog_UserName;
                        this.labelLeftLabel.Text = DynamicUiData.AddNewUserRoleDialog_AssignedRoles;
                        this.Text = DynamicUiData.AddNewUserRoleDialog_AddNewUser;
                        this.textBoxNewName.Enabled = true;

                        // Password panel visible.
                        this.panelPasswordPanel.Visible = true;

                        // By default try to provide next default user name.
                        this.textBoxNewName.Text = UserManagerHelper.GetNextDefaultUserName(this.currentUserAndRoleData);
                        this.permissionEditor = new PermissionEditor(false);
                        this.permissionEditor.Dock = DockStyle.Fill;
                        this.permissionControlPlaceHolder.Controls.Add(this.permissionEditor);
                        this.textBoxNewName.Focus();

                        this.SetupUserAssignedRolesListBoxItem();
                        break;

                    case UserRoleEditType.Role:
                        // Set dialog texts for new rol dialog.
                        this.labelNewName.Text = DynamicUiData.AddNewUserRoleDialog_RoleName;
                        this.labelLeftLabel.Text = DynamicUiData.AddNewUserRoleDialog_RoleAssignedUsers;
                        this.Text = DynamicUiData.AddNewUserRoleDialog_AddNewRole;
                        this.textBoxNewName.Enabled = true;

                        // Available roles panel visible.
                        this.panelRightSideRightPanel.Visible = true;

                        // By default try to provide next default role name.
                        this.textBoxNewName.Text = UserManagerHelper.GetNextDefaultRoleName(this.currentUserAndRoleData);
                        this.permissionEditor = new PermissionEditor(true);
                        this.permissionEditor.Dock = DockStyle.Fill;
                        this.permissionControlPlaceHolder.Controls.Add(this.permissionEditor);
                        this.textBoxNewName.Focus();

                        this.SetupUserAssignedGroupsListBoxItem();
                        this.SetupAvailableRolesComboBoxItem();
                        this.UpdatePermissions();
                        break;
                }

                // Done with initializing.
                this.isInitializing = false;
            }

            /// <summary>
            /// Set up list of all roles.
            /// </summary>
            private void SetupUserAssignedRolesListBoxItem()
            {
                foreach (string itemId in this.currentUserAndRoleData.AllRoles.Keys)
                {
                    Role currentRole;
                    currentRole = this.currentUserAndRoleData.AllRoles[itemId];
                    int index = (this.checkedListBoxLeftSide.Items.Add(currentRole));
                }
            }

            /// <summary>
            /// Set up list of all users.
            /// </summary>
            private void SetupUserAssignedGroupsListBoxItem()
            {
                for (int groupIndex = ConstantValues.ZeroIndex; groupIndex < this.currentUserAndRoleData.AllUsers.Count; ++groupIndex)
                {
                    User currentUser = this.currentUserAndRoleData.AllUsers[groupIndex];
                    int index = this.checkedListBoxLeftSide.Items.Add(currentUser);
                }
            }

            /// <summary>
            /// Set up list of all avaialable role for combo box.
            /// </summary>
            private void SetupAvailableRolesComboBoxItem()
            {
                this.comboBoxExListBoxAvailableRoles.Items.Clear();
                foreach (string itemId in this.currentUserAndRoleData.AllRoles.Keys)
                {
                    Role currentRole = this.currentUserAndRoleData.AllRoles[itemId];
                    int index = this.comboBoxExListBoxAvailableRoles.Items.Add(currentRole);
                }

                if (this.comboBoxExListBoxAvailableRoles.Items.Count > ConstantValues.ZeroIndex)
                {
                    this.comboBoxExListBoxAvailableRoles.SelectedIndex = ConstantValues.ZeroIndex;
                }
            }

            /// <summary>
            /// Validate inputs.
            /// </summary>
            /// <returns>Validation result result.</returns>
            private bool ValidateInputs()
            {
                switch (this.editType)
                {
                    case UserRoleEditType.User:
                        // For user when not existing.
                        if (UserManagerHelper.UserNameIsExisting(this.currentUserAndRoleData, this.textBoxNewName.Text))
                        {
                            this.errorProvider.SetError(this.textBoxNewName, DynamicUiData.AddNewUserRoleDialog_ProvidedUsernameAlreadyExisting);
                            return ConstantValues.ReturnFalse;
                        }

                        break;

                    case UserRoleEditType.Role:
                        // For role when not existing.
                        if (UserManagerHelper.RoleNameIsExisting(this.currentUserAndRoleData, this.textBoxNewName.Text))
                        {
                            this.errorProvider.SetError(this.textBoxNewName, DynamicUiData.AddNewUserRoleDialog_ProvidedGroupNameAlreadyExisting);
                            return ConstantValues.ReturnFalse;
                        }

                        break;
                }

                return ConstantValues.ReturnTrue;
            }

            /// <summary>
            /// Create new user from provided information.
            /// </summary>
            private void CreateNewUser()
            {
                if (this.ValidateInputsUserRoleData())
                {
                    string newUserName = this.textBoxNewName.Text.Trim(' ');
                    User createdUser = new User(newUserName, this.textBoxPassword.Text);

                    // Iterate through list to check if which role is checked.
                    int index = ConstantValues.ZeroIndex;
                    while (index < this.checkedListBoxLeftSide.Items.Count)
                    {
                        if (this.checkedListBoxLeftSide.GetItemChecked(index))
                        {
                            Role checkedRole = this.checkedListBoxLeftSide.Items[index] as Role;
                            createdUser.AssignedRoles.Add(checkedRole.RoleId);
                        }

                        ++index;
                    }

                    this.currentUserAndRoleData.AllUsers.Add(createdUser);
                    this.DialogResult = DialogResult.OK;
                }
            }

            /// <summary>
            /// Create new role from provided information.
            /// </summary>
            private void CreateNewRole()
            {
                if (this.ValidateInputsUserRoleData())
                {
                    // Get and set new role properties.
                    string newRoleName = this.textBoxNewName.Text.Trim(' ');
                    Dictionary<string, bool> actualPermissions = this.permissionEditor.GetRuleStateDictionary();

                    Role createdRole = new Role(newRoleName, actualPermissions);

                    // Then add new role.
                    this.currentUserAndRoleData.AllRoles.Add(createdRole.RoleId, createdRole);

                    // Iterate through list to check if which user is checked.
                    int index = ConstantValues.ZeroIndex;
                    while (index < this.checkedListBoxLeftSide.Items.Count)
                    {
                        if (this.checkedListBoxLeftSide.GetItemChecked(index))
                        {
                            User checkedUser = this.checkedListBoxLeftSide.Items[index] as User;
                            checkedUser.AssignedRoles.Add(createdRole.RoleId);
                        }

                        ++index;
                    }

                    this.DialogResult = DialogResult.OK;
                }
            }

            /// <summary>
            /// Validate user or role creation input.
            /// </summary>
            /// <returns>Result of validation.</returns>
            private bool ValidateInputsUserRoleData()
            {
                char[] characters = { ' ' };

                // Check if name is inputted.
                string name = this.textBoxNewName.Text.Trim(' ');
                if (string.IsNullOrEmpty(name))
                {
                    switch (this.editType)
                    {
                        case UserRoleEditType.User:
                            this.errorProvider.SetError(this.textBoxNewName, DynamicUiData.AddNewUserRoleDialog_UsernameCannotBeEmptyOrContainWhiteSpacesOnly);
                            break;

                        case UserRoleEditType.Role:
                            this.errorProvider.SetError(this.textBoxNewName, DynamicUiData.AddNewUserRoleDialog_RoleNameCannotBeEmptyOrContainWhiteSpacesOnly);
                            break;
                    }

                    return ConstantValues.ReturnFalse;
                }

                if ((this.editType == UserRoleEditType.User) && (name.IndexOfAny(characters) >= ConstantValues.ZeroIndex))
                {
                    this.errorProvider.SetError(this.textBoxNewName, string.Format(CultureInfo.CurrentCulture, Properties.Resources.ErrorMsg_AddNewUser_NameWithSpaceCharacter, UserManagerHelper.GetUserOrRoleText(this.editType)));
                    return ConstantValues.ReturnFalse;
                }

                // Validate passwords.
                if (this.editType == UserRoleEditType.User)
                {
                    if (string.IsNullOrEmpty(this.textBoxPassword.Text))
                    {
                        this.errorProvider.SetError(this.textBoxPassword, DynamicUiData.AddNewUserRoleDialog_PleaseProvideAValidPassword);
                        return ConstantValues.ReturnFalse;
                    }
                }

                if (this.editType == UserRoleEditType.User)
                {
                    if (string.IsNullOrEmpty(this.textBoxConfirmPassword.Text))
                    {
                        this.errorProvider.SetError(this.textBoxConfirmPassword, DynamicUiData.AddNewUserRoleDialog_PleaseConfirmThePasswordEnteredAbove);
                        return ConstantValues.ReturnFalse;
                    }
                }

                if (this.editType == UserRoleEditType.User)
                {
                    if (string.Compare(this.textBoxPassword.Text, this.textBoxConfirmPassword.Text, StringComparison.Ordinal) != ConstantValues.ZeroIndex)
                    {
                        this.errorProvider.SetError(this.textBoxConfirmPassword, DynamicUiData.AddNewUserRoleDialog_PasswordAndPasswordConfirmationDoesNotMatch);
                        return ConstantValues.ReturnFalse;
                    }
                }

                switch (this.editType)
                {
                    case UserRoleEditType.User:
                        if (UserManagerHelper.UserNameIsExisting(this.currentUserAndRoleData, name))
                        {
                            this.errorProvider.SetError(this.textBoxNewName, DynamicUiData.AddNewUserRoleDialog_ProvidedUsernameAlreadyExisting);
                            return ConstantValues.ReturnFalse;
                        }

                        break;

                    case UserRoleEditType.Role:
                        if (UserManagerHelper.RoleNameIsExisting(this.currentUserAndRoleData, name))
                        {
                            this.errorProvider.SetError(this.textBoxNewName, DynamicUiData.AddNewUserRoleDialog_ProvidedGroupNameAlreadyExisting);
                            return ConstantValues.ReturnFalse;
                        }

                        break;
                }

                return ConstantValues.ReturnTrue;
            }

            /// <summary>
            /// Update permissions according to available roles.
            /// </summary>
            private void UpdatePermissions()
            {
                Collection<Role> availableRoles = new Collection<Role>();
                if (this.comboBoxExListBoxAvailableRoles.SelectedItem != null)
                {
                    Role targetRole = this.comboBoxExListBoxAvailableRoles.SelectedItem as Role;
                    availableRoles.Add(targetRole);
                    this.permissionEditor.UpdateDisplay(availableRoles);
                }
            }

            /// <summary>
            /// Load permissions for the roles.
            /// </summary>
            /// <param name="e">The event argument.</param>
            private void LoadPermissions(ItemCheckEventArgs e)
            {
                if (this.editType == UserRoleEditType.User)
                {
                    Collection<Role> availableRoles = new Collection<Role>();
                    foreach (object item in this.checkedListBoxLeftSide.CheckedItems)
                    {
                        availableRoles.Add(item as Role);
                    }

                    if (e.NewValue == CheckState.Checked)
                    {
                        Role targetRole = this.checkedListBoxLeftSide.Items[e.Index] as Role;
                        availableRoles.Add(targetRole);
                    }
                    else if (e.NewValue == CheckState.Unchecked)
                    {
                        Role targetRole = this.checkedListBoxLeftSide.Items[e.Index] as Role;
                        if (availableRoles.Contains(targetRole))
                        {
                            availableRoles.Remove(targetRole);
                        }
                    }

                    this.permissionEditor.UpdateDisplay(availableRoles);
                }
            }

            /// <summary>
            /// Event handler for Add button.
            /// </summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="e">Event arguments.</param>
            private void AddButton_Click(object sender, EventArgs e)
            {
                if (this.ValidateInputs())
                {
                    switch (this.editType)
                    {
                        case UserRoleEditType.User:
                            this.CreateNewUser();
                            break;

                        case UserRoleEditType.Role:
                            this.CreateNewRole();
                            break;
                    }
                }
            }

            /// <summary>
            /// Event handler for cancel button.
            /// </summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="e">Event arguments.</param>
            private void CancelButton_Click(object sender, EventArgs e)
            {
                this.DialogResult = DialogResult.Cancel;
            }

            /// <summary>
            /// Event handler when text box name changes.
            /// </summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="e">Event arguments.</param>
            private void TextBoxNewName_TextChanged(object sender, EventArgs e)
            {
                if (!this.isInitializing)
                {
                    this.errorProvider.Clear();
                }
            }

            /// <summary>
            /// Event handler when index changed.
            /// </summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="e">Event arguments.</param>
            private void ComboBoxExistingRoles_SelectedIndexChanged(object sender, EventArgs e)
            {
                if (!this.isInitializing)
                {
                    this.UpdatePermissions();
                }
            }

            /// <summary>
            /// Event handler for item check.
            /// </summary>
            /// <param name="sender">Event sender.</param>
            /// <param name="e">Event arguments.</param>
            private void ListBoxItemsChecked_ItemCheck(object sender, ItemCheckEventArgs e)
            {
                if (!this.isInitializing)
                {
                    this.LoadPermissions(e);
                }
            }

            protected override void Dispose(bool disposing)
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
            #endregion Methods

            #region Windows Form Designer Specifics

            #region Private Fields
            private System.ComponentModel.IContainer components;
            private PanelEx rootPanel;
            private System.Windows.Forms.Panel fillPanel;
            private TextBoxX textBoxNewName;
            private LabelX labelNewName;
            private ButtonX buttonOkDestination;
            private ButtonX buttonCancel;
            private System.Windows.Forms.Panel panelButton;
            private System.Windows.Forms.Panel panelLeftSideRightSidePanel;
            private System.Windows.Forms.CheckedListBox checkedListBoxLeftSide;
            private System.Windows.Forms.Panel panelLeftSideLeftSidePanel;
            private LabelX labelLeftLabel;
            private LabelX labelPreDefinedRoles;
            private System.Windows.Forms.Panel panelPasswordPanel;
            private TextBoxX textBoxConfirmPassword;
            private TextBoxX textBoxPassword;
            private LabelX labelConfirmPassword;
            private LabelX labelPassword;
            private System.Windows.Forms.ErrorProvider errorProvider;
            private System.Windows.Forms.Panel panelRightSideRightPanel;
            private LabelX labelRightSideLabel;
            private ComboBoxEx comboBoxExListBoxAvailableRoles;
            private System.Windows.Forms.Panel rootFillPanel;
            private System.Windows.Forms.Panel permissionControlPlaceHolder;
            #endregion

            private void InitializeComponent()
            {
                this.components = new System.ComponentModel.Container();
                System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AddNewUserRoleDialog));
                this.rootPanel = new DevComponents.DotNetBar.PanelEx();
                this.permissionControlPlaceHolder = new System.Windows.Forms.Panel();
                this.labelPreDefinedRoles = new DevComponents.DotNetBar.LabelX();
                this.fillPanel = new System.Windows.Forms.Panel();
                this.panelLeftSideRightSidePanel = new System.Windows.Forms.Panel();
                this.checkedListBoxLeftSide = new System.Windows.Forms.CheckedListBox();
                this.panelLeftSideLeftSidePanel = new System.Windows.Forms.Panel();
                this.labelLeftLabel = new DevComponents.DotNetBar.LabelX();
                this.panelRightSideRightPanel = new System.Windows.Forms.Panel();
                this.comboBoxExListBoxAvailableRoles = new DevComponents.DotNetBar.Controls.ComboBoxEx();
                this.labelRightSideLabel = new DevComponents.DotNetBar.LabelX();
                this.panelPasswordPanel = new System.Windows.Forms.Panel();
                this.labelConfirmPassword = new DevComponents.DotNetBar.LabelX();
                this.textBoxConfirmPassword = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.textBoxPassword = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.labelPassword = new DevComponents.DotNetBar.LabelX();
                this.rootFillPanel = new System.Windows.Forms.Panel();
                this.textBoxNewName = new DevComponents.DotNetBar.Controls.TextBoxX();
                this.labelNewName = new DevComponents.DotNetBar.LabelX();
                this.panelButton = new System.Windows.Forms.Panel();
                this.buttonCancel = new DevComponents.DotNetBar.ButtonX();
                this.buttonOkDestination = new DevComponents.DotNetBar.ButtonX();
                this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
                this.rootPanel.SuspendLayout();
                this.fillPanel.SuspendLayout();
                this.panelLeftSideRightSidePanel.SuspendLayout();
                this.panelLeftSideLeftSidePanel.SuspendLayout();
                this.panelRightSideRightPanel.SuspendLayout();
                this.panelPasswordPanel.SuspendLayout();
                this.rootFillPanel.SuspendLayout();
                this.panelButton.SuspendLayout();
                ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
                this.SuspendLayout();
                // 
                // rootPanel
                // 
                this.rootPanel.CanvasColor = System.Drawing.SystemColors.Control;
                this.rootPanel.ColorSchemeStyle = DevComponents.DotNetBar.eDotNetBarStyle.Office2007;
                this.rootPanel.Controls.Add(this.permissionControlPlaceHolder);
                this.rootPanel.Controls.Add(this.labelPreDefinedRoles);
                this.rootPanel.Controls.Add(this.fillPanel);
                this.rootPanel.Controls.Add(this.panelButton);
                resources.ApplyResources(this.rootPanel, "rootPanel");
                this.rootPanel.Name = "rootPanel";
                this.rootPanel.Style.Alignment = System.Drawing.StringAlignment.Center;
                this.rootPanel.Style.BackColor1.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground;
                this.rootPanel.Style.BackColor2.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBackground2;
                this.rootPanel.Style.Border = DevComponents.DotNetBar.eBorderType.None;
                this.rootPanel.Style.BorderColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelBorder;
                this.rootPanel.Style.ForeColor.ColorSchemePart = DevComponents.DotNetBar.eColorSchemePart.PanelText;
                this.rootPanel.Style.GradientAngle = 90;
                // 
                // permissionControlPlaceHolder
                // 
                resources.ApplyResources(this.permissionControlPlaceHolder, "permissionControlPlaceHolder");
                this.permissionControlPlaceHolder.Name = "permissionControlPlaceHolder";
                // 
                // labelPreDefinedRoles
                // 
                resources.ApplyResources(this.labelPreDefinedRoles, "labelPreDefinedRoles");
                this.labelPreDefinedRoles.Name = "labelPreDefinedRoles";
                // 
                // fillPanel
                // 
                this.fillPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
                this.fillPanel.Controls.Add(this.panelLeftSideRightSidePanel);
                this.fillPanel.Controls.Add(this.panelLeftSideLeftSidePanel);
                this.fillPanel.Controls.Add(this.panelRightSideRightPanel);
                this.fillPanel.Controls.Add(this.panelPasswordPanel);
                this.fillPanel.Controls.Add(this.rootFillPanel);
                resources.ApplyResources(this.fillPanel, "fillPanel");
                this.fillPanel.Name = "fillPanel";
                // 
                // panelLeftSideRightSidePanel
                // 
                this.panelLeftSideRightSidePanel.Controls.Add(this.checkedListBoxLeftSide);
                resources.ApplyResources(this.panelLeftSideRightSidePanel, "panelLeftSideRightSidePanel");
                this.panelLeftSideRightSidePanel.Name = "panelLeftSideRightSidePanel";
                // 
                // checkedListBoxLeftSide
                // 
                resources.ApplyResources(this.checkedListBoxLeftSide, "checkedListBoxLeftSide");
                this.checkedListBoxLeftSide.CheckOnClick = true;
                this.checkedListBoxLeftSide.FormattingEnabled = true;
                this.checkedListBoxLeftSide.Name = "checkedListBoxLeftSide";
                this.checkedListBoxLeftSide.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler(this.ListBoxItemsChecked_ItemCheck);
                // 
                // panelLeftSideLeftSidePanel
                // 
                this.panelLeftSideLeftSidePanel.Controls.Add(this.labelLeftLabel);
                resources.ApplyResources(this.panelLeftSideLeftSidePanel, "panelLeftSideLeftSidePanel");
                this.panelLeftSideLeftSidePanel.Name = "panelLeftSideLeftSidePanel";
                // 
                // labelLeftLabel
                // 
                resources.ApplyResources(this.labelLeftLabel, "labelLeftLabel");
                this.labelLeftLabel.Name = "labelLeftLabel";
                // 
                // panelRightSideRightPanel
                // 
                this.panelRightSideRightPanel.Controls.Add(this.comboBoxExListBoxAvailableRoles);
                this.panelRightSideRightPanel.Controls.Add(this.labelRightSideLabel);
                resources.ApplyResources(this.panelRightSideRightPanel, "panelRightSideRightPanel");
                this.panelRightSideRightPanel.Name = "panelRightSideRightPanel";
                // 
                // comboBoxExListBoxAvailableRoles
                // 
                this.comboBoxExListBoxAvailableRoles.DisplayMember = "Text";
                this.comboBoxExListBoxAvailableRoles.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
                this.comboBoxExListBoxAvailableRoles.FormattingEnabled = true;
                resources.ApplyResources(this.comboBoxExListBoxAvailableRoles, "comboBoxExListBoxAvailableRoles");
                this.comboBoxExListBoxAvailableRoles.Name = "comboBoxExListBoxAvailableRoles";
                this.comboBoxExListBoxAvailableRoles.SelectedIndexChanged += new System.EventHandler(this.ComboBoxExistingRoles_SelectedIndexChanged);
                // 
                // labelRightSideLabel
                // 
                resources.ApplyResources(this.labelRightSideLabel, "labelRightSideLabel");
                this.labelRightSideLabel.Name = "labelRightSideLabel";
                // 
                // panelPasswordPanel
                // 
                this.panelPasswordPanel.Controls.Add(this.labelConfirmPassword);
                this.panelPasswordPanel.Controls.Add(this.textBoxConfirmPassword);
                this.panelPasswordPanel.Controls.Add(this.textBoxPassword);
                this.panelPasswordPanel.Controls.Add(this.labelPassword);
                resources.ApplyResources(this.panelPasswordPanel, "panelPasswordPanel");
                this.panelPasswordPanel.Name = "panelPasswordPanel";
                // 
                // labelConfirmPassword
                // 
                resources.ApplyResources(this.labelConfirmPassword, "labelConfirmPassword");
                this.labelConfirmPassword.Name = "labelConfirmPassword";
                // 
                // textBoxConfirmPassword
                // 
                this.textBoxConfirmPassword.Border.Class = "TextBoxBorder";
                resources.ApplyResources(this.textBoxConfirmPassword, "textBoxConfirmPassword");
                this.textBoxConfirmPassword.Name = "textBoxConfirmPassword";
                // 
                // textBoxPassword
                // 
                this.textBoxPassword.Border.Class = "TextBoxBorder";
                resources.ApplyResources(this.textBoxPassword, "textBoxPassword");
                this.textBoxPassword.Name = "textBoxPassword";
                // 
                // labelPassword
                // 
                resources.ApplyResources(this.labelPassword, "labelPassword");
                this.labelPassword.Name = "labelPassword";
                // 
                // rootFillPanel
                // 
                this.rootFillPanel.Controls.Add(this.textBoxNewName);
                this.rootFillPanel.Controls.Add(this.labelNewName);
                resources.ApplyResources(this.rootFillPanel, "rootFillPanel");
                this.rootFillPanel.Name = "rootFillPanel";
                // 
                // textBoxNewName
                // 
                this.textBoxNewName.Border.Class = "TextBoxBorder";
                resources.ApplyResources(this.textBoxNewName, "textBoxNewName");
                this.textBoxNewName.Name = "textBoxNewName";
                this.textBoxNewName.TextChanged += new System.EventHandler(this.TextBoxNewName_TextChanged);
                // 
                // labelNewName
                // 
                resources.ApplyResources(this.labelNewName, "labelNewName");
                this.labelNewName.Name = "labelNewName";
                // 
                // panelButton
                // 
                this.panelButton.Controls.Add(this.buttonCancel);
                this.panelButton.Controls.Add(this.buttonOkDestination);
                resources.ApplyResources(this.panelButton, "panelButton");
                this.panelButton.Name = "panelButton";
                // 
                // buttonCancel
                // 
                this.buttonCancel.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                resources.ApplyResources(this.buttonCancel, "buttonCancel");
                this.buttonCancel.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
                this.buttonCancel.Name = "buttonCancel";
                this.buttonCancel.Click += new System.EventHandler(this.CancelButton_Click);
                // 
                // buttonOkDestination
                // 
                this.buttonOkDestination.AccessibleRole = System.Windows.Forms.AccessibleRole.PushButton;
                resources.ApplyResources(this.buttonOkDestination, "buttonOkDestination");
                this.buttonOkDestination.ColorTable = DevComponents.DotNetBar.eButtonColor.OrangeWithBackground;
                this.buttonOkDestination.Name = "buttonOkDestination";
                this.buttonOkDestination.Click += new System.EventHandler(this.AddButton_Click);
                // 
                // errorProvider
                // 
                this.errorProvider.ContainerControl = this;
                // 
                // AddNewUserRoleDialog
                // 
                resources.ApplyResources(this, "$this");
                this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
                this.CancelButton = this.buttonCancel;
                this.Controls.Add(this.rootPanel);
                this.FormBorderStyle = FormBorderStyle.FixedSingle;
                this.MaximizeBox = false;
                this.MinimizeBox = false;
                this.Name = "AddNewUserRoleDialog";
                this.ShowIcon = false;
                this.ShowInTaskbar = false;
                this.rootPanel.ResumeLayout(false);
                this.rootPanel.PerformLayout();
                this.fillPanel.ResumeLayout(false);
                this.panelLeftSideRightSidePanel.ResumeLayout(false);
                this.panelLeftSideLeftSidePanel.ResumeLayout(false);
                this.panelLeftSideLeftSidePanel.PerformLayout();
                this.panelRightSideRightPanel.ResumeLayout(false);
                this.panelRightSideRightPanel.PerformLayout();
                this.panelPasswordPanel.ResumeLayout(false);
                this.panelPasswordPanel.PerformLayout();
                this.rootFillPanel.ResumeLayout(false);
                this.rootFillPanel.PerformLayout();
                this.panelButton.ResumeLayout(false);
                ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
                this.ResumeLayout(false);
            }
            #endregion
        }
    }
