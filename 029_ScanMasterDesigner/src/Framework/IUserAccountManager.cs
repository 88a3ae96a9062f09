namespace ScanMasterDesigner.Framework;

/// <summary>
/// Manages the logged on user.
/// </summary>
public interface IUserAccountManager
{
	void TryToLogOffUser();

	/// <summary>
	/// When the flag is set, tries automatic log on before asking the user.
	/// </summary>
	bool TryToLogOnUser(bool lookForAutomaticLogOn);

	bool IsLoggedOff { get; set; }

	bool IsLogOnEnabled { get; }
}
