/*
 * Describes the keeper of all open project editors. It holds the observable ProjectEditors list
 * and the active editor, adds and removes editors, and opens files by name, by prompt-free
 * overload, or from command-line arguments. It can also try to close all editors or all but the
 * active one. Name helpers produce names for new projects.
 */
using System.Collections.ObjectModel;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Manages the opened project editors.
/// </summary>
public interface IProjectEditorManager
{
	IProjectEditor ActiveProjectEditor { get; set; }

	void OpenFile(string fileName);

	/// <summary>
	/// This overload takes no file name, unlike the one above it.
	/// </summary>
	void OpenFile();

	bool OpenReopenFile(string fileName);

	/// <summary>
	/// The bool return lets a caller stop, for example an application close, when not every editor
	/// could be closed.
	/// </summary>
	bool TryCloseAllProjectEditors();

	bool TryCloseAllProjectEditorsButActive();

	ObservableCollection<IProjectEditor> ProjectEditors { get; }

	void SaveAllOpenedFilesOnCrashing(string savingFolder);

	void AddNewProjectEditor(IProjectEditor projectEditor);

	void RemoveProjectEditor(IProjectEditor projectEditor);

	void OnProjectNameChanged(IProjectEditor projectEditor);

	void OpenCommandLineArgFiles(string[] commandLineArgs);

	string GetNameForNewProject();

	string GetNextAvailableProjectName(string prefix);

	string SelectedDeviceUniqueName { get; set; }
}
