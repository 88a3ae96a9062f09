using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using ScanMasterDesigner.Framework.UsersAndGroups;
using Xunit;

namespace Tests.ScanMasterDesignerFramework
{
    public class UsersAndGroupsTests
    {
        // Job 1, sign-in: a user put in a group goes out through the export and back in through
        // the import (which gives the groups new ids); signing in then takes the exact name and
        // password, and the signed-in user gets what its group allows and nothing else.
        [Fact]
        public void AnImportedUserSignsInAndGetsItsGroupsPermissions()
        {
            var create = new CreateProjectRule("Create project", "Project.CreateProject", "scanmaster");
            var save = new SaveProjecRule("Save project", "Project.SaveProject", "scanmaster");
            var group = new Role("Operators");
            group.UpdateDictionaryValuesForSpecificRole(create.B, true);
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

        // Job 1, the sign-in screen: an empty name or a wrong password keeps the screen open with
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
