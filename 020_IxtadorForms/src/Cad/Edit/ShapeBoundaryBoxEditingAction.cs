using System.Collections.Generic;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using SystemForms = System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    public class ShapeBoundaryBoxEditingAction : ShapeEditingAction
    {
        enum EventAction
        {
            None,
            TopLeftPointDrag,
            BottomLeftPointDrag,
            BottomRightPointDrag,
            TopRightPointDrag,
            BottomMiddlePointDrag,
            MiddleLeftPointDrag,
            MiddleRightPointDrag,
            TopMiddlePointDrag,
            ShapeEdited,
            ShapeMoving,
            ShapeRotating,
        }

        ContextMenuItemInfo _editContextMenu;
        private IxtadorShape _editingShape = null;
        private IxtadorShape _startingShape = null;
        private EventAction _eventAction = EventAction.None;
        private IxtadorRectangle _shapeBoundaryBox = null;
        private IxtadorRectangle _changedShapeBoundaryBox = null;
        private PointGettingAction _pointGettingAction = null;
        private IxtadorPoint _centerPoint = null;
        private bool _isLinear = false;
        private bool _supportContinuousOperation = false;
        private IxtadorPoint _mouseDownLocation = null;
        private IxtadorPoint _mouseLocation = null;
        private float _baseAngle = 0;

        ///<summary>
        ///Constructs instance of {@link ShapeBoundaryBoxEditingAction}.
        ///</summary>
        public ShapeBoundaryBoxEditingAction(bool supportContinuousOperation)
        {
            _eventAction = EventAction.None;
            _supportContinuousOperation = supportContinuousOperation;
            _shapeBoundaryBox = new IxtadorRectangle();
            _changedShapeBoundaryBox = new IxtadorRectangle();
        }

        /// <summary>
        /// Setting the shape re-baselines its snapshot, box and anchor.
        /// </summary>
        public IxtadorShape EditingShape
        {
            get
            {
                return _editingShape;
            }
            set
            {
                _editingShape = value;
                Settle();
            }
        }

        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                return IxtadorPoint.Copy(_centerPoint);
            }
        }

        public override IxtadorPoint RotationPoint
        {
            get
            {
                return IxtadorPoint.Copy(_centerPoint);
            }
        }

        public override bool ShapeRotatable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Takes a new baseline after the edited shape changes. It stores a clone for the previews
        /// and recomputes the box and anchor point. If the box cannot be computed, the previous box
        /// is kept.
        /// </summary>
        private void Settle()
        {
            _startingShape = IxtadorShapeUtil.Clone(_editingShape);
            IxtadorRectangle rec = IxtadorRectangle.Create();
            if (IxtadorShapeManipulate.GetBoundaryBox(_editingShape, rec))
            {
                _shapeBoundaryBox = rec;
            }
            // The anchor is stored as a copy, so later changes to the shape do not move the pivot
            // during a drag.
            _centerPoint = IxtadorPoint.Copy(IxtadorShapeManipulate.GetCenterPoint(_editingShape.ShapeRefPosition, _editingShape));
        }

        /// <summary>
        /// The context-menu entry ends editing. It cancels a pending point pick and refreshes the
        /// shape layers, not only the action layer.
        /// </summary>
        private void OnEditContextMenuClicked(object sender, System.EventArgs e)
        {
            if (_eventAction != EventAction.None)
            {
                if (_eventAction != EventAction.ShapeEdited && _eventAction != EventAction.ShapeMoving && _eventAction !=
                EventAction.ShapeRotating)
                {
                    EditingCanceled(_pointGettingAction);
                }
            }
            _eventAction = EventAction.None;
            RefreshView(InvalidateViewLevels.ShapeLayers);
            ActionResultEventArgs args = CreateActionResultEventArgs(true, true);
            args.ActionEnded = true;
            OnActionCompleted(args);
        }

        /// <summary>
        /// Dotted bounding box with its handles. Handles on the anchor side use the fixed color,
        /// and draggable handles use the shape color. In proportional mode, the edge-middle handles
        /// are not drawn.
        /// </summary>
        private void DrawBoundaryBoxHotspots(IShapeDraw graphics, IxtadorShape shape)
        {
            if (shape != null)
            {
                int fixedHotspotColor = FixedHotspotColor;
                int shapeHotspotColor = ShapeHotspotColor;
                float lineThickness = LineWidthByClientPointSize(SharedStrokeColorPointSize);
                if (_shapeBoundaryBox != null)
                {
                    graphics.Color = (shapeHotspotColor);
                    graphics.BeginDottedLine();
                    graphics.DrawRectangle(_shapeBoundaryBox);
                    graphics.EndDottedLine();
                    float left = _shapeBoundaryBox.TopLeftPoint.X;
                    float top = _shapeBoundaryBox.TopLeftPoint.Y;
                    float right = _shapeBoundaryBox.BottomRightPoint.X;
                    float bottom = _shapeBoundaryBox.BottomRightPoint.Y;
                    float centerX = (left + right) / 2f;
                    float centerY = (top + bottom) / 2f;
                    switch (_editingShape.ShapeRefPosition)
                    {
                        case ReferencePositionStyle.TopLeft:
                            graphics.DrawHotspot(left, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(right, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(left, bottom, lineThickness, fixedHotspotColor);
                            if (!_isLinear)
                            {
                                graphics.DrawHotspot(centerX, top, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(left, centerY, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(right, centerY, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(centerX, bottom, lineThickness, shapeHotspotColor);
                            }
                            graphics.DrawHotspot(right, bottom, lineThickness, shapeHotspotColor);
                            break;
                        case ReferencePositionStyle.BottomLeft:
                            graphics.DrawHotspot(left, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(right, bottom, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(left, bottom, lineThickness, fixedHotspotColor);
                            if (!_isLinear)
                            {
                                graphics.DrawHotspot(centerX, bottom, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(left, centerY, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(centerX, top, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(right, centerY, lineThickness, shapeHotspotColor);
                            }
                            graphics.DrawHotspot(right, top, lineThickness, shapeHotspotColor);
                            break;
                        case ReferencePositionStyle.BottomRight:
                            graphics.DrawHotspot(right, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(right, bottom, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(left, bottom, lineThickness, fixedHotspotColor);
                            if (!_isLinear)
                            {
                                graphics.DrawHotspot(right, centerY, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(centerX, bottom, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(left, centerY, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(centerX, top, lineThickness, shapeHotspotColor);
                            }
                            graphics.DrawHotspot(left, top, lineThickness, shapeHotspotColor);
                            break;
                        case ReferencePositionStyle.TopRight:
                            graphics.DrawHotspot(left, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(right, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(right, bottom, lineThickness, fixedHotspotColor);
                            if (!_isLinear)
                            {
                                graphics.DrawHotspot(centerX, top, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(right, centerY, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(centerX, bottom, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(left, centerY, lineThickness, shapeHotspotColor);
                            }
                            graphics.DrawHotspot(left, bottom, lineThickness, shapeHotspotColor);
                            break;
                        case ReferencePositionStyle.BottomMiddle:
                            graphics.DrawHotspot(right, bottom, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(left, bottom, lineThickness, fixedHotspotColor);
                            if (!_isLinear)
                            {
                                graphics.DrawHotspot(centerX, bottom, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(centerX, top, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(right, centerY, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(left, centerY, lineThickness, shapeHotspotColor);
                            }
                            graphics.DrawHotspot(left, top, lineThickness, shapeHotspotColor);
                            graphics.DrawHotspot(right, top, lineThickness, shapeHotspotColor);
                            break;
                        case ReferencePositionStyle.MiddleLeft:
                            graphics.DrawHotspot(left, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(left, bottom, lineThickness, fixedHotspotColor);
                            if (!_isLinear)
                            {
                                graphics.DrawHotspot(left, centerY, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(centerX, top, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(right, centerY, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(centerX, bottom, lineThickness, shapeHotspotColor);
                            }
                            graphics.DrawHotspot(right, top, lineThickness, shapeHotspotColor);
                            graphics.DrawHotspot(right, bottom, lineThickness, shapeHotspotColor);
                            break;
                        case ReferencePositionStyle.MiddleRight:
                            graphics.DrawHotspot(right, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(right, bottom, lineThickness, fixedHotspotColor);
                            if (!_isLinear)
                            {
                                graphics.DrawHotspot(right, centerY, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(centerX, top, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(centerX, bottom, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(left, centerY, lineThickness, shapeHotspotColor);
                            }
                            graphics.DrawHotspot(left, top, lineThickness, shapeHotspotColor);
                            graphics.DrawHotspot(left, bottom, lineThickness, shapeHotspotColor);
                            break;
                        case ReferencePositionStyle.TopMiddle:
                            graphics.DrawHotspot(left, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(right, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(left, bottom, lineThickness, shapeHotspotColor);
                            if (!_isLinear)
                            {
                                graphics.DrawHotspot(centerX, top, lineThickness, fixedHotspotColor);
                                graphics.DrawHotspot(right, centerY, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(centerX, bottom, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(left, centerY, lineThickness, shapeHotspotColor);
                            }
                            graphics.DrawHotspot(right, bottom, lineThickness, shapeHotspotColor);
                            break;
                        case ReferencePositionStyle.MiddleCenter:
                            graphics.DrawHotspot(left, top, lineThickness, shapeHotspotColor);
                            graphics.DrawHotspot(right, top, lineThickness, shapeHotspotColor);
                            graphics.DrawHotspot(right, bottom, lineThickness, shapeHotspotColor);
                            graphics.DrawHotspot(left, bottom, lineThickness, shapeHotspotColor);
                            if (!_isLinear)
                            {
                                graphics.DrawHotspot(centerX, top, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(right, centerY, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(centerX, bottom, lineThickness, shapeHotspotColor);
                                graphics.DrawHotspot(left, centerY, lineThickness, shapeHotspotColor);
                            }
                            break;
                        default:
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Starts a handle drag if the mouse is on a handle that may move under the current anchor.
        /// Handles on the anchor side are fixed: for example, the top-left corner is draggable only
        /// when the anchor is MiddleCenter, BottomRight, BottomMiddle or MiddleRight. Corners are
        /// tested before edge middles, and the first match wins.
        /// </summary>
        private void OnMouseSizeDrag(CanvasMouseEventArgs mouseGettingArgs)
        {
            bool isPointHotspots = false;
            IxtadorPoint pointGettingPoint = IxtadorPoint.Create();
            float xCanvas = mouseGettingArgs.X;
            float yCanvas = mouseGettingArgs.Y;
            float left = _shapeBoundaryBox.TopLeftPoint.X;
            float top = _shapeBoundaryBox.TopLeftPoint.Y;
            float right = _shapeBoundaryBox.BottomRightPoint.X;
            float bottom = _shapeBoundaryBox.BottomRightPoint.Y;
            float centerX = (left + right) / 2f;
            float centerY = (top + bottom) / 2f;
            ReferencePositionStyle refPosition = _editingShape.ShapeRefPosition;
            if (IsPointHotspot(this, xCanvas, yCanvas, left, top))
            {
                if (refPosition == ReferencePositionStyle.MiddleCenter || (refPosition == ReferencePositionStyle.BottomRight || (refPosition == ReferencePositionStyle.BottomMiddle || refPosition == ReferencePositionStyle.MiddleRight)))
                {
                    isPointHotspots = true;
                    pointGettingPoint = IxtadorPoint.Create(left, top);
                    _eventAction = EventAction.TopLeftPointDrag;
                }
            }
            if (!isPointHotspots)
            {
                if (IsPointHotspot(this, xCanvas, yCanvas, right, bottom))
                {
                    if (refPosition == ReferencePositionStyle.MiddleCenter || (refPosition == ReferencePositionStyle.TopLeft || (refPosition == ReferencePositionStyle.TopMiddle || refPosition == ReferencePositionStyle.MiddleLeft)))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(right, bottom);
                        _eventAction = EventAction.BottomRightPointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (IsPointHotspot(this, xCanvas, yCanvas, left, bottom))
                {
                    if (refPosition == ReferencePositionStyle.MiddleCenter || (refPosition == ReferencePositionStyle.TopRight || (refPosition == ReferencePositionStyle.TopMiddle || refPosition == ReferencePositionStyle.MiddleRight)))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(left, bottom);
                        _eventAction = EventAction.BottomLeftPointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (IsPointHotspot(this, xCanvas, yCanvas, right, top))
                {
                    if (refPosition == ReferencePositionStyle.MiddleCenter || (refPosition == ReferencePositionStyle.BottomLeft || (refPosition == ReferencePositionStyle.BottomMiddle || refPosition == ReferencePositionStyle.MiddleLeft)))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(right, top);
                        _eventAction = EventAction.TopRightPointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (IsPointHotspot(this, xCanvas, yCanvas, centerX, top))
                {
                    if (refPosition == ReferencePositionStyle.MiddleCenter || (refPosition == ReferencePositionStyle.BottomRight || (refPosition == ReferencePositionStyle.BottomLeft || (refPosition == ReferencePositionStyle.BottomMiddle || (refPosition == ReferencePositionStyle.MiddleLeft || refPosition == ReferencePositionStyle.MiddleRight)))))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(centerX, top);
                        _eventAction = EventAction.TopMiddlePointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (IsPointHotspot(this, xCanvas, yCanvas, right, centerY))
                {
                    if (refPosition == ReferencePositionStyle.MiddleCenter || (refPosition == ReferencePositionStyle.BottomLeft || refPosition == ReferencePositionStyle.TopLeft || (refPosition == ReferencePositionStyle.BottomMiddle || (refPosition == ReferencePositionStyle.TopMiddle || refPosition == ReferencePositionStyle.MiddleLeft))))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(right, centerY);
                        _eventAction = EventAction.MiddleRightPointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (IsPointHotspot(this, xCanvas, yCanvas, centerX, bottom))
                {
                    if (refPosition == ReferencePositionStyle.MiddleCenter || (refPosition == ReferencePositionStyle.TopLeft || (refPosition == ReferencePositionStyle.TopRight || (refPosition == ReferencePositionStyle.MiddleLeft || refPosition == ReferencePositionStyle.TopMiddle || refPosition == ReferencePositionStyle.MiddleRight))))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(centerX, bottom);
                        _eventAction = EventAction.BottomMiddlePointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (IsPointHotspot(this, xCanvas, yCanvas, left, centerY))
                {
                    if (refPosition == ReferencePositionStyle.MiddleCenter || (refPosition == ReferencePositionStyle.TopRight || (refPosition == ReferencePositionStyle.BottomRight || (refPosition == ReferencePositionStyle.BottomMiddle || (refPosition == ReferencePositionStyle.TopMiddle || refPosition == ReferencePositionStyle.MiddleRight)))))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(left, centerY);
                        _eventAction = EventAction.MiddleLeftPointDrag;
                    }
                }
            }
            // A point-picking sub-action, seeded at the handle position, collects the target
            // point. Its result arrives in PointGettingAction_ActionCompleted.
            if (isPointHotspots)
            {
                _pointGettingAction = new PointGettingAction(mapView);
                _pointGettingAction.PointGotten += PointGettingAction_ActionCompleted;
                RegisterAction(_pointGettingAction);
                _pointGettingAction.Initialize(this.mapView, pointGettingPoint);
                IxtadorPoint.Set(_pointGettingAction.Point, pointGettingPoint);
                SetCoordinateBarPosition(pointGettingPoint.X, pointGettingPoint.Y);
                mouseGettingArgs.Consumed = true;
            }
        }

        /// <summary>
        /// Applies the picked point as one undoable edit. The undo snapshot is taken before the
        /// shape is changed.
        /// </summary>
        private void PointGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            UnregisterAction(_pointGettingAction);
            if (!IsActionAbandoned(e))
            {
                if (_eventAction != EventAction.None)
                {
                    IxtadorShape undoShape = IxtadorShapeUtil.Clone(_editingShape);
                    ActionToken token = ActionManager.CreateActionToken(this.mapView, this.undoManager, DORDALIA.Localization.LocalizationUtil.LocalizeApp(36147));
                    if (EditBoundingBox(_editingShape, _centerPoint, _eventAction, _pointGettingAction.Point.X, _pointGettingAction.Point.Y, _shapeBoundaryBox))
                    {
                        _eventAction = EventAction.ShapeEdited;
                        PreprocessUndoRedoShape(_editingShape);
                        ICommand shapeEditedCommand = new ShapeEditedCommand(this, undoShape, _editingShape);
                        CommandCompoundUtil.Add(token, shapeEditedCommand);
                        ActionCompoundUtil.AddCompletedAction(this.mapView, token);
                        // Re-baselines so that the next drag measures from the new box and anchor.
                        Settle();
                        RefreshView(InvalidateViewLevels.ShapeLayers);
                    }
                    else
                    {
                        UndoRedoManagerUtil.CancelAction(this.mapView, token);
                        _pointGettingAction = new PointGettingAction(mapView);
                        RegisterAction(_pointGettingAction);
                        _pointGettingAction.PointGotten += PointGettingAction_ActionCompleted;
                        _pointGettingAction.Initialize(this.mapView);
                    }
                }
            }
        }

        /// <summary>
        /// Sends lines to the endpoint-based editor and all other shapes to box scaling. A box that
        /// is zero in both width and height is never edited, so the method returns false.
        /// </summary>
        private bool EditBoundingBox(IxtadorShape shape, IxtadorPoint point, EventAction eventAction, float dx, float dy, IxtadorRectangle boundingBox)
        {
            bool edited = false;
            if ((boundingBox.Width != 0f) || (boundingBox.Height != 0f))
            {
                if (shape.ShapeType != IxtadorShapeType.Line)
                {
                    edited = OnSizeEditBoundingBox(shape, point, eventAction, dx, dy, boundingBox);
                }
                else
                {
                    edited = OnLineEx(shape, point, eventAction, dx, dy, boundingBox);
                }
            }
            return edited;
        }

        /// <summary>
        /// Resizes by scale factors measured from _centerPoint, the anchor point, and returns true
        /// only if a scale was applied. Each factor is the distance from the anchor to the dragged
        /// point divided by the box size: with width 100 and the anchor at x 0, dragging to x 150
        /// gives changeW 1.5. A factor of 1 leaves that axis unchanged.
        /// </summary>
        private bool OnSizeEditBoundingBox(IxtadorShape shape, IxtadorPoint point, EventAction eventAction, float dx, float dy, IxtadorRectangle boundingBox)
        {
            bool edited = false;
            float changeW = 1f;
            float changeH = 1f;
            float xChange = ValueUtil.Abs(_centerPoint.X - dx);
            float yChange = ValueUtil.Abs(_centerPoint.Y - dy);
            // Both distances must be non-zero. A drag that ends level with the anchor on either
            // axis leaves the shape unchanged and returns false.
            if (xChange > 0 && yChange > 0)
            {
                // A box with no height can only be scaled horizontally. EditBoundingBox has
                // already rejected a box that is zero in both directions.
                if (boundingBox.Height == 0f)
                {
                    if (xChange != 0f)
                    {
                        changeW = xChange / boundingBox.Width;
                        edited = true;
                    }
                }
                else
                {
                    if (boundingBox.Width == 0f)
                    {
                        if (yChange != 0f)
                        {
                            changeH = yChange / boundingBox.Height;
                            edited = true;
                        }
                    }
                    else
                    {
                        // Proportional mode, used for the barcode types picked out in Initialize.
                        // The axis with the larger relative stretch wins and the other axis
                        // follows it. Example: a 100x50 box dragged to xChange 150 and yChange 60
                        // gives 150/60 = 2.5, which is more than 100/50 = 2. So yChange becomes
                        // 50*150/100 = 75, and both factors are 1.5.
                        if (_isLinear)
                        {
                            if (xChange > 0 && yChange > 0)
                            {
                                edited = true;
                                if ((xChange / yChange) > (boundingBox.Width / boundingBox.Height))
                                {
                                    yChange = boundingBox.Height * xChange / boundingBox.Width;
                                }
                                else
                                {
                                    xChange = boundingBox.Width * yChange / boundingBox.Height;
                                }
                                changeW = xChange / boundingBox.Width;
                                changeH = yChange / boundingBox.Height;
                                // With a centered anchor, the drag distance covers only half the
                                // box, so the factor is doubled. Example: width 100, dragged 75
                                // from the center, gives 0.75*2 = 1.5.
                                if (_editingShape.ShapeRefPosition == ReferencePositionStyle.MiddleCenter)
                                {
                                    changeW *= 2f;
                                    changeH *= 2f;
                                }
                            }
                        }
                        else
                        {
                            // Free resize. The steps below adjust the raw factors for the anchor
                            // position and for which handle is being dragged.
                            if (xChange > 0 || yChange > 0)
                            {
                                edited = true;
                                changeW = xChange / boundingBox.Width;
                                changeH = yChange / boundingBox.Height;
                                // Dragging past the anchor to the opposite side gives a negative
                                // factor, which mirrors the shape on that axis. A side handle
                                // moves only one axis, so the other factor is reset to 1.
                                if (_editingShape.ShapeRefPosition == ReferencePositionStyle.TopLeft)
                                {
                                    if (dx < _centerPoint.X)
                                    {
                                        changeW = -changeW;
                                    }
                                    if (dy < _centerPoint.Y)
                                    {
                                        changeH = -changeH;
                                    }
                                    if (eventAction == EventAction.MiddleRightPointDrag)
                                    {
                                        changeH = 1f;
                                    }
                                    else if (eventAction == EventAction.BottomMiddlePointDrag)
                                    {
                                        changeW = 1f;
                                    }
                                }
                                else if (_editingShape.ShapeRefPosition == ReferencePositionStyle.BottomRight)
                                {
                                    if (dx > _centerPoint.X)
                                    {
                                        changeW = -changeW;
                                    }
                                    if (dy > _centerPoint.Y)
                                    {
                                        changeH = -changeH;
                                    }
                                    if (eventAction == EventAction.MiddleLeftPointDrag)
                                    {
                                        changeH = 1f;
                                    }
                                    else if (eventAction == EventAction.TopMiddlePointDrag)
                                    {
                                        changeW = 1f;
                                    }
                                }
                                else if (_editingShape.ShapeRefPosition == ReferencePositionStyle.TopRight)
                                {
                                    if (dx > _centerPoint.X)
                                    {
                                        changeW = -changeW;
                                    }
                                    if (dy < _centerPoint.Y)
                                    {
                                        changeH = -changeH;
                                    }
                                    if (eventAction == EventAction.MiddleLeftPointDrag)
                                    {
                                        changeH = 1f;
                                    }
                                    else if (eventAction == EventAction.BottomMiddlePointDrag)
                                    {
                                        changeW = 1f;
                                    }
                                }
                                else if (_editingShape.ShapeRefPosition == ReferencePositionStyle.BottomLeft)
                                {
                                    if (dx < _centerPoint.X)
                                    {
                                        changeW = -changeW;
                                    }
                                    if (dy > _centerPoint.Y)
                                    {
                                        changeH = -changeH;
                                    }
                                    if (eventAction == EventAction.MiddleRightPointDrag)
                                    {
                                        changeH = 1f;
                                    }
                                    else if (eventAction == EventAction.TopMiddlePointDrag)
                                    {
                                        changeW = 1f;
                                    }
                                }
                                else if (_editingShape.ShapeRefPosition == ReferencePositionStyle.MiddleLeft)
                                {
                                    if (dx < _centerPoint.X)
                                    {
                                        changeW = -changeW;
                                    }
                                    if (eventAction == EventAction.MiddleRightPointDrag)
                                    {
                                        changeH = 1f;
                                    }
                                    else if (eventAction == EventAction.BottomRightPointDrag || eventAction == EventAction.TopRightPointDrag)
                                    {
                                        changeH = changeH * 2f;
                                    }
                                    else if (eventAction == EventAction.TopMiddlePointDrag || eventAction == EventAction.BottomMiddlePointDrag)
                                    {
                                        changeW = 1f;
                                        changeH = changeH * 2f;
                                    }
                                }
                                else if (_editingShape.ShapeRefPosition == ReferencePositionStyle.MiddleRight)
                                {
                                    if (dx > _centerPoint.X)
                                    {
                                        changeW = -changeW;
                                    }
                                    if (eventAction == EventAction.MiddleLeftPointDrag)
                                    {
                                        changeH = 1f;
                                    }
                                    else if (eventAction == EventAction.BottomLeftPointDrag || eventAction == EventAction.TopLeftPointDrag)
                                    {
                                        changeH = changeH * 2f;
                                    }
                                    else if (eventAction == EventAction.TopMiddlePointDrag || eventAction == EventAction.BottomMiddlePointDrag)
                                    {
                                        changeW = 1f;
                                        changeH = changeH * 2f;
                                    }
                                }
                                else if (_editingShape.ShapeRefPosition == ReferencePositionStyle.TopMiddle)
                                {
                                    if (dy < _centerPoint.Y)
                                    {
                                        changeH = -changeH;
                                    }
                                    if (eventAction == EventAction.BottomMiddlePointDrag)
                                    {
                                        changeW = 1f;
                                    }
                                    else if (eventAction == EventAction.BottomLeftPointDrag || eventAction == EventAction.BottomRightPointDrag)
                                    {
                                        changeW = changeW * 2f;
                                    }
                                    else if (eventAction == EventAction.MiddleLeftPointDrag || eventAction == EventAction.MiddleRightPointDrag)
                                    {
                                        changeH = 1f;
                                        changeW = changeW * 2f;
                                    }
                                }
                                else if (_editingShape.ShapeRefPosition == ReferencePositionStyle.BottomMiddle)
                                {
                                    if (dy > _centerPoint.Y)
                                    {
                                        changeH = -changeH;
                                    }
                                    if (eventAction == EventAction.TopMiddlePointDrag)
                                    {
                                        changeW = 1f;
                                    }
                                    else if (eventAction == EventAction.TopLeftPointDrag || eventAction == EventAction.TopRightPointDrag)
                                    {
                                        changeW = changeW * 2f;
                                    }
                                    else if (eventAction == EventAction.MiddleLeftPointDrag || eventAction == EventAction.MiddleRightPointDrag)
                                    {
                                        changeH = 1f;
                                        changeW = changeW * 2f;
                                    }
                                }
                                else if (_editingShape.ShapeRefPosition == ReferencePositionStyle.MiddleCenter)
                                {
                                    if (eventAction == EventAction.TopMiddlePointDrag || eventAction == EventAction.BottomMiddlePointDrag)
                                    {
                                        changeW = 1f;
                                        changeH = changeH * 2f;
                                    }
                                    else if (eventAction == EventAction.MiddleLeftPointDrag || eventAction == EventAction.MiddleRightPointDrag)
                                    {
                                        changeH = 1f;
                                        changeW = changeW * 2f;
                                    }
                                    else
                                    {
                                        changeW = changeW * 2f;
                                        changeH = changeH * 2f;
                                    }
                                }
                            }
                        }
                    }
                }
                if (edited)
                {
                    // The scaling is applied about the anchor point and relative to the box
                    // captured before the drag, not the current box.
                    ShapeManipulate.SizeScale(shape, changeW, changeH, boundingBox, point);
                }
            }
            return edited;
        }

        /// <summary>
        /// Lines that are flat in one direction cannot be scaled by box ratios, because one
        /// dimension is zero. For these, the endpoints are moved directly. Any other line is
        /// handled by box scaling.
        /// </summary>
        private bool OnLineEx(IxtadorShape shape, IxtadorPoint point, EventAction eventAction, float dx, float dy, IxtadorRectangle boundingBox)
        {
            bool edited = false;
            // Tolerance for treating a box dimension as zero, so that lines which are almost
            // horizontal or almost vertical take the endpoint path.
            float e = 1e-05f;
            if (boundingBox.Height <= e || boundingBox.Width <= e)
            {
                float azx = boundingBox.TopLeftPoint.X;
                float azy = boundingBox.TopLeftPoint.Y;
                float bottomRightX = boundingBox.BottomRightPoint.X;
                float bottomRightY = boundingBox.BottomRightPoint.Y;
                // Offset of the drag point from the middle of the box. Middle anchors mirror it to
                // keep the line centered.
                float offsetX = dx - ((boundingBox.TopLeftPoint.X + boundingBox.BottomRightPoint.X) / 2f);
                float offsetY = dy - ((boundingBox.TopLeftPoint.Y + boundingBox.BottomRightPoint.Y) / 2f);
                IxtadorLine l = (IxtadorLine)shape;
                if (boundingBox.Height <= e)
                {
                    // Anchor on the left. The endpoint with the larger X lies away from the
                    // anchor, so that is the endpoint that moves. A left or right middle handle
                    // keeps the endpoint's Y. A top or bottom middle handle keeps its X.
                    if (shape.ShapeRefPosition == ReferencePositionStyle.TopLeft || shape.ShapeRefPosition == ReferencePositionStyle.MiddleLeft || shape.ShapeRefPosition == ReferencePositionStyle.BottomLeft)
                    {
                        edited = true;
                        if (l.P1.X < l.P2.X)
                        {
                            if (eventAction != EventAction.MiddleLeftPointDrag && eventAction != EventAction.MiddleRightPointDrag)
                            {
                                l.P2.Y = dy;
                            }
                            if (eventAction != EventAction.TopMiddlePointDrag && eventAction != EventAction.BottomMiddlePointDrag)
                            {
                                l.P2.X = dx;
                            }
                        }
                        else
                        {
                            if (eventAction != EventAction.MiddleLeftPointDrag && eventAction != EventAction.MiddleRightPointDrag)
                            {
                                l.P1.Y = dy;
                            }
                            if (eventAction != EventAction.TopMiddlePointDrag && eventAction != EventAction.BottomMiddlePointDrag)
                            {
                                l.P1.X = dx;
                            }
                        }
                    }
                    else if (shape.ShapeRefPosition == ReferencePositionStyle.TopRight || shape.ShapeRefPosition == ReferencePositionStyle.MiddleRight || shape.ShapeRefPosition == ReferencePositionStyle.BottomRight)
                    {
                        edited = true;
                        if (l.P1.X < l.P2.X)
                        {
                            if (eventAction != EventAction.MiddleLeftPointDrag && eventAction != EventAction.MiddleRightPointDrag)
                            {
                                l.P1.Y = dy;
                            }
                            if (eventAction != EventAction.TopMiddlePointDrag && eventAction != EventAction.BottomMiddlePointDrag)
                            {
                                l.P1.X = dx;
                            }
                        }
                        else
                        {
                            if (eventAction != EventAction.MiddleLeftPointDrag && eventAction != EventAction.MiddleRightPointDrag)
                            {
                                l.P2.Y = dy;
                            }
                            if (eventAction != EventAction.TopMiddlePointDrag && eventAction != EventAction.BottomMiddlePointDrag)
                            {
                                l.P2.X = dx;
                            }
                        }
                    }
                    else if (shape.ShapeRefPosition == ReferencePositionStyle.TopMiddle || shape.ShapeRefPosition == ReferencePositionStyle.MiddleCenter || shape.ShapeRefPosition == ReferencePositionStyle.BottomMiddle)
                    {
                        edited = true;
                        bottomRightX = dx;
                        azx = (boundingBox.TopLeftPoint.X + boundingBox.BottomRightPoint.X) / 2f - offsetX;
                        bottomRightY = dy;
                        azy = (boundingBox.TopLeftPoint.Y + boundingBox.BottomRightPoint.Y) / 2f - offsetY;
                        l.P1.X = azx;
                        l.P1.Y = azy;
                        l.P2.X = bottomRightX;
                        l.P2.Y = bottomRightY;
                    }
                }
                else if (boundingBox.Width <= e)
                {
                    // Vertical line: the same rules as above, applied on the Y axis. A top anchor
                    // moves the endpoint with the larger Y.
                    if (shape.ShapeRefPosition == ReferencePositionStyle.TopLeft || shape.ShapeRefPosition == ReferencePositionStyle.TopMiddle || shape.ShapeRefPosition == ReferencePositionStyle.TopRight)
                    {
                        edited = true;
                        if (l.P1.Y < l.P2.Y)
                        {
                            if (eventAction != EventAction.MiddleLeftPointDrag && eventAction != EventAction.MiddleRightPointDrag)
                            {
                                l.P2.Y = dy;
                            }
                            if (eventAction != EventAction.TopMiddlePointDrag && eventAction != EventAction.BottomMiddlePointDrag)
                            {
                                l.P2.X = dx;
                            }
                        }
                        else
                        {
                            if (eventAction != EventAction.MiddleLeftPointDrag && eventAction != EventAction.MiddleRightPointDrag)
                            {
                                l.P1.Y = dy;
                            }
                            if (eventAction != EventAction.TopMiddlePointDrag && eventAction != EventAction.BottomMiddlePointDrag)
                            {
                                l.P1.X = dx;
                            }
                        }
                    }
                    else if (shape.ShapeRefPosition == ReferencePositionStyle.BottomLeft || shape.ShapeRefPosition == ReferencePositionStyle.BottomMiddle || shape.ShapeRefPosition == ReferencePositionStyle.BottomRight)
                    {
                        edited = true;
                        if (l.P1.Y < l.P2.Y)
                        {
                            if (eventAction != EventAction.MiddleLeftPointDrag && eventAction != EventAction.MiddleRightPointDrag)
                            {
                                l.P1.Y = dy;
                            }
                            if (eventAction != EventAction.TopMiddlePointDrag && eventAction != EventAction.BottomMiddlePointDrag)
                            {
                                l.P1.X = dx;
                            }
                        }
                        else
                        {
                            if (eventAction != EventAction.MiddleLeftPointDrag && eventAction != EventAction.MiddleRightPointDrag)
                            {
                                l.P2.Y = dy;
                            }
                            if (eventAction != EventAction.TopMiddlePointDrag && eventAction != EventAction.BottomMiddlePointDrag)
                            {
                                l.P2.X = dx;
                            }
                        }
                    }
                    else if (shape.ShapeRefPosition == ReferencePositionStyle.MiddleLeft || shape.ShapeRefPosition == ReferencePositionStyle.MiddleCenter || shape.ShapeRefPosition == ReferencePositionStyle.MiddleRight)
                    {
                        edited = true;
                        bottomRightX = dx;
                        azx = (boundingBox.TopLeftPoint.X + boundingBox.BottomRightPoint.X) / 2f - offsetX;
                        bottomRightY = dy;
                        azy = (boundingBox.TopLeftPoint.Y + boundingBox.BottomRightPoint.Y) / 2f - offsetY;
                        l.P1.X = azx;
                        l.P1.Y = azy;
                        l.P2.X = bottomRightX;
                        l.P2.Y = bottomRightY;
                    }
                }
            }
            else
            {
                edited = OnSizeEditBoundingBox(shape, point, eventAction, dx, dy, boundingBox);
            }
            return edited;
        }

        /// <summary>
        /// Live preview: the edit is run on a clone, so the real shape stays untouched until the
        /// point is confirmed. Only the box of the clone is kept for drawing.
        /// </summary>
        private void UpdateEditingShape()
        {
            _startingShape = IxtadorShapeUtil.Clone(_editingShape);
            if (_shapeBoundaryBox != null && _eventAction != EventAction.None)
            {
                EditBoundingBox(_startingShape, _centerPoint, _eventAction, _pointGettingAction.Point.X, _pointGettingAction.Point.Y, _shapeBoundaryBox);
                IxtadorRectangle changedShapeRectangle = IxtadorRectangle.Create();
                if (IxtadorShapeManipulate.GetBoundaryBox(_startingShape, changedShapeRectangle))
                {
                    IxtadorRectangle.Set(_changedShapeBoundaryBox, changedShapeRectangle);
                }
            }
        }

        /// <summary>
        /// Move preview: a clone of the baseline, shifted by the total mouse travel.
        /// </summary>
        private void DrawEditingHotspots(IShapeDraw graphics)
        {
            float dxTotal = _mouseLocation.X - _mouseDownLocation.X;
            float dyTotal = _mouseLocation.Y - _mouseDownLocation.Y;
            IxtadorShape drawingShape = IxtadorShapeUtil.Clone(_startingShape);
            ShapeManipulate.Move(drawingShape, dxTotal, dyTotal);
            graphics.DrawShape(drawingShape);
        }

        private void OnActionCompleted(ActionResultEventArgs args)
        {
            RaiseActionCompleted(args);
        }

        /// <summary>
        /// Keyboard or nudge editing of the selected handle: its current position plus the delta
        /// becomes the drag target. Only the first selected hotspot is used. An undo command is
        /// added only when a list is passed in.
        /// </summary>
        private void MoveSelectedHotspots(IxtadorShape shape, float dx, float dy, IList<ICommand> undoCommands)
        {
            if (HasEditingShape(_editingShape))
            {
                if (ShapeRotatableExUtil.SelectedHotspotCount(this) > 0)
                {
                    float x = 0f;
                    float y = 0f;
                    EventAction hotspot = (EventAction)ShapeRotatableExUtil.SelectedHotspotType(this, 0);
                    if (MultipleSelectedHotspot(shape, hotspot, ref x, ref y))
                    {
                        x += dx;
                        y += dy;
                        IxtadorShape undoShape = IxtadorShapeUtil.Clone(shape);
                        if (EditBoundingBox(shape, _centerPoint, hotspot, x, y, _shapeBoundaryBox) && undoCommands != null)
                        {
                            ICommand shapeEditedCommand = new ShapeEditedCommand(this, undoShape, shape);
                            CommandCompoundUtil.Add(undoCommands, shapeEditedCommand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Converts a hotspot type into its point on the shape's current box. Returns false for any
        /// value that is not one of the eight handle drags.
        /// </summary>
        private bool MultipleSelectedHotspot(IxtadorShape shape, EventAction hotspot, ref float x, ref float y)
        {
            bool found = false;
            x = 0f;
            y = 0f;
            IxtadorRectangle boundaryBox = IxtadorRectangle.Create();
            if (IxtadorShapeManipulate.GetBoundaryBox(shape, boundaryBox))
            {
                float left = boundaryBox.TopLeftPoint.X;
                float top = boundaryBox.TopLeftPoint.Y;
                float right = boundaryBox.BottomRightPoint.X;
                float bottom = boundaryBox.BottomRightPoint.Y;
                switch (hotspot)
                {
                    case EventAction.TopLeftPointDrag:
                        x = left;
                        y = top;
                        found = true;
                        break;
                    case EventAction.BottomLeftPointDrag:
                        x = left;
                        y = bottom;
                        found = true;
                        break;
                    case EventAction.BottomRightPointDrag:
                        x = right;
                        y = bottom;
                        found = true;
                        break;
                    case EventAction.TopRightPointDrag:
                        x = right;
                        y = top;
                        found = true;
                        break;
                    case EventAction.BottomMiddlePointDrag:
                        x = (left + right) / 2f;
                        y = bottom;
                        found = true;
                        break;
                    case EventAction.MiddleLeftPointDrag:
                        x = left;
                        y = (top + bottom) / 2f;
                        found = true;
                        break;
                    case EventAction.MiddleRightPointDrag:
                        x = right;
                        y = (top + bottom) / 2f;
                        found = true;
                        break;
                    case EventAction.TopMiddlePointDrag:
                        x = (left + right) / 2f;
                        y = top;
                        found = true;
                        break;
                }
            }
            return found;
        }

        ///<inheritdoc />
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (HasEditingShape(this.mapView))
            {
                _editContextMenu = ContextMenuItemUtil.Create(DORDALIA.Localization.LocalizationUtil.LocalizeApp(36190), DORDALIA.Localization.LocalizationUtil.LocalizeApp(36237), OnEditContextMenuClicked);
                ContextMenuItemUtil.Add(menus, _editContextMenu);
            }
        }

        ///<inheritdoc />
        public override void Draw(IShapeDraw graphics)
        {
            // Idle shows the handles. Moving shows the shifted clone, and rotating shows the drag
            // guide. During a handle drag, the preview clone and its new box are shown, except
            // that images are drawn only as their box.
            if (_eventAction == EventAction.None)
            {
                graphics.Color = (LineStrokeColor);
                DrawBoundaryBoxHotspots(graphics, _editingShape);
                DrawMouseDragReason(graphics, false);
            }
            else if (_eventAction == EventAction.ShapeMoving)
            {
                graphics.Color = (LineStrokeColor);
                DrawEditingHotspots(graphics);
            }
            else if (_eventAction == EventAction.ShapeRotating)
            {
                DrawMouseDragReason(graphics, true);
            }
            else if ((_eventAction != EventAction.None) && (_eventAction != EventAction.ShapeEdited) && (_startingShape != null && _changedShapeBoundaryBox != null))
            {
                graphics.Color = (LineStrokeColor);
                if (_startingShape.ShapeType != IxtadorShapeType.Image)
                {
                    graphics.DrawShape(_startingShape);
                }
                graphics.Color = (ShapeBoundaryBoxColor);
                graphics.BeginDottedLine();
                graphics.DrawRectangle(_changedShapeBoundaryBox);
                graphics.EndDottedLine();
            }
        }

        ///<inheritdoc />
        public override void Initialize(IActionReceiver actReceiver)
        {
            this.actionReceiver = actReceiver;
            IList<IxtadorShape> editingShapes = EditingShapes(this.mapView);
            if (_editingShape == null)
            {
                if (editingShapes.Count > 0)
                {
                    EditingShape = editingShapes[0];
                }
            }
            if (_editingShape != null)
            {
                // These barcode types switch on proportional resizing and hide the edge-middle
                // handles.
                if (_editingShape.ShapeType == IxtadorShapeType.Barcode)
                {
                    IxtadorBarcode barcodeShape = (IxtadorBarcode)_editingShape;
                    if (BarcodeProperty.GetBarcodeType(BarcodeAttribute.GetBarcodeProperty(barcodeShape)) == BarcodeType.QRCodeME || (BarcodeProperty.GetBarcodeType(BarcodeAttribute.GetBarcodeProperty(barcodeShape)) == BarcodeType.QRCodeMN || BarcodeProperty.GetBarcodeType(BarcodeAttribute.GetBarcodeProperty(barcodeShape)) == BarcodeType.QRCodeMO))
                    {
                        _isLinear = true;
                    }
                }
            }
            else
            {
                RefreshView(InvalidateViewLevels.ActionLayers);
                OnActionCompleted(CreateActionResultEventArgs(true, false));
            }
        }

        ///<inheritdoc />
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new System.ArgumentNullException(DORDALIA.Localization.LocalizationUtil.LocalizeApp(27359));
            }
            // Escape cancels any pending point pick, but not a finished edit, move or rotation,
            // and ends the action.
            if (keyEventArgs.KeyCode == SystemForms.Keys.Escape)
            {
                if (_eventAction != EventAction.None && _eventAction != EventAction.ShapeEdited && _eventAction != EventAction.ShapeMoving && _eventAction !=
                EventAction.ShapeRotating)
                {
                    EditingCanceled(_pointGettingAction);
                }
                _eventAction = EventAction.None;
                OnActionCompleted(CreateActionResultEventArgs(true, false));
                RefreshView(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Consumed = true;
            }
        }

        ///<inheritdoc />
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        ///<inheritdoc />
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // Left button only. A click on a rotation hotspot sets the rotating state, then
            // handles are checked, then the shape body.
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException(DORDALIA.Localization.LocalizationUtil.LocalizeApp(14097));
            }
            if (HasEditingShape(_editingShape))
            {
                if (mouseEventArgs.Button == SystemForms.MouseButtons.Left)
                {
                    if (_eventAction == EventAction.None)
                    {
                        if (ShapeHotspots(this, mouseEventArgs))
                        {
                            _eventAction = EventAction.ShapeRotating;
                            mouseEventArgs.Consumed = true;
                        }
                        if (OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            OnMouseSizeDrag(mouseEventArgs);
                        }
                        else if (OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            // A double-click on the shape leaves this action and opens text
                            // editing.
                            if (mouseEventArgs.ClickCount == 2)
                            {
                                if (_eventAction != EventAction.None && _eventAction != EventAction.ShapeEdited && _eventAction != EventAction.ShapeMoving && _eventAction !=
                                EventAction.ShapeRotating)
                                {
                                    EditingCanceled(_pointGettingAction);
                                }
                                mouseEventArgs.Consumed = true;
                                _eventAction = EventAction.None;
                                TextDetecter.EditText(this.mapView);
                            }
                            else if ((SystemForms.Control.ModifierKeys & SystemForms.Keys.Shift) == 0)
                            {
                                _eventAction = EventAction.ShapeMoving;
                                _mouseDownLocation = IxtadorPoint.Create(mouseEventArgs.X, mouseEventArgs.Y);
                                _mouseLocation = IxtadorPoint.Create(mouseEventArgs.X, mouseEventArgs.Y);
                                mouseEventArgs.Consumed = true;
                                RefreshView(InvalidateViewLevels.ShapeLayers);
                            }
                        }
                    }
                    else if (_eventAction == EventAction.ShapeEdited)
                    {
                        _eventAction = EventAction.None;
                        mouseEventArgs.Consumed = true;
                    }
                    // In continuous mode, every left click is consumed so it does not reach other
                    // handlers.
                    if (_supportContinuousOperation)
                    {
                        mouseEventArgs.Consumed = true;
                    }
                }
            }
        }

        ///<inheritdoc />
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException(DORDALIA.Localization.LocalizationUtil.LocalizeApp(14097));
            }
            // While moving, only the mouse position is tracked. The shape itself is moved once, on
            // mouse-up.
            if (_eventAction == EventAction.ShapeMoving)
            {
                IxtadorPoint.Set(_mouseLocation, mouseEventArgs.X, mouseEventArgs.Y);
            }
            else if (_eventAction != EventAction.None && _eventAction != EventAction.ShapeEdited && _eventAction != EventAction.ShapeMoving && _eventAction !=
            EventAction.ShapeRotating)
            {
                UpdateEditingShape();
                RefreshView(InvalidateViewLevels.ActionLayers);
            }
            // The move cursor shows over the shape body, but not over its handles, and during a
            // move.
            if ((HasEditingShape(this.mapView) && (OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))) || _eventAction == EventAction.ShapeMoving)
            {
                ActionCompoundUtil.SetCanvasCursor(this.mapView, CursorUtil.Create(CanvasCursorType.Moving));
            }
            else
            {
                ActionCompoundUtil.SetCanvasCursor(this.mapView, CursorUtil.Create(CanvasCursorType.Selecting));
            }
            RefreshView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Consumed = true;
        }

        ///<inheritdoc />
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException(DORDALIA.Localization.LocalizationUtil.LocalizeApp(14097));
            }
            // The move distance is measured from the mouse-down point and recorded as one undoable
            // edit.
            if (_eventAction == EventAction.ShapeMoving)
            {
                float dx = mouseEventArgs.X - _mouseDownLocation.X;
                float dy = mouseEventArgs.Y - _mouseDownLocation.Y;
                IxtadorShape undoShape = IxtadorShapeUtil.Clone(_editingShape);
                ActionToken token = ActionManager.CreateActionToken(this.mapView, this.undoManager, DORDALIA.Localization.LocalizationUtil.LocalizeApp(36147));
                ShapeManipulate.Move(_editingShape, dx, dy);
                PreprocessUndoRedoShape(_editingShape);
                ICommand shapeMovedCommand = new ShapeEditedCommand(this, undoShape, _editingShape);
                CommandCompoundUtil.Add(token, shapeMovedCommand);
                ActionCompoundUtil.AddCompletedAction(this.mapView, token);
                _eventAction = EventAction.None;
                Settle();
                RefreshView(InvalidateViewLevels.ShapeLayers);
            }
            mouseEventArgs.Consumed = true;
        }

        ///<inheritdoc />
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            /* ignored */
        }

        ///<inheritdoc />
        public override void Terminate()
        {
            // A pending point pick is cancelled before the action ends. Moves and rotations have
            // nothing pending to cancel.
            if (_eventAction != EventAction.None && _eventAction != EventAction.ShapeEdited)
            {
                if (_eventAction != EventAction.ShapeMoving && _eventAction != EventAction.ShapeRotating)
                {
                    EditingCanceled(_pointGettingAction);
                }
            }
            OnActionCompleted(CreateActionResultEventArgs(true, false));
            RefreshView(InvalidateViewLevels.ActionLayers);
        }

        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            MoveSelectedHotspots(_editingShape, dx, dy, undoCommands);
        }

        public override void MoveSelectedHotspots(float dx, float dy)
        {
            IList<ICommand> undoCommands = null;
            MoveSelectedHotspots(_editingShape, dx, dy, undoCommands);
        }

        /// <summary>
        /// The integer hotspot types equal the EventAction values: 1 TopLeft, 2 BottomLeft, 3
        /// BottomRight, 4 TopRight, 5 BottomMiddle, 6 MiddleLeft, 7 MiddleRight, 8 TopMiddle.
        /// MultipleSelectedHotspot casts them back, so they must stay in step with the enum.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool handled = false;
            if (HasEditingShape(_editingShape))
            {
                IxtadorRectangle shapeBounds = IxtadorRectangle.Create();
                bool sBounds = IxtadorShapeManipulate.GetBoundaryBox(_editingShape, shapeBounds);
                if (sBounds)
                {
                    float left = shapeBounds.TopLeftPoint.X;
                    float top = shapeBounds.TopLeftPoint.Y;
                    float right = shapeBounds.BottomRightPoint.X;
                    float bottom = shapeBounds.BottomRightPoint.Y;
                    float centerX = (left + right) / 2f;
                    float centerY = (top + bottom) / 2f;
                    // This loop runs once, so that break can skip the remaining corner tests. The
                    // edge-middle tests do not break, so a single click can toggle more than one
                    // hotspot.
                    do
                    {
                        if (!_isLinear)
                        {
                            if (IsPointHotspot(this, x, y, centerX, top))
                            {
                                ToggleHotspotsSelection(this, 8);
                                handled = true;
                            }
                            if (IsPointHotspot(this, x, y, right, centerY))
                            {
                                ToggleHotspotsSelection(this, 7);
                                handled = true;
                            }
                            if (IsPointHotspot(this, x, y, centerX, bottom))
                            {
                                ToggleHotspotsSelection(this, 5);
                                handled = true;
                            }
                            if (IsPointHotspot(this, x, y, left, centerY))
                            {
                                ToggleHotspotsSelection(this, 6);
                                handled = true;
                            }
                        }
                        if (IsPointHotspot(this, x, y, left, top))
                        {
                            ToggleHotspotsSelection(this, 1);
                            handled = true;
                            break;
                        }
                        if (IsPointHotspot(this, x, y, right, top))
                        {
                            ToggleHotspotsSelection(this, 4);
                            handled = true;
                            break;
                        }
                        if (IsPointHotspot(this, x, y, right, bottom))
                        {
                            ToggleHotspotsSelection(this, 3);
                            handled = true;
                            break;
                        }
                        if (IsPointHotspot(this, x, y, left, bottom))
                        {
                            ToggleHotspotsSelection(this, 2);
                            handled = true;
                            break;
                        }
                    }
                    while (false);
                    // At most one hotspot stays selected; any extra entries are removed from the
                    // end.
                    while (ShapeRotatableExUtil.CountSelectedHotspots(this) > 1)
                    {
                        ShapeRotatableExUtil.RemoveSelectedHotspotAt(this, ShapeRotatableExUtil.SelectedHotspotCount(this) - 1);
                    }
                }
            }
            return handled;
        }

        /// <summary>
        /// With nothing selected, the first handle under the mouse is selected, with edge middles
        /// tested before corners. With one already selected, the method reports handled only when
        /// the click lands on that same handle.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException(DORDALIA.Localization.LocalizationUtil.LocalizeApp(14097));
            }
            bool handled = false;
            if (HasEditingShape(_editingShape))
            {
                IxtadorRectangle shapeBounds = IxtadorRectangle.Create();
                bool sBounds = IxtadorShapeManipulate.GetBoundaryBox(_editingShape, shapeBounds);
                float mouseX = mouseEventArgs.X;
                float mouseY = mouseEventArgs.Y;
                if (sBounds)
                {
                    float left = shapeBounds.TopLeftPoint.X;
                    float top = shapeBounds.TopLeftPoint.Y;
                    float right = shapeBounds.BottomRightPoint.X;
                    float bottom = shapeBounds.BottomRightPoint.Y;
                    float centerX = (left + right) / 2f;
                    float centerY = (top + bottom) / 2f;
                    if (ShapeRotatableExUtil.SelectedHotspotCount(this) == 0)
                    {
                        if (!_isLinear)
                        {
                            if (IsPointHotspot(this, mouseX, mouseY, centerX, top))
                            {
                                ShapeRotatableExUtil.AddSelectedHotspotType(this, 8);
                                handled = true;
                            }
                            else if (IsPointHotspot(this, mouseX, mouseY, right, centerY))
                            {
                                ShapeRotatableExUtil.AddSelectedHotspotType(this, 7);
                                handled = true;
                            }
                            else if (IsPointHotspot(this, mouseX, mouseY, centerX, bottom))
                            {
                                ShapeRotatableExUtil.AddSelectedHotspotType(this, 5);
                                handled = true;
                            }
                            else if (IsPointHotspot(this, mouseX, mouseY, left, centerY))
                            {
                                ShapeRotatableExUtil.AddSelectedHotspotType(this, 6);
                                handled = true;
                            }
                        }
                        if (!handled)
                        {
                            if (IsPointHotspot(this, mouseX, mouseY, left, top))
                            {
                                ShapeRotatableExUtil.AddSelectedHotspotType(this, 1);
                                handled = true;
                            }
                            else if (IsPointHotspot(this, mouseX, mouseY, right, top))
                            {
                                ShapeRotatableExUtil.AddSelectedHotspotType(this, 4);
                                handled = true;
                            }
                            else if (IsPointHotspot(this, mouseX, mouseY, right, bottom))
                            {
                                ShapeRotatableExUtil.AddSelectedHotspotType(this, 3);
                                handled = true;
                            }
                            else if (IsPointHotspot(this, mouseX, mouseY, left, bottom))
                            {
                                ShapeRotatableExUtil.AddSelectedHotspotType(this, 2);
                                handled = true;
                            }
                        }
                        while (ShapeRotatableExUtil.CountSelectedHotspots(this) > 1)
                        {
                            ShapeRotatableExUtil.RemoveSelectedHotspotAt(this, ShapeRotatableExUtil.SelectedHotspotCount(this) - 1);
                        }
                    }
                    else if (ShapeRotatableExUtil.SelectedHotspotCount(this) == 1)
                    {
                        if (!_isLinear)
                        {
                            if (IsPointHotspot(this, mouseX, mouseY, centerX, top))
                            {
                                if (ShapeRotatableExUtil.SelectedHotspotType(this, 0) == 8)
                                {
                                    handled = true;
                                }
                            }
                            if (IsPointHotspot(this, mouseX, mouseY, right, centerY))
                            {
                                if (ShapeRotatableExUtil.SelectedHotspotType(this, 0) == 7)
                                {
                                    handled = true;
                                }
                            }
                            if (IsPointHotspot(this, mouseX, mouseY, centerX, bottom))
                            {
                                if (ShapeRotatableExUtil.SelectedHotspotType(this, 0) == 5)
                                {
                                    handled = true;
                                }
                            }
                            if (IsPointHotspot(this, mouseX, mouseY, left, centerY))
                            {
                                if (ShapeRotatableExUtil.SelectedHotspotType(this, 0) == 6)
                                {
                                    handled = true;
                                }
                            }
                        }
                        if (IsPointHotspot(this, mouseX, mouseY, left, top))
                        {
                            if (ShapeRotatableExUtil.SelectedHotspotType(this, 0) == 1)
                            {
                                handled = true;
                            }
                        }
                        if (IsPointHotspot(this, mouseX, mouseY, right, top))
                        {
                            if (ShapeRotatableExUtil.SelectedHotspotType(this, 0) == 4)
                            {
                                handled = true;
                            }
                        }
                        if (IsPointHotspot(this, mouseX, mouseY, right, bottom))
                        {
                            if (ShapeRotatableExUtil.SelectedHotspotType(this, 0) == 3)
                            {
                                handled = true;
                            }
                        }
                        if (IsPointHotspot(this, mouseX, mouseY, left, bottom))
                        {
                            if (ShapeRotatableExUtil.SelectedHotspotType(this, 0) == 2)
                            {
                                handled = true;
                            }
                        }
                    }
                }
            }
            return handled;
        }

        /// <summary>
        /// Preview for handle nudging: edits a clone and records no undo. The bounding box is still
        /// drawn around the unchanged shape.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            IList<ICommand> undoCommands = null;
            IxtadorShape movingShape = IxtadorShapeUtil.Clone(_editingShape);
            MoveSelectedHotspots(movingShape, dx, dy, undoCommands);
            graphics.Color = (LineStrokeColor);
            graphics.DrawShape(movingShape);
            DrawBoundaryBoxHotspots(graphics, _editingShape);
        }

        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            if (ShapeRotatableExUtil.SelectedHotspotCount(this) > 0)
            {
                int selectedHotspotColor = SelectedHotspotColor;
                float lineThickness = LineWidthByClientPointSize(SharedStrokeColorPointSize);
                float x = 0;
                float y = 0;
                EventAction hotspot = (EventAction)ShapeRotatableExUtil.SelectedHotspotType(this, 0);
                if (MultipleSelectedHotspot(_editingShape, hotspot, ref x, ref y))
                {
                    graphics.DrawHotspot(x, y, lineThickness, selectedHotspotColor);
                }
            }
        }

        ///<inheritdoc />
        public override bool OnShape(float x, float y)
        {
            // A negative distance means no distance was found and counts as a miss. Otherwise a
            // hit must fall within half the hotspot size.
            float distance = ShapeSearching.GetDistanceToShape(_editingShape, IxtadorPoint.Create(x, y));
            if (distance >= 0.0f)
            {
                if (distance <= LineWidthByClientPointSize(ShapeHotspotPointSize) / 2.0f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Handles count only while idle, so an active drag does not start another one.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool handled = false;
            IxtadorRectangle boundaryBox = IxtadorRectangle.Create();
            if (IxtadorShapeManipulate.GetBoundaryBox(_editingShape, boundaryBox))
            {
                if (_eventAction == EventAction.None)
                {
                    float left = boundaryBox.TopLeftPoint.X;
                    float top = boundaryBox.TopLeftPoint.Y;
                    float right = boundaryBox.BottomRightPoint.X;
                    float bottom = boundaryBox.BottomRightPoint.Y;
                    float centerX = (left + right) / 2f;
                    float centerY = (top + bottom) / 2f;
                    if (!_isLinear)
                    {
                        if (IsPointHotspot(this, x, y, centerX, top))
                        {
                            handled = true;
                        }
                        else if (IsPointHotspot(this, x, y, right, centerY))
                        {
                            handled = true;
                        }
                        else if (IsPointHotspot(this, x, y, centerX, bottom))
                        {
                            handled = true;
                        }
                        else if (IsPointHotspot(this, x, y, left, centerY))
                        {
                            handled = true;
                        }
                    }
                    if (!handled)
                    {
                        if (IsPointHotspot(this, x, y, left, top))
                        {
                            handled = true;
                        }
                        else if (IsPointHotspot(this, x, y, right, top))
                        {
                            handled = true;
                        }
                        else if (IsPointHotspot(this, x, y, right, bottom))
                        {
                            handled = true;
                        }
                        else if (IsPointHotspot(this, x, y, left, bottom))
                        {
                            handled = true;
                        }
                    }
                }
            }
            return handled;
        }

        /// <summary>
        /// Moves the shape and adds its undo step. The caller provides the command list.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (HasEditingShape(_editingShape))
            {
                IxtadorShape undoShape = IxtadorShapeUtil.Clone(_editingShape);
                ShapeManipulate.Move(_editingShape, dx, dy);
                ICommand shapeMovedCommand = new ShapeEditedCommand(this, undoShape, _editingShape);
                CommandCompoundUtil.Add(undoCommands, shapeMovedCommand);
            }
        }

        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (HasEditingShape(_editingShape))
            {
                IxtadorShape movingShape = IxtadorShapeUtil.Clone(_editingShape);
                ShapeManipulate.Move(movingShape, dx, dy);
                graphics.Color = (LineStrokeColor);
                graphics.DrawShape(movingShape);
            }
        }

        /// <summary>
        /// Applies the final rotation about the anchor copy as one undoable step. The state
        /// ShapeEdited makes the next left mouse-down return the action to idle.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            _eventAction = EventAction.ShapeEdited;
            ActionToken token = ActionManager.CreateActionToken(this.mapView, this.undoManager, DORDALIA.Localization.LocalizationUtil.LocalizeApp(36258));
            IxtadorShape startingShape = IxtadorShapeUtil.Clone(_editingShape);
            ShapeManipulate.Rotate(_editingShape, rotationAngle, RotationRefPoint);
            RefreshView(InvalidateViewLevels.ShapeLayers);
            ActionResultEventArgs args = CreateActionResultEventArgs();
            args.ActionEnded = false;
            args.RefreshView = true;
            OnActionCompleted(args);
            PreprocessUndoRedoShape(_editingShape);
            ICommand shapeRotatedCommand = new ShapeEditedCommand(this, startingShape, _editingShape);
            CommandCompoundUtil.Add(token, shapeRotatedCommand);
            ActionCompoundUtil.AddCompletedAction(this.mapView, token);
        }

        /// <summary>
        /// The clone is rotated in place by the change since the previous frame, and _baseAngle
        /// keeps track of the total. Example: frames at 10 and then 25 degrees rotate it by 10 and
        /// then by 15.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int lineStrokeColor = LineStrokeColor;
            ShapeManipulate.Rotate(_startingShape, rotationAngle - _baseAngle, rotationRefPoint);
            graphics.Color = (lineStrokeColor);
            if (_startingShape.ShapeType != IxtadorShapeType.Image)
            {
                graphics.DrawShape(_startingShape);
            }
            else
            {
                IxtadorRectangle boundaryBox = IxtadorRectangle.Create();
                if (IxtadorShapeManipulate.GetBoundaryBox(_startingShape, boundaryBox))
                {
                    graphics.DrawRectangle(boundaryBox);
                }
            }
            // Stores the angle drawn this frame, so the next frame rotates only by the difference.
            _baseAngle = rotationAngle;
        }

        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (HasEditingShape(_editingShape))
            {
                if (CanRotate(this))
                {
                    IxtadorShape undoShape = IxtadorShapeUtil.Clone(_editingShape);
                    ShapeManipulate.Rotate(_editingShape, rotationAngle, rotationRefPoint);
                    ICommand shapeRotatedCommand = new ShapeEditedCommand(this, undoShape, _editingShape);
                    CommandCompoundUtil.Add(undoCommands, shapeRotatedCommand);
                }
            }
        }
    }
}
