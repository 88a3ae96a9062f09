/*
 * Carries the name and the new value of a changed project setting; receivers match the name as a
 * string and cast the value themselves.
 */
using System;

namespace A;

internal class ProjectSettingChangedEventArgs : EventArgs
{
	private string changedPropertyName;

	private object changedProperty;

	public string ChangedPropertyName
	{
		get
		{
			try
			{
				return changedPropertyName;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	/// <summary>
	/// Typed as object; for "DefaultUnit" the polygon settings view model casts it to Unit.
	/// </summary>
	public object ChangedProperty
	{
		get
		{
			try
			{
				return changedProperty;
			}
			catch (Exception ex)
			{
				_ = ex;
				throw;
			}
		}
	}

	public ProjectSettingChangedEventArgs(string changedPropertyName, object changedProperty)
	{
		this.changedPropertyName = changedPropertyName;
		this.changedProperty = changedProperty;
	}
}
