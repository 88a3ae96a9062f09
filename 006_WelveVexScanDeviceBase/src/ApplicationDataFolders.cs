/*
 * Holds the default folder locations the application uses for auto-saved files, fonts, extensions,
 * libraries, preferences, logs and hardware data, and loads or saves them as an XML file. Create
 * looks for the XML file beside the executing assembly first and falls back to the all-users data
 * folder. It starts from the constructor defaults, overwrites whichever values the file names, and
 * then expands placeholder tokens into absolute paths. Save uses the same file choice and works in
 * reverse: it swaps absolute base folders for tokens, writes the XML, and expands the tokens again
 * so the in-memory values stay absolute. Base folders come from ApplicationFolders, which keeps a
 * static instance of this class and reads every location through it.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Security;
using System.Xml;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Each property is a plain string path. Nothing in this class creates directories; that
    /// happens in the ApplicationFolders getters when a location is read.
    /// </summary>
    internal class ApplicationDataFolders
    {
        /// <summary>
        /// Create and Save resolve this name the same way, so Save writes to the file Create would
        /// read.
        /// </summary>
        private const string ApplicationFolderDefaultsFileName = "ApplicationDataFolders.xml";

        #region Public Properties

        /// <summary>
        /// Every location property appears in six places: the constructor, RevertAllPaths,
        /// FormatAllPaths, the serializer, the deserializer switch, and a getter in
        /// ApplicationFolders. A new location must be added to all of them, or it will not load,
        /// save or round-trip its tokens.
        /// </summary>
        public string AutoSavedFileDefaultLocation { get; set; }

        public string FontsDefaultLocation { get; set; }

        public string ExtensionsDefaultLocation { get; set; }

        public string MaterialLibraryDefaultLocation { get; set; }

        public string LaserInfoDefaultLocation { get; set; }

        public string ApplicationPreferenceFileDefaultLocation { get; set; }

        public string UserPreferencesFileDefaultLocation { get; set; }

        public string QuickLaunchItemsFileDefaultLocation { get; set; }

        public string LicenseFileDefaultLocation { get; set; }

        public string ProfileLibraryFileDefaultLocation { get; set; }

        public string ProfileDefaultLocation { get; set; }

        public string PresetsDefaultLocation { get; set; }

        public string UserLoggingInformationFileDefaultLocation { get; set; }

        public string CrashReportFileDefaultLocation { get; set; }

        public string PrePostscriptConfigFileDefaultLocation { get; set; }

        public string HardwareLibraryLocation { get; set; }

        public string HardwareLocation { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Fills every location with an absolute default. Fonts, extensions and the hardware
        /// library sit under the install folder, shared data sits under the all-users data folder,
        /// and user preferences and quick-launch items sit in the current user's local data folder.
        /// These are the values kept for any element the XML file omits.
        /// </summary>
        public ApplicationDataFolders()
        {
            // GetAllUsersProfilePathFolder puts the name under the vendor data folder inside
            // CommonApplicationData, so "AutoSavedFiles" becomes
            // CommonApplicationData\ScanmasterDataFolderName\AutoSavedFiles.
            AutoSavedFileDefaultLocation = ApplicationFolders.GetAllUsersProfilePathFolder("AutoSavedFiles");
            FontsDefaultLocation = ApplicationFolders.GetApplicationFolder("Fonts");
            ExtensionsDefaultLocation = ApplicationFolders.GetApplicationFolder("Extensions");
            MaterialLibraryDefaultLocation = ApplicationFolders.GetAllUsersProfilePathFolder("Material Library");
            LaserInfoDefaultLocation = ApplicationFolders.GetAllUsersProfilePathFolder("LaserInfo");
            // Locations that hold settings files rather than folders of data point straight at a
            // base folder with no subfolder, so several of them share AllUsersProfilePath.
            ApplicationPreferenceFileDefaultLocation = ApplicationFolders.AllUsersProfilePath;
            UserPreferencesFileDefaultLocation = ApplicationFolders.CurrentUserProfilePath;
            QuickLaunchItemsFileDefaultLocation = ApplicationFolders.CurrentUserProfilePath;
            LicenseFileDefaultLocation = ApplicationFolders.AllUsersProfilePath;
            ProfileLibraryFileDefaultLocation = ApplicationFolders.AllUsersProfilePath;
            ProfileDefaultLocation = ApplicationFolders.GetAllUsersProfilePathFolder("Profile");
            PresetsDefaultLocation = ApplicationFolders.GetAllUsersProfilePathFolder("Presets");
            UserLoggingInformationFileDefaultLocation = ApplicationFolders.AllUsersProfilePath;
            CrashReportFileDefaultLocation = ApplicationFolders.GetAllUsersProfilePathFolder("Logs");
            PrePostscriptConfigFileDefaultLocation = ApplicationFolders.AllUsersProfilePath;
            HardwareLibraryLocation = ApplicationFolders.GetApplicationFolder("HardwareLibrary");
            HardwareLocation = ApplicationFolders.GetAllUsersProfilePathFolder("Hardware");
        }

        #endregion

        #region Public Static Methods

        /// <summary>
        /// Returns an instance even when the file is missing, because the deserializer starts from
        /// the defaults. If reading fails partway, the values parsed before the failure are kept
        /// and the rest stay at their defaults.
        /// </summary>
        public static ApplicationDataFolders Create()
        {
            ApplicationDataFolders appFolders = null;
            string path = string.Empty;
            // The install-folder file wins when present. Otherwise the all-users path is used
            // whether or not a file exists there; if none does, deserializing returns the
            // defaults.
            if (File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, ApplicationFolderDefaultsFileName)))
            {
                path = Path.Combine(ApplicationFolders.ApplicationFolderPath, ApplicationFolderDefaultsFileName);
            }
            else
            {
                path = ApplicationFolders.GetAllUsersProfilePathFolder(ApplicationFolderDefaultsFileName);
            }
            if (!string.IsNullOrEmpty(path))
            {
                appFolders = DeserializeApplicationFolderPaths(path);
                // Stored values may contain tokens such as $AllUsersFolder$, and expanding them
                // here hands callers absolute paths. Defaults contain no tokens and pass through
                // unchanged.
                appFolders.FormatAllPaths();
            }
            return appFolders;
        }

        #endregion

        #region "Public Methods"

        /// <summary>
        /// Turns every location into token form in place. Only Save calls it, and Save follows it
        /// with FormatAllPaths so the object does not keep holding token strings.
        /// </summary>
        private void RevertAllPaths()
        {
            AutoSavedFileDefaultLocation = RevertPath(AutoSavedFileDefaultLocation);
            FontsDefaultLocation = RevertPath(FontsDefaultLocation);
            ExtensionsDefaultLocation = RevertPath(ExtensionsDefaultLocation);
            MaterialLibraryDefaultLocation = RevertPath(MaterialLibraryDefaultLocation);
            LaserInfoDefaultLocation = RevertPath(LaserInfoDefaultLocation);
            ApplicationPreferenceFileDefaultLocation = RevertPath(ApplicationPreferenceFileDefaultLocation);
            UserPreferencesFileDefaultLocation = RevertPath(UserPreferencesFileDefaultLocation);
            QuickLaunchItemsFileDefaultLocation = RevertPath(QuickLaunchItemsFileDefaultLocation);
            LicenseFileDefaultLocation = RevertPath(LicenseFileDefaultLocation);
            ProfileLibraryFileDefaultLocation = RevertPath(ProfileLibraryFileDefaultLocation);
            ProfileDefaultLocation = RevertPath(ProfileDefaultLocation);
            PresetsDefaultLocation = RevertPath(PresetsDefaultLocation);
            UserLoggingInformationFileDefaultLocation = RevertPath(UserLoggingInformationFileDefaultLocation);
            CrashReportFileDefaultLocation = RevertPath(CrashReportFileDefaultLocation);
            PrePostscriptConfigFileDefaultLocation = RevertPath(PrePostscriptConfigFileDefaultLocation);
            HardwareLibraryLocation = RevertPath(HardwareLibraryLocation);
            HardwareLocation = RevertPath(HardwareLocation);
        }

        /// <summary>
        /// Writes the current locations to the file Create reads. Paths are tokenized first, so the
        /// file records locations relative to the base folders instead of this machine's absolute
        /// paths, and then they are expanded again. Exceptions from creating or writing the file
        /// are not caught here and reach the caller.
        /// </summary>
        public void Save()
        {
            string path = string.Empty;
            if (File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, ApplicationFolderDefaultsFileName)))
            {
                path = Path.Combine(ApplicationFolders.ApplicationFolderPath, ApplicationFolderDefaultsFileName);
            }
            else
            {
                path = ApplicationFolders.GetAllUsersProfilePathFolder(ApplicationFolderDefaultsFileName);
            }
            if (!string.IsNullOrEmpty(path))
            {
                // Revert, write, then format must stay in this order: writing before reverting
                // would store absolute paths, and skipping the final format would leave token text
                // in the properties that ApplicationFolders hands out.
                RevertAllPaths();
                SerializeApplicationFolderPaths(path);
                FormatAllPaths();
            }
        }

        #endregion

        #region "Private Methods"

        /// <summary>
        /// Replaces each base folder's absolute path with its token. Example: with
        /// AllUsersProfilePath equal to D:\Data\V, "D:\Data\V\Logs" becomes
        /// "$AllUsersFolder$\Logs". string.Replace matches ordinally and case-sensitively, so a
        /// path written with different casing stays absolute. Null or empty input is returned as
        /// is.
        /// </summary>
        private static string RevertPath(string savedPath)
        {
            string returnPath = savedPath;
            if (!string.IsNullOrEmpty(returnPath))
            {
                returnPath = returnPath.Replace(ApplicationFolders.ApplicationFolderPath, "$IntallDir$");
                returnPath = returnPath.Replace(ApplicationFolders.AllUsersProfilePath, "$AllUsersFolder$");
                returnPath = returnPath.Replace(ApplicationFolders.CurrentUserProfilePath, "$LocalUserFolder$");
                returnPath = returnPath.Replace(ApplicationFolders.CurrentUserRoamingProfilePath, "$LocalUserRoamingFolder$");
            }
            return returnPath;
        }

        /// <summary>
        /// Inverse of RevertPath: expands each token to the current base folder and keeps the text
        /// around it, so "$LocalUserFolder$\Prefs" becomes CurrentUserProfilePath followed by
        /// "\Prefs". Strings with no token, such as absolute paths typed into the file by hand,
        /// pass through unchanged.
        /// </summary>
        private static string FormathPath(string savedPath)
        {
            string returnPath = savedPath;
            if (!string.IsNullOrEmpty(returnPath))
            {
                returnPath = returnPath.Replace("$IntallDir$", ApplicationFolders.ApplicationFolderPath);
                returnPath = returnPath.Replace("$AllUsersFolder$", ApplicationFolders.AllUsersProfilePath);
                returnPath = returnPath.Replace("$LocalUserFolder$", ApplicationFolders.CurrentUserProfilePath);
                returnPath = returnPath.Replace("$LocalUserRoamingFolder$", ApplicationFolders.CurrentUserRoamingProfilePath);
            }
            return returnPath;
        }

        /// <summary>
        /// Runs after loading and after saving. Its property list must match RevertAllPaths so
        /// every value that was tokenized is expanded again.
        /// </summary>
        private void FormatAllPaths()
        {
            AutoSavedFileDefaultLocation = FormathPath(AutoSavedFileDefaultLocation);
            FontsDefaultLocation = FormathPath(FontsDefaultLocation);
            ExtensionsDefaultLocation = FormathPath(ExtensionsDefaultLocation);
            MaterialLibraryDefaultLocation = FormathPath(MaterialLibraryDefaultLocation);
            LaserInfoDefaultLocation = FormathPath(LaserInfoDefaultLocation);
            ApplicationPreferenceFileDefaultLocation = FormathPath(ApplicationPreferenceFileDefaultLocation);
            UserPreferencesFileDefaultLocation = FormathPath(UserPreferencesFileDefaultLocation);
            QuickLaunchItemsFileDefaultLocation = FormathPath(QuickLaunchItemsFileDefaultLocation);
            LicenseFileDefaultLocation = FormathPath(LicenseFileDefaultLocation);
            ProfileLibraryFileDefaultLocation = FormathPath(ProfileLibraryFileDefaultLocation);
            ProfileDefaultLocation = FormathPath(ProfileDefaultLocation);
            PresetsDefaultLocation = FormathPath(PresetsDefaultLocation);
            UserLoggingInformationFileDefaultLocation = FormathPath(UserLoggingInformationFileDefaultLocation);
            CrashReportFileDefaultLocation = FormathPath(CrashReportFileDefaultLocation);
            PrePostscriptConfigFileDefaultLocation = FormathPath(PrePostscriptConfigFileDefaultLocation);
            HardwareLibraryLocation = FormathPath(HardwareLibraryLocation);
            HardwareLocation = FormathPath(HardwareLocation);
        }

        /// <summary>
        /// Overwrites filePath with an indented XML document: a comment describing the four tokens,
        /// then one child element per location under an ApplicationDataFolders root. Element names
        /// must match the switch in DeserializeApplicationFolderPaths for the values to load back.
        /// The finally block closes the writer even when writing throws, which releases the file;
        /// the exception itself still propagates.
        /// </summary>
        private void SerializeApplicationFolderPaths(string filePath)
        {
            XmlWriter writerSettingsFileName = null;
            try
            {
                var settingFile = new XmlWriterSettings();
                settingFile.Indent = true;
                settingFile.IndentChars = "\t";
                // With OmitXmlDeclaration set, WriteStartDocument writes no declaration line, so
                // the document begins with the comment.
                settingFile.OmitXmlDeclaration = true;
                writerSettingsFileName = XmlWriter.Create(filePath, settingFile);

                writerSettingsFileName.WriteStartDocument();

                // The comment sits before the root element, so the loader never reads it, because
                // the loader walks only the root's children.
                string comment = "\n$IntallDir$ = Installation directory\n$AllUsersFolder$ = All user folder - referred as %ALLUSERSPROFILE%\\\n$LocalUserFolder$ = Local user folder - referred as %LOCALAPPDATA%\\\n$LocalUserRoamingFolder$ = Local user roaming folder\n";
                writerSettingsFileName.WriteComment(comment);

                writerSettingsFileName.WriteStartElement("ApplicationDataFolders");

                // WriteElementString writes an empty element for a null or empty value, which
                // loads back as an empty string.
                writerSettingsFileName.WriteElementString("AutoSavedFileDefaultLocation", AutoSavedFileDefaultLocation);
                writerSettingsFileName.WriteElementString("FontsDefaultLocation", FontsDefaultLocation);
                writerSettingsFileName.WriteElementString("ExtensionsDefaultLocation", ExtensionsDefaultLocation);
                writerSettingsFileName.WriteElementString("MaterialLibraryDefaultLocation", MaterialLibraryDefaultLocation);
                writerSettingsFileName.WriteElementString("LaserInfoDefaultLocation", LaserInfoDefaultLocation);
                writerSettingsFileName.WriteElementString("ApplicationPreferenceFileDefaultLocation", ApplicationPreferenceFileDefaultLocation);
                writerSettingsFileName.WriteElementString("UserPreferencesFileDefaultLocation", UserPreferencesFileDefaultLocation);
                writerSettingsFileName.WriteElementString("QuickLaunchItemsFileDefaultLocation", QuickLaunchItemsFileDefaultLocation);
                writerSettingsFileName.WriteElementString("LicenseFileDefaultLocation", LicenseFileDefaultLocation);
                writerSettingsFileName.WriteElementString("ProfileLibraryFileDefaultLocation", ProfileLibraryFileDefaultLocation);
                writerSettingsFileName.WriteElementString("ProfileDefaultLocation", ProfileDefaultLocation);
                writerSettingsFileName.WriteElementString("PresetsDefaultLocation", PresetsDefaultLocation);
                writerSettingsFileName.WriteElementString("UserLoggingInformationFileDefaultLocation", UserLoggingInformationFileDefaultLocation);
                writerSettingsFileName.WriteElementString("CrashReportFileDefaultLocation", CrashReportFileDefaultLocation);
                writerSettingsFileName.WriteElementString("PrePostscriptConfigFileDefaultLocation", PrePostscriptConfigFileDefaultLocation);
                writerSettingsFileName.WriteElementString("HardwareLibraryLocation", HardwareLibraryLocation);
                writerSettingsFileName.WriteElementString("HardwareLocation", HardwareLocation);

                writerSettingsFileName.WriteEndElement();
                writerSettingsFileName.WriteEndDocument();

                writerSettingsFileName.Flush();
            }
            finally
            {
                if (writerSettingsFileName != null)
                {
                    writerSettingsFileName.Close();
                }
            }
        }

        /// <summary>
        /// Starts from a default-constructed instance and overwrites only the properties whose
        /// elements appear. Missing elements keep their defaults, and a repeated element keeps its
        /// last value. A nonexistent file returns the defaults untouched. Values are stored exactly
        /// as written, tokens included; Create expands them afterwards.
        /// </summary>
        private static ApplicationDataFolders DeserializeApplicationFolderPaths(string filePath)
        {
            ApplicationDataFolders appFolders = new ApplicationDataFolders();
            try
            {
                if (File.Exists(filePath))
                {
                    var document = new XmlDocument();
                    // A null resolver stops the document from fetching external DTDs or entities
                    // that the file references.
                    document.XmlResolver = null;
                    // Reading the whole text first means the file is already closed when parsing
                    // starts.
                    string data = File.ReadAllText(filePath);
                    document.LoadXml(data);
                    // Only direct children of the root are examined, and the root's own name is
                    // not checked, so any root element is accepted.
                    for (int nodeIndex = 0; nodeIndex < document.DocumentElement.ChildNodes.Count; nodeIndex++)
                    {
                        var element = document.DocumentElement.ChildNodes[nodeIndex];
                        // Text, whitespace and comment nodes inside the root are skipped.
                        if (element.NodeType == XmlNodeType.Element)
                        {
                            // Names match exactly and case-sensitively. InnerText joins all the
                            // text inside the element, so nested markup is flattened into one
                            // string.
                            switch (element.Name)
                            {
                                case "AutoSavedFileDefaultLocation":
                                    appFolders.AutoSavedFileDefaultLocation = element.InnerText;
                                    break;
                                case "FontsDefaultLocation":
                                    appFolders.FontsDefaultLocation = element.InnerText;
                                    break;
                                case "ExtensionsDefaultLocation":
                                    appFolders.ExtensionsDefaultLocation = element.InnerText;
                                    break;
                                case "MaterialLibraryDefaultLocation":
                                    appFolders.MaterialLibraryDefaultLocation = element.InnerText;
                                    break;
                                case "LaserInfoDefaultLocation":
                                    appFolders.LaserInfoDefaultLocation = element.InnerText;
                                    break;
                                case "ApplicationPreferenceFileDefaultLocation":
                                    appFolders.ApplicationPreferenceFileDefaultLocation = element.InnerText;
                                    break;
                                case "UserPreferencesFileDefaultLocation":
                                    appFolders.UserPreferencesFileDefaultLocation = element.InnerText;
                                    break;
                                case "QuickLaunchItemsFileDefaultLocation":
                                    appFolders.QuickLaunchItemsFileDefaultLocation = element.InnerText;
                                    break;
                                case "LicenseFileDefaultLocation":
                                    appFolders.LicenseFileDefaultLocation = element.InnerText;
                                    break;
                                case "ProfileLibraryFileDefaultLocation":
                                    appFolders.ProfileLibraryFileDefaultLocation = element.InnerText;
                                    break;
                                case "ProfileDefaultLocation":
                                    appFolders.ProfileDefaultLocation = element.InnerText;
                                    break;
                                case "PresetsDefaultLocation":
                                    appFolders.PresetsDefaultLocation = element.InnerText;
                                    break;
                                case "UserLoggingInformationFileDefaultLocation":
                                    appFolders.UserLoggingInformationFileDefaultLocation = element.InnerText;
                                    break;
                                case "CrashReportFileDefaultLocation":
                                    appFolders.CrashReportFileDefaultLocation = element.InnerText;
                                    break;
                                case "PrePostscriptConfigFileDefaultLocation":
                                    appFolders.PrePostscriptConfigFileDefaultLocation = element.InnerText;
                                    break;
                                case "HardwareLibraryLocation":
                                    appFolders.HardwareLibraryLocation = element.InnerText;
                                    break;
                                case "HardwareLocation":
                                    appFolders.HardwareLocation = element.InnerText;
                                    break;
                                // Unknown element names are ignored in a normal run; with a
                                // debugger attached, execution breaks here.
                                default:
                                    if (System.Diagnostics.Debugger.IsAttached)
                                    {
                                        System.Diagnostics.Debugger.Break();
                                    }
                                    break;
                            }
                        }
                    }
                }
            }
            catch (ArgumentException)
            {
                // Each handled exception only writes a Debug message and falls through to the
                // return, handing back the instance as filled so far.
                Debug.WriteLine("The exception is thrown when path is a zero-length string, contains only white space, or contains one or more invalid characters as defined by System.IO.Path.InvalidPathChars");
            }
            catch (IOException)
            {
                Debug.WriteLine("Includes an incorrectly formed UNC, such as \\\\server without a share");
            }
            catch (UnauthorizedAccessException)
            {
                Debug.WriteLine("The caller does not have required permission.");
            }
            catch (NotSupportedException)
            {
                Debug.WriteLine("When path refers to a file or directory that is not valid, such as being on an unmapped drive.");
            }
            catch (SecurityException)
            {
                Debug.WriteLine("The caller does not have the required permission.");
            }
            catch (XmlException)
            {
                // An empty or malformed file lands here, for example one whose root element is
                // missing or unclosed.
                Debug.WriteLine("File is not at least written out as a valid <ApplicationDataFolders> element containing all sub elements");
            }
            catch (NullReferenceException)
            {
                Debug.WriteLine("ApplicationDataFolders is not at least written out as a valid <ApplicationDataFolders> element containing all sub elements");
            }
            return appFolders;
        }

        #endregion
    }
}
