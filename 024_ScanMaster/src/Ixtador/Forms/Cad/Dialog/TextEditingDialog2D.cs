using System.Windows.Forms;
using Ixtador.Framework.Shapes;
using System;
using ScanMaster.Data.Project;
using System.Collections.Generic;
using Ixtador.Framework;
using Ixtador.Framework.Factory;
using Ixtador.Forms.Cad.TextEditor;
using WelveVex.ScanDevice.Base;
using Ixtador.Forms.Cad;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using System.Globalization;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using Ixtador.Framework.UndoRedo;
using ScanMasterDesigner.Framework;
namespace Ixtador.Forms.Cad.Dialog
{
		///<summary>
		/// Dialog to enter the characteristics of text.
		///</summary>
	internal partial class TextEditingDialog2D : Office2007Form, ITextEditingDialog, ICanvasDialog {
		#region Methods

		#region Private Methods

		/// <summary>
		/// Sets the text editor from a path text.
		/// </summary>
		private void SetTextEditorFromPathText(IxtadorPathText pathText) {
			try {
				// Instantiation
				this.ixtadorPathText = new IxtadorPathText();

				// Value copying
				this.ixtadorPathText                                      = pathText;
				this.textDirection                             = pathText.TextDirection;
				this.textAlignment                             = pathText.TextAlign;
				this.startDistance                         = pathText.StartOffset;
				this.gridDistance                          = pathText.PathTextSpace;
				this.pathTextDeform                                                   = pathText.PathTextDeform;
				this.pathTextReverse                                                = pathText.PathTextReverse;
				// The shear angle is read from the extender property bag, not from a typed member.
				this.shearAngle                            = pathText.Extender.GetProperty<Single>("ShearAngle");
				// The scale is stored as a factor and shown as a percentage, so 1.2 is displayed
				// as 120.
				this.numericTextBoxScaleX.TextBoxValue = pathText.ScaleX * 100.0F;
				this.numericTextBoxScaleY.TextBoxValue = pathText.ScaleY * 100.0F;
			} catch (Exception e) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(e, this, pathText);
				throw;
			}
		} // End of the SetTextEditorFromPathText method

		private static void SetTextBoxEnable(NumericTextBox textBox, bool enable, float textBoxValue) {
			try {
				// Empty text if the item is enabled
				if (enable) {
					// When enable is true, the box is left blank and empty text is allowed.
					// Otherwise the given value is shown and empty text is refused.
					textBox.AllowEmptyText = true;
					textBox.Text           = string.Empty;
				} else {
					textBox.AllowEmptyText = false;
					textBox.TextBoxValue   = textBoxValue;
				}
			} catch (Exception e) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(e, textBox, enable, textBoxValue);
				throw;
			}
		} // End of the SetTextBoxEnable method


		#endregion // End of the private sector

		#region Internal&External Methods

		#region Event metohd

		/// <summary>
		/// Event method when the clear of Undo/Redo is done
		/// </summary>
		private void undoredostack_Cleared (object sender, UndoRedoEventArgs e) {
			try {
				// Undo button settings
				this.toolStripBtnUndo.Enabled = this.characterShapeEditor.UndoRedoStack.CanUndo;
				// Redo button settings
				this.toolStripBtnRedo.Enabled = this.characterShapeEditor.UndoRedoStack.CanRedo;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, sender, e);
				throw;
			}
		} // end of undoredostack_Cleared method

		private void undoredostack_Chained (object sender, UndoRedoEventArgs e) {
			try {
				// Undo button settings
				this.toolStripBtnUndo.Enabled = this.characterShapeEditor.UndoRedoStack.CanUndo;
				// Redo button settings
				this.toolStripBtnRedo.Enabled = this.characterShapeEditor.UndoRedoStack.CanRedo;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, sender, e);
				throw;
			}
		} // end of undoredostack_Chained method

		/// <summary>
		/// Event method when the undo/redo Stack is retrieved
		/// </summary>
		private void undoredostack_PreviousActionTokenIssued (object sender, ActionTokenIssueEventArgs e) {
			try {
				// Undo button settings
				this.toolStripBtnUndo.Enabled = this.characterShapeEditor.UndoRedoStack.CanUndo;
				// Redo button settings
				this.toolStripBtnRedo.Enabled = this.characterShapeEditor.UndoRedoStack.CanRedo;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, sender, e);
				throw;
			}
		} // end of undoredostack_PreviousActionTokenIssued method

		/// <summary>
		/// Event method of pulling up the undo/redo stack
		/// </summary>
		private void undoredostack_NextActionTokenIssued (object sender, UndoRedoGroupEventArgs e) {
			try {
				// Undo button settings
				this.toolStripBtnUndo.Enabled = this.characterShapeEditor.UndoRedoStack.CanUndo;
				// Redo button settings
				this.toolStripBtnRedo.Enabled = this.characterShapeEditor.UndoRedoStack.CanRedo;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, sender, e);
				throw;
			}
		} // end of undoredostack_NextActionTokenIssued method

		/// <summary>
		/// Close button click event method
		/// </summary>
		private void buttonXCancel_Click (Object sender, EventArgs e) {

			// For dynamic text this button still saves: when the checks and the variable name
			// pass, the user data is stored and DialogResult is left unchanged. Only a failed
			// check falls through to Cancel.
			try {
				// If the character is not dynamic
				if (!isDynamic) {
					// If the character is not generated...
					if (!ExceptionRaisingCheck()) {
						// DialogResult set to Cancel
						this.DialogResult = DialogResult.Cancel;
						return;
					}
				} else {
					// If it is a dynamic character and is generated ...
					if (ExceptionRaisingCheck() && DialogResultSetting()) {
						SettingUserData();
						return;
					}
					// DialogResult set to Cancel
					this.DialogResult = DialogResult.Cancel;
				}
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, sender, e);
				throw;
			}
		} // end of buttonXCancel_Click method

		/// <summary>
		/// Function to determine after exception checking
		/// </summary>
		private bool ExceptionRaisingCheck () {
			MessageBoxOptions rtlReading          = 0;
			IxtadorShape    inVariantPathText             = null;  // Invariant if path text
			bool        isShapeNotEmptyDataForSaving     = true;  // Preservation of character data check variable
			IxtadorPathText variantPathText = null;
			IxtadorText     variantText = null;
			MessageBoxOptions emptyDataRtlReading = 0;
			try {
				// Array Settings
				NumericTextBox[] numericTextBoxArr = {
					numericTextBoxCharScaleX,
					numericTextBoxCharScaleY,
					numericTextBoxScaleX,
					numericTextBoxScaleY,
					numericTextBoxStartDistance,
					numericTextBoxGridDistance,
					numericTextBoxHatchSpacing
				};
				// Numeric TextBox Validation Act
				if (!NumericTextBox.ValidateTextBoxesAndShowError(numericTextBoxArr)) {
					return false;
				}
				// Check whether the character editing engine is empty
				if (IsEmptyCharacterEditingEngine()) {
					bool isSetFocus = this.textEditorAdvance2D1.Focus();  // Focus setting
					// DialogResult None keeps the dialog open so the user can type some text.
					this.DialogResult = DialogResult.None;
					// Right-to-left UI cultures get right-to-left reading and right alignment in
					// the message box.
					if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true) {
						rtlReading = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
					} else {
						rtlReading = 0;
					}
					DialogResult result = MessageBox.Show(Resources.ErrorMsg_CustomTextEditingDialog_TextEmptyOrNull, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Information, MessageBoxDefaultButton.Button1, rtlReading);
					return false;
				}

				// Need substitution ixtadorPathText(entered) Check set
				bool isNeedSubstitutionPathText      = ixtadorPathText != null || pathText != null || ixtadorTextType == 1;

				if (isNeedSubstitutionPathText) {
					if (ixtadorPathText != null) {
						inVariantPathText = ixtadorPathText.Path;
					} else if (path != null) {
						inVariantPathText = path;
					}
				}
				// If you can do path text according to the path text availability ...
				if (inVariantPathText != null) {
					variantPathText = (IxtadorPathText) ShapeFactory.CreateShape(IxtadorShapeType.PathText);
					variantPathText.Path = inVariantPathText;
					// Method for setting the character data of each character
					this.SetIxtadorTextData(variantPathText);
					// The generated shape counts as having data only when both corner points are
					// set. Otherwise the empty-data message is shown and the check fails.
					if (variantPathText.CbnLowerLeft != null && variantPathText.CbnUpperRight != null) {
						isShapeNotEmptyDataForSaving = false;
					}
				} else {
					// Without path text ...
					variantText = (IxtadorText)ShapeFactory.CreateShape(IxtadorShapeType.Text);
					// One-by-one settings for rendering text for each character
					this.SetSpecialCharEditor(variantText);
					if (variantText.CbnLowerLeft != null && variantText.CbnUpperRight != null) {
						isShapeNotEmptyDataForSaving = false;
					}
				}

				// If the body is empty ...
				if (isShapeNotEmptyDataForSaving) {
					if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true) {
						emptyDataRtlReading = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
					} else {
						emptyDataRtlReading = 0;
					}
					MessageBox.Show(Resources.ErrorMsg_CustomTextEditingDialog_TextDataEmpty, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, emptyDataRtlReading);

					return false;
				}
				return true;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, rtlReading, inVariantPathText, isShapeNotEmptyDataForSaving, variantPathText, variantText, emptyDataRtlReading);
				throw;
			}
		} // End of the ExceptionRaisingCheck method

		/// <summary>
		/// Check for duplicates in variable names.
		/// </summary>
		private bool IsAlreadyExistVariableInProject (string variableName) {
			try {
				// When there is no variable store, every name is reported as unused.
				if (laserVariablesStore != null) {
					if (!string.IsNullOrEmpty(variableBeforePress)) {
						foreach (string str in laserVariablesStore.VariableNames) {
							// The comparison is ordinal and case-sensitive, so "Var" and "var"
							// count as different names.
							if (string.Compare(variableName, str, StringComparison.Ordinal) == 0) {
								// A match equal to the name held before editing is skipped, so
								// saving a variable under its own unchanged name is not reported
								// as a duplicate.
								if (string.Compare(variableName, variableBeforePress, StringComparison.Ordinal) == 0) {
									continue;
								} else {
									return true;
								}
							}
						}

						// Names are checked against both the store's list and the project's laser
						// variables. A clash in either one counts as a duplicate.
						foreach (string str in laserVariablesStore.ScanProject.LaserVariables.Keys) {
							if (string.Compare(variableName, str, StringComparison.Ordinal) == 0) {
								if (string.Compare(variableName, variableBeforePress, StringComparison.Ordinal) == 0) {
									continue;
								} else {
									return true;
								}
							}
						}
					} else {
						foreach (string str in laserVariablesStore.VariableNames) {
							if (string.Compare(variableName, str, StringComparison.Ordinal) == 0) {
								return true;
							}
						}

						foreach (string str in laserVariablesStore.ScanProject.LaserVariables.Keys) {
							if (string.Compare(variableName, str, StringComparison.Ordinal) == 0) {
								return true;
							}
						}
					}
				}

				return false;
			} catch (Exception e) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(e, this, variableName);
				throw;
			}
		} // End of the IsAlreadyExistVariableInProject method

		/// <summary>
		/// Check for variable validity.
		/// </summary>
		private bool IsVariableValidity (string variableName) {
			MessageBoxOptions rtlReading = 0;
			string errorMessage = null;
			try {
				if (CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft == true) {
					rtlReading = MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign;
				} else {
					rtlReading = 0;
				}

				// Non-dynamic text always passes, because only dynamic text carries a variable
				// name.
				if (this.isDynamic == true) {
					errorMessage = string.Empty;
					if (!UserTextInputValidator.IsValidVariableName(variableName, out errorMessage)) {
						DialogResult eReturnEdit = MessageBox.Show(errorMessage, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, rtlReading);
						return false;
					} else {
						// Check whether the same name already exists in the project
						if (IsAlreadyExistVariableInProject(variableName) == true) {
							DialogResult eReturnEdit = MessageBox.Show(Resources.ErrorMsg_CustomTextEditingDialog_VariableNameAlreadyUsed, ApplicationInformation.ApplicationName, MessageBoxButtons.OK, MessageBoxIcon.Error, MessageBoxDefaultButton.Button1, rtlReading);
							return false;
						}
					}
				}

				return true;

			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, variableName, rtlReading, errorMessage);
				throw;
			}
		} // End of the IsVariableValidity method

		/// <summary>
		/// DialogResult Method of setting
		/// </summary>
		private bool DialogResultSetting () {

			try {
				// Check the validity of the trimmed variable name
				if (IsVariableValidity(userVariableName.Text.Trim())) {
					// The trimmed name is stored only after it passes validation, so "  abc " is
					// saved as "abc".
					this.userCharData.VariableName = userVariableName.Text.Trim();
					return true;
				}
				return false;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this);
				throw;
			}
		} // End of the DialogResultSetting method

		/// <summary>
		/// Save all user-related information
		/// </summary>	
		private void SettingUserData () {
			char[] charsToBeEmbeded = null;
			int i = 0;
			char[] charsToRender = null;
			int m = 0;
			char value = '\0';
			EmbeddingUnicodeSubRange uniRange = null;

			try {
				// Mark the character as dynamic
				userCharData.IsDynamic   = true;
				userCharData.VariableName = userVariableName.Text.Trim();

				// Text data preservation
				userCharData.Text = this.characterShapeEditor.GetText();

				// Text height
				userCharData.TextHeight = float.Parse(textBoxControlCharSize.Text, CultureInfo.CurrentCulture);


				// font name settings
				if (fontListViewOnDrawFillFontComboBoxEditor.SelectedFont != null) {
					userCharData.FontName = fontListViewOnDrawFillFontComboBoxEditor.SelectedFontName;
				}
				// Font Embedding Settings
				userCharData.Embed                      = true;
				// Horizontal character interval
				userCharData.HorizontalCharacterGap = (float) this.characterShapeEditor.GetCurrentCursorSetting().HorizontalCharGap;

				SettingUserCursorValues();

				SettingUserEmbeddingValues();

				// Embed was set to true just above, so this block runs unless one of the two calls
				// before it clears the flag.
				if (userCharData.Embed) {
					// Remove custom ranges added earlier
					for (i = fontEmbeddingSettingData.EmbeddingUnicodeSubRangeList.Count - 1; i >= 0; i--) {
						if (fontEmbeddingSettingData.EmbeddingUnicodeSubRangeList[i].CustomRange) {
							fontEmbeddingSettingData.EmbeddingUnicodeSubRangeList.RemoveAt(i);
						}
					}

					charsToBeEmbeded = this.enteredCharTBox.Text.ToCharArray();

					// Add custom ranges based on the contents text box
					charsToRender = charsToBeEmbeded;
					// Each typed character becomes its own one-character custom range. A character
					// typed twice adds two ranges.
					for (m = 0; m < charsToRender.Length; m++) {
						value = charsToRender[m];
						// Add custom range to the collection
						uniRange                  = new EmbeddingUnicodeSubRange ();
						uniRange.CustomRange       = true;
						uniRange.Selected           = false;
						uniRange.UnicodeRange      = new UnicodeRange(value, value);
						uniRange.UnicodeSubRangeName = "Custom";
						fontEmbeddingSettingData.EmbeddingUnicodeSubRangeList.Add(uniRange);
					}
					// Unicode Range Settings
					userCharData.SetEmbedList(fontEmbeddingSettingData.GetEmbedIndexArray(hwFontListSelectorA1.CharCount() + charsToBeEmbeded.Length));
				}
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, charsToBeEmbeded, i, charsToRender, m, value, uniRange);
				throw;
			}
		} // End of the SettingUserData method

		private bool IsEmptyCharacterEditingEngine () {
			bool isEmpty = false;
			string text = null;
			int i = 0;
			try {
				isEmpty = true;
				text = this.characterShapeEditor.GetText();
				if (text != null) {
					for (i = 0; i < text.Length; i++) {
						// Text made only of carriage returns, line feeds and NULs counts as empty,
						// and so does null text.
						if (text[i] != '\r' && text[i] != '\n' && text[i] != '\0') {
							isEmpty = false;
							break;
						}
					}
				}
				return isEmpty;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, isEmpty, text, i);
				throw;
			}

		} // End of the IsEmptyCharacterEditingEngine method

		/// <summary>
		/// Validity of Rendering Characters Transfer Method
		/// </summary>
		private static bool IsUserTextValidity (string userText) {
			bool isValidity = false;
			int i = 0;
			try {
				isValidity = true;
				// At least 1 character in variable declaration
				if (userText.Length > 0) {
					// The first letter is the alphabet
					if (!Char.IsLetter(userText[0])) {
						isValidity = false;
					}

					if (isValidity) {
						// English alphabet and also consist of numbers
						for (i = 1; i < userText.Length; i++) {
							// Letter or Number
							if (!Char.IsLetterOrDigit(userText[i])) {
								// Underscore is allowed
								if (userText [i] != '_') {
									isValidity = false;
									break;
								}
							}
						}
					}
				} else {
					isValidity = false;
				}

				return isValidity;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, userText, isValidity, i);
				throw;
			}
		} // End of the IsUserTextValidity method

		/// <summary>
		/// Loads the font embedding settings into the font list selector
		/// </summary>
		private void SettingUserTextApperenceValues () {
			List<FontEmbeddingSettingCheckBoxItem> fontEmbeddingSettingCheckBoxItemList = null;
			string fontEmbeddingEntry = null;
			CursorSetting cursorSetting = null;
			IEnumerator<EmbeddingUnicodeSubRange> embEnumer = null;
			EmbeddingUnicodeSubRange subRange = null;
			List<char> charList = null;
			int x = 0;
			char tmpChar = '\0';
			FontEmbeddingSettingCheckBoxItem fontEmbeddingSettingCheckBoxItem = null;

			try {
				fontEmbeddingSettingCheckBoxItemList = new List<FontEmbeddingSettingCheckBoxItem>();

				// Clear the entered characters
				this.enteredCharTBox.Text = string.Empty;
				fontEmbeddingEntry          = string.Empty;

				// Get current cursor settings
				cursorSetting               = this.characterShapeEditor.GetCurrentCursorSetting();

				// Get font list for font embedding
				if (fontEmbeddingSettingData != null) {
					// Create Font Embedding List Items
					embEnumer = fontEmbeddingSettingData.EmbeddingUnicodeSubRangeList.GetEnumerator();
					try {
						while (embEnumer.MoveNext()) {
							subRange = embEnumer.Current;
							// Custom ranges are turned back into characters for the text box and
							// are not listed as checkboxes. Ranges the current font lacks are
							// deselected in the shared settings data, not only in the list.
							if (subRange.CustomRange) {
								charList = GetCharListFromUnicodeRange(subRange.UnicodeRange);
								// Append each character of the range
								for (x = 0; x < charList.Count; x ++) {
									tmpChar = charList[x];
									fontEmbeddingEntry +=tmpChar.ToString();
								}
							} else if (fontListViewOnDrawFillFontComboBoxEditor.SelectedFont != null && cursorSetting != null) {
								// If the selected font allows a range of Unicode characters
								if (UnicodeRangeUtilityFunctions.FontHasUnicodeRange(cursorSetting.FontFace, (int) subRange.UnicodeRange.StartingCharacter, (int) subRange.UnicodeRange.EndingCharacter)) {
									fontEmbeddingSettingCheckBoxItem            = new FontEmbeddingSettingCheckBoxItem();
									fontEmbeddingSettingCheckBoxItem.DisplayText    = subRange.UnicodeSubRangeName;
									fontEmbeddingSettingCheckBoxItem.CheckState = subRange.Selected ? CheckState.Checked : CheckState.Unchecked;
									fontEmbeddingSettingCheckBoxItemList.Add(fontEmbeddingSettingCheckBoxItem);
								} else {
									// Unselect embedded setting if the selected font does not support this range
									subRange.Selected = false;
								}
							}
						}
					} finally {
						// The enumerator is disposed by hand because it is walked without foreach.
						if (embEnumer != null) {
							embEnumer.Dispose();
						}
					}

					// Set the checkbox list content
					hwFontListSelectorA1.SetRangeSettings(fontEmbeddingSettingCheckBoxItemList);

					// Adding a custom range to the collection
					hwFontListSelectorA1.SetCustomRangeToList(BoundaryVectorTextFontListSelector.CustomRangeListAddingOption.DonotAddToUnicodeList);

					// value settings
					this.enteredCharTBox.Text = fontEmbeddingEntry;
				}
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, fontEmbeddingSettingCheckBoxItemList, fontEmbeddingEntry, cursorSetting, embEnumer, subRange, charList, x, tmpChar, fontEmbeddingSettingCheckBoxItem);
				throw;
			}
		} // End of the SettingUserTextApperenceValues method

		/// <summary>
		/// UnicodeConvert to character list convert method (by range)
		/// </summary>
		private static List<char> GetCharListFromUnicodeRange (UnicodeRange uniRange) {
			List<char> charList = null;
			int i = 0;
			try {
				charList = new List<char>();
				// Both ends of the range are inclusive, so 'A' to 'C' gives three characters.
				for (i = (int) uniRange.StartingCharacter; i <= (int) uniRange.EndingCharacter; i++) {
					charList.Add((char)i);
				}
				return charList;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, uniRange, charList, i);
				throw;
			}
		} // End of the GetCharListFromUnicodeRange method

		/// <summary>
		/// Label setting method based on unit
		/// </summary>
		private void SettingByUnitBasedLabel (Unit unit) {
			try {
				// Set the letter height label to mm in the case of mm
				if (unit.UnitType == UnitType.Millimeters) {
					this.labelTextHeight.Text = Resources.DynamicUIData_CustomTextEditingDialog_TextHeightMm;
				}

				// Set the letter height label to Bit in the case of Bits
				if (unit.UnitType == UnitType.Bits) {
					this.labelTextHeight.Text = Resources.DynamicUIData_CustomTextEditingDialog_TextHeightBit;
				}

				// Set the letter height label to inches in the case of inches.
				if (unit.UnitType == UnitType.Inches) {
					this.labelTextHeight.Text = Resources.DynamicUIData_CustomTextEditingDialog_TextHeightInch;
				}

			} catch (Exception e) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(e, this, unit);
				throw;
			}
		} // End of the SettingByUnitBasedLabel method

		/// <summary>
		/// Adapted to unit appearance height
		/// </summary>
		private void LoadZoomFactorFromUnitBasedItem () {
			float[] zoomFactorFromUnitBaseItems = null;
			int i = 0;
			float tmpNum = 0;
			try {
				this.comboBoxZoomScaleFactor.Items.Clear();
				// The zoom values are shown in the current culture's number format.
				zoomFactorFromUnitBaseItems = new[] { 1000.00f, 2000.00f, 5000.00f, 10000.00f };

				for (i = 0; i < zoomFactorFromUnitBaseItems.Length; i++) {
					tmpNum = zoomFactorFromUnitBaseItems[i];
					int itemIndex = this.comboBoxZoomScaleFactor.Items.Add(tmpNum.ToString(CultureInfo.CurrentCulture));
				}

			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, zoomFactorFromUnitBaseItems, i, tmpNum);
				throw;
			}
		} // End of the LoadZoomFactorFromUnitBasedItem method

		private void LoadTextHeightFromUnitBasedItem () {
			float[] tmpFloat = null;
			UnitType unitType = default(UnitType);
			float[] textHeightFromUnitBaseItems = null;
			int j = 0;
			float tmpTextHeight = 0;
			try {
				this.comboBoxTextHeight.Items.Clear();
				tmpFloat  = new float[0];
				unitType = unit.UnitType;

				if (unitType == UnitType.Millimeters) {
					// Text-height presets are in millimetres.
					tmpFloat = new[] { 1.2f, 1.8f, 3.0f, 4.5f, 7.0f, 10.0f };
					// digits records how many decimals suit the unit: one for millimetres, two for
					// inches.
					digits = 1;
				} else if (unitType == UnitType.Inches) {
					// Text-height presets are in inches.
					tmpFloat = new[] { 0.05f, 0.075f, 0.12f, 0.18f, 0.25f, 0.5f };
					digits = 2;
				}

				textHeightFromUnitBaseItems = tmpFloat;
				for (j = 0; j < textHeightFromUnitBaseItems.Length; j++) {
					tmpTextHeight = textHeightFromUnitBaseItems[j];
					this.comboBoxTextHeight.Items.Add(tmpTextHeight.ToString(CultureInfo.CurrentCulture));
				}
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, tmpFloat, unitType, textHeightFromUnitBaseItems, j, tmpTextHeight);
				throw;
			}
		} // End of the LoadTextHeightFromUnitBasedItem method

		private static void LoadLineStyleUnidirectionalComboText (ComboBoxEx comboBoxEx) {
			try {
				// Load the string of the Combo box
				comboBoxEx.Items.Clear();
				// These items are plain strings without tags, so the selection is known only by
				// its position in this order.
				comboBoxEx.Items.AddRange(new object[] {
				Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleUnidirectionalComboText,
				Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleDoubleFillComboText,
				Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleSerpentineComboText,
				Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleSerpentineConnectedComboText,
				Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleHatchTwoTimesComboText,
				Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleHatchThreeTimesComboText
			});
			} catch (Exception e) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(e, comboBoxEx);
				throw;
			}
		} // End of the LoadLineStyleUnidirectionalComboText method

		private static void AddHatchLineStyleComboBoxItem (ComboBoxEx comboBoxEx, string itemText, object itemTag) {
			ComboBoxItem hatchLineStyleComboBoxItem = null;
			try {
				hatchLineStyleComboBoxItem      = new ComboBoxItem();
				hatchLineStyleComboBoxItem.Text = itemText;
				hatchLineStyleComboBoxItem.Tag  = itemTag;
				int o = comboBoxEx.Items.Add(hatchLineStyleComboBoxItem);

			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, comboBoxEx, itemText, itemTag, hatchLineStyleComboBoxItem);
				throw;
			}
		} // End of the AddHatchLineStyleComboBoxItem method

		private static void LoadLineStyleComboText (ComboBoxEx comboBoxEx) {
			try {
				// Load the string of the Combo box
				comboBoxEx.Items.Clear();
				// Each item carries its HatchLineStyle in Tag, so the selection maps to a style
				// and not to a position.
				AddHatchLineStyleComboBoxItem(comboBoxEx, Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleUnidirectionalComboText, HatchLineStyle.SingleHatch);
				AddHatchLineStyleComboBoxItem(comboBoxEx, Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleDoubleFillComboText, HatchLineStyle.DoubleFillHatch);
				AddHatchLineStyleComboBoxItem(comboBoxEx, Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleSerpentineComboText, HatchLineStyle.Serpentine);
				AddHatchLineStyleComboBoxItem(comboBoxEx, Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleHatchTwoTimesComboText, HatchLineStyle.HatchTwoTimes);
				AddHatchLineStyleComboBoxItem(comboBoxEx, Resources.DynamicUIData_CustomTextEditngDialog_LoadLineStyleHatchThreeTimesComboText, HatchLineStyle.HatchThreeTimes);
			} catch (Exception e) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(e, comboBoxEx);
				throw;
			}
		} // End of the LoadLineStyleComboText method

		/// <summary>
		/// Load Zoom Select Option
		/// </summary>
		private void LoadZoomPercentageItem () {
			double dumpDoubleValue_02X = 0;
			int dumpIntValue_02Xd = 0;
			try {
				// Predefined zoom values are placed in the combo box

				dumpDoubleValue_02X = 0.05;
				// Each value is inserted at index 0, so the finished list runs in reverse order of
				// insertion: 5, 10, 25, 50, 67, 75, 100, 200, 500, then 0.25, 0.1 and 0.05.
				this.comboBoxZoomPercentage.Items.Insert(0, dumpDoubleValue_02X.ToString() + "%");
				dumpDoubleValue_02X = 0.10;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpDoubleValue_02X.ToString() + "%");
				dumpDoubleValue_02X = 0.25;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpDoubleValue_02X.ToString() + "%");
				dumpIntValue_02Xd = 500;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpIntValue_02Xd.ToString() + "%");
				dumpIntValue_02Xd = 200;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpIntValue_02Xd.ToString() + "%");
				dumpIntValue_02Xd = 100;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpIntValue_02Xd.ToString() + "%");
				dumpIntValue_02Xd = 75;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpIntValue_02Xd.ToString() + "%");
				dumpIntValue_02Xd = 67;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpIntValue_02Xd.ToString() + "%");
				dumpIntValue_02Xd = 50;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpIntValue_02Xd.ToString() + "%");
				dumpIntValue_02Xd = 25;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpIntValue_02Xd.ToString() + "%");
				dumpIntValue_02Xd = 10;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpIntValue_02Xd.ToString() + "%");
				dumpIntValue_02Xd = 5;
				this.comboBoxZoomPercentage.Items.Insert(0, dumpIntValue_02Xd.ToString() + "%");
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, dumpDoubleValue_02X, dumpIntValue_02Xd);
				throw;
			}
		} // End of the LoadZoomPercentageItem method

		/// <summary>
		/// Initialize character editing canvas and zoom features
		/// </summary>
		private void LoadCharShapeEditor () {
			float f2DDefaultZoomFactor = 0, f2DDefaultTextHeight = 0;
			try {
				// Unit Rate Settings
				this.characterShapeEditor.SetUnitScaleFactor(this.unitScaleFactor);

				// Set zoom rate to 100% by default
				f2DDefaultZoomFactor = 1.00F;
				this.characterShapeEditor.ZoomFactor = f2DDefaultZoomFactor;

				// Default selection of the zoom ratio box
				this.comboBoxZoomPercentage.SelectedIndex = 1;

				// Sets the letter height of the text to 1 mm by default.
				f2DDefaultTextHeight = 1.00F * unitScaleFactor;
				// The default height is written with the current culture.
				this.textBoxControlCharSize.Text = f2DDefaultTextHeight.ToString(CultureInfo.CurrentCulture);

				// Initial string height settings
				this.characterShapeEditor.SetTextHeight(f2DDefaultTextHeight);
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, f2DDefaultZoomFactor, f2DDefaultTextHeight);
				throw;
			}
		} // End of the LoadCharShapeEditor method

		private void ClearPreviousSelectionData () {
			try {
				// If there is a previous selection action for Undo and Redo, delete all actions.
				this.characterShapeEditor.ClearUndoRedoStackAndNextCharacterSettings();

				// Disable Undo and Redo buttons
				this.toolStripBtnUndo.Enabled = false;
				this.toolStripBtnRedo.Enabled = false;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this);
				throw;
			}
		} // End of the ClearPreviousSelectionData method

		private void AddNumericTextBoxListeners (NumericTextBox numericTextBox) {
			try {
				// Each call adds another set of handlers, so registering a box twice runs its
				// handlers twice.
				numericTextBox.Leave += numericTextBox_Leave;
				numericTextBox.ValueEnteringStarted += numericTextBox_ValueEnteringStarted;
				numericTextBox.ValueEnteringFinished += numericTextBox_ValueEnteringFinished;
			} catch (Exception e) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(e, this, numericTextBox);
				throw;
			}
		} // End of the AddNumericTextBoxListeners method

		/// <summary>
		/// Only the boxes listed here get the leave and value-entry handlers.
		/// </summary>
		private void AddNumericTextBoxListeners () {
			try {
				AddNumericTextBoxListeners(this.numericTextBoxShearAngle);
				AddNumericTextBoxListeners(this.numericTextBoxPathTextDeform);
				AddNumericTextBoxListeners(this.numericTextBoxRotateAngle);
				AddNumericTextBoxListeners(this.numericTextBoxCharacterSpacing);
				AddNumericTextBoxListeners(this.numericTextBoxHatchAngle);
				AddNumericTextBoxListeners(this.numericTextBoxOverscan);
				AddNumericTextBoxListeners(this.numericTextBoxHatchEdgeToEdge);
				AddNumericTextBoxListeners(this.numericTextBoxMinEdge);
				AddNumericTextBoxListeners(this.numericTextBoxMinOverscan);
				AddNumericTextBoxListeners(this.numericTextBoxMaxEdge);
				AddNumericTextBoxListeners(this.numericTextBoxMaxOverscan);
				AddNumericTextBoxListeners(this.numericTextBoxMaxEdge2);
				AddNumericTextBoxListeners(this.numericTextBoxMaxOverscan2);
				AddNumericTextBoxListeners(this.numericTextBoxMaxEdge3);
				AddNumericTextBoxListeners(this.numericTextBoxMaxOverscan3);
				AddNumericTextBoxListeners(this.numericTextBoxSlopePowerVarPitch);
				AddNumericTextBoxListeners(this.numericTextBoxSlopePowerVarOverscan);
				AddNumericTextBoxListeners(this.numericTextBoxSlopePowerVarMinOverscan);
				AddNumericTextBoxListeners(this.numericTextBoxEdgeRatio);
				AddNumericTextBoxListeners(this.numericTextBoxOverscanRatio);
				AddNumericTextBoxListeners(this.numericTextBoxMinGapRatio);
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this);
				throw;
			}
		} // End of the AddNumericTextBoxListeners method

		private string LookForIntVariableNameNotUsed () {
			string varName = null;
			int i = 0;
			try {
				i = 0;
				// The search takes the lowest free index. If dynamic_int_0 and dynamic_int_1 are
				// taken, it returns dynamic_int_2.
				while (true) {
					// Candidate variable name
					varName = string.Format(CultureInfo.InvariantCulture, "dynamic_int_{0}", i);
					// Break the infinite loop as soon as you find a variable that isn't in use
					if (!IsAlreadyExistVariableInProject(varName)) {
						break;
					}
					// add 1
					i += 1;
				}
				return varName;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, varName, i);
				throw;
			}
		} // End of the LookForIntVariableNameNotUsed method

		private string LookForFloatVariableNameNotUsed () {
			string varName = null;
			int i = 0;
			try {
				i = 0;
				while (true) {
					// Same search as for integers, with the dynamic_float_ prefix.
					varName = string.Format(CultureInfo.InvariantCulture, "dynamic_float_{0}", i);
					if (!IsAlreadyExistVariableInProject(varName)) {
						break;
					}
					// add 1
					i += 1;
				}
				return varName;
			} catch (Exception ex) {
				// Default exception handling
				ExceptionHandlingManager.LogOrShowExceptionMessage(ex, this, varName, i);
				throw;
			}
		} // End of the LookForFloatVariableNameNotUsed method
		#endregion

		#endregion // End Internal & External Methods block

		#endregion // End of the Methods block
	} // TextEditingDialog2D class block
}
