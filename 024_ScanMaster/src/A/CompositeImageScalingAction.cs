/*
 * Lets the user resize the selected composite-image shapes by dragging a corner hotspot of their
 * shared bounding box, keeping the aspect ratio. Initialize collects the selected shapes as
 * targets. A left press on a corner hotspot clones the targets and pushes a point-getting action.
 * After that, each MouseMove rescales the clones toward the point that action has acquired, then
 * redraws. When the point-getting action completes without termination, the last factor and fixed
 * corner are applied to the original shapes under an undo token and reported to the editor. All
 * handlers share the state field, controlBoundary and the running factors, so Initialize must run
 * before any of them.
 */
namespace A
{
    using Ixtador.Forms.Cad;
    using Ixtador.Framework.Shapes;
    using Ixtador.Framework.UndoRedo;
    using Ixtador.Framework.Util;
    using ScanMaster.UndoRedo;
    using System;
    using System.Collections.Generic;
    using ScanMaster.Service;
    using ScanMaster.Service.ControllersAndCommands;

    /// <summary>
    /// スケーリングアクション
    /// </summary>
    internal class CompositeImageScalingAction : IAction
    {
        #region フィールド

        /// <summary>
        /// アクションレシーバ
        /// </summary>
        private IActionReceiver actionReceiver;

        /// <summary>
        /// スキャン画像エディタ
        /// </summary>
        private ICompositeImageEditor editor;

        /// <summary>
        /// 制御シェイプ外接長方形
        /// </summary>
        private IxtadorRectangle controlBoundary = new IxtadorRectangle();

        /// <summary>
        /// 取得した点
        /// </summary>
        private PointGettingAction pointGettingAction;

        /// <summary>
        /// エディタの状態
        /// </summary>
        private ScalingState state = ScalingState.WaitMouseOnControlPoint;

        /// <summary>
        /// 編集対象シェイプ配列
        /// </summary>
        private List<IxtadorShape> targetShapes = new List<IxtadorShape>();

        /// <summary>
        /// 編集対象シェイプのコピー配列
        /// </summary>
        private List<BoxGroupShape> copiedShapes = new List<BoxGroupShape>();

        /// <summary>
        /// 移動時のスケール率X
        /// </summary>
        private float currentScaleX = 1.0f;

        /// <summary>
        /// 移動時のスケール率Y
        /// </summary>
        private float currentScaleY = 1.0f;

        /// <summary>
        /// スケールの基準点
        /// </summary>
        private IxtadorPoint scaleBasePoint;

        /// <summary>
        /// Backing delegate for ActionCompleted; Initialize and Terminate invoke it directly, and
        /// only when it is not null.
        /// </summary>
        private EventHandler<ActionResultEventArgs> actionCompleted;

        #endregion フィールド

        #region コンストラクタ
        /// <summary>
        /// スケーリングアクションクラスを初期化する
        /// </summary>
        /// <param name="docId">スキャン画像エディタを取得</param>
        internal CompositeImageScalingAction(ICompositeImageEditor docId)
        {
            // Kept for ExecuteScaleWithUndo, which passes each committed scale of each shape to
            // it.
            editor = docId;
        }
        #endregion コンストラクタ

        #region メソッド

        /// <summary>
        /// アクションが終了した時に発生する
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted
        {
            // Adds the handler without a lock: the combined delegate is stored only if the field
            // still holds the value it was built from; otherwise the loop rereads the field and
            // tries again.
            add
            {
                EventHandler<ActionResultEventArgs> prevHandler;
                EventHandler<ActionResultEventArgs> currentHandler = this.actionCompleted;

                do
                {
                    prevHandler = currentHandler;
                    EventHandler<ActionResultEventArgs> newHandler = (EventHandler<ActionResultEventArgs>)Delegate.Combine(prevHandler, value);
                    // CompareExchange returns what was in the field; if another thread changed it
                    // meanwhile, this differs from prevHandler and the loop repeats with the new
                    // value.
                    currentHandler = System.Threading.Interlocked.CompareExchange(
                        ref this.actionCompleted,
                        newHandler,
                        prevHandler);
                } while (currentHandler != prevHandler);
            }
            // Same retry loop as add but with Delegate.Remove; removing a handler that was never
            // added leaves the delegate as it was.
            remove
            {
                EventHandler<ActionResultEventArgs> prevHandler;
                EventHandler<ActionResultEventArgs> currentHandler = this.actionCompleted;

                do
                {
                    prevHandler = currentHandler;
                    EventHandler<ActionResultEventArgs> newHandler = (EventHandler<ActionResultEventArgs>)Delegate.Remove(prevHandler, value);
                    currentHandler = System.Threading.Interlocked.CompareExchange(
                        ref this.actionCompleted,
                        newHandler,
                        prevHandler);
                } while (currentHandler != prevHandler);
            }
        }

        /// <summary>
        /// メニューを追加する
        /// </summary>
        /// <param name="menus">メニュー</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// 描画を行う
        /// </summary>
        /// <param name="graphics">テンポラリ描画</param>
        public void Draw(IShapeDraw graphics)
        {
            // During a corner drag the scaled copies are shown with a dashed frame but no
            // hotspots; in every other state the originals are drawn with their frame and four
            // corner hotspots.
            if (this.state == ScalingState.MovingLeftLowerPoint || this.state == ScalingState.MovingLeftUpperPoint || this.state == ScalingState.MovingRightUpperPoint || this.state == ScalingState.MovingRightLowerPoint)
            {
                this.DrawCopiedShapes(graphics, this.copiedShapes);
            }
            else
            {
                this.DrawTargetShapes(graphics, this.targetShapes);
            }
        }

        /// <summary>
        /// 初期化する
        /// </summary>
        /// <param name="actReceiver">アクションレシーバ</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // Stored first because every later handler, Terminate included, reaches the canvas,
            // environment and undo stack through this receiver.
            this.actionReceiver = actReceiver;

            //ブロックされているシェイプを全て取得
            if (actReceiver.SelectedShapes.Count > 0)
            {
                // With no selected shapes nothing is added, so the target list stays empty and
                // later bounding boxes fall back to a freshly constructed rectangle.
                IxtadorRectangle boundary = new IxtadorRectangle();

                if (ShapeUtil.Boundary(actReceiver.SelectedShapes, boundary))
                {
                    // Each selected shape is cast to BoxGroupShape, so a selection holding another
                    // shape type throws InvalidCastException here.
                    foreach (BoxGroupShape shape in actReceiver.SelectedShapes)
                    {
                        this.targetShapes.Add(shape);
                    }
                }
                else
                {
                    // When the selection yields no boundary, the action reports itself complete at
                    // once and redraws, leaving the target list empty.
                    if (this.actionCompleted != null)
                    {
                        this.actionCompleted(this, new ActionResultEventArgs(true));
                    }

                    // 再描画
                    actReceiver.InvalidateView(InvalidateViewLevels.All);
                }
            }
        }

        /// <summary>
        /// キーダウンイベントハンドラ
        /// </summary>
        /// <param name="keyEventArgs">キーイベントデータ</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// キーアップイベントハンドラ
        /// </summary>
        /// <param name="keyEventArgs">キーイベントデータ</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// マウスダウンイベントハンドラ
        /// </summary>
        /// <param name="mouseEventArgs">マウスイベントデータ</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            // Only the left button is handled; a press either starts a corner drag or ends the
            // Movinging state.
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MJJ.General_MouseEventArgs);
            }

            if (mouseEventArgs.Button == System.Windows.Forms.MouseButtons.Left)
            {
                // Recomputed from the original shapes on every press, so the hit test uses the
                // same corners DrawTargetShapes draws hotspots at.
                IxtadorRectangle rect = CompositeImageScalingAction.GetBoundary(this.targetShapes);

                // A drag can start only when the box is wider and taller than 0.3 and neither side
                // is four or more times the other. For example, a 2 by 0.4 box has ratio 5 and is
                // rejected, while 2 by 1 passes. The size limit also keeps the denominators in
                // ScaleShapeCore away from zero.
                if (this.state == ScalingState.WaitMouseOnControlPoint)
                {
                    //選択時の過剰距離
                    if (rect.Width > 0.3 && rect.Height > 0.3)
                    {
                        //外接矩形の縦横比1:4より小さい場合のみ
                        if (rect.Width / rect.Height < 4)
                        {
                            //外接矩形の縦横比1:4より小さい場合のみ
                            if (rect.Height / rect.Width < 4)
                            {
                                // HitControlPoint sets the corner state and starts scaling as a
                                // side effect; on a miss the event is left unhandled.
                                if (this.HitControlPoint(mouseEventArgs.X, mouseEventArgs.Y, rect))
                                {
                                    mouseEventArgs.Handled = true;
                                }
                            }
                        }
                    }
                }

                if (this.state == ScalingState.Movinging)
                {
                    // 編集中にクリックしたら終了
                    this.state = ScalingState.WaitMouseOnControlPoint;
                    // Movinging is left both here and in MouseUp, going back to the waiting state.
                    mouseEventArgs.Handled = true;
                }
            }
        }

        /// <summary>
        /// マウスムーブイベントハンドラ
        /// </summary>
        /// <param name="mouseEventArgs">マウスイベントデータ</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            // Runs for every move in every state: refreshes the cached boundary, picks the cursor,
            // rescales the copies while a corner is dragged, and always marks the event handled.
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MJJ.General_MouseEventArgs);
            }

            bool invalidated = false;

            // Taken from the original shapes, not the scaled copies, so during a drag the fixed
            // and dragged corners stay where the drag began.
            this.controlBoundary = CompositeImageScalingAction.GetBoundary(this.targetShapes);

            // invalidated becomes true when waiting with the pointer near the box, or in any other
            // state; it only affects the cursor choice below.
            if (this.state == ScalingState.WaitMouseOnControlPoint)
            {
                if (this.IsNearBoundary(this.controlBoundary, mouseEventArgs.X, mouseEventArgs.Y))
                {
                    invalidated = true;
                }
            }
            else
            {
                invalidated = true;
            }

            // キャンバスカーソル更新
            if (this.actionReceiver.Environment.AllowEditing)
            {
                // The move cursor appears only when waiting, editing is allowed, and the pointer
                // is near a shape outline or the box but not over a corner hotspot; in every other
                // case the selecting cursor is used.
                if (this.state == ScalingState.WaitMouseOnControlPoint)
                {
                    if (this.IsOnShapeLine(mouseEventArgs.X, mouseEventArgs.Y) || invalidated)
                    {
                        // シェイプ移動候補状態または一度無効状態の場合
                        if (!this.IsOnControlPoint(mouseEventArgs.X, mouseEventArgs.Y))
                        {
                            // 点移動候補状態ではない
                            this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
                        }
                        else
                        {
                            this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                        }
                    }
                    else
                    {
                        this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    }
                }
                else
                {
                    this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                }
            }
            else
            {
                this.actionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            // During a corner drag each copy is rescaled toward the point held by the
            // point-getting action rather than the raw mouse coordinates, and then the view is
            // redrawn.
            if (this.state == ScalingState.MovingLeftLowerPoint || this.state == ScalingState.MovingLeftUpperPoint || this.state == ScalingState.MovingRightUpperPoint || this.state == ScalingState.MovingRightLowerPoint)
            {
                //移動時スケール取得
                float scale = this.currentScaleX;

                //シェイプにスケーリング
                for (int i = 0; i < this.copiedShapes.Count; i++)
                {
                    BoxGroupShape shape = this.copiedShapes[i];

                    // scale is read once before the loop, so every copy gets the same divisor even
                    // though ScaleShapeCore updates currentScaleX while handling the first copy.
                    this.ScaleShape(shape, this.pointGettingAction.AcquiredPoint, this.state, scale);
                }

                // 再描画
                this.actionReceiver.InvalidateView(InvalidateViewLevels.All);
            }

            // イベント消費
            mouseEventArgs.Handled = true;
        }

        /// <summary>
        /// マウスアップイベントハンドラ
        /// </summary>
        /// <param name="mouseEventArgs">マウスイベントデータ</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            // Only the Movinging state reacts to release; a corner drag ends through
            // OnPointGettingCompleted instead.
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(MJJ.General_MouseEventArgs);
            }

            if (this.state == ScalingState.Movinging)
            {
                this.state = ScalingState.WaitMouseOnControlPoint;
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// マウスホイールイベントハンドラ
        /// </summary>
        /// <param name="mouseEventArgs">マウスイベントデータ</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// アクションを終了する処理を開始します。
        /// </summary>
        public void Terminate()
        {
            // A corner drag in progress first terminates the pushed point-getting action;
            // OnPointGettingCompleted resets state only when no termination occurred, so the reset
            // below covers a terminated drag.
            if (this.state == ScalingState.MovingLeftLowerPoint || this.state == ScalingState.MovingLeftUpperPoint || this.state == ScalingState.MovingRightUpperPoint || this.state == ScalingState.MovingRightLowerPoint)
            {
                this.pointGettingAction.Terminate();
            }

            // 必ず一度は描画
            if (this.actionCompleted != null)
            {
                // Subscribers are notified before the state is reset and the final redraw is
                // requested.
                this.actionCompleted(this, new ActionResultEventArgs(true, false));
            }

            // Returning to the waiting state makes Draw show the originals rather than the copies
            // on the redraw that follows.
            this.state = ScalingState.WaitMouseOnControlPoint;

            // 再描画
            this.actionReceiver.InvalidateView(InvalidateViewLevels.All);
        }

        /// <summary>
        /// シェイプを描画する
        /// </summary>
        /// <param name="graphics">テンポラリ描画</param>
        /// <param name="shapes">描画対象シェイプ配列</param>
        private void DrawTargetShapes(IShapeDraw graphics, List<IxtadorShape> shapes)
        {
            // Collects the boundary of every target that is drawn, so the dashed frame and
            // hotspots enclose only shapes whose Boundary succeeded.
            List<IxtadorRectangle> rectangles = new List<IxtadorRectangle>();//描画シェイプ配列

            //描画対象シェイプ描画
            for (int i = 0; i < this.targetShapes.Count; i++)
            {
                // Draw passes targetShapes as shapes, so the loop count and the index refer to the
                // same list.
                BoxGroupShape shape = shapes[i] as BoxGroupShape;

                IxtadorRectangle rect = new IxtadorRectangle();

                // A shape whose Boundary returns false is neither drawn nor counted in the frame.
                if (shape.Boundary(rect))
                {
                    rectangles.Add(rect);
                    graphics.SetDrawingColor(this.actionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(shape.Shapes);
                }
            }

            // Union of the drawn boundaries; with none, it is a default rectangle and the frame
            // and hotspots are still drawn at its corners.
            IxtadorRectangle rectShape = CompositeImageScalingAction.GetBoundary(rectangles);

            graphics.SetDrawingColor(this.actionReceiver.Environment.ActionGuidesAndTextColor);

            // Dash mode is enabled only around the frame, so the shapes and hotspots are drawn
            // solid.
            graphics.EnableDashMode();

            graphics.DrawRectangle(rectShape);

            graphics.DisableDashMode();

            //編集対象シェイプ四隅ガイド
            this.DrawCornerHotspots(graphics, rectShape);
        }

        /// <summary>
        ///  外接矩形取得
        /// </summary>
        /// <param name="shapes">外接矩形を取得したいシェイプ配列</param>
        /// <returns>外接矩形</returns>
        private static IxtadorRectangle GetBoundary(List<IxtadorShape> shapes)
        {
            // Shapes are enumerated as BoxGroupShape, so every entry must be one; a shape whose
            // Boundary returns false is left out of the union.
            List<IxtadorRectangle> rectangles = new List<IxtadorRectangle>();//描画シェイプ配列

            //描画対象シェイプ描画
            foreach (BoxGroupShape shape in shapes)
            {
                IxtadorRectangle rect = new IxtadorRectangle();

                if (shape.Boundary(rect))
                {
                    rectangles.Add(rect);
                }
            }

            return CompositeImageScalingAction.GetBoundary(rectangles);
        }

        /// <summary>
        ///  外接矩形取得
        /// </summary>
        /// <param name="rectangles">外接矩形の配列</param>
        /// <returns>外接矩形</returns>
        private static IxtadorRectangle GetBoundary(List<IxtadorRectangle> rectangles)
        {
            // With an empty list this returns a freshly constructed IxtadorRectangle, whatever its
            // default corners are.
            IxtadorRectangle rectShape = new IxtadorRectangle();

            // Starts from the first rectangle and widens it with each later one. The lower-left
            // corner takes the smallest X and Y, and the upper-right corner the largest. For
            // example, (0,0)-(2,3) and (1,-1)-(4,2) give (0,-1)-(4,3).
            if (rectangles.Count > 0)
            {
                rectShape.LowerLeftPoint = rectangles[0].LowerLeftPoint;

                rectShape.UpperRightPoint = rectangles[0].UpperRightPoint;
            }

            //選択状態のシェイプが2個以上で左下、右下座標を除く座標の値を調整する
            if (rectangles.Count > 1)
            {
                // X and Y are compared separately, so the result can take its X from one rectangle
                // and its Y from another.
                for (int i = 1; i < rectangles.Count; i++)
                {
                    //左下ポイント調整
                    if (rectangles[i].LowerLeftPoint.X < rectShape.LowerLeftPoint.X)
                    {
                        rectShape.LowerLeftPoint.X = rectangles[i].LowerLeftPoint.X;
                    }

                    if (rectangles[i].LowerLeftPoint.Y < rectShape.LowerLeftPoint.Y)
                    {
                        rectShape.LowerLeftPoint.Y = rectangles[i].LowerLeftPoint.Y;
                    }

                    //右上ポイント
                    if (rectangles[i].UpperRightPoint.X > rectShape.UpperRightPoint.X)
                    {
                        rectShape.UpperRightPoint.X = rectangles[i].UpperRightPoint.X;
                    }

                    if (rectangles[i].UpperRightPoint.Y > rectShape.UpperRightPoint.Y)
                    {
                        rectShape.UpperRightPoint.Y = rectangles[i].UpperRightPoint.Y;
                    }
                }
            }

            return rectShape;
        }

        /// <summary>
        /// 選択中シェイプを描画する
        /// </summary>
        /// <param name="graphics">グラフィックス</param>
        /// <param name="shapes">編集対象シェイプ配列</param>
        private void DrawCopiedShapes(IShapeDraw graphics, List<BoxGroupShape> shapes)
        {
            // Same as DrawTargetShapes but for the scaled copies and without corner hotspots;
            // copies and targets pair by index because CopyShapes clones each target in order.
            List<IxtadorRectangle> rectangles = new List<IxtadorRectangle>();//描画シェイプ配列

            //描画対象シェイプ描画
            for (int i = 0; i < this.targetShapes.Count; i++)
            {
                IxtadorRectangle rect = new IxtadorRectangle();

                BoxGroupShape shape = shapes[i];

                if (shape.Boundary(rect))
                {
                    rectangles.Add(rect);
                    graphics.SetDrawingColor(this.actionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(shape.Shapes);
                }
            }

            IxtadorRectangle rectShape = CompositeImageScalingAction.GetBoundary(rectangles);

            graphics.SetDrawingColor(this.actionReceiver.Environment.ActionGuidesAndTextColor);

            graphics.EnableDashMode();

            graphics.DrawRectangle(rectShape);

            graphics.DisableDashMode();
        }

        /// <summary>
        /// 編集対象シェイプ四隅ガイド描画
        /// </summary>
        /// <param name="graphics">グラフィックス</param>
        /// <param name="boundRec">外接矩形</param>
        private void DrawCornerHotspots(IShapeDraw graphics, IxtadorRectangle boundRec)
        {
            //描画色
            int hostpotColor = this.actionReceiver.Environment.EditableHotspotColor;

            // Both colours are read up front; the editing colour replaces the normal one only
            // while a corner state is active.
            int editedHostpotColor = this.actionReceiver.Environment.EditingSelectedHotspotColor;

            //ホットスポットサイズ
            float hotSpotSize = this.actionReceiver.DistanceToReal(this.actionReceiver.Environment.HotspotPixelSize);

            //色
            int color = hostpotColor;

            if (this.state == ScalingState.MovingLeftLowerPoint || this.state == ScalingState.MovingLeftUpperPoint || this.state == ScalingState.MovingRightUpperPoint || this.state == ScalingState.MovingRightLowerPoint)
            {
                color = editedHostpotColor;
            }

            // Hotspots go to the four corners in the order lower-left, upper-left, lower-right,
            // upper-right. Their size is HotspotPixelSize converted by DistanceToReal, the same
            // value IsInHotspot halves for its hit zone.
            graphics.DrawEditableHotspot(boundRec.LowerLeftPoint.X, boundRec.LowerLeftPoint.Y, hotSpotSize, color);

            graphics.DrawEditableHotspot(boundRec.LowerLeftPoint.X, boundRec.UpperRightPoint.Y, hotSpotSize, color);

            graphics.DrawEditableHotspot(boundRec.UpperRightPoint.X, boundRec.LowerLeftPoint.Y, hotSpotSize, color);

            graphics.DrawEditableHotspot(boundRec.UpperRightPoint.X, boundRec.UpperRightPoint.Y, hotSpotSize, color);
        }

        /// <summary>
        /// 外接矩形と点の衝突判定
        /// </summary>
        /// <param name="rec">外接矩形</param>
        /// <param name="x">点x</param>
        /// <param name="y">点y</param>
        /// <returns>結果</returns>
        private bool IsNearBoundary(IxtadorRectangle rec, float x, float y)
        {
            //現実座標に直す
            float realX = this.actionReceiver.DistanceToReal(this.actionReceiver.Environment.SelectionPixelDistance) / 2;

            //衝突判定用矩形
            IxtadorRectangle re = new IxtadorRectangle(x - realX, x + realX, y - realX, y + realX);//外接矩形を取得すべきシェイプ

            // The pointer counts as near when a square reaching half of SelectionPixelDistance, in
            // drawing units, on each side of it crosses the box. For a converted distance of 1.0,
            // the square reaches 0.5 from the point.
            return rec.CrossesRectangle(re);
        }

        /// <summary>
        /// 制御シェイプ上にあるかを検査する
        /// </summary>
        /// <param name="x">x 座標</param>
        /// <param name="y">y 座標</param>
        /// <returns>ホットスポットならば true、それ以外は false を返す。</returns>
        /// <remarks>
        /// ガイドの線上かを確認する
        /// </remarks>
        private bool IsOnControlPoint(float x, float y)
        {
            // Tests the four corners of controlBoundary, which MouseMove refreshes just before
            // calling this; the first matching corner ends the search.
            bool ret = false;

            //左下点
            if (this.IsInHotspot(x, y, this.controlBoundary.LowerLeftPoint.X, this.controlBoundary.LowerLeftPoint.Y))
            {
                ret = true;
            }

            //右下点
            else if (this.IsInHotspot(x, y, this.controlBoundary.UpperRightPoint.X, this.controlBoundary.LowerLeftPoint.Y))
            {
                ret = true;
            }

            //右上点
            else if (this.IsInHotspot(x, y, this.controlBoundary.UpperRightPoint.X, this.controlBoundary.UpperRightPoint.Y))
            {
                ret = true;
            }

            //左上点
            else if (this.IsInHotspot(x, y, this.controlBoundary.LowerLeftPoint.X, this.controlBoundary.UpperRightPoint.Y))
            {
                ret = true;
            }

            return ret;
        }

        /// <summary>
        /// ホットスポット上にあるかを検査する
        /// </summary>
        /// <param name="x">x 座標</param>
        /// <param name="y">y 座標</param>
        /// <param name="pointX">ホットスポットの x 座標</param>
        /// <param name="pointY">ホットスポットの y 座標</param>
        /// <returns>ホットスポット上ならば true、それ以外は false を返す。</returns>
        private bool IsInHotspot(float x, float y, float pointX, float pointY)
        {
            //ホットスポットサイズの半分
            float halfSize = this.actionReceiver.DistanceToReal(this.actionReceiver.Environment.HotspotPixelSize) / 2;

            // Both axes use a strict comparison, so a point exactly half a hotspot away is
            // outside. With a converted size of 0.8, the zone spans 0.4 on each side, and a
            // distance of exactly 0.4 misses.
            if (Math.Abs(x - pointX) < halfSize)
            {
                if (Math.Abs(y - pointY) < halfSize)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// シェイプをコピーする
        /// </summary>
        private void CopyShapes()
        {
            // Cleared first so each drag starts from fresh clones of the current originals rather
            // than from the copies of an earlier drag.
            this.copiedShapes.Clear();

            // 編集対象シェイプをコピー
            for (int i = 0; i < this.targetShapes.Count; i++)
            {
                // Clone must return a BoxGroupShape or the cast throws; index i of copiedShapes
                // matches index i of targetShapes.
                this.copiedShapes.Add((BoxGroupShape)this.targetShapes[i].Clone());
            }
        }

        /// <summary>
        /// シェイプをスケーリングさせる
        /// </summary>
        /// <param name="shape">対象シェイプ</param>
        /// <param name="mousePoint">ターゲットポイント</param>
        /// <param name="positionState">現在移動中のスケール点</param>
        /// <param name="scale">スケール率</param>
        private void ScaleShape(BoxGroupShape shape, IxtadorPoint mousePoint, ScalingState positionState, float scale)
        {
            // State names do not match corner positions here. The lower-right hotspot sets
            // MovingLeftUpperPoint, which goes to ScaleByRightLowerPoint; the upper-left hotspot
            // sets MovingRightLowerPoint, which goes to ScaleByLeftUpperPoint. The other two
            // states match their corners. Any other state leaves the shape unchanged.
            switch (positionState)
            {
                case ScalingState.MovingLeftLowerPoint:
                    this.ScaleByLeftLowerPoint(shape, mousePoint, scale);
                    break;
                case ScalingState.MovingLeftUpperPoint:
                    ScaleByRightLowerPoint(shape, mousePoint, scale);
                    break;
                case ScalingState.MovingRightUpperPoint:
                    this.ScaleByRightUpperPoint(shape, mousePoint, scale);
                    break;
                case ScalingState.MovingRightLowerPoint:
                    this.ScaleByLeftUpperPoint(shape, mousePoint, scale);
                    break;
            }
        }

        /// <summary>
        /// スケーリングする共通処理
        /// </summary>
        /// <param name="shape">シェイプ</param>
        /// <param name="targetPoint">ターゲット点</param>
        /// <param name="referencePoint">基準点</param>
        /// <param name="originalPoint">対角点</param>
        /// <param name="scale">取得大きさ</param>
        private void ScaleShapeCore(BoxGroupShape shape, IxtadorPoint targetPoint, IxtadorPoint referencePoint, IxtadorPoint originalPoint, float scale)
        {
            // Derives one uniform factor: referencePoint is the dragged corner, originalPoint the
            // diagonally opposite fixed corner, and on each axis the pointer's offset from the
            // fixed corner is divided by the dragged corner's offset.
            float sx;
            float sy;

            //カーソルの位置が四角形の
            float gx = (targetPoint.Y - originalPoint.Y) / (referencePoint.Y - originalPoint.Y);
            // gx holds the Y ratio and gy the X ratio. For the box (0,0)-(10,10) dragged by its
            // upper-right corner, a pointer at (15,12) gives gx 1.2 and gy 1.5.
            float gy = (targetPoint.X - originalPoint.X) / (referencePoint.X - originalPoint.X);

            //①左下点付近の場合
            //②右上点付近の場合
            //③左上、右下点付近かxyが両方負の場合
            //④その他の場合
            if (gx < (float)1.0 && gy > (float)1.0)
            {
                // One axis past the dragged corner and the other inside: the X ratio becomes the
                // factor. Pointer (15,8) on the box above gives gx 0.8 and gy 1.5, so both factors
                // become 1.5.
                sx = (targetPoint.X - originalPoint.X) / (referencePoint.X - originalPoint.X);
                // Math.Abs keeps the factor positive, so dragging past the fixed corner shrinks
                // rather than mirrors; for example, pointer (-5,-5) on that box yields 0.5.
                sx = Math.Abs(sx);
                sy = sx;
            }
            else if (gx > (float)1.0 && gy < (float)1.0)
            {
                // Mirror case taking the Y ratio: pointer (8,15) gives gx 1.5 and gy 0.8, so both
                // factors become 1.5.
                sy = (targetPoint.Y - originalPoint.Y) / (referencePoint.Y - originalPoint.Y);
                sy = Math.Abs(sy);
                sx = sy;
            }
            else if (gx < (float)1.0 && gy < (float)1.0)
            {
                // Both ratios below one, as when shrinking: the one with the smaller magnitude
                // wins. Pointer (8,6) gives gx 0.6 and gy 0.8, so both factors become 0.6.
                if (Math.Abs(gx) < Math.Abs(gy))
                {
                    sy = (targetPoint.Y - originalPoint.Y) / (referencePoint.Y - originalPoint.Y);
                    sy = Math.Abs(sy);
                    sx = sy;
                }
                else
                {
                    sx = (targetPoint.X - originalPoint.X) / (referencePoint.X - originalPoint.X);
                    sx = Math.Abs(sx);
                    sy = sx;
                }
            }
            else
            {
                // Both ratios at least one, or either exactly one: the larger magnitude wins, and
                // a tie takes the X ratio. Pointer (15,12) gives gx 1.2 and gy 1.5, so both
                // factors become 1.5.
                if (Math.Abs(gx) > Math.Abs(gy))
                {
                    sy = (targetPoint.Y - originalPoint.Y) / (referencePoint.Y - originalPoint.Y);
                    sy = Math.Abs(sy);
                    sx = sy;
                }
                else
                {
                    sx = (targetPoint.X - originalPoint.X) / (referencePoint.X - originalPoint.X);
                    sx = Math.Abs(sx);
                    sy = sx;
                }
            }

            //図形が存在しない、シェイプ比が本来のシェイプ比と同じにならない場合を除いた場合処理終了
            if (sx != 1.0f && sy != 1.0f)
            {
                // Since sx equals sy on every path, only an exact factor of 1 is skipped, leaving
                // the copy and the stored values unchanged. Otherwise the copy is scaled about
                // originalPoint by the new factor divided by the previous one. For example, a
                // stored 1.5 and a new 2.0 give 2.0 / 1.5, about 1.333.
                shape.Scale(sx / scale, sy / scale, this.controlBoundary, originalPoint);

                //Undo/Redo用
                this.currentScaleX = sx;

                this.currentScaleY = sy;

                // scaleBasePoint stays null until some factor other than 1 has been applied, and
                // OnPointGettingCompleted commits only when it is set.
                this.scaleBasePoint = new IxtadorPoint(originalPoint.X, originalPoint.Y);
            }
        }

        /// <summary>
        /// 図面左下点移動時のスケーリングさせる
        /// </summary>
        /// <param name="shape">対象シェイプ</param>
        /// <param name="mousePoint">ターゲットポイント</param>
        /// <param name="scale">スケール率</param>
        private void ScaleByLeftLowerPoint(BoxGroupShape shape, IxtadorPoint mousePoint, float scale)
        {
            // Lower-left corner dragged, upper-right fixed; both corners come from
            // controlBoundary, the box of the unscaled originals.
            IxtadorPoint referencePoint = new IxtadorPoint(this.controlBoundary.LowerLeftPoint.X, this.controlBoundary.LowerLeftPoint.Y);

            IxtadorPoint originalPoint = new IxtadorPoint(this.controlBoundary.UpperRightPoint.X, this.controlBoundary.UpperRightPoint.Y);

            this.ScaleShapeCore(shape, mousePoint, referencePoint, originalPoint, scale);
        }

        /// <summary>
        /// 左上点移動時のスケーリングさせる
        /// </summary>
        /// <param name="shape">対象シェイプ</param>
        /// <param name="mousePoint">ターゲットポイント</param>
        /// <param name="scale">スケール率</param>
        private void ScaleByLeftUpperPoint(BoxGroupShape shape, IxtadorPoint mousePoint, float scale)
        {
            // Upper-left corner dragged, lower-right fixed.
            IxtadorPoint referencePoint = new IxtadorPoint(this.controlBoundary.LowerLeftPoint.X, this.controlBoundary.UpperRightPoint.Y);

            IxtadorPoint originalPoint = new IxtadorPoint(this.controlBoundary.UpperRightPoint.X, this.controlBoundary.LowerLeftPoint.Y);

            this.ScaleShapeCore(shape, mousePoint, referencePoint, originalPoint, scale);
        }

        /// <summary>
        /// 右上点移動時のスケーリングさせる
        /// </summary>
        /// <param name="shape">対象シェイプ</param>
        /// <param name="mousePoint">ターゲットポイント</param>
        /// <param name="scale">スケール率</param>
        private void ScaleByRightUpperPoint(BoxGroupShape shape, IxtadorPoint mousePoint, float scale)
        {
            // Upper-right corner dragged, lower-left fixed.
            IxtadorPoint referencePoint = new IxtadorPoint(this.controlBoundary.UpperRightPoint.X, this.controlBoundary.UpperRightPoint.Y);

            IxtadorPoint originalPoint = new IxtadorPoint(this.controlBoundary.LowerLeftPoint.X, this.controlBoundary.LowerLeftPoint.Y);

            this.ScaleShapeCore(shape, mousePoint, referencePoint, originalPoint, scale);
        }

        /// <summary>
        /// 右下点移動時のスケーリングさせる
        /// </summary>
        /// <param name="shape">対象シェイプ</param>
        /// <param name="mousePoint">ターゲットポイント</param>
        /// <param name="scale">スケール率</param>
        private void ScaleByRightLowerPoint(BoxGroupShape shape, IxtadorPoint mousePoint, float scale)
        {
            // Lower-right corner dragged, upper-left fixed.
            IxtadorPoint referencePoint = new IxtadorPoint(this.controlBoundary.UpperRightPoint.X, this.controlBoundary.LowerLeftPoint.Y);

            IxtadorPoint originalPoint = new IxtadorPoint(this.controlBoundary.LowerLeftPoint.X, this.controlBoundary.UpperRightPoint.Y);

            this.ScaleShapeCore(shape, mousePoint, referencePoint, originalPoint, scale);
        }

        /// <summary>
        /// ガイド線上か見確認する
        /// </summary>
        /// <param name="x">x 座標</param>
        /// <param name="y">y 座標</param>
        /// <returns>ホットスポットならば true、それ以外は false を返す。</returns>
        /// <remarks>
        /// ガイドの線状かを確認する
        /// </remarks>
        private bool IsOnShapeLine(float x, float y)
        {
            // Starts from a large value so any ordinary distance replaces it; with no target
            // shapes it stays large and the threshold test below fails.
            float selectionRadiusMax = 2.147483647E+09f;//ガイド線と選択点までの距離

            float dis = 2.147483647E+09f;//ガイド線と選択点までの距離

            //編集対象星
            for (int i = 0; i < this.targetShapes.Count; i++)
            {
                //編集対象星とラインの距離
                dis = this.targetShapes[i].ShortestDistanceFromPoint(new IxtadorPoint(x, y));

                //基準値より短い場合保存する
                if (selectionRadiusMax > dis)
                {
                    selectionRadiusMax = dis;
                }
            }

            // A negative smallest distance is rejected. Otherwise the pointer is on a line when
            // within half of SelectionPixelDistance, converted to drawing units; for a converted
            // 1.0 that means 0.5 or less, inclusive.
            if (selectionRadiusMax >= 0f)
            {
                if (selectionRadiusMax <= this.actionReceiver.DistanceToReal(this.actionReceiver.Environment.SelectionPixelDistance) / 2)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// 当たり判定領域内かどうか調べる
        /// </summary>
        /// <param name="x">x 座標</param>
        /// <param name="y">y 座標</param>
        /// <param name="rec">当たり判定領域</param>
        /// <returns>当たり判定領域内ならば true、それ以外は false を返す。</returns>
        /// <remarks>
        /// スケール用ホットスポット上にあるかを確認する
        /// </remarks>
        private bool HitControlPoint(float x, float y, IxtadorRectangle rec)
        {
            // Corners are tried in the order lower-left, lower-right, upper-right, upper-left, and
            // the first hit sets the drag state that ScaleShape later routes on.
            bool hit = false;

            //左下点
            if (this.IsInHotspot(x, y, rec.LowerLeftPoint.X, rec.LowerLeftPoint.Y))
            {
                this.state = ScalingState.MovingLeftLowerPoint;
                hit = true;
            }

            //右下点
            else if (this.IsInHotspot(x, y, rec.UpperRightPoint.X, rec.LowerLeftPoint.Y))
            {
                this.state = ScalingState.MovingLeftUpperPoint;
                hit = true;
            }

            //右上点
            else if (this.IsInHotspot(x, y, rec.UpperRightPoint.X, rec.UpperRightPoint.Y))
            {
                this.state = ScalingState.MovingRightUpperPoint;
                hit = true;
            }

            //左上点
            else if (this.IsInHotspot(x, y, rec.LowerLeftPoint.X, rec.UpperRightPoint.Y))
            {
                this.state = ScalingState.MovingRightLowerPoint;
                hit = true;
            }

            // Scaling starts only on a hit, after the state is set, because Draw and MouseMove
            // read that state to show and rescale the copies.
            if (hit)
            {
                this.StartScaling();
            }

            return hit;
        }

        /// <summary>
        /// シェイプ大きさを変更する
        /// </summary>
        private void StartScaling()
        {
            // Clones are made first so the first MouseMove of the drag has copies to rescale;
            // controlBoundary is then set from the originals.
            this.CopyShapes();

            //シェイプの大きさ格納
            this.controlBoundary = GetBoundary(this.targetShapes);

            //マウスの位置を取る
            this.pointGettingAction = this.actionReceiver.CreatePointGettingAction();

            //アクション積む
            this.actionReceiver.PushAction(this.pointGettingAction);

            // Subscribed before Initialize, so a completion raised while the point-getting action
            // initializes still reaches OnPointGettingCompleted.
            this.pointGettingAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.OnPointGettingCompleted);

            this.pointGettingAction.Initialize(this.actionReceiver);
        }

        /// <summary>
        /// 終了する時
        /// </summary>
        /// <param name="sender">オブジェクト</param>
        /// <param name="e">イベント引数</param>
        private void OnPointGettingCompleted(object sender, ActionResultEventArgs e)
        {
            //アクション削除
            this.actionReceiver.RemoveAction(this.pointGettingAction);

            // The point-getting action is removed from the receiver in every case; on termination
            // nothing else happens here.
            if (e.TerminationOccurred == false)
            {
                this.state = ScalingState.WaitMouseOnControlPoint;

                //Undo/Redo処理
                if (this.scaleBasePoint != null)
                {
                    // Applies the factor from the last move, which is the total rather than
                    // incremental factor, to the originals; the copies are replaced by the next
                    // CopyShapes.
                    this.ExecuteScaleWithUndo(this.currentScaleX, this.currentScaleY);
                }

                // Reset to 1 so the next drag's first move divides its factor by 1 and scales a
                // fresh clone directly.
                this.currentScaleX = 1.0f;

                this.currentScaleY = 1.0f;

                // 再描画
                this.actionReceiver.InvalidateView(InvalidateViewLevels.All);
            }
        }

        /// <summary>
        /// Undo/Redo用スケーリング実行
        /// </summary>
        /// <param name="scaleX">移動量X座標</param>
        /// <param name="scaleY">移動量Y座標</param>
        private void ExecuteScaleWithUndo(float scaleX, float scaleY)
        {
            // Every change of this commit happens between issuing and returning this token.
            // rectBefore is computed once from the originals before any of them is scaled, so all
            // shapes scale against the same box and the editor receives that same box.
            ActionToken transaction = this.actionReceiver.UndoRedoStack.IssueNewToken(this.actionReceiver.CanvasId, MJJ.DynamicUIData_ScanImageEditor_ImageScaleCmd);

            //変更前の外接矩形
            IxtadorRectangle rectBefore = GetBoundary(this.targetShapes);

            //ユーザの1操作ごとのアンドゥリドゥコマンドに
            //編集対象シェイプの数だけ追加し、最後に別トランザクションでスタックに積む
            //サブシェイプ一個ごとに
            for (int i = 0; i < this.targetShapes.Count; i++)
            {
                //編集対象シェイプ取得
                BoxGroupShape shapeObject = (BoxGroupShape)this.targetShapes[i];

                //イメージ配列インデックスを取得
                int imageIndex = shapeObject.ImageIndex;

                //移動前後のシェイプを渡す
                ImageExtensionParams ShapeChangedArgs = new ImageExtensionParams();

                // Each shape gets its own parameters: its image index, the scale action kind, both
                // factors, a clone of the fixed corner and the pre-scale box.
                ShapeChangedArgs.ImageIndex = imageIndex;

                ShapeChangedArgs.Action = ImageExtensionAction.ChangeByScale;

                ShapeChangedArgs.ScaleX = scaleX;

                ShapeChangedArgs.ScaleY = scaleY;

                ShapeChangedArgs.ReferencePoint = this.scaleBasePoint.Clone();

                //----- 移動コマンド設定 -----

                //編集対象シェイプスケール実行
                // The scale is applied to the original shape with the factor and fixed corner
                // taken from the last drag.
                shapeObject.Scale(scaleX, scaleY, rectBefore, this.scaleBasePoint);

                //変更後の外接矩形
                ShapeChangedArgs.BoundaryRectangle = rectBefore;

                //各シェイプに変更を知らせる
                this.editor.ApplyImageChange(ShapeChangedArgs);

                //再描画
                this.actionReceiver.InvalidateView(InvalidateViewLevels.All);

            }

            // Returned once after every target has been scaled, reported to the editor and
            // redrawn.
            this.actionReceiver.UndoRedoStack.ReturnToken(transaction);
        }
        #endregion メソッド

        /// <summary>
        /// スケーリングアクションの状態
        /// </summary>
        private enum ScalingState
        {
            /// <summary>
            /// 定常組
            /// </summary>
            WaitMouseOnControlPoint,

            /// <summary>
            /// 移動処理中(左下点移動時）
            /// </summary>
            MovingLeftLowerPoint,

            /// <summary>
            /// 移動処理中(左上点移動時）
            /// </summary>
            MovingLeftUpperPoint,

            /// <summary>
            /// 移動処理中(右上点移動時）
            /// </summary>
            MovingRightUpperPoint,

            /// <summary>
            /// 移動処理中(右下点移動時）
            /// </summary>
            MovingRightLowerPoint,

            /// <summary>
            /// 移動処理中(シェイプ移動時）
            /// </summary>
            Movinging,
        }
    }
}
