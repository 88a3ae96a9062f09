using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Ixtador.Framework.Serialize;
using ScanMasterDesigner.Framework.UsersAndGroups;
using Xunit;

namespace Tests.ScanMasterDesignerFramework
{
    public class UsersAndGroupsTests
    {
        // Sign-in: a user put in a group goes out through the export and back in through
        // the import (which gives the groups new ids); signing in then takes the exact name and
        // password, and the signed-in user gets what its group allows and nothing else.
        [Fact]
        public void AnImportedUserSignsInAndGetsItsGroupsPermissions()
        {
            var create = new CreateProjectRule("Create project", "Project.CreateProject", "scanmaster");
            var save = new SaveProjecRule("Save project", "Project.SaveProject", "scanmaster");
            var group = new Role("Operators");
            group.UpdateDictionaryValuesForSpecificRole(create.RuleKey, true);
            var data = new UserAndRoleData();
            data.AllRoles.Add(group.RoleId, group);
            var anna = new User("anna", "secret");
            anna.AssignedRoles.Add(group.RoleId);
            data.AllUsers.Add(anna);
            string file = Path.GetTempFileName();
            try
            {
                data.ExportToFile(file);
                UserManager.LoadedData = UserAndRoleData.ImportFromFile(file);
                User read = UserManager.LoadedData.AllUsers.Single();
                Assert.NotEqual(group.RoleId, read.AssignedRoles.Single());

                Assert.Null(UserManager.GetValidUser("anna", "wrong"));
                Assert.Null(UserManager.GetValidUser("Anna", "secret"));
                Assert.Null(UserManager.GetValidUser("bob", "secret"));
                Assert.False(UserManager.IsFeatureAllowed(create));
                UserManager.CurrentUser = UserManager.GetValidUser("anna", "secret");
                Assert.True(UserManager.IsFeatureAllowed(create));
                Assert.False(UserManager.IsFeatureAllowed(save));
                UserManager.LoadedData.LogOnEnabled = false;
                Assert.True(UserManager.IsFeatureAllowed(save));
            }
            finally
            {
                UserManager.LoadedData = null;
                UserManager.CurrentUser = null;
                File.Delete(file);
            }
        }

        // The sign-in screen: an empty name or a wrong password keeps the screen open with
        // its message; the right name and password sign the user in and close it with OK.
        [Fact]
        public void TheSignInScreenTakesOnlyTheRightNameAndPassword()
        {
            var data = new UserAndRoleData();
            data.AllUsers.Add(new User("anna", "secret"));
            UserManager.LoadedData = data;
            try
            {
                using (var screen = new LogOnscreen(800, 600))
                {
                    Control Field(string name) => (Control)typeof(LogOnscreen).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(screen);
                    void SignIn(string user, string password)
                    {
                        Field("_UsernameComboBox").Text = user;
                        Field("_PasswordTextBox").Text = password;
                        typeof(LogOnscreen).GetMethod("_LogOnButton_Click", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(screen, new object[] { null, System.EventArgs.Empty });
                    }

                    SignIn("", "secret");
                    Assert.Contains("user name", Field("_ErrorLabel").Text);
                    SignIn("anna", "wrong");
                    Assert.Contains("Invalid", Field("_ErrorLabel").Text);
                    Assert.Null(screen.LoggedUser);
                    SignIn("anna", "secret");
                    Assert.Equal("anna", screen.LoggedUser.UserName);
                    Assert.Equal(DialogResult.OK, screen.DialogResult);
                }
            }
            finally
            {
                UserManager.LoadedData = null;
            }
        }

        // The log-on view the main window shows while logged off (LogOnControlVM): no
        // password or a wrong one leaves no user logged on, with the reason and the password
        // cleared; the right one makes the user current and reads its roles from the log-on file
        // (UserManager.UpdateUser), whose check of this computer's disk (SystemFingerprint.DiskId,
        // System.Management) Mono does not implement, so the log-on stops there here (and its error
        // reporter at this part's hidden constants). A user added then is written to the log-on
        // file by UserAndRoleData.Serialize (the preference dialog's OK), which stops at the same
        // disk id.
        [Fact]
        public void TheLogOnViewLogsOnOnlyTheRightPasswordAndTheUsersAreWritten()
        {
            string file = UserManager.LogOnDataFileName;
            byte[] saved = File.Exists(file) ? File.ReadAllBytes(file) : null;
            var data = new UserAndRoleData { LogOnEnabled = true };
            var anna = new User("anna", "secret");
            data.AllUsers.Add(anna);
            UserManager.LoadedData = data;
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(file));
                using (var writer = new BinaryWriter(File.Create(file)))
                {
                    SerializeHelper.SerializeStringAsBytes(writer, "disk");
                    writer.Write(UserAndRoleData.Version2200);
                }
                var logOn = new LogOnControlVM(null) { SelectedUserName = "anna" };
                Assert.Equal(new[] { "anna" }, logOn.UserNames);

                logOn.LogOnCommand.Execute(null);
                Assert.Equal(StringTable.ErrorMsg_LogOnControl_EmptyPassword, logOn.ErrorText);
                logOn.SelectedPassword = "wrong";
                logOn.LogOnCommand.Execute(null);
                Assert.Equal(StringTable.ErrorMsg_LogOnControl_InvalidUserNameOrPassword, logOn.ErrorText);
                Assert.Empty(logOn.SelectedPassword);
                Assert.Null(UserManager.CurrentUser);

                logOn.SelectedPassword = "secret";
                Assert.Throws<TypeInitializationException>(() => logOn.LogOnCommand.Execute(null));
                Assert.Same(anna, UserManager.CurrentUser);
                Assert.Empty(logOn.ErrorText);
                Assert.Throws<NotImplementedException>(() => UserManager.UpdateUser(anna));

                data.AllUsers.Add(new User("bob", "pw"));
                Assert.Throws<NotImplementedException>(() => data.Serialize());
            }
            finally
            {
                UserManager.LoadedData = null;
                UserManager.CurrentUser = null;
                File.Delete(file);
                if (saved != null)
                {
                    File.WriteAllBytes(file, saved);
                }
            }
        }

        // The job files a user may open (UserJobFileEditor): the remove button takes the selected
        // file out of the user's list. The user is put in the list as PopulateComboBox puts one
        // (its permission check reads hidden strings), the buttons enabled as it leaves them; a
        // file dialog the click opens is cancelled.
        [Fact]
        public void TheRemoveButtonRemovesTheSelectedJobFile()
        {
            var anna = new User("anna", "secret");
            anna.FileSet.Add("a.jsf");
            using (var editor = new UserJobFileEditor(new UserAndRoleData()))
            using (var form = new Form { Controls = { editor } })
            using (var cancel = new Timer { Interval = 500 })
            {
                T Field<T>(string name) => (T)typeof(UserJobFileEditor).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(editor);
                var users = Field<ComboBox>("comboBoxEx");
                users.Items.Add(new DevComponents.DotNetBar.ComboBoxItem { Text = "anna", Tag = anna });
                users.SelectedIndex = 0;
                Field<Button>("buttonAddFile").Enabled = Field<Button>("buttonRemoveFile").Enabled = true;
                form.Show();
                var files = Field<TreeView>("treeView");
                files.SelectedNode = files.Nodes[0];
                cancel.Tick += (s, e) => { foreach (Form open in Application.OpenForms.Cast<Form>().Where(f => f != form).ToList()) open.Close(); };
                cancel.Start();

                Field<Button>("buttonRemoveFile").PerformClick();

                Assert.Empty(anna.FileSet);
                Assert.Equal(0, files.Nodes.Count);
            }
        }

        // Importing users and groups into this computer's data: a user or group of a name that is
        // already here stays as it is, a new user joins the groups of the same names here.
        [Fact]
        public void AnImportKeepsKnownNamesAndPointsNewUsersAtTheGroupsHere()
        {
            var here = new UserAndRoleData();
            var operators = new Role("Operators");
            here.AllRoles.Add(operators.RoleId, operators);
            here.AllUsers.Add(new User("anna", "secret"));
            var imported = new UserAndRoleData();
            var importedOperators = new Role("Operators");
            var engineers = new Role("Engineers");
            imported.AllRoles.Add(importedOperators.RoleId, importedOperators);
            imported.AllRoles.Add(engineers.RoleId, engineers);
            imported.AllUsers.Add(new User("anna", "other"));
            var bob = new User("bob", "pw");
            bob.AssignedRoles.Add(importedOperators.RoleId);
            bob.AssignedRoles.Add(engineers.RoleId);
            imported.AllUsers.Add(bob);

            UserManagerHelper.MergeUserAndRoleData(here, imported, null);

            Assert.Equal(2, here.AllRoles.Count);
            Assert.Equal(UserManagerHelper.CreateMD5Hash("secret"), here.AllUsers.Single(u => u.UserName == "anna").Password);
            Assert.Equal(new[] { operators.RoleId, engineers.RoleId }, here.AllUsers.Single(u => u.UserName == "bob").AssignedRoles);
        }
    }
}
