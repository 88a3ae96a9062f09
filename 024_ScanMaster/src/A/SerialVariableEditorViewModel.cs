/*
 * Backs a dialog for editing one serial-number variable: its name, and an ordered list of items
 * that make it up. Every change to the item list (add, edit, delete or move) ends with
 * UpdatePreview and then UpdateDescription. UpdatePreview registers the current settings with the
 * owner's serial-number services and reads back the preview text. UpdateDescription rebuilds a
 * rich-text description from the items. The name is checked against the owner's existing variables
 * on every assignment. CreateVariableSettings turns the edited state into a settings object when
 * the dialog is committed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Xml;
using ScanMaster;
using ScanMaster.Data.SerialNumber;
using ScanMaster.SerialNumber.View;
using ScanMaster.SerialNumber.ViewModel;
using ScanMasterDesigner.Framework.Wpf;

namespace A;

internal class SerialVariableEditorViewModel : PropertyStoreViewModelBase
{
	/// <summary>
	/// Name the variable had when it was loaded, or empty for a new variable; every name validation
	/// receives it.
	/// </summary>
	private string originalVariableName;

	private IScanProjectContext owner;

	/// <summary>
	/// Working settings passed to the serial-number services for previews; the name setter and
	/// UpdatePreview keep it in step with the editor.
	/// </summary>
	private SerialNumberVariableSettings variableSettings;

	/// <summary>
	/// Passed unchanged to GetState when the preview text is produced.
	/// </summary>
	private bool previewFlag;

	public string SerializationVariableName
	{
		get
		{
			return GetFromStore(() => SerializationVariableName);
		}
		set
		{
			bool flag = ValidateVariableName(value);
			if (flag || string.IsNullOrEmpty(value))
			{
				SetToStore(() => SerializationVariableName, value);
				if (flag)
				{
					variableSettings.VariableName = value;
					RaisePropertyChanged(() => CanCommit);
				}
			}
		}
	}

	public string SerializationVariableDescription
	{
		get
		{
			return GetFromStore(() => SerializationVariableDescription);
		}
		set
		{
			SetToStore(() => SerializationVariableDescription, value);
		}
	}

	public string SerializationVariableNameError
	{
		get
		{
			return GetFromStore(() => SerializationVariableNameError);
		}
		set
		{
			if (SetToStore(() => SerializationVariableNameError, value))
			{
				RaisePropertyChanged(() => CanCommit);
			}
		}
	}

	public string PreviewText
	{
		get
		{
			return GetFromStore(() => PreviewText);
		}
		private set
		{
			SetToStore(() => PreviewText, value);
		}
	}

	/// <summary>
	/// True only when a name is present and validation reported no error; the setters that can
	/// change either input raise its change notification.
	/// </summary>
	public bool CanCommit
	{
		get
		{
			if (string.IsNullOrEmpty(SerializationVariableName))
			{
				return false;
			}
			return string.IsNullOrEmpty(SerializationVariableNameError);
		}
	}

	public ObservableCollection<SerialItemData> SerializationItemList
	{
		get
		{
			return GetFromStore(() => SerializationItemList);
		}
		set
		{
			if (SetToStore(() => SerializationItemList, value))
			{
				RaisePropertyChanged(() => CanCommit);
			}
		}
	}

	public SerialItemData SelectedSerializationItem
	{
		get
		{
			return GetFromStore(() => SelectedSerializationItem);
		}
		set
		{
			SetToStore(() => SelectedSerializationItem, value);
		}
	}

	/// <summary>
	/// Each read builds a new command that pairs one Execute method with its Can method below.
	/// </summary>
	public DelegateCommand AddSerializationItemCommand => new DelegateCommand(ExecuteAddItem);

	public DelegateCommand DeleteSerializationItemCommand => new DelegateCommand(ExecuteDeleteItem, CanDeleteItem);

	public DelegateCommand EditSerializationItemCommand => new DelegateCommand(ExecuteEditItem, CanEditItem);

	public DelegateCommand MoveItemUpCommand => new DelegateCommand(ExecuteMoveItemUp, CanMoveItemUp);

	public DelegateCommand MoveItemDownCommand => new DelegateCommand(ExecuteMoveItemDown, CanMoveItemDown);

	public SerialVariableEditorViewModel(bool previewFlag, IScanProjectContext owner)
	{
		this.owner = owner;
		this.previewFlag = previewFlag;
		// Settings must exist before AssignDefaultVariableName, because the name setter writes
		// into them; owner must be set first as well, since both naming and validation read it.
		variableSettings = new SerialNumberVariableSettings();
		SerializationItemList = new ObservableCollection<SerialItemData>();
		originalVariableName = string.Empty;
		AssignDefaultVariableName();
		// Starts as an empty FlowDocument in XAML, the same form that UpdateDescription writes
		// back.
		SerializationVariableDescription = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"/>";
	}

	/// <summary>
	/// If the services refuse the settings, the method returns early and PreviewText keeps its last
	/// value.
	/// </summary>
	private void UpdatePreview()
	{
		variableSettings.SerializationItemList = SerializationItemList.ToList();
		if (!owner.SerialNumberServices.AddVariable(variableSettings))
		{
			return;
		}
		PreviewText = owner.SerialNumberServices.GetState(variableSettings, previewFlag);
		RaisePropertyChanged(() => PreviewText);
		RaisePropertyChanged(() => CanCommit);
	}

	/// <summary>
	/// Builds one document from each item's XAML description, each followed by a paragraph holding
	/// a single space. An item of any other type adds only that separator. For example, a text item
	/// followed by a number item yields text, space, number, space.
	/// </summary>
	private void UpdateDescription()
	{
		if (SerializationItemList == null)
		{
			return;
		}
		List<SerialItemData> items = SerializationItemList.ToList();
		FlowDocument document = new FlowDocument();
		string separator = "<FlowDocument xmlns=\"http://schemas.microsoft.com/winfx/2006/xaml/presentation\"><Paragraph> </Paragraph></FlowDocument>";
		foreach (SerialItemData item in items)
		{
			if (item is TextSerialItemData textItem)
			{
				AppendXaml(document, textItem.Description);
			}
			else if (item is NewLineSerialItemData newLineItem)
			{
				AppendXaml(document, newLineItem.Description);
			}
			else if (item is NumberSerialItemData numberItem)
			{
				AppendXaml(document, numberItem.Description);
			}
			else if (item is DateSerialItemData dateItem)
			{
				AppendXaml(document, dateItem.Description);
			}
			else if (item is TimeSerialItemData timeItem)
			{
				AppendXaml(document, timeItem.Description);
			}
			AppendXaml(document, separator);
		}
		SerializationVariableDescription = XamlWriter.Save(document);
	}

	/// <summary>
	/// Null or empty XAML is skipped. Any other value must parse to a FlowDocument, or the cast
	/// throws; its blocks are moved into the target document.
	/// </summary>
	private void AppendXaml(FlowDocument document, string xaml)
	{
		if (xaml == null || xaml.Length <= 0)
		{
			return;
		}
		FlowDocument source = (FlowDocument)XamlReader.Load(XmlReader.Create(new StringReader(xaml)));
		document.Blocks.AddRange(source.Blocks.ToList());
	}

	private void AddItem()
	{
		SerialItemEditorVM editor = new SerialItemEditorVM(SerializationVariableName);
		bool? result = WindowHelper.ShowDialog(new SerialItemEditView
		{
			DataContext = editor
		});
		// A confirmed dialog refreshes the preview even when the editor produced no item.
		if (result == true)
		{
			SerialItemData newItem = editor.GenerateSerializationItem();
			if (newItem != null)
			{
				SerializationItemList.Add(newItem);
				SelectedSerializationItem = newItem;
			}
			UpdatePreview();
			UpdateDescription();
		}
	}

	private void DeleteItem()
	{
		if (SelectedSerializationItem == null)
		{
			return;
		}
		int index = SerializationItemList.IndexOf(SelectedSerializationItem);
		SerializationItemList.Remove(SelectedSerializationItem);
		if (SerializationItemList.Count > 0)
		{
			// Keeps the selection at the same position, clamped to the shorter list. With [a,b,c],
			// deleting c (index 2) leaves count 2, so index becomes 1 and b is selected. Deleting
			// a selects the new index 0, which is b.
			index = ((index >= SerializationItemList.Count) ? (SerializationItemList.Count - 1) : ((index >= 0) ? index : 0));
			SelectedSerializationItem = SerializationItemList[index];
		}
		else
		{
			SelectedSerializationItem = null;
		}
		UpdatePreview();
		UpdateDescription();
	}

	private void EditItem()
	{
		if (SelectedSerializationItem == null)
		{
			return;
		}
		SerialItemEditorVM editor = new SerialItemEditorVM(SerializationVariableName);
		editor.InitializeEditor(SelectedSerializationItem);
		bool? result = WindowHelper.ShowDialog(new SerialItemEditView
		{
			DataContext = editor
		});
		if (result != true)
		{
			return;
		}
		SerialItemData editedItem = editor.GenerateSerializationItem();
		if (editedItem == null)
		{
			return;
		}
		SerialItemData selectedSerializationItem = SelectedSerializationItem;
		// A new object from the editor replaces the old one at its former position. With [a,b,c],
		// editing b at index 1 removes it to give [a,c], then inserts the new item at 1.
		if (!ReferenceEquals(selectedSerializationItem, editedItem))
		{
			int index = SerializationItemList.IndexOf(SelectedSerializationItem);
			SerializationItemList.Remove(SelectedSerializationItem);
			index = ((index > SerializationItemList.Count) ? (SerializationItemList.Count - 1) : ((index >= 0) ? index : 0));
			SerializationItemList.Insert(index, editedItem);
		}
		else
		{
			// The item was changed in place, so the list is cleared and refilled in the same
			// order; observers of the collection then get reset and add notifications although no
			// element reference changed.
			ObservableCollection<SerialItemData> items = new ObservableCollection<SerialItemData>(SerializationItemList);
			SerializationItemList.Clear();
			for (int i = 0; i < items.Count; i++)
			{
				SerializationItemList.Add(items[i]);
			}
		}
		SelectedSerializationItem = editedItem;
		RaisePropertyChanged(() => SelectedSerializationItem);
		RaisePropertyChanged(() => SerializationItemList);
		UpdatePreview();
		UpdateDescription();
	}

	private void MoveItemUp()
	{
		if (SelectedSerializationItem == null)
		{
			return;
		}
		int index = SerializationItemList.IndexOf(SelectedSerializationItem);
		if (index > 0)
		{
			// A clone takes the item's place, so afterwards the selection refers to the new object
			// and the old reference is no longer in the list.
			SerialItemData movedItem = SelectedSerializationItem.Clone();
			SerializationItemList.Remove(SelectedSerializationItem);
			SerializationItemList.Insert(index - 1, movedItem);
			SelectedSerializationItem = movedItem;
			UpdatePreview();
			UpdateDescription();
		}
	}

	private void MoveItemDown()
	{
		if (SelectedSerializationItem == null)
		{
			return;
		}
		int index = SerializationItemList.IndexOf(SelectedSerializationItem);
		// Also true when the item is not found (index -1 in a non-empty list): Remove then does
		// nothing and a clone of the selection is inserted at index 0.
		if (index < SerializationItemList.Count - 1)
		{
			SerialItemData movedItem = SelectedSerializationItem.Clone();
			SerializationItemList.Remove(SelectedSerializationItem);
			SerializationItemList.Insert(index + 1, movedItem);
			SelectedSerializationItem = movedItem;
			UpdatePreview();
			UpdateDescription();
		}
	}

	private bool ValidateVariableName(string name)
	{
		string error = default(string);
		try
		{
			error = string.Empty;
			// IsValidNewVariableName fills error by reference. Publishing it through
			// SerializationVariableNameError also re-evaluates CanCommit.
			bool result = VariableNameSupportiveFunctions.IsValidNewVariableName(name, originalVariableName, owner, ref error);
			SerializationVariableNameError = error;
			return result;
		}
		catch (global::System.Exception ex)
		{
			QPK.B(ex, (object)this, (object)name, (object)error);
			// The exception is rethrown unchanged, with its stack trace kept; the same pattern
			// ends every catch block below.
			throw;
		}
	}

	private void AssignDefaultVariableName()
	{
		string prefix = "VARIABLE_";
		int number = 1;
		ICollection<string> variableNames = owner.VariableNames;
		string candidate;
		while (true)
		{
			candidate = prefix + number.ToString(CultureInfo.InvariantCulture);
			string name = candidate;
			// The name comparison ignores case. With existing names VARIABLE_1 and variable_2, the
			// loop tries 1 and 2 and settles on VARIABLE_3.
			if (!variableNames.Any(existing => string.Compare(existing, name, StringComparison.OrdinalIgnoreCase) == 0))
			{
				break;
			}
			number++;
		}
		SerializationVariableName = candidate;
	}

	public void LoadVariable(Variable variable)
	{
		if (variable != null)
		{
			// The settings are cloned, so edits in the dialog do not touch the passed variable
			// until it is committed.
			variableSettings = (SerialNumberVariableSettings)variable.Clone();
		}
		// The original name is stored before the name is assigned, so the validation that
		// assignment triggers already receives it.
		originalVariableName = variable.VariableName;
		SerializationVariableName = variable.VariableName;
		SerializationItemList.Clear();
		for (int i = 0; i < variableSettings.SerializationItemList.Count; i++)
		{
			// The list holds the clone's own item objects, so later edits in place also change
			// variableSettings.
			SerializationItemList.Add(variableSettings.SerializationItemList[i]);
		}
		SelectedSerializationItem = SerializationItemList.FirstOrDefault();
		UpdatePreview();
		UpdateDescription();
	}

	public SerialNumberVariableSettings CreateVariableSettings()
	{
		// Declared outside try so the catch can pass the partly built settings and the loop
		// position along with the exception.
		SerialNumberVariableSettings settings = default(SerialNumberVariableSettings);
		int i = 0;
		try
		{
			settings = null;
			// Returns null when no name is set. Otherwise the new settings share the same item
			// objects as the editor's list, not copies.
			if (!string.IsNullOrEmpty(SerializationVariableName))
			{
				settings = new SerialNumberVariableSettings();
				settings.VariableName = SerializationVariableName;
				for (i = 0; i < SerializationItemList.Count; i++)
				{
					settings.SerializationItemList.Add(SerializationItemList[i]);
				}
			}
			return settings;
		}
		catch (global::System.Exception ex)
		{
			QPK.B(ex, (object)this, (object)settings, (object)i);
			throw;
		}
	}

	private void ExecuteAddItem()
	{
		try
		{
			AddItem();
		}
		catch (global::System.Exception ex)
		{
			QPK.A(ex, (object)this);
			throw;
		}
	}

	private void ExecuteDeleteItem()
	{
		try
		{
			DeleteItem();
		}
		catch (global::System.Exception ex)
		{
			QPK.A(ex, (object)this);
			throw;
		}
	}

	/// <summary>
	/// This check and the three like it below (edit, move up, move down) need only a selection; the
	/// move methods check the list bounds themselves.
	/// </summary>
	private bool CanDeleteItem()
	{
		try
		{
			return SelectedSerializationItem != null;
		}
		catch (global::System.Exception ex)
		{
			QPK.A(ex, (object)this);
			throw;
		}
	}

	private void ExecuteEditItem()
	{
		try
		{
			EditItem();
		}
		catch (global::System.Exception ex)
		{
			QPK.A(ex, (object)this);
			throw;
		}
	}

	private bool CanEditItem()
	{
		try
		{
			return SelectedSerializationItem != null;
		}
		catch (global::System.Exception ex)
		{
			QPK.A(ex, (object)this);
			throw;
		}
	}

	private void ExecuteMoveItemUp()
	{
		try
		{
			MoveItemUp();
		}
		catch (global::System.Exception ex)
		{
			QPK.A(ex, (object)this);
			throw;
		}
	}

	private bool CanMoveItemUp()
	{
		try
		{
			return SelectedSerializationItem != null;
		}
		catch (global::System.Exception ex)
		{
			QPK.A(ex, (object)this);
			throw;
		}
	}

	private void ExecuteMoveItemDown()
	{
		try
		{
			MoveItemDown();
		}
		catch (global::System.Exception ex)
		{
			QPK.A(ex, (object)this);
			throw;
		}
	}

	private bool CanMoveItemDown()
	{
		try
		{
			return SelectedSerializationItem != null;
		}
		catch (global::System.Exception ex)
		{
			QPK.A(ex, (object)this);
			throw;
		}
	}
}
