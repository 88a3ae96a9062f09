/*
 * Lets the user build an ordered list of hatch patterns of four kinds (line, offset, offset in/out
 * and helix) and edit each one's settings. Toolbar buttons or LoadInitialPattern create a pattern
 * with default values, add it to mlHatchPattern, and add a tree node whose Tag is that same
 * object, then make it the current pattern in mhHatchPattern. All patterns share one set of
 * attribute panels. ManagingControl copies the current pattern into its panel, and
 * CurrentHatchSolidParmeterBackup writes the panel back; that write-back runs only after
 * ValidateData passes, both before the tree selection changes and when OK is pressed. Initialize
 * must be called before ShowForm. OK raises ValuesEntered so the caller can read PatternList, and
 * Cancel raises Terminated.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using Ixtador.Framework.Hatch;

namespace Ixtador.Forms.Cad.Dialog
{
    public class HatchInsertingDialog : Form, IHatchInsertingDialog, ICanvasDialog
    {
        private System.Windows.Forms.Label label_CornerStyle;
        private System.Windows.Forms.ComboBox cmbHatchCornerStyle;
        private System.Windows.Forms.Label label_Relative;
        private System.Windows.Forms.Label label_OffsetY;
        private NumericTextBox hatchAttrNumericUpDown_OffsetY;
        private NumericTextBox hatchAttrNumericUpDown_OffsetX;
        private System.Windows.Forms.Splitter splitter1;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Panel panel_Buttons;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.GroupBox groupBox_HatchList;
        private System.Windows.Forms.GroupBox groupBox_Attribute;
        private System.Windows.Forms.Panel panel_LineAttribute;
        private System.Windows.Forms.Label label_Spacing;
        private System.Windows.Forms.Label label_BorderGap;
        private System.Windows.Forms.Label label_Angle;
        private System.Windows.Forms.Label label_OriginX;
        private System.Windows.Forms.Label label_OriginY;
        private System.Windows.Forms.Label label_HatchStyle;
        private System.Windows.Forms.Label label_OffsetX;
        private NumericTextBox hatchAttrNumericUpDown_Spacing;
        private NumericTextBox hatchAttrNumericUpDown_Angle;
        private NumericTextBox hatchAttrNumericUpDown_OriginX;
        private NumericTextBox hatchAttrNumericUpDown_OriginY;
        private System.Windows.Forms.ComboBox cmbBorderGapDirection;
        private System.Windows.Forms.ComboBox cmbHatchStyle;
        private System.Windows.Forms.CheckBox checkBox_Relative;
        private System.Windows.Forms.Panel panel_OffsetAttribute;
        private System.Windows.Forms.Label label_Distance;
        private NumericTextBox hatchAttrNumericUpDown_Distance;
        private System.Windows.Forms.TreeView treeView_HatchTable;
        private System.Windows.Forms.Panel panel_OffsetInOutAttribute;
        private System.Windows.Forms.Label label_InsideCount;
        private NumericTextBox hatchAttrNumericUpDown_InsideCount;
        private System.Windows.Forms.Label label_InsideOffset;
        private NumericTextBox hatchAttrNumericUpDown_InsideOffset;
        private System.Windows.Forms.Label label_OutsideCount;
        private NumericTextBox hatchAttrNumericUpDown_OutsideCount;
        private System.Windows.Forms.Label label_OutsideOffset;
        private NumericTextBox hatchAttrNumericUpDown_OutsideOffset;
        private System.Windows.Forms.Label label_OffsetStyle;
        private System.Windows.Forms.ComboBox cmbBoxOffsetStyle;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.ToolStrip toolStrip_HatchChooser;
        private System.Windows.Forms.ToolStripButton toolStripButton_Line;
        private System.Windows.Forms.ToolStripButton toolStripButton_Offset;
        private System.Windows.Forms.ToolStripButton toolStripButton_OffsetInOut;
        private System.Windows.Forms.ToolStripButton toolStripButton_Delete;
        private System.Windows.Forms.GroupBox groupBox_Separator;
        private System.Windows.Forms.ComboBox comboBoxOffsetCornerStyle;
        private System.Windows.Forms.Label label_OffsetCornerStyle;
        private System.Windows.Forms.ComboBox comboBox_HatchCornerStyle;
        private System.Windows.Forms.Label label_OffsetInOutCornerStyle;
        /// <summary>
        /// The pattern being edited in the visible panel. It is the same object as the selected
        /// node's Tag and as an entry in mlHatchPattern, so writing into it changes the listed
        /// pattern directly. It is null when no pattern exists, and then validation and write-back
        /// do nothing.
        /// </summary>
        private HatchPattern mhHatchPattern;
        private System.Windows.Forms.ToolStripButton toolStripButton_Helix;
        private System.Windows.Forms.Panel panel_Helix;
        private System.Windows.Forms.ComboBox comboBox_HelixCornerStyle;
        private System.Windows.Forms.Label label_HelixCornerStyle;
        private System.Windows.Forms.ComboBox comboBox_Helix;
        private System.Windows.Forms.Label label_HelixStyle;
        private System.Windows.Forms.Label label_HelixSpacing;
        /// <summary>
        /// The spacing box on the helix panel. It is loaded from and saved to
        /// HatchPatternHelix.HelixGap.
        /// </summary>
        private NumericTextBox hatchAttrNumericUpDown1;
        /// <summary>
        /// Only Initialize sets this. ShowForm dereferences it, so Initialize has to run first.
        /// </summary>
        private IActionReceiver mActReceiver;

        /// <summary>
        /// Holds the patterns in the order their nodes were added to the tree. PatternList returns
        /// this same instance, and OK goes ahead only when it has at least one entry.
        /// </summary>
        List<HatchPattern> mlHatchPattern = new List<HatchPattern>();

        public HatchInsertingDialog()
        {
            InitializeComponent();
            // Runs after InitializeComponent because it fills cmbHatchStyle, which does not exist
            // until the controls are built.
            InitializeUIValue();
        }

        private void cmbBoxOffsetStyle_SelectedIndexChanged(object sender, EventArgs e)
        {
        }

        private void toolStrip_HatchChooser_ButtonClick(object sender, ToolBarButtonClickEventArgs e)
        {
            switch (e.Button.Name)
            {
                case "toolStripButton_Line":
                    LineHatchPatternMaker();
                    break;
                case "toolStripButton_Offset":
                    OffsetHatchPatternMaker();
                    break;
                case "toolStripButton_OffsetInOut":
                    OffsetInOutHatchPatternMaker();
                    break;
                case "toolStripButton_Helix":
                    DeleteCurrentHatchPattern();
                    break;
            }
        }

        /// <summary>
        /// Adds an offset pattern with gap 0.01, vertical style, arc corners and average algorithm.
        /// It then selects its node and makes it current, and the other makers repeat the same
        /// sequence.
        /// </summary>
        private void OffsetHatchPatternMaker()
        {
            panel_OffsetAttribute.Visible = true;
            panel_LineAttribute.Visible = false;
            panel_OffsetInOutAttribute.Visible = false;

            //Create Hatch Pattern Inf0.
            HatchPatternOffset hatch = new HatchPatternOffset();
            hatch.OffsetGap = 0.01f;
            hatch.OffsetStyle = HatchOffsetStyle.Vertical;
            hatch.CornerStyle = HatchCornerStyle.SmoothWithArcs;
            hatch.OffsetAlgorithm = HatchOffsetAlgorithm.Average;

            //List에 추가.
            TreeNode node = new TreeNode();
            node.Text = "Offset";
            // The node carries the pattern object itself. AfterSelect and
            // DeleteCurrentHatchPattern get the pattern back from the Tag, so the tree and the
            // list always share instances.
            node.Tag = hatch;
            int iRet = treeView_HatchTable.Nodes.Add(node);

            // Selecting the new last node comes next. Setting SelectedNode raises BeforeSelect
            // while mhHatchPattern still refers to the previous pattern, so the values on screen
            // are checked and saved into that pattern before this one is loaded.
            PatternList.Add(hatch);

            //마지막 라인이 선택되도록.
            treeView_HatchTable.SelectedNode = treeView_HatchTable.Nodes[treeView_HatchTable.GetNodeCount(false)-1];

            //save current.
            mhHatchPattern = hatch;

            //update control valeu.
            ManagingControl();
        }

        /// <summary>
        /// Adds an in/out offset pattern with two passes of gap 0.01 on the outside and two on the
        /// inside. It then selects the node and makes the pattern current, as
        /// OffsetHatchPatternMaker does.
        /// </summary>
        private void OffsetInOutHatchPatternMaker()
        {
            panel_OffsetAttribute.Visible = false;
            panel_LineAttribute.Visible = false;
            panel_OffsetInOutAttribute.Visible = true;
            panel_Helix.Visible = false;

            //Create Hatch Pattern Inf0.
            HatchPatternOffsetInOut hatch = new HatchPatternOffsetInOut();
            hatch.OutsideOffsetGap = 0.01f;
            hatch.OutsideOffsetCount = 2;
            hatch.InsideOffsetGap = 0.01f;
            hatch.InsideOffsetCount = 2;
            hatch.CornerStyle = HatchCornerStyle.SmoothWithArcs;
            hatch.OffsetAlgorithm = HatchOffsetAlgorithm.Average;

            //List에 추가.
            TreeNode node = new TreeNode();
            node.Text = "OffsetInOut";
            node.Tag = hatch;
            int iRet = treeView_HatchTable.Nodes.Add(node);

            PatternList.Add(hatch);

            //마지막 라인이 선택되도록.
            treeView_HatchTable.SelectedNode = treeView_HatchTable.Nodes[treeView_HatchTable.GetNodeCount(false)-1];

            //save current.
            mhHatchPattern = hatch;

            //update control valeu.
            ManagingControl();
        }

        /// <summary>
        /// Adds a line pattern with angle 0 radians, origin (0, 0), X offset 0.1 and Y offset 0,
        /// unidirectional style, sharp corners and no border gap. ManagingControl then shows the
        /// angle as 0 degrees.
        /// </summary>
        private void LineHatchPatternMaker()
        {
            panel_OffsetAttribute.Visible = false;
            panel_LineAttribute.Visible = true;
            panel_OffsetInOutAttribute.Visible = false;
            panel_Helix.Visible = false;

            //Create Hatch Pattern Inf0.
            HatchPatternLine hatch = new HatchPatternLine();
            hatch.Angle = 0;
            hatch.BaseX = 0;
            hatch.BaseY = 0;
            hatch.OffsetX = 0.1f;
            hatch.OffsetY = 0;
            hatch.LineStyle = HatchLineStyle.Unidirectional;
            hatch.CornerStyle = HatchCornerStyle.Sharp;
            hatch.BorderGapDirection = HatchLineBorderGapDirection.None;

            //List에 추가.
            TreeNode node = new TreeNode();
            node.Text = "Line";
            node.Tag = hatch;
            int iRet = treeView_HatchTable.Nodes.Add(node);

            // This is the same list that PatternList returns to the other makers.
            mlHatchPattern.Add(hatch);

            //마지막 라인이 선택되도록.
            treeView_HatchTable.SelectedNode = treeView_HatchTable.Nodes[treeView_HatchTable.GetNodeCount(false)-1];

            //save current.
            mhHatchPattern = hatch;

            //update control valeu.
            ManagingControl();
        }

        /// <summary>
        /// Adds a helix pattern with gap 0.01, centered style, arc corners and average algorithm,
        /// following the same add, select and make-current steps.
        /// </summary>
        private void HelixHatchPatternMaker()
        {
            panel_OffsetAttribute.Visible = false;
            panel_LineAttribute.Visible = false;
            panel_OffsetInOutAttribute.Visible = false;
            panel_Helix.Visible = true;

            //Create Hatch Pattern Inf0.
            HatchPatternHelix fatch = new HatchPatternHelix();
            fatch.HelixGap = 0.01f;
            fatch.HelixStyle = HelixStyle.Centered;
            fatch.CornerStyle = HatchCornerStyle.SmoothWithArcs;
            fatch.OffsetAlgorithm = HatchOffsetAlgorithm.Average;

            //List에 추가.
            TreeNode node = new TreeNode();
            node.Text = "Helix";
            node.Tag = fatch;
            int iRet = treeView_HatchTable.Nodes.Add(node);

            PatternList.Add(fatch);

            //마지막 라인이 선택되도록.
            treeView_HatchTable.SelectedNode = treeView_HatchTable.Nodes[treeView_HatchTable.GetNodeCount(false)-1];

            //save current.
            mhHatchPattern = fatch;

            //update control valeu.
            ManagingControl();
        }

        /// <summary>
        /// Shows only the panel that matches the current pattern's Style and loads the pattern's
        /// values into it. Nothing changes when no pattern is current. Combo boxes are positioned
        /// by casting the enum to int, so enum values must match the item order set in
        /// InitializeComponent. A value at or above the item count makes the SelectedIndex
        /// assignment throw.
        /// </summary>
        private void ManagingControl()
        {
            if(mhHatchPattern != null)
            {
                // Style decides which concrete type the pattern is cast to; a pattern whose
                // Style does not match its class would fail at the cast.
                switch(mhHatchPattern.Style)
                {
                    case HatchingStyle.Line:
                         HatchPatternLine fatch = (HatchPatternLine)mhHatchPattern;
                        
                        panel_OffsetInOutAttribute.Visible = false;
                        panel_LineAttribute.Visible = true;
                        panel_OffsetAttribute.Visible = false;
                        panel_Helix.Visible = false;

                        hatchAttrNumericUpDown_OffsetX.Value = ((float)fatch.OffsetX);
                        // Angles are stored in radians and shown in degrees. For example,
                        // 0.7853982 × 180 / 3.1415927 gives 45.
                        hatchAttrNumericUpDown_Angle.Value = (fatch.Angle * 180f / 3.1415927f);
                        cmbBorderGapDirection.SelectedIndex = ((int)fatch.BorderGapDirection);
                        hatchAttrNumericUpDown_OriginX.Value = ((float)fatch.BaseX);
                        // Selects the item by name, which matches the strings InitializeUIValue
                        // added to the list.
                        cmbHatchStyle.SelectedItem = fatch.LineStyle.ToString();
                        hatchAttrNumericUpDown_OriginY.Value = ((float)fatch.BaseY);
                        hatchAttrNumericUpDown_OffsetY.Value = ((float)fatch.OffsetY);
                        cmbHatchCornerStyle.SelectedIndex = ((int)fatch.CornerStyle);
                        checkBox_Relative.Checked = fatch.Relative;
                        break;

                    case HatchingStyle.Offset:
                        HatchPatternOffset foffset = (HatchPatternOffset)mhHatchPattern;

                        panel_LineAttribute.Visible = false;
                        panel_OffsetAttribute.Visible = true;
                        panel_OffsetInOutAttribute.Visible = false;
                        panel_Helix.Visible = false;

                        hatchAttrNumericUpDown_Distance.Value = ((float)foffset.OffsetGap);
                        cmbBoxOffsetStyle.SelectedIndex = ((int)foffset.OffsetStyle);
                        comboBoxOffsetCornerStyle.SelectedIndex = ((int)foffset.CornerStyle);
                        break;

                    case HatchingStyle.OffsetInOut:
                        HatchPatternOffsetInOut foffsetinout = (HatchPatternOffsetInOut)mhHatchPattern;

                        panel_LineAttribute.Visible = false;
                        panel_OffsetAttribute.Visible = false;
                        panel_OffsetInOutAttribute.Visible = true;
                        panel_Helix.Visible = false;

                        hatchAttrNumericUpDown_OutsideOffset.Value = ((float)foffsetinout.OutsideOffsetGap);
                        // The integer count goes straight into the float Value of a box that
                        // accepts integers only.
                        hatchAttrNumericUpDown_OutsideCount.Value = foffsetinout.OutsideOffsetCount;
                        hatchAttrNumericUpDown_InsideOffset.Value = ((float)foffsetinout.InsideOffsetGap);
                        hatchAttrNumericUpDown_InsideCount.Value = foffsetinout.InsideOffsetCount;
                        comboBox_HatchCornerStyle.SelectedIndex = ((int)foffsetinout.CornerStyle);
                        break;

                    case HatchingStyle.Helix:
                        HatchPatternHelix fhelix = (HatchPatternHelix)mhHatchPattern;

                        panel_LineAttribute.Visible = false;
                        panel_OffsetAttribute.Visible = false;
                        panel_OffsetInOutAttribute.Visible = false;
                        panel_Helix.Visible = true;

                        hatchAttrNumericUpDown1.Value = ((float)fhelix.HelixGap);
                        comboBox_Helix.SelectedIndex = ((int)fhelix.HelixStyle);
                        comboBox_HelixCornerStyle.SelectedIndex = ((int)fhelix.CornerStyle);
                        break;
                }
            }
        }

        /// <summary>
        /// Runs before every selection change, including changes made in code. If the input is
        /// valid, it is saved into the pattern being left. If not, the change is cancelled, so the
        /// user stays on that pattern and can correct it.
        /// </summary>
        private void treeView_HatchTable_BeforeSelect(object sender, TreeViewCancelEventArgs e)
        {
            if(ValidateData())
            {
                CurrentHatchSolidParmeterBackup();
            }
            else
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Checks only the numeric boxes on the panel for the current pattern's Style, using
        /// NumericTextBox.ValidateTextBoxes. It returns false for the first group that fails. Combo
        /// boxes and the checkbox are not checked. If no pattern is current, or the Style matches
        /// none of the four cases, the input counts as valid.
        /// </summary>
        private bool ValidateData()
        {
            if(mhHatchPattern != null)
            {
                if(mhHatchPattern.Style == HatchingStyle.Line)
                {
                    //line value is nothing.
                    NumericTextBox[] fatchings = new NumericTextBox[] 
                    { 
                        hatchAttrNumericUpDown_OriginX, 
                        hatchAttrNumericUpDown_OriginY, 
                        hatchAttrNumericUpDown_Angle, 
                        hatchAttrNumericUpDown_OffsetY, 
                        hatchAttrNumericUpDown_OffsetX 
                    };

                    if(NumericTextBox.ValidateTextBoxes(fatchings) == false)
                    {
                        return false;
                    }

                }
                else if(mhHatchPattern.Style == HatchingStyle.Offset)
                {
                    NumericTextBox[] foffsettings = new NumericTextBox[] 
                    {
                        hatchAttrNumericUpDown_Distance 
                    };

                    if(NumericTextBox.ValidateTextBoxes(foffsettings) == false)
                    {
                        return false;
                    }

                }
                else if(mhHatchPattern.Style == HatchingStyle.OffsetInOut)
                {
                    NumericTextBox[] foffsetinout = new NumericTextBox [] 
                    {
                        hatchAttrNumericUpDown_OutsideOffset,
                        hatchAttrNumericUpDown_InsideOffset,
                        hatchAttrNumericUpDown_OutsideCount,
                        hatchAttrNumericUpDown_InsideCount 
                    };

                    if(NumericTextBox.ValidateTextBoxes(foffsetinout) == false)
                    {
                        return false;
                    }

                }
                else if(mhHatchPattern.Style == HatchingStyle.Helix)
                {
                    NumericTextBox[] fhelixs = new NumericTextBox[] 
                    { 
                        hatchAttrNumericUpDown1
                    };

                    if(NumericTextBox.ValidateTextBoxes(fhelixs) == false)
                    {
                        return false;
                    }

                }
            }

            return true;
        }

        /// <summary>
        /// Does the reverse of ManagingControl by copying the panel's values into the current
        /// pattern. It does not validate anything itself, so callers run ValidateData first, as
        /// BeforeSelect and buttonOK_Click do.
        /// </summary>
        private void CurrentHatchSolidParmeterBackup()
        {
            if(mhHatchPattern != null)
            {
                if(mhHatchPattern.Style == HatchingStyle.Line)
                {
                    HatchPatternLine fHpatternline = (HatchPatternLine)mhHatchPattern;
                    fHpatternline.OffsetX = ((float)hatchAttrNumericUpDown_OffsetX.Value);
                    fHpatternline.OffsetY = ((float)hatchAttrNumericUpDown_OffsetY.Value);
                    // SelectedIndex is cast straight to the enum, so item order must match the
                    // enum. With nothing selected, the index is -1 and is stored as that enum
                    // value.
                    fHpatternline.BorderGapDirection = ((HatchLineBorderGapDirection)cmbBorderGapDirection.SelectedIndex);
                    // Converts degrees back to radians. For example, 45 × 3.1415926535897931 / 180
                    // gives 0.7853982 after the cast to float.
                    fHpatternline.Angle = ((float)((double)hatchAttrNumericUpDown_Angle.Value * 3.1415926535897931 / 180.0));
                    fHpatternline.BaseX = ((float)hatchAttrNumericUpDown_OriginX.Value);
                    // Turns the chosen name back into the enum value. Enum.Parse needs an item to
                    // be selected, because a null SelectedItem makes it throw.
                    fHpatternline.LineStyle = (HatchLineStyle)Enum.Parse(typeof(HatchLineStyle), (string)cmbHatchStyle.SelectedItem);
                    fHpatternline.Relative = checkBox_Relative.Checked;
                    fHpatternline.BaseY = ((float)hatchAttrNumericUpDown_OriginY.Value);
                    fHpatternline.CornerStyle = ((HatchCornerStyle)cmbHatchCornerStyle.SelectedIndex);
                }
                else if(mhHatchPattern.Style == HatchingStyle.Offset)
                {
                    HatchPatternOffset fHpatternoffset = (HatchPatternOffset)mhHatchPattern;
                    fHpatternoffset.OffsetGap = ((float)hatchAttrNumericUpDown_Distance.Value);
                    fHpatternoffset.OffsetStyle = ((HatchOffsetStyle)cmbBoxOffsetStyle.SelectedIndex);
                    fHpatternoffset.CornerStyle = ((HatchCornerStyle)comboBoxOffsetCornerStyle.SelectedIndex);
                }
                else if(mhHatchPattern.Style == HatchingStyle.OffsetInOut)
                {
                    HatchPatternOffsetInOut fHpatternoffsetinout = (HatchPatternOffsetInOut)mhHatchPattern;
                    fHpatternoffsetinout.OutsideOffsetGap = ((float)hatchAttrNumericUpDown_OutsideOffset.Value);
                    fHpatternoffsetinout.InsideOffsetGap = ((float)hatchAttrNumericUpDown_InsideOffset.Value);
                    // The float value is truncated when cast to int, so 2.0 becomes 2. The count
                    // boxes accept integers only.
                    fHpatternoffsetinout.InsideOffsetCount = ((int)hatchAttrNumericUpDown_InsideCount.Value);
                    fHpatternoffsetinout.OutsideOffsetCount = ((int)hatchAttrNumericUpDown_OutsideCount.Value);
                    fHpatternoffsetinout.CornerStyle = ((HatchCornerStyle)comboBox_HatchCornerStyle.SelectedIndex);
                }
                else if(mhHatchPattern.Style == HatchingStyle.Helix)
                {
                    HatchPatternHelix fHpatternhelix = (HatchPatternHelix)mhHatchPattern;
                    fHpatternhelix.HelixGap = ((float)hatchAttrNumericUpDown1.Value);
                    fHpatternhelix.HelixStyle = ((HelixStyle)comboBox_Helix.SelectedIndex);
                    fHpatternhelix.CornerStyle = ((HatchCornerStyle)comboBox_HelixCornerStyle.SelectedIndex);
                }
            }
        }

        /// <summary>
        /// Runs only when BeforeSelect did not cancel. It makes the node's pattern current and
        /// loads it into its panel.
        /// </summary>
        private void treeView_HatchTable_AfterSelect(object sender, TreeViewEventArgs e)
        {
            mhHatchPattern = (HatchPattern)e.Node.Tag;
            ManagingControl();
        }

        /// <summary>
        /// If the input is valid and at least one pattern exists, the latest panel values are saved
        /// into the current pattern before ValuesEntered is raised, so listeners reading
        /// PatternList see them. The early return leaves DialogResult unchanged. In every other
        /// case execution falls through, and the dialog stays open.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if(ValidateData() == true)
            {
                if(mlHatchPattern.Count > 0)
                {
                    CurrentHatchSolidParmeterBackup();

                    {
                        EventHandler handler = ValuesEntered;

                        if(handler != null)
                        {
                            handler(this, EventArgs.Empty);
                        }
                    }

                    return;
                }
            }

            // Only the empty-list case gets a message here. Invalid input reaches the same reset
            // below without one.
            if(mlHatchPattern.Count == 0)
            {
                // Right-to-left UI cultures get right-aligned, right-to-left message text. Other
                // cultures pass no options.
                MessageBoxOptions options = CultureInfo.CurrentUICulture.TextInfo.IsRightToLeft
                    ? (MessageBoxOptions.RtlReading | MessageBoxOptions.RightAlign)
                    : 0;

                DialogResult result = MessageBox.Show("upedit",
                                                      Application.ProductName,
                                                      MessageBoxButtons.OK,
                                                      MessageBoxIcon.Asterisk,
                                                      MessageBoxDefaultButton.Button1,
                                                      options);
            }

            // Clearing the form's and the OK button's DialogResult keeps the form open after this
            // click; closing is left to the caller that handles ValuesEntered or to CloseForm.
            this.DialogResult = DialogResult.None;
            this.buttonOk.DialogResult = DialogResult.None; //defalt를 닫는건 client에서 하기로 약속..
        }

        /// <summary>
        /// Removes the selected pattern from both the list and the tree, using the object in the
        /// node's Tag. It then makes the last remaining node current. If no node is left, it clears
        /// the current pattern and hides every panel. With no node selected, nothing happens.
        /// </summary>
        private void DeleteCurrentHatchPattern()
        {
            if(treeView_HatchTable.SelectedNode != null)
            {
                bool bContain = mlHatchPattern.Remove((HatchPattern)treeView_HatchTable.SelectedNode.Tag);
                treeView_HatchTable.Nodes.Remove(treeView_HatchTable.SelectedNode);

                if(treeView_HatchTable.Nodes.Count > 0)
                {
                    // This raises BeforeSelect while mhHatchPattern still refers to the removed
                    // pattern. The panel values are therefore written into that removed object,
                    // not into any listed pattern.
                    treeView_HatchTable.SelectedNode = treeView_HatchTable.Nodes[treeView_HatchTable.Nodes.Count - 1];
                    mhHatchPattern = (HatchPattern)treeView_HatchTable.SelectedNode.Tag;
                    // AfterSelect has already loaded this pattern, so this repeats the same load.
                    ManagingControl();
                }
                else
                {
                    treeView_HatchTable.SelectedNode = null;
                    mhHatchPattern = null;
                    panel_OffsetInOutAttribute.Visible = false;
                    panel_OffsetAttribute.Visible = false;
                    panel_LineAttribute.Visible = false;
                    panel_Helix.Visible = false;
                }
            }
        }

        /// <summary>
        /// InitializeComponent wires each toolbar button's Click to one of these handlers, and each
        /// handler calls one maker or the delete routine.
        /// </summary>
        private void toolStripButton_Line_Click(object sender, EventArgs e)
        {
            LineHatchPatternMaker();
        }

        private void toolStripButton_Offset_Click(object sender, EventArgs e)
        {
            OffsetHatchPatternMaker();
        }

        private void toolStripButton_OffsetInOut_Click(object sender, EventArgs e)
        {
            OffsetInOutHatchPatternMaker();
        }

        private void toolStripButton_Helix_Click(object sender, EventArgs e)
        {
            HelixHatchPatternMaker();
        }

        private void toolStripButton_Delete_Click(object sender, EventArgs e)
        {
            DeleteCurrentHatchPattern();
        }

        /// <summary>
        /// Sets Cancel on both the OK button and the form, then raises Terminated. The patterns in
        /// PatternList are left unchanged.
        /// </summary>
        private void buttonCancel_Click(object sender, EventArgs e)
        {
            this.buttonOk.DialogResult = DialogResult.Cancel;
            this.DialogResult = DialogResult.Cancel;

            {
                EventHandler handler = Terminated;

                if(handler != null)
                {
                    handler(this, EventArgs.Empty);
                }
            }
        }

        /// <summary>
        /// Replaces the designer ranges with limits based on
        /// actReceiver.Environment.OnscreenValueBoxesMaxValue. Distances, offsets and the helix gap
        /// run from 0 to that maximum, and origins run from its negative to it. Angles run from
        /// -360 to 360 degrees, and the two count boxes from 0 to 50000. With a maximum of 500, for
        /// example, Origin X accepts -500 to 500.
        /// </summary>
        private void ApplyDefaultRangeOfNumericUpDownCtrl(IActionReceiver actReceiver)
        {
            hatchAttrNumericUpDown_Distance.Minimum = (0.0f);
            hatchAttrNumericUpDown_Distance.Maximum = (actReceiver.Environment.OnscreenValueBoxesMaxValue);
            hatchAttrNumericUpDown_Angle.Minimum = (-360.0f);
            hatchAttrNumericUpDown_Angle.Maximum = (360.0f);
            hatchAttrNumericUpDown_OriginX.Minimum = ((-actReceiver.Environment.OnscreenValueBoxesMaxValue));
            hatchAttrNumericUpDown_OriginX.Maximum = (actReceiver.Environment.OnscreenValueBoxesMaxValue);
            hatchAttrNumericUpDown_OriginY.Minimum = ((-actReceiver.Environment.OnscreenValueBoxesMaxValue));
            hatchAttrNumericUpDown_OriginY.Maximum = (actReceiver.Environment.OnscreenValueBoxesMaxValue);
            hatchAttrNumericUpDown_OffsetX.Minimum = (0.0f);
            hatchAttrNumericUpDown_OffsetX.Maximum = (actReceiver.Environment.OnscreenValueBoxesMaxValue);
            hatchAttrNumericUpDown_OffsetY.Minimum = (0.0f);
            hatchAttrNumericUpDown_OffsetY.Maximum = (actReceiver.Environment.OnscreenValueBoxesMaxValue);
            hatchAttrNumericUpDown_OutsideOffset.Minimum = (0.0f);
            hatchAttrNumericUpDown_OutsideOffset.Maximum = (actReceiver.Environment.OnscreenValueBoxesMaxValue);
            hatchAttrNumericUpDown_OutsideCount.Minimum = (0.0f);
            hatchAttrNumericUpDown_OutsideCount.Maximum = (50000.0f);
            hatchAttrNumericUpDown_InsideOffset.Minimum = (0.0f);
            hatchAttrNumericUpDown_InsideOffset.Maximum = (actReceiver.Environment.OnscreenValueBoxesMaxValue);
            hatchAttrNumericUpDown_InsideCount.Minimum = (0.0f);
            hatchAttrNumericUpDown_InsideCount.Maximum = (50000.0f);
            hatchAttrNumericUpDown1.Minimum = (0.0f);
            hatchAttrNumericUpDown1.Maximum = (actReceiver.Environment.OnscreenValueBoxesMaxValue);
        }

        /// <summary>
        /// Builds the controls and wires the tree's BeforeSelect and AfterSelect and the button
        /// handlers. OK and Cancel get the DialogResult values OK and Cancel. OK is the
        /// AcceptButton and Cancel is the CancelButton, so the Enter and Esc keys run the same
        /// handlers as clicking.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(HatchInsertingDialog));
            this.splitter1 = new System.Windows.Forms.Splitter();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.panel_Buttons = new System.Windows.Forms.Panel();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.buttonOk = new System.Windows.Forms.Button();
            this.groupBox_HatchList = new System.Windows.Forms.GroupBox();
            this.treeView_HatchTable = new System.Windows.Forms.TreeView();
            this.groupBox_Attribute = new System.Windows.Forms.GroupBox();
            this.panel_LineAttribute = new System.Windows.Forms.Panel();
            this.groupBox_Separator = new System.Windows.Forms.GroupBox();
            this.hatchAttrNumericUpDown_OffsetX = new NumericTextBox();
            this.label_OffsetY = new System.Windows.Forms.Label();
            this.label_Relative = new System.Windows.Forms.Label();
            this.cmbHatchCornerStyle = new System.Windows.Forms.ComboBox();
            this.label_CornerStyle = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_OffsetY = new NumericTextBox();
            this.checkBox_Relative = new System.Windows.Forms.CheckBox();
            this.cmbHatchStyle = new System.Windows.Forms.ComboBox();
            this.cmbBorderGapDirection = new System.Windows.Forms.ComboBox();
            this.label_OffsetX = new System.Windows.Forms.Label();
            this.label_HatchStyle = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_OriginY = new NumericTextBox();
            this.label_OriginX = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_OriginX = new NumericTextBox();
            this.label_Angle = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_Angle = new NumericTextBox();
            this.label_BorderGap = new System.Windows.Forms.Label();
            this.label_Spacing = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_Spacing = new NumericTextBox();
            this.label_OriginY = new System.Windows.Forms.Label();
            this.panel_OffsetInOutAttribute = new System.Windows.Forms.Panel();
            this.comboBox_HatchCornerStyle = new System.Windows.Forms.ComboBox();
            this.label_OffsetInOutCornerStyle = new System.Windows.Forms.Label();
            this.label_InsideCount = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_InsideCount = new NumericTextBox();
            this.label_InsideOffset = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_InsideOffset = new NumericTextBox();
            this.label_OutsideCount = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_OutsideCount = new NumericTextBox();
            this.label_OutsideOffset = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_OutsideOffset = new NumericTextBox();
            this.panel_Helix = new System.Windows.Forms.Panel();
            this.comboBox_HelixCornerStyle = new System.Windows.Forms.ComboBox();
            this.label_HelixCornerStyle = new System.Windows.Forms.Label();
            this.comboBox_Helix = new System.Windows.Forms.ComboBox();
            this.label_HelixStyle = new System.Windows.Forms.Label();
            this.label_HelixSpacing = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown1 = new NumericTextBox();
            this.panel_OffsetAttribute = new System.Windows.Forms.Panel();
            this.comboBoxOffsetCornerStyle = new System.Windows.Forms.ComboBox();
            this.label_OffsetCornerStyle = new System.Windows.Forms.Label();
            this.cmbBoxOffsetStyle = new System.Windows.Forms.ComboBox();
            this.label_OffsetStyle = new System.Windows.Forms.Label();
            this.label_Distance = new System.Windows.Forms.Label();
            this.hatchAttrNumericUpDown_Distance = new NumericTextBox();
            this.toolStrip_HatchChooser = new System.Windows.Forms.ToolStrip();
            this.toolStripButton_Line = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Offset = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_OffsetInOut = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Helix = new System.Windows.Forms.ToolStripButton();
            this.toolStripButton_Delete = new System.Windows.Forms.ToolStripButton();
            this.panel_Buttons.SuspendLayout();
            this.groupBox_HatchList.SuspendLayout();
            this.groupBox_Attribute.SuspendLayout();
            this.panel_LineAttribute.SuspendLayout();
            this.panel_OffsetInOutAttribute.SuspendLayout();
            this.panel_Helix.SuspendLayout();
            this.panel_OffsetAttribute.SuspendLayout();
            this.toolStrip_HatchChooser.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitter1
            // 
            this.splitter1.Location = new System.Drawing.Point(104, 25);
            this.splitter1.Name = "splitter1";
            this.splitter1.Size = new System.Drawing.Size(3, 306);
            this.splitter1.TabIndex = 11;
            this.splitter1.TabStop = false;
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "Line");
            this.imageList1.Images.SetKeyName(1, "Offset");
            this.imageList1.Images.SetKeyName(2, "OffsetInOut");
            this.imageList1.Images.SetKeyName(3, "Helix");
            // 
            // panel_Buttons
            // 
            this.panel_Buttons.Controls.Add(this.buttonCancel);
            this.panel_Buttons.Controls.Add(this.buttonOk);
            this.panel_Buttons.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel_Buttons.Location = new System.Drawing.Point(104, 331);
            this.panel_Buttons.Name = "panel_Buttons";
            this.panel_Buttons.Size = new System.Drawing.Size(254, 35);
            this.panel_Buttons.TabIndex = 8;
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(176, 7);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // buttonOk
            // 
            this.buttonOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOk.Location = new System.Drawing.Point(97, 7);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // groupBox_HatchList
            // 
            this.groupBox_HatchList.Controls.Add(this.treeView_HatchTable);
            this.groupBox_HatchList.Dock = System.Windows.Forms.DockStyle.Left;
            this.groupBox_HatchList.Location = new System.Drawing.Point(0, 25);
            this.groupBox_HatchList.Name = "groupBox_HatchList";
            this.groupBox_HatchList.Size = new System.Drawing.Size(104, 341);
            this.groupBox_HatchList.TabIndex = 10;
            this.groupBox_HatchList.TabStop = false;
            this.groupBox_HatchList.Text = "Patterns";
            // 
            // treeView_HatchTable
            // 
            this.treeView_HatchTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.treeView_HatchTable.FullRowSelect = true;
            this.treeView_HatchTable.HideSelection = false;
            this.treeView_HatchTable.Location = new System.Drawing.Point(3, 16);
            this.treeView_HatchTable.Name = "treeView_HatchTable";
            this.treeView_HatchTable.ShowLines = false;
            this.treeView_HatchTable.ShowPlusMinus = false;
            this.treeView_HatchTable.ShowRootLines = false;
            this.treeView_HatchTable.Size = new System.Drawing.Size(98, 322);
            this.treeView_HatchTable.TabIndex = 0;
            this.treeView_HatchTable.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_HatchTable_AfterSelect);
            this.treeView_HatchTable.BeforeSelect += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_HatchTable_BeforeSelect);
            // 
            // groupBox_Attribute
            // 
            this.groupBox_Attribute.Controls.Add(this.panel_LineAttribute);
            this.groupBox_Attribute.Controls.Add(this.panel_OffsetInOutAttribute);
            this.groupBox_Attribute.Controls.Add(this.panel_Helix);
            this.groupBox_Attribute.Controls.Add(this.panel_OffsetAttribute);
            this.groupBox_Attribute.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox_Attribute.Location = new System.Drawing.Point(107, 25);
            this.groupBox_Attribute.Name = "groupBox_Attribute";
            this.groupBox_Attribute.Size = new System.Drawing.Size(251, 306);
            this.groupBox_Attribute.TabIndex = 13;
            this.groupBox_Attribute.TabStop = false;
            this.groupBox_Attribute.Text = "Attributes";
            // 
            // panel_LineAttribute
            // 
            this.panel_LineAttribute.Controls.Add(this.groupBox_Separator);
            this.panel_LineAttribute.Controls.Add(this.hatchAttrNumericUpDown_OffsetX);
            this.panel_LineAttribute.Controls.Add(this.label_OffsetY);
            this.panel_LineAttribute.Controls.Add(this.label_Relative);
            this.panel_LineAttribute.Controls.Add(this.cmbHatchCornerStyle);
            this.panel_LineAttribute.Controls.Add(this.label_CornerStyle);
            this.panel_LineAttribute.Controls.Add(this.hatchAttrNumericUpDown_OffsetY);
            this.panel_LineAttribute.Controls.Add(this.checkBox_Relative);
            this.panel_LineAttribute.Controls.Add(this.cmbHatchStyle);
            this.panel_LineAttribute.Controls.Add(this.cmbBorderGapDirection);
            this.panel_LineAttribute.Controls.Add(this.label_OffsetX);
            this.panel_LineAttribute.Controls.Add(this.label_HatchStyle);
            this.panel_LineAttribute.Controls.Add(this.hatchAttrNumericUpDown_OriginY);
            this.panel_LineAttribute.Controls.Add(this.label_OriginX);
            this.panel_LineAttribute.Controls.Add(this.hatchAttrNumericUpDown_OriginX);
            this.panel_LineAttribute.Controls.Add(this.label_Angle);
            this.panel_LineAttribute.Controls.Add(this.hatchAttrNumericUpDown_Angle);
            this.panel_LineAttribute.Controls.Add(this.label_BorderGap);
            this.panel_LineAttribute.Controls.Add(this.label_Spacing);
            this.panel_LineAttribute.Controls.Add(this.hatchAttrNumericUpDown_Spacing);
            this.panel_LineAttribute.Controls.Add(this.label_OriginY);
            this.panel_LineAttribute.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_LineAttribute.Location = new System.Drawing.Point(3, 16);
            this.panel_LineAttribute.Name = "panel_LineAttribute";
            this.panel_LineAttribute.Size = new System.Drawing.Size(245, 287);
            this.panel_LineAttribute.TabIndex = 0;
            this.panel_LineAttribute.Visible = false;
            // 
            // groupBox_Separator
            // 
            this.groupBox_Separator.Location = new System.Drawing.Point(10, 152);
            this.groupBox_Separator.Name = "groupBox_Separator";
            this.groupBox_Separator.Size = new System.Drawing.Size(225, 8);
            this.groupBox_Separator.TabIndex = 25;
            this.groupBox_Separator.TabStop = false;
            // 
            // hatchAttrNumericUpDown_OffsetX
            // 
            this.hatchAttrNumericUpDown_OffsetX.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown_OffsetX.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_OffsetX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_OffsetX.Location = new System.Drawing.Point(177, 10);
            this.hatchAttrNumericUpDown_OffsetX.Maximum = 10000F;
            this.hatchAttrNumericUpDown_OffsetX.MaxLength = 8;
            this.hatchAttrNumericUpDown_OffsetX.Minimum = 0F;
            this.hatchAttrNumericUpDown_OffsetX.Name = "hatchAttrNumericUpDown_OffsetX";
            this.hatchAttrNumericUpDown_OffsetX.NegativeNotAllowed = true;
            this.hatchAttrNumericUpDown_OffsetX.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_OffsetX.TabIndex = 24;
            this.hatchAttrNumericUpDown_OffsetX.Text = "0.1";
            this.hatchAttrNumericUpDown_OffsetX.Value = 0.1F;
            this.hatchAttrNumericUpDown_OffsetX.ValueFormat = "0.000";
            this.hatchAttrNumericUpDown_OffsetX.WordWrap = false;
            // 
            // label_OffsetY
            // 
            this.label_OffsetY.Location = new System.Drawing.Point(19, 176);
            this.label_OffsetY.Name = "label_OffsetY";
            this.label_OffsetY.Size = new System.Drawing.Size(112, 16);
            this.label_OffsetY.TabIndex = 23;
            this.label_OffsetY.Text = "Offset Y";
            // 
            // label_Relative
            // 
            this.label_Relative.Location = new System.Drawing.Point(19, 260);
            this.label_Relative.Name = "label_Relative";
            this.label_Relative.Size = new System.Drawing.Size(112, 16);
            this.label_Relative.TabIndex = 22;
            this.label_Relative.Text = "Relative";
            // 
            // cmbHatchCornerStyle
            // 
            this.cmbHatchCornerStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHatchCornerStyle.Items.AddRange(new object[] {
            "Miter",
            "Round"});
            this.cmbHatchCornerStyle.Location = new System.Drawing.Point(133, 229);
            this.cmbHatchCornerStyle.Name = "cmbHatchCornerStyle";
            this.cmbHatchCornerStyle.Size = new System.Drawing.Size(92, 21);
            this.cmbHatchCornerStyle.TabIndex = 21;
            // 
            // label_CornerStyle
            // 
            this.label_CornerStyle.Location = new System.Drawing.Point(19, 232);
            this.label_CornerStyle.Name = "label_CornerStyle";
            this.label_CornerStyle.Size = new System.Drawing.Size(85, 16);
            this.label_CornerStyle.TabIndex = 20;
            this.label_CornerStyle.Text = "Corner style";
            // 
            // hatchAttrNumericUpDown_OffsetY
            // 
            this.hatchAttrNumericUpDown_OffsetY.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown_OffsetY.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_OffsetY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_OffsetY.Location = new System.Drawing.Point(177, 174);
            this.hatchAttrNumericUpDown_OffsetY.Maximum = 10000F;
            this.hatchAttrNumericUpDown_OffsetY.MaxLength = 8;
            this.hatchAttrNumericUpDown_OffsetY.Minimum = 0F;
            this.hatchAttrNumericUpDown_OffsetY.Name = "hatchAttrNumericUpDown_OffsetY";
            this.hatchAttrNumericUpDown_OffsetY.NegativeNotAllowed = true;
            this.hatchAttrNumericUpDown_OffsetY.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_OffsetY.TabIndex = 19;
            this.hatchAttrNumericUpDown_OffsetY.Text = "0";
            this.hatchAttrNumericUpDown_OffsetY.Value = 0F;
            this.hatchAttrNumericUpDown_OffsetY.ValueFormat = "0.000";
            this.hatchAttrNumericUpDown_OffsetY.WordWrap = false;
            // 
            // checkBox_Relative
            // 
            this.checkBox_Relative.Location = new System.Drawing.Point(209, 257);
            this.checkBox_Relative.Name = "checkBox_Relative";
            this.checkBox_Relative.Size = new System.Drawing.Size(16, 20);
            this.checkBox_Relative.TabIndex = 18;
            // 
            // cmbHatchStyle
            // 
            this.cmbHatchStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbHatchStyle.Location = new System.Drawing.Point(93, 65);
            this.cmbHatchStyle.Name = "cmbHatchStyle";
            this.cmbHatchStyle.Size = new System.Drawing.Size(132, 21);
            this.cmbHatchStyle.TabIndex = 17;
            // 
            // cmbBorderGapDirection
            // 
            this.cmbBorderGapDirection.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBorderGapDirection.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cmbBorderGapDirection.Items.AddRange(new object[] {
            "None",
            "Gap"});
            this.cmbBorderGapDirection.Location = new System.Drawing.Point(133, 201);
            this.cmbBorderGapDirection.Name = "cmbBorderGapDirection";
            this.cmbBorderGapDirection.Size = new System.Drawing.Size(92, 21);
            this.cmbBorderGapDirection.TabIndex = 16;
            // 
            // label_OffsetX
            // 
            this.label_OffsetX.Location = new System.Drawing.Point(19, 12);
            this.label_OffsetX.Name = "label_OffsetX";
            this.label_OffsetX.Size = new System.Drawing.Size(112, 16);
            this.label_OffsetX.TabIndex = 15;
            this.label_OffsetX.Text = "Offset X";
            // 
            // label_HatchStyle
            // 
            this.label_HatchStyle.Location = new System.Drawing.Point(19, 68);
            this.label_HatchStyle.Name = "label_HatchStyle";
            this.label_HatchStyle.Size = new System.Drawing.Size(85, 16);
            this.label_HatchStyle.TabIndex = 13;
            this.label_HatchStyle.Text = "Style";
            // 
            // hatchAttrNumericUpDown_OriginY
            // 
            this.hatchAttrNumericUpDown_OriginY.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown_OriginY.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_OriginY.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_OriginY.Location = new System.Drawing.Point(177, 122);
            this.hatchAttrNumericUpDown_OriginY.Maximum = 10000F;
            this.hatchAttrNumericUpDown_OriginY.MaxLength = 8;
            this.hatchAttrNumericUpDown_OriginY.Minimum = -10000F;
            this.hatchAttrNumericUpDown_OriginY.Name = "hatchAttrNumericUpDown_OriginY";
            this.hatchAttrNumericUpDown_OriginY.NegativeNotAllowed = false;
            this.hatchAttrNumericUpDown_OriginY.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_OriginY.TabIndex = 10;
            this.hatchAttrNumericUpDown_OriginY.Text = "0";
            this.hatchAttrNumericUpDown_OriginY.Value = 0F;
            this.hatchAttrNumericUpDown_OriginY.ValueFormat = "0.00";
            this.hatchAttrNumericUpDown_OriginY.WordWrap = false;
            // 
            // label_OriginX
            // 
            this.label_OriginX.Location = new System.Drawing.Point(19, 96);
            this.label_OriginX.Name = "label_OriginX";
            this.label_OriginX.Size = new System.Drawing.Size(112, 16);
            this.label_OriginX.TabIndex = 9;
            this.label_OriginX.Text = "Origin X";
            // 
            // hatchAttrNumericUpDown_OriginX
            // 
            this.hatchAttrNumericUpDown_OriginX.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown_OriginX.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_OriginX.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_OriginX.Location = new System.Drawing.Point(177, 94);
            this.hatchAttrNumericUpDown_OriginX.Maximum = 10000F;
            this.hatchAttrNumericUpDown_OriginX.MaxLength = 8;
            this.hatchAttrNumericUpDown_OriginX.Minimum = -10000F;
            this.hatchAttrNumericUpDown_OriginX.Name = "hatchAttrNumericUpDown_OriginX";
            this.hatchAttrNumericUpDown_OriginX.NegativeNotAllowed = false;
            this.hatchAttrNumericUpDown_OriginX.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_OriginX.TabIndex = 8;
            this.hatchAttrNumericUpDown_OriginX.Text = "0";
            this.hatchAttrNumericUpDown_OriginX.Value = 0F;
            this.hatchAttrNumericUpDown_OriginX.ValueFormat = "0.00";
            this.hatchAttrNumericUpDown_OriginX.WordWrap = false;
            // 
            // label_Angle
            // 
            this.label_Angle.Location = new System.Drawing.Point(19, 40);
            this.label_Angle.Name = "label_Angle";
            this.label_Angle.Size = new System.Drawing.Size(112, 16);
            this.label_Angle.TabIndex = 7;
            this.label_Angle.Text = "Angle";
            // 
            // hatchAttrNumericUpDown_Angle
            // 
            this.hatchAttrNumericUpDown_Angle.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown_Angle.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_Angle.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_Angle.Location = new System.Drawing.Point(177, 38);
            this.hatchAttrNumericUpDown_Angle.Maximum = 1000F;
            this.hatchAttrNumericUpDown_Angle.MaxLength = 8;
            this.hatchAttrNumericUpDown_Angle.Minimum = -1000F;
            this.hatchAttrNumericUpDown_Angle.Name = "hatchAttrNumericUpDown_Angle";
            this.hatchAttrNumericUpDown_Angle.NegativeNotAllowed = false;
            this.hatchAttrNumericUpDown_Angle.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_Angle.TabIndex = 6;
            this.hatchAttrNumericUpDown_Angle.Text = "0";
            this.hatchAttrNumericUpDown_Angle.Value = 0F;
            this.hatchAttrNumericUpDown_Angle.ValueFormat = "0.00";
            this.hatchAttrNumericUpDown_Angle.WordWrap = false;
            // 
            // label_BorderGap
            // 
            this.label_BorderGap.Location = new System.Drawing.Point(19, 204);
            this.label_BorderGap.Name = "label_BorderGap";
            this.label_BorderGap.Size = new System.Drawing.Size(112, 16);
            this.label_BorderGap.TabIndex = 3;
            this.label_BorderGap.Text = "Border gap";
            // 
            // label_Spacing
            // 
            this.label_Spacing.Location = new System.Drawing.Point(12, -24);
            this.label_Spacing.Name = "label_Spacing";
            this.label_Spacing.Size = new System.Drawing.Size(112, 23);
            this.label_Spacing.TabIndex = 1;
            this.label_Spacing.Text = "Offset Y";
            this.label_Spacing.Visible = false;
            // 
            // hatchAttrNumericUpDown_Spacing
            // 
            this.hatchAttrNumericUpDown_Spacing.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown_Spacing.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_Spacing.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_Spacing.Location = new System.Drawing.Point(192, -28);
            this.hatchAttrNumericUpDown_Spacing.Maximum = 3.402823E+38F;
            this.hatchAttrNumericUpDown_Spacing.MaxLength = 8;
            this.hatchAttrNumericUpDown_Spacing.Minimum = -3.402823E+38F;
            this.hatchAttrNumericUpDown_Spacing.Name = "hatchAttrNumericUpDown_Spacing";
            this.hatchAttrNumericUpDown_Spacing.NegativeNotAllowed = false;
            this.hatchAttrNumericUpDown_Spacing.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_Spacing.TabIndex = 0;
            this.hatchAttrNumericUpDown_Spacing.Text = "0";
            this.hatchAttrNumericUpDown_Spacing.Value = 0F;
            this.hatchAttrNumericUpDown_Spacing.ValueFormat = "0.0";
            this.hatchAttrNumericUpDown_Spacing.Visible = false;
            this.hatchAttrNumericUpDown_Spacing.WordWrap = false;
            // 
            // label_OriginY
            // 
            this.label_OriginY.Location = new System.Drawing.Point(19, 124);
            this.label_OriginY.Name = "label_OriginY";
            this.label_OriginY.Size = new System.Drawing.Size(112, 16);
            this.label_OriginY.TabIndex = 11;
            this.label_OriginY.Text = "Origin Y";
            // 
            // panel_OffsetInOutAttribute
            // 
            this.panel_OffsetInOutAttribute.Controls.Add(this.comboBox_HatchCornerStyle);
            this.panel_OffsetInOutAttribute.Controls.Add(this.label_OffsetInOutCornerStyle);
            this.panel_OffsetInOutAttribute.Controls.Add(this.label_InsideCount);
            this.panel_OffsetInOutAttribute.Controls.Add(this.hatchAttrNumericUpDown_InsideCount);
            this.panel_OffsetInOutAttribute.Controls.Add(this.label_InsideOffset);
            this.panel_OffsetInOutAttribute.Controls.Add(this.hatchAttrNumericUpDown_InsideOffset);
            this.panel_OffsetInOutAttribute.Controls.Add(this.label_OutsideCount);
            this.panel_OffsetInOutAttribute.Controls.Add(this.hatchAttrNumericUpDown_OutsideCount);
            this.panel_OffsetInOutAttribute.Controls.Add(this.label_OutsideOffset);
            this.panel_OffsetInOutAttribute.Controls.Add(this.hatchAttrNumericUpDown_OutsideOffset);
            this.panel_OffsetInOutAttribute.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_OffsetInOutAttribute.Location = new System.Drawing.Point(3, 16);
            this.panel_OffsetInOutAttribute.Name = "panel_OffsetInOutAttribute";
            this.panel_OffsetInOutAttribute.Size = new System.Drawing.Size(245, 287);
            this.panel_OffsetInOutAttribute.TabIndex = 2;
            this.panel_OffsetInOutAttribute.Visible = false;
            // 
            // comboBox_HatchCornerStyle
            // 
            this.comboBox_HatchCornerStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_HatchCornerStyle.Items.AddRange(new object[] {
            "Miter",
            "Round"});
            this.comboBox_HatchCornerStyle.Location = new System.Drawing.Point(133, 121);
            this.comboBox_HatchCornerStyle.Name = "comboBox_HatchCornerStyle";
            this.comboBox_HatchCornerStyle.Size = new System.Drawing.Size(92, 21);
            this.comboBox_HatchCornerStyle.TabIndex = 29;
            // 
            // label_OffsetInOutCornerStyle
            // 
            this.label_OffsetInOutCornerStyle.Location = new System.Drawing.Point(19, 124);
            this.label_OffsetInOutCornerStyle.Name = "label_OffsetInOutCornerStyle";
            this.label_OffsetInOutCornerStyle.Size = new System.Drawing.Size(85, 16);
            this.label_OffsetInOutCornerStyle.TabIndex = 28;
            this.label_OffsetInOutCornerStyle.Text = "Corner style";
            // 
            // label_InsideCount
            // 
            this.label_InsideCount.Location = new System.Drawing.Point(19, 96);
            this.label_InsideCount.Name = "label_InsideCount";
            this.label_InsideCount.Size = new System.Drawing.Size(123, 16);
            this.label_InsideCount.TabIndex = 27;
            this.label_InsideCount.Text = "Inside count";
            // 
            // hatchAttrNumericUpDown_InsideCount
            // 
            this.hatchAttrNumericUpDown_InsideCount.AllowIntegersOnly = true;
            this.hatchAttrNumericUpDown_InsideCount.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_InsideCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_InsideCount.Location = new System.Drawing.Point(177, 94);
            this.hatchAttrNumericUpDown_InsideCount.Maximum = 3.402823E+38F;
            this.hatchAttrNumericUpDown_InsideCount.MaxLength = 8;
            this.hatchAttrNumericUpDown_InsideCount.Minimum = -3.402823E+38F;
            this.hatchAttrNumericUpDown_InsideCount.Name = "hatchAttrNumericUpDown_InsideCount";
            this.hatchAttrNumericUpDown_InsideCount.NegativeNotAllowed = true;
            this.hatchAttrNumericUpDown_InsideCount.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_InsideCount.TabIndex = 26;
            this.hatchAttrNumericUpDown_InsideCount.Text = "0";
            this.hatchAttrNumericUpDown_InsideCount.Value = 0F;
            this.hatchAttrNumericUpDown_InsideCount.ValueFormat = "0";
            this.hatchAttrNumericUpDown_InsideCount.WordWrap = false;
            // 
            // label_InsideOffset
            // 
            this.label_InsideOffset.Location = new System.Drawing.Point(19, 68);
            this.label_InsideOffset.Name = "label_InsideOffset";
            this.label_InsideOffset.Size = new System.Drawing.Size(112, 16);
            this.label_InsideOffset.TabIndex = 25;
            this.label_InsideOffset.Text = "Inside offset";
            // 
            // hatchAttrNumericUpDown_InsideOffset
            // 
            this.hatchAttrNumericUpDown_InsideOffset.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown_InsideOffset.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_InsideOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_InsideOffset.Location = new System.Drawing.Point(177, 66);
            this.hatchAttrNumericUpDown_InsideOffset.Maximum = 3.402823E+38F;
            this.hatchAttrNumericUpDown_InsideOffset.MaxLength = 8;
            this.hatchAttrNumericUpDown_InsideOffset.Minimum = -3.402823E+38F;
            this.hatchAttrNumericUpDown_InsideOffset.Name = "hatchAttrNumericUpDown_InsideOffset";
            this.hatchAttrNumericUpDown_InsideOffset.NegativeNotAllowed = true;
            this.hatchAttrNumericUpDown_InsideOffset.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_InsideOffset.TabIndex = 24;
            this.hatchAttrNumericUpDown_InsideOffset.Text = "0.01";
            this.hatchAttrNumericUpDown_InsideOffset.Value = 0.01F;
            this.hatchAttrNumericUpDown_InsideOffset.ValueFormat = "0.000";
            this.hatchAttrNumericUpDown_InsideOffset.WordWrap = false;
            // 
            // label_OutsideCount
            // 
            this.label_OutsideCount.Location = new System.Drawing.Point(19, 40);
            this.label_OutsideCount.Name = "label_OutsideCount";
            this.label_OutsideCount.Size = new System.Drawing.Size(112, 16);
            this.label_OutsideCount.TabIndex = 23;
            this.label_OutsideCount.Text = "Outside count";
            // 
            // hatchAttrNumericUpDown_OutsideCount
            // 
            this.hatchAttrNumericUpDown_OutsideCount.AllowIntegersOnly = true;
            this.hatchAttrNumericUpDown_OutsideCount.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_OutsideCount.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_OutsideCount.Location = new System.Drawing.Point(177, 38);
            this.hatchAttrNumericUpDown_OutsideCount.Maximum = 3.402823E+38F;
            this.hatchAttrNumericUpDown_OutsideCount.MaxLength = 8;
            this.hatchAttrNumericUpDown_OutsideCount.Minimum = -3.402823E+38F;
            this.hatchAttrNumericUpDown_OutsideCount.Name = "hatchAttrNumericUpDown_OutsideCount";
            this.hatchAttrNumericUpDown_OutsideCount.NegativeNotAllowed = true;
            this.hatchAttrNumericUpDown_OutsideCount.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_OutsideCount.TabIndex = 22;
            this.hatchAttrNumericUpDown_OutsideCount.Text = "0";
            this.hatchAttrNumericUpDown_OutsideCount.Value = 0F;
            this.hatchAttrNumericUpDown_OutsideCount.ValueFormat = "0";
            this.hatchAttrNumericUpDown_OutsideCount.WordWrap = false;
            // 
            // label_OutsideOffset
            // 
            this.label_OutsideOffset.Location = new System.Drawing.Point(19, 12);
            this.label_OutsideOffset.Name = "label_OutsideOffset";
            this.label_OutsideOffset.Size = new System.Drawing.Size(112, 16);
            this.label_OutsideOffset.TabIndex = 20;
            this.label_OutsideOffset.Text = "Outside offset";
            // 
            // hatchAttrNumericUpDown_OutsideOffset
            // 
            this.hatchAttrNumericUpDown_OutsideOffset.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown_OutsideOffset.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_OutsideOffset.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_OutsideOffset.Location = new System.Drawing.Point(177, 10);
            this.hatchAttrNumericUpDown_OutsideOffset.Maximum = 3.402823E+38F;
            this.hatchAttrNumericUpDown_OutsideOffset.MaxLength = 8;
            this.hatchAttrNumericUpDown_OutsideOffset.Minimum = -3.402823E+38F;
            this.hatchAttrNumericUpDown_OutsideOffset.Name = "hatchAttrNumericUpDown_OutsideOffset";
            this.hatchAttrNumericUpDown_OutsideOffset.NegativeNotAllowed = true;
            this.hatchAttrNumericUpDown_OutsideOffset.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_OutsideOffset.TabIndex = 19;
            this.hatchAttrNumericUpDown_OutsideOffset.Text = "0.01";
            this.hatchAttrNumericUpDown_OutsideOffset.Value = 0.01F;
            this.hatchAttrNumericUpDown_OutsideOffset.ValueFormat = "0.000";
            this.hatchAttrNumericUpDown_OutsideOffset.WordWrap = false;
            // 
            // panel_Helix
            // 
            this.panel_Helix.Controls.Add(this.comboBox_HelixCornerStyle);
            this.panel_Helix.Controls.Add(this.label_HelixCornerStyle);
            this.panel_Helix.Controls.Add(this.comboBox_Helix);
            this.panel_Helix.Controls.Add(this.label_HelixStyle);
            this.panel_Helix.Controls.Add(this.label_HelixSpacing);
            this.panel_Helix.Controls.Add(this.hatchAttrNumericUpDown1);
            this.panel_Helix.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_Helix.Location = new System.Drawing.Point(3, 16);
            this.panel_Helix.Name = "panel_Helix";
            this.panel_Helix.Size = new System.Drawing.Size(245, 287);
            this.panel_Helix.TabIndex = 32;
            this.panel_Helix.Visible = false;
            // 
            // comboBox_HelixCornerStyle
            // 
            this.comboBox_HelixCornerStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_HelixCornerStyle.Items.AddRange(new object[] {
            "Miter",
            "Round"});
            this.comboBox_HelixCornerStyle.Location = new System.Drawing.Point(110, 65);
            this.comboBox_HelixCornerStyle.Name = "comboBox_HelixCornerStyle";
            this.comboBox_HelixCornerStyle.Size = new System.Drawing.Size(115, 21);
            this.comboBox_HelixCornerStyle.TabIndex = 31;
            // 
            // label_HelixCornerStyle
            // 
            this.label_HelixCornerStyle.Location = new System.Drawing.Point(19, 68);
            this.label_HelixCornerStyle.Name = "label_HelixCornerStyle";
            this.label_HelixCornerStyle.Size = new System.Drawing.Size(85, 16);
            this.label_HelixCornerStyle.TabIndex = 30;
            this.label_HelixCornerStyle.Text = "Corner style";
            // 
            // comboBox_Helix
            // 
            this.comboBox_Helix.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox_Helix.DropDownWidth = 115;
            this.comboBox_Helix.Items.AddRange(new object[] {
            "Horizontal",
            "Vertical"});
            this.comboBox_Helix.Location = new System.Drawing.Point(110, 37);
            this.comboBox_Helix.Name = "comboBox_Helix";
            this.comboBox_Helix.Size = new System.Drawing.Size(115, 21);
            this.comboBox_Helix.TabIndex = 13;
            // 
            // label_HelixStyle
            // 
            this.label_HelixStyle.Location = new System.Drawing.Point(19, 40);
            this.label_HelixStyle.Name = "label_HelixStyle";
            this.label_HelixStyle.Size = new System.Drawing.Size(100, 23);
            this.label_HelixStyle.TabIndex = 12;
            this.label_HelixStyle.Text = "Helix style";
            // 
            // label_HelixSpacing
            // 
            this.label_HelixSpacing.Location = new System.Drawing.Point(19, 12);
            this.label_HelixSpacing.Name = "label_HelixSpacing";
            this.label_HelixSpacing.Size = new System.Drawing.Size(112, 16);
            this.label_HelixSpacing.TabIndex = 9;
            this.label_HelixSpacing.Text = "Spacing";
            // 
            // hatchAttrNumericUpDown1
            // 
            this.hatchAttrNumericUpDown1.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown1.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown1.Location = new System.Drawing.Point(177, 10);
            this.hatchAttrNumericUpDown1.Maximum = 10000F;
            this.hatchAttrNumericUpDown1.MaxLength = 8;
            this.hatchAttrNumericUpDown1.Minimum = 0F;
            this.hatchAttrNumericUpDown1.Name = "hatchAttrNumericUpDown1";
            this.hatchAttrNumericUpDown1.NegativeNotAllowed = true;
            this.hatchAttrNumericUpDown1.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown1.TabIndex = 1;
            this.hatchAttrNumericUpDown1.Text = "0.01";
            this.hatchAttrNumericUpDown1.Value = 0.01F;
            this.hatchAttrNumericUpDown1.ValueFormat = "0.000";
            this.hatchAttrNumericUpDown1.WordWrap = false;
            // 
            // panel_OffsetAttribute
            // 
            this.panel_OffsetAttribute.Controls.Add(this.comboBoxOffsetCornerStyle);
            this.panel_OffsetAttribute.Controls.Add(this.label_OffsetCornerStyle);
            this.panel_OffsetAttribute.Controls.Add(this.cmbBoxOffsetStyle);
            this.panel_OffsetAttribute.Controls.Add(this.label_OffsetStyle);
            this.panel_OffsetAttribute.Controls.Add(this.label_Distance);
            this.panel_OffsetAttribute.Controls.Add(this.hatchAttrNumericUpDown_Distance);
            this.panel_OffsetAttribute.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel_OffsetAttribute.Location = new System.Drawing.Point(3, 16);
            this.panel_OffsetAttribute.Name = "panel_OffsetAttribute";
            this.panel_OffsetAttribute.Size = new System.Drawing.Size(245, 287);
            this.panel_OffsetAttribute.TabIndex = 1;
            this.panel_OffsetAttribute.Visible = false;
            // 
            // comboBoxOffsetCornerStyle
            // 
            this.comboBoxOffsetCornerStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxOffsetCornerStyle.Items.AddRange(new object[] {
            "Miter",
            "Round"});
            this.comboBoxOffsetCornerStyle.Location = new System.Drawing.Point(110, 65);
            this.comboBoxOffsetCornerStyle.Name = "comboBoxOffsetCornerStyle";
            this.comboBoxOffsetCornerStyle.Size = new System.Drawing.Size(115, 21);
            this.comboBoxOffsetCornerStyle.TabIndex = 31;
            // 
            // label_OffsetCornerStyle
            // 
            this.label_OffsetCornerStyle.Location = new System.Drawing.Point(19, 68);
            this.label_OffsetCornerStyle.Name = "label_OffsetCornerStyle";
            this.label_OffsetCornerStyle.Size = new System.Drawing.Size(85, 16);
            this.label_OffsetCornerStyle.TabIndex = 30;
            this.label_OffsetCornerStyle.Text = "Corner style";
            // 
            // cmbBoxOffsetStyle
            // 
            this.cmbBoxOffsetStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbBoxOffsetStyle.DropDownWidth = 115;
            this.cmbBoxOffsetStyle.Items.AddRange(new object[] {
            "Horizontal",
            "Vertical"});
            this.cmbBoxOffsetStyle.Location = new System.Drawing.Point(110, 37);
            this.cmbBoxOffsetStyle.Name = "cmbBoxOffsetStyle";
            this.cmbBoxOffsetStyle.Size = new System.Drawing.Size(115, 21);
            this.cmbBoxOffsetStyle.TabIndex = 13;
            this.cmbBoxOffsetStyle.SelectedIndexChanged += new System.EventHandler(this.cmbBoxOffsetStyle_SelectedIndexChanged);
            // 
            // label_OffsetStyle
            // 
            this.label_OffsetStyle.Location = new System.Drawing.Point(19, 40);
            this.label_OffsetStyle.Name = "label_OffsetStyle";
            this.label_OffsetStyle.Size = new System.Drawing.Size(100, 23);
            this.label_OffsetStyle.TabIndex = 12;
            this.label_OffsetStyle.Text = "Offset style";
            // 
            // label_Distance
            // 
            this.label_Distance.Location = new System.Drawing.Point(19, 12);
            this.label_Distance.Name = "label_Distance";
            this.label_Distance.Size = new System.Drawing.Size(112, 16);
            this.label_Distance.TabIndex = 9;
            this.label_Distance.Text = "Distance";
            // 
            // hatchAttrNumericUpDown_Distance
            // 
            this.hatchAttrNumericUpDown_Distance.AllowIntegersOnly = false;
            this.hatchAttrNumericUpDown_Distance.BackColor = System.Drawing.SystemColors.Window;
            this.hatchAttrNumericUpDown_Distance.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.hatchAttrNumericUpDown_Distance.Location = new System.Drawing.Point(177, 10);
            this.hatchAttrNumericUpDown_Distance.Maximum = 10000F;
            this.hatchAttrNumericUpDown_Distance.MaxLength = 8;
            this.hatchAttrNumericUpDown_Distance.Minimum = 0F;
            this.hatchAttrNumericUpDown_Distance.Name = "hatchAttrNumericUpDown_Distance";
            this.hatchAttrNumericUpDown_Distance.NegativeNotAllowed = true;
            this.hatchAttrNumericUpDown_Distance.Size = new System.Drawing.Size(48, 20);
            this.hatchAttrNumericUpDown_Distance.TabIndex = 1;
            this.hatchAttrNumericUpDown_Distance.Text = "0.01";
            this.hatchAttrNumericUpDown_Distance.Value = 0.01F;
            this.hatchAttrNumericUpDown_Distance.ValueFormat = "0.000";
            this.hatchAttrNumericUpDown_Distance.WordWrap = false;
            // 
            // toolStrip_HatchChooser
            // 
            this.toolStrip_HatchChooser.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButton_Line,
            this.toolStripButton_Offset,
            this.toolStripButton_OffsetInOut,
            this.toolStripButton_Helix,
            this.toolStripButton_Delete});
            this.toolStrip_HatchChooser.Location = new System.Drawing.Point(0, 0);
            this.toolStrip_HatchChooser.Name = "toolStrip_HatchChooser";
            this.toolStrip_HatchChooser.Size = new System.Drawing.Size(358, 25);
            this.toolStrip_HatchChooser.TabIndex = 1;
            this.toolStrip_HatchChooser.Text = "toolStrip_HatchChooser";
            // 
            // toolStripButton_Line
            // 
            this.toolStripButton_Line.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Line.Image = Properties.Resources.hatch;
            this.toolStripButton_Line.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Line.Name = "toolStripButton_Line";
            this.toolStripButton_Line.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton_Line.Text = "Line";
            this.toolStripButton_Line.Click += new System.EventHandler(this.toolStripButton_Line_Click);
            // 
            // toolStripButton_Offset
            // 
            this.toolStripButton_Offset.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Offset.Image = Properties.Resources.Offset_Hatch;
            this.toolStripButton_Offset.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Offset.Name = "toolStripButton_Offset";
            this.toolStripButton_Offset.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton_Offset.Text = "Offset";
            this.toolStripButton_Offset.Click += new System.EventHandler(this.toolStripButton_Offset_Click);
            // 
            // toolStripButton_OffsetInOut
            // 
            this.toolStripButton_OffsetInOut.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_OffsetInOut.Image = Properties.Resources.Offset_Hatch_in_n_out;
            this.toolStripButton_OffsetInOut.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_OffsetInOut.Name = "toolStripButton_OffsetInOut";
            this.toolStripButton_OffsetInOut.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton_OffsetInOut.Text = "Offset In/Out";
            this.toolStripButton_OffsetInOut.Click += new System.EventHandler(this.toolStripButton_OffsetInOut_Click);
            // 
            // toolStripButton_Helix
            // 
            this.toolStripButton_Helix.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Helix.Image = Properties.Resources.Hatch_Helix;
            this.toolStripButton_Helix.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Helix.Name = "toolStripButton_Helix";
            this.toolStripButton_Helix.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton_Helix.Text = "Helix";
            this.toolStripButton_Helix.Click += new System.EventHandler(this.toolStripButton_Helix_Click);
            // 
            // toolStripButton_Delete
            // 
            this.toolStripButton_Delete.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripButton_Delete.Image = Properties.Resources.delete;
            this.toolStripButton_Delete.ImageTransparentColor = System.Drawing.Color.Magenta;
            this.toolStripButton_Delete.Name = "toolStripButton_Delete";
            this.toolStripButton_Delete.Size = new System.Drawing.Size(23, 22);
            this.toolStripButton_Delete.Text = "Delete";
            this.toolStripButton_Delete.Click += new System.EventHandler(this.toolStripButton_Delete_Click);
            // 
            // HatchInsertingDialog
            // 
            this.AcceptButton = this.buttonOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(358, 366);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox_Attribute);
            this.Controls.Add(this.splitter1);
            this.Controls.Add(this.panel_Buttons);
            this.Controls.Add(this.groupBox_HatchList);
            this.Controls.Add(this.toolStrip_HatchChooser);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "HatchInsertingDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Hatch";
            this.panel_Buttons.ResumeLayout(false);
            this.groupBox_HatchList.ResumeLayout(false);
            this.groupBox_Attribute.ResumeLayout(false);
            this.panel_LineAttribute.ResumeLayout(false);
            this.panel_LineAttribute.PerformLayout();
            this.panel_OffsetInOutAttribute.ResumeLayout(false);
            this.panel_OffsetInOutAttribute.PerformLayout();
            this.panel_Helix.ResumeLayout(false);
            this.panel_Helix.PerformLayout();
            this.panel_OffsetAttribute.ResumeLayout(false);
            this.panel_OffsetAttribute.PerformLayout();
            this.toolStrip_HatchChooser.ResumeLayout(false);
            this.toolStrip_HatchChooser.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private void InitializeUIValue()
        {
            // Clearing first leaves only the names added below. ManagingControl selects by these
            // names, and CurrentHatchSolidParmeterBackup parses them.
            cmbHatchStyle.Items.Clear();
            // Items are HatchLineStyle names; the selected name is parsed back to the enum value,
            // since these members are not the first ones of the enum.
            cmbHatchStyle.Items.AddRange(new object[] { HatchLineStyle.Unidirectional.ToString(), HatchLineStyle.DoubleFill.ToString(), HatchLineStyle.Concrete.ToString(), HatchLineStyle.Footing.ToString(), HatchLineStyle.Setback.ToString(), HatchLineStyle.Steel.ToString() });
        }

        /// <summary>
        /// Disposes the container that owns imageList1, then the form's own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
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

        /// <summary>
        /// Must run before ShowForm, because it sets the input ranges and stores the receiver that
        /// ShowForm uses. It creates no patterns; that is left to LoadInitialPattern or the
        /// toolbar.
        /// </summary>
        public void Initialize(IList<HatchPattern> defaultHatchPatternList, IActionReceiver actReceiver)
        {
            ApplyDefaultRangeOfNumericUpDownCtrl(actReceiver);
            mActReceiver = actReceiver;
        }

        /// <summary>
        /// The receiver shows the dialog through its ShowDialog; the form does not show itself.
        /// </summary>
        public void ShowForm()
        {
            mActReceiver.ShowDialog(this);
        }

        /// <summary>
        /// Closes the dialog, whereas HideForm below only hides it.
        /// </summary>
        public void CloseForm()
        {
            this.Close();
        }

        public void HideForm()
        {
            this.Hide();
        }

        /// <summary>
        /// Raised by OK after the current pattern has been updated with the panel values.
        /// </summary>
        public event EventHandler ValuesEntered;

        /// <summary>
        /// Raised by Cancel after DialogResult has been set to Cancel.
        /// </summary>
        public event EventHandler Terminated;

        /// <summary>
        /// The accessors store nothing, so handlers added here are never called.
        /// </summary>
        public event EventHandler DialogClosed
        {
            add
            {
            }
            remove
            {
            }
        }

        #region Property
        /// <summary>
        /// Returns the live list, not a copy. Later adds and deletes in the dialog show up in any
        /// reference a caller keeps.
        /// </summary>
        public List<HatchPattern> PatternList
        {
            get { return mlHatchPattern; }
        }
        #endregion

        /// <summary>
        /// Starts the dialog with one pattern of the given style by calling the matching maker. Any
        /// other style adds nothing.
        /// </summary>
        public void LoadInitialPattern(HatchingStyle hatchStyle)
        {
            switch(hatchStyle)
            {
                case HatchingStyle.Line:
                    LineHatchPatternMaker();
                break;

                case HatchingStyle.Offset:

                    this.OffsetHatchPatternMaker();
                break;

                case HatchingStyle.OffsetInOut:

                    this.OffsetInOutHatchPatternMaker();
                break;

                case HatchingStyle.Helix:

                    this.HelixHatchPatternMaker();
                break;
            }
        }

        #region Properties

        /// <summary>
        /// Fixed value that identifies this dialog kind to code working through ICanvasDialog.
        /// </summary>
        public CanvasDialogType DialogType
        {
            get { return CanvasDialogType.HatchingInserting; }
        }

        #endregion
    }
}
