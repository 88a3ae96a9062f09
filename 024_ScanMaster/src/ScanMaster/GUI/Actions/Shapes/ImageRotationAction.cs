/*
 * Provides an interactive rotate tool for selected composite image shapes, driven through the
 * IAction callbacks of a canvas receiver. Initialize captures the selection and puts a pivot
 * handle at the centre of its bounds. Draw paints the handle ring and sets the ring radius that
 * MouseDown later hit-tests against. Pressing on the pivot drags it through Idle, Moving and
 * Moved, previewing on clones. Pressing on a side handle pushes an AngleGettingAction whose
 * completion callback rotates the real shapes around the pivot, updates the document and records
 * one undo token. Escape steps back to Idle, and a further Escape in Idle ends the action.
 */
using System;
using System.Collections.Generic;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Util;
using Ixtador.Forms.Cad;
using Ixtador.Framework.UndoRedo;
using ScanMaster;
using ScanMaster.CompositeImage;
using ScanMaster.UndoRedo;

namespace ScanMaster.GUI.Actions.Shapes
{
    /// <summary>
    /// Runs a four-state machine in _state. Moving and Rotating paint clones kept in
    /// _copiedSelectedShapes, while the originals in _selectedShapes change only when Rotation
    /// runs.
    /// </summary>
    internal class ImageRotationAction : IAction
    {
        /// <summary>
        /// 操作状態を表す列挙型。
        /// 画像回転アクションの状態として妥当なコマンドが含まれています。
        /// </summary>
        private enum ActionState
        {
            /// <summary>
            /// 待機。
            /// <para>　この状態は、ただ眺めるとき、移動するとき etc. の、
            /// ハンドル以外の操作可能場所をクリックできるときです。</para>
            ///  制御移譲先&mdash;①Enter (Escape)キー操作によるコントロール終了。
            /// </summary>
            Idle,
            /// <summary>
            ///移動中。
            ///<para>　この状態は参照点をクリックして押したままにしている間です。</para>
            ///  制御移譲先&mdash;②マウス左ボタンを離したとき。
            /// </summary>
            Moving,
            /// <summary>
            /// 回転中。
            /// <para>　この状態は楕円ハンドルをクリックして押したままにしている間
            /// (つまり、回転中)を指します。</para>
            ///  制御移譲先&mdash;③楕円ハンドル回転完了シグナルが返ってきたとき。
            /// </summary>
            Rotating,
            /// <summary>
            /// 移動完了。
            /// <para>　この状態は参照点の移動後、次のクリックを待っている間を指します。</para>
            ///  制御移譲先&mdash;④マウス左ボタンを押したとき。
            /// </summary>
            Moved,
        }
        #region メンバ変数
        /// <summary>
        /// iActionReceiver(IxtadorDrawingAreaへの参照)
        /// </summary>
        private IActionReceiver iActionReceiver = null;
        /// <summary>
        /// Document that receives the ExecRotation calls; its UndoRedoTargetDocumentId keys each
        /// undo command built in Rotation.
        /// </summary>
        private ImageEditingTargetDocument _imageEditingTargetDocument;
        /// <summary>
        /// Rotation pivot in model coordinates. Initialize sets it to the centre of the selection
        /// bounds, and only MouseUp after a pivot drag moves it.
        /// </summary>
        private IxtadorPoint _handlePoint;
        /// <summary>
        /// Child action pushed onto the receiver while a side handle is dragged. Its AcquiredAngle
        /// drives both the live preview and the final rotation, and RotationAction_ActionCompleted
        /// removes it again.
        /// </summary>
        private AngleGettingAction _rotationActionFor2Step = null;
        /// <summary>
        /// Ring radius in model units, recomputed on every Draw as Margine times the handle size.
        /// It is 0 until the first Draw; at 0 both side-handle points coincide with the pivot, so a
        /// press there starts a pivot drag.
        /// </summary>
        private float _handleRadious;
        private ActionState _state = ActionState.Idle;
        /// <summary>
        /// Mouse position at the press that began a pivot drag; MouseUp moves the pivot by the
        /// total offset measured from here.
        /// </summary>
        private IxtadorPoint _startShapePoint;
        /// <summary>
        /// Filled once in Initialize and never cleared; Rotation, hit tests and drawing all read
        /// it.
        /// </summary>
        private readonly List<IxtadorShape> _selectedShapes;
        /// <summary>
        /// Working clones rebuilt by CopyShapes, so index i matches _selectedShapes[i] and both
        /// lists have the same count; the draw loops rely on this.
        /// </summary>
        private readonly List<CompositeImageShape> _copiedSelectedShapes = new List<CompositeImageShape>();
        /// <summary>
        /// Last mouse position seen during a pivot drag. MouseMove shifts the clones by the step
        /// from here, and in Moved state the ring is drawn around it.
        /// </summary>
        IxtadorPoint _prevMousePoint;
        #endregion //メンバ変数
        #region イベント
        /// <summary>
        /// アクション完了イベント
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;
        #endregion //イベント

        #region メソッド
        /// <summary>
        /// RotationActionFor2Stepでの回転角取得後処理
        /// </summary>
        /// <param name="sender">送信元</param>
        /// <param name="e">RotationActionの引数</param>
        private void RotationAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            // The child action is removed before its result is checked, so it leaves the receiver
            // whether it finished or was terminated.
            iActionReceiver.RemoveAction(_rotationActionFor2Step);
            // A terminated angle pick leaves the shapes and document untouched and does not change
            // _state here; KeyDown and Terminate set Idle themselves.
            if (e.TerminationOccurred == false)
            {
                //回転角を取得する。
                float acquiredRAngle = _rotationActionFor2Step.AcquiredAngle;
                // Idle is set before Rotation, so the following invalidate paints the handle in
                // its normal, non-rotating form.
                _state = ActionState.Idle;
                Rotation(acquiredRAngle);
                //回転を具体的に行う
                iActionReceiver.InvalidateView(InvalidateViewLevels.ShapesChanged);
            }
        }

        // 回転処理
        private void Rotation(float acquiredRAngle)
        {
            // Undo/Redoトークンを取得
            ActionToken tokenIR = iActionReceiver.UndoRedoStack.IssueNewToken(iActionReceiver.CanvasId, StringResources.DynamicUIData_ScanImageEditor_ImageRotateCmd);
            // 回転処理
            foreach (CompositeImageShape shape in _selectedShapes)
            {
                //画像のIndexを取得
                int sourceImageIndex = shape.Index;
                // Each shape gets its own ImageEditingArgs carrying the image index, the angle and
                // a Clone of the pivot. All shapes share the single token issued above, so one
                // undo step covers the whole selection. ReturnToken closes the token after the
                // loop.
                var arg = new ImageEditingArgs();
                arg.ImageIndex = sourceImageIndex;
                arg.Action = ImageEditingActionType.Rotation;
                arg.RotationAngle = acquiredRAngle;
                //回転の原点も先に保存してしまおう
                arg.ReferencePoint = _handlePoint.Clone();

                // UndoRedoコマンドのインスタンスを作る。
                var cmdCISC = new CompositeImageShapeChangedCmd(_imageEditingTargetDocument.UndoRedoTargetDocumentId, sourceImageIndex);

                //Shapeを回転させる
                shape.Rotate(acquiredRAngle, _handlePoint);
                // The document image is rotated with the same angle and pivot just applied to the
                // shape model. Both changes happen after the undo command for this image was
                // constructed.
                _imageEditingTargetDocument.ExecRotation(arg);

                // refetch
                iActionReceiver.InvalidateView(InvalidateViewLevels.ShapesChanged);

                // モデル上でのシェイプ更新をトークンに登録する。
                tokenIR.AddCommand(cmdCISC);
            }
            // トークンのCloseを実行する。
            iActionReceiver.UndoRedoStack.ReturnToken(tokenIR);
        }

        /// <summary>
        /// 参照点を図に対してclickしたか(打算的にすぎる解法だが)で判定する。
        /// </summary>
        /// <param name="x">X座標[model]</param>
        /// <param name="y">Y座標[model]</param>
        /// <returns>参照点に対してマウスカーソルを押した ⇒ true, それ以外 ⇒ false</returns>
        public bool TouchReferencePoint(float x, float y)
        {
            // Returns true when the point is near the pivot, or near either side handle at pivot X
            // plus or minus the ring radius on the pivot's row. Each test uses the square
            // tolerance of IsnearPoint.
            bool rv = false;
            float handleLeft = _handlePoint.X + _handleRadious;
            float handleRight = _handlePoint.X - _handleRadious;
            float handleY = _handlePoint.Y; // 楕円半径Y。楕円ともども対象図形選択中のみ現れるので他に参照が見えるように半径と同値。
            // いま選んでいる図形の参照点編集標示
            if (IsnearPoint(x, y, _handlePoint.X, _handlePoint.Y) == true)
            {
                rv = true;
            }
            else if (IsnearPoint(x, y, handleLeft, handleY) == true)
            {
                rv = true;
            }
            else if (IsnearPoint(x, y, handleRight, handleY) == true)
            {
                rv = true;
            }
            return rv;
        }

        /// <summary>
        /// 指定図形群が指定点を囲えているか判定する。
        /// </summary>
        /// <param name="modelX">X座標[model]</param>
        /// <param name="modelY">Y座標[model]</param>
        /// <returns>囲えている ⇒ true, それ以外 ⇒ false</returns>
        public bool TouchShapes(float modelX, float modelY)
        {
            // Starts at MaxValue so the loop keeps the smallest distance. With no selected shapes
            // it stays MaxValue, and the method returns false.
            float distance = float.MaxValue;
            float spoit;
            // 各選択図形からの距離を取得
            for (int ii = 0; ii < _selectedShapes.Count; ii++)
            {
                spoit = _selectedShapes[ii].ShortestDistanceFromPoint(new IxtadorPoint(modelX, modelY));
                if (distance > spoit)
                {
                    distance = spoit;
                }
            }
            // The threshold is the selection pixel distance converted to model units, divided by
            // Margine. For example, 8 units with a Margine of 4 gives 2. A negative distance is
            // never a hit.
            if (distance >= 0 &&
                distance <= this.iActionReceiver.DistanceToReal(this.iActionReceiver.Environment.SelectionPixelDistance) / SelectionConstant.Margine)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// 指定した2点が近接しているか判定する。
        /// </summary>
        /// <param name="x1">X座標1[model]</param>
        /// <param name="y1">Y座標1[model]</param>
        /// <param name="x2">X座標2[model]</param>
        /// <param name="y2">Y座標2[model]</param>
        /// <returns>指定した2点が近接 ⇒ true, それ以外 ⇒ false</returns>
        private bool IsnearPoint(float x1, float y1, float x2, float y2)
        {
            float judgeDistance;
            // The tolerance is the hotspot size in model units divided by Margine. For example, 2
            // units with a Margine of 4 gives 0.5, so points count as near inside an open square
            // of half-width 0.5, not a circle.
            judgeDistance = this.iActionReceiver.DistanceToReal(this.iActionReceiver.Environment.HotspotPixelSize) / SelectionConstant.Margine;
            if (Math.Abs(x1 - x2) < judgeDistance &&
                Math.Abs(y1 - y2) < judgeDistance)
            {
                return true;
            }
            return false;
        }
        private bool WouldEditingShapesOrHandleBe(IxtadorRectangle editingRect, float modelX, float modelY)
        {
            bool rv = false;
            float margineH = (this.iActionReceiver.DistanceToReal(this.iActionReceiver.Environment.SelectionPixelDistance) / SelectionConstant.Margine);
            // Builds a square of half-width margineH around the cursor, passed as X min, X max, Y
            // min and Y max.
            IxtadorRectangle searchRect = new IxtadorRectangle(modelX - margineH, modelX + margineH, modelY - margineH, modelY + margineH);
            // True when that square crosses the selection bounds, so a cursor just outside the
            // shapes but within the margin still counts as on them.
            rv = editingRect.CrossesRectangle(searchRect);
            return rv;
        }

        /// <summary>
        /// 図形のコピーを作り、コピー配列に保存
        /// </summary>
        private void CopyShapes()
        {
            // Clearing first keeps exactly one clone per selected shape, so repeated calls, such
            // as one per MouseMove while rotating, do not grow the list.
            this._copiedSelectedShapes.Clear();
            for (int i = 0; i < _selectedShapes.Count; i++)
            {
                // The cast needs each Clone to return a CompositeImageShape.
                this._copiedSelectedShapes.Add((CompositeImageShape)_selectedShapes[i].Clone());
            }
        }

        /// <summary>
        /// 変更中の図形の設置可能範囲を包む矩形を描画する
        /// </summary>
        /// <param name="graphics">図形選択描画用インスタンス</param>
        /// <param name="listShapes">各選択図形</param>
        private void DrawRectOfMarginSize(IShapeDraw graphics, List<IxtadorShape> listShapes)
        {
            // 設置可能範囲を包む赤の図形
            IxtadorRectangle rectangle = new IxtadorRectangle();

            // The loop count comes from _selectedShapes while the elements come from listShapes.
            // Draw passes _selectedShapes itself, so both are the same list. The rectangle is
            // reused and refilled for each shape.
            for (int ii = 0; ii < _selectedShapes.Count; ii++)
            {
                CompositeImageShape shape = listShapes[ii] as CompositeImageShape;
                // For each shape whose bounds Boundary can fill, its parts are drawn in the
                // editing colour and its bounds as a dashed guide rectangle in the guide colour.
                if (shape.Boundary(rectangle))
                {
                    // 各図形描画
                    graphics.SetDrawingColor(iActionReceiver.Environment.EditingShapeColor);
                    graphics.DrawShapes(shape.Shapes);
                    graphics.SetDrawingColor(iActionReceiver.Environment.ActionGuidesAndTextColor);
                    graphics.EnableDashMode();
                    graphics.DrawRectangle(rectangle);
                    // Dash mode is switched off again so later drawing in the same paint is solid.
                    graphics.DisableDashMode();
                }
            }
        }
        /// <summary>
        /// 図形の描画(移動中の図形)
        /// </summary>
        /// <param name="graphics">図形描画用インスタンス</param>
        /// <param name="listShapes">各選択図形</param>
        private void DrawShapes(IShapeDraw graphics, List<CompositeImageShape> listShapes)
        {
            CompositeImageShape shape;
            // Called with _copiedSelectedShapes, which CopyShapes keeps at the same length as
            // _selectedShapes, so the index stays in range.
            for (int ii = 0; ii < _selectedShapes.Count; ii++)
            {
                shape = listShapes[ii];

                graphics.SetDrawingColor(iActionReceiver.Environment.EditingShapeColor);
                graphics.DrawShapes(shape.Shapes);
            }
        }
        /// <summary>
        /// 図形の描画(基本)
        /// </summary>
        /// <param name="graphics">図形描画用インスタンス</param>
        private void DrawShapes(IShapeDraw graphics)
        {
            //　参照点を描画する
            int normal = iActionReceiver.Environment.EditableHotspotColor;
            int selected = iActionReceiver.Environment.EditingSelectedHotspotColor;

            //参照点ハンドルのサイズ
            float handleSize = this.iActionReceiver.DistanceToReal(this.iActionReceiver.Environment.HotspotPixelSize);
            // While rotating, the pivot keeps the normal colour, and the ring and two arrows
            // follow the angle picked so far. The arrows sit on the ring at tilt and tilt + 180
            // and point at tilt + 90 and tilt - 90. For a tilt of 30 they point at 120 and -60.
            if (this._state == ActionState.Rotating)
            {
                graphics.DrawEditableHotspot(_handlePoint.X, _handlePoint.Y, handleSize, normal);
                int editedColor = selected;
                graphics.SetDrawingColor(editedColor); //guide
                graphics.DrawEllipticalArc(_handlePoint.X, _handlePoint.Y, _handleRadious, 0, 360F, 0, 360F);
                float tilt = _rotationActionFor2Step.AcquiredAngle;
                float x = _handlePoint.X + _handleRadious;
                float y = _handleRadious;
                float y2 = _handlePoint.Y;
                float r = tilt + 90;

                IxtadorPoint p = EllipseUtil.FindPointOnEllipticalArc(tilt, 45, _handleRadious, _handleRadious, new IxtadorPoint(_handlePoint.X, _handlePoint.Y));

                graphics.DrawHotspotArrow(p.X, p.Y, r, handleSize, editedColor);

                IxtadorPoint p2 = EllipseUtil.FindPointOnEllipticalArc(tilt + 180, 45, _handleRadious, _handleRadious, new IxtadorPoint(_handlePoint.X, _handlePoint.Y));
                r = tilt - 90;

                graphics.DrawHotspotArrow(p2.X, p2.Y, r, handleSize, editedColor);
            }
            else
            {
                // Outside Rotating the ring is fixed, with arrows at pivot X plus and minus the
                // radius, aimed at 90 and 270.
                int editedColor = normal;
                graphics.DrawEditableHotspot(_handlePoint.X, _handlePoint.Y, handleSize, editedColor);
                /* 平行移動 */
                graphics.SetDrawingColor(editedColor);
                graphics.DrawEllipticalArc(_handlePoint.X, _handlePoint.Y, _handleRadious, 0, 360F, 0, 360F);
                float x = _handlePoint.X + _handleRadious;
                float x2 = _handlePoint.X - _handleRadious;
                float y = _handlePoint.Y;
                float r;
                r = 90F;
                graphics.DrawHotspotArrow(x, y, r, handleSize, editedColor);
                r = 270F;
                graphics.DrawHotspotArrow(x2, y, r, handleSize, editedColor);
            }
            // 点３
            if (this._state == ActionState.Moved)
            {
                // In Moved state a second set is drawn on top in the selected colour: the hotspot
                // at the moved pivot, and the ring and arrows around _prevMousePoint, the last
                // drag position.
                int editingColor;
                editingColor = selected;
                graphics.DrawEditableHotspot(_handlePoint.X, _handlePoint.Y, handleSize, editingColor);
                /* 平行移動 */
                graphics.SetDrawingColor(editingColor);
                graphics.DrawEllipticalArc(_prevMousePoint.X, _prevMousePoint.Y, _handleRadious, 0, 360F, 0, 360F);
                float x = _prevMousePoint.X + _handleRadious;
                float x2 = _prevMousePoint.X - _handleRadious;
                float y = _prevMousePoint.Y;
                float r;
                r = 90F;
                graphics.DrawHotspotArrow(x, y, r, handleSize, editingColor);
                r = 270F;
                graphics.DrawHotspotArrow(x2, y, r, handleSize, editingColor);
                /* END##/平行移動 */
            }

        }
        #endregion //メソッド

        #region コントラクタ
        /// <summary>
        /// 回転矩形表示アクションクラスのコンストラクタ
        /// </summary>
        /// <param name="metaImageFile">作業中ドキュメント</param>
        internal ImageRotationAction(ImageEditingTargetDocument metaImageFile)
        {
            _imageEditingTargetDocument = metaImageFile;
            _state = ActionState.Idle;
            _handlePoint = new IxtadorPoint();
            // _selectedShapes starts empty and is filled by Initialize, which also moves the
            // handle point to the selection centre.
            _selectedShapes = new List<IxtadorShape>();
        }
        #endregion //コンストラクタ

        #region IAction members(インターフェースに対応している必要なメソッド)
        // DrawingOrder Add Strat

        /// <summary>
        /// 図形の描画
        /// </summary>
        /// <param name="graphics">描画インターフェース</param>
        public void Draw(IShapeDraw graphics)
        {
            // Handle size and ring radius are derived from the pixel-based HotspotPixelSize
            // through DistanceToReal on every paint. MouseDown uses whatever radius the last paint
            // set.
            float handleSize = this.iActionReceiver.DistanceToReal(this.iActionReceiver.Environment.HotspotPixelSize);
            _handleRadious = SelectionConstant.Margine * handleSize;
            // During a drag or a rotation only the clones are painted, so the originals do not
            // show the change until Rotation applies it. Otherwise the originals are drawn with
            // dashed bounds.
            if (_state == ActionState.Moving || _state == ActionState.Rotating)
            {
                DrawShapes(graphics, _copiedSelectedShapes); //移動中はコピーした図形を描く
            }
            else
            {
                DrawRectOfMarginSize(graphics, _selectedShapes);
            }
            // 参照点を描画生成。
            DrawShapes(graphics);
        }
        /// <summary>
        /// コンテキストメニューに追加する項目の設定
        /// </summary>
        /// <param name="menus">追加する項目のリスト</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        //DrawingOrder Add End

        /// <summary>
        /// 初期化。
        /// </summary>
        /// <param name="actReceiver">によって出力される <see cref="IAction">IActionインターフェース</see>。
        /// 通常は<see cref="IxtadorDrawingArea">IxtadorDrawingAreaクラス</see>のインスタンスが渡される。</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // The receiver is stored first because hit tests, Draw and every invalidate go through
            // it.
            iActionReceiver = actReceiver;
            // 選択シェイプがあるばあい
            if (actReceiver.SelectedShapes.Count > 0)
            {
                // 選択シェイプ達を含む矩形の取得
                IxtadorRectangle boundary = new IxtadorRectangle();
                // If the selection bounds cannot be computed, the action reports completion
                // without termination and returns with _selectedShapes empty. With no selection at
                // all, nothing is captured and no completion is raised.
                if (ShapeUtil.Boundary(actReceiver.SelectedShapes, boundary))
                {
                    // 編集対象として図形保存
                    foreach (var tmp in actReceiver.SelectedShapes)
                    {
                        // Every selected shape must be a CompositeImageShape, or the cast throws
                        // InvalidCastException.
                        var shape = (CompositeImageShape)tmp;

                        _selectedShapes.Add(shape);

                    }
                    // これが参照点座標
                    _handlePoint.Copy(boundary.Center);
                }
                else
                {
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs(false));
                    }
                    actReceiver.InvalidateView(InvalidateViewLevels.ShapesChanged);
                    return;
                }
            }
        }

        /// <summary>
        /// キー押下時の処理。
        /// </summary>
        /// <param name="keyEventArgs">引数</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(StringResources.General_KeyEventArgs);
            }
            // Only Escape is handled. From Moving, Moved or Rotating it returns to Idle and ends
            // an active angle pick. Only an Escape that arrives in Idle raises ActionCompleted, so
            // leaving from a busy state takes two presses. An Escape during a pivot drag leaves
            // the pivot unmoved, because only MouseUp in Moving moves it.
            if (keyEventArgs.KeyCode == CanvasKeys.Escape)
            {
                if (_state == ActionState.Rotating)
                {
                    _rotationActionFor2Step.Terminate();
                }
                if (_state == ActionState.Idle)
                {
                    // アクション終了
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs(false));
                    }
                }
                _state = ActionState.Idle;
                // 鮮度を最新化
                iActionReceiver.InvalidateView(InvalidateViewLevels.ShapesChanged);
                keyEventArgs.Handled = true;
                iActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            }
        }

        /// <summary>
        /// キー押し上げ時の処理。
        /// </summary>
        /// <param name="keyEventArgs">引数</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
            // do nothing.
        }

        /// <summary>
        /// マウスボタン押下時の処理。
        /// </summary>
        /// <param name="mouseEventArgs">引数</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            float handleRight, handleLeft, handleY;
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringResources.General_MouseEventArgs);
            }

            // 左クリック
            if (mouseEventArgs.Button == CanvasMouseButtons.Left)
            {
                // STEP1
                if (_state == ActionState.Idle)
                {
                    // Side handles sit at pivot X plus or minus the ring radius on the pivot's
                    // row, matching the arrows that Draw paints outside Rotating.
                    handleLeft = _handlePoint.X + _handleRadious;
                    handleRight = _handlePoint.X - _handleRadious;
                    handleY = _handlePoint.Y;

                    // The pivot is tested first, so where the pivot and a side handle overlap, as
                    // at radius 0 before the first Draw, the press starts a pivot drag.
                    if (IsnearPoint(_handlePoint.X, _handlePoint.Y, mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        _state = ActionState.Moving;
                        CopyShapes();
                        // The start point gives MouseUp the total drag offset; the previous point
                        // gives MouseMove the step for each event.
                        _startShapePoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        _prevMousePoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                        mouseEventArgs.Handled = true;
                    }
                    // STEP2
                    else if (IsnearPoint(handleLeft, handleY, mouseEventArgs.X, mouseEventArgs.Y) ||
                                   IsnearPoint(handleRight, handleY, mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        _state = ActionState.Rotating;
                        CopyShapes();
                        // The child action is initialised with the pivot and the point at pivot X
                        // plus radius, pushed onto the receiver, and reports back through
                        // RotationAction_ActionCompleted.
                        _rotationActionFor2Step = iActionReceiver.CreateAngleGettingAction();

                        _rotationActionFor2Step.ActionCompleted += new EventHandler<ActionResultEventArgs>(RotationAction_ActionCompleted);
                        _rotationActionFor2Step.Initialize(iActionReceiver, _handlePoint, new IxtadorPoint(handleLeft, handleY));

                        iActionReceiver.PushAction(_rotationActionFor2Step);
                        mouseEventArgs.Handled = true;
                    }
                }
                // STEP3
                if (_state == ActionState.Moved)
                {
                    // A press in Moved only confirms the new pivot and returns to Idle. It cannot
                    // also start a drag, because the Idle checks already ran while the state was
                    // still Moved.
                    _state = ActionState.Idle;
                    mouseEventArgs.Handled = true;
                }
            }
        }
        /// <summary>
        /// マウス移動時の処理
        /// 描画物の状態によってCanvasCursor変更
        /// </summary>
        /// <param name="mouseEventArgs">引数</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            // カーソルモーションを開始したかのフラグ。⇒図形上の点でカーソルを押したか判定に利用。
            bool isMotionInShape = false;
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringResources.General_MouseEventArgs);
            }

            if (_state == ActionState.Idle)
            {
                // 全選択図形を含む矩形(正確には少し大きくした矩形)を求める。
                IxtadorRectangle editingRect = new IxtadorRectangle();

                if (ShapeUtil.Boundary(_selectedShapes, editingRect))
                {
                    // カーソルが編集中図形適応域に位置するかの判定
                    if (WouldEditingShapesOrHandleBe(editingRect, mouseEventArgs.X, mouseEventArgs.Y))
                    {
                        // Cursor図形の上だから，means to draw Cursor specialized in dragging of shape.
                        isMotionInShape = true;
                    }
                }
            }
            else
            {
                // 特定操作中ならシェイプの上だ！。範囲外図形始端終端操作中ならドラッグ用カーソル
                isMotionInShape = true;
            }

            // The drag cursor appears only in Idle with editing allowed, when the cursor is on or
            // near the selection and not over a handle point. In every other state the default
            // cursor is set.
            if (iActionReceiver.Environment.AllowEditing && _state == ActionState.Idle &&
               (TouchShapes(mouseEventArgs.X, mouseEventArgs.Y)
               || isMotionInShape))
            {
                if (!TouchReferencePoint(mouseEventArgs.X, mouseEventArgs.Y))
                {
                    iActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Drag);
                }
                else
                    iActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);
            }
            else
                iActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Default);

            if (_state == ActionState.Moving)
            {
                // 平行移動中の移動量をコピー図形に反映する
                for (int i = 0; i < _copiedSelectedShapes.Count; i++)
                {
                    // Each clone moves by the step since the last event before the reference point
                    // is updated, so the steps add up to the total drag.
                    _copiedSelectedShapes[i].Move(mouseEventArgs.X - _prevMousePoint.X, mouseEventArgs.Y - _prevMousePoint.Y);
                }
                _prevMousePoint.Copy(mouseEventArgs.X, mouseEventArgs.Y);
                // refetch
                iActionReceiver.InvalidateView(InvalidateViewLevels.ShapesChanged);
            }

            // Clones are rebuilt from the originals before every rotation, so the preview shows
            // the total angle picked so far instead of adding it up across mouse events.
            if (_state == ActionState.Rotating)
            {
                // コピーシェイプに対する選択領域回転
                CopyShapes();
                for (int i = 0; i < _copiedSelectedShapes.Count; i++)
                {
                    _copiedSelectedShapes[i].Rotate(_rotationActionFor2Step.AcquiredAngle, _handlePoint);
                }
                // refetch
                iActionReceiver.InvalidateView(InvalidateViewLevels.ShapesChanged);
            }
            // Every mouse move is marked handled, whatever the state.
            mouseEventArgs.Handled = true;
        }
        /// <summary>
        /// マウスボタン押し上げ時の処理。
        /// </summary>
        /// <param name="mouseEventArgs">引数</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            float distanceX, distanceY;
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringResources.General_MouseEventArgs);
            }
            if (_state == ActionState.Moving)
            {
                // The offset is measured from the press point, not from the last step. For
                // example, a press at (10, 10) and a release at (25, 4) move the pivot by (15,
                // -6). The selected shapes themselves are not moved.
                distanceX = mouseEventArgs.X - _startShapePoint.X;
                distanceY = mouseEventArgs.Y - _startShapePoint.Y;

                //参照点の移動
                this._handlePoint.Move(distanceX, distanceY);

                _state = ActionState.Moved;
                // 図形の再表示
                iActionReceiver.InvalidateView(InvalidateViewLevels.ShapesChanged);
                mouseEventArgs.Handled = true;
            }
        }
        /// <summary>
        /// マウスホイールイベント処理。
        /// </summary>
        /// <param name="mouseEventArgs">引数</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
            // do nothing.
        }

        //ドキュメント閉じるまたはマウス右クリックの時に作業中の図のアクションを終了する時の処理
        public void Terminate()
        {
            if (_state == ActionState.Rotating)
            {
                _rotationActionFor2Step.Terminate();
            }
            // アクション終了
            if (ActionCompleted != null)
            {
                // Unlike Escape, this raises ActionCompleted at once from any state, passing true
                // as the second argument.
                ActionCompleted(this, new ActionResultEventArgs(false, true));
            }
            _state = ActionState.Idle;
            // 鮮度を最新化
            iActionReceiver.InvalidateView(InvalidateViewLevels.ShapesChanged);
        }
        #endregion
    }
}
