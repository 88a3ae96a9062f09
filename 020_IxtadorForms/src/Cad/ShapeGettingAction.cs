/*
 * Picks shapes on a CAD canvas from mouse and keyboard input and reports each finished pick
 * through ActionCompleted. A left click first looks for a shape edge within the snap distance,
 * then, if allowed, the innermost shape enclosing the point, then a custom shape. If none of these
 * finds anything, it starts a nested SelectionWindowAction, and that action's completion handler
 * runs a crossing-window or enclosing-window search. Ctrl+A selects all and Esc deselects all,
 * each only when its SelectionMethods flag is set. Every candidate list goes through the optional
 * validation handler before it is copied into AcquiredShapes. Mouse moves run the same searches
 * for highlighting, which Draw paints with a coordinate tooltip, and an Initialize overload must
 * run before any input or drawing.
 */
using Ixtador.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace Ixtador.Forms.Cad
{
    /// <summary>
    /// 図形を取得するアクションです。
    /// </summary>
    public class ShapeGettingAction : IAction, IDisposable
    {
        /// <summary>
        /// Holds the result of the latest search. Clicks, window completion, Ctrl+A and every
        /// highlighting mouse move clear and refill it, so it reflects whichever of these ran last.
        /// </summary>
        private List<IxtadorShape> acquiredShapesArray = new List<IxtadorShape>();
        /// <summary>
        /// Set only when a click hits a custom shape. Only RestartSelection clears it; otherwise it
        /// keeps the last hit across later clicks.
        /// </summary>
        private Ixtador.Forms.Cad.CustomShape.ICustomShape acquiredCustomShape = null;

        /// <summary>
        /// Host canvas that supplies the document, coordinate conversion, custom shapes and
        /// redraws. It stays null until an Initialize overload runs.
        /// </summary>
        private IActionReceiver actionReceiver;
        /// <summary>
        /// Set by Esc when PressDeselectAllKey is allowed and cleared by RestartSelection. Within
        /// this class it is read only through the DeselectAll property.
        /// </summary>
        private bool deselectAll = false;
        /// <summary>
        /// Nested rubber-band action, created afresh on each click that falls through to window
        /// selection. It is only used while enumAction is ShapeSelectionWindow.
        /// </summary>
        private Operation.SelectionWindowAction selectionWindowAction;
        /// <summary>
        /// Records whether a window drag is pending. This decides whether MouseDown completes at
        /// once, whether MouseMove highlights by window or by point, and whether Terminate forwards
        /// to the nested action.
        /// </summary>
        private EnumAction enumAction = EnumAction.None;

        /// <summary>
        /// Bit flags of the allowed selection methods. Each test in this class checks a single bit
        /// with &amp; and &gt; 0.
        /// </summary>
        private SelectionMethods validSelectionMethod = SelectionMethods.All;

        private IxtadorRectangle crossingWindow;
        private IxtadorPoint clickedPoint;
        /// <summary>
        /// Only ShapesOnly and ShapesFirstThenCustomShapes enable the ordinary shape searches. The
        /// custom shape search on a click runs whenever those searches took nothing.
        /// </summary>
        private SelectionType selectionTypesEnabled = SelectionType.ShapesOnly;
        private bool multipleSelectionEnabled = false;
        private SelectionMethods selectedMechanism;
        /// <summary>
        /// Shapes under the cursor, used for highlighting. The list is created in Initialize, so
        /// MouseMove and Draw depend on Initialize having run.
        /// </summary>
        private List<IxtadorShape> hilightedCollector;
        /// <summary>
        /// Optional callback given through Initialize. It receives each candidate list and may
        /// remove shapes from it, and emptying a non-empty list turns the pick into a miss.
        /// </summary>
        private EventHandler<ShapeValidationEventArgs> validationHandler;
        /// <summary>
        /// Created in Initialize and then reused. Each search overwrites SelectedMethod, and mouse
        /// moves also set ClickedPoint or CrossWindow, so the validation handler always sees the
        /// latest values.
        /// </summary>
        SelectionMethodInfo selectionMethodInfo = null;
        bool highlightShapesAtMouseMove = true;
        /// <summary>
        /// Drawn beside the cursor by Draw. It stays hidden until the first MouseMove makes it
        /// visible.
        /// </summary>
        private CanvasTooltip tooltip;
        /// <summary>
        /// Makes a second Dispose call a no-op.
        /// </summary>
        private bool disposed;

        public ShapeGettingAction()
        {
            // Repeats the field defaults. The receiver, the highlight list and the
            // SelectionMethodInfo are still missing until an Initialize overload supplies them.
            acquiredShapesArray = new List<IxtadorShape>();
            validSelectionMethod = SelectionMethods.All;
            selectionTypesEnabled = SelectionType.ShapesOnly;
            highlightShapesAtMouseMove = true;
            // The tooltip exists from construction, so the Tooltip property can be used before
            // Initialize, but drawing it needs Initialize to pass it the receiver.
            tooltip = new CanvasTooltip();
            tooltip.Visible = false;
        }



        /// <summary>
        /// 選択方法
        /// </summary>
        public SelectionMethods SelectedMechanism
        {
            // Overwritten by every successful search, including the highlighting searches on mouse
            // moves. After a click it can therefore change again once the mouse moves.
            get { return selectedMechanism; }
        }

        /// <summary>
        /// 選択された座標
        /// </summary>
        public IxtadorPoint ClickedPoint
        {
            // Copied at each click that runs the ordinary shape searches, even one that finds
            // nothing. Mouse moves and custom-only clicks leave it unchanged.
            get { return clickedPoint; }
        }

        /// <summary>
        /// クロスウィンドウ
        /// </summary>
        public IxtadorRectangle CrossingWindow
        {
            // Set only when a window drag completes without termination. Otherwise it keeps the
            // previous window.
            get { return crossingWindow; }
        }

        /// <summary>
        /// 全選択解除する
        /// </summary>
        public bool DeselectAll
        {
            get { return deselectAll; }
            // Nothing in this class acts on a value set here; Esc and RestartSelection are the
            // only internal writers.
            set { deselectAll = value; }
        }

        /// <summary>
        /// 取得した図形
        /// </summary>
        public List<IxtadorShape> AcquiredShapes
        {
            // Returns the internal list itself rather than a copy, so a held reference sees later
            // clears and refills.
            get { return acquiredShapesArray; }
        }

        /// <summary>
        /// 取得したカスタム図形
        /// </summary>
        public Ixtador.Forms.Cad.CustomShape.ICustomShape AcquiredCustomShape
        {
            get { return acquiredCustomShape; }
            set { acquiredCustomShape = value; }
        }

        /// <summary>
        /// 取得する種類
        /// </summary>
        public SelectionType SelectionTypesEnabled
        {
            get { return selectionTypesEnabled; }
            // Read on each click and mouse move, so a change takes effect on the next input event.
            set { selectionTypesEnabled = value; }
        }

        /// <summary>
        /// 選択方法
        /// </summary>
        public SelectionMethods ValidSelectionMethod
        {
            get { return validSelectionMethod; }
            // Overwritten by the Initialize overloads that take validSelectionMethods. The other
            // overloads keep the current value, which is All unless set.
            set { validSelectionMethod = value; }
        }

        /// <summary>
        /// 複数選択
        /// </summary>
        public bool MultipleSelectionEnabled
        {
            get { return multipleSelectionEnabled; }
            // Affects three things: whether Ctrl lets a click collect every shape in range,
            // whether window searches go past one shape per layer, and whether Ctrl+A is handled
            // at all.
            set { multipleSelectionEnabled = value; }
        }

        /// <summary>
        /// マウスを動かした時に、形状の検索を行うかどうか
        /// </summary>
        public bool HighlightShapesAtMouseMove
        {
            // When false, MouseMove skips the hover search and Draw skips the highlight, but the
            // tooltip is still shown.
            get { return highlightShapesAtMouseMove; }
            set { highlightShapesAtMouseMove = value; }
        }


        /// <summary>
        /// ツールチップ
        /// </summary>
        public string Tooltip
        {
            // Forwards to the CanvasTooltip created in the constructor.
            get { return tooltip.Tooltip; }
            set { tooltip.Tooltip = value; }
        }

        /// <summary>
        /// 完了イベント
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        /// <summary>
        /// SelectionWindowActionの完了処理時に実行されます。
        /// </summary>
        /// <param name="sender">イベント発生元</param>
        /// <param name="e">イベント情報</param>
        private void SelectionWindowActionCompleted(object sender, ActionResultEventArgs e)
        {
            // Detaches the nested action and resets the state before anything else. A terminated
            // drag therefore also leaves this action ready for the next click, without raising
            // ActionCompleted.
            actionReceiver.RemoveAction(selectionWindowAction);
            enumAction = EnumAction.None;
            // エラーでなければ
            if (!e.TerminationOccurred)
            {
                // Becomes false when the validation handler empties a non-empty result, which
                // suppresses ActionCompleted for this drag.
                bool enableCommandCompleted = true;

                //AcquiredShapesクリア
                acquiredShapesArray.Clear();

                //-------------------------------------------------
                //クロストレースを取得
                //-------------------------------------------------
                IxtadorRectangle crossingRectangle =
                    new IxtadorRectangle(selectionWindowAction.WindowPoint1.X,
                        selectionWindowAction.WindowPoint2.X,
                        selectionWindowAction.WindowPoint1.Y,
                        selectionWindowAction.WindowPoint2.Y);

                // Candidates are gathered here first so the validation handler can prune them
                // before AcquiredShapes is refilled.
                List<IxtadorShape> tempShapeCollector = new List<IxtadorShape>();

                // Recorded before the search so the SelectionMethodInfo handed to the validation
                // handler already names the window method.
                selectedMechanism = SelectionMethods.CrossingWindow;
                // 選択方法情報を保存する
                selectionMethodInfo.SelectedMethod = SelectionMethods.CrossingWindow;

                // 自動トレースの有無で取得方式を切り替える
                if (!selectionWindowAction.SelectOnlyInsideShapes)
                {
                    // 表示中の図形を取得する
                    if (GetValidShapesContainedCrossingWindow(crossingRectangle, tempShapeCollector, true))
                    {
                        // Both window helpers return true even when nothing lies in the window.
                        // This block therefore always runs, and an empty window still completes
                        // with an empty AcquiredShapes.
                        if (validationHandler != null)
                        {
                            // Example: the search finds three shapes and the handler removes all
                            // three, so before is true, the count is 0 and completion is
                            // suppressed. A window that found nothing never counts as rejected.
                            bool before = tempShapeCollector.Count > 0;
                            ShapeValidationEventArgs newArgs = new ShapeValidationEventArgs(tempShapeCollector, selectionMethodInfo);
                            validationHandler(this, newArgs);
                            if ((before == true) && (tempShapeCollector.Count == 0))
                            {
                                enableCommandCompleted = false;
                            }
                        }

                        // The handler may have changed the list, so only its final content is
                        // copied.
                        acquiredShapesArray.Clear();
                        acquiredShapesArray.AddRange(tempShapeCollector);
                    }
                }
                else
                {
                    // 表示中の図形を取得する
                    if (GetValidShapesContainedCrossingWindow(crossingRectangle, tempShapeCollector, false))
                    {
                        // Same flow as the branch above, but only shapes lying wholly inside the
                        // window are candidates.
                        if (validationHandler != null)
                        {
                            bool before = tempShapeCollector.Count > 0;
                            ShapeValidationEventArgs newArgs = new ShapeValidationEventArgs(tempShapeCollector, selectionMethodInfo);
                            validationHandler(this, newArgs);
                            if (before == true && tempShapeCollector.Count == 0)
                            {
                                enableCommandCompleted = false;
                            }
                        }

                        acquiredShapesArray.Clear();
                        acquiredShapesArray.AddRange(tempShapeCollector);
                    }
                }

                // Stored even when completion is suppressed, so CrossingWindow always describes
                // the last finished drag.
                this.crossingWindow = crossingRectangle;

                enumAction = EnumAction.None;

                if (enableCommandCompleted)
                {
                    // 参加者がいないなら飛ばす
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// ターゲット図形からカスタム図形の検索を行います
        /// </summary>
        /// <param name="targetPoint">ターゲット座標</param>
        /// <returns>結果</returns>
        private bool SearchCustomShapeFromTarget(IxtadorPoint targetPoint)
        {
            // Walks the host's custom shapes in list order and keeps the first one whose
            // SelectShape accepts the point. On no hit, acquiredCustomShape keeps its previous
            // value.
            bool result = false;
            //表示中の図形の中に、吸着範囲内のものセットを取得
            IList<Ixtador.Forms.Cad.CustomShape.ICustomShape> customShapes = actionReceiver.CustomShapes;

            for (int i = 0; i < customShapes.Count; i++)
            {
                Ixtador.Forms.Cad.CustomShape.ICustomShape customShape = customShapes[i];
                if (customShape.SelectShape(targetPoint))
                {
                    acquiredCustomShape = customShape;
                    result = true;
                    break;
                }
            }
            return result;
        }

        /// <summary>
        /// ターゲット図形からシェイプの検索を行います
        /// </summary>
        /// <param name="targetPoint">ターゲット座標</param>
        /// <param name="tempShapeCollector">結果を格納するテンポラリ</param>
        /// <returns>結果</returns>
        private bool SearchTargetFromShapes(IxtadorPoint targetPoint, IList<IxtadorShape> tempShapeCollector)
        {
            //吸着ピクセル数を世界座標に変換
            float snapRange = actionReceiver.DistanceToReal(actionReceiver.Environment.SelectionPixelDistance);
            // Only shapes that are visible and unlocked, on visible and unlocked layers, are
            // examined. The snap range above is the environment's pixel distance converted to
            // world units.
            ShapeDocument shapeDocument = actionReceiver.Document;
            bool returnValue = false;

            // Single selection applies unless multiple selection is on and Ctrl is the only
            // modifier held. With Ctrl+Shift the comparison fails, and the click picks one shape.
            Boolean singleSelect = (multipleSelectionEnabled == false ||
                (Control.ModifierKeys != Keys.Control));

            bool hit = false;
            IxtadorShape minTargetShape = null;
            // Starting at snapRange means any hit in range beats it. Later hits replace the
            // candidate only when strictly closer, so on equal distances the earlier shape in
            // layer order stays.
            float minDistance = snapRange;

            // 対象となる図形の総数を数える
            int totalShapeCount = 0;
            // Counts shapes on visible, unlocked layers only. Shape-level flags are not considered
            // in this count.
            for (int i = 0; i < shapeDocument.Layers.Count; i++)
            {
                IxtadorLayer layer = shapeDocument.Layers[i];
                if (((layer.LayerFlag & IxtadorLayerFlags.Hidden) == 0) &&
                   ((layer.LayerFlag & IxtadorLayerFlags.Locked) == 0))
                {
                    totalShapeCount += layer.Shapes.Count;
                }
            }

            for (int i = 0; i < shapeDocument.Layers.Count; i++)
            {
                IxtadorLayer layer = shapeDocument.Layers[i];
                if (((layer.LayerFlag & IxtadorLayerFlags.Hidden) == 0) &&
                   ((layer.LayerFlag & IxtadorLayerFlags.Locked) == 0))
                {


                    IList<IxtadorShape> shapes = layer.Shapes;
                    foreach (IxtadorShape shape in shapes)
                    {
                        // ロックされていなければ
                        if ((shape.ShapeFlag & IxtadorShapeFlags.Locked) == 0)
                        {
                            if ((shape.ShapeFlag & IxtadorShapeFlags.Hidden) == 0)
                            {
                                // A negative distance counts as a miss, and so does a distance
                                // exactly equal to the snap range.
                                float distance = shape.ShortestDistanceFromPoint(targetPoint);
                                if (distance >= 0 && distance < snapRange)
                                {
                                    hit = true;
                                    if (singleSelect)
                                    {
                                        // 図形数が多い場合は最初に見つかった図形を採用する
                                        if (totalShapeCount > 10000)
                                        {
                                            minTargetShape = shape;
                                            break;
                                        }
                                        if (distance < minDistance)
                                        {
                                            minDistance = distance;
                                            minTargetShape = shape;
                                        }
                                    }
                                    else
                                    {
                                        // In multiple selection every shape in range is collected,
                                        // in layer and shape order, with no sorting by distance.
                                        tempShapeCollector.Add(shape);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            // In single selection at most one shape is added. The return value is hit, which is
            // true whenever any shape was in range.
            if (singleSelect)
            {
                if (hit)
                {
                    if (minTargetShape != null)
                    {
                        tempShapeCollector.Add(minTargetShape);
                    }
                }
            }

            returnValue = hit;
            return returnValue;
        }

        /// <summary>
        /// ターゲット図形からシェイプの検索を行います
        /// </summary>
        /// <param name="shape">クロスウィンドウ</param>
        /// <param name="shapes">結果を格納するテンポラリ</param>
        /// <param name="tempShapeCollector">一部含まれるシェイプを取得するかどうか</param>
        private bool GetValidShapesContainedCrossingWindow(
            IxtadorRectangle shape, IList<IxtadorShape> shapes, bool tempShapeCollector)
        {
            // The bool parameter tempShapeCollector picks the test: true collects shapes crossing
            // or inside the window, false collects only shapes wholly inside. Results go to the
            // list parameter shapes.
            bool result = true;
            if (tempShapeCollector == true)
            {
                result = GetValidShapesContainedPartialCrossingWindow(shape, shapes);
            }
            else
            {
                result = GetValidShapesContainedCompletelyCrossingWindow(shape, shapes);
            }
            return result;
        }

        /// <summary>
        /// シェイプの検索を行います（クロスウィンドウに完全に含まれているシェイプを取得）
        /// </summary>
        /// <param name="crossingWindow">クロスウィンドウ</param>
        /// <param name="tempCollector">結果を返す</param>
        private bool GetValidShapesContainedCompletelyCrossingWindow(
            IxtadorRectangle crossingWindow, IList<IxtadorShape> tempCollector)
        {
            // Tests visible, unlocked shapes on visible, unlocked layers with InsideRectangle.
            // returnValue starts as true and is never set to false, so the method reports true
            // even when it collects nothing.
            ShapeDocument shapeDocument = actionReceiver.Document;
            bool returnValue = true;
            for (int i = 0; i < shapeDocument.Layers.Count; i++)
            {
                IxtadorLayer layer = shapeDocument.Layers[i];
                if ((layer.LayerFlag & IxtadorLayerFlags.Hidden) == 0)
                {
                    if ((layer.LayerFlag & IxtadorLayerFlags.Locked) == 0)
                    {
                        IList<IxtadorShape> shapes = layer.Shapes;
                        for (int j = 0; j < shapes.Count; j++)
                        {
                            IxtadorShape shape = shapes[j];
                            if ((shape.ShapeFlag & IxtadorShapeFlags.Locked) == 0 &&
                                (shape.ShapeFlag & IxtadorShapeFlags.Hidden) == 0 &&
                                (shape.InsideRectangle(crossingWindow)))
                            {
                                tempCollector.Add(shape);
                                returnValue = true;
                                // With multiple selection off, this break leaves only the current
                                // layer's loop, so up to one shape per layer is collected.
                                if (multipleSelectionEnabled == false)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// シェイプの検索を行います (クロスウィンドウに一部含まれるシェイプを取得）
        /// </summary>
        /// <param name="crossingWindow">クロスウィンドウ</param>
        /// <param name="tempCollector">結果を返す</param>
        private bool GetValidShapesContainedPartialCrossingWindow(
            IxtadorRectangle crossingWindow, IList<IxtadorShape> tempCollector)
        {
            // Same walk as the full-containment search, but uses CrossesOrInsideRectangle, so
            // touching the window is enough. It also always returns true.
            ShapeDocument shapeDocument = actionReceiver.Document;
            bool returnValue = true;
            for (int i = 0; i < shapeDocument.Layers.Count; i++)
            {
                IxtadorLayer layer = shapeDocument.Layers[i];
                if ((layer.LayerFlag & IxtadorLayerFlags.Hidden) == 0)
                {
                    if ((layer.LayerFlag & IxtadorLayerFlags.Locked) == 0)
                    {
                        IList<IxtadorShape> shapes = layer.Shapes;
                        for (int j = 0; j < shapes.Count; j++)
                        {
                            IxtadorShape shape = shapes[j];
                            if ((shape.ShapeFlag & IxtadorShapeFlags.Locked) == 0 &&
                                (shape.ShapeFlag & IxtadorShapeFlags.Hidden) == 0 &&
                                (shape.CrossesOrInsideRectangle(crossingWindow)))
                            {
                                tempCollector.Add(shape);
                                returnValue = true;
                                if (multipleSelectionEnabled == false)
                                {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return returnValue;
        }

        /// <summary>
        /// ターゲット座標を内部に含むシェイプのうち、面積が最小のものを検索します
        /// </summary>
        /// <param name="point">ターゲット座標</param>
        /// <param name="tempCollector">結果を返す</param>
        private bool GetValidShapesContainingPoint(
            IxtadorPoint point, IList<IxtadorShape> tempCollector)
        {
            // Collects every visible, unlocked shape on a visible, unlocked layer that reports the
            // point as Inside, then keeps exactly one of them.
            ShapeDocument shapeDocument = actionReceiver.Document;
            bool returnValue = false;
            List<IxtadorShape> result = new List<IxtadorShape>();
            for (int i = 0; i < shapeDocument.Layers.Count; i++)
            {
                IxtadorLayer layer = shapeDocument.Layers[i];
                if ((layer.LayerFlags & IxtadorLayerFlags.Hidden) != 0 ||
                    (layer.LayerFlags & IxtadorLayerFlags.Locked) != 0)
                {
                    continue;
                }
                IList<IxtadorShape> shapes = layer.Shapes;
                for (int j = 0; j < shapes.Count; j++)
                {
                    IxtadorShape shape = shapes[j];
                    if ((shape.ShapeFlag & IxtadorShapeFlags.Locked) == 0 &&
                        (shape.ShapeFlag & IxtadorShapeFlags.Hidden) == 0)
                    {
                        // Points on the outline are not treated as Inside here. Edge hits are
                        // handled by SearchTargetFromShapes, which runs first on both clicks and
                        // mouse moves.
                        if (shape.WhereThePointIs(point) == PointLocation.Inside)
                        {
                            result.Add(shape);
                        }
                    }
                }
            }

            // Among the shapes that contain the point, the one with the smallest boundary area
            // wins, so a click inside nested shapes picks the innermost. On equal areas the earlier
            // shape in layer order is kept.
            float minDistance = float.PositiveInfinity;
            IxtadorShape minTargetShape = null;
            foreach (IxtadorShape shape in result)
            {
                IxtadorRectangle boundary = new IxtadorRectangle();
                shape.Boundary(boundary);
                // Example: a 10 by 10 outer rectangle and a 4 by 5 inner one give areas 100 and
                // 20, so the inner one is kept. The area is that of the bounding box, not of the
                // shape's own outline.
                float tempDistance = boundary.Width * boundary.Height;
                if (tempDistance < minDistance)
                {
                    minDistance = tempDistance;
                    minTargetShape = shape;
                }
            }

            // Adds at most one shape. Returns false only when no shape contained the point.
            if (minTargetShape != null)
            {
                tempCollector.Add(minTargetShape);
                returnValue = true;
            }
            return returnValue;
        }

        /// <summary>
        /// 選択を再スタートすることを要求します。
        /// </summary>
        /// <remarks>
        /// <para>
        /// 内部で保持している選択途中の情報などを破棄します。
        /// toolsフレームワークはこのメソッドが呼ばれたIActionを解体せずに
        /// そのまま使い続けます。
        /// </para>
        /// </remarks>
        public void RestartSelection()
        {
            //全選択を解除するフラグをおろす
            deselectAll = false;
            //取得した図形をクリア
            acquiredShapesArray.Clear();
            //取得したカスタム図形をクリア
            acquiredCustomShape = null;
            //列挙を初期化
            enumAction = EnumAction.None;
        }


        /// <summary>
        /// シェイプ描画
        /// </summary>
        /// <param name="graphics">デバイスコンテキスト</param>
        public void Draw(IShapeDraw graphics)
        {
            // Highlighting needs three things: hover highlighting on, at least one shape under the
            // cursor, and the environment's HighlightTheShapesSelecting switch. hilightedCollector
            // must already exist, so Initialize has to run first.
            if (highlightShapesAtMouseMove)
            {
                if (hilightedCollector.Count > 0)
                {
                    //吸着状態ならば
                    if (actionReceiver.Environment.HighlightTheShapesSelecting)
                    {
                        graphics.SetLineThickness(2);
                        graphics.SetDrawingColor(actionReceiver.Environment.ShapeHighlightingColor);
                        // Draws acquiredShapesArray, which MouseMove last filled from the
                        // validated hover list, then sets the line thickness back to 1.
                        graphics.DrawShapes(acquiredShapesArray);
                        graphics.SetLineThickness(1);
                    }
                }
            }

            //------------------------------------------------------
            // 相対座標を表示するツールチップ
            //------------------------------------------------------
            float offset = actionReceiver.DistanceToReal(10);
            // The offset is 10 pixels converted to world units, so the tooltip stays the same
            // screen distance from the cursor at any zoom. It moves by +offset on X and -offset on
            // Y.
            tooltip.Show(graphics, actionReceiver.CurrentMousePointCoordinates.X + offset, actionReceiver.CurrentMousePointCoordinates.Y - offset);
        }

        /// <summary>
        /// メニューに項目を追加します。
        /// </summary>
        /// <param name="menus">メニュー情報のコレクション</param>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
        }

        /// <summary>
        /// アクションを初期化します
        /// </summary>
        /// <param name="actReceiver">アクションをホストするIActionReceiver</param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // All four overloads check the receiver and create a fresh hover list and
            // SelectionMethodInfo. This one keeps the current ValidSelectionMethod and validation
            // handler.
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            actionReceiver = actReceiver;
            hilightedCollector = new List<IxtadorShape>();
            selectionMethodInfo = new SelectionMethodInfo();
            tooltip.Initialize(actReceiver);
        }

        /// <summary>
        /// アクションを初期化します
        /// </summary>
        /// <param name="actReceiver">アクションをホストするIActionReceiver</param>
        /// <param name="validSelectionMethods">有効な選択方法</param>
        public void Initialize(IActionReceiver actReceiver, SelectionMethods validSelectionMethods)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            actionReceiver = actReceiver;
            // Replaces any value set earlier through the ValidSelectionMethod property.
            validSelectionMethod = validSelectionMethods;
            hilightedCollector = new List<IxtadorShape>();
            selectionMethodInfo = new SelectionMethodInfo();

            tooltip.Initialize(actReceiver);
        }

        /// <summary>
        /// アクションを初期化します
        /// </summary>
        /// <param name="actReceiver">アクションをホストするIActionReceiver</param>
        /// <param name="validSelectionMethods">有効な選択方法</param>
        /// <param name="validationHandler">図形を検証するイベントハンドラ</param>
        public void Initialize(IActionReceiver actReceiver, SelectionMethods validSelectionMethods, EventHandler<ShapeValidationEventArgs> validationHandler)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }

            actionReceiver = actReceiver;
            validSelectionMethod = validSelectionMethods;
            hilightedCollector = new List<IxtadorShape>();
            // A null handler is accepted and simply turns validation off.
            this.validationHandler = validationHandler;
            selectionMethodInfo = new SelectionMethodInfo();
            tooltip.Initialize(actReceiver);
        }

        /// <summary>
        /// アクションを初期化します
        /// </summary>
        /// <param name="actReceiver">アクションをホストするIActionReceiver</param>
        /// <param name="validationHandler">図形を検証するイベントハンドラ</param>
        public void Initialize(IActionReceiver actReceiver, EventHandler<ShapeValidationEventArgs> validationHandler)
        {
            if (actReceiver == null)
            {
                throw new ArgumentNullException("actReceiver");
            }
            // Keeps the current ValidSelectionMethod, which is All unless it was changed.
            actionReceiver = actReceiver;
            hilightedCollector = new List<IxtadorShape>();
            this.validationHandler = validationHandler;
            selectionMethodInfo = new SelectionMethodInfo();
            tooltip.Initialize(actReceiver);
        }


        /// <summary>
        /// キーボードが押されたときの処理
        /// </summary>
        /// <param name="keyEventArgs">キーイベント情報</param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException("keyEventArgs");
            }
            // Esc completes with DeselectAll true and leaves AcquiredShapes untouched. Without the
            // PressDeselectAllKey bit, the key is left unhandled.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                //Escキーが押された場合
                //全選択解除オプションが有効なとき
                if ((ValidSelectionMethod & SelectionMethods.PressDeselectAllKey) > 0)
                {
                    //全選択解除フラグを立てる
                    deselectAll = true;
                    selectedMechanism = SelectionMethods.PressDeselectAllKey;
                    //完了イベントを呼ぶ
                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs());
                    }
                    //キーイベントを抜ける
                    keyEventArgs.Handled = true;
                }
            }
            else if ((Control.ModifierKeys & Keys.Control) > 0)
            {
                //ctrl + A キーの場合
                //現在複数選択モードをオンにしている場合
                if (multipleSelectionEnabled == true)
                {
                    //全選択オプションが有効なとき
                    if ((validSelectionMethod & SelectionMethods.PressSelectAllKey) > 0)
                    {
                        // Ctrl+A is handled only when multiple selection is on and
                        // PressSelectAllKey is allowed; otherwise the key passes through
                        // unhandled.
                        if (keyEventArgs.KeyCode == Keys.A)
                        {
                            bool enableCommandCompleted = true;
                            //Aキーが押された場合
                            List<IxtadorShape> allShapes = new List<IxtadorShape>();
                            selectedMechanism = SelectionMethods.PressSelectAllKey;
                            selectionMethodInfo.SelectedMethod = SelectionMethods.PressSelectAllKey;
                            // すべてのレイヤー、すべての図形
                            foreach (IxtadorLayer layer in actionReceiver.Document.Layers)
                            {
                                foreach (IxtadorShape shape in layer.Shapes)
                                {
                                    // Only the layer Hidden flag is tested here. Shapes on locked
                                    // layers, and shapes flagged locked or hidden, are included,
                                    // unlike in the click and window searches.
                                    if ((layer.LayerFlag &
                                        IxtadorLayerFlags.Hidden) == 0)
                                    {
                                        allShapes.Add(shape);
                                    }
                                }
                            }
                            // As with clicks, a handler that empties a non-empty list suppresses
                            // completion, and AcquiredShapes still receives the emptied list.
                            if (validationHandler != null)
                            {
                                bool before = allShapes.Count > 0;
                                ShapeValidationEventArgs newArgs = new ShapeValidationEventArgs(allShapes, selectionMethodInfo);
                                validationHandler(this, newArgs);
                                if ((before == true) && (allShapes.Count == 0))
                                {
                                    enableCommandCompleted = false;
                                }
                            }
                            acquiredShapesArray.Clear();
                            acquiredShapesArray.AddRange(allShapes);

                            if (enableCommandCompleted)
                            {
                                if (ActionCompleted != null)
                                {
                                    ActionCompleted(this, new ActionResultEventArgs());
                                }
                            }
                            //キーイベントを抜ける
                            keyEventArgs.Handled = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// キーボードが離されたときの処理
        /// </summary>
        /// <param name="keyEventArgs">キーイベント情報</param>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// マウスボタンが押されたときの処理
        /// </summary>
        /// <param name="mouseEventArgs">マウスイベント情報</param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            //左ボタンの場合
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                IxtadorPoint point = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                // Cleared up front, so a click that finds nothing or starts a window leaves
                // AcquiredShapes empty.
                acquiredShapesArray.Clear();
                bool result = MouseDownActivateSelectionMethod(point);
                // If the click started a window drag, completion waits for
                // SelectionWindowActionCompleted. Otherwise ActionCompleted fires on a hit, or on
                // a miss when ClickOnNothingFiresSelected is allowed.
                if (enumAction != EnumAction.ShapeSelectionWindow)
                {
                    //クリックの場合はフラグをかえて処理完了
                    if (result || (validSelectionMethod & SelectionMethods.ClickOnNothingFiresSelected) > 0)
                    {
                        // イベントを流す
                        if (ActionCompleted != null)
                        {
                            ActionCompleted(this, new ActionResultEventArgs());
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 座標による選択方法の実行処理
        /// </summary>
        /// <param name="targetPoint">座標</param>
        private bool MouseDownActivateSelectionMethod(IxtadorPoint targetPoint)
        {
            // Tries, in order, the edge search, the enclosing-shape search, the custom shapes and
            // finally a window drag. It stops at the first step that yields something.
            bool result = false;
            Boolean temp1 = false;
            Boolean temp2 = false;

            List<IxtadorShape> tempShapeCollector = new List<IxtadorShape>();

            //-------------------------------------------------
            //クリックされた座標が図形の上の場合
            //-------------------------------------------------
            if (selectionTypesEnabled == SelectionType.ShapesOnly ||
                    selectionTypesEnabled == SelectionType.ShapesFirstThenCustomShapes)
            {
                // Recorded before searching, so ClickedPoint is set even when no shape is found.
                clickedPoint = new IxtadorPoint(targetPoint.X, targetPoint.Y);
                tempShapeCollector.Clear();
                temp1 = SearchTargetFromShapes(targetPoint, tempShapeCollector);
                if (temp1 == true)
                {
                    // 戻り値をクリック点上クリックに設定する
                    selectedMechanism = SelectionMethods.ClickOnTheShape;
                    selectionMethodInfo.SelectedMethod = SelectionMethods.ClickOnTheShape;

                    // If the handler removes every candidate, the hit becomes a miss, which lets
                    // the custom shape search and the window drag run for this click.
                    // AcquiredShapes still gets the emptied list.
                    if (validationHandler != null)
                    {
                        bool before = tempShapeCollector.Count > 0;
                        ShapeValidationEventArgs newArgs = new ShapeValidationEventArgs(tempShapeCollector, selectionMethodInfo);
                        validationHandler(this, newArgs);
                        if ((before == true) && (tempShapeCollector.Count == 0))
                        {
                            temp1 = false;
                        }
                    }

                    acquiredShapesArray.Clear();
                    acquiredShapesArray.AddRange(tempShapeCollector);
                }
                else if ((validSelectionMethod & SelectionMethods.ClickInsideTheShape) > 0)
                {
                    // Reached only when no edge was near the point and ClickInsideTheShape is
                    // allowed.
                    tempShapeCollector.Clear();
                    temp1 = GetValidShapesContainingPoint(targetPoint, tempShapeCollector);
                    if (temp1 == true)
                    {
                        selectedMechanism = SelectionMethods.ClickInsideTheShape;
                        selectionMethodInfo.SelectedMethod = SelectionMethods.ClickInsideTheShape;
                        if (validationHandler != null)
                        {
                            bool before = tempShapeCollector.Count > 0;
                            ShapeValidationEventArgs newArgs = new ShapeValidationEventArgs(tempShapeCollector, selectionMethodInfo);
                            validationHandler(this, newArgs);
                            if ((before == true) && (tempShapeCollector.Count == 0))
                            {
                                temp1 = false;
                            }
                        }

                        acquiredShapesArray.Clear();
                        acquiredShapesArray.AddRange(tempShapeCollector);
                    }
                }
            }

            //-------------------------------------------------
            //クリックされた座標がカスタム図形の上の場合
            //-------------------------------------------------
            if (!temp1)
            {
                // Runs for every selection type once no ordinary shape was taken, ShapesOnly
                // included.
                temp2 = SearchCustomShapeFromTarget(new IxtadorPoint(targetPoint.X, targetPoint.Y));
            }

            //-------------------------------------------------
            //クリックされた座標が図形・カスタム図形の上でない場合
            // 長方形選択を開始する
            //-------------------------------------------------
            if (!temp1 && !temp2 &&
            ((validSelectionMethod & SelectionMethods.CrossingWindow) > 0))
            {
                // A new nested action is made for each drag and added to the receiver before its
                // Initialize call. Both corners start at the click, so the window begins with zero
                // size.
                selectionWindowAction = new Operation.SelectionWindowAction();
                // The handler detaches this nested action from the receiver when the action
                // completes.
                selectionWindowAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(SelectionWindowActionCompleted);
                actionReceiver.AddAction(selectionWindowAction);
                selectionWindowAction.Initialize(actionReceiver);

                selectionWindowAction.WindowPoint1.Set(targetPoint.X, targetPoint.Y);
                selectionWindowAction.WindowPoint2.Set(targetPoint.X, targetPoint.Y);

                // From here on, MouseMove highlights by the growing window and Terminate forwards
                // to the nested action.
                enumAction = EnumAction.ShapeSelectionWindow;
            }

            //-------------------------------------------------
            //クリックされた座標が図形・カスタム図形の上の場合
            //-------------------------------------------------
            if ((temp1 == true) || (temp2 == true))
            {
                // Starting a window alone returns false; MouseDown then checks enumAction to defer
                // completion.
                result = true;
            }
            return result;
        }

        /// <summary>
        /// マウスが移動したときの処理
        /// </summary>
        /// <param name="targetPoint">選択座標</param>
        /// <param name="args">イベント情報</param>
        private void MouseMoveActivateSelectionMethod(IxtadorPoint targetPoint, SelectionMethodInfo args)
        {
            //図形と座標の距離比較用テンポラリリストをクリア
            hilightedCollector.Clear();

            // 図形選択
            if (enumAction == EnumAction.ShapeSelectionWindow)
            {
                // Uses the corners as the nested action currently holds them, with the same
                // containment choice as SelectionWindowActionCompleted. The highlight therefore
                // previews what completing the window would select.
                IxtadorRectangle crossingRectangle =
                    new IxtadorRectangle(selectionWindowAction.WindowPoint1.X,
                        selectionWindowAction.WindowPoint2.X,
                        selectionWindowAction.WindowPoint1.Y,
                        selectionWindowAction.WindowPoint2.Y);
                bool temp = GetValidShapesContainedCrossingWindow(crossingRectangle, hilightedCollector, !selectionWindowAction.SelectOnlyInsideShapes);
                selectedMechanism = SelectionMethods.CrossingWindow;
                args.SelectedMethod = SelectionMethods.CrossingWindow;
                args.CrossWindow = crossingRectangle;
            }
            // 点選択
            else if (selectionTypesEnabled == SelectionType.ShapesOnly ||
                    selectionTypesEnabled == SelectionType.ShapesFirstThenCustomShapes)
            {
                // When nothing is found, args and selectedMechanism keep the values from the
                // previous call.
                if (SearchTargetFromShapes(targetPoint, hilightedCollector) == true)
                {
                    selectedMechanism = SelectionMethods.ClickOnTheShape;
                    args.SelectedMethod = SelectionMethods.ClickOnTheShape;
                    args.ClickedPoint = new IxtadorPoint(targetPoint);
                }
                else if ((validSelectionMethod & SelectionMethods.ClickInsideTheShape) > 0)
                {
                    hilightedCollector.Clear();
                    if (GetValidShapesContainingPoint(targetPoint, hilightedCollector) == true)
                    {
                        selectedMechanism = SelectionMethods.ClickInsideTheShape;
                        args.SelectedMethod = SelectionMethods.ClickInsideTheShape;
                        args.ClickedPoint = new IxtadorPoint(targetPoint);
                    }
                }
            }
        }

        /// <summary>
        /// マウスが移動したときの処理
        /// </summary>
        /// <param name="mouseEventArgs">マウスイベント情報</param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException("mouseEventArgs");
            }
            if (highlightShapesAtMouseMove)
            {
                IxtadorPoint point = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                MouseMoveActivateSelectionMethod(point, selectionMethodInfo);
                // The handler runs on every move, even with an empty list, and may prune the hover
                // list before it is copied.
                if (validationHandler != null)
                {
                    ShapeValidationEventArgs newArgs = new ShapeValidationEventArgs(hilightedCollector, selectionMethodInfo);
                    validationHandler(this, newArgs);
                }
                acquiredShapesArray.Clear();
                acquiredShapesArray.AddRange(hilightedCollector);

                // Requests a repaint of the action layers so Draw runs with the new list.
                actionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            }

            // Set on every move, even with highlighting off. This class never hides the tooltip
            // again.
            tooltip.Visible = true;
        }

        /// <summary>
        /// マウスボタンが離されたときの処理
        /// </summary>
        /// <param name="mouseEventArgs">マウスイベント情報</param>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// マウスホイールが回転したときの処理
        /// </summary>
        /// <param name="mouseEventArgs">マウスイベント情報</param>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {

        }

        /// <summary>
        /// アクションの終了を要求します。
        /// </summary>
        /// <remarks>
        /// <para>
        /// このメソッドは、toolsフレームワークによって呼び出されます。アプリケーション開発者が
        /// 呼び出す必要はありません。ここで行った解体処理は<see cref="IDisposable.Dispose"/>メソッド
        /// による解体処理と同様に扱われます。
        /// </para>
        /// </remarks>
        public void Terminate()
        {
            // A pending drag is terminated first. ActionCompleted is then raised with true passed
            // to ActionResultEventArgs, unlike the argument-less form used for normal completions.
            if (enumAction == EnumAction.ShapeSelectionWindow)
            {
                selectionWindowAction.Terminate();
            }

            // アクションの終了を要求する
            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true));
            }
        }


        /// <summary>
        /// このアクションで割り当てられたリソースを解放します。
        /// </summary>
        /// <remarks>
        /// <para>
        /// アクションで有効にした状態や割り当てられたバッファをこのメソッドで解体します。
        /// </para>
        /// </remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }


        /// <summary>
        /// このアクションのインスタンスが使用しているアンマネージ リソースを解放し、オプションでマネージ リソースも解放します。
        /// </summary>
        /// <param name="disposing">マネージおよびアンマネージの両方のリソースを解体する場合は true。 アンマネージ リソースだけを解体する場合は false。 </param>
        /// <filterpriority>2</filterpriority>
        void Dispose(bool disposing)
        {
            // The tooltip is disposed only on the disposing path. disposed is set either way, so
            // later calls do nothing.
            if (disposed == false)
            {
                if(disposing)
                {
                    if(tooltip != null)
                    {
                        tooltip.Dispose();
                    }
                }

            }
            disposed = true;
        }

        /// <summary>
        /// None while idle; ShapeSelectionWindow while a nested window drag is pending.
        /// </summary>
        enum EnumAction
        {
            None = 0,
            ShapeSelectionWindow = 1
        }
    }
}
