/*
 * Backs a preferences page that edits five application folder paths: material library, auto-saved
 * files, laser information, crash reports and pre/post script configuration. The constructor seeds
 * each path from ApplicationFolders into the base class property store. Every path property then
 * reads and writes that store, keyed by its own expression. Browse commands replace a path with a
 * folder picked in a dialog, and reset commands recompute a default through ApplicationFolders.
 * SaveFolderPaths writes the five values back and saves them, while CheckIfPathisWritable and
 * ValidatePaths share five failure flags that after construction only ever move from false to
 * true.
 */
using WelveVex.ScanDevice.Base;
using ScanMasterDesigner;
using System;
using System.IO;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using System.Windows.Shell;
using System.Windows.Interop;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
  internal class ApplicationFolderPathPreferencesViewModel : PropertyStoreViewModelBase, IProjectTypePreferenceEditor
  {
    /// <summary>
    /// The flags are cleared before the paths are seeded, so both checks start from a passing
    /// state. Each setter stores the current ApplicationFolders value, so the page opens with the
    /// live settings rather than recomputed defaults.
    /// </summary>
    public ApplicationFolderPathPreferencesViewModel()
    {
      _IsMaterialLibrarySavingPath = false;
      _IsAutoSavedFileSavingPath = false;
      _IsLaserInformationSavingPath = false;
      _IsCrashInformationSavingPath = false;
      _IsPrePostScriptConfigurationSavingPath = false;
      this.MaterialLibrarySavingPath = ApplicationFolders.MaterialLibrary;
      this.AutoSavedFileSavingPath = ApplicationFolders.AutoSavedFiles;
      this.LaserInformationSavingPath = ApplicationFolders.LaserInfo;
      this.CrashInformationSavingPath = ApplicationFolders.CrashReportContainerFolder;
      this.PrePostScriptConfigurationSavingPath = ApplicationFolders.PrePostscriptFolder;
    }

    /// <summary>
    /// The value lives in the base property store keyed by this property's expression, not in a
    /// field of this class. The getter returns whatever was last stored, starting with the value
    /// the constructor took from ApplicationFolders.
    /// </summary>
    public string MaterialLibrarySavingPath
    {
      get
      {
        string material = base.GetFromStore<string>(() => MaterialLibrarySavingPath);
        return material;
      }
      set
      {
        bool raiseNotificationEvents = base.SetToStore<string>(() => MaterialLibrarySavingPath, value);
      }
    }

    /// <summary>
    /// Evaluated on every read against UserManager's rule for the folder-path preference; nothing
    /// is cached here, so each read reflects the rule's current answer.
    /// </summary>
    public bool IsPropertyEditable
    {
      get
      {
        return UserManager.IsFeatureAllowed(RuleMatrix.ApplicationRule.ModifyApplicationPreference.ApplicationFolderPath);
      }
    }

    /// <summary>
    /// Stored the same way as MaterialLibrarySavingPath, under its own expression key.
    /// </summary>
    public string AutoSavedFileSavingPath
    {
      get
      {
        string autoSavedFile = base.GetFromStore<string>(() => AutoSavedFileSavingPath);
        return autoSavedFile;
      }
      set
      {
        bool raiseNotificationEvents = base.SetToStore<string>(() => AutoSavedFileSavingPath, value);
      }
    }

    /// <summary>
    /// Stored the same way as MaterialLibrarySavingPath, under its own expression key.
    /// </summary>
    public string LaserInformationSavingPath
    {
      get
      {
        string laserInfo = base.GetFromStore<string>(() => LaserInformationSavingPath);
        return laserInfo;
      }
      set
      {
        bool raiseNotificationEvents = base.SetToStore<string>(() => LaserInformationSavingPath, value);
      }
    }

    /// <summary>
    /// Stored the same way as MaterialLibrarySavingPath, under its own expression key.
    /// </summary>
    public string CrashInformationSavingPath
    {
      get
      {
        string crashReportContainerFolder = base.GetFromStore<string>(() => CrashInformationSavingPath);
        return crashReportContainerFolder;
      }
      set
      {
        base.SetToStore<string>(() => CrashInformationSavingPath, value);
      }
    }

    /// <summary>
    /// Stored the same way as MaterialLibrarySavingPath, under its own expression key.
    /// </summary>
    public string PrePostScriptConfigurationSavingPath
    {
      get
      {
        string prePostscriptFolder = base.GetFromStore<string>(() => PrePostScriptConfigurationSavingPath);
        return prePostscriptFolder;
      }
      set
      {
        bool raiseNotificationEvents = base.SetToStore<string>(() => PrePostScriptConfigurationSavingPath, value);
      }
    }

    /// <summary>
    /// Each read builds a new DelegateCommand. Running it opens the folder dialog and overwrites
    /// the path only when a folder was actually picked. A cancelled dialog returns an empty string,
    /// and the IsNullOrEmpty check turns that into a no-op, so the previous path survives.
    /// </summary>
    public DelegateCommand MaterialLibrarySavingPathBrowseCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          string selectedPath = ApplicationFolderPathPreferencesViewModel.BrowseSavingPath();
          if (string.IsNullOrEmpty(selectedPath))
          {
            return;
          }
          this.MaterialLibrarySavingPath = selectedPath;
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Same browse flow as the material library command, writing AutoSavedFileSavingPath.
    /// </summary>
    public DelegateCommand AutoSavedFileSavingPathBrowseCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          string selectedPath = ApplicationFolderPathPreferencesViewModel.BrowseSavingPath();
          if (string.IsNullOrEmpty(selectedPath))
          {
            return;
          }
          this.AutoSavedFileSavingPath = selectedPath;
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Same browse flow as the material library command, writing LaserInformationSavingPath.
    /// </summary>
    public DelegateCommand LaserInformationSavingPathBrowseCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          string selectedPath = ApplicationFolderPathPreferencesViewModel.BrowseSavingPath();
          if (string.IsNullOrEmpty(selectedPath))
          {
            return;
          }
          this.LaserInformationSavingPath = selectedPath;
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Same browse flow as the material library command, writing CrashInformationSavingPath.
    /// </summary>
    public DelegateCommand CrashInformationSavingPathBrowseCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          string selectedPath = ApplicationFolderPathPreferencesViewModel.BrowseSavingPath();
          if (string.IsNullOrEmpty(selectedPath))
          {
            return;
          }
          this.CrashInformationSavingPath = selectedPath;
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Same browse flow as the material library command, writing
    /// PrePostScriptConfigurationSavingPath.
    /// </summary>
    public DelegateCommand PrePostScriptConfigurationSavingPathBrowseCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          string selectedPath = ApplicationFolderPathPreferencesViewModel.BrowseSavingPath();
          if (string.IsNullOrEmpty(selectedPath))
          {
            return;
          }
          this.PrePostScriptConfigurationSavingPath = selectedPath;
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Recomputes a default folder. If ApplicationDataFolders.xml exists in ApplicationFolderPath,
    /// the path comes from GetApplicationFolder; otherwise it comes from
    /// GetAllUsersProfilePathFolder. The file check runs each time the command executes, so
    /// creating or removing that file changes which branch later resets take.
    /// </summary>
    public DelegateCommand ResetMaterialLibrarySavingPathCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          bool fileExists = System.IO.File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml"));
          if (fileExists)
          {
            // The early return keeps the fallback assignment below from overwriting this result.
            this.MaterialLibrarySavingPath = ApplicationFolders.GetApplicationFolder(ApplicationFolderNames.MaterialLibraryFolder);
            return;
          }
          this.MaterialLibrarySavingPath = ApplicationFolders.GetAllUsersProfilePathFolder(ApplicationFolderNames.MaterialLibraryFolder);
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Same reset rule as the material library command, using the AutoSavedFilesFolder name.
    /// </summary>
    public DelegateCommand ResetAutoSavedFileSavingPathCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          bool fileExists = System.IO.File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml"));
          if (fileExists)
          {
            this.AutoSavedFileSavingPath = ApplicationFolders.GetApplicationFolder(ApplicationFolderNames.AutoSavedFilesFolder);
            return;
          }
          this.AutoSavedFileSavingPath = ApplicationFolders.GetAllUsersProfilePathFolder(ApplicationFolderNames.AutoSavedFilesFolder);
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Same reset rule as the material library command, using the LaserInfoFolder name.
    /// </summary>
    public DelegateCommand ResetLaserInformationSavingPathCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          bool fileExists = System.IO.File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml"));
          if (fileExists)
          {
            this.LaserInformationSavingPath = ApplicationFolders.GetApplicationFolder(ApplicationFolderNames.LaserInfoFolder);
            return;
          }
          this.LaserInformationSavingPath = ApplicationFolders.GetAllUsersProfilePathFolder(ApplicationFolderNames.LaserInfoFolder);
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Same reset rule as the material library command, using the CrashReportContainerFolder name.
    /// </summary>
    public DelegateCommand ResetCrashInformationSavingPathCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          bool fileExists = System.IO.File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml"));
          if (fileExists)
          {
            this.CrashInformationSavingPath = ApplicationFolders.GetApplicationFolder(ApplicationFolderNames.CrashReportContainerFolder);
            return;
          }
          this.CrashInformationSavingPath = ApplicationFolders.GetAllUsersProfilePathFolder(ApplicationFolderNames.CrashReportContainerFolder);
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Same reset rule as the material library command, using the PrePostscriptFolder name.
    /// </summary>
    public DelegateCommand ResetPrePostScriptConfigurationSavingPathCommand
    {
      get
      {
        DelegateCommand delegateCommand = new DelegateCommand(delegate
        {
          bool fileExists = System.IO.File.Exists(Path.Combine(ApplicationFolders.ApplicationFolderPath, "ApplicationDataFolders.xml"));
          if (fileExists)
          {
            this.PrePostScriptConfigurationSavingPath = ApplicationFolders.GetApplicationFolder(ApplicationFolderNames.PrePostscriptFolder);
            return;
          }
          this.PrePostScriptConfigurationSavingPath = ApplicationFolders.GetAllUsersProfilePathFolder(ApplicationFolderNames.PrePostscriptFolder);
        });
        return delegateCommand;
      }
    }

    /// <summary>
    /// Shows a modal FolderBrowserDialog and returns its SelectedPath only for DialogResult.OK. Any
    /// other result, such as Cancel or closing the dialog, yields string.Empty, which every browse
    /// command treats as no change.
    /// </summary>
    private static string BrowseSavingPath()
    {
      FolderBrowserDialog folderDialog;
      string result;
      folderDialog = new FolderBrowserDialog();
      bool userSelectionResult = folderDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
      if (userSelectionResult)
      {
        result = folderDialog.SelectedPath;
      }
      else
      {
        result = string.Empty;
      }
      return result;
    }

    /// <summary>
    /// The order is: initialize ApplicationFolders, assign the five edited paths, save, then
    /// initialize again, so reads of ApplicationFolders after this call follow a fresh Initialize
    /// done after the Save. Because the setters only touch the property store, edits stay inside
    /// this view model until this method copies them out.
    /// </summary>
    private void SaveFolderPaths()
    {
      ApplicationFolders.Initialize();
      ApplicationFolders.MaterialLibrary = this.MaterialLibrarySavingPath;
      ApplicationFolders.AutoSavedFiles = this.AutoSavedFileSavingPath;
      ApplicationFolders.LaserInfo = this.LaserInformationSavingPath;
      ApplicationFolders.CrashReportContainerFolder = this.CrashInformationSavingPath;
      ApplicationFolders.PrePostscriptFolder = this.PrePostScriptConfigurationSavingPath;
      ApplicationFolders.Save();
      ApplicationFolders.Initialize();
    }

    /// <summary>
    /// Localized category title taken from LocalizingResources; ItemName below gives this page's
    /// own title.
    /// </summary>
    public string CategoryName
    {
      get
      {
        return LocalizingResources.ApplicationPreferences_Application;
      }
    }

    /// <summary>
    /// Probes each path whose flag is still false by writing a test file through CanWriteToFolder,
    /// and sets the flag when the probe reports no write access. Flags that are already true are
    /// skipped and none is reset here, so a path flagged by CheckIfPathisWritable stays flagged.
    /// Paths are checked in this order: material library, auto-saved, crash, pre/post script,
    /// laser. A probe exception other than UnauthorizedAccessException, such as a missing folder,
    /// escapes and leaves the later paths unchecked.
    /// </summary>
    private void ValidatePaths()
    {
      bool flag = !this._IsMaterialLibrarySavingPath;
      if (flag)
      {
        bool isMaterialLibrarySavingFolderAvailable = ApplicationFolderPathPreferencesViewModel.CanWriteToFolder(this.MaterialLibrarySavingPath);
        bool flag2 = !isMaterialLibrarySavingFolderAvailable;
        if (flag2)
        {
          this._IsMaterialLibrarySavingPath = true;
        }
      }
      bool flag3 = !this._IsAutoSavedFileSavingPath;
      if (flag3)
      {
        bool isAutoSavedFileSavingFolderAvailable = ApplicationFolderPathPreferencesViewModel.CanWriteToFolder(this.AutoSavedFileSavingPath);
        bool flag4 = !isAutoSavedFileSavingFolderAvailable;
        if (flag4)
        {
          this._IsAutoSavedFileSavingPath = true;
        }
      }
      bool flag5 = !this._IsCrashInformationSavingPath;
      if (flag5)
      {
        bool isCrashInfoSavingFolderAvailable = ApplicationFolderPathPreferencesViewModel.CanWriteToFolder(this.CrashInformationSavingPath);
        bool flag6 = !isCrashInfoSavingFolderAvailable;
        if (flag6)
        {
          this._IsCrashInformationSavingPath = true;
        }
      }
      bool flag7 = !this._IsPrePostScriptConfigurationSavingPath;
      if (flag7)
      {
        bool isPrePostScriptConfigurationFolderAvailable = ApplicationFolderPathPreferencesViewModel.CanWriteToFolder(this.PrePostScriptConfigurationSavingPath);
        bool flag8 = !isPrePostScriptConfigurationFolderAvailable;
        if (flag8)
        {
          this._IsPrePostScriptConfigurationSavingPath = true;
        }
      }
      bool flag9 = !this._IsLaserInformationSavingPath;
      if (flag9)
      {
        bool isLaserInformationFolderAvailable = ApplicationFolderPathPreferencesViewModel.CanWriteToFolder(this.LaserInformationSavingPath);
        bool flag10 = !isLaserInformationFolderAvailable;
        if (flag10)
        {
          this._IsLaserInformationSavingPath = true;
        }
      }
    }

    /// <summary>
    /// Recursively copies a folder tree. Each subdirectory is recreated under destinationFolder and
    /// descended into, then the *.txt and *.s2p files at the current level are copied; any other
    /// files are left behind. destinationFolder itself must already exist, because only subfolders
    /// are created. Example: source\Lib\a.txt plus source\b.s2p gives dest\Lib\a.txt and
    /// dest\b.s2p.
    /// </summary>
    private void MigrateFiles(string sourceFolder, string destinationFolder)
    {
      string[] directories = Directory.GetDirectories(sourceFolder);
      string[] files = Directory.GetFiles(sourceFolder, "*.txt");
      string[] designfiles = Directory.GetFiles(sourceFolder, "*.s2p");
      string[] array = directories;
      for (int i = 0; i < array.Length; i++)
      {
        string dir = array[i];
        // Path.GetFileName on a directory path yields its last segment, so the destination
        // subfolder gets the same name as the source subfolder.
        bool directoryExists = Directory.Exists(Path.Combine(destinationFolder, Path.GetFileName(dir)));
        if (!directoryExists)
        {
          DirectoryInfo dirInfo = Directory.CreateDirectory(Path.Combine(destinationFolder, Path.GetFileName(dir)));
        }
        // Combining sourceFolder with the name rebuilds the path held in dir, so the recursion
        // walks the full source subfolder alongside its matching destination.
        this.MigrateFiles(Path.Combine(sourceFolder, Path.GetFileName(dir)), Path.Combine(destinationFolder, Path.GetFileName(dir)));
      }
      string[] array2 = files;
      for (int j = 0; j < array2.Length; j++)
      {
        string file = array2[j];
        // Overwrite is false, so a same-named file already in the destination raises IOException
        // and stops the migration partway; copies made before that point remain.
        System.IO.File.Copy(file, Path.Combine(destinationFolder, Path.GetFileName(file)), false);
      }
      string[] array3 = designfiles;
      for (int k = 0; k < array3.Length; k++)
      {
        string fileDesign = array3[k];
        System.IO.File.Copy(fileDesign, Path.Combine(destinationFolder, Path.GetFileName(fileDesign)), false);
      }
    }

    /// <summary>
    /// First pass of the path checks. A path that is not rooted (relative, empty or null) is
    /// flagged at once. A rooted path that does not exist is created, and an ArgumentException,
    /// UnauthorizedAccessException or IOException from that creation flags it; IOException covers
    /// too-long and not-found paths. An existing folder is not tested for write access here,
    /// because ValidatePaths does that. Example: "Lib" is flagged, a missing "C:\Lib" is created,
    /// and an existing "C:\Lib" passes untouched.
    /// </summary>
    private void CheckIfPathisWritable()
    {
      // IsPathRooted also accepts a path like "\Lib" that has no drive letter; such a path
      // resolves against the current drive when created.
      bool flag = Path.IsPathRooted(this.MaterialLibrarySavingPath);
      if (flag)
      {
        bool directoryExists = Directory.Exists(this.MaterialLibrarySavingPath);
        bool flag2 = !directoryExists;
        if (flag2)
        {
          // Exception types other than the three caught here, such as NotSupportedException for a
          // stray colon, propagate out and skip the remaining paths.
          try
          {
            Directory.CreateDirectory(this.MaterialLibrarySavingPath);
          }
          catch (System.ArgumentException)
          {
            this._IsMaterialLibrarySavingPath = true;
          }
          catch (UnauthorizedAccessException)
          {
            this._IsMaterialLibrarySavingPath = true;
          }
          catch (System.IO.IOException)
          {
            this._IsMaterialLibrarySavingPath = true;
          }
        }
      }
      else
      {
        this._IsMaterialLibrarySavingPath = true;
      }
      // Same check as the material library path, flagging _IsAutoSavedFileSavingPath.
      bool flag3 = Path.IsPathRooted(this.AutoSavedFileSavingPath);
      if (flag3)
      {
        bool directoryExists2 = Directory.Exists(this.AutoSavedFileSavingPath);
        bool flag4 = !directoryExists2;
        if (flag4)
        {
          try
          {
            DirectoryInfo autoSavedFileDirectoryInfo = Directory.CreateDirectory(this.AutoSavedFileSavingPath);
          }
          catch (System.ArgumentException)
          {
            this._IsAutoSavedFileSavingPath = true;
          }
          catch (UnauthorizedAccessException)
          {
            this._IsAutoSavedFileSavingPath = true;
          }
          catch (System.IO.IOException)
          {
            this._IsAutoSavedFileSavingPath = true;
          }
        }
      }
      else
      {
        this._IsAutoSavedFileSavingPath = true;
      }
      // Same check as the material library path, flagging _IsCrashInformationSavingPath.
      bool flag5 = Path.IsPathRooted(this.CrashInformationSavingPath);
      if (flag5)
      {
        bool directoryExists3 = Directory.Exists(this.CrashInformationSavingPath);
        bool flag6 = !directoryExists3;
        if (flag6)
        {
          try
          {
            Directory.CreateDirectory(this.CrashInformationSavingPath);
          }
          catch (System.ArgumentException)
          {
            this._IsCrashInformationSavingPath = true;
          }
          catch (UnauthorizedAccessException)
          {
            this._IsCrashInformationSavingPath = true;
          }
          catch (System.IO.IOException)
          {
            this._IsCrashInformationSavingPath = true;
          }
        }
      }
      else
      {
        this._IsCrashInformationSavingPath = true;
      }
      // Same check as the material library path, flagging _IsPrePostScriptConfigurationSavingPath.
      bool flag7 = Path.IsPathRooted(this.PrePostScriptConfigurationSavingPath);
      if (flag7)
      {
        bool directoryExists4 = Directory.Exists(this.PrePostScriptConfigurationSavingPath);
        bool flag8 = !directoryExists4;
        if (flag8)
        {
          try
          {
            DirectoryInfo PrePostScriptConfigurationDirectoryInfo = Directory.CreateDirectory(this.PrePostScriptConfigurationSavingPath);
          }
          catch (System.ArgumentException)
          {
            this._IsPrePostScriptConfigurationSavingPath = true;
          }
          catch (UnauthorizedAccessException)
          {
            this._IsPrePostScriptConfigurationSavingPath = true;
          }
          catch (System.IO.IOException)
          {
            this._IsPrePostScriptConfigurationSavingPath = true;
          }
        }
      }
      else
      {
        this._IsPrePostScriptConfigurationSavingPath = true;
      }
      // Same check as the material library path, flagging _IsLaserInformationSavingPath.
      bool flag9 = Path.IsPathRooted(this.LaserInformationSavingPath);
      if (flag9)
      {
        bool directoryExists5 = Directory.Exists(this.LaserInformationSavingPath);
        bool flag10 = !directoryExists5;
        if (flag10)
        {
          try
          {
            Directory.CreateDirectory(this.LaserInformationSavingPath);
          }
          catch (System.ArgumentException)
          {
            this._IsLaserInformationSavingPath = true;
          }
          catch (UnauthorizedAccessException)
          {
            this._IsLaserInformationSavingPath = true;
          }
          catch (System.IO.IOException)
          {
            this._IsLaserInformationSavingPath = true;
          }
        }
      }
      else
      {
        this._IsLaserInformationSavingPath = true;
      }
    }

    /// <summary>
    /// Tests write access by creating RightsCheckForScanxlDesigner.txt in folderPath, writing one
    /// line and closing it, then attempting to delete the file in finally whatever happened. Only
    /// UnauthorizedAccessException makes the result false. Other failures, such as a missing folder
    /// or an I/O error, propagate to the caller after the delete attempt. An existing file with
    /// that name is overwritten and then removed.
    /// </summary>
    private static bool CanWriteToFolder(string folderPath)
    {
      bool userHasRightToWrite = true;
      StreamWriter writer = null;
      UnauthorizedAccessException exception = null;
      string errorMessage = null;
      bool result;
      try
      {
        writer = new StreamWriter(Path.Combine(folderPath, "RightsCheckForScanxlDesigner.txt"));
        writer.Write("This is just to check the user has the rights to create a file into this directory.");
        writer.Close();
      }
      catch (UnauthorizedAccessException)
      {
        userHasRightToWrite = false;
      }
      finally
      {
        try
        {
          // File.Delete does nothing when the probe file was never created. An access error here
          // is captured into locals and does not change the result, so a folder that allows
          // creating files but not deleting them still counts as writable.
          System.IO.File.Delete(Path.Combine(folderPath, "RightsCheckForScanxlDesigner.txt"));
        }
        catch (UnauthorizedAccessException ex2)
        {
          exception = ex2;
          errorMessage = exception.Message;
        }
      }
      result = userHasRightToWrite;

      return result;
    }

    public string ItemName
    {
      get
      {
        return LocalizingResources.ApplicationPreferences_ApplicationFolders;
      }
    }

    /// <summary>
    /// Each read builds a new DataTemplate whose visual tree is an ApplicationFoldersView, so WPF
    /// creates the view from the template and this view model holds no view instance.
    /// </summary>
    public DataTemplate Template
    {
      get
      {
        DataTemplate dataTemplate = new DataTemplate();
        FrameworkElementFactory factory = new FrameworkElementFactory(typeof(ApplicationFoldersView));
        dataTemplate.VisualTree = factory;
        return dataTemplate;
      }
    }

    /// <summary>
    /// Returns this instance, so the editor and its view model are the same object.
    /// </summary>
    public object ViewModel
    {
      get
      {
        return this;
      }
    }

    /// <summary>
    /// The same file name appears as a literal in each reset command's existence check.
    /// </summary>
    private const string AppDataFolderFileFullName = "ApplicationDataFolders.xml";

    /// <summary>
    /// Set true when CheckIfPathisWritable or ValidatePaths finds the material library path
    /// unusable; only the constructor sets it false.
    /// </summary>
    private bool _IsMaterialLibrarySavingPath;

    /// <summary>
    /// Failure flag for the auto-saved path, with the same rules as _IsMaterialLibrarySavingPath.
    /// </summary>
    private bool _IsAutoSavedFileSavingPath;

    /// <summary>
    /// Failure flag for the crash path, with the same rules as _IsMaterialLibrarySavingPath.
    /// </summary>
    private bool _IsCrashInformationSavingPath;

    /// <summary>
    /// Failure flag for the pre/post script path, with the same rules as
    /// _IsMaterialLibrarySavingPath.
    /// </summary>
    private bool _IsPrePostScriptConfigurationSavingPath;

    /// <summary>
    /// Failure flag for the laser information path, with the same rules as
    /// _IsMaterialLibrarySavingPath.
    /// </summary>
    private bool _IsLaserInformationSavingPath;
  }
}
