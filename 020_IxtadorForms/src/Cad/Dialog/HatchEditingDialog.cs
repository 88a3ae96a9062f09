/*
 * Runs a modal editor for one hatch's list of hatch patterns. Each pattern has one of four styles
 * (offset, in-out, line or helix), and each style has its own parameter panel. Initialize copies
 * the hatch's patterns into m_patternList and lists them as tree nodes whose Tag is the same
 * pattern object; the toolbar buttons append new patterns with default values, and the delete
 * button removes the selected one from both. m_showingPattern names the pattern whose values fill
 * the visible panel: InitUIPatternParams copies the pattern into the controls, EntryCheck
 * validates the panel's numeric boxes, and ApplyUIPatternParams copies the controls back. Edits in
 * the controls reach a pattern only through ApplyUIPatternParams, which runs when the tree
 * selection is about to change and when OK is pressed, so a caller reads PatternList after
 * ShowFormModal returns OK.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Forms.Cad;
using Ixtador.Framework.Hatch;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Dialog
{
    public partial class HatchEditingDialog : Form, IHatchEditingDialog, ICanvasDialog
    {
        /// <summary>
        /// The pattern whose values the visible panel shows and into which ApplyUIPatternParams
        /// writes. It is null when nothing is shown; then InitUIPatternParams and
        /// ApplyUIPatternParams do nothing and EntryCheck returns true.
        /// </summary>
        private HatchPattern m_showingPattern;
        /// <summary>
        /// Working patterns in the same order as the tree nodes, each node's Tag being the very
        /// object stored here; DeleteHatch relies on that when it removes by reference.
        /// </summary>
        private List<HatchPattern> m_patternList = new List<HatchPattern>();

        public HatchEditingDialog()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it replaces the items the designer left in
            // the line style combo box.
            InitializeCombobox();
        }

        #region Шаблоны штриховки
        /// <summary>
        /// Устанавливает интерфейс и создает новый шаблон штриховки в стиле отступов
        /// </summary>
        private void HatchOffsetMode()
        {
            // Hides the other three panels so only the offset panel shows; InitUIPatternParams
            // below sets the same visibility again.
            m_offsetPatternPanel.Visible = true;
            m_inOutPatternPanel.Visible = false;
            m_linePatternPanel.Visible = false;
            m_helicalPatternPanel.Visible = false;

            // Default offset pattern: gap 0.01, two-sided, smooth corners.
            HatchPatternOffset newPatternOffset = new HatchPatternOffset();
            newPatternOffset.OffsetGap = 0.01f;
            newPatternOffset.OffsetStyle = HatchOffsetStyle.TwoSides;
            newPatternOffset.CornerStyle = HatchCornerStyle.Smooth;
            newPatternOffset.OffsetAlgorithm = HatchOffsetAlgorithm.MaJian;
            TreeNode offsetNode = new TreeNode();
            offsetNode.Text = "Смещение";
            offsetNode.Tag = newPatternOffset;
            m_hatchList.Nodes.Add(offsetNode);
            m_patternList.Add(newPatternOffset);

            // Assigning SelectedNode raises BeforeSelect, which validates and stores the fields of
            // the pattern shown until now, and then AfterSelect, which makes the new node's
            // pattern current.
            m_hatchList.SelectedNode = m_hatchList.Nodes[m_hatchList.Nodes.Count - 1];

            // Set here as well, and the panel is filled from it, so the fields show the new
            // pattern's defaults.
            m_showingPattern = newPatternOffset;

            InitUIPatternParams();

            return;
        }
        /// <summary>
        /// Устанавливает интерфейс и создает новый шаблон штриховки в стиле "ёлочка"
        /// </summary>
        private void HatchInOutMode()
        {
            m_offsetPatternPanel.Visible = false;
            m_inOutPatternPanel.Visible = true;
            m_linePatternPanel.Visible = false;
            m_helicalPatternPanel.Visible = false;
            // Defaults: two inner and two outer offsets, each 0.01 apart, smooth corners.
            HatchPatternOffsetInOut newPatternInOut = new HatchPatternOffsetInOut();
            newPatternInOut.InsideOffsetGap = 0.01f;
            newPatternInOut.InsideOffsetCount = 2;
            newPatternInOut.OutsideOffsetGap = 0.01f;
            newPatternInOut.OutsideOffsetCount = 2;
            newPatternInOut.CornerStyle = HatchCornerStyle.Smooth;
            newPatternInOut.OffsetAlgorithm = HatchOffsetAlgorithm.MaJian;
            TreeNode inOutNode = new TreeNode();
            inOutNode.Text = "Внутрь-наружу"; 
            inOutNode.Tag = newPatternInOut;
            m_hatchList.Nodes.Add(inOutNode);
            m_patternList.Add(newPatternInOut);

            m_hatchList.SelectedNode = m_hatchList.Nodes[m_hatchList.Nodes.Count - 1];

            m_showingPattern = newPatternInOut;

            InitUIPatternParams();

            return;
        }
        /// <summary>
        /// Устанавливает интерфейс и создает новый шаблон штриховки в стиле линии
        /// </summary>
        private void HatchLineMode()
        {
            m_offsetPatternPanel.Visible = false;
            m_inOutPatternPanel.Visible = false;
            m_linePatternPanel.Visible = true;
            m_helicalPatternPanel.Visible = false;
            // Defaults match the designer's line fields: length 0.1, zero radii, angle and offset,
            // no line shape, sharp corners, horizontal border gap.
            HatchPatternLine newPatternLine = new HatchPatternLine();
            newPatternLine.LineStartRadius = 0.0f;
            newPatternLine.LineEndRadius = 0.0f;
            newPatternLine.Angle = 0.0f;
            newPatternLine.LineLength = 0.1f;
            newPatternLine.LineOffset = 0.0f;
            newPatternLine.LineStyle = HatchLineStyle.NoLine;
            newPatternLine.CornerStyle = HatchCornerStyle.Sharp;
            newPatternLine.BorderGapDirection = HatchLineBorderGapDirection.Horizontal;
            TreeNode lineNode = new TreeNode();
            lineNode.Text = "Линия";
            lineNode.Tag = newPatternLine;
            int increased = m_hatchList.Nodes.Add(lineNode);
            m_patternList.Add(newPatternLine);

            m_hatchList.SelectedNode = m_hatchList.Nodes[m_hatchList.Nodes.Count - 1];

            m_showingPattern = newPatternLine;

            InitUIPatternParams();

            return;
        }
        /// <summary>
        /// Устанавливает интерфейс и создает новый шаблон штриховки в стиле спирали
        /// </summary>
        private void HatchHelixMode()
        {
            m_offsetPatternPanel.Visible = false;
            m_inOutPatternPanel.Visible = false;
            m_linePatternPanel.Visible = false;
            m_helicalPatternPanel.Visible = true;
            // Defaults: step 0.01, two-sided helix, smooth corners.
            HatchPatternHelix newPatternHelix = new HatchPatternHelix();
            newPatternHelix.HelixGap = 0.01f;
            newPatternHelix.HelixStyle = HelixStyle.TwoSides;
            newPatternHelix.CornerStyle = HatchCornerStyle.Smooth;
            newPatternHelix.OffsetAlgorithm = HatchOffsetAlgorithm.MaJian;
            TreeNode helixNode = new TreeNode();
            helixNode.Text = "Спираль";
            helixNode.Tag = newPatternHelix;
            int increased = m_hatchList.Nodes.Add(helixNode);
            m_patternList.Add(newPatternHelix);

            m_hatchList.SelectedNode = m_hatchList.Nodes[m_hatchList.Nodes.Count - 1];

            m_showingPattern = newPatternHelix;

            InitUIPatternParams();

            return;
        }

        /// <summary>
        /// Lists an existing pattern without selecting it or showing a panel; Initialize calls it
        /// once per copied pattern.
        /// </summary>
        private void AddHatch(HatchPattern hatchPattern) 
        {
            TreeNode hatchNode = new TreeNode();
            // The node text comes from the pattern's style. A style other than these four leaves
            // the text empty, but the node is still added with the pattern as its Tag.
            if (hatchPattern.Style == HatchingStyle.Line)
            {
                hatchNode.Text = "Линия";
            }
            else if (hatchPattern.Style == HatchingStyle.Offset)
            {
                hatchNode.Text = "Смещение";
            }
            else if (hatchPattern.Style == HatchingStyle.OffsetInOut)
            {
                hatchNode.Text = "Внутрь-наружу";
            }
            else if (hatchPattern.Style == HatchingStyle.Helix)
            {
                hatchNode.Text = "Спираль";
            }

            hatchNode.Tag = hatchPattern;
            m_hatchList.Nodes.Add(hatchNode);
        }

        /// <summary>
        /// Switches to the panel for m_showingPattern's style and loads its values into that
        /// panel's controls; controls of the other panels keep whatever they held.
        /// </summary>
        private void InitUIPatternParams()
        {
            if (m_showingPattern != null)
            {
                if (m_showingPattern.Style == HatchingStyle.Line)
                {
                    HatchPatternLine patternLine = (HatchPatternLine)m_showingPattern;

                    m_inOutPatternPanel.Visible = false;
                    m_linePatternPanel.Visible = true;
                    m_offsetPatternPanel.Visible = false;
                    m_helicalPatternPanel.Visible = false;

                    // The angle is stored in radians and shown in degrees: a stored 1.5708 appears
                    // as about 90.
                    _lineAngleTextBox.Value = patternLine.Angle * (180 / (float)Math.PI);
                    // Combo indexes are taken straight from the enum values, so the item at
                    // position N must stand for the enum member whose value is N; the same holds
                    // for every SelectedIndex assignment and cast in this class.
                    m_lineBorderGapDirectionCombobox.SelectedIndex = (int)patternLine.BorderGapDirection;
                    _lineStartRadiusTextBox.Value = patternLine.LineStartRadius;
                    _lineLengthTextBox.Value = patternLine.LineLength;
                    // Selected by name, because the items of this combo box are enum names.
                    m_lineStyleCombobox.SelectedItem = patternLine.LineStyle.ToString();
                    _lineEndRadiusTextBox.Value = patternLine.LineEndRadius;
                    _lineOffsetTextBox.Value = patternLine.LineOffset;
                    m_lineCornerStyleCombobox.SelectedIndex = (int)patternLine.CornerStyle;
                    _lineIsReversedCheckbox.Checked = patternLine.LineIsReversed;
                }
                else if (m_showingPattern.Style == HatchingStyle.Offset)
                {
                    HatchPatternOffset patternOffset = (HatchPatternOffset)m_showingPattern;

                    m_inOutPatternPanel.Visible = false;
                    m_linePatternPanel.Visible = false;
                    m_offsetPatternPanel.Visible = true;
                    m_helicalPatternPanel.Visible = false;

                    _offsetValueTextBox.Value = patternOffset.OffsetGap;
                    m_offsetValueCombobox.SelectedIndex = (int)patternOffset.OffsetStyle;
                    m_offsetCornerStyleCombobox.SelectedIndex = (int)patternOffset.CornerStyle;
                }
                else if (m_showingPattern.Style == HatchingStyle.OffsetInOut)
                {
                    HatchPatternOffsetInOut patternInOut = (HatchPatternOffsetInOut)m_showingPattern;

                    m_inOutPatternPanel.Visible = true;
                    m_linePatternPanel.Visible = false;
                    m_offsetPatternPanel.Visible = false;
                    m_helicalPatternPanel.Visible = false;

                    _inOutOuterOffsetTextBox.Value = patternInOut.OutsideOffsetGap;
                    _inOutInnerOffsetTextBox.Value = patternInOut.InsideOffsetGap;
                    // Counts are ints in the pattern and floats in the box; the conversion back
                    // happens in ApplyUIPatternParams.
                    _inOutInnerCountTextBox.Value = patternInOut.InsideOffsetCount;
                    _inOutOuterCountTextBox.Value = patternInOut.OutsideOffsetCount;
                    m_inOutCornerStyleCombobox.SelectedIndex = (int)patternInOut.CornerStyle;
                }
                else if (m_showingPattern.Style == HatchingStyle.Helix)
                {
                    HatchPatternHelix patternHelix = (HatchPatternHelix)m_showingPattern;

                    m_inOutPatternPanel.Visible = false;
                    m_linePatternPanel.Visible = false;
                    m_offsetPatternPanel.Visible = false;
                    m_helicalPatternPanel.Visible = true;

                    _helicalStepTextBox.Value = patternHelix.HelixGap;
                    m_helicalStyleComboBox.SelectedIndex = (int)patternHelix.HelixStyle;
                    m_helicalCornerStyleComboBox.SelectedIndex = (int)patternHelix.CornerStyle;
                }
            }
        }
       
        /// <summary>
        /// BeforeSelect handler. It runs while m_showingPattern still points to the pattern being
        /// left, so that pattern's fields are saved into it before AfterSelect switches to the new
        /// node. Invalid input cancels the selection change, which keeps the user on the pattern
        /// whose fields need fixing.
        /// </summary>
        private void HatchParam_BeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            if (EntryCheck())
            {
                ApplyUIPatternParams();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Checks only the numeric boxes of the panel for the current style, through
        /// NumericTextBox.ValidateTextBoxes; combo boxes and the checkbox are not checked. Returns
        /// true when no pattern is shown.
        /// </summary>
        private bool EntryCheck()
        {
            if (m_showingPattern != null)
            {
                if (m_showingPattern.Style == HatchingStyle.Line)
                {
                    if (!NumericTextBox.ValidateTextBoxes(_lineStartRadiusTextBox,
                                                    _lineEndRadiusTextBox,
                                                    _lineAngleTextBox,
                                                    _lineOffsetTextBox,
                                                    _lineLengthTextBox))
                    {
                        return false;
                    }
                }
                else if (m_showingPattern.Style == HatchingStyle.Offset)
                {
                    if (!NumericTextBox.ValidateTextBoxes(_offsetValueTextBox))
                    {
                        return false;
                    }
                }
                else if (m_showingPattern.Style == HatchingStyle.OffsetInOut)
                {
                    if (!NumericTextBox.ValidateTextBoxes(_inOutInnerOffsetTextBox,
                                                    _inOutOuterOffsetTextBox,
                                                    _inOutInnerCountTextBox,
                                                    _inOutOuterCountTextBox))
                    {
                        return false;
                    }
                }
                else if (m_showingPattern.Style == HatchingStyle.Helix)
                {
                    if (!NumericTextBox.ValidateTextBoxes(_helicalStepTextBox))
                    {
                        return false;
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the controls of the current panel back into m_showingPattern, the reverse of
        /// InitUIPatternParams. Each caller runs EntryCheck first, so only numbers that passed
        /// validation are stored.
        /// </summary>
        private void ApplyUIPatternParams()
        {
            if (m_showingPattern != null)
            {
                if (m_showingPattern.Style == HatchingStyle.Line)
                {
                    HatchPatternLine patternLine = (HatchPatternLine)m_showingPattern;

                    patternLine.LineStartRadius = _lineStartRadiusTextBox.Value;
                    patternLine.LineEndRadius = _lineEndRadiusTextBox.Value;
                    patternLine.BorderGapDirection = (HatchLineBorderGapDirection)m_lineBorderGapDirectionCombobox.SelectedIndex;
                    patternLine.LineOffset = _lineOffsetTextBox.Value;
                    // Degrees back to radians: 90 in the box becomes about 1.5708.
                    patternLine.Angle = (float)(_lineAngleTextBox.Value * (Math.PI / 180));
                    patternLine.LineLength = _lineLengthTextBox.Value;
                    // Parses the selected item's text back into the enum, matching the names
                    // InitializeCombobox put in the list.
                    patternLine.LineStyle = (HatchLineStyle)Enum.Parse(typeof(HatchLineStyle), (string)m_lineStyleCombobox.SelectedItem);
                    patternLine.LineIsReversed = _lineIsReversedCheckbox.Checked;
                    patternLine.CornerStyle = (HatchCornerStyle)m_lineCornerStyleCombobox.SelectedIndex;
                }
                else if (m_showingPattern.Style == HatchingStyle.Offset)
                {
                    HatchPatternOffset patternOffset = (HatchPatternOffset)m_showingPattern;

                    patternOffset.OffsetGap = _offsetValueTextBox.Value;
                    patternOffset.OffsetStyle = (HatchOffsetStyle)m_offsetValueCombobox.SelectedIndex;
                    patternOffset.CornerStyle = (HatchCornerStyle)m_offsetCornerStyleCombobox.SelectedIndex;
                }
                else if (m_showingPattern.Style == HatchingStyle.OffsetInOut)
                {
                    HatchPatternOffsetInOut patternInOut = (HatchPatternOffsetInOut)m_showingPattern;

                    patternInOut.OutsideOffsetGap = _inOutOuterOffsetTextBox.Value;
                    // The cast truncates toward zero, so 3.7 would become 3; the designer sets
                    // both count boxes to accept integers only.
                    patternInOut.OutsideOffsetCount = (int)_inOutOuterCountTextBox.Value;
                    patternInOut.InsideOffsetGap = _inOutInnerOffsetTextBox.Value;
                    patternInOut.InsideOffsetCount = (int)_inOutInnerCountTextBox.Value;
                    patternInOut.CornerStyle = (HatchCornerStyle)m_inOutCornerStyleCombobox.SelectedIndex;

                }
                else if (m_showingPattern.Style == HatchingStyle.Helix)
                {
                    HatchPatternHelix patternHelix = (HatchPatternHelix)m_showingPattern;

                    patternHelix.HelixGap = _helicalStepTextBox.Value;
                    patternHelix.HelixStyle = (HelixStyle)m_helicalStyleComboBox.SelectedIndex;
                    patternHelix.CornerStyle = (HatchCornerStyle)m_helicalCornerStyleComboBox.SelectedIndex;
                }
            }
        }

        /// <summary>
        /// AfterSelect handler: makes the chosen node's pattern current and refreshes the panel.
        /// BeforeSelect has already saved the previous pattern.
        /// </summary>
        private void HatchParam_Selected(object sender, TreeViewEventArgs e)
        {
            m_showingPattern = (HatchPattern)e.Node.Tag;
            InitUIPatternParams();
        }

        /// <summary>
        /// OK handler. The OK button's own DialogResult has already set the form's result to OK
        /// before this runs. Setting None at the end overrides that and keeps the dialog open when
        /// validation fails or the list is empty.
        /// </summary>
        private void saveButton_Click(object sender, EventArgs e)
        {
            if (EntryCheck())
            {
                // With at least one pattern and valid fields, the shown pattern's values are
                // stored and the dialog closes with OK.
                if (m_patternList.Count > 0)
                {
                    ApplyUIPatternParams();
                    this.DialogResult = DialogResult.OK;
                    return;
                }
            }
            // An empty list is reported to the user; failed validation of a non-empty list only
            // keeps the dialog open.
            if (m_patternList.Count == 0)
            {
                // Right-to-left UI cultures get right-to-left reading and right alignment in the
                // message box; all other cultures get no extra options.
                Int32 localeFlags = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                    ? (Int32)MessageBoxOptions.RtlReading
                    | (Int32)MessageBoxOptions.RightAlign
                    : 0;
                DialogResult result = MessageBox.Show("Необходимо использовать хотя бы один шаблон штриховки",
                                                                    "Ошибка создания поверхности",
                                                                     MessageBoxButtons.OK,
                                                                     MessageBoxIcon.Asterisk,
                                                                     MessageBoxDefaultButton.Button1,
                                                                     (MessageBoxOptions)localeFlags);
            }

            this.DialogResult = DialogResult.None;
        }

        /// <summary>
        /// Removes the selected pattern from both the list and the tree. It then shows the last
        /// remaining pattern, or hides every panel if none remain; with no node selected it does
        /// nothing.
        /// </summary>
        private void DeleteHatch()
        {
            if (m_hatchList.SelectedNode != null)
            {
                // Removed by reference, since the node's Tag is the same object held in the list.
                m_patternList.Remove((HatchPattern)m_hatchList.SelectedNode.Tag);
                m_hatchList.Nodes.Remove(m_hatchList.SelectedNode);

                if (m_hatchList.Nodes.Count > 0)
                {
                    // Selecting the last node raises the selection events too; the pattern is then
                    // made current and shown directly.
                    m_hatchList.SelectedNode = m_hatchList.Nodes[m_hatchList.Nodes.Count - 1];
                    m_showingPattern = (HatchPattern)m_hatchList.SelectedNode.Tag;
                    InitUIPatternParams();
                }
                else
                {
                    // With no patterns left, clearing m_showingPattern makes ApplyUIPatternParams
                    // and EntryCheck skip, and saveButton_Click will refuse OK until a pattern is
                    // added.
                    m_hatchList.SelectedNode = null;
                    m_showingPattern = null;
                    m_inOutPatternPanel.Visible = false;
                    m_linePatternPanel.Visible = false;
                    m_offsetPatternPanel.Visible = false;
                    m_helicalPatternPanel.Visible = false;
                }
            }
        }

        /// <summary>
        /// Offset toolbar button. Each add handler below appends a pattern of its style with
        /// defaults and shows it.
        /// </summary>
        private void toolBarButton1_Click(object sender, EventArgs e)
        {
            this.HatchOffsetMode();
        }

        private void toolBarButton2_Click(object sender, EventArgs e)
        {
            this.HatchInOutMode();
        }

        private void toolBarButton3_Click(object sender, EventArgs e)
        {
            this.HatchLineMode();
        }

        private void toolBarButton4_Click(object sender, EventArgs e)
        {
            this.HatchHelixMode();
        }

        /// <summary>
        /// Delete toolbar button; acts on the current tree selection.
        /// </summary>
        private void toolBarButtonDeleteHatch_Click_1(object sender, EventArgs e)
        {
            this.DeleteHatch();
        }

        /// <summary>
        /// Closes with Cancel without applying the panel's fields. Because Initialize worked on
        /// copies, the hatch's own patterns stay as they were.
        /// </summary>
        private void cancelButton_Click(object sender, EventArgs e)
        {
            this.okButton.DialogResult = DialogResult.Cancel;
            this.DialogResult = DialogResult.Cancel;
        }

        /// <summary>
        /// Задает допустимые диапазоны значений полей ввода
        /// </summary>
        private void InitializeRespectLevelIxtadorDialog(IActionReceiver actReceiver)
        {
            // Replaces the designer's limits with ones based on the environment's maximum for
            // on-screen value boxes. The angle stays within ±360 because the box shows degrees,
            // and the counts are capped at 50000.
            float maxValue = actReceiver.Environment.OnscreenValueBoxesMaxValue;

            _lineLengthTextBox.Minimum = 0f;
            _lineLengthTextBox.Maximum = maxValue;
            _lineAngleTextBox.Minimum = -360f;
            _lineAngleTextBox.Maximum = 360f;
            _lineStartRadiusTextBox.Minimum = -maxValue;
            _lineStartRadiusTextBox.Maximum = maxValue;
            _lineEndRadiusTextBox.Minimum = -maxValue;
            _lineEndRadiusTextBox.Maximum = maxValue;
            _lineOffsetTextBox.Minimum = 0f;
            _lineOffsetTextBox.Maximum = maxValue;

            _inOutInnerOffsetTextBox.Minimum = 0f;
            _inOutInnerOffsetTextBox.Maximum = maxValue;
            _inOutInnerCountTextBox.Minimum = 0f;
            _inOutInnerCountTextBox.Maximum = 50000f;
            _inOutOuterOffsetTextBox.Minimum = 0f;
            _inOutOuterOffsetTextBox.Maximum = maxValue;
            _inOutOuterCountTextBox.Minimum = 0f;
            _inOutOuterCountTextBox.Maximum = 50000f;

            _helicalStepTextBox.Minimum = 0f;
            _helicalStepTextBox.Maximum = maxValue;

            _offsetValueTextBox.Minimum = 0f;
            _offsetValueTextBox.Maximum = maxValue;
        }

        /// <summary>
        /// Replaces any designer items with the six style names in this fixed order.
        /// </summary>
        private void InitializeCombobox()
        {
            // The line style items are enum names; the selected name is parsed back to
            // HatchLineStyle, since these members do not start at 0.
            this.m_lineStyleCombobox.Items.Clear();
            this.m_lineStyleCombobox.Items.AddRange(new object[] { HatchLineStyle.NoLine.ToString(),
                                                                             HatchLineStyle.Straight.ToString(),
                                                                             HatchLineStyle.Arc.ToString(),
                                                                             HatchLineStyle.SemiCircle.ToString(),
                                                                             HatchLineStyle.FullCircle.ToString(),
                                                                             HatchLineStyle.Diamond.ToString() });
        }
        #endregion


        /// <summary>
        /// Disposes the designer's component container, which owns the image list, before the form
        /// itself.
        /// </summary>
        protected override void Dispose(Boolean disposing)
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

        #region IHatchEditingDialog
        /// <summary>
        /// Sets the input ranges, then works on clones of the hatch's patterns and lists them. No
        /// node is selected here, so every panel stays hidden until the user picks one. Call it
        /// before ShowFormModal; otherwise the list is empty and OK is refused.
        /// </summary>
        public void Initialize(IxtadorHatch hatch, IActionReceiver actReceiver)
        {
            InitializeRespectLevelIxtadorDialog(actReceiver);
            // Deep copy, so a cancelled dialog leaves hatch.PatternList untouched.
            m_patternList = hatch.PatternList.Select(pattern => pattern.Clone()).ToList();
            foreach (HatchPattern hatchPattern in this.m_patternList)
            {
                AddHatch(hatchPattern);
            }
        }
        /// <summary>
        /// The edited copies, not the hatch's own list; read it after ShowFormModal returns OK to
        /// get the result.
        /// </summary>
        public List<HatchPattern> PatternList { get { return m_patternList; } }
        #endregion

        #region ICanvasDialog
        /// <summary>
        /// Tells the canvas which kind of dialog this is.
        /// </summary>
        public CanvasDialogType DialogType { get { return CanvasDialogType.HatchingEditing; } }
        #endregion

        #region Диалоги
        /// <summary>
        /// Shows the dialog modally over Owner. Any result other than OK, including closing with
        /// Cancel or Escape, is reported as Cancel.
        /// </summary>
        public DialogResult ShowFormModal()
        {
            if (this.ShowDialog(this.Owner) == DialogResult.OK)
            {
                return DialogResult.OK;
            }

            return DialogResult.Cancel;
        }

        /// <summary>
        /// Closes the form from outside; no field values are applied to the patterns.
        /// </summary>
        public void CloseForm()
        {
            this.Close();
        }
        #endregion

    }
}
