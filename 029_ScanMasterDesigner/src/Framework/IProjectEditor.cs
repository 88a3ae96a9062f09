/*
 * Describes one open project as the shell sees it. Selecting, Selected and Deselecting mark
 * activation changes, and RequestClose lets the editor refuse or agree to close. The editor also
 * supplies its ribbon tabs, contextual groups, context menu items and the WPF view to host.
 * Shortcut commands arrive as strings through DispatchShortcutKeyCommand, with CanExecuteCommand
 * as the matching query.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Editor of one opened project.
/// </summary>
public interface IProjectEditor
{
	string ProjectName { get; }

	IProjectTypeManager ProjectTypeManager { get; }

	void Selecting();

	void Selected();

	void Deselecting();

	bool RequestClose(bool isSelfClosed);

	/// <summary>
	/// The ref ProjectClosingOption lets an implementation both read the caller's choice and
	/// replace it. The same variable can therefore be passed to several editors in turn.
	/// </summary>
	bool RequestClose(bool isSelfClosed, ref ProjectClosingOption dirtyProjectSavingOption);

	void RequestAutoSave();

	/// <summary>
	/// Takes a folder path, unlike RequestAutoSave, so the caller picks where crash copies go.
	/// </summary>
	void SaveProjectOnCrashing(string savingFolder);

	System.Windows.Forms.ToolStripItem[] GetTabContextMenuItems();

	void DispatchShortcutKeyCommand(string command);

	bool CanExecuteCommand(string command);

	ObservableCollection<RibbonTabData> RibbonTabDataCollection { get; }

	ObservableCollection<ContextualRibbonTabGroupData> ContextualRibbonTabGroupDataCollection { get; }

	FrameworkElement View { get; }

	void NavigateToScriptError(string chunkName, int lineNumber);

	void HighlightScriptError(string scriptName, int lineNumber);

	IList<ProjectContextMenuItem> ContextMenuItems { get; }

	DelegateCommand CloseProjectCommand { get; }

	string SelectedDeviceUniqueName { get; set; }
}
