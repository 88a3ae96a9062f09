using System;
using System.Windows.Forms;

using Ixtador.Framework.Shapes;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 그림판 화면을 팬닝하는 동작 기능을 나타냅니다.
    /// </summary>
    /// <remarks>
    /// 마우스 가운데 버튼을 누른 상태에서 화면 이동도 가능합니다.
    /// </remarks>
    public class PanningAction : IAction
    {
        #region [ Enums ]

        #region [ +PanningSTATUS ]
        /// <summary>
        /// Tracks whether a drag is in progress; only the Panning state lets mouse moves shift the
        /// view and lets Terminate roll the offset back.
        /// </summary>
        private enum PanningSTATUS
        {
            None,
            Panning
        }
        #endregion

        #endregion

        #region [ Fields ]

        private IActionReceiver _receiver;
        private IxtadorPoint _MouseDownPoint;
        /// <summary>
        /// Starts as None and returns to None only in Terminate; MouseUp restores the receiver but
        /// leaves this at Panning.
        /// </summary>
        private PanningSTATUS _status;
        /// <summary>
        /// The cursor the receiver had before this action set its own, put back on MouseUp and
        /// Terminate.
        /// </summary>
        private Cursor _defaultCursor;
        /// <summary>
        /// The view offset captured at MouseDown, so that Escape can return the view to where the
        /// drag began.
        /// </summary>
        private float _startViewOffsetX;
        private float _startViewOffsetY;

        /// <summary>
        /// Backing delegate for ActionCompleted, replaced as a whole by the add and remove
        /// accessors rather than changed in place.
        /// </summary>
        private System.EventHandler<ActionResultEventArgs> ActionCompleted_Event;
        #endregion

        #region [ Constructor ]
        /// <summary>
        /// <see cref="PanningAction"/> 클래스의 새 인스턴스를 초기화 합니다.
        /// </summary>
        public PanningAction()
        {
            // Allocated once here; MouseDown overwrites its coordinates through Set, so it is
            // never null during a drag.
            this._MouseDownPoint = new IxtadorPoint();
            this._status = PanningSTATUS.None;
        }
        #endregion

        #region [ Public Method ]
        /// <summary>
        /// 명령 완료 이벤트처리를 위한 델리게이트를 정의합니다.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Lock-free subscribe: combine with a snapshot and publish only if no other thread
            // swapped the delegate meanwhile, otherwise retry with the newer value.
            add
            {
                EventHandler<ActionResultEventArgs> originalHandler;
                EventHandler<ActionResultEventArgs> assumedHandler = ActionCompleted_Event;
                do
                {
                    originalHandler = assumedHandler;
                    EventHandler<ActionResultEventArgs> newHandler =
                        (EventHandler<ActionResultEventArgs>)Delegate.Combine(originalHandler, value);
                    // CompareExchange returns the value it found; if that differs from the
                    // snapshot, another add or remove won the race and the loop runs again.
                    assumedHandler = System.Threading.Interlocked.CompareExchange(ref ActionCompleted_Event, newHandler, originalHandler);
                } while (assumedHandler != originalHandler);
            }
            // Same compare-and-swap loop as add, using Delegate.Remove so concurrent unsubscribes
            // are not lost.
            remove
            {
                EventHandler<ActionResultEventArgs> originalHandler;
                EventHandler<ActionResultEventArgs> assumedHandler = ActionCompleted_Event;
                do
                {
                    originalHandler = assumedHandler;
                    EventHandler<ActionResultEventArgs> newHandler =
                        (EventHandler<ActionResultEventArgs>)Delegate.Remove(originalHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange(ref ActionCompleted_Event, newHandler, originalHandler);
                } while (assumedHandler != originalHandler);
            }
        }

        /// <summary>
        /// 도면의 화면을 그리기 위해 호출되는 <see cref="IAction"/> 메서드
        /// </summary>
        /// <remarks>
        /// 구현여부는 작업을 처리하는 클래스에 따라 다를 수 있습니다.
        /// </remarks>
        /// <param name="graphics">도면을 그릴 대상 화면</param>
        public void Draw(IShapeDraw graphics) { }

        /// <summary>
        /// 마우스 우측버튼을 누를 때 작업 대상별로 C.A.D 소프트웨어에 등록된 메뉴의 일부에 작업에 따른 표시관련 기능을 설정하는 메서드입니다. 
        /// </summary>
        /// <param name="menus">대상 메뉴 리스트</param>
        public void AppendToContextMenu(System.Collections.Generic.IList<ContextMenuItemInfo> menus) { }

        /// <summary>
        /// 입력된 도면의 화면을 초기화 합니다.
        /// </summary>
        /// <param name="actReceiver">초기화 대상 도면</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            if (actReceiver == null) 
            {
                throw new System.ArgumentNullException("actReceiver");
            }

            this._receiver = actReceiver;
            // Read before SetCursor below, otherwise the saved cursor would already be the open
            // hand.
            this._defaultCursor = this._receiver.CanvasCursor;
            this._receiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.OpenHand);
        }

        /// <summary>
        /// 키보드를 누를 때 발생하는 기능을 설정하는 메서드입니다. 
        /// </summary>
        /// <param name="keyEventArgs">키보드 입력 이벤트</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new System.ArgumentNullException("keyEventArgs");
            }
            
            // Escape ends the action even when no drag is in progress; Terminate then only
            // restores the cursor and reports a cancel.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                this.Terminate();
            }

            //키보드 입력 가능 상태
            keyEventArgs.Handled = false;
        }

        /// <summary>
        /// 키보드를 누르다 놨을 때 실행되는 이벤트 메서드입니다
        /// </summary>
        /// <param name="keyEventArgs">키보드 입력 이벤트</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new System.ArgumentNullException("keyEventArgs");
            }

            //키보드 입력 가능 상태
            keyEventArgs.Handled = false;
        }

        /// <summary>
        /// 마우스 버튼을 누를 때 설정된 기능을 수행합니다.
        /// </summary>
        /// <param name="mouseEventArgs">마우스 입력 이벤트</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException("mouseEventArgs");
            }

            // Left and middle buttons both start a drag; any other button is left for the receiver
            // to handle.
            if (mouseEventArgs.Button == MouseButtons.Left || mouseEventArgs.Button == MouseButtons.Middle)
            {
                this._status = PanningSTATUS.Panning;
                this._receiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.ClosedHand);

                this._MouseDownPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);


                this._startViewOffsetX = this._receiver.ViewOriginX;
                this._startViewOffsetY = this._receiver.ViewOriginY;

                mouseEventArgs.IsHandled = true;
            }
        }

        /// <summary>
        /// 마우스 이동 이벤트로 설정된 기능을 수행하는 메서드입니다.
        /// </summary>
        /// <param name="mouseEventArgs">마우스 입력 이벤트</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException("mouseEventArgs");
            }

            // Moves with no button down still mark the event handled, so the receiver does not act
            // on them while this action is active.
            if (this._status == PanningSTATUS.Panning)
            {
                // The offset moves opposite to the pointer: dragging right by 30 pixels lowers X
                // by 30 relative to the current offset.
                float panningX = this._receiver.ViewOriginX - mouseEventArgs.X + this._MouseDownPoint.X;
                float panningY = this._receiver.ViewOriginY - mouseEventArgs.Y + this._MouseDownPoint.Y;

                this._receiver.UpdateViewport(panningX, panningY, this._receiver.ZoomFactor);
                this._receiver.InvalidateView(InvalidateViewLevels.ShapeLayers); 
            }

            //스크롤 이벤트 처리
            mouseEventArgs.IsHandled = true;
        }

        /// <summary>
        /// 마우스 버튼을 누른 상태에서 뗄 때 설정된 기능을 수행합니다.
        /// </summary>
        /// <param name="mouseEventArgs">마우스 입력 이벤트</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException("mouseEventArgs");
            }

            if (this._status == PanningSTATUS.Panning)
            {
                // A release of a button that cannot start a drag is ignored and leaves the drag
                // running.
                if (mouseEventArgs.Button == MouseButtons.Left || mouseEventArgs.Button == MouseButtons.Middle)
                {
                    float panningX = this._receiver.ViewOriginX - mouseEventArgs.X + this._MouseDownPoint.X;
                    float panningY = this._receiver.ViewOriginY - mouseEventArgs.Y + this._MouseDownPoint.Y;

                    this._receiver.UpdateViewport(panningX, panningY, this._receiver.ZoomFactor);
                    this._receiver.InvalidateView(InvalidateViewLevels.ShapeLayers); 

                    // Re-enable and restore the cursor before raising completion, so handlers see
                    // the receiver in its normal state.
                    this._receiver.CanvasCursor = this._defaultCursor;

                    if (this.ActionCompleted_Event != null)
                    {
                        // Raised with default arguments, which handlers treat as a finished,
                        // uncancelled pan.
                        this.ActionCompleted_Event.Invoke(this, new ActionResultEventArgs());
                    }

                    mouseEventArgs.IsHandled = true;
                }
            }
        }

        /// <summary>
        /// 마우스 휠 버튼 입력 이벤트로 설정된 기능을 수행합니다.
        /// </summary>
        /// <param name="mouseEventArgs">마우스 입력 이벤트</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new System.ArgumentNullException("mouseEventArgs");
            }

            //스크롤 이벤트 처리
            mouseEventArgs.IsHandled = true;
        }

        /// <summary>
        /// 작업을 종료합니다.
        /// </summary>
        public void Terminate()
        {
            // Only an active drag is rolled back; the view returns to the offset captured at
            // MouseDown, discarding the partial pan.
            if (this._status == PanningSTATUS.Panning)
            {
                this._receiver.UpdateViewport(this._startViewOffsetX, this._startViewOffsetY, this._receiver.ZoomFactor);
                this._receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                this._status = PanningSTATUS.None;
            }

            this._receiver.CanvasCursor = this._defaultCursor;
            
            if (this.ActionCompleted_Event != null)
            {
                // The true argument reports the action as cancelled, unlike the normal completion
                // in MouseUp.
                this.ActionCompleted_Event.Invoke(this, new ActionResultEventArgs(true));
            }
        }
        #endregion
    }
}
