/*
 * Selects shapes on a canvas, either by picking near a clicked point or by dragging a rectangle,
 * and raises Completed when a selection step ends. Attach must run before any mouse or draw call,
 * because the search methods, MouseMove and MouseUp all use the stored canvas. MouseDown clears
 * selectedShapes and tries a point pick. If nothing is found and rectangle selection is enabled,
 * it puts both drag corners at the click and switches state. MouseMove stretches dragEnd and asks
 * for a repaint, Draw paints the rectangle while state holds the drag value, and MouseUp collects
 * the shapes inside the box.
 */
#define CODE_ANALYSIS

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Forms;
using WelveVex.Extension.SMAPI.Controls;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace A {
    /// <summary>
    /// Holds all selection state per instance, so each attached canvas needs its own tool.
    /// </summary>
    internal class ShapeSelectionTool : UME {
        private CanvasControl canvas;
        private List<ScanShape> selectedShapes;
        private SelectionState state;
        private bool isSelecting;
        /// <summary>
        /// Set on every MouseDown before the button is checked, so it holds the last press even
        /// when no selection started.
        /// </summary>
        private Point3D lastPoint;
        private Point3D dragStart;
        private Point3D dragEnd;
        /// <summary>
        /// Recomputed on each MouseMove from the drag angle. It picks both the rectangle colour in
        /// Draw and the crossing or enclosed test in SelectShapes.
        /// </summary>
        private bool crossingSelection;
        private bool multipleSelection;
        private bool rectangleSelectionEnabled;

        private enum SelectionState {
            Idle,
            Dragging
        }

        /// <summary>
        /// Both selection flags are read once here, so changing their source later does not affect
        /// an existing tool.
        /// </summary>
        public ShapeSelectionTool() {
            this.selectedShapes = new System.Collections.Generic.List<WelveVex.ScanDevice.ScanShape>();
            this.dragStart = new WelveVex.ScanDevice.Base.Point3D();
            this.dragEnd = new WelveVex.ScanDevice.Base.Point3D();
            this.multipleSelection = JNE.A(31884) != 0;
            this.rectangleSelectionEnabled = JNE.A(31888) != 0;
        }

        /// <summary>
        /// Returns the tool's own list, not a copy, so changes made through it alter the live
        /// selection.
        /// </summary>
        public IList<ScanShape> SelectedShapes {
            get {
                return this.selectedShapes;
            }
        }

        public bool IsSelecting {
            get {
                return this.isSelecting;
            }
        }

        public Point3D LastPoint {
            get {
                return this.lastPoint;
            }
        }

        /// <summary>
        /// Makes two passes over the document's layers that pass FYH.A. The first totals their
        /// shapes and the second tests each shape that passes CYH.A against the point.
        /// </summary>
        private void FindShapesAtPoint(Point3D point, IList<ScanShape> result) {
            ShapeDocument document = KHI.A(this.canvas);
            float tolerance = AJI.A(this.canvas, this.canvas.A);
            bool pickSingle = ((int)CBI.A() == JNE.A(31604) ? 1 : 0) == JNE.A(31608);
            bool found = JNE.A(31612) != 0;
            ScanShape nearest = null;
            // Starts at the tolerance, so in nearest mode only a shape closer than the tolerance
            // can become nearest.
            float nearestDistance = tolerance;
            int shapeCount = JNE.A(31616);
            for (int i = JNE.A(31620); i < CKF.A(EYH.A(document)); i += JNE.A(31624)) {
                ScanLayer layer = EKF.A(EYH.A(document), i);
                if (FYH.A(layer)) {
                    shapeCount += SSH.A(LOE.A(EKF.A(EYH.A(document), i)));
                }
            }
            for (int i = JNE.A(31628); i < CKF.A(EYH.A(document)); i += JNE.A(31660)) {
                ScanLayer layer = EKF.A(EYH.A(document), i);
                if (FYH.A(layer)) {
                    IList<ScanShape> shapes = LOE.A(layer);
                    for (int j = JNE.A(31632); j < SSH.A(shapes); j += JNE.A(31656)) {
                        ScanShape shape = DYH.A(shapes, j);
                        if (CYH.A(shape)) {
                            float distance = NJE.C(shape, point);
                            // Accepts a shape when its distance is at least the lower bound and
                            // strictly below the tolerance. Below the lower bound, the fixed value
                            // from JNE.A(31640) decides.
                            if ((distance >= JNE.dtf(31636) ? (distance < tolerance ? 1 : 0) : JNE.A(31640)) != 0) {
                                found = JNE.A(31644) != 0;
                                if (pickSingle) {
                                    // With many shapes, the first hit is taken without comparing
                                    // distances. The break leaves only this layer's shape loop, so
                                    // a hit in a later layer replaces it.
                                    if (shapeCount > JNE.A(31648)) {
                                        nearest = shape;
                                        break;
                                    }
                                    // Keeps the smallest distance. For example, with tolerance 5
                                    // and hits at 4 and 2, nearestDistance goes 5, then 4, then 2,
                                    // and the shape at 2 is kept.
                                    if (distance < nearestDistance) {
                                        nearestDistance = distance;
                                        nearest = shape;
                                    }
                                } else {
                                    // result is the same list that IsInSelection scans, so a shape
                                    // added earlier in this search is seen by later checks.
                                    if ((this.IsInSelection(shape) ? 1 : 0) == JNE.A(31652)) {
                                        KOE.A(result, shape);
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // In single-pick mode at most one shape is added, and only after all layers have been
            // scanned.
            if (pickSingle) {
                if ((found ? (nearest != null ? 1 : 0) : JNE.A(31664)) != 0) {
                    if ((this.IsInSelection(nearest) ? 1 : 0) == JNE.A(31668)) {
                        KOE.A(result, nearest);
                    }
                }
            }
        }

        /// <summary>
        /// Linear scan with IJH.A that stops at the first match, so its cost grows with the size of
        /// the selection.
        /// </summary>
        private bool IsInSelection(ScanShape shape) {
            bool contained = JNE.A(31672) != 0;
            for (int i = JNE.A(31676); i < ITH.A(this.selectedShapes); i += JNE.A(31684)) {
                if (IJH.A(shape, KTH.A(this.selectedShapes, i))) {
                    contained = JNE.A(31680) != 0;
                    break;
                }
            }
            return contained;
        }

        /// <summary>
        /// Measures the drag direction from dragStart to dragEnd with BJI.A, and reports crossing
        /// when BKI.A of that angle lies strictly between two bounds.
        /// </summary>
        private bool IsCrossingDrag() {
            bool crossing = JNE.A(31688) != 0;
            float angle = BJI.A(ZIF.A(this.dragStart), YIF.A(this.dragStart), ZIF.A(this.dragEnd), YIF.A(this.dragEnd));
            float absoluteAngle = BKI.A(angle);
            if ((absoluteAngle > JNE.dtf(31692) ? (absoluteAngle < JNE.dtf(31696) ? 1 : 0) : JNE.A(31700)) != 0) {
                crossing = JNE.A(31704) != 0;
            }
            return crossing;
        }

        [SuppressMessage("Microsoft.Performance", "CA1804:RemoveUnusedLocals", MessageId = "shapeSelected")]
        private void SelectShapesInRectangle(IList<ScanShape> result) {
            DKI.A(result);
            // Builds the box from the ZIF.A values of both corners, then their YIF.A values, in
            // whichever order the drag left them.
            BoundingBox box = CKI.A(ZIF.A(this.dragStart), ZIF.A(this.dragEnd), YIF.A(this.dragStart), YIF.A(this.dragEnd));
            bool shapeSelected = this.SelectShapes(box, result, this.crossingSelection);
            // The state is reset after selecting so that Draw stops drawing the rectangle.
            this.state = (SelectionState)JNE.A(31708);
        }

        /// <summary>
        /// Dispatches to the crossing test (NJE.D) or the enclosed test (NJE.C). Both append to
        /// result and return whether anything was added.
        /// </summary>
        private bool SelectShapes(BoundingBox box, IList<ScanShape> result, bool crossing) {
            bool selected = JNE.A(31712) != 0;
            if (crossing) {
                selected = this.SelectCrossingShapes(box, result);
            } else {
                selected = this.SelectEnclosedShapes(box, result);
            }
            return selected;
        }

        private bool SelectEnclosedShapes(BoundingBox box, IList<ScanShape> result) {
            ShapeDocument document = KHI.A(this.canvas);
            bool selected = JNE.A(31716) != 0;
            for (int i = JNE.A(31720); i < CKF.A(EYH.A(document)); i += JNE.A(31740)) {
                ScanLayer layer = EKF.A(EYH.A(document), i);
                if (FYH.A(layer)) {
                    IList<ScanShape> shapes = LOE.A(layer);
                    for (int j = JNE.A(31724); j < SSH.A(shapes); j += JNE.A(31736)) {
                        ScanShape shape = DYH.A(shapes, j);
                        if (CYH.A(shape)) {
                            if (NJE.C(shape, box)) {
                                KOE.A(result, shape);
                                selected = JNE.A(31728) != 0;
                                // This break also leaves only the current layer's loop, so later
                                // layers can still add shapes.
                                if ((this.multipleSelection ? 1 : 0) == JNE.A(31732)) {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return selected;
        }

        private bool SelectCrossingShapes(BoundingBox box, IList<ScanShape> result) {
            ShapeDocument document = KHI.A(this.canvas);
            bool selected = JNE.A(31744) != 0;
            for (int i = JNE.A(31748); i < CKF.A(EYH.A(document)); i += JNE.A(31768)) {
                ScanLayer layer = EKF.A(EYH.A(document), i);
                if (FYH.A(layer)) {
                    IList<ScanShape> shapes = LOE.A(layer);
                    for (int j = JNE.A(31752); j < SSH.A(shapes); j += JNE.A(31764)) {
                        ScanShape shape = DYH.A(shapes, j);
                        if (CYH.A(shape)) {
                            if (NJE.D(shape, box)) {
                                KOE.A(result, shape);
                                selected = JNE.A(31756) != 0;
                                // Same early exit as in SelectEnclosedShapes, and it also stops
                                // only the current layer.
                                if ((this.multipleSelection ? 1 : 0) == JNE.A(31760)) {
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return selected;
        }

        /// <summary>
        /// Empties the list in place, so callers holding SelectedShapes see it become empty.
        /// </summary>
        public void ClearSelection() {
            UYH.A(this.selectedShapes);
            this.isSelecting = JNE.A(31772) != 0;
            this.state = (SelectionState)JNE.A(31776);
        }

        /// <summary>
        /// Raised by MouseDown, MouseUp, KeyDown and Cancel. Each one checks for subscribers before
        /// raising it.
        /// </summary>
        public event EventHandler<System.EventArgs> Completed;

        public void Draw(IDraw drawer) {
            // Draws only while state matches the drag value, so once MouseUp resets state the next
            // repaint shows no rectangle.
            if ((int)this.state == JNE.A(31780)) {
                float left, top, right, bottom;
                // Orders the corners so the rectangle is valid whichever way the user dragged. For
                // example, if ZIF.A gives 10 for dragStart and 2 for dragEnd, left becomes 2 and
                // right becomes 10.
                if (ZIF.A(this.dragStart) < ZIF.A(this.dragEnd)) {
                    left = ZIF.A(this.dragStart);
                    right = ZIF.A(this.dragEnd);
                } else {
                    left = ZIF.A(this.dragEnd);
                    right = ZIF.A(this.dragStart);
                }
                if (YIF.A(this.dragStart) < YIF.A(this.dragEnd)) {
                    top = YIF.A(this.dragStart);
                    bottom = YIF.A(this.dragEnd);
                } else {
                    top = YIF.A(this.dragEnd);
                    bottom = YIF.A(this.dragStart);
                }
                // The two modes differ in brush colour and drawing call (FKI.A or EKI.A), so the
                // user can tell which test the release will apply.
                if (this.crossingSelection) {
                    System.Drawing.SolidBrush brush = MUG.A(TXH.A(JNE.A(31784), JNE.A(31788), JNE.A(31792), JNE.A(31796)));
                    FKI.A(drawer, left, top, right, bottom, brush, JUG.A());
                } else {
                    System.Drawing.SolidBrush brush = MUG.A(TXH.A(JNE.A(31800), JNE.A(31804), JNE.A(31808), JNE.A(31812)));
                    EKI.A(drawer, left, top, right, bottom, brush, JUG.A());
                }
            }
        }

        /// <summary>
        /// Stores the canvas with no null check. A null here fails later in the search or repaint
        /// calls.
        /// </summary>
        public void Attach(CanvasControl canvas) {
            this.canvas = canvas;
        }

        public void MouseDown(IME mouseEventArgs) {
            this.lastPoint = AQE.A(mouseEventArgs.A, mouseEventArgs.B, JNE.dtf(31816));
            if ((int)mouseEventArgs.A == JNE.A(31820)) {
                Point3D point = AQE.A(mouseEventArgs.A, mouseEventArgs.B, JNE.dtf(31824));
                // Clears the previous selection before the pick, so a click always starts a new
                // selection.
                UYH.A(this.selectedShapes);
                this.FindShapesAtPoint(point, this.selectedShapes);
                // A point hit ends the step at once, and no rectangle drag begins.
                if (ITH.A(this.selectedShapes) > JNE.A(31828)) {
                    if (this.Completed != null) {
                        SJI.A(this.Completed, this, DUH.A());
                    }
                } else {
                    if (this.rectangleSelectionEnabled) {
                        this.isSelecting = JNE.A(31832) != 0;
                        // Both corners start at the click point, so the rectangle has zero size
                        // until the first MouseMove.
                        GCG.A(this.dragStart, ZIF.A(point), YIF.A(point), JSE.A(point));
                        GCG.A(this.dragEnd, ZIF.A(point), YIF.A(point), JSE.A(point));
                        this.state = (SelectionState)JNE.A(31836);
                    } else {
                        if (this.Completed != null) {
                            SJI.A(this.Completed, this, DUH.A());
                        }
                    }
                }
            }
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "mouseEve...")]
        public void MouseMove(IME mouseEventArgs) {
            if (mouseEventArgs == null) {
                throw new ArgumentNullException("mouseEventArgs");
            }
            if ((int)mouseEventArgs.A == JNE.A(31840)) {
                // Runs before dragEnd is updated, so the angle is taken from the corner of the
                // previous move.
                this.crossingSelection = this.IsCrossingDrag();
                GCG.A(this.dragEnd, mouseEventArgs.A, mouseEventArgs.B, JNE.dtf(31844));
                // Asks the canvas to repaint so that Draw can redraw the rectangle at its new size.
                this.canvas.B((TME)JNE.A(31848));
            }
            // Assigned on every call, whether or not the drag branch ran.
            mouseEventArgs.A = JNE.A(31852) != 0;
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "mouseEve...")]
        public void MouseUp(IME mouseEventArgs) {
            if (mouseEventArgs == null) {
                throw new ArgumentNullException("mouseEventArgs");
            }
            if ((int)mouseEventArgs.A == JNE.A(31856)) {
                if ((int)this.state == JNE.A(31860)) {
                    // State is reset before the selection is gathered, so Draw stops painting the
                    // rectangle even if a Completed handler triggers a repaint.
                    this.state = (SelectionState)JNE.A(31864);
                    GCG.A(this.dragEnd, mouseEventArgs.A, mouseEventArgs.B, JNE.dtf(31868));
                    // Appends the shapes inside the box to selectedShapes.
                    this.SelectShapesInRectangle(this.selectedShapes);
                    if (this.Completed != null) {
                        SJI.A(this.Completed, this, DUH.A());
                    }
                    // Repaints after Completed so the rectangle disappears from the canvas.
                    this.canvas.B((TME)JNE.A(31872));
                }
            }
        }

        [SuppressMessage("Excel.Globalization", "EX0002:StringLiteralsShouldBeMovedToResource", MessageId = "keyEvent...")]
        public void KeyDown(KeyEventArgs keyEventArgs) {
            if (keyEventArgs == null) {
                throw new ArgumentNullException("keyEventArgs");
            }
            // Only one key code ends the step. It raises Completed and then updates keyEventArgs
            // through WJI.A.
            if ((int)XJI.A(keyEventArgs) == JNE.A(31876)) {
                if (this.Completed != null) {
                    SJI.A(this.Completed, this, DUH.A());
                }
                WJI.A(keyEventArgs, JNE.A(31880) != 0);
            }
        }

        /// <summary>
        /// Only raises Completed. The selection list and state are left as they were, so a caller
        /// wanting a reset also calls ClearSelection.
        /// </summary>
        public void Cancel() {
            if (this.Completed != null) {
                SJI.A(this.Completed, this, DUH.A());
            }
        }
    }
}
