/*
 * Saves the scan project edited by the given editor view model to disk in four ways: a plain save,
 * a save that first asks to upgrade an older file version, a save-as into a folder under a free
 * name, and a hidden auto-save backup. Two fields carry state between calls: the last saved path
 * and the path of the current backup, which is mirrored in the application preference's
 * AutoSavedDocuments list. Each save calls BeforeSave on the editor before the project and its
 * binary scanning data are captured. After a successful regular save, the path is pushed back into
 * the editor, the backup is deleted, and the recent and reopen lists are updated.
 * SaveProjectWithPermission sets a flag so that the SaveProject call it makes skips its own
 * version check.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Reflection;
using System.Windows;
using ScanMaster.Data.Project;
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.License;
using A;
using ScanMaster.Designer.Framework;

namespace ScanMaster.Service.Helper
{
    internal class ProjectSaveHelper
    {
        /// <summary>
        /// Cached target path. The getter fills it from ProjectName when it is empty, and a
        /// successful save replaces it with the path actually written.
        /// </summary>
        string lastSavedFileName;
        /// <summary>
        /// Path of the hidden backup currently on disk, or empty or null when there is none.
        /// Reusing it makes repeated auto-saves overwrite one file.
        /// </summary>
        string autoSavedFile;
        TwoDScanProjectEditorVM projectService;
        /// <summary>
        /// Set only by SaveProjectWithPermission just before it calls SaveProject. SaveProject
        /// clears it on every call, so it affects exactly one save.
        /// </summary>
        bool isSavedWithNewFileVersionWithPermission;

        public ProjectSaveHelper(TwoDScanProjectEditorVM scanProjectService)
        {
            this.projectService = scanProjectService;

        }

        //Last saved file name - is the project name
        public string LastSavedFileName
        {
            get
            {
                // Lazy fallback. The first read on an unsaved project caches ProjectName, and
                // later reads return that cached value until the setter runs.
                if (string.IsNullOrEmpty(lastSavedFileName))
                {
                    lastSavedFileName = projectService.ProjectName;
                }
                return lastSavedFileName;
            }
            set
            {
                this.lastSavedFileName = value;
                // Reads back through the getter, so an empty value falls back to ProjectName. For
                // a value of "D:\Jobs\Plate.ext", ProjectName becomes "Plate" and FileName keeps
                // the full path.
                projectService.ProjectName = Path.GetFileNameWithoutExtension(LastSavedFileName);
                projectService.FileName = value;
            }
        }

        /// <summary>
        /// Filename to use when saving the project
        /// </summary>
        public string FileNameToSave
        {
            get
            {
                // The project name with the project extension is used only when the getter above
                // still yields an empty string.
                var fileName = LastSavedFileName;
                if (!string.IsNullOrEmpty(fileName))
                    return fileName;
                return Path.ChangeExtension(projectService.ProjectName,
                                            SR.SMExtension);
            }
        }

        void AutoSaveProject()
        {
            //Selecting a full path that includes
            //a known folder name and a file name
            string pathAutoSave;
            ProjectFileSaver autoSaveFileInfo;
            string drivePart;
            Collection<string> fileList;

            // Once a backup exists, its path is reused as is and no new location is computed.
            if (!string.IsNullOrEmpty(autoSavedFile))
            {
                pathAutoSave = autoSavedFile;
            }
            else
            {
                // A rooted name means the project already lives on disk, so the backup goes beside
                // it. For example, "D:\Jobs\Plate.ext" gives "D:\Jobs\" followed by SR.DriveName
                // and "Plate.ext".
                if (Path.IsPathRooted(LastSavedFileName))
                {
                    // If the scanproject has the path root, then path should be saved same location
                    drivePart = SR.DriveName + Path.GetFileName(LastSavedFileName);
                    pathAutoSave = Path.Combine(Path.GetDirectoryName(LastSavedFileName), drivePart);
                    pathAutoSave = ProjectFileSaver.EnsureDirectoryExists(pathAutoSave);
                }
                else
                {
                    // same as before, only the backup file is located inside App Data path
                    pathAutoSave = Path.Combine(ApplicationFolders.AutoSavedFiles, SR.DriveName + projectService.ProjectName);
                    // ProjectName has no extension, so the project extension is added to the
                    // backup name here.
                    pathAutoSave = Path.ChangeExtension(pathAutoSave, ScanMasterDesignerMessage.ProjectFileExtension);
                    pathAutoSave = ProjectFileSaver.EnsureDirectoryExists(pathAutoSave);
                }
            }

            // Must run before ProjectFileSaver is built so that the captured project and scanning
            // data reflect the editor's pending state.
            projectService.BeforeSave();

            autoSaveFileInfo = new ProjectFileSaver(projectService.ScanProject, SR.isCompressedSM, this.projectService.Scan2DHelper.GetScanningDataInBinary());

            // Only a successful save marks the file hidden and touches preferences. Everything
            // after this uses SavedFilePath rather than pathAutoSave, because the saver reports
            // the path it actually wrote.
            if (autoSaveFileInfo.Save(pathAutoSave, SR.IsSavedWithError))
            {
                // ORs Hidden into the existing attributes, so the other attributes are kept.
                File.SetAttributes(autoSaveFileInfo.SavedFilePath, File.GetAttributes(autoSaveFileInfo.SavedFilePath) | FileAttributes.Hidden);

                // Preferences are rewritten only when the backup path changes, for example on the
                // first auto-save, and not on every overwrite.
                if (autoSavedFile != autoSaveFileInfo.SavedFilePath)
                {
                    // The old path's entry is swapped for the new one in this shared list, and
                    // Save then persists the preferences.
                    fileList = projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.AutoSavedDocuments;

                    //remove the earlier file and update the settings
                    if (fileList.Contains(autoSavedFile))
                    {
                        fileList.Remove(autoSavedFile);
                    }

                    autoSavedFile = autoSaveFileInfo.SavedFilePath;

                    //add the new file if it's not already there
                    if (!fileList.Contains(autoSavedFile))
                    {
                        fileList.Add(autoSavedFile);
                    }

                    projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.Save();
                }
            }
        }




        /// <summary>
        /// Clearing the field makes the next auto-save compute a fresh path from the current
        /// LastSavedFileName.
        /// </summary>
        public void RemoveAutoSaveFile()
        {
            RemoveAutoSavedFile(autoSavedFile);
            autoSavedFile = string.Empty;
        }


        /// <summary>
        /// Remove the auto saved file
        /// </summary>
        /// <param name="path">autoSaved file path</param>
        private void RemoveAutoSavedFile(string path)
        {
            // Does nothing for an empty path or a missing file, so the preference list is then
            // left as it is.
            if (!string.IsNullOrEmpty(path) && File.Exists(path))
            {
                try
                {
                    // Delete failures from IO or access errors are swallowed. The entry is still
                    // dropped from AutoSavedDocuments and the preferences are saved.
                    File.Delete(path);
                }
                catch (IOException)
                {
                }
                catch (UnauthorizedAccessException)
                {
                }

                var b = projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.AutoSavedDocuments.Remove(path);
                projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.Save();
            }
        }

        /// <summary>
        /// Appends a new unpinned recent entry on each call, then tells the editor manager about
        /// the name change, because the LastSavedFileName setter may have changed ProjectName.
        /// </summary>
        private void UpdateApplicationPreferenceForRecentlyCreatedFile()
        {
            RecentItem recentDocuments;

            recentDocuments = new RecentItem();
            recentDocuments.FileName = LastSavedFileName;
            recentDocuments.Pinned = false;

            projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.RecentDocuments.Add(recentDocuments);
            projectService.TwoDScanProjectService.ApplicationService.ProjectEditorManager.OnProjectNameChanged(projectService);
        }



        /// <summary>
        /// save scanproject with permission
        /// </summary>
        /// <returns>true if file was saved; otherwise false</returns>
        public bool SaveProjectWithPermission()
        {
            int major;
            int minor;
            int build;
            float fileVersion;
            ProjectFileSaver autoSaveFileInfo;
            bool fileSaved;
            bool itemAlreadyExists;
            IEnumerator<ReopenItem> reopenEnum;
            ReopenItem reopenItem;

            Version version = Assembly.GetExecutingAssembly().GetName().Version;

            //Variable to hold the major version number
            major = projectService.ScanProject.Major;

            //Variable to hold the minor version number
            minor = projectService.ScanProject.Minor;

            //Variable to hold the build version number
            build = projectService.ScanProject.Build;

            // A version of 0 or ScanProject.LatestVersion takes the direct save below. Any other
            // value, such as 2.5 when the latest is 3.0, triggers the upgrade prompt.
            fileVersion = projectService.ScanProject.CurrentFileVersion;

            //Scanmasterviewer Project is not supported in scanmasterdesigner
            if((fileVersion != 0f) && (fileVersion != ScanProject.LatestVersion))
            {
                // Cancel aborts with false. OK sets the flag and delegates to SaveProject, which
                // then skips its own version prompt and stamps LatestVersion.
                if (
                    MessageBox.Show(
                        $"{SR.ProjectVersionIsNotSupported}{major}.{minor}.{build}{SR.DoYouWantToSaveItInNewFormat}",
                        SR.SaveProjectMessage,
                        MessageBoxButton.OKCancel) == MessageBoxResult.Cancel)
                {
                    return false;
                }

                isSavedWithNewFileVersionWithPermission = true;
                var value = SaveProject();
                if(value)
                {
                    projectService.ScanProject.CurrentFileVersion = ScanProject.LatestVersion;
                }
                return value;
            }

            // Unlike SaveProject, this direct path leaves CurrentFileVersion as it was.
            projectService.BeforeSave();

            autoSaveFileInfo = new ProjectFileSaver(projectService.ScanProject, SR.isCompressedSM,
                                            this.projectService.Scan2DHelper.GetScanningDataInBinary());

            // After a success, LastSavedFileName holds SavedFilePath, so the later FileNameToSave
            // reads return the path actually written.
            fileSaved = autoSaveFileInfo.Save(FileNameToSave);

            if (fileSaved)
            {
                // The setter also updates the editor's ProjectName and FileName.
                LastSavedFileName = autoSaveFileInfo.SavedFilePath;

                projectService.AfterSave();
                projectService.VariableEditorVM.UpdateVariableScript();
                // The backup is deleted only after a real save has succeeded, so a failed save
                // keeps it.
                RemoveAutoSaveFile();
                UpdateApplicationPreferenceForRecentlyCreatedFile();

                //save the file path as a recent used file, if it's not already there
                itemAlreadyExists = false;

                // Linear search with exact, case-sensitive string comparison. The finally block
                // disposes the enumerator even if the comparison throws.
                reopenEnum = projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.ReopenItemList.GetEnumerator();
                try
                {
                    while (reopenEnum.MoveNext())
                    {
                        if (reopenEnum.Current.FilePath == FileNameToSave)
                        {
                            itemAlreadyExists = true;
                            break;
                        }
                    }
                }
                finally
                {
                    reopenEnum.Dispose();
                }

                // This prevents a second reopen entry for the same path string.
                if (!itemAlreadyExists)
                {
                    reopenItem = new ReopenItem();
                    reopenItem.FilePath = FileNameToSave;
                    projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.ReopenItemList.Add(reopenItem);
                }
            }

            return fileSaved;
        }



        /// <summary>
        /// save scanproject 
        /// </summary>
        /// <returns>true if file was saved; otherwise false</returns>
        public bool SaveProject()
        {
            int major;
            int minor;
            int build;
            float fileVersion;
            ProjectFileSaver autoSaveFileInfo;
            bool fileSaved;
            bool itemAlreadyExists;
            IEnumerator<ReopenItem> reopenEnum;
            ReopenItem reopenItem;

            // The version check runs only when the call did not come through
            // SaveProjectWithPermission.
            if (isSavedWithNewFileVersionWithPermission == false)
            {
                isSavedWithNewFileVersionWithPermission = false;

                Version version = Assembly.GetExecutingAssembly().GetName().Version;

                //Variable to hold the major version number
                major = projectService.ScanProject.Major;

                //Variable to hold the minor version number
                minor = projectService.ScanProject.Minor;

                //Variable to hold the build version number
                build = projectService.ScanProject.Build;

                fileVersion = projectService.ScanProject.CurrentFileVersion;

                //Scanmasterviewer Project is not supported in scanmasterdesigner
                if ((fileVersion != 0f) && (fileVersion != ScanProject.LatestVersion))
                {
                    // Confirming the message with OK aborts the save and returns false.
                    if (MessageBox.Show($"{SR.ProjectVersionIsNotSupported}{major}.{minor}.{build}", SR.SaveProjectMessage, MessageBoxButton.OK) == MessageBoxResult.OK)
                    {
                        return false;
                    }
                }
            }

            // Cleared on both paths so that the permission flag never leaks into a later save.
            isSavedWithNewFileVersionWithPermission = false;

            projectService.BeforeSave();

            // Stamped before ProjectFileSaver serializes the project, so the written file records
            // the latest version.
            projectService.ScanProject.CurrentFileVersion = ScanProject.LatestVersion;

            autoSaveFileInfo = new ProjectFileSaver(projectService.ScanProject, SR.isCompressedSM,
                                            this.projectService.Scan2DHelper.GetScanningDataInBinary());

            fileSaved = autoSaveFileInfo.Save(FileNameToSave);

            if (fileSaved)
            {
                LastSavedFileName = autoSaveFileInfo.SavedFilePath;

                projectService.AfterSave();
                projectService.VariableEditorVM.UpdateVariableScript();

                RemoveAutoSaveFile();
                UpdateApplicationPreferenceForRecentlyCreatedFile();

                //save the file path as a recent used file, if it's not already there
                itemAlreadyExists = false;

                reopenEnum = projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.ReopenItemList.GetEnumerator();
                try
                {
                    while (reopenEnum.MoveNext())
                    {
                        if (reopenEnum.Current.FilePath == FileNameToSave)
                        {
                            itemAlreadyExists = true;
                            break;
                        }
                    }
                }
                finally
                {
                    reopenEnum.Dispose();
                }

                if (!itemAlreadyExists)
                {
                    reopenItem = new ReopenItem();
                    reopenItem.FilePath = FileNameToSave;
                    projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.ReopenItemList.Add(reopenItem);
                }
            }

            return fileSaved;
        }



        /// <summary>
        /// save scanproject as a new file
        /// </summary>
        public void SaveAs(string folderPath)
        {
            string path=string.Empty;
            int i = 0;
            byte[] byteArray;
            BinaryWriter bw=null;
            string newFilePath;

            // Does nothing when the feature is not licensed or the product is a demo version.
            if (FeatureManager.Allows(FeatureMatrix.Marking.Standard.SaveScanProject))
            {
                if (!FeatureManager.IsDemoVersion)
                {
                    path = string.Empty;
                    try
                    {

                        // Suffixes build on the previous candidate. In folder "C:\Out" with
                        // ProjectName "Plate", the tries are Plate, Plate2, Plate23, Plate234 and
                        // so on, until a name is free.
                        path = Path.ChangeExtension(Path.Combine(folderPath, projectService.ProjectName), ScanMasterDesignerMessage.ProjectFileExtension);
                        i = 2;
                        while (File.Exists(path))
                        {
                            path = Path.Combine(Path.GetDirectoryName(path),
                                                 Path.ChangeExtension(Path.GetFileNameWithoutExtension(path) +
                                                 i.ToString(System.Globalization.CultureInfo.CurrentCulture), ScanMasterDesignerMessage.ProjectFileExtension));
                            ++i;
                        }

                        // Writes through ScanProject.Serialize directly. LastSavedFileName, the
                        // backup and the recent and reopen lists are not updated here.
                        this.projectService.BeforeSave();

                        // Stays null unless the device-independent scanning data preference is on,
                        // and Serialize then receives null.
                        byteArray = null;
                        //Check the ScanningData Savepreference and save with the 2d scanning data based on that.
                        if (this.projectService.TwoDScanProjectService.ApplicationService.ApplicationPreference.SaveWithDeviceIndependentScanningData)
                        {
                            byteArray = projectService.Scan2DHelper.GetScanningDataInBinary();
                        }

                        // FileMode.Create truncates any existing file. Closing the writer in
                        // finally also closes the underlying stream.
                        bw = new BinaryWriter(File.Open(path, FileMode.Create));
                        try
                        {
                            projectService.ScanProject.Serialize(bw, byteArray, SR.isCompressedSM);
                        }
                        finally
                        {
                            bw.Close();
                        }

                    }
                    catch (IOException)
                    {
                        // On an IO failure, the partly written file is renamed by formatting
                        // MJJ.NameOfFileSavedWithError with its name and extension. Rename
                        // failures are ignored, and other exception types propagate to the caller.
                        try
                        {
                            if (File.Exists(path))
                            {
                                newFilePath = string.Format(System.Globalization.CultureInfo.InvariantCulture, MJJ.NameOfFileSavedWithError, Path.GetFileNameWithoutExtension(path), Path.GetExtension(path));
                                File.Move(path, Path.Combine(Path.GetDirectoryName(path), newFilePath));
                            }
                        }
                        catch (IOException) { }
                    }
                }
            }
        }


        /// <summary>
        /// check whether scanproject file is dirty and saves it automatically
        /// </summary>
        public void CheckAndAutoSaveScanProject()
        {
            //check whether the project is dirty - there is some change
            if (projectService.ProjectEditorDirty)
            {
                //auto save, only if permitted
                if (UserManager.IsFeatureAllowed(RuleMatrix.ProjectManagementRule.SaveProject))
                {
                    // Runs only when the editor is dirty and the current user may save projects.
                    // Otherwise no backup is written.
                    AutoSaveProject();
                }
            }
        }
    }
}
