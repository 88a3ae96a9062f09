/*
 * Edits the list of hatch patterns that a text editor applies to its text. hatchTreeView mirrors
 * hatchPatterns node for node, and each node's Tag holds its pattern object. Four style panels
 * (line, offset, offset in/out and helix) show the values of the selected pattern.
 * StoreSelectedHatchPattern copies control values into a pattern before a selection change and
 * before ApplyHatchPatterns, and RefreshPanels copies a pattern into the controls after a
 * selection change, with isUpdatingControls set while it writes. The first lastInheritedHatchIndex
 * + 1 entries are inherited: they are drawn shaded, BeforeSelect refuses their nodes, they cannot
 * be deleted, and ApplyHatchPatterns strips them before adding the rest to the editor. Angles
 * appear in degrees in the controls and are stored in radians.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;

namespace ScanMaster.Presentation.Addin.Cad
{
  internal partial class CustomTextEditingDialog : DevComponents.DotNetBar.Office2007Form, IDisposable, Ixtador.Forms.Cad.Dialog.ITextEditingDialog, Ixtador.Forms.Cad.ICanvasDialog
  {
    /// <summary>
    /// Pushes the dialog's patterns into the text editor. Storing first makes sure the last edits
    /// in the visible panel reach the selected pattern before anything is handed over.
    /// </summary>
    private void ApplyHatchPatterns()
    {
      List<HatchPattern> source = null;
      Ixtador.Forms.Cad.TextEditor.CursorSettingChangedEventArgs settingChangedEventArgs = null;
      try
      {
        // Runs before both branches, so selection editing also sees the stored values.
        this.StoreSelectedHatchPattern();
        if (!this.isSelectionEditing)
        {
          // When inherited patterns exist, only the patterns after them are added to the editor
          // and a cursor-setting change is raised. Otherwise the whole hatchPatterns list is set
          // with SetHatchPatterns, and no event is raised in that branch.
          if (this.lastInheritedHatchIndex >= 0)
          {
            // The prefix is removed from the list returned by CreateDeepClone rather than from
            // hatchPatterns, so the dialog's own list and the tree keep their inherited entries
            // and their indexes stay aligned.
            source = Ixtador.Framework.Util.HatchUtil.CreateDeepClone((IEnumerable<HatchPattern>) this.hatchPatterns);
            // Removes lastInheritedHatchIndex + 1 entries from the front. For example, with four
            // patterns and lastInheritedHatchIndex 1, RemoveRange(0, 2) leaves the patterns at
            // indexes 2 and 3.
            source.RemoveRange(0, this.lastInheritedHatchIndex + 1);
            this.textEditor.AddHatchPatterns((IEnumerable<HatchPattern>) source);
            // The event carries the editor's current cursor setting as read after the patterns
            // were added, so the handler receives the updated state.
            settingChangedEventArgs = new Ixtador.Forms.Cad.TextEditor.CursorSettingChangedEventArgs(this.textEditor.GetCurrentCursorSetting());
            this.OnCursorSettingChanged(this, settingChangedEventArgs);
          }
          else
            this.textEditor.SetHatchPatterns((IEnumerable<HatchPattern>) this.hatchPatterns);
        }
        else
          this.ApplySelectionHatches();
        // Set after either branch, so hatching is displayed whichever path applied the patterns.
        this.textEditor.ShowHatch = true;
        this.textEditorControl.Focus();
      }
      catch (Exception ex)
      {
        // Every handler in this class follows this pattern: context objects are attached to the
        // exception, and the bare throw rethrows it with its original stack trace.
        ex.AddDebugData(this, source, settingChangedEventArgs);
        throw;
      }
    }

    /// <summary>
    /// Owner-draws hatch nodes. Inherited nodes get an InactiveBorder background across the full
    /// control width starting at x = 0. Text is drawn white for the focused node and black for
    /// every other node.
    /// </summary>
    private void HatchTreeView_DrawNode(object sender, DrawTreeNodeEventArgs e)
    {
      // Declared outside the try so its last value can be passed to AddDebugData.
      Rectangle rectangle = new Rectangle();
      try
      {
        // With lastInheritedHatchIndex at -1, no node index in the collection is at or below it,
        // so no row is shaded.
        if (this.hatchTreeView.Nodes.IndexOf(e.Node) <= this.lastInheritedHatchIndex)
        {
          Graphics graphics = e.Graphics;
          Brush inactiveBorder = SystemBrushes.InactiveBorder;
          int x = 0;
          rectangle = e.Bounds;
          int y = rectangle.Y;
          int width1 = this.hatchTreeView.Width;
          rectangle = e.Bounds;
          int height1 = rectangle.Height;
          graphics.FillRectangle(inactiveBorder, x, y, width1, height1);
        }
        // TreeNodeStates.Default is zero, so this comparison is true exactly when the Focused flag
        // is set.
        if ((e.State & TreeNodeStates.Focused) > TreeNodeStates.Default)
        {
          Graphics graphics = e.Graphics;
          string text = e.Node.Text;
          Font font = this.hatchTreeView.Font;
          Brush brush = new Pen(Color.White).Brush;
          rectangle = e.Bounds;
          PointF location = rectangle.Location;
          graphics.DrawString(text, font, brush, location);
        }
        else
        {
          Graphics graphics = e.Graphics;
          string text = e.Node.Text;
          Font font = this.hatchTreeView.Font;
          Brush brush = new Pen(Color.Black).Brush;
          rectangle = e.Bounds;
          PointF location = rectangle.Location;
          graphics.DrawString(text, font, brush, location);
        }
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, sender, e, rectangle);
        throw;
      }
    }

    /// <summary>
    /// Click handler that only delegates to DeleteAllHatchPatterns.
    /// </summary>
    private void DeleteAllHatchesButton_Click(object sender, EventArgs e)
    {
      try
      {
        this.DeleteAllHatchPatterns();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, sender, e);
        throw;
      }
    }

    /// <summary>Deletes all hatch patterns.</summary>
    private void DeleteAllHatchPatterns()
    {
      try
      {
        // An empty list returns here, before an undo group is opened.
        if (this.hatchPatterns.Count <= 0)
          return;
        // The steps up to StopUndoRedoGrouping are grouped under one undo token.
        this.textEditor.StartUndoRedoGrouping(UndoRedoTokens.UndoRedoToken_DeleteAllHatchPatterns);
        // When ApplyToWholeText is set and text exists, the whole text is selected first, so the
        // editor calls that follow act on all of it.
        if (this.ApplyToWholeText && !string.IsNullOrEmpty(this.textEditor.GetText()))
          this.textEditor.SelectAll();
        this.hatchPatterns.Clear();
        this.hatchTreeView.Nodes.Clear();
        // Reset to -1 because no entries remain, so no later node counts as inherited.
        this.lastInheritedHatchIndex = -1;
        // Passing null hides all four style panels.
        this.UpdatePanelVisibility(null);
        if (!string.IsNullOrEmpty(this.hatchGroupPanel.Text))
          this.hatchGroupPanel.Text = string.Empty;
        this.RefreshHatchCommands();
        // Border inclusion is turned off here, and also when DeleteSelectedHatchNode removes the
        // last node.
        this.textEditor.SetIncludeBorder(false);
        this.textEditor.StopUndoRedoGrouping();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this);
        throw;
      }
    }

    /// <summary>Validates the panels before another hatch node is selected.</summary>
    private void HatchTreeView_BeforeSelect(object sender, TreeViewCancelEventArgs e)
    {
      try
      {
        // An inherited target node is refused. Cancel is not reset afterwards, so that refusal
        // stands even when validation passes.
        if (this.hatchTreeView.Nodes.IndexOf(e.Node) <= this.lastInheritedHatchIndex)
          e.Cancel = true;
        // During BeforeSelect, SelectedNode still refers to the node being left, so validation and
        // storing act on the old pattern.
        if (this.ValidatePanels())
        {
          this.StoreSelectedHatchPattern();
        }
        else
        {
          // With no current selection there is no pattern to protect, so a failed validation does
          // not block the move. Otherwise the user stays on the node whose input is invalid.
          if (this.hatchTreeView.SelectedNode == null)
            return;
          e.Cancel = true;
        }
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, sender, e);
        throw;
      }
    }

    /// <summary>Gets the hatch pattern of the selected node.</summary>
    private HatchPattern GetSelectedHatchPattern()
    {
      try
      {
        // The as cast yields null for a Tag that is not a HatchPattern, and that null is treated
        // the same as having no selection.
        return this.hatchTreeView.SelectedNode == null ? null : this.hatchTreeView.SelectedNode.Tag as HatchPattern;
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this);
        throw;
      }
    }

    /// <summary>Refreshes the panels for the selected node.</summary>
    private void HatchTreeView_AfterSelect(object sender, TreeViewEventArgs e)
    {
      try
      {
        // Runs after the new node is selected, so RefreshPanels loads the newly selected pattern.
        this.RefreshPanels();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, sender, e);
        throw;
      }
    }

    /// <summary>Sets the parameter panel visibility state.</summary>
    private void UpdatePanelVisibility(HatchPattern hatchPattern)
    {
      try
      {
        // Each panel compares the style with its own value, so at most one panel is visible. A
        // style outside the four listed shows none.
        DevComponents.DotNetBar.PanelControl panelControl = this.linePanel;
        // All four panels are hidden when nothing is selected, so a null pattern shows an empty
        // layout.
        panelControl.Visible = hatchPattern != null && hatchPattern.Style == HatchStyle.Line;
        System.Windows.Forms.Panel panel1 = this.offsetPanel;
        panel1.Visible = hatchPattern != null && hatchPattern.Style == HatchStyle.Offset;
        System.Windows.Forms.Panel panel2 = this.offsetInOutPanel;
        panel2.Visible = hatchPattern != null && hatchPattern.Style == HatchStyle.OffsetInOut;
        System.Windows.Forms.Panel panel3 = this.helixPanel;
        panel3.Visible = hatchPattern != null && hatchPattern.Style == HatchStyle.Helix;
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPattern);
        throw;
      }
    }

    /// <summary>Adds a new offset hatch to the editor cursor.</summary>
    private void AddOffsetHatch()
    {
      HatchPatternOffset hatchPatternOffset = null;
      TreeNode node = null;
      try
      {
        // The group caption is assigned only when it differs from the offset hatch text.
        if (!this.hatchGroupPanel.Text.Equals(DialogTexts.DynamicUIData_HatchEditingDialog_OffsetHatch))
          this.hatchGroupPanel.Text = DialogTexts.DynamicUIData_HatchEditingDialog_OffsetHatch;
        hatchPatternOffset = new HatchPatternOffset();
        node = new TreeNode();
        node.Text = DialogTexts.DynamicUIData_CustomTextEditingDialog_TreeNodeOffset;
        node.Tag = hatchPatternOffset;
        // Adding the node selects it, which raises BeforeSelect and AfterSelect. The Tag is set
        // beforehand, so those handlers can already read the new pattern.
        this.AddHatchNode(node);
        // Node and pattern are both appended at the end, so tree index and list index stay equal.
        // The inherited-index checks in the tree and the RemoveRange in ApplyHatchPatterns depend
        // on that.
        this.hatchPatterns.Add((HatchPattern) hatchPatternOffset);
        // Called explicitly as well, so the panels match whatever node ended up selected,
        // including when BeforeSelect refused the move.
        this.RefreshPanels();
        this.RefreshPreview();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPatternOffset, node);
        throw;
      }
    }

    private void RefreshPreview()
    {
      try
      {
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this);
        throw;
      }
    }

    /// <summary>Adds a new offset in/out hatch to the editor cursor.</summary>
    private void AddOffsetInOutHatch()
    {
      // Same sequence as AddOffsetHatch, using the offset in/out caption, node text and pattern
      // type.
      HatchPatternOffsetInOut hatchPatternOffsetInOut = null;
      TreeNode node = null;
      try
      {
        if (!this.hatchGroupPanel.Text.Equals(DialogTexts.DynamicUIData_HatchEditingDialog_OffsetInOutHatch))
          this.hatchGroupPanel.Text = DialogTexts.DynamicUIData_HatchEditingDialog_OffsetInOutHatch;
        hatchPatternOffsetInOut = new HatchPatternOffsetInOut();
        node = new TreeNode();
        node.Text = DialogTexts.DynamicUIData_CustomTextEditingDialog_TreeNodeOffsetInOut;
        node.Tag = hatchPatternOffsetInOut;
        this.AddHatchNode(node);
        this.hatchPatterns.Add((HatchPattern) hatchPatternOffsetInOut);
        this.RefreshPanels();
        this.RefreshPreview();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPatternOffsetInOut, node);
        throw;
      }
    }

    /// <summary>Adds a new line hatch to the editor cursor.</summary>
    private void AddLineHatch()
    {
      // Same sequence as AddOffsetHatch, using the line caption, node text and pattern type.
      HatchPatternLine hatchPatternLine = null;
      TreeNode node = null;
      try
      {
        if (!this.hatchGroupPanel.Text.Equals(DialogTexts.DynamicUIData_HatchEditingDialog_LineHatch))
          this.hatchGroupPanel.Text = DialogTexts.DynamicUIData_HatchEditingDialog_LineHatch;
        hatchPatternLine = new HatchPatternLine();
        node = new TreeNode();
        node.Text = DialogTexts.DynamicUIData_CustomTextEditingDialog_TreeNodeLine;
        node.Tag = hatchPatternLine;
        this.AddHatchNode(node);
        this.hatchPatterns.Add((HatchPattern) hatchPatternLine);
        this.RefreshPanels();
        this.RefreshPreview();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPatternLine, node);
        throw;
      }
    }

    /// <summary>
    /// Adds a new node representing a hatch pattern to the list. This will not add the pattern to the underlying list.
    /// </summary>
    private void AddHatchNode(TreeNode node)
    {
      try
      {
        // BeginUpdate and EndUpdate suppress repainting while the node is added and selected.
        this.hatchTreeView.BeginUpdate();
        this.hatchTreeView.Nodes.Add(node);
        // Count - 1 is the node just appended. If BeforeSelect cancels, for example because the
        // current panel holds invalid input, the node stays in the tree but the selection does not
        // move.
        this.hatchTreeView.SelectedNode = this.hatchTreeView.Nodes[this.hatchTreeView.Nodes.Count - 1];
        this.hatchTreeView.EndUpdate();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, node);
        throw;
      }
    }

    /// <summary>Adds a new line hatch to the custom hatch pattern.</summary>
    private void AddDefaultLineHatch()
    {
      // Adds a line pattern to hatchPatterns only. No tree node is created here, so any matching
      // node has to come from elsewhere, such as CreateHatchNode, to keep the tree and the list
      // aligned.
      HatchPatternLine hatchPatternLine = null;
      try
      {
        hatchPatternLine = new HatchPatternLine();
        this.hatchPatterns.Add((HatchPattern) hatchPatternLine);
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPatternLine);
        throw;
      }
    }

    private void SetMarkingOrder(MarkingOrder markingOrder)
    {
      try
      {
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, markingOrder);
        throw;
      }
    }

    private void UpdateViewControl()
    {
      try
      {
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this);
        throw;
      }
    }

    private void UpdateHatchPatternList()
    {
      try
      {
        // Hands hatchPatterns itself to the setter through a reference conversion, not a clone.
        this.hatchSettings.HatchPatternList = (IList<HatchPattern>) this.hatchPatterns;
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this);
        throw;
      }
    }

    private void UpdateTextProperties(ScanMaster.Data.Shapes.TextProperties textProperties)
    {
      try
      {
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, textProperties);
        throw;
      }
    }

    /// <summary>Adds a new helix hatch to the editor cursor.</summary>
    private void AddHelixHatch()
    {
      HatchPatternHelix hatchPatternHelix = null;
      TreeNode node = null;
      try
      {
        if (!this.hatchGroupPanel.Text.Equals(DialogTexts.DynamicUIData_HatchEditingDialog_HelixHatch))
          this.hatchGroupPanel.Text = DialogTexts.DynamicUIData_HatchEditingDialog_HelixHatch;
        hatchPatternHelix = new HatchPatternHelix();
        node = new TreeNode();
        node.Text = DialogTexts.DynamicUIData_CustomTextEditingDialog_TreeNodeHelix;
        node.Tag = hatchPatternHelix;
        this.AddHatchNode(node);
        this.hatchPatterns.Add((HatchPattern) hatchPatternHelix);
        this.RefreshPanels();
        this.RefreshPreview();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPatternHelix, node);
        throw;
      }
    }

    /// <summary>Creates a new node and adds it to the list.</summary>
    private void CreateHatchNode(HatchPattern hatchPattern)
    {
      // Builds a node for an existing pattern and appends it. Unlike AddHatchNode it neither
      // selects the node nor touches hatchPatterns, and a style outside the four cases leaves the
      // node text empty.
      TreeNode node = null;
      try
      {
        node = new TreeNode();
        switch (hatchPattern.Style)
        {
          case HatchStyle.Line:
            node.Text = DialogTexts.DynamicUIData_CustomTextEditingDialog_TreeNodeLine;
            break;
          case HatchStyle.Offset:
            node.Text = DialogTexts.DynamicUIData_CustomTextEditingDialog_TreeNodeOffset;
            break;
          case HatchStyle.OffsetInOut:
            node.Text = DialogTexts.DynamicUIData_CustomTextEditingDialog_TreeNodeOffsetInOut;
            break;
          case HatchStyle.Helix:
            node.Text = DialogTexts.DynamicUIData_CustomTextEditingDialog_TreeNodeHelix;
            break;
        }
        node.Tag = hatchPattern;
        this.hatchTreeView.Nodes.Add(node);
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPattern, node);
        throw;
      }
    }

    /// <summary>Refreshes the information of the panels.</summary>
    private void RefreshPanels()
    {
      HatchPattern hatchPattern = null;
      HatchPatternLine hatchPatternLine = null;
      HatchPatternOffset hatchPatternOffset = null;
      HatchPatternOffsetInOut hatchPatternOffsetInOut = null;
      HatchPatternHelix hatchPatternHelix = null;
      try
      {
        hatchPattern = this.GetSelectedHatchPattern();
        if (hatchPattern != null)
        {
          // Set while controls are written from the pattern. The Validating handlers below return
          // early while it is true, so loading values does not count as a user edit.
          this.isUpdatingControls = true;
          switch (hatchPattern.Style)
          {
            case HatchStyle.Line:
              hatchPatternLine = (HatchPatternLine) hatchPattern;
              this.lineSpacingTextBox.TextBoxValue = hatchPatternLine.Spacing;
              // Converts radians to degrees for display. For example, an Angle of 0.7854 shows as
              // 45.
              this.lineAngleTextBox.TextBoxValue = hatchPatternLine.Angle * 180f / 3.14159274f;
              // Combo indexes are the enum's integer values, so the combo items must stay in the
              // same order as the enum members.
              this.borderGapDirectionComboBox.SelectedIndex = (int) hatchPatternLine.BorderGapDirection;
              this.borderGapTextBox.TextBoxValue = hatchPatternLine.BorderGap;
              this.lineStyleComboBox.SelectedIndex = (int) hatchPatternLine.LineStyle;
              this.lineCornerStyleComboBox.SelectedIndex = (int) hatchPatternLine.CornerStyle;
              this.baseXTextBox.TextBoxValue = hatchPatternLine.BaseX;
              this.baseYTextBox.TextBoxValue = hatchPatternLine.BaseY;
              this.withOffsetCheckBox.Checked = hatchPatternLine.WithOffset;
              this.lineRepeatCountTextBox.TextBoxValue = (float) hatchPatternLine.IndividualHatchLineRepeatCount;
              if (!this.hatchGroupPanel.Text.Equals(DialogTexts.DynamicUIData_HatchEditingDialog_LineHatch))
                this.hatchGroupPanel.Text = DialogTexts.DynamicUIData_HatchEditingDialog_LineHatch;
              this.UpdateLineHatchSettings(hatchPatternLine);
              this.incrementalRotationCheckBox.Checked = hatchPatternLine.IsIncrementalRotationEnabled;
              // Same radians-to-degrees conversion, computed in double precision and narrowed back
              // to float.
              this.incrementalStartAngleTextBox.TextBoxValue = (float) ((double) hatchPatternLine.IncrementalStartAngle * 180.0 / 3.1415926535897931);
              this.incrementalStepAngleTextBox.TextBoxValue = (float) ((double) hatchPatternLine.IncrementalStepAngle * 180.0 / 3.1415926535897931);
              this.incrementalStepCountTextBox.TextBoxValue = (float) hatchPatternLine.IncrementalStepCount;
              // Uses the checkbox state just loaded to enable or disable the incremental rotation
              // controls.
              this.EnableIncrementalRotation(this.incrementalRotationCheckBox.Checked);
              break;
            case HatchStyle.Offset:
              hatchPatternOffset = (HatchPatternOffset) hatchPattern;
              this.offsetGapTextBox.TextBoxValue = hatchPatternOffset.OffsetGap;
              this.offsetStyleComboBox.SelectedIndex = (int) hatchPatternOffset.OffsetStyle;
              this.offsetCornerStyleComboBox.SelectedIndex = (int) hatchPatternOffset.CornerStyle;
              this.offsetRepeatCountTextBox.TextBoxValue = (float) hatchPatternOffset.IndividualHatchLineRepeatCount;
              this.randomStartingsCheckBox.Checked = hatchPatternOffset.EnableRandomStartings;
              if (!this.hatchGroupPanel.Text.Equals(DialogTexts.DynamicUIData_HatchEditingDialog_OffsetHatch))
                this.hatchGroupPanel.Text = DialogTexts.DynamicUIData_HatchEditingDialog_OffsetHatch;
              break;
            case HatchStyle.OffsetInOut:
              hatchPatternOffsetInOut = (HatchPatternOffsetInOut) hatchPattern;
              this.insideOffsetGapTextBox.TextBoxValue = hatchPatternOffsetInOut.InsideOffsetGap;
              this.outsideOffsetGapTextBox.TextBoxValue = hatchPatternOffsetInOut.OutsideOffsetGap;
              this.insideOffsetCountTextBox.TextBoxValue = (float) hatchPatternOffsetInOut.InsideOffsetCount;
              this.outsideOffsetCountTextBox.TextBoxValue = (float) hatchPatternOffsetInOut.OutsideOffsetCount;
              this.offsetInOutCornerStyleComboBox.SelectedIndex = (int) hatchPatternOffsetInOut.CornerStyle;
              this.offsetInOutRepeatCountTextBox.TextBoxValue = (float) hatchPatternOffsetInOut.IndividualHatchLineRepeatCount;
              if (!this.hatchGroupPanel.Text.Equals(DialogTexts.DynamicUIData_HatchEditingDialog_OffsetInOutHatch))
                this.hatchGroupPanel.Text = DialogTexts.DynamicUIData_HatchEditingDialog_OffsetInOutHatch;
              break;
            case HatchStyle.Helix:
              hatchPatternHelix = (HatchPatternHelix) hatchPattern;
              this.helixGapTextBox.TextBoxValue = hatchPatternHelix.HelixGap;
              this.helixStyleComboBox.SelectedIndex = (int) hatchPatternHelix.HelixStyle;
              this.helixCornerStyleComboBox.SelectedIndex = (int) hatchPatternHelix.CornerStyle;
              this.helixRepeatCountTextBox.TextBoxValue = (float) hatchPatternHelix.IndividualHatchLineRepeatCount;
              if (!this.hatchGroupPanel.Text.Equals(DialogTexts.DynamicUIData_HatchEditingDialog_HelixHatch))
                this.hatchGroupPanel.Text = DialogTexts.DynamicUIData_HatchEditingDialog_HelixHatch;
              break;
          }
          this.isUpdatingControls = false;
        }
        // Runs whether or not a pattern was found, so an empty selection hides every panel.
        this.UpdatePanelVisibility(hatchPattern);
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPattern, hatchPatternLine, hatchPatternOffset, hatchPatternOffsetInOut, hatchPatternHelix);
        throw;
      }
    }

    /// <summary>Validates all controls on all shown panels.</summary>
    private bool ValidatePanels()
    {
      // Checks only the numeric boxes of the selected pattern's style. It returns false as soon as
      // the helper rejects a group, and returns true when nothing is selected.
      HatchPattern hatchPattern = null;
      try
      {
        hatchPattern = this.GetSelectedHatchPattern();
        if (hatchPattern != null)
        {
          switch (hatchPattern.Style)
          {
            case HatchStyle.Line:
              // The six line boxes are checked together. The incremental start, step and count
              // boxes are not in this group.
              Ixtador.Forms.NumericTextBox[] numericTextBoxArray1 = new Ixtador.Forms.NumericTextBox[6];
              numericTextBoxArray1[0] = this.baseXTextBox;
              numericTextBoxArray1[1] = this.baseYTextBox;
              numericTextBoxArray1[2] = this.lineAngleTextBox;
              numericTextBoxArray1[3] = this.borderGapTextBox;
              numericTextBoxArray1[4] = this.lineSpacingTextBox;
              numericTextBoxArray1[5] = this.lineRepeatCountTextBox;
              if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(numericTextBoxArray1))
                return false;
              break;
            case HatchStyle.Offset:
              Ixtador.Forms.NumericTextBox[] numericTextBoxArray2 = new Ixtador.Forms.NumericTextBox[2];
              numericTextBoxArray2[0] = this.offsetGapTextBox;
              numericTextBoxArray2[1] = this.offsetRepeatCountTextBox;
              if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(numericTextBoxArray2))
                return false;
              break;
            case HatchStyle.OffsetInOut:
              Ixtador.Forms.NumericTextBox[] numericTextBoxArray3 = new Ixtador.Forms.NumericTextBox[5];
              numericTextBoxArray3[0] = this.insideOffsetGapTextBox;
              numericTextBoxArray3[1] = this.outsideOffsetGapTextBox;
              numericTextBoxArray3[2] = this.insideOffsetCountTextBox;
              numericTextBoxArray3[3] = this.outsideOffsetCountTextBox;
              numericTextBoxArray3[4] = this.offsetInOutRepeatCountTextBox;
              if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(numericTextBoxArray3))
                return false;
              break;
            case HatchStyle.Helix:
              Ixtador.Forms.NumericTextBox[] numericTextBoxArray4 = new Ixtador.Forms.NumericTextBox[2];
              numericTextBoxArray4[0] = this.helixGapTextBox;
              numericTextBoxArray4[1] = this.helixRepeatCountTextBox;
              if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(numericTextBoxArray4))
                return false;
              break;
          }
        }
        return true;
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPattern);
        throw;
      }
    }

    /// <summary>Stores the control values in the selected hatch pattern.</summary>
    private void StoreSelectedHatchPattern()
    {
      // The reverse of RefreshPanels: copies every control of the selected style back into its
      // pattern. It writes through the object in the node's Tag, so the same object in
      // hatchPatterns changes.
      HatchPattern hatchPattern = null;
      HatchPatternLine hatchPatternLine = null;
      try
      {
        hatchPattern = this.GetSelectedHatchPattern();
        if (hatchPattern != null)
        {
          switch (hatchPattern.Style)
          {
            case HatchStyle.Line:
              hatchPatternLine = (HatchPatternLine) hatchPattern;
              hatchPatternLine.BaseX = this.baseXTextBox.TextBoxValue;
              hatchPatternLine.BaseY = this.baseYTextBox.TextBoxValue;
              // Combo indexes are cast straight to enum values, so a combo with no selection
              // (index -1) stores the value -1.
              hatchPatternLine.BorderGapDirection = (HatchLineBorderGapDirection) this.borderGapDirectionComboBox.SelectedIndex;
              hatchPatternLine.BorderGap = this.borderGapTextBox.TextBoxValue;
              // Converts degrees to radians. For example, 90 in the box is stored as 1.5708.
              hatchPatternLine.Angle = (float) ((double) this.lineAngleTextBox.TextBoxValue * 3.1415926535897931 / 180.0);
              hatchPatternLine.Spacing = this.lineSpacingTextBox.TextBoxValue;
              hatchPatternLine.LineStyle = (HatchLineStyle) this.lineStyleComboBox.SelectedIndex;
              hatchPatternLine.WithOffset = this.withOffsetCheckBox.Checked;
              hatchPatternLine.CornerStyle = (HatchCornerStyle) this.lineCornerStyleComboBox.SelectedIndex;
              // The float-to-int cast truncates toward zero, so 2.9 is stored as 2.
              hatchPatternLine.IndividualHatchLineRepeatCount = (int) this.lineRepeatCountTextBox.TextBoxValue;
              this.UpdateLineHatchSettings(hatchPatternLine);
              hatchPatternLine.IsIncrementalRotationEnabled = this.incrementalRotationCheckBox.Checked;
              hatchPatternLine.IncrementalStartAngle = (float) ((double) this.incrementalStartAngleTextBox.TextBoxValue * 3.1415926535897931 / 180.0);
              hatchPatternLine.IncrementalStepAngle = (float) ((double) this.incrementalStepAngleTextBox.TextBoxValue * 3.1415926535897931 / 180.0);
              hatchPatternLine.IncrementalStepCount = (int) this.incrementalStepCountTextBox.TextBoxValue;
              // Re-syncs the enabled state of the incremental rotation controls with the checkbox
              // after storing.
              this.EnableIncrementalRotation(this.incrementalRotationCheckBox.Checked);
              break;
            case HatchStyle.Offset:
              HatchPatternOffset hatchPatternOffset = (HatchPatternOffset) hatchPattern;
              hatchPatternOffset.OffsetGap = this.offsetGapTextBox.TextBoxValue;
              hatchPatternOffset.OffsetStyle = (HatchOffsetStyle) this.offsetStyleComboBox.SelectedIndex;
              hatchPatternOffset.CornerStyle = (HatchCornerStyle) this.offsetCornerStyleComboBox.SelectedIndex;
              hatchPatternOffset.IndividualHatchLineRepeatCount = (int) this.offsetRepeatCountTextBox.TextBoxValue;
              hatchPatternOffset.EnableRandomStartings = this.randomStartingsCheckBox.Checked;
              break;
            case HatchStyle.OffsetInOut:
              HatchPatternOffsetInOut patternOffsetInOut = (HatchPatternOffsetInOut) hatchPattern;
              patternOffsetInOut.InsideOffsetGap = this.insideOffsetGapTextBox.TextBoxValue;
              patternOffsetInOut.OutsideOffsetGap = this.outsideOffsetGapTextBox.TextBoxValue;
              patternOffsetInOut.InsideOffsetCount = (int) this.insideOffsetCountTextBox.TextBoxValue;
              patternOffsetInOut.OutsideOffsetCount = (int) this.outsideOffsetCountTextBox.TextBoxValue;
              patternOffsetInOut.CornerStyle = (HatchCornerStyle) this.offsetInOutCornerStyleComboBox.SelectedIndex;
              patternOffsetInOut.IndividualHatchLineRepeatCount = (int) this.offsetInOutRepeatCountTextBox.TextBoxValue;
              break;
            case HatchStyle.Helix:
              HatchPatternHelix hatchPatternHelix = (HatchPatternHelix) hatchPattern;
              hatchPatternHelix.HelixGap = this.helixGapTextBox.TextBoxValue;
              hatchPatternHelix.HelixStyle = (HelixStyle) this.helixStyleComboBox.SelectedIndex;
              hatchPatternHelix.CornerStyle = (HatchCornerStyle) this.helixCornerStyleComboBox.SelectedIndex;
              hatchPatternHelix.IndividualHatchLineRepeatCount = (int) this.helixRepeatCountTextBox.TextBoxValue;
              break;
          }
        }
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPattern, hatchPatternLine);
        throw;
      }
    }

    /// <summary>Copies the selected hatch pattern to the controls.</summary>
    private void LoadSelectedHatchPattern()
    {
      // Copies only the numeric text-box values of the selected pattern. Combos and checkboxes are
      // not loaded, and isUpdatingControls is not set here, unlike in RefreshPanels.
      HatchPattern hatchPattern = null;
      HatchPatternLine hatchPatternLine = null;
      HatchPatternOffset hatchPatternOffset = null;
      HatchPatternOffsetInOut patternOffsetInOut = null;
      HatchPatternHelix hatchPatternHelix = null;
      try
      {
        hatchPattern = this.GetSelectedHatchPattern();
        if (hatchPattern != null)
        {
          switch (hatchPattern.Style)
          {
            case HatchStyle.Line:
              hatchPatternLine = (HatchPatternLine) hatchPattern;
              this.baseXTextBox.TextBoxValue = hatchPatternLine.BaseX;
              this.baseYTextBox.TextBoxValue = hatchPatternLine.BaseY;
              this.borderGapTextBox.TextBoxValue = hatchPatternLine.BorderGap;
              this.lineAngleTextBox.TextBoxValue = (float) ((double) hatchPatternLine.Angle * 180.0 / 3.1415926535897931);
              this.lineSpacingTextBox.TextBoxValue = hatchPatternLine.Spacing;
              this.lineRepeatCountTextBox.TextBoxValue = (float) hatchPatternLine.IndividualHatchLineRepeatCount;
              break;
            case HatchStyle.Offset:
              hatchPatternOffset = (HatchPatternOffset) hatchPattern;
              this.offsetGapTextBox.TextBoxValue = hatchPatternOffset.OffsetGap;
              this.offsetRepeatCountTextBox.TextBoxValue = (float) hatchPatternOffset.IndividualHatchLineRepeatCount;
              break;
            case HatchStyle.OffsetInOut:
              patternOffsetInOut = (HatchPatternOffsetInOut) hatchPattern;
              this.insideOffsetGapTextBox.TextBoxValue = patternOffsetInOut.InsideOffsetGap;
              this.outsideOffsetGapTextBox.TextBoxValue = patternOffsetInOut.OutsideOffsetGap;
              this.insideOffsetCountTextBox.TextBoxValue = (float) patternOffsetInOut.InsideOffsetCount;
              this.outsideOffsetCountTextBox.TextBoxValue = (float) patternOffsetInOut.OutsideOffsetCount;
              this.offsetInOutRepeatCountTextBox.TextBoxValue = (float) patternOffsetInOut.IndividualHatchLineRepeatCount;
              break;
            case HatchStyle.Helix:
              hatchPatternHelix = (HatchPatternHelix) hatchPattern;
              this.helixGapTextBox.TextBoxValue = hatchPatternHelix.HelixGap;
              this.helixRepeatCountTextBox.TextBoxValue = (float) hatchPatternHelix.IndividualHatchLineRepeatCount;
              break;
          }
        }
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPattern, hatchPatternLine, hatchPatternOffset, patternOffsetInOut, hatchPatternHelix);
        throw;
      }
    }

    /// <summary>Deletes the currently selected node.</summary>
    private void DeleteSelectedHatchNode()
    {
      HatchPattern hatchPattern = null;
      try
      {
        // Only a selected node after the inherited prefix can be deleted. Otherwise nothing
        // happens.
        if (this.hatchTreeView.SelectedNode != null && this.hatchTreeView.Nodes.IndexOf(this.hatchTreeView.SelectedNode) > this.lastInheritedHatchIndex)
        {
          // The pattern is removed by reference, then its node, so the list and the tree lose the
          // same entry.
          this.hatchPatterns.Remove((HatchPattern) this.hatchTreeView.SelectedNode.Tag);
          this.hatchTreeView.Nodes.Remove(this.hatchTreeView.SelectedNode);
          if (this.hatchTreeView.Nodes.Count == 0)
            this.textEditor.SetIncludeBorder(false);
          // True while at least one non-inherited node remains. For example, with
          // lastInheritedHatchIndex 1, three nodes select node 2, while two nodes take the else
          // branch.
          if (this.hatchTreeView.Nodes.Count > 0 && this.hatchTreeView.Nodes.Count > this.lastInheritedHatchIndex + 1)
          {
            // Selecting the last node raises the selection events that refresh the panels, and
            // Select then moves focus into the panel for its style.
            this.hatchTreeView.SelectedNode = this.hatchTreeView.Nodes[this.hatchTreeView.Nodes.Count - 1];
            hatchPattern = this.GetSelectedHatchPattern();
            switch (hatchPattern.Style)
            {
              case HatchStyle.Line:
                this.linePanel.Select();
                break;
              case HatchStyle.Offset:
                this.offsetPanel.Select();
                break;
              case HatchStyle.OffsetInOut:
                this.offsetInOutPanel.Select();
                break;
              case HatchStyle.Helix:
                this.helixPanel.Select();
                break;
            }
          }
          else
          {
            // With only inherited nodes or no nodes left, the selection is cleared, all panels are
            // hidden and the caption is emptied.
            this.hatchTreeView.SelectedNode = null;
            this.UpdatePanelVisibility(null);
            this.hatchGroupPanel.Text = string.Empty;
          }
        }
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, hatchPattern);
        throw;
      }
    }

    /// <summary>Marks the dialog as modified.</summary>
    private void Setting_Changed(object sender, EventArgs e)
    {
      try
      {
        // Shared change handler. It only records that the dialog was modified.
        this.isModified = true;
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, sender, e);
        throw;
      }
    }

    /// <summary>Sets the global cursor angle.</summary>
    private void CharacterRotationTextBox_Validating(object sender, CancelEventArgs e)
    {
      float num = 0.0f;
      try
      {
        // Skipped while RefreshPanels is writing controls.
        if (this.isUpdatingControls)
          return;
        Ixtador.Forms.NumericTextBox[] numericTextBoxArray = new Ixtador.Forms.NumericTextBox[1];
        numericTextBoxArray[0] = this.characterRotationTextBox;
        // When validation fails, the handler returns without setting e.Cancel and without changing
        // the editor.
        if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(numericTextBoxArray))
          return;
        num = this.characterRotationTextBox.TextBoxValue;
        this.isModified = true;
        // Converts degrees to radians before passing the value to the editor. For example, 30
        // becomes about 0.5236.
        this.textEditor.SetCharacterRotation(num * 3.14159274f / 180f);
        // Focus goes back to the editor control after the change is applied.
        this.textEditorControl.Focus();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, sender, e, num);
        throw;
      }
    }

    /// <summary>Sets the global cursor oblique angle.</summary>
    private void ObliqueAngleTextBox_Validating(object sender, CancelEventArgs e)
    {
      float num = 0.0f;
      try
      {
        // Skipped while controls are being filled, as in the rotation handler.
        if (this.isUpdatingControls)
          return;
        Ixtador.Forms.NumericTextBox[] numericTextBoxArray = new Ixtador.Forms.NumericTextBox[1];
        numericTextBoxArray[0] = this.obliqueAngleTextBox;
        if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(numericTextBoxArray))
          return;
        num = this.obliqueAngleTextBox.TextBoxValue;
        this.isModified = true;
        // Converts degrees to radians as the rotation handler does. For example, 15 becomes about
        // 0.2618.
        this.textEditor.SetCharacterObliqueAngle(num * 3.14159274f / 180f);
        this.textEditorControl.Focus();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, sender, e, num);
        throw;
      }
    }

    /// <summary>Sets the global cursor width.</summary>
    private void CharacterWidthTextBox_Validating(object sender, CancelEventArgs e)
    {
      float num = 0.0f;
      try
      {
        // Skipped while controls are being filled, as in the rotation handler.
        if (this.isUpdatingControls)
          return;
        Ixtador.Forms.NumericTextBox[] numericTextBoxArray = new Ixtador.Forms.NumericTextBox[1];
        numericTextBoxArray[0] = this.characterWidthTextBox;
        if (!Ixtador.Forms.NumericTextBox.ValidateTextBoxesAndShowError(numericTextBoxArray))
          return;
        num = this.characterWidthTextBox.TextBoxValue;
        this.isModified = true;
        // The box holds a percentage, and the editor receives a factor. For example, 150 becomes a
        // horizontal scale of 1.5 and 100 leaves the width unchanged.
        this.textEditor.SetCharacterScaleX(num / 100f);
        this.textEditorControl.Focus();
      }
      catch (Exception ex)
      {
        ex.AddDebugData(this, sender, e, num);
        throw;
      }
    }
  }
}
