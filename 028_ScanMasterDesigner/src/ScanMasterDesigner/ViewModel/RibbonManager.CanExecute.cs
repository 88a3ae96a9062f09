namespace ScanMasterDesigner.ViewModel {

partial class RibbonManager {

	/// <summary>
	/// Whether a ribbon button or shortcut may run. The application's own commands (those that
	/// ExecuteToolItemCommand handles) always may; any other name is asked of the active editor, and without an editor it may not.
	/// </summary>
	bool CanExecuteCommand(object command) {
		string commandName = command as string;
		switch (commandName) {
			case "NewProjectCommand":
			case "OpenCommand":
			case "SaveLayoutCommand":
			case "HelpCommand":
			case "ShowPreferencesButtonData":
			case "AboutCommand":
			case "LicenseCommand":
			case "LogoutCommand":
			case "ChangePasswordCommand":
				return true;
			default:
				return ApplicationService.ProjectEditorManager.ActiveProjectEditor != null && ApplicationService.ProjectEditorManager.ActiveProjectEditor.CanExecuteCommand(commandName);
		}
	}
}
}
