/*
 * Runs the editing controls of a text-editing form that wraps an ITextEditor and a rich text box.
 * Toolbar, zoom and field events become calls on the editor, and most handlers then return focus
 * to the rich text box so typing can continue. The shared isUpdating flag makes the guarded
 * handlers ignore control changes made by the form's own code, and the hatch-pattern methods raise
 * it around their editor calls. When K is true, height, paste and hatch-pattern changes are
 * applied to the whole text by selecting all first. Every method logs an exception through
 * Exception2File, together with its local values, and then rethrows it.
 */
using ScanMaster.Designer.Framework;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using DevComponents.Editors;
using Ixtador.Framework;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Forms;
using Ixtador.Forms.Cad.Dialog;
using Ixtador.Forms.Cad.TextEditor;
using ScanMaster.Data.Project;
using ScanMaster.Data.SerialNumber;
using ScanMaster.Data.Shapes;
using ScanMaster.Extender;
using ScanMasterDesigner.Framework.Wpf.Controls;
using HatchPattern = Ixtador.Framework.Hatch.HatchPattern;

namespace A
{
  internal partial class VEK : Office2007Form, IDisposable, ITextEditingDialog, Ixtador.Forms.Cad.ICanvasDialog
  {
    /// <summary>
    /// Editor that every handler forwards to. Only ApplyFont checks it for null; the other methods
    /// assume it is already set.
    /// </summary>
    private ITextEditor textEditor;
    /// <summary>
    /// While true, the CheckedChanged, Validating and TextChanged handlers that test it do nothing.
    /// ApplyHatchPatternClones and ApplyHatchPatterns set it to true around their editor calls.
    /// </summary>
    private bool isUpdating;
    /// <summary>
    /// Pattern list taken from the editor's current cursor setting by UpdateHatchPatternTree and
    /// PasteButton_Click. It is pushed back to the editor, directly or as a deep clone, by the two
    /// hatch-apply methods.
    /// </summary>
    private List<HatchPattern> hatchPatterns;
    /// <summary>
    /// Set by UpdateHatchPatternTree: 1 when the cursor setting's hatch list or marking order
    /// reports NotCommon, otherwise 0.
    /// </summary>
    private int hatchPatternState;
    /// <summary>
    /// Upper bound for text height in ApplyTextHeight, multiplied by 25.4 and rounded there; for
    /// example, 4 gives a limit of 102.
    /// </summary>
    private float fieldSizeInches;
    private Unit unit;
    private int cachedIndex;
    private float cachedValue;
    private bool isDirty;
    private IxtadorText textShape;
    private IxtadorPathText pathTextShape;
    private ZJJ textSettings;
    private EmbeddingFontRangeData embeddingFontRange;
    private IxtadorShapeType shapeType;
    private TextProperties textProperties;
    private IxtadorShape shape;
    private bool isLoading;
    private IScanProjectContext helper;
    private string originalText;
    private FontComboBox fontComboBox;
    private bool isSerialNumber;
    private SerialNumberVariableSettings serialNumberSettings;
    private bool isClosing;
    private bool isPathText;
    private bool hasChanges;
    private bool isMouseDown;
    private bool isDragging;
    private System.Drawing.Point mouseDownLocation;
    private System.ComponentModel.IContainer components;
    private ToolStripMenuItem toolStripMenuItem1;
    private ToolStripMenuItem toolStripMenuItem2;
    private ToolStripMenuItem toolStripMenuItem3;
    private ToolStripMenuItem toolStripMenuItem4;
    private ContextMenuStrip contextMenuStrip;
    private ControlContainerItem controlContainerItem1;
    private ComboItem comboItem1;
    private ComboItem comboItem2;
    private ComboBoxEx comboBoxEx1;
    private NumericTextBox numericTextBox1;
    private ComboBoxEx comboBoxEx2;
    private NumericTextBox numericTextBox2;
    private ButtonItem buttonItem1;
    private ButtonItem buttonItem2;
    private ButtonItem buttonItem3;
    private ButtonItem buttonItem4;
    private ButtonItem buttonItem5;
    private ButtonItem buttonItem6;
    private Bar bar1;
    private ControlContainerItem controlContainerItem2;
    private ComboBoxItem comboBoxItem1;
    private ControlContainerItem controlContainerItem3;
    private LabelItem labelItem1;
    private PanelControl panelControl1;
    private PanelControl panelControl2;
    private PanelControl panelControl3;
    private LabelItem labelItem2;
    private LabelItem labelItem3;
    private LabelItem labelItem4;
    private LabelItem labelItem5;
    private ControlContainerItem controlContainerItem4;
    private CheckBoxItem checkBoxItem1;
    private ControlContainerItem controlContainerItem5;
    private Panel panel1;
    private ControlContainerItem controlContainerItem6;
    private ControlContainerItem controlContainerItem7;
    private ControlContainerItem controlContainerItem8;
    private ControlContainerItem controlContainerItem9;
    private Panel panel2;
    private Panel panel3;
    private Panel panel4;
    private ControlContainerItem controlContainerItem10;
    private Panel panel5;
    private Panel panel6;
    private ControlContainerItem controlContainerItem11;
    private ControlContainerItem controlContainerItem12;
    private DevComponents.DotNetBar.Controls.GroupPanel groupPanel1;
    private ButtonItem buttonItem7;
    private ItemContainer itemContainer1;
    private ControlContainerItem controlContainerItem13;
    private Bar bar2;
    private RFK toggleButton1;
    private RFK toggleButton2;
    private RFK toggleButton3;
    private RFK toggleButton4;
    private RFK toggleButton5;
    private ControlContainerItem controlContainerItem14;
    private Bar bar3;
    private PanelControl panelControl4;
    private ControlContainerItem controlContainerItem15;
    private ControlContainerItem controlContainerItem16;
    private TabControlPanel tabControlPanel1;
    private TabItem tabItem1;
    private DevComponents.DotNetBar.TabControl tabControl1;
    private LabelX labelX1;
    private RFK toggleButton6;
    private RFK toggleButton7;
    private RFK toggleButton8;
    private RFK toggleButton9;
    private RFK wordWrapButton;
    private NumericTextBox textHeightTextBox;
    private ComboBoxItem zoomComboBox;
    private RFK subscriptButton;
    private RFK italicButton;
    private RFK boldButton;
    private RFK superscriptButton;
    private RFK toggleButton10;
    private LabelItem labelItem6;
    private ButtonItem buttonItem8;
    private RibbonTabItem ribbonTabItem1;
    private RibbonTabItemGroup ribbonTabItemGroup1;
    private ButtonItem buttonItem9;
    private ControlContainerItem controlContainerItem17;
    private RFK toggleButton11;
    private RFK toggleButton12;
    private CheckBoxItem checkBoxItem2;
    private DevComponents.DotNetBar.Controls.GroupPanel groupPanel2;
    private DevComponents.DotNetBar.Controls.GroupPanel groupPanel3;
    private TabItem tabItem2;
    private TabItem tabItem3;
    private TabItem tabItem4;
    private DevComponents.DotNetBar.TabControl tabControl2;
    private ComboBoxEx comboBoxEx3;
    private DevComponents.DotNetBar.Controls.GroupPanel groupPanel4;
    private DevComponents.DotNetBar.Controls.GroupPanel groupPanel5;
    private DevComponents.DotNetBar.Controls.GroupPanel hatchPatternGroupPanel;
    private PanelControl panelControl5;
    private PanelControl panelControl6;
    private ComboBoxEx comboBoxEx4;
    private NumericTextBox numericTextBox3;
    private NumericTextBox numericTextBox4;
    private NumericTextBox numericTextBox5;
    private NumericTextBox numericTextBox6;
    private NumericTextBox numericTextBox7;
    private NumericTextBox numericTextBox8;
    private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX1;
    private ComboBoxEx comboBoxEx5;
    private ComboBoxEx comboBoxEx6;
    private ComboBoxEx comboBoxEx7;
    private ComboBoxEx comboBoxEx8;
    private ComboBoxEx comboBoxEx9;
    private NumericTextBox numericTextBox9;
    private NumericTextBox numericTextBox10;
    private DevComponents.DotNetBar.ButtonX buttonX1;
    private DevComponents.DotNetBar.ButtonX buttonX2;
    private DevComponents.DotNetBar.ButtonX buttonX3;
    private DevComponents.DotNetBar.ButtonX buttonX4;
    private DevComponents.DotNetBar.ButtonX buttonX5;
    private DevComponents.DotNetBar.ButtonX buttonX6;
    private DevComponents.DotNetBar.ButtonX buttonX7;
    private DevComponents.DotNetBar.ButtonX buttonX8;
    private DevComponents.DotNetBar.ButtonX buttonX9;
    private ComboBoxEx comboBoxEx10;
    private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX2;
    private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX3;
    private NumericTextBox numericTextBox11;
    private NumericTextBox numericTextBox12;
    private NumericTextBox numericTextBox13;
    private NumericTextBox numericTextBox14;
    private TreeView hatchPatternTreeView;
    private LabelX labelX2;
    private LabelX labelX3;
    private LabelX labelX4;
    private LabelX labelX5;
    private LabelX labelX6;
    private LabelX labelX7;
    private LabelX labelX8;
    private LabelX labelX9;
    private LabelX labelX10;
    private LabelX labelX11;
    private NumericTextBox numericTextBox15;
    private LabelX labelX12;
    private LabelX labelX13;
    private LabelX labelX14;
    private LabelX labelX15;
    private LabelX labelX16;
    private LabelX labelX17;
    private NumericTextBox numericTextBox16;
    private LabelX labelX18;
    private PanelControl panelControl7;
    private LabelX labelX19;
    private LabelX labelX20;
    private LabelX labelX21;
    private PanelControl panelControl8;
    private TabControlPanel tabControlPanel2;
    private LabelX labelX22;
    private LabelX labelX23;
    private PictureBox pictureBox1;
    private PictureBox pictureBox2;
    private PictureBox pictureBox3;
    private PictureBox pictureBox4;
    private LabelX labelX24;
    private LabelX labelX25;
    private LabelX labelX26;
    private LabelX labelX27;
    private TabControlPanel tabControlPanel3;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxX1;
    private TabControlPanel tabControlPanel4;
    private ComboItem comboItem3;
    private ComboItem comboItem4;
    private System.Windows.Forms.Timer timer1;
    private ImageList imageList1;
    private ImageList imageList2;
    private IxtadorRichTextBox richTextBox;
    private System.Windows.Forms.ToolTip toolTip1;
    private DevComponents.DotNetBar.ButtonX buttonX10;
    private DevComponents.DotNetBar.ButtonX buttonX11;
    private JMJ userControl1;
    private DevComponents.DotNetBar.PanelEx panelEx1;
    private DevComponents.DotNetBar.Controls.TextBoxX textBoxX2;
    private LabelX labelX28;
    private TabControlPanel tabControlPanel5;
    private TabItem tabItem5;
    private DevComponents.DotNetBar.PanelEx panelEx2;
    private NumericTextBox numericTextBox17;
    private LabelX labelX29;
    private ComboBoxEx comboBoxEx11;
    private NumericTextBox numericTextBox18;
    private ComboBoxEx comboBoxEx12;
    private LabelX labelX30;
    private LabelX labelX31;
    private LabelX labelX32;
    private DevComponents.DotNetBar.PanelEx panelEx3;
    private ControlContainerItem controlContainerItem18;
    private Panel panel7;
    private TabControlPanel tabControlPanel6;
    private TabItem tabItem6;
    private DevComponents.DotNetBar.PanelEx panelEx4;
    private DevComponents.DotNetBar.Controls.GroupPanel groupPanel6;
    private NumericTextBox numericTextBox19;
    private LabelX labelX33;
    private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX4;
    private NumericTextBox numericTextBox20;
    private LabelX labelX34;
    private LabelX labelX35;
    private LabelX labelX36;
    private LabelX labelX37;
    private NumericTextBox numericTextBox21;
    private LabelX labelX38;
    private ComboBoxEx comboBoxEx13;
    private ComboItem comboItem5;
    private ComboItem comboItem6;
    private ComboBoxEx comboBoxEx14;
    private ComboItem comboItem7;
    private ComboItem comboItem8;
    private ComboItem comboItem9;
    private ComboItem comboItem10;
    private DevComponents.DotNetBar.PanelEx panelEx5;
    private ComboBoxEx comboBoxEx15;
    private LabelX labelX39;
    private DevComponents.DotNetBar.ButtonX buttonX12;
    private DevComponents.DotNetBar.ButtonX buttonX13;
    private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX5;
    private CheckBoxItem checkBoxItem3;
    private ControlContainerItem controlContainerItem19;
    private CheckBoxItem checkBoxItem4;
    private DevComponents.DotNetBar.ButtonX buttonX14;
    private LabelX labelX40;
    private NumericTextBox numericTextBox22;
    private NumericTextBox numericTextBox23;
    private LabelX labelX41;
    private NumericTextBox numericTextBox24;
    private LabelX labelX42;
    private LabelX labelX43;
    private NumericTextBox numericTextBox25;
    private NumericTextBox numericTextBox26;
    private LabelX labelX44;
    private NumericTextBox numericTextBox27;
    private LabelX labelX45;
    private NumericTextBox numericTextBox28;
    private LabelX labelX46;
    private NumericTextBox numericTextBox29;
    private LabelX labelX47;
    private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX6;
    private ButtonItem buttonItem10;
    private ButtonItem buttonItem11;
    private ButtonItem buttonItem12;
    private ButtonItem buttonItem13;
    private ButtonItem buttonItem14;
    private ScanMaster.CadForms.ThreeStateButtonItem threeStateButtonItem1;
    private ButtonItem buttonItem15;
    private ButtonItem buttonItem16;
    private ButtonItem buttonItem17;
    private ButtonItem buttonItem18;
    private ButtonItem buttonItem19;
    private ButtonItem buttonItem20;
    private ButtonItem buttonItem21;
    private ButtonItem buttonItem22;
    private ButtonItem buttonItem23;
    private DevComponents.DotNetBar.Controls.GroupPanel groupPanel7;
    private DevComponents.DotNetBar.ButtonX buttonX15;
    private DevComponents.DotNetBar.ButtonX buttonX16;
    private DevComponents.DotNetBar.ButtonX buttonX17;
    private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX7;
    private DevComponents.DotNetBar.LabelX labelX48;
    private DevComponents.DotNetBar.Controls.CheckBoxX checkBoxX8;
    public bool J { get; set; }
    public TextProperties A { get; set; }
    public float B { get; set; }
    public float C { get; set; }
    public float D { get; set; }
    /// <summary>
    /// Builds a fixed chain of ControlToFocusOnLeave targets so that leaving one numeric box moves
    /// focus to the next control. It dereferences every listed control, so it must run after they
    /// are created. It also reads shapeType, so that field must be set first for the branch below
    /// to pick the right target.
    /// </summary>
    private void InitializeFocusChain()
    {
      try
      {
        numericTextBox2.ControlToFocusOnLeave = numericTextBox6;
        numericTextBox6.ControlToFocusOnLeave = numericTextBox5;
        numericTextBox5.ControlToFocusOnLeave = numericTextBox4;
        numericTextBox4.ControlToFocusOnLeave = comboBoxEx4;
        numericTextBox1.ControlToFocusOnLeave = checkBoxX1;
        numericTextBox16.ControlToFocusOnLeave = comboBoxEx7;
        numericTextBox9.ControlToFocusOnLeave = numericTextBox8;
        numericTextBox8.ControlToFocusOnLeave = numericTextBox7;
        numericTextBox7.ControlToFocusOnLeave = numericTextBox3;
        numericTextBox3.ControlToFocusOnLeave = comboBoxEx8;
        numericTextBox10.ControlToFocusOnLeave = comboBoxEx9;
        numericTextBox14.ControlToFocusOnLeave = numericTextBox13;
        numericTextBox13.ControlToFocusOnLeave = numericTextBox12;
        numericTextBox12.ControlToFocusOnLeave = numericTextBox11;
        // Only the last box of this chain depends on the shape type: for IxtadorText shapes it
        // leads to comboBoxEx14, and for any other type to checkBoxX2.
        if (shapeType != IxtadorShapeType.IxtadorText)
        {
          numericTextBox11.ControlToFocusOnLeave = checkBoxX2;
        }
        else
        {
          numericTextBox11.ControlToFocusOnLeave = comboBoxEx14;
        }
        numericTextBox21.ControlToFocusOnLeave = numericTextBox19;
        numericTextBox19.ControlToFocusOnLeave = checkBoxX4;
        numericTextBox20.ControlToFocusOnLeave = numericTextBox14;
        numericTextBox14.ControlToFocusOnLeave = checkBoxX6;
        numericTextBox29.ControlToFocusOnLeave = numericTextBox28;
        numericTextBox28.ControlToFocusOnLeave = numericTextBox27;
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this);
        throw;
      }
    }
    /// <summary>
    /// Replaces textProperties with a new default TextProperties instance instead of changing the
    /// existing one, then calls H(true).
    /// </summary>
    private void ResetTextProperties()
    {
      try
      {
        textProperties = new TextProperties();
        H(true);
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this);
        throw;
      }
    }
    /// <summary>
    /// Sets or clears bold in the editor to match the button's new checked state. When isUpdating
    /// is true the handler does nothing, so Checked changes made by the form's own code are not
    /// written back to the editor.
    /// </summary>
    private void BoldButton_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        if (!isUpdating)
        {
          if (boldButton.Checked)
          {
            textEditor.SetFontStyleBold();
          }
          else
          {
            textEditor.ClearFontStyleBold();
          }
          richTextBox.Focus();
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e);
        throw;
      }
    }
    /// <summary>
    /// Works like the bold handler, but for italic: it is skipped while isUpdating is true and
    /// otherwise sets or clears italic, then refocuses the rich text box.
    /// </summary>
    private void ItalicButton_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        if (!isUpdating)
        {
          if (italicButton.Checked)
          {
            textEditor.SetFontStyleItalic();
          }
          else
          {
            textEditor.ClearFontStyleItalic();
          }
          richTextBox.Focus();
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e);
        throw;
      }
    }
    /// <summary>
    /// Applies the height only when no earlier Validating handler has already set e.Cancel, and
    /// only when the form is not updating controls itself.
    /// </summary>
    private void TextHeightTextBox_Validating(object sender, CancelEventArgs e)
    {
      try
      {
        if (!isUpdating)
        {
          if (!e.Cancel)
          {
            ApplyTextHeight();
          }
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e);
        throw;
      }
    }
    /// <summary>
    /// Reads the height box and pushes the value to the editor. Invalid input makes the box show
    /// the cursor's current height again. A valid number that is zero, negative or above the field
    /// limit is ignored, and the box keeps the typed text. num starts at a sentinel so the
    /// exception log shows whether parsing was reached.
    /// </summary>
    private void ApplyTextHeight()
    {
      var num = default(float);
      var num2 = default(float);
      try
      {
        num = MathUtil.NegativeInfinityCommon;
        if (NumericTextBox.ValidateTextBoxes(textHeightTextBox))
        {
          num = textHeightTextBox.TextBoxValue;
          num2 = num;
          if (num2 > 0f)
          {
            // Limit is 25.4 times fieldSizeInches, rounded. With fieldSizeInches = 4, 25.4 × 4 =
            // 101.6, which rounds to 102. A height of 102 passes this check and 102.5 does not.
            if (num2 <= Math.Round(25.4f * fieldSizeInches))
            {
              // When K is false, the height goes only to what the editor currently targets, and
              // the method returns at once.
              if (!K)
              {
                textEditor.SetTextHeight(num2);
                richTextBox.Focus();
                return;
              }
              if (K)
              {
                // When K is true, the whole text is selected before the height is set, but only if
                // there is text, so every character gets the new height.
                if (!string.IsNullOrEmpty(textEditor.GetText()))
                {
                  textEditor.SelectAll();
                }
                textEditor.SetTextHeight(num2);
                if (!string.IsNullOrEmpty(textEditor.GetText()))
                {
                  textEditor.SelectAll();
                }
                richTextBox.Focus();
                return;
              }
            }
          }
        }
        else
        {
          // Validation failed, so the box is reset to the editor's current cursor height,
          // formatted in the current culture.
          num = textEditor.GetCurrentCursorSetting().TextHeight.PropertyValue;
          textHeightTextBox.Text = num.ToString(CultureInfo.CurrentCulture);
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, num, num2);
        throw;
      }
    }
    /// <summary>
    /// Parses the zoom box as a percentage after trimming '%' and spaces. It applies the value only
    /// if it lies in the 5 to 7500 range, then always rewrites the box from the editor's real
    /// ZoomFactor. For example, "150 %" gives 150, which becomes a factor of 1.5 and is shown as
    /// "150%". "9000%" is out of range, so the box reverts to the previous zoom.
    /// </summary>
    private void ApplyZoomText()
    {
      var num = default(float);
      var num2 = default(float);
      var val = default(float);
      try
      {
        num = MathUtil.NegativeInfinityCommon;
        // float.TryParse without a culture argument uses the current culture, so the decimal
        // separator follows the user's locale.
        if (float.TryParse(zoomComboBox.ControlText.Trim('%', ' '), out num))
        {
          if (MathUtil.ValueInsideRange(num, 5f, 7500f))
          {
            num2 = num / 100f;
            textEditor.ZoomFactor = num2;
          }
        }
        zoomComboBox.Text = (val = textEditor.ZoomFactor * 100f).ToString() + "%";
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, num, num2, val);
        throw;
      }
    }
    /// <summary>
    /// Zoom from a list pick. Unlike the typed-text paths, this handler has no range check and is
    /// not gated by isUpdating. Item text that does not parse leaves the zoom unchanged, and focus
    /// still returns to the editor.
    /// </summary>
    private void ZoomComboBox_SelectedIndexChanged(object sender, EventArgs e)
    {
      var num = default(float);
      var num2 = default(float);
      try
      {
        num = MathUtil.NegativeInfinityCommon;
        if (float.TryParse(zoomComboBox.SelectedItem.ToString().Trim('%', ' '), out num))
        {
          num2 = num / 100f;
          textEditor.ZoomFactor = num2;
        }
        richTextBox.Focus();
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e, num, num2);
        throw;
      }
    }
    /// <summary>
    /// Live zoom while the user types. Each keystroke is applied only if it parses and is in range,
    /// and the box text is not corrected here. Typing "150" passes through "1" (below 5, ignored),
    /// then "15" (factor 0.15), then "150" (factor 1.5).
    /// </summary>
    private void ZoomComboBox_TextChanged(object sender, EventArgs e)
    {
      var num = default(float);
      var num2 = default(float);
      try
      {
        if (!isUpdating)
        {
          num = MathUtil.NegativeInfinityCommon;
          if (float.TryParse(zoomComboBox.ControlText.Trim('%', ' '), out num) && MathUtil.ValueInsideRange(num, 5f, 7500f))
          {
            num2 = num / 100f;
            textEditor.ZoomFactor = num2;
          }
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e, num, num2);
        throw;
      }
    }
    /// <summary>
    /// On leaving the box, its text is rewritten from the editor's ZoomFactor, so any text that
    /// never parsed or was out of range reverts to the zoom actually in effect.
    /// </summary>
    private void ZoomComboBox_Leave(object sender, EventArgs e)
    {
      var num = default(float);
      try
      {
        zoomComboBox.ControlText = (num = textEditor.ZoomFactor * 100f).ToString() + "%";
        richTextBox.Focus();
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e, num);
        throw;
      }
    }
    /// <summary>
    /// Passes the button state straight to the editor's word-wrap flag. Unlike the style buttons,
    /// this handler does not move focus back.
    /// </summary>
    private void WordWrapButton_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        if (!isUpdating)
        {
          textEditor.WordWrappingState = wordWrapButton.Checked;
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e);
        throw;
      }
    }
    /// <summary>
    /// Cut changes the text, so focus is returned to the rich text box. Copy below leaves focus
    /// where it is.
    /// </summary>
    private void CutButton_Click(object sender, EventArgs e)
    {
      try
      {
        textEditor.CutToClipboard();
        richTextBox.Focus();
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e);
        throw;
      }
    }
    private void CopyButton_Click(object sender, EventArgs e)
    {
      try
      {
        textEditor.CopyToClipboard();
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e);
        throw;
      }
    }
    /// <summary>
    /// Pastes from the clipboard. With K false, it does a plain paste followed by EB and TB. With K
    /// true, the paste and the hatch and font reset that follow form one undo step. The resulting
    /// cursor setting's hatch list is stored in hatchPatterns and reapplied to all text, then
    /// ApplyFont applies that setting's font face and height to the whole text.
    /// </summary>
    private void PasteButton_Click(object sender, EventArgs e)
    {
      var setting = default(CursorSetting);
      try
      {
        if (!K)
        {
          textEditor.PasteFromClipboard();
          EB();
          TB();
          richTextBox.Focus();
        }
        else if (K)
        {
          textEditor.StartUndoRedoGrouping(EMJ.UndoRedoToken_PasteDynamicText);
          textEditor.PasteFromClipboard();
          EB();
          TB();
          textEditor.SelectAll();
          setting = textEditor.GetCurrentCursorSetting();
          hatchPatterns = (List<HatchPattern>)setting.HatchPatternList;
          textEditor.SetHatchPatterns(hatchPatterns);
          textEditor.DeselectAll();
          ApplyFont((string)setting.FontFace, (float)setting.TextHeight);
          // Grouping stops only after ApplyFont, so one undo reverts the paste together with the
          // font and hatch reset.
          textEditor.StopUndoRedoGrouping();
          richTextBox.Focus();
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e, setting);
        throw;
      }
    }
    /// <summary>
    /// With K true, applies a deep clone of hatchPatterns to the whole text as one undo step, so
    /// the editor receives pattern objects separate from those held in the field. With K false, it
    /// does nothing. isUpdating is true during the editor calls.
    /// </summary>
    private void ApplyHatchPatternClones()
    {
      var list = default(List<HatchPattern>);
      try
      {
        if (K)
        {
          isUpdating = true;
          list = HatchUtil.CreateDeepClone(hatchPatterns);
          textEditor.StartUndoRedoGrouping(EMJ.UndoRedoToken_PasteDynamicText);
          textEditor.SelectAll();
          textEditor.SetHatchPatterns(list);
          textEditor.DeselectAll();
          textEditor.StopUndoRedoGrouping();
          isUpdating = false;
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, list);
        throw;
      }
    }
    /// <summary>
    /// Rebuilds the hatch pattern tree from the editor's current cursor setting. If the hatch list
    /// or the marking order reports NotCommon, the field list and the tree are emptied and the
    /// state becomes 1. Otherwise the state becomes 0, the setting's list is stored in
    /// hatchPatterns, and B is called for each pattern in order. A(null) is then called and the
    /// group panel caption cleared in both cases.
    /// </summary>
    private void UpdateHatchPatternTree()
    {
      var setting = default(CursorSetting);
      var enumerator = default(List<HatchPattern>.Enumerator);
      var current = default(HatchPattern);
      try
      {
        setting = textEditor.GetCurrentCursorSetting();
        // BeginUpdate and EndUpdate wrap the node changes so the tree is redrawn once rather than
        // once per node.
        hatchPatternTreeView.BeginUpdate();
        if (setting.HatchPatternList.NotCommon || setting.MarkingOrder.NotCommon)
        {
          hatchPatterns.Clear();
          hatchPatternState = 1;
          hatchPatternTreeView.Nodes.Clear();
        }
        else
        {
          hatchPatternState = 0;
          hatchPatternTreeView.Nodes.Clear();
          hatchPatterns = (List<HatchPattern>)setting.HatchPatternList;
          // Explicit enumerator with Dispose in finally, which is equivalent to foreach; the
          // locals are kept so the exception log can include the current pattern.
          enumerator = hatchPatterns.GetEnumerator();
          try
          {
            while (enumerator.MoveNext())
            {
              current = enumerator.Current;
              B(current);
            }
          }
          finally
          {
            enumerator.Dispose();
          }
        }
        A((HatchPattern)null);
        // Caption is cleared only when it is not already empty, which avoids setting the Text
        // property again.
        if (!string.IsNullOrEmpty(hatchPatternGroupPanel.Text))
        {
          hatchPatternGroupPanel.Text = string.Empty;
        }
        hatchPatternTreeView.EndUpdate();
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, setting, enumerator, current);
        throw;
      }
    }
    /// <summary>
    /// Same sequence as ApplyHatchPatternClones, but hands the editor the hatchPatterns list itself
    /// rather than a deep clone.
    /// </summary>
    private void ApplyHatchPatterns()
    {
      try
      {
        if (K)
        {
          isUpdating = true;
          textEditor.StartUndoRedoGrouping(EMJ.UndoRedoToken_PasteDynamicText);
          textEditor.SelectAll();
          textEditor.SetHatchPatterns(hatchPatterns);
          textEditor.DeselectAll();
          textEditor.StopUndoRedoGrouping();
          isUpdating = false;
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this);
        throw;
      }
    }
    /// <summary>
    /// Resolves the font and resets the whole text's style. A face whose extension equals the OVF
    /// or Hershey font extension is combined with the application Fonts folder, and any other face
    /// name is passed on unchanged. The extension test uses string.Equals, which is ordinal and
    /// case-sensitive. With text present, everything is selected, bold, italic and script are
    /// cleared, then the height is set, so per-character styling is lost.
    /// </summary>
    private void ApplyFont(string fontFace, float textHeight)
    {
      var text = default(string);
      try
      {
        text = string.Empty;
        if (Path.GetExtension(fontFace).Equals(ScanMasterDesignerMessage.OvfFontExtension) || Path.GetExtension(fontFace).Equals(ScanMasterDesignerMessage.HersheyFontExtension))
        {
          text = Path.Combine(ApplicationFolders.Fonts, fontFace);
        }
        else
        {
          text = fontFace;
        }
        // Only the editor calls are skipped when textEditor is null; the path resolution above
        // still runs.
        if (textEditor != null)
        {
          // Select all only when there is text, and select all again at the end, so the face and
          // height reach every character.
          if (!string.IsNullOrEmpty(textEditor.GetText()))
          {
            textEditor.SelectAll();
          }
          textEditor.SetFontFaceName(text);
          textEditor.ClearFontStyleBold();
          textEditor.ClearFontStyleItalic();
          textEditor.SetScriptMode(TextScript.Normal);
          textEditor.SetTextHeight(textHeight);
          if (!string.IsNullOrEmpty(textEditor.GetText()))
          {
            textEditor.SelectAll();
          }
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, fontFace, textHeight, text);
        throw;
      }
    }
    /// <summary>
    /// Checking subscript unchecks superscript so both modes are never on at once. Unchecking
    /// subscript returns the script mode to Normal. The handler is skipped while isUpdating is
    /// true.
    /// </summary>
    private void SubscriptButton_CheckedChanged(object sender, EventArgs e)
    {
      try
      {
        if (!isUpdating)
        {
          if (subscriptButton.Checked)
          {
            superscriptButton.Checked = false;
            textEditor.SetScriptMode(TextScript.Sub);
          }
          else
          {
            textEditor.SetScriptMode(TextScript.Normal);
          }
          richTextBox.Focus();
        }
      }
      catch (Exception ex)
      {
        Exception2File.HandleException(ex, this, sender, e);
        throw;
      }
    }
  }
}
