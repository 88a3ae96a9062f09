/*
 * Shows a ShapeDocument in a WinForms tree with one root node per layer and the layer's shapes
 * beneath it. Layers with more than 4000 shapes get page nodes in between. The user can reorder
 * shapes and layers and toggle each node's rejected and recognition-questionable flags. Selection
 * flows both ways: treeView_AfterSelect turns tree selections into shape, layer and page events,
 * while the handlers that AddShapeMouseEvents wires to a CanvasControl rebuild the tree or select
 * the matching node. A left click on a state image first changes the images through
 * InvertDecisionState, and ProcessDecisionChange then reads those images back to write the model's
 * flags. PopulateTree(ShapeDocument) must run before any path that reads _document.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using WelveVex.ScanDevice;

namespace WelveVex.Extension.SMAPI.Controls
{
	public class TreeExplorer : UserControl
	{
		/// <summary>
		/// Document whose layers are listed in the tree. It is assigned only by
		/// PopulateTree(ShapeDocument) and is read by the move buttons and by SelectShape, which
		/// find a root node by the layer's position in Layers.
		/// </summary>
		private ShapeDocument _document;
		/// <summary>
		/// While true, treeView_AfterSelect raises no events. SelectShape and RefreshTree set it
		/// around their node changes and selections, so selections made in code are not reported
		/// back as user selections.
		/// </summary>
		private bool blockAfterSelectForNodesToBeRemovedOrAdded;
		/// <summary>
		/// True only while PopulateTreeView builds nodes; ProcessDecisionChange writes no flags
		/// while it is set.
		/// </summary>
		private bool isPopulatingTree;
		/// <summary>
		/// A layer with more than this many shapes gets page nodes of this size, the last page
		/// holding the rest. PopulateTreeView, GetShapeNodes and GetLayerShapesForUpdate all use
		/// the same strict greater-than test, so a layer of exactly 4000 shapes is not paged.
		/// </summary>
		private const int pagingCount = 4000;


		private const int _blackRed = 0;
		private const int _black= 1;
		private const int _red = 2;
		private const int _error = 3;
		private const int _unknown = 4;
		private const int _checkingForEvents = 5;



		/// <summary>
		/// Decision states double as state image indexes and as bit flags: 1 marks
		/// recognition-questionable and 2 marks rejected, so 3 = 2 | 1 carries both, which
		/// MergeDecisionState relies on. Page nodes use state image 4, which is none of these.
		/// </summary>
		private const int _decisionNone = 0;
		private const int _decisionRecQuestionable = 1;
		private const int _decisionRejected = 2;
		private const int _decisionRejectedRecQuestionable = 3;


		/// <summary>
		/// Maps a ScanShapeType to an image slot counted from 0; SetShapeImage adds 4 to reach the
		/// real image. Its Count gives SetShapeImages the next free slot, so the defaults must be
		/// added first.
		/// </summary>
		private Hashtable _shapeImageMap;

		/// <summary>
		/// Layer node from the last layer selection reported by treeView_AfterSelect;
		/// SelectCurrentLayer falls back to it.
		/// </summary>
		private TreeNode _previouslySelectedLayer;

		private System.ComponentModel.IContainer components;
		private ImageList imageList_Decisions;
		private ImageList imageList_Shapes;
		private ExplorerTreeView treeView;
		private Panel panelTree;
		private Panel panelToolStrip;
		private ToolStrip toolStrip;
		private ToolStripButton toolStripMoveUp;
		private ToolStripButton toolStripMoveDown;
		private Panel panelMain;

		/// <summary>
		/// The image map is created after InitializeComponent and filled with the built-in types at
		/// once, before SetShapeImages can extend it.
		/// </summary>
		public TreeExplorer()
		{
			this.InitializeComponent();
			_shapeImageMap = new Hashtable();
			AddDefaultShapeImages();
		}

		/// <summary>
		/// Raised from treeView_AfterSelect when a shape node becomes selected while events are not
		/// blocked.
		/// </summary>
		internal event EventHandler<ShapeEventArgs> ShapeSelectedEvent;
		/// <summary>
		/// Raised after ProcessDecisionChangeOnShape has written a shape's flag from its new state
		/// image.
		/// </summary>
		internal event EventHandler<ShapeEventArgs> ShapeDecisionStateChangedEvent;
		/// <summary>
		/// Raised from treeView_AfterSelect for a layer node; SelectLayer and SelectCurrentLayer
		/// trigger it because they do not block selection events.
		/// </summary>
		internal event EventHandler<LayerEventArgs> LayerSelectedEvent;
		/// <summary>
		/// Raised after a layer's flag is written but before its shapes get the same value, so
		/// handlers still see the shapes' old flags.
		/// </summary>
		internal event EventHandler<LayerEventArgs> LayerDecisionStateChangedEvent;
		/// <summary>
		/// Raised when the selected node's tag converts to the same string as the DocumentNodeText
		/// resource.
		/// </summary>
		internal event EventHandler PageSelectedEvent;
		/// <summary>
		/// Raised when the selection becomes empty or lands on a page node.
		/// </summary>
		internal event EventHandler NoPageSelectedEvent;

		/// <summary>
		/// This event is raised after the user moved a shape up or down
		/// </summary>
		internal event EventHandler<ShapeEventArgs> UpdateScanShapeSelectionForMovingUpDownEvent;


		/// <summary>
		/// This event is raised after the user moved a layer up or down
		/// </summary>
		internal event EventHandler<LayerEventArgs> UpdateScanLayerSelectionForMovingUpDownEvent;

		/// <summary>
		/// A shape, layer or matching-tag node raises its own event and returns. An empty selection
		/// or a page node falls through to NoPageSelectedEvent.
		/// </summary>
		private void treeView_AfterSelect(object sender, TreeViewEventArgs e)
		{

			// this should be called when there are nodes to be removed or added
			if (!blockAfterSelectForNodesToBeRemovedOrAdded)
			{
				TreeNode selectedNode = this.treeView.SelectedNode;

				if (selectedNode != null && !IsPageNode(selectedNode))
				{
					// A node without a tag returns before any event, NoPageSelectedEvent included.
					if (selectedNode.Tag == null)
					{
						return;
					}

					if (selectedNode.Tag is ScanShape && ShapeSelectedEvent != null)
					{
						ShapeSelectedEvent(this, new ShapeEventArgs((ScanShape)selectedNode.Tag));
					}

					if (selectedNode.Tag is ScanLayer && LayerSelectedEvent != null)
					{
						ScanLayer layer = (ScanLayer)selectedNode.Tag;
						LayerSelectedEvent(this, new LayerEventArgs(layer));
						// Stored so that SelectCurrentLayer can return to this layer when a later
						// selection has no containing layer.
						_previouslySelectedLayer = selectedNode;
					}

					if (selectedNode.Tag.ToString() == Properties.Resources.DocumentNodeText && this.PageSelectedEvent != null)
					{
						this.PageSelectedEvent(this, EventArgs.Empty);
					}
					return;
				}

				if (this.NoPageSelectedEvent != null)
				{
					// Hide the page of the tree node selected
					this.NoPageSelectedEvent(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Wired in InitializeComponent but takes no action, so collapsing is never cancelled.
		/// </summary>
		private void treeView_BeforeCollapse(object sender, TreeViewCancelEventArgs e)
		{
		}

		private void treeView_BeforeExpand(object sender, TreeViewCancelEventArgs e)
		{
			// the shapes of a page node are filled in the first time the page is expanded
			if (IsPageNode(e.Node))
			{
				// IsPopulated starts false and PopulateTreeView never sets it. The first expansion
				// of each page therefore rebuilds its already filled shape nodes from the model,
				// taking fresh decision images. Later expansions keep the nodes until the next
				// rebuild creates new page data.
				if (!((DummyTreeNodeData)e.Node.Tag).IsPopulated)
				{
					this.PopulatePage(e.Node);
					((DummyTreeNodeData)e.Node.Tag).IsPopulated = !Convert.ToBoolean(false);
				}
			}
		}

		/// <summary>
		/// Changes the decision state when user clicks a state image on the tree
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void treeView_MouseDown(object sender, MouseEventArgs e)
		{
			Point p = new Point();
			p.X = e.Location.X;
			p.Y = e.Location.Y;

			TreeNode node = treeView.GetNodeAt(p);
			if (node != null)
			{
				// A right click only selects shape and layer nodes; on other nodes the current
				// selection stays.
				if (e.Button == MouseButtons.Right)
				{
					if (node.Tag is ScanShape || node.Tag is ScanLayer)
					{
						this.treeView.SelectedNode = node;
					}
				}
				else if (e.Button == MouseButtons.Left)
				{
					// Only shape and layer nodes take decision clicks. Any left-clicked node, page
					// nodes included, is selected at the end, which runs the AfterSelect handler.
					if (node.Tag is ScanShape || node.Tag is ScanLayer)
					{
						// only feedback question shape
						if (IncludeRequestedFeedbackOnlyCheckBox(node, e.Location.X, e.Location.Y))
						{
							// check the rejected check box
							bool isRejected = IsRejectedImageClicked(node, e.Location.X, e.Location.Y);

							// check the recognition checkbox
							bool isRecQuestionable = !isRejected;
							// Exactly one flag is toggled per click. The images are changed first
							// because ProcessDecisionChange reads the new flag values from them,
							// so swapping these two calls would write the old values.
							TreeNode changedNode = InvertDecisionState(node, isRejected, isRecQuestionable);

							this.treeView.Invalidate();

							// Fire the change event for parent layer and the clicked node
							ProcessDecisionChange(changedNode, node, isRejected, isRecQuestionable);
						}
					}
					// if the node is changed properly, make it selected
					this.treeView.SelectedNode = node;
				}
			}
		}

		/// <summary>
		/// Selects the node of the first shape in the event, which raises no selection event. With
		/// no shapes it falls back to the containing or last selected layer, which can raise
		/// LayerSelectedEvent.
		/// </summary>
		private void OnSingleShapeSelectedEventHandler(object sender, ShapeEventArgs e)
		{
			IEnumerator<ScanShape> shapes = e.GetShapes().GetEnumerator();

			if (shapes.MoveNext())
			{
				this.SelectShape(shapes.Current);
			}
			else this.SelectCurrentLayer();
		}

		/// <summary>
		/// Any shape selection on the canvas rebuilds the whole tree, keeping open nodes and the
		/// selected layer position.
		/// </summary>
		private void documentViewWindow_ShapeSelectedEventHandler(object sender, ShapeEventArgs e)
		{
			this.RefreshTree();
		}

		/// <summary>
		/// The rebuild recomputes every state image from the shapes' and layers' flags.
		/// </summary>
		private void documentViewWindow_ShapeDecisionChangedEventHandler(object sender, ShapeEventArgs e)
		{
			this.RefreshTree();
		}

		private void toolStripMoveUp_Click(object sender, EventArgs e)
		{
			TreeNode node = this.treeView.SelectedNode;
			if (node != null)
			{
				if (node.Tag is ScanShape)
				{
					ScanShape selectedShape = (ScanShape)node.Tag;
					for (int i = 0; i < _document.Layers.Count; i++)
					{
						IList<ScanShape> shapes = _document.Layers[i].Shapes;
						int selectedShapeIndex = shapes.IndexOf(selectedShape);
						// A shape already first in its layer is not moved, and shapes never change
						// layers. Example: shapes A, B, C with C selected become A, C, B.
						if (selectedShapeIndex > 0)
						{
							shapes.RemoveAt(selectedShapeIndex);
							shapes.Insert(selectedShapeIndex - 1, selectedShape);

							// The tree is rebuilt before reselecting so that SelectShape finds the
							// new node, which may now sit on another page. SelectShape blocks
							// events, so the move is reported only through
							// UpdateScanShapeSelectionForMovingUpDownEvent.
							this.RefreshTree();

							this.SelectShape(selectedShape);

							if (UpdateScanShapeSelectionForMovingUpDownEvent != null)
							{
								UpdateScanShapeSelectionForMovingUpDownEvent(this, new ShapeEventArgs(selectedShape));
							}

							break;
						}
					}


				}
				else if (node.Tag is ScanLayer)
				{

					ScanLayer layerToMoveUp = (ScanLayer)node.Tag;

					IList<ScanLayer> layers = _document.Layers;
					int layerIndex = layers.IndexOf(layerToMoveUp);
					// Index 0 and a layer missing from the document are left alone. RefreshTree
					// restores the old selected position, which now holds the other layer.
					// SelectLayer then moves the selection to the moved layer and raises
					// LayerSelectedEvent.
					if (layerIndex > 0)
					{
						layers.RemoveAt(layerIndex);
						layers.Insert(layerIndex - 1, layerToMoveUp);

						this.RefreshTree();
						this.SelectLayer(layerToMoveUp);

						if (UpdateScanLayerSelectionForMovingUpDownEvent != null)
						{
							UpdateScanLayerSelectionForMovingUpDownEvent(this, new LayerEventArgs(layerToMoveUp));
						}
					}
				}
			}
		}

		private void toolStripMoveDown_Click(object sender, EventArgs e)
		{

			TreeNode node = this.treeView.SelectedNode;
			if (node != null)
			{
				if (node.Tag is ScanShape)
				{
					ScanShape selectedShape = (ScanShape)node.Tag;

					for (int i = 0; i < _document.Layers.Count; i++)
					{
						IList<ScanShape> shapes = _document.Layers[i].Shapes;
						int index = shapes.IndexOf(selectedShape);
						if (index >= 0)

						{
							// The last shape of its layer is not moved. Example: shapes A, B, C
							// with A selected become B, A, C.
							if (index < shapes.Count - 1)
							{
								shapes.RemoveAt(index);
								shapes.Insert(index + 1, selectedShape);

								this.RefreshTree();
								this.SelectShape(selectedShape);
								if (UpdateScanShapeSelectionForMovingUpDownEvent != null)
								{
									UpdateScanShapeSelectionForMovingUpDownEvent(this, new ShapeEventArgs(selectedShape));
								}
								break;
							}
						}
					}
				}
				else if (node.Tag is ScanLayer)
				{
					ScanLayer layerToMoveDown = (ScanLayer)node.Tag;
					IList<ScanLayer> layers = _document.Layers;
					int layerIndex = layers.IndexOf(layerToMoveDown);
					if (layerIndex >= 0)
					{
						// The last layer stays in place; the rest mirrors the move-up path.
						if (layerIndex < layers.Count - 1)
						{
							layers.RemoveAt(layerIndex);
							layers.Insert(layerIndex + 1, layerToMoveDown);

							this.RefreshTree();
							this.SelectLayer(layerToMoveDown);
							if (UpdateScanLayerSelectionForMovingUpDownEvent != null)
							{
								UpdateScanLayerSelectionForMovingUpDownEvent(this, new LayerEventArgs(layerToMoveDown));
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Populate the tree
		/// </summary>
		private void PopulateTree()
		{
			// The selected layer's position is read before the nodes are cleared, and reading it
			// selects root 0 when nothing is selected. This method does not block events, so a
			// call from PopulateTree(ShapeDocument) can raise LayerSelectedEvent, while
			// RefreshTree blocks them.
			int selectedIndex = SelectedLayerIndex();
			ClearTreeNodes();

			// update the tree view with the information from the document
			this.PopulateTreeView(_document);

			//Put the selection back
			RestoreLayerSelection(selectedIndex);

			// Only the first root is expanded here; RefreshTree afterwards reopens whatever else
			// was open.
			if (treeView.Nodes.Count > 0)
			{
				treeView.Nodes[0].Expand();
			}
		}

		private void ClearTreeNodes()
		{
			this.treeView.Nodes.Clear();
		}

		/// <summary>
		/// If the saved position is -1 or past the new root count, SelectedLayerIndex runs again;
		/// with the selection emptied by the rebuild, it selects root 0. Example: layer 4 selected,
		/// then a rebuild with 3 layers selects root 0.
		/// </summary>
		private void RestoreLayerSelection(int selectedIndex)
		{
			if (selectedIndex >= 0 && selectedIndex < treeView.Nodes.Count)
			{
				treeView.SelectedNode = treeView.Nodes[selectedIndex];
				return;
			}

			selectedIndex = SelectedLayerIndex();
			if (selectedIndex >= 0 && selectedIndex < treeView.Nodes.Count)
			{
				treeView.SelectedNode = treeView.Nodes[selectedIndex];
			}
		}

		#region Helper methods for TreeView

		/// <summary>
		/// Uses the root node at the index of the document layer that holds the shape. This works
		/// because PopulateTreeView adds one root node per layer, empty ones included, in document
		/// order. For an unpaged layer the shape is found among the layer's children. For a paged
		/// layer the right page is filled if empty, opened and searched.
		/// </summary>
		private void SelectShape(ScanShape selectedShape)
		{
			this.blockAfterSelectForNodesToBeRemovedOrAdded = true;
			this.treeView.BeginUpdate();

			TreeNode layerNode = null;
			TreeNode shapeNode = null;
			int shapeIndex = -1;

			for (int i = 0; i < _document.Layers.Count; i++)
			{
				shapeIndex = _document.Layers[i].Shapes.IndexOf(selectedShape);
				if (shapeIndex >= 0)
				{
					layerNode = treeView.Nodes[i];
					shapeNode = CheckToSeeShapeNodeAlreadyExistsInLayerTree(layerNode.FirstNode, selectedShape);
					break;
				}
			}

			if (layerNode != null && layerNode.FirstNode != null && layerNode.FirstNode.Tag is DummyTreeNodeData)
			{
				// find the page that holds the shape
				TreeNode pageNode = layerNode.FirstNode;
				// Pages are in ascending order, so the first page whose PageEnd is not below the
				// index holds the shape. Example: index 9000 with pages ending at 3999, 7999 and
				// 9499 stops at the third page.
				while (pageNode != null && shapeIndex > ((DummyTreeNodeData)pageNode.Tag).PageEnd)
				{
					pageNode = pageNode.NextNode;
				}

				if (pageNode != null)
				{
					if (pageNode.Nodes.Count <= 0)
					{
						this.PopulatePage(pageNode);
					}

					// Other open layers, then other open pages of this layer, are collapsed before
					// expanding, so only the path to the shape stays open.
					if (!layerNode.IsExpanded)
					{
						CollapseExpandedNodes(treeView.Nodes);
						layerNode.Expand();
					}

					if (!pageNode.IsExpanded)
					{
						CollapseExpandedNodes(layerNode.Nodes);
						pageNode.Expand();
					}

					shapeNode = CheckToSeeShapeNodeAlreadyExistsInLayerTree(pageNode.FirstNode, selectedShape);
				}
			}

			this.treeView.EndUpdate();
			// Selecting while the block flag is still set raises no AfterSelect events. If the
			// shape was not found, the selection is cleared.
			this.treeView.SelectedNode = shapeNode;
			this.blockAfterSelectForNodesToBeRemovedOrAdded = false;
		}

		private static void CollapseExpandedNodes(TreeNodeCollection nodes)
		{
			foreach (TreeNode node in nodes)
			{
				if (node.IsExpanded)
				{
					node.Collapse();
				}
			}
		}

		/// <summary>
		/// Matches tags by reference and selects without blocking events, so LayerSelectedEvent is
		/// raised. Nothing changes when no root node holds the layer.
		/// </summary>
		private void SelectLayer(ScanLayer layer)
		{
			for (int i = 0; i < treeView.Nodes.Count; i++)
			{
				if (treeView.Nodes[i].Tag == layer)
				{
					treeView.SelectedNode = treeView.Nodes[i];
				}
			}
		}

		/// <summary>
		/// selects the layer of the current selection or the layer selected before
		/// </summary>
		private void SelectCurrentLayer()
		{
			TreeNode layerNode = null;
			TreeNode selectedNode = this.treeView.SelectedNode;

			if (selectedNode != null && selectedNode.Tag != null)
			{
				layerNode = GetContainingLayerNode(selectedNode);
			}

			// With no selection, or a selection without a containing layer, the layer node from
			// the last layer selection is used. With neither, the selection is left as it is.
			if (layerNode == null && _previouslySelectedLayer != null)
			{
				layerNode = _previouslySelectedLayer;
			}

			if (layerNode != null)
			{
				this.treeView.SelectedNode = layerNode;
			}
		}

		/// <summary>
		/// Looks at most two levels up, which covers a shape directly under its layer and a shape
		/// under a page node. A root node whose tag is not a layer gives null.
		/// </summary>
		private static TreeNode GetContainingLayerNode(TreeNode node)
		{
			if (node.Tag is ScanLayer)
			{
				return node;
			}

			TreeNode layerNode = node.Parent;
			if (layerNode != null && !(layerNode.Tag is ScanLayer))
			{
				layerNode = layerNode.Parent;
				if (!(layerNode.Tag is ScanLayer))
				{
					layerNode = null;
				}
			}
			return layerNode;
		}

		/// <summary>
		/// Rebuilds the tree and keeps the expanded nodes and the selected layer
		/// </summary>
		private void RefreshTree()
		{
			// The selected layer's position is read before anything changes. The block flag stays
			// set until the end, so the clear, the restore and the expansions raise no selection
			// events.
			int selectedIndex = SelectedLayerIndex();
			this.treeView.BeginUpdate();
			this.blockAfterSelectForNodesToBeRemovedOrAdded = true;

			// Open state is saved by position: for each root index, a list holding -1 if the root
			// is open, followed by the indexes of its open children. Example: root 2 open with its
			// second page open gives [-1, 1]. After a layer move the open state therefore stays
			// with the position rather than with the layer.
			List<List<int>> expandedNodes = new List<List<int>>();
			TreeNodeCollection layerNodes = this.treeView.Nodes;
			for (int i = 0; i < layerNodes.Count; i++)
			{
				TreeNode layerNode = layerNodes[i];
				expandedNodes.Add(new List<int>());
				if (layerNode.IsExpanded)
				{
					expandedNodes[i].Add(-1);
				}
				for (int j = 0; j < layerNode.Nodes.Count; j++)
				{
					if (layerNode.Nodes[j].IsExpanded)
					{
						expandedNodes[i].Add(j);
					}
				}
			}

			this.PopulateTree();

			layerNodes = this.treeView.Nodes;
			for (int i = 0; i < expandedNodes.Count; i++)
			{
				List<int> expanded = expandedNodes[i];
				if (expanded.Count > 0 && i < layerNodes.Count)
				{
					if (expanded[0] == -1)
					{
						layerNodes[i].Expand();
					}
					for (int j = 0; j < expanded.Count; j++)
					{
						int childIndex = expanded[j];
						// Indexes past the new child count are skipped. PopulatePage acts only on
						// page nodes, so for an unpaged layer a saved index just expands a shape
						// node.
						if (childIndex != -1 && childIndex < layerNodes[i].Nodes.Count)
						{
							this.PopulatePage(layerNodes[i].Nodes[childIndex]);
							layerNodes[i].Nodes[childIndex].Expand();
						}
					}
				}
			}

			RestoreLayerSelection(selectedIndex);

			this.treeView.EndUpdate();
			this.blockAfterSelectForNodesToBeRemovedOrAdded = false;
		}

		/// <summary>
		/// Walks the siblings from firstNode and compares tags by reference. It returns null when
		/// firstNode is null or no sibling holds the shape, and also for a paged layer's first
		/// child, since page nodes carry page data rather than shapes.
		/// </summary>
		private static TreeNode CheckToSeeShapeNodeAlreadyExistsInLayerTree(TreeNode firstNode, ScanShape matchedShape)
		{
			TreeNode alreadyExistingShapeNode = null;
			for (TreeNode shapeNode = firstNode; shapeNode != null; shapeNode = shapeNode.NextNode)
			{
				if (shapeNode.Tag == matchedShape)
				{
					alreadyExistingShapeNode = shapeNode;
					break;
				}
			}
			return alreadyExistingShapeNode;
		}

		/// <summary>
		/// Page nodes are the only nodes tagged with DummyTreeNodeData.
		/// </summary>
		private static bool IsPageNode(TreeNode node)
		{
			return node.Tag is DummyTreeNodeData;
		}

		/// <summary>
		/// fills a page node with the shapes of its range
		/// </summary>
		private void PopulatePage(TreeNode pageNode)
		{
			// Clears the page before adding, so a repeat call rebuilds rather than duplicates.
			// Indexes run inclusively from PageStart to PageEnd of the parent layer, whose tag
			// must be the ScanLayer. Example: a page of 4000 to 7999 gets 4000 nodes.
			if (IsPageNode(pageNode))
			{
				DummyTreeNodeData data = (DummyTreeNodeData)pageNode.Tag;
				ScanLayer layer = (ScanLayer)pageNode.Parent.Tag;
				pageNode.Nodes.Clear();
				for (int i = data.PageStart; i <= data.PageEnd; i++)
				{
					ScanShape shape = layer.Shapes[i];
					TreeNode shapeNode = new TreeNode();
					SetShapeNodeText(shapeNode, shape);
					shapeNode.Tag = shape;
					SetShapeImage(shapeNode, shape);
					shapeNode.StateImageIndex = GetShapeDecisionState(shape);
					pageNode.Nodes.Add(shapeNode);
				}
			}
		}

		/// <summary>
		/// fills a page node with the shapes of its range, all with the given decision state
		/// </summary>
		private void PopulatePage(TreeNode pageNode, int decisionState)
		{
			// Differs from the other overload only in that every node shows decisionState instead
			// of its own flags; GetLayerShapesForUpdate passes the layer node's state image.
			if (IsPageNode(pageNode))
			{
				DummyTreeNodeData data = (DummyTreeNodeData)pageNode.Tag;
				ScanLayer layer = (ScanLayer)pageNode.Parent.Tag;
				pageNode.Nodes.Clear();
				for (int i = data.PageStart; i <= data.PageEnd; i++)
				{
					ScanShape shape = layer.Shapes[i];
					TreeNode shapeNode = new TreeNode();
					SetShapeNodeText(shapeNode, shape);
					shapeNode.Tag = shape;
					SetShapeImage(shapeNode, shape);
					shapeNode.StateImageIndex = decisionState;
					pageNode.Nodes.Add(shapeNode);
				}
			}
		}

		private static int GetShapeDecisionState(ScanShape shape)
		{
			return GetDecisionState(shape.IsRejected, shape.IsRecognitionQuestionable);
		}

		private static int GetLayerDecisionState(ScanLayer layer)
		{
			return GetDecisionState(layer.IsRejected, layer.IsRecognitionQuestionable);
		}

		/// <summary>
		/// Falls back to the type name when the shape's name is null or empty.
		/// </summary>
		private static void SetShapeNodeText(TreeNode node, ScanShape shape)
		{
			string shapeName = shape.Name;
			if (!string.IsNullOrEmpty(shapeName))
			{
				node.Text = shapeName;
				return;
			}
			node.Text = shape.Type.ToString();
		}

		/// <summary>
		/// gets the index of the layer node holding the selection
		/// </summary>
		/// <returns></returns>
		private int SelectedLayerIndex()
		{
			// When nothing is selected, or the selected node has no tag, this selects root 0
			// without blocking events and returns 0. It returns -1 for an empty tree or when the
			// selection has no containing layer.
			int layerIndex = -1;

			TreeNode selectedNode = this.treeView.SelectedNode;
			TreeNode layerNode = null;

			if (selectedNode != null && selectedNode.Tag != null)
			{
				layerNode = GetContainingLayerNode(selectedNode);
			}
			else if (treeView.Nodes.Count > 0)
			{
				layerNode = treeView.Nodes[0];
				treeView.SelectedNode = layerNode;
			}

			if (layerNode != null)
			{
				layerIndex = layerNode.Index;
			}

			return layerIndex;
		}

		/// <summary>
		/// Layer nodes use images 0 and 1 and page nodes use 2 and 3, the four slots that
		/// SetShapeImage skips. Each layer's state image comes from its own flags.
		/// </summary>
		private void PopulateTreeView(ShapeDocument document)
		{
			this.isPopulatingTree = true;

			for (int layerIndex = 0; layerIndex < document.Layers.Count; layerIndex++)
			{
				ScanLayer layer = document.Layers[layerIndex];
				TreeNode layerNode;

				if (layer.Shapes.Count != 0)
				{
					layerNode = new TreeNode(layer.Name);
					layerNode.Text = layer.Name;
					layerNode.ImageIndex = 0;
					layerNode.SelectedImageIndex = 1;
					this.treeView.Invalidate();
					layerNode.Tag = layer;
					layerNode.StateImageIndex = GetLayerDecisionState(layer);

					// add the layer node on the tree
					this.treeView.Nodes.Add(layerNode);

					if (layer.Shapes.Count > pagingCount)
					{
						// large layers are split into pages
						int pageCount = (int)Math.Ceiling(layer.Shapes.Count / (double)pagingCount);
						for (int page = 0; page < pageCount; page++)
						{
							// Pages cover consecutive ranges of pagingCount shapes, and the last
							// range is cut at the final shape. Example: 9500 shapes give
							// ceil(2.375) = 3 pages, 0-3999, 4000-7999 and 8000-9499, each
							// labelled with 1-based bounds such as 1 and 4000.
							int start = page * pagingCount;
							int end = (page + 1) * pagingCount - 1;
							if (end >= layer.Shapes.Count)
							{
								end = layer.Shapes.Count - 1;
							}

							DummyTreeNodeData data = new DummyTreeNodeData(start, end);
							string pageText = string.Format(
								CultureInfo.CurrentCulture,
								Properties.Resources.PageFormat,
								(data.PageStart + 1).ToString(CultureInfo.CurrentCulture),
								(data.PageEnd + 1).ToString(CultureInfo.CurrentCulture));

							TreeNode pageNode = new TreeNode(pageText);
							pageNode.Tag = data;
							// State image 4 is not a decision state, and page nodes take no
							// decision clicks.
							pageNode.StateImageIndex = 4;
							pageNode.ImageIndex = 2;
							pageNode.SelectedImageIndex = 3;
							layerNode.Nodes.Add(pageNode);
							// Each page is filled immediately; BeforeExpand fills it again on its
							// first expansion.
							this.PopulatePage(pageNode);
						}
					}
					else
					{
						for (int i = 0; i < layer.Shapes.Count; ++i)
						{
							ScanShape shape = layer.Shapes[i];

							// create a shape tree node and add it under the layer node
							TreeNode shapeNode = new TreeNode(shape.Type.ToString());
							shapeNode.Tag = shape;
							SetShapeNodeText(shapeNode, shape);
							SetShapeImage(shapeNode, shape);
							shapeNode.StateImageIndex = GetShapeDecisionState(shape);
							layerNode.Nodes.Add(shapeNode);
						}
					}
				}
				else
				{
					// An empty layer still gets a root node, so root indexes keep matching
					// document layer indexes.
					layerNode = new TreeNode();
					layerNode.Text = layer.Name;
					layerNode.Tag = layer;
					layerNode.StateImageIndex = GetLayerDecisionState(layer);
					this.treeView.Invalidate();
					layerNode.ImageIndex = 0;
					layerNode.SelectedImageIndex = 1;
					if (layer.IsRejected)
					{
						layerNode.Checked = true;
					}

					// add the layer node on the tree
					this.treeView.Nodes.Add(layerNode);
				}
			}

			this.isPopulatingTree = false;
		}

		/// <summary>
		/// Slots 0 to 3 of the shape image list hold the layer and page icons, so map slots are
		/// shifted by 4. Example: Pattern3 maps to 3 and shows image 7. A type missing from the map
		/// uses slot 0, which is image 4, the same as Pattern0.
		/// </summary>
		private void SetShapeImage(TreeNode node, ScanShape shape)
		{
			int imageOffset = 4;
			int imageIndex = 0;
			object value = _shapeImageMap[shape.Type];
			if (value != null)
			{
				imageIndex = (int)value;
			}
			node.ImageIndex = imageIndex + imageOffset;
			node.SelectedImageIndex = imageIndex + imageOffset;
		}
		#endregion

		#region Node's decision status update

		/// <summary>
		/// The layer node that InvertDecisionState changed as a side effect is written first,
		/// without its shapes. Then the clicked node is written: either a shape alone, or a layer
		/// together with all its shapes.
		/// </summary>
		private void ProcessDecisionChange(TreeNode changedLayerNode, TreeNode node, bool isRejected, bool isRecQuestionable)
		{
			if (!isPopulatingTree)
			{
				if (changedLayerNode != null)
				{
					ProcessDecisionChangeOnLayer(changedLayerNode, isRejected, isRecQuestionable, false);
				}

				if (node.Tag is ScanShape)
				{
					ProcessDecisionChangeOnShape(node, isRejected, isRecQuestionable);
					return;
				}

				if (node.Tag is ScanLayer)
				{
					ProcessDecisionChangeOnLayer(node, isRejected, isRecQuestionable, true);
				}
			}
		}

		/// <summary>
		/// toggles the decision image of the clicked node and returns the layer node whose image changed with it
		/// </summary>
		private static TreeNode InvertDecisionState(TreeNode node, bool isRejected, bool isRecQuestionable)
		{
			// The new image is built from the model's flags with the chosen flag flipped, not from
			// the old image. When a shape clears a flag its layer also has, the layer image loses
			// that flag too; the layer's model flag is written later. Example: layer state 3 and
			// rejected shape state 2, rejected box clicked: the shape image becomes 0 and the
			// layer image (0 & 2) | (3 & 1) = 1.
			TreeNode changedLayerNode = null;

			if (node.Tag is ScanShape)
			{
				ScanShape shape = node.Tag as ScanShape;
				bool shapeRejected = shape.IsRejected;
				bool shapeRecQuestionable = shape.IsRecognitionQuestionable;
				node.StateImageIndex = GetToggledDecisionState(isRejected, isRecQuestionable, shapeRejected, shapeRecQuestionable);

				if (isRejected & shapeRejected)
				{
					TreeNode layerNode = GetParentLayerNode(node);
					ScanLayer layer = layerNode.Tag as ScanLayer;
					bool layerRejected = layer.IsRejected;
					bool layerRecQuestionable = layer.IsRecognitionQuestionable;
					if (layerRejected)
					{
						int layerState = GetDecisionState(layerRejected, layerRecQuestionable);
						layerNode.StateImageIndex = MergeDecisionState(true, layerState, node.StateImageIndex);
						changedLayerNode = layerNode;
					}
				}

				if (isRecQuestionable & shapeRecQuestionable)
				{
					TreeNode layerNode = GetParentLayerNode(node);
					ScanLayer layer = layerNode.Tag as ScanLayer;
					bool layerRejected = layer.IsRejected;
					bool layerRecQuestionable = layer.IsRecognitionQuestionable;
					if (layerRecQuestionable)
					{
						int layerState = GetDecisionState(layerRejected, layerRecQuestionable);
						layerNode.StateImageIndex = MergeDecisionState(false, layerState, node.StateImageIndex);
						changedLayerNode = layerNode;
					}
				}
			}

			// A layer click copies the flipped flag of the layer's new image onto every shape node
			// in the tree, while each shape keeps its other flag. Example: layer state 0 toggled
			// for rejected gives 2, and a shape at 1 becomes (2 & 2) | (1 & 1) = 3.
			if (node.Tag is ScanLayer)
			{
				ScanLayer layer = node.Tag as ScanLayer;
				int layerState = GetToggledDecisionState(isRejected, isRecQuestionable, layer.IsRejected, layer.IsRecognitionQuestionable);
				node.StateImageIndex = layerState;

				foreach (TreeNode shapeNode in GetShapeNodes(node, layer))
				{
					ScanShape shape = shapeNode.Tag as ScanShape;
					int shapeState = GetDecisionState(shape.IsRejected, shape.IsRecognitionQuestionable);
					shapeNode.StateImageIndex = MergeDecisionState(isRejected, shapeState, layerState);
				}
			}

			return changedLayerNode;
		}

		/// <summary>
		/// A shape's parent is either its layer or a page whose parent is the layer; any other
		/// parent gives null.
		/// </summary>
		private static TreeNode GetParentLayerNode(TreeNode shapeNode)
		{
			TreeNode layerNode = null;
			if (shapeNode.Parent.Tag is ScanLayer)
			{
				layerNode = shapeNode.Parent;
			}
			if (shapeNode.Parent.Tag is DummyTreeNodeData)
			{
				layerNode = shapeNode.Parent.Parent;
			}
			return layerNode;
		}

		/// <summary>
		/// Goes through the page nodes when the layer has more than pagingCount shapes, and
		/// otherwise takes the layer's direct children.
		/// </summary>
		private static List<TreeNode> GetShapeNodes(TreeNode layerNode, ScanLayer layer)
		{
			List<TreeNode> shapeNodes = new List<TreeNode>();
			if (layer.Shapes.Count > pagingCount)
			{
				foreach (TreeNode pageNode in layerNode.Nodes)
				{
					foreach (TreeNode shapeNode in pageNode.Nodes)
					{
						shapeNodes.Add(shapeNode);
					}
				}
			}
			else
			{
				foreach (TreeNode shapeNode in layerNode.Nodes)
				{
					shapeNodes.Add(shapeNode);
				}
			}
			return shapeNodes;
		}

		/// <summary>
		/// combines two decision states, taking the rejected part of one and the questionable part of the other
		/// </summary>
		private static int MergeDecisionState(bool rejectedFromSecond, int first, int second)
		{
			// Both parts are masks over the bit values of the decision constants. Example:
			// rejectedFromSecond true, first 1 and second 2 give (2 & 2) | (1 & 1) = 3.
			int rejectedPart;
			int questionablePart;
			if (rejectedFromSecond)
			{
				rejectedPart = second & _decisionRejected;
				questionablePart = first & _decisionRecQuestionable;
			}
			else
			{
				rejectedPart = first & _decisionRejected;
				questionablePart = second & _decisionRecQuestionable;
			}
			return rejectedPart | questionablePart;
		}

		/// <summary>
		/// Only the flag named by the click is written. Its value is read from the state image that
		/// InvertDecisionState already set, and the other flag stays unchanged. Example: a rejected
		/// click with new image 1 sets IsRejected to false.
		/// </summary>
		private void ProcessDecisionChangeOnShape(TreeNode shapeNode, bool isRejected, bool isRecQuestionable)
		{
			ScanShape shape = (ScanShape)shapeNode.Tag;
			ShapeEventArgs args = new ShapeEventArgs(shape);
			int state = shapeNode.StateImageIndex;

			if (isRejected)
			{
				if (state == _decisionRejected || state == _decisionRejectedRecQuestionable)
				{
					shape.IsRejected = true;
				}
				if (state == _decisionNone || state == _decisionRecQuestionable)
				{
					shape.IsRejected = false;
				}
			}

			if (isRecQuestionable)
			{
				if (state == _decisionRecQuestionable || state == _decisionRejectedRecQuestionable)
				{
					shape.IsRecognitionQuestionable = true;
				}
				if (state == _decisionNone || state == _decisionRejected)
				{
					shape.IsRecognitionQuestionable = false;
				}
			}

			if (ShapeDecisionStateChangedEvent != null)
			{
				ShapeDecisionStateChangedEvent(this, args);
			}
		}

		/// <summary>
		/// Rejected takes precedence when both are true; a click from treeView_MouseDown always
		/// passes exactly one.
		/// </summary>
		private void ProcessDecisionChangeOnLayer(TreeNode layerNode, bool isRejected, bool isRecQuestionable, bool includeChildren)
		{
			if (isRejected)
			{
				ProcessRejectedChangeOnLayer(layerNode, includeChildren);
				return;
			}

			if (isRecQuestionable)
			{
				ProcessRecQuestionableChangeOnLayer(layerNode, includeChildren);
			}
		}

		/// <summary>
		/// The layer is recorded with UndoHistory before the flag changes. The new value comes from
		/// the node's state image, and a value outside 0 to 3 ends the method without writing the
		/// flag or raising the event. With includeChildren, every shape under the node gets the
		/// same value, with no per-shape event.
		/// </summary>
		private void ProcessRejectedChangeOnLayer(TreeNode layerNode, bool includeChildren)
		{
			ScanLayer layer = (ScanLayer)layerNode.Tag;
			UndoHistory.Instance.RecordLayerState(layer);

			int state = layerNode.StateImageIndex;
			bool isRejected;
			if (state == _decisionRejected || state == _decisionRejectedRecQuestionable)
			{
				isRejected = true;
			}
			else if (state == _decisionNone || state == _decisionRecQuestionable)
			{
				isRejected = false;
			}
			else
			{
				return;
			}

			layer.IsRejected = isRejected;
			if (LayerDecisionStateChangedEvent != null)
			{
				LayerDecisionStateChangedEvent(this, new LayerEventArgs(layer));
			}

			if (includeChildren)
			{
				foreach (ScanShape shape in GetLayerShapesForUpdate(layerNode, layer))
				{
					shape.IsRejected = isRejected;
				}
			}
		}

		/// <summary>
		/// Mirrors ProcessRejectedChangeOnLayer for the questionable flag: states 1 and 3 set it,
		/// and 0 and 2 clear it.
		/// </summary>
		private void ProcessRecQuestionableChangeOnLayer(TreeNode layerNode, bool includeChildren)
		{
			ScanLayer layer = (ScanLayer)layerNode.Tag;
			UndoHistory.Instance.RecordLayerState(layer);

			int state = layerNode.StateImageIndex;
			bool isRecQuestionable;
			if (state == _decisionRecQuestionable || state == _decisionRejectedRecQuestionable)
			{
				isRecQuestionable = true;
			}
			else if (state == _decisionNone || state == _decisionRejected)
			{
				isRecQuestionable = false;
			}
			else
			{
				return;
			}

			layer.IsRecognitionQuestionable = isRecQuestionable;
			if (LayerDecisionStateChangedEvent != null)
			{
				LayerDecisionStateChangedEvent(this, new LayerEventArgs(layer));
			}

			if (includeChildren)
			{
				foreach (ScanShape shape in GetLayerShapesForUpdate(layerNode, layer))
				{
					shape.IsRecognitionQuestionable = isRecQuestionable;
				}
			}
		}

		/// <summary>
		/// gets the shapes under a layer node, filling empty pages with the layer's decision state first
		/// </summary>
		private List<ScanShape> GetLayerShapesForUpdate(TreeNode layerNode, ScanLayer layer)
		{
			// Paged layers are gathered page by page. A page whose first node has no shape is
			// rebuilt first, with every node showing the layer's state image. Every page needs at
			// least one node, as each page built by PopulateTreeView has.
			List<ScanShape> shapes = new List<ScanShape>();
			if (layer.Shapes.Count > pagingCount)
			{
				foreach (TreeNode pageNode in layerNode.Nodes)
				{
					if ((ScanShape)pageNode.Nodes[0].Tag == null)
					{
						this.PopulatePage(pageNode, layerNode.StateImageIndex);
					}
					foreach (TreeNode shapeNode in pageNode.Nodes)
					{
						shapes.Add((ScanShape)shapeNode.Tag);
					}
				}
			}
			else
			{
				foreach (TreeNode shapeNode in layerNode.Nodes)
				{
					shapes.Add((ScanShape)shapeNode.Tag);
				}
			}
			return shapes;
		}

		/// <summary>
		/// Flips the requested flags before encoding them. Example: toggling rejected on a
		/// rejected, questionable item gives (false, true), which is state 1.
		/// </summary>
		private static int GetToggledDecisionState(bool toggleRejected, bool toggleRecQuestionable, bool isRejected, bool isRecQuestionable)
		{
			if (toggleRejected)
			{
				isRejected = !isRejected;
			}
			if (toggleRecQuestionable)
			{
				isRecQuestionable = !isRecQuestionable;
			}
			return GetDecisionState(isRejected, isRecQuestionable);
		}

		/// <summary>
		/// Equal to (isRejected ? 2 : 0) | (isRecQuestionable ? 1 : 0): neither flag gives 0,
		/// questionable only gives 1, rejected only gives 2, and both give 3.
		/// </summary>
		private static int GetDecisionState(bool isRejected, bool isRecQuestionable)
		{
			int result = _decisionNone;
			if (!isRejected && isRecQuestionable)
			{
				result = _decisionRecQuestionable;
			}
			if (isRejected && !isRecQuestionable)
			{
				result = _decisionRejected;
			}
			if (isRejected && isRecQuestionable)
			{
				result = _decisionRejectedRecQuestionable;
			}
			return result;
		}
		#endregion

		#region TreeView's mouse event handler

		/// <summary>
		/// checks to see if the include feedback/whatever appropriate check box is clicked
		/// </summary>
		/// <param name="node"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private static bool IncludeRequestedFeedbackOnlyCheckBox(TreeNode node, int x, int y)
		{
			// The state image strip sits left of the node text; 3 * 16 + 3 starts a 32x16 hit box
			// 51 pixels left of the node bounds, covering the questionable box and the rejected
			// box. A click outside it changes no decision, only the selection.
			int xOffset = 3 * 16 + 3;
			int startX = node.Bounds.Left - xOffset;
			int endY = node.Bounds.Top;

			var clickLocation = new System.Drawing.Rectangle(startX, endY, 2 * 16, 16);

			return clickLocation.Contains(x, y);
		}

		/// <summary>
		/// checks to see if rejected check box is clicked
		/// </summary>
		/// <param name="node"></param>
		/// <param name="x"></param>
		/// <param name="y"></param>
		/// <returns></returns>
		private static bool IsRejectedImageClicked(TreeNode node, int x, int y)
		{
			// Covers the right half of the IncludeRequestedFeedbackOnlyCheckBox box, over the
			// node's top 16 pixel rows. Example: with node bounds starting at x = 100, the outer
			// box spans x 49 to 80 and this box 65 to 80. A click at 55 then toggles
			// recognition-questionable, and a click at 70 toggles rejected.
			int xOffset = 2 * 16 + 3;
			int startX = node.Bounds.Left - xOffset;
			int endY = node.Bounds.Top;

			var clickLocation = new System.Drawing.Rectangle(startX, endY, 16, 16);

			return clickLocation.Contains(x, y);
		}

		/// <summary>
		/// The ten built-in types take slots 0 to 9, shown as images 4 to 13, the last of the
		/// fourteen image keys set in InitializeComponent.
		/// </summary>
		private void AddDefaultShapeImages()
		{
			_shapeImageMap[ScanShapeType.Pattern0] = 0;
			_shapeImageMap[ScanShapeType.Pattern1] = 1;
			_shapeImageMap[ScanShapeType.Pattern2] = 2;
			_shapeImageMap[ScanShapeType.Pattern3] = 3;
			_shapeImageMap[ScanShapeType.Pattern4] = 4;
			_shapeImageMap[ScanShapeType.Pattern5] = 5;
			_shapeImageMap[ScanShapeType.Pattern6] = 6;
			_shapeImageMap[ScanShapeType.Pattern7] = 7;
			_shapeImageMap[ScanShapeType.Pattern8] = 8;
			_shapeImageMap[ScanShapeType.Pattern9] = 9;
		}
		#endregion


		/// <summary>
		/// Built-in types keep their existing images and use no slot. Example: with the ten
		/// defaults mapped, the first custom type gets slot 10, and its image is appended at index
		/// 14, which is 10 + 4. Slots line up with images only while the map holds one entry per
		/// image after the four icons.
		/// </summary>
		public void SetShapeImages(IList<ShapeImageMapper> shapeImageMapList)
		{
			// New images are appended after the images already mapped. Each non-built-in entry
			// takes the next index, the one of the image it appends.
			int imageIndex = _shapeImageMap.Count;
			for (int i = 0; i < shapeImageMapList.Count; i++)
			{
				ShapeImageMapper shapeImageMap = shapeImageMapList[i];
				switch (shapeImageMap.Type)
				{
					case ScanShapeType.Pattern0:
					case ScanShapeType.Pattern1:
					case ScanShapeType.Pattern2:
					case ScanShapeType.Pattern3:
					case ScanShapeType.Pattern4:
					case ScanShapeType.Pattern5:
					case ScanShapeType.Pattern6:
					case ScanShapeType.Pattern7:
					case ScanShapeType.Pattern8:
					case ScanShapeType.Pattern9:
						{
							break;
						}
					default:
						{
							this._shapeImageMap[shapeImageMap.Type] = imageIndex++;
							this.imageList_Shapes.Images.Add(shapeImageMap.Image);
							break;
						}
				}
			}
		}

		/// <summary>
		/// Subscribes to the canvas's selection and decision events, then builds the tree from the
		/// canvas's document, so later canvas events rebuild or reselect against that document.
		/// </summary>
		internal void AddShapeMouseEvents(CanvasControl documentView)
		{
			documentView.ShapeSelectedEvent += this.documentViewWindow_ShapeSelectedEventHandler;
			documentView.SingleShapeSelectedEvent += this.OnSingleShapeSelectedEventHandler;
			documentView.ScanShapeDecisionStatusChangedEvent += this.documentViewWindow_ShapeDecisionChangedEventHandler;
			this.PopulateTree(documentView.Document);
		}

		/// <summary>
		/// The document is stored before the rebuild reads it. Afterwards root 0 is selected
		/// regardless of what the rebuild restored, without blocking, so LayerSelectedEvent can be
		/// raised.
		/// </summary>
		internal void PopulateTree(ShapeDocument document)
		{
			this._document = document;
			this.PopulateTree();
			if (treeView.Nodes.Count > 0)
				treeView.SelectedNode = treeView.Nodes[0];
		}

		/// <summary>
		/// Rebuilds from the model, so changed flags show up in the state images.
		/// </summary>
		internal void UpdateValidationNodesInTree()
		{
			this.RefreshTree();
		}

		/// <summary>
		/// Only the first shape is selected. An empty list selects the current or last selected
		/// layer instead.
		/// </summary>
		internal void UpdateValidationNodesInTree(IList<ScanShape> validationShapes)
		{
			if (validationShapes.Count > 0)
			{
				this.SelectShape(validationShapes[0]);
			}
			else
			{
				SelectCurrentLayer();
			}
		}

		#region Dispose Handling

		// Clean up any resources being used.
		protected override void Dispose(bool disposing)
		{
			// Both image lists were created with the components container, so disposing it
			// disposes them.
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#endregion Dispose Handling

		#region Component Designer generated code

		/// <summary>
		/// The tree shows imageList_Shapes, with the layer and page icons in slots 0 to 3 and the
		/// shape types after them. It uses imageList_Decisions for state images, whose five keys
		/// match decision states 0 to 3 and the page state 4. The tree's events and both move
		/// buttons are wired here.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TreeExplorer));
			this.panelTree = new System.Windows.Forms.Panel();
			this.imageList_Shapes = new System.Windows.Forms.ImageList(this.components);
			this.imageList_Decisions = new System.Windows.Forms.ImageList(this.components);
			this.panelToolStrip = new System.Windows.Forms.Panel();
			this.toolStrip = new System.Windows.Forms.ToolStrip();
			this.toolStripMoveUp = new System.Windows.Forms.ToolStripButton();
			this.toolStripMoveDown = new System.Windows.Forms.ToolStripButton();
			this.panelMain = new System.Windows.Forms.Panel();
			this.treeView = new ExplorerTreeView();
			this.panelTree.SuspendLayout();
			this.panelToolStrip.SuspendLayout();
			this.toolStrip.SuspendLayout();
			this.panelMain.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelTree
			// 
			this.panelTree.Controls.Add(this.treeView);
			resources.ApplyResources(this.panelTree, "panelTree");
			this.panelTree.Name = "panelTree";
			// 
			// imageList_Shapes
			// 
			this.imageList_Shapes.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Shapes.ImageStream")));
			this.imageList_Shapes.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList_Shapes.Images.SetKeyName(0, "Image0");
			this.imageList_Shapes.Images.SetKeyName(1, "Image1");
			this.imageList_Shapes.Images.SetKeyName(2, "Image2");
			this.imageList_Shapes.Images.SetKeyName(3, "Image3");
			this.imageList_Shapes.Images.SetKeyName(4, "Image4");
			this.imageList_Shapes.Images.SetKeyName(5, "Image5");
			this.imageList_Shapes.Images.SetKeyName(6, "Image6");
			this.imageList_Shapes.Images.SetKeyName(7, "Image7");
			this.imageList_Shapes.Images.SetKeyName(8, "Image8");
			this.imageList_Shapes.Images.SetKeyName(9, "Image9");
			this.imageList_Shapes.Images.SetKeyName(10, "Image10");
			this.imageList_Shapes.Images.SetKeyName(11, "Image10");
			this.imageList_Shapes.Images.SetKeyName(12, "Image10");
			this.imageList_Shapes.Images.SetKeyName(13, "Image13");
			// 
			// imageList_Decisions
			// 
			this.imageList_Decisions.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList_Decisions.ImageStream")));
			this.imageList_Decisions.TransparentColor = System.Drawing.Color.Transparent;
			this.imageList_Decisions.Images.SetKeyName(0, "State0");
			this.imageList_Decisions.Images.SetKeyName(1, "State1");
			this.imageList_Decisions.Images.SetKeyName(2, "State2");
			this.imageList_Decisions.Images.SetKeyName(3, "State3");
			this.imageList_Decisions.Images.SetKeyName(4, "State4");
			// 
			// panelToolStrip
			// 
			this.panelToolStrip.Controls.Add(this.toolStrip);
			resources.ApplyResources(this.panelToolStrip, "panelToolStrip");
			this.panelToolStrip.Name = "panelToolStrip";
			// 
			// toolStrip
			// 
			resources.ApplyResources(this.toolStrip, "toolStrip");
			this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
			this.toolStripMoveUp,
			this.toolStripMoveDown});
			this.toolStrip.Name = "toolStrip";
			// 
			// toolStripMoveUp
			// 
			this.toolStripMoveUp.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripMoveUp, "toolStripMoveUp");
			this.toolStripMoveUp.Name = "toolStripMoveUp";
			this.toolStripMoveUp.Click += new System.EventHandler(this.toolStripMoveUp_Click);
			// 
			// toolStripMoveDown
			// 
			this.toolStripMoveDown.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			resources.ApplyResources(this.toolStripMoveDown, "toolStripMoveDown");
			this.toolStripMoveDown.Name = "toolStripMoveDown";
			this.toolStripMoveDown.Click += new System.EventHandler(this.toolStripMoveDown_Click);
			// 
			// panelMain
			// 
			this.panelMain.Controls.Add(this.panelTree);
			resources.ApplyResources(this.panelMain, "panelMain");
			this.panelMain.Name = "panelMain";
			// 
			// treeView
			// 
			this.treeView.HideSelection = false;
			resources.ApplyResources(this.treeView, "treeView");
			this.treeView.HotTracking = true;
			this.treeView.ImageList = this.imageList_Shapes;
			this.treeView.Name = "treeView";
			this.treeView.StateImageList = this.imageList_Decisions;
			this.treeView.BeforeExpand += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeExpand);
			this.treeView.BeforeCollapse += new System.Windows.Forms.TreeViewCancelEventHandler(this.treeView_BeforeCollapse);
			this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
			this.treeView.MouseDown += new System.Windows.Forms.MouseEventHandler(this.treeView_MouseDown);
			// 
			// TreeExplorer
			// 
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.Controls.Add(this.panelMain);
			this.Controls.Add(this.panelToolStrip);
			this.Name = "TreeExplorer";
			this.panelTree.ResumeLayout(false);
			this.panelToolStrip.ResumeLayout(false);
			this.panelToolStrip.PerformLayout();
			this.toolStrip.ResumeLayout(false);
			this.toolStrip.PerformLayout();
			this.panelMain.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		/// <summary>
		/// Tag of a page node: the inclusive range of shape indexes it covers in its parent layer,
		/// and whether BeforeExpand has rebuilt its nodes yet. Every rebuild creates new instances,
		/// so IsPopulated starts false again.
		/// </summary>
		private class DummyTreeNodeData
		{
			private int pageStart;
			private int pageEnd;
			private bool isPopulated;
			public DummyTreeNodeData(int start, int end)
			{
				this.pageStart = start;
				this.pageEnd = end;
			}

			public int PageStart
			{
				get { return this.pageStart; }
			}

			public int PageEnd
			{
				get { return this.pageEnd; }
			}

			public bool IsPopulated
			{
				get { return this.isPopulated; }
				set { this.isPopulated = value; }
			}
		}

	}



}
