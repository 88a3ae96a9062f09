/*
 * Obsolete contract for a named preference page that refreshes, updates and validates.
 */
using System;

namespace A;

[Obsolete]
internal interface IPreferencePage
{
	string CategoryName { get; set; }

	string ItemName { get; set; }

	void UpdateUI();

	void UpdatePreferences();

	bool ValidatePreferences();
}
