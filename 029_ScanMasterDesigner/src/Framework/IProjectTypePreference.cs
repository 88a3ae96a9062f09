/*
 * Describes one project type's preferences. They are saved to and loaded from XML strings per
 * PreferenceType, can be validated, and are tied to an ApplicationPreferenceChanged event.
 */
using System;

namespace ScanMasterDesigner.Framework;

/// <summary>
/// Preferences of one project type.
/// </summary>
public interface IProjectTypePreference
{
	event EventHandler<ApplicationPreferenceChangedEventArgs> ApplicationPreferenceChanged;

	string SaveToXml(PreferenceType preferenceType);

	void LoadFromXml(string xmlCode, PreferenceType preferenceType);

	string ProjectTypeName { get; }

	void ValidatePreferences();
}
