using System;
using System.IO;
using Ixtador.Framework;
using ScanMaster.Data.Laser;
using ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using WelveVex.ScanDevice.Base;
using Xunit;

namespace Tests.PropertyViewer
{
    public class MaterialLibraryTests
    {
        [Fact]
        public void ALaserProfileSavedToTheLibraryLoadsBackInTheEditorsUnits()
        {
            string profileFolder = ApplicationFolders.ProfileFolder;
            string folder = Path.Combine(Path.GetTempPath(), "matlib-" + Guid.NewGuid().ToString("N"));
            try
            {
                ApplicationFolders.ProfileFolder = folder;
                string file = Path.Combine(folder, "Steel cut.xml");

                var saved = new LaserProfileVM(new MaterialLibraryLoadEditorVM(null, Unit.Millimeters, false, false), false);
                saved.SelectedLaser = "Fiber";
                saved.SelectedMaterial = "Steel";
                saved.SelectedProcess = "Cut";
                saved.Description = "deep";
                saved.LaserPropertyPageVM.SetLaserProperties(new LaserProperties { MarkingSpeed = 254f, Power = 40f });
                saved.SetLaserProfile();
                saved.LaserProfile.SaveLaserProfile(file, ProfileSaveOption.Xml);

                // Another editor shows inches: the speed comes back scaled, the file's material and
                // process join the library's lists.
                var editor = new MaterialLibraryLoadEditorVM(null, Unit.Inches, false, false);
                var loaded = new LaserProfileVM(editor, false) { FilePath = file };
                loaded.LoadFromFile();

                Assert.Equal("Steel cut", loaded.Name);
                Assert.Equal("Fiber", loaded.SelectedLaser);
                Assert.Equal("deep", loaded.Description);
                Assert.Equal(10f, loaded.LaserPropertyPageVM.LaserProperties.MarkingSpeed, 3);
                Assert.Equal(40f, loaded.LaserPropertyPageVM.LaserProperties.Power);
                Assert.Contains("Steel", editor.LaserProfileLibrary.MaterialList);
                Assert.Contains("Cut", editor.LaserProfileLibrary.ProcessList);
                Assert.False(loaded.CheckChanged(loaded.LaserProfile));
            }
            finally
            {
                ApplicationFolders.ProfileFolder = profileFolder;
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void AHatchProfileLoadedInTheHatchEditorOffersTheLibrarysMaterials()
        {
            string profileFolder = ApplicationFolders.ProfileFolder;
            string folder = Path.Combine(Path.GetTempPath(), "hatchlib-" + Guid.NewGuid().ToString("N"));
            try
            {
                ApplicationFolders.ProfileFolder = folder;
                Directory.CreateDirectory(folder);
                var library = new LaserProfileLibrary();
                library.MaterialList.Add("Steel");
                library.MaterialList.Add("Brass");
                library.XmlSerialize(Path.Combine(folder, "MaterialLibrary.xml"));
                string file = Path.Combine(folder, "Fine.xml");
                new ScanMaster.Data.HatchProfile { Laser = "Fiber", Material = "Brass", LaserProcess = "Anneal" }.SaveHatchProfile(file);

                var editor = new HatchProfileConfigurationVM(null, false, Unit.Millimeters, 0.02f, null, 1f);
                var profile = new HatchProfileVM(editor, editor, null, Unit.Millimeters, 0.02f) { FilePath = file };
                profile.LoadFromFile();

                Assert.Equal("Brass", profile.SelectedMaterial);
                Assert.Equal("Anneal", profile.SelectedProcess);
                Assert.Equal(new[] { "Steel", "Brass" }, profile.MaterialList);
            }
            finally
            {
                ApplicationFolders.ProfileFolder = profileFolder;
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }

        [Fact]
        public void AFolderIsAddedToTheProfileMenuByItsLinkAndRemovedAgain()
        {
            string profileFolder = ApplicationFolders.ProfileFolder;
            string folder = Path.Combine(Path.GetTempPath(), "matlibmenu-" + Guid.NewGuid().ToString("N"));
            try
            {
                ApplicationFolders.ProfileFolder = folder;
                Directory.CreateDirectory(Path.Combine(folder, "Laser Profiles", "Steel"));
                var steel = (MaterialLibraryFolderVM)new MaterialLibraryLoadEditorVM(null, Unit.Millimeters, false, false).RootFolder.Items[0];
                string config = Path.Combine(steel.FilePath, "DirConfig.xml");

                steel.AddRemoveFoldersCommand.Execute(null);
                Assert.True(File.Exists(config));
                Assert.Equal("Remove this folder from profile menu", steel.LinkContent);

                steel.AddRemoveFoldersCommand.Execute(null);
                Assert.False(File.Exists(config));
                Assert.Equal("Show this folder in profile menu", steel.LinkContent);
            }
            finally
            {
                ApplicationFolders.ProfileFolder = profileFolder;
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }
            }
        }
    }
}
