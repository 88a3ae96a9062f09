/*
 * Backs a WPF tree of 2D drawing layers and their shapes, and keeps the view-model collections
 * (Layers and each layer's Shapes) in step with the canvas document's LayerList and ShapeList.
 * Each document edit made here is wrapped in an ActionToken from the canvas UndoRedoStack, and its
 * commands are aimed at the target id registered when Canvas is set. Those edits are adding or
 * deleting a layer, deleting a shape, moving layers or shapes by drag and drop, and applying layer
 * properties from a dialog. Selection flows both ways: setting SelectedNode runs SelectChanged,
 * which reports to IShape2DTreeService, while SelectShape, SelectLayer and SelectScanImage let
 * callers select nodes under a shared guard field. Canvas must be assigned before any editing
 * method runs, since they all read its Document and UndoRedoStack.
 */
using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Forms.Cad;
using ScanMasterDesigner.Framework.Extensions;
using ScanMasterDesigner.Framework.UsersAndGroups;
using ScanMasterDesigner.Framework.Wpf;
using ScanMaster.PropertyViewer.View.Shapes2DTree;
using ScanMaster.PropertyViewer.ViewModel.Shapes2D;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using ScanMasterDesigner.Framework.Wpf.TreeViewHelper;

using ScanMasterDesigner.Framework;



namespace ScanMaster.PropertyViewer.ViewModel
{
    using global::A;

    /// <summary>
    /// Represents the shape2DTree View Model.
    /// </summary>
    public class Shape2DTreeVM : PropertyStoreViewModelBase, IShapeNode
    {
        /// <summary>
        /// Target id returned by UndoRedoStack.RegisterTarget for the canvas document; every undo
        /// command created in this class is built with it, so it only means something after Canvas
        /// has been assigned.
        /// </summary>
        private int undoRedoShapeDocumentTargetId;
        /// <summary>
        /// Held as a plain field rather than in the property store; handed to each new Layer2DVM
        /// and called around layer property edits in OnLayerProperty.
        /// </summary>
        private IShape2DPropertyPageService propertyPageService;
        /// <summary>
        /// Guard shared by SelectChanged, SelectShape, SelectLayer and SelectScanImage: each runs
        /// its body only while this is clear and assigns it at its start and end, so while it is
        /// set a nested SelectedNode assignment skips SelectChanged's work.
        /// </summary>
        private bool suppressSelectionChanged;
        /// <summary>
        /// Fixed at construction from IdFactory.GetUniqueId and passed as the owner id to every
        /// IssueNewToken call made by this tree.
        /// </summary>
        private int shape2DTreeId = IdFactory.GetUniqueId();

        /// <summary>
        /// Initializes the object.
        /// </summary>
        /// <param name="shape2DPropertyPageService">The shape2d properties service.</param>
        /// <param name="shape2DTreeService">The shape2d tree service.</param>
        /// <param name="canvas">The canvas.</param>
        public Shape2DTreeVM(IShape2DPropertyPageService shape2DPropertyPageService, IShape2DTreeService shape2DTreeService, ICanvas canvas)
        {
            // Canvas is assigned last because its setter registers Canvas.Document with the undo
            // stack; Layers starts empty until OnAddLayer or UpdateLayers fills it.
            Shape2DTreeService = shape2DTreeService;
            propertyPageService = shape2DPropertyPageService;
            Layers = new ObservableCollection<Layer2DVM>();
            Canvas = canvas;
        }

        public IShape2DTreeService Shape2DTreeService
        {
            get
            {
                // Like every accessor in this class, a failure is handed with the instance to a
                // ZWK member and then rethrown with throw;, which keeps the original stack trace.
                try
                {
                    return GetFromStore(() => Shape2DTreeService);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => Shape2DTreeService, value);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the canvas object.
        /// </summary>
        public ICanvas Canvas
        {
            get
            {
                try
                {
                    return GetFromStore(() => Canvas);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // The value is stored first because the next line reads Canvas back through
                    // the store; each assignment registers the document again and replaces the
                    // stored target id, so commands created afterwards use the newest id.
                    SetToStore(() => Canvas, value);
                    // The document is registered as undo/redo target; its id is used should an Undo be invoked.
                    undoRedoShapeDocumentTargetId = Canvas.UndoRedoStack.RegisterTarget(Canvas.Document);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the selected node.
        /// </summary>
        public IShapeNode SelectedNode
        {
            get
            {
                try
                {
                    return GetFromStore(() => SelectedNode);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Stored before SelectChanged runs, because SelectChanged compares every layer
                    // and shape with the new SelectedNode.
                    SetToStore(() => SelectedNode, value);
                    SelectChanged();
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the layers.
        /// </summary>
        public ObservableCollection<Layer2DVM> Layers
        {
            get
            {
                try
                {
                    return GetFromStore(() => Layers);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            // Private setter: the collection instance is created once in the constructor, and
            // callers change its contents rather than replacing it.
            private set
            {
                try
                {
                    SetToStore(() => Layers, value);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the add new layer command property.
        /// </summary>
        public DelegateCommand AddLayerCommand
        {
            get
            {
                try
                {
                    // Each read builds a new DelegateCommand; the can-execute lambda calls
                    // CanAddRemoveLayer each time the command is queried instead of caching a
                    // result.
                    return new DelegateCommand(OnAddLayer, () => CanAddRemoveLayer());
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the delete selected shape or layer command property.
        /// </summary>
        public DelegateCommand DeleteSelectedNodeCommand
        {
            get
            {
                try
                {
                    // Deleting a shape and deleting a layer are both gated by CanAddRemoveImage,
                    // the ProjectContentRule TwoDImage rule, not by the layer rule used for
                    // AddLayerCommand.
                    return new DelegateCommand(OnDeleteSelectedNodeCommand, () => CanAddRemoveImage());
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the layer properties command property.
        /// </summary>
        public DelegateCommand LayerPropertyCommand
        {
            get
            {
                try
                {
                    // No can-execute delegate is supplied for the layer properties dialog.
                    return new DelegateCommand(OnLayerProperty);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the tree drop command property.
        /// </summary>
        public System.Windows.Input.ICommand DropCommand
        {
            get
            {
                try
                {
                    // The generic command passes its DragDropData argument to CanDrop for the
                    // can-execute check and to OnDrop on execute; CanDrop also writes the element
                    // types back into that same object.
                    return new DelegateCommand<DragDropData>(OnDrop, (p) => CanDrop(p));
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the root node.
        /// </summary>
        public ObservableCollection<IShapeNode> RootNodes
        {
            get
            {
                try
                {
                    // The tree's single root is this view model itself, which is why the class
                    // implements IShapeNode; a new one-item collection is built on every read.
                    return new ObservableCollection<IShapeNode> { this };
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the id of the Shape2DTree.
        /// </summary>
        public int Shape2DTreeId
        {
            get
            {
                try
                {
                    return shape2DTreeId;
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets the id of the Undo Redo Shape Document Target.
        /// </summary>
        public int UndoRedoShapeDocumentTargetId
        {
            get
            {
                try
                {
                    return undoRedoShapeDocumentTargetId;
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the visible node.
        /// </summary>
        public IShapeNode VisibleNode
        {
            get
            {
                try
                {
                    return GetFromStore(() => VisibleNode);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Assigned together with SelectedNode by SelectShape, SelectLayer and
                    // SelectScanImage.
                    SetToStore(() => VisibleNode, value);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets true to block events, false otherwise.
        /// </summary>
        public bool SuppressBehavior
        {
            get
            {
                try
                {
                    return GetFromStore(() => SuppressBehavior);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Assigned from AWK.A before and after bulk work by UpdateLayers,
                    // OnDeleteShapes and the Select methods.
                    SetToStore(() => SuppressBehavior, value);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        #region methods

        /// <summary>
        /// The result comes from one of two AWK.A entries, chosen by whether UserManager allows the
        /// DesignCanvasRule layer add/remove feature; the entry becomes a bool by comparison with
        /// zero.
        /// </summary>
        private static bool CanAddRemoveLayer()
        {
            try
            {
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.DesignCanvasRule.AddRemove.Layer))
                    return AWK.A(4040) != 0;
                return AWK.A(4044) != 0;
            }
            catch (Exception ex)
            {
                ZWK.C(ex);
                throw;
            }
        }

        /// <summary>
        /// Same pattern as CanAddRemoveLayer, keyed on the ProjectContentRule TwoDImage add/remove
        /// feature with its own pair of AWK.A entries.
        /// </summary>
        private static bool CanAddRemoveImage()
        {
            try
            {
                if (UserManager.IsFeatureAllowed((Feature)RuleMatrix.ProjectContentRule.TwoDImage.AddRemove))
                    return AWK.A(4048) != 0;
                return AWK.A(4052) != 0;
            }
            catch (Exception ex)
            {
                ZWK.C(ex);
                throw;
            }
        }

        /// <summary>
        /// On Add Layer button clicked.
        /// </summary>
        public void OnAddLayer()
        {
            int layerNumber = default;
            string layerName = default;
            ActionToken actionToken = null;
            IxtadorLayer ixtadorLayer = null;
            LayerAddCmd layerAddCmd = null;
            Layer2DVM layer2DVM = null;
            bool nameExists = default;
            IEnumerator<IxtadorLayer> layerEnumerator = null;

            try
            {
                // The candidate number starts from AWK.A(4056); the do/while below keeps advancing
                // it until no layer in the document carries the resulting name.
                layerNumber = AWK.A(4056);
                layerName = string.Empty;
                do
                {
                    // The flag is reassigned at the top of each pass and again inside the scan
                    // when a clash is found; the while condition reads it to decide whether
                    // another number must be tried.
                    nameExists = AWK.A(4060) != 0;
                    // Names are the VPK.Entity_Layer text followed by the number formatted with
                    // the current culture, and are compared with existing names using string ==,
                    // which is ordinal and case-sensitive.
                    layerName = VPK.Entity_Layer + layerNumber.ToString(CultureInfo.CurrentCulture);

                    // A fresh enumerator is taken on every pass because the number may have
                    // changed; the finally disposes it even when the scan breaks early.
                    layerEnumerator = Canvas.Document.LayerList.GetEnumerator();
                    try
                    {
                        while (layerEnumerator.MoveNext())
                        {
                            if (layerEnumerator.Current.LayerName == layerName)
                            {
                                // On a clash the number moves on by AWK.A(4064) and the scan
                                // stops; the outer loop rebuilds the name and rescans the whole
                                // list.
                                layerNumber += AWK.A(4064);
                                nameExists = AWK.A(4068) != 0;
                                break;
                            }
                        }
                    }
                    finally
                    {
                        if (layerEnumerator != null)
                            layerEnumerator.Dispose();
                    }
                }
                while (nameExists);
                actionToken = Canvas.UndoRedoStack.IssueNewToken(Shape2DTreeId, VPK.UndoRedoToken_TreeExplorer_NewLayer);

                // Record a change so as to include an Undo command.
                ixtadorLayer = new IxtadorLayer();
                // The index passed is the current LayerList.Count, which is exactly where the Add
                // below appends the layer: with three layers the command records index 3 and the
                // new layer lands at index 3.
                layerAddCmd = new LayerAddCmd(UndoRedoShapeDocumentTargetId, ixtadorLayer, Canvas.Document.LayerList.Count);

                // The name is set on the same instance the command holds, so it is in place before
                // the layer reaches the document.
                ixtadorLayer.LayerName = layerName;
                actionToken.AddCommand(layerAddCmd);

                // Insert the new layer at the last position.
                Canvas.Document.LayerList.Add(ixtadorLayer);
                // Returned only after the Add, closing the undo action that holds the LayerAddCmd.
                Canvas.UndoRedoStack.ReturnToken(actionToken);

                // The view model points back to this tree as Parent, so Parent walks from its
                // shapes reach the root.
                layer2DVM = new Layer2DVM()
                {
                    Layer = ixtadorLayer,
                    Parent = this,
                    Shape2DPropertyPageService = propertyPageService
                };

                // Appending keeps Layers in the same order as LayerList, since both received the
                // new layer at the end.
                Layers.Add(layer2DVM);

                // Selection is applied three ways: the node's IsSelected flag, the tree service,
                // and this class's SelectLayer, which also updates SelectedNode and VisibleNode.
                layer2DVM.IsSelected = AWK.A(4072) != 0;
                Shape2DTreeService.SelectLayer(layer2DVM);
                SelectLayer(layer2DVM);
            }
            catch (Exception ex)
            {
                ZWK.E(ex, this, layerNumber, layerName, actionToken, ixtadorLayer, layerAddCmd, layer2DVM, nameExists, layerEnumerator);
                throw;
            }
        }

        /// <summary>
        /// On Delete Selected Node command.
        /// </summary>
        private void OnDeleteSelectedNodeCommand()
        {
            bool deleted = default;
            Shape2DViewModel shape2DViewModel = null;
            Layer2DVM layerVM = null;

            try
            {
                // deleted starts from AWK.A(4076) and decides at the end whether the canvas
                // selection is cleared and the drawing refreshed.
                deleted = AWK.A(4076) != 0;

                // Only shape and layer nodes are handled; when the root is selected neither branch
                // runs.
                if (SelectedNode is Shape2DViewModel)
                {
                    shape2DViewModel = SelectedNode as Shape2DViewModel;
                    // DeleteShape reports whether the shape left the document; shapes that
                    // CanvasUtil reports as locked or in a locked layer are not removed.
                    deleted = DeleteShape(shape2DViewModel);
                }
                else if (SelectedNode is Layer2DVM)
                {
                    deleted = AWK.A(4080) != 0;
                    layerVM = SelectedNode as Layer2DVM;

                    // When Layers.Count equals AWK.A(4084), an error from
                    // VPK.Shape2DTree_CannotDeleteLastLayer is shown and nothing is removed.
                    if (Layers.Count == AWK.A(4084))
                    {
                        MessageBoxUtil.ShowError(VPK.Shape2DTree_CannotDeleteLastLayer);
                    }
                    else
                    {
                        // DeleteLayer runs only when the question dialog's answer, cast to int,
                        // equals AWK.A(4104); button set and default button also come from AWK.A,
                        // and the layer's name fills the message.
                        if ((int)MessageBoxUtil.ShowQuestion(VPK.Shape2DTree_DoYouWantToDeleteTheLayer, (System.Windows.Forms.MessageBoxButtons)AWK.A(4088), (System.Windows.Forms.MessageBoxDefaultButton)AWK.A(4092), layerVM.Name) == AWK.A(4104))
                            DeleteLayer(layerVM);
                    }
                }

                if (deleted)
                {
                    // An empty list replaces the canvas selection so no removed shape stays
                    // selected, then the drawing is refreshed.
                    Canvas.SelectShapes(new List<IxtadorShape>());
                    Canvas.UpdateDrawing();
                }
            }
            catch (Exception ex)
            {
                ZWK.E(ex, this, deleted, shape2DViewModel, layerVM);
                throw;
            }
        }

        /// <summary>
        /// Returns the layer owning the current selection: the layer itself, a selected shape's
        /// direct parent, or its grandparent when the shape sits under a ShapeListNode; null when
        /// nothing or the root is selected.
        /// </summary>
        private Layer2DVM GetSelectedLayerVM()
        {
            Layer2DVM layerVM = null;
            Shape2DViewModel shape2DViewModel = null;

            try
            {
                layerVM = null;

                if (SelectedNode != null)
                {
                    if (SelectedNode is Shape2DViewModel)
                    {
                        shape2DViewModel = SelectedNode as Shape2DViewModel;

                        if (shape2DViewModel.Parent is Layer2DVM)
                            layerVM = (Layer2DVM)shape2DViewModel.Parent;

                        // A direct cast: the ShapeListNode's Parent must be a Layer2DVM, otherwise
                        // InvalidCastException is thrown and rethrown below.
                        if (shape2DViewModel.Parent is ShapeListNode)
                            layerVM = (Layer2DVM)shape2DViewModel.Parent.Parent;
                    }
                    else if (SelectedNode is Layer2DVM)
                        layerVM = SelectedNode as Layer2DVM;
                }

                return layerVM;
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, layerVM, shape2DViewModel);
                throw;
            }
        }

        private void OnLayerProperty()
        {
            LayerPropertiesEditor layerEditorView = null;
            LayerPropertySetVM layerPropertySetVM = null;
            Layer2DVM selectedLayer2DVM = null;
            IEnumerator<Layer2DVM> layerEnumerator = null;
            Layer2DVM layer2DVM = null;
            IEnumerator<LayerPropertyVM> propertyEnumerator = null;
            Layer2DVM matchingLayer2DVM = null;
            bool? dialogResult = null;
            Layer2DVM changedLayer2DVM = null;

            try
            {
                // Startup location and taskbar visibility of the dialog are taken from AWK.A
                // entries before its data is built.
                layerEditorView = new LayerPropertiesEditor();
                layerEditorView.WindowStartupLocation = (WindowStartupLocation)AWK.A(4108);
                layerEditorView.ShowInTaskbar = AWK.A(4112) != 0;

                // One LayerPropertyVM row is built per layer, in Layers order.
                layerPropertySetVM = new LayerPropertySetVM();

                layerEnumerator = Layers.GetEnumerator();
                try
                {
                    while (layerEnumerator.MoveNext())
                    {
                        layer2DVM = layerEnumerator.Current;

                        // Each boolean comes from masking LayerFlag with an AWK.A value and
                        // comparing the unsigned result with another; OriginalName keeps the
                        // pre-edit name so rows can be matched back to layers after the user
                        // renames them.
                        layerPropertySetVM.LayerPropertySet.Add
                            (new LayerPropertyVM
                            {
                                LayerPropertySetVM = layerPropertySetVM,
                                OriginalName = layer2DVM.Layer.LayerName,
                                IsHidden = (uint)((int)layer2DVM.Layer.LayerFlag & AWK.A(4116)) > (uint)AWK.A(4120),
                                IsNotSelectable = (uint)((int)layer2DVM.Layer.LayerFlag & AWK.A(4124)) > (uint)AWK.A(4128),
                                Name = layer2DVM.Layer.LayerName,
                                IsLocked = (uint)((int)layer2DVM.Layer.LayerFlag & AWK.A(4132)) > (uint)AWK.A(4136)
                            });
                    }
                }
                finally
                {
                    if (layerEnumerator != null)
                        layerEnumerator.Dispose();
                }

                // Assigned after all rows are added; it is read after the dialog closes to decide
                // whether any edits are applied.
                layerPropertySetVM.IsPropertyChanged = AWK.A(4140) != 0;
                selectedLayer2DVM = GetSelectedLayerVM();

                if (selectedLayer2DVM != null)
                {
                    propertyEnumerator = layerPropertySetVM.LayerPropertySet.GetEnumerator();
                    try
                    {
                        while (propertyEnumerator.MoveNext())
                        {
                            LayerPropertyVM layerPropertyVM = propertyEnumerator.Current;
                            // Rows are matched to layers by name with the comparison type from
                            // AWK.A(30548); when names repeat, FirstOrDefault returns the first
                            // such layer in Layers, and only that row can become
                            // SelectedLayerProperty.
                            matchingLayer2DVM = Layers.Where(layer => string.Compare(layer.Layer.LayerName, layerPropertyVM.OriginalName, (StringComparison)AWK.A(30548)) == AWK.A(30552)).FirstOrDefault();

                            if (matchingLayer2DVM != null && selectedLayer2DVM == matchingLayer2DVM)
                            {
                                layerPropertySetVM.SelectedLayerProperty = layerPropertyVM;
                            }
                        }
                    }
                    finally
                    {
                        if (propertyEnumerator != null)
                            propertyEnumerator.Dispose();
                    }
                }

                if (selectedLayer2DVM != null)
                {
                    // Before the dialog opens, the selected layer is reselected through its node
                    // flag, the tree service and SelectLayer.
                    selectedLayer2DVM.IsSelected = AWK.A(4144) != 0;
                    Shape2DTreeService.SelectLayer(selectedLayer2DVM);
                    SelectLayer(selectedLayer2DVM);
                }

                layerEditorView.DataContext = layerPropertySetVM;
                dialogResult = WindowHelper.ShowDialog(layerEditorView);

                // .Value expects WindowHelper.ShowDialog to return a value; a null result throws
                // InvalidOperationException, which is caught and rethrown below.
                if (dialogResult.Value)
                {
                    if (layerPropertySetVM.IsPropertyChanged)
                    {
                        // All row-to-layer matches are made before any rename is applied. With
                        // layers L1 and L2 renamed to each other, once the first row renames L1 to
                        // L2, a later lookup for OriginalName L2 would find that same layer first;
                        // matching up front keeps each row on its own layer.
                        List<Layer2DVM> matchedLayers = layerPropertySetVM.LayerPropertySet.Select(property => Layers.Where(layer => string.Compare(layer.Layer.LayerName, property.OriginalName, (StringComparison)AWK.A(30556)) == AWK.A(30560)).FirstOrDefault()).ToList();
                        int propertyIndex = 0;
                        propertyEnumerator = layerPropertySetVM.LayerPropertySet.GetEnumerator();
                        try
                        {
                            while (propertyEnumerator.MoveNext())
                            {
                                LayerPropertyVM layerPropertyVM = propertyEnumerator.Current;
                                // matchedLayers is in row order, so propertyIndex pairs each row
                                // with its layer; a null entry means no layer had the original
                                // name and the row is skipped.
                                changedLayer2DVM = matchedLayers[propertyIndex++];

                                if (changedLayer2DVM != null)
                                {
                                    // LayerPropertyChanging and LayerPropertyChanged bracket the
                                    // edits, so the property page service is called before and
                                    // after each layer changes.
                                    propertyPageService.LayerPropertyChanging(changedLayer2DVM.Layer);

                                    // SuppressUndoRedo is assigned from AWK.A before the edits and
                                    // again after them; Name, IsHidden and both flags are written
                                    // between those two assignments.
                                    changedLayer2DVM.SuppressUndoRedo = AWK.A(4148) != 0;

                                    changedLayer2DVM.Name = layerPropertyVM.Name;
                                    changedLayer2DVM.IsHidden = layerPropertyVM.IsHidden;

                                    // Locked and not-selectable go straight into LayerFlag through
                                    // SetLayerFlag, with the flag values taken from AWK.A.
                                    SetLayerFlag(layerPropertyVM.IsLocked, changedLayer2DVM, (IxtadorLayerFlags)AWK.A(4152));
                                    SetLayerFlag(layerPropertyVM.IsNotSelectable, changedLayer2DVM, (IxtadorLayerFlags)AWK.A(4156));

                                    changedLayer2DVM.SuppressUndoRedo = AWK.A(4160) != 0;

                                    propertyPageService.LayerPropertyChanged(changedLayer2DVM.Layer);
                                }
                            }
                        }
                        finally
                        {
                            if (propertyEnumerator != null)
                                propertyEnumerator.Dispose();
                        }

                        // Sent once, after every matched layer is updated, and only when the
                        // dialog was confirmed and IsPropertyChanged is set.
                        propertyPageService.OnAllShapePropertyChanged();
                    }
                }

                // Redraws whether the dialog was confirmed or cancelled.
                Canvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                ZWK.H(ex, this, layerEditorView, layerPropertySetVM, selectedLayer2DVM, layerEnumerator, layer2DVM, propertyEnumerator, matchingLayer2DVM, dialogResult, changedLayer2DVM);
                throw;
            }
        }

        /// <summary>
        /// Sets or clears one flag without touching the others: with LayerFlag 0101 and flag 0100,
        /// add keeps 0101 and remove gives 0001.
        /// </summary>
        private static void SetLayerFlag(bool add, Layer2DVM layer2DVM, IxtadorLayerFlags flag)
        {
            try
            {
                if (add)
                    layer2DVM.Layer.LayerFlag |= flag;
                else
                    layer2DVM.Layer.LayerFlag &= ~flag;
            }
            catch (Exception ex)
            {
                ZWK.B(ex, add, layer2DVM, flag);
                throw;
            }
        }

        /// <summary>
        /// Delete passed shape from the corresponding layer
        /// </summary>
        /// <param name="shape">shape to delete.</param>
        /// <returns>False if couldn't delete the shape.</returns>
        private bool DeleteShape(Shape2DViewModel shape)
        {
            bool deleted = default;
            CompositeIndex compositeIndex = null;
            int shapeIndex = default;
            int layerIndex = default;
            IEnumerator<Layer2DVM> layerEnumerator = null;
            Layer2DVM layer2DVM = null;
            IEnumerator<Shape2DViewModel> shapeEnumerator = null;
            ActionToken actionToken = null;
            IList<ICommand> deletedAssociationCommands = null;
            IList<ICommand> unregisteredAssociationCommands = null;
            ICommand command = null;

            try
            {
                deleted = AWK.A(4164) != 0;

                // Shapes that CanvasUtil reports as locked or in a locked layer are left alone,
                // and the initial value of deleted is returned.
                if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(shape.Shape, Canvas.Document))
                {
                    // FindShapeIndex gives the shape's position in the document; a null result
                    // means it is not in the document and nothing is removed.
                    compositeIndex = Canvas.Document.FindShapeIndex(shape.Shape);

                    if (compositeIndex != null)
                    {
                        // Both indexes come from the document, not from view-model positions, and
                        // are what ShapeDeleteCmd records.
                        shapeIndex = compositeIndex.ShapeIndex;
                        layerIndex = compositeIndex.LayerIndex;

                        // The owning view model is found by reference equality across all layers;
                        // only that layer's model list and view list change.
                        layerEnumerator = Layers.GetEnumerator();
                        try
                        {
                            while (layerEnumerator.MoveNext())
                            {
                                layer2DVM = layerEnumerator.Current;

                                shapeEnumerator = layer2DVM.Shapes.GetEnumerator();
                                try
                                {
                                    while (shapeEnumerator.MoveNext())
                                    {
                                        if (shapeEnumerator.Current == shape)
                                        {
                                            // Record a change so as to include an Undo command.
                                            actionToken = Canvas.UndoRedoStack.IssueNewToken(Shape2DTreeId, VPK.UndoRedoToken_TreeExplorer_ShapeDelete);
                                            // Register the Associations of the Shape being deleted in the Undo command so that they are deleted too.
                                            deletedAssociationCommands = Canvas.Document.ShapeAssociations.ShapeDeleted(shape.Shape, UndoRedoShapeDocumentTargetId);
                                            // Record the Shape unregistration from all associated Shapes.
                                            unregisteredAssociationCommands = Canvas.Document.ShapeAssociations.UnregisterAssociatedShape(shape.Shape, UndoRedoShapeDocumentTargetId);

                                            // Association commands enter the token before the
                                            // ShapeDeleteCmd, so the token lists them first.
                                            actionToken.AddCommand(deletedAssociationCommands);
                                            actionToken.AddCommand(unregisteredAssociationCommands);

                                            // Remove the shape from the layer and register the change so as to include an Undo command.
                                            command = new ShapeDeleteCmd(UndoRedoShapeDocumentTargetId, shape.Shape, layer2DVM.Layer, shapeIndex, layerIndex);
                                            actionToken.AddCommand(command);
                                            // The model list changes before the token is returned;
                                            // the view list changes only afterwards, followed by
                                            // UpdateShapes on that layer.
                                            layer2DVM.Layer.ShapeList.Remove(shape.Shape);
                                            Canvas.UndoRedoStack.ReturnToken(actionToken);

                                            layer2DVM.Shapes.Remove(shape);
                                            layer2DVM.UpdateShapes();

                                            // Marks success and leaves the shape loop; the check
                                            // below then leaves the layer loop as well.
                                            deleted = AWK.A(4168) != 0;
                                            break;
                                        }
                                    }
                                }
                                finally
                                {
                                    if (shapeEnumerator != null)
                                        shapeEnumerator.Dispose();
                                }

                                if (deleted)
                                    break;
                            }
                        }
                        finally
                        {
                            if (layerEnumerator != null)
                                layerEnumerator.Dispose();
                        }
                    }
                }

                return deleted;
            }
            catch (Exception ex)
            {
                ZWK.A(ex, new object[]
                {
                    this, shape, deleted, compositeIndex, shapeIndex, layerIndex, layerEnumerator, layer2DVM, shapeEnumerator, actionToken, deletedAssociationCommands, unregisteredAssociationCommands, command
                });
                throw;
            }
        }

        private void DeleteLayer(Layer2DVM layer)
        {
            ActionToken actionToken = null;
            int layerIndex = default;
            IList<IxtadorShape> shapeList = null;
            ICommand command = null;
            int shapeIndex = default;
            IxtadorShape ixtadorShape = null;
            IList<ICommand> deletedAssociationCommands = null;
            IList<ICommand> unregisteredAssociationCommands = null;
            ShapeDeleteCmd shapeDeleteCmd = null;

            try
            {
                // Record a change so as to include an Undo command.
                actionToken = Canvas.UndoRedoStack.IssueNewToken(Shape2DTreeId, VPK.UndoRedoToken_TreeExplorer_LayerDelete);
                // The layer's position is captured before anything is removed and used by every
                // ShapeDeleteCmd and by the LayerDeleteCmd.
                layerIndex = Canvas.Document.LayerList.IndexOf(layer.Layer);
                // We delete each Shape individually.
                shapeList = layer.Layer.ShapeList;
                // The loop runs from the end of the list toward the front, so each RemoveAt shifts
                // only entries already handled and each ShapeDeleteCmd records the index the shape
                // had when removed.
                for (shapeIndex = shapeList.Count - AWK.A(4228); shapeIndex >= AWK.A(4236); shapeIndex -= AWK.A(4232))
                {
                    ixtadorShape = shapeList[shapeIndex];

                    // Register the Associations of the Shape being deleted in the Undo command so that they are deleted too.
                    deletedAssociationCommands = Canvas.Document.ShapeAssociations.ShapeDeleted(ixtadorShape, UndoRedoShapeDocumentTargetId);
                    // Record the Shape unregistration from all associated Shapes.
                    unregisteredAssociationCommands = Canvas.Document.ShapeAssociations.UnregisterAssociatedShape(ixtadorShape, UndoRedoShapeDocumentTargetId);

                    actionToken.AddCommand(deletedAssociationCommands);
                    actionToken.AddCommand(unregisteredAssociationCommands);

                    shapeDeleteCmd = new ShapeDeleteCmd(UndoRedoShapeDocumentTargetId, ixtadorShape, layer.Layer, shapeIndex, layerIndex);
                    actionToken.AddCommand(shapeDeleteCmd);
                    shapeList.RemoveAt(shapeIndex);
                }
                // Once its shapes are gone, the layer is removed and its command added last, so
                // the token holds every shape deletion before the layer deletion.
                command = new LayerDeleteCmd(UndoRedoShapeDocumentTargetId, layer.Layer, layerIndex);
                Canvas.Document.LayerList.Remove(layer.Layer);
                actionToken.AddCommand(command);
                Canvas.UndoRedoStack.ReturnToken(actionToken);

                // Removing the view model after the document change keeps Layers in step with
                // LayerList.
                Layers.Remove(layer);
            }
            catch (Exception ex)
            {
                ZWK.A(ex, new object[]
                {
                    this, layer, actionToken, layerIndex, shapeList, command, shapeIndex, ixtadorShape, deletedAssociationCommands, unregisteredAssociationCommands, shapeDeleteCmd
                });
                throw;
            }
        }

        /// <summary>
        /// Select changed
        /// </summary>
        private void SelectChanged()
        {
            Shape2DViewModel shape2DVM = null;
            Layer2DVM layer2DVM = null;
            IEnumerator<Layer2DVM> layerEnumerator = null;
            Layer2DVM currentLayer2DVM = null;
            IEnumerable<Shape2DViewModel> selectedShapes = null;
            IEnumerator<Shape2DViewModel> shapeEnumerator = null;
            Shape2DViewModel currentShape2DVM = null;

            try
            {
                // The body is skipped while the guard is set; the Select methods assign the same
                // field around their own SelectedNode writes.
                if (!suppressSelectionChanged)
                {
                    suppressSelectionChanged = AWK.A(4288) != 0;

                    shape2DVM = null;
                    layer2DVM = null;

                    // Walks every layer and its shapes, reassigning IsSelected on each selected
                    // node that is not SelectedNode and remembering the layer or shape that is.
                    layerEnumerator = Layers.GetEnumerator();
                    try
                    {
                        while (layerEnumerator.MoveNext())
                        {
                            currentLayer2DVM = layerEnumerator.Current;

                            if (currentLayer2DVM.IsSelected)
                            {
                                // When the selected layer is SelectedNode, its selected shapes
                                // have IsSelected reassigned and the whole walk stops, so later
                                // layers are not visited.
                                if (SelectedNode == currentLayer2DVM)
                                {
                                    layer2DVM = currentLayer2DVM;
                                    selectedShapes = currentLayer2DVM.Shapes.Where(shape => shape.IsSelected);

                                    if (selectedShapes == null)
                                        break;

                                    selectedShapes.ForEach(shape => shape.IsSelected = AWK.A(30540) != 0);
                                    break;
                                }
                                else
                                    currentLayer2DVM.IsSelected = AWK.A(4292) != 0;
                            }

                            // Shapes are visited even in layers that are not selected; the inner
                            // break only leaves this layer's shape loop, and the walk continues
                            // with the next layer.
                            shapeEnumerator = currentLayer2DVM.Shapes.GetEnumerator();
                            try
                            {
                                while (shapeEnumerator.MoveNext())
                                {
                                    currentShape2DVM = shapeEnumerator.Current;

                                    if (currentShape2DVM.IsSelected)
                                    {
                                        if (SelectedNode == currentShape2DVM)
                                        {
                                            // A matching shape also records its layer so the
                                            // service receives both.
                                            shape2DVM = currentShape2DVM;
                                            layer2DVM = currentLayer2DVM;
                                            break;
                                        }
                                        else
                                            currentShape2DVM.IsSelected = AWK.A(4296) != 0;
                                    }
                                }
                            }
                            finally
                            {
                                if (shapeEnumerator != null)
                                    shapeEnumerator.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (layerEnumerator != null)
                            layerEnumerator.Dispose();
                    }

                    // Dispatch order: a matched shape first, then a matched layer, then the root
                    // itself through SelectImage, otherwise the service's selection is cleared.
                    if (shape2DVM != null)
                    {
                        Shape2DTreeService.SelectShape(layer2DVM, shape2DVM);
                    }
                    else if (layer2DVM != null)
                    {
                        Shape2DTreeService.SelectLayer(layer2DVM);
                    }
                    else if (SelectedNode is Shape2DTreeVM)
                    {
                        Shape2DTreeService.SelectImage();
                    }
                    else
                    {
                        Shape2DTreeService.ClearSelection();
                    }

                    suppressSelectionChanged = AWK.A(4300) != 0;
                }
            } // end try
            catch (Exception ex)
            {
                ZWK.G(ex, this, shape2DVM, layer2DVM, layerEnumerator, currentLayer2DVM, selectedShapes, shapeEnumerator, currentShape2DVM);
                throw;
            }
        }

        /// <summary>
        /// Tells whether the dragged item can be dropped and sets the drag and drop element types.
        /// </summary>
        /// <param name="data">The event's arguments</param>
        private static bool CanDrop(DragDropData data)
        {
            try
            {
                // Each case has its own AWK.A entries for the result and for the element types
                // written into data: shape over shape, shape over layer, and a dragged layer.
                if (data.DraggedItem is Shape2DViewModel)
                {
                    if (data.DraggedOverItem is Shape2DViewModel)
                    {
                        data.DraggedElementType = (DragDropElementType)AWK.A(4304);
                        data.DroppedElementType = (DragDropElementType)AWK.A(4308);
                        return AWK.A(4312) != 0;
                    }

                    if (data.DraggedOverItem is Layer2DVM)
                    {
                        data.DraggedElementType = (DragDropElementType)AWK.A(4316);
                        data.DroppedElementType = (DragDropElementType)AWK.A(4320);
                        return AWK.A(4324) != 0;
                    }
                }
                else if (data.DraggedItem is Layer2DVM)
                {
                    // For a dragged layer DraggedElementType is set in every case,
                    // DroppedElementType only when the target is a layer or a shape, and the same
                    // result is returned regardless.
                    data.DraggedElementType = (DragDropElementType)AWK.A(4328);

                    if (data.DraggedOverItem is Layer2DVM)
                    {
                        data.DroppedElementType = (DragDropElementType)AWK.A(4332);
                    }
                    else if (data.DraggedOverItem is Shape2DViewModel)
                    {
                        data.DroppedElementType = (DragDropElementType)AWK.A(4336);
                    }

                    return AWK.A(4340) != 0;
                }

                // Any other dragged item, or a shape over a target that is neither a shape nor a
                // layer, ends here.
                return AWK.A(4344) != 0;
            }
            catch (Exception ex)
            {
                ZWK.A(ex, data);
                throw;
            }
        }

        /// <summary>
        /// On drop command.
        /// </summary>
        /// <param name="data">The event's arguments</param>
        private void OnDrop(DragDropData data)
        {
            Shape2DViewModel shape2DVM = null;
            Layer2DVM layer2DVM = null;

            try
            {
                // Both casts are tried in turn; each helper handles its own kind of dragged item,
                // and the canvas is updated afterwards in every case.
                shape2DVM = data.DraggedItem as Shape2DViewModel;
                if (shape2DVM != null)
                    OnDropShape2DItemOnShape2DItem(data, shape2DVM);

                layer2DVM = data.DraggedItem as Layer2DVM;
                if (layer2DVM != null)
                    OnDropLayer2DItemOnLayer2DItem(data, layer2DVM);

                Shape2DTreeService.UpdateCanvas();
            }
            catch (Exception ex)
            {
                ZWK.E(ex, this, data, shape2DVM, layer2DVM);
                throw;
            }
        }

        private void OnDropLayer2DItemOnLayer2DItem(DragDropData data, Layer2DVM draggedLayerVM)
        {
            Layer2DVM layer2DVM = null;
            IShapeNode node = null;
            int oldIndex = default;
            int newIndex = default;
            ActionToken token = null;
            LayerIndexChangedCmd layerIndexChangedCmd = null;

            try
            {
                layer2DVM = null;

                // Dropping on a shape targets the layer that owns it, found by climbing Parent
                // links until a Layer2DVM appears or the chain ends at the root, whose Parent is
                // null.
                if (data.DraggedOverItem is Shape2DViewModel)
                {
                    node = (data.DraggedOverItem as Shape2DViewModel).Parent;
                    while (!(node is Layer2DVM) && node != null)
                    {
                        node = node.Parent;
                    }
                    layer2DVM = node as Layer2DVM;
                }
                else if (data.DraggedOverItem is Layer2DVM)
                {
                    layer2DVM = data.DraggedOverItem as Layer2DVM;
                }

                // Dropping a layer onto itself, or onto something with no owning layer, changes
                // nothing and records no undo action.
                if (layer2DVM != null && draggedLayerVM != layer2DVM)
                {
                    // The dragged layer leaves both lists before the target's index is read, so
                    // newIndex refers to the shortened list. Example: [L0,L1,L2,L3], drag L0 above
                    // L2: oldIndex 0, after removal L2 sits at 1, newIndex 1, and insertion gives
                    // [L1,L0,L2,L3].
                    oldIndex = Canvas.Document.LayerList.IndexOf(draggedLayerVM.Layer);
                    Canvas.Document.LayerList.Remove(draggedLayerVM.Layer);
                    Layers.Remove(draggedLayerVM);

                    newIndex = Canvas.Document.LayerList.IndexOf(layer2DVM.Layer);
                    // Dropping below the target adds the AWK.A(4348) offset to its index.
                    newIndex = data.IsAbove ? newIndex : newIndex + AWK.A(4348);

                    // Record a change so as to include an Undo command.
                    token = Canvas.UndoRedoStack.IssueNewToken(Shape2DTreeId, VPK.UndoRedoToken_Shape2DTree_LayerIndexChange);
                    // The command receives the original and final positions; it is added to the
                    // token only after both lists have been updated.
                    layerIndexChangedCmd = new LayerIndexChangedCmd(UndoRedoShapeDocumentTargetId, draggedLayerVM.Layer, oldIndex, newIndex);

                    // The same newIndex is applied to LayerList and to Layers, which relies on
                    // both holding layers in the same order; when newIndex equals Count, such as 3
                    // in a three-layer list, the layer is appended.
                    if (Canvas.Document.LayerList.Count > newIndex)
                    {
                        Canvas.Document.LayerList.Insert(newIndex, draggedLayerVM.Layer);
                    }
                    else
                    {
                        Canvas.Document.LayerList.Add(draggedLayerVM.Layer);
                    }

                    if (Layers.Count > newIndex)
                    {
                        Layers.Insert(newIndex, draggedLayerVM);
                    }
                    else
                    {
                        Layers.Add(draggedLayerVM);
                    }

                    token.AddCommand(layerIndexChangedCmd);
                    Canvas.UndoRedoStack.ReturnToken(token);
                }
            }
            catch (Exception ex)
            {
                ZWK.E(ex, this, data, draggedLayerVM, layer2DVM, node, oldIndex, newIndex, token, layerIndexChangedCmd);
                throw;
            }
        }

        private void OnDropShape2DItemOnShape2DItem(DragDropData data, Shape2DViewModel draggedShape2DVM)
        {
            Layer2DVM sourceLayer2DVM = null;
            Layer2DVM dstLayer2DVM = null;
            int insertIndex = default;
            Shape2DViewModel shape2DVM = null;
            IEnumerator<Layer2DVM> layerEnumerator = null;
            Layer2DVM layer2DVM = null;
            int shapeIndex = default;
            Layer2DVM searchedLayer2DVM = null;
            int searchIndex = default;

            try
            {
                sourceLayer2DVM = null;
                dstLayer2DVM = null;
                // Starts from AWK.A(4352) and is replaced once the drop target is found.
                insertIndex = AWK.A(4352);

                shape2DVM = data.DraggedOverItem as Shape2DViewModel;
                if (shape2DVM != null)
                {
                    // One pass over all layers finds both the layer holding the dragged shape and
                    // the layer and index of the target shape, stopping once both are known.
                    layerEnumerator = Layers.GetEnumerator();
                    try
                    {
                        while (layerEnumerator.MoveNext())
                        {
                            layer2DVM = layerEnumerator.Current;

                            for (shapeIndex = AWK.A(4356); shapeIndex < layer2DVM.Shapes.Count; shapeIndex += AWK.A(4368))
                            {
                                if (layer2DVM.Shapes[shapeIndex] == draggedShape2DVM)
                                    sourceLayer2DVM = layer2DVM;

                                if (layer2DVM.Shapes[shapeIndex] == shape2DVM)
                                {
                                    dstLayer2DVM = layer2DVM;
                                    // Dropping above uses the target's index; dropping below adds
                                    // the AWK.A(4364) offset.
                                    insertIndex = data.IsAbove ? shapeIndex : shapeIndex + AWK.A(4364);
                                    // The source is known here only when the dragged shape sits at
                                    // or before the target in this layer, so its removal shifts
                                    // the target down one. Example: [A,B,C], drag A above C: 2
                                    // becomes 1, and after A is removed inserting at 1 gives
                                    // [B,A,C]. With [C,B,A] the target comes first, no reduction,
                                    // and A lands at 0. A shape dropped above itself keeps its
                                    // index.
                                    if (sourceLayer2DVM == layer2DVM && (layer2DVM.Shapes[shapeIndex] != draggedShape2DVM || !data.IsAbove))
                                        insertIndex -= 1;
                                }

                                if (sourceLayer2DVM != null && dstLayer2DVM != null)
                                    break;
                            }

                            if (sourceLayer2DVM != null && dstLayer2DVM != null)
                                break;
                        }
                    }
                    finally
                    {
                        if (layerEnumerator != null)
                            layerEnumerator.Dispose();
                    }
                }
                else
                {
                    // For a drop on a layer node only the source layer is searched, and
                    // insertIndex comes from AWK.A(4372).
                    dstLayer2DVM = data.DraggedOverItem as Layer2DVM;
                    if (dstLayer2DVM != null)
                    {
                        insertIndex = AWK.A(4372);
                        layerEnumerator = Layers.GetEnumerator();
                        try
                        {
                            while (layerEnumerator.MoveNext())
                            {
                                searchedLayer2DVM = layerEnumerator.Current;
                                for (searchIndex = AWK.A(4376); searchIndex < searchedLayer2DVM.Shapes.Count; searchIndex += AWK.A(4380))
                                {
                                    if (searchedLayer2DVM.Shapes[searchIndex] == draggedShape2DVM)
                                        sourceLayer2DVM = searchedLayer2DVM;
                                    if (sourceLayer2DVM != null)
                                        break;
                                }
                                if (sourceLayer2DVM != null)
                                    break;
                            }
                        }
                        finally
                        {
                            if (layerEnumerator != null)
                                layerEnumerator.Dispose();
                        }
                    }
                }
                // Both branches end here; the move and its undo recording happen in
                // OnDropShape2DOnShape2D.
                OnDropShape2DOnShape2D(sourceLayer2DVM, dstLayer2DVM, insertIndex, draggedShape2DVM);
            }
            catch (Exception ex)
            {
                ZWK.A(ex, new object[]
                {
                    this, data, draggedShape2DVM, sourceLayer2DVM, dstLayer2DVM, insertIndex, shape2DVM, layerEnumerator, layer2DVM, shapeIndex, searchedLayer2DVM, searchIndex
                });
                throw;
            }
        }

        private void OnDropShape2DOnShape2D
            (Layer2DVM sourceLayer2DVM, Layer2DVM dstLayer2DVM, int index, Shape2DViewModel shapeVM)
        {
            int sourceLayerIndex = default;
            int dstLayerIndex = default;
            int shapeIndex = default;
            int newShapeIndex = default;
            ActionToken actionToken = null;
            ShapeIndexChangedCmd shapeIndexChangedCmd = null;
            IShapeNode node = null;
            IxtadorLayer sourceLayerCopy = null;
            ICommand sourceLayerCommand = null;
            IxtadorLayer dstLayerCopy = null;
            ICommand dstLayerCommand = null;

            try
            {
                // The source layer index and the shape's old index come from the document, while
                // the destination layer index is looked up by reference in LayerList.
                CompositeIndex compositeIndex = Canvas.Document.FindShapeIndex(shapeVM.Shape);

                sourceLayerIndex = compositeIndex.LayerIndex;
                dstLayerIndex = Canvas.Document.LayerList.IndexOf(dstLayer2DVM.Layer);

                // Record a change so as to include an Undo command.
                // The way we record a move of a shape between layers here consists in :
                // - Deleting the shape from the source layer.
                // - Inserting the shape into the destination layer.
                // - Creating a ShapeIndexChangedCmd that will be in charge both of moving the shape back and forth but also moving the 
                //   delete and insert commands in the appropriate list for undo and redo.
                shapeIndex = compositeIndex.ShapeIndex;
                newShapeIndex = index;

                actionToken = Canvas.UndoRedoStack.IssueNewToken(Shape2DTreeId, VPK.UndoRedoToken_Shape2DTree_ShapeIndexChange);
                // Built with the positions from before the move.
                shapeIndexChangedCmd = new ShapeIndexChangedCmd(UndoRedoShapeDocumentTargetId, shapeVM.Shape, shapeIndex, newShapeIndex, sourceLayerIndex, dstLayerIndex);

                // View list and model list change together, removal from the source first and
                // insertion into the destination second, so they stay parallel and index is read
                // against the list after removal.
                sourceLayer2DVM.Shapes.Remove(shapeVM);
                sourceLayer2DVM.Layer.ShapeList.Remove(shapeVM.Shape);
                sourceLayer2DVM.ShapeListModified();

                // An index at or past the end appends: with two shapes left and index 2, the shape
                // goes last.
                if (dstLayer2DVM.Shapes.Count <= index)
                {
                    dstLayer2DVM.Shapes.Add(shapeVM);
                    dstLayer2DVM.Layer.ShapeList.Add(shapeVM.Shape);
                }
                else
                {
                    dstLayer2DVM.Shapes.Insert(index, shapeVM);
                    dstLayer2DVM.Layer.ShapeList.Insert(index, shapeVM.Shape);
                }

                actionToken.AddCommand(shapeIndexChangedCmd);

                if (dstLayerIndex != sourceLayerIndex)
                {
                    // Only for a move between layers: the shape's owning layer is updated and both
                    // layers' flags are recomputed from their new shapes.
                    shapeVM.Layer2DVM = dstLayer2DVM;

                    // Record the source layer properties so as to update the destination layer properties accordingly when both layers are having different set of properties.
                    sourceLayerCopy = new IxtadorLayer();
                    // The copy captures the layer before UpdateLayerFlags changes it, so the
                    // LayerPropertyChangeCmd holds the prior state.
                    sourceLayerCopy.Copy(sourceLayer2DVM.Layer);
                    UpdateLayerFlags(sourceLayer2DVM);
                    sourceLayerCommand = (new LayerPropertyChangeCmd(UndoRedoShapeDocumentTargetId, sourceLayer2DVM.Layer, sourceLayerCopy, sourceLayerIndex));
                    actionToken.AddCommand(sourceLayerCommand);

                    // Record the destination layer properties so as to update the source layer properties accordingly when both layers are having different set of properties.
                    dstLayerCopy = new IxtadorLayer();
                    dstLayerCopy.Copy(dstLayer2DVM.Layer);
                    UpdateLayerFlags(dstLayer2DVM);
                    dstLayerCommand = (new LayerPropertyChangeCmd(UndoRedoShapeDocumentTargetId, dstLayer2DVM.Layer, dstLayerCopy, dstLayerIndex));
                    actionToken.AddCommand(dstLayerCommand);

                    sourceLayer2DVM.ShapeListModified();
                    dstLayer2DVM.ShapeListModified();
                }
                else
                    dstLayer2DVM.ShapeListModified();

                // Every ancestor of the moved shape, up to the root whose Parent is null, has
                // IsExpanded assigned from AWK.A.
                node = shapeVM.Parent;

                while (node != null)
                {
                    node.IsExpanded = AWK.A(4436) != 0;
                    node = node.Parent;
                }

                // Returned last, after the shape command and any layer property commands are in
                // the token.
                Canvas.UndoRedoStack.ReturnToken(actionToken);
            }
            catch (Exception ex)
            {
                ZWK.A(ex, new object[]
                {
                    this, sourceLayer2DVM, dstLayer2DVM, index, shapeVM, sourceLayerIndex, dstLayerIndex, shapeIndex, newShapeIndex, actionToken, shapeIndexChangedCmd, node, sourceLayerCopy, sourceLayerCommand, dstLayerCopy, dstLayerCommand
                });

                throw;
            }
        }

        /// <summary>
        /// Recomputes two layer flags from the layer's shapes while SuppressUndoRedo is temporarily
        /// overridden, then puts back the caller's SuppressUndoRedo value.
        /// </summary>
        private static void UpdateLayerFlags(Layer2DVM layer2DVM)
        {
            bool suppressUndoRedo = default;

            try
            {
                suppressUndoRedo = layer2DVM.SuppressUndoRedo;
                layer2DVM.SuppressUndoRedo = AWK.A(4508) != 0;

                // Layers whose shape count is not above AWK.A(4512) are left unchanged; All over
                // an empty sequence returns true, so an empty layer would otherwise pass both
                // tests.
                if (layer2DVM.Shapes.Count > AWK.A(4512))
                {
                    // The third argument to EnumHelper.SetFlag is whether every shape is hidden;
                    // the next line instead uses whether every shape's IsMarkable, as 1 or 0,
                    // equals AWK.A(30544).
                    layer2DVM.SetLayerFlag(EnumHelper.SetFlag(layer2DVM.Layer.LayerFlag, (IxtadorLayerFlags)AWK.A(4516), layer2DVM.Shapes.All(shape => shape.IsHidden)));
                    layer2DVM.SetLayerFlag(EnumHelper.SetFlag(layer2DVM.Layer.LayerFlag, (IxtadorLayerFlags)AWK.A(4520), layer2DVM.Shapes.All(shape => (shape.IsMarkable ? 1 : 0) == AWK.A(30544))));
                }

                layer2DVM.SuppressUndoRedo = suppressUndoRedo;
            }
            catch (Exception ex)
            {
                ZWK.D(ex, layer2DVM, suppressUndoRedo);
                throw;
            }
        }

        /// <summary>
        /// Update the layers in the treeview from those in the current document.
        /// </summary>
        public void UpdateLayers()
        {
            List<Layer2DVM> previousLayers = null;
            IEnumerator<IxtadorLayer> layerEnumerator = null;
            Layer2DVM existingLayer2DVM = null;
            Layer2DVM layer2DVM = null;

            try
            {
                // Assigned from AWK.A before the rebuild and again at its end.
                SuppressBehavior = AWK.A(4524) != 0;

                // Old view models are kept aside so layers still in the document reuse their
                // instances, matched by Layer.Id; layers gone from the document drop out.
                previousLayers = new List<Layer2DVM>(Layers);
                Layers.Clear();

                // Layers is rebuilt in LayerList order, which the index-based drop handlers rely
                // on.
                layerEnumerator = Canvas.Document.LayerList.GetEnumerator();
                try
                {
                    while (layerEnumerator.MoveNext())
                    {
                        IxtadorLayer ixtadorLayer = layerEnumerator.Current;
                        existingLayer2DVM = previousLayers.Where(layer => layer.Layer.Id == ixtadorLayer.Id).FirstOrDefault();

                        // A new view model has its shapes filled before it joins Layers; a reused
                        // one is added first and then refreshed.
                        if (existingLayer2DVM == null)
                        {
                            layer2DVM = new Layer2DVM()
                            {
                                Layer = ixtadorLayer,
                                Parent = this,
                                Shape2DPropertyPageService = propertyPageService,
                            };
                            layer2DVM.UpdateShapes();
                            Layers.Add(layer2DVM);
                        }
                        else
                        {
                            Layers.Add(existingLayer2DVM);
                            existingLayer2DVM.UpdateShapes();
                        }
                    }
                }
                finally
                {
                    if (layerEnumerator != null)
                        layerEnumerator.Dispose();
                }
                SuppressBehavior = AWK.A(4528) != 0;
            }
            catch (Exception ex)
            {
                ZWK.C(ex, this, previousLayers, layerEnumerator, existingLayer2DVM, layer2DVM);
                throw;
            }
        }

        /// <summary>
        /// Select the passed shape in the treeview.
        /// </summary>
        /// <param name="layer2DVM">The layer holding the shape.</param>
        /// <param name="shape2DVM">The shape to select.</param>
        public void SelectShape(Layer2DVM layer2DVM, Shape2DViewModel shape2DVM)
        {
            IShapeNode node = null;

            try
            {
                // Runs only while the guard is clear; the guard and SuppressBehavior are assigned
                // on entry and on exit, so the SelectedNode assignment below reaches SelectChanged
                // while the guard holds its entry value.
                if (!suppressSelectionChanged)
                {
                    suppressSelectionChanged = AWK.A(4532) != 0;
                    SuppressBehavior = AWK.A(4536) != 0;

                    node = null;

                    // The previous node's IsSelected is reassigned first, even when no new node
                    // ends up selected.
                    if (SelectedNode != null)
                        SelectedNode.IsSelected = AWK.A(4540) != 0;

                    // The layer is expanded in either case but becomes the node only when no shape
                    // is given; a given shape takes precedence.
                    if (layer2DVM != null)
                    {
                        if (shape2DVM == null)
                            node = layer2DVM;
                        layer2DVM.IsExpanded = AWK.A(4544) != 0;
                    }

                    if (shape2DVM != null)
                        node = shape2DVM;

                    if (node != null)
                    {
                        node.IsSelected = AWK.A(4548) != 0;
                        // SelectedNode and VisibleNode both end up on the chosen node.
                        SelectedNode = node;
                        VisibleNode = node;
                    }

                    SuppressBehavior = AWK.A(4552) != 0;
                    suppressSelectionChanged = AWK.A(4556) != 0;
                }
            }
            catch (Exception ex)
            {
                ZWK.E(ex, this, layer2DVM, shape2DVM, node);
                throw;
            }
        }

        /// <summary>
        /// Select the passed layer in the treeview.
        /// </summary>
        /// <param name="layer2DVM">The layer to select.</param>
        public void SelectLayer(Layer2DVM layer2DVM)
        {
            IShapeNode node = null;

            try
            {
                // Same sequence as SelectShape with a layer only; a null layer leaves nothing
                // newly selected after the previous node is reassigned.
                if (!suppressSelectionChanged)
                {
                    suppressSelectionChanged = AWK.A(4560) != 0;
                    SuppressBehavior = AWK.A(4564) != 0;

                    node = null;

                    if (SelectedNode != null)
                        SelectedNode.IsSelected = AWK.A(4568) != 0;

                    if (layer2DVM != null)
                    {
                        node = layer2DVM;
                        layer2DVM.IsExpanded = AWK.A(4572) != 0;
                    }

                    if (node != null)
                    {
                        node.IsSelected = AWK.A(4576) != 0;
                        SelectedNode = node;
                        VisibleNode = node;
                    }

                    SuppressBehavior = AWK.A(4580) != 0;
                    suppressSelectionChanged = AWK.A(4584) != 0;
                }
            }
            catch (Exception ex)
            {
                ZWK.B(ex, this, layer2DVM, node);
                throw;
            }
        }

        /// <summary>
        /// Selects the tree root itself, the node that SelectChanged reports through SelectImage,
        /// using the same guard sequence as SelectShape.
        /// </summary>
        public void SelectScanImage()
        {
            IShapeNode node = null;

            try
            {
                if (!suppressSelectionChanged)
                {
                    suppressSelectionChanged = AWK.A(4588) != 0;
                    SuppressBehavior = AWK.A(4592) != 0;

                    node = null;

                    if (SelectedNode != null)
                        SelectedNode.IsSelected = AWK.A(4596) != 0;

                    node = this;
                    node.IsExpanded = AWK.A(4600) != 0;
                    node.IsSelected = AWK.A(4604) != 0;
                    SelectedNode = node;
                    VisibleNode = node;

                    SuppressBehavior = AWK.A(4608) != 0;
                    suppressSelectionChanged = AWK.A(4612) != 0;
                }
            }
            catch (Exception ex)
            {
                ZWK.D(ex, this, node);
                throw;
            }
        }

        /// <summary>
        /// Remove the the list of IxtadorShape from the internal list of Shape2DViewModel.
        /// </summary>
        /// <param name="shapes"></param>
        public void OnDeleteShapes(IEnumerable<IxtadorShape> shapes)
        {
            int remainingCount = default;
            IEnumerator<Layer2DVM> layerEnumerator = null;
            Layer2DVM layer2DVM = null;
            int startIndex = default;
            int lastIndex = default;
            int endIndex = default;
            bool modified = default;
            IEnumerator<IxtadorShape> shapeEnumerator = null;
            IxtadorShape ixtadorShape = null;
            int index = default;

            try
            {
                // shapes is enumerated here for the count and again for every layer visited, so it
                // must yield the same items each time; the count lets the layer walk stop early.
                remainingCount = shapes.Count();

                layerEnumerator = Layers.GetEnumerator();
                try
                {
                    while (layerEnumerator.MoveNext())
                    {
                        layer2DVM = layerEnumerator.Current;

                        // The search window is reset for each layer: startIndex from AWK.A(4616),
                        // lastIndex and endIndex from that layer's Shapes.Count.
                        startIndex = AWK.A(4616);
                        lastIndex = layer2DVM.Shapes.Count - AWK.A(4620);
                        endIndex = lastIndex;
                        modified = AWK.A(4624) != 0;

                        shapeEnumerator = shapes.GetEnumerator();
                        try
                        {
                            while (shapeEnumerator.MoveNext())
                            {
                                ixtadorShape = shapeEnumerator.Current;
                                // Each shape is searched from where the previous match was
                                // removed, so shapes given in list order are found without
                                // rescanning from the front.
                                endIndex = lastIndex;

                                // Needed because we work on the ObservableCollection. 
                                // We delete a element while bringing back the iterator behind by one so as to make it out of the list at the next iteration.
                                for (index = startIndex; index <= endIndex; index += AWK.A(4668))
                                {
                                    if (layer2DVM.Shapes[index].Shape == ixtadorShape)
                                    {
                                        layer2DVM.Shapes.RemoveAt(index);
                                        index -= AWK.A(4628);
                                        if (index < AWK.A(4632))
                                            index = AWK.A(4636);
                                        startIndex = index;
                                        // A match lowers remainingCount and shrinks lastIndex
                                        // because the list just lost an entry.
                                        remainingCount -= AWK.A(4640);
                                        lastIndex -= AWK.A(4644);
                                        endIndex = lastIndex;
                                        modified = AWK.A(4648) != 0;
                                        break;
                                    }

                                    // When a scan that began past the front reaches lastIndex
                                    // without a match, the window wraps: endIndex becomes the part
                                    // before the old start and the scan resumes at the front, so
                                    // those entries are checked too.
                                    if (startIndex > AWK.A(4652) && index == lastIndex)
                                    {
                                        endIndex = startIndex - AWK.A(4656);
                                        startIndex = AWK.A(4660);
                                        index = AWK.A(4664);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (shapeEnumerator != null)
                                shapeEnumerator.Dispose();
                        }

                        // Layers that lost shapes are refreshed with ShapeListModified while
                        // SuppressBehavior is overridden.
                        if (modified)
                        {
                            SuppressBehavior = AWK.A(4672) != 0;
                            layer2DVM.ShapeListModified();
                            SuppressBehavior = AWK.A(4676) != 0;
                        }

                        // Layers after the last match are skipped once remainingCount reaches the
                        // bound from AWK.A(4680).
                        if (remainingCount <= AWK.A(4680))
                            break;
                    }
                }
                finally
                {
                    if (layerEnumerator != null)
                        layerEnumerator.Dispose();
                }
            }
            catch (Exception ex)
            {
                ZWK.A(ex, new object[]
                {
                    this, shapes, remainingCount, layerEnumerator, layer2DVM, startIndex, lastIndex, endIndex, modified, shapeEnumerator, ixtadorShape, index
                });
                throw;
            }
        }

        /// <summary>
        /// Gets or sets the container name.
        /// </summary>
        public String ContainerName
        {
            get
            {
                try
                {
                    // Read from the tree service's Name; the setter below ignores its value.
                    return Shape2DTreeService.Name;
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Cannot be renamed
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets true if the node is expanded, false otherwise.
        /// </summary>
        public bool IsExpanded
        {
            get
            {
                try
                {
                    return AWK.A(4736) != 0;
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    SetToStore(() => IsExpanded, value);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets true if the node is selected, false otherwise.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                try
                {
                    return GetFromStore(() => IsSelected);
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Stored in the property store; SelectScanImage assigns it when the root
                    // becomes the selected node.
                    SetToStore(() => IsSelected, value);
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the parent node.
        /// </summary>
        public IShapeNode Parent
        {
            get
            {
                try
                {
                    // The root has no parent, so the Parent walks in the drop handlers stop here.
                    return null;
                }
                catch (Exception ex)
                {
                    ZWK.A(ex, this);
                    throw;
                }
            }
            set
            {
                try
                {
                    // Cannot be modified
                }
                catch (Exception ex)
                {
                    ZWK.D(ex, this, value);
                    throw;
                }
            }
        }

        #endregion
    }
}
