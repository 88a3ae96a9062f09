using System.Windows;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Editor of a project type preference page.
/// </summary>
public interface IProjectTypePreferenceEditor
{
	/// <summary>
	/// ValidateValues must return true before CommitValues is called.
	/// </summary>
	bool ValidateValues();

	void CommitValues();

	string CategoryName { get; }

	string ItemName { get; }

	DataTemplate Template { get; }
}
