using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// This control displays all the available permissions for the current users role, 
    /// allow the user to edit the current role, depending on DisablePermissionEditing property
    /// </summary>
    public class PermissionEditor : UserControl
    {
        #region Private Fields
        private bool editabilityEnabled;
        private bool disablePermissionEditing;
        private bool eventSenderControlModification;
        private IContainer components;
        private TreeView permissionTree;

        #endregion Private Fields
        #region Constructors and Destructors

        /// <summary>
        /// Default constructor.
        /// </summary>
        public PermissionEditor()
        {
            this.InitializeComponent();
        }

        /// <summary>
        /// Creates the editor with its permission tree.
        /// </summary>
        /// <param name="editingEnabled"></param>
        public PermissionEditor(bool editingEnabled)
        {
            this.InitializeComponent();
            this.editabilityEnabled = editingEnabled;
            this.permissionTree = new CustomTreeView();
            this.permissionTree.ShowPlusMinus = true;
            this.permissionTree.ShowRootLines = true;

            this.permissionTree.CheckBoxes = true;
            this.permissionTree.Dock = DockStyle.Fill;
            
            this.permissionTree.AfterCheck += new TreeViewEventHandler(this.OnConnectedTreeAfterCheck);
            this.permissionTree.BeforeCheck += new TreeViewCancelEventHandler(this.OnNextTreeCheckBeforeCheck);
            this.permissionTree.DrawMode = TreeViewDrawMode.OwnerDrawAll;
            this.permissionTree.DrawNode += new DrawTreeNodeEventHandler(this.OnNextCheckedTreeNodeDrawNode);
            this.Controls.Add(this.permissionTree);
            this.InitializePermissionTree();
        }

        #endregion Constructors and Destructors

        #region Public Properties

        /// <summary>
        /// Property used to toggle whether the user is allowed to edit permissions.
        /// </summary>
        public bool DisablePermissionEditing
        {
            get { return this.disablePermissionEditing; }
            set { this.disablePermissionEditing = value; }
        }

        #endregion Public Properties

        #region Methods

        /// <summary>
        /// Used to update the permissions editor display for a new or edited role.
        /// </summary>
        /// <param name="roleRuleSet">An access rule set.</param>
        internal void UpdateDisplay(IList<Role> roleRuleSet)
        {
            // The flag keeps AfterCheck from cascading while the tree is rebuilt from the role
            // rules, and BeforeCheck from cancelling changes to locked nodes.
            this.eventSenderControlModification = true;
            this.PerformRoleUpdate(this.permissionTree.Nodes[0], roleRuleSet);
            this.eventSenderControlModification = false;
        }

        #endregion Methods

        #region Set the Tree View Data

        /// <summary>
        /// Run by the CTOR to fill the tree. The project management rules are placed under the root node.
        /// </summary>
        private void InitializePermissionTree()
        {
            this.permissionTree.Nodes.Clear();

            TreeNode rootNode = new TreeNode();
            rootNode.Text = Properties.Resources.DynamicUiData_PremissionEditor_Root;
            rootNode.Tag = "All";
            int rootNodeItem = this.permissionTree.Nodes.Add(rootNode);

            TreeNode defferedNode = InitializeProjectManagementRuleNode();
            rootNode.Nodes.Add(defferedNode);

            this.permissionTree.ExpandAll();
        }

        /// <summary>
        /// Builds the project management node with its rule nodes.
        /// </summary>
        /// <returns></returns>
        private static TreeNode InitializeProjectManagementRuleNode()
        {
            TreeNode projectManagementRoot = new TreeNode() { Text = RuleMatrix.ProjectManagementRule.DisplayName, Tag = RuleMatrix.ProjectManagementRule };

            TreeNode createNewProjectNode = new TreeNode();
            createNewProjectNode.Text = RuleMatrix.ProjectManagementRule.CreateProject.DisplayName;
            createNewProjectNode.Tag = RuleMatrix.ProjectManagementRule.CreateProject;

            TreeNode openExistingProjectNode = new TreeNode();
            openExistingProjectNode.Text = RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing.DisplayName;
            openExistingProjectNode.Tag = RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing;

            TreeNode saveProjectNode = new TreeNode();
            saveProjectNode.Text = RuleMatrix.ProjectManagementRule.SaveProject.DisplayName;
            saveProjectNode.Tag = RuleMatrix.ProjectManagementRule.SaveProject;


            TreeNode openExistingProjectByJobFileNode = new TreeNode();
            openExistingProjectByJobFileNode.Text = RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly.DisplayName;
            openExistingProjectByJobFileNode.Tag = RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly;
                        
            int createNewProjectItem = projectManagementRoot.Nodes.Add(createNewProjectNode);
            projectManagementRoot.Nodes.Add(openExistingProjectNode);
            projectManagementRoot.Nodes.Add(saveProjectNode);
            int projectManagementRootitem = projectManagementRoot.Nodes.Add(openExistingProjectByJobFileNode);

            return projectManagementRoot;
        }

        #endregion Set the Tree View Data

        #region Event Handling
        #region Handles Permission Tree AfterCheck event

 
        private void OnConnectedTreeAfterCheck(object sender, TreeViewEventArgs e)
        {
            // Ignores check changes raised by the cascade itself or by UpdateDisplay, and ignores
            // all of them when the editor was built without editing, so a single user click runs
            // exactly one cascade.
            if (this.eventSenderControlModification == false && this.editabilityEnabled == true)
            {
                TreeNode checkedNextNode = e.Node;
                // Set before the cascade because every Checked assignment below raises AfterCheck
                // again; without it each child and parent change would restart the cascade
                // recursively.
                this.eventSenderControlModification = true;
                // Children follow the clicked node first, so the upward pass below sees their new
                // state when it decides the parents.
                this.RecurisveCheckOn(checkedNextNode);
                this.RecurisveCheckOnNext(checkedNextNode);
                this.eventSenderControlModification = false;
            }
        }

        /// <summary>
        /// Handles the Tree BeforeCheck event for the Permission Editor Tree View.
        /// Cancels the check when the node may not be edited.
        /// </summary>
        /// <param name="sender"></param>
        private void OnNextTreeCheckBeforeCheck(object sender, TreeViewCancelEventArgs e)
        {
            // Only user clicks are cancelled; programmatic changes made while the flag is set
            // still reach nodes that IsEnabled rejects.
            if (this.eventSenderControlModification == false && this.IsEnabled(e.Node) == false)
            {
                e.Cancel = true;
            }
        }

        /// <summary>
        /// OwnerDraw is necessary. We want to draw the lines and boxes ourselves.
        /// </summary>
        /// <param name="sender"></param>
        private void OnNextCheckedTreeNodeDrawNode(object sender, DrawTreeNodeEventArgs e)
        {
            // Editable nodes use the standard drawing; only locked nodes are painted grey by hand
            // below.
            if (this.IsEnabled(e.Node))
            {
                e.DrawDefault = true;
                return;
            }

            Brush blackBrush = new SolidBrush(Color.Gray);
            Font font = this.permissionTree.Font;
            Pen blackPen = new Pen(blackBrush);
            Pen dottedPen = new Pen(Color.Gray);
            dottedPen.DashPattern = new float[] { 1f, 2f };

            var g = e.Graphics;
            // Each level shifts the box right by one Indent plus 3 pixels, e.g. level 2 with
            // Indent 19 gives 41 pixels.
            int indent = e.Node.Level * this.permissionTree.Indent + 3;
            var point = new PointF(e.Bounds.Left + indent, e.Bounds.Top);
            var boxMargin = 4;
            // The box fills the row height minus 4 pixels top and bottom, e.g. a 16 pixel row
            // gives a 8 pixel box.
            var boxSize = e.Bounds.Height - 2 * boxMargin;
            var box = new RectangleF(point.X,
                            point.Y + (e.Bounds.Height - boxSize) / 2 - 1, boxSize,
                            boxSize);
            // A filled box marks checked and an outline marks unchecked, since no native checkbox
            // is drawn for these nodes.
            if (e.Node.Checked)
            {
                g.FillRectangle(blackBrush, box);
            }
            else
            {
                g.DrawRectangle(blackPen, box.X, box.Y, box.Width, box.Height);
            }

            g.DrawString(e.Node.Text, font, blackBrush,
                         point.X + boxSize + 4,
                         point.Y + (e.Bounds.Height - boxSize) / 2 - 2);
            g.DrawLine(dottedPen,
              point.X, point.Y + boxMargin + boxSize / 2,
              point.X - this.permissionTree.Indent / 2,
              point.Y + boxMargin + boxSize / 2);
            g.DrawLine(dottedPen,
              point.X - this.permissionTree.Indent / 2 - 2,
              point.Y + boxMargin + boxSize / 2,
              point.X - this.permissionTree.Indent / 2 - 2, e.Bounds.Top - 3);
            if (e.Node.Parent != null)
            {
                // The vertical connector only continues below this row when a sibling follows it.
                if (e.Node.Parent.LastNode != e.Node)
                {
                    g.DrawLine(dottedPen,
                      point.X - this.permissionTree.Indent / 2 - 2,
                      point.Y + boxMargin + boxSize / 2,
                      point.X - this.permissionTree.Indent / 2 - 2, e.Bounds.Bottom);
                }
            }
            // Draws the vertical guide lines of ancestor levels, stepping two levels at a time.
            for (int i = e.Node.Level - 1; i > 0; i -= 2)
            {
                int x2 = i * this.permissionTree.Indent + 3;
                g.DrawLine(dottedPen,
                    new PointF(e.Bounds.Left + x2 - this.permissionTree.Indent / 2 - 1, e.Bounds.Top),
                  new PointF(e.Bounds.Left + x2 - this.permissionTree.Indent / 2 - 1, e.Bounds.Bottom));
            }
        }
        #endregion Handles Permission Tree AfterCheck event
        #endregion Event Handling
        #region Permission Guis update routine
        #region Updates Rules Set
        /// <summary>
        /// Used to update the permissions editor tree with an updated rule set. In the case of an edit operation, this method actually relies  on the Rule.CheckedProperty to be correct.
        /// </summary>
        /// <param name="node">The node to reset.</param>
        /// <param name="ruleSet">The containing rules dictionary.</param>
        /// <returns>A value indicating whether the node ends up checked.</returns>
        internal bool PerformRoleUpdate(TreeNode node, IList<Role> ruleSet)
        {
            // Every node is first reset so no state from a previously shown role is left over.
            node.Checked = false;

            if (node.Nodes.Count > 0)
            {
                bool allBelowChecked = true;

                foreach (TreeNode subNode in node.Nodes)
                {
                    // Uses &= instead of && so every child is still visited and set even after one
                    // returns false.
                    allBelowChecked &= this.PerformRoleUpdate(subNode, ruleSet);
                }
                // A group is checked only when all its children are checked; a group with no
                // Feature leaves counts as checked.
                node.Checked = allBelowChecked;
                return allBelowChecked;
            }
            else
            {
                if (node.Tag is Feature)
                {
                    Feature rule = node.Tag as Feature;
                    bool ruleCheckValue = false;
                    foreach (Role role in ruleSet)
                    {
                        bool rulevalue = false;
                        // Rule keys are stored upper-cased, so the lookup has to use the same
                        // case. A feature missing from a role counts as denied.
                        if (role.Rules.ContainsKey(rule.Name.ToUpperInvariant()))
                        {
                            rulevalue = role.Rules[rule.Name.ToUpperInvariant()];
                        }
                        // With several roles the permission is granted if any one of them grants
                        // it; with an empty list every leaf ends unchecked.
                        ruleCheckValue = ruleCheckValue || rulevalue;
                    }
                    node.Checked = ruleCheckValue;
                    return ruleCheckValue;
                }
                // Leaves without a Feature tag return true so they do not force their parent to
                // unchecked.
                return true;
            }
        }
        #endregion Updates Rules Set
        #region Creates the collection of Rules and their state based on the permission canvase
        /// <summary>
        /// Used to extract the permission edit state.
        /// </summary>
        /// <returns>A dictionary containing rule name and value.</returns>
        internal Dictionary<string, bool> GetRuleStateDictionary()
        {
            Dictionary<string, bool> returnValue = new Dictionary<string, bool>();
            TreeNode node = this.permissionTree.Nodes[0];

            this.ExtractRuleStateDictionary(node, returnValue);

            return returnValue;
        }

        /// <summary>
        /// Expanded tree traversal.
        /// </summary>
        /// <param name="node">The node extract from.</param>
        /// <param name="currentDictionary">The current state collection. Modified.</param>
        private void ExtractRuleStateDictionary(TreeNode node, Dictionary<string, bool> currentDictionary)
        {
            if (node.Nodes.Count > 0)
            {
                foreach (TreeNode subNode in node.Nodes)
                {
                    this.ExtractRuleStateDictionary(subNode, currentDictionary);
                }
            }
            else
            {
                // Every leaf must carry a Feature tag; otherwise rule is null here. A feature name
                // appearing twice makes Add throw.
                Feature rule = node.Tag as Feature;
                currentDictionary.Add(rule.Name.ToUpperInvariant(), node.Checked);
            }
        }
        #endregion Creates the collection of Rules and their state based on the permission canvase

        #endregion Permission Guis update routine
        #region Recursive Tree Commands
        /// <summary>
        /// This method, updates the parents check state. A parent node should be checked if all subnodes are checked.
        /// </summary>
        /// <param name="currentNode">The node to start from.</param>
        private void RecurisveCheckOnNext(TreeNode currentNode)
        {
            if (currentNode.Parent != null)
            {
                bool check = true;

                foreach (TreeNode node in currentNode.Parent.Nodes)
                {
                    check = check && node.Checked;
                }

                // Every sibling is compared, so a parent stays checked only when all its children
                // are checked; locked parents keep their state.
                if (this.IsEnabled(currentNode.Parent) == true)
                {
                    currentNode.Parent.Checked = check;
                }
                // Walks up to the root so a change at any depth reaches every ancestor.
                this.RecurisveCheckOnNext(currentNode.Parent);
            }
        }

        /// <summary>
        /// Recursively checks all child nodes of the current node.
        /// </summary>
        /// <param name="currentNode">The node to change the check state of.</param>
        private void RecurisveCheckOn(TreeNode currentNode)
        {
            if (currentNode.Nodes.Count > 0)
            {
                foreach (TreeNode node in currentNode.Nodes)
                {
                    // Locked children keep their state, but the walk still goes into them so
                    // editable descendants follow the clicked node.
                    if (this.IsEnabled(node) == true)
                    {
                        node.Checked = currentNode.Checked;
                    }
                    this.RecurisveCheckOn(node);
                }
            }
        }

        /// <summary>
        /// This method determines if a node may be edited.
        /// </summary>
        /// <param name="currentNode">A tree node.</param>
        /// <returns>A value indicating whether the node may be edited.</returns>
        private bool IsEnabled(TreeNode currentNode)
        {
            // Without editing every node counts as locked, which also makes the draw handler paint
            // them all grey.
            if (this.editabilityEnabled == false)
            {
                return false;
            }

            if (this.disablePermissionEditing == true)
            {
                if (currentNode.Tag is Feature)
                {
                    // Only the admin privileges feature is locked by DisablePermissionEditing,
                    // compared by exact case-sensitive name.
                    if (String.Compare((currentNode.Tag as Feature).Name, RuleMatrix.AdminPrivilegesRule.Name, StringComparison.Ordinal) == 0)
                    {
                        return false;
                    }
                }
            }

            return true;
        }
        #endregion Recursive Tree Commands
        #region Component Designer generated code

        /// <summary> 
        /// Disposes the control's resources
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "PermissionEditor";
            this.Size = new System.Drawing.Size(154, 108);
            this.ResumeLayout(false);

        }
        private class CustomTreeView : TreeView
        {
            public CustomTreeView()
            {}
            protected override void WndProc(ref Message m)
            {
                // Message 0x203 is a left button double click; it is dropped so a quick double
                // click on a checkbox does not get handled by the tree.
                if (m.Msg == 0x203)
                { // suppress double clicks
                    m.Result = IntPtr.Zero;
                }
                else
                {
                    base.WndProc(ref m);
                } // allow normal processing of the message
            }
        }
        #endregion Component Designer generated code
    }
}
