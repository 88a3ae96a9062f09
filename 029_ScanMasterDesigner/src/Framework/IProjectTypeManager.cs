/*
 * Describes one kind of project. It gets the application service assigned, is initialized with
 * parameters, lists the file extensions it can open, and opens, recovers or duplicates projects.
 * It also exposes new-project commands, preferences and their editors, shortcuts, and which laser
 * types and hardware its projects use.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using ScanMasterDesigner.Framework.Hardware;
using ScanMasterDesigner.Framework.Wpf.Controls.Ribbon;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Manages one type of project.
/// </summary>
public interface IProjectTypeManager
{
	/// <summary>
	/// Settable, so the manager receives the application service from outside instead of creating
	/// it.
	/// </summary>
	IApplicationService ApplicationService { get; set; }

	string ProjectTypeName { get; }

	void Initialize(ProjectTypeManagerInitializeParameters initializeParameters);

	IEnumerable<ProjectFileExtensionInfo> OpeningSupportedFileExtensions { get; }

	/// <summary>
	/// Returns a ProjectFileOpenStatus, which separates Failed, NotSupported and Cancelled outcomes
	/// without an exception.
	/// </summary>
	ProjectFileOpenStatus TryOpenProject(string fileName);

	ProjectFileOpenStatus TryRecoverProject(string fileName, RecoveryOption recoveryOption);

	IProjectEditor DuplicateProject(IProjectEditor sourceProject);

	void ProjectEditorActivating();

	IList<RibbonMenuItemData> NewProjectCommands { get; }

	IProjectTypePreference ProjectTypePreference { get; }

	IEnumerable<IProjectTypePreferenceEditor> ProjectTypePreferenceEditors { get; }

	Collection<string> GetLaserTypesInUse();

	/// <summary>
	/// Returns identities, not profiles; IApplicationService.GetHardwareProfile turns an identity
	/// into a profile.
	/// </summary>
	Collection<HardwareProfileIdentity> GetHardwareInUse();

	IEnumerable<ShortcutKey> UIShortcutCommands { get; }

	void UpdateUIStyle();

	Image GetProjectThumbnail(string fileName, int width, int height);

	void OnApplicationLoaded();

	void UpdateCamera();
}
