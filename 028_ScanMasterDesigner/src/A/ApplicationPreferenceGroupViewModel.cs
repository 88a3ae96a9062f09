/*
 * Holds a preference group's name, its list of editor control items and a selection flag in the
 * base class's property store instead of in fields. Each accessor goes through GetFromStore or
 * SetToStore, keyed by a lambda naming the property. On any exception the accessor passes the
 * exception, the instance and the value to OKK.D, then rethrows it.
 */
using System;
using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework.Wpf;
namespace A;

internal class ApplicationPreferenceGroupViewModel : PropertyStoreViewModelBase
{
	public ApplicationPreferenceGroupViewModel()
	{
		// Puts an empty collection in the store at construction, so the list exists before any
		// items are added.
		ApplicationPreferenceEditorControls = new ObservableCollection<ScanMasterDesigner.Forms.ProjectTypePreference.ApplicationPreferenceEditorControlItem>();
	}

	public string Name
	{
		get
		{
			// This stays null if GetFromStore throws, so the handler receives null for the failed
			// read.
			string result = null;
			try
			{
				return result = base.GetFromStore<string>(() => Name);
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, result);
				throw;
			}
		}
		set
		{
			try
			{
				base.SetToStore<string>(() => Name, value);
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, value);
				throw;
			}
		}
	}

	public ObservableCollection<ScanMasterDesigner.Forms.ProjectTypePreference.ApplicationPreferenceEditorControlItem> ApplicationPreferenceEditorControls
	{
		get
		{
			ObservableCollection<ScanMasterDesigner.Forms.ProjectTypePreference.ApplicationPreferenceEditorControlItem> result = null;
			try
			{
				return result = base.GetFromStore<ObservableCollection<ScanMasterDesigner.Forms.ProjectTypePreference.ApplicationPreferenceEditorControlItem>>(() => ApplicationPreferenceEditorControls);
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, result);
				throw;
			}
		}
		set
		{
			try
			{
				base.SetToStore<ObservableCollection<ScanMasterDesigner.Forms.ProjectTypePreference.ApplicationPreferenceEditorControlItem>>(() => ApplicationPreferenceEditorControls, value);
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, value);
				throw;
			}
		}
	}

	public bool IsSelected
	{
		get
		{
			bool result = default(bool);
			try
			{
				return result = base.GetFromStore<bool>(() => IsSelected);
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, result);
				throw;
			}
		}
		set
		{
			try
			{
				base.SetToStore<bool>(() => IsSelected, value);
			}
			catch (Exception ex)
			{
				OKK.D(ex, this, value);
				throw;
			}
		}
	}
}
