/*
 * Hosts the text editor dialog's event handlers and helpers: font face changes, the edit context
 * menu, line-spacing and path-text fields, loading a text or path-text shape into the dialog,
 * serial-number variable selection, and hatch option visibility. Loading a shape clones it into
 * shapeBackup or pathShapeBackup, reads its TextProperties, and fills the dynamic-text and
 * serialization controls. Later serialization changes write back into that backup's properties and
 * into textPropertiesToSave. The isLoading flag marks programmatic updates, so handlers that check
 * it leave the document alone. selectedVariable tracks the chosen serial-number variable and is
 * reset whenever the variable combo box is rebuilt and reselected. Every method logs through
 * Logger.APP_ERROR with its local values and then rethrows.
 */
using DevComponents.DotNetBar;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.TextEditor;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using ScanMasterDesigner.Framework.Extensions;
using System;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace ScanMaster.TextEditor.UI
{
    partial class TextEditorDialog : Office2007Form, ITextEditingDialog, ICanvasDialog
    {
        /// <summary>
        /// Returns true when any listed editing control has keyboard focus. The five
        /// rendering-style radio buttons are tested by their Checked state instead of focus, so the
        /// result is true whenever one of them is checked, wherever focus is.
        /// </summary>
        private bool IsWritingDirectionCheckboxFocused()
        {
            try
            {
                return stateIcon.Focused
                || writingDirectionLeftToRightCheckBox.Focused
                || writingDirectionBottumToDownCheckBox.Focused
                || verticalLeftToRightCheckBox.Focused
                || basicRadioButton.Checked
                || textToPathRadioButton.Checked
                || boundaryOnlyRadioButton.Checked
                || hatchRadioButton.Checked
                || outlineRadioButton.Checked
                || hatchSameAsTextCheckBox.Focused
                || hatchBackgroundComboBox.Focused
                || hatchCloneRevolverAngleAndSpaceCheckbox.Focused
                || hatchCrossHatchingAngle.Focused
                || hatchSpaceTextBox.Focused
                || hatchBackgroundCheckBox.Focused
                || hatchShiftTextBox.Focused
                || hatchOffsetXtextBox.Focused
                || hatchOffsetYTextBox.Focused
                || hatchTextCenterXTextBox.Focused
                || hatchTextCenterYTextBox.Focused
                || hatchBoundingRectWidthTextBox.Focused
                || hatchBoundingRectHeightTextBox.Focused
                || hatchBoundingRectAngleTextBox.Focused
                || locationMemoryComboBox.Focused
                || positionXTextBox.Focused
                || positionYTextBox.Focused
                || rotationAngleTextBox.Focused
                || scaleXTextBox.Focused
                || scaleYTextBox.Focused
                || slantAngleTextBox.Focused
                || arcRadiusTextBox.Focused
                || arcStartAngleTextBox.Focused
                || arcEndAngleTextBox.Focused
                || markingOrderTextBox.Focused;
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                // A bare throw rethrows the original exception with its stack trace, so the caller
                // still sees the failure after it has been logged; every catch block below follows
                // this pattern.
                throw;
            }
        }

        /// <summary>
        /// Adjusts the width, expand and container controls and the editor's multiline mode to the
        /// current TextType. Any TextType other than the two cases leaves every control unchanged.
        /// </summary>
        private void UpdatePropertiesVisibility()
        {
            try
            {
                switch (TextType)
                {
                    case TextTypes.DynamicText:
                        widthLabel.Visible = true;
                        widthNumericTextBox.Visible = true;
                        expandButton.Visible = true;
                        cadContainer.Visible = true;
                        // Switching to dynamic text puts each path-text control back to its first
                        // option or to zero, so path settings from an earlier state do not carry
                        // over.
                        pathTextAlignmentComboBox.SelectedIndex = 0;
                        pathTextReverseCheckBox.Checked = false;
                        pathTextSideComboBox.SelectedIndex = 0;
                        pathTextOffsetNumericTextBox.TextBoxValue = "0";
                        pathTextCharacterGapNumericTextBox.TextBoxValue = "0";
                        pathTextBaselineNumericTextBox.TextBoxValue = "0";
                        ((ITextEditor)textEditorControl).EnableMultilineSupport = true;
                        break;
                    case TextTypes.PathText:
                        widthLabel.Visible = false;
                        widthNumericTextBox.Visible = false;
                        expandButton.Visible = true;
                        cadContainer.Visible = true;
                        ((ITextEditor)textEditorControl).EnableMultilineSupport = false;
                        break;
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                throw;
            }
        }

        /// <summary>
        /// Copies a sub-range item's checked state into the embedding list. Names are compared
        /// ordinally, so the match is exact and case-sensitive. Every entry with a matching name is
        /// updated, not just the first; a name with no match changes nothing.
        /// </summary>
        private void AdjustRadioCheck(object sender, UnicodeSubRangeItemCheckArgs e)
        {
            try
            {
                foreach (EmbeddingUnicodeSubRange eus in embeddingUnicodeSubRangeList.EmbeddingUnicodeSubRangeList)
                {
                    if (string.Compare(eus.UnicodeSubRangeName, e.Name, StringComparison.Ordinal) == 0)
                    {
                        eus.Selected = e.IsChecked;
                    }
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }
        /// <summary>
        /// Follows the standard dispose pattern: the designer's components container is released
        /// only on an explicit Dispose (disposing true), while base.Dispose runs in both cases.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                }
                base.Dispose(disposing);
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { disposing = disposing })
                    .Send();
                throw;
            }
        }
        private void FontListController_OnMouseWheel(object sender, KeyEventArgs e)
        {
        }
        /// <summary>
        /// Maps single key characters to dialog actions by exact KeyChar value, so only the
        /// character written in each branch triggers its action. Any other character falls through
        /// without effect.
        /// </summary>
        private void _TextEditorDialog_KeyPress(object sender, KeyPressEventArgs e)
        {
            try
            {
                if (e.KeyChar == 0x4f)//Keys.O
                {
                    OKButton_Click(sender, e);
                }
                else if (e.KeyChar == 0x43)//Keys.C
                {
                    CancelButton_Click(sender, e);
                }
                else if (e.KeyChar == 0x69)//Keys.I
                {
                    ExpandButton_Click(sender, e);
                }
                else if (e.KeyChar == 0x6b)//Keys.K
                {
                    ShrinkButton_Click(sender, e);
                }
                else if (e.KeyChar == 0x68)//Keys.H
                {
                    HelpButton_Click(sender, e);
                }
                else if (e.KeyChar == 0x4e)//Keys.N
                {
                    // Setting DialogResult on a modally shown form closes it and returns No to the
                    // caller that opened it.
                    DialogResult = DialogResult.No;
                }
                else if (e.KeyChar == 0x7a)//Keys.Z
                {
                    // Flips the toggle between Checked and Unchecked, then calls the value handler
                    // so the new state is applied at once. An Indeterminate state does not equal
                    // Checked, so it becomes Checked.
                    hatchAngleToggle.CheckState = hatchAngleToggle.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
                    HatchAngleInputField_ValueChanged(sender, e);
                }
                else if (e.KeyChar == 0x78)//Keys.X
                {
                    // Same flip as the angle toggle, followed by the space field's input check,
                    // which applies the new toggle state.
                    hatchSpaceToggle.CheckState = hatchSpaceToggle.CheckState == CheckState.Checked ? CheckState.Unchecked : CheckState.Checked;
                    HatchSpaceInputField_InputChecking(sender, e);
                }
                else if (e.KeyChar == 0x41)//Keys.A
                {
                    // Select-all runs only when the editor holds text; on an empty editor the key
                    // does nothing.
                    if (!(string.IsNullOrEmpty(textEditor.GetText())))
                    {
                        textEditor.SelectAll();
                    }
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Passes focus from the outer editor to the inner editor control. The bool that Focus
        /// returns is stored but never read.
        /// </summary>
        private void textEditor_Gotfocus(object sender, EventArgs e)
        {
            try
            {
                bool ret = textEditorControl.Focus();
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Applies a font picked in the combo box, or puts the combo box back to the caret's font
        /// if the pick is not a valid face. Nothing happens while isLoading is set or when no font
        /// is selected.
        /// </summary>
        private void fontComboBoxAdv_SelectedIndexChanged(object sender, EventArgs e)
        {
            string prevFontFace = null;
            string extension;
            string targetFontName = null;
            string targetFontFace = null;
            string currentFontFace = null;

            try
            {
                if (isLoading == false && fontComboBoxAdv.SelectedFont != null)
                {
                    prevFontFace = fontComboBoxAdv.SelectedFont.Name;

                    if (IsValidFontFace(prevFontFace))
                    {
                        targetFontFace = fontComboBoxAdv.SelectedFontName;
                        // The extension is taken from SelectedFont.Name, while the face that is
                        // applied comes from SelectedFontName.
                        extension = Path.GetExtension(prevFontFace);

                        // string.Equals is ordinal and case-sensitive, so only an exact extension
                        // match takes the grouped-undo path.
                        if (extension.Equals(FontPropertiesUtil.OvfFontExtension)
                        || extension.Equals(FontPropertiesUtil.HersheyFontExtension))
                        {
                            if (textEditor != null)
                            {
                                // For these two font formats the change is wrapped in an undo
                                // group, so one undo reverts the whole face change. The buttons
                                // are then set up with true; any other font is applied without
                                // grouping and the buttons get false.
                                StackControlTopMost();
                                textEditor.StartUndoRedoGrouping(
                                    UndoRedoToken.UndoRedoToken_TextEditorDialog_FontFaceChange);
                                SetFontFaceChanges(targetFontFace);
                                textEditor.StopUndoRedoGrouping();
                                UpdateButtonsState(true);
                            }
                        }
                        else
                        {
                            SetFontFaceChanges(targetFontFace);
                            UpdateButtonsState(false);
                        }

                        // Both valid branches end by refreshing the attribute display and the font
                        // list and returning, so the revert code below runs only for a face that
                        // is not valid.
                        UpdateAttributes();
                        fontListController.RefreshUI();
                        return;
                    }

                    // Invalid pick: the combo box is reset to the font at the caret. For the two
                    // special formats only the file name plus that extension is kept, without the
                    // directory, so the path is dropped. A null face clears the selection to an
                    // empty name.
                    currentFontFace = textEditor.GetCurrentCursorSetting().FontFace;
                    targetFontName = string.Empty;
                    if (currentFontFace != null)
                    {
                        if (Path.GetExtension(currentFontFace).Equals(FontPropertiesUtil.OvfFontExtension))
                        {
                            targetFontName = Path.GetFileNameWithoutExtension(currentFontFace) + FontPropertiesUtil.OvfFontExtension;
                        }
                        else if (Path.GetExtension(currentFontFace).Equals(FontPropertiesUtil.HersheyFontExtension))
                        {
                            targetFontName = Path.GetFileNameWithoutExtension(currentFontFace) + FontPropertiesUtil.HersheyFontExtension;
                        }
                        else
                        {
                            targetFontName = currentFontFace;
                        }
                    }

                    fontComboBoxAdv.SelectedFontName = targetFontName;
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .AddParameter2(new { prevFontFace = prevFontFace })
                    .AddParameter3(new { targetFontFace = targetFontFace })
                    .AddParameter4(new { currentFontFace = currentFontFace })
                    .AddParameter5(new { targetFontName = targetFontName })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Shows the custom edit menu with each item enabled for the current state. The absolute
        /// difference lets a selection made in either direction count; a bare caret gives 0, which
        /// disables cut, copy and delete.
        /// </summary>
        private void textEditor_ContextMenuRequested(object sender, ContextMenuRequestedEventArgs e)
        {
            bool hasTextSelected = false;

            try
            {
                hasTextSelected = Math.Abs(textEditor.SelectionEnd - textEditor.SelectionStart) > 0;

                cutMenuItem.Enabled = hasTextSelected;
                copyMenuItem.Enabled = hasTextSelected;
                // Paste depends only on the clipboard holding text, not on the selection.
                pasteMenuItem.Enabled = Clipboard.ContainsText();
                deleteMenuItem.Enabled = hasTextSelected;

                contextMenuStrip.Show(e.Control, e.Point);

                // The request is marked handled after the custom strip is shown.
                e.Handled = true;
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .AddParameter2(new { hasTextSelected = hasTextSelected })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Deletes the current selection through the editor; what happens with an empty selection
        /// is up to the editor.
        /// </summary>
        private void deleteMenuItem_Click(object sender, EventArgs e)
        {
            try
            {
                textEditor.DeleteSelectedText();
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Commits the text only when a double-click has armed ShouldUpdateText. The flag is
        /// cleared before UpdateFinalText runs, so a second Enter does nothing until the box is
        /// double-clicked again.
        /// </summary>
        private void OnPressEnterTextBox(object sender, EventArgs e)
        {
            try
            {
                if (ShouldUpdateText)
                {
                    ShouldUpdateText = false;

                    UpdateFinalText();
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Arms the Enter handler above so the next Enter commits the text.
        /// </summary>
        private void OnDoubleClickTextBox(object sender, EventArgs e)
        {
            try
            {
                ShouldUpdateText = true;
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Turns custom line-space input on only when the box's value is exactly the literal
        /// Custom, compared case-sensitively; any other value turns it off. A sender that is not a
        /// NumericTextBox makes the as-cast yield null, and the resulting exception is logged and
        /// rethrown.
        /// </summary>
        private void OnCustomHeightTextChanged(object sender, EventArgs e)
        {
            try
            {
                bool isCustom = (sender as NumericTextBox).TextBoxValue == "Custom";

                if (isCustom)
                {
                    EnableCustomLineSpace(true);
                }
                else
                {
                    EnableCustomLineSpace(false);
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Limits the path-text offset to the measured length of the path shape. A shape 120 units
        /// long, for example, allows offsets from -99999 up to 120.
        /// </summary>
        private void FillText(IxtadorShape shape)
        {
            float oldLength = 0;
            try
            {
                oldLength = PathTextUtil.FindLengthOfShape(shape);
                pathTextOffsetNumericTextBox.MinimumAllowed = "-99999";
                pathTextOffsetNumericTextBox.MaximumAllowed = oldLength;
            }
            catch (Exception)
            {
                Logger.APP_ERROR.AddParameter0(new { shape = shape })
                   .AddParameter1(new { oldLength = oldLength })
                   .Send();
                throw;
            }
        }
        /// <summary>
        /// Loads word wrap and line spacing from the editor into the controls. isLoading is held
        /// true while the controls are set, so handlers that check it ignore these programmatic
        /// changes.
        /// </summary>
        private void FillAttributes()
        {
            float size = 0;

            try
            {
                isLoading = true;
                allowIslandedCheckBox.Checked = textEditor.WordWrappingState;

                // Custom height shows the tool-strip input, and font-following spacing shows the
                // combo box; a style that is neither leaves both controls unchanged.
                if (textEditor.LineSpaceStyle == TextLineSpaceStyle.CustomizedHeight)
                {
                    isAutoLineSpaceRadio.Checked = false;
                    isCustomLineSpaceRadio.Checked = true;
                    lineSpaceToolStrip.Visible = true;
                    lineSpaceComboBoxEx.Visible = false;

                    size = textEditor.LineSpace;
                    // The value is formatted with the current culture, so 1.5 shows as 1,5 under a
                    // comma-decimal culture. This matches the culture-aware parsing used elsewhere
                    // in this dialog.
                    lineSpaceToolStrip.Text = size.ToString(CultureInfo.CurrentCulture);
                }
                else if (textEditor.LineSpaceStyle == TextLineSpaceStyle.FollowingFontStyle)
                {
                    isAutoLineSpaceRadio.Checked = true;
                    isCustomLineSpaceRadio.Checked = false;
                    lineSpaceToolStrip.Visible = false;
                    lineSpaceComboBoxEx.Visible = true;

                    size = textEditor.LineSpace;
                    lineSpaceComboBoxEx.Text = size.ToString(CultureInfo.CurrentCulture);
                }

                isLoading = false;
                // UpdateHexTag runs after isLoading is cleared.
                UpdateHexTag();
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                   .AddParameter0(new { size = size })
                   .Send();
                throw;
            }
        }

        /// <summary>
        /// Keeps a clone of the text shape in shapeBackup, and UpdateSerializationText later reads
        /// that clone's TextProperties. The dynamic-text format is loaded only when the clone has
        /// an Extender. The marking order is stored in markingOrderItem.Tag only for dynamic text.
        /// </summary>
        private void FillTextShape(IxtadorText text)
        {
            TextProperties textProperties = null;

            try
            {
                shapeBackup = (IxtadorText)text.Clone();
                if (shapeBackup.Extender != null)
                {
                    textProperties = shapeBackup.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                    FillTextFormat(textProperties);
                    if (textProperties.IsDynamic)
                    {
                        markingOrderItem.Tag = text.MarkingOrder;
                        UpdateDynamicTextState();
                    }
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                   .AddParameter0(new { text = text })
                   .AddParameter1(new { textProperties = textProperties })
                   .Send();
                throw;
            }
        }

        /// <summary>
        /// Path-text counterpart of FillTextShape: it fills pathShapeBackup, which
        /// UpdateSerializationText uses only when shapeBackup is null.
        /// </summary>
        private void FillPathTextShape(IxtadorPathText pathText)
        {
            TextProperties textProperties = null;

            try
            {
                pathShapeBackup = (IxtadorPathText)pathText.Clone();
                if (pathShapeBackup.Extender != null)
                {
                    textProperties = pathShapeBackup.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                    FillTextFormat(textProperties);
                    if (textProperties.IsDynamic)
                    {
                        markingOrderItem.Tag = pathText.MarkingOrder;
                        UpdateDynamicTextState();
                    }
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                   .AddParameter0(new { pathText = pathText })
                   .AddParameter1(new { textProperties = textProperties })
                   .Send();
                throw;
            }
        }

        /// <summary>
        /// Loads dynamic-text settings from the shape's properties; a non-dynamic shape leaves the
        /// dialog as it is.
        /// </summary>
        private void FillTextFormat(TextProperties textProperties)
        {
            int[] source = null;

            try
            {
                if (textProperties.IsDynamic)
                {
                    isDynamicText = textProperties.IsDynamic;
                    Variable = textProperties.VariableName;
                    textPropertiesToSave.HorizontalCharacterGap = textProperties.HorizontalCharacterGap;
                    if (textProperties.Embed)
                    {
                        source = textProperties.GetEmbedList();
                        // Every sub-range is first deselected and then only the stored list is
                        // selected, so the result is exactly the saved set rather than a merge
                        // with the previous selection.
                        embeddingUnicodeSubRangeList.EmbeddingUnicodeSubRangeList.ForEach(x => x.Selected = false);
                        embeddingUnicodeSubRangeList.SetSelections(source, true);
                        UpdateAttributes();
                    }
                    else
                    {
                        UpdateAttributes();
                    }

                    // Both branches refresh the attributes before the dynamic-text settings are
                    // filled.
                    FillDynamicTextSettings(textProperties);
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                   .AddParameter0(new { textProperties = textProperties })
                   .AddParameter1(new { source = source })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Writes the dialog's dynamic-text state into textPropertiesToSave. When the text is not
        /// dynamic, only IsDynamic is cleared and the other saved fields keep their earlier values.
        /// </summary>
        private void UpdateDynamicTextAttribute()
        {
            try
            {
                if (IsDynamic == false)
                {
                    textPropertiesToSave.IsDynamic = false;
                    return;
                }

                textPropertiesToSave.IsDynamic = true;
                textPropertiesToSave.VariableName = variableNameComboBox.Text;
                // Parsed with the current culture, so 2,5 is read as 2.5 under a comma-decimal
                // culture. Text that cannot be parsed throws FormatException, which is logged and
                // rethrown before the serialization fields and the text are written.
                textPropertiesToSave.TextHeight = float.Parse(serializedTextheightTextbox.Text, CultureInfo.CurrentCulture);

                UpdateSerailSize();
                // The text is copied last, after the serialization fields have been updated by
                // UpdateSerailSize.
                textPropertiesToSave.Text = textEditor.GetText();
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                throw;
            }
        }

        /// <summary>
        /// Reacts to the serialization checkbox. Checking it turns dynamic text off; unchecking
        /// leaves the dynamic setting as it is.
        /// </summary>
        private void OnIsSerializationSupportChanged(object sender, EventArgs e)
        {
            bool isChecked = false;
            try
            {
                isChecked = variableCheckBoxItem.Checked;
                if (isChecked)
                {
                    SetIsDynamicText(false);
                }

                This_IsSerializationSupport = isChecked;

                // With no variable chosen, a selection of -1 also clears selectedVariable, so the
                // text update below does not use a stale variable.
                if (variableComboBox.SelectedIndex < 0)
                {
                    SetVariableSelection(-1);
                }

                UpdateSerializationText();
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .AddParameter2(new { isChecked = isChecked })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Records the variable behind the new combo selection. Each item's Tag holds the
        /// SerialNumberVariableSettings that UpdateSerializationNameList attached, and the cast
        /// relies on that.
        /// </summary>
        private void variableComboBox_OnSelectedChanged(object sender, EventArgs e)
        {
            ComboBoxItem item = null;

            try
            {
                item = (ComboBoxItem)variableComboBox.SelectedItem;
                selectedVariable = (SerialNumberVariableSettings)item.Tag;

                UpdateSerializationText();
                NotifyVariableChange();
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .AddParameter2(new { item = item })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Adds a variable through SerializationHelper on a fresh snapshot of the variables. Only
        /// on success is the list rebuilt, the last entry selected and the text regenerated. Focus
        /// moves to the value box whether or not the add succeeded.
        /// </summary>
        private void OnSerializationVariableAdded(object sender, EventArgs e)
        {
            try
            {
                ObservableCollection<SerialNumberVariableSettings> serializationVariables = GetSerializationVariable();
                isFromAddSerialNumber = true;

                if (SerializationHelper.AddVariable(serializationVariables,
                IsIgnoreNewLine, AllSerialNumberServices))
                {
                    UpdateSerializationNameList();
                    if (variableComboBox.Items.Count > 0)
                    {
                        SetVariableSelection(variableComboBox.Items.Count - 1);
                    }
                    UpdateSerializationText();
                }

                NotifyVariableChange();
            }
            catch (Exception)
            {
                Logger.APP_ERROR.AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Edits the selected variable and keeps its position in the combo box. The position is
        /// found by reference equality of each item's Tag with selectedVariable; if no item
        /// matches, position 0 is used.
        /// </summary>
        private void OnSerializationVariableEdited(object sender, EventArgs e)
        {
            SerialNumberVariableSettings variable = null;
            int editPointer = 0;
            int i = 0;
            try
            {
                if (selectedVariable != null)
                {
                    variable = selectedVariable;
                    editPointer = 0;
                    i = 0;
                    while (i < variableComboBox.Items.Count)
                    {
                        if (((ComboBoxItem)variableComboBox.Items[i]).Tag == selectedVariable)
                        {
                            editPointer = i;
                            break;
                        }
                        i += 1;
                    }

                    ObservableCollection<SerialNumberVariableSettings> serializationVariables = GetSerializationVariable();
                    isFromAddSerialNumber = false;

                    if (SerializationHelper.EditVariable(serializationVariables, variable,
                        IsIgnoreNewLine, AllSerialNumberServices))
                    {
                        UpdateSerializationNameList();

                        // editPointer can be larger than list index because
                        // of deleting variable make the variables count decrased.
                        editPointer = editPointer < variableComboBox.Items.Count ? editPointer >= 0 ? editPointer : 0 : variableComboBox.Items.Count - 1;

                        // Example of the clamp above: with editPointer 4 and the list shrunk to 3
                        // items, the pointer becomes 2. An empty list gives -1, which
                        // SetVariableSelection treats as clearing the selection.
                        SetVariableSelection(editPointer);
                        UpdateSerializationText();
                    }

                    NotifyVariableChange();
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .AddParameter2(new { variable = variable })
                    .AddParameter3(new { editPointer = editPointer })
                    .AddParameter4(new { i = i })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Deletes the selected variable and then selects the entry at the same position, clamped
        /// to the shortened list. Unlike add and edit, the list is rebuilt and reselected without
        /// checking a success result.
        /// </summary>
        private void OnSerializationVariableDeleted(object sender, EventArgs e)
        {
            SerialNumberVariableSettings variable = null;
            int deletePointer = 0;
            int i = 0;
            try
            {
                if (selectedVariable != null)
                {
                    variable = selectedVariable;
                    deletePointer = 0;
                    i = 0;
                    while (i < variableComboBox.Items.Count)
                    {
                        if (((ComboBoxItem)variableComboBox.Items[i]).Tag == selectedVariable)
                        {
                            deletePointer = i;
                            break;
                        }
                        i += 1;
                    }

                    ObservableCollection<SerialNumberVariableSettings> serializationVariables = GetSerializationVariable();
                    isFromAddSerialNumber = false;

                    SerializationHelper.RemoveVariable(serializationVariables, variable, AllSerialNumberServices);
                    UpdateSerializationNameList();

                    // Example: deleting the third of three variables (index 2) leaves two items,
                    // so the pointer is clamped to 1 and the new last entry is selected. Deleting
                    // the only variable gives -1, which clears the selection.
                    deletePointer = deletePointer < variableComboBox.Items.Count ? deletePointer >= 0 ? deletePointer : 0 : variableComboBox.Items.Count - 1;

                    SetVariableSelection(deletePointer);
                    UpdateSerializationText();
                    NotifyVariableChange();
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .AddParameter2(new { variable = variable })
                    .AddParameter3(new { deletePointer = deletePointer })
                    .AddParameter4(new { i = i })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Copies the ignore-newline checkbox into IsIgnoreNewLine before the text is regenerated,
        /// so the new setting is used.
        /// </summary>
        private void OnSerialNumberServicesChanged(object sender, EventArgs e)
        {
            try
            {
                IsIgnoreNewLine = ignoreNewLineCheckBoxItem.Checked;
                UpdateSerializationText();
                NotifyVariableChange();
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }
        /// <summary>
        /// Regenerates the serial-number text and puts it in the editor. Nothing happens while
        /// isLoading is set or when serialization support is off.
        /// </summary>
        private void UpdateSerializationText()
        {
            string serializationText = null;
            TextProperties textProperty = null;
            try
            {
                if (isLoading == false)
                {
                    if (This_IsSerializationSupport)
                    {
                        FillSerializationInformation(isSerializationSupported);
                        serializationText = GetSerializationText();

                        textProperty = null;

                        // for separate situation, text and its text properties are separated, in this case,
                        // we must save them individually.
                        if (shapeBackup != null)
                        {
                            textProperty = shapeBackup.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                        }
                        else if (pathShapeBackup != null)
                        {
                            textProperty = pathShapeBackup.Extender.GetProperty<TextProperties>(TextProperties.PropertyName);
                        }

                        // The variable id is written only when a variable is selected, so with no
                        // selection the stored id keeps its earlier value.
                        if (textProperty != null)
                        {
                            textProperty.IsSerializationSupport = This_IsSerializationSupport;
                            if (selectedVariable != null)
                            {
                                textProperty.SerializationVariableId = selectedVariable.VariableId;
                            }
                            textProperty.IsIgnoreNewLineInSerailizationText = this.IsIgnoreNewLine;
                            textProperty.Text = serializationText;
                        }
                        // Clearing and inserting in one undo group means a single undo brings back
                        // the previous editor text.
                        textEditor.StartUndoRedoGrouping(UndoRedoToken.UndoRedoToken_PasteDynamicText);
                        textEditor.ClearAll();
                        textEditor.InsertText(serializationText);
                        textEditor.StopUndoRedoGrouping();
                    }
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { serializationText = serializationText })
                    .AddParameter1(new { textProperty = textProperty })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Only rebuilds the variable list; no visibility property is changed here.
        /// </summary>
        private void UpdateSerialVisibility()
        {
            try
            {
                UpdateSerializationNameList();
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the variable list and checks ignore-newline only for DynamicText; any other
        /// type unchecks it.
        /// </summary>
        private void HideForVectorText()
        {
            try
            {
                UpdateSerializationNameList();
                ignoreNewLineCheckBoxItem.Checked = TextType == TextTypes.DynamicText;
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                throw;
            }
        }

        /// <summary>
        /// Builds a new collection on each call from the current serial-number services, so callers
        /// work on a fresh snapshot rather than on the combo box items.
        /// </summary>
        private ObservableCollection<SerialNumberVariableSettings> GetSerializationVariable()
        {
            try
            {
                var variables = new ObservableCollection<SerialNumberVariableSettings>();

                SerializationUtil.UpdateSerializationNameList(variables,
                    AllSerialNumberServices.SerialNumberServices);
                return variables;
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                throw;
            }
        }
        /// <summary>
        /// Replaces the combo box items with one entry per variable, in collection order. Each
        /// entry shows the variable's name and carries the variable in Tag, which is what the index
        /// searches elsewhere compare against. Clearing the items first also drops any current
        /// selection.
        /// </summary>
        private void UpdateSerializationNameList()
        {
            ObservableCollection<SerialNumberVariableSettings> variables = null;
            int i = 0;
            SerialNumberVariableSettings variable = null;
            ComboBoxItem nameItem = null;
            try
            {
                variableComboBox.Items.Clear();
                variables = GetSerializationVariable();
                for (i = 0; i < variables.Count; i++)
                {
                    variable = variables[i];
                    nameItem = new ComboBoxItem();
                    nameItem.Text = variable.VariableName;
                    nameItem.Tag = variable;
                    variableComboBox.Items.Add(nameItem);
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { variables = variables })
                    .AddParameter1(new { i = i })
                    .AddParameter2(new { variable = variable })
                    .AddParameter3(new { nameItem = nameItem })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Selects the combo entry at variablePointer, or clears the selection and selectedVariable
        /// when the pointer is out of range. For example, 3 with three items clears it. When called
        /// with isLoading already set nothing is selected, and the flag is cleared on return in
        /// every case, so a caller inside a loading block leaves loading mode.
        /// </summary>
        private void SetVariableSelection(int variablePointer)
        {
            try
            {
                if (isLoading == false)
                {
                    isLoading = true;
                    if (variablePointer > -1 && variablePointer < variableComboBox.Items.Count)
                    {
                        variableComboBox.SelectedIndex = variablePointer;
                    }
                    else
                    {
                        variableComboBox.SelectedIndex = -1;
                        selectedVariable = null;
                    }
                }
                isLoading = false;
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { variablePointer = variablePointer })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// The editor control is enabled only for dynamic text with serialization support; for
        /// static text it is always disabled. Focus is moved into it only when it ends up enabled.
        /// </summary>
        private void UpdateVariableValue()
        {
            try
            {
                textEditorControl.Enabled = false;
                if (IsDynamic)
                {
                    textEditorControl.Enabled = This_IsSerializationSupport;
                }
                if (textEditorControl.Enabled)
                {
                    textEditorControl.Focus();
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                throw;
            }
        }
        /// <summary>
        /// Copies the serialization state into textPropertiesToSave. When support is off only the
        /// flag is cleared; the variable id and ignore-newline setting keep their earlier values.
        /// </summary>
        private void UpdateSerailSize()
        {
            try
            {
                if (This_IsSerializationSupport)
                {
                    textPropertiesToSave.IsSerializationSupport = This_IsSerializationSupport;
                    if (selectedVariable != null)
                    {
                        textPropertiesToSave.SerializationVariableId = selectedVariable.VariableId;
                    }
                    textPropertiesToSave.IsIgnoreNewLineInSerailizationText = this.IsIgnoreNewLine;
                }
                else
                {
                    textPropertiesToSave.IsSerializationSupport = false;
                }
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                throw;
            }
        }
        /// <summary>
        /// Restores serialization controls from stored properties. isLoading covers the checkbox
        /// updates, so their change handlers do not regenerate text during the load.
        /// </summary>
        private void FillDynamicTextVariables(TextProperties textProperties)
        {
            SerialNumberVariableSettings target = null;
            int i = 0;
            string replacementText = null;
            try
            {
                isLoading = true;
                SetIsSerializationSupport(textProperties.IsSerializationSupport);

                ignoreNewLineCheckBoxItem.Checked = textProperties.IsIgnoreNewLineInSerailizationText;
                isLoading = false;
                UpdateSerializationNameList();
                if (textProperties.IsSerializationSupport)
                {
                    // The stored id is resolved against the scan project, then matched by
                    // reference to a combo item's Tag. On a match the entry is selected and the
                    // stored text is replaced with freshly generated serial-number text. If no
                    // item matches, the selection is left as it is.
                    target = SerializationUtil.GetSerializationVariable(
                        textProperties.SerializationVariableId, AllSerialNumberServices.ScanProject);
                    if (target != null)
                    {
                        i = 0;
                        while (i < variableComboBox.Items.Count)
                        {
                            if (((ComboBoxItem)variableComboBox.Items[i]).Tag == target)
                            {
                                SetVariableSelection(i);
                                replacementText = GetSerializationText();
                                textProperties.Text = replacementText;
                                break;
                            }

                            i += 1;
                        }
                    }
                    else
                    {
                        // An id that resolves to no variable clears the selection and
                        // selectedVariable.
                        SetVariableSelection(-1);
                    }
                }

                FillSerializationInformation(textProperties.IsSerializationSupport);
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                   .AddParameter0(new { textProperties = textProperties })
                   .AddParameter1(new { target = target })
                   .AddParameter2(new { i = i })
                   .AddParameter3(new { replacementText = replacementText })
                   .Send();
                throw;
            }
        }
        /// <summary>
        /// Sets the checkbox and the isSerializationSupported field together;
        /// UpdateSerializationText passes that field to FillSerializationInformation.
        /// </summary>
        private void SetIsSerializationSupport(bool isSerializationSupport)
        {
            try
            {
                variableCheckBoxItem.Checked = isSerializationSupport;
                isSerializationSupported = isSerializationSupport;
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { isSerializationSupport = isSerializationSupport })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Keeps the dynamic-text radio button and the IsDynamic property in step.
        /// </summary>
        private void SetIsDynamicText(bool isDynamicText)
        {
            try
            {
                isDynamicTextRadioButton.Checked = isDynamicText;
                IsDynamic = isDynamicText;
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { isDynamicText = isDynamicText })
                    .Send();
                throw;
            }
        }

        /// <summary>
        /// Builds the serial-number text from the selected variable and the ignore-newline setting
        /// through SerializationHelper.
        /// </summary>
        private string GetSerializationText()
        {
            try
            {
                return SerializationHelper.GetSerializationText(selectedVariable,
                    IsIgnoreNewLine,
                    AllSerialNumberServices);
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                throw;
            }
        }

        /// <summary>
        /// Moves keyboard focus to the variable value box; that is the only effect, and the bool
        /// that Focus returns is never read.
        /// </summary>
        private void NotifyVariableChange()
        {
            try
            {
                bool ret = variableValueTextBox.Focus();
            }
            catch (Exception)
            {
                Logger.APP_ERROR.Send();
                throw;
            }
        }

        /// <summary>
        /// The pattern inputs are shown according to the angle-increment checkbox, not the state of
        /// the radio button that raised the event.
        /// </summary>
        private void OnHatchRadioButtonCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                EnableHatchInputAvailableItems(hatchAngleIncrement.Checked);
                UpdateHatchButtonsAvailability();
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                   .AddParameter0(new { sender = sender })
                   .AddParameter1(new { e = e })
                   .Send();
                throw;
            }
        }

        /// <summary>
        /// Shows or hides the pattern, line and angle inputs with their labels. The background
        /// checkbox stays visible and is only enabled or disabled.
        /// </summary>
        private void EnableHatchInputAvailableItems(bool enable)
        {
            try
            {
                hatchPatternComboBox.Visible = enable;
                label1.Visible = enable;
                hatchPatternLineComboBox.Visible = enable;
                label2.Visible = enable;
                hatchAngleTextBox.Visible = enable;
                label3.Visible = enable;
                hatchBackgroundCheckBox.Enabled = enable;
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                   .AddParameter0(new { enable = enable })
                   .Send();
                throw;
            }
        }
        /// <summary>
        /// Line styles other than Plain and Continous force angle increment on: the checkbox
        /// becomes checked and enabled, and the pattern line's incremental rotation is switched on.
        /// For those two styles the checkbox is only disabled; its checked state and the line's
        /// flag are left unchanged.
        /// </summary>
        private void UpdateHaskPatternLineSetting(HatchPatternLine selectHatchPatternLine)
        {
            HatchLineStyle hatchLineStyle = default(HatchLineStyle);
            try
            {
                hatchLineStyle = selectHatchPatternLine.LineStyle;
                if (hatchLineStyle != HatchLineStyle.Plain && hatchLineStyle != HatchLineStyle.Continous)
                {
                    hatchAngleIncrement.Checked = true;
                    hatchAngleIncrement.Enabled = true;
                    selectHatchPatternLine.IsIncrementalRotationEnabled = true;
                    return;

                }
                hatchAngleIncrement.Enabled = false;
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                   .AddParameter0(new { selectHatchPatternLine = selectHatchPatternLine })
                   .AddParameter1(new { hatchLineStyle = hatchLineStyle })
                   .Send();
                throw;
            }
        }
        /// <summary>
        /// Mirrors the sub-serial checkbox into _mergeSubSerial.
        /// </summary>
        private void OnSubSerialNumberCheckedChanged(object sender, EventArgs e)
        {
            try
            {
                _mergeSubSerial = serailNumberCheckBox.Checked;
            }
            catch (Exception)
            {
                Logger.APP_ERROR
                    .AddParameter0(new { sender = sender })
                    .AddParameter1(new { e = e })
                    .Send();
                throw;
            }
        }
    }
}
