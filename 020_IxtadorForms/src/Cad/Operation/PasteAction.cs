using System;
using System.Collections.Generic;
using System.Windows.Forms;

using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 붙여넣기 기능을 나타냅니다.
    /// </summary>
    public class PasteAction : IAction, IDisposable
    {
        #region [ Enums ]

        #region [ +PasteSTATUS ]
        /// <summary>
        /// Paste means the preview is live and the point-getting sub-action is registered; None
        /// means nothing is drawn or placed.
        /// </summary>
        private enum PasteSTATUS
        {
            None,
            Paste
        }
        #endregion

        #endregion

        #region [ Fields ]

        private IActionReceiver _receiver;

        /// <summary>
        /// The shapes that get added to the drawing; they are converted and rescaled once in
        /// Initialize and moved only on confirmation.
        /// </summary>
        private List<IxtadorShape> _Clipboard;
        //이동한 도형 복사본
        private IList<IxtadorShape> _MovedClipboards;

        /// <summary>
        /// Sub-action that supplies the snapped target point; it is created only when the clipboard
        /// has a bound.
        /// </summary>
        private PointGettingAction _action;
        /// <summary>
        /// Bounding rectangle of the clipboard, whose Location is the reference point that lands on
        /// the pointer.
        /// </summary>
        private IxtadorRectangle _ClipboardRect;
        private Unit _copyScale;
        private PasteSTATUS _status;
        
        /// <summary>
        /// Created lazily once and reused, so repeated context menus add the same item instead of
        /// new handlers.
        /// </summary>
        private ContextMenuItemInfo _terminateCommand = null;

        //명령 완료 이벤트처리를 위한 델리게이트를 정의합니다.
        private EventHandler<ActionResultEventArgs> ActionCompleted_Event;

        //Dispose disposed
        private bool disposed = false;
        #endregion

        #region [ Constructor ]
        /// <summary>
        /// <see cref="PasteAction"/> 클래스의 새 인스턴스를 초기화 합니다.
        /// </summary>
        public PasteAction()
        {
            this._ClipboardRect = new IxtadorRectangle();
        }
        #endregion

        #region [ Private Method(이벤트) ]

        /// <summary>
        /// 입력 이벤트가 완료되었을때 처리될 메서드입니다.
        /// </summary>
        /// <param name="sender">원본 작업 개체</param>
        /// <param name="e">입력 이벤트 인자</param>
        private void _MouseCmd_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            // The point sub-action is removed first in every case, cancelled or not, so it no
            // longer receives input.
            this._receiver.RemoveAction(this._action);
            
            if (!e.Canceled)
            {
                // Worked example: a clipboard bound at (10, 20) and a picked point at (110, 70)
                // move every shape by (100, 50), putting the bound's corner on the point.
                float translateX = this._action.Point.X - this._ClipboardRect.Location.X;
                float translateY = this._action.Point.Y - this._ClipboardRect.Location.Y;

                //모양을 붙여넣을 만큼 이동합니다.
                for (int i = 0; i < this._Clipboard.Count; i++)
                {
                    this._Clipboard[i].Move(translateX, translateY);
                }

                //붙여넣기 작업에 대한 명령을 추가합니다.
                ActionToken action = this._receiver.UndoRedoStack.IssueNewToken(this._receiver.CanvasId, "Paste");

                this._receiver.AddNewShapes(this._Clipboard);
                this._receiver.UndoRedoStack.ReturnToken(action);

                // The pasted shapes replace the prior selection, leaving them ready to move or
                // edit straight away.
                this._receiver.ClearSelectedShapes();
                this._receiver.SelectShapes(this._Clipboard);
                this._receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                if (this.ActionCompleted_Event != null)
                {
                    // Arguments (false, true) mark a completed, not cancelled, paste with a
                    // result.
                    this.ActionCompleted_Event.Invoke(this, new ActionResultEventArgs(false, true));
                }
            }
        }

        /// <summary>
        /// 클립보드 도형을 붙여넣기에 맞게 변환합니다.
        /// </summary>
        private void _PutClipboardToShapeContainer()
        {
            // Text and hatches are converted before scaling so the rendered geometry is scaled
            // too.
            TransModeToLine();

            // Scales from the unit the shapes were copied in to the drawing's unit.
            InputScaleFactor(this._Clipboard, this._receiver.Document.Units, this._copyScale);
        }

        /// <summary>
        /// 출력된 모양 타입을 선으로 만듭니다.
        /// </summary>
        private void TransModeToLine()
        {
            // Only path text and hatches are changed; other shape types pass through untouched.
            for (int i = 0; i < this._Clipboard.Count; i++)
            {
                IxtadorShape shape = this._Clipboard[i];

                switch (shape.ShapeType)
                {
                    case IxtadorShapeType.PathText:
                        IxtadorPathText pathText = (IxtadorPathText)shape;
                        // The text is rendered again from its path, so the scaling below acts on
                        // its final form.
                        pathText.ReCompute();
                        break;
                    case IxtadorShapeType.Hatch:

                        IxtadorHatch hatch = (IxtadorHatch)shape;
                        // The hatch's fill lines are generated again from its boundaries.
                        hatch.InvalidateLoadedData();
                        break;
                }
            }
        }

        /// <summary>
        /// 출력도중 모양 배율을 조절합니다.
        /// </summary>
        /// <param name="shapes">대상 도형 목록</param>
        /// <param name="toUnit">변경하고자 하는 단위 비율</param>
        /// <param name="fromUnit">기존 단위 비율</param>
        private static void InputScaleFactor(List<IxtadorShape> shapes, Unit toUnit, Unit fromUnit)
        {
            // Nothing happens when the scales match, or when the ratios match even if the scales
            // differ.
            if (toUnit.UnitType != fromUnit.UnitType)
            {
                if (toUnit.CustomUnitsPerInch != fromUnit.CustomUnitsPerInch)
                {
                    // Worked example: inches (1 per inch) pasted into millimetres (25.4 per inch)
                    // give a factor of 25.4.
                    float scaleFactor = (toUnit.CustomUnitsPerInch / fromUnit.CustomUnitsPerInch);

                    for (int i = 0; i < shapes.Count; i++)
                    {
                        IxtadorShape shape = shapes[i];
                        shape.Scale(scaleFactor);
                        //도면에 해치 모양이 포함되어 있을 경우
                        PasteAction.ScaleFactorHatchNestedShapes(shape, scaleFactor);
                    }
                }
            }
        }

        /// <summary>
        /// 해치뿐만 아니라, 그룹도 배율 조절이 가능하도록 합니다.
        /// </summary>
        /// <param name="shape">대상 해치</param>
        /// <param name="factor">배율</param>
        private static void ScaleFactorHatchNestedShapes(IxtadorShape shape, float factor)
        {
            // Only hatches directly inside a group are reached; deeper groups and non-hatch
            // children are skipped here.
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Group:
                    IxtadorGroup group = (IxtadorGroup)shape;
                    for (int i = 0; i < group.ShapeList.Count; i++)
                    {
                        if (group.ShapeList[i].ShapeType == IxtadorShapeType.Hatch)
                        {
                            PasteAction.ScaleFactorHatchNestedShapes((IxtadorHatch)group.ShapeList[i], factor);
                        }
                    }
                    break;
                case IxtadorShapeType.Hatch:
                    PasteAction.ScaleFactorHatchNestedShapes((IxtadorHatch)shape, factor);
                    break;
            }
        }

        /// <summary>
        /// 해치도 배율 조절이 가능하도록 합니다.
        /// </summary>
        /// <param name="hatch">대상 해치</param>
        /// <param name="factor">배율</param>
        private static void ScaleFactorHatchNestedShapes(IxtadorHatch hatch, float factor)
        {
            // The hatch's boundaries were scaled with the hatch itself; its fill lines are
            // generated again from them.
            hatch.InvalidateLoadedData();
        }

        /// <summary>
        /// 도면화면 종료 또는 작업 완료 이벤트 처리 메서드입니다.
        /// </summary>
        /// <param name="sender">원본 작업</param>
        /// <param name="e">이벤트 인자</param>
        private void _receiver_Stateless(object sender, EventArgs e)
        {
            // Cancels the point sub-action, then adds the shapes at their current position without
            // applying the pointer translation.
            this._action.Terminate();

            //Undo/Redo option 추가. Undo/Redo Block 지정.
            ActionToken action = this._receiver.UndoRedoStack.IssueNewToken(this._receiver.CanvasId, "Paste");

            //클립보드 모델을 추가합니다.
            this._receiver.AddNewShapes(this._Clipboard);

            //모양을 프레임에 선택한 형태로 만들고 뷰에 보여줍니다.
            this._receiver.ClearSelectedShapes();
            this._receiver.SelectShapes(this._Clipboard);

            this._receiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

            if (this.ActionCompleted_Event != null)
            {
                this.ActionCompleted_Event.Invoke(this, new ActionResultEventArgs(false, true));
            }

            //Undo/Redo Block 종료.
            this._receiver.UndoRedoStack.ReturnToken(action);
        }
        #endregion

        #region [ Private Method ]
        /// <summary>
        /// 입력된 좌표에 도형을 위치하는 메서드입니다. 
        /// </summary>
        /// <param name="x">X 좌표</param>
        /// <param name="y">Y 좌표</param>
        private void _location(float x, float y)
        {
            for (int i = 0; i < this._Clipboard.Count; i++)
            {
                this._MovedClipboards[i].Copy(this._Clipboard[i]);
                this._MovedClipboards[i].Move(x, y);
            }
        }
        #endregion

        #region [ Public Method ]
        /// <summary>
        /// 명령 완료 이벤트처리를 위한 델리게이트를 정의합니다.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            add
            {
                EventHandler<ActionResultEventArgs> originalHandler;
                EventHandler<ActionResultEventArgs> assumedHandler = ActionCompleted_Event;
                do
                {
                    originalHandler = assumedHandler;
                    EventHandler<ActionResultEventArgs> newHandler =
                        (EventHandler<ActionResultEventArgs>)Delegate.Combine(originalHandler, value);
                    assumedHandler = System.Threading.Interlocked.CompareExchange(ref ActionCompleted_Event, newHandler, originalHandler);
                } while (assumedHandler != originalHandler);
            }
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
        public void Draw(IShapeDraw graphics)
        {
            if (this._status == PasteSTATUS.Paste)
            {
                graphics.SetLineThickness(this._receiver.Environment.DefaultLineThicknessInPixels);

                graphics.DrawShapes(this._MovedClipboards);
            }
        }

        /// <summary>
        /// 마우스 우측버튼을 누를 때 작업 대상별로 C.A.D 소프트웨어에 등록된 메뉴의 일부에 작업에 따른 표시관련 기능을 설정하는 메서드입니다. 
        /// </summary>
        /// <param name="menus">대상 메뉴 리스트</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (this._status == PasteSTATUS.Paste)
            {
                if (menus == null)
                {
                    throw new ArgumentNullException("menus");
                }

                if (this._terminateCommand == null)
                {
                    // Ties the menu item to _receiver_Stateless, which ends the paste without
                    // waiting for a clicked point.
                    this._terminateCommand = new ContextMenuItemInfo("PasteInPlace", "Paste in place", new System.EventHandler(this._receiver_Stateless));
                }
                menus.Add(this._terminateCommand);
            }
        }

        /// <summary>
        /// 입력된 도면의 화면을 초기화 합니다.
        /// </summary>
        /// <param name="actReceiver">초기화 대상 도면</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Initialize reads the clipboard, converts and scales it before checking its bound, so
            // the conversion runs even when nothing is placed.
            if (actReceiver == null)
            {
                throw new System.ArgumentNullException("actReceiver");
            }
            
            this._receiver = actReceiver;
            this._status = PasteSTATUS.None;
            this._Clipboard = new List<IxtadorShape>();

            //그림 크기
            this._copyScale = CopyDataManager.FillShapesFromClipboardAndGetCopiedShapeUnit(this._Clipboard);

            //표면가져오기
            this._PutClipboardToShapeContainer();

            //Clipboard의 사각영역을 limit로 둡니다.
            if (!Ixtador.Framework.Util.ShapeUtil.Boundary(this._Clipboard, this._ClipboardRect))
            {
                if (this.ActionCompleted_Event != null)
                {
                    this.ActionCompleted_Event.Invoke(this, new ActionResultEventArgs(false, false));
                }

                return;
            }

            //이벤트연결
            this._action = this._receiver.CreatePointGettingAction();
            // The completion handler is attached before AddAction so that a completion raised
            // right after registration is not missed.
            this._action.ActionCompleted += new System.EventHandler<ActionResultEventArgs>(this._MouseCmd_ActionCompleted);
            this._action.Tooltip = this._receiver.GetLocalizeString("Paste");
            this._receiver.AddAction(this._action);
            this._action.Initialize(this._receiver);

            //이동되는 Clipboard 배열 복사본
            this._MovedClipboards = this._Clipboard.ConvertAll(shape => shape.Clone());
            // Status is set only after the preview copies exist, because Draw and MouseMove read
            // them once status is Paste.
            this._status = PasteSTATUS.Paste;

            // Places the preview at the current pointer straight away, so it shows before the
            // first mouse move.
            this._location(this._receiver.CurrentMousePointCoordinates.X - this._ClipboardRect.Location.X, this._receiver.CurrentMousePointCoordinates.Y - this._ClipboardRect.Location.Y);

            this._receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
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
            
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // Escape only cancels while a paste is live; in None it leaves the key for others.
                if (this._status == PasteSTATUS.Paste)
                {
                    //좌표 입력 작업을 취소합니다.
                    this._action.Terminate();

                    //작업이 취소 되었으므로 취소를 받았다고 표시를 해줍니다.
                    keyEventArgs.Handled = true;

                    if (this.ActionCompleted_Event != null)
                    {
                        this.ActionCompleted_Event.Invoke(this, new ActionResultEventArgs(true));
                    }

                    this._receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                }
            }
        }

        /// <summary>
        /// 키보드를 누르다 놨을 때 실행되는 이벤트 메서드입니다
        /// </summary>
        /// <param name="keyEventArgs">키보드 입력 이벤트</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        { 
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
            
            // Left presses are consumed so the canvas does not start a selection; the point
            // sub-action takes the click.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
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

            if (this._status == PasteSTATUS.Paste)
            {
                //도형 이동
                float translateX = this._action.Point.X - this._ClipboardRect.Location.X;
                float translateY = this._action.Point.Y - this._ClipboardRect.Location.Y;

                this._location(translateX, translateY);

                mouseEventArgs.IsHandled = true;

                this._receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }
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
            
            //입력 이벤트 처리
            mouseEventArgs.IsHandled = true;
        }

        /// <summary>
        /// 마우스 휠 버튼 입력 이벤트로 설정된 기능을 수행합니다.
        /// </summary>
        /// <param name="mouseEventArgs">마우스 입력 이벤트</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            //구현하지 않음
        }

        /// <summary>
        /// 작업을 종료합니다.
        /// </summary>
        public void Terminate()
        {
            // The sub-action exists only in Paste; in None it may never have been created.
            if (this._status == PasteSTATUS.Paste)
            {
                this._action.Terminate();
            }

            if (this.ActionCompleted_Event != null)
            {
                // Reports a cancel whether or not a paste was live.
                this.ActionCompleted_Event.Invoke(this, new ActionResultEventArgs(true, false));
            }

            this._receiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// 자원을 해제하는 메서드
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);

        }
        /// <summary>
        /// 지정된 자원을 해제하는 메서드
        /// </summary>
        /// <param name="disposing">Custom 자원 해제 여부</param>
        private void Dispose(bool disposing)
        {
            // Guard against disposing the preview shapes twice; only preview copies are disposed,
            // never the clipboard shapes.
            if (!this.disposed)
            {
                if (disposing)
                {
                    if (this._MovedClipboards != null)
                    {
                        foreach (var shape in this._MovedClipboards)
                        {
                            if (shape is IDisposable disposableObject)
                            {
                                disposableObject.Dispose();
                            }
                        }
                    }
                }
            }

            disposed = true;
        }
        #endregion
    }
}
