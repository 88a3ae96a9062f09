/*
 * Inserts an axis-aligned rectangle from two corner points. A first point-getting action supplies
 * the start corner, and its completion handler chains a second one seeded with that corner. The
 * second handler turns both corners into a closed four-vertex polyline with a rectangle
 * manipulator, adds it under one undo token and selects it. If the corners share an x or a y, no
 * shape is made and a new second point is requested. The state tells KeyDown and Terminate which
 * point action to stop, and Draw previews the rectangle from what both actions currently hold.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Factory;

namespace Ixtador.Forms.Cad.Insert
{
    public class Rectangle2PtInsertingAction : IAction
    {
        #region private members of class RectangleInsertingAction
        /// <summary>
        /// A is idle or finished, B awaits the start corner from pgAction0, and C awaits the
        /// opposite corner from pgAction1.
        /// </summary>
        enum ActionState { A, B, C }
        private PointGettingAction pgAction0;
        private PointGettingAction pgAction1;
        private IActionReceiver actionReceiver;
        private ActionState state;
        #endregion

        /// <summary>
        /// 새로운 사각형의 항목이 완료된 시점을 알리는 이벤트임
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        #region public members of class RectangleInsertingAction
        public Rectangle2PtInsertingAction()
        {
            this.state = ActionState.A;
        }

        /// <summary>
        /// Removes pgAction0 whatever the outcome. On success it starts pgAction1 and copies the
        /// start corner into it, so the preview begins as a zero-size rectangle at that corner. On
        /// cancel nothing else happens and the state stays B.
        /// </summary>
        void pgAction0_ActionCompleted(object sender, ActionResultEventArgs args)
        {
            this.actionReceiver.RemoveAction(this.pgAction0);

            if (!args.IsCanceled)
            {
                this.pgAction1 = this.actionReceiver.CreatePointGettingAction();
                this.pgAction1.Tooltip = this.actionReceiver.GetLocalizeString("End");
                this.actionReceiver.PushAction(this.pgAction1);
                this.pgAction1.Initialize(this.actionReceiver);
                this.pgAction1.ActionCompleted += new EventHandler<ActionResultEventArgs>(pgAction1_ActionCompleted);
                this.pgAction1.AcquiredPoint = this.pgAction0.AcquiredPoint.ToIxtadorPoint(); ;

                this.state = ActionState.C;
            }
        }

        /// <summary>
        /// Builds the rectangle once the second corner is accepted. Both coordinates must differ
        /// from the start corner, because an equal x or y gives zero width or height.
        /// </summary>
        void pgAction1_ActionCompleted(object sender, ActionResultEventArgs args)
        {
            this.actionReceiver.RemoveAction(this.pgAction1);

            if (!args.IsCanceled)
            {
                float _sx = this.pgAction0.AcquiredPoint.X;
                float _sy = this.pgAction0.AcquiredPoint.Y;
                float _ex = this.pgAction1.AcquiredPoint.X;
                float _ey = this.pgAction1.AcquiredPoint.Y;

                if (_sx != _ex && _sy != _ey)
                {
                    IxtadorPolyline polyline = (IxtadorPolyline)ShapeFactory.CreateShape(IxtadorShapeType.Polyline);
                    // Normalizing with min and max makes the vertex order independent of
                    // direction: start (30,40) and end (10,20) give (10,20), (30,20), (30,40),
                    // (10,40).
                    float _minX = Math.Min(_sx, _ex);
                    float _maxX = Math.Max(_sx, _ex);
                    float _minY = Math.Min(_sy, _ey);
                    float _maxY = Math.Max(_sy, _ey);
                    polyline.Vertices.Add(new IxtadorPoint(_minX, _minY));
                    polyline.Vertices.Add(new IxtadorPoint(_maxX, _minY));
                    polyline.Vertices.Add(new IxtadorPoint(_maxX, _maxY));
                    polyline.Vertices.Add(new IxtadorPoint(_minX, _maxY));
                    polyline.Closed = true;
                    // The rectangle manipulator is attached before the shape is added, so the
                    // inserted polyline carries it from the start.
                    polyline.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.Rectangle);
                    ActionToken token = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, "Insert Rectangle");
                    this.actionReceiver.AddNewShapes(polyline);
                    this.actionReceiver.UndoRedoStack.ReturnToken(token);
                    this.actionReceiver.ClearSelectedShapes();
                    this.actionReceiver.AddToSelectedShapes(polyline);

                    // State A marks the rectangle as done before the repaint and ActionCompleted.
                    this.state = ActionState.A;

                    this.actionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    if (this.ActionCompleted != null)
                        this.ActionCompleted(this, new ActionResultEventArgs());
                }
                else
                {
                    // Degenerate case, such as start (10,5) and end (10,20): the second corner is
                    // requested again from the same start corner. This replacement action gets no
                    // tooltip.
                    this.pgAction1 = this.actionReceiver.CreatePointGettingAction();
                    this.actionReceiver.PushAction(this.pgAction1);
                    this.pgAction1.Initialize(this.actionReceiver);
                    this.pgAction1.ActionCompleted += new EventHandler<ActionResultEventArgs>(pgAction1_ActionCompleted);
                    this.pgAction1.AcquiredPoint = this.pgAction0.AcquiredPoint.ToIxtadorPoint(); ;

                    this.state = ActionState.C;
                }
            }
        }

        /// <summary>
        /// Reuses the last end corner as the next start corner and requests a new opposite corner,
        /// ending in state C. It reads both pgAction0 and pgAction1, so it depends on Initialize
        /// and a completed second point having run first.
        /// </summary>
        public void InitializeNewRectangle()
        {
            this.pgAction0.AcquiredPoint = this.pgAction1.AcquiredPoint.ToIxtadorPoint();

            this.pgAction1 = this.actionReceiver.CreatePointGettingAction();
            this.actionReceiver.PushAction(this.pgAction1);
            this.pgAction1.Initialize(this.actionReceiver);
            this.pgAction1.ActionCompleted += new System.EventHandler<Ixtador.Forms.Cad.ActionResultEventArgs>(pgAction1_ActionCompleted);
            // Copies the start corner's coordinates into the new action's point, so the preview
            // begins at the new start corner.
            this.pgAction1.AcquiredPoint.CopyFrom(this.pgAction0.AcquiredPoint);

            this.state = ActionState.C;
        }

        /// <summary>
        /// Previews the rectangle whenever both point actions exist, whatever the state, using the
        /// same min and max corners as the inserted shape.
        /// </summary>
        public void Draw(IShapeDraw graphics)
        {
            if (this.pgAction0 != null)
            {
                if (this.pgAction1 != null)
                {
                    float _sx = this.pgAction0.AcquiredPoint.X;
                    float _sy = this.pgAction0.AcquiredPoint.Y;
                    float _ex = this.pgAction1.AcquiredPoint.X;
                    float _ey = this.pgAction1.AcquiredPoint.Y;

                    graphics.SetDrawingColor(this.actionReceiver.Environment.InsertingShapeColor);

                    float _minX = Math.Min(_sx, _ex);
                    float _maxX = Math.Max(_sx, _ex);
                    float _minY = Math.Min(_sy, _ey);
                    float _maxY = Math.Max(_sy, _ey);

                    graphics.DrawLine(_minX, _minY, _maxX, _minY);
                    graphics.DrawLine(_maxX, _minY, _maxX, _maxY);
                    graphics.DrawLine(_maxX, _maxY, _minX, _maxY);
                    graphics.DrawLine(_minX, _maxY, _minX, _minY);
                }
            }
        }

        /// <summary>
        /// 사용하지 않는 메서드
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // 컨텍스트 메뉴는 사용하지 않음
        }

        /// <summary>
        /// 선을 그리기 위한 명령어를 초기화 작업을 하는 함수임
        /// </summary>
        /// <param name="actReceiver">액션을 처리할 IActionReceiver를 지정함</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null)
                throw new IxtadorException("actReceiver 가 null 입니다.");

            this.actionReceiver = actReceiver;

            // The start corner is requested first; state B marks it as pending.
            this.pgAction0 = this.actionReceiver.CreatePointGettingAction();
            this.pgAction0.Tooltip = this.actionReceiver.GetLocalizeString("Start");
            this.actionReceiver.PushAction(this.pgAction0);
            this.pgAction0.Initialize(this.actionReceiver);
            this.pgAction0.ActionCompleted += new EventHandler<ActionResultEventArgs>(pgAction0_ActionCompleted);

            this.state = ActionState.B;
        }

        /// <summary>
        /// Key 다운 이벤트
        /// </summary>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
                throw new IxtadorException("keyEventArgs 가 null 입니다.");

            // Escape cancels through Terminate. Enter stops the live point action and ends the
            // command without inserting anything: state A, a repaint, and ActionCompleted with
            // parameterless args.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                this.Terminate();
                keyEventArgs.Handled = true;
            }
            else if (keyEventArgs.KeyCode == Keys.Enter)
            {
                if(this.state == ActionState.B)
                {
                    this.pgAction0.Terminate();
                }
                else if(this.state == ActionState.C)
                {
                    this.pgAction1.Terminate();
                }

                this.state = ActionState.A;
                this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

                if (this.ActionCompleted != null)
                    this.ActionCompleted(this, new ActionResultEventArgs());

                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 사용하지 않는 메서드
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
                throw new IxtadorException("keyEventArgs 가 null 입니다.");

            keyEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse 다운 이벤트
        /// </summary>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new IxtadorException("mouseEventArgs 가 null 입니다.");

            if (mouseEventArgs.Button == MouseButtons.Left)
                mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse 이동 이벤트
        /// </summary>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new IxtadorException("mouseEventArgs 가 null 입니다.");

            // Repaints on every move so that Draw shows the preview at the current corner.
            this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse 업 이벤트
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new IxtadorException("mouseEventArgs 가 null 입니다.");

            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// Mouse 휠 이벤트
        /// </summary>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            // 사용하지 않음
        }

        /// <summary>
        /// ActionManager 에서 명령어를 종료할 때 호출
        /// </summary>
        public void Terminate()
        {
            // Stops the live point action, reports completion with args built from true, and
            // repaints the action layers to clear the preview. The state itself is left unchanged.
            if (this.state == ActionState.B)
            {
                this.pgAction0.Terminate();
            }
            else if (this.state == ActionState.C)
            {
                this.pgAction1.Terminate();
            }

            if(this.ActionCompleted != null)
                this.ActionCompleted(this, new ActionResultEventArgs(true));

            this.actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }
        #endregion
    }
}
