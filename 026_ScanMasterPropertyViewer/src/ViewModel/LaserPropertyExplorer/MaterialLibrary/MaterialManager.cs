/*
 * Owns the material library kept in MaterialLibrary.xml in the profile folder. The constructor
 * loads it right away, and callers then read it through LaserProfileLibrary.
 */
using WelveVex.ScanDevice.Base;
using ScanMaster.Data.Laser;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System.IO;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer.MaterialLibrary
{
    class MaterialManager
    {
        public MaterialManager()
        {
            this.LaserProfileLibrary = new LaserProfileLibrary();
            this.LoadLaserProfileLibrary();
        }

        public LaserProfileLibrary LaserProfileLibrary { get; private set; }


        /// <summary>
        ///  Loads the material and process list from the file materiallibrary.xml
        /// </summary>
        private void LoadLaserProfileLibrary()
        {
            var materialLibraryFile = Path.Combine(ApplicationFolders.ProfileFolder, "MaterialLibrary.xml");
            // When the file is absent, an empty library is written there, so a later start reads
            // that file instead of building a new one.
            if (!File.Exists(materialLibraryFile))
            {                
                this.LaserProfileLibrary = new LaserProfileLibrary();
                this.LaserProfileLibrary.XmlSerialize(materialLibraryFile);
                
            }
            else
            {
                LaserProfileLibrary = LaserProfileLibrary.XmlDeserialize(materialLibraryFile);
            }
        }
    }
}
