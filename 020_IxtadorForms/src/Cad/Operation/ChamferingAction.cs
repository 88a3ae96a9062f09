/*
 * Runs an interactive chamfer command on a CAD canvas, either between two picked lines or
 * polylines, or at one corner of a single polyline chosen through the context menu. One FirstType
 * value in mNextDoingFirst drives everything: two child shape-getting actions make the picks,
 * mouse moves recompute a preview chamfer with its two leg lengths, and two on-canvas numeric
 * boxes let the user type either length. A left click during the preview, or validating both
 * boxes, commits the result by adding the new shapes and deleting the replaced ones under one undo
 * token, then raises ActionCompleted. Initialize must run before any other member, and Escape or
 * Terminate remove the boxes and raise a completion built with true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Ixtador.Framework.Factory;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

using GU = Ixtador.Framework.Util.PointUtil;

namespace Ixtador.Forms.Cad.Operation
{
    /// <summary>
    /// 面取操作を定義するクラスです
    /// </summary>
    public class ChamferingAction : IAction, IDisposable
    {
        /// <summary>
        /// 本アクションを初期化する際に使用したオブジェクトです
        /// </summary>
        private IActionReceiver mActionReceiver;

        /// <summary>
        /// 選択の第1方式によって図形を取得するオブジェクトです
        /// </summary>
        private ShapeGettingAction mFirstGetShapeAction;

        /// <summary>
        /// 選択の第2方式によって図形を取得するオブジェクトです
        /// </summary>
        private ShapeGettingAction mSecondGetShapeAction;

        /// <summary>
        /// 面取り操作の進行状態を表す列挙型です
        /// </summary>
        private enum FirstType
        {
            /// <summary>
            /// 1 つ目の図形の取得待ち
            /// </summary>
            NotGotten,

            /// <summary>
            /// 2 つ目の図形の取得待ち
            /// </summary>
            GotFirst,

            /// <summary>
            /// 単一ポリラインの取得待ち
            /// </summary>
            PolylineGetting,

            /// <summary>
            /// 単一ポリラインの取得完了
            /// </summary>
            PolylineGotten,

            /// <summary>
            /// 2 つ目の図形の取得完了
            /// </summary>
            GotSecond,

            /// <summary>
            /// 2 図形の面取りで数値未入力
            /// </summary>
            TwoShapesNotEntered,

            /// <summary>
            /// 2 図形の面取りで第1方向のみ入力済み
            /// </summary>
            TwoShapesFirstEntered,

            /// <summary>
            /// 2 図形の面取りで両方向入力済み
            /// </summary>
            TwoShapesBothEntered,

            /// <summary>
            /// 2 図形の面取りで第2方向のみ入力済み
            /// </summary>
            TwoShapesSecondEntered,

            /// <summary>
            /// 単一ポリラインの面取りで数値未入力
            /// </summary>
            SinglePolylineNotEntered,

            /// <summary>
            /// 単一ポリラインの面取りで第1方向のみ入力済み
            /// </summary>
            SinglePolylineFirstEntered,

            /// <summary>
            /// 単一ポリラインの面取りで両方向入力済み
            /// </summary>
            SinglePolylineBothEntered,

            /// <summary>
            /// 単一ポリラインの面取りで第2方向のみ入力済み
            /// </summary>
            SinglePolylineSecondEntered,

            /// <summary>
            /// 面取り完了
            /// </summary>
            Completed,
        }

        /// <summary>
        /// 面取り操作の進行状態を表すための状態変数です
        /// </summary>
        private FirstType mNextDoingFirst;

        /// <summary>
        /// 取得した1度目の図形を保持するリストです
        /// </summary>
        private List<IxtadorShape> mFirstShapes;

        /// <summary>
        /// 取得した2度目の図形を保持するリストです
        /// </summary>
        private List<IxtadorShape> mSecondShapes;

        /// <summary>
        /// 面取りの交点計算結果を保持するフィールドです
        /// </summary>
        private IntersectionParameters mIntersectionParameters;

        /// <summary>
        /// 面取り線を保持するフィールドです
        /// </summary>
        private IxtadorLine mChamferShape;

        /// <summary>
        /// 第1入力方向の数値入力用の一時的なテキストボックスです
        /// </summary>
        private NumericTextBox mFirstInputText;

        /// <summary>
        /// 第2入力方向の数値入力用の一時的なテキストボックスです
        /// </summary>
        private NumericTextBox mSecondInputText;

        /// <summary>
        /// Tracks editing in the first numeric box: TextChanged sets Entering, Validating sets
        /// Entered, and LostFocus sets NotEntered. MouseMove recomputes the preview only while
        /// neither box is Entering, because each recompute writes a new Value into both boxes and
        /// would replace text being typed.
        /// </summary>
        private InputFirstState mInputFirstState;

        /// <summary>
        /// Same three states for the second box. Each Validating handler checks the other box's
        /// state for Entered to decide whether both lengths are in, so that the boxes can be
        /// removed and ActionCompleted raised.
        /// </summary>
        private InputSecondState mInputSecondState;

        /// <summary>
        /// 数値入力の第1方向の長さを保持するフィールドです
        /// </summary>
        private float mFirstValue;

        /// <summary>
        /// 数値入力の第2方向の長さを保持するフィールドです
        /// </summary>
        private float mSecondValue;

        /// <summary>
        /// 面取りが可能な図形を保持することを表す値です
        /// </summary>
        private bool mIsChamfering = false;

        /// <summary>
        /// ディスプレイ画面座標系でのマウスイベントの位置情報を保持するフィールドです
        /// </summary>
        private IxtadorPoint mMouseEventPosition;

        /// <summary>
        /// 右クリックのメニュー情報を保持するオブジェクトです
        /// </summary>
        private ContextMenuItemInfo mContextMenuItemInfo = null;

        /// <summary>
        /// カーソル下の図形がロックされているかを表すための値です
        /// </summary>
        private bool mIsShapeSelectableBool = false;

        /// <summary>
        /// マウス位置に案内を表示するのに使用するツールチップです
        /// </summary>
        private CanvasTooltip mTooltip;

        /// <summary>
        /// このインスタンスが破棄済みかどうかを識別する値です。
        /// </summary>
        private bool mDisposed = false;

        /// <summary>
        /// アクションの完了時に発生するイベントです。
        /// </summary>
        public event EventHandler<ActionResultEventArgs> ActionCompleted;

        #region コンストラクタと関数

        /// <summary>
        /// Empty on purpose for this design: all setup happens in Initialize, which must be called
        /// before any other member, since the other members use the receiver, child actions, boxes
        /// and tooltip created there.
        /// </summary>
        public ChamferingAction()
        {
        }

        /// <summary>
        /// 1 回目の図形の取得終了処理を行う関数です
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void FirstGetShapesAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            // The child action is removed from the receiver on every outcome; a canceled, null or
            // empty pick stops here with no replacement and the state unchanged, while the child
            // object stays in mFirstGetShapeAction so its AcquiredShapes and ClickedPoint can
            // still be read.
            mActionReceiver.RemoveAction(mFirstGetShapeAction);

            if (!e.IsCanceled)
            {
                List<IxtadorShape> shapes = mFirstGetShapeAction.AcquiredShapes;

                if (shapes != null)
                {
                    if (shapes.Count > 0)
                    {
                        // A locked shape, or one in a locked layer, goes to the else branch, which
                        // starts a fresh first pick without changing mNextDoingFirst.
                        if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(shapes[0], mActionReceiver.Document))
                        {
                            // NotGotten: the first of two shapes is in hand, so a second getting
                            // action is started with its own completion handler and tooltip, and
                            // the state moves to GotFirst, where the validator accepts a line or
                            // polyline again.
                            if (mNextDoingFirst == FirstType.NotGotten)
                            {
                                mSecondGetShapeAction = mActionReceiver.CreateShapeGettingAction();
                                EventHandler<ShapeValidationEventArgs> validator = GetShapesAction_ShapeValidation;
                                mSecondGetShapeAction.ActionCompleted += SecondGetShapesAction_ActionCompleted;
                                mSecondGetShapeAction.Tooltip = mActionReceiver.GetLocalizeString(StringTable.Get(1411));
                                mActionReceiver.AddAction(mSecondGetShapeAction);
                                mSecondGetShapeAction.Initialize(mActionReceiver, SelectionMethods.ClickOnTheShape, validator);
                                mNextDoingFirst = FirstType.GotFirst;
                            }
                            else if (mNextDoingFirst == FirstType.PolylineGetting)
                            {
                                // PolylineGetting is entered from the context menu item. A picked
                                // polyline ends picking at PolylineGotten, and the next left click
                                // in MouseDown starts the single-polyline preview; any other shape
                                // type restarts the first pick and keeps the PolylineGetting state
                                // and its tooltip.
                                if (shapes.Count > 0)
                                {
                                    if (shapes[0].ShapeType == IxtadorShapeType.Polyline)
                                    {
                                        // Returning here leaves the removed first getting action
                                        // in place and uncreated anew, so the single-polyline
                                        // helpers can read its picked polyline and clicked point.
                                        mNextDoingFirst = FirstType.PolylineGotten;
                                        return;
                                    }

                                    mFirstGetShapeAction = mActionReceiver.CreateShapeGettingAction();
                                    EventHandler<ShapeValidationEventArgs> validator = GetShapesAction_ShapeValidation;
                                    mFirstGetShapeAction.ActionCompleted += FirstGetShapesAction_ActionCompleted;
                                    mFirstGetShapeAction.Tooltip = mActionReceiver.GetLocalizeString(StringTable.Get(1332));
                                    mActionReceiver.AddAction(mFirstGetShapeAction);
                                    mFirstGetShapeAction.Initialize(mActionReceiver, SelectionMethods.ClickOnTheShape, validator);
                                    mNextDoingFirst = FirstType.PolylineGetting;
                                }
                            }
                        }
                        else
                        {
                            // A locked pick restarts the first pick with the same tooltip text
                            // that Initialize uses, so the user can simply pick again.
                            mFirstGetShapeAction = mActionReceiver.CreateShapeGettingAction();
                            EventHandler<ShapeValidationEventArgs> validator = GetShapesAction_ShapeValidation;
                            mFirstGetShapeAction.ActionCompleted += FirstGetShapesAction_ActionCompleted;
                            mFirstGetShapeAction.Tooltip = mActionReceiver.GetLocalizeString(StringTable.Get(1259));
                            mActionReceiver.AddAction(mFirstGetShapeAction);
                            mFirstGetShapeAction.Initialize(mActionReceiver, SelectionMethods.ClickOnTheShape, validator);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 2 回目の図形を取得終了処理を行う関数です
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void SecondGetShapesAction_ActionCompleted(object sender, ActionResultEventArgs e)
        {
            // Mirrors the first handler: the child is removed first, and only a non-canceled,
            // non-empty, unlocked pick advances the state, here to GotSecond; the next left click
            // in MouseDown then turns GotSecond into TwoShapesNotEntered.
            mActionReceiver.RemoveAction(mSecondGetShapeAction);

            if (!e.IsCanceled)
            {
                List<IxtadorShape> shapes = mSecondGetShapeAction.AcquiredShapes;

                if (shapes != null)
                {
                    if (shapes.Count > 0)
                    {
                        if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(shapes[0], mActionReceiver.Document))
                        {
                            mNextDoingFirst = FirstType.GotSecond;
                        }
                        else
                        {
                            // A locked second pick restarts the second getting action with its
                            // tooltip, leaving mNextDoingFirst at GotFirst.
                            mSecondGetShapeAction = mActionReceiver.CreateShapeGettingAction();
                            EventHandler<ShapeValidationEventArgs> validator = GetShapesAction_ShapeValidation;
                            mSecondGetShapeAction.ActionCompleted += SecondGetShapesAction_ActionCompleted;
                            mSecondGetShapeAction.Tooltip = mActionReceiver.GetLocalizeString(StringTable.Get(1411));
                            mActionReceiver.AddAction(mSecondGetShapeAction);
                            mSecondGetShapeAction.Initialize(mActionReceiver, SelectionMethods.ClickOnTheShape, validator);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// 図形選択で不正な図形を選択したかどうかをチェックするイベントハンドラです
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetShapesAction_ShapeValidation(object sender, ShapeValidationEventArgs e)
        {
            // Runs on the candidate selection of every child getting action and edits the list in
            // place: a null or empty list is left as it is, an invalid one is cleared so nothing
            // is picked, and a valid one is cut down to its first element.
            IList<IxtadorShape> selectedShapes = e.SelectedShapeList;

            bool validity = false;

            if (selectedShapes != null)
            {
                if (selectedShapes.Count > 0)
                {
                    if (!CanvasUtil.IsShapeIsLockedOrInLockedLayer(selectedShapes[0], mActionReceiver.Document))
                    {
                        // What counts as valid depends on the state: NotGotten and GotFirst accept
                        // a line or polyline, PolylineGetting accepts only a polyline, and any
                        // other state, or a locked first shape, accepts nothing.
                        if (mNextDoingFirst == FirstType.NotGotten)
                        {
                            if (selectedShapes[0].ShapeType == IxtadorShapeType.Polyline || selectedShapes[0].ShapeType == IxtadorShapeType.Line)
                            {
                                validity = true;
                            }
                        }
                        else if (mNextDoingFirst == FirstType.PolylineGetting)
                        {
                            if (selectedShapes[0].ShapeType == IxtadorShapeType.Polyline)
                            {
                                validity = true;
                            }
                        }
                        else if (mNextDoingFirst == FirstType.GotFirst)
                        {
                            if (selectedShapes[0].ShapeType == IxtadorShapeType.Polyline || selectedShapes[0].ShapeType == IxtadorShapeType.Line)
                            {
                                validity = true;
                            }
                        }
                    }

                    if (!validity)
                    {
                        selectedShapes.Clear();
                        return;
                    }

                    // Walking back from the end removes every index above 0; a list of three
                    // shapes loses indices 2 and then 1, so later code can treat shapes[0] as the
                    // single pick.
                    for (int i = selectedShapes.Count - 1; i > 0; --i)
                    {
                        selectedShapes.RemoveAt(i);
                    }
                }
            }
        }

        /// <summary>
        /// ポリラインの連続する重複点を取り除き、閉じたポリラインの終点が始点と重なっていたら終点を削除する
        /// </summary>
        /// <param name="polyline">対象のポリライン</param>
        private static void CooktPolylineStartPointAndEndPoint(IxtadorPolyline polyline)
        {
            List<IxtadorPoint> points = polyline.Points;
            // Consecutive duplicates are dropped by comparing each point only with the last kept
            // one, so a run A, A, B, B, A becomes A, B, A; repeats that are not adjacent stay.
            List<IxtadorPoint> vertices = new List<IxtadorPoint>();
            if (points.Count > 0)
            {
                vertices.Add(points[0]);

                for (int i = 1; i < points.Count; ++i)
                {
                    if (!points[i].Equals(vertices[vertices.Count - 1]))
                    {
                        vertices.Add(points[i]);
                    }
                }
            }

            // For a closed polyline the closing repeat of the start point is dropped as well: A,
            // B, C, A becomes A, B, C.
            if (polyline.IsClosed)
            {
                if (vertices[vertices.Count - 1].Equals(vertices[0]))
                {
                    vertices.RemoveAt(vertices.Count - 1);
                }
            }

            // The cleaned list is written back only when more than two vertices remain; a closed
            // A, B, A reduces to A, B and the polyline keeps its original points.
            if (vertices.Count > 2)
            {
                polyline.Points = vertices;
            }
        }

        /// <summary>
        /// ポリラインの端点重複判定をします
        /// </summary>
        /// <param name="shapes">ポリラインの形状配列を与える。</param>
        private static void RemovePointsOfDuplicateEndsForShapes(List<IxtadorShape> shapes)
        {
            // Only polylines are cleaned; lines and other shapes are passed over. The commit paths
            // call this on the new shapes just before they are added.
            for (int i = 0; i < shapes.Count; ++i)
            {
                if (shapes[i].ShapeType == IxtadorShapeType.Polyline)
                {
                    CooktPolylineStartPointAndEndPoint((IxtadorPolyline)shapes[i]);
                }
            }
        }

        /// <summary>
        /// Recomputes the preview for the current state at the given point: the four TwoShapes
        /// states use the two-shape calculation, the four SinglePolyline states use the
        /// single-polyline one, and any other state does nothing. The text box handlers call it
        /// with mMouseEventPosition, so a typed value is applied at the last cursor position.
        /// </summary>
        private void CanvasView_MouseMoveForDrawing(IxtadorPoint point)
        {
            if (mNextDoingFirst == FirstType.TwoShapesNotEntered || mNextDoingFirst == FirstType.TwoShapesFirstEntered || mNextDoingFirst == FirstType.TwoShapesSecondEntered || mNextDoingFirst == FirstType.TwoShapesBothEntered)
            {
                CanvasView_MouseMoveOfShapeIntersectionPointGettingMode(point);
            }
            else if (mNextDoingFirst == FirstType.SinglePolylineNotEntered || mNextDoingFirst == FirstType.SinglePolylineFirstEntered || mNextDoingFirst == FirstType.SinglePolylineSecondEntered || mNextDoingFirst == FirstType.SinglePolylineBothEntered)
            {
                CanvasView_MouseMoveOfDistanceGettingMode(point);
            }
        }

        /// <summary>
        /// Runs the state's two-shape calculation into fresh lists and publishes the result to the
        /// shared fields only when it has an intersection point and a chamfer line. Because the
        /// lists are fresh, a failed attempt leaves the last good preview in mFirstShapes,
        /// mSecondShapes, mChamferShape and mIntersectionParameters.
        /// </summary>
        private void CanvasView_MouseMoveOfShapeIntersectionPointGettingMode(IxtadorPoint point)
        {
            IxtadorLine chamferShape = null;
            List<IxtadorShape> firstShapes = new List<IxtadorShape>();
            List<IxtadorShape> secondShapes = new List<IxtadorShape>();

            // Each of the four cases replaces this instance through its out argument; it survives
            // only when the state matches none of them.
            IntersectionParameters parameters = new IntersectionParameters();

            switch (mNextDoingFirst)
            {
                case FirstType.TwoShapesNotEntered:
                    chamferShape = CanvasView_MouseMoveOfShapeIntersectionPointGettingMode_NotEntered(point, firstShapes, secondShapes, out parameters);
                    break;

                case FirstType.TwoShapesFirstEntered:
                    chamferShape = CanvasView_MouseMoveOfShapeIntersectionPointGettingMode_FirstEntered(point, firstShapes, secondShapes, out parameters);
                    break;

                case FirstType.TwoShapesSecondEntered:
                    chamferShape = CanvasView_MouseMoveOfShapeIntersectionPointGettingMode_SecondEntered(point, firstShapes, secondShapes, out parameters);
                    break;

                case FirstType.TwoShapesBothEntered:
                    chamferShape = CanvasView_MouseMoveOfShapeIntersectionPointGettingMode_BothEntered(firstShapes, secondShapes, out parameters);
                    break;
            }

            // A null result changes nothing, not even mIsChamfering; a result without an
            // intersection clears mIsChamfering, which makes the Validating handlers reject the
            // typed value, while the previous preview fields stay as they were.
            if (parameters != null)
            {
                if (parameters.HasIntersectionPoint)
                {
                    mIsChamfering = true;

                    if (chamferShape != null)
                    {
                        mFirstShapes = firstShapes;
                        mSecondShapes = secondShapes;
                        mChamferShape = chamferShape;
                        mIntersectionParameters = parameters;

                        // The boxes are moved and refilled only after the fields are replaced,
                        // because CanvasView_NumericTextBoxUpdate reads mIntersectionParameters.
                        CanvasView_NumericTextBoxUpdate();

                        CanvasView_NumericTextBoxVisibleUpdate();
                        return;
                    }
                }
                else
                {
                    mIsChamfering = false;
                }
            }
        }

        /// <summary>
        /// Preview with no typed lengths, where the chamfer follows the cursor point. A two-point
        /// polyline is first rebuilt as a temporary line so the line calculation can be used;
        /// firstShapes receives the shapes the commit adds and secondShapes the shapes it deletes.
        /// Returns null, with parameters null, when either pick list is empty.
        /// </summary>
        private IxtadorLine CanvasView_MouseMoveOfShapeIntersectionPointGettingMode_NotEntered(IxtadorPoint point, List<IxtadorShape> firstShapes,
            List<IxtadorShape> secondShapes, out IntersectionParameters parameters)
        {
            IxtadorLine chamferShape = null;
            parameters = null;
            List<IxtadorShape> firstGettingShapes = mFirstGetShapeAction.AcquiredShapes;
            List<IxtadorShape> secondGettingShapes = mSecondGetShapeAction.AcquiredShapes;

            IxtadorPoint firstPosition = mFirstGetShapeAction.ClickedPoint;
            IxtadorPoint secondPosition = mSecondGetShapeAction.ClickedPoint;

            if (firstGettingShapes.Count > 0)
            {
                if (secondGettingShapes.Count > 0)
                {
                    IxtadorShape secondShape = secondGettingShapes[0];

                    switch (firstGettingShapes[0].ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            // A picked line goes first, and the second shape's clicked point is
                            // passed with it.
                            chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint((IxtadorLine)firstGettingShapes[0], secondShape, point, secondPosition,
                                firstShapes, secondShapes, out parameters);
                            break;

                        case IxtadorShapeType.Polyline:
                            IxtadorPolyline firstPolyline = (IxtadorPolyline)firstGettingShapes[0];

                            if (firstPolyline.Points.Count > 2)
                            {
                                if (secondGettingShapes[0].ShapeType == IxtadorShapeType.Line)
                                {
                                    // Here the line is passed first with the polyline's clicked
                                    // point, so the swap below puts the result back in pick order,
                                    // leaving FirstPoint and FirstPolylineSegmentLength, which
                                    // feed the first box, on the first picked shape.
                                    chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint((IxtadorLine)secondGettingShapes[0], firstPolyline,
                                        point, firstPosition, firstShapes, secondShapes, out parameters);
                                    // The swap needs both points; if either is missing the result
                                    // is used as returned.
                                    if (parameters != null)
                                    {
                                        if (parameters.FirstPoint != null)
                                        {
                                            if (parameters.SecondPoint != null)
                                            {
                                                // 計算した交点の入れ替え
                                                IxtadorPoint firstPoint = parameters.FirstPoint.Clone();
                                                IxtadorPoint secondPoint = parameters.SecondPoint.Clone();

                                                float firstLength = parameters.FirstPolylineSegmentLength;
                                                float secondLength = parameters.SecondPolylineSegmentLength;

                                                // 入れ替え
                                                parameters.FirstPolylineSegmentLength = secondLength;
                                                parameters.FirstPoint = secondPoint;
                                                parameters.SecondPolylineSegmentLength = firstLength;
                                                parameters.SecondPoint = firstPoint;
                                            }
                                        }
                                    }
                                }
                                else if (secondGettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                                {
                                    IxtadorPolyline secondPolyline = (IxtadorPolyline)secondGettingShapes[0];

                                    if (secondPolyline.Points.Count > 2)
                                    {
                                        // Two polylines of three or more points use the polyline
                                        // calculation, which receives both clicked points, and the
                                        // result is used without a swap.
                                        chamferShape = IxtadorPolylinesMethods.CalculateChamferPolylineShapeIntersectionPoint(firstPolyline, secondPolyline,
                                            point, firstPosition, secondPosition, firstShapes, secondShapes, out parameters);
                                    }
                                    else if (secondPolyline.Points.Count == 2)
                                    {
                                        // The two-point polyline is rebuilt as a line from cloned
                                        // points, so the picked shape itself is not edited while
                                        // previewing.
                                        IxtadorLine secondLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                        secondLine.Start = secondPolyline.Points[0].Clone();
                                        secondLine.End = secondPolyline.Points[1].Clone();

                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(secondLine, firstPolyline,
                                            point, firstPosition, firstShapes, secondShapes, out parameters);
                                        if (parameters != null)
                                        {
                                            if (parameters.FirstPoint != null)
                                            {
                                                if (parameters.SecondPoint != null)
                                                {
                                                    // 計算した交点の入れ替え
                                                    IxtadorPoint firstPoint = parameters.FirstPoint.Clone();
                                                    IxtadorPoint secondPoint = parameters.SecondPoint.Clone();

                                                    float firstLength = parameters.FirstPolylineSegmentLength;
                                                    float secondLength = parameters.SecondPolylineSegmentLength;

                                                    // 入れ替え
                                                    parameters.FirstPolylineSegmentLength = secondLength;
                                                    parameters.FirstPoint = secondPoint;
                                                    parameters.SecondPolylineSegmentLength = firstLength;
                                                    parameters.SecondPoint = firstPoint;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (firstPolyline.Points.Count == 2)
                            {
                                IxtadorLine firstLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                firstLine.Start = firstPolyline.Points[0].Clone();
                                firstLine.End = firstPolyline.Points[1].Clone();

                                if (secondGettingShapes[0].ShapeType == IxtadorShapeType.Line)
                                {
                                    IxtadorLine secondLine = (IxtadorLine)secondGettingShapes[0];

                                    chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstLine, secondLine, point, firstPosition, firstShapes, secondShapes, out parameters);

                                    // The calculation saw the temporary line, so its entry in
                                    // secondShapes is replaced by the picked polyline; that way
                                    // the shape later passed to DeleteShapes is the one that was
                                    // picked.
                                    RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);
                                }
                                else if (secondGettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                                {
                                    IxtadorPolyline secondPolyline = (IxtadorPolyline)secondGettingShapes[0];

                                    if (secondPolyline.Points.Count > 2)
                                    {
                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstLine, secondPolyline, point, secondPosition, firstShapes, secondShapes, out parameters);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);
                                    }
                                    else if (secondPolyline.Points.Count == 2)
                                    {
                                        IxtadorLine secondLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                        secondLine.Start = secondPolyline.Points[0].Clone();
                                        secondLine.End = secondPolyline.Points[1].Clone();

                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstLine, secondLine, point, secondPosition, firstShapes, secondShapes, out parameters);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);

                                        // Both picks were two-point polylines, so each temporary
                                        // line is mapped back to its own polyline.
                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, secondLine, secondPolyline);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            return chamferShape;
        }

        /// <summary>
        /// Preview once only the first length is typed: mFirstValue is passed with the cursor
        /// point. In every branch the first picked shape is the first argument and the result is
        /// used without a swap; two-point polylines are still rebuilt as lines and mapped back in
        /// secondShapes.
        /// </summary>
        private IxtadorLine CanvasView_MouseMoveOfShapeIntersectionPointGettingMode_FirstEntered(IxtadorPoint point, List<IxtadorShape> firstShapes,
            List<IxtadorShape> secondShapes, out IntersectionParameters parameters)
        {
            IxtadorLine chamferShape = null;
            parameters = null;
            List<IxtadorShape> firstGettingShapes = mFirstGetShapeAction.AcquiredShapes;
            List<IxtadorShape> secondGettingShapes = mSecondGetShapeAction.AcquiredShapes;

            IxtadorPoint firstPosition = mFirstGetShapeAction.ClickedPoint;
            IxtadorPoint secondPosition = mSecondGetShapeAction.ClickedPoint;

            if (firstGettingShapes.Count > 0)
            {
                if (secondGettingShapes.Count > 0)
                {
                    IxtadorShape secondShape = secondGettingShapes[0];

                    switch (firstGettingShapes[0].ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint((IxtadorLine)firstGettingShapes[0], secondShape, mFirstValue, point,
                                secondPosition, firstShapes, secondShapes, out parameters);
                            break;

                        case IxtadorShapeType.Polyline:
                            IxtadorPolyline firstPolyline = (IxtadorPolyline)firstGettingShapes[0];

                            if (firstPolyline.Points.Count > 2)
                            {
                                if (secondGettingShapes[0].ShapeType == IxtadorShapeType.Line)
                                {
                                    IxtadorLine secondLine = (IxtadorLine)secondGettingShapes[0];
                                    // The polyline's own clicked point is passed here, not the
                                    // line's.
                                    chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstPolyline, secondLine, mFirstValue, point,
                                        firstPosition, firstShapes, secondShapes, out parameters);
                                }
                                else if (secondGettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                                {
                                    IxtadorPolyline secondPolyline = (IxtadorPolyline)secondGettingShapes[0];
                                    if (secondPolyline.Points.Count > 2)
                                    {
                                        chamferShape = IxtadorPolylinesMethods.CalculateChamferPolylineShapeIntersectionPoint(firstPolyline, secondPolyline,
                                            mFirstValue, point, firstPosition, secondPosition, firstShapes, secondShapes, out parameters);
                                    }
                                    else if (secondPolyline.Points.Count == 2)
                                    {
                                        IxtadorLine secondLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                        secondLine.Start = secondPolyline.Points[0].Clone();
                                        secondLine.End = secondPolyline.Points[1].Clone();

                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstPolyline, secondLine, mFirstValue, point,
                                            firstPosition, firstShapes, secondShapes, out parameters);
                                    }
                                }
                            }
                            else if (firstPolyline.Points.Count == 2)
                            {
                                IxtadorLine firstLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                firstLine.Start = firstPolyline.Points[0].Clone();
                                firstLine.End = firstPolyline.Points[1].Clone();

                                if (secondGettingShapes[0].ShapeType == IxtadorShapeType.Line)
                                {
                                    IxtadorLine secondLine = (IxtadorLine)secondGettingShapes[0];

                                    chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstLine, secondLine, mFirstValue, point, firstPosition, firstShapes, secondShapes, out parameters);

                                    RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);
                                }
                                else if (secondGettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                                {
                                    IxtadorPolyline secondPolyline = (IxtadorPolyline)secondGettingShapes[0];

                                    if (secondPolyline.Points.Count > 2)
                                    {
                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstLine, secondPolyline, mFirstValue, point, secondPosition, firstShapes, secondShapes, out parameters);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);
                                    }
                                    else if (secondPolyline.Points.Count == 2)
                                    {
                                        IxtadorLine secondLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                        secondLine.Start = secondPolyline.Points[0].Clone();
                                        secondLine.End = secondPolyline.Points[1].Clone();

                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstLine, secondLine, mFirstValue, point, secondPosition, firstShapes, secondShapes, out parameters);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, secondLine, secondPolyline);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            return chamferShape;
        }

        /// <summary>
        /// Preview once only the second length is typed: the second picked shape is the first
        /// argument in every branch, paired with mSecondValue and the cursor point, mirroring the
        /// first-entered case; two-point polylines are rebuilt and mapped back in the same way.
        /// </summary>
        private IxtadorLine CanvasView_MouseMoveOfShapeIntersectionPointGettingMode_SecondEntered(IxtadorPoint point, List<IxtadorShape> firstShapes, List<IxtadorShape> secondShapes, out IntersectionParameters parameters)
        {
            IxtadorLine chamferShape = null;
            parameters = null;
            List<IxtadorShape> firstGettingShapes = mFirstGetShapeAction.AcquiredShapes;
            List<IxtadorShape> secondGettingShapes = mSecondGetShapeAction.AcquiredShapes;

            IxtadorPoint firstPosition = mFirstGetShapeAction.ClickedPoint;
            IxtadorPoint secondPosition = mSecondGetShapeAction.ClickedPoint;

            if (firstGettingShapes.Count > 0)
            {
                if (secondGettingShapes.Count > 0)
                {
                    IxtadorShape firstShape = firstGettingShapes[0];

                    switch (secondGettingShapes[0].ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint((IxtadorLine)secondGettingShapes[0], firstShape, mSecondValue, point,
                                firstPosition, firstShapes, secondShapes, out parameters);
                            break;

                        case IxtadorShapeType.Polyline:
                            IxtadorPolyline secondPolyline = (IxtadorPolyline)secondGettingShapes[0];

                            if (secondPolyline.Points.Count > 2)
                            {
                                if (firstGettingShapes[0].ShapeType == IxtadorShapeType.Line)
                                {
                                    IxtadorLine firstLine = (IxtadorLine)firstGettingShapes[0];
                                    chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(secondPolyline, firstLine, mSecondValue, point,
                                        secondPosition, firstShapes, secondShapes, out parameters);
                                }
                                else if (firstGettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                                {
                                    IxtadorPolyline firstPolyline = (IxtadorPolyline)firstGettingShapes[0];
                                    if (firstPolyline.Points.Count > 2)
                                    {
                                        chamferShape = IxtadorPolylinesMethods.CalculateChamferPolylineShapeIntersectionPoint(secondPolyline, firstPolyline,
                                            mSecondValue, point, secondPosition, firstPosition, firstShapes, secondShapes, out parameters);
                                    }
                                    else if (firstPolyline.Points.Count == 2)
                                    {
                                        IxtadorLine firstLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                        firstLine.Start = firstPolyline.Points[0].Clone();
                                        firstLine.End = firstPolyline.Points[1].Clone();

                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(secondPolyline, firstLine, mSecondValue, point,
                                            secondPosition, firstShapes, secondShapes, out parameters);
                                    }
                                }
                            }
                            else if (secondPolyline.Points.Count == 2)
                            {
                                IxtadorLine secondLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                secondLine.Start = secondPolyline.Points[0].Clone();
                                secondLine.End = secondPolyline.Points[1].Clone();

                                if (firstGettingShapes[0].ShapeType == IxtadorShapeType.Line)
                                {
                                    IxtadorLine firstLine = (IxtadorLine)firstGettingShapes[0];

                                    chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(secondLine, firstLine, mSecondValue, point, secondPosition, firstShapes, secondShapes, out parameters);

                                    RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, secondLine, secondPolyline);
                                }
                                else if (firstGettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                                {
                                    IxtadorPolyline firstPolyline = (IxtadorPolyline)firstGettingShapes[0];

                                    if (firstPolyline.Points.Count > 2)
                                    {
                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(secondLine, firstPolyline, mSecondValue, point, firstPosition, firstShapes, secondShapes, out parameters);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, secondLine, secondPolyline);
                                    }
                                    else if (firstPolyline.Points.Count == 2)
                                    {
                                        IxtadorLine firstLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                        firstLine.Start = firstPolyline.Points[0].Clone();
                                        firstLine.End = firstPolyline.Points[1].Clone();

                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(secondLine, firstLine, mSecondValue, point, secondPosition, firstShapes, secondShapes, out parameters);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, secondLine, secondPolyline);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);
                                    }
                                }
                            }
                            break;
                    }
                    // Since every branch put the second pick first, the swap here covers all of
                    // them, so the published points and segment lengths read in pick order: first
                    // shape, then second.
                    if (parameters != null)
                    {
                        if (parameters.FirstPoint != null)
                        {
                            if (parameters.SecondPoint != null)
                            {
                                // 計算した点の入れ替え
                                IxtadorPoint firstPoint = parameters.FirstPoint.Clone();
                                IxtadorPoint secondPoint = parameters.SecondPoint.Clone();

                                float firstLength = parameters.FirstPolylineSegmentLength;
                                float secondLength = parameters.SecondPolylineSegmentLength;

                                // 入れ替え
                                parameters.FirstPolylineSegmentLength = secondLength;
                                parameters.FirstPoint = secondPoint;
                                parameters.SecondPolylineSegmentLength = firstLength;
                                parameters.SecondPoint = firstPoint;
                            }
                        }
                    }
                }
            }
            return chamferShape;
        }

        /// <summary>
        /// Both lengths typed: the cursor is not used; the end of the last previewed chamfer line
        /// goes to the calculation instead, with mFirstValue and mSecondValue. With no earlier
        /// preview mChamferShape is null, and the method returns null with parameters null, so
        /// nothing is published.
        /// </summary>
        private IxtadorLine CanvasView_MouseMoveOfShapeIntersectionPointGettingMode_BothEntered(List<IxtadorShape> firstShapes, List<IxtadorShape> secondShapes, out IntersectionParameters parameters)
        {
            IxtadorLine chamferShape = null;
            parameters = null;
            List<IxtadorShape> firstGettingShapes = mFirstGetShapeAction.AcquiredShapes;
            List<IxtadorShape> secondGettingShapes = mSecondGetShapeAction.AcquiredShapes;

            IxtadorPoint firstPosition = mFirstGetShapeAction.ClickedPoint;
            IxtadorPoint secondPosition = mSecondGetShapeAction.ClickedPoint;

            IxtadorPoint endPoint = null;
            if (mChamferShape != null)
            {
                // The end point is cloned, so the value passed on stays separate from
                // mChamferShape, which is replaced when this result is published.
                endPoint = mChamferShape.End.Clone();

                if (firstGettingShapes.Count > 0 && secondGettingShapes.Count > 0)
                {
                    IxtadorShape secondShape = secondGettingShapes[0];

                    switch (firstGettingShapes[0].ShapeType)
                    {
                        case IxtadorShapeType.Line:
                            chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint((IxtadorLine)firstGettingShapes[0], secondShape, mFirstValue, mSecondValue,
                                endPoint, secondPosition, firstShapes, secondShapes, out parameters);
                            break;

                        case IxtadorShapeType.Polyline:

                            IxtadorPolyline firstPolyline = (IxtadorPolyline)firstGettingShapes[0];

                            if (firstPolyline.Points.Count > 2)
                            {
                                if (secondShape.ShapeType == IxtadorShapeType.Line)
                                {
                                    // The result of this branch, and of the two-point branch below
                                    // it, is swapped into the opposite order; the other branches
                                    // use the result as returned.
                                    chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstPolyline, secondShape, mFirstValue, mSecondValue,
                                        endPoint, firstPosition, firstShapes, secondShapes, out parameters);
                                    if (parameters != null)
                                    {
                                        if (parameters.FirstPoint != null)
                                        {
                                            if (parameters.SecondPoint != null)
                                            {
                                                // 計算した点の入れ替え
                                                IxtadorPoint firstPoint = parameters.FirstPoint.Clone();
                                                IxtadorPoint secondPoint = parameters.SecondPoint.Clone();

                                                float firstLength = parameters.FirstPolylineSegmentLength;
                                                float secondLength = parameters.SecondPolylineSegmentLength;

                                                // 入れ替え
                                                parameters.FirstPolylineSegmentLength = secondLength;
                                                parameters.FirstPoint = secondPoint;
                                                parameters.SecondPolylineSegmentLength = firstLength;
                                                parameters.SecondPoint = firstPoint;
                                            }
                                        }
                                    }
                                }
                                else if (secondShape.ShapeType == IxtadorShapeType.Polyline)
                                {
                                    IxtadorPolyline secondPolyline = (IxtadorPolyline)secondGettingShapes[0];
                                    if (secondPolyline.Points.Count > 2)
                                    {
                                        chamferShape = IxtadorPolylinesMethods.CalculateChamferPolylineShapeIntersectionPointByLengths(firstPolyline, secondPolyline,
                                            mFirstValue, mSecondValue, endPoint, firstPosition, secondPosition, firstShapes, secondShapes, out parameters);
                                    }
                                    else if (secondPolyline.Points.Count == 2)
                                    {
                                        IxtadorLine secondLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                        secondLine.Start = secondPolyline.Points[0].Clone();
                                        secondLine.End = secondPolyline.Points[1].Clone();

                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstPolyline, secondLine, mFirstValue, mSecondValue,
                                            endPoint, firstPosition, firstShapes, secondShapes, out parameters);
                                        if (parameters != null)
                                        {
                                            if (parameters.FirstPoint != null)
                                            {
                                                if (parameters.SecondPoint != null)
                                                {
                                                    // 計算した点の入れ替え
                                                    IxtadorPoint firstPoint = parameters.FirstPoint.Clone();
                                                    IxtadorPoint secondPoint = parameters.SecondPoint.Clone();

                                                    float firstLength = parameters.FirstPolylineSegmentLength;
                                                    float secondLength = parameters.SecondPolylineSegmentLength;

                                                    // 入れ替え
                                                    parameters.FirstPolylineSegmentLength = secondLength;
                                                    parameters.FirstPoint = secondPoint;
                                                    parameters.SecondPolylineSegmentLength = firstLength;
                                                    parameters.SecondPoint = firstPoint;
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            else if (firstPolyline.Points.Count == 2)
                            {
                                IxtadorLine firstLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                firstLine.Start = firstPolyline.Points[0].Clone();
                                firstLine.End = firstPolyline.Points[1].Clone();

                                if (secondShape.ShapeType == IxtadorShapeType.Line)
                                {
                                    chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstLine, secondShape, mFirstValue, mSecondValue, endPoint, secondPosition, firstShapes, secondShapes, out parameters);

                                    RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);
                                }
                                else if (secondShape.ShapeType == IxtadorShapeType.Polyline)
                                {
                                    IxtadorPolyline secondPolyline = (IxtadorPolyline)secondGettingShapes[0];

                                    if (secondPolyline.Points.Count > 2)
                                    {
                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstLine, secondPolyline, mFirstValue, mSecondValue, endPoint, secondPosition, firstShapes, secondShapes, out parameters);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);
                                    }
                                    else if (secondPolyline.Points.Count == 2)
                                    {
                                        IxtadorLine secondLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                                        secondLine.Start = secondPolyline.Points[0].Clone();
                                        secondLine.End = secondPolyline.Points[1].Clone();

                                        chamferShape = IxtadorLinesMethods.CalculateChamferShapeIntersectionPoint(firstLine, secondLine, mFirstValue, mSecondValue, endPoint, firstPosition, firstShapes, secondShapes, out parameters);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, firstLine, firstPolyline);

                                        RenewalMultiSelectionWhenCalculatingIntersection(secondShapes, secondLine, secondPolyline);
                                    }
                                }
                            }
                            break;
                    }
                }
            }
            return chamferShape;
        }

        /// <summary>
        /// Replaces the first entry that compares equal with == to oldShape by newShape and stops;
        /// later matches stay, and a list with no match is left unchanged. Used after a calculation
        /// on a temporary line so the delete list holds the picked polyline.
        /// </summary>
        private static void RenewalMultiSelectionWhenCalculatingIntersection(List<IxtadorShape> shapes, IxtadorShape oldShape, IxtadorShape newShape)
        {
            for (int i = 0; i < shapes.Count; ++i)
            {
                if (shapes[i] == oldShape)
                {
                    shapes[i] = newShape;
                    return;
                }
            }
        }

        /// <summary>
        /// Same publish rule as the two-shape version, for a single polyline picked after the
        /// context menu item; the corner helpers read only the first getting action.
        /// </summary>
        private void CanvasView_MouseMoveOfDistanceGettingMode(IxtadorPoint point)
        {
            IxtadorLine chamferShape = null;
            List<IxtadorShape> firstShapes = new List<IxtadorShape>();
            List<IxtadorShape> secondShapes = new List<IxtadorShape>();

            IntersectionParameters parameters = new IntersectionParameters();

            switch (mNextDoingFirst)
            {
                case FirstType.SinglePolylineNotEntered:
                    chamferShape = CanvasView_MouseMoveOfDistanceGettingMode_NotEntered(point, firstShapes, secondShapes, out parameters);
                    break;

                case FirstType.SinglePolylineFirstEntered:
                    chamferShape = CanvasView_MouseMoveOfDistanceGettingMode_FirstEntered(point, firstShapes, secondShapes, out parameters);
                    break;

                case FirstType.SinglePolylineSecondEntered:
                    chamferShape = CanvasView_MouseMoveOfDistanceGettingMode_SecondEntered(point, firstShapes, secondShapes, out parameters);
                    break;

                case FirstType.SinglePolylineBothEntered:
                    chamferShape = CanvasView_MouseMoveOfDistanceGettingMode_BothEntered(point, firstShapes, secondShapes, out parameters);
                    break;
            }
            // As in the two-shape version, a null result changes nothing, and a result with no
            // intersection only clears mIsChamfering.
            if (parameters != null)
            {
                if (parameters.HasIntersectionPoint)
                {
                    mIsChamfering = true;
                    if (chamferShape != null)
                    {
                        mFirstShapes = firstShapes;
                        mSecondShapes = secondShapes;
                        mChamferShape = chamferShape;
                        mIntersectionParameters = parameters;

                        CanvasView_NumericTextBoxUpdate();

                        CanvasView_NumericTextBoxVisibleUpdate();
                        return;
                    }
                }
                else
                {
                    mIsChamfering = false;
                }
            }
        }

        /// <summary>
        /// Untyped single-polyline preview from the polyline, the cursor point and the point where
        /// the polyline was clicked. Returns null with parameters null unless the first pick exists
        /// and is a polyline.
        /// </summary>
        private IxtadorLine CanvasView_MouseMoveOfDistanceGettingMode_NotEntered(IxtadorPoint point, List<IxtadorShape> firstShapes, List<IxtadorShape> secondShapes, out IntersectionParameters parameters)
        {
            IxtadorLine chamferShape = null;
            parameters = null;
            // The finished first getting action remains the source of both the picked polyline and
            // its clicked point.
            List<IxtadorShape> gettingShapes = mFirstGetShapeAction.AcquiredShapes;
            IxtadorPoint position = mFirstGetShapeAction.ClickedPoint;

            if (gettingShapes.Count > 0)
            {
                if (gettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                {
                    chamferShape = IxtadorPolylinesMethods.CalculateChamferSingleLineShapeIntersectionPoint((IxtadorPolyline)gettingShapes[0],
                        point, position, firstShapes, secondShapes, out parameters);
                }
            }

            return chamferShape;
        }

        /// <summary>
        /// Same as the untyped case, with mFirstValue passed to the single-polyline calculation.
        /// </summary>
        private IxtadorLine CanvasView_MouseMoveOfDistanceGettingMode_FirstEntered(IxtadorPoint point, List<IxtadorShape> firstShapes, List<IxtadorShape> secondShapes, out IntersectionParameters parameters)
        {
            IxtadorLine chamferShape = null;
            parameters = null;
            List<IxtadorShape> gettingShapes = mFirstGetShapeAction.AcquiredShapes;
            IxtadorPoint position = mFirstGetShapeAction.ClickedPoint;

            if (gettingShapes.Count > 0)
            {
                if (gettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                {
                    chamferShape = IxtadorPolylinesMethods.CalculateChamferSingleLineShapeIntersectionPoint((IxtadorPolyline)gettingShapes[0],
                        mFirstValue, point, position, firstShapes, secondShapes, out parameters);
                }
            }

            return chamferShape;
        }

        /// <summary>
        /// Only the second length is known, so the BySecondLength calculation is used with
        /// mSecondValue and the cursor point.
        /// </summary>
        private IxtadorLine CanvasView_MouseMoveOfDistanceGettingMode_SecondEntered(IxtadorPoint point, List<IxtadorShape> firstShapes, List<IxtadorShape> secondShapes, out IntersectionParameters parameters)
        {
            IxtadorLine chamferShape = null;
            parameters = null;
            List<IxtadorShape> gettingShapes = mFirstGetShapeAction.AcquiredShapes;
            IxtadorPoint position = mFirstGetShapeAction.ClickedPoint;

            if (gettingShapes.Count > 0)
            {
                if (gettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                {
                    chamferShape = IxtadorPolylinesMethods.CalculateChamferSingleLineShapeIntersectionPointBySecondLength((IxtadorPolyline)gettingShapes[0],
                        mSecondValue, point, position, firstShapes, secondShapes, out parameters);
                }
            }

            return chamferShape;
        }

        /// <summary>
        /// Both lengths go to the BySecondLength overload; unlike the two-shape BothEntered case,
        /// the cursor point is still passed.
        /// </summary>
        private IxtadorLine CanvasView_MouseMoveOfDistanceGettingMode_BothEntered(IxtadorPoint point, List<IxtadorShape> firstShapes, List<IxtadorShape> secondShapes, out IntersectionParameters parameters)
        {
            IxtadorLine chamferShape = null;
            parameters = null;
            List<IxtadorShape> gettingShapes = mFirstGetShapeAction.AcquiredShapes;
            IxtadorPoint position = mFirstGetShapeAction.ClickedPoint;

            if (gettingShapes.Count > 0)
            {
                if (gettingShapes[0].ShapeType == IxtadorShapeType.Polyline)
                {
                    chamferShape = IxtadorPolylinesMethods.CalculateChamferSingleLineShapeIntersectionPointBySecondLength((IxtadorPolyline)gettingShapes[0],
                        mFirstValue, mSecondValue, point, position, firstShapes, secondShapes, out parameters);
                }
            }

            return chamferShape;
        }

        /// <summary>
        /// Places the two length boxes beside the two legs of the corner: the first leg runs from
        /// FirstPoint to IntersectionPoint, the second from IntersectionPoint to SecondPoint. Each
        /// box sits at its leg's midpoint, shifted by 40 screen units converted with DistanceToReal
        /// to the side picked by the turn direction, and shows that leg's segment length.
        /// </summary>
        private void CanvasView_NumericTextBoxUpdate()
        {
            float width = 40;
            float distance = mActionReceiver.DistanceToReal(width);

            IxtadorPoint firstLocation = new IxtadorPoint();
            IxtadorPoint secondLocation = new IxtadorPoint();

            // Nothing moves until an intersection is known; the boxes keep their last place and
            // values.
            if (mIntersectionParameters != null && mIntersectionParameters.HasIntersectionPoint)
            {
                IxtadorPoint intersectionPoint = mIntersectionParameters.IntersectionPoint.Clone();
                IxtadorPoint firstPoint = mIntersectionParameters.FirstPoint.Clone();
                IxtadorPoint secondPoint = mIntersectionParameters.SecondPoint;

                float t = intersectionPoint.X - firstPoint.X;
                float u = intersectionPoint.Y - firstPoint.Y;

                float v = secondPoint.X - intersectionPoint.X;
                float w = secondPoint.Y - intersectionPoint.Y;

                // Cross product of the first and second leg vectors, whose sign gives the turn
                // direction. Example: FirstPoint (0,0), IntersectionPoint (10,0), SecondPoint
                // (10,5) give t=10, u=0, v=0, w=5, so cross = 10*5 - 0*0 = 50 and the positive
                // branch is taken; collinear legs give 0 and take the else branch.
                float cross = t * w - v * u;

                IxtadorLine firstLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                IxtadorLine secondLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                firstLine.Start.CopyFrom(firstPoint);
                firstLine.End.CopyFrom(intersectionPoint);

                secondLine.Start.CopyFrom(intersectionPoint);
                secondLine.End.CopyFrom(secondPoint);

                double firstAngle = GU.DirectionAngleTo(firstLine.Start.X, firstLine.Start.Y, firstLine.End);
                double secondAngle = GU.DirectionAngleTo(secondLine.Start.X, secondLine.Start.Y, secondLine.End);

                // Each leg's offset is distance times the cosine and sine of the angle
                // GU.DirectionAngleTo returns for that leg; both ends of a leg get the same shift,
                // so the shifted midpoint is the leg midpoint plus that offset.
                double firstSin = distance * Math.Sin(firstAngle);
                double firstCos = distance * Math.Cos(firstAngle);

                double secondSin = distance * Math.Sin(secondAngle);
                double secondCos = distance * Math.Cos(secondAngle);

                // Positive turn: the cosine part is added to X and the sine part subtracted from
                // Y; the else branch applies the opposite shift, putting the boxes on the other
                // side of the legs.
                if (cross > 0)
                {
                    IxtadorLine iUp = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                    IxtadorLine iDown = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                    iUp.Start.X = firstLine.Start.X + (float)firstCos;
                    iUp.Start.Y = firstLine.Start.Y - (float)firstSin;

                    iUp.End.X = firstLine.End.X + (float)firstCos;
                    iUp.End.Y = firstLine.End.Y - (float)firstSin;

                    iDown.Start.X = secondLine.Start.X + (float)secondCos;
                    iDown.Start.Y = secondLine.Start.Y - (float)secondSin;

                    iDown.End.X = secondLine.End.X + (float)secondCos;
                    iDown.End.Y = secondLine.End.Y - (float)secondSin;

                    firstLocation.CopyFrom(GU.MidPoint(iUp.Start, iUp.End));
                    secondLocation.CopyFrom(GU.MidPoint(iDown.Start, iDown.End));
                }
                else
                {
                    IxtadorLine iUp = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                    IxtadorLine iDown = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

                    iUp.Start.X = firstLine.Start.X - (float)firstCos;
                    iUp.Start.Y = firstLine.Start.Y + (float)firstSin;

                    iUp.End.X = firstLine.End.X - (float)firstCos;
                    iUp.End.Y = firstLine.End.Y + (float)firstSin;

                    iDown.Start.X = secondLine.Start.X - (float)secondCos;
                    iDown.Start.Y = secondLine.Start.Y + (float)secondSin;

                    iDown.End.X = secondLine.End.X - (float)secondCos;
                    iDown.End.Y = secondLine.End.Y + (float)secondSin;

                    firstLocation.CopyFrom(GU.MidPoint(iUp.Start, iUp.End));
                    secondLocation.CopyFrom(GU.MidPoint(iDown.Start, iDown.End));
                }

                // Converted to pixels and rounded, then moved left and up by half the box size so
                // the box is centred on the point; with the width of 43 set in
                // InputTextBoxInitialize, X moves by 21 through integer division.
                Point firstTextLocation = Point.Round(mActionReceiver.ToPixel(firstLocation).ToPointF());
                Point secondTextLocation = Point.Round(mActionReceiver.ToPixel(secondLocation).ToPointF());

                // テキストボックスの中心に合わせる
                firstTextLocation.X = firstTextLocation.X - mFirstInputText.Width / 2;
                firstTextLocation.Y = firstTextLocation.Y - mFirstInputText.Height / 2;

                secondTextLocation.X = secondTextLocation.X - mSecondInputText.Width / 2;
                secondTextLocation.Y = secondTextLocation.Y - mSecondInputText.Height / 2;

                mFirstInputText.Location = firstTextLocation;
                // Each recompute writes these values, which would replace text being typed;
                // MouseMove therefore skips recomputing while either input state is Entering.
                mFirstInputText.Value = mIntersectionParameters.FirstPolylineSegmentLength;
                mSecondInputText.Location = secondTextLocation;
                mSecondInputText.Value = mIntersectionParameters.SecondPolylineSegmentLength;
            }
        }

        /// <summary>
        /// Shows or hides both boxes according to the ShowOnscreenValueBoxes setting. Focus goes to
        /// the first box only when it changes from hidden to shown, so later updates do not pull
        /// focus back from the second box.
        /// </summary>
        private void CanvasView_NumericTextBoxVisibleUpdate()
        {
            if (mActionReceiver.Environment.ShowOnscreenValueBoxes)
            {
                if (!mFirstInputText.Visible)
                {
                    mFirstInputText.Visible = true;
                    bool focused = mFirstInputText.Focus();
                }

                if (!mSecondInputText.Visible)
                {
                    mSecondInputText.Visible = true;
                    return;
                }
            }
            else
            {
                if (mFirstInputText.Visible)
                {
                    mFirstInputText.Visible = false;
                }

                if (mSecondInputText.Visible)
                {
                    mSecondInputText.Visible = false;
                }
            }
        }

        /// <summary>
        /// 数値入力用のテキストボックスを初期化します
        /// </summary>
        private void InputTextBoxInitialize()
        {
            // Both boxes start hidden with a minimum of 0 and the same display format;
            // CanvasView_NumericTextBoxVisibleUpdate shows them once a preview exists. Their
            // TextChanged, Validating and LostFocus handlers drive the input states and the
            // FirstType steps.
            mFirstInputText = new NumericTextBox();
            mFirstInputText.Name = StringTable.Get(51311);
            mFirstInputText.Width = 43;
            mFirstInputText.TextFormat = StringTable.Get(27419);
            mFirstInputText.Minimum = 0f;
            mFirstInputText.Visible = false;
            mFirstInputText.BorderStyle = BorderStyle.FixedSingle;
            mFirstInputText.TextChanged += FirstInputText_TextChanged;
            mFirstInputText.Validating += FirstInputText_Validating;
            mFirstInputText.LostFocus += FirstInputText_LostFocus;

            mSecondInputText = new NumericTextBox();
            mSecondInputText.Name = StringTable.Get(51370);
            mSecondInputText.Width = 43;
            mSecondInputText.TextFormat = StringTable.Get(27419);
            mSecondInputText.Minimum = 0f;
            mSecondInputText.Visible = false;
            mSecondInputText.BorderStyle = BorderStyle.FixedSingle;
            mSecondInputText.TextChanged += SecondInputText_TextChanged;
            mSecondInputText.Validating += SecondInputText_Validating;
            mSecondInputText.LostFocus += SecondInputText_LostFocus;

            // Added to the receiver before the focus links are set; each box names the other as
            // the control to focus on leave, and TabStop is turned off for both.
            mActionReceiver.AddController(mFirstInputText);
            mActionReceiver.AddController(mSecondInputText);

            mFirstInputText.ControlToFocusOnLeave = mSecondInputText;
            mSecondInputText.ControlToFocusOnLeave = mFirstInputText;

            mFirstInputText.TabStop = false;
            mSecondInputText.TabStop = false;

            // On a fresh action mIntersectionParameters is still null, so this call returns
            // without moving the boxes.
            CanvasView_NumericTextBoxUpdate();
        }

        /// <summary>
        /// Leaving the second box drops its entered status, recomputes the preview at the last
        /// mouse position and repositions the boxes, so MouseMove resumes live updates;
        /// mSecondValue and mNextDoingFirst are not reset.
        /// </summary>
        private void SecondInputText_LostFocus(object sender, EventArgs e)
        {
            mInputSecondState = InputSecondState.NotEntered;

            CanvasView_MouseMoveForDrawing(mMouseEventPosition);
            CanvasView_NumericTextBoxUpdate();
            CanvasView_NumericTextBoxVisibleUpdate();
        }

        /// <summary>
        /// Stores the typed value and advances the state for both paths: NotEntered becomes
        /// SecondEntered and FirstEntered becomes BothEntered; other states stay. The preview is
        /// then recomputed at the last mouse position, so mIsChamfering reflects the new value
        /// before it is tested.
        /// </summary>
        private void SecondInputText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mInputSecondState = InputSecondState.Entered;

            mSecondValue = mSecondInputText.Value;

            if (mNextDoingFirst == FirstType.TwoShapesNotEntered)
            {
                mNextDoingFirst = FirstType.TwoShapesSecondEntered;
            }
            else if (mNextDoingFirst == FirstType.SinglePolylineNotEntered)
            {
                mNextDoingFirst = FirstType.SinglePolylineSecondEntered;
            }
            else if (mNextDoingFirst == FirstType.SinglePolylineFirstEntered)
            {
                mNextDoingFirst = FirstType.SinglePolylineBothEntered;
            }
            else if (mNextDoingFirst == FirstType.TwoShapesFirstEntered)
            {
                mNextDoingFirst = FirstType.TwoShapesBothEntered;
            }

            CanvasView_MouseMoveForDrawing(mMouseEventPosition);

            // With both values in and a valid chamfer, the result is committed and the boxes
            // removed, ending at Completed. Without one, the state drops back to first-only, so
            // the value just typed does not count as entered.
            if (mNextDoingFirst == FirstType.TwoShapesBothEntered || mNextDoingFirst == FirstType.SinglePolylineBothEntered)
            {
                if (mIsChamfering)
                {
                    if (mFirstShapes != null && mSecondShapes != null)
                    {
                        if (mFirstShapes.Count > 0)
                        {
                            if (mSecondShapes.Count > 0)
                            {
                                // The cleanup, add and delete run between issuing and returning an
                                // undo token with a string-table label, and the new shapes are
                                // cleaned before they are added. Fresh empty lists afterwards make
                                // every other commit path skip, since each requires both lists to
                                // be non-empty.
                                ActionToken token = mActionReceiver.UndoRedoStack.IssueNewToken(mActionReceiver.CanvasId, StringTable.Get(51431));
                                RemovePointsOfDuplicateEndsForShapes(mFirstShapes);
                                mActionReceiver.AddNewShapes(mFirstShapes);
                                mActionReceiver.DeleteShapes(mSecondShapes);
                                mFirstShapes = new List<IxtadorShape>();
                                mSecondShapes = new List<IxtadorShape>();
                                mActionReceiver.UndoRedoStack.ReturnToken(token);
                            }
                        }
                    }

                    // 入力フォームの削除
                    mActionReceiver.RemoveController(mFirstInputText);
                    mActionReceiver.RemoveController(mSecondInputText);
                    mFirstInputText.Dispose();
                    mSecondInputText.Dispose();

                    mNextDoingFirst = FirstType.Completed;
                }
                else if (mNextDoingFirst == FirstType.TwoShapesBothEntered)
                {
                    mNextDoingFirst = FirstType.TwoShapesFirstEntered;
                }
                else if (mNextDoingFirst == FirstType.SinglePolylineBothEntered)
                {
                    mNextDoingFirst = FirstType.SinglePolylineFirstEntered;
                }
            }

            // A value with no intersection shows an error and cancels validation, which keeps
            // focus in the box so the length can be corrected.
            if (!mIsChamfering)
            {
                mSecondInputText.ShowError(StringTable.Get(51458));
                e.Cancel = true;
                return;
            }

            // The action ends only once the first box has also been validated: the boxes are
            // removed and disposed, ActionCompleted is raised and the shape layers are redrawn.
            if (mInputFirstState == InputFirstState.Entered)
            {
                mActionReceiver.RemoveController(mFirstInputText);
                mFirstInputText.Dispose();
                mActionReceiver.RemoveController(mSecondInputText);
                mSecondInputText.Dispose();

                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                }

                mActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            }
        }

        /// <summary>
        /// Any edit marks the box as being typed in, which pauses preview updates in MouseMove
        /// until the box is validated or loses focus.
        /// </summary>
        private void SecondInputText_TextChanged(object sender, EventArgs e)
        {
            mInputSecondState = InputSecondState.Entering;
        }

        /// <summary>
        /// Counterpart of SecondInputText_Validating with the roles swapped: NotEntered becomes
        /// FirstEntered and SecondEntered becomes BothEntered, then the preview is recomputed at
        /// the last mouse position before mIsChamfering is tested.
        /// </summary>
        private void FirstInputText_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            mInputFirstState = InputFirstState.Entered;

            mFirstValue = mFirstInputText.Value;

            if (mNextDoingFirst == FirstType.TwoShapesNotEntered)
            {
                mNextDoingFirst = FirstType.TwoShapesFirstEntered;
            }
            else if (mNextDoingFirst == FirstType.SinglePolylineNotEntered)
            {
                mNextDoingFirst = FirstType.SinglePolylineFirstEntered;
            }
            else if (mNextDoingFirst == FirstType.SinglePolylineSecondEntered)
            {
                mNextDoingFirst = FirstType.SinglePolylineBothEntered;
            }
            else if (mNextDoingFirst == FirstType.TwoShapesSecondEntered)
            {
                mNextDoingFirst = FirstType.TwoShapesBothEntered;
            }

            CanvasView_MouseMoveForDrawing(mMouseEventPosition);

            // Same commit as for the second box; when there is no valid chamfer the state falls
            // back to second-only.
            if (mNextDoingFirst == FirstType.TwoShapesBothEntered || mNextDoingFirst == FirstType.SinglePolylineBothEntered)
            {
                if (mIsChamfering)
                {
                    if (mFirstShapes != null && mSecondShapes != null && mFirstShapes.Count > 0)
                    {
                        if (mSecondShapes.Count > 0)
                        {
                            ActionToken token = mActionReceiver.UndoRedoStack.IssueNewToken(mActionReceiver.CanvasId, StringTable.Get(51431));
                            RemovePointsOfDuplicateEndsForShapes(mFirstShapes);
                            mActionReceiver.AddNewShapes(mFirstShapes);
                            mActionReceiver.DeleteShapes(mSecondShapes);
                            mFirstShapes = new List<IxtadorShape>();
                            mSecondShapes = new List<IxtadorShape>();
                            mActionReceiver.UndoRedoStack.ReturnToken(token);
                        }
                    }

                    // コントロールの削除
                    mActionReceiver.RemoveController(mFirstInputText);
                    mActionReceiver.RemoveController(mSecondInputText);
                    mFirstInputText.Dispose();
                    mSecondInputText.Dispose();

                    mNextDoingFirst = FirstType.Completed;
                }
                else if (mNextDoingFirst == FirstType.TwoShapesBothEntered)
                {
                    mNextDoingFirst = FirstType.TwoShapesSecondEntered;
                }
                else if (mNextDoingFirst == FirstType.SinglePolylineBothEntered)
                {
                    mNextDoingFirst = FirstType.SinglePolylineSecondEntered;
                }
            }

            if (!mIsChamfering)
            {
                mFirstInputText.ShowError(StringTable.Get(51458));
                e.Cancel = true;
                return;
            }

            // If the second box has been validated too, the boxes are removed and ActionCompleted
            // is raised; otherwise focus moves to the second box so the other length can be typed.
            if (mInputSecondState == InputSecondState.Entered)
            {
                mActionReceiver.RemoveController(mFirstInputText);
                mFirstInputText.Dispose();
                mActionReceiver.RemoveController(mSecondInputText);
                mSecondInputText.Dispose();

                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs());
                    return;
                }
            }
            else
            {
                mSecondInputText.Focus();
            }
        }

        /// <summary>
        /// Leaving the first box drops its entered status and refreshes the preview and boxes at
        /// the last mouse position, keeping mFirstValue and the FirstType state.
        /// </summary>
        private void FirstInputText_LostFocus(object sender, EventArgs e)
        {
            mInputFirstState = InputFirstState.NotEntered;

            CanvasView_MouseMoveForDrawing(mMouseEventPosition);
            CanvasView_NumericTextBoxUpdate();
            CanvasView_NumericTextBoxVisibleUpdate();
        }

        /// <summary>
        /// Pauses preview recomputation in MouseMove while the first box is being edited.
        /// </summary>
        private void FirstInputText_TextChanged(object sender, EventArgs e)
        {
            mInputFirstState = InputFirstState.Entering;
        }

        /// <summary>
        /// 右クリックメニューから単一ポリラインの面取りに切り替えます
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenuItem_Click(object sender, EventArgs e)
        {
            // Before any pick, the item switches the running first getting action to polyline-only
            // picking: PolylineGetting makes the validator accept only polylines, and the tooltip
            // text changes.
            if (mNextDoingFirst == FirstType.NotGotten)
            {
                mNextDoingFirst = FirstType.PolylineGetting;
                mFirstGetShapeAction.Tooltip = mActionReceiver.GetLocalizeString(StringTable.Get(1332));
                return;
            }

            // After the first pick, the second pick is abandoned; a polyline first pick goes
            // straight to SinglePolylineNotEntered and the next mouse move draws its corner
            // preview. AppendToContextMenu offers the item in this state only when the first pick
            // is a polyline.
            if (mNextDoingFirst == FirstType.GotFirst)
            {
                mSecondGetShapeAction.Terminate();
                List<IxtadorShape> shapeArray = mFirstGetShapeAction.AcquiredShapes;

                if (shapeArray.Count > 0)
                {
                    if (shapeArray[0].ShapeType == IxtadorShapeType.Polyline)
                    {
                        mNextDoingFirst = FirstType.SinglePolylineNotEntered;
                    }
                }
                mSecondGetShapeAction.Terminate();
            }
        }

        /// <summary>
        /// Builds six guide lines for the dashed highlight: for each leg, a copy shifted by the
        /// same offset as the text boxes plus two lines joining the leg's ends to the copy's ends,
        /// forming a three-sided frame beside each leg. Needs mIntersectionParameters with all
        /// three points; Draw calls it only when HasIntersectionPoint is true.
        /// </summary>
        private List<IxtadorShape> ChamferingShapeDrawing()
        {
            List<IxtadorShape> shapelist = new List<IxtadorShape>();
            float width = 40;
            float distance = mActionReceiver.DistanceToReal(width);

            IxtadorLine iUp = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorLine iDown = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorLine iLeft = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorLine iRight = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

            IxtadorLine jLeft = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorLine jRight = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

            IxtadorPoint intersectionPoint = mIntersectionParameters.IntersectionPoint.Clone();
            IxtadorPoint firstPoint = mIntersectionParameters.FirstPoint.Clone();
            IxtadorPoint secondPoint = mIntersectionParameters.SecondPoint;

            float t = intersectionPoint.X - firstPoint.X;
            float u = intersectionPoint.Y - firstPoint.Y;

            float v = secondPoint.X - intersectionPoint.X;
            float w = secondPoint.Y - intersectionPoint.Y;

            // Same cross product and side choice as CanvasView_NumericTextBoxUpdate, so each frame
            // sits on the side where its box appears.
            float cross = t * w - v * u;

            IxtadorLine nx = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
            IxtadorLine ny = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);

            nx.Start.CopyFrom(mIntersectionParameters.FirstPoint);
            nx.End.CopyFrom(mIntersectionParameters.IntersectionPoint);

            ny.Start.CopyFrom(mIntersectionParameters.IntersectionPoint);
            ny.End.CopyFrom(mIntersectionParameters.SecondPoint);

            double p = GU.DirectionAngleTo(nx.Start.X, nx.Start.Y, nx.End);
            double q = GU.DirectionAngleTo(ny.Start.X, ny.Start.Y, ny.End);

            double cx = distance * Math.Sin(p);
            double cy = distance * Math.Cos(p);

            double a = distance * Math.Sin(q);
            double b = distance * Math.Cos(q);

            if (cross > 0)
            {
                iUp.Start.X = nx.Start.X + (float)cy;
                iUp.Start.Y = nx.Start.Y - (float)cx;
                iUp.End.X = nx.End.X + (float)cy;
                iUp.End.Y = nx.End.Y - (float)cx;

                iDown.Start.X = ny.Start.X + (float)b;
                iDown.Start.Y = ny.Start.Y - (float)a;
                iDown.End.X = ny.End.X + (float)b;
                iDown.End.Y = ny.End.Y - (float)a;
            }
            else
            {
                iUp.Start.X = nx.Start.X - (float)cy;
                iUp.Start.Y = nx.Start.Y + (float)cx;
                iUp.End.X = nx.End.X - (float)cy;
                iUp.End.Y = nx.End.Y + (float)cx;

                iDown.Start.X = ny.Start.X - (float)b;
                iDown.Start.Y = ny.Start.Y + (float)a;
                iDown.End.X = ny.End.X - (float)b;
                iDown.End.Y = ny.End.Y + (float)a;
            }

            // iLeft and iRight join each end of the first leg to the matching end of its shifted
            // copy; jLeft and jRight do the same for the second leg.
            iLeft.Start.CopyFrom(nx.Start);
            iLeft.End.CopyFrom(iUp.Start);
            iRight.Start.CopyFrom(iUp.End);
            iRight.End.CopyFrom(nx.End);

            jLeft.Start.CopyFrom(ny.Start);
            jLeft.End.CopyFrom(iDown.Start);
            jRight.Start.CopyFrom(iDown.End);
            jRight.End.CopyFrom(ny.End);

            shapelist.Add(iLeft);
            shapelist.Add(iUp);
            shapelist.Add(iRight);

            shapelist.Add(jLeft);
            shapelist.Add(iDown);
            shapelist.Add(jRight);

            return shapelist;
        }

        /// <summary>
        /// 面取り操作中の図形を描画します
        /// </summary>
        /// <param name="graphics">図形の描画に使用するオブジェクトを指定します</param>
        public void Draw(IShapeDraw graphics)
        {
            // Drawing follows the state: while the second pick is pending the first picked shape
            // is shown; during a preview without both lengths the guide frames, the new shapes and
            // the dashed chamfer line are drawn once a preview exists, and before that only the
            // picked shapes.
            List<IxtadorShape> shapeArray = mFirstGetShapeAction.AcquiredShapes;

            graphics.SetDrawingColor(mActionReceiver.Environment.InsertingShapeColor);

            if (mNextDoingFirst == FirstType.GotFirst)
            {
                if (shapeArray.Count > 0)
                {
                    graphics.DrawShape(shapeArray[0]);
                }
            }

            if (mNextDoingFirst == FirstType.TwoShapesNotEntered || mNextDoingFirst == FirstType.TwoShapesFirstEntered || mNextDoingFirst == FirstType.TwoShapesSecondEntered)
            {
                graphics.SetDrawingColor(mActionReceiver.Environment.InsertingShapeColor);
                // mFirstShapes is null until the first preview is published, so this test tells a
                // preview apart from the bare picks.
                if (mFirstShapes != null)
                {
                    if (mChamferShape != null)
                    {
                        if (mIntersectionParameters != null)
                        {
                            if (mIntersectionParameters.HasIntersectionPoint)
                            {
                                List<IxtadorShape> chamferMeshes = ChamferingShapeDrawing();
                                graphics.EnableDashMode();
                                graphics.SetDrawingColor(mActionReceiver.Environment.ShapeHighlightingColor);
                                graphics.DrawShapes(chamferMeshes);
                                graphics.DisableDashMode();
                            }
                        }

                        graphics.SetDrawingColor(mActionReceiver.Environment.InsertingShapeColor);

                        graphics.DrawShapes(mFirstShapes);

                        graphics.EnableDashMode();
                        graphics.DrawLine(mChamferShape);
                        graphics.DisableDashMode();
                    }
                }
                else
                {
                    List<IxtadorShape> secondShapeArray = mSecondGetShapeAction.AcquiredShapes;

                    if (shapeArray.Count > 0)
                    {
                        graphics.DrawShape(shapeArray[0]);
                    }

                    if (secondShapeArray.Count > 0)
                    {
                        graphics.DrawShape(secondShapeArray[0]);
                    }
                }
            }
            else if (mNextDoingFirst == FirstType.SinglePolylineNotEntered || mNextDoingFirst == FirstType.SinglePolylineFirstEntered || mNextDoingFirst == FirstType.SinglePolylineSecondEntered)
            {
                graphics.SetDrawingColor(mActionReceiver.Environment.InsertingShapeColor);
                if (mFirstShapes != null)
                {
                    if (mChamferShape != null)
                    {
                        if (mIntersectionParameters != null && mIntersectionParameters.HasIntersectionPoint)
                        {
                            List<IxtadorShape> chamferMeshes = ChamferingShapeDrawing();
                            graphics.EnableDashMode();
                            graphics.SetDrawingColor(mActionReceiver.Environment.ShapeHighlightingColor);
                            graphics.DrawShapes(chamferMeshes);
                            graphics.DisableDashMode();
                        }

                        graphics.SetDrawingColor(mActionReceiver.Environment.InsertingShapeColor);

                        graphics.DrawShapes(mFirstShapes);

                        graphics.EnableDashMode();
                        graphics.DrawLine(mChamferShape);
                        graphics.DisableDashMode();
                    }
                }
                else
                {

                    if (shapeArray.Count > 0)
                    {
                        graphics.DrawShape(shapeArray[0]);
                    }
                }
            }

            if (mNextDoingFirst == FirstType.TwoShapesNotEntered || mNextDoingFirst == FirstType.SinglePolylineNotEntered)
            {
                float width = 10;
                float distance = mActionReceiver.DistanceToReal(width);

                // The hint appears only in the untyped preview states, placed from the last mouse
                // position by 10 screen units converted with DistanceToReal, added to X and
                // subtracted from Y.
                mTooltip.Show(graphics, mMouseEventPosition.X + distance, mMouseEventPosition.Y - distance);
            }
        }

        /// <summary>
        /// Offers the single-polyline item only when it can apply: before any pick, or after a
        /// first pick that is a polyline. The item is created once and reused, and a null list
        /// throws ArgumentNullException.
        /// </summary>
        public void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            if (menus == null)
            {
                throw new ArgumentNullException(StringTable.Get(27424));
            }

            if (mContextMenuItemInfo == null)
            {
                mContextMenuItemInfo = new ContextMenuItemInfo(StringTable.Get(51491),
                    StringTable.Get(51544), ContextMenuItem_Click);
            }

            if (mNextDoingFirst == FirstType.NotGotten)
            {
                menus.Add(mContextMenuItemInfo);
            }
            else if (mNextDoingFirst == FirstType.GotFirst)
            {
                List<IxtadorShape> shapeArray = mFirstGetShapeAction.AcquiredShapes;

                if (shapeArray.Count > 0)
                {
                    if (shapeArray[0].ShapeType == IxtadorShapeType.Polyline)
                    {
                        menus.Add(mContextMenuItemInfo);
                    }
                }
            }
        }

        #endregion

        /// <summary>
        /// IAction の Initialize を実装し、アクションを初期化する方法を定義します
        /// </summary>
        /// <param name="actReceiver"></param>
        public void Initialize(IActionReceiver actReceiver)
        {
            // The receiver is stored before anything else, because the child action, boxes and
            // tooltip below are all created through it.
            if (actReceiver == null)
            {
                throw new ArgumentNullException(StringTable.Get(14074));
            }

            mActionReceiver = actReceiver;

            mFirstGetShapeAction = mActionReceiver.CreateShapeGettingAction();
            EventHandler<ShapeValidationEventArgs> validator = GetShapesAction_ShapeValidation;

            mFirstGetShapeAction.ActionCompleted += FirstGetShapesAction_ActionCompleted;
            // The existing selection is cleared before the first pick starts. Every child getting
            // action here is set up in the same order: completion handler, tooltip, AddAction,
            // then Initialize with click picking and the shared validator.
            mActionReceiver.ClearSelectedShapes();
            mFirstGetShapeAction.Tooltip = mActionReceiver.GetLocalizeString(StringTable.Get(1259));
            mActionReceiver.AddAction(mFirstGetShapeAction);
            mFirstGetShapeAction.Initialize(mActionReceiver, SelectionMethods.ClickOnTheShape, validator);

            mNextDoingFirst = FirstType.NotGotten;

            InputTextBoxInitialize();

            // The cursor hint is created here, made visible by the click that starts a preview,
            // and drawn by Draw.
            mTooltip = new CanvasTooltip();
            mTooltip.Tooltip = mActionReceiver.GetLocalizeString(StringTable.Get(1208));
            mTooltip.Initialize(actReceiver);
        }

        /// <summary>
        /// IAction の KeyDown を実装し、キーダウンにバインドされている効果を定義します
        /// </summary>
        /// <param name="keyEventArgs"></param>
        public void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(27359));
            }

            // Escape ends the child pick if the state is still picking, removes and disposes the
            // boxes, raises ActionCompleted built with true rather than the no-argument form used
            // after a commit, and marks the key handled; other keys are ignored.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (mNextDoingFirst == FirstType.NotGotten || mNextDoingFirst == FirstType.PolylineGetting)
                {
                    mFirstGetShapeAction.Terminate();
                }
                else if (mNextDoingFirst == FirstType.GotFirst)
                {
                    mSecondGetShapeAction.Terminate();
                }

                // 入力用コントロールの削除
                mActionReceiver.RemoveController(mFirstInputText);
                mActionReceiver.RemoveController(mSecondInputText);
                mFirstInputText.Dispose();
                mSecondInputText.Dispose();

                if (ActionCompleted != null)
                {
                    ActionCompleted(this, new ActionResultEventArgs(true));
                }

                mActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

                keyEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Empty: key releases have no effect on this action.
        /// </summary>
        public void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// IAction の MouseDown を実装し、マウスボタンを押したときの効果を定義します
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }

            // Only the left button acts. While picking, the click is marked handled and the action
            // layer redrawn; after both picks, or the single polyline, the click starts the
            // untyped preview, shows the cursor hint and records the position.
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                if (mNextDoingFirst == FirstType.NotGotten || mNextDoingFirst == FirstType.GotFirst || mNextDoingFirst == FirstType.PolylineGetting)
                {
                    mouseEventArgs.Handled = true;
                    mActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                }
                else if (mNextDoingFirst == FirstType.GotSecond)
                {
                    // GotSecond is reached from the second pick's completion handler; this click
                    // turns it into TwoShapesNotEntered, and PolylineGotten likewise becomes
                    // SinglePolylineNotEntered below.
                    mNextDoingFirst = FirstType.TwoShapesNotEntered;

                    mouseEventArgs.Handled = true;

                    mTooltip.Visible = true;

                    IxtadorPoint position = new IxtadorPoint();
                    position.X = mouseEventArgs.X;
                    position.Y = mouseEventArgs.Y;

                    mMouseEventPosition = position;
                    mActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                }
                else if (mNextDoingFirst == FirstType.PolylineGotten)
                {
                    mNextDoingFirst = FirstType.SinglePolylineNotEntered;

                    mouseEventArgs.Handled = true;

                    mTooltip.Visible = true;

                    IxtadorPoint position = new IxtadorPoint();
                    position.X = mouseEventArgs.X;
                    position.Y = mouseEventArgs.Y;

                    mMouseEventPosition = position;

                    mActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                }
                else if (mNextDoingFirst == FirstType.TwoShapesNotEntered || mNextDoingFirst == FirstType.TwoShapesFirstEntered || mNextDoingFirst == FirstType.TwoShapesSecondEntered ||
                    mNextDoingFirst == FirstType.SinglePolylineNotEntered || mNextDoingFirst == FirstType.SinglePolylineFirstEntered || mNextDoingFirst == FirstType.SinglePolylineSecondEntered)
                {
                    // A click during a preview accepts the current cursor chamfer even without
                    // typed lengths; the BothEntered states are not handled here, since the
                    // Validating handlers complete or roll them back. If no preview produced
                    // shapes, nothing is committed but the action still ends.
                    mouseEventArgs.Handled = true;

                    if (mFirstShapes != null && mSecondShapes != null)
                    {
                        if (mFirstShapes.Count > 0)
                        {
                            if (mSecondShapes.Count > 0)
                            {
                                ActionToken token =
                                    mActionReceiver.UndoRedoStack.IssueNewToken(mActionReceiver.CanvasId, StringTable.Get(51431));
                                RemovePointsOfDuplicateEndsForShapes(mFirstShapes);
                                mActionReceiver.AddNewShapes(mFirstShapes);
                                mActionReceiver.DeleteShapes(mSecondShapes);
                                mFirstShapes = new List<IxtadorShape>();
                                mSecondShapes = new List<IxtadorShape>();
                                mActionReceiver.UndoRedoStack.ReturnToken(token);
                            }
                        }
                    }

                    // コントロールの削除
                    mActionReceiver.RemoveController(mFirstInputText);
                    mActionReceiver.RemoveController(mSecondInputText);
                    mFirstInputText.Dispose();
                    mSecondInputText.Dispose();

                    mNextDoingFirst = FirstType.Completed;

                    if (ActionCompleted != null)
                    {
                        ActionCompleted(this, new ActionResultEventArgs());
                    }

                    mActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                }
            }
        }

        /// <summary>
        /// IAction の MouseMove を実装し、マウスを移動する際の効果を定義します
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            // The point is built from the event's X and Y and stored in mMouseEventPosition for
            // the text box handlers and the tooltip.
            IxtadorPoint point = new IxtadorPoint();
            point.X = mouseEventArgs.X;
            point.Y = mouseEventArgs.Y;

            if (mNextDoingFirst == FirstType.NotGotten || mNextDoingFirst == FirstType.GotFirst || mNextDoingFirst == FirstType.PolylineGetting)
            {
                List<IxtadorShape> shapeArray = null;
                if (mNextDoingFirst == FirstType.NotGotten || mNextDoingFirst == FirstType.PolylineGetting)
                {
                    if (mFirstGetShapeAction != null)
                    {
                        shapeArray = mFirstGetShapeAction.AcquiredShapes;
                    }
                }
                else if (mNextDoingFirst == FirstType.GotFirst)
                {
                    if (mSecondGetShapeAction != null)
                    {
                        shapeArray = mSecondGetShapeAction.AcquiredShapes;
                    }
                }

                // While picking, the cursor shows ClosedHand over a locked shape, or one in a
                // locked layer, and Selecting otherwise; the list read comes from whichever
                // getting action is picking.
                mIsShapeSelectableBool = false;

                if (shapeArray != null)
                {
                    if (shapeArray.Count > 0)
                    {
                        if (CanvasUtil.IsShapeIsLockedOrInLockedLayer(shapeArray[0], mActionReceiver.Document))
                        {
                            mIsShapeSelectableBool = true;
                            mActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.ClosedHand);
                        }
                    }
                }

                if (!mIsShapeSelectableBool)
                {
                    mActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                }
            }

            if (mNextDoingFirst == FirstType.TwoShapesNotEntered || mNextDoingFirst == FirstType.TwoShapesFirstEntered || mNextDoingFirst == FirstType.TwoShapesSecondEntered ||
                mNextDoingFirst == FirstType.SinglePolylineNotEntered || mNextDoingFirst == FirstType.SinglePolylineFirstEntered || mNextDoingFirst == FirstType.SinglePolylineSecondEntered)
            {
                // During a preview the cursor drives the recompute only while neither box is
                // mid-edit, so typed text is not overwritten; the BothEntered states take the else
                // branch and only record the position.
                if (mInputFirstState != InputFirstState.Entering && mInputSecondState != InputSecondState.Entering)
                {
                    if (mInputFirstState == InputFirstState.NotEntered || mInputFirstState == InputFirstState.Entered || mInputSecondState == InputSecondState.NotEntered || mInputSecondState == InputSecondState.Entered)
                    {
                        mMouseEventPosition = point;
                        CanvasView_MouseMoveForDrawing(point);
                        mActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                    }
                }
            }
            else
            {
                mMouseEventPosition = point;
            }

            // The event is marked handled in every state except the three picking states.
            if (mNextDoingFirst != FirstType.NotGotten && mNextDoingFirst != FirstType.GotFirst && mNextDoingFirst != FirstType.PolylineGetting)
            {
                mouseEventArgs.Handled = true;
            }
        }

        /// <summary>
        /// Empty: releases have no effect; a preview is committed on MouseDown.
        /// </summary>
        public void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Empty: the wheel is not used by this action.
        /// </summary>
        public void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Ends the action from outside in the same way as Escape: it ends the child pick if one is
        /// active, removes and disposes the boxes, raises ActionCompleted built with true and
        /// redraws the action layer.
        /// </summary>
        public void Terminate()
        {
            if (mNextDoingFirst == FirstType.NotGotten || mNextDoingFirst == FirstType.PolylineGetting)
            {
                mFirstGetShapeAction.Terminate();
            }
            else if (mNextDoingFirst == FirstType.GotFirst)
            {
                mSecondGetShapeAction.Terminate();
            }

            // 入力用コントロールの削除
            mActionReceiver.RemoveController(mFirstInputText);
            mActionReceiver.RemoveController(mSecondInputText);
            mFirstInputText.Dispose();
            mSecondInputText.Dispose();

            if (ActionCompleted != null)
            {
                ActionCompleted(this, new ActionResultEventArgs(true));
            }

            mActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        #region IDisposable の実装

        /// <summary>
        /// アクションの使用で確保したリソースを解放します。
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) releases the boxes and tooltip, and GC.SuppressFinalize removes this
            // object from finalization.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// アクションの使用で確保したリソースを解放します。
        /// </summary>
        /// <param name="disposing">明示的な破棄命令なら true、それ以外なら false を指定します。</param>
        private void Dispose(bool disposing)
        {
            // mDisposed makes later calls release nothing further; the child getting actions and
            // shapes are not released here.
            if (!this.mDisposed)
            {
                if (disposing)
                {
                    // マネージリソース解放処理

                    // コントロールの解放
                    if (mFirstInputText != null)
                    {
                        mFirstInputText.Dispose();
                    }
                    if (mSecondInputText != null)
                    {
                        mSecondInputText.Dispose();
                    }
                    if (mTooltip != null)
                    {
                        mTooltip.Dispose();
                    }
                }
            }
            this.mDisposed = true;
        }

        #endregion

        /// <summary>
        /// 第1方向の数値入力状態を表す列挙型です
        /// </summary>
        private enum InputFirstState
        {
            /// <summary>
            /// 未入力状態
            /// </summary>
            NotEntered,

            /// <summary>
            /// 入力中
            /// </summary>
            Entering,

            /// <summary>
            /// 入力完了
            /// </summary>
            Entered,
        }

        /// <summary>
        /// 第2方向の数値入力状態を表す列挙型です
        /// </summary>
        private enum InputSecondState
        {
            /// <summary>
            /// 未入力状態
            /// </summary>
            NotEntered,

            /// <summary>
            /// 入力中
            /// </summary>
            Entering,

            /// <summary>
            /// 入力完了
            /// </summary>
            Entered,
        }
    }
}
