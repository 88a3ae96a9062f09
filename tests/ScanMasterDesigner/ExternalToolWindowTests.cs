using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using ScanMasterDesigner.ApplicationPreferenceControls.ViewModel;
using ScanMasterDesigner.Framework;
using Xunit;

namespace Tests.ScanMasterDesigner
{
    // Preferences: the general page's external tools dialog edits copies of the
    // preference's tools, moves the selected tool down and commits once every tool is valid.
    public class ExternalToolWindowTests
    {
        [Fact]
        public void AToolMovedDownIsCommittedInItsNewOrderWithoutTouchingThePreferencesTools()
        {
            string program = typeof(ExternalToolWindowTests).Assembly.Location;
            var tools = new Collection<ExternalTool> { Tool("first", program), Tool("second", program) };
            var window = new ExternalToolWindowVM(tools);

            window.SelectedExternalTool = window.ExternalToolList[0];
            window.DownExternalToolCommand.Execute(null);
            window.SaveCommand.Execute(null);

            Assert.True(window.CommitDone);
            Assert.Equal(new[] { "second", "first" }, window.ExternalToolList.Select(t => t.Title));
            Assert.Equal("first", tools[0].Title);
            Assert.NotSame(tools[0], window.ExternalToolList[1]);
        }

        private static ExternalTool Tool(string title, string program)
        {
            return new ExternalTool(title) { Command = program, WorkingDir = Path.GetDirectoryName(program) };
        }
    }
}
