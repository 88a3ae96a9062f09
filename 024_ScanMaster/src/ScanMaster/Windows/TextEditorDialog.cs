using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using DevComponents.DotNetBar;
using Ixtador.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.TextEditor;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Text;
using Ixtador.Framework.Util;

namespace ScanMaster.Windows
{
  /// <summary>
  /// Dialog to edit the text of a marking text entity.
  /// </summary>
  internal partial class TextEditorDialog : Office2007Form, ITextEditingDialog, ICanvasDialog
  {
    /// <summary>
    /// Handles the height value changed event and applies the
    /// new value to the CadEntityLabel.
    /// </summary>
    private void TextHeight_Validated(object sender, CancelEventArgs e)
    {
      float heightValue = 0.0f;
      if (this.m_bIsInInitialize)
      {
        return;
      }

      // Invalid input shows an error and changes nothing. A valid value also enables the other
      // character edits.
      if (NumericTextBox.ValidateTextBoxesAndShowError(this.m_characterScaleYTextBox))
      {
        heightValue = this.m_characterScaleYTextBox.TextBoxValue;
        this.m_bTextScaleAvailable = true;
        // Divides by MM_AS_DEFAULT_SCALE. The dialog multiplies by the same constant when it shows
        // CharacterScaleY, so the shown value round-trips.
        this.m_textEditArea.SetCharacterScaleY(heightValue / MM_AS_DEFAULT_SCALE);
        this.m_richEdit.Focus();
      }
    }

    /// <summary>
    /// Handles the characterRotation value changed event and applies the
    /// new value to the CadEntityLabel.
    /// </summary>
    private void CharacterRotation_Validated(object sender, EventArgs e)
    {
      float characterRotation = 0.0f;
      if (this.m_bIsInInitialize)
      {
        return;
      }

      // Rotation is applied only after the Y-scale box has once passed validation in this dialog.
      // Until then, edits here are ignored.
      if (this.m_bTextScaleAvailable)
      {
        if (NumericTextBox.ValidateTextBoxesAndShowError(this.m_characterRotationTextBox))
        {
          characterRotation = this.m_characterRotationTextBox.TextBoxValue;
          this.m_bTextScaleAvailable = true;

          // Converts the degrees typed by the user into the unit of the text area.
          // UpdateCursorSettingHighlight reverses this as value / MM_PER_M * INT_SEC_PER_DEGREE,
          // so the two formulas must stay exact inverses.
          this.m_textEditArea.SetCharacterRotation((characterRotation * MM_PER_M) / INT_SEC_PER_DEGREE);
          this.m_richEdit.Focus();
        }
      }
    }

    /// <summary>
    /// Handles the characterSkewAngle value changed event and applies the
    /// new value to the CadEntityLabel.
    /// </summary>
    private void CharacterSkewAngle_Validated(object sender, EventArgs e)
    {
      float CharacterObliqueAngle = 0.0f;
      if (this.m_bIsInInitialize)
      {
        return;
      }

      if (this.m_bTextScaleAvailable)
      {
        if (NumericTextBox.ValidateTextBoxesAndShowError(this.m_characterObliqueAngleTextBox))
        {
          CharacterObliqueAngle = this.m_characterObliqueAngleTextBox.TextBoxValue;
          this.m_bTextScaleAvailable = true;
          // Uses the same degree conversion as rotation; it must match the reverse conversion in
          // UpdateCursorSettingHighlight.
          this.m_textEditArea.SetCharacterObliqueAngle((CharacterObliqueAngle * MM_PER_M) / INT_SEC_PER_DEGREE);
          this.m_richEdit.Focus();
        }
      }
    }

    /// <summary>
    /// Handles the characterScaleX value changed event and applies the
    /// new value to the CadEntityLabel.
    /// </summary>
    private void CharacterScaleFactorX_Validated(object sender, EventArgs e)
    {
      float characterScaleX = 0.0f;
      if (this.m_bIsInInitialize)
      {
        return;
      }

      if (this.m_bTextScaleAvailable)
      {
        if (NumericTextBox.ValidateTextBoxesAndShowError(this.m_characterScaleXTextBox))
        {
          characterScaleX = this.m_characterScaleXTextBox.TextBoxValue;
          this.m_bTextScaleAvailable = true;
          // The reverse of the scale shown in UpdateCursorSettingHighlight, which multiplies by
          // MM_AS_DEFAULT_SCALE.
          this.m_textEditArea.SetCharacterScaleX(characterScaleX / MM_AS_DEFAULT_SCALE);
          this.m_richEdit.Focus();
        }
      }
    }

    /// <summary>
    /// Handles the vertical scale factor value changed event and applies the
    /// new value to the CadEntityLabel.
    /// </summary>
    private void CharacterScaleFactorY_Validated(object sender, EventArgs e)
    {
      float characterScaleY = 0.0f;
      if (!this.m_bIsInInitialize)
      {
        if (this.m_bTextScaleAvailable)
        {
          if (NumericTextBox.ValidateTextBoxesAndShowError(this.m_characterScaleYTextBox))
          {
            characterScaleY = this.m_characterScaleYTextBox.TextBoxValue;
            this.m_bTextScaleAvailable = true;
            this.m_textEditArea.SetCharacterScaleY(characterScaleY / MM_AS_DEFAULT_SCALE);
            this.m_richEdit.Focus();
          }
        }
      }
    }

    /// <summary>
    /// Handles the click event of the line spacing radio buttons and applies the
    /// line space style to the CadEntityLabel.
    /// </summary>
    private void RadioButton1_Click(object sender, EventArgs e)
    {
      float distance = 0.0f;
      distance = this.m_textEditArea.LineSpace;

      if (this.m_specifyOnTheLineSpaceRadioButton.Checked)
      {
        // The style change and the value change form one undo group, so a single undo reverts
        // both.
        this.m_textEditArea.StartUndoRedoGrouping(UtilityId.UndoRedoToken_TextEditorDialog_LineSpaceChange);
        this.m_textEditArea.LineSpaceStyle = TextLineSpaceStyle.ExactCount;

        this.m_textLineEdit.Visible = true;
        this.m_textScaleEdit.Visible = false;

        // The current LineSpace is kept only if it fits the on-line range. Otherwise, for example
        // when it still holds a height multiple, the on-line default is used.
        if (distance > MarkingData.k_Command_CharHeightMin && distance <= this.m_maxLineSpaceOnLine)
        {
          this.m_textEditArea.LineSpace = distance;
          this.m_richEdit.Focus();
        }
        else
        {
          distance = MarkingData.k_Command_LineSpaceDefaultOnLine;
          this.m_textEditArea.LineSpace = distance;
        }

        this.m_textLineEdit.Text = distance.ToString(CultureInfo.CurrentCulture);
        this.m_textEditArea.StopUndoRedoGrouping();
      }
      else if (this.m_specifyTheHeightMultipleRadioButton.Checked)
      {
        this.m_textEditArea.StartUndoRedoGrouping(UtilityId.UndoRedoToken_TextEditorDialog_LineSpaceChange);
        this.m_textEditArea.LineSpaceStyle = TextLineSpaceStyle.OverCharHeight;

        this.m_textLineEdit.Visible = false;
        this.m_textScaleEdit.Visible = true;

        // The current LineSpace is kept only if it fits the multiple range. Otherwise the multiple
        // default is used.
        if (distance > MarkingData.k_Command_LineScaleMin && distance <= MarkingData.k_Command_LineScaleMax)
        {
          this.m_textEditArea.LineSpace = distance;
          this.m_richEdit.Focus();
        }
        else
        {
          distance = MarkingData.k_Command_LineScaleDefault;
          this.m_textEditArea.LineSpace = distance;
        }

        this.m_textScaleEdit.Text = distance.ToString(CultureInfo.CurrentCulture);
        this.m_textEditArea.StopUndoRedoGrouping();
      }
    }

    /// <summary>
    /// Return the maximum of the text heights of the cursor settings
    /// applied to all characters.
    /// </summary>
    private float GetMaxCharHeight()
    {
      // Starts at the minimum character height, so the result is never below it, even for an empty
      // character list.
      float maxHeight = MarkingData.k_Command_CharHeightMin;

      foreach (CharacterSetting charSetting in this.m_textEditArea.GetCharacterList())
      {
        if (charSetting.TextHeight > maxHeight)
        {
          maxHeight = charSetting.TextHeight;
        }
      }

      // If no character is taller than the minimum, the value typed in the height box is used
      // instead. This keeps the divisor in the line-space conversion above the minimum.
      if (maxHeight == MarkingData.k_Command_CharHeightMin)
      {
        maxHeight = this.m_textHeightTextBox.TextBoxValue;
      }

      return maxHeight;
    }

    /// <summary>
    /// Handles the line spacing radio button 'CheckChanged' event.
    /// Applies change of the line space type. When they change to "Specify on the line"
    /// from "Specify the height multiple" by change radio button change, 
    /// calculate the line space. And when they change inversely, set the line space
    /// divided by the maximum height of the characters.
    /// </summary>
    /// <param name="sender">Object which is sending the event</param>
    /// <param name="e">The event argument</param>
    private void SpecifyOnTheLineSpaceRadioButton_CheckedChanged(object sender, DevComponents.DotNetBar.Controls.CheckBoxXChangeEventArgs e)
    {
      bool backUp = false;
      float lineSpaceValue = MarkingData.k_Command_LineSpaceDefaultOnLine;
      int digits = ScanMasterConstants.SignificantFigure;

      if (this.m_bIsInInitialize)
      {
        return;
      }

      // OldChecked is null when there was no previously checked button, so there is nothing to
      // convert. The event is also skipped when the same button is reported again.
      if (e.OldChecked != null && e.OldChecked != e.NewChecked)
      {
        // Only a user change converts the line space value. A change made by code just brings the
        // two radio buttons back in step.
        if (e.EventSource != eEventSource.Code)
        {
          // Operations which applies the change in a dialog
          backUp = this.m_bIsInInitialize;
          // Handlers that check m_bIsInInitialize ignore the control changes made below. The
          // earlier value is restored at the end, so a nested call leaves the flag as it found it.
          this.m_bIsInInitialize = true;
          lineSpaceValue = MarkingData.k_Command_LineSpaceDefaultOnLine;

          if (e.NewChecked == this.m_specifyOnTheLineSpaceRadioButton)
          {
            if (this.m_specifyOnTheLineSpaceRadioButton.Checked)
            {
              this.m_textEditArea.StartUndoRedoGrouping(UtilityId.UndoRedoToken_TextEditorDialog_LineSpaceChange);
              this.m_textLineEdit.Visible = true;
              this.m_textScaleEdit.Visible = false;

              // Converts the height multiple back into an absolute distance. A multiple of 2 with
              // a tallest height of 5 gives 10.
              lineSpaceValue = this.m_textEditArea.LineSpace * this.GetMaxCharHeight();

              this.m_textEditArea.LineSpaceStyle = TextLineSpaceStyle.ExactCount;
              this.m_textEditArea.LineSpace = lineSpaceValue;

              this.m_textLineEdit.Text = lineSpaceValue.ToString(CultureInfo.CurrentCulture);
              this.m_textEditArea.StopUndoRedoGrouping();
            }
          }
          else if (e.NewChecked == this.m_specifyTheHeightMultipleRadioButton)
          {
            if (this.m_specifyTheHeightMultipleRadioButton.Checked)
            {
              this.m_textEditArea.StartUndoRedoGrouping(UtilityId.UndoRedoToken_TextEditorDialog_LineSpaceChange);

              this.m_textLineEdit.Visible = false;
              this.m_textScaleEdit.Visible = true;

              // Converts an absolute distance into a multiple of the tallest character. A distance
              // of 10 with a tallest height of 5 gives 2.
              lineSpaceValue = this.m_textEditArea.LineSpace / this.GetMaxCharHeight();

              // Log10 of zero is negative infinity, so a zero ratio is stored as it is and not
              // rounded.
              if (lineSpaceValue != 0.0)
              {
                // Keeps about SignificantFigure significant digits by shifting the decimal count
                // with the magnitude. With SignificantFigure = 3 and a ratio of 1.23456, Log10 is
                // about 0.09, nDigit is 3 and the value becomes 1.235. For 12.3456, nDigit is 4
                // and the value becomes 12.3456.
                int nDigit = (int)(Math.Log10(lineSpaceValue) + digits);
                lineSpaceValue = (float)Math.Round(lineSpaceValue, nDigit);
              }

              // Here LineSpace is written before LineSpaceStyle, while the other branch sets the
              // style first. Both writes fall inside one undo group.
              this.m_textEditArea.LineSpace = lineSpaceValue;
              this.m_textEditArea.LineSpaceStyle = TextLineSpaceStyle.OverCharHeight;

              this.m_textScaleEdit.Text = lineSpaceValue.ToString(CultureInfo.CurrentCulture);

              this.m_textEditArea.StopUndoRedoGrouping();
            }
          }

          this.m_bIsInInitialize = backUp;
        }
        else
        {
          // The flag is held set so that setting Checked below does not re-enter this handler's
          // conversion path.
          backUp = this.m_bIsInInitialize;
          this.m_bIsInInitialize = true;
          if (e.NewChecked != e.OldChecked)
          {
            if (e.NewChecked == this.m_specifyTheHeightMultipleRadioButton)
            {
              this.m_specifyTheHeightMultipleRadioButton.Checked = true;
              this.m_specifyOnTheLineSpaceRadioButton.Checked = false;
            }
            else if (e.NewChecked == this.m_specifyOnTheLineSpaceRadioButton)
            {
              this.m_specifyTheHeightMultipleRadioButton.Checked = false;
              this.m_specifyOnTheLineSpaceRadioButton.Checked = true;
            }
          }

          this.m_bIsInInitialize = backUp;
        }
      }
    }

    /// <summary>
    /// Handles the events of the line space / scale edits.
    /// </summary>
    private void LineSpace_Scale_Start_Point_Validated(object sender, EventArgs e)
    {
      this.ValidateInitializeLineSpaceScaleStartPoint();
    }

    /// <summary>
    /// Handles the events of the line space / scale edits.
    /// </summary>
    private void LineSpace_Scale_Start_Point_Leave(object sender, EventArgs e)
    {
      this.ValidateInitializeLineSpaceScaleStartPoint();
    }

    /// <summary>
    /// Handles the events of the line space / scale edits and sets the focus to the text.
    /// </summary>
    private void LineSpace_Scale_Start_Point_Validating(object sender, EventArgs e)
    {
      this.ValidateInitializeLineSpaceScaleStartPoint();
      this.m_richEdit.Focus();
    }

    /// <summary>
    /// Handles the events of the line space / scale edits and sets the focus to the text.
    /// </summary>
    private void LineSpace_Scale_Start_Point_SelectionChanged(object sender, EventArgs e)
    {
      this.ValidateInitializeLineSpaceScaleStartPoint();
      this.m_richEdit.Focus();
    }

    /// <summary>
    /// Validate and initialize the the line-space / scale
    /// beginning position.
    /// </summary>
    private void ValidateInitializeLineSpaceScaleStartPoint()
    {
      // Which edit box is validated depends on the current line space style. Any other style
      // validates nothing.
      if (this.m_textEditArea.LineSpaceStyle == TextLineSpaceStyle.OverCharHeight)
      {
        this.ValidateInitializeScaleStartPoint();
      }
      else if (this.m_textEditArea.LineSpaceStyle == TextLineSpaceStyle.ExactCount)
      {
        this.ValidateInitializeLineSpacePoint();
      }
    }

    /// <summary>
    /// Validate the initialize line space start point.
    /// </summary>
    private void ValidateInitializeLineSpacePoint()
    {
      float lineValue = MarkingData.k_Command_LineSpaceDefaultOnLine;
      bool isSetValue = false;

      // Text that does not parse, or falls outside the range, leaves LineSpace unchanged. The box
      // is then reset to the value currently in effect.
      if (float.TryParse(this.m_textLineEdit.Text, out lineValue))
      {
        // The lower bound here is LineSpaceMinOnLine and is inclusive. The radio click handler
        // tests the distance against CharHeightMin and excludes the bound.
        if (lineValue >= MarkingData.k_Command_LineSpaceMinOnLine && lineValue <= this.m_maxLineSpaceOnLine)
        {
          this.m_textEditArea.LineSpace = lineValue;
          isSetValue = true;
        }
      }

      if (!isSetValue)
      {
        this.m_textLineEdit.Text = this.m_textEditArea.LineSpace.ToString(CultureInfo.CurrentCulture);
      }
    }

    /// <summary>
    /// Validate the initialize scale start point.
    /// </summary>
    private void ValidateInitializeScaleStartPoint()
    {
      float scaleValue = MarkingData.k_Command_LineScaleDefault;
      bool isSetValue = false;

      // Same rule as for the distance box, but within the inclusive multiple range.
      if (float.TryParse(this.m_textScaleEdit.Text, out scaleValue))
      {
        if (scaleValue >= MarkingData.k_Command_LineScaleMin && scaleValue <= MarkingData.k_Command_LineScaleMax)
        {
          this.m_textEditArea.LineSpace = scaleValue;
          isSetValue = true;
        }
      }

      if (!isSetValue)
      {
        this.m_textScaleEdit.Text = this.m_textEditArea.LineSpace.ToString(CultureInfo.CurrentCulture);
      }
    }

    /// <summary>
    /// Validate the initialize line space start point with the key.
    /// </summary>
    private void LineSpacePointValidateInitializeWithKey(object sender, KeyPressEventArgs e)
    {
      // Only the Return key commits the typed value; other keys pass through.
      if (e.KeyChar == (char)Keys.Return)
      {
        this.ValidateInitializeLineSpaceScaleStartPoint();
      }
    }

    /// <summary>
    /// Validate the initialize scale start point with the key.
    /// </summary>
    private void ScalePointValidateInitializeWithKey(object sender, KeyPressEventArgs e)
    {
      if (e.KeyChar == (char)Keys.Return)
      {
        this.ValidateInitializeLineSpaceScaleStartPoint();
      }
    }

    /// <summary>
    /// Updates the align radio buttons.
    /// </summary>
    private void UpdateAlignRadioButtons()
    {
      TextVerticalAlign verticalAlignStyle = this.m_textEditArea.TextVerticalAlign;
      TextHorizontalAlign horizontalAlignStyle = this.m_textEditArea.TextHorizontalAlign;

      this.m_alignTopLeftButton.Checked = verticalAlignStyle == TextVerticalAlign.Baseline && horizontalAlignStyle == TextHorizontalAlign.Left;
      this.m_alignTopCenterButton.Checked = verticalAlignStyle == TextVerticalAlign.Baseline && horizontalAlignStyle == TextHorizontalAlign.Center;
      this.m_alignTopRightButton.Checked = verticalAlignStyle == TextVerticalAlign.Baseline && horizontalAlignStyle == TextHorizontalAlign.Right;
      this.m_alignMiddleLeftButton.Checked = verticalAlignStyle == TextVerticalAlign.Center && horizontalAlignStyle == TextHorizontalAlign.Left;
      this.m_alignMiddleCenterButton.Checked = verticalAlignStyle == TextVerticalAlign.Center && horizontalAlignStyle == TextHorizontalAlign.Center;
      this.m_alignMiddleRightButton.Checked = verticalAlignStyle == TextVerticalAlign.Center && horizontalAlignStyle == TextHorizontalAlign.Right;
      this.m_alignBottomLeftButton.Checked = verticalAlignStyle == TextVerticalAlign.Bottom && horizontalAlignStyle == TextHorizontalAlign.Left;
      this.m_alignBottomCenterButton.Checked = verticalAlignStyle == TextVerticalAlign.Bottom && horizontalAlignStyle == TextHorizontalAlign.Center;
      this.m_alignBottomRightButton.Checked = verticalAlignStyle == TextVerticalAlign.Bottom && horizontalAlignStyle == TextHorizontalAlign.Right;
      // The three distributed buttons follow the horizontal alignment alone, whatever the vertical
      // alignment is.
      this.m_specifyOnTheLineButton.Checked = horizontalAlignStyle == TextHorizontalAlign.Left;
      this.m_specifyHeightMultipleButton.Checked = horizontalAlignStyle == TextHorizontalAlign.Center;
      this.m_specifyCharacterCenterButton.Checked = horizontalAlignStyle == TextHorizontalAlign.Right;
    }

    /// <summary>
    /// Handles the align position radio buttons' click events.
    /// </summary>
    private void AlignPositionRadioButtons_Click(object sender, EventArgs e)
    {
      TextVerticalAlign textVertical = TextVerticalAlign.Baseline;
      TextHorizontalAlign textHorizontal = TextHorizontalAlign.Left;

      // The top row maps to Baseline, the middle row to Center, and any other sender to Bottom.
      textVertical = sender == this.m_alignTopLeftButton || sender == this.m_alignTopCenterButton ||
        sender == this.m_alignTopRightButton ? TextVerticalAlign.Baseline :
                        sender == this.m_alignMiddleLeftButton ||
                        sender == this.m_alignMiddleCenterButton ||
                        sender == this.m_alignMiddleRightButton ?
                        TextVerticalAlign.Center : TextVerticalAlign.Bottom;

      textHorizontal = sender == this.m_alignTopLeftButton ||
          sender == this.m_alignMiddleLeftButton ||
          sender == this.m_alignBottomLeftButton ? TextHorizontalAlign.Left :
                                    sender == this.m_alignTopCenterButton ||
          sender == this.m_alignMiddleCenterButton ||
          sender == this.m_alignBottomCenterButton ? TextHorizontalAlign.Center :
                                    TextHorizontalAlign.Right;

      // The vertical and horizontal alignment change as one undo step.
      this.m_textEditArea.StartUndoRedoGrouping(UtilityId.UndoRedoToken_TextEditorDialog_AlignmentChange);
      this.m_textEditArea.TextVerticalAlign = textVertical;
      this.m_textEditArea.TextHorizontalAlign = textHorizontal;

      this.m_textEditArea.StopUndoRedoGrouping();

      this.UpdateAlignRadioButtons();

      this.m_richEdit.Focus();
    }

    /// <summary>
    /// Handles the distributed align position radio buttons' click events.
    /// </summary>
    private void AlignPositionRadioButtons_Distributed(object sender, EventArgs e)
    {
      TextVerticalAlign textVertical = TextVerticalAlign.Baseline;
      TextHorizontalAlign textHorizontal = TextHorizontalAlign.Left;

      // These three buttons always use Distributed vertically and choose only the horizontal
      // alignment.
      textVertical = TextVerticalAlign.Distributed;

      textHorizontal = sender == this.m_specifyOnTheLineButton ? TextHorizontalAlign.Left :
                       sender == this.m_specifyHeightMultipleButton ? TextHorizontalAlign.Center :
                       TextHorizontalAlign.Right;

      this.m_textEditArea.StartUndoRedoGrouping(UtilityId.UndoRedoToken_TextEditorDialog_AlignmentChange);
      this.m_textEditArea.TextVerticalAlign = textVertical;
      this.m_textEditArea.TextHorizontalAlign = textHorizontal;

      this.m_textEditArea.StopUndoRedoGrouping();

      this.UpdateAlignRadioButtons();

      this.m_richEdit.Focus();
    }

    /// <summary>
    /// Enables or disables selected text formatting.
    /// If false the text setting is set to disabled.
    /// </summary>
    /// <param name="enable">enables text settings - boolean</param>
    private void EnableSelection(bool enable)
    {
      this.m_boldButton.Enabled = enable;
      this.m_italicButton.Enabled = enable;
      this.m_subscriptItem.Enabled = enable;
      this.m_superscriptItem.Enabled = enable;
      this.m_backwardItem.Enabled = enable;
      this.m_upsideDownItem.Enabled = enable;

      this.m_autoKerningButton.Enabled = enable;
      this.m_updateScanMagnificationButton.Enabled = enable;
      this.m_restorationScanningRangeButton.Enabled = enable;

      // Even when enabled, the two scan buttons stay on only if a hatch pattern exists. The plain
      // assignment above is overridden.
      if (enable)
      {
        SetEnableScanMagnificationAndScanningRangeWithContentsHeaderAction();
      }

      this.m_hatchListView.Nodes.Clear();
      this.m_hatchListBox.Enabled = enable;

      // With the style controls off, the marking order combo box falls back to the header's
      // maximum marking order.
      if (!enable)
      {
        this.m_markingOrderListComboBox.SelectedIndex = this.GenerateMarkingOrderIndex((MarkingOrder)m_headerMaximumMarkingOrder);
      }
    }

    /// <summary>
    /// Enables the buttons which need a hatch pattern in the text or at the cursor.
    /// </summary>
    private void SetEnableScanMagnificationAndScanningRangeWithContentsHeaderAction()
    {
      bool enableFlag = false;

      enableFlag = this.HasHatchPattern();
      this.m_updateScanMagnificationButton.Enabled = enableFlag;
      this.m_restorationScanningRangeButton.Enabled = enableFlag;
    }

    /// <summary>
    /// Whether any character or the current cursor setting has a hatch pattern is judged.
    /// </summary>
    /// <returns>The judgement result</returns>
    private bool HasHatchPattern()
    {
      bool hasHatch = false;
      int cursorHatchCount = 0;

      // The object cast forces a reference comparison, so any == operator overload on the text
      // area type is bypassed.
      if ((object)this.m_textEditArea == null)
      {
        return false;
      }

      foreach (CharacterSetting charSetting in this.m_textEditArea.GetCharacterList())
      {
        if (charSetting.HatchPatternList.Count > 0)
        {
          hasHatch = true;
          break;
        }
      }

      // The cursor setting counts even when no character has a hatch pattern, so an empty text
      // with a hatched cursor still returns true.
      cursorHatchCount = this.m_textEditArea.GetCurrentCursorSetting().HatchPatternList.HatchPatternList.Count;
      hasHatch |= cursorHatchCount > 0;

      return hasHatch;
    }

    /// <summary>
    /// Whether the selection contains a character with an OVF or Hershey font is judged.
    /// </summary>
    /// <returns>The judgement result</returns>
    private bool IsEnableFont()
    {
      bool bEnableFontFlag = false;
      ReadOnlyCollection<CharacterSetting> charSettingList = this.m_textEditArea.GetCharacterList();
      int selStart = this.m_textEditArea.SelectionStart;
      int selEnd = this.m_textEditArea.SelectionEnd;

      // Selection ends may come in either order; they are swapped so that the loop runs forward.
      if (selEnd < selStart)
      {
        int temp = selStart;
        selStart = selEnd;
        selEnd = temp;
      }

      int cnt = 0;
      // An empty selection (start equal to end) checks no character and returns false.
      if (selEnd > selStart)
      {
        for (cnt = selStart; cnt < selEnd; ++cnt)
        {
          string fontName = charSettingList[cnt].FontFaceName;
          // Path.GetExtension returns an empty string for a name without an extension, and Equals
          // is an ordinal, case-sensitive comparison.
          if (Path.GetExtension(fontName).Equals(MarkingData.OvfFontExtension)
            || Path.GetExtension(fontName).Equals(MarkingData.HersheyFontExtension))
          {
            bEnableFontFlag = true;
            break;
          }
        }
      }
      return bEnableFontFlag;
    }

    /// <summary>
    /// Whether the extension of the font selected in the dialog is unified is judged.
    /// </summary>
    /// <returns>The judgement result</returns>
    private bool IsConsistentFontExtension()
    {
      bool isEnable = false;
      ReadOnlyCollection<CharacterSetting> charSettingList = this.m_textEditArea.GetCharacterList();
      int selStart = this.m_textEditArea.SelectionStart;
      int selEnd = this.m_textEditArea.SelectionEnd;

      if (selEnd < selStart)
      {
        int temp = selStart;
        selStart = selEnd;
        selEnd = temp;
      }

      // The first selected character sets the reference extension. The result is true when any
      // later selected character differs from it, and false for a selection of zero or one
      // character.
      if (selEnd > selStart)
      {
        string fontExt = Path.GetExtension(charSettingList[selStart].FontFaceName);

        for (int cnt = selStart + 1; cnt < selEnd; ++cnt)
        {
          if (Path.GetExtension(charSettingList[cnt].FontFaceName) != fontExt)
          {
            isEnable = true;
            break;
          }
        }
      }

      return isEnable;
    }

    /// <summary>
    /// This event method is passed when the cursor setting has been changed.
    /// The highlight in the dialog is updated.
    /// </summary>
    /// <param name="sender">Event transmitting source</param>
    /// <param name="e">The event argument</param>
    private void TextEditArea_CursorAndTextHasBeenChanged(object sender, CursorSettingChangedEventArgs e)
    {
      if (this.m_bIsInInitialize)
      {
        return;
      }

      // Do not update the controles when we are in the middle of updating the text.
      if (!this.m_bWorkInProgress)
      {
        this.UpdateCursorSettingHighlight();
        this.UpdateApplyButton();
      }
    }

    /// <summary>
    /// A numeric text box is updated. The text box is emptied when the value is not common.
    /// </summary>
    /// <param name="textBox">The text box to update.</param>
    /// <param name="notCommon">Whether the value differs among the selected characters.</param>
    /// <param name="value">The value to show.</param>
    private static void UpdateValueTextBox(NumericTextBox textBox, bool notCommon, float value)
    {
      // A value that differs among the selected characters leaves the box empty. Empty text is
      // allowed only while that is so.
      if (notCommon)
      {
        textBox.AllowEmptyText = true;
        textBox.Text = string.Empty;
        return;
      }

      textBox.AllowEmptyText = false;
      textBox.TextBoxValue = value;
    }

    /// <summary>
    /// A tri-state check box is updated.
    /// </summary>
    /// <param name="returnValue">The return value is set.</param>
    /// <param name="property">The character attribute is evaluated.</param>
    private static void UpdateTristeteCheckBox(RoundRectangleEdit returnValue, CursorSettingProperty<bool> property)
    {
      // A value that differs among the selected characters shows as Indeterminate rather than as
      // either state.
      returnValue.CheckState = property.NotCommon ? CheckState.Indeterminate : (((bool)property) ? CheckState.Checked : CheckState.Unchecked);
    }

    /// <summary>
    /// The dialog is updated with the contents of a cursor setting.
    /// </summary>
    private void UpdateCursorSettingHighlight()
    {
      CursorSetting setting = this.m_textEditArea.GetCurrentCursorSetting();
      // This flag is set for the whole refresh, so the Validated and CheckedChanged handlers
      // ignore the values written into the controls. It is cleared at the end.
      this.m_bIsInInitialize = true;

      bool characterIs3dom = this.IsEnableFont();
      string selectedFontFaceName = string.Empty;
      // The font is read only when all selected characters share it. A mixed font leaves the font
      // box empty.
      if (!setting.FontFace.NotCommon)
      {
        string fontFace = (string)setting.FontFace;
        if (fontFace != null)
        {
          // OVF and Hershey fonts are shown by file name with the extension, without the
          // directory. Any other font name is shown as it is.
          if (Path.GetExtension(fontFace).Equals(MarkingData.OvfFontExtension))
          {
            selectedFontFaceName = Path.GetFileNameWithoutExtension(fontFace) + MarkingData.OvfFontExtension;
            characterIs3dom = true;
          }
          else if (Path.GetExtension(fontFace).Equals(MarkingData.HersheyFontExtension))
          {
            selectedFontFaceName = Path.GetFileNameWithoutExtension(fontFace) + MarkingData.HersheyFontExtension;
            characterIs3dom = true;
          }
          else
          {
            selectedFontFaceName = fontFace;
          }
        }
      }

      this.m_fontComboBox.SelectedFontName = selectedFontFaceName;

      // The font style buttons and the hatch list control are disabled if any of the characters
      // is using a HersheyFont or OvfFont file.
      this.EnableSelection(!characterIs3dom);

      UpdateTristeteCheckBox(this.m_boldButton, setting.BoldCharacter);
      UpdateTristeteCheckBox(this.m_italicButton, setting.ItalicCharacter);
      UpdateTristeteCheckBox(this.m_subscriptButton, setting.SubscriptMode);
      UpdateTristeteCheckBox(this.m_superscriptButton, setting.SuperscriptMode);
      UpdateTristeteCheckBox(this.m_backwardButton, setting.BackwardCharacter);
      UpdateTristeteCheckBox(this.m_upsideDownButton, setting.UpsideDownCharacter);
      UpdateTristeteCheckBox(this.m_autoKerningButton, setting.AutoKerning);
      UpdateTristeteCheckBox(this.m_boldButton, setting.BoldCharacter);
      UpdateTristeteCheckBox(this.m_boldButton, setting.BoldCharacter);

      UpdateTextHeightTextBox(this.m_textHeightTextBox, setting.TextHeight.NotCommon, setting.TextHeight.PropertyValue);

      UpdateValueTextBox(this.m_characterObliqueAngleTextBox, setting.CharacterObliqueAngle.NotCommon, setting.CharacterObliqueAngle.PropertyValue / MM_PER_M * INT_SEC_PER_DEGREE);
      UpdateValueTextBox(this.m_characterRotationTextBox, setting.CharacterRotation.NotCommon, setting.CharacterRotation.PropertyValue / MM_PER_M * INT_SEC_PER_DEGREE);
      UpdateValueTextBox(this.m_characterScaleXTextBox, setting.CharacterScaleX.NotCommon, setting.CharacterScaleX.PropertyValue * MM_AS_DEFAULT_SCALE);
      UpdateValueTextBox(this.m_characterScaleYTextBox, setting.CharacterScaleY.NotCommon, setting.CharacterScaleY.PropertyValue * MM_AS_DEFAULT_SCALE);

      // Hatch list
      this.UpdateLineSpaceAreaRadioButton(setting, characterIs3dom);
      // Marking order
      UpdateMarkingOrderButton(this.m_markingOrderButton, setting.MarkingOrder);
      this.m_bIsInInitialize = false;
    }

    /// <summary>
    /// Update the marking order button.
    /// </summary>
    /// <param name="returnValue">Return value is set</param>
    /// <param name="property">Property whose value is checked</param>
    private static void UpdateMarkingOrderButton(ButtonItem returnValue, CursorSettingProperty<MarkingOrder> property)
    {
      if (property.NotCommon)
      {
        returnValue.Checked = false;
      }
      else
      {
        returnValue.Checked = true;

        MarkingOrder mOrder = (MarkingOrder)property;
        returnValue.Tag = mOrder;

        UpdateRadioButton(mOrder, returnValue);
      }
    }

    /// <summary>
    /// Updates the hatch pattern list with the cursor setting.
    /// </summary>
    /// <param name="setting">Cursor setting.</param>
    /// <param name="characterIDom">Text is HersheyFont or OvfFont file.</param>
    private void UpdateLineSpaceAreaRadioButton(CursorSetting setting, bool characterIDom)
    {
      // When the hatch list and the marking order are common and the font allows hatching, nothing
      // is preselected. Otherwise the count is set to the index of the last pattern.
      if (!characterIDom && !setting.HatchPatternList.NotCommon && !setting.MarkingOrder.NotCommon)
      {
        this.m_hatchCount = MarkingData.k_HatchNoneSelection;
      }
      else
      {
        this.m_hatchCount = setting.HatchPatternList.HatchPatternList.Count - 1;
      }
      
      // BeginUpdate and EndUpdate enclose the rebuild, so the tree is not redrawn for every node.
      this.m_hatchListView.BeginUpdate();
      this.m_hatchListView.Nodes.Clear();
      // The list from the setting is kept as the default hatch list and drives the nodes added
      // below.
      this.m_defaultHatchList = (List<HatchPattern>)setting.HatchPatternList;

      foreach (HatchPattern hatchPattern in this.m_defaultHatchList)
      {
        this.AddHatchListItem(hatchPattern);
      }

      this.UpdateHatchList(null);

      if (!string.IsNullOrEmpty(this.m_preWarningMessage.Text))
      {
        this.m_preWarningMessage.Text = string.Empty;
      }

      this.m_hatchListView.EndUpdate();
    }

    /// <summary>
    /// The hatch list is updated with the settings of the whole text.
    /// When the text uses a HersheyFont or OvfFont file, the hatch list is cleared.
    /// </summary>
    private void UpdateCursorSettingHighlightForSelect()
    {
      // This runs only while an update of the text is in progress. The selection it makes is
      // undone before it returns.
      if (this.m_bWorkInProgress)
      {
        bool backUp = this.m_bIsInInitialize;
        this.m_bIsInInitialize = true;

        this.m_textEditArea.StartUndoRedoGrouping(UtilityId.UndoRedoToken_TextEditorDialog_DefaultValueChanged);

        // Select everything.
        this.m_textEditArea.SelectAll();

        CursorSetting setting = this.m_textEditArea.GetCurrentCursorSetting();

        bool is3DOMFont = this.IsEnableFont();

        if (!setting.FontFace.NotCommon)
        {
          string fontFace = (string)setting.FontFace;
          if (null != fontFace)
          {
            if (Path.GetExtension(fontFace).Equals(MarkingData.OvfFontExtension))
            {
              is3DOMFont = true;
            }
            else if (Path.GetExtension(fontFace).Equals(MarkingData.HersheyFontExtension))
            {
              is3DOMFont = true;
            }
          }
        }

        this.m_hatchListView.BeginUpdate();

        // An OVF or Hershey font, or a hatch list or marking order that differs between
        // characters, leaves the hatch list empty.
        if (is3DOMFont || (setting.HatchPatternList.NotCommon || setting.MarkingOrder.NotCommon))
        {
          this.m_defaultHatchList.Clear();
          this.m_hatchCount = MarkingData.k_HatchNoneSelection;
          this.m_hatchListView.Nodes.Clear();
        }
        else
        {
          this.m_hatchCount = MarkingData.k_HatchNoneSelection;
          this.m_hatchListView.Nodes.Clear();
          this.m_defaultHatchList = (List<HatchPattern>)setting.HatchPatternList;

          foreach (HatchPattern hatchPattern in this.m_defaultHatchList)
          {
            this.AddHatchListItem(hatchPattern);
          }
        }

        this.UpdateHatchList(null);

        if (!string.IsNullOrEmpty(this.m_preWarningMessage.Text))
        {
          this.m_preWarningMessage.Text = string.Empty;
        }

        this.m_hatchListView.EndUpdate();

        // Cancel all selection.
        this.m_textEditArea.DeselectAll();

        // The select-all, the hatch list rebuild and the deselect are closed as one undo group.
        this.m_textEditArea.StopUndoRedoGrouping();

        // Focus is set to the dialog.
        this.m_richEdit.Focus();

        this.m_bIsInInitialize = backUp;
      }
    }

  }
}
