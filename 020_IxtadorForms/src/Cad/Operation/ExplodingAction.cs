using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Algorithms;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 폭발 동작을 수행하는 클래스입니다.
    /// </summary>
    public class ExplodingAction : IAction
    {
        /// <summary>
        /// Set once in Initialize; MouseMove dereferences it without a check, so it must not run
        /// before Initialize.
        /// </summary>
        private IActionReceiver _actionReceiver;

        /// <summary>
        /// 동작 완료 시 발생하는 이벤트입니다.
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// ExplodingAction의 새 인스턴스를 초기화합니다.
        /// </summary>
        public ExplodingAction()
        {
        }

        /// <summary>
        /// 캔버스에 폭발 동작 영역을 그립니다.
        /// </summary>
        /// <param name="graphics">화면 그리기에 사용할 <see cref="IShapeDraw"/> 인터페이스의 인스턴스</param>
        public void Draw(IShapeDraw graphics)
        {
            // 폭발 동작에서는 그릴 내용이 없음
        }

        /// <summary>
        /// 컨텍스트 메뉴에 항목을 추가합니다.
        /// </summary>
        /// <param name="menus">메뉴 항목 목록</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            // 폭발 동작에서는 컨텍스트 메뉴 항목을 추가하지 않음
        }

        /// <summary>
        /// 동작을 초기화합니다.
        /// </summary>
        /// <param name="actReceiver">동작 수신기</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            _actionReceiver = actReceiver;

            // 1. 먼저 선택된 도형을 폭발시킴
            IList<IxtadorShape> selectedShapes = _actionReceiver.SelectedShapes;

            if (selectedShapes.Count > 0)
            {
                // Every path inside this branch reaches End, so the removal and insertion below
                // are grouped as one undo step named "Explode Shape".
                ActionToken actionToken = _actionReceiver.UndoRedoStack.IssueNewToken(_actionReceiver.CanvasId, "Explode Shape");

                IxtadorRectangle cutReferenceRect = new IxtadorRectangle(_actionReceiver.ClippingRectangleLeft, _actionReceiver.ClippingRectangleRight, _actionReceiver.ClippingRectangleBottom, _actionReceiver.ClippingRectangleTop);
                // When there is no visible rectangle, nothing is exploded, but the undo token is
                // still ended and completion is still raised.
                if (cutReferenceRect != null)
                {
                    double diagonalLength = Math.Sqrt(cutReferenceRect.Width * cutReferenceRect.Width + cutReferenceRect.Height * cutReferenceRect.Height);
                    // The filter scales with the view, at 0.1% of the diagonal. A 3000 by 4000
                    // view has a 5000 diagonal, which gives a filter of 5.
                    float filter = (float)diagonalLength * 0.001f;
                    // A zero-size view would give a zero filter, so it falls back to a fixed
                    // minimum.
                    if (filter == 0.0f)
                        filter = 0.001f;

                    ShapeExplodeResult explodeResult = ShapeExploder.ExplodeShapes(selectedShapes, ExplodeOption.DotsAndLines, false, filter);

                    // The exploded shapes go out before the results come in, so the receiver never holds both
                    // the originals and their pieces at once.
                    _actionReceiver.DeleteShapes(explodeResult.ExplodedShapes);

                    _actionReceiver.AddNewShapes(explodeResult.ResultShapes);

                    // The old selection referred to shapes that have just been removed, so it is
                    // dropped.
                    _actionReceiver.ClearSelectedShapes();
                }

                // Completion is raised before the repaint and before the undo group is closed.
                if (ActionCompleted != null)
                    ActionCompleted(this, new ActionResultEventArgs());

                _actionReceiver.Invalidate(InvalidateViewLevels.ShapeLayers);
                _actionReceiver.UndoRedoStack.ReturnToken(actionToken);
            }
            else
            {
                if (ActionCompleted != null)
                    ActionCompleted(this, new ActionResultEventArgs());

                // With nothing selected, the action ends at once and only the action layers are
                // repainted.
                _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
            }
        }

        /// <summary>
        /// 키보드 키가 눌려진 이벤트를 처리합니다.
        /// </summary>
        /// <param name="keyEventArgs">캔버스 키 이벤트 인자</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            // 폭발 동작에서는 키보드 이벤트를 처리하지 않음
        }

        /// <summary>
        /// 키보드 키가 해제된 이벤트를 처리합니다.
        /// </summary>
        /// <param name="keyEventArgs">캔버스 키 이벤트 인자</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            // 폭발 동작에서는 키보드 이벤트를 처리하지 않음
        }

        /// <summary>
        /// 마우스 버튼이 눌려진 이벤트를 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">캔버스 마우스 이벤트 인자</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // 폭발 동작에서는 마우스 클릭 이벤트를 처리하지 않음
        }

        /// <summary>
        /// 마우스 이동 이벤트를 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">캔버스 마우스 이벤트 인자</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
                throw new ArgumentNullException("mouseEventArgs");

            mouseEventArgs.Handled = true;
            _actionReceiver.Invalidate(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// 마우스 버튼이 해제된 이벤트를 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">캔버스 마우스 이벤트 인자</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            // 폭발 동작에서는 마우스 버튼 해제 이벤트를 처리하지 않음
        }

        /// <summary>
        /// 마우스 휠 이벤트를 처리합니다.
        /// </summary>
        /// <param name="mouseEventArgs">캔버스 마우스 이벤트 인자</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            // 폭발 동작에서는 마우스 휠 이벤트를 처리하지 않음
        }

        /// <summary>
        /// 동작을 종료합니다.
        /// </summary>
        public void Terminate()
        {
            // 폭발 동작에서는 종료 시 특별한 처리가 필요 없음
        }
    }
}
