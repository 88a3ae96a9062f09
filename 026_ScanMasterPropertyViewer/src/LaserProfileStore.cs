/*
 * Loads a laser profile library from an XML file in the profile folder when the store is built,
 * creating and saving an empty library the first time.
 */
using System;
using System.IO;

using WelveVex.ScanDevice.Base;


using ScanMaster.Data.Laser;

using ScanMasterDesigner.Framework.Logging;
using A;

namespace ScanMaster.PropertyViewer
{
	internal class LaserProfileStore
	{
		public LaserProfileLibrary LaserProfileLibrary
		{
			get;
			private set;
		}

		public LaserProfileStore()
		{
			this.LaserProfileLibrary = new LaserProfileLibrary();
			this.Load();
		}

		private void Load()
		{
			string fileName = null;
			try
			{
				fileName = Path.Combine(ApplicationFolders.ProfileFolder, LFK.A(51729));
				// A missing file gets a fresh library written to it, so the next load reads it
				// back.
				if (!File.Exists(fileName))
				{
					this.LaserProfileLibrary = new LaserProfileLibrary();
					this.LaserProfileLibrary.XmlSerialize(fileName);
				}
				else
				{
					this.LaserProfileLibrary = LaserProfileLibrary.XmlDeserialize(fileName);
				}
			}
			catch (Exception ex)
			{
				// fileName is still null if the path could not be built; the error is logged and
				// rethrown, so construction fails.
				Object[] objArray = new Object[] { ex, this, fileName };
				LogicalLogentry.DebugFailure(ex, objArray);
				throw;
			}
		}
	}
}
