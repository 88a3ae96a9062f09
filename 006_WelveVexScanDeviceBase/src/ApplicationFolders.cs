/*
 * Exposes the application's folder locations as static properties, all backed by one
 * ApplicationDataFolders instance held in a static field. The static constructor loads that
 * instance from the XML settings file through Initialize, and Save writes the current values back.
 * Most getters create the directory before returning it, while the setters change only the
 * in-memory value until Save runs. The base-folder helpers join a special system folder or the
 * assembly folder with the vendor data folder name and a relative part; ApplicationDataFolders
 * uses them both for its defaults and for token expansion.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security;

namespace WelveVex.ScanDevice.Base
{
    [SmapiCppIgnored]
    public static class ApplicationFolders
    {
        #region Constants

        /// <summary>
        /// Inserted between each special-folder root and the relative part, so per-machine and
        /// per-user data sit under one vendor subfolder. It is not applied to install-folder paths.
        /// </summary>
        private const string ScanmasterDataFolderName = @"Example Vendor\ScanMaster Designer";

        #endregion

        #region Private Static Variables

        /// <summary>
        /// Initialize replaces this whole object. Every location property reads through it, so
        /// calling Initialize again discards setter changes that were not saved.
        /// </summary>
        private static ApplicationDataFolders defaultApplcationFolders;

        #endregion

        #region Public Properties

        /// <summary>
        /// The getter returns the path only after making sure the directory exists, creating any
        /// missing parents. The setter only stores the value.
        /// </summary>
        public static string AutoSavedFiles
        {
            get { return CreateAndReturn(defaultApplcationFolders.AutoSavedFileDefaultLocation); }
            set { defaultApplcationFolders.AutoSavedFileDefaultLocation = value; }
        }

        /// <summary>
        /// Location of the installed ScanMaster Designer application.
        /// </summary>
        public static string InstalledPath
        {
            // Uses the process's main module, which can differ from the assembly location that
            // GetApplicationFolder uses when this library is loaded by another executable.
            get { return Path.GetDirectoryName(Process.GetCurrentProcess().MainModule.FileName); }
        }

        public static string Fonts
        {
            get { return CreateAndReturn(defaultApplcationFolders.FontsDefaultLocation); }
        }

        public static string Extensions
        {
            get { return CreateAndReturn(defaultApplcationFolders.ExtensionsDefaultLocation); }
        }

        public static string MaterialLibrary
        {
            get { return CreateAndReturn(defaultApplcationFolders.MaterialLibraryDefaultLocation); }
            set { defaultApplcationFolders.MaterialLibraryDefaultLocation = value; }
        }

        public static string LaserInfo
        {
            get { return CreateAndReturn(defaultApplcationFolders.LaserInfoDefaultLocation); }
            set { defaultApplcationFolders.LaserInfoDefaultLocation = value; }
        }

        public static string ApplicationPreferencesFolder
        {
            get { return CreateAndReturn(defaultApplcationFolders.ApplicationPreferenceFileDefaultLocation); }
        }

        public static string UserPreferencesFolder
        {
            get { return CreateAndReturn(defaultApplcationFolders.UserPreferencesFileDefaultLocation); }
        }

        public static string LicenseFileFolder
        {
            get { return CreateAndReturn(defaultApplcationFolders.LicenseFileDefaultLocation); }
        }

        public static string QuickLaunchItemsSettingsFolder
        {
            get { return CreateAndReturn(defaultApplcationFolders.QuickLaunchItemsFileDefaultLocation); }
        }

        public static string ProfileLibraryFolder
        {
            get { return CreateAndReturn(defaultApplcationFolders.ProfileLibraryFileDefaultLocation); }
        }

        public static string ProfileFolder
        {
            get
            {
                // Path.Combine with one argument returns it unchanged. This getter does not call
                // CreateAndReturn on the root, but creating the subfolders below creates the root
                // as well.
                string returnValue = Path.Combine(defaultApplcationFolders.ProfileDefaultLocation);

                //Ensure the folder base folder structure exists (Hatch, Drill, Laser, and Raster)
                Create(Path.Combine(returnValue, "Hatch"));
                Create(Path.Combine(returnValue, "Drill"));
                Create(Path.Combine(returnValue, @"Drill\Mapping"));
                Create(Path.Combine(returnValue, @"Drill\Recipe"));
                Create(Path.Combine(returnValue, "Laser"));
                Create(Path.Combine(returnValue, @"Laser\Mapping"));
                Create(Path.Combine(returnValue, @"Laser\Recipe"));
                Create(Path.Combine(returnValue, "Raster"));
                Create(Path.Combine(returnValue, @"Raster\Recipe"));
                Create(Path.Combine(returnValue, @"Raster\Presets"));

                return returnValue;
            }
            set
            {
                // IsValidDirectoryPath either returns true or rethrows, so an unusable path makes
                // the setter throw instead of silently keeping the old value.
                bool isValidPath = IsValidDirectoryPath(value);
                if (isValidPath)
                {
                    defaultApplcationFolders.ProfileDefaultLocation = value;
                }
            }
        }

        public static string Presets
        {
            // Appends a Presets subfolder to the configured presets location and creates it.
            get { return CreateAndReturn(Path.Combine(defaultApplcationFolders.PresetsDefaultLocation, "Presets")); }
        }

        public static string UserLoggingInformationFolder
        {
            get { return CreateAndReturn(defaultApplcationFolders.UserLoggingInformationFileDefaultLocation); }
        }

        public static string CrashReportContainerFolder
        {
            get { return CreateAndReturn(defaultApplcationFolders.CrashReportFileDefaultLocation); }
            set { defaultApplcationFolders.CrashReportFileDefaultLocation = value; }
        }

        public static string PrePostscriptFolder
        {
            get { return CreateAndReturn(defaultApplcationFolders.PrePostscriptConfigFileDefaultLocation); }
            set { defaultApplcationFolders.PrePostscriptConfigFileDefaultLocation = value; }
        }

        public static string HardwareLibrary
        {
            get { return CreateAndReturn(defaultApplcationFolders.HardwareLibraryLocation); }
        }

        public static string Hardware
        {
            get { return CreateAndReturn(defaultApplcationFolders.HardwareLocation); }
        }

        #endregion

        #region Constructor

        static ApplicationFolders()
        {
            // Defaults are assigned first. Initialize then replaces them with the instance Create
            // loads, which itself starts from defaults when no file exists.
            defaultApplcationFolders = new ApplicationDataFolders();
            Initialize();
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Reloads every location from the XML file, replacing the current instance.
        /// </summary>
        public static void Initialize()
        {
            defaultApplcationFolders = ApplicationDataFolders.Create();
        }

        public static void Save()
        {
            defaultApplcationFolders.Save();
        }

        /// <summary>
        /// An empty relative part makes Path.Combine return the base folder itself. RevertPath and
        /// FormathPath use these four base properties as the values their tokens stand for.
        /// </summary>
        public static string ApplicationFolderPath
        {
            get
            {
                return GetApplicationFolder(string.Empty);
            }
        }

        public static string AllUsersProfilePath
        {
            get
            {
                return GetAllUsersProfilePathFolder(string.Empty);
            }
        }

        internal static string CurrentUserProfilePath
        {
            get
            {
                return GetCurrentUserProfilePathFolder(string.Empty);
            }
        }

        internal static string CurrentUserRoamingProfilePath
        {
            get
            {
                return GetCurrentUserRoamingProfilePathFolder(string.Empty);
            }
        }

        public static string GetApplicationFolder(string relativePath)
        {
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), relativePath);
        }

        public static string GetAllUsersProfilePathFolder(string relativePath)
        {
            // Example: GetAllUsersProfilePathFolder("Logs") joins CommonApplicationData,
            // ScanmasterDataFolderName and "Logs" with separators.
            return GetFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), relativePath);
        }

        internal static string GetCurrentUserProfilePathFolder(string relativePath)
        {
            return GetFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), relativePath);
        }

        internal static string GetCurrentUserRoamingProfilePathFolder(string relativePath)
        {
            return GetFolderPath(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), relativePath);
        }

        #endregion

        #region Private Static Methods

        private static string GetFolderPath(string savingFolderAbsolutePath, string relativePath)
        {
            return Path.Combine(Path.Combine(savingFolderAbsolutePath, ScanmasterDataFolderName), relativePath);
        }

        /// <summary>
        /// Directory.CreateDirectory creates every missing level. Exceptions for null, invalid or
        /// inaccessible paths are not caught and reach whoever read the property.
        /// </summary>
        private static string CreateAndReturn(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            return path;
        }

        private static void Create(string path)
        {
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
        }

        /// <summary>
        /// Probes a path by creating it and then deleting the directory just created; an existing
        /// directory is accepted without any change. The catch rethrows, so the method either
        /// returns true or throws.
        /// </summary>
        private static bool IsValidDirectoryPath(string path)
        {
            bool valid = false;
            try
            {
                if (!Directory.Exists(path))
                {
                    Directory.CreateDirectory(path).Delete();
                }

                valid = true;
            }
            catch (Exception)
            {
                throw;
            }

            return valid;
        }

        #endregion
    }
}
