/*
 * Loads the laser profile library from a fixed file name in the profile folder when the viewer is
 * constructed. If that file does not exist yet, an empty library is written there and kept
 * instead.
 */
using System;
using System.Linq;

namespace ScanMaster.PropertyViewer.ViewModel.LaserPropertyExplorer
{
    internal class LaserProfileViewer
    {        
        public LaserProfileViewer()
        {
            // Initialize replaces this empty library. A load or save failure propagates out of the
            // constructor, with the file path added to the exception's Data.
            LaserProfileLibrary = new Data.Laser.LaserProfileLibrary();
            Initialize();
        }

        public Data.Laser.LaserProfileLibrary LaserProfileLibrary { get; private set; }

        private void Initialize()
        {
		    string laserProfileFileName = null;
            try
            {
                // Load the laser profile library from file
                laserProfileFileName = System.IO.Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ProfileFolder, FileNameResources.LaserProfileLibraryFileName);

                // When the file is missing, a fresh empty library is saved to that path and used
                // as the result, so the next start finds a file to deserialize.
                if (!System.IO.File.Exists(laserProfileFileName))
                {
                    LaserProfileLibrary = new Data.Laser.LaserProfileLibrary();
                    LaserProfileLibrary.XmlSerialize(laserProfileFileName);
                    return;
                }

                LaserProfileLibrary = ScanMaster.Data.Laser.LaserProfileLibrary.XmlDeserialize(laserProfileFileName);
            }
            catch (Exception ex)
            {
                ex.Data.Add(nameof(laserProfileFileName), laserProfileFileName);
                throw;
            }
        }
    }

}
