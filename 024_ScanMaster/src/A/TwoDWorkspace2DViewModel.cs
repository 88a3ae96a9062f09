/*
 * Keeps the view model of a 2D scan-project workspace, and the constructor builds a fixed set of
 * tool-window view models and a Scan2DProjectUIManager view bound to this instance. Setting
 * ActiveScanProjectVM hands the new project to most tool windows and activates it with the current
 * repeat-marking flag. Loading the UI restores the AvalonDock layout from the project-type
 * preference, matching saved panes to tool windows by ContentId, and each preference save writes
 * the live layout back. TwoDScanProjectService and DockingManager must both be set before the UI
 * loads or the preferences save, since both paths dereference them.
 */
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Windows;
using Xceed.Wpf.AvalonDock;
using Xceed.Wpf.AvalonDock.Layout.Serialization;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMasterDesigner.Framework.UsersAndGroups;

namespace A
{
    internal class TwoDWorkspace2DViewModel : PropertyStoreViewModelBase
    {
        /// <summary>
        /// Dereferenced by LoadLayout, OnPreferenceSaving and the property setter; it stays null
        /// until TwoDScanProjectService is assigned.
        /// </summary>
        private ITwoDScanProjectService projectService;
        /// <summary>
        /// Set after the first restore from preferences, so the saved layout is applied once per
        /// instance; later loads reapply it only when UserManager.UserChanged is set.
        /// </summary>
        private bool layoutLoaded;
        /// <summary>
        /// Copied into each project as it becomes active; the constructor starts it at true.
        /// </summary>
        private bool isRepeatMarking;

        private DockingManager dockingManager;
        private FrameworkElement view;
        internal ITwoDScanProjectService TwoDScanProjectService
        {
            get
            {
                return this.projectService;
            }
            set
            {
                this.projectService = value;
                // Subscribing here makes every preference save capture the current docking layout;
                // assigning null throws at this line.
                this.projectService.ApplicationService.ApplicationPreference.Saving += new EventHandler(this.OnPreferenceSaving);
            }
        }
        public TwoDScanProjectEditorVM ActiveScanProjectVM
        {
            get
            {
                return base.GetFromStore<TwoDScanProjectEditorVM>(() => this.ActiveScanProjectVM);
            }
            set
            {
                if (base.SetToStore<TwoDScanProjectEditorVM>(() => this.ActiveScanProjectVM, value))
                {
                    // Runs only when SetToStore returns true; otherwise the tool windows keep
                    // their current project.
                    this.OnActiveScanProjectChanged(value);
                }
            }
        }
        public ObservableCollection<ToolWindowVM> ToolWindows
        {
            get
            {
                return base.GetFromStore<ObservableCollection<ToolWindowVM>>(() => this.ToolWindows);
            }
            private set
            {
                base.SetToStore<ObservableCollection<ToolWindowVM>>(() => this.ToolWindows, value);
            }
        }
        public DelegateCommand UILoadCommand
        {
            get
            {
                // Each read returns a new command that runs OnUILoad and so LoadLayout.
                return new DelegateCommand(new Action(this.OnUILoad));
            }
        }
        /// <summary>
        /// Raises no change notification, so a new value reaches only projects activated after it
        /// is set.
        /// </summary>
        public bool IsRepeatMarking
        {
            get
            {
                return isRepeatMarking;
            }
            set
            {
                isRepeatMarking = value;
            }
        }
        /// <summary>
        /// LoadLayout and OnPreferenceSaving build their layout serializers on this manager, so it
        /// must be assigned before either runs.
        /// </summary>
        public DockingManager DockingManager
        {
            get
            {
                return dockingManager;
            }
            set
            {
                dockingManager = value;
            }
        }
        public FrameworkElement View
        {
            get
            {
                return view;
            }
            set
            {
                view = value;
            }
        }
        public TwoDWorkspace2DViewModel()
        {
            // The tool windows exist before the view gets its DataContext, so ToolWindows is
            // already filled when the view's bindings first read it.
            this.CreateToolWindows();
            this.View = new global::ScanMaster.View.Scan2DProjectUIManager();
            this.View.DataContext = this;
            this.isRepeatMarking = true;
        }
        /// <summary>
        /// A null project is passed on too, which clears the tool windows' project, and only a
        /// non-null one is activated. DevicesToolWindowVM and ScriptHelpToolWindowVM get no project
        /// here; LoadLayout hands them the project service instead.
        /// </summary>
        private void OnActiveScanProjectChanged(TwoDScanProjectEditorVM scanProject)
        {
            // Each tool window lookup uses GetToolWindow, which returns null for a type not in ToolWindows.
            // Every type used here must therefore be created in CreateToolWindows, or this line
            // throws.
            this.GetToolWindow<PropertiesToolWindowVM>().ScanProjectVM = scanProject;
            this.GetToolWindow<OutputToolWindowVM>().ScanProjectVM = scanProject;
            this.GetToolWindow<ShapeTreeViewToolWindowVM>().ScanProjectVM = scanProject;
            this.GetToolWindow<LaserPropertiesToolWindowVM>().ScanProjectVM = scanProject;
            this.GetToolWindow<ShapeTreeToolWindowVM>().ScanProjectVM = scanProject;
            this.GetToolWindow<ScanMasterDesigner.Modules.GraphicsPreview.ViewModels.LayersPropertiesVM>().ScanProjectVM = scanProject;
            this.GetToolWindow<EngravingSectionLaserPropertiesVM>().ScanProjectVM = scanProject;
            this.GetToolWindow<DTJ>().ScanProjectVM = scanProject;
            this.GetToolWindow<XSJ>().ScanProjectVM = scanProject;
            this.GetToolWindow<GTJ>().ScanProjectVM = scanProject;
            this.GetToolWindow<global::ScanMaster.ViewModel.ProjectExplorerViewModel>().ScanProjectVM = scanProject;
            this.GetToolWindow<MSJ>().ScanProjectVM = scanProject;
            // The collection instance is unchanged, so this raise is what makes bindings on
            // ToolWindows re-read after their items switched project.
            base.RaisePropertyChanged<ObservableCollection<ToolWindowVM>>(() => this.ToolWindows);
            if (scanProject != null)
            {
                // The flag is copied before OnProjectActivated so it is in place when activation
                // runs.
                scanProject.IsRepeatMarking = this.IsRepeatMarking;
                scanProject.OnProjectActivated();
            }
        }
        /// <summary>
        /// Adds fourteen windows, one per type. GetToolWindow returns the first of a type, and
        /// layout restore matches these instances by ContentId, so a window not added here is
        /// neither found nor docked.
        /// </summary>
        private void CreateToolWindows()
        {
            this.ToolWindows = new ObservableCollection<ToolWindowVM>();
            this.ToolWindows.Add(new PropertiesToolWindowVM());
            this.ToolWindows.Add(new ShapeTreeViewToolWindowVM());
            this.ToolWindows.Add(new DevicesToolWindowVM());
            this.ToolWindows.Add(new LaserPropertiesToolWindowVM());
            this.ToolWindows.Add(new OutputToolWindowVM());
            this.ToolWindows.Add(new ScriptHelpToolWindowVM());
            this.ToolWindows.Add(new ShapeTreeToolWindowVM());
            this.ToolWindows.Add(new ScanMasterDesigner.Modules.GraphicsPreview.ViewModels.LayersPropertiesVM());
            this.ToolWindows.Add(new EngravingSectionLaserPropertiesVM());
            this.ToolWindows.Add(new global::ScanMaster.ViewModel.ProjectExplorerViewModel());
            this.ToolWindows.Add(new XSJ());
            this.ToolWindows.Add(new MSJ());
            this.ToolWindows.Add(new DTJ());
            this.ToolWindows.Add(new GTJ());
        }
        private void LoadLayout()
        {
            // The first branch covers the first load when a layout is saved. After that, or when
            // none is saved, the XML is applied again only after a user change. Example: a second
            // UI load with no user change deserializes nothing and only runs the two calls at the
            // end.
            if (!this.layoutLoaded && !string.IsNullOrEmpty(this.projectService.ProjectTypePreference.DockLayoutSettings))
            {
                XmlLayoutSerializer xmlLayoutSerializer = new XmlLayoutSerializer(this.DockingManager);
                xmlLayoutSerializer.LayoutSerializationCallback += new EventHandler<LayoutSerializationCallbackEventArgs>(this.OnLayoutSerialization);
                StringReader textReader = new StringReader(DockControlUtil.DeleteLayoutDocumentNodes(this.projectService.ProjectTypePreference.DockLayoutSettings));
                xmlLayoutSerializer.Deserialize(textReader);
                this.layoutLoaded = true;
            }
            else if (UserManager.UserChanged)
            {
                if (!string.IsNullOrEmpty(this.projectService.ProjectTypePreference.DockLayoutSettings))
                {
                    XmlLayoutSerializer xmlLayoutSerializer2 = new XmlLayoutSerializer(this.DockingManager);
                    xmlLayoutSerializer2.LayoutSerializationCallback += new EventHandler<LayoutSerializationCallbackEventArgs>(this.OnUserLayoutSerialization);
                    StringReader textReader2 = new StringReader(DockControlUtil.DeleteLayoutDocumentNodes(this.projectService.ProjectTypePreference.DockLayoutSettings));
                    xmlLayoutSerializer2.Deserialize(textReader2);
                    // Cleared only when a layout was applied; with no saved layout the flag stays
                    // set.
                    UserManager.UserChanged = false;
                }
            }
            // Runs on every load, whichever branch ran, and throws if either tool window type is
            // absent from ToolWindows.
            this.GetToolWindow<ScriptHelpToolWindowVM>().LoadScriptHelpView(this.projectService);
            this.GetToolWindow<DevicesToolWindowVM>().WE(this.projectService);
        }
        /// <summary>
        /// OfType also matches subclasses of T, so the first window of T or a derived type is
        /// returned, or null when none exists.
        /// </summary>
        public T GetToolWindow<T>() where T : ToolWindowVM
        {
            return this.ToolWindows.OfType<T>().FirstOrDefault<T>();
        }
        private void OnPreferenceSaving(object sender, EventArgs e)
        {
            // InvariantCulture keeps the layout XML independent of the user's locale; the result
            // replaces the string LoadLayout deserializes next time.
            StringWriter writer = new StringWriter(CultureInfo.InvariantCulture);
            new XmlLayoutSerializer(this.DockingManager).Serialize(writer);
            this.projectService.ProjectTypePreference.DockLayoutSettings = writer.ToString();
        }
        private void OnUILoad()
        {
            this.LoadLayout();
        }
        private void OnLayoutSerialization(object sender, LayoutSerializationCallbackEventArgs e)
        {
            // Called for each pane in the saved XML. The cast requires every ToolWindowVM to be a
            // DockAreaVM, or it throws InvalidCastException.
            foreach (ToolWindowVM toolWindow in this.ToolWindows)
            {
                if (e.Model.ContentId == ((DockAreaVM)toolWindow).ContentId)
                {
                    e.Content = toolWindow;
                    break;
                }
            }
            // A saved pane whose ContentId matches no tool window is closed, so panes for windows
            // not created here drop out of the layout.
            if (e.Content == null)
            {
                e.Model.Close();
            }
        }
        private void OnUserLayoutSerialization(object sender, LayoutSerializationCallbackEventArgs e)
        {
            // Same matching as OnLayoutSerialization, used for the restore after a user change.
            foreach (ToolWindowVM toolWindow in this.ToolWindows)
            {
                if (e.Model.ContentId == ((DockAreaVM)toolWindow).ContentId)
                {
                    e.Content = toolWindow;
                    break;
                }
            }
            if (e.Content == null)
            {
                e.Model.Close();
            }
        }
    }
}
