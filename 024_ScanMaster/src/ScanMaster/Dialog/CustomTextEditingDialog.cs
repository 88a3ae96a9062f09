/*
 * Handlers and helpers of the text editing dialog that turn toolbar, check box, menu and text box
 * input into calls on the embedded textEditor, and then usually hand keyboard focus back to
 * canvasPanel. Many handlers first test suppressEvents; SetDynamicTextMode saves that flag,
 * overwrites it while it rewrites controls itself, and restores the saved value at the end.
 * Toggling dynamicTextCheckBox switches modes. A check on a target that IsCircularTextTarget
 * rejects shows an error and calls SetDynamicTextChecked instead of SetDynamicTextMode. Every
 * toggle clears the undo/redo stack. Hatch buttons prepare a panel and then go through ApplyHatch,
 * and text boxes record edits in textChanged, validating or restoring them when focus leaves.
 */
using A;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.TextEditor;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using ScanMaster.PropertyViewer.ViewModel.PropertyPages2D;
using NumericTextBox = Ixtador.Forms.NumericTextBox;
namespace ScanMaster.Dialog
{
/// <summary>
/// The text editor dialog.
/// </summary>
internal partial class CustomTextEditingDialog : DevComponents.DotNetBar.Office2007Form, ITextEditingDialog, ICanvasDialog
{
    /// <summary>Handles the Click event of the superscript check box.</summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void superscriptCheckbox_Click(object sender, System.EventArgs e)
    {
        // While suppressEvents is set the handler does nothing at all: the editor is not changed
        // and focus is not moved.
        if (!suppressEvents)
        {
            // Superscript and subscript are kept as a pair, so checking superscript also rewrites
            // the subscript box before a single script mode is sent to the editor.
            if (superscriptCheckbox.Checked)
            {
                // The editor takes one script mode through SetScriptMode, so the subscript box is
                // set here from a table flag rather than left holding a state the editor no longer
                // has.
                subscriptCheckbox.Checked = ConstantTable.Int32(107383) != 0;
                textEditor.SetScriptMode((Ixtador.Framework.Util.TextScript)ConstantTable.Int32(107387));
            }
            else
            {
                // Unchecking sends a table-defined script mode and does not look at the subscript
                // box.
                textEditor.SetScriptMode((Ixtador.Framework.Util.TextScript)ConstantTable.Int32(107391));
            }
            // Focus goes back to the editing surface so typing continues there after a toolbar
            // click.
            canvasPanel.Focus();
        }
    }
    /// <summary>
    /// Handles the Click event of the updownCheckbox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void updownCheckbox_Click(object sender, System.EventArgs e)
    {
        if (!suppressEvents)
        {
            // The box's state is sent as is. Unlike undo and redo, no UpdateFormatControls call
            // follows, because the value sent is already the box's own state.
            textEditor.SetUpsideDownCharacter(updownCheckbox.Checked);
            canvasPanel.Focus();
        }
    }
    /// <summary>
    /// Handles the Click event of the mirrorCheckbox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void mirrorCheckbox_Click(object sender, System.EventArgs e)
    {
        if (!suppressEvents)
        {
            // Same pattern as the upside-down box: the checked state goes straight to the editor,
            // then focus returns to the canvas.
            textEditor.SetBackwardCharacter(mirrorCheckbox.Checked);
            canvasPanel.Focus();
        }
    }
    /// <summary>
    /// Handles the Click event of the contourkernCheckbox control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void contourkernCheckbox_Click(object sender, System.EventArgs e)
    {
        if (!suppressEvents)
        {
            // Auto kerning is also reset by ResetTextFormat on every mode switch, where its value
            // depends on the mode.
            textEditor.SetAutoKerning(contourkernCheckbox.Checked);
            canvasPanel.Focus();
        }
    }
    /// <summary>
    /// Handles the Click event of the undoButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void undoButton_Click(object sender, System.EventArgs e)
    {
        // After Undo the characters at the cursor may carry different formatting, so the format
        // controls are refreshed from the editor. The undo/redo buttons are updated afterwards to
        // match the stack. This handler does not check suppressEvents.
        textEditor.Undo();
        UpdateFormatControls();
        UpdateUndoRedoButtons();
        canvasPanel.Focus();
    }
    /// <summary>
    /// Handles the Click event of the redoButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void redoButton_Click(object sender, System.EventArgs e)
    {
        // Same sequence as undo: step the stack, then refresh format controls and buttons, then
        // restore focus.
        textEditor.Redo();
        UpdateFormatControls();
        UpdateUndoRedoButtons();
        canvasPanel.Focus();
    }
    /// <summary>
    /// Handles the Click event of the characterGapSettingButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void characterGapSettingButton_Click(object sender, System.EventArgs e)
    {
        if (!suppressEvents)
        {
            // A table default is used when the editor reports no cursor setting.
            float gap = ConstantTable.Single(107395);
            Ixtador.Forms.Cad.TextEditor.CursorSetting setting = textEditor.GetCurrentCursorSetting();
            // GetCurrentCursorSetting can return null; the default gap then stays in place.
            if (null != setting)
            {
                // When HorizontalCharGap is flagged NotCommon, a table default is shown instead of
                // the setting's value. Otherwise the CursorSettingProperty is converted to float
                // through its explicit conversion.
                gap = (float)(setting.HorizontalCharGap.NotCommon ? (Ixtador.Forms.Cad.TextEditor.CursorSettingProperty<float>)ConstantTable.Single(107399) : setting.HorizontalCharGap);
            }
            // The starting gap and lengthUnit are both handed to the dialog.
            CharacterGapDialog dialog = new CharacterGapDialog(gap, lengthUnit);
            // Only the table-defined dialog result applies the gap. Any other result leaves the
            // editor and dynamicTextSettings untouched.
            if (dialog.ShowDialog() == (System.Windows.Forms.DialogResult)ConstantTable.Int32(107403))
            {
                // In static mode the gap goes to the current selection or cursor only, and the
                // method returns early.
                if (!isDynamicText)
                {
                    gap = dialog.CharacterGap;
                    textEditor.SetHorizontalCharGap(gap);
                    canvasPanel.Focus();
                    return;
                }
                // In dynamic mode the gap is stored in dynamicTextSettings first, so it outlives
                // the editor call, and is then applied to the whole text.
                dynamicTextSettings.HorizontalCharacterGap = dialog.CharacterGap;
                // SelectAll is skipped on empty text, so SetHorizontalCharGap then runs with no
                // selection.
                if (!string.IsNullOrEmpty(textEditor.GetText()))
                {
                    textEditor.SelectAll();
                }
                textEditor.SetHorizontalCharGap(dynamicTextSettings.HorizontalCharacterGap);
                canvasPanel.Focus();
            }
        }
    }
    /// <summary>
    /// Handles the Click event of the superSubscriptButton control.
    /// </summary>
    /// <param name="sender">The source of the event.</param>
    /// <param name="e">The <see cref="EventArgs" /> instance containing the event data.</param>
    private void superSubscriptButton_Click(object sender, System.EventArgs e)
    {
        if (!suppressEvents)
        {
            // Four table defaults cover the case where the editor has no cursor setting.
            float subscriptScale = ConstantTable.Single(107407);
            float superscriptScale = ConstantTable.Single(107411);
            float subscriptOffsetScale = ConstantTable.Single(107415);
            float superscriptOffsetScale = ConstantTable.Single(107419);
            Ixtador.Forms.Cad.TextEditor.CursorSetting setting = textEditor.GetCurrentCursorSetting();
            // Each of the four values falls back to its own default independently. A setting with
            // some NotCommon properties therefore opens the dialog with a mix of real and default
            // values.
            if (null != setting)
            {
                Ixtador.Forms.Cad.TextEditor.CursorSettingProperty<float> superscript;
                // Superscript scale follows the same rule as the three ternaries below, written
                // out as an if/else.
                if (!setting.SuperscriptScale.NotCommon)
                {
                    superscript = setting.SuperscriptScale;
                }
                else
                {
                    superscript = (Ixtador.Forms.Cad.TextEditor.CursorSettingProperty<float>)ConstantTable.Single(107423);
                }
                superscriptScale = (float)superscript;
                superscriptOffsetScale = (float)(setting.SuperscriptOffsetScale.NotCommon ? (Ixtador.Forms.Cad.TextEditor.CursorSettingProperty<float>)ConstantTable.Single(107427) : setting.SuperscriptOffsetScale);
                subscriptScale = (float)(setting.SubscriptScale.NotCommon ? (Ixtador.Forms.Cad.TextEditor.CursorSettingProperty<float>)ConstantTable.Single(107431) : setting.SubscriptScale);
                subscriptOffsetScale = (float)(setting.SubscriptOffsetScale.NotCommon ? (Ixtador.Forms.Cad.TextEditor.CursorSettingProperty<float>)ConstantTable.Single(107435) : setting.SubscriptOffsetScale);
            }
            // The constructor takes superscript scale, superscript offset, subscript scale and
            // subscript offset in that order, which differs from the order of the setters below.
            ScriptScaleDialog dialog = new ScriptScaleDialog(superscriptScale, superscriptOffsetScale, subscriptScale, subscriptOffsetScale);
            // On the accepted result all four values are sent to the editor, including any the
            // user left unchanged.
            if (dialog.ShowDialog() == (System.Windows.Forms.DialogResult)ConstantTable.Int32(107439))
            {
                superscriptScale = dialog.SuperscriptScale;
                superscriptOffsetScale = dialog.SuperscriptOffsetScale;
                subscriptScale = dialog.SubscriptScale;
                subscriptOffsetScale = dialog.SubscriptOffsetScale;
                // Each value is its own editor call: subscript offset, subscript scale,
                // superscript offset, then superscript scale.
                textEditor.SetSubscriptOffsetScale(subscriptOffsetScale);
                textEditor.SetSubscriptScale(subscriptScale);
                textEditor.SetSuperscriptOffsetScale(superscriptOffsetScale);
                textEditor.SetSuperscriptScale(superscriptScale);
                canvasPanel.Focus();
            }
        }
    }
    /// <summary>
    /// Runs on every checked change and is not guarded by suppressEvents. isDynamicText is set
    /// before anything else, so methods called from here already see the new mode.
    /// </summary>
    private void dynamicTextCheckBox_CheckedChanged(object sender, DevComponents.DotNetBar.CheckBoxChangeEventArgs e)
    {
        bool isChecked = dynamicTextCheckBox.Checked;
        isDynamicText = isChecked;
        // Unchecking leaves dynamic mode through SetDynamicTextMode with a table flag.
        if (!isChecked)
        {
            SetDynamicTextMode(ConstantTable.Int32(107443) != 0);
        }
        else
        {
            // Dynamic text is accepted only for targets IsCircularTextTarget approves. Otherwise
            // an error is shown and the check box is rewritten through SetDynamicTextChecked.
            if (IsCircularTextTarget())
            {
                SetDynamicTextMode(ConstantTable.Int32(107447) != 0);
            }
            else
            {
                // One of two table options is chosen by whether the current UI culture reads right
                // to left, so the message box matches the UI direction.
                System.Windows.Forms.MessageBoxOptions options = (System.Windows.Forms.MessageBoxOptions)(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? ConstantTable.Int32(107455) : ConstantTable.Int32(107451));
                System.Windows.Forms.MessageBox.Show(DialogStrings.ErrorMsg_CustomTextEditingDialog_DynamicTextOnlyForCircles, Ixtador.Framework.ApplicationInformation.ApplicationName, (System.Windows.Forms.MessageBoxButtons)ConstantTable.Int32(107459), (System.Windows.Forms.MessageBoxIcon)ConstantTable.Int32(107463), (System.Windows.Forms.MessageBoxDefaultButton)ConstantTable.Int32(107467), options);
                SetDynamicTextChecked(ConstantTable.Int32(107471) != 0);
            }
            // Both outcomes of a check then reset the dynamic view and set a fixed zoom.
            ResetDynamicTextView();
            textEditor.ZoomFactor = ConstantTable.Single(107475);
            // The displayed zoom is ZoomFactor times a table factor. zoom.ToString() uses the
            // current culture, and a table string is appended as a suffix.
            float zoom = textEditor.ZoomFactor * ConstantTable.Single(107479);
            // ControlText is written directly, so the combo shows this text whether or not it
            // matches one of its items.
            zoomComboBox.ControlText = string.Concat(zoom.ToString(), StringTable.Get(132747));
        }
        // Title, undo stack and toolbar are updated on every path. Clearing the stack means undo
        // can never step back across a mode switch.
        UpdateTitle();
        textEditor.UndoRedoStack.ClearUndoRedoStack();
        UpdateToolbarState();
    }
    /// <summary>
    /// Selects everything, applies a fixed set of defaults to every character, then deselects.
    /// Callers get uniform formatting without a leftover full selection. It also resets the marking
    /// order and reloads hatchPatterns from the editor.
    /// </summary>
    private void ResetTextFormat(bool dynamic)
    {
        textEditor.SelectAll();
        textEditor.ClearFontStyleBold();
        textEditor.ClearFontStyleItalic();
        textEditor.SetScriptMode((Ixtador.Framework.Util.TextScript)ConstantTable.Int32(107483));
        textEditor.SetIncludeBorder(ConstantTable.Int32(107487) != 0);
        // Comparing dynamic as 0 or 1 to a fixed table value means auto kerning is on in at most
        // one of the two modes.
        textEditor.SetAutoKerning((dynamic ? 1 : 0) == ConstantTable.Int32(107491));
        textEditor.SetBackwardCharacter(ConstantTable.Int32(107495) != 0);
        textEditor.SetUpsideDownCharacter(ConstantTable.Int32(107499) != 0);
        textEditor.SetCharacterObliqueAngle(ConstantTable.Single(107503));
        textEditor.SetCharacterRotation(ConstantTable.Single(107507));
        textEditor.SetCharacterScaleX(ConstantTable.Single(107511));
        textEditor.SetCharacterScaleY(ConstantTable.Single(107515));
        textEditor.LineSpaceStyle = (Ixtador.Framework.Util.TextLineSpaceStyle)ConstantTable.Int32(107519);
        textEditor.LineSpace = ConstantTable.Single(107523);
        textEditor.TextHorizontalAlign = (Ixtador.Framework.Util.TextHorizontalAlign)ConstantTable.Int32(107527);
        textEditor.TextVerticalAlign = (Ixtador.Framework.Util.TextVerticalAlign)ConstantTable.Int32(107531);
        // The cursor setting is read after the select-all and reset. hatchPatterns is taken from
        // it by casting HatchPatternList to List, and later ApplyHatch calls work on that list.
        Ixtador.Forms.Cad.TextEditor.CursorSetting setting = textEditor.GetCurrentCursorSetting();
        hatchPatterns = (List<Ixtador.Framework.Hatch.HatchPattern>)setting.HatchPatternList;
        // The marking order combo is moved to the table order's index, and then the same order is
        // applied, so the UI and the applied order agree.
        Ixtador.Framework.MarkingOrder order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107543);
        markingOrderComboBox.SelectedIndex = GetMarkingOrderIndex(order);
        ApplyMarkingOrder(order);
        // Undoes the SelectAll at the start of the method.
        textEditor.DeselectAll();
    }
    private void ApplyHatchPatternLine(Ixtador.Framework.Hatch.HatchPatternLine line)
    {
    }
    /// <summary>
    /// Returns a table flag at once when the font is not installed. Otherwise it pairs every
    /// configured sub-range setting with the known sub-range of the same name. For pairs whose Mode
    /// equals a table value, it checks that the font covers that character range. The first
    /// uncovered range prompts the user and ends the method, so there is at most one prompt per
    /// call.
    /// </summary>
    private bool ConfirmEmbeddedFontRanges(string fontName)
    {
        if (!UnicodeRangeUtilityFunctions.IsFontExist(fontName))
        {
            return ConstantTable.Int32(107591) != 0;
        }
        // A fresh EmbeddingFontRangeData supplies the list of named sub-ranges with their start
        // and end characters.
        EmbeddingFontRangeData rangeData = new EmbeddingFontRangeData();
        // Nested loops, settings times sub-ranges: every setting is checked against every known
        // sub-range.
        foreach (EmbeddingSubRangeSetting rangeSetting in fontEmbeddingSettings.SubRangeSettings)
        {
            foreach (EmbeddingUnicodeSubRange subRange in rangeData.EmbeddingUnicodeSubRangeList)
            {
                // string.Compare returns 0 on a match under the table-chosen StringComparison.
                if (0 == string.Compare(subRange.UnicodeSubRangeName, rangeSetting.Name, (System.StringComparison)ConstantTable.Int32(107547)))
                {
                    if ((int)rangeSetting.Mode == ConstantTable.Int32(107551))
                    {
                        // The range bounds are cast to int code points before asking the font.
                        if (!UnicodeRangeUtilityFunctions.FontHasUnicodeRange(fontName, (int)subRange.UnicodeRange.StartingCharacter, (int)subRange.UnicodeRange.EndingCharacter))
                        {
                            System.Windows.Forms.MessageBoxOptions options = (System.Windows.Forms.MessageBoxOptions)(CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft ? ConstantTable.Int32(107559) : ConstantTable.Int32(107555));
                            // The button pressed decides between two return values, and both paths
                            // return, so the remaining ranges are not checked.
                            if ((int)System.Windows.Forms.MessageBox.Show(DialogStrings.ErrorMsg_CustomTextEditingDialog_LooseEmbedFonts, Ixtador.Framework.ApplicationInformation.ApplicationName, (System.Windows.Forms.MessageBoxButtons)ConstantTable.Int32(107563), (System.Windows.Forms.MessageBoxIcon)ConstantTable.Int32(107567), (System.Windows.Forms.MessageBoxDefaultButton)ConstantTable.Int32(107571), options) == ConstantTable.Int32(107575))
                            {
                                return ConstantTable.Int32(107579) != 0;
                            }
                            return ConstantTable.Int32(107583) != 0;
                        }
                    }
                }
            }
        }
        // Reached when the font exists and no checked range was found missing.
        return ConstantTable.Int32(107587) != 0;
    }
    private void SetDynamicTextMode(bool dynamic)
    {
        // The caller's suppressEvents value is saved so it can be restored at the end. Nested
        // calls such as ResetTextFormat and the text reinsertion run with the overwritten value.
        bool wasSuppressed = suppressEvents;
        suppressEvents = ConstantTable.Int32(107595) != 0;
        warningLabel.Visible = ConstantTable.Int32(107599) != 0;
        int commonFlag;
        // isCommon is taken from a table flag when pathText exists or when dynamicText exists.
        // Otherwise it depends on whether textSource equals a table value.
        if (null == pathText)
        {
            commonFlag = (null != dynamicText) ? ConstantTable.Int32(107607) : ((int)textSource == ConstantTable.Int32(107603) ? 1 : 0);
        }
        else
        {
            commonFlag = ConstantTable.Int32(107611);
        }
        bool isCommon = commonFlag != 0;
        // Each of these controls is visible in at most one of the two modes, because dynamic as 0
        // or 1 is compared to one fixed value.
        contourkernCheckbox.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107615);
        updownCheckbox.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107619);
        mirrorCheckbox.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107623);
        characterSettingsButton.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107627);
        superSubscriptButton.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107631);
        characterGapSettingButton.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107635);
        superscriptCheckbox.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107639);
        subscriptCheckbox.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107643);
        scriptPanel.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107647);
        zoomComboBox.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107651);
        lineSpaceItem.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107655);
        alignmentItem.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107659);
        // In dynamic mode a table flag decides; in static mode the result depends on whether
        // isCommon as 0 or 1 matches a table value. The three lines that follow use the same
        // pattern.
        textEditor.ShowTextBoxBoundary = (dynamic ? ConstantTable.Int32(107667) : ((isCommon ? 1 : 0) == ConstantTable.Int32(107663) ? 1 : 0)) != 0;
        textEditor.ShowHatch = ConstantTable.Int32(107671) != 0;
        characterSettingsButton.Enabled = (dynamic ? ConstantTable.Int32(107679) : ((isCommon ? 1 : 0) == ConstantTable.Int32(107675) ? 1 : 0)) != 0;
        textEditor.ShowRuler = (dynamic ? ConstantTable.Int32(107687) : ((isCommon ? 1 : 0) == ConstantTable.Int32(107683) ? 1 : 0)) != 0;
        textEditor.WordWrappingState = (dynamic ? ConstantTable.Int32(107695) : ((isCommon ? 1 : 0) == ConstantTable.Int32(107691) ? 1 : 0)) != 0;
        // Multiline support depends on dynamic and isCommon together.
        textEditor.EnableMultilineSupport = ((dynamic & isCommon) ? 1 : 0) == ConstantTable.Int32(107699);
        textBoxSettingsPanel.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107703);
        // dynamicTextGroup follows isCommon directly. The dynamic tab and toolbar follow the mode,
        // and the selected tab switches to match.
        dynamicTextGroup.Visible = isCommon;
        dynamicTextTab.Visible = dynamic;
        dynamicTextToolbar.Visible = dynamic;
        settingsTabControl.SelectedTab = dynamic ? dynamicTextTab : textTab;
        // The common option controls need both the mode comparison and isCommon to be visible.
        commonOptionLabel.Visible = ((dynamic ? 1 : 0) == ConstantTable.Int32(107707)) & isCommon;
        commonOptionTextBox.Visible = ((dynamic ? 1 : 0) == ConstantTable.Int32(107711)) & isCommon;
        commonOptionUnitLabel.Visible = ((dynamic ? 1 : 0) == ConstantTable.Int32(107715)) & isCommon;
        commonOptionButton.Visible = ((dynamic ? 1 : 0) == ConstantTable.Int32(107719)) & isCommon;
        // Formatting is reset after the layout changes. This also resets the marking order combo
        // and reloads hatchPatterns.
        ResetTextFormat(dynamic);
        if (dynamic)
        {
            // The variable name is set from textSource. If textSource matches neither table value,
            // the old name stays.
            if ((int)textSource == ConstantTable.Int32(107723))
            {
                variableNameTextBox.Text = GetDefaultVariableName();
            }
            else if ((int)textSource == ConstantTable.Int32(107727))
            {
                variableNameTextBox.Text = GetAlternateVariableName();
            }
            // The text is read, cleared and inserted again, so it is rebuilt under the cursor
            // setting that ResetTextFormat just left. Formatting that differed per character is
            // not carried over.
            string text = textEditor.GetText();
            textEditor.ClearAll();
            textEditor.InsertText(text);
        }
        else
        {
            // Static mode passes a table flag to ShowVariablePanel.
            ShowVariablePanel(ConstantTable.Int32(107731) != 0);
        }
        // The two marking order buttons swap with the mode.
        dynamicMarkingOrderButton.Visible = dynamic;
        markingOrderButton.Visible = (dynamic ? 1 : 0) == ConstantTable.Int32(107735);
        // Runs last among the layout steps, so it can override the panel visibility, boundary and
        // ruler values set above.
        UpdateCommonDynamicTextControls(isCommon, dynamic);
        // Redraws before suppressEvents is restored.
        this.Redraw();
        suppressEvents = wasSuppressed;
    }
    /// <summary>
    /// Makes no changes for dynamic common text. For dynamic non-common text it sets the radius
    /// controls and moves heightPanel into the radius text box's slot. For static text it moves the
    /// panel back, but only if it is currently in that slot.
    /// </summary>
    private void UpdateCommonDynamicTextControls(bool isCommon, bool dynamic)
    {
        if (dynamic)
        {
            if (!isCommon)
            {
                textBoxSettingsPanel.Visible = ConstantTable.Int32(107739) != 0;
                radiusTextBox.Enabled = ConstantTable.Int32(107743) != 0;
                radiusUnitLabel.Enabled = ConstantTable.Int32(107747) != 0;
                radiusTextBox.Visible = ConstantTable.Int32(107751) != 0;
                radiusUnitLabel.Visible = ConstantTable.Int32(107755) != 0;
                // The original location is captured only while heightPanelLocation is still
                // Point.Empty (0,0). Repeated switches therefore don't overwrite it with the moved
                // position.
                if (heightPanelLocation.IsEmpty)
                {
                    heightPanelLocation = heightPanel.Location;
                }
                heightPanel.Location = radiusTextBox.Location;
                textEditor.ShowTextBoxBoundary = ConstantTable.Int32(107759) != 0;
                textEditor.ShowRuler = ConstantTable.Int32(107763) != 0;
                return;
            }
        }
        else
        {
            textBoxSettingsPanel.Visible = ConstantTable.Int32(107767) != 0;
            radiusTextBox.Visible = ConstantTable.Int32(107771) != 0;
            radiusUnitLabel.Visible = ConstantTable.Int32(107775) != 0;
            radiusTextBox.Enabled = ConstantTable.Int32(107779) != 0;
            radiusUnitLabel.Enabled = ConstantTable.Int32(107783) != 0;
            // The restore happens only when the panel was moved; any other layout is left alone.
            if (heightPanel.Location == radiusTextBox.Location)
            {
                heightPanel.Location = heightPanelLocation;
            }
        }
    }
    /// <summary>
    /// first alone decides controls 1 to 3, each visible in at most one state. Controls 4 to 9 use
    /// a table flag when first is set, and otherwise depend on how second compares to a table
    /// value.
    /// </summary>
    private void UpdateHatchButtons(bool first, bool second)
    {
        hatchControl1.Visible = (first ? 1 : 0) == ConstantTable.Int32(107787);
        hatchControl2.Visible = (first ? 1 : 0) == ConstantTable.Int32(107791);
        hatchControl3.Visible = (first ? 1 : 0) == ConstantTable.Int32(107795);
        int visible;
        if (!first)
        {
            visible = ((second ? 1 : 0) == ConstantTable.Int32(107799)) ? 1 : 0;
        }
        else
        {
            visible = ConstantTable.Int32(107803);
        }
        hatchControl4.Visible = visible != 0;
        hatchControl5.Visible = (first ? ConstantTable.Int32(107811) : ((second ? 1 : 0) == ConstantTable.Int32(107807) ? 1 : 0)) != 0;
        hatchControl6.Visible = (first ? ConstantTable.Int32(107819) : ((second ? 1 : 0) == ConstantTable.Int32(107815) ? 1 : 0)) != 0;
        hatchControl7.Visible = (first ? ConstantTable.Int32(107827) : ((second ? 1 : 0) == ConstantTable.Int32(107823) ? 1 : 0)) != 0;
        hatchControl8.Visible = (first ? ConstantTable.Int32(107835) : ((second ? 1 : 0) == ConstantTable.Int32(107831) ? 1 : 0)) != 0;
        hatchControl9.Visible = (first ? ConstantTable.Int32(107843) : ((second ? 1 : 0) == ConstantTable.Int32(107839) ? 1 : 0)) != 0;
    }
    private void LoadTextProperties(ScanMaster.Data.Shapes.TextProperties properties)
    {
        // The dynamic check state is set before formatting, so the mode is in place before the
        // text is loaded.
        SetDynamicTextChecked(ConstantTable.Int32(107847) != 0);
        ApplyFormatting(properties);
        // TextHeight is formatted with CurrentCulture so the decimal separator matches what the
        // user types.
        textHeightTextBox.Text = properties.TextHeight.ToString(CultureInfo.CurrentCulture);
        // ClearAll first, so InsertText replaces the content instead of appending to it.
        textEditor.ClearAll();
        textEditor.InsertText(properties.Text);
        fontComboBox.SelectedFontName = properties.FontName;
        variableNameTextBox.Text = properties.VariableName;
        // Dynamic properties are applied last, after text, font and variable name.
        ApplyDynamicTextProperties(properties);
    }
    /// <summary>
    /// Linear scan of the combo items. Each item before the match adds a table step to the starting
    /// index. If nothing matches, the loop runs to the end and the index ends up past every item.
    /// Items that are not ComboBoxItem, or whose Tag is not a boxed MarkingOrder, throw
    /// InvalidCastException.
    /// </summary>
    private int GetMarkingOrderIndex(Ixtador.Framework.MarkingOrder order)
    {
        int index = ConstantTable.Int32(107851);
        foreach (object item in markingOrderComboBox.Items)
        {
            if ((Ixtador.Framework.MarkingOrder)((DevComponents.DotNetBar.ComboBoxItem)item).Tag == order)
            {
                break;
            }
            index += ConstantTable.Int32(107855);
        }
        return index;
    }
    /// <summary>
    /// Checks in order: textSource, then pathText's path, then targetShape. The first match returns
    /// at once.
    /// </summary>
    private bool IsCircularTextTarget()
    {
        if ((int)textSource == ConstantTable.Int32(107859))
        {
            return ConstantTable.Int32(107863) != 0;
        }
        if ((null != pathText) && (null != pathText.Path))
        {
            // The cast to IxtadorEllipticalArc is made only after the ShapeType check on this same
            // object.
            Ixtador.Framework.Shapes.IxtadorShape path = pathText.Path;
            // An elliptical arc qualifies only when RatioMinorMajor equals a table value exactly.
            // This is float equality with no tolerance.
            if ((int)path.ShapeType == ConstantTable.Int32(107867))
            {
                if (((Ixtador.Framework.Shapes.IxtadorEllipticalArc)path).RatioMinorMajor == ConstantTable.Single(107871))
                {
                    return ConstantTable.Int32(107875) != 0;
                }
            }
        }
        if (null != targetShape)
        {
            // targetShape gets the same test: ShapeType is checked before the direct cast to
            // IxtadorEllipticalArc.
            if ((int)targetShape.ShapeType == ConstantTable.Int32(107879))
            {
                if (((Ixtador.Framework.Shapes.IxtadorEllipticalArc)targetShape).RatioMinorMajor == ConstantTable.Single(107883))
                {
                    return ConstantTable.Int32(107887) != 0;
                }
            }
        }
        return ConstantTable.Int32(107891) != 0;
    }
    private void dynamicOrderItem_Click(object sender, System.EventArgs e)
    {
        if (!suppressEvents)
        {
            // A sender that is none of the four items keeps this table default.
            Ixtador.Framework.MarkingOrder order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107895);
            if (sender == (object)dynamicOrderItem1)
            {
                order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107899);
            }
            else if (sender == (object)dynamicOrderItem2)
            {
                order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107903);
            }
            else if (sender == (object)dynamicOrderItem3)
            {
                order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107907);
            }
            else if (sender == (object)dynamicOrderItem4)
            {
                order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107911);
            }
            // The chosen order is stored on the button's Tag before UpdateDynamicMarkingOrder is
            // called.
            dynamicMarkingOrderButton.Tag = order;
            UpdateDynamicMarkingOrder();
        }
    }
    private void orderItem_Click(object sender, System.EventArgs e)
    {
        if (!suppressEvents)
        {
            Ixtador.Framework.MarkingOrder order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107915);
            if (sender == (object)orderItem1)
            {
                order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107919);
            }
            else if (sender == (object)orderItem2)
            {
                order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107923);
            }
            else if (sender == (object)orderItem3)
            {
                order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107927);
            }
            else if (sender == (object)orderItem4)
            {
                order = (Ixtador.Framework.MarkingOrder)ConstantTable.Int32(107931);
            }
            // Same scheme for static text: the order goes on markingOrderButton.Tag, then
            // UpdateMarkingOrder runs.
            markingOrderButton.Tag = order;
            UpdateMarkingOrder();
        }
    }
    /// <summary>
    /// In static mode the font applies to the current selection or cursor. In dynamic mode the
    /// whole non-empty text is selected first so every character takes the font. Nothing is applied
    /// when no font is selected in the combo or when the resolved file name is empty.
    /// </summary>
    private void SelectFont(string fontName)
    {
        if (!suppressEvents)
        {
            if (!isDynamicText)
            {
                if (null != fontComboBox.SelectedFont)
                {
                    string fontFile = GetFontFileName(fontName);
                    if (null != textEditor)
                    {
                        if (!string.IsNullOrEmpty(fontFile))
                        {
                            textEditor.SetFontFaceName(fontFile);
                        }
                    }
                }
                canvasPanel.Focus();
                return;
            }
            if (null != fontComboBox.SelectedFont)
            {
                string dynamicFontFile = GetFontFileName(fontName);
                if ((null != textEditor) && !string.IsNullOrEmpty(dynamicFontFile))
                {
                    // SelectAll is skipped on empty text, so the face name then goes to the cursor
                    // alone.
                    if (!string.IsNullOrEmpty(textEditor.GetText()))
                    {
                        textEditor.SelectAll();
                    }
                    textEditor.SetFontFaceName(dynamicFontFile);
                    // Selecting all again after the change leaves the whole text selected in
                    // dynamic mode.
                    if (!string.IsNullOrEmpty(textEditor.GetText()))
                    {
                        textEditor.SelectAll();
                    }
                }
            }
            canvasPanel.Focus();
        }
    }
    /// <summary>
    /// Names whose extension equals one of the two FontFileExtensions constants are joined to the
    /// application's font folder; any other name is returned unchanged. Path.GetExtension includes
    /// the leading dot and returns an empty string when there is none. Equals compares
    /// case-sensitively. A null fontName makes GetExtension return null, so the Equals call throws.
    /// </summary>
    private static string GetFontFileName(string fontName)
    {
        string extension = Path.GetExtension(fontName);
        if (extension.Equals(FontFileExtensions.OvfFontExtension) || extension.Equals(FontFileExtensions.HersheyFontExtension))
        {
            return Path.Combine(WelveVex.ScanDevice.Base.ApplicationFolders.Fonts, fontName);
        }
        return fontName;
    }
    private void textBox_ValueChanged(object sender, System.EventArgs e)
    {
        if (!suppressEvents)
        {
            // Dynamic settings are updated before UpdatePreview so the preview reflects them.
            if (isDynamicText)
            {
                UpdateDynamicTextSettings();
            }
            UpdatePreview();
        }
    }
    private void textBox_TextChanged(object sender, System.EventArgs e)
    {
        if (!suppressEvents)
        {
            // Only records that an edit happened; textBox_Leave acts on it.
            textChanged = ConstantTable.Int32(107935) != 0;
        }
    }
    private void textBox_Validating(object sender, System.ComponentModel.CancelEventArgs e)
    {
        // Not guarded by suppressEvents; textChanged is overwritten with a table flag. In
        // WinForms, Leave fires before Validating, so Leave sees the value set by TextChanged.
        textChanged = ConstantTable.Int32(107939) != 0;
        if (isDynamicText)
        {
            UpdateDynamicTextSettings();
        }
        UpdatePreview();
    }
    private void textBox_Leave(object sender, System.EventArgs e)
    {
        // Acts only when an edit was recorded, and resets the flag first.
        if (!suppressEvents && textChanged)
        {
            textChanged = ConstantTable.Int32(107943) != 0;
            if (isDynamicText)
            {
                // Dynamic boxes are checked first. Valid values update dynamicTextSettings;
                // invalid ones go to ResetDynamicTextBoxes.
                if (ValidateDynamicTextBoxes())
                {
                    UpdateDynamicTextSettings();
                }
                else
                {
                    ResetDynamicTextBoxes();
                }
            }
            // The general boxes are then validated. Success refreshes the preview, and failure
            // restores the saved values.
            if (ValidateTextBoxes())
            {
                UpdatePreview();
                return;
            }
            RestoreTextBoxValues();
        }
    }
    private void ResetDynamicTextBoxes()
    {
    }
    private bool ValidateDynamicTextBoxes()
    {
        NumericTextBox[] textBoxes = new NumericTextBox[ConstantTable.Int32(107947)];
        textBoxes[ConstantTable.Int32(107951)] = dynamicRadiusTextBox;
        textBoxes[ConstantTable.Int32(107955)] = dynamicAngleTextBox;
        textBoxes[ConstantTable.Int32(107959)] = dynamicSpacingTextBox;
        // The three dynamic boxes are validated together.
        // NumericTextBox.ValidateTextBoxesAndShowError reports the problem, and this method only
        // maps its result to a table flag.
        if (!NumericTextBox.ValidateTextBoxesAndShowError(textBoxes))
        {
            return ConstantTable.Int32(107963) != 0;
        }
        return ConstantTable.Int32(107967) != 0;
    }
    private void noHatchButton_Click(object sender, System.EventArgs e)
    {
        // Hides the hatch panels before ApplyHatch reads the settings.
        HideHatchPanels();
        ApplyHatch();
    }
    private void hatchPanel1Button_Click(object sender, System.EventArgs e)
    {
        // Each hatch button prepares its panel, docks and selects it, and calls ApplyHatch last,
        // so ReadHatchSettings runs after the panel is ready.
        PrepareHatchPanel1();
        hatchPanel1.Dock = (System.Windows.Forms.DockStyle)ConstantTable.Int32(107971);
        hatchPanel1.Select();
        ApplyHatch();
    }
    private void hatchPanel2Button_Click(object sender, System.EventArgs e)
    {
        PrepareHatchPanel2();
        hatchPanel2.Dock = (System.Windows.Forms.DockStyle)ConstantTable.Int32(107975);
        hatchPanel2.Select();
        ApplyHatch();
    }
    private void hatchPanel3Button_Click(object sender, System.EventArgs e)
    {
        PrepareHatchPanel3();
        hatchPanel3.Dock = (System.Windows.Forms.DockStyle)ConstantTable.Int32(107979);
        hatchPanel3.Select();
        ApplyHatch();
    }
    private void hatchPanel4Button_Click(object sender, System.EventArgs e)
    {
        PrepareHatchPanel4();
        hatchPanel4.Dock = (System.Windows.Forms.DockStyle)ConstantTable.Int32(107983);
        hatchPanel4.Select();
        ApplyHatch();
    }
    private void ApplyHatch()
    {
        // Reads the settings first; keepCurrentHatch and hatchIndex are then tested.
        ReadHatchSettings();
        if (!keepCurrentHatch)
        {
            // At or above the threshold, a deep clone is trimmed and added, so the shared
            // hatchPatterns list itself is not modified.
            if (hatchIndex >= ConstantTable.Int32(107987))
            {
                List<Ixtador.Framework.Hatch.HatchPattern> patterns = Ixtador.Framework.Util.HatchUtil.CreateDeepClone(hatchPatterns);
                // The count removed grows with hatchIndex: each step up removes one more pattern
                // from the front of the clone. RemoveRange throws ArgumentException if the count
                // exceeds the clone's length.
                patterns.RemoveRange(ConstantTable.Int32(107991), hatchIndex + ConstantTable.Int32(107995));
                textEditor.AddHatchPatterns(patterns);
                Ixtador.Forms.Cad.TextEditor.CursorSettingChangedEventArgs args = new Ixtador.Forms.Cad.TextEditor.CursorSettingChangedEventArgs(textEditor.GetCurrentCursorSetting());
                // Calling the handler directly with the current cursor setting refreshes the
                // dialog's controls right after the patterns are added.
                textEditor_CursorSettingChanged(this, args);
            }
            else
            {
                // Below the threshold, the whole hatchPatterns list is handed to the editor.
                textEditor.SetHatchPatterns(hatchPatterns);
            }
        }
        else
        {
            ClearHatchPatterns();
        }
        // The hatch controls are refreshed and ShowHatch is set on every path, including the
        // ClearHatchPatterns one.
        UpdateHatchControls();
        textEditor.ShowHatch = ConstantTable.Int32(107999) != 0;
        canvasPanel.Focus();
    }
}
}
