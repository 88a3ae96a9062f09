using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 선택 창 작업
    /// </summary>
    public partial class SelectionWindowAction : IAction
    {
        #region [pf]
        /// <summary>
        /// 마우스 선택 시작점
        /// </summary>
        private IxtadorPoint windowPoint0;

        /// <summary>
        /// 마우스 선택 종료점
        /// </summary>
        public IxtadorPoint WindowPoint2
        {
            get
            {
                return this.windowPoint2;
            }

            set
            {
                this.windowPoint2 = value;
            }
        }

        /// <summary>
        /// 마우스 선택 종료점
        /// </summary>
        private IxtadorPoint windowPoint2;

        /// <summary>
        /// 마우스 선택 시작점
        /// </summary>
        public IxtadorPoint WindowPoint1
        {
            get
            {
                return this.windowPoint0;
            }

            set
            {
                this.windowPoint0 = value;
            }
        }

        /// <summary>
        /// 작업 중인 도면 카테고리
        /// </summary>
        private IActionReceiver actionReceiver;

        /// <summary>
        /// 도형 내부 선택 여부
        /// </summary>
        private bool selectOnlyInsideShapes;

        /// <summary>
        /// 도형 내부 선택 여부
        /// </summary>
        public bool SelectOnlyInsideShapes
        {
            get
            {
                return this.selectOnlyInsideShapes;
            }
        }
        #endregion

        /// <summary>
        /// 생성자
        /// </summary>
        public SelectionWindowAction()
        {
            this.windowPoint0 = new IxtadorPoint();
            this.windowPoint2 = new IxtadorPoint();
        }

        #region [private method]
        /// <summary>
        /// 선택영역 포함
        /// </summary>
        /// <returns><c>True</c>인 경우 선택영역 포함</returns>
        private bool WindowContainShape()
        {
            bool result = false;

            // Angle of the drag from start point to end point, which sets the selection mode.
            float anglie = Convert.ToSingle(Math.Atan2(this.windowPoint2.Y - this.windowPoint0.Y, this.windowPoint2.X - this.windowPoint0.X));
            //2개의 좌표점을 이용하여 창 사각형의 방향 계산

            if (anglie > (float)(Math.PI / 2 * -1) && anglie < (float)(Math.PI / 2))
            {
                result = true;
            }

            return result;
        }
        #endregion

        #region [public method: event]

        /// <summary>
        /// 동작이 끝났을때
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// 그리기
        /// </summary>
        /// <param name="graphics">Ixtador Draw interface</param>
        public void Draw(IShapeDraw graphics)
        {
            float minX;
            float minY;
            float maxX;
            float maxY;

            // Corners are sorted so the box draws the same whichever way the drag went; for
            // example (10,5) to (2,8) gives min (2,5) and max (10,8).
            if (this.windowPoint0.X < this.windowPoint2.X)
            {
                minX = this.windowPoint0.X;
                maxX = this.windowPoint2.X;
            }
            else
            {
                minX = this.windowPoint2.X;
                maxX = this.windowPoint0.X;
            }

            if (this.windowPoint0.Y < this.windowPoint2.Y)
            {
                minY = this.windowPoint0.Y;
                maxY = this.windowPoint2.Y;
            }
            else
            {
                minY = this.windowPoint2.Y;
                maxY = this.windowPoint0.Y;
            }

            // Inside mode draws a solid box, touching mode a dashed one, each with its own
            // colours.
            if (this.selectOnlyInsideShapes == true)
            {
                graphics.DrawNonDashedRectangle(minX, minY, maxX, maxY, this.actionReceiver.Environment.SelectionWindowBorderColorInsideShapes, this.actionReceiver.Environment.SelectionWindowBackgroundColorInsideShapes);
            }
            else
            {
                graphics.DrawDashedRectangle(minX, minY, maxX, maxY, this.actionReceiver.Environment.SelectionWindowBorderColorCrossesOrInsideShapes, this.actionReceiver.Environment.SelectionWindowBackgroundColorCrossesOrInsideShapes);
            }
        }

        #endregion
        #region [public method]
        /// <summary>
        /// 컨텍스트 메뉴 항목 추가
        /// </summary>
        /// <param name="menus"></param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// 작업을 초기화 한다.
        /// </summary>
        /// <param name="actReceiver"><see cref="Ixtador.Forms.Cad.Operation.IActionReceiver"/> 인터페이스를 구현한 애플리케이션 파트
        /// 마우스 이벤트가 끝나면 Partner에게 마우스 이벤트가 발생한 도면 카테고리와 파라미터를 보낸다.</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Draw and MouseMove use actionReceiver, so Initialize must be called before either.
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            this.actionReceiver = actReceiver;
        }

        /// <summary>
        /// 키 다운 처리
        /// </summary>
        /// <param name="keyEventArgs">키 다운 이벤트 데이터</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 키 업 처리
        /// </summary>
        /// <param name="keyEventArgs">키 업 이벤트 데이터</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// 마우스 다운 처리
        /// </summary>
        /// <param name="mouseEventArgs">마우스 다운 이벤트 데이터</param>        
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // Marks the left press as handled; the start point is not set here and comes from
                // WindowPoint1.
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// 마우스 이동 처리
        /// </summary>
        /// <param name="mouseEventArgs">마우스 이동 이벤트 데이터</param>        
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // The mode is worked out from the end point before it is updated, so it trails the
                // cursor by one move event.
                this.selectOnlyInsideShapes = WindowContainShape();
                this.windowPoint2.Set(mouseEventArgs.X, mouseEventArgs.Y);
                //windowPoint2은 현재 위치에 맞춰서 계속 setting
                this.actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// 마우스 업 처리
        /// </summary>
        /// <param name="mouseEventArgs">마우스 업 이벤트 데이터</param>        
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }

            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // The final end point is set without recomputing the mode, so the mode from the
                // last move event is the one that applies.
                this.windowPoint2.Set(mouseEventArgs.X, mouseEventArgs.Y);
                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }
            }
        }

        /// <summary>
        /// 마우스 휠 처리
        /// </summary>
        /// <param name="mouseEventArgs">마우스 이벤트 데이터</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// 작업을 종료한다.
        /// </summary>
        public void Terminate()
        {
            if (ActionCompleted != null)
            {
                // Terminate raises ActionCompleted with true, which separates an ended action from
                // the normal completion raised in MouseUp.
                ActionCompleted(this, new ActionResultEventArgs(true));
            }
        }
        #endregion
    }
}
