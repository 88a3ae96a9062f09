/*
 * Shows the layers and shapes of a ShapeDocument in a TreeView. There is one root node per layer,
 * with shape nodes beneath it; layers with more than 4000 shapes are split into group nodes that
 * cover an index range. Canvas events wired by SetControlEvents rebuild the tree through
 * RefreshTree, which records expanded nodes by position, rebuilds through LoadTree and BuildTree,
 * then expands them again. The _updating flag makes the AfterSelect handler ignore selections made
 * by code. A click on a node's state image first writes a toggled two-bit state index through
 * UpdateStateImages, and ManageCheckBox then copies that index into Layer and ShapeBase objects.
 * The move buttons reorder shapes or layers, then refresh and reselect.
 */
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Properties;
using WelveVex.Extension.Shapes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;

namespace WelveVex.Extension.Controls
{
    /// <summary>
    /// Treeview a canvasien shapeak eta sorten bat (Image, Path...) erakuteko.
    /// </summary>
    public class TreeExplorer : UserControl
    {
        #region Variables

        /// <summary>
        /// Document whose layers and shapes the tree shows. SetDataSource sets it, and every build,
        /// move and selection step reads it, so it must be set before any of them runs.
        /// </summary>
        private ShapeDocument _shapeDocument;

        /// <summary>
        /// True while SelectShape or RefreshTree change the tree from code.
        /// TreeViewSelectedIndexChanged returns at once while it is set, so those selections raise
        /// no selection events back to listeners.
        /// </summary>
        private bool _updating;

        /// <summary>
        /// True only while BuildTree runs; ManageCheckBox ignores calls made in that window.
        /// </summary>
        private bool _loading;

        /// <summary>
        /// Layers with more than this many shapes get group nodes holding at most this many shapes
        /// each. A layer with exactly 4000 shapes is not grouped, since the tests use a strict
        /// greater-than.
        /// </summary>
        private const int _SHAPES_PER_GROUP = 4000;

        /// <summary>
        /// Indices into _imageList. The first three images are for layer, empty layer and group
        /// nodes; shape images start at _IMAGEINDEX_FIRST_SHAPE plus the offset stored in
        /// _shapeMapper.
        /// </summary>
        private const int _IMAGEINDEX_LAYER_NODE = 0;
        private const int _IMAGEINDEX_EMPTY_LAYER_NODE = 1;
        private const int _IMAGEINDEX_GROUP_NODE = 2;
        private const int _IMAGEINDEX_FIRST_SHAPE = 3;

        /// <summary>
        /// Indices into _stateImageList that also work as a two-bit mask: value 1 means hidden,
        /// value 2 means disabled, and 3 means both. GetStateIndex and CombineStateIndex depend on
        /// this layout.
        /// </summary>
        private const int _STATE_NORMAL = 0;
        private const int _STATE_HIDDEN = 1;
        private const int _STATE_DISABLED = 2;
        private const int _STATE_HIDDEN_DISABLED = 3;

        /// <summary>
        /// Maps a ShapeType to its offset from _IMAGEINDEX_FIRST_SHAPE. SetDefaultImages fills it
        /// with the built-in types and SetShapeImages adds others.
        /// </summary>
        private Hashtable _shapeMapper;

        /// <summary>
        /// Last layer node selected in the tree outside _updating. SelectLayerOfSelection falls
        /// back to it when the current selection gives no layer.
        /// </summary>
        private TreeNode _lastVisibleLayerNode;

        private IContainer components;
        private ImageList _stateImageList;
        private ImageList _imageList;
        private ExplorerTreeView _tvwTree;
        private Panel _treePanel;
        private Panel _toolPanel;
        private ToolStrip _toolStrip;
        private ToolStripButton _moveUpButton;
        private ToolStripButton _moveDownButton;
        private Panel _contentPanel;

        #endregion

        public TreeExplorer()
        {
            InitializeComponent();
            // The mapper is filled by SetDefaultImages before any tree is built, so SetShapeImage
            // finds every built-in type.
            _shapeMapper = new Hashtable();
            SetDefaultImages();
        }

        #region Events

        /// <summary>
        /// Raised from the AfterSelect handler when a shape node is selected outside _updating.
        /// </summary>
        internal event EventHandler<ShapeEventArgs> SelectedShapeValueChanged;

        /// <summary>
        /// Raised by ApplyShapeState after a click on a shape's state image.
        /// </summary>
        internal event EventHandler<ShapeEventArgs> ValueChanged;

        /// <summary>
        /// Raised when a layer node is selected outside _updating.
        /// </summary>
        internal event EventHandler<LayerDataEventArgs> SelectedLayerChanged;

        /// <summary>
        /// Raised by ApplyLayerVisibility and also by ApplyLayerEnabled, so listeners get both
        /// kinds of layer change through this one event.
        /// </summary>
        internal event EventHandler<LayerDataEventArgs> VisibilityValueChanged;

        /// <summary>
        /// Raised when the selected node's tag is exactly of type GroupDraw; subclasses do not
        /// match the GetType() comparison.
        /// </summary>
        internal event EventHandler OnSelectGroupDrawEvent;

        /// <summary>
        /// Raised when the selection becomes null or a group node is selected.
        /// </summary>
        internal event EventHandler OnUnSelectGroupDrawEvent;

        /// <summary>
        /// Raised after a move button reorders a shape.
        /// </summary>
        internal event EventHandler<ShapeEventArgs> SelectedShapeAllValueChanged;

        /// <summary>
        /// Raised after a move button reorders a layer.
        /// </summary>
        internal event EventHandler<LayerDataEventArgs> SelectedLayerAllValueChanged;

        #endregion

        #region Tree view events

        /// <summary>
        /// Tree-en choice aldatzen denean gertatzen da.
        /// </summary>
        private void TreeViewSelectedIndexChanged(object sender, TreeViewEventArgs e)
        {
            TreeNode lSelectedTreeNode;

            // Selections made by SelectShape or RefreshTree end here, so changes made by code do
            // not echo back as selection events.
            if (_updating)
            {
                return;
            }

            lSelectedTreeNode = _tvwTree.SelectedNode;

            // Group nodes are told apart by the separator text in their label, not by their tag.
            // Any other node with a tag raises one event per matching tag kind: shape, layer or
            // GroupDraw. A null selection or a group node falls through to
            // OnUnSelectGroupDrawEvent.
            if (lSelectedTreeNode != null &&
                lSelectedTreeNode.Text.IndexOf(Resources.GroupNodeSeparator, StringComparison.Ordinal) < 0)
            {
                if (lSelectedTreeNode.Tag == null)
                    return;

                if (lSelectedTreeNode.Tag is ShapeBase && SelectedShapeValueChanged != null)
                {
                    SelectedShapeValueChanged(this, new ShapeEventArgs((ShapeBase)lSelectedTreeNode.Tag));
                }

                if (lSelectedTreeNode.Tag is Layer && SelectedLayerChanged != null)
                {
                    SelectedLayerChanged(this, new LayerDataEventArgs((Layer)lSelectedTreeNode.Tag));
                    // Remembered so that SelectLayerOfSelection can return to this layer when a
                    // canvas click selects nothing.
                    _lastVisibleLayerNode = lSelectedTreeNode;
                }

                if (lSelectedTreeNode.Tag.GetType() == typeof(GroupDraw) && OnSelectGroupDrawEvent != null)
                {
                    OnSelectGroupDrawEvent(this, EventArgs.Empty);
                }

                return;
            }

            if (OnUnSelectGroupDrawEvent != null)
            {
                OnUnSelectGroupDrawEvent(this, EventArgs.Empty);
            }
        }

        private void _tvwTree_BeforeExpand(object sender, TreeViewCancelEventArgs e)
        {
            // On the first expansion of a group node, its shape children are rebuilt from the
            // node's index range and the node is marked loaded, so later expansions keep the
            // existing nodes. The cast needs every node whose text holds the separator to carry a
            // TreeViewHelperInfo tag.
            if (e.Node.Text.IndexOf(Resources.GroupNodeSeparator, StringComparison.Ordinal) >= 0)
            {
                if (!((TreeViewHelperInfo)e.Node.Tag).IsLoaded)
                {
                    LoadGroupNodes(e.Node);
                    ((TreeViewHelperInfo)e.Node.Tag).IsLoaded = true;
                }
            }
        }

        /// <summary>
        /// Saguaren event batzuk kudeatzeko.
        /// </summary>
        /// <param name="sender">Object</param>
        /// <param name="e">MouseEventArgs</param>
        private void MouseDownEvent(object sender, MouseEventArgs e)
        {
            Point lMousePosition = new Point(e.X, e.Y);
            TreeNode lTreeNode;
            bool lToggleVisible;
            bool lToggleEnabled;
            TreeNode lNodeParent;

            lTreeNode = _tvwTree.GetNodeAt(lMousePosition);
            if (lTreeNode == null)
            {
                return;
            }

            // A right click only selects shape and layer nodes. A left click on the state image
            // toggles exactly one flag: visibility when the click is in the left part of the
            // image, enabled otherwise.
            if (e.Button == MouseButtons.Right)
            {
                if (lTreeNode.Tag is ShapeBase || lTreeNode.Tag is Layer)
                {
                    _tvwTree.SelectedNode = lTreeNode;
                }
            }
            else if (e.Button == MouseButtons.Left)
            {
                if (lTreeNode.Tag is ShapeBase || lTreeNode.Tag is Layer)
                {
                    if (IsMouseOn_StateImage(lTreeNode, e.X, e.Y))
                    {
                        lToggleVisible = IsMouseOn_VisibleImage(lTreeNode, e.X, e.Y);
                        lToggleEnabled = !lToggleVisible;
                        // UpdateStateImages runs before ManageCheckBox because ManageCheckBox
                        // reads the new state indices to set Visible and Enabled on the model
                        // objects; swapping the calls would copy the old state. lNodeParent is the
                        // layer node that must be switched on too, or null.
                        lNodeParent = UpdateStateImages(lTreeNode, lToggleVisible, lToggleEnabled);

                        _tvwTree.Invalidate();

                        ManageCheckBox(lNodeParent, lTreeNode, lToggleVisible, lToggleEnabled);
                    }
                }
                // A left click selects any node it hits, group nodes included, which runs the
                // AfterSelect handler.
                _tvwTree.SelectedNode = lTreeNode;
            }
        }

        #endregion

        #region Components events

        private void ClickEvent(object sender, ShapeEventArgs e)
        {
            // When the canvas click carries shapes, only the first one is selected and revealed in
            // the tree. With no shapes, the tree moves to the layer of the current selection
            // instead.
            IEnumerator<ShapeBase> shapes = e.Shapes.GetEnumerator();
            if (shapes.MoveNext())
            {
                SelectShape(shapes.Current);
                return;
            }
            SelectLayerOfSelection();
        }

        private void SelectedShapeValueChangedEvent(object sender, ShapeEventArgs e)
        {
            // Any canvas selection change rebuilds the whole tree, keeping expanded nodes and the
            // selected layer position.
            RefreshTree();
        }

        private void CanvasChangedEvent(object sender, ShapeEventArgs e)
        {
            // Canvas invalidation takes the same full rebuild path as a selection change.
            RefreshTree();
        }

        #endregion

        #region Shape-ak eta layer-ak mugitzeko akzioak

        private void MoveUpClickEvent(object sender, EventArgs e)
        {
            // Moves the selected shape one place toward the start of its layer's Shapes list, or
            // the selected layer one place toward the start of the document's Layers list. It then
            // rebuilds the tree, reselects the moved item and raises the matching event. An item
            // that is already first is left alone and raises nothing.
            TreeNode lTreeNode = _tvwTree.SelectedNode;
            if (lTreeNode == null)
            {
                return;
            }

            if (lTreeNode.Tag is ShapeBase)
            {
                ShapeBase shape = (ShapeBase)lTreeNode.Tag;
                int layerIndex = 0;
                // Each layer is searched in turn. A shape at index 0 fails the test and is not
                // found in later layers, so the loop ends with no change.
                while (layerIndex < _shapeDocument.Layers.Count)
                {
                    IList<ShapeBase> shapes = _shapeDocument.Layers[layerIndex].Shapes;
                    int shapeIndex = shapes.IndexOf(shape);
                    if (shapeIndex > 0)
                    {
                        // Removing the shape and inserting it at shapeIndex - 1 swaps it with its
                        // predecessor: moving C in A,B,C gives A,C,B. Moving index 4000 to 3999 in
                        // a grouped layer places the shape in the first group after the rebuild.
                        shapes.RemoveAt(shapeIndex);
                        shapes.Insert(shapeIndex - 1, shape);
                        // The tree must be rebuilt before SelectShape, because SelectShape finds
                        // nodes by layer position and shape index in the current tree.
                        RefreshTree();
                        SelectShape(shape);
                        if (SelectedShapeAllValueChanged != null)
                        {
                            SelectedShapeAllValueChanged(this, new ShapeEventArgs(shape));
                        }
                        return;
                    }
                    layerIndex += 1;
                }
                return;
            }

            if (lTreeNode.Tag is Layer)
            {
                Layer layer = (Layer)lTreeNode.Tag;
                int position = _shapeDocument.Layers.IndexOf(layer);
                // Position -1 (layer not in the document) and 0 (already first) both leave the
                // order unchanged.
                if (position > 0)
                {
                    _shapeDocument.Layers.RemoveAt(position);
                    _shapeDocument.Layers.Insert(position - 1, layer);
                    RefreshTree();
                    SelectLayer(layer);
                    if (SelectedLayerAllValueChanged != null)
                    {
                        SelectedLayerAllValueChanged(this, new LayerDataEventArgs(layer));
                    }
                }
            }
        }

        private void MoveDownClickEvent(object sender, EventArgs e)
        {
            // Mirror of MoveUpClickEvent: the selected item moves one place toward the end of its
            // list.
            TreeNode lTreeNode = _tvwTree.SelectedNode;
            if (lTreeNode == null)
            {
                return;
            }

            if (lTreeNode.Tag is ShapeBase)
            {
                ShapeBase shape = (ShapeBase)lTreeNode.Tag;
                int layerIndex = 0;
                while (layerIndex < _shapeDocument.Layers.Count)
                {
                    IList<ShapeBase> shapes = _shapeDocument.Layers[layerIndex].Shapes;
                    int shapeIndex = shapes.IndexOf(shape);
                    // shapeIndex >= 0 skips layers that do not hold the shape, and the last shape
                    // (index Count - 1) stays put. Moving A in A,B,C gives B,A,C.
                    if (shapeIndex >= 0 && shapeIndex < shapes.Count - 1)
                    {
                        shapes.RemoveAt(shapeIndex);
                        shapes.Insert(shapeIndex + 1, shape);
                        RefreshTree();
                        SelectShape(shape);
                        if (SelectedShapeAllValueChanged != null)
                        {
                            SelectedShapeAllValueChanged(this, new ShapeEventArgs(shape));
                        }
                        return;
                    }
                    layerIndex += 1;
                }
                return;
            }

            if (lTreeNode.Tag is Layer)
            {
                Layer layer = (Layer)lTreeNode.Tag;
                int position = _shapeDocument.Layers.IndexOf(layer);
                // The last layer and a layer not found in the document are left where they are.
                if (position >= 0 && position < _shapeDocument.Layers.Count - 1)
                {
                    _shapeDocument.Layers.RemoveAt(position);
                    _shapeDocument.Layers.Insert(position + 1, layer);
                    RefreshTree();
                    SelectLayer(layer);
                    if (SelectedLayerAllValueChanged != null)
                    {
                        SelectedLayerAllValueChanged(this, new LayerDataEventArgs(layer));
                    }
                }
            }
        }

        #endregion

        #region Tree-a kargatu eta nabigatu

        private void LoadTree()
        {
            // The selected layer position is read before ClearTree, because clearing drops the
            // selection. If that position is not valid in the new tree, GetSelectedLayerIndex runs
            // again on the fresh tree, where nothing is selected, so it selects root 0 and returns
            // 0. Example: an empty tree gives -1, and after three layers are built the fallback
            // selects layer 0. LoadTree does not set _updating, so the caller decides whether
            // these selections raise events.
            int position = GetSelectedLayerIndex();
            ClearTree();
            BuildTree(_shapeDocument);

            if (position >= 0 && position < _tvwTree.Nodes.Count)
            {
                _tvwTree.SelectedNode = _tvwTree.Nodes[position];
            }
            else
            {
                position = GetSelectedLayerIndex();
                if (position >= 0 && position < _tvwTree.Nodes.Count)
                {
                    _tvwTree.SelectedNode = _tvwTree.Nodes[position];
                }
            }

            if (_tvwTree.Nodes.Count > 0)
            {
                // Only the first root node is expanded after a load; RefreshTree restores other
                // expansions afterwards.
                _tvwTree.Nodes[0].Expand();
            }
        }

        private void ClearTree()
        {
            _tvwTree.Nodes.Clear();
        }

        private void SelectShape(ShapeBase shape)
        {
            // Finds the layer holding the shape by its index in the document. That index is also
            // the layer node's root position, because BuildTree adds one root per layer in order,
            // empty layers included. In a grouped layer it opens the path to the shape, collapsing
            // other expanded layers and groups on the way.
            TreeNode layerNode = null;
            TreeNode shapeNode = null;
            TreeNode groupNode;
            TreeViewHelperInfo groupInfo;
            int shapeIndex = -1;
            int layerIndex;

            // _updating stays true through the final SelectedNode assignment, so selecting the
            // shape here raises no SelectedShapeValueChanged back to the caller.
            _updating = true;
            _tvwTree.BeginUpdate();

            for (layerIndex = 0; layerIndex < _shapeDocument.Layers.Count; layerIndex += 1)
            {
                shapeIndex = _shapeDocument.Layers[layerIndex].Shapes.IndexOf(shape);
                if (shapeIndex >= 0)
                {
                    layerNode = _tvwTree.Nodes[layerIndex];
                    // In an ungrouped layer the shape node is a direct child of the layer. In a
                    // grouped layer this search finds nothing among the group nodes, and the group
                    // search below supplies the node.
                    shapeNode = FindNodeByTag(layerNode.FirstNode, shape);
                    break;
                }
            }

            // A TreeViewHelperInfo tag on the first child marks the layer as grouped.
            if (layerNode != null && layerNode.FirstNode != null && layerNode.FirstNode.Tag is TreeViewHelperInfo)
            {
                groupNode = layerNode.FirstNode;
                while (groupNode != null)
                {
                    groupInfo = (TreeViewHelperInfo)groupNode.Tag;
                    // Groups are in ascending order, so the first group whose LastIndex is at or
                    // above the shape index holds it. Example: shapeIndex 4100 skips the group
                    // ending at 3999 and stops at the group ending at 7999.
                    if (shapeIndex <= groupInfo.LastIndex)
                    {
                        break;
                    }
                    groupNode = groupNode.NextNode;
                }

                if (groupNode != null)
                {
                    // A group with no children is filled from its range before it is expanded and
                    // searched.
                    if (groupNode.Nodes.Count <= 0)
                    {
                        LoadGroupNodes(groupNode);
                    }

                    if (!layerNode.IsExpanded)
                    {
                        foreach (TreeNode node in _tvwTree.Nodes)
                        {
                            if (node.IsExpanded)
                            {
                                node.Collapse();
                            }
                        }
                        layerNode.Expand();
                    }

                    if (!groupNode.IsExpanded)
                    {
                        foreach (TreeNode node in layerNode.Nodes)
                        {
                            if (node.IsExpanded)
                            {
                                node.Collapse();
                            }
                        }
                        groupNode.Expand();
                    }

                    shapeNode = FindNodeByTag(groupNode.FirstNode, shape);
                }
            }

            _tvwTree.EndUpdate();
            // If no layer holds the shape, shapeNode is null and the selection is cleared.
            _tvwTree.SelectedNode = shapeNode;
            _updating = false;
        }

        private void SelectLayer(Layer layer)
        {
            // Selects the root node whose tag is the same Layer object, compared by reference. No
            // _updating is set, so the selection runs the AfterSelect handler.
            int index = 0;
            while (index < _tvwTree.Nodes.Count)
            {
                if (_tvwTree.Nodes[index].Tag == (object)layer)
                {
                    _tvwTree.SelectedNode = _tvwTree.Nodes[index];
                }
                index += 1;
            }
        }

        private void SelectLayerOfSelection()
        {
            // Walks up from the selected node to its layer. A shape node's parent is either the
            // layer or a group whose parent is the layer, so at most two steps are needed.
            TreeNode selected = _tvwTree.SelectedNode;
            TreeNode layerNode = null;

            if (selected != null && selected.Tag != null)
            {
                if (selected.Tag is Layer)
                {
                    layerNode = selected;
                }
                else
                {
                    layerNode = selected.Parent;
                    if (layerNode != null && !(layerNode.Tag is Layer))
                    {
                        layerNode = layerNode.Parent;
                        if (!(layerNode.Tag is Layer))
                        {
                            layerNode = null;
                        }
                    }
                }
            }

            // With no layer found, the last layer selected in the tree is used; with neither, the
            // selection is left as it is.
            if (layerNode == null && _lastVisibleLayerNode != null)
            {
                layerNode = _lastVisibleLayerNode;
            }

            if (layerNode != null)
            {
                _tvwTree.SelectedNode = layerNode;
            }
        }

        /// <summary>
        /// Tree-a berriz kargatzen du, zabalik zeuden nodoak zabalik utziz.
        /// </summary>
        private void RefreshTree()
        {
            int position;
            List<List<int>> expandedNodes;
            TreeNodeCollection layers;
            TreeNodeCollection childNodes;
            List<int> currentLayerLevel;
            int layerIndex;
            int childIndex;
            int itemIndex;

            // The selected layer position is read before the rebuild and reapplied after it.
            position = GetSelectedLayerIndex();
            _tvwTree.BeginUpdate();
            // _updating covers LoadTree and the selection restore below, so the rebuild raises no
            // selection events.
            _updating = true;

            // Expanded nodes are stored by position, with one list per root node: -1 marks the
            // root itself as expanded, and other values are child positions. Example: layer 0
            // expanded with its second group open gives [-1, 1]. The same positions are expanded
            // after LoadTree, so after a layer move the expansion follows the position, not the
            // layer.
            expandedNodes = new List<List<int>>();
            layers = _tvwTree.Nodes;
            for (layerIndex = 0; layerIndex < layers.Count; layerIndex += 1)
            {
                TreeNode layer = layers[layerIndex];
                expandedNodes.Add(new List<int>());
                childNodes = layer.Nodes;
                if (layer.IsExpanded)
                {
                    expandedNodes[layerIndex].Add(-1);
                }
                for (childIndex = 0; childIndex < childNodes.Count; childIndex += 1)
                {
                    if (childNodes[childIndex].IsExpanded)
                    {
                        expandedNodes[layerIndex].Add(childIndex);
                    }
                }
            }

            LoadTree();

            layers = _tvwTree.Nodes;
            for (layerIndex = 0; layerIndex < expandedNodes.Count; layerIndex += 1)
            {
                currentLayerLevel = expandedNodes[layerIndex];
                // Lists for roots beyond the new root count are skipped, as are child positions
                // beyond the new child count.
                if (currentLayerLevel.Count > 0 && layerIndex < layers.Count)
                {
                    if (currentLayerLevel[0] == -1)
                    {
                        layers[layerIndex].Expand();
                    }

                    for (itemIndex = 0; itemIndex < currentLayerLevel.Count; itemIndex += 1)
                    {
                        childIndex = currentLayerLevel[itemIndex];
                        if (childIndex != -1 && childIndex < layers[layerIndex].Nodes.Count)
                        {
                            // The group's children are rebuilt from the shape list before
                            // expanding, each taking its state image from its own shape.
                            LoadGroupNodes(layers[layerIndex].Nodes[childIndex]);
                            layers[layerIndex].Nodes[childIndex].Expand();
                        }
                    }
                }
            }

            // Reapplies the layer position read before the rebuild; the fallback selects the first
            // layer, as in LoadTree.
            if (position >= 0 && position < _tvwTree.Nodes.Count)
            {
                _tvwTree.SelectedNode = _tvwTree.Nodes[position];
            }
            else
            {
                position = GetSelectedLayerIndex();
                if (position >= 0 && position < _tvwTree.Nodes.Count)
                {
                    _tvwTree.SelectedNode = _tvwTree.Nodes[position];
                }
            }

            _tvwTree.EndUpdate();
            _updating = false;
        }

        private static TreeNode FindNodeByTag(TreeNode firstNode, ShapeBase shape)
        {
            // Walks siblings from firstNode through NextNode, not into children, and matches by
            // reference. A null firstNode or no match returns null.
            TreeNode node = firstNode;
            while (node != null)
            {
                if (node.Tag == (object)shape)
                {
                    return node;
                }
                node = node.NextNode;
            }
            return null;
        }

        private void LoadGroupNodes(TreeNode groupNode)
        {
            // Used on expansion and refresh: each shape node's state image comes from that shape's
            // own Visible and Enabled.
            LoadGroupNodes(groupNode, -1, true);
        }

        private void LoadGroupNodes(TreeNode groupNode, int stateImageIndex)
        {
            // Used when a layer state is applied: every shape node gets the given state index.
            LoadGroupNodes(groupNode, stateImageIndex, false);
        }

        private void LoadGroupNodes(TreeNode groupNode, int stateImageIndex, bool useShapeState)
        {
            Layer layer;
            ShapeBase shape;
            TreeNode shapeNode;
            TreeViewHelperInfo groupInfo;
            int index;

            // Only group nodes, recognised by the separator in their text, are filled; any other
            // node returns at once. The parent's tag is cast to Layer, so a group must sit
            // directly under a layer node.
            if (groupNode.Text.IndexOf(Resources.GroupNodeSeparator, StringComparison.Ordinal) < 0)
            {
                return;
            }

            groupInfo = (TreeViewHelperInfo)groupNode.Tag;
            layer = (Layer)groupNode.Parent.Tag;
            // Clearing first makes repeated calls rebuild the children instead of appending to
            // them.
            groupNode.Nodes.Clear();

            // The range is inclusive at both ends, so FirstIndex 4000 and LastIndex 7999 give 4000
            // shape nodes.
            for (index = groupInfo.FirstIndex; index <= groupInfo.LastIndex; index += 1)
            {
                shape = layer.Shapes[index];
                shapeNode = new TreeNode();
                SetNodeText(shapeNode, shape);
                shapeNode.Tag = shape;
                SetShapeImage(shapeNode, shape);
                shapeNode.StateImageIndex = useShapeState ? GetShapeStateIndex(shape) : stateImageIndex;
                groupNode.Nodes.Add(shapeNode);
            }
        }

        private static int GetShapeStateIndex(ShapeBase shape)
        {
            // A shape that is hidden but enabled gives 1; one that is visible but disabled gives
            // 2.
            return GetStateIndex(shape.Visible == false, shape.Enabled == false);
        }

        private static int GetLayerStateIndex(Layer layer)
        {
            return GetStateIndex(layer.Visible == false, layer.Enabled == false);
        }

        private static void SetNodeText(TreeNode node, ShapeBase shape)
        {
            // BuildTree first creates shape nodes with the type name, then this call replaces it,
            // so the shape's Name is the label shown.
            node.Text = shape.Name;
        }

        /// <summary>
        /// Aukeratutako nodoaren layer-aren posizioa itzultzen du.
        /// </summary>
        private int GetSelectedLayerIndex()
        {
            // Returns the root position of the layer above the selected node, or -1. When nothing
            // is selected and the tree has roots, it also selects root 0. Calling it can therefore
            // change the selection and, outside _updating, run the AfterSelect handler.
            int position = -1;
            TreeNode selected = _tvwTree.SelectedNode;
            TreeNode layerNode = null;

            if (selected != null && selected.Tag != null)
            {
                if (selected.Tag is Layer)
                {
                    layerNode = selected;
                }
                else
                {
                    layerNode = selected.Parent;
                    if (layerNode != null && !(layerNode.Tag is Layer))
                    {
                        layerNode = layerNode.Parent;
                        if (!(layerNode.Tag is Layer))
                        {
                            layerNode = null;
                        }
                    }
                }
            }
            else if (_tvwTree.Nodes.Count > 0)
            {
                layerNode = _tvwTree.Nodes[0];
                _tvwTree.SelectedNode = layerNode;
            }

            if (layerNode != null)
            {
                position = layerNode.Index;
            }
            return position;
        }

        private void BuildTree(ShapeDocument shapeDocument)
        {
            TreeViewHelperInfo groupInfo;
            TreeNode layerNode;
            TreeNode groupNode;
            TreeNode shapeNode;
            Layer layer;
            ShapeBase shape;
            int layerIndex;
            int groupCount;
            int groupIndex;
            int firstIndex;
            int lastIndex;
            int shapeIndex;
            string groupText;

            // One root node is added per layer in document order, empty layers included, so a
            // root's position equals its layer index. The root's state image comes from the
            // layer's Visible and Enabled.
            _loading = true;
            for (layerIndex = 0; layerIndex < shapeDocument.Layers.Count; layerIndex += 1)
            {
                layer = shapeDocument.Layers[layerIndex];
                if (layer.Shapes.Count != 0)
                {
                    layerNode = new TreeNode(layer.Name);
                    layerNode.Text = layer.Name;
                    layerNode.ImageIndex = _IMAGEINDEX_LAYER_NODE;
                    layerNode.SelectedImageIndex = _IMAGEINDEX_LAYER_NODE;
                    _tvwTree.Invalidate();
                    layerNode.Tag = layer;
                    layerNode.StateImageIndex = GetLayerStateIndex(layer);
                    _tvwTree.Nodes.Add(layerNode);

                    // Example with 9500 shapes: Ceiling(9500 / 4000.0) = 3 groups with ranges
                    // 0..3999, 4000..7999 and 8000..9499; the last is clamped to Count - 1. Each
                    // label is formatted from the 1-based bounds, such as 1 and 4000. It must
                    // contain the separator that other methods use to recognise group nodes.
                    if (layer.Shapes.Count > _SHAPES_PER_GROUP)
                    {
                        groupCount = (int)Math.Ceiling(layer.Shapes.Count / (double)_SHAPES_PER_GROUP);
                        for (groupIndex = 0; groupIndex < groupCount; groupIndex += 1)
                        {
                            firstIndex = groupIndex * _SHAPES_PER_GROUP;
                            lastIndex = (groupIndex + 1) * _SHAPES_PER_GROUP - 1;
                            if (lastIndex >= layer.Shapes.Count)
                            {
                                lastIndex = layer.Shapes.Count - 1;
                            }

                            groupInfo = new TreeViewHelperInfo(firstIndex, lastIndex);
                            groupText = string.Format(CultureInfo.CurrentCulture, Resources.GroupNodeTextFormat,
                                (groupInfo.FirstIndex + 1).ToString(CultureInfo.CurrentCulture),
                                (groupInfo.LastIndex + 1).ToString(CultureInfo.CurrentCulture));

                            groupNode = new TreeNode(groupText);
                            groupNode.Tag = groupInfo;
                            groupNode.StateImageIndex = _STATE_NORMAL;
                            groupNode.ImageIndex = _IMAGEINDEX_GROUP_NODE;
                            groupNode.SelectedImageIndex = _IMAGEINDEX_GROUP_NODE;
                            groupNode.Text = groupText;
                            layerNode.Nodes.Add(groupNode);
                            // Each group's shapes are built right away with their own states.
                            // IsLoaded stays false, so the first expansion rebuilds them once
                            // more.
                            LoadGroupNodes(groupNode);
                        }
                    }
                    else
                    {
                        // Layers within the limit get shape nodes directly under the layer node.
                        for (shapeIndex = 0; shapeIndex < layer.Shapes.Count; shapeIndex += 1)
                        {
                            shape = layer.Shapes[shapeIndex];
                            shapeNode = new TreeNode(shape.ShapeType.ToString());
                            shapeNode.Tag = shape;
                            SetNodeText(shapeNode, shape);
                            SetShapeImage(shapeNode, shape);
                            shapeNode.StateImageIndex = GetShapeStateIndex(shape);
                            layerNode.Nodes.Add(shapeNode);
                        }
                    }
                }
                else
                {
                    // Empty layers get the empty-layer image and no children; their Checked is set
                    // only when the layer is visible.
                    layerNode = new TreeNode();
                    layerNode.Text = layer.Name;
                    layerNode.Tag = layer;
                    layerNode.StateImageIndex = GetLayerStateIndex(layer);
                    _tvwTree.Invalidate();
                    layerNode.ImageIndex = _IMAGEINDEX_EMPTY_LAYER_NODE;
                    layerNode.SelectedImageIndex = _IMAGEINDEX_EMPTY_LAYER_NODE;
                    if (layer.Visible)
                    {
                        layerNode.Checked = true;
                    }
                    _tvwTree.Nodes.Add(layerNode);
                }
            }
            _loading = false;
        }

        private void SetShapeImage(TreeNode node, ShapeBase shape)
        {
            // The image index is the mapped offset plus _IMAGEINDEX_FIRST_SHAPE. Example: Text
            // maps to 8 and gets image 11. A type with no entry uses offset 0, which gives the
            // Point image.
            int imageIndex = 0;
            object mappedIndex = _shapeMapper[shape.ShapeType];
            if (mappedIndex != null)
            {
                imageIndex = (int)mappedIndex;
            }
            node.ImageIndex = imageIndex + _IMAGEINDEX_FIRST_SHAPE;
            node.SelectedImageIndex = imageIndex + _IMAGEINDEX_FIRST_SHAPE;
        }

        #endregion

        #region Ikusgarritasuna eta gaitasuna

        /// <summary>
        /// Shape edo layer baten egoera (ikusgai/gaituta) aldatu eta entitateetara eramaten du.
        /// </summary>
        private void ManageCheckBox(TreeNode nodeParent, TreeNode node, bool toggleVisible, bool toggleEnabled)
        {
            // Calls made while BuildTree runs are ignored.
            if (_loading)
            {
                return;
            }

            // The layer returned by UpdateStateImages is applied first, leaving its shapes
            // untouched. Then the clicked node is applied: a shape on its own, or a layer together
            // with all of its shapes.
            if (nodeParent != null)
            {
                ApplyLayerState(nodeParent, toggleVisible, toggleEnabled, false);
            }

            if (node.Tag is ShapeBase)
            {
                ApplyShapeState(node, toggleVisible, toggleEnabled);
                return;
            }

            if (node.Tag is Layer)
            {
                ApplyLayerState(node, toggleVisible, toggleEnabled, true);
            }
        }

        /// <summary>
        /// Nodoaren egoera-irudiak eguneratzen ditu. Layer-a ere aldatu behar bada, haren nodoa itzultzen du.
        /// </summary>
        private static TreeNode UpdateStateImages(TreeNode node, bool toggleVisible, bool toggleEnabled)
        {
            // For a shape node, the state is toggled from the shape's current Visible and Enabled.
            // If a hidden shape is shown inside a hidden layer, the layer's hidden bit is copied
            // from the shape's new state, so the layer is shown too; the enabled case works the
            // same with the disabled bit. Example: with the shape at 1 and the layer at 1,
            // toggling visibility gives the shape 0 and the layer CombineStateIndex(true, 1, 0) =
            // 0.
            TreeNode changedLayerNode = null;

            if (node.Tag is ShapeBase)
            {
                ShapeBase shape = node.Tag as ShapeBase;
                bool hidden = shape.Visible == false;
                bool disabled = shape.Enabled == false;
                node.StateImageIndex = GetToggledStateIndex(toggleVisible, toggleEnabled, hidden, disabled);

                if (toggleVisible & hidden)
                {
                    TreeNode layerNode = null;
                    // The layer node is the parent, or the grandparent when the shape sits in a
                    // group.
                    if (node.Parent.Tag is Layer)
                    {
                        layerNode = node.Parent;
                    }
                    if (node.Parent.Tag is TreeViewHelperInfo)
                    {
                        layerNode = node.Parent.Parent;
                    }

                    Layer layer = layerNode.Tag as Layer;
                    bool layerHidden = layer.Visible == false;
                    bool layerDisabled = layer.Enabled == false;
                    if (layerHidden)
                    {
                        int layerState = GetStateIndex(layerHidden, layerDisabled);
                        layerNode.StateImageIndex = CombineStateIndex(true, layerState, node.StateImageIndex);
                        changedLayerNode = layerNode;
                    }
                }

                if (toggleEnabled & disabled)
                {
                    TreeNode layerNode = null;
                    if (node.Parent.Tag is Layer)
                    {
                        layerNode = node.Parent;
                    }
                    if (node.Parent.Tag is TreeViewHelperInfo)
                    {
                        layerNode = node.Parent.Parent;
                    }

                    Layer layer = layerNode.Tag as Layer;
                    bool layerHidden = layer.Visible == false;
                    bool layerDisabled = layer.Enabled == false;
                    if (layerDisabled)
                    {
                        int layerState = GetStateIndex(layerHidden, layerDisabled);
                        layerNode.StateImageIndex = CombineStateIndex(false, layerState, node.StateImageIndex);
                        changedLayerNode = layerNode;
                    }
                }
            }

            // For a layer node, the layer's own state is toggled. Each shape node takes the
            // toggled bit from the layer and keeps the other bit from its shape's model state.
            // Example: a disabled shape (2) in a layer toggled to hidden (1) gets
            // CombineStateIndex(true, 2, 1) = 3.
            if (node.Tag is Layer)
            {
                Layer layer = node.Tag as Layer;
                bool hidden = layer.Visible == false;
                bool disabled = layer.Enabled == false;
                int layerState = GetToggledStateIndex(toggleVisible, toggleEnabled, hidden, disabled);
                node.StateImageIndex = layerState;

                // In grouped layers the shape nodes sit one level down, under each group node.
                if (layer.Shapes.Count > _SHAPES_PER_GROUP)
                {
                    foreach (TreeNode groupNode in node.Nodes)
                    {
                        foreach (TreeNode shapeNode in groupNode.Nodes)
                        {
                            shapeNode.StateImageIndex = CombineStateIndex(toggleVisible, GetChildStateIndex(shapeNode), layerState);
                        }
                    }
                }
                else
                {
                    foreach (TreeNode shapeNode in node.Nodes)
                    {
                        shapeNode.StateImageIndex = CombineStateIndex(toggleVisible, GetChildStateIndex(shapeNode), layerState);
                    }
                }
            }

            return changedLayerNode;
        }

        private static int GetChildStateIndex(TreeNode shapeNode)
        {
            // Reads the model flags, not the node's current state image.
            ShapeBase shape = shapeNode.Tag as ShapeBase;
            return GetStateIndex(shape.Visible == false, shape.Enabled == false);
        }

        /// <summary>
        /// Egoera bitak nahasten ditu: takeHidden bada, ezkutuko bita bigarrenetik hartzen da, bestela lehenengotik.
        /// </summary>
        private static int CombineStateIndex(bool takeHidden, int state, int sourceState)
        {
            // Example: takeHidden true with state 2 and sourceState 1 gives (1 & 1) | (2 & 2) = 3.
            // With takeHidden false, the same inputs give (2 & 1) | (1 & 2) = 0.
            if (takeHidden)
            {
                return (sourceState & _STATE_HIDDEN) | (state & _STATE_DISABLED);
            }
            return (state & _STATE_HIDDEN) | (sourceState & _STATE_DISABLED);
        }

        private void ApplyShapeState(TreeNode node, bool toggleVisible, bool toggleEnabled)
        {
            // Reads the node's state index, already toggled by UpdateStateImages, and copies only
            // the toggled flag into the shape. ValueChanged is raised either way.
            ShapeBase shape = (ShapeBase)node.Tag;
            ShapeEventArgs shapeEventArgs = new ShapeEventArgs(shape);

            if (toggleVisible)
            {
                if (node.StateImageIndex == _STATE_HIDDEN || node.StateImageIndex == _STATE_HIDDEN_DISABLED)
                {
                    shape.Visible = false;
                }
                if (node.StateImageIndex == _STATE_NORMAL || node.StateImageIndex == _STATE_DISABLED)
                {
                    shape.Visible = true;
                }
            }

            if (toggleEnabled)
            {
                if (node.StateImageIndex == _STATE_DISABLED || node.StateImageIndex == _STATE_HIDDEN_DISABLED)
                {
                    shape.Enabled = false;
                }
                if (node.StateImageIndex == _STATE_NORMAL || node.StateImageIndex == _STATE_HIDDEN)
                {
                    shape.Enabled = true;
                }
            }

            if (ValueChanged != null)
            {
                ValueChanged(this, shapeEventArgs);
            }
        }

        private void ApplyLayerState(TreeNode node, bool toggleVisible, bool toggleEnabled, bool applyToShapes)
        {
            // Visibility takes precedence: when both flags are set, only visibility is applied.
            // MouseDownEvent always sets exactly one of them.
            if (toggleVisible)
            {
                ApplyLayerVisibility(node, applyToShapes);
                return;
            }

            if (toggleEnabled)
            {
                ApplyLayerEnabled(node, applyToShapes);
            }
        }

        private void ApplyLayerVisibility(TreeNode layerNode, bool applyToShapes)
        {
            // Visible is derived from the node's state index: 1 or 3 hide the layer, 0 or 2 show
            // it. Any other index leaves the layer untouched and raises nothing.
            Layer layer = (Layer)layerNode.Tag;
            bool visible;

            if (layerNode.StateImageIndex == _STATE_HIDDEN || layerNode.StateImageIndex == _STATE_HIDDEN_DISABLED)
            {
                visible = false;
            }
            else if (layerNode.StateImageIndex == _STATE_NORMAL || layerNode.StateImageIndex == _STATE_DISABLED)
            {
                visible = true;
            }
            else
            {
                return;
            }

            layer.Visible = visible;
            if (VisibilityValueChanged != null)
            {
                VisibilityValueChanged(this, new LayerDataEventArgs(layer));
            }

            // With applyToShapes, every shape in the layer gets the layer's value, overriding each
            // shape's own visibility.
            if (!applyToShapes)
            {
                return;
            }

            if (layer.Shapes.Count > _SHAPES_PER_GROUP)
            {
                foreach (TreeNode groupNode in layerNode.Nodes)
                {
                    // In a grouped layer, a group whose first child has no shape tag is first
                    // rebuilt with the layer's state index; then every shape under each group is
                    // set.
                    if ((ShapeBase)groupNode.Nodes[0].Tag == null)
                    {
                        LoadGroupNodes(groupNode, layerNode.StateImageIndex);
                    }
                    foreach (TreeNode shapeNode in groupNode.Nodes)
                    {
                        ((ShapeBase)shapeNode.Tag).Visible = visible;
                    }
                }
                return;
            }

            foreach (TreeNode shapeNode in layerNode.Nodes)
            {
                ((ShapeBase)shapeNode.Tag).Visible = visible;
            }
        }

        private void ApplyLayerEnabled(TreeNode layerNode, bool applyToShapes)
        {
            // Same rule on the disabled bit: 2 or 3 disable the layer, 0 or 1 enable it. The
            // change is reported through VisibilityValueChanged.
            Layer layer = (Layer)layerNode.Tag;
            bool enabled;

            if (layerNode.StateImageIndex == _STATE_DISABLED || layerNode.StateImageIndex == _STATE_HIDDEN_DISABLED)
            {
                enabled = false;
            }
            else if (layerNode.StateImageIndex == _STATE_NORMAL || layerNode.StateImageIndex == _STATE_HIDDEN)
            {
                enabled = true;
            }
            else
            {
                return;
            }

            layer.Enabled = enabled;
            if (VisibilityValueChanged != null)
            {
                VisibilityValueChanged(this, new LayerDataEventArgs(layer));
            }

            if (!applyToShapes)
            {
                return;
            }

            if (layer.Shapes.Count > _SHAPES_PER_GROUP)
            {
                // Grouped layers are handled as in ApplyLayerVisibility, setting Enabled on each
                // shape under every group.
                foreach (TreeNode groupNode in layerNode.Nodes)
                {
                    if ((ShapeBase)groupNode.Nodes[0].Tag == null)
                    {
                        LoadGroupNodes(groupNode, layerNode.StateImageIndex);
                    }
                    foreach (TreeNode shapeNode in groupNode.Nodes)
                    {
                        ((ShapeBase)shapeNode.Tag).Enabled = enabled;
                    }
                }
                return;
            }

            foreach (TreeNode shapeNode in layerNode.Nodes)
            {
                ((ShapeBase)shapeNode.Tag).Enabled = enabled;
            }
        }

        private static int GetToggledStateIndex(bool toggleVisible, bool toggleEnabled, bool hidden, bool disabled)
        {
            // Flips the requested flags before encoding them. Example: a hidden, enabled item (1)
            // with toggleEnabled becomes hidden and disabled, index 3.
            if (toggleVisible)
            {
                hidden = !hidden;
            }
            if (toggleEnabled)
            {
                disabled = !disabled;
            }
            return GetStateIndex(hidden, disabled);
        }

        private static int GetStateIndex(bool hidden, bool disabled)
        {
            // Encodes the flags as 0 for neither, 1 for hidden, 2 for disabled and 3 for both,
            // matching the bit layout CombineStateIndex uses.
            if (!hidden && !disabled)
            {
                return _STATE_NORMAL;
            }
            if (!hidden)
            {
                return _STATE_DISABLED;
            }
            if (!disabled)
            {
                return _STATE_HIDDEN;
            }
            return _STATE_HIDDEN_DISABLED;
        }

        #endregion

        #region Shapes tree helper

        /// <summary>
        /// Sagua nodoaren egoera-irudiaren ikusgarritasun zatian dagoen aztertzeko.
        /// </summary>
        private static bool IsMouseOn_VisibleImage(TreeNode pTreeNode, int x, int y)
        {
            // The hit area is the left 8 pixels of the 16-pixel state-image area that
            // IsMouseOn_StateImage tests, placed 32 pixels left of the node's label. Example: with
            // Bounds.Left at 50 it spans x 18 to 25; clicks at x 26 to 33 hit the rest of the
            // image and toggle enabled instead.
            Rectangle bounds = pTreeNode.Bounds;
            Rectangle rect = new Rectangle(bounds.Left - 32, bounds.Top, 8, 14);
            return rect.Contains(x, y);
        }

        /// <summary>
        /// Sagua nodoaren egoera-irudiaren gainean dagoen aztertzeko.
        /// </summary>
        private static bool IsMouseOn_StateImage(TreeNode pTreeNode, int x, int y)
        {
            // The area is 16 by 14 pixels from Bounds.Left - 32 and covers both halves of the
            // state image.
            Rectangle bounds = pTreeNode.Bounds;
            Rectangle rect = new Rectangle(bounds.Left - 32, bounds.Top, 16, 14);
            return rect.Contains(x, y);
        }

        #endregion

        private void SetDefaultImages()
        {
            // Gives the eleven built-in types offsets 0 to 10. SetShapeImages numbers other types
            // from the count this leaves, 11.
            _shapeMapper.Add(ShapeType.Point, 0);
            _shapeMapper.Add(ShapeType.Line, 1);
            _shapeMapper.Add(ShapeType.Arc, 2);
            _shapeMapper.Add(ShapeType.Circle, 3);
            _shapeMapper.Add(ShapeType.Ellipse, 4);
            _shapeMapper.Add(ShapeType.Rectangle, 5);
            _shapeMapper.Add(ShapeType.Polyline, 6);
            _shapeMapper.Add(ShapeType.Spline, 7);
            _shapeMapper.Add(ShapeType.Text, 8);
            _shapeMapper.Add(ShapeType.Barcode, 9);
            _shapeMapper.Add(ShapeType.Image, 10);
        }

        public void SetShapeImages(IList<ShapeImageMapper> shapeImageMapList)
        {
            int itemIndex;
            int sizeOfImageList;
            ShapeImageMapper shapeImageMapper;

            // Built-in types keep their images and only other types are added. Each mapped index
            // is the entry count before the call plus the number of types added before it. A
            // type already in the map throws, as Hashtable.Add rejects duplicate keys.
            sizeOfImageList = _shapeMapper.Count;

            for (itemIndex = 0; itemIndex < shapeImageMapList.Count; itemIndex += 1)
            {
                shapeImageMapper = shapeImageMapList[itemIndex];
                // Example: two custom types given to a fresh control get offsets 11 and 12, which
                // SetShapeImage draws as images 14 and 15.
                switch (shapeImageMapper.ShapeType)
                {
                    case ShapeType.Point:
                    case ShapeType.Line:
                    case ShapeType.Arc:
                    case ShapeType.Circle:
                    case ShapeType.Ellipse:
                    case ShapeType.Rectangle:
                    case ShapeType.Polyline:
                    case ShapeType.Spline:
                    case ShapeType.Text:
                    case ShapeType.Barcode:
                    case ShapeType.Image:
                        {
                            break;
                        }
                    default:
                        {
                            _shapeMapper.Add(shapeImageMapper.ShapeType, sizeOfImageList);
                            _imageList.Images.Add(shapeImageMapper.Image);
                            sizeOfImageList += 1;
                            break;
                        }
                }
            }
        }

        internal void SetControlEvents(CanvasControl control)
        {
            // Selection and invalidation events from the canvas rebuild the tree, and a click
            // selects the clicked shape; then the canvas's document is loaded. Each call adds
            // another set of handlers to the control.
            control.OnSelectItem += new EventHandler<ShapeEventArgs>(SelectedShapeValueChangedEvent);
            control.OnClickItem += new EventHandler<ShapeEventArgs>(ClickEvent);
            control.OnInvalidateCanvasChanged += new EventHandler<ShapeEventArgs>(CanvasChangedEvent);
            SetDataSource(control.ShapeDocument);
        }

        internal void SetDataSource(ShapeDocument shapeDoc)
        {
            // The document is replaced and the tree rebuilt without _updating, so selections made
            // here run the AfterSelect handler.
            _shapeDocument = shapeDoc;
            LoadTree();

            if (_tvwTree.Nodes.Count > 0)
            {
                _tvwTree.SelectedNode = _tvwTree.Nodes[0];
            }
        }

        internal void RefreshNodes()
        {
            // Entry point for other classes; the rebuild keeps expanded nodes and the selected
            // layer position.
            RefreshTree();
        }

        internal void SetShapeDataWithBoundClick(IList<ShapeBase> shapes)
        {
            // Same rule as ClickEvent for a shape list: the first shape is selected and revealed,
            // and an empty list moves to the layer of the current selection.
            if (shapes.Count > 0)
            {
                SelectShape(shapes[0]);
                return;
            }
            SelectLayerOfSelection();
        }

        protected override void Dispose(bool disposing)
        {
            // The components container owns both image lists, so disposing it releases them.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the panels, tool strip and tree, and loads both image lists and the layout from
        /// the control's resources. It wires the tree's BeforeExpand, AfterSelect and MouseDown
        /// events and the move buttons' Click events to the handlers above. _stateImageList becomes
        /// the tree's StateImageList, so state indices 0 to 3 select its images.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(TreeExplorer));
            this._treePanel = new Panel();
            this._imageList = new ImageList(this.components);
            this._stateImageList = new ImageList(this.components);
            this._toolPanel = new Panel();
            this._toolStrip = new ToolStrip();
            this._moveUpButton = new ToolStripButton();
            this._moveDownButton = new ToolStripButton();
            this._contentPanel = new Panel();
            this._tvwTree = new ExplorerTreeView();
            this._treePanel.SuspendLayout();
            this._toolPanel.SuspendLayout();
            this._toolStrip.SuspendLayout();
            this._contentPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // _treePanel
            // 
            this._treePanel.Controls.Add(this._tvwTree);
            resources.ApplyResources(this._treePanel, "_treePanel");
            this._treePanel.Name = "_treePanel";
            // 
            // _imageList
            // 
            this._imageList.ImageStream = (ImageListStreamer)resources.GetObject("_imageList.ImageStream");
            this._imageList.TransparentColor = Color.Transparent;
            // 
            // _stateImageList
            // 
            this._stateImageList.ImageStream = (ImageListStreamer)resources.GetObject("_stateImageList.ImageStream");
            this._stateImageList.TransparentColor = Color.Transparent;
            // 
            // _toolPanel
            // 
            this._toolPanel.Controls.Add(this._toolStrip);
            resources.ApplyResources(this._toolPanel, "_toolPanel");
            this._toolPanel.Name = "_toolPanel";
            // 
            // _toolStrip
            // 
            resources.ApplyResources(this._toolStrip, "_toolStrip");
            this._toolStrip.Items.AddRange(new ToolStripItem[] {
                this._moveUpButton,
                this._moveDownButton});
            this._toolStrip.Name = "_toolStrip";
            // 
            // _moveUpButton
            // 
            this._moveUpButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this._moveUpButton, "_moveUpButton");
            this._moveUpButton.Name = "_moveUpButton";
            this._moveUpButton.Click += new EventHandler(this.MoveUpClickEvent);
            // 
            // _moveDownButton
            // 
            this._moveDownButton.DisplayStyle = ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this._moveDownButton, "_moveDownButton");
            this._moveDownButton.Name = "_moveDownButton";
            this._moveDownButton.Click += new EventHandler(this.MoveDownClickEvent);
            // 
            // _contentPanel
            // 
            this._contentPanel.Controls.Add(this._treePanel);
            resources.ApplyResources(this._contentPanel, "_contentPanel");
            this._contentPanel.Name = "_contentPanel";
            // 
            // _tvwTree
            // 
            this._tvwTree.FullRowSelect = true;
            resources.ApplyResources(this._tvwTree, "_tvwTree");
            this._tvwTree.HideSelection = false;
            this._tvwTree.ImageList = this._imageList;
            this._tvwTree.Name = "_tvwTree";
            this._tvwTree.StateImageList = this._stateImageList;
            this._tvwTree.BeforeExpand += new TreeViewCancelEventHandler(this._tvwTree_BeforeExpand);
            this._tvwTree.AfterSelect += new TreeViewEventHandler(this.TreeViewSelectedIndexChanged);
            this._tvwTree.MouseDown += new MouseEventHandler(this.MouseDownEvent);
            // 
            // TreeExplorer
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this._contentPanel);
            this.Controls.Add(this._toolPanel);
            this.Name = "TreeExplorer";
            this._treePanel.ResumeLayout(false);
            this._toolPanel.ResumeLayout(false);
            this._toolPanel.PerformLayout();
            this._toolStrip.ResumeLayout(false);
            this._toolStrip.PerformLayout();
            this._contentPanel.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Layer handi baten shape multzo baten (lehen eta azken indizea) informazioa.
        /// </summary>
        private class TreeViewHelperInfo
        {
            /// <summary>
            /// Inclusive index range of one group within its layer's Shapes list, fixed when the
            /// group node is created.
            /// </summary>
            private int _firstIndex;
            private int _lastIndex;
            private bool _isLoaded;

            public TreeViewHelperInfo(int firstIndex, int lastIndex)
            {
                _firstIndex = firstIndex;
                _lastIndex = lastIndex;
            }

            public int FirstIndex
            {
                get { return _firstIndex; }
            }

            public int LastIndex
            {
                get { return _lastIndex; }
            }

            /// <summary>
            /// Set by the BeforeExpand handler after the first rebuild of the group's children.
            /// BuildTree creates fresh instances, so it starts false again after every rebuild.
            /// </summary>
            public bool IsLoaded
            {
                get { return _isLoaded; }
                set { _isLoaded = value; }
            }
        }
    }
}
