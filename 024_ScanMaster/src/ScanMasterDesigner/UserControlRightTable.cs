/*
 * Shows one database table as a header with a selection checkbox above a tree of checkable column
 * names, and keeps a TableData object and its columns in step with what the user checks. Setting
 * Table loads names and flags into the controls, while checkbox and tree changes are written back
 * through UpdateColumnSelection. The updating flag is raised around programmatic changes so the
 * change handlers do not raise events or write back mid-load. The header colour follows the
 * selection and hover state, and Table must be assigned before the checkbox or tree is used, since
 * tableData is read without a null check.
 */
using DevComponents.DotNetBar;
using DevComponents.DotNetBar.Controls;
using ScanMaster.Data.Automation.Database;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace ScanMasterDesigner
{
    internal class UserControlRightTable : UserControl
    {
        /// <summary>
        /// Selected controls keep the mouse-down colours in the header, and hover handlers leave
        /// them alone.
        /// </summary>
        private bool isSelected;

        private TableData tableData;

        private Color normalBackColor1;

        private Color normalBackColor2;

        private Color mouseOverBackColor1;

        private Color mouseOverBackColor2;

        private Color mouseDownBackColor1;

        private Color mouseDownBackColor2;

        /// <summary>
        /// True while this control itself sets checkbox or node states, so CheckedChanged and
        /// AfterCheck ignore those changes.
        /// </summary>
        private bool updating;

        private IContainer components;

        private PanelEx panelExMain;

        private TreeView treeViewMain;

        private PanelEx panelExTop;

        private CheckBoxX checkBoxXSelector;

        public event EventHandler Clicked;

        public event EventHandler ColumnSelectionChanged;

        public event EventHandler TableSelectionChanged;

        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }
            set
            {
                this.isSelected = value;
                this.ApplySelectionStyle(value);
            }
        }

        /// <summary>
        /// The setter guards the checkbox change so TableSelectionChanged is not raised, then
        /// pushes the new state into tableData and the tree.
        /// </summary>
        public bool TableChecked
        {
            get
            {
                return this.checkBoxXSelector.Checked;
            }
            set
            {
                this.updating = true;
                this.checkBoxXSelector.Checked = value;
                this.updating = false;
                this.ApplyTableChecked();
            }
        }

        internal TableData Table
        {
            get
            {
                return this.tableData;
            }
            set
            {
                this.tableData = value;
                this.LoadTableData();
            }
        }

        public bool ColumnCheckBoxes
        {
            set
            {
                this.treeViewMain.CheckBoxes = value;
            }
        }

        public bool SelectorVisible
        {
            set
            {
                this.checkBoxXSelector.Visible = value;
            }
        }

        public UserControlRightTable()
        {
            this.InitializeComponent();
            this.StoreStyleColors();
        }

        /// <summary>
        /// Reads the main panel's normal, hover and pressed colours once after InitializeComponent;
        /// SetHeaderColors later paints them onto the header panel.
        /// </summary>
        private void StoreStyleColors()
        {
            this.normalBackColor1 = this.panelExMain.Style.BackColor1.Color;
            this.normalBackColor2 = this.panelExMain.Style.BackColor2.Color;
            this.mouseOverBackColor1 = this.panelExMain.StyleMouseOver.BackColor1.Color;
            this.mouseOverBackColor2 = this.panelExMain.StyleMouseOver.BackColor2.Color;
            this.mouseDownBackColor1 = this.panelExMain.StyleMouseDown.BackColor1.Color;
            this.mouseDownBackColor2 = this.panelExMain.StyleMouseDown.BackColor2.Color;
        }

        private void ApplySelectionStyle(bool selected)
        {
            if (selected)
            {
                this.SetHeaderColors(this.mouseDownBackColor1, this.mouseDownBackColor2);
            }
            else
            {
                this.SetHeaderColors(this.normalBackColor1, this.normalBackColor2);
            }
        }

        private void SetHeaderColors(Color color1, Color color2)
        {
            this.panelExTop.Style.BackColor1.Color = color1;
            this.panelExTop.Style.BackColor2.Color = color2;
        }

        /// <summary>
        /// Replaces every tree node with one per column, keeping column order, and disables the
        /// tree when the table is not selected.
        /// </summary>
        private void LoadTableData()
        {
            this.updating = true;
            this.panelExTop.Text = this.tableData.TableName;
            this.checkBoxXSelector.Checked = this.tableData.Selected;
            this.treeViewMain.Nodes.Clear();
            foreach (ScanMaster.Data.Automation.Database.Column current in this.tableData.Columns)
            {
                TreeNode node = new TreeNode();
                node.Text = current.ColumnName;
                node.Checked = current.Selected;
                this.treeViewMain.Nodes.Add(node);
            }
            this.treeViewMain.Enabled = this.tableData.Selected;
            this.updating = false;
        }

        /// <summary>
        /// When the table is checked, each node's state is copied to the first column whose name
        /// matches ignoring case, so nodes without a match change nothing. When unchecked, every
        /// column is cleared instead, e.g. a column named Specimen_ID gets NewArgument "Enter
        /// Specimen_ID Argument Here".
        /// </summary>
        private void UpdateColumnSelection()
        {
            this.tableData.Selected = this.checkBoxXSelector.Checked;
            if (this.checkBoxXSelector.Checked)
            {
                foreach (TreeNode treeNode in this.treeViewMain.Nodes)
                {
                    foreach (ScanMaster.Data.Automation.Database.Column current in this.tableData.Columns)
                    {
                        if (string.Compare(current.ColumnName, treeNode.Text, StringComparison.OrdinalIgnoreCase) == 0)
                        {
                            current.Selected = treeNode.Checked;
                            break;
                        }
                    }
                }
                return;
            }
            foreach (ScanMaster.Data.Automation.Database.Column column in this.tableData.Columns)
            {
                column.Selected = false;
                column.Combiner = CombinerType.None;
                column.ConditionArgument = string.Empty;
                column.NewArgument = string.Format(CultureInfo.InvariantCulture, "Enter {0} Argument Here", new object[]
                {
                    column.ColumnName
                });
                column.Operation = OperatorType.None;
                column.OrderBy = false;
            }
        }

        /// <summary>
        /// Columns are updated first; the node checkmarks are then cleared under the updating flag
        /// so AfterCheck does not run UpdateColumnSelection a second time.
        /// </summary>
        private void ApplyTableChecked()
        {
            this.UpdateColumnSelection();
            this.treeViewMain.Enabled = this.tableData.Selected;
            this.updating = true;
            if (!this.checkBoxXSelector.Checked)
            {
                foreach (TreeNode node in this.treeViewMain.Nodes)
                {
                    node.Checked = false;
                }
            }
            this.updating = false;
        }

        private void panel_MouseMove(object sender, MouseEventArgs e)
        {
            if (!this.isSelected)
            {
                this.SetHeaderColors(this.mouseOverBackColor1, this.mouseOverBackColor2);
            }
        }

        private void panel_MouseLeave(object sender, EventArgs e)
        {
            if (!this.isSelected)
            {
                this.SetHeaderColors(this.normalBackColor1, this.normalBackColor2);
            }
        }

        /// <summary>
        /// Also wired to the tree's MouseDown and the checkbox's click, so clicking anywhere on the
        /// control selects it, but only while Clicked has a subscriber.
        /// </summary>
        private void panel_MouseClick(object sender, MouseEventArgs e)
        {
            if (this.Clicked != null)
            {
                if (!this.isSelected)
                {
                    this.IsSelected = true;
                }
                this.Clicked(this, new EventArgs());
            }
        }

        /// <summary>
        /// Raises the event only for user changes that differ from tableData.Selected; it does not
        /// write the new state into tableData itself.
        /// </summary>
        private void checkBoxXSelector_CheckedChanged(object sender, EventArgs e)
        {
            if (!this.updating && this.tableData.Selected != this.checkBoxXSelector.Checked && this.TableSelectionChanged != null)
            {
                this.TableSelectionChanged(this, new EventArgs());
            }
        }

        /// <summary>
        /// A user check on a column writes all node states back and then notifies listeners.
        /// </summary>
        private void treeViewMain_AfterCheck(object sender, TreeViewEventArgs e)
        {
            if (!this.updating)
            {
                this.UpdateColumnSelection();
                if (this.ColumnSelectionChanged != null)
                {
                    this.ColumnSelectionChanged(this, new EventArgs());
                }
            }
        }

        /// <summary>
        /// Fires Clicked without changing IsSelected or the header colours.
        /// </summary>
        public void RaiseClicked()
        {
            if (this.Clicked != null)
            {
                this.Clicked(this, new EventArgs());
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The three sample nodes and the header text are placeholders that LoadTableData replaces
        /// when Table is set.
        /// </summary>
        private void InitializeComponent()
        {
            TreeNode treeNode = new TreeNode("TrueStrain");
            TreeNode treeNode2 = new TreeNode("Specimen_ID");
            TreeNode treeNode3 = new TreeNode("Test_Number");
            this.panelExMain = new PanelEx();
            this.treeViewMain = new TreeView();
            this.panelExTop = new PanelEx();
            this.checkBoxXSelector = new CheckBoxX();
            this.panelExMain.SuspendLayout();
            this.panelExTop.SuspendLayout();
            base.SuspendLayout();
            this.panelExMain.CanvasColor = SystemColors.Control;
            this.panelExMain.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.panelExMain.Controls.Add(this.treeViewMain);
            this.panelExMain.Controls.Add(this.panelExTop);
            this.panelExMain.Dock = DockStyle.Fill;
            this.panelExMain.Location = new Point(0, 0);
            this.panelExMain.Name = "panelExMain";
            this.panelExMain.Size = new Size(274, 520);
            this.panelExMain.Style.Alignment = StringAlignment.Center;
            this.panelExMain.Style.BackColor1.ColorSchemePart = eColorSchemePart.BarBackground;
            this.panelExMain.Style.BackColor2.ColorSchemePart = eColorSchemePart.BarBackground2;
            this.panelExMain.Style.Border = eBorderType.SingleLine;
            this.panelExMain.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelExMain.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelExMain.Style.GradientAngle = 90;
            this.panelExMain.StyleMouseDown.BackColor1.Color = Color.FromArgb(157, 188, 227);
            this.panelExMain.StyleMouseDown.BackColor2.Color = Color.FromArgb(157, 188, 227);
            this.panelExMain.StyleMouseOver.BackColor1.Color = Color.FromArgb(203, 225, 252);
            this.panelExMain.StyleMouseOver.BackColor2.Color = Color.FromArgb(125, 165, 224);
            this.panelExMain.TabIndex = 0;
            this.panelExMain.MouseLeave += new EventHandler(this.panel_MouseLeave);
            this.panelExMain.MouseMove += new MouseEventHandler(this.panel_MouseMove);
            this.panelExMain.MouseClick += new MouseEventHandler(this.panel_MouseClick);
            this.treeViewMain.CheckBoxes = true;
            this.treeViewMain.Dock = DockStyle.Fill;
            this.treeViewMain.Location = new Point(0, 32);
            this.treeViewMain.Name = "treeViewMain";
            treeNode.Name = "TrueStrain";
            treeNode.Text = "TrueStrain";
            treeNode2.Name = "Specimen_ID";
            treeNode2.Text = "Specimen_ID";
            treeNode3.Name = "Test_Number";
            treeNode3.Text = "Test_Number";
            this.treeViewMain.Nodes.AddRange(new TreeNode[]
            {
                treeNode,
                treeNode2,
                treeNode3
            });
            this.treeViewMain.ShowRootLines = false;
            this.treeViewMain.Size = new Size(274, 488);
            this.treeViewMain.TabIndex = 0;
            this.treeViewMain.AfterCheck += new TreeViewEventHandler(this.treeViewMain_AfterCheck);
            this.treeViewMain.MouseMove += new MouseEventHandler(this.panel_MouseMove);
            this.treeViewMain.MouseDown += new MouseEventHandler(this.panel_MouseClick);
            this.treeViewMain.MouseLeave += new EventHandler(this.panel_MouseLeave);
            this.panelExTop.CanvasColor = SystemColors.Control;
            this.panelExTop.ColorSchemeStyle = eDotNetBarStyle.StyleManagerControlled;
            this.panelExTop.Controls.Add(this.checkBoxXSelector);
            this.panelExTop.Dock = DockStyle.Top;
            this.panelExTop.Location = new Point(0, 0);
            this.panelExTop.Name = "panelExTop";
            this.panelExTop.Size = new Size(274, 32);
            this.panelExTop.Style.Alignment = StringAlignment.Center;
            this.panelExTop.Style.BackColor1.ColorSchemePart = eColorSchemePart.BarBackground;
            this.panelExTop.Style.BackColor2.ColorSchemePart = eColorSchemePart.BarBackground2;
            this.panelExTop.Style.Border = eBorderType.SingleLine;
            this.panelExTop.Style.BorderColor.ColorSchemePart = eColorSchemePart.PanelBorder;
            this.panelExTop.Style.ForeColor.ColorSchemePart = eColorSchemePart.PanelText;
            this.panelExTop.Style.GradientAngle = 90;
            this.panelExTop.TabIndex = 2;
            this.panelExTop.Text = "ExampleTable";
            this.panelExTop.MouseLeave += new EventHandler(this.panel_MouseLeave);
            this.panelExTop.MouseMove += new MouseEventHandler(this.panel_MouseMove);
            this.panelExTop.MouseClick += new MouseEventHandler(this.panel_MouseClick);
            this.checkBoxXSelector.Location = new Point(8, 5);
            this.checkBoxXSelector.Name = "checkBoxXSelector";
            this.checkBoxXSelector.Size = new Size(24, 22);
            this.checkBoxXSelector.TabIndex = 0;
            this.checkBoxXSelector.MouseClick += new MouseEventHandler(this.panel_MouseClick);
            this.checkBoxXSelector.CheckedChanged += new EventHandler(this.checkBoxXSelector_CheckedChanged);
            this.AutoScaleDimensions = new SizeF(6f, 13f);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BorderStyle = BorderStyle.FixedSingle;
            base.Controls.Add(this.panelExMain);
            base.Name = "UserControlRightTable";
            base.Size = new Size(276, 522);
            this.panelExMain.ResumeLayout(false);
            this.panelExTop.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
