/*
 * Three canvas operations share the CC shape: Attach starts the operation, the mouse and key
 * handlers and Draw feed it, Cancel ends it, and the Completed event reports the end.
 * CenterOperation does all its work inside Attach: it copies the shapes ZCD.A returns, offsets
 * them by the negated centre of their bounding box, either as one group or one by one, and
 * completes at once. MoveOperation copies the same shapes, gets previews from EAC.A that follow
 * the mouse, and on release applies the total offset to the real shapes. PanOperation changes the
 * canvas view offsets from the press point and restores the saved offsets on Cancel. Every method
 * except the constructors catches an exception, passes it and its locals to QJ, and rethrows it
 * with throw; so the original stack trace is kept.
 */
namespace A {
    /// <summary>
    /// Its Completed event is raised synchronously inside Attach, so a listener has to subscribe
    /// before Attach is called or it misses the end.
    /// </summary>
    internal class CenterOperation : CC {
        /// <summary>
        /// Filled only when Attach finds at least one shape; on the empty path it is never
        /// assigned.
        /// </summary>
        private System.Collections.Generic.List<WelveVex.Extension.Shapes.ShapeBase> shapes;
        /// <summary>
        /// A value of 0 selects per-item centring; any other value asks for group centring, which
        /// then also depends on the count check in CenterShapes.
        /// </summary>
        private readonly AC centerMode;
        public CenterOperation(AC mode) {
            this.centerMode = mode;
        }
        /// <summary>
        /// Each item is offset by the negated A and B of a computed centre, so that centre lands on
        /// zero in those two members. In group mode one box covers all the items and one offset is
        /// used for every item. In per-item mode each item uses its own box. If the mode is
        /// non-zero but the count check fails, neither branch runs and nothing changes.
        /// </summary>
        private void CenterShapes(System.Collections.Generic.List<WelveVex.Extension.Shapes.ShapeBase> items) {
            WelveVex.Extension.Shapes.BoundingBox box = default(WelveVex.Extension.Shapes.BoundingBox);
            WelveVex.ScanDevice.Base.Point3D center = default(WelveVex.ScanDevice.Base.Point3D);
            int i = default(int);
            WelveVex.Extension.Shapes.BoundingBox itemBox = default(WelveVex.Extension.Shapes.BoundingBox);
            int j = default(int);
            WelveVex.ScanDevice.Base.Point3D itemCenter = default(WelveVex.ScanDevice.Base.Point3D);
            try {
                // The group branch runs only when the mode is not per-item and the count check
                // passes. The per-item branch is the else of that check, so the two never both run
                // in one call.
                if (((int)this.centerMode != 0) && (items.Count > RI.A(15648))) {
                    box = new WelveVex.Extension.Shapes.BoundingBox();
                    // When ShapeUtil.A returns false, no item is touched and the method falls
                    // through to its end without moving anything.
                    if (WelveVex.Extension.Util.ShapeUtil.A(items, box)) {
                        center = RYB.A(box);
                        for (i = RI.A(15652); (i < items.Count); i = (i + RI.A(15660))) {
                            // Example: if the group centre has A = 10 and B = -4, every item gets
                            // -10 and 4, so the group keeps its layout and only its shared centre
                            // moves.
                            items[i].A((-center.A), -center.B, RI.eiu(15656));
                        }
                        return;
                    }
                }
                else if (((int)this.centerMode == 0)) {
                    // One BoundingBox instance is created and handed to WTB.A for each item in
                    // turn.
                    itemBox = new WelveVex.Extension.Shapes.BoundingBox();
                    for (j = RI.A(15664); (j < items.Count); j = (j + RI.A(15672))) {
                        // An item for which WTB.A returns false keeps its place, and the loop goes
                        // on to the next item.
                        if (WTB.A(items[j], itemBox)) {
                            itemCenter = RYB.A(itemBox);
                            // Example: an item centred at A = 3, B = 7 gets -3 and -7 and ends up
                            // centred on zero, independent of the other items.
                            items[j].A((-itemCenter.A), -itemCenter.B, RI.eiu(15668));
                        }
                    }
                }
            }
            catch (System.Exception emt) {
                // The locals are passed in their state at the moment of failure, so values not yet
                // reached still hold their defaults.
                QJ.G(emt, this, items, box, center, i, itemBox, j, itemCenter);
                throw;
            }
        }
        public event System.EventHandler<System.EventArgs> Completed;
        /// <summary>
        /// This operation draws nothing, because the shapes are already moved by the time Attach
        /// returns.
        /// </summary>
        public void Draw(WelveVex.Extension.Controls.Canvas.ICanvasDraw drawer) {
            try {
            }
            catch (System.Exception ex) {
                QJ.D(ex, this, drawer);
                throw;
            }
        }
        public void Attach(WelveVex.Extension.Controls.CanvasControl canvas) {
            System.Collections.ObjectModel.ReadOnlyCollection<WelveVex.Extension.Shapes.ShapeBase> selected = default(System.Collections.ObjectModel.ReadOnlyCollection<WelveVex.Extension.Shapes.ShapeBase>);
            int i = default(int);
            try {
                // With no shapes, the canvas is left as it is and Completed is raised at once, so
                // the caller still gets its end signal.
                if ((ZCD.A(canvas).Count == 0)) {
                    // Copying the delegate to a local first means a listener that unsubscribes
                    // between the null check and the call cannot cause a null call.
                    System.EventHandler<System.EventArgs> handler = this.Completed;
                    if ((handler != null)) {
                        handler(this, System.EventArgs.Empty);
                    }
                    return;
                }
                // A fresh list on each Attach keeps the collection from ZCD.A out of CenterShapes,
                // which works on this copy.
                this.shapes = new System.Collections.Generic.List<WelveVex.Extension.Shapes.ShapeBase>();
                selected = ZCD.A(canvas);
                for (i = RI.A(15676); (i < selected.Count); i = (i + RI.A(15680))) {
                    this.shapes.Add(selected[i]);
                }
                // The centring runs before the canvas calls that follow it, so those calls see the
                // shapes already moved.
                this.CenterShapes(this.shapes);
                canvas.A = KB.A((LB)RI.A(15684));
                canvas.B((RB)RI.A(15688));
                System.EventHandler<System.EventArgs> done = this.Completed;
                if ((done != null)) {
                    done(this, System.EventArgs.Empty);
                }
            }
            catch (System.Exception ex) {
                QJ.E(ex, this, canvas, selected, i);
                throw;
            }
        }
        /// <summary>
        /// The mouse and key handlers are empty: the operation has finished within Attach, and no
        /// further input changes anything.
        /// </summary>
        public void MouseDown(OB e) {
            try {
            }
            catch (System.Exception ex) {
                QJ.D(ex, this, e);
                throw;
            }
        }
        public void MouseMove(OB e) {
            try {
            }
            catch (System.Exception ex) {
                QJ.D(ex, this, e);
                throw;
            }
        }
        public void MouseUp(OB e) {
            try {
            }
            catch (System.Exception ex) {
                QJ.D(ex, this, e);
                throw;
            }
        }
        public void KeyDown(System.Windows.Forms.KeyEventArgs e) {
            try {
            }
            catch (System.Exception ex) {
                QJ.D(ex, this, e);
                throw;
            }
        }
        /// <summary>
        /// There is nothing to undo here, since the centring was applied and Completed raised in
        /// Attach.
        /// </summary>
        public void Cancel() {
            try {
            }
            catch (System.Exception ex) {
                QJ.A(ex, this);
                throw;
            }
        }
    }
    /// <summary>
    /// The real shapes receive only one offset, on release. Until then only the preview copies
    /// move, which is why Cancel has nothing to revert on them.
    /// </summary>
    internal class MoveOperation : CC {
        private WelveVex.Extension.Controls.CanvasControl canvas;
        private MoveOperation.MoveState state;
        /// <summary>
        /// Kept as its own object so it can be compared with previousPoint from one mouse move to
        /// the next.
        /// </summary>
        private WelveVex.ScanDevice.Base.Point3D currentPoint;
        private WelveVex.ScanDevice.Base.Point3D previousPoint;
        /// <summary>
        /// The press position, used on release as the origin of the total offset.
        /// </summary>
        private WelveVex.ScanDevice.Base.Point3D startPoint;
        private System.Collections.Generic.List<WelveVex.Extension.Shapes.ShapeBase> shapes;
        /// <summary>
        /// The copies built by EAC.A. They are what Draw shows and what MouseMove offsets.
        /// </summary>
        private System.Collections.Generic.IList<WelveVex.Extension.Shapes.ShapeBase> previewShapes;
        public event System.EventHandler<System.EventArgs> Completed;
        private enum MoveState {
            
            Idle = 0,
            
            Selected = 1,
            
            Pressed = 2,
            
            Dragging = 3,
        }
        /// <summary>
        /// The three points start as separate objects, so a value written into one never shows up
        /// in another.
        /// </summary>
        public MoveOperation() {
            this.currentPoint = new WelveVex.ScanDevice.Base.Point3D();
            this.previousPoint = new WelveVex.ScanDevice.Base.Point3D();
            this.startPoint = new WelveVex.ScanDevice.Base.Point3D();
        }
        /// <summary>
        /// Each item gets the difference to minus from in A and B. Example: from A = 5, B = 5 to A
        /// = 8, B = 3 gives 3 and -2.
        /// </summary>
        private static void TranslateShapes(System.Collections.Generic.IList<WelveVex.Extension.Shapes.ShapeBase> items, WelveVex.ScanDevice.Base.Point3D from, WelveVex.ScanDevice.Base.Point3D to) {
            int i = default(int);
            try {
                for (i = RI.A(15692); (i < items.Count); i = (i + RI.A(15700))) {
                    items[i].A((to.A - from.A), (to.B - from.B), RI.eiu(15696));
                }
            }
            catch (System.Exception z) {
                QJ.E(z, items, from, to, i);
                throw;
            }
        }
        public void Draw(WelveVex.Extension.Controls.Canvas.ICanvasDraw drawer) {
            try {
                // The drawer.B call comes before the previews are drawn, so it is in place when
                // drawer.A runs.
                drawer.B(DDD.A());
                drawer.A(this.previewShapes);
            }
            catch (System.Exception ex) {
                QJ.D(ex, this, drawer);
                throw;
            }
        }
        public void Attach(WelveVex.Extension.Controls.CanvasControl canvas) {
            System.Collections.ObjectModel.ReadOnlyCollection<WelveVex.Extension.Shapes.ShapeBase> selected = default(System.Collections.ObjectModel.ReadOnlyCollection<WelveVex.Extension.Shapes.ShapeBase>);
            int i = default(int);
            try {
                // The canvas is stored before the empty check, so Cancel and MouseMove can still
                // use it on the empty path.
                this.canvas = canvas;
                if ((ZCD.A(canvas).Count == 0)) {
                    this.state = (MoveOperation.MoveState)RI.A(15704);
                    System.EventHandler<System.EventArgs> handler = this.Completed;
                    if ((handler != null)) {
                        handler(this, System.EventArgs.Empty);
                    }
                    return;
                }
                this.state = (MoveOperation.MoveState)RI.A(15708);
                this.shapes = new System.Collections.Generic.List<WelveVex.Extension.Shapes.ShapeBase>();
                selected = ZCD.A(canvas);
                for (i = RI.A(15712); (i < selected.Count); i = (i + RI.A(15716))) {
                    this.shapes.Add(selected[i]);
                }
                // The previews are what Draw draws, and mouse moves shift only them. They are rebuilt
                // every time Attach runs.
                this.previewShapes = EAC.A(this.shapes);
                canvas.A = KB.A((LB)RI.A(15720));
            }
            catch (System.Exception ex) {
                QJ.E(ex, this, canvas, selected, i);
                throw;
            }
        }
        /// <summary>
        /// Only in Idle does a press record its position, writing it into all three points so that
        /// the first step and the total offset start from zero.
        /// </summary>
        public void MouseDown(OB e) {
            try {
                if ((this.state == MoveOperation.MoveState.Idle)) {
                    KK.A(this.previousPoint, e.A, e.B, RI.eiu(15724));
                    KK.A(this.currentPoint, e.A, e.B, RI.eiu(15728));
                    KK.A(this.startPoint, e.A, e.B, RI.eiu(15732));
                    this.state = (MoveOperation.MoveState)RI.A(15736);
                }
            }
            catch (System.Exception dx) {
                QJ.D(dx, this, e);
                throw;
            }
        }
        public void MouseMove(OB e) {
            try {
                // The null check comes first because e is read in every branch below it.
                if ((e == null)) {
                    throw new System.ArgumentNullException(QI.A(10587));
                }
                // A move that arrives while Idle is handled the same way as a press, so a drag can
                // start without a MouseDown.
                if ((this.state == MoveOperation.MoveState.Idle)) {
                    KK.A(this.previousPoint, e.A, e.B, RI.eiu(15740));
                    KK.A(this.currentPoint, e.A, e.B, RI.eiu(15744));
                    KK.A(this.startPoint, e.A, e.B, RI.eiu(15748));
                    this.state = (MoveOperation.MoveState)RI.A(15752);
                }
                else if (((int)this.state == RI.A(15756))) {
                    // previousPoint takes currentPoint's values before currentPoint takes the new
                    // position, so the previews get just this step. Example: positions 0, 2, 5
                    // give steps of 2 and 3, five in total.
                    KK.A(this.previousPoint, this.currentPoint.A, this.currentPoint.B, this.currentPoint.C);
                    KK.A(this.currentPoint, e.A, e.B, RI.eiu(15760));
                    TranslateShapes(this.previewShapes, this.previousPoint, this.currentPoint);
                }
                // These two lines run on every move, whatever the state, so the canvas call
                // follows each move.
                e.A = (RI.A(15764) != 0);
                this.canvas.B((RB)RI.A(15768));
            }
            catch (System.Exception @add) {
                QJ.D(@add, this, e);
                throw;
            }
        }
        public void MouseUp(OB e) {
            WelveVex.ScanDevice.Base.Point3D from = default(WelveVex.ScanDevice.Base.Point3D);
            WelveVex.ScanDevice.Base.Point3D to = default(WelveVex.ScanDevice.Base.Point3D);
            try {
                // On release the real shapes get one offset, from the press point to the release
                // point, rather than the sum of the steps.
                if (((int)this.state == RI.A(15772))) {
                    from = this.startPoint;
                    to = ZL.A(e.A, e.B, RI.eiu(15776));
                    // Example: pressed at A = 0, B = 0 and released at A = 5, B = 3, each real
                    // shape gets 5 and 3 once.
                    TranslateShapes(this.shapes, from, to);
                    this.canvas.A = KB.A((LB)RI.A(15780));
                    this.canvas.B((RB)RI.A(15784));
                    System.EventHandler<System.EventArgs> z = this.Completed;
                    if ((z != null)) {
                        z(this, System.EventArgs.Empty);
                    }
                }
            }
            catch (System.Exception @do) {
                QJ.E(@do, this, e, from, to);
                throw;
            }
        }
        public void KeyDown(System.Windows.Forms.KeyEventArgs e) {
            try {
            }
            catch (System.Exception ex) {
                QJ.D(ex, this, e);
                throw;
            }
        }
        /// <summary>
        /// Cancelling leaves the real shapes untouched, since only previews moved. Attach must have run
        /// first, because the canvas field is used here.
        /// </summary>
        public void Cancel() {
            try {
                System.EventHandler<System.EventArgs> handler = this.Completed;
                if ((handler != null)) {
                    handler(this, System.EventArgs.Empty);
                }
                this.canvas.B((RB)RI.A(15788));
            }
            catch (System.Exception ex) {
                QJ.A(ex, this);
                throw;
            }
        }
    }
    /// <summary>
    /// Pans the view by changing the canvas offsets as the mouse drags. The offsets and the cursor
    /// held at the press are kept so Cancel can put them back.
    /// </summary>
    internal class PanOperation : CC {
        private WelveVex.Extension.Controls.CanvasControl canvas;
        private WelveVex.ScanDevice.Base.Point3D startPoint;
        private PanOperation.PanState state;
        /// <summary>
        /// The offsets read at the press. Only Cancel writes them back, and only while the state
        /// check there passes.
        /// </summary>
        private float originalX;
        private float originalY;
        /// <summary>
        /// Saved in Attach so that MouseUp and Cancel can put back whatever the canvas had before
        /// the pan.
        /// </summary>
        private System.Windows.Forms.Cursor previousCursor;
        public PanOperation() {
            this.startPoint = new WelveVex.ScanDevice.Base.Point3D();
            this.state = (PanOperation.PanState)RI.A(15860);
        }
        public event System.EventHandler<System.EventArgs> Completed;
        private enum PanState {
            
            Idle = 0,
            
            Panning = 1,
        }
        public void Draw(WelveVex.Extension.Controls.Canvas.ICanvasDraw drawer) {
            try {
            }
            catch (System.Exception ex) {
                QJ.D(ex, this, drawer);
                throw;
            }
        }
        public void Attach(WelveVex.Extension.Controls.CanvasControl canvas) {
            try {
                // A null canvas fails here, before any state changes, instead of failing later in
                // a mouse handler.
                this.canvas = canvas ?? throw new System.ArgumentNullException(QI.A(10544));
                // This has to be read before the next line replaces it, or the original value
                // would be lost.
                this.previousCursor = canvas.A;
                canvas.A = KB.A((LB)RI.A(15792));
            }
            catch (System.Exception ex) {
                QJ.D(ex, this, canvas);
                throw;
            }
        }
        public void MouseDown(OB e) {
            try {
                if ((e == null)) {
                    throw new System.ArgumentNullException(QI.A(10587));
                }
                // The pan starts only when e.A equals one of these two values; any other press
                // leaves the state unchanged.
                if (((int)e.A == RI.A(15796)) || ((int)e.A == RI.A(15800))) {
                    this.state = (PanOperation.PanState)RI.A(15804);
                    this.canvas.A = KB.A((LB)RI.A(15808));
                    KK.A(this.startPoint, e.A, e.B, RI.eiu(15812));
                    // The view offsets at the press are kept for Cancel to restore.
                    this.originalX = FDD.A(this.canvas);
                    this.originalY = EDD.A(this.canvas);
                    e.A = (RI.A(15816) != 0);
                }
            }
            catch (System.Exception dz) {
                QJ.D(dz, this, e);
                throw;
            }
        }
        public void MouseMove(OB e) {
            float x = default(float);
            float y = default(float);
            try {
                if ((e == null)) {
                    throw new System.ArgumentNullException(QI.A(10587));
                }
                if (((int)this.state == RI.A(15820))) {
                    // New offset = current offset - mouse + press. Example: offset 100, press 40,
                    // mouse 50 gives 100 - 50 + 40 = 90.
                    x = ((FDD.A(this.canvas) - e.A) + this.startPoint.A);
                    y = ((EDD.A(this.canvas) - e.B) + this.startPoint.B);
                    // HDD.A is read from the canvas and handed back unchanged, so only the two
                    // offsets move.
                    GDD.A(this.canvas, x, y, HDD.A(this.canvas));
                }
                // This runs on every move, whether or not a pan is under way.
                e.A = (RI.A(15824) != 0);
            }
            catch (System.Exception dz) {
                QJ.E(dz, this, e, x, y);
                throw;
            }
        }
        public void MouseUp(OB e) {
            float x = default(float);
            float y = default(float);
            try {
                if ((e == null)) {
                    throw new System.ArgumentNullException(QI.A(10587));
                }
                if (((int)this.state == RI.A(15828))) {
                    // The same two values as in MouseDown are checked here, so a release that does
                    // not match them leaves the pan running.
                    if (((int)e.A == RI.A(15832)) || ((int)e.A == RI.A(15836))) {
                        x = ((FDD.A(this.canvas) - e.A) + this.startPoint.A);
                        y = ((EDD.A(this.canvas) - e.B) + this.startPoint.B);
                        GDD.A(this.canvas, x, y, HDD.A(this.canvas));
                        // The last offset is applied before the cursor is restored and Completed
                        // is raised, so listeners see the final view.
                        this.canvas.A = this.previousCursor;
                        System.EventHandler<System.EventArgs> @is = this.Completed;
                        if ((@is != null)) {
                            @is(this, System.EventArgs.Empty);
                        }
                        e.A = (RI.A(15840) != 0);
                    }
                }
            }
            catch (System.Exception pt) {
                QJ.E(pt, this, e, x, y);
                throw;
            }
        }
        public void KeyDown(System.Windows.Forms.KeyEventArgs e) {
            try {
                if ((e == null)) {
                    throw new System.ArgumentNullException(QI.A(10680));
                }
                // Only the KeyData value compared here leads to Cancel; other keys do nothing.
                if (((int)e.KeyData == RI.A(15844))) {
                    this.Cancel();
                }
                // Handled is set for every key, not only the one that cancels.
                e.Handled = (RI.A(15848) != 0);
            }
            catch (System.Exception c) {
                QJ.D(c, this, e);
                throw;
            }
        }
        public void Cancel() {
            try {
                // The offsets are restored only while this state check holds, so a Cancel with no
                // press leaves the view as it is.
                if (((int)this.state == RI.A(15852))) {
                    GDD.A(this.canvas, this.originalX, this.originalY, HDD.A(this.canvas));
                    this.state = (PanOperation.PanState)RI.A(15856);
                }
                // The cursor and Completed are handled on every Cancel. This uses the canvas
                // field, so Attach must have run first.
                this.canvas.A = this.previousCursor;
                System.EventHandler<System.EventArgs> handler = this.Completed;
                if ((handler != null)) {
                    handler(this, System.EventArgs.Empty);
                }
            }
            catch (System.Exception ex) {
                QJ.A(ex, this);
                throw;
            }
        }
    }
}
