/*
 * Event data holding preference values as a string map plus an exception, both stored exactly as
 * passed, null included.
 */
using System;
using System.Collections.Generic;
namespace A;

internal class PreferencesEventArgs : EventArgs
{
	internal Dictionary<string, string> values;

	internal Exception error;

	public Dictionary<string, string> Values => values;

	public Exception Error => error;

	internal PreferencesEventArgs(Dictionary<string, string> values, Exception error)
	{
		this.values = values;
		this.error = error;
	}
}
