/*
 * Backs a property page that edits the variable name and serial-number serialization settings of
 * the selected text shapes. Each public property works by passing per-shape getter and setter
 * delegates to base-class helpers such as GetStringPropertyValue and SetBoolPropertyValue, then
 * copies an accepted value into the base store so bindings refresh. SerializationVariableList is
 * filled from the page service's serial number services when the page is constructed, and the add,
 * edit and delete commands refresh it after their dialogs. When a shape's serialization flag or
 * chosen variable changes, UpdateSerializationText rebuilds that shape's text from the page-level
 * values. Each property accessor and each method other than the constructor wraps its body in a
 * try/catch that passes the exception and its locals to a ZWK method and rethrows.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer;
using ScanMaster.PropertyViewer.ViewModel;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using Ixtador.Framework.Shapes;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.Wpf;
using ScanMasterDesigner.Framework.Wpf.Controls.Docking;
using ScanMaster.PropertyViewer.View.Shapes2D;
namespace A
{
	/// <summary>
	/// This page edits the dynamic text shapes in the shape collection passed to the base class.
	/// The per-shape getters and setters cast each shape to IxtadorText, so every shape must be one.
	/// </summary>
	[DataTemplateView(typeof(DynamicTextPropertyPage))]
	internal class DynamicTextPropertyPageVM : ScanMaster.PropertyViewer.ViewModel.PropertyPages2D.TextShapePropertyPageVM
	{
		/// <summary>
		/// The list is built after the base constructor has run because
		/// InitializeSerializationVariableList reads
		/// Shape2DPropertyPageService.SerialNumberServices.
		/// </summary>
		public DynamicTextPropertyPageVM(ObservableCollection<Shape2DViewModel> shapes, IShape2DPropertyPageService propertyPageService)
			: base(shapes, propertyPageService)
		{
			InitializeSerializationVariableList();
		}
		/// <summary>
		/// This is a stored flag only. The VariableName getter rewrites it on every read, so it
		/// reflects the last read of the name rather than the shapes themselves.
		/// </summary>
		public bool IsVariableNameNull
		{
			get
			{
				try
				{
					return GetFromStore(() => IsVariableNameNull);
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => IsVariableNameNull, value);
				}
				catch (Exception exception)
				{
					ZWK.D(exception, this, value);
					throw;
				}
			}
		}
		public string VariableName
		{
			get
			{
				try
				{
					string text = GetStringPropertyValue(GetVariableName);
					// A null or empty name and a non-empty name set IsVariableNameNull to two
					// separately derived AWK flags. The same text is returned in both branches.
					if (string.IsNullOrEmpty(text))
					{
						IsVariableNameNull = AWK.A(12200) != 0;
						return text;
					}
					IsVariableNameNull = AWK.A(12204) != 0;
					return text;
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					// A null value is dropped without touching any shape. The store is updated
					// only when SetStringPropertyValue returns true.
					if (value != null && SetStringPropertyValue(SetVariableName, value, AWK.A(12208) != 0))
					{
						SetToStore(() => VariableName, value);
					}
				}
				catch (Exception exception)
				{
					ZWK.D(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Gives the view a validation callback. An empty string from
		/// ValidateDynamicTextVariableName means the name is accepted, and any other string is the
		/// message to show.
		/// </summary>
		public Func<object, string> DynamicTextVariableNameValidator
		{
			get
			{
				try
				{
					return ValidateDynamicTextVariableName;
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
		}
		public bool? IsSerializationEnabled
		{
			get
			{
				try
				{
					// The nullable result comes straight from GetBoolPropertyValue applied through
					// GetSerializationSupport.
					return GetBoolPropertyValue(GetSerializationSupport);
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (SetBoolPropertyValue(SetSerializationSupport, value, AWK.A(12212) != 0))
					{
						SetToStore(() => IsSerializationEnabled, value);
					}
					// These notifications fire even when the set was not applied. That way the
					// view re-reads the shapes, and the two properties that depend on
					// serialization follow the real state.
					RaisePropertyChanged(() => IsSerializationEnabled);
					RaisePropertyChanged(() => IsIgnoreNewLineEditable);
					RaisePropertyChanged(() => IsIgnoreNewLineInSerailizationText);
				}
				catch (Exception exception)
				{
					ZWK.D(exception, this, value);
					throw;
				}
			}
		}
		public bool IsIgnoreNewLineEditable
		{
			get
			{
				bool? flag = default(bool?);
				bool flag2 = default(bool);
				try
				{
					flag = IsSerializationEnabled;
					flag2 = AWK.A(12216) != 0;
					// Compares the nullable flag with a fixed bool. A null IsSerializationEnabled
					// always gives false, because HasValue must also be true.
					return flag.GetValueOrDefault() == flag2 & flag.HasValue;
				}
				catch (Exception exception)
				{
					ZWK.B(exception, this, flag, flag2);
					throw;
				}
			}
		}
		/// <summary>
		/// Read through GetIgnoreNewLine. SetIgnoreNewLine regenerates each shape's text right
		/// after changing the flag.
		/// </summary>
		public bool? IsIgnoreNewLineInSerailizationText
		{
			get
			{
				try
				{
					return GetBoolPropertyValue(GetIgnoreNewLine);
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					if (SetBoolPropertyValue(SetIgnoreNewLine, value, AWK.A(12220) != 0))
					{
						SetToStore(() => IsSerializationEnabled, value);
					}
				}
				catch (Exception exception)
				{
					ZWK.D(exception, this, value);
					throw;
				}
			}
		}
		public ObservableCollection<SerialNumberVariableSettings> SerializationVariableList
		{
			get
			{
				try
				{
					// Filled by InitializeSerializationVariableList. The commands refresh its
					// contents in place through SerializationUtil.UpdateSerializationNameList.
					return GetFromStore(() => SerializationVariableList);
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					SetToStore(() => SerializationVariableList, value);
				}
				catch (Exception exception)
				{
					ZWK.D(exception, this, value);
					throw;
				}
			}
		}
		public SerialNumberVariableSettings SelectedSerializationVariable
		{
			get
			{
				try
				{
					// GetSerializationVariable maps each shape's stored SerializationVariableId
					// back to the matching entry of SerializationVariableList.
					return GetSerializationVariablePropertyValue(GetSerializationVariable);
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
			set
			{
				bool? flag = default(bool?);
				bool flag2 = default(bool);
				try
				{
					// Assigning null changes no shape, so a cleared selection never unassigns a
					// variable.
					if (value != null)
					{
						SerialNumberVariableSettings settings = value;
						flag = IsIgnoreNewLineInSerailizationText;
						flag2 = AWK.A(12224) != 0;
						// The candidate is checked against the current ignore-newline setting
						// before any shape is changed. If it fails, an error naming the variable
						// is shown, and the shapes and canvas are refreshed so the view shows the
						// shapes' actual selection again.
						if (IsValidTextForTextShapes(settings, flag.GetValueOrDefault() == flag2 & flag.HasValue))
						{
							if (SetSerializationVariablePropertyValue(SetSerializationVariable, value, AWK.A(12228) != 0))
							{
								SetToStore(() => SelectedSerializationVariable, value);
							}
						}
						else
						{
							MessageBoxUtil.ShowError(string.Format(ZVK.A(58145), value.VariableName));
							Shape2DPropertyPageService.OnAllShapePropertyChanged();
							Shape2DPropertyPageService.UpdateCanvas();
						}
					}
				}
				catch (Exception exception)
				{
					ZWK.E(exception, this, value, flag, flag2);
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
					// A new command instance is created on every read of this property.
					return new DelegateCommand(ExecuteAddSerializationVariable);
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
		}
		public DelegateCommand EditSerializationVariableCommand
		{
			get
			{
				try
				{
					// Edit and delete are both enabled only while a serialization variable is
					// selected.
					return new DelegateCommand(ExecuteEditSerializationVariable, CanEditSerializationVariable);
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
		}
		public DelegateCommand DeleteSerializationVariableCommand
		{
			get
			{
				try
				{
					return new DelegateCommand(ExecuteDeleteSerializationVariable, CanDeleteSerializationVariable);
				}
				catch (Exception exception)
				{
					ZWK.A(exception, this);
					throw;
				}
			}
		}
		/// <summary>
		/// The name is written only when ValidateVariableNameAndPrompt accepts it and it differs
		/// from the current one. Assigning the same name again changes nothing, although validation
		/// still runs.
		/// </summary>
		private void SetVariableName(IxtadorShape shape, string name)
		{
			IxtadorText textShape = default(IxtadorText);
			string value = default(string);
			try
			{
				textShape = (IxtadorText)shape;
				value = textShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName;
				if (ValidateVariableNameAndPrompt(value, name) && value != name)
				{
					textShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName = name;
				}
			}
			catch (Exception exception)
			{
				ZWK.C(exception, this, shape, name, textShape, value);
				throw;
			}
		}
		private string GetVariableName(IxtadorShape shape)
		{
			try
			{
				IxtadorText ixtadorText = (IxtadorText)shape;
				return ixtadorText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName;
			}
			catch (Exception exception)
			{
				ZWK.D(exception, this, shape);
				throw;
			}
		}
		/// <summary>
		/// Leaves the uniqueness check to the page service. GetNextVariableName depends on this
		/// method to probe candidate names.
		/// </summary>
		private bool IsVariableNameExisting(string name)
		{
			try
			{
				return Shape2DPropertyPageService.VariableNameAlreadyExisting(name);
			}
			catch (Exception exception)
			{
				ZWK.D(exception, this, name);
				throw;
			}
		}
		/// <summary>
		/// Per-shape check used by ValidateDynamicTextVariableName. The name is acceptable exactly
		/// when ValidateVariableName, given the shape's current name and the proposed one, returns
		/// null or empty.
		/// </summary>
		private bool CanSetVariableName(IxtadorShape shape, string name)
		{
			string value = default(string);
			try
			{
				value = ((IxtadorText)shape).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).VariableName;
				return string.IsNullOrEmpty(ValidateVariableName(value, name));
			}
			catch (Exception exception)
			{
				ZWK.E(exception, this, shape, name, value);
				throw;
			}
		}
		private void SetSerializationSupport(IxtadorShape shape, bool enabled)
		{
			IxtadorText ixtadorText = default(IxtadorText);
			TextProperties property = default(TextProperties);
			SerialNumberVariableSettings val = default(SerialNumberVariableSettings);
			bool? flag = default(bool?);
			bool flag2 = default(bool);
			try
			{
				ixtadorText = shape as IxtadorText;
				property = ixtadorText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
				// When serialization is enabled on a shape that is not yet dynamic, the shape
				// first receives a fresh unique name and is then marked dynamic.
				if (enabled)
				{
					if (!property.IsDynamic)
					{
						property.VariableName = GetNextVariableName();
						property.IsDynamic = AWK.A(12232) != 0;
					}
					// With no variable selected, the first list entry is assigned, but only if it
					// passes IsValidTextForTextShapes. An empty list leaves the shape's variable
					// id unchanged.
					if (SelectedSerializationVariable == null)
					{
						val = SerializationVariableList.FirstOrDefault();
						if (val != null)
						{
							SerialNumberVariableSettings candidate = val;
							flag = IsIgnoreNewLineInSerailizationText;
							flag2 = AWK.A(12236) != 0;
							if (IsValidTextForTextShapes(candidate, flag.GetValueOrDefault() == flag2 & flag.HasValue))
							{
								property.SerializationVariableId = val.VariableId;
							}
						}
					}
					// Raised after the first entry may have been assigned, so the selector picks
					// up the shape's new variable.
					RaisePropertyChanged(() => SelectedSerializationVariable);
				}
				// The flag is stored and the text regenerated whether serialization is being
				// enabled or disabled.
				property.IsSerializationSupport = enabled;
				UpdateSerializationText(ixtadorText);
			}
			catch (Exception exception)
			{
				ZWK.G(exception, this, shape, enabled, ixtadorText, property, val, flag, flag2);
				throw;
			}
		}
		private bool GetSerializationSupport(IxtadorShape shape)
		{
			try
			{
				return (shape as IxtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsSerializationSupport;
			}
			catch (Exception exception)
			{
				ZWK.D(exception, this, shape);
				throw;
			}
		}
		private void SetIgnoreNewLine(IxtadorShape shape, bool ignoreNewLine)
		{
			IxtadorText ixtadorText = default(IxtadorText);
			try
			{
				ixtadorText = shape as IxtadorText;
				ixtadorText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsIgnoreNewLineInSerailizationText = ignoreNewLine;
				UpdateSerializationText(ixtadorText);
			}
			catch (Exception exception)
			{
				ZWK.E(exception, this, shape, ignoreNewLine, ixtadorText);
				throw;
			}
		}
		private bool GetIgnoreNewLine(IxtadorShape shape)
		{
			try
			{
				return (shape as IxtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsIgnoreNewLineInSerailizationText;
			}
			catch (Exception exception)
			{
				ZWK.D(exception, this, shape);
				throw;
			}
		}
		/// <summary>
		/// Linear search by VariableId. It returns null when no entry matches the stored id,
		/// including when the list is empty.
		/// </summary>
		private SerialNumberVariableSettings GetSerializationVariable(IxtadorShape shape)
		{
			TextProperties property = default(TextProperties);
			SerialNumberVariableSettings settings = default(SerialNumberVariableSettings);
			IEnumerator<SerialNumberVariableSettings> enumerator = default(IEnumerator<SerialNumberVariableSettings>);
			SerialNumberVariableSettings current = default(SerialNumberVariableSettings);
			try
			{
				property = (shape as IxtadorText).Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
				settings = null;
				enumerator = SerializationVariableList.GetEnumerator();
				try
				{
					while (enumerator.MoveNext())
					{
						current = enumerator.Current;
						if (current.VariableId == property.SerializationVariableId)
						{
							settings = current;
							break;
						}
					}
				}
				finally
				{
					if (enumerator != null)
					{
						enumerator.Dispose();
					}
				}
				return settings;
			}
			catch (Exception exception)
			{
				ZWK.F(exception, this, shape, property, settings, enumerator, current);
				throw;
			}
		}
		private void SetSerializationVariable(IxtadorShape shape, SerialNumberVariableSettings settings)
		{
			IxtadorText ixtadorText = default(IxtadorText);
			TextProperties property = default(TextProperties);
			try
			{
				ixtadorText = shape as IxtadorText;
				property = ixtadorText.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
				// A null settings value leaves the stored id unchanged, but the shape's text is
				// still regenerated.
				if (settings != null)
				{
					property.SerializationVariableId = settings.VariableId;
				}
				UpdateSerializationText(ixtadorText);
			}
			catch (Exception exception)
			{
				ZWK.C(exception, this, shape, settings, ixtadorText, property);
				throw;
			}
		}
		private void AddSerializationVariable()
		{
			bool? flag = default(bool?);
			bool flag2 = default(bool);
			try
			{
				// The dialog receives the shared list, no current variable and the ignore-newline
				// state as a bool. A null tri-state counts as false there.
				if (Shape2DPropertyPageService.ShowSerializationVaraibleEditDialog(AWK.A(12240) != 0, SerializationVariableList, null, (flag = IsIgnoreNewLineInSerailizationText).GetValueOrDefault() == (flag2 = AWK.A(12244) != 0) & flag.HasValue))
				{
					SerializationUtil.UpdateSerializationNameList(SerializationVariableList, Shape2DPropertyPageService.SerialNumberServices);
					// The last entry is chosen through the SelectedSerializationVariable setter,
					// so it passes the same validity check. An empty list yields null, which the
					// setter ignores.
					SelectedSerializationVariable = SerializationVariableList.LastOrDefault();
					RaisePropertyChanged(() => SerializationVariableList);
					Shape2DPropertyPageService.OnAllShapePropertyChanged();
					Shape2DPropertyPageService.UpdateCanvas();
				}
			}
			catch (Exception exception)
			{
				ZWK.B(exception, this, flag, flag2);
				throw;
			}
		}
		private void EditSerializationVariable()
		{
			SerialNumberVariableSettings serialNumberVariableSettings = default(SerialNumberVariableSettings);
			int num = default(int);
			bool? flag = default(bool?);
			bool flag2 = default(bool);
			try
			{
				if (SelectedSerializationVariable != null)
				{
					serialNumberVariableSettings = SelectedSerializationVariable;
					// The position is saved before the dialog so that the selection can be
					// restored by index after the list is refreshed.
					num = SerializationVariableList.IndexOf(serialNumberVariableSettings);
					if (Shape2DPropertyPageService.ShowSerializationVaraibleEditDialog(AWK.A(12248) != 0, SerializationVariableList, SelectedSerializationVariable, (flag = IsIgnoreNewLineInSerailizationText).GetValueOrDefault() == (flag2 = AWK.A(12252) != 0) & flag.HasValue))
					{
						SerializationUtil.UpdateSerializationNameList(SerializationVariableList, Shape2DPropertyPageService.SerialNumberServices);
						// Clamps the saved index into the refreshed list. An index at or beyond
						// Count becomes Count minus an AWK-derived offset, and an index below an
						// AWK-derived lower bound is replaced by a fixed AWK-derived value.
						num = ((num < SerializationVariableList.Count) ? ((num >= AWK.A(12260)) ? num : AWK.A(12264)) : (SerializationVariableList.Count - AWK.A(12256)));
						// Reselecting through the setter re-validates the edited variable against
						// the shapes and regenerates their text.
						SelectedSerializationVariable = SerializationVariableList.ElementAt(num);
						RaisePropertyChanged(() => SerializationVariableList);
						RaisePropertyChanged(() => SelectedSerializationVariable);
						Shape2DPropertyPageService.OnAllShapePropertyChanged();
						Shape2DPropertyPageService.UpdateCanvas();
					}
				}
			}
			catch (Exception exception)
			{
				ZWK.C(exception, this, serialNumberVariableSettings, num, flag, flag2);
				throw;
			}
		}
		private void InitializeSerializationVariableList()
		{
			try
			{
				// A new collection is created and then filled, so bindings are notified of the
				// fresh instance through the RaisePropertyChanged call below.
				SerializationVariableList = new ObservableCollection<SerialNumberVariableSettings>();
				SerializationUtil.UpdateSerializationNameList(SerializationVariableList, Shape2DPropertyPageService.SerialNumberServices);
				RaisePropertyChanged(() => SerializationVariableList);
			}
			catch (Exception exception)
			{
				ZWK.A(exception, this);
				throw;
			}
		}
		/// <summary>
		/// The text is built from page-level state: whether serialization is enabled, the selected
		/// variable and the ignore-newline flag. It is written into this shape only while
		/// serialization is enabled and ShapePropertyUtil.ValidateTextShapeText accepts it.
		/// Otherwise the shape keeps its previous text.
		/// </summary>
		private void UpdateSerializationText(IxtadorText textShape)
		{
			string text = default(string);
			bool? flag = default(bool?);
			bool flag2 = default(bool);
			TextProperties textProperties = default(TextProperties);
			try
			{
				flag = IsSerializationEnabled;
				flag2 = AWK.A(12268) != 0;
				// A null tri-state from the page is treated as disabled for text generation.
				bool enabled = flag.GetValueOrDefault() == flag2 && flag.HasValue;
				SerialNumberVariableSettings selectedVariable = SelectedSerializationVariable;
				flag = IsIgnoreNewLineInSerailizationText;
				flag2 = AWK.A(12272) != 0;
				text = SerializationUtil.GetSerializedText(enabled, selectedVariable, flag.GetValueOrDefault() == flag2 && flag.HasValue, Shape2DPropertyPageService.SerialNumberServices);
				flag = IsSerializationEnabled;
				flag2 = AWK.A(12276) != 0;
				if (flag.GetValueOrDefault() == flag2 && flag.HasValue)
				{
					// A null TextProperties is skipped rather than dereferenced.
					textProperties = textShape.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
					if (textProperties != null && ShapePropertyUtil.ValidateTextShapeText(text))
					{
						textProperties.Text = text;
					}
				}
			}
			catch (Exception exception)
			{
				ZWK.F(exception, this, textShape, text, flag, flag2, textProperties);
				throw;
			}
		}
		private string GetNextVariableName()
		{
			string text = default(string);
			int num = default(int);
			try
			{
				// Candidate names come from a format string and an integer counter. The counter
				// starts at one AWK-derived value and grows by another until
				// IsVariableNameExisting reports the name as free.
				num = AWK.A(12280);
				while (true)
				{
					// InvariantCulture makes the counter format the same way under every user
					// locale.
					text = string.Format(CultureInfo.InvariantCulture, ZVK.A(58831), num);
					if (!IsVariableNameExisting(text))
					{
						break;
					}
					num += AWK.A(12284);
				}
				return text;
			}
			catch (Exception exception)
			{
				ZWK.B(exception, this, text, num);
				throw;
			}
		}
		private void DeleteSerializationVariable()
		{
			SerialNumberVariableSettings serialNumberVariableSettings = default(SerialNumberVariableSettings);
			try
			{
				if (SelectedSerializationVariable != null)
				{
					serialNumberVariableSettings = SelectedSerializationVariable;
					// The page service removes the entry and returns the next variable. Assigning
					// that through the setter validates it, and a null result leaves the shapes
					// unchanged.
					SelectedSerializationVariable = Shape2DPropertyPageService.DeleteSerializationVariableAndGetNextVariable(SerializationVariableList, serialNumberVariableSettings);
					RaisePropertyChanged(() => SerializationVariableList);
					Shape2DPropertyPageService.OnAllShapePropertyChanged();
					Shape2DPropertyPageService.UpdateCanvas();
				}
			}
			catch (Exception exception)
			{
				ZWK.D(exception, this, serialNumberVariableSettings);
				throw;
			}
		}
		private string ValidateDynamicTextVariableName(object value)
		{
			string text = default(string);
			try
			{
				// The as cast means a non-string input reaches CanSetStringPropertyValue as null.
				text = value as string;
				if (!CanSetStringPropertyValue(CanSetVariableName, text))
				{
					// Any shape that rejects the name makes the whole value invalid for the page.
					return VPK.ErroMsg_VariableNameNotValid;
				}
				return string.Empty;
			}
			catch (Exception exception)
			{
				ZWK.B(exception, this, value, text);
				throw;
			}
		}
		private void ExecuteAddSerializationVariable()
		{
			try
			{
				AddSerializationVariable();
			}
			catch (Exception exception)
			{
				ZWK.A(exception, this);
				throw;
			}
		}
		private void ExecuteEditSerializationVariable()
		{
			try
			{
				EditSerializationVariable();
			}
			catch (Exception exception)
			{
				ZWK.A(exception, this);
				throw;
			}
		}
		private bool CanEditSerializationVariable()
		{
			try
			{
				return SelectedSerializationVariable != null;
			}
			catch (Exception exception)
			{
				ZWK.A(exception, this);
				throw;
			}
		}
		private void ExecuteDeleteSerializationVariable()
		{
			try
			{
				DeleteSerializationVariable();
			}
			catch (Exception exception)
			{
				ZWK.A(exception, this);
				throw;
			}
		}
		private bool CanDeleteSerializationVariable()
		{
			try
			{
				return SelectedSerializationVariable != null;
			}
			catch (Exception exception)
			{
				ZWK.A(exception, this);
				throw;
			}
		}
	}
}
