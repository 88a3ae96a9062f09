/*
 * Lets an administrator edit an in-memory set of users and roles through two tree views, two
 * checked lists and several buttons, and hands the updated data to a host after adds, deletes,
 * membership changes and imports. PopulateTrees rebuilds both trees from _Data and selects a first
 * node in each; UpdateUserInfo and UpdateRoleInfo then refill the checked lists showing which
 * roles a user holds and which users a role contains. Membership edits from either list go through
 * ApplyRoleMembershipChange, which will not let the signed-in user drop a role that
 * UserManagerHelper.IsAllowedWithoutRole reports as needed for the admin privileges rule. The
 * _busyUpdating flag is set around every programmatic refresh so the event handlers ignore the
 * changes it causes, and _dirty records that an edit or selection change happened.
 */
namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    using A;
    using Ixtador.Framework;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Windows.Forms;

    public partial class UserRoleEditor : UserControl
    {
        /// <summary>
        /// The signed-in user, compared with Equals so that this account cannot be deleted and
        /// cannot lose the role that keeps its admin privileges.
        /// </summary>
        private User _currentUser;
        /// <summary>
        /// Data being edited; mutated in place by deletes, membership changes, renames and imports,
        /// but replaced by a new object when an add dialog returns OK.
        /// </summary>
        private UserAndRoleData _Data;
        /// <summary>
        /// Re-entrancy guard: true while this code itself changes selections, check states or the
        /// log-on checkbox, so the AfterSelect, ItemCheck and CheckedChanged handlers skip their
        /// work instead of treating those changes as user edits.
        /// </summary>
        private bool _busyUpdating;
        /// <summary>
        /// Set by the edit handlers and by tree selection changes, read through IsDataChanged, and
        /// never cleared in this class.
        /// </summary>
        private bool _dirty;
        /// <summary>
        /// Receives _Data after adds, deletes, membership changes and imports; the parameterless
        /// constructor leaves it unset.
        /// </summary>
        private IUserDataReceiver _host;

        /// <summary>
        /// Leaves _Data, _host and _currentUser unset and does not fill the trees; setting
        /// UserRoleData later does not call PopulateTrees either.
        /// </summary>
        public UserRoleEditor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Fills both trees at once, so dataToEdit must already hold the users and roles to show.
        /// </summary>
        internal UserRoleEditor(IUserDataReceiver host, User paramCurrentUser, UserAndRoleData dataToEdit)
        {
            this.InitializeComponent();
            this._currentUser = paramCurrentUser;
            this._Data = dataToEdit;
            this._host = host;
            // Needs _Data assigned first, since PopulateTrees reads users, roles and the log-on
            // flag from it.
            this.PopulateTrees();
        }

        /// <summary>
        /// The setter only swaps the reference; the trees and lists keep showing the previous data
        /// until PopulateTrees runs again.
        /// </summary>
        internal UserAndRoleData UserRoleData
        {
            get
            {
                try
                {
                    return this._Data;
                }
                catch (Exception exception)
                {
                    HEL.A(exception, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    this._Data = value;
                }
                catch (Exception exception)
                {
                    HEL.D(exception, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// True once any edit, import or tree selection change has happened since construction.
        /// </summary>
        internal bool IsDataChanged
        {
            get
            {
                try
                {
                    return this._dirty;
                }
                catch (Exception exception)
                {
                    HEL.A(exception, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Rebuilds both trees from _Data, tagging each node with its User or Role object so the
        /// handlers can read the selected entity back from SelectedNode.Tag. Roles are enumerated
        /// by dictionary key and each value is looked up by that key.
        /// </summary>
        private void PopulateTrees()
        {
            IEnumerator<User> enumerator = null;
            User current = null;
            TreeNode node = null;
            Dictionary<string, Role>.KeyCollection.Enumerator enumerator2 = new Dictionary<string, Role>.KeyCollection.Enumerator();
            string str = null;
            Role role = null;
            TreeNode node2 = null;
            try
            {
                // Guards the checkbox assignment, the node adds and the selection changes below so
                // their handlers do not run and do not mark the data dirty.
                this._busyUpdating = true;
                // Without the guard this assignment would raise CheckedChanged and write the same
                // value back into _Data.
                this.checkBoxLogOnEnabled.Checked = this._Data.LogOnEnabled;
                this.treeViewUsers.Nodes.Clear();
                enumerator = this._Data.AllUsers.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        node = new TreeNode();
                        node.Text = current.UserName;
                        node.Tag = current;
                        this.treeViewUsers.Nodes.Add(node);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                // Sorts by node text, that is by user name, so the first node selected below is
                // the alphabetically first user.
                this.treeViewUsers.Sort();
                this.treeViewRoles.Nodes.Clear();
                enumerator2 = this._Data.AllRoles.Keys.GetEnumerator();
                try
                {
                    while (enumerator2.MoveNext())
                    {
                        str = enumerator2.Current;
                        role = this._Data.AllRoles[str];
                        node2 = new TreeNode();
                        node2.Text = role.RoleName;
                        node2.Tag = role;
                        this.treeViewRoles.Nodes.Add(node2);
                    }
                }
                finally
                {
                    enumerator2.Dispose();
                }
                this.treeViewRoles.Sort();
                // The nodes were just cleared, so after a rebuild with, say, three roles the first
                // role in sorted order becomes selected; an empty tree keeps no selection and its
                // info panel is disabled.
                if ((this.treeViewRoles.Nodes.Count > 0) && (this.treeViewRoles.SelectedNode == null))
                {
                    this.treeViewRoles.SelectedNode = this.treeViewRoles.Nodes[0];
                }
                if ((this.treeViewUsers.Nodes.Count > 0) && (this.treeViewUsers.SelectedNode == null))
                {
                    this.treeViewUsers.SelectedNode = this.treeViewUsers.Nodes[0];
                }
                // Refills both checked lists while the guard is still set, so the check states
                // applied there do not reach the ItemCheck handlers.
                this.UpdateUserInfo();
                this.UpdateRoleInfo();
                this._busyUpdating = false;
            }
            catch (Exception exception)
            {
                HEL.G(exception, this, enumerator, current, node, enumerator2, str, role, node2);
                throw;
            }
        }

        /// <summary>
        /// Enables the role panel and lists the role's members only when a role node is selected;
        /// with no selection the panel is disabled and its list keeps its old items.
        /// </summary>
        private void UpdateRoleInfo()
        {
            Role selectedRole = null;
            try
            {
                if (this.treeViewRoles.SelectedNode != null)
                {
                    this.groupPanelRoleInfo.Enabled = true;
                    // The Tag was set to a Role by PopulateTrees, so the cast yields the role
                    // object itself.
                    selectedRole = this.treeViewRoles.SelectedNode.Tag as Role;
                    this.FillRoleUsers(selectedRole);
                }
                else
                {
                    this.groupPanelRoleInfo.Enabled = false;
                }
            }
            catch (Exception exception)
            {
                HEL.D(exception, this, selectedRole);
                throw;
            }
        }

        /// <summary>
        /// Enables the user panel and lists the user's roles only when a user node is selected;
        /// otherwise the panel is disabled.
        /// </summary>
        private void UpdateUserInfo()
        {
            User selectedUser = null;
            try
            {
                if (this.treeViewUsers.SelectedNode != null)
                {
                    this.groupPanelUserInfo.Enabled = true;
                    // The Tag was set to a User by PopulateTrees.
                    selectedUser = this.treeViewUsers.SelectedNode.Tag as User;
                    this.FillUserRoles(selectedUser);
                }
                else
                {
                    this.groupPanelUserInfo.Enabled = false;
                }
            }
            catch (Exception exception)
            {
                HEL.D(exception, this, selectedUser);
                throw;
            }
        }

        /// <summary>
        /// Lists every role in the checked list as Role objects, then checks the ones
        /// UserManagerHelper.IsUserInGroup reports for the user.
        /// </summary>
        private void FillUserRoles(User selectedUser)
        {
            Dictionary<string, Role>.KeyCollection.Enumerator enumerator = new Dictionary<string, Role>.KeyCollection.Enumerator();
            string str = null;
            Role role = null;
            int num = 0;
            Role item = null;
            try
            {
                // Clearing first makes each refill start from scratch, so checks from the
                // previously selected user do not carry over.
                this.checkedListBoxUserRoles.Items.Clear();
                enumerator = this._Data.AllRoles.Keys.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        str = enumerator.Current;
                        role = this._Data.AllRoles[str];
                        this.checkedListBoxUserRoles.Items.Add(role);
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                // Sorting happens before the check loop, so num indexes the sorted order; with
                // roles added as B then A, A ends up at index 0 and its check state is set at
                // index 0.
                this.checkedListBoxUserRoles.Sorted = true;
                for (num = 0; num < this.checkedListBoxUserRoles.Items.Count; num += 1)
                {
                    item = this.checkedListBoxUserRoles.Items[num] as Role;
                    // A null user leaves every role unchecked.
                    if ((selectedUser != null) && UserManagerHelper.IsUserInGroup(selectedUser, item.RoleId))
                    {
                        this.checkedListBoxUserRoles.SetItemCheckState(num, CheckState.Checked);
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.D(exception, this, selectedUser, enumerator, str, role, num, item);
                throw;
            }
        }

        /// <summary>
        /// Mirror of FillUserRoles for the role side: lists every user and checks those
        /// UserManagerHelper.IsUserInRole reports as members of the role.
        /// </summary>
        private void FillRoleUsers(Role selectedRole)
        {
            IEnumerator<User> enumerator = null;
            User current = null;
            int num = 0;
            User item = null;
            try
            {
                this.checkedListBoxRoleUsers.Items.Clear();
                enumerator = this._Data.AllUsers.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        this.checkedListBoxRoleUsers.Items.Add(current);
                    }
                }
                finally
                {
                    if (enumerator != null)
                    {
                        enumerator.Dispose();
                    }
                }
                // Sorted before checking for the same reason as in FillUserRoles: the indexes used
                // below must match the final order.
                this.checkedListBoxRoleUsers.Sorted = true;
                for (num = 0; num < this.checkedListBoxRoleUsers.Items.Count; num += 1)
                {
                    item = this.checkedListBoxRoleUsers.Items[num] as User;
                    if ((selectedRole != null) && UserManagerHelper.IsUserInRole(selectedRole, item))
                    {
                        this.checkedListBoxRoleUsers.SetItemCheckState(num, CheckState.Checked);
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.F(exception, this, selectedRole, enumerator, current, num, item);
                throw;
            }
        }

        /// <summary>
        /// Called from the ItemCheck handlers before the box changes state, so e.NewValue is the
        /// pending state. Checking adds the role ID to the user's AssignedRoles; unchecking removes
        /// it unless the current user would lose admin privileges.
        /// </summary>
        private void ApplyRoleMembershipChange(ItemCheckEventArgs e, User selectedUser, Role selectedRole)
        {
            bool canRemove = false;
            int index = 0;
            MessageBoxOptions options = 0;
            try
            {
                if (e.NewValue == CheckState.Unchecked)
                {
                    // Removal is allowed by default, so any user other than the signed-in one can
                    // lose any role.
                    canRemove = true;
                    if (selectedUser.Equals(this._currentUser))
                    {
                        canRemove = false;
                        // Finds the signed-in user's entry in AllUsers and asks whether that user
                        // still satisfies the admin privileges rule once selectedRole is taken
                        // away.
                        index = this._Data.AllUsers.IndexOf(this._currentUser);
                        if (UserManagerHelper.IsAllowedWithoutRole(this._Data, this._Data.AllUsers[index], RuleMatrix.AdminPrivilegesRule.RuleKey, selectedRole.RoleId))
                        {
                            canRemove = true;
                        }
                    }
                    if (canRemove)
                    {
                        selectedUser.AssignedRoles.Remove(selectedRole.RoleId);
                    }
                    else
                    {
                        // Setting NewValue back to CurrentValue cancels the pending uncheck, so
                        // the box stays checked and AssignedRoles is untouched.
                        e.NewValue = e.CurrentValue;
                        // Right-to-left UI cultures get right-to-left reading and right alignment
                        // in the message box; other cultures get no options.
                        options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                        MessageBox.Show(UsersAndGroupsTexts.ErrorMessage_UserRoleEditor_DontRemovePermissionEditingCapability, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                    }
                }
                else
                {
                    selectedUser.AssignedRoles.Add(selectedRole.RoleId);
                }
                // Both lists are cleared and refilled under the guard, so the check states set
                // during the refill do not start another ItemCheck round.
                this._busyUpdating = true;
                this.UpdateUserInfo();
                this.UpdateRoleInfo();
                this._busyUpdating = false;
            }
            catch (Exception exception)
            {
                HEL.D(exception, this, e, selectedUser, selectedRole, canRemove, index, options);
                throw;
            }
        }

        /// <summary>
        /// Re-reads each node's text from its tagged User or Role after a rename; the trees are not
        /// re-sorted, so a renamed entry keeps its position.
        /// </summary>
        private void RefreshNodeTexts()
        {
            IEnumerator enumerator = null;
            IDisposable disposable = null;
            try
            {
                enumerator = this.treeViewUsers.Nodes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        TreeNode current = (TreeNode)enumerator.Current;
                        current.Text = (current.Tag as User).UserName;
                    }
                }
                finally
                {
                    // The non-generic enumerator is disposed only when it implements IDisposable.
                    disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
                enumerator = this.treeViewRoles.Nodes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        TreeNode node = (TreeNode)enumerator.Current;
                        node.Text = (node.Tag as Role).RoleName;
                    }
                }
                finally
                {
                    disposable = enumerator as IDisposable;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.B(exception, this, enumerator, disposable);
                throw;
            }
        }

        /// <summary>
        /// Refreshes only the role-side list for the new selection; the guard skips it during
        /// PopulateTrees and other refreshes, and otherwise _dirty is set even though only the
        /// selection moved.
        /// </summary>
        private void treeViewRoles_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (!this._busyUpdating)
                {
                    this._busyUpdating = true;
                    this.UpdateRoleInfo();
                    this._dirty = true;
                    this._busyUpdating = false;
                }
            }
            catch (Exception exception)
            {
                HEL.B(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Refreshes only the user-side list for the new selection; skipped during refreshes and
        /// otherwise sets _dirty.
        /// </summary>
        private void treeViewUsers_AfterSelect(object sender, TreeViewEventArgs e)
        {
            try
            {
                if (!this._busyUpdating)
                {
                    this._busyUpdating = true;
                    this.UpdateUserInfo();
                    this._dirty = true;
                    this._busyUpdating = false;
                }
            }
            catch (Exception exception)
            {
                HEL.B(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// The dialog works on a clone of _Data, so cancelling leaves the current data untouched;
        /// on OK the dialog's data replaces _Data, goes to the host, and the trees are rebuilt.
        /// </summary>
        private void buttonUserAdd_Click(object sender, EventArgs e)
        {
            AddNewUserRoleDialog dialog = null;
            try
            {
                dialog = new AddNewUserRoleDialog(UserRoleEditType.User, this._Data.Clone());
                dialog.InitializeDialog();
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this._Data = dialog.UserAndRoleData;
                    this._host.ReceiveUserAndRoleData(this._Data);
                    this.PopulateTrees();
                    this._dirty = true;
                }
            }
            catch (Exception exception)
            {
                HEL.E(exception, this, sender, e, dialog);
                throw;
            }
        }

        /// <summary>
        /// Deletes the selected user after a Yes/No confirmation, but refuses outright when it is
        /// the signed-in user; does nothing when no user node is selected.
        /// </summary>
        private void buttonUserDelete_Click(object sender, EventArgs e)
        {
            User selectedUser = null;
            MessageBoxOptions options = 0;
            try
            {
                if (this.treeViewUsers.SelectedNode != null)
                {
                    selectedUser = this.treeViewUsers.SelectedNode.Tag as User;
                    // Options are computed once and shared by both message boxes below.
                    options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                    if (selectedUser.Equals(this._currentUser))
                    {
                        MessageBox.Show(UsersAndGroupsTexts.ErrorMsg_UserRoleEditor_CannotRemoveOwnAccount, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                    }
                    else if (MessageBox.Show(UsersAndGroupsTexts.ErrorMsg_UserRoleEditor_UserRemoveConfirmation, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, options) == DialogResult.Yes)
                    {
                        // The removed user's AssignedRoles go with the User object, so no role
                        // data needs separate cleanup.
                        this._Data.AllUsers.Remove(selectedUser);
                        this._host.ReceiveUserAndRoleData(this._Data);
                        this.PopulateTrees();
                        this._dirty = true;
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.C(exception, this, sender, e, selectedUser, options);
                throw;
            }
        }

        /// <summary>
        /// Same clone-and-replace flow as adding a user, with the dialog set to create a role.
        /// </summary>
        private void buttonRoleAdd_Click(object sender, EventArgs e)
        {
            AddNewUserRoleDialog dialog = null;
            try
            {
                dialog = new AddNewUserRoleDialog(UserRoleEditType.Role, this._Data.Clone());
                dialog.InitializeDialog();
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    this._Data = dialog.UserAndRoleData;
                    this._host.ReceiveUserAndRoleData(this._Data);
                    this.PopulateTrees();
                    this._dirty = true;
                }
            }
            catch (Exception exception)
            {
                HEL.E(exception, this, sender, e, dialog);
                throw;
            }
        }

        /// <summary>
        /// Deletes the selected role only if the signed-in user would keep admin privileges without
        /// it; otherwise shows a warning and changes nothing.
        /// </summary>
        private void buttonRoleDelete_Click(object sender, EventArgs e)
        {
            Role selectedRole = null;
            int index = 0;
            MessageBoxOptions options = 0;
            IEnumerator<User> enumerator = null;
            User current = null;
            MessageBoxOptions options2 = 0;
            try
            {
                if (this.treeViewRoles.SelectedNode != null)
                {
                    selectedRole = this.treeViewRoles.SelectedNode.Tag as Role;
                    index = this._Data.AllUsers.IndexOf(this._currentUser);
                    if (UserManagerHelper.IsAllowedWithoutRole(this._Data, this._Data.AllUsers[index], RuleMatrix.AdminPrivilegesRule.RuleKey, selectedRole.RoleId))
                    {
                        options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                        if (MessageBox.Show(UsersAndGroupsTexts.ErrorMsg_UserRoleEditor_RoleRemoveConfirmation, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button1, options) == DialogResult.Yes)
                        {
                            // Strips the role ID from every user's AssignedRoles before the role
                            // itself is removed, so no user is left holding the ID of a role that
                            // no longer exists.
                            enumerator = this._Data.AllUsers.GetEnumerator();
                            try
                            {
                                while (enumerator.MoveNext())
                                {
                                    current = enumerator.Current;
                                    if (current.AssignedRoles.Contains(selectedRole.RoleId))
                                    {
                                        current.AssignedRoles.Remove(selectedRole.RoleId);
                                    }
                                }
                            }
                            finally
                            {
                                if (enumerator != null)
                                {
                                    enumerator.Dispose();
                                }
                            }
                            // AllRoles is removed from by RoleId, so the dictionary's keys are the
                            // role IDs.
                            this._Data.AllRoles.Remove(selectedRole.RoleId);
                            this._host.ReceiveUserAndRoleData(this._Data);
                            this.PopulateTrees();
                            this._dirty = true;
                        }
                    }
                    else
                    {
                        options2 = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                        MessageBox.Show(UsersAndGroupsTexts.ErrorMsg_UserRoleEditor_CannotRemoveRoleCannotLosePremissionEditCapability, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options2);
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.E(exception, this, sender, e, selectedRole, index, options, enumerator, current, options2);
                throw;
            }
        }

        /// <summary>
        /// A check change in the user's role list: the item at e.Index is a Role and the user comes
        /// from the user tree. The host receives _Data and _dirty is set even when
        /// ApplyRoleMembershipChange cancels a removal.
        /// </summary>
        private void checkedListBoxUserRoles_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            User selectedItem = null;
            Role role = null;
            try
            {
                if (!this._busyUpdating)
                {
                    if (this.treeViewUsers.SelectedNode != null)
                    {
                        selectedItem = this.treeViewUsers.SelectedNode.Tag as User;
                        // Direct cast because FillUserRoles adds only Role objects to this list.
                        role = (Role) this.checkedListBoxUserRoles.Items[e.Index];
                        this.ApplyRoleMembershipChange(e, selectedItem, role);
                        this._host.ReceiveUserAndRoleData(this._Data);
                        this._dirty = true;
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.C(exception, this, sender, e, selectedItem, role);
                throw;
            }
        }

        /// <summary>
        /// A check change in the role's member list, the mirror of the handler above: the item at
        /// e.Index is a User and the role comes from the role tree.
        /// </summary>
        private void checkedListBoxRoleUsers_ItemCheck(object sender, ItemCheckEventArgs e)
        {
            Role selectedItem = null;
            User user = null;
            try
            {
                if (!this._busyUpdating)
                {
                    if (this.treeViewRoles.SelectedNode != null)
                    {
                        selectedItem = this.treeViewRoles.SelectedNode.Tag as Role;
                        user = (User) this.checkedListBoxRoleUsers.Items[e.Index];
                        this.ApplyRoleMembershipChange(e, user, selectedItem);
                        this._host.ReceiveUserAndRoleData(this._Data);
                        this._dirty = true;
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.C(exception, this, sender, e, selectedItem, user);
                throw;
            }
        }

        /// <summary>
        /// Shows the permissions of the selected user's role set with editing disabled; nothing is
        /// written back to the user or to _Data.
        /// </summary>
        private void buttonUserEditRoles_Click(object sender, EventArgs e)
        {
            User user = null;
            ViewEditPermissionVM dataContext = null;
            try
            {
                if (this.treeViewUsers.SelectedNode != null)
                {
                    user = this.treeViewUsers.SelectedNode.Tag as User;
                    ViewEditPermissionView window = new ViewEditPermissionView(HDL.A(49013));
                    // The role set comes from UserManagerHelper.GetRoleSet for this user; false
                    // turns editing off in the view model.
                    dataContext = new ViewEditPermissionVM(UserRoleEditType.User, false, UserManagerHelper.GetRoleSet(this._Data, user));
                    window.DataContext = dataContext;
                    bool? nullable = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(window);
                }
            }
            catch (Exception exception)
            {
                HEL.C(exception, this, sender, e, user, dataContext);
                throw;
            }
        }

        /// <summary>
        /// Shows the rule values of the selected role in a permission window and writes back the
        /// edited values on OK. Editing is turned off when the signed-in user would lose admin
        /// privileges without this role. The host is not called here; only _dirty records the
        /// change.
        /// </summary>
        private void buttonRoleEditUsers_Click(object sender, EventArgs e)
        {
            Role item = null;
            bool editingEnabled = false;
            int index = 0;
            List<Role> roleList = null;
            ViewEditPermissionVM dataContext = null;
            bool? nullable = null;
            try
            {
                if (this.treeViewRoles.SelectedNode != null)
                {
                    item = this.treeViewRoles.SelectedNode.Tag as Role;
                    editingEnabled = true;
                    index = this._Data.AllUsers.IndexOf(this._currentUser);
                    if (!UserManagerHelper.IsAllowedWithoutRole(this._Data, this._Data.AllUsers[index], RuleMatrix.AdminPrivilegesRule.RuleKey, item.RoleId))
                    {
                        editingEnabled = false;
                    }
                    // The view model takes a list, so the single role is wrapped in a one-item
                    // list.
                    roleList = new List<Role>();
                    roleList.Add(item);
                    ViewEditPermissionView window = new ViewEditPermissionView(HDL.A(49046));
                    dataContext = new ViewEditPermissionVM(UserRoleEditType.Role, editingEnabled, roleList);
                    window.DataContext = dataContext;
                    nullable = ScanMasterDesigner.Framework.Wpf.WindowHelper.ShowDialog(window);
                    if (nullable.Value)
                    {
                        // Replaces the role's rule values with the values returned by the view
                        // model.
                        item.ReplaceDictionaryValues(dataContext.GetRuleMatrixUpdatedValue());
                        this._dirty = true;
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.E(exception, this, sender, e, item, editingEnabled, index, roleList, dataContext, nullable);
                throw;
            }
        }

        /// <summary>
        /// Writes the checkbox state into _Data.LogOnEnabled; skipped while PopulateTrees sets the
        /// box from the data.
        /// </summary>
        private void checkBoxLogOnEnabled_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (!this._busyUpdating)
                {
                    this._Data.LogOnEnabled = this.checkBoxLogOnEnabled.Checked;
                    this._dirty = true;
                }
            }
            catch (Exception exception)
            {
                HEL.B(exception, this, sender, e);
                throw;
            }
        }

        /// <summary>
        /// Exports _Data to the chosen file after forcing the file extension with
        /// Path.ChangeExtension, so any extension the user typed is replaced and a name with none
        /// gets one.
        /// </summary>
        private void buttonUserSave_Click(object sender, EventArgs e)
        {
            SaveFileDialog dialog = null;
            string filename = null;
            try
            {
                dialog = new SaveFileDialog();
                dialog.Filter = HDL.A(49079);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    filename = Path.ChangeExtension(dialog.FileName, HDL.A(49124));
                    this._Data.ExportToFile(filename);
                }
            }
            catch (Exception exception)
            {
                HEL.C(exception, this, sender, e, dialog, filename);
                throw;
            }
        }

        /// <summary>
        /// Imports a file chosen by the user and merges it into _Data through
        /// UserManagerHelper.MergeUserAndRoleData, passing the signed-in user; only files whose
        /// extension matches the export extension are read.
        /// </summary>
        private void buttonUserCancel_Click(object sender, EventArgs e)
        {
            OpenFileDialog dialog = null;
            string filename = null;
            UserAndRoleData ds = null;
            MessageBoxOptions options = 0;
            try
            {
                dialog = new OpenFileDialog();
                dialog.Filter = HDL.A(49079);
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    filename = dialog.FileName;
                    // The extension is compared ordinally and without regard to case, so upper-
                    // and lower-case spellings of the same extension both pass.
                    if (string.Compare(Path.GetExtension(filename), HDL.A(49124), StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        ds = UserAndRoleData.ImportFromFile(filename);
                        UserManagerHelper.MergeUserAndRoleData(this._Data, ds, this._currentUser);
                        // The merge writes into _Data, so the host receives the same object it
                        // already holds, now updated.
                        this._host.ReceiveUserAndRoleData(this._Data);
                    }
                    else
                    {
                        options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign) : 0;
                        MessageBox.Show(UsersAndGroupsTexts.ErrorMessage_UserRoleEditor_DontRemovePermissionEditingCapability, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Warning, MessageBoxDefaultButton.Button1, options);
                    }
                }
                // The trees are rebuilt on every path, including a cancelled dialog or a rejected
                // extension.
                this.PopulateTrees();
            }
            catch (Exception exception)
            {
                HEL.D(exception, this, sender, e, dialog, filename, ds, options);
                throw;
            }
        }

        /// <summary>
        /// Renames the selected user through a dialog that gets the current name and _Data; on OK
        /// the name is changed on the User object, and node texts and both lists are refreshed
        /// under the guard. The host is not called here.
        /// </summary>
        private void buttonUserRename_Click(object sender, EventArgs e)
        {
            User selectedUser = null;
            EntityRenameDialog dialog = null;
            try
            {
                if (this.treeViewUsers.SelectedNode != null)
                {
                    selectedUser = this.treeViewUsers.SelectedNode.Tag as User;
                    dialog = new EntityRenameDialog(UserRoleEditType.User, selectedUser.UserName, this._Data);
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        selectedUser.UserName = dialog.NewName;
                        this._busyUpdating = true;
                        this.RefreshNodeTexts();
                        this.UpdateUserInfo();
                        this.UpdateRoleInfo();
                        this._busyUpdating = false;
                        this._dirty = true;
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.C(exception, this, sender, e, selectedUser, dialog);
                throw;
            }
        }

        /// <summary>
        /// Renames the selected role the same way as buttonUserRename_Click; the refreshed role
        /// name also appears in the users' checked role list.
        /// </summary>
        private void buttonRoleRename_Click(object sender, EventArgs e)
        {
            Role selectedRole = null;
            EntityRenameDialog dialog = null;
            try
            {
                if (this.treeViewRoles.SelectedNode != null)
                {
                    selectedRole = this.treeViewRoles.SelectedNode.Tag as Role;
                    dialog = new EntityRenameDialog(UserRoleEditType.Role, selectedRole.RoleName, this._Data);
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        selectedRole.RoleName = dialog.NewName;
                        this._busyUpdating = true;
                        this.RefreshNodeTexts();
                        this.UpdateUserInfo();
                        this.UpdateRoleInfo();
                        this._busyUpdating = false;
                        this._dirty = true;
                    }
                }
            }
            catch (Exception exception)
            {
                HEL.C(exception, this, sender, e, selectedRole, dialog);
                throw;
            }
        }

        /// <summary>
        /// Returns the users that UserManagerHelper.GetUsersWithOnlyJobFileList selects from the
        /// current data.
        /// </summary>
        internal IList<User> GetLicenseManagerUserList()
        {
            try
            {
                return UserManagerHelper.GetUsersWithOnlyJobFileList(this._Data);
            }
            catch (Exception exception)
            {
                HEL.A(exception, this);
                throw;
            }
        }
    }
}
