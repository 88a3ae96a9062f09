/*
 * Lets the user edit where five application data folders live: material library, auto-saved files,
 * laser information, crash reports and pre/post script configuration. The constructor copies the
 * current ApplicationFolders values into the property store, and the browse and reset commands
 * change only those stored values. ValidateValues creates missing folders and probes each one for
 * write access, recording failures in the five flags, then clears them and reports a single pass
 * or fail. CommitValues may first copy laser and material library content to the new locations,
 * then writes all five paths back to ApplicationFolders and saves them.
 */
using System;
using System.IO;
using ScanMasterDesigner;
using ScanMasterDesigner.Framework.Wpf;
using System.Windows.Forms;
using ScanMasterDesigner.Framework.UsersAndGroups;

namespace A
{
   class ApplicationFoldersPreferenceEditor : PropertyStoreViewModelBase, ScanMasterDesigner.Framework.IProjectTypePreferenceEditor
   {
      private const string _fileName = "ApplicationDataFolders.xml";

      /// <summary>
      /// Each flag is set to true by CreateMissingFolders or CheckFolderWriteAccess. ValidateValues
      /// reads all five and resets them to false together, so no failure carries over into the next
      /// validation.
      /// </summary>
      private bool _materialLibraryPathIsInvalid;
      private bool _autoSavedFilesPathIsInvalid;
      private bool _laserInformationPathIsInvalid;
      private bool _crashReportHandledPathIsInvalid;
      private bool _prePostScriptConfigurationPathIsInvalid;

      /// <summary>
      /// Seeds the store from the active folders, so the page opens showing the current paths.
      /// CommitValues later compares the edited values against these same ApplicationFolders
      /// properties to detect a change.
      /// </summary>
      public ApplicationFoldersPreferenceEditor()
      {
         MaterialLibrarySavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.MaterialLibrary;
         AutoSavedFileSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.AutoSavedFiles;
         LaserInformationSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.LaserInfo;
         CrashInformationSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.CrashReportContainerFolder;
         PrePostScriptConfigurationSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.PrePostscriptFolder;
      }

      /// <summary>
      /// Stored in the base class property store, keyed by the expression that names this property.
      /// The value SetToStore returns is discarded. The other four path properties follow the same
      /// pattern.
      /// </summary>
      public string MaterialLibrarySavingPath
      {
         get
         {
            return GetFromStore<string>(() => MaterialLibrarySavingPath);
         }
         set
         {
            _ = SetToStore(() => MaterialLibrarySavingPath, value);
         }
      }

      /// <summary>
      /// Re-evaluated on every read by asking UserManager whether the current user may change
      /// application folder paths. The rule value is cast to Feature for that check.
      /// </summary>
      public bool IsPropertyEditable => UserManager.IsFeatureAllowed((Feature)RuleMatrix.ApplicationRule.ModifyApplicationPreference.ApplicationFolderPath);

      public string AutoSavedFileSavingPath
      {
         get
         {
            return GetFromStore<string>(() => AutoSavedFileSavingPath);
         }
         set
         {
            _ = SetToStore(() => AutoSavedFileSavingPath, value);
         }
      }

      public string LaserInformationSavingPath
      {
         get
         {
            return GetFromStore<string>(() => LaserInformationSavingPath);
         }
         set
         {
            _ = SetToStore(() => LaserInformationSavingPath, value);
         }
      }

      public string CrashInformationSavingPath
      {
         get
         {
            return GetFromStore<string>(() => CrashInformationSavingPath);
         }
         set
         {
            _ = SetToStore(() => CrashInformationSavingPath, value);
         }
      }

      public string PrePostScriptConfigurationSavingPath
      {
         get
         {
            return GetFromStore<string>(() => PrePostScriptConfigurationSavingPath);
         }
         set
         {
            _ = SetToStore(() => PrePostScriptConfigurationSavingPath, value);
         }
      }

      /// <summary>
      /// Every read of a command property builds a new DelegateCommand around the matching private
      /// method, so bindings get a fresh instance each time.
      /// </summary>
      public DelegateCommand MaterialLibrarySavingPathBrowseCommand
      {
         get
         {
            return new DelegateCommand(BrowseMaterialLibrarySavingPath);
         }
      }

      public DelegateCommand AutoSavedFileSavingPathBrowseCommand
      {
         get
         {
            return new DelegateCommand(BrowseAutoSavedFileSavingPath);
         }
      }

      public DelegateCommand LaserInformationSavingPathBrowseCommand
      {
         get
         {
            return new DelegateCommand(BrowseLaserInformationSavingPath);
         }
      }

      public DelegateCommand CrashInformationSavingPathBrowseCommand
      {
         get
         {
            return new DelegateCommand(BrowseCrashInformationSavingPath);
         }
      }

      public DelegateCommand PrePostScriptConfigurationSavingPathBrowseCommand
      {
         get
         {
            return new DelegateCommand(BrowsePrePostScriptConfigurationSavingPath);
         }
      }

      public DelegateCommand ResetMaterialLibrarySavingPathCommand
      {
         get
         {
            return new DelegateCommand(ResetMaterialLibrarySavingPath);
         }
      }

      public DelegateCommand ResetAutoSavedFileSavingPathCommand
      {
         get
         {
            return new DelegateCommand(ResetAutoSavedFileSavingPath);
         }
      }

      public DelegateCommand ResetLaserInformationSavingPathCommand
      {
         get
         {
            return new DelegateCommand(ResetLaserInformationSavingPath);
         }
      }

      public DelegateCommand ResetCrashInformationSavingPathCommand
      {
         get
         {
            return new DelegateCommand(ResetCrashInformationSavingPath);
         }
      }

      public DelegateCommand ResetPrePostScriptConfigurationSavingPathCommand
      {
         get
         {
            return new DelegateCommand(ResetPrePostScriptConfigurationSavingPath);
         }
      }

      /// <summary>
      /// Shows a modal folder picker. It returns the chosen path on OK and an empty string on any
      /// other result, which the Browse methods treat as keeping the current value.
      /// </summary>
      private static string BrowseForFolder()
      {
         FolderBrowserDialog folderBrowser = new FolderBrowserDialog();

         if (folderBrowser.ShowDialog() == DialogResult.OK)
            return folderBrowser.SelectedPath;

         return string.Empty;
      }

      /// <summary>
      /// Initialize runs before the five assignments and again after Save. The edited paths are set
      /// in between, so Save writes the values from this editor.
      /// </summary>
      private void ApplyApplicationFolders()
      {
         WelveVex.ScanDevice.Base.ApplicationFolders.Initialize();
         WelveVex.ScanDevice.Base.ApplicationFolders.MaterialLibrary = this.MaterialLibrarySavingPath;
         WelveVex.ScanDevice.Base.ApplicationFolders.AutoSavedFiles = this.AutoSavedFileSavingPath;
         WelveVex.ScanDevice.Base.ApplicationFolders.LaserInfo = this.LaserInformationSavingPath;
         WelveVex.ScanDevice.Base.ApplicationFolders.CrashReportContainerFolder = this.CrashInformationSavingPath;
         WelveVex.ScanDevice.Base.ApplicationFolders.PrePostscriptFolder = this.PrePostScriptConfigurationSavingPath;
         WelveVex.ScanDevice.Base.ApplicationFolders.Save();
         WelveVex.ScanDevice.Base.ApplicationFolders.Initialize();
      }

      public string CategoryName
      {
         get
         {
            return LocalizingResources.ApplicationPreferences_Application;
         }
      }

      /// <summary>
      /// Offers to copy content only when the laser information or material library path has
      /// changed. A change to any of the other three paths never triggers copying. Copying leaves
      /// the old folders in place. The new paths are applied afterwards whatever the user answers.
      /// </summary>
      public void CommitValues()
      {
         if (LaserInformationSavingPath != WelveVex.ScanDevice.Base.ApplicationFolders.LaserInfo || MaterialLibrarySavingPath != WelveVex.ScanDevice.Base.ApplicationFolders.MaterialLibrary)
         {
            // Under a right-to-left UI culture the message box reads and aligns right to left.
            // Otherwise no options are passed.
            MessageBoxOptions options = System.Globalization.CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign : 0;

            // Button2 makes No the default, so pressing Enter skips the copy.
            if (MessageBox.Show(LocalizingResources.ApplicationFolders_MoveContentsToNewLocation, Ixtador.Framework.ApplicationInformation.ApplicationName, MessageBoxButtons.YesNo, MessageBoxIcon.Question, MessageBoxDefaultButton.Button2, options) == DialogResult.Yes)
            {
               // Files matching the pattern are taken from the top level of the old laser folder
               // only. Each one replaces any file of the same name in the new folder. The target
               // folder must already exist, which CreateMissingFolders provides when
               // ValidateValues has run.
               if (LaserInformationSavingPath != WelveVex.ScanDevice.Base.ApplicationFolders.LaserInfo)
               {
                  string[] files = Directory.GetFiles(WelveVex.ScanDevice.Base.ApplicationFolders.LaserInfo, HXK.A(1961));

                  foreach (string file in files)
                  {
                     File.Copy(file, Path.Combine(LaserInformationSavingPath, Path.GetFileName(file)), overwrite: true);
                  }
               }

               // Example: the library moves from C:\A to D:\B. Each subfolder of C:\A is recreated
               // under D:\B and filled recursively by CopyDirectory. Files at the top of C:\A that
               // match either pattern are then copied to D:\B with overwrite.
               if (MaterialLibrarySavingPath != WelveVex.ScanDevice.Base.ApplicationFolders.MaterialLibrary)
               {
                  string[] folders1 = Directory.GetDirectories(WelveVex.ScanDevice.Base.ApplicationFolders.MaterialLibrary);
                  string[] files1 = Directory.GetFiles(WelveVex.ScanDevice.Base.ApplicationFolders.MaterialLibrary, HXK.A(29296));
                  string[] files2 = Directory.GetFiles(WelveVex.ScanDevice.Base.ApplicationFolders.MaterialLibrary, HXK.A(29305));

                  foreach (string folder in folders1)
                  {
                     // The target subfolder is created first because CopyDirectory writes into it
                     // directly and does not create its own root.
                     if (!Directory.Exists(Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(folder))))
                     {
                        _ = Directory.CreateDirectory(Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(folder)));
                     }

                     CopyDirectory(Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.MaterialLibrary, Path.GetFileName(folder)), Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(folder)));
                  }

                  foreach (string file in files1)
                  {
                     File.Copy(file, Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(file)), overwrite: true);
                  }

                  foreach (string file in files2)
                  {
                     File.Copy(file, Path.Combine(MaterialLibrarySavingPath, Path.GetFileName(file)), overwrite: true);
                  }
               }
            }
         }

         // Runs on every commit, including when the user answered No or when no path changed.
         this.ApplyApplicationFolders();
      }

      /// <summary>
      /// A folder already flagged, for example because it could not be created, is not probed
      /// again. Each check is independent, so their order does not affect the result.
      /// </summary>
      private void CheckFolderWriteAccess()
      {
         if (!_materialLibraryPathIsInvalid && !IsDirectoryWritable(MaterialLibrarySavingPath))
         {
            _materialLibraryPathIsInvalid = true;
         }

         if (!_autoSavedFilesPathIsInvalid && !IsDirectoryWritable(AutoSavedFileSavingPath))
         {
            _autoSavedFilesPathIsInvalid = true;
         }

         if (!_crashReportHandledPathIsInvalid && !IsDirectoryWritable(CrashInformationSavingPath))
         {
            _crashReportHandledPathIsInvalid = true;
         }

         if (!_prePostScriptConfigurationPathIsInvalid && !IsDirectoryWritable(PrePostScriptConfigurationSavingPath))
         {
            _prePostScriptConfigurationPathIsInvalid = true;
         }

         if (!_laserInformationPathIsInvalid && !IsDirectoryWritable(LaserInformationSavingPath))
         {
            _laserInformationPathIsInvalid = true;
         }
      }

      /// <summary>
      /// Depth-first copy. Each subdirectory is created under the target if missing and recursed
      /// into before the files at the current level are copied. Only files matching the two
      /// patterns are copied at each level. Empty subdirectories are still recreated. Existing
      /// target files are overwritten.
      /// </summary>
      private void CopyDirectory(string sourcePath, string targetPath)
      {
         string[] directories = Directory.GetDirectories(sourcePath);
         string[] files1 = Directory.GetFiles(sourcePath, HXK.A(29296));
         string[] files2 = Directory.GetFiles(sourcePath, HXK.A(29305));

         foreach (string directory in directories)
         {
            if (!Directory.Exists(Path.Combine(targetPath, Path.GetFileName(directory))))
            {
               _ = Directory.CreateDirectory(Path.Combine(targetPath, Path.GetFileName(directory)));
            }

            CopyDirectory(Path.Combine(sourcePath, Path.GetFileName(directory)), Path.Combine(targetPath, Path.GetFileName(directory)));
         }

         foreach (string file in files1)
         {
            File.Copy(file, Path.Combine(targetPath, Path.GetFileName(file)), overwrite: true);
         }

         foreach (string file in files2)
         {
            File.Copy(file, Path.Combine(targetPath, Path.GetFileName(file)), overwrite: true);
         }
      }

      /// <summary>
      /// Handles each of the five paths the same way. A path that is not rooted, such as Data\Lib,
      /// is flagged at once without touching the disk. A rooted path that does not exist is
      /// created. PathTooLongException and DirectoryNotFoundException derive from IOException, so
      /// the IOException catch covers them.
      /// </summary>
      private void CreateMissingFolders()
      {
         if (Path.IsPathRooted(MaterialLibrarySavingPath))
         {
            if (!Directory.Exists(MaterialLibrarySavingPath))
            {
               try
               {
                  _ = Directory.CreateDirectory(MaterialLibrarySavingPath);
               }
               catch (ArgumentException)
               {
                  _materialLibraryPathIsInvalid = true;
               }
               catch (UnauthorizedAccessException)
               {
                  _materialLibraryPathIsInvalid = true;
               }
               catch (IOException)
               {
                  _materialLibraryPathIsInvalid = true;
               }
            }
         }
         else
         {
            _materialLibraryPathIsInvalid = true;
         }

         if (Path.IsPathRooted(AutoSavedFileSavingPath))
         {
            if (!Directory.Exists(AutoSavedFileSavingPath))
            {
               try
               {
                  _ = Directory.CreateDirectory(AutoSavedFileSavingPath);
               }
               catch (ArgumentException)
               {
                  _autoSavedFilesPathIsInvalid = true;
               }
               catch (UnauthorizedAccessException)
               {
                  _autoSavedFilesPathIsInvalid = true;
               }
               catch (IOException)
               {
                  _autoSavedFilesPathIsInvalid = true;
               }
            }
         }
         else
         {
            _autoSavedFilesPathIsInvalid = true;
         }

         if (Path.IsPathRooted(CrashInformationSavingPath))
         {
            if (!Directory.Exists(CrashInformationSavingPath))
            {
               try
               {
                  _ = Directory.CreateDirectory(CrashInformationSavingPath);
               }
               catch (ArgumentException)
               {
                  _crashReportHandledPathIsInvalid = true;
               }
               catch (UnauthorizedAccessException)
               {
                  _crashReportHandledPathIsInvalid = true;
               }
               catch (IOException)
               {
                  _crashReportHandledPathIsInvalid = true;
               }
            }
         }
         else
         {
            _crashReportHandledPathIsInvalid = true;
         }

         if (Path.IsPathRooted(PrePostScriptConfigurationSavingPath))
         {
            if (!Directory.Exists(PrePostScriptConfigurationSavingPath))
            {
               try
               {
                  _ = Directory.CreateDirectory(PrePostScriptConfigurationSavingPath);
               }
               catch (ArgumentException)
               {
                  _prePostScriptConfigurationPathIsInvalid = true;
               }
               catch (UnauthorizedAccessException)
               {
                  _prePostScriptConfigurationPathIsInvalid = true;
               }
               catch (IOException)
               {
                  _prePostScriptConfigurationPathIsInvalid = true;
               }
            }
         }
         else
         {
            _prePostScriptConfigurationPathIsInvalid = true;
         }

         if (Path.IsPathRooted(LaserInformationSavingPath))
         {
            if (!Directory.Exists(LaserInformationSavingPath))
            {
               try
               {
                  _ = Directory.CreateDirectory(LaserInformationSavingPath);
               }
               catch (ArgumentException)
               {
                  _laserInformationPathIsInvalid = true;
               }
               catch (UnauthorizedAccessException)
               {
                  _laserInformationPathIsInvalid = true;
               }
               catch (IOException)
               {
                  _laserInformationPathIsInvalid = true;
               }
            }
         }
         else
         {
            _laserInformationPathIsInvalid = true;
         }
      }

      /// <summary>
      /// Creates a probe file in the folder, writes to it and closes it, then tries to delete it in
      /// finally. Only an UnauthorizedAccessException while writing makes the result false. An
      /// UnauthorizedAccessException from the delete is caught and ignored, so it does not change
      /// the result.
      /// </summary>
      private static bool IsDirectoryWritable(string path)
      {
         bool isValied = true;

         try
         {
            StreamWriter sw = new StreamWriter(Path.Combine(path, HXK.A(29314)));
            sw.Write(HXK.A(29331));
            sw.Close();
         }
         catch (UnauthorizedAccessException)
         {
            isValied = false;
         }
         finally
         {
            try
            {
               File.Delete(Path.Combine(path, HXK.A(29314)));
            }
            catch (UnauthorizedAccessException exception)
            {
               // Reading Message only consumes the caught exception. The delete failure has no
               // further effect.
               _ = exception.Message;
            }
         }

         return isValied;
      }

      public string ItemName
      {
         get
         {
            return LocalizingResources.ApplicationPreferences_ApplicationFolders;
         }
      }

      /// <summary>
      /// CreateMissingFolders must run first, so that an existing folder can be probed and a failed
      /// folder is already flagged and skipped by the write check. Example: the auto-saved path is
      /// relative. It is flagged, all five flags are cleared, and false is returned without saying
      /// which folder failed.
      /// </summary>
      public bool ValidateValues()
      {
         CreateMissingFolders();
         CheckFolderWriteAccess();

         if (_autoSavedFilesPathIsInvalid || _crashReportHandledPathIsInvalid || _laserInformationPathIsInvalid || _materialLibraryPathIsInvalid || _prePostScriptConfigurationPathIsInvalid)
         {
            _autoSavedFilesPathIsInvalid =
               _crashReportHandledPathIsInvalid =
                  _laserInformationPathIsInvalid =
                     _materialLibraryPathIsInvalid =
                        _prePostScriptConfigurationPathIsInvalid = false;

            return false;
         }

         return true;
      }

      /// <summary>
      /// Builds a new DataTemplate on each read whose visual tree is an ApplicationFoldersView.
      /// That view binds to this instance, which ViewModel returns.
      /// </summary>
      public System.Windows.DataTemplate Template
      {
         get
         {
            var template = new System.Windows.DataTemplate();
            System.Windows.FrameworkElementFactory factory = new System.Windows.FrameworkElementFactory(typeof(ScanMasterDesigner.ApplicationPreferenceControls.View.ApplicationFoldersView));
            template.VisualTree = factory;
            return template;
         }
      }

      public object ViewModel
      {
         get
         {
            return this;
         }
      }

      /// <summary>
      /// A cancelled dialog yields an empty string, so the stored path stays as it was. The other
      /// four Browse methods behave the same.
      /// </summary>
      private void BrowseMaterialLibrarySavingPath()
      {
         string path = BrowseForFolder();
         if (!string.IsNullOrEmpty(path))
         {
            MaterialLibrarySavingPath = path;
         }
      }

      private void BrowseAutoSavedFileSavingPath()
      {
         string path = BrowseForFolder();
         if (!string.IsNullOrEmpty(path))
         {
            AutoSavedFileSavingPath = path;
         }
      }

      private void BrowseLaserInformationSavingPath()
      {
         string path = BrowseForFolder();
         if (!string.IsNullOrEmpty(path))
         {
            LaserInformationSavingPath = path;
         }
      }

      private void BrowseCrashInformationSavingPath()
      {
         string path = BrowseForFolder();
         if (!string.IsNullOrEmpty(path))
         {
            CrashInformationSavingPath = path;
         }
      }

      private void BrowsePrePostScriptConfigurationSavingPath()
      {
         string path = BrowseForFolder();
         if (!string.IsNullOrEmpty(path))
         {
            PrePostScriptConfigurationSavingPath = path;
         }
      }

      /// <summary>
      /// The default location depends on whether a particular file exists in ApplicationFolderPath.
      /// If it does, the folder is resolved through GetApplicationFolder. Otherwise it is resolved
      /// through GetAllUsersProfilePathFolder. The same subfolder argument is used in both cases,
      /// and the other Reset methods make the same choice.
      /// </summary>
      private void ResetMaterialLibrarySavingPath()
      {
         if (File.Exists(Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ApplicationFolderPath, HXK.A(29344))))
         {
            MaterialLibrarySavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetApplicationFolder(HXK.A(29397));
         }
         else
         {
            MaterialLibrarySavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetAllUsersProfilePathFolder(HXK.A(29397));
         }
      }

      private void ResetAutoSavedFileSavingPath()
      {
         if (File.Exists(Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ApplicationFolderPath, HXK.A(29344))))
         {
            AutoSavedFileSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetApplicationFolder(HXK.A(29430));
         }
         else
         {
            AutoSavedFileSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetAllUsersProfilePathFolder(HXK.A(29430));
         }
      }

      private void ResetLaserInformationSavingPath()
      {
         if (File.Exists(Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ApplicationFolderPath, HXK.A(29344))))
         {
            LaserInformationSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetApplicationFolder(HXK.A(29459));
         }
         else
         {
            LaserInformationSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetAllUsersProfilePathFolder(HXK.A(29459));
         }
      }

      private void ResetCrashInformationSavingPath()
      {
         if (File.Exists(Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ApplicationFolderPath, HXK.A(29344))))
         {
            CrashInformationSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetApplicationFolder(HXK.A(29478));
         }
         else
         {
            CrashInformationSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetAllUsersProfilePathFolder(HXK.A(29478));
         }
      }

      /// <summary>
      /// Uses the same file check as the other Reset methods to choose between the application
      /// folder and the all-users profile folder.
      /// </summary>
      private void ResetPrePostScriptConfigurationSavingPath()
      {
         if (File.Exists(Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.ApplicationFolderPath, HXK.A(29344))))
         {
            PrePostScriptConfigurationSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetApplicationFolder(string.Empty);
         }
         else
         {
            PrePostScriptConfigurationSavingPath = WelveVex.ScanDevice.Base.ApplicationFolders.GetAllUsersProfilePathFolder(string.Empty);
         }
      }
   }
}
