/*
 * Presents users' job files as a preference page around a UserJobFileEditor control that holds the
 * edits. IsDirty forwards to that editor. CommitValues saves and reloads user data only when the
 * editor is dirty. Template builds a WPF view whose data context is this object, through
 * ViewModel. Every member passes its locals to an OKK method on exception and then rethrows.
 */
using ScanMasterDesigner;
using ScanMasterDesigner.ApplicationPreferenceControls.View;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.UsersAndGroups;
using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Forms;
using Control = System.Windows.Forms.Control;

namespace A;

internal class UserFilesPreferenceEditor : IProjectTypePreferenceEditor
{
	/// <summary>
	/// Hidden from the debugger and assigned only by the constructors, through the private setter.
	/// </summary>
	[DebuggerBrowsable(DebuggerBrowsableState.Never)]
	private UserJobFileEditor userJobFileEditor;

	public UserJobFileEditor UserJobFileEditor
	{
		get
		{
			try
			{
				return userJobFileEditor;
			}
			catch (Exception ex)
			{
				OKK.A(ex, this);
				throw;
			}
		}
		private set
		{
			try
			{
				userJobFileEditor = value;
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, value);
				throw;
			}
		}
	}

	public bool IsDirty
	{
		get
		{
			bool result = default(bool);
			try
			{
				result = UserJobFileEditor.IsDirty;
				return result;
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// Passes the data to the editor that either constructor already created.
	/// </summary>
	internal void Initialize(UserAndRoleData userAndRoleData)
	{
		try
		{
			UserJobFileEditor.Initialize(userAndRoleData);
		}
		catch (Exception ex)
		{
			OKK.D(ex, this, userAndRoleData);
			throw;
		}
	}

	public string CategoryName
	{
		get
		{
			string result = default(string);
			try
			{
				result = LocalizingResources.ApplicationPreferences_Application;
				return result;
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// Writes the users' edited job files to the log-on file when the editor changed them, and
	/// reads the users and roles again as a log-on does, so the running program sees them.
	/// </summary>
	public void CommitValues()
	{
		try
		{
			// An unchanged editor skips serializing and reloading.
			if (UserJobFileEditor.IsDirty)
			{
				UserJobFileEditor.EditingUserAndRoleData.Serialize();
				UserManager.LoadedData = UserAndRoleData.Deserialize();
				// With no current user there is nobody to refresh, so the update is skipped.
				if (UserManager.CurrentUser != null)
				{
					UserManager.UpdateUser(UserManager.CurrentUser);
				}
			}
		}
		catch (Exception ex)
		{
			OKK.A(ex, this);
			throw;
		}
	}

	public string ItemName
	{
		get
		{
			string result = default(string);
			try
			{
				result = LocalizingResources.ApplicationPreferences_UserFiles;
				return result;
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, result);
				throw;
			}
		}
	}

	public bool ValidateValues()
	{
		bool result = default(bool);
		try
		{
			// The result depends only on whether PJK.A returns nonzero; no edited value is
			// examined.
			result = PJK.A(14868) != 0;
			return result;
		}
		catch (Exception ex)
		{
			OKK.D(ex, this, result);
			throw;
		}
	}

	public DataTemplate Template
	{
		get
		{
			DataTemplate result = default(DataTemplate);
			FrameworkElementFactory factory = null;
			DataTemplate template = null;
			try
			{
				result = new DataTemplate();
				// Each time WPF applies the template, the factory creates a new UserFileListView.
				factory = new FrameworkElementFactory(typeof(UserFileListView));
				result.VisualTree = factory;
				template = result;
				return template;
			}
			catch (Exception ex)
			{
				OKK.E(ex, this, result, factory, template);
				throw;
			}
		}
	}

	public object ViewModel
	{
		get
		{
			object result = default(object);
			try
			{
				result = this;
				return result;
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, result);
				throw;
			}
		}
	}

	/// <summary>
	/// The docking style is a number from PJK.A cast to DockStyle.
	/// </summary>
	public UserFilesPreferenceEditor(UserAndRoleData userAndRoleData)
	{
		UserJobFileEditor = new UserJobFileEditor(userAndRoleData);
		((Control)UserJobFileEditor).Dock = (DockStyle)PJK.A(14872);
	}

	public UserFilesPreferenceEditor()
	{
		UserJobFileEditor = new UserJobFileEditor();
		((Control)UserJobFileEditor).Dock = (DockStyle)PJK.A(14876);
	}
}
