using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ScanMasterDesigner.Framework;
using Xunit;

namespace Tests.HelpViewer
{
    // The help viewer: the designer loads each assembly it names from its own folder and makes
    // the project type manager that the assembly's ProjectTypeManager attribute names, through its
    // public parameterless constructor (MainframeApplication.LoadProjectTypeManager; the designer
    // is WPF, which does not run here, so its lookup is followed on the help viewer's file).
    public class HelpViewerLoadingTests
    {
        [Fact]
        public void TheHelpViewerBesideTheDesignerNamesATypeManagerTheLoaderCanMake()
        {
            string designerFolder = AppDomain.CurrentDomain.BaseDirectory;
            Assert.True(File.Exists(Path.Combine(designerFolder, "ScanMasterDesigner.exe")));
            Assembly helpViewer = Assembly.LoadFile(Path.GetFullPath(Path.Combine(designerFolder, "HelpViewer.dll")));

            ProjectTypeManagerAttribute attribute = helpViewer.GetCustomAttributes(typeof(ProjectTypeManagerAttribute), true).OfType<ProjectTypeManagerAttribute>().Single();

            Type manager = attribute.ProjectTypeManagerType;
            Assert.Equal("HelpViewer.HelpViewProjectTypeManager", manager.FullName);
            Assert.Contains(typeof(IProjectTypeManager), manager.GetInterfaces());
            Assert.Contains(manager.GetConstructors(BindingFlags.Instance | BindingFlags.Public), c => c.GetParameters().Length == 0);
        }
    }
}
