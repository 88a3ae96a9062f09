using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Ixtador.Forms.Cad;
using Ixtador.Forms.Cad.CustomShape;
using Ixtador.Forms.Cad.Factory;
using Ixtador.Forms.Cad.Rulers;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Forms.Enums;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Associations;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms
{
    /// <summary>
    /// The CAD canvas: shows a shape document and drives the insert, edit and operation actions.
    /// Mouse and key input goes to the action on top of the action stack. With no action running,
    /// the canvas picks shapes (a shape getting action) and, when editing is allowed, starts the
    /// editing action for the picked shapes. The view is centred on (ViewOriginX, ViewOriginY),
    /// with ZoomFactor times FixedZoomFactor pixels per drawing unit; y grows upwards.
    /// </summary>
    public class Canvas : UserControl, ICanvas, IActionReceiver
    {
        private ShapeDocument document;

        private UndoRedoStack undoRedoStack;

        private ActionToken activeToken;

        private readonly int canvasId = UndoRedoManager.GenerateId();

        private int undoRedoTargetDocumentId;

        private readonly CanvasEnvironmentVariables environment = new CanvasEnvironmentVariables();

        private readonly List<IxtadorShape> selectedShapes = new List<IxtadorShape>();

        private readonly List<IxtadorShape> maskedShapes = new List<IxtadorShape>();

        private readonly List<ICustomShape> customShapes = new List<ICustomShape>();

        /// <summary>The running actions; the last one gets the input.</summary>
        private readonly List<IAction> actions = new List<IAction>();

        /// <summary>The action the canvas started (operation, insert, edit or picking).</summary>
        private IAction rootAction;

        private ShapeGettingAction pickingAction;

        private readonly Dictionary<RulerEdge, Ruler> rulers = new Dictionary<RulerEdge, Ruler>();

        private RulerManager rulerManager;

        private CanvasDialogFactory dialogFactory = new CanvasDialogFactory();

        private CanvasOperationActionFactory operationActionFactory = new CanvasOperationActionFactory();

        private EditingActionFactory editingActionFactory = new EditingActionFactory();

        private InsertingActionFactory insertingActionFactory = new InsertingActionFactory();

        private SnapProcessor snapper;

        private IShapeDrawCustom drawHandler;

        private IWin32Window parentForm;

        private IxtadorLayer currentLayer;

        private IxtadorPoint currentMousePoint = new IxtadorPoint();

        private float viewOriginX;

        private float viewOriginY;

        private float zoomFactor = 1f;

        private float fixedZoomFactor = 1f;

        private int shapePropertyRevisionNumber;

        private bool isDocumentDirty;

        private bool antiAliasEnabled;

        private bool useHardwareAcceleration;

        private bool useLayerBitmap;

        private Point? panStart;

        public Canvas()
        {
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.UserPaint | ControlStyles.OptimizedDoubleBuffer | ControlStyles.ResizeRedraw | ControlStyles.Selectable, true);
            UndoRedoStack = new UndoRedoStack();
            Document = new ShapeDocument();
            environment.EnvironmentChanged += (sender, e) =>
            {
                UpdateRulers();
                InvalidateView(InvalidateViewLevels.All);
            };
            UpdateRulers();
        }

        public event EventHandler<ShapeEventArgs> ShapePropertyChanged;

        public event EventHandler<ShapeEventArgs> ShapesAdded;

        public event EventHandler<ShapeEventArgs> ShapesDeleted;

        public event EventHandler<ShapeEventArgs> ShapesSelected;

        public event EventHandler<ContextMenuRequestedEventArgs> ContextMenuRequested;

        public event EventHandler<ViewportChangeEventArgs> ViewportChanged;

        public event EventHandler<LocalizeStringEventArgs> LocalizeString;

        public event EventHandler<ShapeEventArgs> ShapeDocumentChanged;

        public event EventHandler<ShapeEventArgs> ShapePropertyEditDialogRequested;

        private event EventHandler<ActionDialogEventArgs> showAllActionDialogs;

        event EventHandler<ActionDialogEventArgs> IActionReceiver.ShowAllActionDialogs
        {
            add { showAllActionDialogs += value; }
            remove { showAllActionDialogs -= value; }
        }

        #region Document, undo and state

        public int CanvasId => canvasId;

        public int UndoRedoTargetDocumentId => undoRedoTargetDocumentId;

        /// <summary>
        /// The canvas follows the stack's open token, so the shapes it adds, deletes or changes are
        /// recorded in the step an action opened; without one it records its own step.
        /// </summary>
        public UndoRedoStack UndoRedoStack
        {
            get { return undoRedoStack; }
            set
            {
                if (undoRedoStack != null)
                {
                    undoRedoStack.ActionTokenIssued -= OnActionTokenIssued;
                    undoRedoStack.ActionTokenReturned -= OnActionTokenClosed;
                    undoRedoStack.ActionTokenDisposed -= OnActionTokenClosed;
                }
                undoRedoStack = value;
                activeToken = null;
                if (undoRedoStack != null)
                {
                    undoRedoStack.ActionTokenIssued += OnActionTokenIssued;
                    undoRedoStack.ActionTokenReturned += OnActionTokenClosed;
                    undoRedoStack.ActionTokenDisposed += OnActionTokenClosed;
                    if (document != null)
                    {
                        undoRedoTargetDocumentId = undoRedoStack.RegisterTarget(document);
                    }
                }
            }
        }

        public ShapeDocument Document
        {
            get { return document; }
            set
            {
                TerminateCurrentActions();
                document = value ?? new ShapeDocument();
                currentLayer = null;
                selectedShapes.Clear();
                maskedShapes.Clear();
                if (undoRedoStack != null)
                {
                    undoRedoTargetDocumentId = undoRedoStack.RegisterTarget(document);
                }
                isDocumentDirty = false;
                ShapeDocumentChanged?.Invoke(this, new ShapeEventArgs());
                InvalidateView(InvalidateViewLevels.All);
            }
        }

        public int ShapePropertyRevisionNumber => shapePropertyRevisionNumber;

        public bool IsDocumentDirty
        {
            get { return isDocumentDirty; }
            set { isDocumentDirty = value; }
        }

        public CanvasEnvironmentVariables Environment => environment;

        public bool AntiAliasEnabled
        {
            get { return antiAliasEnabled; }
            set { antiAliasEnabled = value; Invalidate(); }
        }

        public bool UseHardwareAcceleration
        {
            get { return useHardwareAcceleration; }
            set { useHardwareAcceleration = value; }
        }

        public bool UseLayerBitmap
        {
            get { return useLayerBitmap; }
            set { useLayerBitmap = value; }
        }

        public ShapeEditingStyle ShapeEditingMode => ShapeEditingStyle.SpecificShapeEditing;

        public IxtadorPoint CurrentMousePointCoordinates => currentMousePoint;

        public ICanvasSnap Snap => Snapper;

        public SnapProcessor Snapper => snapper ?? (snapper = new SnapProcessor(this));

        public IxtadorLayer CurrentLayer
        {
            get
            {
                if (currentLayer == null || !document.Layers.Contains(currentLayer))
                {
                    currentLayer = document.Layers.Count > 0 ? document.Layers[0] : null;
                }
                return currentLayer;
            }
            set { currentLayer = value; }
        }

        public Cursor CanvasCursor
        {
            get { return Cursor; }
            set { Cursor = value; }
        }

        public IList<ICustomShape> CustomShapes => customShapes;

        private void OnActionTokenIssued(object sender, ActionTokenIssueEventArgs e)
        {
            activeToken = e.ActionToken;
        }

        private void OnActionTokenClosed(object sender, ActionTokenIssueEventArgs e)
        {
            activeToken = null;
        }

        /// <summary>
        /// Adds the commands to the open undo step, or records them as a step of their own.
        /// </summary>
        private void Record(string actionName, IEnumerable<ICommand> commands)
        {
            if (undoRedoStack == null)
            {
                return;
            }
            if (activeToken != null)
            {
                activeToken.AddCommand(commands);
                return;
            }
            ActionToken token = undoRedoStack.IssueNewToken(canvasId, actionName);
            token.AddCommand(commands);
            undoRedoStack.ReturnToken(token);
        }

        private void DocumentChanged()
        {
            isDocumentDirty = true;
            shapePropertyRevisionNumber++;
        }

        #endregion

        #region Shapes

        public void AddNewShapes(IxtadorShape shape)
        {
            AddNewShapes(new[] { shape });
        }

        public void AddNewShapes(IEnumerable<IxtadorShape> shapeList)
        {
            IxtadorLayer layer = CurrentLayer;
            int layerIndex = document.Layers.IndexOf(layer);
            List<IxtadorShape> added = new List<IxtadorShape>(shapeList);
            List<ICommand> commands = new List<ICommand>();
            foreach (IxtadorShape shape in added)
            {
                layer.ShapeList.Add(shape);
                commands.Add(new ShapeAddCmd(undoRedoTargetDocumentId, shape, layer, layer.ShapeList.Count - 1, layerIndex));
            }
            Record("Add shapes", commands);
            DocumentChanged();
            ShapesAdded?.Invoke(this, new ShapeEventArgs(added));
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// Adds the layers of the given document, with their shapes, after the existing layers.
        /// </summary>
        public void AddNewShapes(ShapeDocument shapeDocumentNeedToAdd)
        {
            List<ICommand> commands = new List<ICommand>();
            List<IxtadorShape> added = new List<IxtadorShape>();
            foreach (IxtadorLayer layer in shapeDocumentNeedToAdd.Layers)
            {
                document.Layers.Add(layer);
                commands.Add(new LayerAddCmd(undoRedoTargetDocumentId, layer, document.Layers.Count - 1));
                added.AddRange(layer.ShapeList);
            }
            Record("Add layers", commands);
            DocumentChanged();
            ShapesAdded?.Invoke(this, new ShapeEventArgs(added));
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        /// <summary>
        /// Inserts the shapes right after the reference shape, in its layer.
        /// </summary>
        public void InsertShapes(IxtadorShape referancePositionShape, IEnumerable<IxtadorShape> shapeList)
        {
            CompositeIndex index = document.FindShapeIndex(referancePositionShape);
            if (index == null || index.LayerIndex < 0)
            {
                AddNewShapes(shapeList);
                return;
            }
            IxtadorLayer layer = document.Layers[index.LayerIndex];
            int position = index.ShapeIndex + 1;
            List<IxtadorShape> added = new List<IxtadorShape>(shapeList);
            List<ICommand> commands = new List<ICommand>();
            foreach (IxtadorShape shape in added)
            {
                layer.ShapeList.Insert(position, shape);
                commands.Add(new ShapeAddCmd(undoRedoTargetDocumentId, shape, layer, position, index.LayerIndex));
                position++;
            }
            Record("Insert shapes", commands);
            DocumentChanged();
            ShapesAdded?.Invoke(this, new ShapeEventArgs(added));
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        public void AddShapeAssociation(IxtadorShape dependentShape, IShapeAssociationHandler shapeChangeHandler)
        {
            document.ShapeAssociations.Register(dependentShape, shapeChangeHandler);
            Record("Add association", new ICommand[] { new ShapeAssociationAdditionCmd(undoRedoTargetDocumentId, shapeChangeHandler) });
        }

        public void DeleteShapes(IxtadorShape shape)
        {
            DeleteShapes(new[] { shape });
        }

        public void DeleteShapes(IEnumerable<IxtadorShape> shapeList)
        {
            List<IxtadorShape> deleted = new List<IxtadorShape>(shapeList);
            List<ICommand> commands = new List<ICommand>();
            foreach (IxtadorShape shape in deleted)
            {
                CompositeIndex index = document.FindShapeIndex(shape);
                if (index == null || index.LayerIndex < 0)
                {
                    continue;
                }
                commands.AddRange(document.ShapeAssociations.ShapeDeleted(shape, undoRedoTargetDocumentId));
                IxtadorLayer layer = document.Layers[index.LayerIndex];
                commands.Add(new ShapeDeleteCmd(undoRedoTargetDocumentId, shape, layer, index.ShapeIndex, index.LayerIndex));
                layer.ShapeList.RemoveAt(index.ShapeIndex);
                selectedShapes.Remove(shape);
            }
            Record("Delete shapes", commands);
            DocumentChanged();
            ShapesDeleted?.Invoke(this, new ShapeEventArgs(deleted));
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        void IActionReceiver.ShapePropertyChanged(IxtadorShape shape)
        {
            ((IActionReceiver)this).ShapePropertyChanged(new[] { shape });
        }

        /// <summary>
        /// Lets the shapes' associations follow the change (in the open undo step) and reports it.
        /// </summary>
        void IActionReceiver.ShapePropertyChanged(IEnumerable<IxtadorShape> shapeList)
        {
            List<IxtadorShape> changed = new List<IxtadorShape>(shapeList);
            Record("Change shapes", document.ShapeAssociations.ShapePropertyChanged(changed, undoRedoTargetDocumentId));
            DocumentChanged();
            ShapePropertyChanged?.Invoke(this, new ShapeEventArgs(changed));
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        public CompositeIndex FindShapeIndex(IxtadorShape shape)
        {
            return document.FindShapeIndex(shape);
        }

        public void AddToMaskedShapes(IEnumerable<IxtadorShape> shapes)
        {
            maskedShapes.AddRange(shapes);
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        public void ClearMaskedShapes()
        {
            maskedShapes.Clear();
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        public void AddCustomShape(ICustomShape customShape)
        {
            customShapes.Add(customShape);
            customShape.Initialize(this);
            InvalidateView(InvalidateViewLevels.All);
        }

        public void RemoveCustomShape(ICustomShape customShape)
        {
            customShapes.Remove(customShape);
            InvalidateView(InvalidateViewLevels.All);
        }

        #endregion

        #region Selection

        public ReadOnlyCollection<IxtadorShape> SelectedShapes => selectedShapes.AsReadOnly();

        public void SelectShapes(IEnumerable<IxtadorShape> shapeList)
        {
            selectedShapes.Clear();
            AddToSelectedShapes(new List<IxtadorShape>(shapeList));
        }

        public void SelectLayer(IxtadorLayer layer)
        {
            CurrentLayer = layer;
        }

        public void AddToSelectedShapes(IxtadorShape shape)
        {
            AddToSelectedShapes(new List<IxtadorShape> { shape });
        }

        public void AddToSelectedShapes(IList<IxtadorShape> shapeList)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                if (!selectedShapes.Contains(shape))
                {
                    selectedShapes.Add(shape);
                }
            }
            ShapesSelected?.Invoke(this, new ShapeEventArgs(selectedShapes));
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        public void RemoveFromSelectedShapes(IxtadorShape shape)
        {
            RemoveFromSelectedShapes(new List<IxtadorShape> { shape });
        }

        public void RemoveFromSelectedShapes(IList<IxtadorShape> shapeList)
        {
            foreach (IxtadorShape shape in shapeList)
            {
                selectedShapes.Remove(shape);
            }
            ShapesSelected?.Invoke(this, new ShapeEventArgs(selectedShapes));
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        public void ClearSelectedShapes()
        {
            selectedShapes.Clear();
            ShapesSelected?.Invoke(this, new ShapeEventArgs(selectedShapes));
            InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        #endregion

        #region Actions

        public CanvasDialogFactory CanvasDialogFactory => dialogFactory;

        public CanvasOperationActionFactory CanvasOperationsActionFactory => operationActionFactory;

        public InsertingActionFactory InsertingActionFactory => insertingActionFactory;

        public EditingActionFactory EditingActionFactory => editingActionFactory;

        public void SetCanvasOperationActionFactory(CanvasOperationActionFactory factory)
        {
            operationActionFactory = factory;
        }

        public void SetDialogFactory(CanvasDialogFactory factory)
        {
            dialogFactory = factory;
        }

        public void SetEditingActionFactory(EditingActionFactory factory)
        {
            editingActionFactory = factory;
        }

        public void SetInsertingActionFactory(InsertingActionFactory factory)
        {
            insertingActionFactory = factory;
        }

        public void SetDrawHandler(IShapeDrawCustom shapeDrawCustom)
        {
            drawHandler = shapeDrawCustom;
        }

        public AngleGettingAction CreateAngleGettingAction()
        {
            return new AngleGettingAction();
        }

        public LengthGettingAction CreateLengthGettingAction()
        {
            return new LengthGettingAction();
        }

        public LengthAndAngleGettingAction CreateLengthAndAngleGettingAction()
        {
            return new LengthAndAngleGettingAction();
        }

        public PointGettingAction CreatePointGettingAction()
        {
            return new PointGettingAction();
        }

        public ShapeGettingAction CreateShapeGettingAction()
        {
            return new ShapeGettingAction();
        }

        public void PushAction(IAction action)
        {
            actions.Add(action);
            InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        void IActionReceiver.AddAction(IAction action) => PushAction(action);

        public void RemoveAction(IAction action)
        {
            actions.Remove(action);
            InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        public void StartInsertingNewShape(InsertingAction insertType)
        {
            TerminateCurrentActions();
            StartRootAction(insertingActionFactory.CreateInsertingAction(insertType));
        }

        public void StartOperation(CanvasOperation operationType)
        {
            TerminateCurrentActions();
            StartRootAction(operationActionFactory.CreateOperationAction(operationType));
        }

        /// <summary>
        /// Ends every running action, the topmost first, and goes back to picking shapes.
        /// </summary>
        public void TerminateCurrentActions()
        {
            IAction root = rootAction;
            rootAction = null;
            pickingAction = null;
            for (int i = actions.Count - 1; i >= 0; i--)
            {
                if (i < actions.Count)
                {
                    IAction action = actions[i];
                    actions.RemoveAt(i);
                    action.Terminate();
                }
            }
            if (root != null)
            {
                root.ActionCompleted -= OnRootActionCompleted;
            }
            InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        public void Pan()
        {
            StartOperation(CanvasOperation.Pan);
        }

        public void TerminatePanOrZoom()
        {
            TerminateCurrentActions();
            StartPicking();
        }

        private void StartRootAction(IAction action)
        {
            if (action == null)
            {
                StartPicking();
                return;
            }
            rootAction = action;
            action.ActionCompleted += OnRootActionCompleted;
            PushAction(action);
            action.Initialize(this);
        }

        /// <summary>
        /// With no other action running, the canvas lets the user pick shapes.
        /// </summary>
        private void StartPicking()
        {
            if (rootAction != null || !environment.AllowSelection)
            {
                return;
            }
            pickingAction = CreateShapeGettingAction();
            pickingAction.MultipleSelectionEnabled = true;
            StartRootAction(pickingAction);
        }

        private void OnRootActionCompleted(object sender, ActionResultEventArgs e)
        {
            IAction action = (IAction)sender;
            if (action != rootAction)
            {
                return;
            }
            action.ActionCompleted -= OnRootActionCompleted;
            rootAction = null;
            int index = actions.IndexOf(action);
            if (index >= 0)
            {
                actions.RemoveRange(index, actions.Count - index);
            }
            if (action == pickingAction)
            {
                pickingAction = null;
                OnShapesPicked((ShapeGettingAction)action, e);
                return;
            }
            if (!e.KeepSelectedShapes)
            {
                ClearSelectedShapes();
            }
            InvalidateView(InvalidateViewLevels.All);
            StartPicking();
        }

        /// <summary>
        /// Picked shapes become the selection; a picked custom shape, or the picked shapes when
        /// editing is allowed, get their editing action.
        /// </summary>
        private void OnShapesPicked(ShapeGettingAction picking, ActionResultEventArgs e)
        {
            if (e.TerminationOccurred || picking.DeselectAll)
            {
                ClearSelectedShapes();
            }
            else if (picking.AcquiredCustomShape != null)
            {
                StartRootAction(picking.AcquiredCustomShape.GetEditingAction());
                return;
            }
            else
            {
                SelectShapes(picking.AcquiredShapes);
                if (environment.AllowEditing && selectedShapes.Count > 0)
                {
                    StartRootAction(editingActionFactory.CreateEditingAction(selectedShapes));
                    return;
                }
            }
            StartPicking();
        }

        public void ShowAllActionDialogs(bool show)
        {
            showAllActionDialogs?.Invoke(this, new ActionDialogEventArgs(show));
        }

        public void ShowShapeEditDialog()
        {
            ShapePropertyEditDialogRequested?.Invoke(this, new ShapeEventArgs(selectedShapes));
        }

        public void ShowDialog(Form form)
        {
            form.ShowDialog(parentForm ?? FindForm());
        }

        public void SetParentForm(IWin32Window iWin32Form)
        {
            parentForm = iWin32Form;
        }

        public void AddController(Control ctrl)
        {
            Controls.Add(ctrl);
        }

        public void RemoveController(Control ctrl)
        {
            Controls.Remove(ctrl);
        }

        public string GetLocalizeString(string key)
        {
            LocalizeStringEventArgs args = new LocalizeStringEventArgs(key, key);
            LocalizeString?.Invoke(this, args);
            return args.LocalizedString;
        }

        #endregion

        #region Editing commands and files

        public void Copy()
        {
            CopyDataManager.CopySelectedShapesToClipboard(this);
        }

        public void Cut()
        {
            Copy();
            Delete();
        }

        public void Delete()
        {
            if (environment.AllowDeletion && selectedShapes.Count > 0)
            {
                DeleteShapes(new List<IxtadorShape>(selectedShapes));
            }
        }

        public void Paste()
        {
            StartOperation(CanvasOperation.Paste);
        }

        public void SaveDocument(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                SaveDocument(stream);
            }
        }

        public void OpenDocument(string fileName)
        {
            using (FileStream stream = File.OpenRead(fileName))
            {
                OpenDocument(stream);
            }
        }

        public void SaveDocument(Stream stream)
        {
            BinaryWriter writer = new BinaryWriter(stream);
            document.Serialize(writer);
            writer.Flush();
            isDocumentDirty = false;
        }

        public void OpenDocument(Stream stream)
        {
            ShapeDocument opened = new ShapeDocument();
            opened.Deserialize(new BinaryReader(stream));
            Document = opened;
        }

        #endregion

        #region View

        public float ViewOriginX => viewOriginX;

        public float ViewOriginY => viewOriginY;

        public float ZoomFactor => zoomFactor;

        public float FixedZoomFactor
        {
            get { return fixedZoomFactor; }
            set { fixedZoomFactor = value; InvalidateView(InvalidateViewLevels.All); }
        }

        private float PixelsPerUnit => zoomFactor * fixedZoomFactor;

        public float ClippingRectangleLeft => ToReal(0f, 0f).X;

        public float ClippingRectangleRight => ToReal(ClientSize.Width, 0f).X;

        public float ClippingRectangleTop => ToReal(0f, 0f).Y;

        public float ClippingRectangleBottom => ToReal(0f, ClientSize.Height).Y;

        public IxtadorRectangle ClippingRectangle
        {
            get
            {
                IxtadorRectangle rectangle = new IxtadorRectangle();
                rectangle.LowerLeft = new IxtadorPoint(ClippingRectangleLeft, ClippingRectangleBottom);
                rectangle.UpperRight = new IxtadorPoint(ClippingRectangleRight, ClippingRectangleTop);
                return rectangle;
            }
        }

        public IxtadorPoint ToPixel(float realX, float realY)
        {
            return new IxtadorPoint(ClientSize.Width / 2f + (realX - viewOriginX) * PixelsPerUnit, ClientSize.Height / 2f - (realY - viewOriginY) * PixelsPerUnit);
        }

        public IxtadorPoint ToReal(float pixelX, float pixelY)
        {
            return new IxtadorPoint(viewOriginX + (pixelX - ClientSize.Width / 2f) / PixelsPerUnit, viewOriginY - (pixelY - ClientSize.Height / 2f) / PixelsPerUnit);
        }

        public IxtadorPoint ToPixel(IxtadorPoint realPoint)
        {
            return ToPixel(realPoint.X, realPoint.Y);
        }

        public IxtadorPoint ToReal(IxtadorPoint pixelPoint)
        {
            return ToReal(pixelPoint.X, pixelPoint.Y);
        }

        public float DistanceToPixel(float realDistance)
        {
            return realDistance * PixelsPerUnit;
        }

        public float DistanceToReal(float pixelDistance)
        {
            return pixelDistance / PixelsPerUnit;
        }

        public void SetCursorPosition(float cursorRealX, float cursorRealY)
        {
            IxtadorPoint pixel = ToPixel(cursorRealX, cursorRealY);
            Cursor.Position = PointToScreen(new Point((int)pixel.X, (int)pixel.Y));
        }

        /// <summary>
        /// Centres the view on the given point; the zoom is kept within the environment's limits.
        /// </summary>
        public void UpdateViewport(float viewOriginX, float viewOriginY, float zoomFactor)
        {
            if (environment.MaximumZoomFactor > 0f)
            {
                zoomFactor = Math.Min(zoomFactor, environment.MaximumZoomFactor);
            }
            zoomFactor = Math.Max(zoomFactor, environment.MinimumZoomFactor);
            if (zoomFactor <= 0f || float.IsNaN(zoomFactor) || float.IsInfinity(zoomFactor))
            {
                return;
            }
            this.viewOriginX = viewOriginX;
            this.viewOriginY = viewOriginY;
            this.zoomFactor = zoomFactor;
            ViewportChanged?.Invoke(this, new ViewportChangeEventArgs(zoomFactor, viewOriginX, viewOriginY));
            InvalidateView(InvalidateViewLevels.All);
        }

        public void ZoomIn()
        {
            UpdateViewport(viewOriginX, viewOriginY, zoomFactor * ZoomStep);
        }

        public void ZoomOut()
        {
            UpdateViewport(viewOriginX, viewOriginY, zoomFactor / ZoomStep);
        }

        private float ZoomStep => environment.ZoomInOrOutStep > 1f ? environment.ZoomInOrOutStep : 2f;

        public void ZoomRectangle(IxtadorPoint lowerLeftCorner, IxtadorPoint upperRightPoint)
        {
            float width = Math.Abs(upperRightPoint.X - lowerLeftCorner.X);
            float height = Math.Abs(upperRightPoint.Y - lowerLeftCorner.Y);
            if (width <= 0f && height <= 0f)
            {
                return;
            }
            float zoomX = width > 0f ? ClientSize.Width / (width * fixedZoomFactor) : float.MaxValue;
            float zoomY = height > 0f ? ClientSize.Height / (height * fixedZoomFactor) : float.MaxValue;
            UpdateViewport((lowerLeftCorner.X + upperRightPoint.X) / 2f, (lowerLeftCorner.Y + upperRightPoint.Y) / 2f, Math.Min(zoomX, zoomY));
        }

        public void ZoomWindow()
        {
            TerminateCurrentActions();
            StartRootAction(new Cad.Operation.ZoomWindowAction());
        }

        public void ZoomAll()
        {
            IxtadorRectangle box = document.DocumentBoundingBox;
            if (box != null)
            {
                ZoomRectangle(box.LowerLeft, box.UpperRight);
            }
        }

        public void FitViewToSelectedShapes()
        {
            IxtadorRectangle box = null;
            foreach (IxtadorShape shape in selectedShapes)
            {
                IxtadorRectangle shapeBox = new IxtadorRectangle();
                if (!shape.Boundary(shapeBox))
                {
                    continue;
                }
                if (box == null)
                {
                    box = shapeBox;
                    continue;
                }
                box.LowerLeft = new IxtadorPoint(Math.Min(box.LowerLeft.X, shapeBox.LowerLeft.X), Math.Min(box.LowerLeft.Y, shapeBox.LowerLeft.Y));
                box.UpperRight = new IxtadorPoint(Math.Max(box.UpperRight.X, shapeBox.UpperRight.X), Math.Max(box.UpperRight.Y, shapeBox.UpperRight.Y));
            }
            if (box != null)
            {
                ZoomRectangle(box.LowerLeft, box.UpperRight);
            }
        }

        public void SetRuler(Ruler ruler, RulerEdge rulerEdge)
        {
            rulers[rulerEdge] = ruler;
            if (rulerManager == null)
            {
                rulerManager = new RulerManager(environment.RulerInfo);
            }
            ruler.Initialize(this, rulerManager);
            InvalidateView(InvalidateViewLevels.Rulers);
        }

        /// <summary>
        /// Shows the rulers that the environment's ruler information asks for, and hides the others.
        /// </summary>
        private void UpdateRulers()
        {
            RulerInfo rulerInfo = environment.RulerInfo;
            if (rulerManager != null)
            {
                rulerManager.Update(rulerInfo);
            }
            ShowRuler(RulerEdge.Left, rulerInfo.ShowLeftRuler);
            ShowRuler(RulerEdge.Right, rulerInfo.ShowRightRuler);
            ShowRuler(RulerEdge.Top, rulerInfo.ShowTopRuler);
            ShowRuler(RulerEdge.Bottom, rulerInfo.ShowBottomRuler);
        }

        private void ShowRuler(RulerEdge rulerEdge, bool show)
        {
            Ruler ruler;
            if (rulers.TryGetValue(rulerEdge, out ruler))
            {
                if (!show)
                {
                    rulers.Remove(rulerEdge);
                    ((IDisposable)ruler).Dispose();
                }
                return;
            }
            if (!show)
            {
                return;
            }
            switch (rulerEdge)
            {
                case RulerEdge.Left:
                    SetRuler(new LeftRuler(), rulerEdge);
                    break;
                case RulerEdge.Right:
                    SetRuler(new RightRuler(), rulerEdge);
                    break;
                case RulerEdge.Top:
                    SetRuler(new TopRuler(), rulerEdge);
                    break;
                default:
                    SetRuler(new BottomRuler(), rulerEdge);
                    break;
            }
        }

        /// <summary>
        /// Draws a ruler along its edge. Top and bottom rulers reserve a corner square for each
        /// side ruler, so they start a ruler width left of the view when the left ruler is shown.
        /// </summary>
        private void DrawRuler(Graphics target, RulerEdge rulerEdge, Ruler ruler)
        {
            int width = rulerManager.RulerWidth;
            int left = rulerManager.ShowLeft ? width : 0;
            int right = rulerManager.ShowRight ? width : 0;
            if (width <= 0 || ClientSize.Width <= 0 || ClientSize.Height <= 0)
            {
                return;
            }
            Rectangle area;
            switch (rulerEdge)
            {
                case RulerEdge.Left:
                    area = new Rectangle(0, 0, width, ClientSize.Height);
                    break;
                case RulerEdge.Right:
                    area = new Rectangle(ClientSize.Width - width, 0, width, ClientSize.Height);
                    break;
                case RulerEdge.Top:
                    area = new Rectangle(-left, 0, ClientSize.Width + left + right, width);
                    break;
                default:
                    area = new Rectangle(-left, ClientSize.Height - width, ClientSize.Width + left + right, width);
                    break;
            }
            using (Bitmap bitmap = new Bitmap(area.Width, area.Height))
            {
                using (Graphics graphics = Graphics.FromImage(bitmap))
                {
                    ruler.Draw(graphics);
                }
                target.DrawImageUnscaled(bitmap, area.X, area.Y);
            }
        }

        void IActionReceiver.Invalidate(InvalidateViewLevels level) => InvalidateView(level);

        void IActionReceiver.Invalidate(InvalidateViewLevels level, bool force) => InvalidateView(level, force);

        public void InvalidateView(InvalidateViewLevels level)
        {
            InvalidateView(level, false);
        }

        /// <summary>
        /// The canvas draws every layer in one pass, so any level repaints it; force paints now.
        /// </summary>
        public void InvalidateView(InvalidateViewLevels level, bool force)
        {
            if (level == InvalidateViewLevels.None)
            {
                return;
            }
            Invalidate();
            if (force)
            {
                Update();
            }
        }

        public void UpdateDrawing()
        {
            InvalidateView(InvalidateViewLevels.All, true);
        }

        #endregion

        #region Painting

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.Clear(Color.FromArgb(environment.CanvasBackgroundColor));
            e.Graphics.SmoothingMode = antiAliasEnabled ? System.Drawing.Drawing2D.SmoothingMode.AntiAlias : System.Drawing.Drawing2D.SmoothingMode.None;
            IShapeDraw graphics = new CanvasGraphics(this, e.Graphics);
            foreach (ICustomShape customShape in customShapes)
            {
                customShape.DrawOnBottom(graphics);
            }
            DrawGrid(graphics);
            foreach (ICustomShape customShape in customShapes)
            {
                customShape.DrawOnTopOfGrid(graphics);
            }
            if (environment.ShowAxis)
            {
                graphics.SetDrawingColor(environment.AxisColor);
                graphics.SetLineThickness(environment.AxisLineThicknessInPixels);
                graphics.DrawLine(ClippingRectangleLeft, 0f, ClippingRectangleRight, 0f);
                graphics.DrawLine(0f, ClippingRectangleBottom, 0f, ClippingRectangleTop);
            }
            foreach (ICustomShape customShape in customShapes)
            {
                customShape.DrawOnTopOfAxis(graphics);
            }
            DrawLayers(graphics);
            foreach (ICustomShape customShape in customShapes)
            {
                customShape.DrawOnTopOfShapes(graphics);
            }
            foreach (IAction action in actions.ToArray())
            {
                action.Draw(graphics);
            }
            foreach (ICustomShape customShape in customShapes)
            {
                customShape.DrawOnTopOfActions(graphics);
            }
            if (snapper != null)
            {
                snapper.Draw(graphics);
            }
            foreach (ICustomShape customShape in customShapes)
            {
                customShape.DrawOnTopOfSnapping(graphics);
            }
            foreach (KeyValuePair<RulerEdge, Ruler> ruler in rulers)
            {
                DrawRuler(e.Graphics, ruler.Key, ruler.Value);
            }
        }

        private void DrawGrid(IShapeDraw graphics)
        {
            GridInfo grid = environment.GridInfo;
            if (grid.GridStyle == GridStyle.None || grid.SpacingX <= 0f || grid.SpacingY <= 0f)
            {
                return;
            }
            // Too dense a grid would only grey the view out.
            if (DistanceToPixel(grid.SpacingX) < 4f || DistanceToPixel(grid.SpacingY) < 4f)
            {
                return;
            }
            graphics.SetDrawingColor(grid.GridColor);
            graphics.SetLineThickness(grid.GridLineThicknessInPixels);
            float left = grid.BaseX + (float)Math.Ceiling((ClippingRectangleLeft - grid.BaseX) / grid.SpacingX) * grid.SpacingX;
            float bottom = grid.BaseY + (float)Math.Ceiling((ClippingRectangleBottom - grid.BaseY) / grid.SpacingY) * grid.SpacingY;
            for (float x = left; x <= ClippingRectangleRight; x += grid.SpacingX)
            {
                if (grid.GridStyle == GridStyle.Line)
                {
                    graphics.DrawLine(x, ClippingRectangleBottom, x, ClippingRectangleTop);
                    continue;
                }
                for (float y = bottom; y <= ClippingRectangleTop; y += grid.SpacingY)
                {
                    graphics.DrawDotWithoutStyle(x, y);
                }
            }
            if (grid.GridStyle == GridStyle.Line)
            {
                for (float y = bottom; y <= ClippingRectangleTop; y += grid.SpacingY)
                {
                    graphics.DrawLine(ClippingRectangleLeft, y, ClippingRectangleRight, y);
                }
            }
        }

        private void DrawLayers(IShapeDraw graphics)
        {
            graphics.SetLineThickness(environment.DefaultLineThicknessInPixels);
            foreach (IxtadorLayer layer in document.Layers)
            {
                foreach (IxtadorShape shape in layer.ShapeList)
                {
                    if (maskedShapes.Contains(shape))
                    {
                        continue;
                    }
                    if (selectedShapes.Contains(shape))
                    {
                        graphics.SetDrawingColor(environment.EditingShapeColor);
                        DrawShape(shape, false, graphics);
                    }
                    else
                    {
                        DrawShape(shape, true, graphics);
                    }
                }
            }
        }

        private void DrawShape(IxtadorShape shape, bool withShapeColors, IShapeDraw graphics)
        {
            if (drawHandler != null && drawHandler.CustomDrawSupported(shape))
            {
                if (withShapeColors)
                {
                    drawHandler.DrawShapeWithShapeColors(shape, CanvasDrawingMode.Layers, graphics);
                }
                else
                {
                    drawHandler.DrawShape(shape, CanvasDrawingMode.Layers, graphics);
                }
                return;
            }
            if (withShapeColors)
            {
                graphics.DrawShapesWithShapeColors(shape);
            }
            else
            {
                graphics.DrawShapes(shape);
            }
        }

        #endregion

        #region Input

        private CanvasMouseEventArgs ToCanvasArgs(MouseEventArgs e)
        {
            IxtadorPoint real = ToReal(e.X, e.Y);
            return new CanvasMouseEventArgs(e.Button, e.Clicks, e.Delta, real, ModifierKeys);
        }

        private IAction TopAction => actions.Count > 0 ? actions[actions.Count - 1] : null;

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (e.Button == MouseButtons.Middle && environment.AllowPanByMouseWheelButton)
            {
                panStart = e.Location;
                return;
            }
            if (rootAction == null)
            {
                StartPicking();
            }
            CanvasMouseEventArgs args = ToCanvasArgs(e);
            TopAction?.MouseDown(args);
            if (e.Button == MouseButtons.Right && !args.Handled)
            {
                RequestContextMenu(e.Location);
            }
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            currentMousePoint = ToReal(e.X, e.Y);
            if (panStart.HasValue)
            {
                Point start = panStart.Value;
                panStart = e.Location;
                UpdateViewport(viewOriginX - DistanceToReal(e.X - start.X), viewOriginY + DistanceToReal(e.Y - start.Y), zoomFactor);
                return;
            }
            TopAction?.MouseMove(ToCanvasArgs(e));
            foreach (Ruler ruler in rulers.Values)
            {
                ruler.MouseMove(ToCanvasArgs(e));
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (panStart.HasValue && e.Button == MouseButtons.Middle)
            {
                panStart = null;
                return;
            }
            TopAction?.MouseUp(ToCanvasArgs(e));
        }

        /// <summary>
        /// The running action sees the wheel first; unhandled, it zooms about the mouse point.
        /// </summary>
        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            CanvasMouseEventArgs args = ToCanvasArgs(e);
            TopAction?.MouseWheel(args);
            if (args.Handled || !environment.AllowZoomByMouseWheel || e.Delta == 0)
            {
                return;
            }
            bool zoomIn = (e.Delta > 0) != environment.CanvasZoomDirection;
            float newZoom = zoomIn ? zoomFactor * ZoomStep : zoomFactor / ZoomStep;
            IxtadorPoint anchor = ToReal(e.X, e.Y);
            float pixelsPerUnit = newZoom * fixedZoomFactor;
            UpdateViewport(anchor.X - (e.X - ClientSize.Width / 2f) / pixelsPerUnit, anchor.Y + (e.Y - ClientSize.Height / 2f) / pixelsPerUnit, newZoom);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            base.OnKeyDown(e);
            CanvasKeyEventArgs args = new CanvasKeyEventArgs(e.KeyCode, e.Control, e.Alt, e.Shift);
            IAction[] running = actions.ToArray();
            for (int i = running.Length - 1; i >= 0 && !args.Handled; i--)
            {
                // A key that the top action leaves goes on to the actions below it, the one that
                // started it first (Enter ends a polyline while its vertex pick runs).
                if (actions.Contains(running[i]))
                {
                    running[i].KeyDown(args);
                }
            }
            if (args.Handled)
            {
                e.Handled = true;
                return;
            }
            if (e.KeyCode == Keys.Escape)
            {
                TerminateCurrentActions();
                ClearSelectedShapes();
                StartPicking();
                e.Handled = true;
            }
            else if (e.KeyCode == Keys.Delete)
            {
                TerminateCurrentActions();
                Delete();
                StartPicking();
                e.Handled = true;
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            CanvasKeyEventArgs args = new CanvasKeyEventArgs(e.KeyCode, e.Control, e.Alt, e.Shift);
            TopAction?.KeyUp(args);
            e.Handled = args.Handled;
        }

        protected override bool IsInputKey(Keys keyData)
        {
            return true;
        }

        private void RequestContextMenu(Point location)
        {
            List<ContextMenuItemInfo> menuItems = new List<ContextMenuItemInfo>();
            foreach (IAction action in actions.ToArray())
            {
                action.AppendToContextMenu(menuItems);
            }
            ContextMenuRequested?.Invoke(this, new ContextMenuRequestedEventArgs(menuItems, this, location));
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            InvalidateView(InvalidateViewLevels.All);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                TerminateCurrentActions();
                UndoRedoStack = null;
                rulerManager?.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion
    }
}
