/*
 * Hosts one drawing canvas for a tray cell and keeps it in step with the scan project. The
 * constructor builds the canvas, gives it a new ShapeDocument, registers the control on the
 * undo/redo stack supplied by the editor host, wires canvas and preference events, and fits the
 * tray into the view. RebuildImageShapes fills the document with one TrayCellImageShape per chosen
 * scan image, and each shape stores its position in ScanImageList; flag refreshes and image
 * undo/redo find the image again by that index. View commands, grid settings and unit changes all
 * act on the same canvas, and ChangeUnit rescales the view and clears undo history only when the
 * unit type changes. A chain of static helpers scales shapes, their dynamic text and their Z
 * values. Most members wrap their body in a try block that passes the exception and its locals to
 * a QPK method and rethrows with throw, which keeps the original stack trace.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using ScanMaster.Data.Automation.TrayMarking;
using ScanMaster.Data.Image2D;
using ScanMaster.Data.Project;
using ScanMaster.Data.Shapes;
using ScanMasterDesigner.Framework;
using ScanMasterDesigner.Framework.Extensions;
using ScanMaster.Service;
using ScanMaster.Service.ControllersAndCommands;

namespace A
{
    internal partial class TrayCellEditorControl : UserControl, ITrayCellEditor, ITrayCellEditorCanvasHost
    {
        /// <summary>
        /// Source of ScanImageList, the project settings (default unit, XFactor, YFactor) and the
        /// two preference objects subscribed in the constructor. Dispose reads it again to
        /// unsubscribe, so it has to stay set for the control's lifetime.
        /// </summary>
        private IScanProjectContext projectContext;

        /// <summary>
        /// The four context menu entries are built once in the constructor. Rotate, scale and the
        /// operation entry send their clicks to OnOperationMenuItemClick, and the field-size entry
        /// sends its click to OnFieldSizeMenuItemClick.
        /// </summary>
        private ContextMenuItemInfo rotateMenuItem;

        private ContextMenuItemInfo scaleMenuItem;

        private ContextMenuItemInfo operationMenuItem;

        private ContextMenuItemInfo fieldSizeMenuItem;

        /// <summary>
        /// Read by FitTrayInView through TrayMarkingHelper.GetBounds and by FitTraySizeInView
        /// through the size of the tray's first cell.
        /// </summary>
        private TrayMarkingAutomationObject trayMarking;

        /// <summary>
        /// The editor host supplies the undo/redo stack at construction, receives the reference
        /// point from OnFieldSizeMenuItemClick and is asked to redraw by NotifyCellsChanged.
        /// </summary>
        private ITrayMarkingEditorServices host;

        /// <summary>
        /// Starts from the value set in the constructor, can be changed through FitViewPending, and
        /// is cleared by FitViewIfPending after it has refit the view once.
        /// </summary>
        private bool fitViewPending;

        private int undoRedoTargetId;

        private IContainer components;

        /// <summary>
        /// Created in InitializeComponent. Before that call it is null, so nothing that touches
        /// CellCanvas can run earlier in the constructor.
        /// </summary>
        private Ixtador.Forms.Canvas canvas;

        /// <summary>
        /// Returns the same object as the canvas field, typed as ICanvas. The constructor and the
        /// other members use the two interchangeably.
        /// </summary>
        public Ixtador.Forms.Cad.ICanvas CellCanvas
        {
            get
            {
                try
                {
                    return canvas;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, (object)this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Setting this to true makes the next FitViewIfPending call refit the tray, and that call
        /// then clears it again.
        /// </summary>
        public bool FitViewPending
        {
            get
            {
                try
                {
                    return fitViewPending;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, (object)this);
                    throw;
                }
            }
            set
            {
                try
                {
                    fitViewPending = value;
                }
                catch (Exception ex)
                {
                    QPK.D(ex, (object)this, (object)value);
                    throw;
                }
            }
        }

        public TrayCellEditorControl(IScanProjectContext project, TrayMarkingAutomationObject trayMarkingObject, ITrayMarkingEditorServices editorHost)
        {
            // The initial pending state comes from ROK.A before anything else runs. The
            // constructor still fits the view directly a few lines below.
            fitViewPending = ROK.A(134202) != 0;
            projectContext = project;
            trayMarking = trayMarkingObject;
            host = editorHost;
            // InitializeComponent creates the canvas and applies its default environment settings.
            // Every following line depends on that object existing.
            InitializeComponent();
            // The document must exist before Units is set and before any handler that reads
            // CellCanvas.Document can fire.
            CellCanvas.Document = new ShapeDocument();
            // The stack comes from the host, so this control shares its undo history with whatever
            // else uses TrayMarkingEditorUndoRedoStack. It must be assigned before RegisterTarget
            // is called on it.
            CellCanvas.UndoRedoStack = editorHost.TrayMarkingEditorUndoRedoStack;
            CellCanvas.Document.Units = project.ScanProject.ProjectSettings.DefaultUnit;
            // The id returned here is kept for the life of the control and exposed through UndoRedoTargetId, so
            // recorded edits can be routed back to this target.
            undoRedoTargetId = CellCanvas.UndoRedoStack.RegisterTarget(this);
            // Overrides the AllowDeletion value that InitializeComponent set, because it runs
            // later.
            canvas.Environment.AllowDeletion = ROK.A(134206) != 0;
            // Shape events are wired only after the document exists, because OnShapesSelected
            // reads Document.LayerList.
            CellCanvas.ShapesAdded += new EventHandler<ShapeEventArgs>(OnShapesAdded);
            CellCanvas.ShapesDeleted += new EventHandler<ShapeEventArgs>(OnShapesDeleted);
            CellCanvas.ShapesSelected += new EventHandler<ShapeEventArgs>(OnShapesSelected);
            CellCanvas.ShapePropertyChanged += new EventHandler<ShapeEventArgs>(OnShapePropertyChanged);
            CellCanvas.ContextMenuRequested += OnCanvasContextMenuRequested;
            CellCanvas.ViewportChanged += OnViewportChanged;
            // The factory receives this control, which gives editing actions access to the
            // ITrayCellEditorCanvasHost members, such as ApplyImageChange and NotifyCellsChanged.
            CellCanvas.SetEditingActionFactory(new TrayCellEditingActionFactory(this));
            CellCanvas.SetDrawHandler(new TrayCellImageDrawHandler());
            Dock = (DockStyle)ROK.A(134210);
            // The first argument is an empty string for every entry. The entries differ in their
            // display text and in the handler that receives the click.
            rotateMenuItem = new ContextMenuItemInfo(string.Empty, MJJ.DynamicUIData_ScanImageEditor_MnuItemRotate, OnOperationMenuItemClick);
            scaleMenuItem = new ContextMenuItemInfo(string.Empty, MJJ.DynamicUIData_ScanImageEditor_MnuItemScale, OnOperationMenuItemClick);
            operationMenuItem = new ContextMenuItemInfo(string.Empty, QOK.A(242845), OnOperationMenuItemClick);
            fieldSizeMenuItem = new ContextMenuItemInfo(string.Empty, QOK.A(242884), OnFieldSizeMenuItemClick);
            // The order is canvas preferences, then the grid style and grid box limits from the
            // project, then the viewport fit. The fit uses whatever grid and canvas state the two
            // earlier calls leave behind.
            UpdateCanvasProperties();
            ApplyGridSettings();
            FitTrayInView();
            ((Ixtador.Forms.Cad.ICanvas)canvas).SetCanvasOperationActionFactory(new TrayCellCanvasOperationActionFactory(this));
            // Both subscriptions are removed in Dispose. Adding another one here means adding a
            // matching removal there.
            project.TwoDScanProjectService.ProjectTypePreference.ApplicationPreferenceChanged += OnApplicationPreferenceChanged;
            project.TwoDScanProjectService.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged += OnCanvasPreferenceChanged;
        }

        /// <summary>
        /// Replaces the current selection with exactly the shapes carried by the event.
        /// </summary>
        private void SelectEventShapes(object sender, ShapeEventArgs e)
        {
            try
            {
                CellCanvas.SelectShapes(e.Shapes);
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        /// <summary>
        /// Has the same body as SelectEventShapes.
        /// </summary>
        private void SelectEventShapesAlternate(object sender, ShapeEventArgs e)
        {
            try
            {
                CellCanvas.SelectShapes(e.Shapes);
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        /// <summary>
        /// Clears the selection and then syncs one flag on every image shape in a single layer with
        /// the attributes of its scan image.
        /// </summary>
        private void RefreshImageShapeFlags(object sender, ShapeEventArgs e)
        {
            IxtadorLayer layer = default(IxtadorLayer);
            int index = default(int);
            try
            {
                CellCanvas.SelectShapes(new List<IxtadorShape>());
                // The layer count is checked before the indexed read, so a document with too few
                // layers goes straight to the redraw.
                if (CellCanvas.Document.LayerList.Count > ROK.A(133510))
                {
                    layer = CellCanvas.Document.LayerList[ROK.A(133514)];
                    index = ROK.A(133518);
                    // Each image shape is paired with the scan image at the position stored in the
                    // shape. Shapes that are not image shapes are skipped.
                    while (index < layer.ShapeList.Count)
                    {
                        TrayCellImageShape imageShape = layer.ShapeList[index] as TrayCellImageShape;
                        if (imageShape == null)
                        {
                            index += ROK.A(133538);
                            continue;
                        }
                        // ImageIndex must still be a valid position in ScanImageList. The image's
                        // attributes are masked and compared with a value; on a match the flag
                        // bits are ORed in, otherwise they are removed with an AND mask.
                        // RebuildImageShapes uses the same test.
                        if (((int)projectContext.ScanProject.ScanImageList[imageShape.ImageIndex].ScanImageAttributes & ROK.A(133522)) == ROK.A(133526))
                        {
                            layer.ShapeList[index].ShapeFlag |= (IxtadorShapeFlags)ROK.A(133530);
                        }
                        else
                        {
                            layer.ShapeList[index].ShapeFlag &= (IxtadorShapeFlags)ROK.A(133534);
                        }
                        index += ROK.A(133538);
                    }
                }
                // The redraw runs whether or not any flags changed, and also when the layer guard
                // skipped the loop.
                CellCanvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                QPK.C(ex, (object)this, sender, (object)e, (object)layer, (object)index);
                throw;
            }
        }

        /// <summary>
        /// Only repaints the canvas. The event data is not used.
        /// </summary>
        private void RedrawOnShapeEvent(object sender, ShapeEventArgs e)
        {
            try
            {
                CellCanvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        /// <summary>
        /// Running actions are ended before the redraw and before the selection is emptied, so an
        /// unfinished edit is not left holding shapes that are no longer selected.
        /// </summary>
        private void ResetCanvasState(object sender, EventArgs e)
        {
            try
            {
                CellCanvas.TerminateCurrentActions();
                CellCanvas.UpdateDrawing();
                CellCanvas.SelectShapes(new List<IxtadorShape>());
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        private void OnShapePropertyChanged(object sender, ShapeEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        private void OnShapesSelected(object sender, ShapeEventArgs e)
        {
            int layerIndex = default(int);
            try
            {
                // With at least one shape selected, the current layer becomes the layer that holds
                // the first selected shape, as found by FindShapeIndex.
                if (CellCanvas.SelectedShapes.Count > ROK.A(133542))
                {
                    layerIndex = CellCanvas.Document.FindShapeIndex(CellCanvas.SelectedShapes[ROK.A(133546)]).LayerIndex;
                    CellCanvas.CurrentLayer = CellCanvas.Document.LayerList[layerIndex];
                }
                else if (CellCanvas.CurrentLayer == null)
                {
                    // With nothing selected and no current layer, a layer is added if the list is
                    // empty. This lets the next line index into the list, so after this branch the
                    // canvas always has a current layer.
                    if (CellCanvas.Document.LayerList.Count == 0)
                    {
                        CellCanvas.Document.LayerList.Add(new IxtadorLayer());
                    }
                    CellCanvas.CurrentLayer = CellCanvas.Document.LayerList[ROK.A(133550)];
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)this, sender, (object)e, (object)layerIndex);
                throw;
            }
        }

        private void OnShapesDeleted(object sender, ShapeEventArgs e)
        {
            try
            {
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        /// <summary>
        /// New shapes take on the visibility-style flags of the layer they were added to.
        /// </summary>
        private void OnShapesAdded(object sender, ShapeEventArgs e)
        {
            try
            {
                ApplyLayerFlags(e);
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        /// <summary>
        /// For each added shape, two separate bit groups in the layer's LayerFlag are mirrored onto
        /// the shape's ShapeFlag. A group that is present in the layer sets the shape's bits, and
        /// an absent group clears them.
        /// </summary>
        private static void ApplyLayerFlags(ShapeEventArgs e)
        {
            IxtadorLayer layer = default(IxtadorLayer);
            IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape shape = default(IxtadorShape);
            try
            {
                layer = e.Layer;
                enumerator = e.Shapes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        shape = enumerator.Current;
                        // If the masked layer bits are greater than the threshold, the shape bits
                        // are set with OR; otherwise they are removed with an AND mask. The second
                        // test below works the same way on a different mask.
                        if (((int)layer.LayerFlag & ROK.A(133554)) > ROK.A(133558))
                        {
                            shape.ShapeFlag |= (IxtadorShapeFlags)ROK.A(133562);
                        }
                        else
                        {
                            shape.ShapeFlag &= (IxtadorShapeFlags)ROK.A(133566);
                        }
                        if (((int)layer.LayerFlag & ROK.A(133570)) > ROK.A(133574))
                        {
                            shape.ShapeFlag |= (IxtadorShapeFlags)ROK.A(133578);
                        }
                        else
                        {
                            shape.ShapeFlag &= (IxtadorShapeFlags)ROK.A(133582);
                        }
                    }
                }
                finally
                {
                    // The enumerator is disposed in finally, so it is released even when a shape
                    // flag update throws.
                    enumerator?.Dispose();
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)e, (object)layer, (object)enumerator, (object)shape);
                throw;
            }
        }

        /// <summary>
        /// Starts the canvas operation stored in the menu item's Tag. Operations accepted by
        /// UWJ.far start at once; otherwise the operation starts only when it equals one of three
        /// specific values, and any other value is ignored.
        /// </summary>
        private void OnOperationMenuItemClick(object sender, EventArgs e)
        {
            ContextMenuItemInfo menuItem = default(ContextMenuItemInfo);
            try
            {
                menuItem = sender as ContextMenuItemInfo;
                // The type check applies only to the first branch. The comparisons below cast Tag
                // to CanvasOperation without checking it.
                if (menuItem.Tag is CanvasOperation)
                {
                    if (UWJ.far((CanvasOperation)menuItem.Tag))
                    {
                        CellCanvas.StartOperation((CanvasOperation)menuItem.Tag);
                        return;
                    }
                }
                // All three matching branches make the same StartOperation call. They differ only
                // in which operation value they accept.
                if ((int)(CanvasOperation)menuItem.Tag == ROK.A(133586))
                {
                    CellCanvas.StartOperation((CanvasOperation)menuItem.Tag);
                }
                else if ((int)(CanvasOperation)menuItem.Tag == ROK.A(133590))
                {
                    CellCanvas.StartOperation((CanvasOperation)menuItem.Tag);
                }
                else if ((int)(CanvasOperation)menuItem.Tag == ROK.A(133594))
                {
                    CellCanvas.StartOperation((CanvasOperation)menuItem.Tag);
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)this, sender, (object)e, (object)menuItem);
                throw;
            }
        }

        /// <summary>
        /// Derives a reference point from the bounding box of the current selection and passes it
        /// to the host.
        /// </summary>
        private void OnFieldSizeMenuItemClick(object sender, EventArgs e)
        {
            IxtadorRectangle boundary = default(IxtadorRectangle);
            try
            {
                boundary = new IxtadorRectangle();
                // When ShapeUtil.Boundary returns false, nothing is sent to the host.
                if (ShapeUtil.Boundary(CellCanvas.SelectedShapes, boundary))
                {
                    // Each axis takes the larger of the absolute lower-left coordinate and the
                    // upper-right coordinate, then multiplies it by a factor. For example, a box
                    // from (-3, -1) to (2, 4) gives max(3, 2) = 3 for X and max(1, 4) = 4 for Y,
                    // and each result is then scaled.
                    host.MoveReferencePoint((float)Math.Max(Math.Abs(boundary.LowerLeftPoint.X), boundary.UpperRightPoint.X) * (float)ROK.esw(133598), (float)Math.Max(Math.Abs(boundary.LowerLeftPoint.Y), boundary.UpperRightPoint.Y) * (float)ROK.esw(133602));
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)this, sender, (object)e, (object)boundary);
                throw;
            }
        }

        /// <summary>
        /// Every viewport change, whether zoom or pan, goes through UpdateRibbonZoom(), so whatever ScanImageCanvasUtility.UpdateRibbonZoom derives
        /// from the view is refreshed each time.
        /// </summary>
        private void OnViewportChanged(object sender, ViewportChangeEventArgs e)
        {
            try
            {
                UpdateRibbonZoom();
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        /// <summary>
        /// Recursively turns ContextMenuItemInfo descriptions into ToolStripMenuItems, keeping
        /// their order, text, image, enabled and visible state.
        /// </summary>
        private List<ToolStripMenuItem> CreateMenuItems(IList<ContextMenuItemInfo> infos)
        {
            List<ToolStripMenuItem> menuItems = default(List<ToolStripMenuItem>);
            int index = default(int);
            ContextMenuItemInfo info = default(ContextMenuItemInfo);
            ToolStripMenuItem menuItem = default(ToolStripMenuItem);
            List<ToolStripMenuItem> subMenuItems = default(List<ToolStripMenuItem>);
            ToolStripItem[] array = default(ToolStripItem[]);
            try
            {
                menuItems = new List<ToolStripMenuItem>();
                index = ROK.A(133694);
                while (index < infos.Count)
                {
                    info = infos[index];
                    // An item's image is copied only when one is set, so the default image of a
                    // new ToolStripMenuItem stays in place otherwise.
                    menuItem = new ToolStripMenuItem();
                    menuItem.Text = info.Text;
                    if (info.Image != null)
                    {
                        menuItem.Image = info.Image;
                    }
                    menuItem.Enabled = info.Enabled;
                    menuItem.Visible = info.Visible;
                    // Every item, including one that has a submenu, gets the same click handler.
                    // The handler finds its description again through Tag.
                    menuItem.Click += OnToolStripMenuItemClick;
                    if (info.SubMenuItems != null)
                    {
                        // Nested descriptions are built by the same method, so submenus can be
                        // nested to any depth. A null SubMenuItems means no dropdown, and an empty
                        // list gives an empty dropdown.
                        subMenuItems = CreateMenuItems(info.SubMenuItems);
                        ToolStripItemCollection dropDownItems = menuItem.DropDownItems;
                        array = subMenuItems.ToArray();
                        dropDownItems.AddRange(array);
                    }
                    // OnToolStripMenuItemClick depends on Tag holding the originating
                    // ContextMenuItemInfo.
                    menuItem.Tag = info;
                    menuItems.Add(menuItem);
                    index += ROK.A(133698);
                }
                return menuItems;
            }
            catch (Exception ex)
            {
                QPK.G(ex, (object)this, (object)infos, (object)menuItems, (object)index, (object)info, (object)menuItem, (object)subMenuItems, (object)array);
                throw;
            }
        }

        /// <summary>
        /// Returns early with the configured result on the first member of any selected image shape
        /// that fails ShapeSelectionChecks.B. Shapes that are not TrayCellImageShape are skipped. An empty selection falls through
        /// to the final result.
        /// </summary>
        private bool CheckSelectedImageShapes()
        {
            IEnumerator<IxtadorShape> shapeEnumerator = default(IEnumerator<IxtadorShape>);
            TrayCellImageShape imageShape = default(TrayCellImageShape);
            IEnumerator<IxtadorShape> memberEnumerator = default(IEnumerator<IxtadorShape>);
            bool result = default(bool);
            try
            {
                shapeEnumerator = CellCanvas.SelectedShapes.GetEnumerator();
                try
                {
                    while (shapeEnumerator.MoveNext())
                    {
                        imageShape = shapeEnumerator.Current as TrayCellImageShape;
                        if (imageShape != null)
                        {
                            memberEnumerator = imageShape.Shapes.GetEnumerator();
                            try
                            {
                                while (memberEnumerator.MoveNext())
                                {
                                    if (!ShapeSelectionChecks.B(memberEnumerator.Current))
                                    {
                                        result = ROK.A(133702) != 0;
                                        return result;
                                    }
                                }
                            }
                            finally
                            {
                                // Both enumerators are disposed in finally blocks, so the early
                                // return from inside the inner loop still releases them.
                                memberEnumerator?.Dispose();
                            }
                        }
                    }
                }
                finally
                {
                    shapeEnumerator?.Dispose();
                }
                return ROK.A(133706) != 0;
            }
            catch (Exception ex)
            {
                QPK.C(ex, (object)this, (object)shapeEnumerator, (object)imageShape, (object)memberEnumerator, (object)result);
                throw;
            }
        }

        private void OnToolStripMenuItemClick(object sender, EventArgs e)
        {
            ToolStripMenuItem menuItem = default(ToolStripMenuItem);
            try
            {
                menuItem = sender as ToolStripMenuItem;
                // Clicks are handed on to the ContextMenuItemInfo that CreateMenuItems stored in
                // Tag. A sender that is not a ToolStripMenuItem is ignored.
                if (menuItem != null)
                {
                    (menuItem.Tag as ContextMenuItemInfo).PerformClick();
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)this, sender, (object)e, (object)menuItem);
                throw;
            }
        }

        /// <summary>
        /// Works in two passes. The first copies the list and scales any top-level hatch at once.
        /// The second filters the copy with CanvasUtil.FilterAssociatedHatch and scales each
        /// remaining shape, either member by member or as a whole.
        /// </summary>
        private static void ScaleShapes(List<IxtadorShape> shapes, float scaleFactor, float zFactor)
        {
            IList<IxtadorShape> shapesToScale = default(IList<IxtadorShape>);
            List<IxtadorShape>.Enumerator enumerator = default(List<IxtadorShape>.Enumerator);
            IxtadorShape current = default(IxtadorShape);
            IEnumerator<IxtadorShape> enumerator2 = default(IEnumerator<IxtadorShape>);
            IxtadorShape shape = default(IxtadorShape);
            bool scaleMembers = default(bool);
            try
            {
                shapesToScale = new List<IxtadorShape>();
                enumerator = shapes.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        // Every input shape goes into the working copy, including hatches that
                        // were just scaled here, before any filtering. The caller's list itself is
                        // not changed.
                        shapesToScale.Add(current);
                        if ((int)current.ShapeType == ROK.A(133710))
                        {
                            TrayMarkingHelper.ScaleHatch(scaleFactor, (IxtadorHatch)current);
                        }
                    }
                }
                finally
                {
                    enumerator.Dispose();
                }
                // The working copy is replaced by the filtered list, and only the shapes that
                // remain are scaled in the second pass.
                shapesToScale = CanvasUtil.FilterAssociatedHatch(shapesToScale);
                enumerator2 = shapesToScale.GetEnumerator();
                try
                {
                    while (enumerator2.MoveNext())
                    {
                        shape = enumerator2.Current;
                        // For shapes that are not groups, the choice between member scaling and
                        // whole-shape scaling depends on this initial value alone.
                        scaleMembers = ROK.A(133714) != 0;
                        if (shape is IxtadorGroup)
                        {
                            // A group's members are scaled one by one only when ShapeSelectionChecks.C accepts the
                            // group. Otherwise the group is scaled as a single shape.
                            scaleMembers = ShapeSelectionChecks.C(shape);
                        }
                        if (scaleMembers)
                        {
                            // ScaleGroupMembers receives only scaleFactor, and it applies that
                            // same factor to the members' Z values. zFactor is used only on the
                            // whole-shape path below.
                            ScaleGroupMembers(shape, scaleFactor);
                        }
                        else
                        {
                            // A whole shape gets its geometry scaled, then its dynamic text height
                            // and gap, then its Z values with the separate zFactor.
                            shape.Scale(scaleFactor);
                            ScaleTextProperties(shape, scaleFactor);
                            ScaleZ(shape, zFactor);
                        }
                    }
                }
                finally
                {
                    enumerator2?.Dispose();
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)shapes, (object)scaleFactor, (object)zFactor, (object)shapesToScale, (object)enumerator, (object)current, (object)enumerator2, (object)shape, (object)scaleMembers);
                throw;
            }
        }

        private static void ScaleGroupMembers(IxtadorShape shape, float factor)
        {
            IEnumerator<IxtadorShape> enumerator = default(IEnumerator<IxtadorShape>);
            IxtadorShape current = default(IxtadorShape);
            try
            {
                // The shape is cast to IxtadorGroup, and each direct member is scaled. Members
                // that are themselves groups are scaled through Scale and ScaleZ, not by another
                // pass over their members.
                enumerator = (shape as IxtadorGroup).ShapeList.GetEnumerator();
                try
                {
                    while (enumerator.MoveNext())
                    {
                        current = enumerator.Current;
                        if ((int)current.ShapeType == ROK.A(133718))
                        {
                            TrayMarkingHelper.ScaleHatch(factor, (IxtadorHatch)current);
                        }
                        // Text properties are scaled before geometry here, while ScaleShapes
                        // scales geometry first. Each step changes different data.
                        ScaleTextProperties(current, factor);
                        current.Scale(factor);
                        ScaleZ(current, factor);
                    }
                }
                finally
                {
                    enumerator?.Dispose();
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)shape, (object)factor, (object)enumerator, (object)current);
                throw;
            }
        }

        private static void ScaleDynamicText(IxtadorText text, float factor)
        {
            try
            {
                // Only text with an Extender whose TextProperties has IsDynamic set is touched.
                // Other text keeps its height and character gap.
                if (text.Extender != null)
                {
                    if (text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                    {
                        // Height and horizontal gap grow by the same factor. For example, a height
                        // of 2 and a gap of 0.5 with factor 3 become 6 and 1.5.
                        text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).TextHeight *= factor;
                        text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).HorizontalCharacterGap *= factor;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)text, (object)factor);
                throw;
            }
        }

        /// <summary>
        /// Same logic as the IxtadorText overload, for path text.
        /// </summary>
        private static void ScaleDynamicText(IxtadorPathText text, float factor)
        {
            try
            {
                if (text.Extender != null)
                {
                    if (text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).IsDynamic)
                    {
                        text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).TextHeight *= factor;
                        text.Extender.GetProperty<TextProperties>(TextProperties.PropertyName).HorizontalCharacterGap *= factor;
                    }
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)text, (object)factor);
                throw;
            }
        }

        /// <summary>
        /// Sends text and path text to the matching ScaleDynamicText overload by shape type. Any
        /// other shape type passes through unchanged.
        /// </summary>
        private static void ScaleTextProperties(IxtadorShape shape, float factor)
        {
            try
            {
                if ((int)shape.ShapeType == ROK.A(133722))
                {
                    ScaleDynamicText((IxtadorText)shape, factor);
                }
                else if ((int)shape.ShapeType == ROK.A(133726))
                {
                    ScaleDynamicText((IxtadorPathText)shape, factor);
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)shape, (object)factor);
                throw;
            }
        }

        /// <summary>
        /// Multiplies the Z coordinate, or a float Z-like property stored in the Extender, by the
        /// factor. The part that changes depends on the shape type.
        /// </summary>
        private static void ScaleZ(IxtadorShape shape, float factor)
        {
            IxtadorShapeType shapeType = default(IxtadorShapeType);
            List<IxtadorPoint>.Enumerator vertexEnumerator = default(List<IxtadorPoint>.Enumerator);
            IxtadorPoint textLocation = default(IxtadorPoint);
            IxtadorLogo logo = default(IxtadorLogo);
            IxtadorPoint logoLocation = default(IxtadorPoint);
            IEnumerator<IxtadorPoint> controlPointEnumerator = default(IEnumerator<IxtadorPoint>);
            IxtadorGroup group = default(IxtadorGroup);
            IxtadorPath path = default(IxtadorPath);
            IxtadorRectangularArray rectangularArray = default(IxtadorRectangularArray);
            IxtadorPathText pathText = default(IxtadorPathText);
            try
            {
                shapeType = shape.ShapeType;
                // The case labels are offsets from the configured base type value, not raw
                // IxtadorShapeType values. Reordering the enum or the base changes which case matches.
                switch ((int)shapeType - ROK.A(133730))
                {
                    // For example, a dot with Z = 1.5 and factor 2 ends with Z = 3.
                    case 0:
                        ((IxtadorDot)shape).Z *= factor;
                        break;
                    // Both ends of the line are scaled, so the line keeps a uniform change in Z.
                    case 3:
                        {
                            IxtadorLine line = (IxtadorLine)shape;
                            line.StartPoint.Z *= factor;
                            line.EndPoint.Z *= factor;
                            break;
                        }
                    case 2:
                        (shape as IxtadorEllipticalArc).CenterPoint.Z *= factor;
                        break;
                    case 1:
                        vertexEnumerator = (shape as IxtadorPolyline).Vertices.GetEnumerator();
                        try
                        {
                            while (vertexEnumerator.MoveNext())
                            {
                                vertexEnumerator.Current.Z *= factor;
                            }
                        }
                        finally
                        {
                            vertexEnumerator.Dispose();
                        }
                        break;
                    // The text location is taken as an IxtadorPoint, its Z is changed, and the
                    // point is written back with SetLocation, so the change reaches the text
                    // through its setter.
                    case 9:
                        {
                            IxtadorText text = shape as IxtadorText;
                            textLocation = (shape as IxtadorText).Location.ToIxtadorPoint();
                            textLocation.Z *= factor;
                            text.SetLocation(textLocation);
                            break;
                        }
                    case 13:
                        // A new point is built from the logo's X and Y and the scaled Z, then
                        // applied with SetLocation, so only Z changes.
                        logo = shape as IxtadorLogo;
                        logoLocation = new IxtadorPoint();
                        logoLocation.X = logo.Location.X;
                        logoLocation.Y = logo.Location.Y;
                        logoLocation.Z = logo.Location.Z * factor;
                        logo.SetLocation(logoLocation);
                        break;
                    case 6:
                        controlPointEnumerator = (shape as IxtadorBezierPath).ControlPoints.GetEnumerator();
                        try
                        {
                            while (controlPointEnumerator.MoveNext())
                            {
                                controlPointEnumerator.Current.Z *= factor;
                            }
                        }
                        finally
                        {
                            controlPointEnumerator?.Dispose();
                        }
                        break;
                    // Groups, paths, rectangular arrays and path text keep this value as a float
                    // property in their Extender. It is read, multiplied and stored under the same
                    // key.
                    case 8:
                        group = shape as IxtadorGroup;
                        group.Extender.SetProperty(QOK.A(82505), group.Extender.GetProperty<float>(QOK.A(82505)) * factor);
                        break;
                    case 5:
                        path = shape as IxtadorPath;
                        path.Extender.SetProperty(QOK.A(82505), path.Extender.GetProperty<float>(QOK.A(82505)) * factor);
                        break;
                    case 11:
                        (shape as IxtadorSpiral).CenterPoint.Z *= factor;
                        break;
                    case 17:
                        (shape as IxtadorPolarArray).Center.Z *= factor;
                        break;
                    case 16:
                        rectangularArray = shape as IxtadorRectangularArray;
                        rectangularArray.Extender.SetProperty(QOK.A(82505), rectangularArray.Extender.GetProperty<float>(QOK.A(82505)) * factor);
                        break;
                    case 10:
                        pathText = shape as IxtadorPathText;
                        pathText.Extender.SetProperty(QOK.A(82505), pathText.Extender.GetProperty<float>(QOK.A(82505)) * factor);
                        break;
                    case 4:
                        (shape as IxtadorImage).Location.Z *= factor;
                        break;
                    // Shape types without a case keep their Z values.
                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                // The locals are collected into an array, in a fixed order, and passed with the
                // exception before it is rethrown.
                object[] state = new object[ROK.A(133734)];
                state[ROK.A(133738)] = shape;
                state[ROK.A(133742)] = factor;
                state[ROK.A(133746)] = shapeType;
                state[ROK.A(133750)] = vertexEnumerator;
                state[ROK.A(133754)] = textLocation;
                state[ROK.A(133758)] = logo;
                state[ROK.A(133762)] = logoLocation;
                state[ROK.A(133766)] = controlPointEnumerator;
                state[ROK.A(133770)] = group;
                state[ROK.A(133774)] = path;
                state[ROK.A(133778)] = rectangularArray;
                state[ROK.A(133782)] = pathText;
                QPK.A(ex, state);
                throw;
            }
        }

        /// <summary>
        /// Converts from sourceUnit to the project's default unit with two separate conversions.
        /// One gives the planar scale factor and the other gives the Z factor, and both are then
        /// passed to the scaling pass.
        /// </summary>
        private static void ScaleShapes(List<IxtadorShape> shapes, Ixtador.Framework.Unit sourceUnit, ProjectSettings settings)
        {
            float scaleFactor = default(float);
            float zFactor = default(float);
            try
            {
                // Each factor is the result of ConvertToUnits for its own input value from
                // ROK.esw. Changing either input changes only that axis group.
                scaleFactor = Ixtador.Framework.Unit.ConvertToUnits(sourceUnit, settings.DefaultUnit, ROK.esw(133786));
                zFactor = Ixtador.Framework.Unit.ConvertToUnits(sourceUnit, settings.DefaultUnit, ROK.esw(133790));
                ScaleShapes(shapes, scaleFactor, zFactor);
            }
            catch (Exception ex)
            {
                QPK.C(ex, (object)shapes, (object)sourceUnit, (object)settings, (object)scaleFactor, (object)zFactor);
                throw;
            }
        }

        private void FitTrayInView()
        {
            IxtadorRectangle trayBounds = default(IxtadorRectangle);
            float height = default(float);
            float width = default(float);
            float centerX = default(float);
            float centerY = default(float);
            float widthZoom = default(float);
            float heightZoom = default(float);
            float zoom = default(float);
            try
            {
                trayBounds = TrayMarkingHelper.GetBounds(trayMarking, projectContext);
                // The view extent is the clipping rectangle multiplied by the current zoom factor,
                // which is the base the zoom ratios below are measured against.
                float viewHeight = CellCanvas.ClippingRectangle.Height * CellCanvas.ZoomFactor;
                float viewWidth = CellCanvas.ClippingRectangle.Width * CellCanvas.ZoomFactor;
                // The tray's height and width are each multiplied by a factor before the ratios
                // are taken, so the tray fills the view by that proportion.
                height = trayBounds.Height * (float)ROK.esw(133794);
                width = trayBounds.Width * (float)ROK.esw(133798);
                // The view center is the sum of the two corner coordinates on each axis, divided
                // by a value from ROK.esw.
                centerX = (trayBounds.LowerLeftPoint.X + trayBounds.UpperRightPoint.X) / (float)ROK.esw(133802);
                centerY = (trayBounds.LowerLeftPoint.Y + trayBounds.UpperRightPoint.Y) / (float)ROK.esw(133806);
                widthZoom = viewWidth / width;
                heightZoom = viewHeight / height;
                // The smaller ratio is chosen so that both dimensions fit. For example, a 400×300
                // view and an adjusted tray of 100×50 give 4 and 6, so the zoom is 4.
                zoom = ((!(widthZoom <= heightZoom)) ? heightZoom : widthZoom);
                CellCanvas.UpdateViewport(centerX, centerY, zoom);
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)this, (object)trayBounds, (object)height, (object)width, (object)centerX, (object)centerY, (object)widthZoom, (object)heightZoom, (object)zoom);
                throw;
            }
        }

        /// <summary>
        /// Reacts to a single named preference of the project-type preferences and ignores all
        /// other names.
        /// </summary>
        private void OnApplicationPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            try
            {
                if (e.ChangedPropertyName == QOK.A(157753))
                {
                    UpdateGridStyle();
                }
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        private void OnCanvasPreferenceChanged(object sender, ApplicationPreferenceChangedEventArgs e)
        {
            try
            {
                // Every change to the application preference is passed on by name.
                // CanvasConfigurationUtility decides which canvas properties the name affects.
                CanvasConfigurationUtility.UpdateCanvasProperties((Ixtador.Forms.Cad.ICanvas)canvas, e.ChangedPropertyName);
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, sender, (object)e);
                throw;
            }
        }

        private void UpdateGridStyle()
        {
            try
            {
                // The grid style is written and the canvas redrawn only when the preference
                // differs from the current style, which avoids redraws that change nothing.
                if (CellCanvas.Environment.GridInfo.GridStyle != projectContext.TwoDScanProjectService.ProjectTypePreference.GridStyle)
                {
                    CellCanvas.Environment.GridInfo.GridStyle = projectContext.TwoDScanProjectService.ProjectTypePreference.GridStyle;
                    CellCanvas.UpdateDrawing();
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Applies the canvas configuration with no property name given. The constructor calls it
        /// before the grid settings are applied.
        /// </summary>
        internal void UpdateCanvasProperties()
        {
            try
            {
                CanvasConfigurationUtility.UpdateCanvasProperties(CellCanvas);
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Rebuilds the document from the project's scan images. Each image whose Id is in imageIds
        /// becomes one TrayCellImageShape that holds the image's markable shapes.
        /// </summary>
        public void RebuildImageShapes(IEnumerable<Guid> imageIds)
        {
            int index = default(int);
            ScanImage image = default(ScanImage);
            IList<IxtadorShape> imageShapes = default(IList<IxtadorShape>);
            TrayCellImageShape imageShape = default(TrayCellImageShape);
            try
            {
                // The document is emptied and the selection cleared before any shape is added, so
                // shapes from an earlier build cannot stay selected.
                CellCanvas.Document.ClearDocument();
                CellCanvas.SelectShapes(new List<IxtadorShape>());
                index = ROK.A(133810);
                // The loop runs over ScanImageList, not over imageIds. Shapes therefore follow the
                // project's image order, an id listed twice still yields one shape, and ids that
                // match no image are ignored.
                while (index < projectContext.ScanProject.ScanImageList.Count)
                {
                    image = projectContext.ScanProject.ScanImageList[index];
                    if (IEnumerableExtensions.Contains<Guid>(imageIds, image.Id))
                    {
                        // Markable shapes are produced in the project's default unit, so a unit
                        // change has to reach ProjectSettings before this rebuild.
                        imageShapes = TrayMarkingHelper.GetMarkableShapes(image, projectContext.ScanProject.ProjectSettings.DefaultUnit);
                        imageShape = (TrayCellImageShape)Ixtador.Framework.Factory.ShapeFactory.CreateShape((IxtadorShapeType)ROK.A(133814));
                        // The position in ScanImageList is stored, not the Id.
                        // RefreshImageShapeFlags and the image undo/redo requests look the image
                        // up again by this index, so it stays valid only while the list keeps its
                        // order.
                        imageShape.ImageIndex = index;
                        imageShape.AddShapes(imageShapes);
                        // Uses the same attribute mask test as RefreshImageShapeFlags to set or
                        // clear the shape flag.
                        if (((int)image.ScanImageAttributes & ROK.A(133818)) == ROK.A(133822))
                        {
                            imageShape.ShapeFlag |= (IxtadorShapeFlags)ROK.A(133826);
                        }
                        else
                        {
                            imageShape.ShapeFlag &= (IxtadorShapeFlags)ROK.A(133830);
                        }
                        // All image shapes go into one fixed layer. This relies on that layer
                        // still existing after ClearDocument.
                        CellCanvas.Document.LayerList[ROK.A(133834)].ShapeList.Add(imageShape);
                    }
                    index += ROK.A(133838);
                }
            }
            catch (Exception ex)
            {
                QPK.F(ex, (object)this, (object)imageIds, (object)index, (object)image, (object)imageShapes, (object)imageShape);
                throw;
            }
        }

        /// <summary>
        /// Passes the custom shape directly to the canvas.
        /// </summary>
        public void AddCustomShape(ICustomShape customShape)
        {
            try
            {
                CellCanvas.AddCustomShape(customShape);
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)customShape);
                throw;
            }
        }

        /// <summary>
        /// Ends any running canvas action without changing the selection or redrawing.
        /// </summary>
        public void TerminateCurrentActions()
        {
            try
            {
                CellCanvas.TerminateCurrentActions();
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// When the new unit has a different unit type, rebuilds the image shapes and rescales the
        /// view origin and grid box so that the same area stays in view. Otherwise nothing changes.
        /// </summary>
        public void ChangeUnit(Ixtador.Framework.Unit unit, float xFactor, float yFactor, IEnumerable<Guid> imageIds)
        {
            Ixtador.Framework.Unit currentUnit = default(Ixtador.Framework.Unit);
            float conversion = default(float);
            float originX = default(float);
            float originY = default(float);
            try
            {
                currentUnit = ((Ixtador.Forms.Cad.ICanvas)canvas).Document.Units;
                // The factor converts from the document's current units to the new unit, using an
                // input value from ROK.esw.
                conversion = Ixtador.Framework.Unit.ConvertToUnits(CellCanvas.Document.Units, unit, ROK.esw(133842));
                // Only the unit type is compared, so a new unit with the same type causes no
                // rebuild, rescale or undo clearing.
                if (unit.UnitType != currentUnit.UnitType)
                {
                    RebuildImageShapes(imageIds);
                    // For example, a view origin of 10 with a conversion of 2 becomes 20. The zoom
                    // factor is kept as it is.
                    originX = CellCanvas.ViewOriginX * conversion;
                    originY = CellCanvas.ViewOriginY * conversion;
                    // Both grid box corners are scaled in place before UpdateGridBoxLimits
                    // recomputes the limits from the new unit and the X and Y factors.
                    CellCanvas.Environment.GridInfo.GridBox.LowerLeftPoint.Scale(conversion);
                    CellCanvas.Environment.GridInfo.GridBox.UpperRightPoint.Scale(conversion);
                    CellCanvas.UpdateViewport(originX, originY, CellCanvas.ZoomFactor);
                    CanvasConfigurationUtility.UpdateGridBoxLimits(CellCanvas, unit, xFactor, yFactor);
                    // Undo history is dropped because the edits recorded before the change refer
                    // to geometry in the old unit.
                    ClearUndoRedoStack();
                }
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)this, (object)unit, (object)xFactor, (object)yFactor, (object)imageIds, (object)currentUnit, (object)conversion, (object)originX, (object)originY);
                throw;
            }
        }

        public void ApplyGridSettings()
        {
            Ixtador.Framework.Unit defaultUnit = default(Ixtador.Framework.Unit);
            float xFactor = default(float);
            float yFactor = default(float);
            try
            {
                defaultUnit = projectContext.ScanProject.ProjectSettings.DefaultUnit;
                xFactor = projectContext.ScanProject.ProjectSettings.XFactor;
                yFactor = projectContext.ScanProject.ProjectSettings.YFactor;
                // ApplyGridSettings() forces the configured grid style and recomputes the grid box limits from the
                // project settings.
                CellCanvas.Environment.GridInfo.GridStyle = (GridStyle)ROK.A(133846);
                // The limits come from the project's default unit together with its XFactor and
                // YFactor, which are read fresh on each call.
                CanvasConfigurationUtility.UpdateGridBoxLimits(CellCanvas, defaultUnit, xFactor, yFactor);
            }
            catch (Exception ex)
            {
                QPK.E(ex, (object)this, (object)defaultUnit, (object)xFactor, (object)yFactor);
                throw;
            }
        }

        /// <summary>
        /// Acts on the undo/redo stack that the host supplied in the constructor.
        /// </summary>
        public void ClearUndoRedoStack()
        {
            try
            {
                CellCanvas.UndoRedoStack.ClearUndoRedoStack();
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Maps a command onto a canvas view action. The command is taken as an offset from a base
        /// value, and each action runs only after the matching FeatureManager.PopupLicense check
        /// returns true.
        /// </summary>
        internal void ExecuteViewCommand(EditorCommandType command)
        {
            try
            {
                // Cases 0 to 4 are zoom in, zoom out, zoom window, zoom all and pan. Any other
                // offset falls to default, which checks one more command value.
                switch ((int)command - ROK.A(133850))
                {
                    default:
                        // The show-field branch is gated by the Pan license feature, not by a
                        // feature of its own.
                        if ((int)command == ROK.A(133854) && ScanMasterDesigner.License.FeatureManager.PopupLicense(ScanMasterDesigner.License.FeatureMatrix.Marking.View.Pan))
                        {
                            CanvasConfigurationUtility.ShowField(CellCanvas, ROK.esw(133858), ROK.esw(133862));
                        }
                        break;
                    // Pan is the only case that calls CellCanvas.Pan here. The public Pan method
                    // calls it without the license check.
                    case 4:
                        if (ScanMasterDesigner.License.FeatureManager.PopupLicense(ScanMasterDesigner.License.FeatureMatrix.Marking.View.Pan))
                        {
                            CellCanvas.Pan();
                        }
                        break;
                    case 3:
                        if (ScanMasterDesigner.License.FeatureManager.PopupLicense(ScanMasterDesigner.License.FeatureMatrix.Marking.View.ZoomAll))
                        {
                            CellCanvas.ZoomAll();
                        }
                        break;
                    case 0:
                        if (ScanMasterDesigner.License.FeatureManager.PopupLicense(ScanMasterDesigner.License.FeatureMatrix.Marking.View.ZoomInOut))
                        {
                            CellCanvas.ZoomIn();
                        }
                        break;
                    case 1:
                        if (ScanMasterDesigner.License.FeatureManager.PopupLicense(ScanMasterDesigner.License.FeatureMatrix.Marking.View.ZoomInOut))
                        {
                            CellCanvas.ZoomOut();
                        }
                        break;
                    case 2:
                        if (ScanMasterDesigner.License.FeatureManager.PopupLicense(ScanMasterDesigner.License.FeatureMatrix.Marking.View.ZoomWindow))
                        {
                            CellCanvas.ZoomWindow();
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)command);
                throw;
            }
        }

        /// <summary>
        /// Refits the tray at most once for each time the flag is set, then clears the flag.
        /// </summary>
        internal void FitViewIfPending()
        {
            try
            {
                if (fitViewPending)
                {
                    FitTrayInView();
                    // The flag is reset only after FitTrayInView returns, so an exception during
                    // the fit leaves the refit pending.
                    fitViewPending = ROK.A(133866) != 0;
                }
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Designer components are disposed here, and the preference subscriptions made in the
        /// constructor are removed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            try
            {
                if (disposing)
                {
                    if (components != null)
                    {
                        components.Dispose();
                    }
                    // The preference objects outlive this control. Without removing the handlers
                    // they would keep referencing it and would call into a disposed canvas.
                    projectContext.TwoDScanProjectService.ProjectTypePreference.ApplicationPreferenceChanged -= OnApplicationPreferenceChanged;
                    projectContext.TwoDScanProjectService.ApplicationService.ApplicationPreference.ApplicationPreferenceChanged -= OnCanvasPreferenceChanged;
                }
                base.Dispose(disposing);
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)disposing);
                throw;
            }
        }

        public int UndoRedoTargetId
        {
            get
            {
                try
                {
                    return undoRedoTargetId;
                }
                catch (Exception ex)
                {
                    QPK.A(ex, (object)this);
                    throw;
                }
            }
        }

        /// <summary>
        /// Passes the request to the project context unchanged.
        /// </summary>
        public void ApplyImageChange(ImageExtensionParams request)
        {
            try
            {
                projectContext.ApplyImageChange(request);
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)request);
                throw;
            }
        }

        /// <summary>
        /// Asks the host to redraw its canvas rather than this one.
        /// </summary>
        public void NotifyCellsChanged()
        {
            try
            {
                host.RedrawCanvas();
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// UndoImageEdit and RedoImageEdit differ only in the action code sent with the request. Both send imageIndex, a
        /// position in ScanImageList, to the project.
        /// </summary>
        public void UndoImageEdit(int imageIndex)
        {
            ImageExtensionParams request = default(ImageExtensionParams);
            try
            {
                request = new ImageExtensionParams();
                request.Action = (ImageExtensionAction)ROK.A(133870);
                request.ImageIndex = imageIndex;
                projectContext.ApplyImageChange(request);
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, (object)imageIndex, (object)request);
                throw;
            }
        }

        /// <summary>
        /// Builds the same request as UndoImageEdit, except for the action code.
        /// </summary>
        public void RedoImageEdit(int imageIndex)
        {
            ImageExtensionParams request = default(ImageExtensionParams);
            try
            {
                request = new ImageExtensionParams();
                request.Action = (ImageExtensionAction)ROK.A(133874);
                request.ImageIndex = imageIndex;
                projectContext.ApplyImageChange(request);
            }
            catch (Exception ex)
            {
                QPK.B(ex, (object)this, (object)imageIndex, (object)request);
                throw;
            }
        }

        /// <summary>
        /// Unlike UpdateGridStyle, always assigns the style and redraws, even when the style is
        /// unchanged.
        /// </summary>
        public void SetGridStyle(GridStyle gridStyle)
        {
            try
            {
                CellCanvas.Environment.GridInfo.GridStyle = gridStyle;
                CellCanvas.UpdateDrawing();
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)gridStyle);
                throw;
            }
        }

        public void Pan()
        {
            try
            {
                CellCanvas.Pan();
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Calls the same ShowField call that ExecuteViewCommand makes in its default branch, with
        /// its own two values from ROK.esw and without a license check.
        /// </summary>
        public void ShowField()
        {
            try
            {
                CanvasConfigurationUtility.ShowField(CellCanvas, ROK.esw(133878), ROK.esw(133882));
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Fits the view to the size of the tray's first cell, centered on the origin, rather than
        /// to the tray bounds used by FitTrayInView.
        /// </summary>
        public void FitTraySizeInView()
        {
            SizeF traySize = default(SizeF);
            IxtadorRectangle trayBounds = default(IxtadorRectangle);
            float widthZoom = default(float);
            float heightZoom = default(float);
            float zoom = default(float);
            try
            {
                traySize = TrayExtensions.GetFirstCellSize(trayMarking.MarkingTray);
                // The rectangle spans from minus to plus the cell width and height, each divided
                // by a value from ROK.esw.
                trayBounds = new IxtadorRectangle(new IxtadorPoint(-traySize.Width / (float)ROK.esw(133886), -traySize.Height / (float)ROK.esw(133890)), new IxtadorPoint(traySize.Width / (float)ROK.esw(133894), traySize.Height / (float)ROK.esw(133898)));
                float viewHeight = CellCanvas.ClippingRectangle.Height * CellCanvas.ZoomFactor;
                widthZoom = CellCanvas.ClippingRectangle.Width * CellCanvas.ZoomFactor / (trayBounds.Width * (float)ROK.esw(133902));
                heightZoom = viewHeight / (trayBounds.Height * (float)ROK.esw(133906));
                // As in FitTrayInView, the smaller of the two zoom ratios is used so that the
                // whole rectangle fits. The view is then centered on the rectangle's center.
                zoom = ((!(widthZoom <= heightZoom)) ? heightZoom : widthZoom);
                CellCanvas.UpdateViewport(trayBounds.Center.X, trayBounds.Center.Y, zoom);
            }
            catch (Exception ex)
            {
                QPK.F(ex, (object)this, (object)traySize, (object)trayBounds, (object)widthZoom, (object)heightZoom, (object)zoom);
                throw;
            }
        }

        public void ZoomIn()
        {
            try
            {
                CellCanvas.ZoomIn();
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        public void ZoomOut()
        {
            try
            {
                CellCanvas.ZoomOut();
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        public void ZoomWindow()
        {
            try
            {
                CellCanvas.ZoomWindow();
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// The text value is handed to ScanImageCanvasUtility along with the canvas and the project
        /// context, which interpret it.
        /// </summary>
        public void ZoomTo(string value)
        {
            try
            {
                ScanImageCanvasUtility.ZoomTo(value, CellCanvas, projectContext);
            }
            catch (Exception ex)
            {
                QPK.D(ex, (object)this, (object)value);
                throw;
            }
        }

        public void UpdateRibbonZoom()
        {
            try
            {
                ScanImageCanvasUtility.UpdateRibbonZoom(projectContext, CellCanvas);
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }

        /// <summary>
        /// Creates the canvas field, applies its default environment settings, colors and fonts,
        /// docks it through resources and adds it to Controls between SuspendLayout and
        /// ResumeLayout. The constructor later overrides some of these settings, including
        /// AllowDeletion and, through ApplyGridSettings, the grid style.
        /// </summary>
        private void InitializeComponent()
        {
            try
            {
                ComponentResourceManager resources = new ComponentResourceManager(typeof(TrayCellEditorControl));
                canvas = new Ixtador.Forms.Canvas();
                SuspendLayout();
                resources.ApplyResources(canvas, QOK.A(242507));
                canvas.Environment.ActionGuidesAndTextColor = ROK.A(133910);
                canvas.Environment.AllowDeletion = (ROK.A(133914) != 0);
                canvas.Environment.AllowEditing = (ROK.A(133918) != 0);
                canvas.Environment.AllowPanByMouseWheelButton = (ROK.A(133922) != 0);
                canvas.Environment.AllowSelection = (ROK.A(133926) != 0);
                canvas.Environment.AllowZoomByMouseWheel = (ROK.A(133930) != 0);
                canvas.Environment.AxisColor = ROK.A(133934);
                canvas.Environment.AxisLineThicknessInPixels = ROK.esw(133938);
                canvas.Environment.CanvasBackgroundColor = ROK.A(133942);
                canvas.Environment.CanvasTooltipInfo.BackgroundCenterColor = ROK.A(133946);
                canvas.Environment.CanvasTooltipInfo.BackgroundOuterColor = ROK.A(133950);
                canvas.Environment.CanvasTooltipInfo.TooltipFont = new Font(QOK.A(201280), (float)ROK.esw(133954));
                canvas.Environment.CanvasTooltipInfo.TooltipsEnabled = (ROK.A(133958) != 0);
                canvas.Environment.CanvasTooltipInfo.TooltipTextColor = ROK.A(133962);
                canvas.Environment.ChamferDistance1 = (float)ROK.esw(133966);
                canvas.Environment.ChamferDistance2 = (float)ROK.esw(133970);
                canvas.Environment.DefaultLineThicknessInPixels = ROK.esw(133974);
                canvas.Environment.EditableHotspotColor = ROK.A(133978);
                canvas.Environment.EditingSelectedHotspotColor = ROK.A(133982);
                canvas.Environment.EditingShapeColor = ROK.A(133986);
                canvas.Environment.FilletRadius = (float)ROK.esw(133990);
                canvas.Environment.GridInfo.Angle = (float)ROK.esw(133994);
                canvas.Environment.GridInfo.BaseX = (float)ROK.esw(133998);
                canvas.Environment.GridInfo.BaseY = (float)ROK.esw(134002);
                canvas.Environment.GridInfo.GridBox.LowerLeftPoint.X = (float)ROK.esw(134006);
                canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Y = (float)ROK.esw(134010);
                canvas.Environment.GridInfo.GridBox.LowerLeftPoint.Z = (float)ROK.esw(134014);
                canvas.Environment.GridInfo.GridBox.UpperRightPoint.X = (float)ROK.esw(134018);
                canvas.Environment.GridInfo.GridBox.UpperRightPoint.Y = (float)ROK.esw(134022);
                canvas.Environment.GridInfo.GridBox.UpperRightPoint.Z = (float)ROK.esw(134026);
                canvas.Environment.GridInfo.GridColor = ROK.A(134030);
                canvas.Environment.GridInfo.GridLineThicknessInPixels = ROK.esw(134034);
                canvas.Environment.GridInfo.GridStyle = (GridStyle)ROK.A(134038);
                canvas.Environment.GridInfo.SpacingX = (float)ROK.esw(134042);
                canvas.Environment.GridInfo.SpacingY = (float)ROK.esw(134046);
                canvas.Environment.HighlightTheShapesSelecting = (ROK.A(134050) != 0);
                canvas.Environment.HotspotPixelSize = (float)ROK.esw(134054);
                canvas.Environment.InsertingShapeColor = ROK.A(134058);
                canvas.Environment.LogoCbnLengthLargeLimit = ROK.A(134062);
                canvas.Environment.LogoView = (LogoViewOptions)ROK.A(134066);
                canvas.Environment.MaximumZoomFactor = (float)ROK.esw(134070);
                canvas.Environment.MinimumZoomFactor = (float)ROK.esw(134074);
                canvas.Environment.NonEditableHotspotColor = ROK.A(134078);
                canvas.Environment.NudgeDistanceInPixels = ROK.esw(134082);
                canvas.Environment.OffsettingGap = ROK.esw(134086);
                canvas.Environment.OnscreenValueBoxesMaxValue = ROK.esw(134090);
                canvas.Environment.RulerInfo.RulerBackgroundColor = ROK.A(134094);
                canvas.Environment.RulerInfo.RulerPositionMarkerColor = ROK.A(134098);
                canvas.Environment.RulerInfo.RulerTickColor = ROK.A(134102);
                canvas.Environment.RulerInfo.RulerWidth = ROK.A(134106);
                canvas.Environment.RulerInfo.ShowBottomRuler = (ROK.A(134110) != 0);
                canvas.Environment.RulerInfo.ShowLeftRuler = (ROK.A(134114) != 0);
                canvas.Environment.RulerInfo.ShowRightRuler = (ROK.A(134118) != 0);
                canvas.Environment.RulerInfo.ShowTopRuler = (ROK.A(134122) != 0);
                canvas.Environment.RulerInfo.TickFontFaceName = QOK.A(113632);
                canvas.Environment.RulerInfo.TickFontHeight = ROK.esw(134126);
                canvas.Environment.SelectionMethod = (CanvasSelectionMethods)ROK.A(134130);
                canvas.Environment.SelectionPixelDistance = ROK.esw(134134);
                canvas.Environment.SelectionWindowBackgroundColorCrossesOrInsideShapes = ROK.A(134138);
                canvas.Environment.SelectionWindowBackgroundColorInsideShapes = ROK.A(134142);
                canvas.Environment.SelectionWindowBorderColorCrossesOrInsideShapes = ROK.A(134146);
                canvas.Environment.SelectionWindowBorderColorInsideShapes = ROK.A(134150);
                canvas.Environment.ShapeHighlightingColor = ROK.A(134154);
                canvas.Environment.ShowAxis = (ROK.A(134158) != 0);
                canvas.Environment.ShowOnscreenValueBoxes = (ROK.A(134162) != 0);
                canvas.Environment.SnapInfo.GridSnappingPixelThreshold = ROK.esw(134166);
                canvas.Environment.SnapInfo.GridSnappingThresholdMode = (ROK.A(134170) != 0);
                canvas.Environment.SnapInfo.ObjectSnappingPixelThreshold = ROK.esw(134174);
                canvas.Environment.SnapInfo.PolarSnappingStepSize = ROK.esw(134178);
                canvas.Environment.SnapInfo.SnapMarkerPixelSize = ROK.esw(134182);
                canvas.Environment.StrokeGap = ROK.esw(134186);
                canvas.Environment.ZoomInOrOutStep = ROK.esw(134190);
                canvas.Name = QOK.A(242507);
                resources.ApplyResources(this, QOK.A(133482));
                AutoScaleMode = (AutoScaleMode)ROK.A(134194);
                Controls.Add(canvas);
                Name = QOK.A(242824);
                ResumeLayout(ROK.A(134198) != 0);
            }
            catch (Exception ex)
            {
                QPK.A(ex, (object)this);
                throw;
            }
        }
    }
}
