/*
 * Holds the single application-wide object of the designer. At startup it loads project type
 * managers from two assemblies next to the executable, runs one-shot folder migrations, and loads
 * preferences, extensions, hardware profiles and laser types, which it then exposes to the rest of
 * the program. The constructor fixes that startup order. The window's loaded command finishes
 * startup later by logging the user on, opening files and notifying every manager. Laser types and
 * hardware profiles sit in fields that the Refill methods rebuild from disk, and hardware profiles
 * in use are tracked in a separate list. Closing goes through TryCloseApplication, which stops
 * services only after every project editor agrees to close.
 */
namespace ScanMasterDesigner;
#nullable disable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using System.Xml;
using WelveVex.ScanDevice.Base;
using DevComponents.DotNetBar.Rendering;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;
using ScanMaster.Data;
using ScanMaster.Data.Drill;
using ScanMaster.Data.Laser;
using ScanMaster.Data.Shapes;
using ScanMaster.Extender;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Resources;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Laser;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using ScanMasterDesigner.License;
using ScanMasterDesigner.View;
using A;

internal partial class MainframeApplication : PropertyStoreViewModelBase, IApplicationService
{
  /// <summary>
  /// Replaced by a new list on each LoadAvailableHardware call; AvailableHardware hands out this
  /// list itself, so a caller holding it keeps the old list after a refill.
  /// </summary>
  private List<HardwareProfile> availableHardware;
  /// <summary>
  /// Keyed by laser name with LaserSettings values; null when the Laser folder is missing or holds
  /// no .lsr file, a case GetLaserSettingOfLaserType checks for.
  /// </summary>
  private Hashtable laserTypes;
  private ScanMasterDesigner.Designer.ScanningService scanningService;
  private List<IProjectTypeManager> projectTypeManagers;
  private ServiceCatalog serviceCatalog;
  private List<ISmdExtension> smdExtensions;
  /// <summary>
  /// Hardware profiles currently taken; AcquireHardwareProfile adds without checking, so duplicates
  /// are possible and CanAcquireHardwareProfile is the test.
  /// </summary>
  private List<HardwareProfile> acquiredHardwareProfiles;
  private MainWindow mainWindow;
  /// <summary>
  /// Created lazily by Instance; never assigned while running in the WPF designer.
  /// </summary>
  private static MainframeApplication instance;
  /// <summary>
  /// This and the five editor fields below are plain slots assigned from outside through their
  /// properties; they stay null until then.
  /// </summary>
  private IDrillConfigurationEditor drillConfigurationEditor;
  private ILaserConfigurationEditor laserConfigurationEditor;
  private IHatchConfigurationEditor hatchConfigurationEditor;
  private IRasterConfigurationEditor rasterProfileConfigurationEditor;
  private IPixelEnergyProfileEditor pixelEnergyProfileEditor;
  private IHatchProfileConfigurationEditor hatchProfileConfigurationEditor;

  /// <summary>
  /// The order matters: LoadProjectTypeManagers fills projectTypeManagers, which
  /// InitializePreferences reads for per-type preferences. Migration and preference loading then
  /// finish before the scanning service is initialized, extensions are loaded and the managers are
  /// initialized. UserAccountManager, the scanning service and ProjectEditorManager receive this
  /// instance while most of its fields are still unset.
  /// </summary>
  private MainframeApplication()
  {
    this.acquiredHardwareProfiles = new List<HardwareProfile>();
    this.projectTypeManagers = new List<IProjectTypeManager>();
    this.serviceCatalog = new ServiceCatalog();
    this.UserAccountManager = new UserAccountManager(this);
    FeatureManager.Initialize();
    this.scanningService = new ScanMasterDesigner.Designer.ScanningService(this);
    this.ProjectEditorManager = new ProjectEditorManager(this);
    this.LoadProjectTypeManagers();
    this.InitializePreferences();
    this.scanningService.Initialize((IApplicationService) this);
    this.LoadExtensions();
    this.InitializeProjectTypeManagers();
    // Hardware and laser types are read after extensions and managers; DeviceExplorerView and
    // AutoSaveManager come from the scanning service only after its Initialize call.
    this.LoadAvailableHardware();
    this.laserTypes = MainframeApplication.LoadLaserTypes();
    DispatcherActivityMonitor.Instance.ApplicationService = this;
    DispatcherActivityMonitor.Instance.Start();
    this.RibbonManager = new ViewModel.RibbonManager(this);
    this.DeviceExplorerView = this.scanningService.CreateDeviceExplorerView();
    this.AutoSaveManager = this.scanningService.CreateAutoSaveManager();
    ThemeHelper.UpdateNumericTextBoxFormat(ApplicationPreference.Instance.NumericTextBoxDecimalPlacesToShow);
  }

  public static MainframeApplication Instance
  {
    get
    {
      // Returns null in the WPF designer, so design-time views never run the constructor;
      // elsewhere the first access builds the instance and later accesses reuse it. The
      // DependencyObject is created only to ask DesignerProperties.
      return DesignerProperties.GetIsInDesignMode(new DependencyObject()) ? null : MainframeApplication.instance ?? (MainframeApplication.instance = new MainframeApplication());
    }
  }

  public MainWindow MainWindow
  {
    get
    {
      return this.mainWindow;
    }
    set
    {
      this.mainWindow = value;
      // The state is applied before the bounds. The bounds are truncated to int and passed to GetFallbackWindowPosition.
      // When GetFallbackWindowPosition returns a point, the window is moved there; when it returns null, the stored
      // position stays.
      this.mainWindow.WindowState = ApplicationPreference.Instance.WindowLayout.WindowState;
      this.mainWindow.Left = ApplicationPreference.Instance.WindowLayout.Left;
      this.mainWindow.Top = ApplicationPreference.Instance.WindowLayout.Top;
      this.mainWindow.Width = ApplicationPreference.Instance.WindowLayout.Width;
      this.mainWindow.Height = ApplicationPreference.Instance.WindowLayout.Height;
      Point? screenePixelPoint = GetFallbackWindowPosition((int) this.mainWindow.Left, (int) this.mainWindow.Top, (int) this.mainWindow.Width, (int) this.mainWindow.Height);
      if (!screenePixelPoint.HasValue)
        return;
      this.mainWindow.Left = screenePixelPoint.Value.X;
      this.mainWindow.Top = screenePixelPoint.Value.Y;
    }
  }

  public IProjectEditorManager ProjectEditorManager { get; private set; }

  public IUserAccountManager UserAccountManager { get; private set; }

  public IRibbonManager RibbonManager { get; private set; }

  public System.Windows.Controls.Ribbon.RibbonQuickAccessToolBar RibbonQuickAccessToolBar
  {
    get
    {
      // Dereferences MainWindow directly, so MainWindow must be assigned before this is read.
      return this.MainWindow.Ribbon.QuickAccessToolBar;
    }
  }

  public IView DeviceExplorerView
  {
    get
    {
      // Kept in the base view model's property store, keyed by this property's expression, rather
      // than in a field; AutoSaveManager below works the same way.
      return this.GetFromStore<IView>((System.Linq.Expressions.Expression<Func<IView>>) (() => this.DeviceExplorerView));
    }
    set
    {
      this.SetToStore<IView>((System.Linq.Expressions.Expression<Func<IView>>) (() => this.DeviceExplorerView), value);
    }
  }

  public AutoSaveManager AutoSaveManager
  {
    get
    {
      return this.GetFromStore<AutoSaveManager>((System.Linq.Expressions.Expression<Func<AutoSaveManager>>) (() => this.AutoSaveManager));
    }
    set
    {
      this.SetToStore<AutoSaveManager>((System.Linq.Expressions.Expression<Func<AutoSaveManager>>) (() => this.AutoSaveManager), value);
    }
  }

  /// <summary>
  /// Each get builds a new DelegateCommand, so two reads of the property return two distinct
  /// command objects over the same handler; the other command properties behave the same.
  /// </summary>
  public DelegateCommand UILoadedCommand
  {
    get
    {
      return new DelegateCommand(new Action(this.OnUILoaded));
    }
  }

  public DelegateCommand<DragEventArgs> WindowDropCommand
  {
    get
    {
      return new DelegateCommand<DragEventArgs>(new Action<DragEventArgs>(this.OnWindowDrop));
    }
  }

  public DelegateCommand<DragEventArgs> DragOverCommand
  {
    get
    {
      return new DelegateCommand<DragEventArgs>(new Action<DragEventArgs>(this.OnDragOver));
    }
  }

  public DelegateCommand<CancelEventArgs> ClosingCommand
  {
    get
    {
      return new DelegateCommand<CancelEventArgs>(new Action<CancelEventArgs>(this.OnClosingCommand));
    }
  }

  public Uri ApplicationIconUri
  {
    get
    {
      return BrandSpecificData.ApplicationIcon;
    }
  }

  private void LoadAvailableHardware()
  {
    // Searches every subfolder for *.smdHardware. Files whose profile loads as null are skipped,
    // and the previous list is discarded even when none load.
    string[] files = Directory.GetFiles(ApplicationFolders.Hardware, "*.smdHardware", SearchOption.AllDirectories);
    this.availableHardware = new List<HardwareProfile>();
    foreach (string path in files)
    {
      HardwareProfile hardwareProfile = HardwareProfile.LoadHardwareProfile(path);
      if (hardwareProfile != null)
        this.availableHardware.Add(hardwareProfile);
    }
  }

  /// <summary>
  /// Reads every .lsr file at the top level of the profile's Laser folder into a table keyed by
  /// laser name. Returns null when the folder is missing or has no such files, and an empty table
  /// when files exist but none deserialize.
  /// </summary>
  private static Hashtable LoadLaserTypes()
  {
    Hashtable hashtable = null;
    string str = Path.Combine(ApplicationFolders.ProfileFolder, "Laser");
    DirectoryInfo directoryInfo = new DirectoryInfo(str);
    if (directoryInfo.Exists)
    {
      FileInfo[] files = directoryInfo.GetFiles("*.lsr");
      if (files.Length == 0)
        return null;
      hashtable = new Hashtable();
      foreach (FileInfo fileInfo in files)
      {
        bool flag = false;
        XmlReader xmlReader = null;
        try
        {
          try
          {
            XmlTextReader xmlTextReader = new XmlTextReader(fileInfo.OpenText());
            // A null XmlResolver keeps the reader from resolving external resources referenced by
            // the file.
            xmlTextReader.XmlResolver = null;
            xmlReader = xmlTextReader;
            FastXmlSerializer serializer = new FastXmlSerializer(typeof (LaserSettings));
            LaserSettings laserSettings = (LaserSettings) serializer.Deserialize(xmlReader);
            if (laserSettings != null)
            {
              // On a duplicate name the first file read keeps the slot and the later one only
              // produces a warning; which one comes first depends on the order GetFiles returns.
              if (!hashtable.ContainsKey(laserSettings.Laser.Name))
                hashtable.Add(laserSettings.Laser.Name, laserSettings);
              else
                MessageBoxUtil.ShowWarning(string.Format(CultureInfo.CurrentCulture, OJK.A(1972), laserSettings.Laser.Name, fileInfo.FullName));
            }
          }
          catch (FileLoadException)
          {
          }
          catch (InvalidOperationException)
          {
            // Deserialization and XML errors mark the file as broken for the prompt below; a
            // FileLoadException skips the file without asking.
            flag = true;
          }
          catch (XmlException)
          {
            flag = true;
          }
        }
        finally
        {
          // The reader is closed for every file, broken or not, before the delete prompt.
          xmlReader?.Close();
        }
        // Only broken files prompt. On Yes the file is deleted, and an IOException during the
        // delete is ignored, so the file stays.
        if (flag && MessageBoxUtil.ShowQuestion(string.Format(CultureInfo.CurrentCulture, OJK.A(2041), fileInfo.FullName), System.Windows.Forms.MessageBoxButtons.YesNo) == System.Windows.Forms.DialogResult.Yes)
        {
          try
          {
            File.Delete(fileInfo.FullName);
          }
          catch (IOException)
          {
          }
        }
      }
    }
    return hashtable;
  }

  /// <summary>
  /// Writes a fallback laser type to the Laser folder, creating the folder if needed. It has 50 as
  /// default duty cycle, 80 as default modulation frequency, and every listed display option turned
  /// off. GetLaserSettingOfLaserType calls this and then looks the type up under the same name,
  /// OJK.A(2098).
  /// </summary>
  private static void CreateDefaultLaserType()
  {
    string path = Path.Combine(ApplicationFolders.ProfileFolder, "Laser");
    LaserSettings obj = new LaserSettings();
    obj.Laser.Name = OJK.A(2098);
    obj.Config.Default.DutyCycleDefault = 50.0;
    obj.Config.Default.ModulationFrequencyDefault = 80.0;
    obj.Config.Display.ShowAsFrequencyAndDutyCycle = false;
    obj.Config.Display.DutyCycleOneVisibility = false;
    obj.Config.Display.DutyCycleTwoVisibility = false;
    obj.Config.Display.CWModeVisibility = false;
    obj.Config.Display.TraditionalModeControlsVisibility = false;
    if (!Directory.Exists(path))
      Directory.CreateDirectory(path);
    XmlTextWriter xmlTextWriter = new XmlTextWriter(path + OJK.A(2125), null);
    // The output is indented with four spaces per level.
    xmlTextWriter.Indentation = 4;
    xmlTextWriter.IndentChar = ' ';
    xmlTextWriter.Formatting = Formatting.Indented;
    FastXmlSerializer.Serialize<LaserSettings>(xmlTextWriter, obj);
    xmlTextWriter.Close();
  }

  /// <summary>
  /// Runs in two passes so that every manager's Initialize receives the new-project commands of all
  /// managers, including those listed after it. Merging and initializing in one loop would give
  /// earlier managers a partial list.
  /// </summary>
  private void InitializeProjectTypeManagers()
  {
    ProjectTypeManagerInitializeParameters parameters = new ProjectTypeManagerInitializeParameters();
    foreach (IProjectTypeManager projectTypeManager in this.projectTypeManagers)
    {
      IList<RibbonMenuItemData> newProjectCommands = projectTypeManager.NewProjectCommands;
      foreach (RibbonMenuItemData command in newProjectCommands)
        parameters.NewProjectCommands.Add(command);
    }
    foreach (IProjectTypeManager projectTypeManager in this.projectTypeManagers)
      projectTypeManager.Initialize(parameters);
  }

  /// <summary>
  /// The order of these two calls sets the manager order used later for preferences, initialization
  /// and file extensions.
  /// </summary>
  private void LoadProjectTypeManagers()
  {
    this.LoadProjectTypeManager(OJK.A(2162));
    this.LoadProjectTypeManager(OJK.A(2191));
  }

  /// <summary>
  /// Loads one assembly from the application's startup folder and creates a manager for each
  /// ProjectTypeManagerAttribute it carries. If the assembly cannot be loaded for any of the four
  /// caught reasons, flag becomes false and the assembly is skipped without a message.
  /// </summary>
  private void LoadProjectTypeManager(string assemblyName)
  {
    bool flag = true;
    string path = Path.Combine(System.Windows.Forms.Application.StartupPath, assemblyName);
    Assembly assembly = null;
    object[] customAttributes = null;
    try
    {
      assembly = Assembly.LoadFile(Path.GetFullPath(path));
      customAttributes = assembly.GetCustomAttributes(typeof (ProjectTypeManagerAttribute), true);
    }
    catch (ArgumentException)
    {
      flag = false;
    }
    catch (IOException)
    {
      flag = false;
    }
    catch (BadImageFormatException)
    {
      flag = false;
    }
    catch (NotSupportedException)
    {
      flag = false;
    }
    if (flag)
    {
      foreach (object obj1 in customAttributes)
      {
        if (obj1 is ProjectTypeManagerAttribute managerAttribute)
        {
          Type projectTypeManagerType = managerAttribute.ProjectTypeManagerType;
          IProjectTypeManager projectTypeManager = null;
          try
          {
            // A type without a public parameterless constructor throws an
            // InvalidOperationException that is not caught here and propagates out of this class's
            // constructor. Exceptions raised inside the manager's constructor arrive as
            // TargetInvocationException and are rethrown unchanged.
            ConstructorInfo constructor = projectTypeManagerType.GetConstructors(BindingFlags.Instance | BindingFlags.Public).Where<ConstructorInfo>(c => c.GetParameters().Length == 0).FirstOrDefault<ConstructorInfo>();
            if (constructor == null)
              throw new InvalidOperationException(ScanMasterDesigner.Framework.Extensions.StringExtensions.FormatCulture(OJK.A(2220), projectTypeManagerType.Name));
            projectTypeManager = constructor.Invoke(new object[0]) as IProjectTypeManager;
          }
          catch (TargetInvocationException)
          {
            throw;
          }
          // An instance that does not implement IProjectTypeManager comes out of the as cast as
          // null and is dropped silently.
          if (projectTypeManager != null)
          {
            // ApplicationService is set before the manager is added, so every manager in the list
            // has it.
            projectTypeManager.ApplicationService = (IApplicationService) this;
            this.projectTypeManagers.Add(projectTypeManager);
          }
        }
      }
    }
  }

  private void OnOpenFile(object sender, EventArgs e)
  {
    this.ProjectEditorManager.OpenFile();
  }

  /// <summary>
  /// Registers each manager's preference object with ApplicationPreference before Load, and lets
  /// each preference validate itself only after Load. Migration runs before Load. Managers without
  /// a preference object are skipped in both passes.
  /// </summary>
  private void InitializePreferences()
  {
    foreach (IProjectTypeManager projectTypeManager in this.projectTypeManagers)
    {
      IProjectTypePreference projectTypePreference = projectTypeManager.ProjectTypePreference;
      if (projectTypePreference != null)
        ApplicationPreference.Instance.AddProjectTypePreference(projectTypePreference);
    }
    this.MigrateProfileFolders();
    ApplicationPreference.Instance.Load();
    foreach (IProjectTypeManager projectTypeManager in this.projectTypeManagers)
    {
      IProjectTypePreference projectTypePreference = projectTypeManager.ProjectTypePreference;
      if (projectTypePreference != null)
        projectTypePreference.ValidatePreferences();
    }
  }

  /// <summary>
  /// The layout is saved before the close attempt, so it is kept even if closing is then cancelled.
  /// </summary>
  private void OnClosing(CancelEventArgs e)
  {
    this.SaveWindowLayout();
    if (!this.TryCloseApplication())
      e.Cancel = true;
  }

  /// <summary>
  /// Runs once the UI has loaded, deferred through OnUILoaded. A failed log-on leaves the user
  /// logged off and skips the command-line files, but managers get OnApplicationLoaded in both
  /// cases.
  /// </summary>
  private void CompleteStartup()
  {
    if (!this.UserAccountManager.TryToLogOnUser(true))
    {
      this.UserAccountManager.IsLoggedOff = true;
    }
    else
    {
      this.UserAccountManager.IsLoggedOff = false;
      // GetCommandLineArgs includes the executable path as its first element, and
      // OpenCommandLineArgFiles receives the whole array.
      this.ProjectEditorManager.OpenCommandLineArgFiles(Environment.GetCommandLineArgs());
    }
    foreach (IProjectTypeManager projectTypeManager in this.projectTypeManagers)
      projectTypeManager.OnApplicationLoaded();
    // The size handler is attached only here, so size changes before startup completes are not
    // saved through it.
    this.MainWindow.SizeChanged += new SizeChangedEventHandler(this.OnMainWindowSizeChanged);
    // Last opened files are reopened only when log-on is enabled in the loaded user data;
    // otherwise the method ends here.
    if (!UserManager.LoadedData.LogOnEnabled)
      return;
    this.ReopenLastOpenedFiles();
  }

  private void OnMainWindowSizeChanged(object sender, SizeChangedEventArgs e)
  {
    this.SaveWindowLayout();
    // Asks WPF to re-query CanExecute on all commands after a resize.
    CommandManager.InvalidateRequerySuggested();
  }

  /// <summary>
  /// Minimized is never stored, so a window closed while minimized comes back in its last other
  /// state. Bounds are stored only in the Normal state, so a maximized window keeps its last normal
  /// bounds. ActualWidth and ActualHeight are truncated to int; for example, 1023.7 becomes 1023.
  /// </summary>
  private void SaveWindowLayout()
  {
    if (this.MainWindow.WindowState != WindowState.Minimized)
      ApplicationPreference.Instance.WindowLayout.WindowState = this.MainWindow.WindowState;
    if (this.MainWindow.WindowState == WindowState.Normal)
    {
      ApplicationPreference.Instance.WindowLayout.Left = (int) this.MainWindow.Left;
      ApplicationPreference.Instance.WindowLayout.Top = (int) this.MainWindow.Top;
      ApplicationPreference.Instance.WindowLayout.Width = (int) this.MainWindow.ActualWidth;
      ApplicationPreference.Instance.WindowLayout.Height = (int) this.MainWindow.ActualHeight;
    }
  }

  /// <summary>
  /// Runs deferred from OnWindowDrop. A drop without file data yields null and opens nothing;
  /// otherwise each path is opened separately, in drop order.
  /// </summary>
  private void OpenDroppedFiles(DragEventArgs e)
  {
    string[] data = (string[]) e.Data.GetData(DataFormats.FileDrop);
    if (data == null)
      return;
    foreach (string file in data)
      this.ProjectEditorManager.OpenFile(file);
  }

  /// <summary>
  /// Sets All as soon as one dropped path has an extension found in the managers' opening list;
  /// when none match, Effects keeps the value it arrived with. Non-file data gets None. Handled
  /// stays false, so the event is not marked handled here.
  /// </summary>
  private void UpdateDragDropEffects(DragEventArgs e)
  {
    e.Handled = false;
    if (e.Data.GetDataPresent(DataFormats.FileDrop, true))
    {
      string[] data = (string[]) e.Data.GetData(DataFormats.FileDrop);
      List<string> list = this.GetOpeningSupportedFileExtensions();
      foreach (string file in data)
      {
        bool flag = IEnumerableExtensions.Contains(list, Path.GetExtension(file), true);
        if (flag)
        {
          e.Effects = DragDropEffects.All;
          break;
        }
      }
    }
    else
      e.Effects = DragDropEffects.None;
  }

  /// <summary>
  /// Collects the extensions of all managers in manager order, keeping duplicates; the list is
  /// rebuilt on every call, which means on every DragOver with files.
  /// </summary>
  private List<string> GetOpeningSupportedFileExtensions()
  {
    List<string> stringList = new List<string>();
    foreach (IProjectTypeManager projectTypeManager in this.ProjectTypeManagers)
    {
      IEnumerable<ProjectFileExtensionInfo> supportedFileExtensions = projectTypeManager.OpeningSupportedFileExtensions;
      foreach (ProjectFileExtensionInfo fileExtensionInfo in supportedFileExtensions)
      {
        foreach (string str in fileExtensionInfo.FileExtensions)
          stringList.Add(str);
      }
    }
    return stringList;
  }

  /// <summary>
  /// Scans only the top level of the Extensions folder for .dll files and creates an instance of
  /// every type assignable to ISmdExtension. A failure creating one type shows an error naming the
  /// file, and the loop goes on with the next type. A FileLoadException shows an error for the
  /// whole file, while non-.NET images and assemblies whose types cannot all be loaded are skipped
  /// silently. smdExtensions is a non-null list afterwards, empty when the folder is missing.
  /// </summary>
  private void LoadExtensions()
  {
    this.smdExtensions = new List<ISmdExtension>();
    string path = ApplicationFolders.Extensions;
    if (Directory.Exists(path))
    {
      string[] files = Directory.GetFiles(path, "*.dll");
      Type type = typeof (ISmdExtension);
      foreach (string str in files)
      {
        try
        {
          foreach (Type type1 in Assembly.LoadFile(str).GetTypes())
          {
            if (type.IsAssignableFrom(type1))
            {
              try
              {
                // Abstract types, or types without a public parameterless constructor, make
                // CreateInstance throw. MissingMethodException derives from MemberAccessException,
                // so those cases land in the catches below.
                if (Activator.CreateInstance(type1) is ISmdExtension smdExtension)
                  this.smdExtensions.Add(smdExtension);
              }
              catch (ArgumentException ex)
              {
                MessageBoxUtil.ShowError(LocalizingResources.Mainframe_ErrorLoadingExtensions, str, ex.ToString());
              }
              catch (NotSupportedException ex)
              {
                MessageBoxUtil.ShowError(LocalizingResources.Mainframe_ErrorLoadingExtensions, str, ex.ToString());
              }
              catch (TargetInvocationException ex)
              {
                MessageBoxUtil.ShowError(LocalizingResources.Mainframe_ErrorLoadingExtensions, str, ex.ToString());
              }
              catch (MethodAccessException ex)
              {
                MessageBoxUtil.ShowError(LocalizingResources.Mainframe_ErrorLoadingExtensions, str, ex.ToString());
              }
              catch (MemberAccessException ex)
              {
                MessageBoxUtil.ShowError(LocalizingResources.Mainframe_ErrorLoadingExtensions, str, ex.ToString());
              }
              catch (InvalidComObjectException ex)
              {
                MessageBoxUtil.ShowError(LocalizingResources.Mainframe_ErrorLoadingExtensions, str, ex.ToString());
              }
              catch (COMException ex)
              {
                MessageBoxUtil.ShowError(LocalizingResources.Mainframe_ErrorLoadingExtensions, str, ex.ToString());
              }
              catch (TypeLoadException ex)
              {
                MessageBoxUtil.ShowError(LocalizingResources.Mainframe_ErrorLoadingExtensions, str, ex.ToString());
              }
            }
          }
        }
        catch (FileLoadException ex)
        {
          MessageBoxUtil.ShowError(LocalizingResources.Mainframe_ErrorLoadingExtensions, str, ex.ToString());
        }
        catch (BadImageFormatException)
        {
        }
        catch (ReflectionTypeLoadException)
        {
        }
      }
      // With a debugger attached and at least one extension loaded, license validation is switched
      // to the external mode; this check is reached only when the folder exists.
      if (Debugger.IsAttached && this.smdExtensions.Count > 0)
        LicenseValidator.ActivateExternalLicenseValidationMode();
    }
  }

  /// <summary>
  /// Reads five one-shot flags from the executable's appSettings. TryParse leaves a flag false when
  /// its text is not a boolean, so only an explicit true starts a migration. Each migration also
  /// needs its source folder to exist. The raster flag covers both raster profiles and presets.
  /// </summary>
  private void MigrateProfileFolders()
  {
    Configuration configuration = ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None);
    AppSettingsSection appSettingsSection = configuration.AppSettings;
    bool convertDrillRecipes;
    bool.TryParse(appSettingsSection.Settings[OJK.A(2284)].Value, out convertDrillRecipes);
    bool convertLaserProfiles;
    bool.TryParse(appSettingsSection.Settings[OJK.A(2327)].Value, out convertLaserProfiles);
    bool convertLaserTypes;
    bool.TryParse(appSettingsSection.Settings[OJK.A(2370)].Value, out convertLaserTypes);
    bool convertRasterData;
    bool.TryParse(appSettingsSection.Settings[OJK.A(2409)].Value, out convertRasterData);
    bool convertProfileLibrary;
    bool.TryParse(appSettingsSection.Settings[OJK.A(2454)].Value, out convertProfileLibrary);
    string materialLibraryPath = ApplicationFolders.MaterialLibrary;
    string laserInfoFolderPath = ApplicationFolders.LaserInfo;
    string rasterFolderPath = Path.Combine(ApplicationFolders.ProfileFolder, OJK.A(2501));
    string presetsFolderPath = Path.Combine(ApplicationFolders.ProfileFolder, OJK.A(2514));
    if (convertDrillRecipes)
    {
      if (Directory.Exists(materialLibraryPath))
        MainframeApplication.MigrateDrillingRecipes(materialLibraryPath);
    }
    if (convertLaserProfiles)
    {
      if (Directory.Exists(materialLibraryPath))
        this.MigrateLaserProfiles(materialLibraryPath);
    }
    if (convertLaserTypes)
    {
      if (Directory.Exists(laserInfoFolderPath))
        this.MigrateLaserTypes(laserInfoFolderPath);
    }
    if (convertRasterData)
    {
      if (Directory.Exists(rasterFolderPath))
        this.MigrateRasterProfiles(rasterFolderPath);
      if (Directory.Exists(presetsFolderPath))
        this.MigratePresets(presetsFolderPath);
    }
    if (convertProfileLibrary)
    {
      if (Directory.Exists(ApplicationFolders.ProfileFolder))
        this.MigrateLaserProfileLibrary();
    }
    // The flags are reset to "false" when any of them is true, so each migration runs only once.
    bool hasToWriteCorrectValues = convertDrillRecipes || convertLaserProfiles || convertLaserTypes || convertRasterData || convertProfileLibrary;
    if (!hasToWriteCorrectValues)
      return;
    // A read-only section keeps the flags as they are, so the migrations run again at the next
    // start.
    if (appSettingsSection.IsReadOnly())
      return;
    appSettingsSection.Settings[OJK.A(2284)].Value = "false";
    appSettingsSection.Settings[OJK.A(2327)].Value = "false";
    appSettingsSection.Settings[OJK.A(2370)].Value = "false";
    appSettingsSection.Settings[OJK.A(2409)].Value = "false";
    appSettingsSection.Settings[OJK.A(2454)].Value = "false";
    configuration.Save();
  }

  private static void SaveLaserProfile(LaserProfile profile, string path)
  {
    // Saves with the default ProfileSaveOption value.
    profile.SaveLaserProfile(path, default(ScanMaster.Data.Laser.ProfileSaveOption));
  }

  /// <summary>
  /// The name comes from the file name without extension; a path ending in Steel plus the recipe
  /// extension gives the name Steel.
  /// </summary>
  private static DrillingRecipe LoadDrillingRecipe(string path)
  {
    DrillingRecipe drillingRecipe = new DrillingRecipe();
    drillingRecipe.LoadDrillRecipe(path);
    drillingRecipe.DrillingName = Path.GetFileNameWithoutExtension(path);
    return drillingRecipe;
  }

  /// <summary>
  /// The target is the recipe name plus the drill recipe extension inside the profile subfolder
  /// from OJK.A(2560); the dirty flag is cleared before saving.
  /// </summary>
  private static void SaveDrillingRecipe(DrillingRecipe recipe)
  {
    string path = Path.Combine(ApplicationFolders.ProfileFolder, OJK.A(2560));
    string str1 = recipe.DrillingName;
    string str2 = str1 + NonLocalizingResources.DrillShape_RecipeFileExtension;
    string str3 = Path.Combine(path, str2);
    recipe.SetDirtyFlag(false);
    recipe.SaveDrillRecipe(str3);
  }

  /// <summary>
  /// Walks subfolders first, then rebuilds the folder's path relative to the material library under
  /// the profile subfolder from OJK.A(2588), so the source tree shape is kept. The relative part is
  /// found by cutting the MaterialLibrary prefix off folder, plus four more characters when the
  /// rest starts with OJK.A(2613).
  /// </summary>
  private void MigrateLaserProfiles(string folder)
  {
    string[] directories = Directory.GetDirectories(folder);
    string[] files = Directory.GetFiles(folder, "*" + NonLocalizingResources.Laser_RecipeFileExtension);
    foreach (string directory in directories)
      this.MigrateLaserProfiles(directory);
    // Folders without recipe files create no target folder.
    if (files.Length != 0)
    {
      string targetRoot = Path.Combine(ApplicationFolders.ProfileFolder, OJK.A(2588));
      string str1 = ApplicationFolders.MaterialLibrary;
      string path2 = folder.Remove(0, str1.Length);
      if (path2.StartsWith(OJK.A(2613)))
        path2 = path2.Remove(0, 4);
      string path3 = Path.Combine(targetRoot, path2);
      if (!Directory.Exists(path3))
        Directory.CreateDirectory(path3);
      foreach (string laserRecipeFile in files)
      {
        LaserProfile laserProfile = new LaserProfile();
        string str3;
        // Files that fail to load are skipped, and the load's out text is not used. The output
        // file is named after ProfileName, not after the source file.
        if (laserProfile.LoadLaserProfile(laserRecipeFile, out str3))
        {
          string profileName = laserProfile.ProfileName;
          string str4 = profileName + NonLocalizingResources.Laser_RecipeFileExtension;
          string path = Path.Combine(path3, str4);
          MainframeApplication.SaveLaserProfile(laserProfile, path);
        }
      }
    }
  }

  /// <summary>
  /// Flattens the tree: recipes from every subfolder are saved into one target folder by name, so
  /// recipes with equal names in different subfolders map to the same target path.
  /// </summary>
  private static void MigrateDrillingRecipes(string folder)
  {
    string[] directories = Directory.GetDirectories(folder);
    string[] files = Directory.GetFiles(folder, "*" + NonLocalizingResources.DrillShape_RecipeFileExtension);
    foreach (string directory in directories)
      MainframeApplication.MigrateDrillingRecipes(directory);
    foreach (string file in files)
    {
      DrillingRecipe drillingRecipe = MainframeApplication.LoadDrillingRecipe(file);
      if (drillingRecipe != null)
        MainframeApplication.SaveDrillingRecipe(drillingRecipe);
    }
  }

  /// <summary>
  /// Also flattens the tree; each laser type is written by SaveLaserType into the Laser folder that
  /// LoadLaserTypes reads, named after its laser name.
  /// </summary>
  private void MigrateLaserTypes(string folder)
  {
    string[] directories = Directory.GetDirectories(folder);
    string[] files = Directory.GetFiles(folder, "*" + NonLocalizingResources.LaserType_FileExtension);
    foreach (string directory in directories)
      this.MigrateLaserTypes(directory);
    foreach (string file in files)
    {
      LaserSettings laserSettings = LaserSettings.Deserialize(file);
      if (laserSettings != null)
        MainframeApplication.SaveLaserType(laserSettings);
    }
  }

  private static void SaveLaserType(LaserSettings settings)
  {
    string str1 = Path.Combine(ApplicationFolders.ProfileFolder, "Laser");
    string str2 = settings.Laser.Name;
    string str3 = str2 + NonLocalizingResources.LaserType_FileExtension;
    string path = Path.Combine(str1, str3);
    settings.Serialize(path);
  }

  /// <summary>
  /// Flattens raster profiles into the profile subfolder from OJK.A(2616), naming each after its
  /// source file.
  /// </summary>
  private void MigrateRasterProfiles(string folder)
  {
    string[] directories = Directory.GetDirectories(folder);
    string[] files = Directory.GetFiles(folder, "*" + NonLocalizingResources.Raster_RecipeFileExtension);
    foreach (string directory in directories)
      this.MigrateRasterProfiles(directory);
    foreach (string fileName in files)
    {
      RasterParameters rasterParameters = RasterParameters.CreateRasterParameters(fileName);
      if (rasterParameters != null)
      {
        rasterParameters.Name = Path.GetFileNameWithoutExtension(fileName);
        MainframeApplication.SaveRasterProfile(rasterParameters);
      }
    }
  }

  private static void SaveRasterProfile(RasterParameters parameters)
  {
    string str1 = Path.Combine(ApplicationFolders.ProfileFolder, OJK.A(2616));
    string str2 = parameters.Name;
    string str3 = str2 + NonLocalizingResources.Raster_RecipeFileExtension;
    string path = Path.Combine(str1, str3);
    // The dirty flag is cleared before saving, as in SaveDrillingRecipe.
    parameters.SetDirtyFlag(false);
    parameters.SaveRasterProfile(path);
  }

  /// <summary>
  /// Reads each preset as binary, names it after its file, and saves it into the presets folder
  /// without the source subfolder structure. An IOException while opening or reading is swallowed
  /// without a message.
  /// </summary>
  private void MigratePresets(string folder)
  {
    string[] directories = Directory.GetDirectories(folder);
    string[] files = Directory.GetFiles(folder, "*" + NonLocalizingResources.RasterPresets_FileExtension);
    foreach (string directory in directories)
      this.MigratePresets(directory);
    foreach (string name in files)
    {
      Preset preset = null;
      FileStream fileStream = null;
      try
      {
        fileStream = new FileStream(name, FileMode.Open);
        BinaryReader binaryReader = new BinaryReader(fileStream);
        preset = new Preset();
        preset.Deserialize(binaryReader);
        preset.DisplayName = Path.GetFileNameWithoutExtension(name);
      }
      catch (IOException)
      {
      }
      finally
      {
        if (fileStream != null)
          fileStream.Close();
      }
      if (preset != null)
        this.SavePreset(preset);
    }
  }

  /// <summary>
  /// FileMode.Create replaces an existing file of the same name; an IOException is swallowed, and
  /// the stream is closed in finally either way.
  /// </summary>
  private void SavePreset(Preset preset)
  {
    string str1 = Path.Combine(ApplicationFolders.ProfileFolder, OJK.A(2643));
    string str2 = preset.DisplayName;
    string str3 = str2 + NonLocalizingResources.RasterPresets_FileExtension;
    string str4 = Path.Combine(str1, str3);
    FileStream fileStream = null;
    try
    {
      fileStream = new FileStream(str4, FileMode.Create);
      BinaryWriter binaryWriter = new BinaryWriter(fileStream);
      preset.Serialize(binaryWriter);
    }
    catch (IOException)
    {
    }
    finally
    {
      if (fileStream != null)
        fileStream.Close();
    }
  }

  /// <summary>
  /// Copies the library file of the same name from the profile library folder to the profile folder
  /// by deserializing and reserializing it; nothing happens when the source file is absent.
  /// </summary>
  private void MigrateLaserProfileLibrary()
  {
    string xmlPath = Path.Combine(ApplicationFolders.ProfileLibraryFolder, OJK.A(2672));
    if (!File.Exists(xmlPath))
      return;
    LaserProfileLibrary library = LaserProfileLibrary.XmlDeserialize(xmlPath);
    string str = Path.Combine(ApplicationFolders.ProfileFolder, OJK.A(2672));
    library.XmlSerialize(str);
  }

  private void ReopenLastOpenedFiles()
  {
    // When reopening is off, the stored list is cleared. Otherwise each entry is opened in order,
    // and only those that open successfully are kept, so entries that fail to open drop off the
    // list.
    bool reopenLastOpenedFiles = ApplicationPreference.AreReopenedLastOpenedFiles;
    if (!reopenLastOpenedFiles)
    {
      ApplicationPreference.ReopenItemList.Clear();
      return;
    }
    Collection<ReopenItem> reopenItems = new Collection<ReopenItem>();
    foreach (ReopenItem current in ApplicationPreference.ReopenItemList)
    {
      bool result = this.ProjectEditorManager.OpenReopenFile(current.FilePath);
      if (result)
        reopenItems.Add(current);
    }
    ApplicationPreference.Instance.ReopenItemList = reopenItems;
  }

  public void AddCommonEntryToQuickAccessToolBar(string entryName)
  {
  }

  public ApplicationPreference ApplicationPreference
  {
    [DebuggerStepThrough] get
    {
      return ApplicationPreference.Instance;
    }
  }

  public IEnumerable<HardwareProfile> AvailableHardware
  {
    get
    {
      return this.availableHardware;
    }
  }

  public Hashtable AvailableLaserTypes
  {
    get
    {
      return this.laserTypes;
    }
  }

  public HardwareProfile GetHardwareProfile(HardwareProfileIdentity hardwareProfileIdentity)
  {
    // Matches both the name, through StringExtensions.IsEqual with its flag set, and the hardware
    // type; returns the first match or null.
    return this.availableHardware.Where<HardwareProfile>(profile => ScanMasterDesigner.Framework.Extensions.StringExtensions.IsEqual(profile.Name, hardwareProfileIdentity.Name, true) && profile.HardwareType == hardwareProfileIdentity.HardwareType).FirstOrDefault<HardwareProfile>();
  }

  /// <summary>
  /// Loads the table on first need. When the table is still null or has no entry under
  /// laserTypeName, a default laser type is written to disk, the table is reloaded and the default
  /// entry is returned. For example, asking for a name that no .lsr file declares returns the
  /// default type rather than null.
  /// </summary>
  public LaserSettings GetLaserSettingOfLaserType(string laserTypeName)
  {
    if (this.laserTypes == null)
      this.laserTypes = MainframeApplication.LoadLaserTypes();
    LaserSettings laserSetting = null;
    if (this.laserTypes != null)
      laserSetting = (LaserSettings) this.laserTypes[laserTypeName];
    if (laserSetting == null)
    {
      MainframeApplication.CreateDefaultLaserType();
      this.laserTypes = MainframeApplication.LoadLaserTypes();
      laserSetting = (LaserSettings) this.laserTypes[OJK.A(2098)];
    }
    return laserSetting;
  }

  public IEnumerable<IProjectTypeManager> ProjectTypeManagers
  {
    get
    {
      return this.projectTypeManagers;
    }
  }

  public void RefillAvailableHardware()
  {
    // Replaces availableHardware with a freshly read list; references to the old list are not
    // updated.
    this.LoadAvailableHardware();
  }

  public void RefillAvailableLaserTypes()
  {
    this.laserTypes = MainframeApplication.LoadLaserTypes();
  }

  public IScanningService ScanningService
  {
    get
    {
      return this.scanningService;
    }
  }

  public ServiceCatalog ServiceCatalog
  {
    get
    {
      return this.serviceCatalog;
    }
  }

  public IEnumerable<ISmdExtension> SmdExtensions
  {
    get
    {
      return this.smdExtensions;
    }
  }

  public void UpdateUIStyle(eOffice2007ColorScheme colorTable, System.Drawing.Color baseSchemeColor)
  {
  }

  /// <summary>
  /// If any editor refuses to close, nothing is saved or stopped and false is returned. Otherwise
  /// preferences are saved first, and then the dispatcher monitor, the scanning service and the
  /// device connection monitor are stopped in that order.
  /// </summary>
  public bool TryCloseApplication()
  {
    if (!this.ProjectEditorManager.TryCloseAllProjectEditors())
      return false;
    ApplicationPreference.Instance.Save();
    DispatcherActivityMonitor.Instance.Stop();
    this.ScanningService.Close();
    DeviceConnectionMonitor.Instance.Stop();
    return true;
  }

  /// <summary>
  /// Starts the executable named by OJK.A(2709) from the startup folder, passing the preference
  /// port as its only argument, formatted invariantly (a port of 5000 becomes "5000"). Launch
  /// failures of the four caught kinds are ignored, so the caller gets no feedback.
  /// </summary>
  public void StartScriptAssistant()
  {
    int scriptAssistantPort = ApplicationPreference.ScriptAssistantPort;
    string path = Path.Combine(System.Windows.Forms.Application.StartupPath, OJK.A(2709));
    ProcessStartInfo processStartInfo = new ProcessStartInfo();
    processStartInfo.CreateNoWindow = false;
    processStartInfo.UseShellExecute = false;
    processStartInfo.FileName = path;
    processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
    processStartInfo.Arguments = scriptAssistantPort.ToString(CultureInfo.InvariantCulture);
    try
    {
      Process.Start(processStartInfo);
    }
    catch (InvalidOperationException)
    {
    }
    catch (ArgumentNullException)
    {
    }
    catch (Win32Exception)
    {
    }
    catch (FileNotFoundException)
    {
    }
  }

  public DelegateCommand CloseAllProjectsCommand
  {
    get
    {
      return new DelegateCommand(new Action(this.CloseAllProjects));
    }
  }

  public DelegateCommand CloseProjectCommand
  {
    get
    {
      return new DelegateCommand(new Action(this.CloseActiveProject));
    }
  }

  public void AcquireHardwareProfile(HardwareProfile profile)
  {
    // Adds without a check; CanAcquireHardwareProfile tests membership through Contains, and
    // ReleaseHardwareProfile's Remove drops only the first matching entry.
    this.acquiredHardwareProfiles.Add(profile);
  }

  public bool CanAcquireHardwareProfile(HardwareProfile profile)
  {
    return !this.acquiredHardwareProfiles.Contains(profile);
  }

  public void ReleaseHardwareProfile(HardwareProfile profile)
  {
    this.acquiredHardwareProfiles.Remove(profile);
  }

  public IDrillConfigurationEditor DrillConfigurationEditor
  {
    get
    {
      return this.drillConfigurationEditor;
    }
    set
    {
      this.drillConfigurationEditor = value;
    }
  }

  public ILaserConfigurationEditor LaserConfigurationEditor
  {
    get
    {
      return this.laserConfigurationEditor;
    }
    set
    {
      this.laserConfigurationEditor = value;
    }
  }

  public IHatchConfigurationEditor HatchConfigurationEditor
  {
    get
    {
      return this.hatchConfigurationEditor;
    }
    set
    {
      this.hatchConfigurationEditor = value;
    }
  }

  public IRasterConfigurationEditor RasterProfileConfigurationEditor
  {
    get
    {
      return this.rasterProfileConfigurationEditor;
    }
    set
    {
      this.rasterProfileConfigurationEditor = value;
    }
  }

  public IPixelEnergyProfileEditor PixelEnergyProfileEditor
  {
    get
    {
      return this.pixelEnergyProfileEditor;
    }
    set
    {
      this.pixelEnergyProfileEditor = value;
    }
  }

  public IHatchProfileConfigurationEditor HatchProfileConfigurationEditor
  {
    get
    {
      return this.hatchProfileConfigurationEditor;
    }
    set
    {
      this.hatchProfileConfigurationEditor = value;
    }
  }

  private void OnUILoaded()
  {
    // Defers CompleteStartup through the dispatcher at Normal priority, so it runs after the
    // loaded handler returns instead of inside it.
    DispatcherHelper.BeginInvokeOnMain(new Action(this.OnUILoadedDeferred), DispatcherPriority.Normal, null);
  }

  private void OnUILoadedDeferred()
  {
    this.CompleteStartup();
  }

  private void OnWindowDrop(DragEventArgs e)
  {
    // The lambda captures the drop event args, which are read later when the queued call runs.
    DispatcherHelper.BeginInvokeOnMain(new Action(() => this.OpenDroppedFiles(e)), DispatcherPriority.Normal, null);
  }

  private void OnDragOver(DragEventArgs e)
  {
    this.UpdateDragDropEffects(e);
  }

  private void OnClosingCommand(CancelEventArgs e)
  {
    this.OnClosing(e);
  }

  private void CloseAllProjects()
  {
    // The result of TryCloseAllProjectEditors is not used here.
    this.ProjectEditorManager.TryCloseAllProjectEditors();
  }

  private void CloseActiveProject()
  {
    this.ProjectEditorManager.ActiveProjectEditor.RequestClose(true);
  }

  /// <summary>
  /// Where the window goes when its stored bounds meet no screen's working area (a screen
  /// removed since): the top left of the primary screen's working area. Null while they meet one.
  /// </summary>
  private static Point? GetFallbackWindowPosition(int left, int top, int width, int height)
  {
    System.Drawing.Rectangle bounds = new System.Drawing.Rectangle(left, top, width, height);
    foreach (System.Windows.Forms.Screen screen in System.Windows.Forms.Screen.AllScreens)
    {
      // Any overlap counts, even a single pixel. For example, bounds at left -1900 with width 200
      // on one screen spanning 0 to 1920 end at -1700 and meet nothing, so the primary screen's
      // top left is returned.
      if (screen.WorkingArea.IntersectsWith(bounds))
        return null;
    }
    System.Drawing.Rectangle area = System.Windows.Forms.Screen.PrimaryScreen.WorkingArea;
    return new Point(area.Left, area.Top);
  }
}
