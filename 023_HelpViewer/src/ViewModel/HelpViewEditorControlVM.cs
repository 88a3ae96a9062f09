using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq.Expressions;
using System.Windows.Forms;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

namespace HelpViewer.ViewModel
{
    /// <summary>
    /// Editor tab that shows one help page in a WebBrowser. The ribbon data and the view come from
    /// the shared service, so all help tabs use the same instances.
    /// </summary>
    internal class HelpViewEditorControlVM : PropertyStoreViewModelBase, IProjectEditor
    {
        /// <summary>
        /// Interface implementation for ScanMaster Designer storage.
        /// </summary>
        private IHelpViewProjectTypeService helpViewProjectTypeService;

        /// <summary>
        /// Holds the ProjectContextMenu.
        /// </summary>
        private List<ProjectContextMenuItem> projectContextMenu;

        #region Properties

        public string Link
        {
            get { return GetFromStore(() => Link); }
            set { SetToStore(() => Link, value); }
        }

        public HelpContentViewModel HelpContentViewModel { get; set; }

        public IProjectTypeManager ProjectTypeManager
        {
            get { return helpViewProjectTypeService; }
        }

        #endregion

        #region Constructors

        public HelpViewEditorControlVM(IHelpViewProjectTypeService helpViewProjectTypeService, HelpContentViewModel helpContentViewModel)
        {
            this.helpViewProjectTypeService = helpViewProjectTypeService;
            this.HelpContentViewModel = helpContentViewModel;
            CreateContextMenus();
        }

        #endregion

        #region IProjectEditor Members

        /// <summary>
        /// Gets the ProjectTypeManager for this IProjectEditor.
        /// </summary>
        IProjectTypeManager IProjectEditor.ProjectTypeManager
        {
            get { return helpViewProjectTypeService; }
        }

        /// <summary>
        /// Notifies the IProjectEditor that it is about to be deselected.
        /// </summary>
        void IProjectEditor.Deselecting()
        {
            // Both selecting and deselecting mark this editor as the active one on the service.
            helpViewProjectTypeService.ActiveHelpViewEditorControlVM = this; //so that hot keys work
            // Saves the current Quick Access Toolbar items so they can be restored when a help tab
            // is selected again.
            helpViewProjectTypeService.RibbonHelpViewManager.QatItems = helpViewProjectTypeService.ApplicationService.RibbonManager.QatItems;
        }

        /// <summary>
        /// Notifies the IProjectEditor that it is selecting.
        /// </summary>
        void IProjectEditor.Selecting()
        {
            helpViewProjectTypeService.ActiveHelpViewEditorControlVM = this; //so that hot keys work
            helpViewProjectTypeService.ApplicationService.RibbonManager.SetQatItems(helpViewProjectTypeService.RibbonHelpViewManager.QatItems);
        }

        /// <summary>
        /// Notifies the IProjectEditor that it is selected.
        /// </summary>
        void IProjectEditor.Selected()
        {
        }

        /// <summary>
        /// Allow the IProjectEditor to request being close before it is closed.
        /// Returns True if it allows (intentionally or unintentionally) closing. otherwise, returns False.
        /// </summary>
        bool IProjectEditor.RequestClose(bool isSelfClosed)
        {
            return CloseEditor();
        }

        public bool RequestClose(bool isSelfClosed, ref ProjectClosingOption dirtyProjectSavingOption)
        {
            return CloseEditor();
        }

        internal event EventHandler EditorClosing;

        /// <summary>
        /// Raises EditorClosing before removing the tab so the content view model stops reusing
        /// this editor. Closing is never refused.
        /// </summary>
        private bool CloseEditor()
        {
            EditorClosing(this, new EventArgs());
            helpViewProjectTypeService.ApplicationService.ProjectEditorManager.RemoveProjectEditor(this);
            return true;
        }

        /// <summary>
        /// Request close project.
        /// </summary>
        public DelegateCommand CloseProjectCommand
        {
            get
            {
                return new DelegateCommand
                           (
                               () => CloseProject()
                           );
            }
        }

        private void CloseProject()
        {
            CloseEditor();
        }

        private void CloseAllProjects()
        {
            helpViewProjectTypeService.ApplicationService.ProjectEditorManager.TryCloseAllProjectEditors();
        }

        /// <summary>
        /// Allow the IProjectEditor to request AutoSave.
        /// </summary>
        void IProjectEditor.RequestAutoSave()
        {
        }

        /// <summary>
        /// Called if the application is crashing and needs to save a backup copy of the IProjectEditor.
        /// </summary>
        void IProjectEditor.SaveProjectOnCrashing(string folderName)
        {
        }

        /// <summary>
        /// Gets the MenuItems that will appear in the context menu for the tab that holds this IProjectEditor or [null].
        /// </summary>
        ToolStripItem[] IProjectEditor.GetTabContextMenuItems()
        {
            return new ToolStripItem[0];
        }

        #endregion

        #region ContextMenu

        /// <summary>
        /// Creates the context menu items of this editor.
        /// </summary>
        private void CreateContextMenus()
        {
            projectContextMenu = new List<ProjectContextMenuItem>();

            projectContextMenu.Add(new ProjectContextMenuItem
            {
                Header = LocalizingResources.HelpView_Close,
                Command = new DelegateCommand(() => { CloseProject(); }),
                IsEnabled = true
            });

            projectContextMenu.Add(new ProjectContextMenuItem
            {
                Header = LocalizingResources.HelpView_CloseAll,
                Command = new DelegateCommand(() => { CloseAllProjects(); }),
                IsEnabled = true
            });
        }

        #endregion

        #region CanExecuteCommand
        /// <summary>
        /// Determine whether the given command can be executed by this IProjectEditor.
        /// </summary>
        public bool CanExecuteCommand(string commandName)
        {
            switch (commandName)
            {
                case "Standard.Copy":
                    return true;

                case "Navigation.Back":
                    // Back and Forward are enabled only when the browser has history in that
                    // direction.
                    return WebBrowser.CanGoBack;

                case "Navigation.Forward":
                    return WebBrowser.CanGoForward;

                default:
                    return false;
            }
        }

        /// <summary>
        /// Executes the given command by this IProjectEditor.
        /// </summary>
        public void DispatchShortcutKeyCommand(string commandName)
        {
            switch (commandName)
            {
                case "Standard.Copy":
                    // The document is reached through dynamic late binding so the browser's own
                    // Copy command copies the current selection.
                    dynamic doc = WebBrowser.Document;
                    doc.ExecCommand("Copy", false, null);
                    break;

                case "Navigation.Back":
                    WebBrowser.GoBack();
                    break;

                case "Navigation.Forward":
                    WebBrowser.GoForward();
                    break;
            }
        }
        #endregion

        #region IRibbonProjectEditor Members

        public ObservableCollection<RibbonTabData> RibbonTabDataCollection
        {
            get { return helpViewProjectTypeService.RibbonHelpViewManager.RibbonTabDataCollection; }
        }

        public ObservableCollection<ContextualRibbonTabGroupData> ContextualRibbonTabGroupDataCollection
        {
            get { return helpViewProjectTypeService.RibbonHelpViewManager.ContextualRibbonTabGroupDataCollection; }
        }
        #endregion

        #region IView Members

        public System.Windows.FrameworkElement View
        {
            get
            {
                // The view is one shared control, so its DataContext is pointed at whichever
                // editor asks for it.
                helpViewProjectTypeService.View.DataContext = this;
                return helpViewProjectTypeService.View;
            }
        }

        public void NavigateToScriptError(string scriptChunkName, int lineNumber)
        {
            return;
        }

        public void HighlightScriptError(string scriptChunkName, int lineNumber)
        {
            return;
        }

        /// <summary>
        /// Gets the context menu items for this project tree node.
        /// </summary>
        public IList<ProjectContextMenuItem> ContextMenuItems
        {
            get { return projectContextMenu; }
        }

        public string ProjectName
        {
            get { return GetFromStore(() => ProjectName); }
            set { SetToStore<string>(() => ProjectName, value); }
        }

        public string SelectedDeviceUniqueName { get; set; }

        public System.Windows.Controls.WebBrowser WebBrowser
        {
            get
            {
                return GetFromStore(() => WebBrowser);
            }

            set
            {
                SetToStore(() => WebBrowser, value);
            }
        }
        #endregion
    }
}
