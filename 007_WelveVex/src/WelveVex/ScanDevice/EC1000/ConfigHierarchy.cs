using System;
using System.Collections.Generic;
using System.Linq;

namespace WelveVex.ScanDevice.EC1000
{
	/// <summary>
	/// Define device configuration file details
	/// </summary>
	internal class DeviceConfigurationFileItem
	{
		/// <summary>
		/// Category of File
		/// </summary>
		public ConfigurationCategory Category { get; set; }
		/// <summary>
		/// File name.
		/// </summary>
		public string FileName { get; set; }
		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="category"></param>
		/// <param name="fileName"></param>
		public DeviceConfigurationFileItem(ConfigurationCategory category, string fileName)
		{
			// Neither value is checked; a null FileName is kept and never matches a non-null name
			// in the case-insensitive lookups.
			Category = category;
			FileName = fileName;
		}
	}
	/// <summary>
	/// Defines the configuration file hierarchy
	/// </summary>
	internal class ConfigFileHierarchy
	{
		/// <summary>
		/// Holds every known file with its category; names may repeat because AddFileDetails does
		/// not check.
		/// </summary>
		List<DeviceConfigurationFileItem> deviceConfigurationFiles;
		/// <summary>
		/// One entry per role, seeded in the constructor; string.Empty marks a role with no active
		/// file.
		/// </summary>
		private Dictionary<ActiveFileType, string> ActiveConfigFiles { get; set; }
		List<string> deletedFiles;
		/// <summary>
		/// Gets the device configuration files.
		/// </summary>
		/// <value>
		/// The device configuration files.
		/// </value>
		public IList<DeviceConfigurationFileItem> DeviceConfigurationFiles
		{
			// The live list is exposed, not a copy; changes made through it skip AddFileDetails
			// and RemoveFile, so removing a file this way does not clear its active role.
			get { return deviceConfigurationFiles; }
		}

		/// <summary>
		/// Gets the deleted files.
		/// </summary>
		/// <value>
		/// The deleted files.
		/// </value>
		public IList<string> DeletedFiles
		{
			// The live list is returned, so callers add to it directly; no method in this class
			// changes it.
			get { return deletedFiles; }
		}

		/// <summary>
		/// Gets or Sets the active l2 hardware configuration file.
		/// </summary>
		/// <value>
		/// The active l2 hardware configuration file.
		/// </value>
		public string ActiveL2HardwareConfigFile
		{
			// The ActiveVectorFile key backs the L2 hardware property; the VectorFiles list holds
			// the matching category. Keep the two names paired when renaming.
			get { return ActiveConfigFiles[ActiveFileType.ActiveVectorFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveVectorFile] = value; }
		}
		
		/// <summary>
		/// Gets or sets the active servo configuration file.
		/// </summary>
		/// <value>
		/// The active servo configuration file.
		/// </value>
		public string ActiveServoConfigFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveServoConfigFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveServoConfigFile] = value; }
		}
		
		/// <summary>
		/// Gets or sets the active admin configuration file.
		/// </summary>
		/// <value>
		/// The active admin configuration file.
		/// </value>
		public string ActiveAdminConfigFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveAdminConfigFile];}
            set { ActiveConfigFiles[ActiveFileType.ActiveAdminConfigFile] = value; }
		}
		
		/// <summary>
		/// Gets or sets the active control configuration file.
		/// </summary>
		/// <value>
		/// The active control configuration file.
		/// </value>
		public string ActiveControlConfigFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveControlConfigFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveControlConfigFile] = value; }
		}
		
		/// <summary>
		/// Gets or sets the active laser configuration file.
		/// </summary>
		/// <value>
		/// The active laser configuration file.
		/// </value>
		public string ActiveLaserConfigFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveLaserConfigFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveLaserConfigFile] = value; }
		}
		
		/// <summary>
		/// Gets or sets the active lens configuration file.
		/// </summary>
		/// <value>
		/// The active lens configuration file.
		/// </value>
		public string ActiveLensConfigFiles
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveLensConfigFiles]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveLensConfigFiles] = value; }
		}

		/// <summary>
		/// Gets or sets the active correction table file1.
		/// </summary>
		/// <value>
		/// The active correction table file1.
		/// </value>
		public string ActiveCorrectionTableFile1
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile1]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile1] = value; }
		}
		
		/// <summary>
		/// Gets or sets the active correction table file2.
		/// </summary>
		/// <value>
		/// The active correction table file2.
		/// </value>
		public string ActiveCorrectionTableFile2
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile2]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile2] = value; }
		}
		
		/// <summary>
		/// Gets or sets the active correction table file3.
		/// </summary>
		/// <value>
		/// The active correction table file3.
		/// </value>
		public string ActiveCorrectionTableFile3
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile3]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile3] = value; }
		}
		
		/// <summary>
		/// Gets or sets the active correction table file4.
		/// </summary>
		/// <value>
		/// The active correction table file4.
		/// </value>
		public string ActiveCorrectionTableFile4
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile4]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile4] = value; }
		}

		/// <summary>
		/// Gets or sets the active user configuration file.
		/// </summary>
		/// <value>
		/// The active user configuration file.
		/// </value>
		public string ActiveUserConfigFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveUserConfigFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveUserConfigFile] = value; }
		}

		/// <summary>
		/// Gets or sets the active performance configuration file.
		/// </summary>
		/// <value>
		/// The active performance configuration file.
		/// </value>
		public string ActivePerformanceConfigFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActivePerformanceConfigFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActivePerformanceConfigFile] = value; }
		}
		
		/// <summary>
		/// Gets or sets the active interlock file.
		/// </summary>
		/// <value>
		/// The active interlock file.
		/// </value>
		public string ActiveInterlockFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveInterlockFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveInterlockFile] = value; }
		}

		/// <summary>
		/// Gets or sets the active synchronize master configuration file.
		/// </summary>
		/// <value>
		/// The active synchronize master configuration file.
		/// </value>
		public string ActiveSyncMasterConfigFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveSyncMasterConfigFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveSyncMasterConfigFile] = value; }
		}

		/// <summary>
		/// Gets or sets the active polygon configuration file.
		/// </summary>
		/// <value>
		/// The active polygon configuration file.
		/// </value>
		public string ActivePolygonConfigFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActivePolygonConfigFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActivePolygonConfigFile] = value; }
		}

		/// <summary>
		/// Gets or sets the active motion configuration file.
		/// </summary>
		/// <value>
		/// The active motion configuration file.
		/// </value>
		public string ActiveMotionConfigFile
		{
			get { return ActiveConfigFiles[ActiveFileType.ActiveMotionConfigFile]; }
            set { ActiveConfigFiles[ActiveFileType.ActiveMotionConfigFile] = value; }
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="ConfigFileHierarchy"/> class.
		/// </summary>
		public ConfigFileHierarchy()
		{
			deviceConfigurationFiles = new List<DeviceConfigurationFileItem>();
			ActiveConfigFiles = new Dictionary<ActiveFileType, string>( );
			deletedFiles = new List<string>();
			//Add all File Types.
			ActiveConfigFiles.Add(ActiveFileType.ActiveAdminConfigFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveCorrectionTableFile1, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveCorrectionTableFile2, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveCorrectionTableFile3, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveCorrectionTableFile4, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveLaserConfigFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveLensConfigFiles, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveControlConfigFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveUserConfigFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActivePerformanceConfigFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveInterlockFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveServoConfigFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveVectorFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveSyncMasterConfigFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActivePolygonConfigFile, string.Empty);
			ActiveConfigFiles.Add(ActiveFileType.ActiveMotionConfigFile, string.Empty);
		}
		/// <summary>
		/// adds new File To the list.
		/// </summary>
		/// <param name="fileName"></param>
		/// <param name="category"></param>
		public void AddFileDetails(string fileName, ConfigurationCategory category)
		{
			// No duplicate or null check is made; callers that need unique names must test
			// FileExisting first, which matches names ignoring case.
			deviceConfigurationFiles.Add(new DeviceConfigurationFileItem(category, fileName));
		}

		/// <summary>
		/// Check to see if the file name exists in the file list.
		/// </summary>
		/// <param name="newName"></param>
		/// <returns></returns>
		public bool FileExisting(string newName)
		{
			// Comparison ignores case, so "a.cfg" and "A.CFG" count as the same file. Returns true
			// as soon as one item matches.
			if (deviceConfigurationFiles.Where(e => string.Compare(e.FileName, newName, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault() != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Check if the file is Active File.
		/// </summary>
		/// <param name="fileName"></param>
		/// <returns></returns>
		public bool IsActiveFile(string fileName)
		{
			// KeyValuePair is a struct, so when no entry matches, FirstOrDefault returns a default
			// pair whose Value is null, and that null is the "not active" signal. Because every
			// slot is seeded with string.Empty, a null or empty fileName still matches an unused
			// slot and returns true.
			if (ActiveConfigFiles.Where(e => string.Compare(e.Value, fileName, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault().Value != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Remove the file from the list.
		/// </summary>
		/// <param name="fileName"></param>
		internal void RemoveFile(string fileName)
		{
			// Only the first case-insensitive match is removed; a name added twice by
			// AddFileDetails leaves a copy behind, so FileExisting stays true after one call.
			var item = deviceConfigurationFiles.Where(e => string.Compare(e.FileName, fileName, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();
			if (item != null)
			{
				deviceConfigurationFiles.Remove(item);
			}
			// Only the first active slot holding this name is found; if the same name is active in
			// two roles, the second slot keeps pointing at a file no longer in the list. The name
			// match ignores case, so "Laser.cfg" clears a slot holding "LASER.CFG".
			var activeFileType = ActiveConfigFiles.Where(e => string.Compare(e.Value, fileName, StringComparison.OrdinalIgnoreCase) == 0).FirstOrDefault();
			
			// Same default-pair test as in IsActiveFile: a null Value means no slot holds the
			// name. Removing the file clears its active role so no getter returns a name that is
			// absent from the file list.
			if (activeFileType.Value != null)
			{
				SetActiveFile(activeFileType.Key, string.Empty);
			}
		}


		/// <summary>
		/// Sets the name of the active file.
		/// </summary>
		/// <param name="activeFileType">Type of the active file.</param>
		/// <param name="fileName">Name of the file.</param>
		internal void SetActiveFile(ActiveFileType activeFileType, string fileName)
		{
			// A type with no case here is ignored silently, and the dictionary is left unchanged;
			// a new ActiveFileType needs a case here, in GetActiveFile and in the constructor.
			switch (activeFileType)
			{
				case ActiveFileType.ActiveAdminConfigFile:
					ActiveAdminConfigFile = fileName;
					break;
				case ActiveFileType.ActiveControlConfigFile:
					ActiveControlConfigFile = fileName;
					break;
				case ActiveFileType.ActiveCorrectionTableFile1:
					ActiveCorrectionTableFile1 = fileName;
					break;
				case ActiveFileType.ActiveCorrectionTableFile2:
					ActiveCorrectionTableFile2 = fileName;
					break;
				case ActiveFileType.ActiveCorrectionTableFile3:
					ActiveCorrectionTableFile3 = fileName;
					break;
				case ActiveFileType.ActiveCorrectionTableFile4:
					ActiveCorrectionTableFile4 = fileName;
					break;
				case ActiveFileType.ActiveLaserConfigFile:
					ActiveLaserConfigFile = fileName;
					break;
				case ActiveFileType.ActiveLensConfigFiles:
					ActiveLensConfigFiles = fileName;
					break;
				case ActiveFileType.ActivePerformanceConfigFile:
					ActivePerformanceConfigFile = fileName;
					break;
				case ActiveFileType.ActiveUserConfigFile:
					ActiveUserConfigFile = fileName;
					break;
				case ActiveFileType.ActiveInterlockFile:
					ActiveInterlockFile = fileName;
					break;
				case ActiveFileType.ActiveServoConfigFile:
					ActiveServoConfigFile = fileName;
					break;
				case ActiveFileType.ActiveVectorFile:
					ActiveL2HardwareConfigFile = fileName;
					break;
				case ActiveFileType.ActiveSyncMasterConfigFile:
					ActiveSyncMasterConfigFile = fileName;
					break;
				case ActiveFileType.ActivePolygonConfigFile:
					ActivePolygonConfigFile = fileName;
					break;
				case ActiveFileType.ActiveMotionConfigFile:
                    ActiveMotionConfigFile = fileName;
                    break;
            }
		}

		/// <summary>
		/// Gets the name of the active file.
		/// </summary>
		/// <param name="activeFileType">Type of the active file.</param>
		/// <returns></returns>
		internal string GetActiveFile(ActiveFileType activeFileType)
		{
			// Null is returned only for a type with no case; a known but unused role returns
			// string.Empty, so callers can tell the two apart.
			switch (activeFileType)
			{
				case ActiveFileType.ActiveAdminConfigFile:
					return ActiveAdminConfigFile;
				case ActiveFileType.ActiveControlConfigFile:
					return ActiveControlConfigFile;
				case ActiveFileType.ActiveCorrectionTableFile1:
					return ActiveCorrectionTableFile1;
				case ActiveFileType.ActiveCorrectionTableFile2:
					return ActiveCorrectionTableFile2;
				case ActiveFileType.ActiveCorrectionTableFile3:
					return ActiveCorrectionTableFile3;
				case ActiveFileType.ActiveCorrectionTableFile4:
					return ActiveCorrectionTableFile4;
				case ActiveFileType.ActiveLaserConfigFile:
					return ActiveLaserConfigFile;
				case ActiveFileType.ActiveLensConfigFiles:
					return ActiveLensConfigFiles;
				case ActiveFileType.ActivePerformanceConfigFile:
					return ActivePerformanceConfigFile;
				case ActiveFileType.ActiveUserConfigFile:
					return ActiveUserConfigFile;
				case ActiveFileType.ActiveInterlockFile:
					return ActiveInterlockFile;
				case ActiveFileType.ActiveServoConfigFile:
					return ActiveServoConfigFile;
				case ActiveFileType.ActiveVectorFile:
					return ActiveL2HardwareConfigFile;
				case ActiveFileType.ActiveSyncMasterConfigFile:
					return ActiveSyncMasterConfigFile;
				case ActiveFileType.ActivePolygonConfigFile:
					return ActivePolygonConfigFile;
				case ActiveFileType.ActiveMotionConfigFile:
					return ActiveMotionConfigFile;
			}
			// Reached only for an ActiveFileType with no case above.
			return null;
		}

		/// <summary>
		/// Gets the control configuration files.
		/// </summary>
		/// <value>
		/// The control configuration files.
		/// </value>
		public IEnumerable<string> ControlConfigFiles
		{
			get
			{
				// The list is created in the constructor and never set back to null in the shown
				// code, so in practice the query is always returned.
				if (deviceConfigurationFiles != null)
				{
					// The query is deferred: it reads the list when enumerated, so files added or
					// removed after this getter is called still show up. Modifying the list while
					// enumerating throws InvalidOperationException.
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.ControllerConfiguration
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the correction table files.
		/// </summary>
		/// <value>
		/// The correction table files.
		/// </value>
		public IEnumerable<string> CorrectionTableFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.CorrectionTable
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the laser configuration files.
		/// </summary>
		/// <value>
		/// The laser configuration files.
		/// </value>
		public IEnumerable<string> LaserConfigFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.LaserConfiguration
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the lens configuration files.
		/// </summary>
		/// <value>
		/// The lens configuration files.
		/// </value>
		public IEnumerable<string> LensConfigFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.LensConfiguration
						   select e.FileName;
				}
				return null;
			}
		}
		
		/// <summary>
		/// Gets the performance adjust files.
		/// </summary>
		/// <value>
		/// The performance adjust files.
		/// </value>
		public IEnumerable<string> PerformanceAdjustFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.PerformanceAdjustments
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the user configuration files.
		/// </summary>
		/// <value>
		/// The user configuration files.
		/// </value>
		public IEnumerable<string> UserConfigFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.UserConfiguration
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the interlock files.
		/// </summary>
		/// <value>
		/// The interlock files.
		/// </value>
		public IEnumerable<string> InterlockFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.InterlockConfiguration
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the vector files.
		/// </summary>
		/// <value>
		/// The vector files.
		/// </value>
		public IEnumerable<string> VectorFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					// Vector files are stored under the LightningIIHardwareConfiguration category;
					// the active one is held under ActiveVectorFile.
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.LightningIIHardwareConfiguration
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the servo configuration files.
		/// </summary>
		/// <value>
		/// The servo configuration files.
		/// </value>
		public IEnumerable<string> ServoConfigFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.ServoConfiguration
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the synchronize master configuration files.
		/// </summary>
		/// <value>
		/// The synchronize master configuration files.
		/// </value>
		public IEnumerable<string> SyncMasterConfigFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.SyncMasterConfiguration
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the polygon configuration files.
		/// </summary>
		/// <value>
		/// The polygon configuration files.
		/// </value>
		public IEnumerable<string> PolygonConfigurationFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return from e in deviceConfigurationFiles
						   where e.Category == ConfigurationCategory.PolygonConfiguration
						   select e.FileName;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the motion profile configuration files.
		/// </summary>
		/// <value>
		/// The Motion configuration files.
		/// </value>
		public IEnumerable<string> MotionConfigurationFiles
		{
			get
			{
				if (deviceConfigurationFiles != null)
				{
					return (from e in deviceConfigurationFiles
							where e.Category == ConfigurationCategory.MotionConfiguration
							select e.FileName);
                }
				return null;
			}
		}
	}

}
