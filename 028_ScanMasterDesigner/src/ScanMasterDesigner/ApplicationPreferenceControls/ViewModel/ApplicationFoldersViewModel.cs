/*
 * Lets the user view, browse for, reset and commit the five folders the application keeps its data
 * in: material library, auto-saved files, laser information, crash reports and pre/post script
 * configuration. The constructor copies the current ApplicationFolders values into editable
 * properties. Browse and reset commands change only these edited copies, and nothing reaches
 * ApplicationFolders until CommitValues. ValidateValues creates missing folders, probes each one
 * for write access and fails if any path is unusable, using five flags as per-call scratch state.
 * CommitValues can offer to copy laser-information and material-library content to the new
 * locations, and then it saves all five paths.
 */
using WelveVex.ScanDevice.Base;
using Ixtador.Framework;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using System;
using System.IO;
using System.Linq.Expressions;
using System.Threading;
using System.Windows;
using System.Windows.Forms;
using MessageBox = System.Windows.Forms.MessageBox;
using MessageBoxOptions = System.Windows.Forms.MessageBoxOptions;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    /// <summary>
    /// Serves as a preference page. CategoryName and ItemName label it, Template supplies its view,
    /// ViewModel returns this instance, and ValidateValues and CommitValues check and apply the
    /// edits.
    /// </summary>
    internal class ApplicationFoldersViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
    {
        private const string IXTADOR_CONFIG_FILENAME = "ApplicationDataFolders.xml";

        /// <summary>
        /// Set when the material-library path is not rooted, cannot be created or fails the write
        /// probe, and the four flags below follow the same rule for their paths. ValidateValues
        /// clears all five when it fails and leaves them clear when it succeeds, so every flag is
        /// false after each call.
        /// </summary>
        private bool m_materialLibraryNeedsPrivilegedPath;

        private bool m_autoSavedFilesNeedsPrivilegedPath;

        private bool m_laserInformationNeedsPrivilegedPath;

        private bool m_crashInformationNeedsPrivilegedPath;

        private bool m_prePostScriptConfigurationNeedsPrivilegedPath;

        public ApplicationFoldersViewModel()
        {
            // Takes a snapshot of the live folders. CommitValues later compares the edited values
            // with ApplicationFolders to see whether the laser-information or material-library
            // path has moved.
            MaterialLibrarySavingPath = ApplicationFolders.MaterialLibrary;
            AutoSavedFileSavingPath = ApplicationFolders.AutoSavedFiles;
            LaserInformationSavingPath = ApplicationFolders.LaserInfo;
            CrashInformationSavingPath = ApplicationFolders.CrashReportContainerFolder;
            PrePostScriptConfigurationSavingPath = ApplicationFolders.PrePostscriptFolder;
        }

        public string MaterialLibrarySavingPath
        {
            get
            {
                // The value is read and written through the base class's GetFromStore and
                // SetToStore, which receive this property's expression, rather than through a
                // field of this class. The other four paths use the same pattern.
                return GetFromStore(() => MaterialLibrarySavingPath);
            }
            set
            {
                SetToStore(() => MaterialLibrarySavingPath, value);
            }
        }

        public bool IsPropertyEditable
        {
            get
            {
                // Evaluated against the current user's permissions on every read. No other member
                // of this class reads it, so the browse handlers, reset handlers and setters do
                // not consult it themselves.
                return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ApplicationFolderPath);
            }
        }

        public string AutoSavedFileSavingPath
        {
            get
            {
                return GetFromStore(() => AutoSavedFileSavingPath);
            }
            set
            {
                SetToStore(() => AutoSavedFileSavingPath, value);
            }
        }

        public string LaserInformationSavingPath
        {
            get
            {
                return GetFromStore(() => LaserInformationSavingPath);
            }
            set
            {
                SetToStore(() => LaserInformationSavingPath, value);
            }
        }

        public string CrashInformationSavingPath
        {
            get
            {
                return GetFromStore(() => CrashInformationSavingPath);
            }
            set
            {
                SetToStore(() => CrashInformationSavingPath, value);
            }
        }

        public string PrePostScriptConfigurationSavingPath
        {
            get
            {
                return GetFromStore(() => PrePostScriptConfigurationSavingPath);
            }
            set
            {
                SetToStore(() => PrePostScriptConfigurationSavingPath, value);
            }
        }

        /// <summary>
        /// Each read of a command property wraps the handler in a new DelegateCommand, so a binding
        /// that reads the property again gets a fresh instance.
        /// </summary>
        public DelegateCommand MaterialLibrarySavingPathBrowseCommand => new DelegateCommand(material_library_saving_path_browse_command);

        public DelegateCommand AutoSavedFileSavingPathBrowseCommand => new DelegateCommand(auto_saved_file_saving_path_browse_command);

        public DelegateCommand LaserInformationSavingPathBrowseCommand => new DelegateCommand(laser_information_saving_path_browse_command);

        public DelegateCommand CrashInformationSavingPathBrowseCommand => new DelegateCommand(crash_information_saving_path_browse_command);

        public DelegateCommand PrePostScriptConfigurationSavingPathBrowseCommand => new DelegateCommand(prepost_script_configuration_browse_command);

        public DelegateCommand ResetMaterialLibrarySavingPathCommand => new DelegateCommand(reset_material_library_saving_path);

        public DelegateCommand ResetAutoSavedFileSavingPathCommand => new DelegateCommand(reset_auto_saved_file_saving_path);

        public DelegateCommand ResetLaserInformationSavingPathCommand => new DelegateCommand(reset_laser_information_saving_path);

        public DelegateCommand ResetCrashInformationSavingPathCommand => new DelegateCommand(reset_crash_information_saving_path);

        public DelegateCommand ResetPrePostScriptConfigurationSavingPathCommand => new DelegateCommand(reset_prepost_script_configuration_saving_path);

        /// <summary>
        /// A cancelled dialog yields an empty string, which leaves the current path untouched. The
        /// other four browse handlers work the same way.
        /// </summary>
        private void material_library_saving_path_browse_command()
        {
            string folderPath = select_folder();
            if (!string.IsNullOrEmpty(folderPath))
            {
                MaterialLibrarySavingPath = folderPath;
            }
        }

        private void auto_saved_file_saving_path_browse_command()
        {
            string folderPath = select_folder();
            if (!string.IsNullOrEmpty(folderPath))
            {
                AutoSavedFileSavingPath = folderPath;
            }
        }

        /// <summary>
        /// Returns the chosen path only when the dialog closes with OK. Any other result gives
        /// string.Empty, which every caller treats as "no selection".
        /// </summary>
        private static string select_folder()
        {
            FolderBrowserDialog folderBrowserDialog = new FolderBrowserDialog();
            if (folderBrowserDialog.ShowDialog() == DialogResult.OK)
            {
                return folderBrowserDialog.SelectedPath;
            }
            return string.Empty;
        }

        private void laser_information_saving_path_browse_command()
        {
            string folderPath = select_folder();
            if (!string.IsNullOrEmpty(folderPath))
            {
                LaserInformationSavingPath = folderPath;
            }
        }

        private void crash_information_saving_path_browse_command()
        {
            string folderPath = select_folder();
            if (!string.IsNullOrEmpty(folderPath))
            {
                CrashInformationSavingPath = folderPath;
            }
        }

        private void prepost_script_configuration_browse_command()
        {
            string folderPath = select_folder();
            if (!string.IsNullOrEmpty(folderPath))
            {
                PrePostScriptConfigurationSavingPath = folderPath;
            }
        }

        /// <summary>
        /// Called only from CommitValues, after any content copying, so the copy step still reads
        /// the old locations from ApplicationFolders as its sources. All five paths are written and
        /// saved whether they changed or not.
        /// </summary>
        private void SaveChangesInCurrentAppDataConfiguration()
        {
            ApplicationFolders.Initialize();
            ApplicationFolders.MaterialLibrary = MaterialLibrarySavingPath;
            ApplicationFolders.AutoSavedFiles = AutoSavedFileSavingPath;
            ApplicationFolders.LaserInfo = LaserInformationSavingPath;
            ApplicationFolders.CrashReportContainerFolder = CrashInformationSavingPath;
            ApplicationFolders.PrePostscriptFolder = PrePostScriptConfigurationSavingPath;
            ApplicationFolders.Save();
            ApplicationFolders.Initialize();
        }

        public string CategoryName => LocalizingResources.ApplicationPreferences_Application;

        /// <summary>
        /// Runs the optional move of content first and the save last. The save happens whichever
        /// answer the user gives, and also when neither watched folder changed.
        /// </summary>
        public void CommitValues()
        {
            // Zero means no options, so the message box keeps its default left-to-right layout
            // unless the culture check below sets RightAlign and RtlReading.
            MessageBoxOptions msgBoxStyle = 0;
            if (Thread.CurrentThread.CurrentUICulture.TextInfo.IsRightToLeft)
            {
                msgBoxStyle = MessageBoxOptions.RightAlign | MessageBoxOptions.RtlReading;
            }
            // Only these two folders offer to move content. Changes to the auto-save, crash or
            // script paths are saved without copying anything. The test is a plain string
            // comparison, so "C:\Data\li" against "C:\Data\li\" counts as a change and raises the
            // question.
            if (LaserInformationSavingPath != ApplicationFolders.LaserInfo || MaterialLibrarySavingPath != ApplicationFolders.MaterialLibrary)
            {
                // Button2 makes No the default, so pressing Enter keeps the files where they are.
                DialogResult result = MessageBox.Show(LocalizingResources.ApplicationFolders_MoveContentsToNewLocation, ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, msgBoxStyle);
                if (result == DialogResult.Yes)
                {
                    // Each folder is tested again on its own, because the outer test also passes
                    // when only the other folder changed.
                    if (LaserInformationSavingPath != ApplicationFolders.LaserInfo && Directory.Exists(ApplicationFolders.LaserInfo))
                    {
                        // Only top-level *.li files are copied and subfolders are ignored. Nothing
                        // is copied when the old folder no longer exists.
                        string[] laser_information_files = Directory.GetFiles(ApplicationFolders.LaserInfo, "*.li");
                        foreach (string file in laser_information_files)
                        {
                            // Same-named files at the destination are overwritten. File.Copy needs
                            // the destination folder to exist, and check_folder_accessibility, run
                            // by ValidateValues, creates a missing rooted folder.
                            File.Copy(file, Path.Combine(LaserInformationSavingPath, Path.GetFileName(file)), true);
                        }
                    }
                    // Only part of the material library is copied: every top-level subfolder,
                    // recursively, plus the top-level *.mm.zip and *.sm.zip files. For example, an
                    // old folder holding "A\x.mm.zip", "b.sm.zip" and "notes.txt" gives a new
                    // folder with "A\x.mm.zip" and "b.sm.zip", while notes.txt stays behind.
                    if (MaterialLibrarySavingPath != ApplicationFolders.MaterialLibrary && Directory.Exists(ApplicationFolders.MaterialLibrary))
                    {
                        string[] sub_directories = Directory.GetDirectories(ApplicationFolders.MaterialLibrary);
                        string[] destination_mark_marking_zip_files = Directory.GetFiles(ApplicationFolders.MaterialLibrary, "*.mm.zip");
                        string[] destination_struck_marking_zip_files = Directory.GetFiles(ApplicationFolders.MaterialLibrary, "*.sm.zip");
                        string[] array = sub_directories;
                        foreach (string folder in array)
                        {
                            // Each subfolder is created at the destination before
                            // copy_directory_content runs, because that method writes into its
                            // destination without creating the destination itself.
                            if (!Directory.Exists(Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(folder))))
                            {
                                Directory.CreateDirectory(Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(folder)));
                            }
                            copy_directory_content(Path.Combine(ApplicationFolders.MaterialLibrary, Path.GetFileName(folder)), Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(folder)));
                        }
                        array = destination_mark_marking_zip_files;
                        foreach (string mark_zip_file in array)
                        {
                            // Same overwrite rule as for laser-information files. The two file
                            // patterns are gathered before any copying starts.
                            File.Copy(mark_zip_file, Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(mark_zip_file)), true);
                        }
                        array = destination_struck_marking_zip_files;
                        foreach (string struck_zip_file in array)
                        {
                            File.Copy(struck_zip_file, Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(struck_zip_file)), true);
                        }
                    }
                }
            }
            SaveChangesInCurrentAppDataConfiguration();
        }

        /// <summary>
        /// Probes only the folders whose flag is still false, so paths already flagged by
        /// check_folder_accessibility are never probed. That order matters because
        /// is_folder_accessible turns only UnauthorizedAccessException into false. After
        /// check_folder_accessibility, every unflagged path is rooted and exists, so the probe
        /// cannot fail on a missing folder.
        /// </summary>
        private void perform_access_rights_checking()
        {
            if (!m_materialLibraryNeedsPrivilegedPath)
            {
                m_materialLibraryNeedsPrivilegedPath = !is_folder_accessible(MaterialLibrarySavingPath);
            }
            if (!m_autoSavedFilesNeedsPrivilegedPath)
            {
                m_autoSavedFilesNeedsPrivilegedPath = !is_folder_accessible(AutoSavedFileSavingPath);
            }
            if (!m_crashInformationNeedsPrivilegedPath)
            {
                m_crashInformationNeedsPrivilegedPath = !is_folder_accessible(CrashInformationSavingPath);
            }
            if (!m_prePostScriptConfigurationNeedsPrivilegedPath)
            {
                m_prePostScriptConfigurationNeedsPrivilegedPath = !is_folder_accessible(PrePostScriptConfigurationSavingPath);
            }
            if (!m_laserInformationNeedsPrivilegedPath)
            {
                m_laserInformationNeedsPrivilegedPath = !is_folder_accessible(LaserInformationSavingPath);
            }
        }

        /// <summary>
        /// Applies the same filter at every level: it copies the *.mm.zip and *.sm.zip files and
        /// descends into each subfolder, creating that subfolder under destination_folder first.
        /// The depth follows the source tree, and empty subfolders are still recreated. The caller
        /// must create destination_folder beforehand.
        /// </summary>
        private void copy_directory_content(string source_folder, string destination_folder)
        {
            string[] sub_directories = Directory.GetDirectories(source_folder);
            string[] destination_mark_marking_zip_files = Directory.GetFiles(source_folder, "*.mm.zip");
            string[] destination_struck_marking_zip_files = Directory.GetFiles(source_folder, "*.sm.zip");

            foreach (string folder in sub_directories)
            {
                if (!Directory.Exists(Path.Combine(destination_folder, Path.GetFileName(folder))))
                {
                    Directory.CreateDirectory(Path.Combine(destination_folder, Path.GetFileName(folder)));
                }
                copy_directory_content(Path.Combine(source_folder, Path.GetFileName(folder)), Path.Combine(destination_folder, Path.GetFileName(folder)));
            }
            string[] array = destination_mark_marking_zip_files;
            foreach (string mark_zip_file in array)
            {
                File.Copy(mark_zip_file, Path.Combine(destination_folder, Path.GetFileName(mark_zip_file)), true);
            }
            array = destination_struck_marking_zip_files;
            foreach (string struck_zip_file in array)
            {
                File.Copy(struck_zip_file, Path.Combine(destination_folder, Path.GetFileName(struck_zip_file)), true);
            }
        }

        /// <summary>
        /// Each of the five paths is handled the same way. A path that is not rooted, such as
        /// "Data\li" or an empty string, is flagged at once. A rooted path that does not exist is
        /// created, and an ArgumentException, UnauthorizedAccessException or IOException from that
        /// attempt sets the flag. A rooted path that already exists passes here and is left to the
        /// write probe. Folders created here remain even if validation later fails.
        /// </summary>
        private void check_folder_accessibility()
        {
            if (Path.IsPathRooted(MaterialLibrarySavingPath))
            {
                if (!Directory.Exists(MaterialLibrarySavingPath))
                {
                    try
                    {
                        Directory.CreateDirectory(MaterialLibrarySavingPath);
                    }
                    catch (ArgumentException)
                    {
                        m_materialLibraryNeedsPrivilegedPath = true;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        m_materialLibraryNeedsPrivilegedPath = true;
                    }
                    catch (IOException)
                    {
                        m_materialLibraryNeedsPrivilegedPath = true;
                    }
                }
            }
            else
            {
                m_materialLibraryNeedsPrivilegedPath = true;
            }
            // The auto-save path goes through the same three outcomes and touches only its own
            // flag.
            if (Path.IsPathRooted(AutoSavedFileSavingPath))
            {
                if (!Directory.Exists(AutoSavedFileSavingPath))
                {
                    try
                    {
                        Directory.CreateDirectory(AutoSavedFileSavingPath);
                    }
                    catch (ArgumentException)
                    {
                        m_autoSavedFilesNeedsPrivilegedPath = true;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        m_autoSavedFilesNeedsPrivilegedPath = true;
                    }
                    catch (IOException)
                    {
                        m_autoSavedFilesNeedsPrivilegedPath = true;
                    }
                }
            }
            else
            {
                m_autoSavedFilesNeedsPrivilegedPath = true;
            }
            // The crash-report path follows the same rule, so an unrooted or uncreatable crash
            // folder alone is enough to make ValidateValues fail.
            if (Path.IsPathRooted(CrashInformationSavingPath))
            {
                if (!Directory.Exists(CrashInformationSavingPath))
                {
                    try
                    {
                        Directory.CreateDirectory(CrashInformationSavingPath);
                    }
                    catch (ArgumentException)
                    {
                        m_crashInformationNeedsPrivilegedPath = true;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        m_crashInformationNeedsPrivilegedPath = true;
                    }
                    catch (IOException)
                    {
                        m_crashInformationNeedsPrivilegedPath = true;
                    }
                }
            }
            else
            {
                m_crashInformationNeedsPrivilegedPath = true;
            }
            // The script-configuration path follows the same rule. Its reset passes an empty
            // subfolder name, so after a reset this checks the base location itself.
            if (Path.IsPathRooted(PrePostScriptConfigurationSavingPath))
            {
                if (!Directory.Exists(PrePostScriptConfigurationSavingPath))
                {
                    try
                    {
                        Directory.CreateDirectory(PrePostScriptConfigurationSavingPath);
                    }
                    catch (ArgumentException)
                    {
                        m_prePostScriptConfigurationNeedsPrivilegedPath = true;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        m_prePostScriptConfigurationNeedsPrivilegedPath = true;
                    }
                    catch (IOException)
                    {
                        m_prePostScriptConfigurationNeedsPrivilegedPath = true;
                    }
                }
            }
            else
            {
                m_prePostScriptConfigurationNeedsPrivilegedPath = true;
            }
            // The laser-information path is checked last. The order among the five does not
            // matter, since each block sets only its own flag.
            if (Path.IsPathRooted(LaserInformationSavingPath))
            {
                if (!Directory.Exists(LaserInformationSavingPath))
                {
                    try
                    {
                        Directory.CreateDirectory(LaserInformationSavingPath);
                    }
                    catch (ArgumentException)
                    {
                        m_laserInformationNeedsPrivilegedPath = true;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        m_laserInformationNeedsPrivilegedPath = true;
                    }
                    catch (IOException)
                    {
                        m_laserInformationNeedsPrivilegedPath = true;
                    }
                }
            }
            else
            {
                m_laserInformationNeedsPrivilegedPath = true;
            }
        }

        /// <summary>
        /// Probes write access by creating, writing and closing "TestFile.temp" in the folder, then
        /// deleting that file in finally. Only UnauthorizedAccessException gives false, and any
        /// other exception from the write leaves the method. For example, a folder the user may not
        /// write into returns false, while a writable folder returns true and keeps no test file.
        /// </summary>
        private static bool is_folder_accessible(string folderPath)
        {
            bool privilegedPathAccessible = true;
            try
            {
                StreamWriter streamWriter = new StreamWriter(Path.Combine(folderPath, "TestFile.temp"));
                streamWriter.Write("Test data.");
                streamWriter.Close();
            }
            catch (UnauthorizedAccessException)
            {
                privilegedPathAccessible = false;
            }
            finally
            {
                try
                {
                    // Runs whether the write succeeded or not. File.Delete does not throw when the
                    // file is absent, and an UnauthorizedAccessException here is swallowed, so the
                    // probe result is still returned.
                    File.Delete(Path.Combine(folderPath, "TestFile.temp"));
                }
                catch (UnauthorizedAccessException exception)
                {
                    _ = exception.Message;
                }
            }
            return privilegedPathAccessible;
        }

        public string ItemName => LocalizingResources.ApplicationPreferences_ApplicationFolders;

        /// <summary>
        /// Returns true only when all five flags are clear after creation and probing. On failure
        /// it clears every flag before returning false, because perform_access_rights_checking
        /// skips flags that are already true, and a leftover flag would keep a corrected path
        /// failing on the next call. This method shows no message itself.
        /// </summary>
        public bool ValidateValues()
        {
            check_folder_accessibility();
            perform_access_rights_checking();
            if (!m_autoSavedFilesNeedsPrivilegedPath && !m_crashInformationNeedsPrivilegedPath && !m_laserInformationNeedsPrivilegedPath && !m_materialLibraryNeedsPrivilegedPath && !m_prePostScriptConfigurationNeedsPrivilegedPath)
            {
                return true;
            }
            m_autoSavedFilesNeedsPrivilegedPath = false;
            m_crashInformationNeedsPrivilegedPath = false;
            m_laserInformationNeedsPrivilegedPath = false;
            m_materialLibraryNeedsPrivilegedPath = false;
            m_prePostScriptConfigurationNeedsPrivilegedPath = false;
            return false;
        }

        /// <summary>
        /// Builds a new DataTemplate on every read, whose visual tree is a factory for
        /// ApplicationFoldersView, so the view is instantiated only when the template is applied.
        /// </summary>
        public DataTemplate Template
        {
            get
            {
                DataTemplate dataTemplate = new DataTemplate();
                FrameworkElementFactory stackPanelFactory = new FrameworkElementFactory(typeof(ApplicationPreferenceControls.View.ApplicationFoldersView));
                dataTemplate.VisualTree = stackPanelFactory;
                return dataTemplate;
            }
        }

        /// <summary>
        /// The editor returns itself as the view model, so the view binds directly to these path
        /// properties and commands.
        /// </summary>
        public object ViewModel => this;

        private void reset_material_library_saving_path()
        {
            // The file name here matches IXTADOR_CONFIG_FILENAME. When that file is present, defaults
            // come from GetApplicationFolder, and otherwise from the all-users profile location.
            // Every reset method uses the same test, so they must stay in step.
            if (File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml")))
            {
                MaterialLibrarySavingPath = ApplicationFolders.GetApplicationFolder("mat.lib");
            }
            else
            {
                MaterialLibrarySavingPath = ApplicationFolders.GetAllUsersProfilePathFolder("mat.lib");
            }
        }

        /// <summary>
        /// Picks the base location with the same configuration-file test as the material-library
        /// reset and appends the "AutoSave" subfolder. Like every reset, it changes only the edited
        /// value until CommitValues saves it.
        /// </summary>
        private void reset_auto_saved_file_saving_path()
        {
            if (File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml")))
            {
                AutoSavedFileSavingPath = ApplicationFolders.GetApplicationFolder("AutoSave");
            }
            else
            {
                AutoSavedFileSavingPath = ApplicationFolders.GetAllUsersProfilePathFolder("AutoSave");
            }
        }

        /// <summary>
        /// Uses the "li" subfolder. This resets only the path, and moving existing .li files is
        /// left to the question asked in CommitValues.
        /// </summary>
        private void reset_laser_information_saving_path()
        {
            if (File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml")))
            {
                LaserInformationSavingPath = ApplicationFolders.GetApplicationFolder("li");
            }
            else
            {
                LaserInformationSavingPath = ApplicationFolders.GetAllUsersProfilePathFolder("li");
            }
        }

        /// <summary>
        /// Uses the "Crashes" subfolder, with the same choice of base location as the other resets.
        /// </summary>
        private void reset_crash_information_saving_path()
        {
            if (File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml")))
            {
                CrashInformationSavingPath = ApplicationFolders.GetApplicationFolder("Crashes");
            }
            else
            {
                CrashInformationSavingPath = ApplicationFolders.GetAllUsersProfilePathFolder("Crashes");
            }
        }

        /// <summary>
        /// Passes an empty subfolder name, unlike the other resets, so the result comes from the
        /// base-location call alone.
        /// </summary>
        private void reset_prepost_script_configuration_saving_path()
        {
            if (File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml")))
            {
                PrePostScriptConfigurationSavingPath = ApplicationFolders.GetApplicationFolder("");
            }
            else
            {
                PrePostScriptConfigurationSavingPath = ApplicationFolders.GetAllUsersProfilePathFolder("");
            }
        }
    }
}
