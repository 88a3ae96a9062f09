using System;
using Ixtador.Framework;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Service used while editing the preferences of a project type.
/// </summary>
public interface IProjectTypePreferenceEditingService
{
	event EventHandler<ApplicationPreferenceChangedEventArgs> ApplicationPreferenceChanged;

	Unit DefaultUnit { get; }

	/// <summary>
	/// Raises ApplicationPreferenceChanged with the property name and new value.
	/// </summary>
	void OnApplicationPreferenceChanged(string changedPropertyName, object propertyValue);
}
