using System.IO;
using System.Linq;
using ScanMasterDesigner.Framework.UsersAndGroups;
using Xunit;

namespace Tests.ScanMasterDesignerFramework
{
    public class UsersAndGroupsTests
    {
        // A group (role) keeps the permissions it was given, by feature key in any case, through
        // the form the log-on data file stores it in.
        [Fact]
        public void ARoleKeepsItsPermissionsThroughTheLogOnFile()
        {
            var createProject = new CreateProjectRule("Create project", "Project.CreateProject", "scanmaster");
            var saveProject = new SaveProjecRule("Save project", "Project.SaveProject", "scanmaster");
            var operators = new Role("Operators");
            operators.UpdateDictionaryValuesForSpecificRole(createProject.B.ToLowerInvariant(), true);
            operators.UpdateDictionaryValuesForSpecificRole(saveProject.B, false);

            var stream = new MemoryStream();
            operators.Serialize(new BinaryWriter(stream));
            stream.Position = 0;
            var read = new Role();
            read.Deserialize(new BinaryReader(stream), 22f);

            Assert.True(read.Rules[createProject.B.ToUpperInvariant()]);
            Assert.False(read.Rules[saveProject.B.ToUpperInvariant()]);
            Assert.Equal(2, read.Rules.Count);
        }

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
    }
}
