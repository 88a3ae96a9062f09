/*
 * Lets the user resize, move and rotate one shape on a canvas through eight handles drawn on its
 * bounding box. Initialize takes the first selected shape, and Settle caches its box, an unedited
 * clone and the anchor point that its reference position picks on that box. Pressing an allowed
 * handle pushes a point-getting sub-action. While it runs, MouseMove previews the result on a
 * clone through UpdateEditingShape. When it completes, EditBoundingBox changes the live shape, the
 * change is recorded on the undo/redo stack, and Settle runs again. Presses on the shape body move
 * it when the button is released, rotation runs through the base class hooks, and the _eventAction
 * field is the state that every handler checks.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Util;
using SystemForms = System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{
    /// <summary>
    /// Edits at most one shape at a time, held in _editingShape. Handle drags, body moves and
    /// rotations each change that live object in place and record a shape-property-changed command
    /// for undo. Previews always work on clones.
    /// </summary>
    public class ShapeBoundaryBoxEditingAction : ShapeEditingAction
    {
        /// <summary>
        /// Handle members double as hotspot ids. With implicit numbering, TopLeftPointDrag is 1,
        /// BottomLeftPointDrag 2, BottomRightPointDrag 3, TopRightPointDrag 4,
        /// BottomMiddlePointDrag 5, MiddleLeftPointDrag 6, MiddleRightPointDrag 7 and
        /// TopMiddlePointDrag 8. This is why the selection methods pass those integers and why
        /// MoveSelectedHotspots casts a HotspotId back to this enum. Reordering or inserting
        /// members would break that mapping.
        /// </summary>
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
            /// <summary>
            /// Set right after an edit or rotation is committed. The next left press only returns
            /// the action to None and starts nothing else.
            /// </summary>
            ShapeEdited,
            /// <summary>
            /// Body drag. These two states run without a point-getting sub-action, which is why
            /// every Terminate call on the sub-action excludes them.
            /// </summary>
            ShapeMoving,
            ShapeRotating,
        }

        /// <summary>
        /// Rebuilt each time AppendToContextMenu runs. A click on it goes to
        /// OnEditContextMenuClicked, which ends the action.
        /// </summary>
        ContextMenuItemInfo _editContextMenu;
        /// <summary>
        /// The live shape taken from the canvas selection. Committed edits, moves and rotations
        /// change this object directly.
        /// </summary>
        private IxtadorShape _editingShape = null;
        /// <summary>
        /// Working clone with several roles. Settle refreshes it as a snapshot, UpdateEditingShape
        /// overwrites it with the scaled preview, DrawEditingHotspots shifts copies of it, and
        /// DrawRotation rotates it step by step. It is never put back into the canvas.
        /// </summary>
        private IxtadorShape _startingShape = null;
        private EventAction _eventAction = EventAction.None;
        /// <summary>
        /// Box of the live shape as of the last Settle. It supplies handle positions for
        /// OnMouseSizeDrag and the reference width and height that all scale factors divide by, and
        /// it is not refreshed while a drag preview runs.
        /// </summary>
        private IxtadorRectangle _shapeBoundaryBox = null;
        /// <summary>
        /// Box of the previewed clone, drawn dashed during a handle drag. UpdateEditingShape copies
        /// values into this same instance rather than replacing it.
        /// </summary>
        private IxtadorRectangle _changedShapeBoundaryBox = null;
        /// <summary>
        /// Sub-action that tracks the dragged handle; its Point holds the handle's target
        /// coordinates. It exists only after a handle was grabbed, so every Terminate call on it is
        /// guarded by the handle-drag states of _eventAction.
        /// </summary>
        private PointGettingAction _pointGettingAction = null;
        /// <summary>
        /// Anchor that resizing keeps fixed and rotation turns around. Settle derives it from the
        /// shape's reference position on the bounding box.
        /// </summary>
        private IxtadorPoint _centerPoint = null;
        /// <summary>
        /// Set in Initialize for three QR-code barcode types. When true, mid-edge handles are
        /// neither drawn nor hit-tested, and OnSizeEditBoundingBox keeps the width-to-height ratio.
        /// </summary>
        private bool _isLinear = false;
        /// <summary>
        /// When true, MouseDown marks every left press on an editable shape as handled, even one
        /// that started nothing.
        /// </summary>
        private bool _supportContinuousOperation = false;
        /// <summary>
        /// Press point of a body move. MouseUp subtracts it from the release point to get the final
        /// offset.
        /// </summary>
        private IxtadorPoint _mouseDownLocation = null;
        /// <summary>
        /// Latest pointer position during a body move, updated by MouseMove. DrawEditingHotspots
        /// subtracts _mouseDownLocation from it to get the preview offset.
        /// </summary>
        private IxtadorPoint _mouseLocation = null;
        /// <summary>
        /// Angle already applied to _startingShape in the current rotation preview. DrawRotation
        /// rotates only by the difference, so the preview does not compound.
        /// </summary>
        private float _baseAngle = 0;

        ///<summary>
        ///Constructs instance of {@link ShapeBoundaryBoxEditingAction}.
        ///</summary>
        public ShapeBoundaryBoxEditingAction(bool supportContinuousOperation)
        {
            // Both boxes start as empty rectangles, so they are never null before a shape is
            // assigned. _shapeBoundaryBox keeps this value if Boundary fails in Settle.
            _eventAction = EventAction.None;
            _supportContinuousOperation = supportContinuousOperation;
            _shapeBoundaryBox = new IxtadorRectangle();
            _changedShapeBoundaryBox = new IxtadorRectangle();
        }

        /// <summary>
        /// Assigning a shape runs Settle at once, which recomputes the box, anchor and snapshot.
        /// The value must not be null, because Settle clones it immediately.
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

        /// <summary>
        /// Both rotation points come from _centerPoint, so rotation turns the shape around the same
        /// anchor that resizing keeps fixed.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            get
            {
                return IxtadorPoint.Clone(_centerPoint);
            }
        }

        public override IxtadorPoint RotationPoint
        {
            get
            {
                return IxtadorPoint.Clone(_centerPoint);
            }
        }

        /// <summary>
        /// Always true, so the ShapeRotatable check in RotateShape always passes for this action.
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                return true;
            }
        }

        /// <summary>
        /// Resynchronises the cached state with the live shape. It must run after every committed
        /// change, because OnMouseSizeDrag, DrawBoundaryBoxHotspots and OnSizeEditBoundingBox read
        /// _shapeBoundaryBox and _centerPoint. If Boundary reports false, the previous box is kept.
        /// </summary>
        private void Settle()
        {
            _startingShape = _editingShape.Clone();
            IxtadorRectangle rec = IxtadorRectangle.Create();
            if (_editingShape.Boundary(rec))
            {
                _shapeBoundaryBox = rec;
            }
            // The anchor is the point that FindPointOfTheBoundary picks for the reference
            // position. Scale and Rotate use it as their fixed point, and OnSizeEditBoundingBox
            // measures drag distances from it.
            _centerPoint = new IxtadorPoint(ShapeUtil.FindPointOfTheBoundary(_editingShape.ReferencePosition, rec));
        }

        /// <summary>
        /// Ends the whole action from the context menu. Only the handle-drag states own a
        /// point-getting sub-action, so those are the states where it is terminated first.
        /// Completion is then raised with TerminationOccurred set, after the shape layers are
        /// marked for redraw.
        /// </summary>
        private void OnEditContextMenuClicked(object sender, System.EventArgs e)
        {
            if (_eventAction != EventAction.None)
            {
                if (_eventAction != EventAction.ShapeEdited && _eventAction != EventAction.ShapeMoving && _eventAction !=
                EventAction.ShapeRotating)
                {
                    _pointGettingAction.Terminate();
                }
            }
            _eventAction = EventAction.None;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            ActionResultEventArgs args = new ActionResultEventArgs(true, true);
            args.TerminationOccurred = true;
            PerformActionCompleted(args);
        }

        /// <summary>
        /// Draws the cached box dashed, then one handle per drag position. Handles on the fixed
        /// side of the box, at or beside the reference position, get the non-editable color. The
        /// others get the editable color, following the same split that OnMouseSizeDrag uses to
        /// accept drags. For UpperLeft, the top-left corner and the top and left edges stay put, so
        /// only the right-middle, bottom-middle and bottom-right handles look editable.
        /// </summary>
        private void DrawBoundaryBoxHotspots(IShapeDraw graphics, IxtadorShape shape)
        {
            if (shape != null)
            {
                int fixedHotspotColor = this.IActionReceiver.Environment.NonEditableHotspotColor;
                int shapeHotspotColor = this.IActionReceiver.Environment.EditableHotspotColor;
                // Hotspot size is configured in pixels and converted to canvas units, so handles
                // keep the same screen size at any zoom.
                float lineThickness = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
                if (_shapeBoundaryBox != null)
                {
                    graphics.SetDrawingColor(shapeHotspotColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(_shapeBoundaryBox);
                    graphics.DisableDashMode();
                    float left = _shapeBoundaryBox.TopLeftPoint.X;
                    float top = _shapeBoundaryBox.TopLeftPoint.Y;
                    float right = _shapeBoundaryBox.BottomRightPoint.X;
                    float bottom = _shapeBoundaryBox.BottomRightPoint.Y;
                    // Mid-edge handles sit at the box midpoints. For a box from (10,20) to
                    // (50,80), they are at x=30 on the top and bottom edges and at y=50 on the
                    // left and right edges.
                    float centerX = (left + right) / 2f;
                    float centerY = (top + bottom) / 2f;
                    // Reference positions not listed below fall to default, which draws only the
                    // dashed box.
                    switch (_editingShape.ReferencePosition)
                    {
                        case ReferencePositionStyle.UpperLeft:
                            graphics.DrawHotspot(left, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(right, top, lineThickness, fixedHotspotColor);
                            graphics.DrawHotspot(left, bottom, lineThickness, fixedHotspotColor);
                            // _isLinear shapes show corner handles only. OnHotspots and both
                            // selection methods also skip the mid-edge handles for them.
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
                        case ReferencePositionStyle.LowerRight:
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
                        case ReferencePositionStyle.UpperRight:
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
                        // With the anchor at the bottom middle, the whole bottom edge stays fixed.
                        // The top corners, top middle and side middles all move, so each of them
                        // gets the editable color.
                        case ReferencePositionStyle.LowerMiddle:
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
                        case ReferencePositionStyle.CenterLeft:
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
                        case ReferencePositionStyle.CenterRight:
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
                        case ReferencePositionStyle.UpperMiddle:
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
                        // Scaling around the centre moves every edge, so all handles get the
                        // editable color and none is fixed.
                        case ReferencePositionStyle.CenterMiddle:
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
        /// Works out which handle the press hit and whether that handle may move for the current
        /// reference position. Corners are tested before mid-edge handles, and the first hit that
        /// is allowed wins. A hit on a disallowed handle does not stop the search, so an
        /// overlapping allowed handle can still be chosen. If nothing allowed is hit, _eventAction
        /// is left unchanged, no sub-action starts and the event stays unhandled.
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
            ReferencePositionStyle refPosition = _editingShape.ReferencePosition;
            if (OnHotspot(xCanvas, yCanvas, left, top))
            {
                // The top-left corner is draggable only when the anchor lies away from it:
                // CenterMiddle, LowerRight, LowerMiddle or CenterRight. Each later block lists the
                // reference positions whose anchor is away from its handle in the same way.
                if (refPosition == ReferencePositionStyle.CenterMiddle || (refPosition == ReferencePositionStyle.LowerRight || (refPosition == ReferencePositionStyle.LowerMiddle || refPosition == ReferencePositionStyle.CenterRight)))
                {
                    isPointHotspots = true;
                    pointGettingPoint = IxtadorPoint.Create(left, top);
                    _eventAction = EventAction.TopLeftPointDrag;
                }
            }
            if (!isPointHotspots)
            {
                if (OnHotspot(xCanvas, yCanvas, right, bottom))
                {
                    if (refPosition == ReferencePositionStyle.CenterMiddle || (refPosition == ReferencePositionStyle.UpperLeft || (refPosition == ReferencePositionStyle.UpperMiddle || refPosition == ReferencePositionStyle.CenterLeft)))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(right, bottom);
                        _eventAction = EventAction.BottomRightPointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (OnHotspot(xCanvas, yCanvas, left, bottom))
                {
                    if (refPosition == ReferencePositionStyle.CenterMiddle || (refPosition == ReferencePositionStyle.UpperRight || (refPosition == ReferencePositionStyle.UpperMiddle || refPosition == ReferencePositionStyle.CenterRight)))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(left, bottom);
                        _eventAction = EventAction.BottomLeftPointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (OnHotspot(xCanvas, yCanvas, right, top))
                {
                    if (refPosition == ReferencePositionStyle.CenterMiddle || (refPosition == ReferencePositionStyle.BottomLeft || (refPosition == ReferencePositionStyle.LowerMiddle || refPosition == ReferencePositionStyle.CenterLeft)))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(right, top);
                        _eventAction = EventAction.TopRightPointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (OnHotspot(xCanvas, yCanvas, centerX, top))
                {
                    if (refPosition == ReferencePositionStyle.CenterMiddle || (refPosition == ReferencePositionStyle.LowerRight || (refPosition == ReferencePositionStyle.BottomLeft || (refPosition == ReferencePositionStyle.LowerMiddle || (refPosition == ReferencePositionStyle.CenterLeft || refPosition == ReferencePositionStyle.CenterRight)))))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(centerX, top);
                        _eventAction = EventAction.TopMiddlePointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (OnHotspot(xCanvas, yCanvas, right, centerY))
                {
                    if (refPosition == ReferencePositionStyle.CenterMiddle || (refPosition == ReferencePositionStyle.BottomLeft || refPosition == ReferencePositionStyle.UpperLeft || (refPosition == ReferencePositionStyle.LowerMiddle || (refPosition == ReferencePositionStyle.UpperMiddle || refPosition == ReferencePositionStyle.CenterLeft))))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(right, centerY);
                        _eventAction = EventAction.MiddleRightPointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (OnHotspot(xCanvas, yCanvas, centerX, bottom))
                {
                    if (refPosition == ReferencePositionStyle.CenterMiddle || (refPosition == ReferencePositionStyle.UpperLeft || (refPosition == ReferencePositionStyle.UpperRight || (refPosition == ReferencePositionStyle.CenterLeft || refPosition == ReferencePositionStyle.UpperMiddle || refPosition == ReferencePositionStyle.CenterRight))))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(centerX, bottom);
                        _eventAction = EventAction.BottomMiddlePointDrag;
                    }
                }
            }
            if (!isPointHotspots)
            {
                if (OnHotspot(xCanvas, yCanvas, left, centerY))
                {
                    if (refPosition == ReferencePositionStyle.CenterMiddle || (refPosition == ReferencePositionStyle.UpperRight || (refPosition == ReferencePositionStyle.LowerRight || (refPosition == ReferencePositionStyle.LowerMiddle || (refPosition == ReferencePositionStyle.UpperMiddle || refPosition == ReferencePositionStyle.CenterRight)))))
                    {
                        isPointHotspots = true;
                        pointGettingPoint = IxtadorPoint.Create(left, centerY);
                        _eventAction = EventAction.MiddleLeftPointDrag;
                    }
                }
            }
            // Starts the point-getting sub-action at the handle's own position and moves the
            // cursor there. The drag therefore begins exactly on the handle, and the first preview
            // in UpdateEditingShape reads the handle's current coordinates.
            if (isPointHotspots)
            {
                _pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                _pointGettingAction.ActionCompleted += PointGettingAction_ActionCompleted;
                this.IActionReceiver.PushAction(_pointGettingAction);
                _pointGettingAction.Initialize(this.IActionReceiver, pointGettingPoint);
                // Point is set again after Initialize, so the sub-action's current point equals
                // the handle position whatever Initialize left in it.
                IxtadorPoint.Set(_pointGettingAction.Point, pointGettingPoint);
                this.IActionReceiver.SetCursorPosition(pointGettingPoint.X, pointGettingPoint.Y);
                mouseGettingArgs.Handled = true;
            }
        }

        /// <summary>
        /// Runs when the user drops the handle. The sub-action is removed first in every case. A
        /// cancelled drop changes nothing on the shape.
        /// </summary>
        private void PointGettingAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            this.IActionReceiver.RemoveAction(_pointGettingAction);
            if (!e.IsCanceled)
            {
                if (_eventAction != EventAction.None)
                {
                    // The clone taken before EditBoundingBox is the undo state; EditBoundingBox
                    // changes _editingShape itself.
                    IxtadorShape undoShape = _editingShape.Clone();
                    ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(36147));
                    // The sub-action's Point is the absolute drop position, not an offset.
                    // EditBoundingBox measures it against the anchor and the cached box.
                    if (EditBoundingBox(_editingShape, _centerPoint, _eventAction, _pointGettingAction.Point.X, _pointGettingAction.Point.Y, _shapeBoundaryBox))
                    {
                        // Order matters here: state becomes ShapeEdited, the command is added and
                        // the token returned, then Settle re-caches the box and anchor from the
                        // edited shape, so the next drag starts from the new geometry.
                        _eventAction = EventAction.ShapeEdited;
                        _editingShape.InvalidateShape();
                        ICommand shapeEditedCommand = CreateShapePropertyChangedCmd(undoShape, _editingShape);
                        token.AddCommand(shapeEditedCommand);
                        this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                        Settle();
                        this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    }
                    else
                    {
                        // The edit was rejected, for example because the drop was on the anchor's
                        // row or column. With anchor (10,20) and drop (10,60), xChange is 0 and
                        // nothing is scaled. The token is discarded without a command, and a fresh
                        // point-getting sub-action without a seed point lets the user pick again
                        // under the same drag state.
                        this.IActionReceiver.UndoRedoStack.DisposeToken(token);
                        _pointGettingAction = this.IActionReceiver.CreatePointGettingAction();
                        this.IActionReceiver.PushAction(_pointGettingAction);
                        _pointGettingAction.ActionCompleted += PointGettingAction_ActionCompleted;
                        _pointGettingAction.Initialize(this.IActionReceiver);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatcher for every handle edit; it returns whether the shape was changed. Despite
        /// their names, dx and dy are absolute target coordinates: both callers pass a point, not a
        /// delta. A box with zero width and zero height is rejected and leaves the shape untouched.
        /// Lines go through OnLineEx, and all other shape types through OnSizeEditBoundingBox.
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
        /// Turns a target point into scale factors around the anchor: factor = distance from anchor
        /// to target ÷ box size. For an UpperLeft anchor (10,20) and a 40×60 box, dragging
        /// bottom-right to (90,50) gives xChange 80 and yChange 30, so the factors are 2 and 0.5. A
        /// factor left at 1 keeps that dimension. A negative factor mirrors the shape across the
        /// anchor. Scale runs only when edited is true.
        /// </summary>
        private bool OnSizeEditBoundingBox(IxtadorShape shape, IxtadorPoint point, EventAction eventAction, float dx, float dy, IxtadorRectangle boundingBox)
        {
            bool edited = false;
            float changeW = 1f;
            float changeH = 1f;
            // Distances are absolute. Which side of the anchor the target lies on is restored
            // later through the sign flips in the non-linear branch.
            float xChange = Math.Abs(_centerPoint.X - dx);
            float yChange = Math.Abs(_centerPoint.Y - dy);
            // Both distances must be positive, so a target on the anchor's row or column is
            // rejected, even for a mid-edge handle that changes only one dimension.
            if (xChange > 0 && yChange > 0)
            {
                // Flat box: only the width can scale, since dividing by a zero height is
                // impossible. Height stays at factor 1.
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
                    // Zero-width box: the height factor alone is computed, and width stays at
                    // factor 1.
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
                        // Ratio-keeping branch. The axis with the larger relative change wins, and
                        // the other distance is recomputed from the box ratio. For a 40×60 box
                        // with xChange 80 and yChange 30, 80/30 exceeds 40/60, so yChange becomes
                        // 60·80/40 = 120 and both factors are 2. No sign flip happens here, so
                        // this branch never mirrors the shape.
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
                                // With a centred anchor, the distance covers only half of the new
                                // size. Doubling turns a half-extent into a full extent: a
                                // distance of 30 on a width of 40 gives 0.75, doubled to 1.5,
                                // which is a width of 60.
                                if (_editingShape.ReferencePosition == ReferencePositionStyle.CenterMiddle)
                                {
                                    changeW *= 2f;
                                    changeH *= 2f;
                                }
                            }
                        }
                        else
                        {
                            // Free-ratio branch. Each axis gets its own factor. Each
                            // reference-position block then flips the sign when the target crosses
                            // the anchor, and forces 1 on the axis a mid-edge handle does not
                            // control.
                            if (xChange > 0 || yChange > 0)
                            {
                                edited = true;
                                changeW = xChange / boundingBox.Width;
                                changeH = yChange / boundingBox.Height;
                                // With an UpperLeft anchor, a target left of or above the anchor
                                // mirrors that axis. Right-middle changes width only, and
                                // bottom-middle changes height only.
                                if (_editingShape.ReferencePosition == ReferencePositionStyle.UpperLeft)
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
                                else if (_editingShape.ReferencePosition == ReferencePositionStyle.LowerRight)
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
                                else if (_editingShape.ReferencePosition == ReferencePositionStyle.UpperRight)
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
                                else if (_editingShape.ReferencePosition == ReferencePositionStyle.BottomLeft)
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
                                else if (_editingShape.ReferencePosition == ReferencePositionStyle.CenterLeft)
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
                                else if (_editingShape.ReferencePosition == ReferencePositionStyle.CenterRight)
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
                                else if (_editingShape.ReferencePosition == ReferencePositionStyle.UpperMiddle)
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
                                else if (_editingShape.ReferencePosition == ReferencePositionStyle.LowerMiddle)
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
                                else if (_editingShape.ReferencePosition == ReferencePositionStyle.CenterMiddle)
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
                    // Scale receives the original cached box together with the anchor, so the
                    // factors always apply to the geometry from before this drag.
                    shape.Scale(changeW, changeH, boundingBox, point);
                }
            }
            return edited;
        }

        /// <summary>
        /// Edits lines whose box is flat, with height or width at most 1e-5, by moving endpoints
        /// directly instead of scaling. Height is tested first, so a line that is near zero in both
        /// directions is treated as horizontal. Top-middle and bottom-middle drags leave X alone,
        /// and left-middle and right-middle drags leave Y alone. Lines with a real box in both
        /// directions fall through to OnSizeEditBoundingBox.
        /// </summary>
        private bool OnLineEx(IxtadorShape shape, IxtadorPoint point, EventAction eventAction, float dx, float dy, IxtadorRectangle boundingBox)
        {
            bool edited = false;
            float e = 1e-05f;
            if (boundingBox.Height <= e || boundingBox.Width <= e)
            {
                float topLeftX = boundingBox.TopLeftPoint.X;
                float topLeftY = boundingBox.TopLeftPoint.Y;
                float bottomRightX = boundingBox.BottomRightPoint.X;
                float bottomRightY = boundingBox.BottomRightPoint.Y;
                // Offset of the target from the box centre. The middle reference positions use it
                // to place the first endpoint at the mirror image of the target.
                float offsetX = dx - ((boundingBox.TopLeftPoint.X + boundingBox.BottomRightPoint.X) / 2f);
                float offsetY = dy - ((boundingBox.TopLeftPoint.Y + boundingBox.BottomRightPoint.Y) / 2f);
                // Safe to cast, because EditBoundingBox sends only Line shapes here.
                IxtadorLine l = (IxtadorLine)shape;
                if (boundingBox.Height <= e)
                {
                    // Left-side anchor on a horizontal line: the endpoint with the smaller X
                    // stays, and the other one goes to the target.
                    if (shape.ReferencePosition == ReferencePositionStyle.UpperLeft || shape.ReferencePosition == ReferencePositionStyle.CenterLeft || shape.ReferencePosition == ReferencePositionStyle.BottomLeft)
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
                    else if (shape.ReferencePosition == ReferencePositionStyle.UpperRight || shape.ReferencePosition == ReferencePositionStyle.CenterRight || shape.ReferencePosition == ReferencePositionStyle.LowerRight)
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
                    else if (shape.ReferencePosition == ReferencePositionStyle.UpperMiddle || shape.ReferencePosition == ReferencePositionStyle.CenterMiddle || shape.ReferencePosition == ReferencePositionStyle.LowerMiddle)
                    {
                        edited = true;
                        bottomRightX = dx;
                        topLeftX = (boundingBox.TopLeftPoint.X + boundingBox.BottomRightPoint.X) / 2f - offsetX;
                        bottomRightY = dy;
                        topLeftY = (boundingBox.TopLeftPoint.Y + boundingBox.BottomRightPoint.Y) / 2f - offsetY;
                        l.P1.X = topLeftX;
                        l.P1.Y = topLeftY;
                        l.P2.X = bottomRightX;
                        l.P2.Y = bottomRightY;
                    }
                }
                else if (boundingBox.Width <= e)
                {
                    // Vertical line with an upper anchor: the endpoint with the smaller Y stays,
                    // and the other moves to the target.
                    if (shape.ReferencePosition == ReferencePositionStyle.UpperLeft || shape.ReferencePosition == ReferencePositionStyle.UpperMiddle || shape.ReferencePosition == ReferencePositionStyle.UpperRight)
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
                    else if (shape.ReferencePosition == ReferencePositionStyle.BottomLeft || shape.ReferencePosition == ReferencePositionStyle.LowerMiddle || shape.ReferencePosition == ReferencePositionStyle.LowerRight)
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
                    else if (shape.ReferencePosition == ReferencePositionStyle.CenterLeft || shape.ReferencePosition == ReferencePositionStyle.CenterMiddle || shape.ReferencePosition == ReferencePositionStyle.CenterRight)
                    {
                        edited = true;
                        bottomRightX = dx;
                        topLeftX = (boundingBox.TopLeftPoint.X + boundingBox.BottomRightPoint.X) / 2f - offsetX;
                        bottomRightY = dy;
                        topLeftY = (boundingBox.TopLeftPoint.Y + boundingBox.BottomRightPoint.Y) / 2f - offsetY;
                        l.P1.X = topLeftX;
                        l.P1.Y = topLeftY;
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
        /// Preview only. The live shape is cloned afresh on each call and the edit is applied to
        /// the clone with the sub-action's current point. Factors therefore always act on the
        /// unchanged shape and never compound between mouse moves. The clone's new box becomes the
        /// dashed guide. If EditBoundingBox rejects the point, the clone is unchanged and the guide
        /// shows the current box.
        /// </summary>
        private void UpdateEditingShape()
        {
            _startingShape = _editingShape.Clone();
            if (_shapeBoundaryBox != null && _eventAction != EventAction.None)
            {
                EditBoundingBox(_startingShape, _centerPoint, _eventAction, _pointGettingAction.Point.X, _pointGettingAction.Point.Y, _shapeBoundaryBox);
                IxtadorRectangle changedShapeRectangle = IxtadorRectangle.Create();
                if (_startingShape.Boundary(changedShapeRectangle))
                {
                    IxtadorRectangle.Set(_changedShapeBoundaryBox, changedShapeRectangle);
                }
            }
        }

        /// <summary>
        /// Draws the body-move preview. A copy of the snapshot in _startingShape is shifted by the
        /// total pointer offset since the press, so the snapshot itself is never moved frame after
        /// frame.
        /// </summary>
        private void DrawEditingHotspots(IShapeDraw graphics)
        {
            float dxTotal = _mouseLocation.X - _mouseDownLocation.X;
            float dyTotal = _mouseLocation.Y - _mouseDownLocation.Y;
            IxtadorShape drawingShape = _startingShape.Clone();
            drawingShape.Move(dxTotal, dyTotal);
            graphics.DrawShape(drawingShape);
        }

        /// <summary>
        /// Calls inside this class reach the base completion logic through this private method.
        /// </summary>
        private void PerformActionCompleted(ActionResultEventArgs args)
        {
            base.PerformActionCompleted(args);
        }

        /// <summary>
        /// Applies a nudge to the first selected handle: that handle's position on the given
        /// shape's box plus (dx,dy) becomes the target for EditBoundingBox. The scale still uses
        /// the cached _shapeBoundaryBox and _centerPoint. With an UpperLeft anchor (10,20) and a
        /// 40×60 box, nudging bottom-right from (50,80) by (5,0) targets (55,80), giving factors
        /// 1.125 and 1. An undo command is added only when the edit succeeded and a list was
        /// supplied.
        /// </summary>
        private void MoveSelectedHotspots(IxtadorShape shape, float dx, float dy, IList<ICommand> undoCommands)
        {
            // Editability is checked on the live shape even when a clone is passed in. This lets
            // DrawMultipleEditing preview the nudge on a copy.
            if (IsShapeEditable(_editingShape))
            {
                if (SelectedHotspotCount > 0)
                {
                    float x = 0f;
                    float y = 0f;
                    // Only the first selected hotspot counts. The selection methods trim the list
                    // to one entry anyway.
                    EventAction hotspot = (EventAction)SelectedHotspots[0].HotspotId;
                    if (MultipleSelectedHotspot(shape, hotspot, ref x, ref y))
                    {
                        x += dx;
                        y += dy;
                        IxtadorShape undoShape = shape.Clone();
                        if (EditBoundingBox(shape, _centerPoint, hotspot, x, y, _shapeBoundaryBox) && undoCommands != null)
                        {
                            ICommand shapeEditedCommand = CreateShapePropertyChangedCmd(undoShape, shape);
                            undoCommands.Add(shapeEditedCommand);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the coordinates of a handle on the shape's current box. It returns false, with x
        /// and y at zero, when Boundary fails or the id is not one of the eight handle values.
        /// </summary>
        private bool MultipleSelectedHotspot(IxtadorShape shape, EventAction hotspot, ref float x, ref float y)
        {
            bool found = false;
            x = 0f;
            y = 0f;
            IxtadorRectangle boundaryBox = IxtadorRectangle.Create();
            if (shape.Boundary(boundaryBox))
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
            if (this.IActionReceiver.Environment.AllowEditing)
            {
                _editContextMenu = new ContextMenuItemInfo(StringTable.Get(36190), StringTable.Get(36237), OnEditContextMenuClicked);
                menus.Add(_editContextMenu);
            }
        }

        ///<inheritdoc />
        public override void Draw(IShapeDraw graphics)
        {
            if (_eventAction == EventAction.None)
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                DrawBoundaryBoxHotspots(graphics, _editingShape);
                DrawRotationSupportedHotspots(graphics, false);
            }
            else if (_eventAction == EventAction.ShapeMoving)
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                DrawEditingHotspots(graphics);
            }
            else if (_eventAction == EventAction.ShapeRotating)
            {
                DrawRotationSupportedHotspots(graphics, true);
            }
            else if ((_eventAction != EventAction.None) && (_eventAction != EventAction.ShapeEdited) && (_startingShape != null && _changedShapeBoundaryBox != null))
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                // Images are not redrawn during a resize preview; only the dashed box shows the
                // new size.
                if (_startingShape.ShapeType != IxtadorShapeType.Image)
                {
                    graphics.DrawShape(_startingShape);
                }
                graphics.SetDrawingColor(this.IActionReceiver.Environment.ActionGuidesAndTextColor);
                graphics.EnableDashMode();
                graphics.DrawRectangle(_changedShapeBoundaryBox);
                graphics.DisableDashMode();
            }
        }

        ///<inheritdoc />
        public override void Initialize(IActionReceiver actReceiver)
        {
            base.Initialize(actReceiver);
            IList<IxtadorShape> editingShapes = this.IActionReceiver.SelectedShapes;
            if (_editingShape == null)
            {
                if (editingShapes.Count > 0)
                {
                    EditingShape = editingShapes[0];
                }
            }
            if (_editingShape != null)
            {
                // Only a barcode whose type is one of the three listed QR-code types switches the
                // action to ratio-keeping, corner-only editing.
                if (_editingShape.ShapeType == IxtadorShapeType.Barcode)
                {
                    IxtadorBarcode barcodeShape = (IxtadorBarcode)_editingShape;
                    if (barcodeShape.BarcodeSettings.BarcodeType == BarcodeType.QRCodeME || (barcodeShape.BarcodeSettings.BarcodeType == BarcodeType.QRCodeMN || barcodeShape.BarcodeSettings.BarcodeType == BarcodeType.QRCodeMO))
                    {
                        _isLinear = true;
                    }
                }
            }
            else
            {
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                PerformActionCompleted(new ActionResultEventArgs(true, false));
            }
        }

        ///<inheritdoc />
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new System.ArgumentNullException(StringTable.Get(27359));
            }
            if (keyEventArgs.KeyCode == SystemForms.Keys.Escape)
            {
                if (_eventAction != EventAction.None && _eventAction != EventAction.ShapeEdited && _eventAction != EventAction.ShapeMoving && _eventAction !=
                EventAction.ShapeRotating)
                {
                    _pointGettingAction.Terminate();
                }
                _eventAction = EventAction.None;
                PerformActionCompleted(new ActionResultEventArgs(true, false));
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
            }
        }

        ///<inheritdoc />
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        ///<inheritdoc />
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException(StringTable.Get(14097));
            }
            if (IsShapeEditable(_editingShape))
            {
                if (mouseEventArgs.Button == SystemForms.MouseButtons.Left)
                {
                    if (_eventAction == EventAction.None)
                    {
                        if (CanRotate(mouseEventArgs))
                        {
                            _eventAction = EventAction.ShapeRotating;
                            // Each rotation previews a fresh copy of the shape from angle 0.
                            _startingShape = _editingShape.Clone();
                            _baseAngle = 0;
                            mouseEventArgs.Handled = true;
                        }
                        if (OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            OnMouseSizeDrag(mouseEventArgs);
                        }
                        else if (OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            // A double click on the shape body resets to idle and opens the
                            // shape's edit dialog instead of starting a move.
                            if (mouseEventArgs.Clicks == 2)
                            {
                                if (_eventAction != EventAction.None && _eventAction != EventAction.ShapeEdited && _eventAction != EventAction.ShapeMoving && _eventAction !=
                                EventAction.ShapeRotating)
                                {
                                    _pointGettingAction.Terminate();
                                }
                                mouseEventArgs.Handled = true;
                                _eventAction = EventAction.None;
                                this.IActionReceiver.ShowShapeEditDialog();
                            }
                            else if ((SystemForms.Control.ModifierKeys & SystemForms.Keys.Shift) == 0)
                            {
                                _eventAction = EventAction.ShapeMoving;
                                // Press and current location start out equal, so the first preview
                                // draws the shape with zero offset.
                                _mouseDownLocation = IxtadorPoint.Create(mouseEventArgs.X, mouseEventArgs.Y);
                                _mouseLocation = IxtadorPoint.Create(mouseEventArgs.X, mouseEventArgs.Y);
                                mouseEventArgs.Handled = true;
                                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                            }
                        }
                    }
                    else if (_eventAction == EventAction.ShapeEdited)
                    {
                        _eventAction = EventAction.None;
                        mouseEventArgs.Handled = true;
                    }
                    if (_supportContinuousOperation)
                    {
                        mouseEventArgs.Handled = true;
                    }
                }
            }
        }

        ///<inheritdoc />
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException(StringTable.Get(14097));
            }
            if (_eventAction == EventAction.ShapeMoving)
            {
                IxtadorPoint.Set(_mouseLocation, mouseEventArgs.X, mouseEventArgs.Y);
            }
            else if (_eventAction != EventAction.None && _eventAction != EventAction.ShapeEdited && _eventAction != EventAction.ShapeMoving && _eventAction !=
            EventAction.ShapeRotating)
            {
                UpdateEditingShape();
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
            if ((this.IActionReceiver.Environment.AllowEditing && (OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))) || _eventAction == EventAction.ShapeMoving)
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            mouseEventArgs.Handled = true;
        }

        ///<inheritdoc />
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException(StringTable.Get(14097));
            }
            if (_eventAction == EventAction.ShapeMoving)
            {
                float dx = mouseEventArgs.X - _mouseDownLocation.X;
                float dy = mouseEventArgs.Y - _mouseDownLocation.Y;
                IxtadorShape undoShape = _editingShape.Clone();
                ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(36147));
                _editingShape.Move(dx, dy);
                _editingShape.InvalidateShape();
                ICommand shapeMovedCommand = CreateShapePropertyChangedCmd(undoShape, _editingShape);
                token.AddCommand(shapeMovedCommand);
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                _eventAction = EventAction.None;
                Settle();
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            }
            mouseEventArgs.Handled = true;
        }

        ///<inheritdoc />
        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            /* ignored */
        }

        ///<inheritdoc />
        public override void Terminate()
        {
            if (_eventAction != EventAction.None && _eventAction != EventAction.ShapeEdited)
            {
                if (_eventAction != EventAction.ShapeMoving && _eventAction != EventAction.ShapeRotating)
                {
                    _pointGettingAction.Terminate();
                }
            }
            PerformActionCompleted(new ActionResultEventArgs(true, false));
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Nudges the live shape's selected handle and records undo commands in the caller's list.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            MoveSelectedHotspots(_editingShape, dx, dy, undoCommands);
        }

        /// <summary>
        /// Same nudge without undo, since the private overload adds commands only to a non-null
        /// list.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy)
        {
            IList<ICommand> undoCommands = null;
            MoveSelectedHotspots(_editingShape, dx, dy, undoCommands);
        }

        /// <summary>
        /// Toggles selection of the handle under (x,y). Mid-edge hits toggle without stopping, and
        /// a corner hit toggles and breaks out of the do/while(false) to skip the remaining
        /// corners. The integers are the EventAction values of the handles. Afterwards the list is
        /// trimmed to its first entry, so at most one handle stays selected.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool handled = false;
            if (IsShapeEditable(_editingShape))
            {
                IxtadorRectangle shapeBounds = IxtadorRectangle.Create();
                bool sBounds = _editingShape.Boundary(shapeBounds);
                if (sBounds)
                {
                    float left = shapeBounds.TopLeftPoint.X;
                    float top = shapeBounds.TopLeftPoint.Y;
                    float right = shapeBounds.BottomRightPoint.X;
                    float bottom = shapeBounds.BottomRightPoint.Y;
                    float centerX = (left + right) / 2f;
                    float centerY = (top + bottom) / 2f;
                    do
                    {
                        if (!_isLinear)
                        {
                            if (OnHotspot(x, y, centerX, top))
                            {
                                ToggleHotspot(8);
                                handled = true;
                            }
                            if (OnHotspot(x, y, right, centerY))
                            {
                                ToggleHotspot(7);
                                handled = true;
                            }
                            if (OnHotspot(x, y, centerX, bottom))
                            {
                                ToggleHotspot(5);
                                handled = true;
                            }
                            if (OnHotspot(x, y, left, centerY))
                            {
                                ToggleHotspot(6);
                                handled = true;
                            }
                        }
                        if (OnHotspot(x, y, left, top))
                        {
                            ToggleHotspot(1);
                            handled = true;
                            break;
                        }
                        if (OnHotspot(x, y, right, top))
                        {
                            ToggleHotspot(4);
                            handled = true;
                            break;
                        }
                        if (OnHotspot(x, y, right, bottom))
                        {
                            ToggleHotspot(3);
                            handled = true;
                            break;
                        }
                        if (OnHotspot(x, y, left, bottom))
                        {
                            ToggleHotspot(2);
                            handled = true;
                            break;
                        }
                    }
                    while (false);
                    // Removal starts from the end, so the earliest selected handle is the one
                    // kept.
                    while (SelectedHotspotCount > 1)
                    {
                        SelectedHotspots.RemoveAt(SelectedHotspotCount - 1);
                    }
                }
            }
            return handled;
        }

        /// <summary>
        /// With nothing selected, adds the first handle under the pointer, checking mid-edge
        /// handles before corners, and keeps at most one. With exactly one selected, adds nothing
        /// and returns true only when the pointer is on that same handle. Any other count returns
        /// false.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException(StringTable.Get(14097));
            }
            bool handled = false;
            if (IsShapeEditable(_editingShape))
            {
                IxtadorRectangle shapeBounds = IxtadorRectangle.Create();
                bool sBounds = _editingShape.Boundary(shapeBounds);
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
                    if (SelectedHotspotCount == 0)
                    {
                        if (!_isLinear)
                        {
                            if (OnHotspot(mouseX, mouseY, centerX, top))
                            {
                                AddHotspot(8);
                                handled = true;
                            }
                            else if (OnHotspot(mouseX, mouseY, right, centerY))
                            {
                                AddHotspot(7);
                                handled = true;
                            }
                            else if (OnHotspot(mouseX, mouseY, centerX, bottom))
                            {
                                AddHotspot(5);
                                handled = true;
                            }
                            else if (OnHotspot(mouseX, mouseY, left, centerY))
                            {
                                AddHotspot(6);
                                handled = true;
                            }
                        }
                        if (!handled)
                        {
                            if (OnHotspot(mouseX, mouseY, left, top))
                            {
                                AddHotspot(1);
                                handled = true;
                            }
                            else if (OnHotspot(mouseX, mouseY, right, top))
                            {
                                AddHotspot(4);
                                handled = true;
                            }
                            else if (OnHotspot(mouseX, mouseY, right, bottom))
                            {
                                AddHotspot(3);
                                handled = true;
                            }
                            else if (OnHotspot(mouseX, mouseY, left, bottom))
                            {
                                AddHotspot(2);
                                handled = true;
                            }
                        }
                        while (SelectedHotspotCount > 1)
                        {
                            SelectedHotspots.RemoveAt(SelectedHotspotCount - 1);
                        }
                    }
                    else if (SelectedHotspotCount == 1)
                    {
                        if (!_isLinear)
                        {
                            if (OnHotspot(mouseX, mouseY, centerX, top))
                            {
                                if (SelectedHotspots[0].HotspotId == 8)
                                {
                                    handled = true;
                                }
                            }
                            if (OnHotspot(mouseX, mouseY, right, centerY))
                            {
                                if (SelectedHotspots[0].HotspotId == 7)
                                {
                                    handled = true;
                                }
                            }
                            if (OnHotspot(mouseX, mouseY, centerX, bottom))
                            {
                                if (SelectedHotspots[0].HotspotId == 5)
                                {
                                    handled = true;
                                }
                            }
                            if (OnHotspot(mouseX, mouseY, left, centerY))
                            {
                                if (SelectedHotspots[0].HotspotId == 6)
                                {
                                    handled = true;
                                }
                            }
                        }
                        if (OnHotspot(mouseX, mouseY, left, top))
                        {
                            if (SelectedHotspots[0].HotspotId == 1)
                            {
                                handled = true;
                            }
                        }
                        if (OnHotspot(mouseX, mouseY, right, top))
                        {
                            if (SelectedHotspots[0].HotspotId == 4)
                            {
                                handled = true;
                            }
                        }
                        if (OnHotspot(mouseX, mouseY, right, bottom))
                        {
                            if (SelectedHotspots[0].HotspotId == 3)
                            {
                                handled = true;
                            }
                        }
                        if (OnHotspot(mouseX, mouseY, left, bottom))
                        {
                            if (SelectedHotspots[0].HotspotId == 2)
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
        /// Preview for a multi-handle nudge. The nudge runs on a clone with no undo list, so the
        /// live shape stays untouched, and the handles drawn are those of the cached box.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            IList<ICommand> undoCommands = null;
            IxtadorShape movingShape = _editingShape.Clone();
            MoveSelectedHotspots(movingShape, dx, dy, undoCommands);
            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
            graphics.DrawShape(movingShape);
            DrawBoundaryBoxHotspots(graphics, _editingShape);
        }

        /// <summary>
        /// Highlights only the first selected handle, at its position on the live shape's current
        /// box.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            if (SelectedHotspotCount > 0)
            {
                int selectedHotspotColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
                float lineThickness = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
                float x = 0;
                float y = 0;
                EventAction hotspot = (EventAction)SelectedHotspots[0].HotspotId;
                if (MultipleSelectedHotspot(_editingShape, hotspot, ref x, ref y))
                {
                    graphics.DrawHotspot(x, y, lineThickness, selectedHotspotColor);
                }
            }
        }

        ///<inheritdoc />
        public override bool OnShape(float x, float y)
        {
            float distance = _editingShape.ShortestDistanceFromPoint(IxtadorPoint.Create(x, y));
            if (distance >= 0.0f)
            {
                if (distance <= this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance) / 2.0f)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Reports a handle hit only in the idle state, using a fresh Boundary rather than the
        /// cached box. Mid-edge handles are skipped for _isLinear shapes, which matches what
        /// DrawBoundaryBoxHotspots shows.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool handled = false;
            IxtadorRectangle boundaryBox = IxtadorRectangle.Create();
            if (_editingShape.Boundary(boundaryBox))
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
                        if (OnHotspot(x, y, centerX, top))
                        {
                            handled = true;
                        }
                        else if (OnHotspot(x, y, right, centerY))
                        {
                            handled = true;
                        }
                        else if (OnHotspot(x, y, centerX, bottom))
                        {
                            handled = true;
                        }
                        else if (OnHotspot(x, y, left, centerY))
                        {
                            handled = true;
                        }
                    }
                    if (!handled)
                    {
                        if (OnHotspot(x, y, left, top))
                        {
                            handled = true;
                        }
                        else if (OnHotspot(x, y, right, top))
                        {
                            handled = true;
                        }
                        else if (OnHotspot(x, y, right, bottom))
                        {
                            handled = true;
                        }
                        else if (OnHotspot(x, y, left, bottom))
                        {
                            handled = true;
                        }
                    }
                }
            }
            return handled;
        }

        /// <summary>
        /// Moves the live shape directly and appends one undo command, so undoCommands must not be
        /// null. The cached box and anchor are not refreshed here.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(_editingShape))
            {
                IxtadorShape undoShape = _editingShape.Clone();
                _editingShape.Move(dx, dy);
                ICommand shapeMovedCommand = CreateShapePropertyChangedCmd(undoShape, _editingShape);
                undoCommands.Add(shapeMovedCommand);
            }
        }

        /// <summary>
        /// Preview of an external move: a copy shifted by (dx,dy). The live shape stays where it
        /// is.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (IsShapeEditable(_editingShape))
            {
                IxtadorShape movingShape = _editingShape.Clone();
                movingShape.Move(dx, dy);
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShape(movingShape);
            }
        }

        /// <summary>
        /// Commits the rotation about the anchor. State becomes ShapeEdited, so the next press only
        /// returns to idle. Completion is raised with TerminationOccurred false and a view refresh,
        /// and the action keeps running. The undo command pairs the clone taken before Rotate with
        /// the rotated live shape.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            _eventAction = EventAction.ShapeEdited;
            ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(36258));
            IxtadorShape startingShape = _editingShape.Clone();
            _editingShape.Rotate(rotationAngle, RotationRefPoint);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            ActionResultEventArgs args = new ActionResultEventArgs();
            args.TerminationOccurred = false;
            args.RefreshView = true;
            PerformActionCompleted(args);
            _editingShape.InvalidateShape();
            ICommand shapeRotatedCommand = CreateShapePropertyChangedCmd(startingShape, _editingShape);
            token.AddCommand(shapeRotatedCommand);
            this.IActionReceiver.UndoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// Rotates the preview copy step by step. Only the difference from the last drawn angle is
        /// applied: calls with 10 and then 25 degrees rotate by 10 and then 15, for 25 in total.
        /// This depends on MouseDown having reset _baseAngle together with a new clone. Images are
        /// shown by their rotated boundary rectangle instead of the picture.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int lineStrokeColor = this.IActionReceiver.Environment.EditingShapeColor;
            _startingShape.Rotate(rotationAngle - _baseAngle, rotationRefPoint);
            graphics.SetDrawingColor(lineStrokeColor);
            if (_startingShape.ShapeType != IxtadorShapeType.Image)
            {
                graphics.DrawShape(_startingShape);
            }
            else
            {
                IxtadorRectangle boundaryBox = IxtadorRectangle.Create();
                if (_startingShape.Boundary(boundaryBox))
                {
                    graphics.DrawRectangle(boundaryBox);
                }
            }
            _baseAngle = rotationAngle;
        }

        /// <summary>
        /// Rotation driven from outside the action. It changes the live shape and appends one undo
        /// command, so undoCommands must not be null.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(_editingShape))
            {
                if (ShapeRotatable)
                {
                    IxtadorShape undoShape = _editingShape.Clone();
                    _editingShape.Rotate(rotationAngle, rotationRefPoint);
                    ICommand shapeRotatedCommand = CreateShapePropertyChangedCmd(undoShape, _editingShape);
                    undoCommands.Add(shapeRotatedCommand);
                }
            }
        }
    }
}
