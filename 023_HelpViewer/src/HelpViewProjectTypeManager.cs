using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;
using HelpViewer.View;
using HelpViewer.ViewModel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Collections.ObjectModel;
using System.Reflection;
using System.Windows;

[assembly: ProjectTypeManager(typeof(HelpViewer.HelpViewProjectTypeManager))]

namespace HelpViewer
{
    /// <summary>
    /// Help Content manager class to implement interface IProjectTypeManager
    /// </summary>
    internal class HelpViewProjectTypeManager :
        IProjectTypeManager, IHelpViewProjectTypeService, IDisposable
    {
        /// <summary>
        /// Static object to provide Help Content project type name.
        /// </summary>
        private static string helpViewProjectTypeName = "HelpView";

        /// <summary>
        /// Help Viewer application service
        /// </summary>
        private IApplicationService applicationService;

        /// <summary>
        /// Help Content preference
        /// </summary>
        private HelpViewProjectTypePreference preference;

        /// <summary>
        /// view model for .help view
        /// </summary>
        private HelpContentViewModel helpContentViewModel;

        /// <summary>
        /// Indicates whether the manager has been disposed
        /// </summary>
        private bool isDisposed;

        /// <summary>
        /// Gets or sets the View of help content project type manager
        /// </summary>
        public FrameworkElement View { get; set; }

        /// <summary>
        /// Gets or sets the Help Content ribbon view manager.
        /// </summary>
        public RibbonHelpViewManager RibbonHelpViewManager { get; set; }

        /// <summary>
        /// Get or set application helper
        /// </summary>
        public IApplicationService ApplicationService
        {
            // Returns whatever the last assignment stored; null until the host sets it.
            get
            {
                return this.applicationService;
            }

            set
            {
                // The value must not be null, because the next line dereferences it at once. Each
                // assignment adds one more Saving subscription, so assigning twice runs the
                // handler twice per save.
                this.applicationService = value;
                this.applicationService.ApplicationPreference.Saving +=
                    new EventHandler(this.ApplicationPreference_Saving);
            }
        }

        /// <summary>
        /// Gets the Help Content project type name.
        /// </summary>
        public string ProjectTypeName
        {
            get
            {
                // This static name is the key that identifies this project type to the host, so
                // all instances report the same value.
                return helpViewProjectTypeName;
            }
        }

        /// <summary>
        /// Gets the allowable file types that may be opened through the main application
        /// </summary>
        public IEnumerable<ProjectFileExtensionInfo> OpeningSupportedFileExtensions
        {
            get
            {
                // An empty list means the main application routes no files to this project type,
                // which matches the open and recover methods refusing every file.
                return new ProjectFileExtensionInfo[] { };
            }
        }

        /// <summary>
        /// Gets or sets the HelpViewProjectTypePreference.
        /// </summary>
        public HelpViewProjectTypePreference HelpViewProjectTypePreference
        {
            get
            {
                return this.preference;
            }

            set
            {
                this.preference = value;
            }
        }

        /// <summary>
        /// Gets or sets the active Help View EditorControlVM
        /// </summary>
        public HelpViewEditorControlVM ActiveHelpViewEditorControlVM { get; set; }

        /// <summary>
        /// Application preference saving event handler
        /// </summary>
        /// <param name="sender">The caller</param>
        /// <param name="e">Event args</param>
        private void ApplicationPreference_Saving(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Get Help Content view
        /// </summary>
        /// <param name="chmFilePath">chm file to be displayed</param>
        /// <param name="contentRootPath">root paths that containing content for .chm file</param>
        /// <returns>Return IView Help Content view</returns>
        private IView GetHelpContentTreeView(string chmFilePath, string[] contentRootPath)
        {
            // The view model is built only on the first call. Later calls return that same
            // instance and ignore their path arguments.
            if (this.helpContentViewModel == null)
            {
                this.helpContentViewModel = new HelpContentViewModel(this, chmFilePath, contentRootPath);
            }
            
            return this.helpContentViewModel;
        }

        /// <summary>
        /// The initialization of Help Content project type manager
        /// </summary>
        public HelpViewProjectTypeManager()
        {
            // Initialize the preference
            this.preference = new HelpViewProjectTypePreference();

            // Initialize Help Content ribbon view manager
            this.RibbonHelpViewManager = new RibbonHelpViewManager();

            // Initialize the Help View project UI
            this.View = new HelpViewProjectUI();
        }

        /// <summary>
        /// Help Content project type manager initialization
        /// </summary>
        /// <param name="initializeParams">Project type manager intialization params</param>
        public void Initialize(ProjectTypeManagerInitializeParameters initializeParams)
        {
            //// Register the service to provide the document view model for the application to show
            MethodInfo serviceMethod = this.GetType().GetMethod("GetHelpContentView", BindingFlags.Instance | BindingFlags.NonPublic);
            // The target is looked up by name through reflection. Renaming the method makes
            // GetMethod return null instead of causing a compile error.
            ServiceInstance service = new ServiceInstance("HelpView.GetHelpContentView",
                serviceMethod,
                this,
                new Type[] { typeof(string), typeof(string) });
            // ApplicationService must be assigned before Initialize runs, or this line throws a
            // NullReferenceException.
            this.applicationService.ServiceCatalog.AddService(service);

            //// Register the service to provide the document tree to application
            serviceMethod = this.GetType().GetMethod("GetHelpContentTreeView", BindingFlags.Instance | BindingFlags.NonPublic);
            // GetHelpContentTreeView is private and is reached only through this catalog entry, so
            // its name must stay in step with this string.
            service = new ServiceInstance("HelpView.GetHelpContentTreeView",
                serviceMethod,
                this,
                new Type[] { typeof(string), typeof(string[]) });
            this.applicationService.ServiceCatalog.AddService(service);

            // Initialize ribbon view manager right now
            this.RibbonHelpViewManager.Initialize(this);
        }

        /// <summary>
        /// Try to open a Help Content project file.
        /// </summary>
        /// <param name="fileName">Project File Name</param>
        /// <returns>ProjectFileOpenStatus</returns>
        public ProjectFileOpenStatus TryOpenProject(string fileName)
        {
            // Always refuses, so no project of this type is ever opened from a file.
            return ProjectFileOpenStatus.NotSupported;
        }

        /// <summary>
        /// Tries to recover a file.
        /// </summary>
        /// <param name="fileName">The file name</param>
        /// <param name="option">A recovery option</param>
        /// <returns>The output status</returns>
        public ProjectFileOpenStatus TryRecoverProject(string fileName, RecoveryOption option)
        {
            // Recovery is refused for the same reason as opening.
            return ProjectFileOpenStatus.NotSupported;
        }

        /// <summary>
        /// Get the duplicated project editor of source project.
        /// </summary>
        /// <param name="sourceProject">The source project</param>
        /// <returns>Return the duplicated project editor</returns>
        public IProjectEditor DuplicateProject(IProjectEditor sourceProject)
        {
            //// Not support duplicating
            return null;
        }

        /// <summary>
        /// Gets new commands list
        /// Commands in menu "New" list
        /// </summary>
        public IList<RibbonMenuItemData> NewProjectCommands
        {
            get
            {
                //// Help viewer does not support adding new project
                return new List<RibbonMenuItemData>();
            }
        }

        /// <summary>
        /// Gets the Help Content project type preference which derived from the IProjectTypePreference interface.
        /// </summary>
        public IProjectTypePreference ProjectTypePreference
        {
            get
            {
                return this.preference;
            }
        }

        /// <summary>
        /// Gets the Help Content project type manager's preference editors.
        /// </summary>
        public IEnumerable<IProjectTypePreferenceEditor> ProjectTypePreferenceEditors
        {
            get
            {
                return new IProjectTypePreferenceEditor[] { };
            }
        }

        /// <summary>
        /// This method is called on an active project editor changed.
        /// </summary>
        void IProjectTypeManager.ProjectEditorActivating()
        {
        }

        /// <summary>
        /// Get the laser types documents used.
        /// </summary>
        /// <returns>An order lists of laser types used in the document</returns>
        Collection<string> IProjectTypeManager.GetLaserTypesInUse()
        {
            // Returns null, not an empty collection, so callers must check for null before
            // enumerating.
            return null;
        }

        /// <summary>
        /// Gets an order lists of project type shortcut key commands.
        /// </summary>
        IEnumerable<ShortcutKey> IProjectTypeManager.UIShortcutCommands
        {
            get
            {
                // A new empty list is built on each read, so the host gets no shortcuts registered
                // by this type.
                return new List<ShortcutKey>();
            }
        }

        /// <summary>
        /// Notify the system to update the UI
        /// </summary>
        void IProjectTypeManager.UpdateUIStyle()
        {
        }

        /// <summary>
        /// Get project thumbnail image
        /// </summary>
        /// <param name="fileName">The .Help file</param>
        /// <param name="width">The width of image required</param>
        /// <param name="height">The height of image required</param>
        /// <returns>Image</returns>
        public Image GetProjectThumbnail(string fileName, int width, int height)
        {
            //// Return null since Document project type doesn't have project thumbnail image.
            return null;
        }

        /// <summary>
        /// Get all hardware in use
        /// </summary>
        /// <returns>Hardware profile identity lists in use</returns>
        public Collection<HardwareProfileIdentity> GetHardwareInUse()
        {
            // Returns a new empty collection rather than null, so callers can enumerate it
            // directly.
            Collection<HardwareProfileIdentity> hardwareProfileIdentitys =
                new Collection<HardwareProfileIdentity>();
            return hardwareProfileIdentitys;
        }

        /// <summary>
        /// Determine the commands state: enable or disable
        /// </summary>
        /// <param name="commandName">CommandName.</param>
        /// <returns>Command state</returns>
        public bool CanExecuteCommand(string commandName)
        {
            // Reports false while no editor is active; the short-circuit keeps the null editor
            // from being called.
            return this.ActiveHelpViewEditorControlVM != null && this.ActiveHelpViewEditorControlVM.CanExecuteCommand(commandName);
        }

        /// <summary>
        /// Execute the specified command
        /// </summary>
        /// <param name="commandName">The command name</param>
        public void ExecuteCommand(string commandName)
        {
            if (this.ActiveHelpViewEditorControlVM != null)
            {
                // With no active editor the command is dropped without any error.
                this.ActiveHelpViewEditorControlVM.DispatchShortcutKeyCommand(commandName);
            }
        }

        /// <summary>
        /// This method is called when the main application has loaded completely.
        /// </summary>
        public void OnApplicationLoaded()
        {
            //// Do nothing right now
        }

        /// <summary>
        /// This method is called when camera is updated
        /// </summary>
        public void UpdateCamera()
        {
            //// Do nothing right now
        }

        /// <summary>
        /// IDisposable pattern for public interface
        /// </summary>
        public void Dispose()
        {
            // Call GC Suppress to prevent finalization
            this.Dispose(true);
            // Finalization is suppressed only after Dispose(true) has finished, so the finalizer
            // never runs a second pass.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// IDisposable for protected interface
        /// </summary>
        /// <param name="disposing">Indicate whether the Help Content project type manager managed resources are to be released</param>
        private void Dispose(bool disposing)
        {
            // No resources are held, so both the disposing and the finalizer paths do nothing
            // here.
            if (!this.isDisposed)
            {
                // This has no managed resource to dispose
            }

            // The flag is set on every call, which makes repeated Dispose calls harmless.
            this.isDisposed = true;
        }

        /// <summary>
        /// Finalize will use to dispose unmanaged resources if user does not call Dispose manually
        /// </summary>
        ~HelpViewProjectTypeManager()
        {
            // Passes false because other managed objects may already be finalized when this runs.
            this.Dispose(false);
        }
    }
}
