/*
 * Lets the user extend open lines, open polylines and open circular or elliptical arcs, one
 * clicked shape at a time, in a repeating loop. Initialize gathers every Line, Polyline and
 * EllipticalArc in the document into _shapes, which is both the candidate set handed to
 * ExtendAlgorithm and what Draw paints in the highlight color. Each click runs through a
 * ShapeGettingAction whose validation handler trims the pick to one extensible, unlocked shape.
 * When that action completes, the shape is extended under its own undo token, and a fresh
 * ShapeGettingAction is created for the next click. Escape and Terminate stop the current
 * selection action and raise ActionCompleted.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Algorithms;
using System.Windows.Forms;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Factory;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 도형 연장 동작을 수행하는 클래스입니다.
    /// </summary>
    public class ExtendingAction : IAction
    {
        /// <summary>
        /// Set in Initialize and used by nearly every other member, so Initialize must run before
        /// any event or Draw call reaches this action.
        /// </summary>
        private IActionReceiver _actionReceiver;
        /// <summary>
        /// Filled by getShapes; when a shape is replaced rather than edited in place, its slot here
        /// is swapped for the new shape.
        /// </summary>
        private IList<IxtadorShape> _shapes;

        /// <summary>
        /// Replaced by a new instance after each non-cancelled pick, so at most one selection
        /// action is attached to the receiver at a time.
        /// </summary>
        private ShapeGettingAction _selectionAction;
        /// <summary>
        /// Built on first use and reused, so every later menu request adds the same item instance.
        /// </summary>
        private ContextMenuItemInfo _contextMenu;

        private IxtadorShape _highlightShape;

        /// <summary>
        /// 동작 완료 시 발생하는 이벤트입니다.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// ExtendingAction의 새 인스턴스를 초기화합니다.
        /// </summary>
        public ExtendingAction()
        {
        }

        /// <summary>
        /// 선택 액션 완료 이벤트를 처리합니다.
        /// </summary>
        /// <param name="sender">이벤트 발신자</param>
        /// <param name="e">액션 결과 이벤트 인자</param>
        private void _selectionAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            // The finished selection action is detached first; a non-cancelled pick attaches a
            // replacement at the end of this handler, while a cancelled one leaves none, which
            // ends the click loop.
            _actionReceiver.RemoveAction(_selectionAction);

            if (!e.Cancelled)
            {
                // 도형 클릭 지점
                IxtadorPoint pickPoint = _selectionAction.ClickedPoint;
                List<IxtadorShape> pickShape = _selectionAction.AcquiredShapes;

                IxtadorShape newShape = null;

                // If either the clicked point or the acquired list is missing, nothing is edited,
                // but the selection is still cleared and a new selection action is still armed
                // below.
                if (pickShape != null && pickPoint != null)
                {
                    // 연장 기준선을 클릭 했을 때 작동 로직 체크
                    if (pickShape.Count > 0 && CheckOnlyExtensible(pickShape[0]))
                    {
                        // The algorithms work on a clone, so the picked shape stays untouched
                        // until a result exists; it is then either overwritten through Copy or
                        // replaced outright.
                        IxtadorShape shape = pickShape[0].Clone();

                        // 선을 클릭 하였을때 
                        switch (shape.ShapeType)
                        {
                            case IxtadorShapeType.Line:
                                {
                                    // Any case that leaves newShape null, whether from the
                                    // algorithm or from an unhandled shape, skips the undo token
                                    // and the edit below.
                                    newShape = ExtendAlgorithm.LineIntersection((IxtadorLine)shape, _shapes, pickPoint);
                                    break;
                                }
                            case IxtadorShapeType.Polyline:
                                {
                                    IxtadorPolyline polyline = shape as IxtadorPolyline;
                                    // Closed polylines are not extended here, so newShape stays
                                    // null for them.
                                    if (polyline.IsClosed == false)
                                    {
                                        // More than two vertices use the polyline routine; exactly
                                        // two are run as a temporary line and wrapped back into a
                                        // polyline; fewer than two produce nothing.
                                        if (polyline.Vertices.Count > 2)
                                        {
                                            newShape = ExtendAlgorithm.PolylineIntersection(polyline, _shapes, pickPoint);
                                        }
                                        else if (polyline.Vertices.Count == 2)
                                        {
                                            IxtadorLine tempLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                                            // Copy fills the temporary line's own point objects
                                            // from the vertices, so extending it does not move the
                                            // clone's vertices.
                                            tempLine.StartPoint.Copy(polyline.Vertices[0]);
                                            tempLine.EndPoint.Copy(polyline.Vertices[1]);

                                            newShape = ExtendAlgorithm.LineIntersection(tempLine, _shapes, pickPoint);

                                            if (newShape != null && newShape.ShapeType == IxtadorShapeType.Line)
                                            {
                                                IxtadorLine extendLine = (IxtadorLine)newShape;
                                                IxtadorPolyline returnPolyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);

                                                // The extended line's endpoint objects are added as
                                                // the new polyline's vertices, giving a two-vertex
                                                // polyline in place of the line result.
                                                returnPolyline.Vertices.Add(extendLine.StartPoint);
                                                returnPolyline.Vertices.Add(extendLine.EndPoint);
                                                newShape = returnPolyline;
                                            }
                                        }
                                    }
                                    break;
                                }
                            case IxtadorShapeType.EllipticalArc:
                                {
                                    IxtadorEllipticalArc extendArc = (IxtadorEllipticalArc)shape;

                                    // Both supported manipulator types call the same routine; any
                                    // other manipulator type leaves newShape null.
                                    if (extendArc.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc)
                                    {
                                        newShape = ExtendAlgorithm.ArcIntersection(extendArc, _shapes, pickPoint);
                                    }
                                    else if (extendArc.Manipulator.ManipulatorType == IxtadorManipulatorType.EllipticalArc)
                                    {
                                        newShape = ExtendAlgorithm.ArcIntersection(extendArc, _shapes, pickPoint);
                                    }
                                    break;
                                }
                        }

                        if (newShape != null)
                        {
                            // One token brackets each successful extension and is returned after
                            // the edit, so each extension becomes its own "Update Shape" undo
                            // step.
                            ActionToken actionToken = _actionReceiver.UndoRedoStack.IssueNewToken(
                                _actionReceiver.CanvasId,
                                "Update Shape");

                            // With matching manipulator types the original object is edited in
                            // place, which keeps references held by the document and by _shapes
                            // valid; otherwise the result is added as a new shape and the original
                            // is deleted.
                            if (newShape.Manipulator.ManipulatorType == pickShape[0].Manipulator.ManipulatorType)
                            {
                                // This clone is the before-state snapshot; it must be taken before
                                // Copy overwrites the original.
                                IxtadorShape shapeClone = pickShape[0].Clone();

                                pickShape[0].Copy(newShape);
                                _actionReceiver.ShapePropertyChanged(pickShape[0]);

                                ICommand command = CreateReplaceCommand(shapeClone, pickShape[0]);
                                actionToken.AddCommand(command);
                            }
                            else
                            {
                                _actionReceiver.AddNewShapes(newShape);
                                _actionReceiver.DeleteShapes(pickShape);

                                // IndexOf matches by reference; if the deleted shape is not found
                                // (-1), _shapes is left as it was.
                                int nIndex = _shapes.IndexOf(pickShape[0]);

                                if (nIndex >= 0)
                                {
                                    _shapes.RemoveAt(nIndex);
                                    _shapes.Insert(nIndex, newShape);
                                }
                            }

                            _actionReceiver.UndoRedoStack.ReturnToken(actionToken);

                            _actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                        }
                    }
                }

                // Runs after every non-cancelled pick, whether or not a shape changed, so the
                // highlighted selection never carries over to the next click.
                _actionReceiver.ClearSelectedShapes();

                _actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);

                // Re-arms the loop exactly as Initialize does: handler subscribed, action added to
                // the receiver, then initialized with the same validation delegate.
                _selectionAction = _actionReceiver.CreateShapeGettingAction();
                EventHandler<ShapeValidationEventArgs> RequestShapeValidation = new EventHandler<ShapeValidationEventArgs>(_selectionAction_RequestShapeValidation);
                _selectionAction.ActionCompleted += _selectionAction_ActionCompleted;

                _actionReceiver.AddAction(_selectionAction);
                _selectionAction.Initialize(_actionReceiver, SelectionMethods.ClickOnTheShape, RequestShapeValidation);
            }
        }

        /// <summary>
        /// 도형 선택 검증 이벤트를 처리합니다.
        /// </summary>
        /// <param name="sender">이벤트 발신자</param>
        /// <param name="e">도형 검증 이벤트 인자</param>
        private void _selectionAction_RequestShapeValidation(object sender, ShapeValidationEventArgs e)
        {
            // Edits the candidate list in place, and only shapes[0] decides the outcome. Example:
            // three shapes under the click with an unlocked open line first leaves just that line;
            // if a closed polyline comes first, the list is emptied and nothing is acquired.
            IList<IxtadorShape> shapes = e.SelectedShapeList;

            bool check = false;

            if (shapes != null)
            {
                if (shapes.Count > 0)
                {
                    if (CheckOnlyExtensible(shapes[0]))
                    {
                        check = true;
                    }
                    if (!check)
                    {
                        shapes.Clear();
                        return;
                    }
                    else
                    {
                        // Removes from the end down to index 1, so index 0 survives and no removal
                        // shifts an index still to be visited.
                        for (int i = shapes.Count - 1; i > 0; i--)
                        {
                            shapes.RemoveAt(i);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 컨텍스트 메뉴 항목 실행 이벤트를 처리합니다.
        /// </summary>
        /// <param name="sender">이벤트 발신자</param>
        /// <param name="e">이벤트 인자</param>
        private void _contextMenu_MenuItemExecuted(object sender, EventArgs e)
        {
            // The menu item asks the receiver to start the Extend operation rather than acting on
            // this instance directly.
            _actionReceiver.StartOperation(CanvasOperation.Extend);
        }

        /// <summary>
        /// 현재 Canvas의 도형을 가져옵니다.
        /// </summary>
        /// <returns>도형 목록</returns>
        private IList<IxtadorShape> getShapes()
        {
            // Filters by type alone, so closed polylines, locked shapes and other arc kinds still
            // become boundaries for ExtendAlgorithm and are drawn by Draw; the list is also stored
            // in _shapes as a side effect.
            IEnumerable<IxtadorShape> originalShapes = _actionReceiver.Document;

            _shapes = new List<IxtadorShape>();

            foreach (IxtadorShape shape in originalShapes)
            {
                if (shape.ShapeType != IxtadorShapeType.Line &&
                    shape.ShapeType != IxtadorShapeType.Polyline &&
                    shape.ShapeType != IxtadorShapeType.EllipticalArc)
                    continue;

                _shapes.Add(shape);
            }

            return _shapes;
        }

        /// <summary>
        /// 도형이 연장 가능한지 확인합니다.
        /// </summary>
        /// <param name="shape">도형</param>
        /// <returns>연장 가능 여부</returns>
        private bool CheckOnlyExtensible(IxtadorShape shape)
        {
            // A locked shape, or one in a locked layer, is rejected before its type is checked.
            bool result = false;

            if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(shape, _actionReceiver.Document))
            {
                result = Extensible(shape);
            }

            return result;
        }

        /// <summary>
        /// 연장 가능한 도형 타입인지 확인합니다.
        /// </summary>
        /// <param name="shape">도형</param>
        /// <returns>연장 가능 여부</returns>
        private static bool Extensible(IxtadorShape shape)
        {
            // Closed polylines have no free end to extend. Arcs qualify only while their selected
            // manipulator is CircularArc or EllipticalArc (an open arc).
            bool result = false;

            // The three checks are independent, and since a shape has only one ShapeType, at most
            // one can set result.
            if (shape.ShapeType == IxtadorShapeType.Line)
            {
                result = true;
            }

            if (shape.ShapeType == IxtadorShapeType.Polyline)
            {
                if (((IxtadorPolyline)shape).IsClosed == false)
                {
                    result = true;
                }
            }

            if (shape.ShapeType == IxtadorShapeType.EllipticalArc)
            {
                var arc = (IxtadorEllipticalArc)shape;

                if (arc.Manipulator.ManipulatorType == IxtadorManipulatorType.CircularArc
                    || arc.Manipulator.ManipulatorType == IxtadorManipulatorType.EllipticalArc)
                {
                    result = true;
                }
            }

            return result;
        }

        /// <summary>
        /// 교체 명령을 생성합니다.
        /// </summary>
        /// <param name="newShape">새로운 도형</param>
        /// <param name="oldShape">기존 도형</param>
        /// <returns>교체 명령</returns>
        private ICommand CreateReplaceCommand(IxtadorShape newShape, IxtadorShape oldShape)
        {
            // The layer and shape index let the property-change command locate the shape again on
            // undo and redo; a shape the receiver cannot locate throws instead.
            CompositeIndex layerIndex = _actionReceiver.FindShapeIndex(oldShape);
            if (layerIndex == null)
            {
                throw new ArgumentException("Invisible layer shape cannot be passed as an argument", "oldShape");
            }

            // The edited shape (oldShape) is the command's shape after the change, and the clone
            // taken before the edit (newShape) is its state before.
            return new ShapePropertyChangeCmd(_actionReceiver.UndoRedoTargetDocumentId, oldShape, newShape, layerIndex.ShapeIndex, layerIndex.LayerIndex);
        }

        /// <summary>
        /// 캔버스에 도형 연장 동작 영역을 그립니다.
        /// </summary>
        /// <param name="graphics">화면 그리기에 사용할 <see cref="IShapeDraw"/> 인터페이스의 인스턴스</param>
        public void Draw(IShapeDraw graphics)
        {
            // Every candidate in _shapes is painted in the highlight color on each redraw, not
            // just the one under the cursor.
            graphics.SetDrawingColor(_actionReceiver.Environment.ShapeHighlightingColor);
            graphics.DrawShapes(_shapes);
        }

        /// <summary>
        /// 컨텍스트 메뉴에 항목을 추가합니다.
        /// </summary>
        /// <param name="menus">메뉴 항목 목록</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
                throw new ArgumentNullException("menus");

            // The item is created once, and its handler restarts the Extend operation when the
            // item is chosen.
            if (_contextMenu == null)
                _contextMenu = new ContextMenuItemInfo("ShapeExtending", "Extending lines", new EventHandler(_contextMenu_MenuItemExecuted));

            menus.Add(_contextMenu);
        }

        /// <summary>
        /// 동작을 초기화합니다.
        /// </summary>
        /// <param name="actReceiver">동작 수신기</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
                throw new ArgumentNullException("actReceiver");

            _actionReceiver = actReceiver;
            // The candidate list is rebuilt on each Initialize, so it reflects the document at the
            // moment the operation starts.
            _shapes = getShapes();

            // With no candidates, the action completes at once, passing the same event arguments
            // the Escape path uses.
            if (_shapes.Count > 0)
            {
                _selectionAction = _actionReceiver.CreateShapeGettingAction();
                EventHandler<ShapeValidationEventArgs> RequestShapeValidation = new EventHandler<ShapeValidationEventArgs>(_selectionAction_RequestShapeValidation);
                _selectionAction.ActionCompleted += _selectionAction_ActionCompleted;

                _actionReceiver.AddAction(_selectionAction);
                _selectionAction.Initialize(_actionReceiver, SelectionMethods.ClickOnTheShape, RequestShapeValidation);
            }
            else
            {
                if (ActionCompleted != null)
                    ActionCompleted(this, new ActionResultEventArgs(true, true));

                _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// 키보드 키가 눌려진 이벤트를 처리합니다.
        /// </summary>
        /// <param name="keyEventArgs">캔버스 키 이벤트 인자</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
                throw new ArgumentNullException("keyEventArgs");

            // Escape stops the pending selection, reports completion and consumes the key; other
            // keys pass through untouched.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (_selectionAction != null)
                    _selectionAction.Terminate();

                if (ActionCompleted != null)
                    ActionCompleted(this, new ActionResultEventArgs(true, true));

                _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 키보드 키가 해제된 이벤트를 처리합니다.
        /// </summary>
        /// <param name="keyEventArgs">캔버스 키 이벤트 인자</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            // 별도 처리 없음
        }

        /// <summary>
        /// 마우스 버튼이 눌려진 이벤트를 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">캔버스 마우스 이벤트 인자</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException("mouseEventArgs");

            // Only left-button presses are consumed; other buttons stay unhandled for other
            // handlers.
            if (mouseEventArgs.Button == MouseButtons.Left) 
            {
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 마우스가 움직일 때 발생하는 이벤트를 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">캔버스 마우스 이벤트 인자</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException("mouseEventArgs");

            // Cleared on every move, so a stale value never outlives the pointer leaving a shape.
            _highlightShape = null;

            if (_selectionAction != null)
            {
                bool check = false;
                IList<IxtadorShape> sel = _selectionAction.AcquiredShapes;

                if (sel != null)
                {
                    if (sel.Count > 0)
                    {
                        _highlightShape = sel[0];
                        // Unlike CheckOnlyExtensible, this also treats hidden shapes and hidden
                        // layers as unavailable, giving the closed-hand cursor only over visible,
                        // unlocked shapes and the selecting cursor otherwise.
                        if (!CanvasUtil.IsShapeIsLockedOrInLockedLayerOrHiddenOrInHiddenLayer(_highlightShape, _actionReceiver.Document))
                        {
                            check = true;
                            _actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.ClosedHand);
                        }
                    }
                }
                if (!check)
                {
                    _actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                }
            }

            _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// 마우스 버튼이 해제된 이벤트를 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">캔버스 마우스 이벤트 인자</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            // 별도 처리 없음
        }

        /// <summary>
        /// 마우스 휠이 작동한 이벤트를 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">캔버스 마우스 이벤트 인자</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            // 별도 처리 없음
        }

        /// <summary>
        /// 동작을 종료합니다.
        /// </summary>
        public void Terminate()
        {
            // Terminate reports completion with arguments that differ from the Escape path in the
            // second value; both stop the pending selection first.
            if (_selectionAction != null)
            {
                _selectionAction.Terminate();
            }

            if (ActionCompleted != null)
                ActionCompleted(this, new ActionResultEventArgs(true, false));

            _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }
    }
}
