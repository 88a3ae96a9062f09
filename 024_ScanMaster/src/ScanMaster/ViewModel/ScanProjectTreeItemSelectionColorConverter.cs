/*
 * Converts a tree item's view model into a bool for a WPF binding. It first works out a
 * ScanProjectTreeItemSelectionMode from the item, then answers whether that mode equals the
 * binding's ConverterParameter, with the answer flipped when IsInvert is set. A selected data
 * editor is marked active, while an unselected scan project and the DOM collection view models
 * take a mode built from their children's selection: all, some or none. Any exception is logged
 * together with the local state and rethrown. ConvertBack gives null, so the converter only
 * matters from source to target.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace ScanMaster.ViewModel
{
	public class ScanProjectTreeItemSelectionColorConverter : IValueConverter
	{
		/// <summary>
		/// Backing field for IsThreeState. It is only stored and read through its property.
		/// </summary>
		private bool _IsThreeState;
		/// <summary>
		/// Backing field for IsInvert. When true, Convert returns the negation of its equality
		/// test.
		/// </summary>
		private bool _IsInvert;

		/// <summary>
		/// Plain get and set of the backing field, wrapped so that any exception is logged with
		/// this converter (and, on set, the new value) before it is rethrown.
		/// </summary>
		public bool IsThreeState
		{
			get
			{
				try
				{
					return _IsThreeState;
				}
				catch (Exception exception)
				{
					ProgramData.LogUnhandledExceptionObject(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					_IsThreeState = value;
				}
				catch (Exception exception)
				{
					ProgramData.LogUnhandledExceptionObjectValue(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Settable from XAML, so one mode can drive both a visible and a hidden state without a
		/// second converter class.
		/// </summary>
		public bool IsInvert
		{
			get
			{
				try
				{
					return _IsInvert;
				}
				catch (Exception exception)
				{
					ProgramData.LogUnhandledExceptionObject(exception, this);
					throw;
				}
			}
			set
			{
				try
				{
					_IsInvert = value;
				}
				catch (Exception exception)
				{
					ProgramData.LogUnhandledExceptionObjectValue(exception, this, value);
					throw;
				}
			}
		}
		/// <summary>
		/// Both flags start false, so a converter declared with no properties returns true exactly
		/// when the item's mode equals the parameter.
		/// </summary>
		public ScanProjectTreeItemSelectionColorConverter()
		{
		}
		/// <summary>
		/// The locals are declared before the try block so the catch block can log how far the
		/// branches got.
		/// </summary>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			ScanProjectTreeItemSelectionMode scanProjectTreeItemSelectionMode =
				ScanProjectTreeItemSelectionMode.None;
			DataEditorViewModel dataEditorViewModel = null;
			ScanProjectViewModel scanProjectViewModel = null;
			bool flag = false;
			ScriptEditorCollectionViewModel scriptEditorCollectionViewModel = null;
			Model3DCollectionViewModel model3DCollectionViewModel = null;
			AutomationObjectEditorCollectionViewModel
				automationObjectEditorCollectionViewModel = null;
			MarkingProcessCollectionViewModel markingProcessCollectionViewModel = null;
			HardwareProfileIdentityCollectionViewModel
				hardwareProfileIdentityCollectionViewModel = null;
			bool flag2 = false;
			bool flag3 = false;
			bool flag4 = false;
			bool flag5 = false;
			bool flag6 = false;
			try
			{
				if (value != null)
				{
					if (value is DataEditorViewModel)
					{
						dataEditorViewModel = (DataEditorViewModel)value;
						if (dataEditorViewModel.IsSelected)
						{
							// A selected editor of any type except ScanProject or AutomationObject
							// gets DEFAULT_ACTIVE_SELECTION_COLOR. Those two types get
							// ACTIVE_SELECTION.
							if (dataEditorViewModel.EditorType !=
								DataEditorViewModel.DataEditorType.ScanProject &&
								dataEditorViewModel.EditorType !=
								DataEditorViewModel.DataEditorType.AutomationObject)
							{
								scanProjectTreeItemSelectionMode =
									ScanProjectTreeItemSelectionMode.DEFAULT_ACTIVE_SELECTION_COLOR;
							}
							else
							{
								scanProjectTreeItemSelectionMode =
									ScanProjectTreeItemSelectionMode.ACTIVE_SELECTION;
							}
						}
						else if (dataEditorViewModel.EditorType ==
							DataEditorViewModel.DataEditorType.ScanProject)
						{
							// The cast assumes that an editor reporting the ScanProject type is a
							// ScanProjectViewModel. If it is not, the InvalidCastException is
							// logged and rethrown. An unselected editor of any other type keeps
							// the mode None.
							scanProjectViewModel =
								(ScanProjectViewModel)dataEditorViewModel;
							// An empty image collection leaves the mode at None, which differs
							// from INACTIVE_SELECTION when the two are compared with the
							// parameter.
							if (scanProjectViewModel.ScanImageVMCollection.Count > 0)
							{
								// The first image sets the starting mode: ACTIVE_SELECTION if it
								// is selected, INACTIVE_SELECTION if not. The rest are then
								// scanned, so only a group with every child selected is active.
								flag = scanProjectViewModel.ScanImageVMCollection[0].IsSelected;
								scanProjectTreeItemSelectionMode =
									flag ?
									ScanProjectTreeItemSelectionMode.ACTIVE_SELECTION : ScanProjectTreeItemSelectionMode.INACTIVE_SELECTION;
								if (scanProjectViewModel.ScanImageVMCollection.Count > 1)
								{
									// Any child whose selection differs from the first turns the
									// group INDETERMINATE. For example, [false, true, false] gives
									// INDETERMINATE, [false, false] gives INACTIVE_SELECTION and
									// [true, true] gives ACTIVE_SELECTION.
									foreach (ScanImageViewModel scanImageViewModel in
										scanProjectViewModel.ScanImageVMCollection)
									{
										// The loop revisits index 0, which is harmless because
										// that child always matches itself.
										if (flag ^ scanImageViewModel.IsSelected)
										{
											scanProjectTreeItemSelectionMode =
												ScanProjectTreeItemSelectionMode.INDETERMINATE;
											break;
										}
									}
								}
							}
						}
					}
					else if (value is DOMViewModel)
					{
						// Each as cast yields null unless the object is that collection type. The
						// else-if chain below then uses the first non-null match in the written
						// order. A DOMViewModel that is none of these keeps None.
						DOMViewModel dOMViewModel = (DOMViewModel)value;
						scriptEditorCollectionViewModel =
							dOMViewModel as ScriptEditorCollectionViewModel;
						model3DCollectionViewModel =
							dOMViewModel as Model3DCollectionViewModel;
						automationObjectEditorCollectionViewModel =
							dOMViewModel as 
							AutomationObjectEditorCollectionViewModel;
						markingProcessCollectionViewModel =
							dOMViewModel as MarkingProcessCollectionViewModel;
						hardwareProfileIdentityCollectionViewModel =
							dOMViewModel as 
							HardwareProfileIdentityCollectionViewModel;
						// Each collection branch repeats the rule used for scan images: all
						// children selected gives ACTIVE_SELECTION, a mix gives
						// INDETERMINATE, none selected gives INACTIVE_SELECTION.
						if (scriptEditorCollectionViewModel != null)
						{
							// As with scan images, an empty collection keeps None rather than
							// INACTIVE_SELECTION.
							if (scriptEditorCollectionViewModel.ScriptEditorVMCollection.Count > 0)
							{
								flag2 =
									scriptEditorCollectionViewModel.ScriptEditorVMCollection[0].
									IsSelected;
								scanProjectTreeItemSelectionMode =
									flag2 ?
									ScanProjectTreeItemSelectionMode.ACTIVE_SELECTION : ScanProjectTreeItemSelectionMode.INACTIVE_SELECTION;
								if (scriptEditorCollectionViewModel.ScriptEditorVMCollection.Count > 1)
								{
									foreach (ScriptEditorViewModel scriptEditorViewModel in
										scriptEditorCollectionViewModel.ScriptEditorVMCollection)
									{
										if (flag2 ^ scriptEditorViewModel.IsSelected)
										{
											scanProjectTreeItemSelectionMode =
												ScanProjectTreeItemSelectionMode.INDETERMINATE;
											break;
										}
									}
								}
							}
						}
						else if (model3DCollectionViewModel != null)
						{
							if (model3DCollectionViewModel.Model3DVMCollection.Count > 0)
							{
								flag3 = model3DCollectionViewModel.Model3DVMCollection[0].IsSelected;
								scanProjectTreeItemSelectionMode =
									flag3 ?
									ScanProjectTreeItemSelectionMode.ACTIVE_SELECTION : ScanProjectTreeItemSelectionMode.INACTIVE_SELECTION;
								if (model3DCollectionViewModel.Model3DVMCollection.Count > 1)
								{
									foreach (Model3DViewModel model3DViewModel in model3DCollectionViewModel.Model3DVMCollection)
									{
										if (flag3 ^ model3DViewModel.IsSelected)
										{
											scanProjectTreeItemSelectionMode =
												ScanProjectTreeItemSelectionMode.INDETERMINATE;
											break;
										}
									}
								}
							}
						}
						else if (automationObjectEditorCollectionViewModel != null)
						{
							if (automationObjectEditorCollectionViewModel.
								AutomationObjectEditorVMCollection.Count > 0)
							{
								flag4 = automationObjectEditorCollectionViewModel.
									AutomationObjectEditorVMCollection[0].IsSelected;
								scanProjectTreeItemSelectionMode =
									flag4 ?
									ScanProjectTreeItemSelectionMode.ACTIVE_SELECTION : ScanProjectTreeItemSelectionMode.INACTIVE_SELECTION;
								if (automationObjectEditorCollectionViewModel.
									AutomationObjectEditorVMCollection.Count > 1)
								{
									foreach (AutomationObjectEditorViewModel
										automationObjectEditorViewModel in
										automationObjectEditorCollectionViewModel.
										AutomationObjectEditorVMCollection)
									{
										if (flag4 ^ automationObjectEditorViewModel.IsSelected)
										{
											scanProjectTreeItemSelectionMode =
												ScanProjectTreeItemSelectionMode.INDETERMINATE;
											break;
										}
									}
								}
							}
						}
						else if (markingProcessCollectionViewModel != null)
						{
							if (markingProcessCollectionViewModel.
								MarkingProcessVMCollection.Count > 0)
							{
								flag5 = markingProcessCollectionViewModel.
									MarkingProcessVMCollection[0].IsSelected;
								scanProjectTreeItemSelectionMode =
									flag5 ?
									ScanProjectTreeItemSelectionMode.ACTIVE_SELECTION : ScanProjectTreeItemSelectionMode.INACTIVE_SELECTION;
								if (markingProcessCollectionViewModel.
									MarkingProcessVMCollection.Count > 1)
								{
									foreach (MarkingProcessViewModel markingProcessViewModel in
										markingProcessCollectionViewModel.MarkingProcessVMCollection)
									{
										if (flag5 ^
											markingProcessViewModel.IsSelected)
										{
											scanProjectTreeItemSelectionMode =
												ScanProjectTreeItemSelectionMode.INDETERMINATE;
											break;
										}
									}
								}
							}
						}
						else if (hardwareProfileIdentityCollectionViewModel != null)
						{
							if (hardwareProfileIdentityCollectionViewModel.
								HardwareProfileIdentityVMCollection.
								Count > 0)
							{
								flag6 = hardwareProfileIdentityCollectionViewModel.
									HardwareProfileIdentityVMCollection[0].IsSelected;
								scanProjectTreeItemSelectionMode = flag6 ? ScanProjectTreeItemSelectionMode.ACTIVE_SELECTION : ScanProjectTreeItemSelectionMode.INACTIVE_SELECTION;
								if (hardwareProfileIdentityCollectionViewModel.
									HardwareProfileIdentityVMCollection.Count > 1)
								{
									foreach (HardwareProfileIdentityViewModel
										hardwareProfileIdentityViewModel in
										hardwareProfileIdentityCollectionViewModel.
										HardwareProfileIdentityVMCollection)
									{
										if (flag6 ^
											hardwareProfileIdentityViewModel.IsSelected)
										{
											scanProjectTreeItemSelectionMode =
												ScanProjectTreeItemSelectionMode.INDETERMINATE;
											break;
										}
									}
								}
							}
						}
					}
				}
				// The mode is a boxed enum, and Equals is true only when the parameter is the same
				// enum type with the same value. A string parameter such as "ACTIVE_SELECTION"
				// always compares false. Example: with mode INDETERMINATE and parameter
				// ACTIVE_SELECTION, the result is false, or true when IsInvert is set. A null
				// value gives None, so it matches a None parameter.
				if (!IsInvert)
				{
					return (scanProjectTreeItemSelectionMode).Equals(parameter);
				}
				return
					(((scanProjectTreeItemSelectionMode).Equals(parameter)) == false);
			}
			catch (Exception exception)
			{
				// Every branch local and flag is included, so the log shows which view model type
				// matched and what the first child's selection was when the failure happened.
				ProgramData.LogUnhandledExceptionObject(exception, new object[]
				{
					this, value, targetType, parameter, culture,
					scanProjectTreeItemSelectionMode, dataEditorViewModel,
					scanProjectViewModel, flag, scriptEditorCollectionViewModel,
					model3DCollectionViewModel, automationObjectEditorCollectionViewModel,
					markingProcessCollectionViewModel,
					hardwareProfileIdentityCollectionViewModel,
					flag2, flag3, flag4, flag5, flag6
				});
				// A bare throw keeps the original stack trace for the caller after logging.
				throw;
			}
		}
		/// <summary>
		/// Returns null whatever it is given. The bool produced by Convert cannot be turned back
		/// into a view model.
		/// </summary>
		public object ConvertBack(object value, Type targetType, object parameter,
			CultureInfo culture)
		{
			try
			{
				return null;
			}
			catch (Exception exception)
			{
				// Logs the call's full arguments in the same way as Convert before rethrowing.
				ProgramData.LogUnhandledExceptionObjectValueTypeParameterCulture(
					exception, this, value, targetType, parameter, culture);
				throw;
			}
		}
	}
}
