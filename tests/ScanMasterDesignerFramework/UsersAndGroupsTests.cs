using System.IO;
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
    }
}
