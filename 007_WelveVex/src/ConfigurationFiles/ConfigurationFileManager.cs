/*
 * Keeps a registry of known configuration files, each tagged with a ConfigurationCategory, next to
 * a separate map that records which file name is active for each ActiveFileType slot. AddFile and
 * RemoveFile maintain the registry. SetActiveFile, GetActiveFile and the per-slot Active...
 * properties read and write the slot map. Nothing checks that an active name was added to the
 * registry first, but RemoveFile also clears a matching active slot, so a removed file does not
 * stay active. File names are matched ordinally and case-insensitively, and the per-category
 * properties return lazy queries over the registry.
 */
using WelveVex.ScanDevice.EC1000;
using System.Collections.Generic;
using System.Linq;

namespace ConfigurationFiles
{
	internal class ConfigurationFileManager
	{
		/// <summary>
		/// Registry in insertion order: AddFile appends to it, RemoveFile drops the first
		/// case-insensitive match, and the category properties filter it each time they are
		/// enumerated.
		/// </summary>
		private List<ConfigurationFile> files;

		private List<string> fileNames;

		/// <summary>
		/// Holds one entry per ActiveFileType used below; a value of string.Empty means the slot
		/// has no active file, which is also the state RemoveFile restores.
		/// </summary>
		private Dictionary<ActiveFileType, string> activeConfigFiles;

		/// <summary>
		/// Every slot accessor below goes through this wrapper, so all reads and writes of active
		/// files land in the single dictionary.
		/// </summary>
		private Dictionary<ActiveFileType, string> ActiveConfigFiles
		{
			get
			{
				return activeConfigFiles;
			}
			set
			{
				activeConfigFiles = value;
			}
		}

		/// <summary>
		/// Returns the internal list itself, so a caller that adds or removes through this IList
		/// changes what ContainsFile and the category properties see.
		/// </summary>
		public IList<ConfigurationFile> Files
		{
			get
			{
				return files;
			}
		}

		public IList<string> FileNames
		{
			get
			{
				return fileNames;
			}
		}

		/// <summary>
		/// Each Active... property reads or writes one dictionary entry through the indexer. The
		/// setter replaces the value. The getter relies on the constructor having seeded the key
		/// and throws KeyNotFoundException otherwise.
		/// </summary>
		public string ActiveVectorFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveVectorFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveVectorFile] = value;
			}
		}

		public string ActiveServoConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveServoConfigFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveServoConfigFile] = value;
			}
		}

		public string ActiveAdminConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveAdminConfigFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveAdminConfigFile] = value;
			}
		}

		public string ActiveControlConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveControlConfigFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveControlConfigFile] = value;
			}
		}

		public string ActiveLaserConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveLaserConfigFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveLaserConfigFile] = value;
			}
		}

		/// <summary>
		/// Maps to the ActiveLensConfigFiles key, whose name differs from this property's;
		/// SetActiveFile and GetActiveFile route that key here.
		/// </summary>
		public string ActiveLensConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveLensConfigFiles];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveLensConfigFiles] = value;
			}
		}

		public string ActiveCorrectionTableFile1
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile1];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile1] = value;
			}
		}

		public string ActiveCorrectionTableFile2
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile2];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile2] = value;
			}
		}

		public string ActiveCorrectionTableFile3
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile3];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile3] = value;
			}
		}

		public string ActiveCorrectionTableFile4
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile4];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveCorrectionTableFile4] = value;
			}
		}

		public string ActiveUserConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveUserConfigFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveUserConfigFile] = value;
			}
		}

		public string ActivePerformanceConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActivePerformanceConfigFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActivePerformanceConfigFile] = value;
			}
		}

		public string ActiveInterlockFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveInterlockFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveInterlockFile] = value;
			}
		}

		public string ActiveSyncMasterConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveSyncMasterConfigFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveSyncMasterConfigFile] = value;
			}
		}

		public string ActivePolygonConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActivePolygonConfigFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActivePolygonConfigFile] = value;
			}
		}

		public string ActiveMotionConfigFile
		{
			get
			{
				return ActiveConfigFiles[ActiveFileType.ActiveMotionConfigFile];
			}
			set
			{
				ActiveConfigFiles[ActiveFileType.ActiveMotionConfigFile] = value;
			}
		}

		/// <summary>
		/// Seeds all 16 slots used by the Active... properties with string.Empty, so every getter
		/// succeeds before any SetActiveFile call and reports no active file.
		/// </summary>
		public ConfigurationFileManager()
		{
			files = new List<ConfigurationFile>();
			ActiveConfigFiles = new Dictionary<ActiveFileType, string>();
			fileNames = new List<string>();
			// Dictionary.Add throws ArgumentException on a repeated key, so each ActiveFileType
			// may appear only once in this list; a slot that has a property but is not seeded here
			// makes that property's getter throw.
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
		/// Appends without checking for an existing entry, so adding the same name twice leaves two
		/// entries: ContainsFile still returns true, and each RemoveFile call removes only one of
		/// them.
		/// </summary>
		public void AddFile(string fileName, ConfigurationCategory category)
		{
			files.Add(new ConfigurationFile(category, fileName));
		}

		public bool ContainsFile(string fileName)
		{
			// ConfigurationFile is a class, so FirstOrDefault yields null when nothing matches.
			// Case is ignored: with "Lens.cfg" registered, ContainsFile("LENS.CFG") returns true.
			if (Enumerable.FirstOrDefault<ConfigurationFile>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => string.Compare(file.FileName, fileName, System.StringComparison.OrdinalIgnoreCase) == 0)) != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Reports whether the name currently fills any active slot, whether or not it was ever
		/// added to the registry.
		/// </summary>
		public bool IsActiveFile(string fileName)
		{
			// KeyValuePair is a struct, so FirstOrDefault cannot return null. With no match it
			// returns the default pair, whose Value is null, and this test detects that.
			if (Enumerable.FirstOrDefault<KeyValuePair<ActiveFileType, string>>(Enumerable.Where<KeyValuePair<ActiveFileType, string>>(ActiveConfigFiles, (KeyValuePair<ActiveFileType, string> entry) => string.Compare(entry.Value, fileName, System.StringComparison.OrdinalIgnoreCase) == 0)).Value != null)
			{
				return true;
			}
			return false;
		}

		/// <summary>
		/// Runs two independent steps: it removes the file from the registry and clears its active
		/// slot. Each step runs even if the other finds nothing, so a name that is only active
		/// still gets cleared.
		/// </summary>
		internal void RemoveFile(string fileName)
		{
			// Only the first case-insensitive match is removed; duplicates added through AddFile
			// need further calls.
			ConfigurationFile file = Enumerable.FirstOrDefault<ConfigurationFile>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile item) => string.Compare(item.FileName, fileName, System.StringComparison.OrdinalIgnoreCase) == 0));
			if (file != null)
			{
				files.Remove(file);
			}
			// Only the first matching slot found while enumerating the dictionary is cleared; if
			// the same name fills several slots, the others keep it.
			KeyValuePair<ActiveFileType, string> keyValuePair = Enumerable.FirstOrDefault<KeyValuePair<ActiveFileType, string>>(Enumerable.Where<KeyValuePair<ActiveFileType, string>>(ActiveConfigFiles, (KeyValuePair<ActiveFileType, string> entry) => string.Compare(entry.Value, fileName, System.StringComparison.OrdinalIgnoreCase) == 0));
			if (keyValuePair.Value != null)
			{
				// Resetting the value to string.Empty, instead of removing the key, keeps the key
				// present so the matching Active... getter does not throw.
				ActiveConfigFiles[keyValuePair.Key] = string.Empty;
			}
		}

		/// <summary>
		/// Routes the slot to its property setter, which has the same effect as writing the
		/// dictionary entry directly; the name is not checked against the registry.
		/// </summary>
		internal void SetActiveFile(ActiveFileType fileType, string fileName)
		{
			switch (fileType)
			{
			// An ActiveFileType with no case here is ignored without error. A new slot needs a
			// case here, a case in GetActiveFile, a property and a seed in the constructor.
			default:
				return;
			case ActiveFileType.ActiveAdminConfigFile:
				ActiveAdminConfigFile = fileName;
				return;
			case ActiveFileType.ActiveControlConfigFile:
				ActiveControlConfigFile = fileName;
				return;
			case ActiveFileType.ActiveCorrectionTableFile1:
				ActiveCorrectionTableFile1 = fileName;
				return;
			case ActiveFileType.ActiveCorrectionTableFile2:
				ActiveCorrectionTableFile2 = fileName;
				return;
			case ActiveFileType.ActiveCorrectionTableFile3:
				ActiveCorrectionTableFile3 = fileName;
				return;
			case ActiveFileType.ActiveCorrectionTableFile4:
				ActiveCorrectionTableFile4 = fileName;
				return;
			case ActiveFileType.ActiveLaserConfigFile:
				ActiveLaserConfigFile = fileName;
				return;
			case ActiveFileType.ActiveLensConfigFiles:
				ActiveLensConfigFile = fileName;
				return;
			case ActiveFileType.ActivePerformanceConfigFile:
				ActivePerformanceConfigFile = fileName;
				return;
			case ActiveFileType.ActiveUserConfigFile:
				ActiveUserConfigFile = fileName;
				return;
			case ActiveFileType.ActiveInterlockFile:
				ActiveInterlockFile = fileName;
				return;
			case ActiveFileType.ActiveServoConfigFile:
				ActiveServoConfigFile = fileName;
				return;
			case ActiveFileType.ActiveVectorFile:
				ActiveVectorFile = fileName;
				return;
			case ActiveFileType.ActiveSyncMasterConfigFile:
				ActiveSyncMasterConfigFile = fileName;
				return;
			case ActiveFileType.ActivePolygonConfigFile:
				ActivePolygonConfigFile = fileName;
				return;
			case ActiveFileType.ActiveMotionConfigFile:
				ActiveMotionConfigFile = fileName;
				return;
			}
		}

		/// <summary>
		/// Reads the slot through its property. string.Empty means the slot was seeded but never
		/// set.
		/// </summary>
		internal string GetActiveFile(ActiveFileType fileType)
		{
			switch (fileType)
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
				return ActiveLensConfigFile;
			case ActiveFileType.ActivePerformanceConfigFile:
				return ActivePerformanceConfigFile;
			case ActiveFileType.ActiveUserConfigFile:
				return ActiveUserConfigFile;
			case ActiveFileType.ActiveInterlockFile:
				return ActiveInterlockFile;
			case ActiveFileType.ActiveServoConfigFile:
				return ActiveServoConfigFile;
			case ActiveFileType.ActiveVectorFile:
				return ActiveVectorFile;
			case ActiveFileType.ActiveSyncMasterConfigFile:
				return ActiveSyncMasterConfigFile;
			case ActiveFileType.ActivePolygonConfigFile:
				return ActivePolygonConfigFile;
			case ActiveFileType.ActiveMotionConfigFile:
				return ActiveMotionConfigFile;
			// Null marks an ActiveFileType this switch does not handle, as distinct from
			// string.Empty, which marks a known slot with no active file.
			default:
				return null;
			}
		}

		/// <summary>
		/// Like every per-category property below, this returns a deferred query that filters by
		/// category and projects FileName each time it is enumerated. It therefore reflects later
		/// AddFile and RemoveFile calls, and changing the registry during enumeration makes the
		/// List enumerator throw InvalidOperationException.
		/// </summary>
		public IEnumerable<string> ControllerConfigurationFiles
		{
			get
			{
				// Null is returned only when files is null; otherwise a category with no files
				// gives an empty sequence.
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.ControllerConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		public IEnumerable<string> CorrectionTableFiles
		{
			get
			{
				if (files != null)
				{
					// Uses the same filter-then-project as the other category properties, split
					// into two statements; neither step runs until the result is enumerated.
					IEnumerable<ConfigurationFile> correctionTables = Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.CorrectionTable);
					return Enumerable.Select<ConfigurationFile, string>(correctionTables, (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		public IEnumerable<string> LaserConfigurationFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.LaserConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		public IEnumerable<string> LensConfigurationFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.LensConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		public IEnumerable<string> PerformanceAdjustmentFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.PerformanceAdjustments), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		public IEnumerable<string> UserConfigurationFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.UserConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		public IEnumerable<string> InterlockConfigurationFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.InterlockConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		/// <summary>
		/// Selects files tagged LightningIIHardwareConfiguration; no ActiveFileType slot in this
		/// class belongs to this category.
		/// </summary>
		public IEnumerable<string> LightningIIHardwareConfigurationFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.LightningIIHardwareConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		public IEnumerable<string> ServoConfigurationFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.ServoConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		public IEnumerable<string> SyncMasterConfigurationFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.SyncMasterConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		public IEnumerable<string> PolygonConfigurationFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.PolygonConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}

		/// <summary>
		/// Lists registered names only. ActiveMotionConfigFile may hold a name missing from this
		/// sequence, because SetActiveFile does not consult the registry.
		/// </summary>
		public IEnumerable<string> MotionConfigurationFiles
		{
			get
			{
				if (files != null)
				{
					return Enumerable.Select<ConfigurationFile, string>(Enumerable.Where<ConfigurationFile>(files, (ConfigurationFile file) => file.Category == ConfigurationCategory.MotionConfiguration), (ConfigurationFile file) => file.FileName);
				}
				return null;
			}
		}
	}
}
