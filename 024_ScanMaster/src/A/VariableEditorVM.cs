/*
 * Backs the variable editor view. It keeps a filtered copy of the project's variables, tracks the
 * selected one and shows generated script text for it in a script editor. Property setters keep
 * these in step: setting the sort type rebuilds the list and selects its first entry, and setting
 * the selection regenerates the script. Adding, editing and deleting go through dialog helpers and
 * the project context, then rebuild the list and reselect. Every member reports failures to a QPK
 * method with its arguments and locals, then rethrows.
 */
using System.Collections.ObjectModel;
using ScanMaster.Data.SerialNumber;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using ScanMaster.ViewModel;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScriptEditor.ViewModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text;
using System;
using ScanMaster.View;

namespace A;

[DataTemplateView(typeof(VariableEditorView))]
internal partial class VariableEditorVM : EditorVMBase
{
	/// <summary>
	/// Filtered copy of the project's variables that the view binds to. It is assigned only in the
	/// constructor, and RefreshVariableList clears and refills this same instance, so bindings to
	/// VariableList stay attached.
	/// </summary>
	private ObservableCollection<Variable> variables;

	/// <summary>
	/// Supplies the variable list, serial number services, dirty flag and redraw. It is assigned in
	/// the constructor before Initialize reads it.
	/// </summary>
	private IScanProjectContext projectEditor;

	/// <summary>
	/// ReleaseResources calls OnRemoving on the script editor only while this is false.
	/// </summary>
	private bool disposed;

	public override string Name
	{
		get
		{
			try
			{
				return MJJ.Name_VariableEditor;
			}
			catch (global::System.Exception c)
			{
				QPK.A(c, this);
				throw;
			}
		}
		// The name is fixed to MJJ.Name_VariableEditor. Any assignment throws
		// NotSupportedException, which is reported and rethrown.
		set
		{
			try
			{
				throw new NotSupportedException();
			}
			catch (global::System.Exception a)
			{
				QPK.D(a, this, value);
				throw;
			}
		}
	}

	public override EditorKind EditorType
	{
		get
		{
			try
			{
				return (EditorKind)ROK.A(28479);
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
	}

	public override bool CodeViewSelected
	{
		get
		{
			try
			{
				return ROK.A(28483) != 0;
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
		// Read-only in the same way as Name: assigning it throws NotSupportedException.
		set
		{
			try
			{
				throw new NotSupportedException();
			}
			catch (global::System.Exception a)
			{
				QPK.D(a, this, value);
				throw;
			}
		}
	}

	public override bool IsSelected
	{
		get
		{
			try
			{
				return base.IsSelected;
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
		set
		{
			try
			{
				// The base flag changes first. Then the script is regenerated through the
				// VariableEditorVM held by ScanProjectVM, so its current selection is shown again
				// whenever this flag is set.
				base.IsSelected = value;
				ScanProjectVM.VariableEditorVM.UpdateVariableScript();
			}
			catch (global::System.Exception a)
			{
				QPK.D(a, this, value);
				throw;
			}
		}
	}

	public override Ixtador.Forms.Cad.ICanvas Canvas
	{
		get
		{
			try
			{
				// This editor has no drawing canvas, so callers always get null.
				return null;
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
	}

	public ObservableCollection<Variable> VariableList
	{
		get
		{
			try
			{
				return variables;
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
	}

	public Variable SelectedVariable
	{
		get
		{
			try
			{
				return GetFromStore<Variable>(Expression.Lambda<Func<Variable>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_SelectedVariable", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]));
			}
			catch (global::System.Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
		set
		{
			try
			{
				// The SetToStore result is ignored. The script is rebuilt on every assignment,
				// even when the same variable is assigned again, and EditSelectedVariable relies
				// on this to show edited items.
				bool num = SetToStore<Variable>(Expression.Lambda<Func<Variable>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_SelectedVariable", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]), value);
				UpdateScript();
			}
			catch (global::System.Exception s)
			{
				QPK.D(s, this, value);
				throw;
			}
		}
	}

	public DelegateCommand DeleteVariableCommand
	{
		get
		{
			try
			{
				// A new command is built on each read. Its can-execute check is CanDeleteVariable,
				// which is true only while a variable is selected.
				return new DelegateCommand(OnDeleteVariable, CanDeleteVariable);
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
	}

	public DelegateCommand EditVariableCommand
	{
		get
		{
			try
			{
				return new DelegateCommand(OnEditVariable, CanEditVariable);
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
	}

	public DelegateCommand AddSerializationVariableCommand
	{
		get
		{
			try
			{
				return new DelegateCommand(OnAddSerializationVariable);
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
	}

	public DelegateCommand AddLaserVariableCommand
	{
		get
		{
			try
			{
				return new DelegateCommand(OnAddLaserVariable);
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
	}

	public VariableEditorSortType SelectedVariableSortType
	{
		get
		{
			try
			{
				return GetFromStore<VariableEditorSortType>(Expression.Lambda<Func<VariableEditorSortType>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_SelectedVariableSortType", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]));
			}
			catch (global::System.Exception ar)
			{
				QPK.A(ar, this);
				throw;
			}
		}
		set
		{
			try
			{
				// Every assignment rebuilds the list. That resets the selection to the first entry
				// and so rewrites the script; Initialize, AddVariable and the filter command all
				// depend on this.
				bool x = SetToStore<VariableEditorSortType>(Expression.Lambda<Func<VariableEditorSortType>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_SelectedVariableSortType", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]), value);
				RefreshVariableList();
			}
			catch (global::System.Exception y)
			{
				QPK.D(y, this, value);
				throw;
			}
		}
	}

	public List<ButtonVM> FilterButtonList
	{
		get
		{
			try
			{
				// A new list is built on each read. It holds six buttons, each built from a sort
				// type taken from ROK.A. That type is the button's action, and its caption and
				// image come from the same helpers that the filter header uses.
				return new List<ButtonVM>
				{
					new ButtonVM
					{
						Caption = GetSortTypeCaption((VariableEditorSortType)ROK.A(28487)),
						ImageUri = GetSortTypeImageUri((VariableEditorSortType)ROK.A(28491)),
						ButtonAction = (object)(VariableEditorSortType)ROK.A(28495)
					},
					new ButtonVM
					{
						Caption = GetSortTypeCaption((VariableEditorSortType)ROK.A(28499)),
						ImageUri = GetSortTypeImageUri((VariableEditorSortType)ROK.A(28503)),
						ButtonAction = (object)(VariableEditorSortType)ROK.A(28507)
					},
					new ButtonVM
					{
						Caption = GetSortTypeCaption((VariableEditorSortType)ROK.A(28511)),
						ImageUri = GetSortTypeImageUri((VariableEditorSortType)ROK.A(28515)),
						ButtonAction = (object)(VariableEditorSortType)ROK.A(28519)
					},
					new ButtonVM
					{
						Caption = GetSortTypeCaption((VariableEditorSortType)ROK.A(28523)),
						ImageUri = GetSortTypeImageUri((VariableEditorSortType)ROK.A(28527)),
						ButtonAction = (object)(VariableEditorSortType)ROK.A(28531)
					},
					new ButtonVM
					{
						Caption = GetSortTypeCaption((VariableEditorSortType)ROK.A(28535)),
						ImageUri = GetSortTypeImageUri((VariableEditorSortType)ROK.A(28539)),
						ButtonAction = (object)(VariableEditorSortType)ROK.A(28543)
					},
					new ButtonVM
					{
						Caption = GetSortTypeCaption((VariableEditorSortType)ROK.A(28547)),
						ImageUri = GetSortTypeImageUri((VariableEditorSortType)ROK.A(28551)),
						ButtonAction = (object)(VariableEditorSortType)ROK.A(28555)
					}
				};
			}
			catch (global::System.Exception fln)
			{
				QPK.A(fln, this);
				throw;
			}
		}
	}

	public DelegateCommand<VariableEditorSortType> VariableFilterCommand
	{
		get
		{
			try
			{
				// The button's sort type arrives as the command parameter and is applied through
				// OnVariableFilter.
				return new DelegateCommand<VariableEditorSortType>(OnVariableFilter);
			}
			catch (global::System.Exception b)
			{
				QPK.A(b, this);
				throw;
			}
		}
	}

	public string VariableFilterTypeText
	{
		get
		{
			try
			{
				// Caption of the active filter. In this class it is set only by
				// RefreshVariableList.
				return GetFromStore<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_VariableFilterTypeText", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]));
			}
			catch (global::System.Exception s)
			{
				QPK.A(s, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<string>(Expression.Lambda<Func<string>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_VariableFilterTypeText", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]), value);
			}
			catch (global::System.Exception x)
			{
				QPK.D(x, this, value);
				throw;
			}
		}
	}

	public Uri VariableFilterUri
	{
		get
		{
			try
			{
				// Image of the active filter, set alongside VariableFilterTypeText.
				return GetFromStore<Uri>(Expression.Lambda<Func<Uri>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_VariableFilterUri", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]));
			}
			catch (global::System.Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<Uri>(Expression.Lambda<Func<Uri>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_VariableFilterUri", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]), value);
			}
			catch (global::System.Exception x)
			{
				QPK.D(x, this, value);
				throw;
			}
		}
	}

	public ScriptEditorControlVM ScriptEditorControlVM
	{
		get
		{
			try
			{
				// Editor that displays the text produced by UpdateScript. It is created in the
				// constructor and released by ReleaseResources.
				return GetFromStore<ScriptEditorControlVM>(Expression.Lambda<Func<ScriptEditorControlVM>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_ScriptEditorControlVM", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]));
			}
			catch (global::System.Exception x)
			{
				QPK.A(x, this);
				throw;
			}
		}
		set
		{
			try
			{
				SetToStore<ScriptEditorControlVM>(Expression.Lambda<Func<ScriptEditorControlVM>>((Expression)Expression.Property((Expression)Expression.Constant(this, typeof(VariableEditorVM)), typeof(VariableEditorVM).GetMethod("get_ScriptEditorControlVM", new global::System.Type[0])), new global::System.Linq.Expressions.ParameterExpression[0]), value);
			}
			catch (global::System.Exception e)
			{
				QPK.D(e, this, value);
				throw;
			}
		}
	}

	public VariableEditorVM(IScanProjectContext editor)
		: base(editor)
	{
		projectEditor = editor;
		variables = new ObservableCollection<Variable>();
		ScriptEditorControlVM = new ScriptEditorControlVM
		{
			ReadOnly = ROK.A(28935) != 0
		};
		// Order matters here. The fields and the script editor must exist before Initialize runs,
		// because its sort-type assignment reads projectEditor.ScanProject and fills variables,
		// and its script update writes into ScriptEditorControlVM.
		Initialize();
	}

	private void RefreshVariableList()
	{
		// Locals are declared before the try block so that the catch can pass them to QPK.C.
		VariableEditorSortType variableEditorSortType = default(VariableEditorSortType);
		int i = default(int);
		int j = default(int);
		int k = default(int);
		try
		{
			// The header caption and image follow the current filter before the list is rebuilt.
			VariableFilterTypeText = GetSortTypeCaption(SelectedVariableSortType);
			VariableFilterUri = GetSortTypeImageUri(SelectedVariableSortType);
			variables.Clear();
			variableEditorSortType = SelectedVariableSortType;
			switch (variableEditorSortType)
			{
			case VariableEditorSortType.All:
				// Walks the project's VariableList by index and copies matching entries in project
				// order. The start and step come from ROK.A.
				for (i = ROK.A(28559); i < projectEditor.ScanProject.VariableList.Count; i += ROK.A(28563))
				{
					if (projectEditor.ScanProject.VariableList[i].VariableType == VariableType.SerialNumber)
					{
						variables.Add(projectEditor.ScanProject.VariableList[i]);
					}
				}
				break;
			case VariableEditorSortType.SerialNumber:
				for (j = ROK.A(28567); j < projectEditor.ScanProject.VariableList.Count; j += ROK.A(28571))
				{
					if (projectEditor.ScanProject.VariableList[j].VariableType == VariableType.SerialNumber)
					{
						variables.Add(projectEditor.ScanProject.VariableList[j]);
					}
				}
				break;
			case VariableEditorSortType.Laser:
				for (k = ROK.A(28575); k < projectEditor.ScanProject.VariableList.Count; k += ROK.A(28583))
				{
					// The Laser filter matches the VariableType given by ROK.A(28579).
					if (projectEditor.ScanProject.VariableList[k].VariableType == (VariableType)ROK.A(28579))
					{
						variables.Add(projectEditor.ScanProject.VariableList[k]);
					}
				}
				break;
			// The dynamic filters add nothing, so the list stays empty for them.
			case VariableEditorSortType.DynamicBarcode:
			case VariableEditorSortType.DynamicText:
			case VariableEditorSortType.DynamicPathText:
				break;
			}
			// Selects the first entry, or null when the list is empty, through the setter, which
			// rewrites the script. UpdateScript skips a null selection, so the previous text
			// remains in that case.
			SelectedVariable = variables.FirstOrDefault();
		}
		catch (global::System.Exception fly)
		{
			QPK.C(fly, this, variableEditorSortType, i, j, k);
			throw;
		}
	}

	private void AddVariable(VariableType variableType)
	{
		bool flag = default(bool);
		try
		{
			// Only SerialNumber is handled. Any other type returns without showing a dialog.
			if (variableType != VariableType.SerialNumber)
			{
				return;
			}
			flag = ROK.A(28591) != 0;
			// The dialog helper receives the serial number variables currently listed, the flag
			// and the project context. A false result stops here with the list unchanged.
			if (!SerialVariableDialogHelper.AddVariable(GetSerialNumberVariables(variables), flag, projectEditor))
			{
				return;
			}
			// If the filter differs from ROK.A(28595), switching to the type from ROK.A(28599)
			// refreshes through the setter; otherwise the list is refreshed directly. Either way
			// it is rebuilt once.
			if ((int)SelectedVariableSortType != ROK.A(28595))
			{
				SelectedVariableSortType = (VariableEditorSortType)ROK.A(28599);
			}
			else
			{
				RefreshVariableList();
			}
			// Selects the last entry of the rebuilt list, or null if it is empty.
			SelectedVariable = variables.LastOrDefault();
		}
		catch (global::System.Exception e)
		{
			QPK.B(e, this, variableType, flag);
			throw;
		}
	}

	private void DeleteSelectedVariable()
	{
		int num = default(int);
		bool flag = default(bool);
		SerialNumberVariableSettings serialNumberVariableSettings = default(SerialNumberVariableSettings);
		VariableType variableType = default(VariableType);
		try
		{
			if (SelectedVariable == null)
			{
				return;
			}
			// This index in the filtered list is used later to pick a neighbour. IndexOf gives -1
			// when the selection isn't listed.
			num = variables.IndexOf(SelectedVariable);
			flag = ROK.A(28603) != 0;
			// An index at or below ROK.A(28607) ends the method without deleting.
			if (num <= ROK.A(28607))
			{
				return;
			}
			variableType = SelectedVariable.VariableType;
			switch (variableType)
			{
			case VariableType.SerialNumber:
				// Cast directly. The flag changes only if no serial number service uses this
				// variable and the answer to the confirmation, which is formatted with its name,
				// equals ROK.A(28615).
				serialNumberVariableSettings = (SerialNumberVariableSettings)(object)SelectedVariable;
				if (!SerializationUtil.GetUsedVariables(projectEditor.SerialNumberServices).Contains(serialNumberVariableSettings) && (int)MessageBoxUtil.ShowQuestion(string.Format(CultureInfo.CurrentCulture, QOK.A(171607), SelectedVariable.VariableName), (System.Windows.Forms.MessageBoxButtons)ROK.A(28611)) == ROK.A(28615))
				{
					flag = ROK.A(28619) != 0;
				}
				break;
			case VariableType.Laser:
			// Other types leave the flag at its initial ROK.A value.
			case VariableType.DynamicBarcode:
			case VariableType.DynamicText:
			case VariableType.DynamicPathText:
				break;
			}
			if (flag)
			{
				// On deletion the project is marked dirty, the variable is removed from the
				// project list and the filtered list is rebuilt, which selects its first entry.
				projectEditor.ProjectEditorDirty = ROK.A(28623) != 0;
				bool num2 = projectEditor.ScanProject.VariableList.Remove(SelectedVariable);
				RefreshVariableList();
				// The old index is clamped: past the end it becomes the count minus ROK.A(28627),
				// and below ROK.A(28631) it becomes ROK.A(28635). The neighbour is selected only
				// if the result exceeds ROK.A(28639); otherwise the first-entry selection from the
				// refresh stays.
				if ((num = ((num >= variables.Count) ? (variables.Count - ROK.A(28627)) : ((num >= ROK.A(28631)) ? num : ROK.A(28635)))) > ROK.A(28639))
				{
					SelectedVariable = variables[num];
				}
				// Redraws the design, since shapes may refer to the changed variable list.
				projectEditor.RefreshDesign();
			}
		}
		catch (global::System.Exception or)
		{
			QPK.C(or, this, num, flag, serialNumberVariableSettings, variableType);
			throw;
		}
	}

	private void EditSelectedVariable()
	{
		bool flag = default(bool);
		SerialNumberVariableSettings serialNumberVariableSettings = default(SerialNumberVariableSettings);
		try
		{
			if (SelectedVariable == null)
			{
				return;
			}
			flag = ROK.A(28643) != 0;
			// Only serial number variables can be edited. For other types the method ends with no
			// effect.
			serialNumberVariableSettings = SelectedVariable as SerialNumberVariableSettings;
			if (serialNumberVariableSettings != null && SerialVariableDialogHelper.EditVariable(GetSerialNumberVariables(variables), serialNumberVariableSettings, flag, ScanProjectServices))
			{
				// Reassigning the same object goes through the setter, which rewrites the script
				// with the edited items.
				SelectedVariable = serialNumberVariableSettings;
			}
		}
		catch (global::System.Exception x)
		{
			QPK.B(x, this, flag, serialNumberVariableSettings);
			throw;
		}
	}

	private void Initialize()
	{
		try
		{
			// This assignment refreshes the list and selects its first entry, which already
			// updates the script. The explicit call below repeats that update.
			SelectedVariableSortType = (VariableEditorSortType)ROK.A(28647);
			UpdateScript();
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	private void SetSortType(VariableEditorSortType sortType)
	{
		try
		{
			SelectedVariableSortType = sortType;
		}
		catch (global::System.Exception a)
		{
			QPK.D(a, this, sortType);
			throw;
		}
	}

	private string GetSortTypeCaption(VariableEditorSortType sortType)
	{
		string result = default(string);
		try
		{
			// Any sort type outside the six cases keeps this empty string.
			result = string.Empty;
			switch (sortType)
			{
			case VariableEditorSortType.All:
				// Each caption comes from QOK.A.
				result = QOK.A(171785);
				break;
			case VariableEditorSortType.SerialNumber:
				result = QOK.A(171812);
				break;
			case VariableEditorSortType.Laser:
				result = QOK.A(171859);
				break;
			case VariableEditorSortType.DynamicBarcode:
				result = QOK.A(171890);
				break;
			case VariableEditorSortType.DynamicText:
				result = QOK.A(171941);
				break;
			case VariableEditorSortType.DynamicPathText:
				result = QOK.A(171986);
				break;
			}
			return result;
		}
		catch (global::System.Exception n)
		{
			QPK.B(n, this, sortType, result);
			throw;
		}
	}

	private Uri GetSortTypeImageUri(VariableEditorSortType sortType)
	{
		Uri result = default(Uri);
		try
		{
			// Any sort type outside the six cases keeps null.
			result = null;
			switch (sortType)
			{
			case VariableEditorSortType.All:
				// Each image is a Uri built from a QOK.A string, with a UriKind taken from ROK.A.
				result = new Uri(QOK.A(172039), (UriKind)ROK.A(28651));
				break;
			case VariableEditorSortType.SerialNumber:
				result = new Uri(QOK.A(172146), (UriKind)ROK.A(28655));
				break;
			case VariableEditorSortType.Laser:
				result = new Uri(QOK.A(172271), (UriKind)ROK.A(28659));
				break;
			case VariableEditorSortType.DynamicBarcode:
				result = new Uri(QOK.A(172380), (UriKind)ROK.A(28663));
				break;
			case VariableEditorSortType.DynamicText:
				result = new Uri(QOK.A(172507), (UriKind)ROK.A(28667));
				break;
			case VariableEditorSortType.DynamicPathText:
				result = new Uri(QOK.A(172628), (UriKind)ROK.A(28671));
				break;
			}
			return result;
		}
		catch (global::System.Exception n)
		{
			QPK.B(n, this, sortType, result);
			throw;
		}
	}

	private void UpdateScript()
	{
		StringBuilder stringBuilder = default(StringBuilder);
		string scriptText = default(string);
		SerialNumberVariableSettings serialNumberVariableSettings = default(SerialNumberVariableSettings);
		VariableType variableType = default(VariableType);
		try
		{
			// A null selection leaves the editor's text unchanged.
			if (SelectedVariable != null)
			{
				stringBuilder = new StringBuilder();
				variableType = SelectedVariable.VariableType;
				// Only serial number variables produce text. The other types write an empty
				// script.
				switch (variableType)
				{
				case VariableType.SerialNumber:
					// Direct cast: a SerialNumber-typed variable must be a
					// SerialNumberVariableSettings, or the InvalidCastException is reported and
					// rethrown.
					serialNumberVariableSettings = (SerialNumberVariableSettings)(object)SelectedVariable;
					AppendSerialNumberConfig(serialNumberVariableSettings, stringBuilder);
					break;
				case VariableType.Laser:
				case VariableType.DynamicBarcode:
				case VariableType.DynamicText:
				case VariableType.DynamicPathText:
					break;
				}
				scriptText = stringBuilder.ToString();
				ScriptEditorControlVM.Script = scriptText;
			}
		}
		catch (global::System.Exception s)
		{
			QPK.C(s, this, stringBuilder, scriptText, serialNumberVariableSettings, variableType);
			throw;
		}
	}

	/// <summary>
	/// The serial number variable's configuration as the controller's job script writes it (in
	/// 007's form): a header, then each item's kind under a name of the variable, a separator of
	/// the kind and a one-based count per kind (a fixed text with its value), and the line adding
	/// it to the variable. Only each item's kind and a fixed text's value are written here.
	/// </summary>
	private static void AppendSerialNumberConfig(SerialNumberVariableSettings variable, StringBuilder script)
	{
		// Holds a counter per item style. Each style numbers its items from 1 independently, so
		// the generated names stay unique within the variable.
		Dictionary<SerialItemDataStyle, int> counts = new Dictionary<SerialItemDataStyle, int>();
		script.Append(string.Format(CultureInfo.InvariantCulture, "// SerialNumber_{0} Config\r\n", variable.VariableName));
		foreach (SerialItemData item in variable.SerializationItemList)
		{
			string kind;
			string separator;
			switch (item.SerialItemType)
			{
			// Each style has its own kind word and separator. For a variable SN, the second
			// fixed-text item is named SN__2 and the first number item SNAA1.
			case SerialItemDataStyle.FixedText: kind = "Text"; separator = "__"; break;
			case SerialItemDataStyle.UserName: kind = "User"; separator = "$"; break;
			case SerialItemDataStyle.NewLine: kind = "NewLine"; separator = "#"; break;
			case SerialItemDataStyle.SerialNumeber: kind = "Number"; separator = "AA"; break;
			case SerialItemDataStyle.DateCode: kind = "Date"; separator = "\\"; break;
			case SerialItemDataStyle.TimeCode: kind = "Time"; separator = "^"; break;
			// Items of any other style write nothing and advance no counter.
			default: continue;
			}
			int count;
			// TryGetValue leaves count at 0 for a style not yet seen, so the first item of that
			// style gets 1.
			counts.TryGetValue(item.SerialItemType, out count);
			counts[item.SerialItemType] = ++count;
			string itemName = variable.VariableName + separator + count.ToString(CultureInfo.InvariantCulture);
			script.Append(string.Format(CultureInfo.InvariantCulture, "{0}_SerialItemType = <SerialItemStyle.{1}>\r\n", itemName, kind));
			// Only TextSerialItemData items get a value line. For SN whose first item is one with
			// Text A, the output is SN__1_SerialItemType = <SerialItemStyle.Text>, then
			// SN__1_TextValue = <A>, then SerialData_SN_Add<SN__1_SerialItemType>.
			TextSerialItemData text = item as TextSerialItemData;
			if (text != null)
			{
				script.Append(string.Format(CultureInfo.InvariantCulture, "{0}_TextValue = <{1}>\r\n", itemName, text.Text));
			}
			script.Append(string.Format(CultureInfo.InvariantCulture, "SerialData_{0}_Add<{1}_SerialItemType>\r\n", variable.VariableName, itemName));
		}
	}

	private static string GetProjectKey(IScanProjectContext editor)
	{
		string result = default(string);
		string projectName = default(string);
		Guid projectId = default(Guid);
		string text = default(string);
		try
		{
			// The key is the id text, a QOK.A separator and the project name. Guid.ToString never
			// returns an empty string, so only a null or empty name leaves this empty result.
			result = string.Empty;
			projectName = editor.ProjectEditorVM.ProjectName;
			projectId = editor.ProjectEditorVM.ScanProject.ProjectId;
			text = projectId.ToString();
			if (!string.IsNullOrEmpty(projectName) && !string.IsNullOrEmpty(text))
			{
				result = text + QOK.A(84452) + projectName;
			}
			return result;
		}
		catch (global::System.Exception by)
		{
			QPK.C(by, editor, result, projectName, text, projectId);
			throw;
		}
	}

	private static ObservableCollection<SerialNumberVariableSettings> GetSerialNumberVariables(ObservableCollection<Variable> source)
	{
		ObservableCollection<SerialNumberVariableSettings> result = default(ObservableCollection<SerialNumberVariableSettings>);
		int i = default(int);
		SerialNumberVariableSettings serialNumberVariableSettings = default(SerialNumberVariableSettings);
		try
		{
			// A new collection holds the entries that are SerialNumberVariableSettings, in their
			// original order. Other entries are skipped, and the items themselves are the same
			// references as in the source.
			result = new ObservableCollection<SerialNumberVariableSettings>();
			for (i = ROK.A(28907); i < source.Count; i += ROK.A(28911))
			{
				serialNumberVariableSettings = source[i] as SerialNumberVariableSettings;
				if (serialNumberVariableSettings != null)
				{
					result.Add(serialNumberVariableSettings);
				}
			}
			return result;
		}
		catch (global::System.Exception n)
		{
			QPK.E(n, source, result, i, serialNumberVariableSettings);
			throw;
		}
	}

	public void Dispose()
	{
		try
		{
			// Releases the script editor and suppresses finalization. The argument comes from
			// ROK.A.
			ReleaseResources(ROK.A(28915) != 0);
			GC.SuppressFinalize(this);
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	private void ReleaseResources(bool disposing)
	{
		try
		{
			// OnRemoving runs only while disposed is false. Afterwards the flag is set from ROK.A.
			if (!disposed)
			{
				ScriptEditorControlVM.OnRemoving();
			}
			disposed = ROK.A(28919) != 0;
		}
		catch (global::System.Exception b)
		{
			QPK.D(b, this, disposing);
			throw;
		}
	}

	public void UpdateVariableScript()
	{
		try
		{
			// Public entry point that the IsSelected setter uses to regenerate the script for the
			// current selection.
			UpdateScript();
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	public override void OnActivated()
	{
		try
		{
			// Every activation rebuilds the list from the project, so variables changed elsewhere
			// appear and the first entry becomes selected.
			RefreshVariableList();
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	public override void DeleteEditor()
	{
		try
		{
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	protected override void RenameEditor()
	{
		try
		{
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	public override bool CanExecuteEditorCommand(EditorCommandType item, object parameter)
	{
		try
		{
			// Gives the same ROK.A-derived answer for every command and parameter.
			return ROK.A(28923) != 0;
		}
		catch (global::System.Exception b)
		{
			QPK.B(b, this, item, parameter);
			throw;
		}
	}

	public override void ExecuteEditorCommand(EditorCommandType item, object parameter)
	{
		try
		{
		}
		catch (global::System.Exception a)
		{
			QPK.B(a, this, item, parameter);
			throw;
		}
	}

	private void OnDeleteVariable()
	{
		try
		{
			DeleteSelectedVariable();
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	private bool CanDeleteVariable()
	{
		try
		{
			// Edit uses the same check, so both commands are available only while a variable is
			// selected.
			return SelectedVariable != null;
		}
		catch (global::System.Exception c)
		{
			QPK.A(c, this);
			throw;
		}
	}

	private void OnEditVariable()
	{
		try
		{
			EditSelectedVariable();
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	private bool CanEditVariable()
	{
		try
		{
			return SelectedVariable != null;
		}
		catch (global::System.Exception b)
		{
			QPK.A(b, this);
			throw;
		}
	}

	private void OnAddSerializationVariable()
	{
		try
		{
			// Passes a type derived from ROK.A. AddVariable acts only if that type is
			// SerialNumber.
			AddVariable((VariableType)ROK.A(28927));
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	private void OnAddLaserVariable()
	{
		try
		{
			// Also passes a ROK.A-derived type, so the same SerialNumber-only rule applies.
			AddVariable((VariableType)ROK.A(28931));
		}
		catch (global::System.Exception a)
		{
			QPK.A(a, this);
			throw;
		}
	}

	private void OnVariableFilter(VariableEditorSortType sortType)
	{
		try
		{
			// Goes through SetSortType, so the setter's list refresh and reselection run.
			SetSortType(sortType);
		}
		catch (global::System.Exception a)
		{
			QPK.D(a, this, sortType);
			throw;
		}
	}
}
