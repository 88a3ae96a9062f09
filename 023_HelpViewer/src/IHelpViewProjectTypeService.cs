/*
 * Defines a project-type manager for help-view projects that exposes its preference, ribbon
 * manager, the currently active editor view model and a root view, and lets callers query and run
 * commands by name.
 */
using ScanMasterDesigner.Framework;
using System.Windows;

namespace HelpViewer
{
    /// <summary>
    /// Service for handling Help View projects of VS.
    /// </summary>
    internal interface IHelpViewProjectTypeService : IProjectTypeManager
    {
        HelpViewProjectTypePreference HelpViewProjectTypePreference { get; }

        RibbonHelpViewManager RibbonHelpViewManager { get; }

        ViewModel.HelpViewEditorControlVM ActiveHelpViewEditorControlVM { get; set; }

        bool CanExecuteCommand(string commandName);

        void ExecuteCommand(string commandName);

        FrameworkElement View { get; }
    }
}
