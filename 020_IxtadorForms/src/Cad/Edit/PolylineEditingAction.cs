/*
 * Lets the user reshape one polyline on the canvas through a state machine held in editMode. A
 * press on a vertex starts a point-getting action that drags it. A press on a segment moves the
 * whole shape until MouseUp. Shift-clicks collect vertex indexes that are then dragged together,
 * the rotation grip rotates the shape, and a double-click or context-menu command deletes or
 * inserts a vertex or opens or closes the path. Draw previews each state from copies of the
 * vertices, so the polyline changes only when an edit is committed: it is cloned, mutated,
 * reported to the receiver and recorded as a property-changed command, either under a fresh undo
 * token or, for the multi-shape overrides, in the caller's command list. The polyline must be
 * assigned, through the constructor or EditingPolyline, before any event reaches this action,
 * because the members read it without null checks.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Ixtador.Framework;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.UndoRedo;

namespace Ixtador.Forms.Cad.Edit
{

    /// <summary>
    /// ポリライン編集アクション
    /// </summary>
    public class PolylineEditingAction : ShapeEditingAction
    {

        /// <summary>
        /// States of the edit that Draw, MouseDown, KeyDown and the point-getting callback all
        /// branch on. Draw treats Completed like NotEditing, and a later non-left press or Escape
        /// turns Completed back into NotEditing.
        /// </summary>
        private enum editModeEnum
        {
            /// <summary>
            /// 非編集中
            /// </summary>
            NotEditing,
            /// <summary>
            /// 制御点移動中
            /// </summary>
            Hotspot,
            /// <summary>
            /// 移動中
            /// </summary>
            Moving,
            /// <summary>
            /// 複数制御点選択中
            /// </summary>
            Selecting,
            /// <summary>
            /// 選択中の制御点移動中
            /// </summary>
            HotspotNear,
            /// <summary>
            /// 編集完了
            /// </summary>
            Completed,
            /// <summary>
            /// 回転中
            /// </summary>
            Rotate
        }

        /// <summary>
        /// Index of the vertex dragged in Hotspot mode, or -1 when the press hit none;
        /// RemoveOrInsertHotspot reuses it for the vertex it deletes. Draw and the point-getting
        /// callback index Hotspots with it, so it must stay a valid index while editMode is
        /// Hotspot.
        /// </summary>
        int radiusIndex;

        /// <summary>
        /// 編集中のPolyline
        /// </summary>
        private IxtadorPolyline polyline = null;
        /// <summary>
        /// The setter only swaps the reference; editMode, radiusIndex and selectedIndexes are not
        /// reset, so it is meant for assignment before editing starts.
        /// </summary>
        public IxtadorPolyline EditingPolyline
        {
            get { return polyline; }
            set { polyline = value; }
        }

        /// <summary>
        /// 編集モード
        /// </summary>
        private editModeEnum editMode = editModeEnum.NotEditing;

        /// <summary>
        /// 選択中のハンドル群のインデックス
        /// </summary>
        private List<int> selectedIndexes = new List<int>();

        /// <summary>
        /// 制御点移動中のオブジェクト
        /// </summary>
        private PointGettingAction hotspotMoveAction = null;

        /// <summary>
        /// Set to the press position when Moving or HotspotNear starts; MouseUp and the
        /// point-getting callback subtract it from the end position to get the offset to apply.
        /// </summary>
        private IxtadorPoint pointDown = null;   // 移動開始時の座標

        /// <summary>
        /// Updated by MouseMove only in Moving and HotspotNear and read only by Draw for the
        /// preview; the committed offset comes from the MouseUp event or the acquired point
        /// instead.
        /// </summary>
        private IxtadorPoint pointMove = null;      // 移動中の座標

        /// <summary>
        /// Each menu item is built lazily by AppendToContextMenu the first time it is needed and
        /// then reused on every later menu. This one runs PlundoMousPoppup, which clears Closed.
        /// </summary>
        private ContextMenuItemInfo piundoItem = null;  // [開く]
        /// <summary>
        /// Runs PlayMousPoppup, which sets Closed as one undoable step.
        /// </summary>
        private ContextMenuItemInfo plundoItem = null;  // [閉じる]
        /// <summary>
        /// Runs DeleteRightClickPopup, which feeds the stored right-click into
        /// RemoveOrInsertHotspot.
        /// </summary>
        private ContextMenuItemInfo deleteItem = null;   // [点削除]
        /// <summary>
        /// Runs AddMousePoppup, which makes the same RemoveOrInsertHotspot call as the delete item;
        /// that method decides from the click position whether a vertex is removed or inserted.
        /// </summary>
        private ContextMenuItemInfo addItem = null; // [点追加]

        // 右クリック時保管していたイベント
        private CanvasMouseEventArgs m_mouseRightClickEvent = null;

        /// <summary>
        /// ポリライン編集アクション
        /// </summary>
        public PolylineEditingAction() : base()
        {
            // Both assignments match the field initializers, so a new action starts with no stored
            // right-click and in NotEditing; polyline stays null until it is set.
            this.m_mouseRightClickEvent = null;

            this.editMode = editModeEnum.NotEditing;

        }

        /// <summary>
        /// Runs the default constructor first, then stores the polyline to edit.
        /// </summary>
        public PolylineEditingAction(IxtadorPolyline polyline) : this()
        {
            this.polyline = polyline;
        }


        /// <summary>
        /// 回転開始点
        /// </summary>
        protected override IxtadorPoint RotationRefPoint
        {
            // The first vertex is the rotation reference; each read calls Clone on it, so
            // RotationCompleted pivots on that vertex as it stands when the rotation is committed.
            get { return this.polyline.Vertices[0].Clone(); }
        }

        /// <summary>
        /// 回転中心点
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            // Same point as RotationRefPoint: the first vertex, cloned on each read.
            get { return this.polyline.Vertices[0].Clone(); }
        }

        /// <summary>
        /// 回転可否
        /// </summary>
        public override bool ShapeRotatable
        {
            // Always true, so the ShapeRotatable check in RotateShape never blocks a rotation of
            // this shape.
            get => true;
        }


        /// <summary>
        /// 右クリック位置が制御点上にあるか
        /// </summary>
        /// <returns></returns>
        private bool IsPiPoint()
        {
            // True only when a right-click has been stored, the polyline has more than two
            // hotspots and one of them lies under that click by OnHotspot. The count rule matches
            // RemoveOrInsertHotspot, which deletes only when more than two vertices exist.
            bool ret = false;

            if (this.m_mouseRightClickEvent != null)
            {

                if (this.polyline.Hotspots.Count > 2)
                {
                    for (int n = 0; n < this.polyline.Hotspots.Count; n++)
                    {
                        if (this.OnHotspot(
                             this.m_mouseRightClickEvent.X,
                             this.m_mouseRightClickEvent.Y,
                            this.polyline.Hotspots[n]))
                        {
                            ret = true;
                            break;
                        }
                    }
                }
            }


            return ret;
        }

        /// <summary>
        /// 右クリック位置がライン上にあるか
        /// </summary>
        /// <returns></returns>
        private bool IsPlPoints()
        {
            // Needs at least two hotspots so that a segment exists, then defers to OnShape with
            // the stored right-click position.
            bool ret = false;

            if (this.m_mouseRightClickEvent != null)
            {
                if (this.polyline.Hotspots.Count >= 2)
                {
                    if (this.OnShape(
                       this.m_mouseRightClickEvent.X,
                        this.m_mouseRightClickEvent.Y)  //クリックした点
                       )
                    {
                        ret = true;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// 選択中の制御点の移動開始
        /// </summary>
        /// <param name="mouseEventargs"></param>
        private void MouseDown_Hotspot(CanvasMouseEventArgs mouseEventargs)
        {

            // The first vertex within the radius wins, and n keeps its index after the break, so
            // the code after the loop can snap the cursor to that vertex and build its candidate
            // list.
            bool flagMove = false;
            // HotspotPixelSize is in screen pixels; DistanceToReal turns it into drawing units and
            // halving gives the hit radius around a vertex, the same tolerance
            // RemoveOrInsertHotspot uses.
            float thresholdZsa = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize) / 2.0f; // 制御点判定の閾値

            int n = 0;
            for (; n < this.polyline.Hotspots.Count; n++)
            {
                if (this.polyline.Hotspots[n].Distance( mouseEventargs.X, mouseEventargs.Y) <= thresholdZsa) //ハンドルにマウスカーソルがある
                {
                    // A vertex pressed without being Shift-selected first is added, so it moves
                    // together with any vertices already in the set; an index already present is
                    // not added again, since the callback would then offset that vertex twice.
                    if (!this.selectedIndexes.Contains(n))
                    {
                        this.selectedIndexes.Add(n);
                    }



                    flagMove = true;

                    break;
                }
            }

            if (flagMove)
            {
                // pointDown is the press position, not the vertex position, so the later offset
                // (acquired minus pointDown) is measured from where the mouse went down: a press
                // at (10.3, 9.8) and an acquired (15, 10) move every selected vertex by (4.7,
                // 0.2).
                this.editMode = editModeEnum.HotspotNear;

                this.pointDown = new IxtadorPoint(mouseEventargs.X, mouseEventargs.Y);
                this.pointMove = new IxtadorPoint(mouseEventargs.X, mouseEventargs.Y);


                // Snaps the cursor onto the pressed vertex before the point-getting action starts.
                this.IActionReceiver.SetCursorPosition(this.polyline.Hotspots[n].X, this.polyline.Hotspots[n].Y);

                #region 制御点移動アクションの準備

                // The completion handler is attached before the action is pushed, and Initialize
                // runs last with the candidate list built around the pressed vertex only, even
                // when several vertices are selected.
                this.hotspotMoveAction = this.IActionReceiver.CreatePointGettingAction();
                this.hotspotMoveAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.HotspotPointGettingActionFinished);
                this.IActionReceiver.PushAction(this.hotspotMoveAction);
                List<IxtadorPoint> al = this.CreateCandidatePoints(n);
                this.hotspotMoveAction.Initialize(
                                      this.IActionReceiver,
                                       al);
                #endregion
            }
            else
            {
                // A plain press in Selecting that misses every vertex leaves multi-select for
                // idle; selectedIndexes is not cleared here.
                this.editMode = editModeEnum.NotEditing;
            }
        }

        /// <summary>
        /// 候補線分を作るのだ。
        /// </summary>
        /// <param name="targetHotspotIndex"></param>
        /// <returns></returns>
        private List<IxtadorPoint> CreateCandidatePoints(int targetHotspotIndex)
        {

            // Returns clones of the target vertex and its neighbours in path order: previous,
            // self, next, leaving out a neighbour that does not exist.
            List<IxtadorPoint> hotspots = this.polyline.Hotspots;
            List<IxtadorPoint> al = new List<IxtadorPoint>();

            // Closed: both neighbours always exist and wrap at the ends. With 4 vertices, index 0
            // gives [3, 0, 1] and index 3 gives [2, 3, 0], because (3 + 1) % 4 is 0.
            if (this.polyline.Closed)
            {
                // 閉じている                
                if (targetHotspotIndex == 0)
                {
                    // 始点時
                    al.Add(hotspots[hotspots.Count - 1].Clone()); // 一つ前
                }
                else
                {
                    // For any index of 1 or more, index - 1 is already in range, so the modulo
                    // leaves it unchanged.
                    al.Add(hotspots[(targetHotspotIndex - 1) % hotspots.Count].Clone()); // 一つ前
                }
                al.Add(hotspots[(targetHotspotIndex) % hotspots.Count].Clone()); // 自身 

                al.Add(hotspots[(targetHotspotIndex + 1) % hotspots.Count].Clone()); // 一つ後                 
            }
            else
            {
                // 閉じていない

                // 先頭でなければ追加する
                if (targetHotspotIndex != 0)
                {
                    // Open: an end vertex has only one neighbour. With 4 vertices index 0 gives
                    // [0, 1] and index 3 gives [2, 3]; a one-vertex polyline gives just [0].
                    al.Add(hotspots[(targetHotspotIndex - 1) % hotspots.Count].Clone()); // 一つ前
                }
                al.Add(hotspots[(targetHotspotIndex) % hotspots.Count].Clone()); // 自身 

                // 終点でなければ追加する
                if (targetHotspotIndex != hotspots.Count - 1)
                {
                    al.Add(hotspots[(targetHotspotIndex + 1) % hotspots.Count].Clone()); // 一つ後                 
                }
            }

            return al;
        }

        /// <summary>
        /// 複数選択中の制御点の選択切り替え
        /// </summary>
        /// <param name="mouseEventargs"></param>
        private void MouseDown_Selecting(CanvasMouseEventArgs mouseEventargs)
        {
            // Shift-click toggles the first vertex within the hotspot radius: an absent index is
            // added and a present one removed, and only one vertex changes per click even when
            // several overlap.
            bool flagHit = false;
            float thresholdZsa = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize) / 2.0f; // 制御点判定の閾値

            for (int n = 0; n < this.polyline.Hotspots.Count; n++)
            {
                if (this.polyline.Hotspots[n].Distance( mouseEventargs.X, mouseEventargs.Y) <= thresholdZsa)
                {
                    if (!this.selectedIndexes.Contains(n))
                    {
                        this.selectedIndexes.Add(n);
                        flagHit = true;
                        break;
                    }

                    this.selectedIndexes.RemoveAt(this.selectedIndexes.IndexOf(n));
                    flagHit = true;
                    break;
                }
            }

            if (!flagHit)
            {
                // A Shift-click on empty space leaves Selecting for idle but keeps the indexes
                // already collected.
                this.editMode = editModeEnum.NotEditing;
            }
        }

        /// <summary>
        /// 非編集中のマウスダウン
        /// </summary>
        /// <param name="mouseEventargs"></param>
        private void MouseDown_NotEditing(CanvasMouseEventArgs mouseEventargs)
        {

            // Vertex hits take priority over segment hits: the first vertex that OnHotspot accepts
            // starts a single-vertex drag; otherwise a press on the line starts moving the whole
            // shape.
            this.radiusIndex = -1;

            // ヒットしているかどうか            
            for (int n = 0; n < this.polyline.Hotspots.Count; n++)
            {
                if (this.OnHotspot(mouseEventargs.X, mouseEventargs.Y, this.polyline.Hotspots[n]))
                {
                    this.radiusIndex = n;
                    break;
                }
            }

            if (this.radiusIndex >= 0)
            {

                // Hotspot mode drags one vertex, and the change is committed only when the
                // point-getting action completes: HotspotPointGettingActionFinished writes the
                // acquired point into Hotspots[radiusIndex].
                this.editMode = editModeEnum.Hotspot;

                this.IActionReceiver.SetCursorPosition(this.polyline.Hotspots[this.radiusIndex].X, this.polyline.Hotspots[this.radiusIndex].Y);

                #region 制御点移動アクションの準備

                // Same order as MouseDown_Hotspot: create, subscribe, push, then Initialize with
                // the neighbour chain of the hit vertex.
                this.hotspotMoveAction = this.IActionReceiver.CreatePointGettingAction();

                this.hotspotMoveAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.HotspotPointGettingActionFinished);
                this.IActionReceiver.PushAction(this.hotspotMoveAction);
                List<IxtadorPoint> al = this.CreateCandidatePoints(this.radiusIndex);

                this.hotspotMoveAction.Initialize(
                                               this.IActionReceiver,
                                                al);
                #endregion

                return;
            }

            // 線上なら形状の移動
            if (this.OnShape(mouseEventargs.X, mouseEventargs.Y))
            {
                // Moving leaves the polyline untouched until MouseUp; meanwhile MouseMove updates
                // pointMove and Draw shows the shape shifted by pointMove minus pointDown.
                this.editMode = editModeEnum.Moving;
                this.pointDown = new IxtadorPoint(mouseEventargs.X, mouseEventargs.Y);
                this.pointMove = new IxtadorPoint(mouseEventargs.X, mouseEventargs.Y);
                return;
            }

            // The press missed both the vertices and the line, so the selection cursor comes back
            // and the state stays idle, which makes MouseDown report the event as not handled.
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.editMode = editModeEnum.NotEditing;
        }


        /// <summary>
        /// 返却された回答
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void HotspotPointGettingActionFinished(object sender, ActionResultEventArgs e)
        {

            // The finished point-getting action is taken off the stack first, whether it succeeded
            // or was cancelled.
            this.IActionReceiver.RemoveAction(this.hotspotMoveAction);

            // Snapshot taken before any change; it is the before-state of the undo command
            // recorded below.
            IxtadorShape bsShapeDria = this.polyline.Clone();

            // キャンセルでないなら
            if (!e.IsCanceled)
            {
                // On cancel nothing is changed and editMode keeps its value. In Hotspot mode the
                // dragged vertex is set to the acquired point as an absolute position.
                if (this.editMode == editModeEnum.Hotspot)
                {

                    // The token is issued, the vertex changed, the receiver notified and the
                    // command added, and then the token is returned, so the whole edit undoes as
                    // one step.
                    ActionToken action = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "ポリライン編集");

                    this.polyline.Hotspots[this.radiusIndex].Set(this.hotspotMoveAction.AcquiredPoint);

                    this.polyline.InvalidateShape();

                    this.IActionReceiver.ShapePropertyChanged(this.polyline);
                    ICommand command = this.CreateShapePropertyChangedCmd(bsShapeDria, this.polyline);
                    action.AddCommand(command);

                    this.IActionReceiver.UndoRedoStack.ReturnToken(action);

                    this.editMode = editModeEnum.Completed;
                }
                else if (this.editMode == editModeEnum.Selecting)
                {
                    // In Selecting only the shape is invalidated; no vertex moves and nothing goes
                    // on the undo stack.
                    this.polyline.InvalidateShape();
                }
                else if (this.editMode == editModeEnum.HotspotNear)
                {
                    ActionToken action = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "ポリライン編集");

                    // Every selected vertex moves by the same offset, acquired point minus press
                    // position: pointDown (5, 5) and acquired (7, 4) shift each by (2, -1). The
                    // set is then emptied so the next drag starts fresh.
                    foreach (int n in this.selectedIndexes)
                    {
                        this.polyline.Hotspots[n].Offset(this.hotspotMoveAction.AcquiredPoint.X - this.pointDown.X, this.hotspotMoveAction.AcquiredPoint.Y - this.pointDown.Y);
                    }

                    this.selectedIndexes.Clear();

                    this.editMode = editModeEnum.Completed;

                    this.polyline.InvalidateShape();

                    this.IActionReceiver.ShapePropertyChanged(this.polyline);

                    ICommand command = this.CreateShapePropertyChangedCmd(bsShapeDria, this.polyline);
                    action.AddCommand(command);

                    this.IActionReceiver.UndoRedoStack.ReturnToken(action);
                }

                // Shape layers are redrawn for every result that is not cancelled, the Selecting
                // case included.
                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers); // shapelayer
            }

        }

        /// <summary>
        /// 閉じるポップアップ終了時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlayMousPoppup(object sender, EventArgs e)
        {

            // まだなら処理する
            if (!this.polyline.Closed)
            {

                // 立ち上げ中のアクティブアクションをキャンセル
                if (this.editMode == editModeEnum.Hotspot)
                {
                    // Close command: it does nothing if the path is already closed. Only a
                    // single-vertex drag (Hotspot mode) is terminated before the flag changes.
                    this.hotspotMoveAction.Terminate();
                }

                // undoマネージャに履歴を登録       
                IxtadorShape bsShapeDria = this.polyline.Clone();

                // Setting Closed changes which segments exist, adding the one from the last vertex
                // back to the first; the clone above is the before-state the undo command
                // restores.
                ActionToken action = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "ポリライン編集");

                this.polyline.Closed = true;

                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers); // shapelayer

                this.polyline.InvalidateShape();

                // コマンド追加
                this.IActionReceiver.ShapePropertyChanged(this.polyline);

                ICommand command = this.CreateShapePropertyChangedCmd(bsShapeDria, this.polyline);
                action.AddCommand(command);

                this.IActionReceiver.UndoRedoStack.ReturnToken(action);
            }
        }

        /// <summary>
        /// 開くポップアップ終了時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void PlundoMousPoppup(object sender, EventArgs e)
        {

            // まだなら処理する
            if (this.polyline.Closed)
            {

                // 立ち上げ中のアクティブアクションをキャンセル
                if (this.editMode == editModeEnum.Hotspot)
                {
                    // Mirror of PlayMousPoppup: it runs only while the path is closed, first ends
                    // a single-vertex drag, then clears Closed in one undoable step.
                    this.hotspotMoveAction.Terminate();
                }

                // undoマネージャに履歴を登録       
                IxtadorShape bsShapeDria = this.polyline.Clone();

                ActionToken action = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "ポリライン編集");

                this.polyline.Closed = false;

                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers); // shapelayer

                this.polyline.InvalidateShape();

                // コマンド追加
                this.IActionReceiver.ShapePropertyChanged(this.polyline);

                ICommand command = this.CreateShapePropertyChangedCmd(bsShapeDria, this.polyline);
                action.AddCommand(command);

                this.IActionReceiver.UndoRedoStack.ReturnToken(action);
            }
        }

        /// <summary>
        /// 削除ポップアップ終了時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void DeleteRightClickPopup(object sender, EventArgs e)
        {
            // Uses the stored right-click, not this menu event, so the position tested is where
            // the menu was opened.
            this.RemoveOrInsertHotspot(this.m_mouseRightClickEvent);
        }


        /// <summary>
        /// 追加ポップアップ終了時処理
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void AddMousePoppup(object sender, EventArgs e)
        {
            // Same call as DeleteRightClickPopup: RemoveOrInsertHotspot itself decides between
            // deleting and inserting from the stored position.
            this.RemoveOrInsertHotspot(this.m_mouseRightClickEvent);
        }

        /// <summary>
        /// 制御点上なら削除し、線分上なら点を挿入する
        /// </summary>
        /// <param name="mouseEventargs"></param>
        private void RemoveOrInsertHotspot(CanvasMouseEventArgs mouseEventargs)
        {
            // This threshold serves only the segment test; the vertex test below uses OnHotspot.
            float threshold = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize) / 2.0f; // 制御点判定の閾値
            this.radiusIndex = -1;

            bool flagIndex = false;
            bool flagPlPoints = false;

            // The before-state for the undo command is cloned ahead of any change.
            IxtadorShape bsShapeDria = this.polyline.Clone();

            // Deletion runs only when more than two vertices exist, so a polyline never drops
            // below two; with two or fewer, a click on a vertex falls through to the segment test.
            if (this.polyline.Hotspots.Count > 2)
            {
                for (int n = 0; n < this.polyline.Hotspots.Count; n++)
                {
                    if (this.OnHotspot(
                         mouseEventargs.X,
                         mouseEventargs.Y,
                        this.polyline.Hotspots[n]))
                    {
                        this.radiusIndex = n;
                        break;
                    }
                }

                if (this.radiusIndex >= 0)
                {
                    // Removes the first vertex found; later indexes shift down by one.
                    this.polyline.Hotspots.RemoveAt(this.radiusIndex);
                    flagIndex = true;
                }

            }

            // Insertion projects the click onto each segment in turn and inserts at the first
            // whose foot point lies strictly between the ends and within threshold.
            if (flagIndex == false)
            {
                // ラインに入ってるか 線分
                for (int n = 0; n < this.polyline.Hotspots.Count - 1; n++)
                {
                    float dx = this.polyline.Hotspots[n + 1].X - this.polyline.Hotspots[n].X;
                    float dy = this.polyline.Hotspots[n + 1].Y - this.polyline.Hotspots[n].Y;
                    float vx = mouseEventargs.X - this.polyline.Hotspots[n].X;
                    float vy = mouseEventargs.Y - this.polyline.Hotspots[n].Y;
                    // 内積
                    float c = dx * vx + dy * vy;
                    // c is the dot product of the segment vector with the click vector. Requiring
                    // c > 0 and d > c keeps the parameter s = c / d strictly inside (0, 1), so
                    // clicks past either end are never inserted.
                    if (c > 0)
                    {
                        float d = dx * dx + dy * dy;
                        if (d > c)
                        {

                            // Worked case: segment (0, 0)-(10, 0) and click (4, 0.2) give c = 40,
                            // d = 100, s = 0.4, foot (4, 0) and distance 0.2; if that is below
                            // threshold the foot point becomes a new vertex.
                            float s = c / d;

                            IxtadorPoint checkPoint = new IxtadorPoint(
                             (s * dx) + this.polyline.Hotspots[n].X,
                             (s * dy) + this.polyline.Hotspots[n].Y);

                            float distance = checkPoint.Distance(
                                 mouseEventargs.X,
                                 mouseEventargs.Y);

                            if (distance < threshold)
                            {
                                // Inserting at n + 1 places the new vertex between the two ends of
                                // the segment; the loop then stops, so one click adds at most one
                                // vertex.
                                this.polyline.Hotspots.Insert(n + 1, checkPoint);
                                flagPlPoints = true;
                                break;
                            }

                        }
                    }
                }



                // 閉じているなら最終セグメント
                if (this.polyline.Closed)
                {
                    // The closing segment, from the last vertex back to the first, is tested only
                    // if no ordinary segment matched.
                    if (flagPlPoints == false)
                    {

                        // Same projection with the last vertex as the start: last (0, 10), first
                        // (0, 0) and click (0.1, 4) give dx = 0, dy = -10, c = 60, d = 100, s =
                        // 0.6 and foot (0, 4).
                        float dx = this.polyline.Hotspots[0].X - this.polyline.Hotspots[this.polyline.Hotspots.Count - 1].X;
                        float dy = this.polyline.Hotspots[0].Y - this.polyline.Hotspots[this.polyline.Hotspots.Count - 1].Y;
                        float vx = mouseEventargs.X - this.polyline.Hotspots[this.polyline.Hotspots.Count - 1].X;
                        float vy = mouseEventargs.Y - this.polyline.Hotspots[this.polyline.Hotspots.Count - 1].Y;
                        // 内積
                        float c = dx * vx + dy * vy;
                        if (c > 0)
                        {
                            float d = dx * dx + dy * dy;
                            if (d > c)
                            {

                                float s = c / d;

                                IxtadorPoint checkPoint = new IxtadorPoint(
                                 (s * dx) + this.polyline.Hotspots[this.polyline.Hotspots.Count - 1].X,
                                 (s * dy) + this.polyline.Hotspots[this.polyline.Hotspots.Count - 1].Y);

                                float distance = checkPoint.Distance(
                                     mouseEventargs.X,
                                     mouseEventargs.Y);

                                if (distance < threshold)
                                {
                                    // Appending at the end puts the new vertex between the last
                                    // and the first, which is where the closing segment runs.
                                    this.polyline.Hotspots.Add(checkPoint);
                                    flagPlPoints = true;

                                }

                            }
                        }

                    }


                }


            }

            // 点削除
            if (flagIndex)
            {

                // A closed polyline that a deletion leaves with two vertices is reopened; since
                // deletion needs more than two, it cannot drop below two.
                if (this.polyline.Closed)
                {
                    // 2点以下では閉じられない
                    if (this.polyline.Hotspots.Count <= 2)
                    {
                        this.polyline.Closed = false;
                    }
                }

            }

            if (flagIndex || flagPlPoints)
            {
                // The changes are already made; the token wraps the notification and the command
                // built from the earlier clone, so undo restores the vertices from before the
                // click.
                ActionToken action = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "ポリライン編集");

                // Marks the mouse event handled; on the menu paths this is the stored right-click.
                mouseEventargs.Handled = true;

                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers); // shapelayer

                this.PerformActionCompleted(new ActionResultEventArgs(false, true));

                this.IActionReceiver.ShapePropertyChanged(this.polyline);

                ICommand command = this.CreateShapePropertyChangedCmd(bsShapeDria, this.polyline);
                action.AddCommand(command);

                this.IActionReceiver.UndoRedoStack.ReturnToken(action);

            }

        }

        /// <summary>
        /// 選択中の制御点の移動
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="undoCommands"></param>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            // Moves the vertices listed in the base class's SelectedHotspots, not this class's
            // selectedIndexes, and adds one command to the caller's list instead of issuing its
            // own token; nothing happens when the shape is not editable.
            if (this.IsShapeEditable(this.polyline))
            {
                IxtadorShape polylineDria = this.polyline.Clone();
                for (int n = 0; n < this.SelectedHotspots.Count; n++)
                {
                    this.polyline.Hotspots[this.SelectedHotspots[n].Index].Offset(dx, dy);
                }
                ICommand command = this.CreateShapePropertyChangedCmd(polylineDria, this.polyline);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// 選択中の制御点の移動
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public override void MoveSelectedHotspots(float dx, float dy)
        {
            // Same offset on the same base-class selection, without building an undo command.
            if (this.IsShapeEditable(this.polyline))
            {
                for (int n = 0; n < this.SelectedHotspots.Count; n++)
                {
                    this.polyline.Hotspots[this.SelectedHotspots[n].Index].Offset(dx, dy);
                }
            }
        }

        /// <summary>
        /// 指定座標にある制御点の選択を切り替える
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            // Unlike MouseDown_Selecting, this toggles every vertex under the point, so
            // overlapping vertices all flip; the result tells whether any was hit.
            bool hit = false;
            if (this.IsShapeEditable(this.polyline))
            {
                for (int n = 0; n < this.polyline.Hotspots.Count; n++)
                {
                    if (this.OnHotspot(x, y, this.polyline.Hotspots[n]))
                    {
                        hit = true;
                        this.ToggleHotspot(n);
                    }
                }
            }
            return hit;
        }

        /// <summary>
        /// 指定座標にある制御点を選択に加える
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        /// <returns></returns>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(nameof(mouseEventArgs));
            }

            // Adds every vertex under the press to the base selection through AddHotspot; the
            // result tells whether any was hit.
            bool hit = false;
            if (this.IsShapeEditable(this.polyline))
            {
                for (int n = 0; n < this.polyline.Hotspots.Count; n++)
                {
                    if (this.OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, this.polyline.Hotspots[n]))
                    {
                        hit = true;
                        this.AddHotspot(n);
                    }
                }
            }
            return hit;
        }


        /// <summary>
        /// 複数編集中の描画
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {

            // Vertex markers are drawn at their current spots, then the outline is drawn from
            // copies with only the selected ones shifted by (dx, dy), so the polyline itself is
            // not changed.
            int pickupPointColor = this.IActionReceiver.Environment.EditableHotspotColor;

            float pickupPointSize = this.IActionReceiver.DistanceToReal(
                                                                            this.IActionReceiver.Environment.HotspotPixelSize
                                                                           );

            IxtadorPoint[] hotspots = new IxtadorPoint[this.polyline.Hotspots.Count];
            // すべてを描画する
            for (int n = 0; n < this.polyline.Hotspots.Count; n++)
            {
                hotspots[n] = new IxtadorPoint(this.polyline.Hotspots[n].X, this.polyline.Hotspots[n].Y);
                graphics.DrawHotspot(hotspots[n].X, hotspots[n].Y, pickupPointSize, pickupPointColor);
            }

            // With nothing selected the outline is drawn without any shift.
            if (this.SelectedHotspots.Count == 0)
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(hotspots, this.polyline.Closed);

                return;
            }


            for (int n = 0; n < this.SelectedHotspots.Count; n++)
            {
                // bmp and dot refer to the same copied point, so between them they shift it by
                // both dx and dy.
                IxtadorPoint bmp = hotspots[this.SelectedHotspots[n].Index];
                bmp.X = bmp.X + dx;
                IxtadorPoint dot = hotspots[this.SelectedHotspots[n].Index];
                dot.Y = dot.Y + dy;
            }

            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
            graphics.DrawPolyline(hotspots, this.polyline.Closed);

        }

        /// <summary>
        /// 選択中の制御点のみ描画
        /// </summary>
        /// <param name="graphics"></param>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {

            // Draws only the base-selected vertices, at their current positions, in the
            // selected-vertex color.
            int selectedPointColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float pickupPointSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            // 選択した点のみ
            for (int n = 0; n < this.SelectedHotspots.Count; n++)
            {
                graphics.DrawHotspot(this.polyline.Hotspots[this.SelectedHotspots[n].Index].X, this.polyline.Hotspots[this.SelectedHotspots[n].Index].Y, pickupPointSize, selectedPointColor);
            }
        }


        /// <summary>
        /// 指定座標が線分上にあるか
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public override bool OnShape(float x, float y)
        {
            // A negative result from ShortestDistanceFromPoint counts as a miss. The tolerance is
            // half of SelectionPixelDistance in drawing units, a different setting from the vertex
            // radius.
            bool flag = false;
            float result = this.polyline.ShortestDistanceFromPoint(new IxtadorPoint(x, y));
            if (result >= 0)
            {
                if (result <= (this.IActionReceiver.DistanceToReal(
                                                                       this.IActionReceiver.Environment.SelectionPixelDistance) / 2f))
                {
                    flag = true;
                }
            }
            return flag;
        }


        /// <summary>
        /// 指定座標が制御点上にあるか
        /// </summary>
        /// <param name="x"></param>
        /// <param name="y"></param>
        /// <returns></returns>
        public override bool OnHotspots(float x, float y)
        {
            // Stops at the first vertex that OnHotspot accepts.
            for (int n = 0; n < this.polyline.Hotspots.Count; n++)
            {
                if (this.OnHotspot(
                    x,
                    y,
                   this.polyline.Hotspots[n]))
                {
                    return true;
                }
            }

            return false;
        }


        /// <summary>
        /// 形状の移動
        /// </summary>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        /// <param name="undoCommands"></param>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            // Clones, moves and adds one command to the caller's list; no undo token is issued
            // here.
            if (this.IsShapeEditable(this.polyline))
            {
                IxtadorShape editablePolylineDria = this.polyline.Clone();
                this.polyline.Move(dx, dy);
                ICommand command = this.CreateShapePropertyChangedCmd(editablePolylineDria, this.polyline);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// 移動中の形状の描画
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="dx"></param>
        /// <param name="dy"></param>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            // Draws copies offset by (dx, dy); the polyline itself does not move.
            if (this.IsShapeEditable(this.polyline))
            {
                IxtadorPoint[] hotspots = new IxtadorPoint[this.polyline.Hotspots.Count];
                for (int n = 0; n < hotspots.Length; n++)
                {
                    hotspots[n] = new IxtadorPoint(this.polyline.Hotspots[n].X + dx, this.polyline.Hotspots[n].Y + dy);
                }

                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(hotspots, this.polyline.Closed);
            }

        }

        /// <summary>
        /// 回転完了
        /// </summary>
        /// <param name="rotationAngle"></param>
        protected override void RotationCompleted(float rotationAngle)
        {

            // Commits the rotation as one undoable step about RotationRefPoint, the first vertex,
            // and leaves the action in Completed.
            this.editMode = editModeEnum.Completed;

            ActionToken action = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "ポリライン回転");

            // The clone is taken after the token is issued but before Rotate, so it holds the
            // unrotated vertices for undo.
            IxtadorShape bsShapeDria = this.polyline.Clone();

            this.polyline.Rotate(rotationAngle, this.RotationRefPoint);

            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers); // shapelayer

            this.polyline.InvalidateShape();

            this.IActionReceiver.ShapePropertyChanged(this.polyline);
            ICommand command = this.CreateShapePropertyChangedCmd(bsShapeDria, this.polyline);
            action.AddCommand(command);

            this.IActionReceiver.UndoRedoStack.ReturnToken(action);
        }


        /// <summary>
        ///  回転中の描画
        /// </summary>
        /// <param name="graphics"></param>
        /// <param name="rotationAngle"></param>
        /// <param name="rotationRefPoint"></param>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            // Rotates cloned vertices about the supplied point for the preview and leaves the
            // polyline as it is.
            int hotspotColor = this.IActionReceiver.Environment.EditingShapeColor;

            List<IxtadorPoint> hospots = IxtadorPoint.CloneList(this.polyline.Hotspots);
            for (int n = 0; n < hospots.Count; n++)
            {
                hospots[n].Rotate(rotationAngle, rotationRefPoint);
            }

            graphics.SetDrawingColor(hotspotColor);

            graphics.DrawPolyline(hospots.ToArray(), this.polyline.Closed);

        }


        /// <summary>
        /// 回転の処理
        /// </summary>
        /// <param name="rotationAngle"></param>
        /// <param name="rotationRefPoint"></param>
        /// <param name="undoCommands"></param>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            // Rotates about the caller's point, not the first vertex, and adds the command to the
            // caller's list instead of issuing a token.
            if (IsShapeEditable(this.polyline))
            {
                if (this.ShapeRotatable)
                {
                    IxtadorShape polylineDria = this.polyline.Clone();
                    this.polyline.Rotate(rotationAngle, rotationRefPoint);
                    ICommand command = this.CreateShapePropertyChangedCmd(polylineDria, this.polyline);
                    undoCommands.Add(command);
                }
            }
        }

        /// <summary>
        /// 描画
        /// </summary>
        /// <param name="graphics"></param>
        public override void Draw(IShapeDraw graphics)
        {

            // Colors and marker size are read once per draw; the size is the full hotspot size in
            // drawing units, while the hit tests use half of it.
            int pickupPointColor = this.IActionReceiver.Environment.EditableHotspotColor;
            int selectedPointColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float pickupPointSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);

            int n = 0;

            // Idle and completed states draw the real polyline with every vertex, then the
            // rotation grips and the boundary.
            if (this.editMode == editModeEnum.NotEditing || this.editMode == editModeEnum.Completed)
            {

                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(this.polyline);

                for (n = 0; n < this.polyline.Hotspots.Count; n++)
                {
                    graphics.DrawHotspot(this.polyline.Hotspots[n].X, this.polyline.Hotspots[n].Y, pickupPointSize, pickupPointColor);
                }

                // 削除用制御点
                DrawRotationSupportedHotspots(graphics, false);

                // セグメント上の点
                DrawEditingShapeBoundary(graphics, this.polyline);

                return;
            }
            else if (editMode == editModeEnum.Rotate)
            {
                // While rotating, this method draws only the grips.
                DrawRotationSupportedHotspots(graphics, true);
                return;
            }

            // The remaining states preview from copies, so the real vertices stay put until the
            // edit is committed.
            IxtadorPoint[] hospots = new IxtadorPoint[this.polyline.Hotspots.Count];
            for (n = 0; n < this.polyline.Hotspots.Count; n++)
            {
                hospots[n] = new IxtadorPoint(this.polyline.Hotspots[n].X, this.polyline.Hotspots[n].Y);
            }


            if (this.editMode == editModeEnum.Moving)
            {
                for (int i = 0; i < hospots.Length; ++i)
                {
                    // The whole shape is shifted by the mouse travel so far: down at (2, 2) and
                    // now at (5, 1) draws every vertex moved by (3, -1).
                    hospots[i].X = hospots[i].X + (this.pointMove.X - this.pointDown.X);
                    hospots[i].Y = hospots[i].Y + (this.pointMove.Y - this.pointDown.Y);

                }
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(hospots, this.polyline.Closed);
            }
            else if (this.editMode == editModeEnum.Hotspot)
            {
                // The dragged vertex is replaced by the live AcquiredPoint of the point-getting
                // action, while the markers, the highlighted one included, stay at the original
                // positions.
                hospots[radiusIndex] = this.hotspotMoveAction.AcquiredPoint;

                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(hospots, this.polyline.Closed);

                for (n = 0; n < this.polyline.Hotspots.Count; n++)
                {
                    graphics.DrawHotspot(this.polyline.Hotspots[n].X, this.polyline.Hotspots[n].Y, pickupPointSize, pickupPointColor);
                }
                graphics.DrawHotspot(this.polyline.Hotspots[radiusIndex].X, this.polyline.Hotspots[radiusIndex].Y, pickupPointSize, selectedPointColor);

            }
            else if (this.editMode == editModeEnum.HotspotNear)
            {

                for (int i = 0; i < this.selectedIndexes.Count; ++i)
                {
                    // Only the selected indexes follow the mouse offset; their markers are drawn
                    // highlighted at the original spots.
                    hospots[this.selectedIndexes[i]].X = hospots[this.selectedIndexes[i]].X + (this.pointMove.X - this.pointDown.X);
                    hospots[this.selectedIndexes[i]].Y = hospots[this.selectedIndexes[i]].Y + (this.pointMove.Y - this.pointDown.Y);

                }

                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(hospots, this.polyline.Closed);

                for (n = 0; n < this.polyline.Hotspots.Count; n++)
                {
                    graphics.DrawHotspot(this.polyline.Hotspots[n].X, this.polyline.Hotspots[n].Y, pickupPointSize, pickupPointColor);
                }
                for (int i = 0; i < this.selectedIndexes.Count; ++i)
                {
                    graphics.DrawHotspot(this.polyline.Hotspots[this.selectedIndexes[i]].X, this.polyline.Hotspots[this.selectedIndexes[i]].Y, pickupPointSize, selectedPointColor);
                }

            }
            else if (this.editMode == editModeEnum.Selecting)
            {
                // Selecting shows the unchanged outline with the chosen vertices highlighted.
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                graphics.DrawPolyline(hospots, this.polyline.Closed);

                for (n = 0; n < this.polyline.Hotspots.Count; n++)
                {
                    graphics.DrawHotspot(this.polyline.Hotspots[n].X, this.polyline.Hotspots[n].Y, pickupPointSize, pickupPointColor);
                }

                for (int i = 0; i < this.selectedIndexes.Count; ++i)
                {
                    graphics.DrawHotspot(this.polyline.Hotspots[this.selectedIndexes[i]].X, this.polyline.Hotspots[this.selectedIndexes[i]].Y, pickupPointSize, selectedPointColor);
                }
            }
        }


        /// <summary>
        /// コンテキストメニュー
        /// </summary>
        /// <param name="menus"></param>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            base.AppendToContextMenu(menus);

            if (menus == null)
            {
                throw new ArgumentNullException(nameof(menus));
            }

            // Polyline entries appear only for an editable shape outside rotation, with editing
            // allowed and more than two vertices.
            if (this.IsShapeEditable(this.polyline) && this.editMode != editModeEnum.Rotate)
            {
                if (this.IActionReceiver.Environment.AllowEditing)  //スナップ可
                {

                    if (this.polyline.Hotspots.Count > 2)
                    {

                        // Delete is offered over a vertex, otherwise Add over a segment; at most
                        // one of the two appears.
                        if (IsPiPoint()) // 制御点の真上
                        {
                            // Each item is created once and reused on later menus.
                            if (null == this.deleteItem)
                            {
                                this.deleteItem =
                                    new ContextMenuItemInfo(
                                     "点の削除",
                                     "ポリラインの点を削除します",
                                        this.DeleteRightClickPopup);

                                // アイコンを付ける。
                                this.deleteItem.Image = Properties.Resources.RemoveVertex;
                            }

                            menus.Add(this.deleteItem);
                        }
                        else if (IsPlPoints()) // ラインの真上
                        {
                            if (null == this.addItem)
                            {
                                this.addItem =
                                    new ContextMenuItemInfo(
                                     "点の追加",
                                     "ポリラインに点を追加します",
                                        this.AddMousePoppup);

                                // アイコンを付ける。
                                this.addItem.Image = Properties.Resources.AddVertex;
                            }

                            menus.Add(this.addItem);
                        }

                        // Exactly one of Open and Close is added, chosen by Closed.
                        if (this.polyline.Closed)
                        {
                            if (null == this.piundoItem)
                            {

                                this.piundoItem =
                                    new ContextMenuItemInfo(
                                     "ポリラインを開く",
                                     "閉じたポリラインを開きます",
                                        this.PlundoMousPoppup);

                                // アイコンを付ける。
                                this.piundoItem.Image = Properties.Resources.OpenPolyline;
                            }

                            menus.Add(this.piundoItem);
                            return;
                        }

                        if (null == this.plundoItem)
                        {
                            this.plundoItem =
                                new ContextMenuItemInfo(
                                 "ポリラインを閉じる",
                                 "開いたポリラインを閉じます",
                                    this.PlayMousPoppup);

                            // アイコンを付ける。
                            this.plundoItem.Image = Properties.Resources.ClosePolyline;
                        }
                        menus.Add(this.plundoItem);

                    }

                }
            }
        }

        #region
        /// <summary>
        /// キーダウン
        /// </summary>
        /// <param name="keyEventArgs"></param>
        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {

            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(nameof(keyEventArgs));
            }

            // Escape cancels any non-idle state, Completed included; in the idle state it is left
            // unhandled. Every other key goes to Nudge.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                // ESCキー
                if (this.editMode != editModeEnum.NotEditing)
                {
                    if (this.editMode == editModeEnum.HotspotNear)
                    {
                        // Only a multi-vertex drag empties the selection; in Selecting the
                        // collected indexes survive Escape.
                        this.selectedIndexes.Clear();
                    }

                    // 制御点移動アクションを終了        
                    if (this.editMode == editModeEnum.Hotspot || this.editMode == editModeEnum.HotspotNear)
                    {
                        // Ends the running point-getting action for either kind of vertex drag.
                        this.hotspotMoveAction.Terminate();
                    }


                    this.PerformActionCompleted(new ActionResultEventArgs(true, true));  //制御点移動中のアクションを元に戻す

                    this.editMode = editModeEnum.NotEditing;
                    // Cleared together with the reset of editMode; the drag states and its own
                    // completion callback are the only places that use this action.
                    this.hotspotMoveAction = null;

                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);

                    keyEventArgs.Handled = true;

                    return;
                }
            }
            else
            {
                this.Nudge(keyEventArgs, this.polyline);
            }

        }

        /// <summary>
        /// キーアップ
        /// </summary>
        /// <param name="keyEventArgs"></param>
        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// マウスダウン
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {

            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(nameof(mouseEventArgs));
            }

            //---左クリック---
            if (mouseEventArgs.Button == MouseButtons.Left)
            {
                // 編集可能か?
                if (this.IsShapeEditable(this.polyline))
                {

                    // ダブルクリックか
                    if (mouseEventArgs.Clicks == 2)
                    {

                        // A double-click ends any edit state and tries to delete or insert a
                        // vertex at the click.
                        this.editMode = editModeEnum.Completed;
                        this.RemoveOrInsertHotspot(mouseEventArgs);

                    }
                    // 回転グリップ上か
                    else if (this.CanRotate(mouseEventArgs))
                    {
                        // Enters Rotate; RotationCompleted later commits the rotation and moves to
                        // Completed.
                        this.editMode = editModeEnum.Rotate;

                        mouseEventArgs.Handled = true;

                    }
                    else
                    {
                        // Shift alone switches to Selecting whatever the current state;
                        // ModifierKeys is compared for equality, so Shift with Ctrl does not
                        // count.
                        this.radiusIndex = -1;

                        if (Control.ModifierKeys == Keys.Shift)
                        {
                            this.editMode = editModeEnum.Selecting;
                        }

                        // An idle press goes to the vertex and segment hit test; in Selecting,
                        // Shift toggles a vertex and a plain press starts dragging the selection.
                        // In Hotspot, HotspotNear, Moving or Completed a plain press changes
                        // nothing here.
                        if (this.editMode == editModeEnum.NotEditing)
                        {
                            this.MouseDown_NotEditing(mouseEventArgs);
                            mouseEventArgs.Handled = (this.editMode != editModeEnum.NotEditing);
                        }
                        else if (this.editMode == editModeEnum.Selecting)
                        {
                            if (Control.ModifierKeys == Keys.Shift)
                            {
                                this.MouseDown_Selecting(mouseEventArgs);
                                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
                            }
                            else
                            {
                                this.MouseDown_Hotspot(mouseEventArgs);
                            }
                            mouseEventArgs.Handled = (this.editMode != editModeEnum.NotEditing);
                        }
                    }

                    // Applies the same rule once more for every left-press path on an editable
                    // shape, so any non-idle state claims the event.
                    mouseEventArgs.Handled = (this.editMode != editModeEnum.NotEditing);
                }
            }
            //---左クリック終わり---
            else if (this.editMode == editModeEnum.Completed)
            {
                // A non-left press turns Completed back into idle and is consumed.
                this.editMode = editModeEnum.NotEditing;
                mouseEventArgs.Handled = true;
            }

            // ---右クリック---
            if (mouseEventArgs.Button == MouseButtons.Right)
            {
                // Kept for AppendToContextMenu and the menu handlers, which read the position
                // after the menu opens; it stays until the next right press.
                this.m_mouseRightClickEvent = mouseEventArgs;
            }

            // The base class sees every press, after this class has updated its state.
            base.MouseDown(mouseEventArgs);

        }


        /// <summary>
        /// マウスムーブ
        /// </summary>
        /// <param name="mouseEventArgs"></param>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(nameof(mouseEventArgs));
            }


            #region 状態に応じたマウスカーソルにする
            // Only the two offset-based states track the mouse; a Hotspot drag follows the
            // point-getting action instead.
            if (this.editMode == editModeEnum.Moving)
            {
                this.pointMove.Set(mouseEventArgs.X, mouseEventArgs.Y);
            }
            else if (this.editMode == editModeEnum.HotspotNear)
            {
                this.pointMove.Set(mouseEventArgs.X, mouseEventArgs.Y);
            }

            // Move cursor when idle over a segment but not a vertex with editing allowed, or
            // during a shape move; otherwise the selection cursor.
            if ((this.IActionReceiver.Environment.AllowEditing && (this.editMode == editModeEnum.NotEditing) &&
                (this.OnShape(mouseEventArgs.X, mouseEventArgs.Y) && !this.OnHotspots(mouseEventArgs.X, mouseEventArgs.Y))) || (this.editMode == editModeEnum.Moving))
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            // Every move is consumed and repaints the action layers, so the preview follows the
            // mouse.
            mouseEventArgs.Handled = true;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
            #endregion

        }


        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(nameof(mouseEventArgs));
            }


            #region 形状移動の確定

            // Commits a shape move from the release position, not pointMove: press at (10, 10) and
            // release at (13, 8) move the polyline by (3, -2). Vertex drags are committed by the
            // point-getting callback instead.
            if (this.editMode == editModeEnum.Moving)
            {
                this.editMode = editModeEnum.NotEditing;

                IxtadorShape bsShapeDria = this.polyline.Clone();

                Ixtador.Framework.UndoRedo.ActionToken action = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, "ポリライン移動");

                this.polyline.Move(mouseEventArgs.X - this.pointDown.X, mouseEventArgs.Y - this.pointDown.Y);

                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers); // shapelayer

                this.polyline.InvalidateShape();

                this.IActionReceiver.ShapePropertyChanged(this.polyline);
                ICommand command = this.CreateShapePropertyChangedCmd(bsShapeDria, this.polyline);

                action.AddCommand(command);
                this.IActionReceiver.UndoRedoStack.ReturnToken(action);


            }
            #endregion
        }


        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }


        /// <summary>
        /// 終了処置(立ち上げ中のアクティブアクションをキャンセル)
        /// </summary>
        public override void Terminate()
        {
            // Same cleanup as Escape, but it reports completion with ActionResultEventArgs(true,
            // false) and leaves hotspotMoveAction and selectedIndexes as they are.
            if (this.editMode == editModeEnum.Hotspot || this.editMode == editModeEnum.HotspotNear)
            {
                this.hotspotMoveAction.Terminate();
            }

            this.editMode = editModeEnum.NotEditing;
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.PerformActionCompleted(new ActionResultEventArgs(true, false));
        }
        #endregion

    }
}
