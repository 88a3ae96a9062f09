/*
 * Runs an interactive canvas action for editing a tray-marking layout. It draws the tray cells
 * with their marking text, selection fill and editing hotspots, and turns mouse and key input into
 * tray moves, rotations, reference-point changes and cell selection. Control flows through
 * actionState: a left press in Idle hit-tests the tray, a cell, the reference point and the angle
 * hotspot, which lead to a drag, a pushed point-getting sub-action or a pushed angle-getting
 * sub-action. Drags commit in MouseUp and sub-actions commit in their completion handlers, each
 * recording an undo command and setting RedrawRequired so Draw rebuilds the visual. Rebuilding
 * fills per-cell serial text by walking the cells in the tray's scan order. Initialize must run
 * before any drawing or input, since every path uses the action receiver.
 */
using ScanMaster.PropertyViewer.ViewModel;
using Ixtador.Forms.Cad;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using ScanMaster.Data.Automation.TrayMarking;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using ScanMaster.Data.SerialNumber;
using Ixtador.Forms.Cad.Snap;
using Ixtador.Framework.Text;
using ScanMaster.PropertyViewer.ViewModel.SerialNumber;
using Ixtador.Framework.UndoRedo;
using ScanMaster.Automation.TrayMarking;
using ScanMaster.Common;

namespace A
{
    /// <summary>
    /// 트레이 마킹 속성 액션을 정의합니다.
    /// </summary>
    internal class TrayLayoutAction : IAction
    {
        // 마킹 트레이 자동화 객체
        private TrayMarkingAutomationObject automationObject;
        // 전 상태 마킹 트레이 자동화 객체
        private TrayMarkingAutomationObject previousAutomationObject;
        // 실행 취소/ 다시 실행 스택
        private UndoRedoStack undoStack;
        // 인덱스
        private int objectIndex;
        // 트레이 마킹 객체 속성 뷰 모델
        private IScanProjectContext viewModel;
        // 아이템 뷰모델
        private ITrayMarkingEditorServices itemViewModel;
        // 액션 리시버
        private IActionReceiver actionReceiver;
        // 현재 액션 상태
        private TrayLayoutActionState actionState;
        // 점
        private IxtadorPoint lastMousePoint;
        // 점 획득 액션
        private PointGettingAction pointGettingAction;
        // 각도 획득 액션
        private AngleGettingAction angleGettingAction;
        // 트레이 상태를 시각적으로 표시하는 객체
        private TrayMarkingLayout trayVisual;
        // 스캔 버튼 클릭시 호출 하는 메서드를 카운트함.
        private int ctrlClickCount;

        /// <summary>
        /// 트레이 마킹 속성 액션 생성자
        /// </summary>
        /// <param name="automationObject">트레이 마킹 자동화 객체</param>
        /// <param name="itemViewModel">아이템 뷰모델</param>
        /// <param name="viewModel">트레이 마킹 객체 속성 뷰 모델</param>
        /// <param name="undoStack">실행 취소/ 다시 실행 스택</param>
        /// <param name="index">인덱스</param>
        public TrayLayoutAction(TrayMarkingAutomationObject automationObject, ITrayMarkingEditorServices itemViewModel, IScanProjectContext viewModel, UndoRedoStack undoStack, int index)
        {
            // The constructor only stores its arguments; the automation object is held by
            // reference and edited in place by drags and rotations. The action receiver is not set
            // here, so Initialize must be called before Draw or any input handler runs.
            this.automationObject = automationObject;
            this.viewModel = viewModel;
            this.undoStack = undoStack;
            objectIndex = index;
            this.itemViewModel = itemViewModel;
        }

        /// <summary>
        /// 액션 종료 이벤트
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// 컨텍스트 메뉴에 추가
        /// </summary>
        /// <param name="menus">메뉴 아이템 정보</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// 트레이 마킹 속성을 그립니다.
        /// </summary>
        /// <param name="graphics">그래픽 객체입니다.</param>
        public void Draw(IShapeDraw graphics)
        {
            // Converts the hotspot size from screen pixels to drawing units and caps it at 25
            // units. The result drives where cell text is placed and how large it is, so when the
            // view is zoomed far out, cell text stops growing. For example, a converted size of 40
            // is drawn as 25.
            float pixelSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
            if (pixelSize > 25)
                pixelSize = 25;
            // The tray visual is rebuilt only when the view model asks for a redraw or none exists
            // yet, and only in the state Idle, not while the tray is dragged or a point or an
            // angle is taken. Rebuilding also refills serial text, so it must not run on every
            // paint.
            if (!itemViewModel.RedrawRequired && trayVisual != null)
            {
                /// Do nothing.
            }
            else if (actionState == TrayLayoutActionState.Idle)
            {
                // Builds a fresh visual from the current automation object, which replaces any
                // text previously written into the old visual's cell shapes.
                trayVisual = TrayMarkingHelper.CreateLayout(automationObject, viewModel);

                // Runs before the cells are filled, so the fill below reads serial variable states
                // as this call leaves them.
                viewModel.SerialNumberServices.UpdateSerializationVariableStates();

                #region [!] ------------------------ INITIALIZE TEXT MARKING WITH VARIABLE

                LoadVariableTexts();

                #endregion

                // Fills each cell's serial text in scan order. Clearing RedrawRequired afterwards
                // keeps later paints from rebuilding and advancing the serial variables again.
                UpdateScanProgress();
                itemViewModel.RedrawRequired = false;
            }

            // Colors are converted once per paint, not once per cell: outlines orange, cell
            // numbers and marking shapes black, defect areas red and selected cells green.
            int cellOutlineColor = IxtadorColor.GetIxtadorColor(Color.DarkOrange);
            int cellNumberFontColor = IxtadorColor.GetIxtadorColor(Color.Black);
            int defectTextColor = IxtadorColor.GetIxtadorColor(Color.FromArgb(255, Color.Red));
            int doneTextColor = IxtadorColor.GetIxtadorColor(Color.FromArgb(255, Color.Green));

            // Each cell is drawn in layers: outline, border text, then either its marking shapes
            // or its red defect areas, and finally a green fill if selected. Because the green
            // fill comes last, it covers the cell's other content.
            foreach (var cell in trayVisual.Cells)
            {
                // 버튼 아우라인
                graphics.SetDrawingColor(cellOutlineColor);
                // A cell's outline is used both as the stroked border here and as the filled
                // polygon for a selected cell.
                graphics.DrawShapes(cell.Outline);

                // 트레이 테두리 텍스트 그리기
                if (!string.IsNullOrEmpty(cell.Text))
                {
                    // Both the text anchor and the text size scale with the capped pixel size, so
                    // the cell number stays in the same relative place at every zoom level.
                    IxtadorPoint pt = cell.LocalPointToGlobal(pixelSize);
                    SizeF size = cell.TextSize(pixelSize);
                    graphics.SetDrawingColor(cellNumberFontColor);
                    graphics.DrawText("굴림", FontStyle.Bold, pt.X, pt.Y, size.Height, cell.TextRadians, cell.Text);
                }

                // A cell with Marking set shows its marking shapes; otherwise each of its
                // MarkingShapes is filled in red. Each MarkingShapes entry must be a polyline, or
                // the cast below throws.
                if (cell.Marking)
                {
                    graphics.SetDrawingColor(cellNumberFontColor);
                    graphics.DrawShapes(cell.Shapes);
                }
                else
                {
                    graphics.SetDrawingColor(defectTextColor);
                    foreach (IxtadorShape auraShapes in cell.MarkingShapes)
                    {
                        // FillPolygon takes a polyline, so the general shape is cast before
                        // filling.
                        graphics.FillPolygon((IxtadorPolyline)auraShapes);
                    }
                }

                // 설비 마킹시 반환한 스캔 플래그가 true일 경우 마킹을 완료한 표시
                if (itemViewModel.IsCellSelected(cell.Id))
                {
                    // The green fill is drawn on top of everything already drawn for this cell.
                    graphics.SetDrawingColor(doneTextColor);
                    graphics.FillPolygon(cell.Outline);
                }
            }

            //엔드 포인트
            graphics.SetDrawingColor(cellOutlineColor);
            // Dash mode is switched on only for the tray outline and switched off again right
            // after, so later shapes draw with solid lines.
            graphics.EnableDashMode();
            graphics.DrawShapes(trayVisual.Outline);
            graphics.DisableDashMode();

            //마킹 트레이 오프셋
            if (actionState == TrayLayoutActionState.PreviewingOffset)
            {
                // Works on a clone so that moving the preview leaves trayVisual.Outline unchanged.
                // The clone is shifted so its second vertex's X and first vertex's Y land on the
                // tray location. For example, location (10, 20) with vertex[1].X = 4 and
                // vertex[0].Y = 5 gives a move of (6, 15).
                IxtadorPolyline cloneEndPointSquare = (IxtadorPolyline)((IxtadorShape)trayVisual.Outline[0] as IxtadorPolyline).Clone();
                float moveX = automationObject.MarkingTray.Location.X - cloneEndPointSquare.Vertices[1].X;
                float moveY = automationObject.MarkingTray.Location.Y - cloneEndPointSquare.Vertices[0].Y;
                cloneEndPointSquare.Move(moveX, moveY);
                graphics.EnableDashMode();
                graphics.DrawShapes(cloneEndPointSquare);
                graphics.DisableDashMode();
            }
            // 오프셋 포인트 히트 스팟
            else if (actionState == TrayLayoutActionState.Idle ||
                     actionState == TrayLayoutActionState.TakingReferencePoint ||
                     actionState == TrayLayoutActionState.AwaitingReferencePoint)
            {
                // The reference-point hotspot is drawn in Idle and while the reference point is
                // being awaited or taken. It is not drawn during a drag, an offset preview or a
                // turn preview.
                IxtadorPoint pt = new IxtadorPoint(itemViewModel.ReferencePoint.X, itemViewModel.ReferencePoint.Y);
                int normalHotspotColor = actionReceiver.Environment.EditableHotspotColor;
                int selectedHotspotColor = actionReceiver.Environment.EditingSelectedHotspotColor;
                float realHotspotSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
                int shapeColor = actionReceiver.Environment.EditingShapeColor;
                int hotspotColor = actionState == TrayLayoutActionState.Moving || actionState == TrayLayoutActionState.ReferencePointSelected ? selectedHotspotColor : normalHotspotColor;
                // The fixed radius of 90 shapes the arc and the arrow: the arc arguments become
                // 240 * 90 / 360 = 60 and 60 * 90 / 360 = 15, and the arrow length is 90 / 5 = 18.
                float radius = 90;
                // The arc reaches 100 hotspot sizes to the right of the reference point, and the
                // arrow is drawn at that end. HitTestAngleHotspot tests this same spot, so the
                // arrow is what the user clicks to rotate.
                float arcWidth = 100 * realHotspotSize;

                graphics.SetDrawingColor(shapeColor);
                graphics.DrawEditableHotspot(pt.X, pt.Y, realHotspotSize, hotspotColor);
                graphics.DrawCircle(pt.X, pt.Y, realHotspotSize);
                graphics.DrawEllipticalArc(pt.X, pt.Y, arcWidth, 0, 90, 240 * radius / 360, 60 * radius / 360);
                float arrowLength = radius / 5;
                graphics.DrawHotspotArrow(pt.X + arcWidth, pt.Y, arrowLength, 10 * realHotspotSize / 30, hotspotColor);
            }

            // 트레이 회전 핫 스팟
            if (actionState == TrayLayoutActionState.PreviewingTurn)
            {
                // Only drawn while previewing a turn: a small selected hotspot at the reference
                // point, a circle of half the hotspot size, and a dashed copy of the tray outline
                // rotated by the angle acquired so far. It reads angleGettingAction, so that
                // sub-action must exist in this state.
                float radius = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize) / 2;
                graphics.DrawEditableHotspot(itemViewModel.ReferencePoint.X, itemViewModel.ReferencePoint.Y, radius / 2, actionReceiver.Environment.EditingSelectedHotspotColor);
                graphics.DrawCircle(itemViewModel.ReferencePoint.X, itemViewModel.ReferencePoint.Y, radius);
                // The outline is cloned before rotating, so the preview rotation never changes the
                // stored visual.
                IxtadorPolyline endPointSquare = (IxtadorPolyline)((IxtadorShape)trayVisual.Outline[0] as IxtadorPolyline).Clone();
                endPointSquare.Rotate(angleGettingAction.AcquiredAngle, itemViewModel.ReferencePoint);
                graphics.EnableDashMode();
                graphics.DrawShapes(endPointSquare);
                graphics.DisableDashMode();
            }
        }

        /// <summary>
        /// 초기화
        /// </summary>
        /// <param name="actReceiver">액션 리시버</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Every drawing, hit test and cursor change goes through this receiver, so it has to
            // be set before the action is used.
            actionReceiver = actReceiver;
        }

        /// <summary>
        /// 키를 눌렀을때 처리합니다.
        /// </summary>
        /// <param name="keyEventArgs">키 이벤트 인수</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // Escape ends the sub-action belonging to the current state, then always returns
                // to state Idle with the default cursor.
                if (actionState == TrayLayoutActionState.Moving)
                    angleGettingAction.Terminate();
                else if (actionState == TrayLayoutActionState.TakingReferencePoint)
                    pointGettingAction.Terminate();
                else if (actionState == TrayLayoutActionState.Idle)
                    itemViewModel.RefreshCells();

                // The state is reset even if it was already Idle, and the action-layer
                // invalidation repaints without the hotspot or preview of the abandoned state.
                actionState = TrayLayoutActionState.Idle;
                actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                keyEventArgs.Handled = true;
            }

            if (keyEventArgs.KeyCode == Keys.M)
            {
                // Ctrl+M triggers the same view-model call that Escape makes in state Idle.
                if (keyEventArgs.Control)
                {
                    // Marked as handled only when Control is held, so a plain M press stays
                    // unhandled.
                    itemViewModel.RefreshCells();
                    keyEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// 키가 올라갔을때 처리합니다.
        /// </summary>
        /// <param name="keyEventArgs">키 이벤트 인수</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 마우스 버튼이 눌렸을 때 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">마우스 이벤트 인수</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // Only the left button changes state; every button is still marked handled at the end
            // of this method.
            const MouseButtons leftButtonClicked = MouseButtons.Left;
            if (mouseEventArgs.Button == leftButtonClicked)
            {
                // A left click in state AwaitingReferencePoint moves straight to TakingReferencePoint without any hit testing.
                if (actionState == TrayLayoutActionState.AwaitingReferencePoint)
                {
                    actionState = TrayLayoutActionState.TakingReferencePoint;
                    mouseEventArgs.Handled = true;
                }
                else if (actionState == TrayLayoutActionState.Idle)
                {
                    // Set by HitTestCell only when a cell is found; it stays -1 otherwise and is
                    // never passed to the view model in that case.
                    int index = -1;

                    // The tray hit test runs first, and a cell is tested only when the press is
                    // not on the tray outline. The reference-point and angle-hotspot tests below
                    // run regardless, so a press on a hotspot can override the Moving state set
                    // here.
                    if (HitTestTray(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        actionState = TrayLayoutActionState.Moving;
                        // The drag is tracked as deltas from this point, and the clone is the
                        // before snapshot that MouseUp hands to the undo command.
                        lastMousePoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        previousAutomationObject = (TrayMarkingAutomationObject)automationObject.Clone();
                    }
                    else if (HitTestCell(mouseEventArgs.X, mouseEventArgs.Y, out index))
                    {
                        // Reads the live keyboard state rather than the event's modifiers, and
                        // requires Control alone: Control together with Shift does not match.
                        if (System.Windows.Forms.Control.ModifierKeys == Keys.Control)
                        {
                            if (ctrlClickCount > 0)
                                itemViewModel.DeselectCell(index);
                            else
                                itemViewModel.SelectCell(index, true);
                            ctrlClickCount++;
                        }
                        else
                        {
                            itemViewModel.SelectCell(index);
                            if (ctrlClickCount > 2)
                            {
                                itemViewModel.ClearSelection();
                                ctrlClickCount = 0;
                            }
                        }
                    }

                    // Pressing the reference point starts a point-getting sub-action. It is pushed
                    // onto the receiver, which then handles the picking, and its completion is
                    // routed to OnPointGettingCompleted.
                    if (HitTestReferencePoint(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        actionState = TrayLayoutActionState.TakingReferencePoint;

                        // 점 선택 액션을 생성합니다.
                        pointGettingAction = actionReceiver.CreatePointGettingAction();
                        pointGettingAction.Tooltip = actionReceiver.GetLocalizeString("SelectCenterPosition");
                        actionReceiver.PushAction(pointGettingAction);

                        List<IxtadorPoint> listPoint = new List<IxtadorPoint>();
                        // Tray width and height are the column and row counts times the first
                        // cell's size, so every cell is assumed to share that size. For example, 3
                        // columns of width 10 and 2 rows of height 5 give x = 30 and y = 10.
                        float x = automationObject.MarkingTray.ColumnCount * TrayExtensions.GetFirstCellSize(automationObject.MarkingTray).Width;
                        float y = automationObject.MarkingTray.RowCount * TrayExtensions.GetFirstCellSize(automationObject.MarkingTray).Height;
                        // The four tray corners are built unrotated from the tray location, at
                        // (0,0), (0,y), (x,y) and (x,0), and then rotated by the tray angle around
                        // the location. This keeps them on the drawn tray at any angle.
                        IxtadorPoint firstPoint = automationObject.MarkingTray.Location;
                        IxtadorPoint diagonalLineFirstPoint = new IxtadorPoint(firstPoint.X, firstPoint.Y + y);
                        IxtadorPoint diagonalLineSecondPoint = new IxtadorPoint(firstPoint.X + x, firstPoint.Y + y);
                        IxtadorPoint diagonalLineThirdPoint = new IxtadorPoint(firstPoint.X + x, firstPoint.Y);
                        diagonalLineFirstPoint.Rotate(automationObject.MarkingTray.Angle, firstPoint);
                        diagonalLineSecondPoint.Rotate(automationObject.MarkingTray.Angle, firstPoint);
                        diagonalLineThirdPoint.Rotate(automationObject.MarkingTray.Angle, firstPoint);
                        listPoint.Add(firstPoint);
                        listPoint.Add(diagonalLineFirstPoint);
                        listPoint.Add(diagonalLineSecondPoint);
                        listPoint.Add(diagonalLineThirdPoint);

                        // The snap points need an owning shape, so a polyline is built from cloned
                        // corners. Cloning keeps the snap data independent of listPoint.
                        List<ObjectSnapPoint> listObjectSnapPoint = new List<ObjectSnapPoint>();
                        IxtadorPolyline shape = (IxtadorPolyline)Ixtador.Framework.Factory.ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                        shape.Vertices.AddRange(Ixtador.Framework.Util.PointUtil.CreateClone(listPoint));
                        // Stepping by 2 takes corners 0 and 2: the tray location and its
                        // diagonally opposite corner. Only those two are offered as end-point
                        // snaps for the new reference point.
                        for (int i = 0; i < listPoint.Count; i += 2)
                        {
                            listObjectSnapPoint.Add(new ObjectSnapPoint(listPoint[i].Clone(), shape, ObjectSnappingTypes.EndPoint));
                        }
                        // Initialization comes after PushAction, and the completion handler is
                        // attached after Initialize.
                        pointGettingAction.Initialize(actionReceiver, listObjectSnapPoint);

                        // 하위 액션 종료 이벤트를 바인딩합니다.
                        pointGettingAction.ActionCompleted += OnPointGettingCompleted;
                    }

                    // Pressing the rotation arrow starts an angle-getting sub-action around the
                    // current reference point. The state becomes Moving, which is also the state
                    // Escape uses to terminate this sub-action.
                    if (HitTestAngleHotspot(mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        actionState = TrayLayoutActionState.Moving;

                        // 액션을 생성합니다.
                        angleGettingAction = actionReceiver.CreateAngleGettingAction();
                        actionReceiver.PushAction(angleGettingAction);

                        // The initial target point is a 2D copy of the reference point offset by
                        // (60, 60), so the reference point itself is not moved.
                        IxtadorPoint targetPoint = itemViewModel.ReferencePoint.Clone2D();
                        targetPoint.Move(60, 60);
                        angleGettingAction.Initialize(actionReceiver, itemViewModel.ReferencePoint, targetPoint);

                        // 하위 액션 종료 이벤트를 바인딩합니다.
                        angleGettingAction.ActionCompleted += OnAngleGettingCompleted;

                        angleGettingAction.ShowEndPointDirection = false;
                        angleGettingAction.AngleTooltip = actionReceiver.GetLocalizeString("AngleTooltip");
                        angleGettingAction.ReferencePointTooltip = actionReceiver.GetLocalizeString("SelectCenterPosition");
                        angleGettingAction.ReferenceDirectionTooltip = actionReceiver.GetLocalizeString("SelectReferenceDirection");
                    }
                }
            }

            // Every mouse press is consumed here, including right and middle presses that change
            // no state.
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// 마우스가 이동했을 때 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">마우스 이벤트 인수</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            float mouseMoveX = 0;
            float mouseMoveY = 0;

            // In Idle the cursor gives hover feedback: an open hand over the tray outline, the
            // selecting cursor elsewhere, and the inserting cursor over either hotspot. The
            // hotspot check runs last, so it wins where both match.
            if (actionState == TrayLayoutActionState.Idle)
            {
                if (HitTestTray(mouseEventArgs.X, mouseEventArgs.Y))
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.OpenHand);
                else
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);

                if (HitTestReferencePoint(mouseEventArgs.X, mouseEventArgs.Y) || HitTestAngleHotspot(mouseEventArgs.X, mouseEventArgs.Y))
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Inserting);
            }


            // Moves only apply while the left button is held; without it the event is left
            // unhandled.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                if (actionState == TrayLayoutActionState.Moving)
                {
                    actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.ClosedHand);
                    // The tray is moved by the distance since the previous event, not since the
                    // press. For example, a last point of (5, 5) and a mouse at (8, 4) move the
                    // tray by (3, -1).
                    mouseMoveX = mouseEventArgs.X - lastMousePoint.X;
                    mouseMoveY = mouseEventArgs.Y - lastMousePoint.Y;

                    TrayExtensions.MoveBy(automationObject.MarkingTray, mouseMoveX, mouseMoveY);
                    // Updating the stored point after each move makes the next delta incremental,
                    // so the moves add up exactly to the total drag.
                    lastMousePoint.Copy(mouseEventArgs.X, mouseEventArgs.Y);

                    actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                }

                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 마우스 입력을 끝냈을 때 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">이벤트 인수입니다.</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            // Marked handled first, so the release is consumed even when no drag is in progress.
            mouseEventArgs.Handled = true;

            // A drag is committed on button release. Per the existing comment, MouseUp can also
            // arrive in state Moving when a sub-action ends.
            if (actionState == TrayLayoutActionState.Moving)
            {
                // 마킹 트레이 오프셋 액션 하위 액션이 종료됬을 때 mouse up이 호출되여 여기에 추가시킴
                TrayLayout.Rebuild(automationObject);
                // Setting RedrawRequired makes the next Draw rebuild the visual. That rebuild
                // happens only in Idle, which this block sets before invalidating.
                itemViewModel.RedrawRequired = true;

                // 프로퍼티 변경 사항을 기록합니다.
                ActionToken token = undoStack.IssueNewToken(ROK.A(132022), EMJ.TrayViewer_TrayMarkingPropertyChanged);
                // The command holds the edited object and the before snapshot. The snapshot is
                // then re-cloned from the current state, so the next edit records its change
                // relative to this one rather than to the older state.
                ICommand command = new ScanMaster.Automation.TrayMarking.TrayMarkingObjectPropertyChangedCommand(objectIndex, automationObject, previousAutomationObject);
                previousAutomationObject = (TrayMarkingAutomationObject)automationObject.Clone();
                token.AddCommand(command);
                undoStack.ReturnToken(token);

                // Runs after the undo entry is stored, so the view model's layout update sees the
                // committed tray.
                itemViewModel.UpdateTrayLayout();

                // The state returns to Idle before the invalidation, so the repaint takes the
                // rebuild path in Draw.
                actionState = TrayLayoutActionState.Idle;
                actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, false);
            }
        }

        /// <summary>
        /// 마우스 휠 입력시 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">이벤트 인수입니다.</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            /// Do nothing.
        }

        /// <summary>
        /// 종료합니다.
        /// </summary>
        public void Terminate()
        {
            // The event is raised only when it has subscribers; with none, termination does
            // nothing.
            if (ActionCompleted != null)
                ActionCompleted(this, new ActionResultEventArgs(false, true));
        }

        /// <summary>
        /// 일반적인 스캔 트레이를을 표시합니다.
        /// </summary>
        private void UpdateScanProgress()
        {
            // The criteria dictionary is keyed by the same cell keys that ApplyScanResults looks
            // up for each cell.
            IList<SentinelArguments> listCell = trayVisual.Cells;
            // TrayMarkingHelper.CreateSerialUpdateCriteria groups the scanned entries by cell Index. Cells whose Index is not a key in
            // this dictionary are left unchanged.
            Dictionary<string, List<TraySerialUpdateItem>> scanCellDict = TrayMarkingHelper.CreateSerialUpdateCriteria(automationObject, viewModel, listCell);

            ApplyScanResults(scanCellDict);
        }

        /// <summary>
        /// 일반적인 스캔 진행을 표시합니다.
        /// </summary>
        private void ApplyScanResultsInRowOrder(Dictionary<string, List<TraySerialUpdateItem>> scanCellDict)
        {
            // Visits cells in the order given by GetRowOrderCellIndices and fills serial text only
            // for cells whose key has scan entries.
            IList<SentinelArguments> cells = trayVisual.Cells;

            // For lower starting cells this list is empty, so this method fills no cell for them.
            List<int> cellIndex = GetRowOrderCellIndices();

            for (int i = 0; i < cellIndex.Count; i++)
            {
                int cellIndexFillingDone = cellIndex[i];
                SentinelArguments cell = cells[cellIndexFillingDone];
                List<TraySerialUpdateItem> scanCells = null;

                // 스캔한 인덱스와 일치하는지 확인
                if (scanCellDict.ContainsKey(cell.Key))
                {
                    scanCells = scanCellDict[cell.Key];
                }

                // 스캔한 셀이 null값이 아닐 경우
                if (scanCells != null)
                {
                    // 셀의 셀넘버 텍스트를 변경 한다.
                    foreach (var shape in cell.Shapes)
                    {
                        // 셀번호 텍스트 채움
                        if (shape.ShapeType == IxtadorShapeType.Text ||
                            shape.ShapeType == IxtadorShapeType.Barcode ||
                            shape.ShapeType == IxtadorShapeType.PathText)
                        {
                            // Shapes whose settings lookup returns null carry no serial variable
                            // and keep their text.
                            SerialNumberVariableSettings variableSettings =
                                ScanMaster.AppObject.VectorDocumentUtil.GetSerialNumberVariableSettings(shape, viewModel.ScanProject);

                            if (variableSettings != null)
                            {
                                // Only cell-wise variables are written here. Each write advances
                                // the variable, so the next cell visited gets the next value.
                                if (variableSettings.SelectedSerialMarkingCriteria == TrayCellSerialMarkingCriteria.CellWise)
                                {
                                    var text = GetVariableState(variableSettings, true);
                                    ReplaceText(shape, text);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 행 순서의 셀 인덱스 목록을 가져옵니다.
        /// </summary>
        private List<int> GetRowOrderCellIndices()
        {
            // Returns plain row-major indices 0 to rows * columns - 1 for the two upper starting
            // cells, and an empty list for any other starting cell. For example, 2 rows and 3
            // columns give 0 to 5.
            int rowCount = automationObject.MarkingTray.RowCount;
            int columnCount = automationObject.MarkingTray.ColumnCount;
            ScanStartingCell startingCell = automationObject.MarkingTray.StartingCell;

            List<int> resultList = new List<int>();

            // 스캔 순서에 따라 리스트의 인덱스를 등록합니다
            if (startingCell == ScanStartingCell.UpperLeft || startingCell == ScanStartingCell.UpperRight)
            {
                for (int i = 0; i < rowCount * columnCount; i++)
                {
                    resultList.Add(i);
                }
            }

            return resultList;
        }

        /// <summary>
        /// 오른쪽 아래 스캔 진행을 표시합니다.
        /// </summary>
        private void ApplyScanResultsFromLowerRows(Dictionary<string, List<TraySerialUpdateItem>> scanCellDict)
        {
            // Follows the same fill rule as the other scan-result methods, but visits cells in the
            // order given by GetLowerRowCellIndices.
            IList<SentinelArguments> cells = trayVisual.Cells;
            List<int> cellIndex = GetLowerRowCellIndices();

            for (int i = 0; i < cellIndex.Count; i++)
            {
                int cellIndexFillingDone = cellIndex[i];
                SentinelArguments cell = cells[cellIndexFillingDone];
                List<TraySerialUpdateItem> scanCells = null;

                // 스캔한 인덱스와 일치하는지 확인
                if (scanCellDict.ContainsKey(cell.Key))
                {
                    scanCells = scanCellDict[cell.Key];
                }

                // 스캔한 셀이 null값이 아닐 경우
                if (scanCells != null)
                {
                    // 셀의 셀넘버 텍스트를 변경 한다.
                    foreach (var shape in cell.Shapes)
                    {
                        // 셀번호 텍스트 채움
                        if (shape.ShapeType == IxtadorShapeType.Text ||
                            shape.ShapeType == IxtadorShapeType.Barcode ||
                            shape.ShapeType == IxtadorShapeType.PathText)
                        {
                            SerialNumberVariableSettings variableSettings =
                                ScanMaster.AppObject.VectorDocumentUtil.GetSerialNumberVariableSettings(shape, viewModel.ScanProject);

                            if (variableSettings != null)
                            {
                                if (variableSettings.SelectedSerialMarkingCriteria == TrayCellSerialMarkingCriteria.CellWise)
                                {
                                    var text = GetVariableState(variableSettings, true);
                                    ReplaceText(shape, text);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 오른쪽 아래 스캔 진행을 표시합니다.
        /// </summary>
        private List<int> GetLowerRowCellIndices()
        {
            // For the upper starting cells the result is plain row-major order 0 to rows * columns
            // - 1, as in GetRowOrderCellIndices.
            int rowCount = automationObject.MarkingTray.RowCount;
            int columnCount = automationObject.MarkingTray.ColumnCount;
            ScanStartingCell startingCell = automationObject.MarkingTray.StartingCell;

            List<int> resultList = new List<int>();

            // 스캔 순서에 따라 리스트의 인덱스를 등록합니다
            if (startingCell == ScanStartingCell.UpperLeft || startingCell == ScanStartingCell.UpperRight)
            {
                for (int i = 0; i < rowCount * columnCount; i++)
                {
                    resultList.Add(i);
                }
            }
            // 스캔 방향 처리 W 자 스캔
            else if (startingCell == ScanStartingCell.LowerLeft || startingCell == ScanStartingCell.LowerRight)
            {
                for (int i = rowCount - 1; i >= 0; i -= 2)
                {
                    for (int j = 0; j < columnCount; j++)
                    {
                        resultList.Add(i * columnCount + j);
                    }
                }
            }

            return resultList;
        }

        /// <summary>
        /// 스캔 순서에 따라 스캔 진행을 표시합니다.
        /// </summary>
        private void ApplyScanResults(Dictionary<string, List<TraySerialUpdateItem>> scanCellDict)
        {
            // Cells are indexed by position, so trayVisual.Cells must hold at least rows * columns
            // cells in row-major order, or the lookup below goes out of range.
            IList<SentinelArguments> cells = trayVisual.Cells;
            // The visit order decides which serial value each cell receives. For example, with a
            // variable at 100 and the order 2, 1, 0, cell 2 gets 100, cell 1 gets the next value,
            // and cell 0 the one after that.
            List<int> cellIndex = GetScanOrderCellIndices();

            for (int i = 0; i < cellIndex.Count; i++)
            {
                int cellIndexFillingDone = cellIndex[i];
                SentinelArguments cell = cells[cellIndexFillingDone];
                List<TraySerialUpdateItem> scanCells = null;

                // 스캔한 인덱스와 일치하는지 확인
                if (scanCellDict.ContainsKey(cell.Key))
                {
                    scanCells = scanCellDict[cell.Key];
                }

                // 스캔한 셀이 null값이 아닐 경우
                if (scanCells != null)
                {
                    // 셀의 셀넘버 텍스트를 변경 한다.
                    foreach (var shape in cell.Shapes)
                    {
                        // 셀번호 텍스트 채움
                        if (shape.ShapeType == IxtadorShapeType.Text ||
                            shape.ShapeType == IxtadorShapeType.Barcode ||
                            shape.ShapeType == IxtadorShapeType.PathText)
                        {
                            SerialNumberVariableSettings variableSettings =
                                ScanMaster.AppObject.VectorDocumentUtil.GetSerialNumberVariableSettings(shape, viewModel.ScanProject);

                            if (variableSettings != null)
                            {
                                // Each matching shape in a cell advances its variable once. A cell
                                // with two shapes bound to the same cell-wise variable therefore
                                // receives two successive values.
                                if (variableSettings.SelectedSerialMarkingCriteria == TrayCellSerialMarkingCriteria.CellWise)
                                {
                                    var text = GetVariableState(variableSettings, true);
                                    ReplaceText(shape, text);
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 스캔 시작 셀과 스캔 방향에 따른 셀 인덱스 목록을 가져옵니다.
        /// </summary>
        private List<int> GetScanOrderCellIndices()
        {
            // Builds the order in two stages: the starting cell first fixes a row-by-row base
            // list, then the scan direction reorders that base list. The examples below use 2 rows
            // and 3 columns, whose row-major cells are 0 1 2 in row 0 and 3 4 5 in row 1.
            int rowCount = automationObject.MarkingTray.RowCount;
            int columnCount = automationObject.MarkingTray.ColumnCount;
            ScanStartingCell startingCell = automationObject.MarkingTray.StartingCell;
            CellScanDirection scanDirection = automationObject.MarkingTray.ScanDirection;

            List<int> resultList = new List<int>();

            // 스캔 순서에 따라 리스트의 인덱스를 등록합니다
            if (startingCell == ScanStartingCell.UpperLeft)
            {
                // 좌측 상단 스캔 => 작은 인덱스에서 부터 큰인덱스(전체행열)까지 오름차순으로 정렬
                for (int i = 0; i < rowCount * columnCount; i++)
                {
                    // Upper left: 0, 1, 2, 3, 4, 5.
                    resultList.Add(i);
                }
            }
            else if (startingCell == ScanStartingCell.UpperRight)
            {
                // 상단 오른쪽 스캔 => 큰 인덱스에서 부터 오름차순으로 행에 해당 하는 리스트 인덱스 정렬
                for (int i = rowCount * columnCount - 1; i >= 0; i--)
                {
                    // Upper right is the full reverse: 5, 4, 3, 2, 1, 0.
                    resultList.Add(i);
                }
            }
            else if (startingCell == ScanStartingCell.LowerLeft || startingCell == ScanStartingCell.LowerRight)
            {
                // 하단 왼쪽 스캔
                if (startingCell == ScanStartingCell.LowerLeft)
                {
                    // Lower left walks the rows top to bottom, each right to left: 2, 1, 0, 5, 4,
                    // 3.
                    for (int i = 0; i < rowCount; i++)
                    {
                        for (int j = columnCount - 1; j >= 0; j--)
                        {
                            resultList.Add(i * columnCount + j);
                        }
                    }
                }
                // 하단 오른쪽 스캔
                else if (startingCell == ScanStartingCell.LowerRight)
                {
                    // Lower right walks the rows bottom to top, each left to right: 3, 4, 5, 0, 1,
                    // 2.
                    for (int i = rowCount - 1; i >= 0; i--)
                    {
                        for (int j = 0; j < columnCount; j++)
                        {
                            resultList.Add(i * columnCount + j);
                        }
                    }
                }
            }

            // 세로 처리
            List<int> resultListVertical = new List<int>();
            // Reused for each reversed row or column; it is cleared before each use, and AddRange
            // copies its items, so reusing it does not disturb earlier entries.
            List<int> revertList = new List<int>();

            // 세로 스캔 => 행으로 정렬 함
            if (scanDirection == CellScanDirection.Horizontal)
            {
                // Horizontal uses the base list unchanged. Any scanDirection value not matched
                // below leaves the result empty, so no cell is filled.
                resultListVertical = resultList;
            }
            // 지그 재그 스캔 처리 (S 자 스캔)
            else if (scanDirection == CellScanDirection.HorizontalSerpentine)
            {
                // Each group of columnCount entries in the base list is treated as a row, and odd
                // rows are reversed. From the upper-left base this gives 0, 1, 2, 5, 4, 3.
                for (int i = 0; i < rowCount; i++)
                {
                    if (i % 2 == 0)
                    {
                        for (int j = 0; j < columnCount; j++)
                        {
                            resultListVertical.Add(resultList[i * columnCount + j]);
                        }
                    }
                    else
                    {
                        revertList.Clear();

                        for (int j = 0; j < columnCount; j++)
                        {
                            revertList.Add((resultList[i * columnCount + j]));
                        }

                        revertList.Reverse();

                        resultListVertical.AddRange(revertList);
                    }
                }
            }
            // 세로 지그재그 스캔 처리
            else if (scanDirection == CellScanDirection.Vertical)
            {
                // The base list is laid back into a rows by columns matrix so it can be read
                // column by column. From the upper-left base this gives 0, 3, 1, 4, 2, 5.
                int[,] sourceMatrix = new int[rowCount, columnCount];
                for (int i = 0; i < rowCount; i++)
                {
                    for (int j = 0; j < columnCount; j++)
                    {
                        sourceMatrix[i, j] = resultList[i * columnCount + j];
                    }
                }

                for (int j = 0; j < columnCount; j++)
                {
                    for (int i = 0; i < rowCount; i++)
                    {
                        resultListVertical.Add(sourceMatrix[i, j]);
                    }
                }
            }
            else if (scanDirection == CellScanDirection.VerticalSerpentine)
            {
                // Reads the same matrix column by column, reversing odd columns. From the
                // upper-left base this gives 0, 3, 4, 1, 2, 5.
                int[,] sourceMatrix = new int[rowCount, columnCount];
                for (int i = 0; i < rowCount; i++)
                {
                    for (int j = 0; j < columnCount; j++)
                    {
                        sourceMatrix[i, j] = resultList[i * columnCount + j];
                    }
                }

                // 뒤로가는 상하 좌우 S자 Vertical
                for (int j = 0; j < columnCount; j++)
                {
                    if (j % 2 == 0)
                    {
                        for (int i = 0; i < rowCount; i++)
                        {
                            resultListVertical.Add(sourceMatrix[i, j]);
                        }
                    }
                    else
                    {
                        revertList.Clear();
                        for (int i = 0; i < rowCount; i++)
                        {
                            revertList.Add(sourceMatrix[i, j]);
                        }

                        revertList.Reverse();

                        resultListVertical.AddRange(revertList);
                    }
                }
            }

            return resultListVertical;
        }

        /// <summary>
        /// 텍스트 요소를 교체합니다.
        /// </summary>
        /// <param name="shape">도형 객체입니다.</param>
        /// <param name="replacedText">교체할 문자열입니다.</param>
        private void ReplaceText(IxtadorShape shape, string replacedText)
        {
            if (shape.ShapeType == IxtadorShapeType.Text)
            {
                // Plain text is replaced through the framework helper, barcodes through their
                // settings text, and path text by building RTF. Shapes of any other type are left
                // unchanged.
                Ixtador.Framework.Util.TextUtil.SetText((IxtadorText)shape, replacedText);
            }
            else if (shape.ShapeType == IxtadorShapeType.PathText)
            {
                // Writes the replacement to the console as diagnostic output before the path text
                // is rebuilt.
                Console.WriteLine(@"PathText는 RTF 형식을 제공해야합니다." + replacedText);

                var pathText = (IxtadorPathText)shape;

                RtfTextScale scale = new RtfTextScale();

                // The new RTF is generated from the shape's current RTF text together with the
                // replacement string.
                pathText.Text = scale.GenerateRtfTextWithText(pathText.Text, replacedText);
            }
            else if (shape.ShapeType == IxtadorShapeType.Barcode)
            {
                ((IxtadorBarcode)shape).BarcodeSettings.Text = replacedText;
            }
        }

        /// <summary>
        /// 변수의 현재 상태를 GET합니다.
        /// </summary>
        private string GetVariableState(SerialNumberVariableSettings variableSettings)
        {
            // Reads the variable's state without advancing it, unlike the overload that takes an
            // increase flag.
            return viewModel.SerialNumberServices.GetState(variableSettings.VariableId, true);
        }

        private void RefreshVariableState(SerialNumberVariableSettings variableSettings)
        {
            string currentState = viewModel.SerialNumberServices.GetState(variableSettings.VariableId, true);
        }

        /// <summary>
        /// 변수의 현재 상태를 GET합니다.
        /// </summary>
        private string GetVariableState(SerialNumberVariableSettings variableSettings, bool increase)
        {
            // The cell takes the variable's current text; with increase the variable then moves to
            // its next value for the next cell.
            string currentState = viewModel.SerialNumberServices.GetState(variableSettings.VariableId, true);
            // State is read before advancing, so the returned text is the value in effect at the
            // time of the call.
            if (increase)
                viewModel.SerialNumberServices.MoveNextState(variableSettings.VariableId);
            return currentState;
        }

        /// <summary>
        /// 변수의 현재 상태를 RESET합니다.
        /// </summary>
        /// <param name="variableSettings"></param>
        private void ResetVariableState(SerialNumberVariableSettings variableSettings)
        {
            // Resets the variable's state through the serial number services.
            viewModel.SerialNumberServices.ResetState(variableSettings.VariableId);
        }

        /// <summary>
        /// 스캔 트레이 오프셋 변경 마우스를 클릭 했을 때
        /// </summary>
        private bool HitTestTray(float x, float y)
        {
            // The selection tolerance is converted from pixels to drawing units, so the grab
            // distance stays the same on screen at any zoom. With no visual yet, which is the case
            // until the first Draw in Idle, nothing is hit.
            float pixelSize = actionReceiver.DistanceToReal(actionReceiver.Environment.SelectionPixelDistance); // 픽셀 사이즈
            if (trayVisual != null)
                return TrayMarkingHelper.IsNearCellOutline(pixelSize, new IxtadorPoint(x, y), trayVisual);

            return false;
        }

        /// <summary>
        /// 트레이 회전 기준 좌표 오프셋을 클릭했을 때
        /// </summary>
        private bool HitTestReferencePoint(float x, float y)
        {
            // Tests a square box, not a circle, of half the hotspot size on each side of the
            // reference point, with strict bounds. For example, a hotspot of 4 units gives a hit
            // only within 2 units on both axes.
            float pixelSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize) / 2; // 픽셀 사이즈

            if (Math.Abs(x - itemViewModel.ReferencePoint.X) < pixelSize)
                if (Math.Abs(y - itemViewModel.ReferencePoint.Y) < pixelSize)
                    return true;

            return false;
        }

        /// <summary>
        /// 트레이 회전 각도 오프셋을 클릭했을 때
        /// </summary>
        private bool HitTestAngleHotspot(float x, float y)
        {
            // Only X is set on this point; Y is taken from the reference point in the check below.
            IxtadorPoint pt = new IxtadorPoint();
            float pixelSize = actionReceiver.DistanceToReal(actionReceiver.Environment.HotspotPixelSize);
            // Uses the same 100-hotspot offset as the arrow drawn in Draw. For example, a hotspot
            // of 0.5 units places the target 50 units right of the reference point, with a
            // tolerance of 0.25 units on each axis.
            float editingHotspotSize = 100 * pixelSize; // 트레이 회전 각도 오프셋 (화살표)
            pt.X = itemViewModel.ReferencePoint.X + editingHotspotSize;

            if (Math.Abs(x - pt.X) < pixelSize / 2)
                if (Math.Abs(y - itemViewModel.ReferencePoint.Y) < pixelSize / 2)
                    return true;
            return false;
        }

        /// <summary>
        /// 스캔 플래그를 이용하여 셀 히트 테스트
        /// </summary>
        private bool HitTestCell(float x, float y, out int index)
        {
            // Without a visual there are no cells to test, so the result is false with index -1.
            if (trayVisual != null)
            {
                return TrayMarkingHelper.FindCellContaining(new IxtadorPoint(x, y), trayVisual, out index);
            }

            index = -1;
            return false;
        }

        /// <summary>
        /// 하위 액션 종료 이벤트 메서드입니다.
        /// </summary>
        private void OnAngleGettingCompleted(object sender, ActionResultEventArgs e)
        {
            // The sub-action is removed from the receiver whether it completed or was terminated.
            // On termination nothing else changes here.
            actionReceiver.RemoveAction(angleGettingAction);

            if (e.TerminationOccurred == false)
            {
                // 트레이 오프셋 회전
                TrayExtensions.RotateBy(automationObject.MarkingTray, angleGettingAction.AcquiredAngle, itemViewModel.ReferencePoint);
                TrayLayout.Rebuild(automationObject);
                itemViewModel.RedrawRequired = true;

                // 프로퍼티 변경 사항을 기록합니다.
                ActionToken token = undoStack.IssueNewToken(ROK.A(132770), EMJ.TrayViewer_TrayMarkingPropertyChanged);
                // As in MouseUp, the command is built before previousAutomationObject is
                // re-cloned, so the command holds the state from before the rotation.
                ICommand command = new ScanMaster.Automation.TrayMarking.TrayMarkingObjectPropertyChangedCommand(objectIndex, automationObject, previousAutomationObject);
                previousAutomationObject = (TrayMarkingAutomationObject)automationObject.Clone();
                token.AddCommand(command);
                undoStack.ReturnToken(token);

                itemViewModel.UpdateTrayLayout();

                actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, false);

                // 전체 액션 종료
                actionState = TrayLayoutActionState.Idle;
            }
        }

        /// <summary>
        /// 하위 액션 종료 이벤트 메서드
        /// </summary>
        private void OnPointGettingCompleted(object sender, ActionResultEventArgs e)
        {
            // Removed first so the point-getting sub-action no longer receives input, whatever the
            // outcome.
            actionReceiver.RemoveAction(pointGettingAction);

            if (!e.TerminationOccurred)
            {
                ActionToken token = undoStack.IssueNewToken(ROK.A(132790), EMJ.TrayViewer_TrayMarkingPropertyChanged);
                // The old point is cloned before Copy, because Copy overwrites the view model's
                // reference point in place and the undo command needs the old value.
                IxtadorPoint originPt = itemViewModel.ReferencePoint.Clone();
                itemViewModel.ReferencePoint.Copy(pointGettingAction.AcquiredPoint);

                // Only the reference point changes, so no tray rebuild or redraw flag is needed;
                // the next repaint draws the hotspot at the new point.
                ICommand command = new ScanMaster.Automation.TrayMarking.TrayAutomationObjectReferencePointChangedCommad(objectIndex, itemViewModel.ReferencePoint, originPt);
                token.AddCommand(command);
                undoStack.ReturnToken(token);

                actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers, false);
                actionState = TrayLayoutActionState.Idle;
            }
        }

        private void LoadVariableTexts()
        {
            foreach (SentinelArguments cellVM in trayVisual.Cells)
            {
                string text = cellVM.Text;
            }
        }
    }
}
