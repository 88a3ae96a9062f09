/*
 * Edits one path shape, a start point followed by polyline, elliptical-arc and Bezier subpaths,
 * through an action receiver. editingPath is the real shape. endEditingPath is a working clone
 * that mouse moves reshape for preview, and it is copied back under an undo token when an edit
 * completes. A left click on a hotspot pushes a point-getting action whose completion commits the
 * point. A left press on the outline starts a move that is committed on mouse up. A right click
 * records what lies under the cursor for the context menu's joint-mode and conversion items. All
 * hotspots share one flat numbering built by PathPoints.
 */
using System;
using System.Collections.Generic;

using Ixtador.Framework.Shapes;
using Ixtador.Framework;
using Ixtador.Framework.Util;
using Ixtador.Framework.UndoRedo;
using Ixtador.Framework.Shapes.Manipulator;
using Ixtador.Framework.Factory;
using System.Windows.Forms;

namespace Ixtador.Forms.Cad.Edit
{

    /// <summary>
    /// Keeps one status value that every mouse, key and drawing handler reads. The handlers move it
    /// between idle, dragging one kind of hotspot, moving the whole path, rotating and converting,
    /// and Draw chooses what to paint from it. editingSubpathIndex and hotspotIndex name the point
    /// under edit and are shared by the point-changing, menu and drawing methods. GetHotSpot or
    /// ChangeLocationPoint must set them before those methods run.
    /// </summary>
    public class PathEditingAction : ShapeEditingAction
    {
        #region Enums
        /// <summary>
        /// States of the editing state machine. MouseDown leaves None for a hotspot drag, a move or
        /// a rotation, and mvi_Completed and MouseUp lead back. A right click sets OnBezierEndPoint
        /// or OnSegment, which AppendToContextMenu consumes and resets to None.
        /// </summary>
        enum MoveStatus
        {
            None = 0,
            /// <summary>
            /// The path's own start point is being dragged; ChangePoint writes it to
            /// endEditingPath.StartPoint.
            /// </summary>
            MovingPoint = 1,
            /// <summary>
            /// A polyline vertex other than the subpath's first is being dragged.
            /// </summary>
            MovingPolyline = 2,
            /// <summary>
            /// The midpoint (hotspotIndex 1) or the end (hotspotIndex 2) of an arc, as listed by
            /// GetArcVertices, is being dragged.
            /// </summary>
            MovingArc = 3,
            /// <summary>
            /// A Bezier handle (1 or 2) or end (3) is being dragged; ChangePoint applies different
            /// rules to ends and to handles.
            /// </summary>
            MovingBezierPath = 4,
            /// <summary>
            /// The left button went down on the outline away from hotspots; MouseMove previews the
            /// offset and MouseUp commits it.
            /// </summary>
            Moving = 5,
            /// <summary>
            /// Set after a conversion or a rotation. Draw treats it like None, and a MouseDown on a
            /// shape that is no longer editable returns it to None.
            /// </summary>
            ShapeChanged = 6,
            /// <summary>
            /// Set when CanRotate accepts the press; Draw then paints only the rotation hotspots.
            /// </summary>
            SelectingHotspots = 7,
            /// <summary>
            /// A hotspot drag has been committed; the next left press only resets to None instead
            /// of starting another edit.
            /// </summary>
            EditedFinish = 8,
            /// <summary>
            /// A right click hit control point 0 or 3 of a Bezier subpath, so the context menu
            /// offers joint modes.
            /// </summary>
            OnBezierEndPoint = 9,
            /// <summary>
            /// A right click hit a subpath's outline, so the context menu offers conversions for
            /// that subpath.
            /// </summary>
            OnSegment = 10,
            /// <summary>
            /// A conversion item was chosen. MouseMove previews ConvertSubpath, and the
            /// point-getting completion applies the conversion; line conversions are applied
            /// immediately instead.
            /// </summary>
            Converting = 11
        }

        /// <summary>
        /// Target segment kind for ConvertSubpath. Each source kind converts only to the two other
        /// kinds, and any other pairing yields no change.
        /// </summary>
        enum ConversionKind
        {
            Line = 0,
            Arc = 1,
            Bezier = 2
        }
        #endregion
        #region Fields
        /// <summary>
        /// The shape in the document. Only committed edits write to it: point-getting completion,
        /// moves, rotation, joint-mode changes and close/open changes.
        /// </summary>
        IxtadorPath editingPath;
        /// <summary>
        /// Current state. Every handler reads it, so changing it in one place alters what the
        /// others do.
        /// </summary>
        MoveStatus status;
        /// <summary>
        /// Working clone of editingPath that previews drags, moves, rotations and conversions and
        /// is drawn instead of the real shape. It is recloned from editingPath after commits, so
        /// the next preview starts from the stored geometry.
        /// </summary>
        IxtadorPath endEditingPath;
        /// <summary>
        /// Index into Subpaths of the subpath being edited or right-clicked. The value 0 also
        /// stands for the path start point when status is MovingPoint.
        /// </summary>
        int editingSubpathIndex;
        /// <summary>
        /// Index of the point within that subpath: a vertex index for polylines, 1 (midpoint) or 2
        /// (end) for arcs, a control-point index from 0 to 3 for Beziers, and 0 for the path start.
        /// </summary>
        int hotspotIndex;
        /// <summary>
        /// Mouse position when a whole-path move began; MouseMove and MouseUp measure the offset
        /// from it.
        /// </summary>
        IxtadorPoint oldPoint;
        /// <summary>
        /// Latest mouse position, updated on every MouseMove. It is the point fed to previews, the
        /// point the conversion point-getting action is initialized with, and the pull target that
        /// ApplyConversion uses.
        /// </summary>
        IxtadorPoint lastPoint;
        /// <summary>
        /// The point-getting action pushed for a hotspot drag or a conversion; mvi_Completed
        /// removes it and CancelPointGetting terminates it.
        /// </summary>
        PointGettingAction mviAction;
        /// <summary>
        /// Context menu items. Each is built on first use in AppendToContextMenu and reused
        /// afterwards, so later right clicks add the same object.
        /// </summary>
        ContextMenuItemInfo connectPath;
        ContextMenuItemInfo breakPath;
        ContextMenuItemInfo modeNone;
        ContextMenuItemInfo modeC2;
        ContextMenuItemInfo modeC1;
        ContextMenuItemInfo polylineToArc;
        ContextMenuItemInfo polylineToBezier;
        ContextMenuItemInfo arcToLine;
        ContextMenuItemInfo arcToBezier;
        ContextMenuItemInfo bezierToLine;
        ContextMenuItemInfo bezierToArc;
        /// <summary>
        /// Rotation angle last applied to the endEditingPath preview, so DrawRotation can rotate by
        /// the change since the previous frame instead of by the total.
        /// </summary>
        float rotationAngleAtMoment;
        /// <summary>
        /// Where the last right click landed. Conversions use it to pick the polyline segment and
        /// the spot on a new Bezier to bend.
        /// </summary>
        IxtadorPoint clickPoint;
        /// <summary>
        /// Kind chosen from the conversion menu; it is read when the preview or the final
        /// conversion runs.
        /// </summary>
        ConversionKind conversionKind;
        #endregion
        #region Constructors
        /// <summary>
        /// Starts idle. The path must still be supplied through EditingPath before Initialize,
        /// which clones it.
        /// </summary>
        public PathEditingAction()
        {
            this.status = MoveStatus.None;
        }

        /// <summary>
        /// Creates the action for the given path, as the editing action factory does.
        /// </summary>
        public PathEditingAction(IxtadorPath path)
            : this()
        {
            EditingPath = path;
        }
        #endregion
        #region Properties
        public IxtadorPath EditingPath
        {
            get { return this.editingPath; }

            // Replacing the path also resets the preview clone, so endEditingPath starts from the
            // new shape. ApplyConversion relies on this when it swaps in the converted path.
            set
            {
                editingPath = value;
                endEditingPath = (IxtadorPath)editingPath.Clone();
            }
        }

        /// <summary>
        /// Pivot used by RotationCompleted. It is the bounding-box centre of editingPath,
        /// recomputed on each read so it follows committed edits.
        /// </summary>
        protected override IxtadorPoint RotationRefPoint => PathCenter(editingPath);

        /// <summary>
        /// 回転の基準点
        /// </summary>
        public override IxtadorPoint RotationPoint
        {
            get
            {
                // Same pivot as RotationRefPoint, so the displayed rotation point and the
                // committed rotation agree.
                return PathCenter(editingPath);
            }
        }

        /// <summary>
        /// 形状が回転可能な状態にあるかどうかを表す
        /// </summary>
        public override bool ShapeRotatable
        {
            get
            {
                // No path state disables rotation, so RotateShape's ShapeRotatable check never
                // blocks it; only IsShapeEditable does.
                return true;
            }
        }
        #endregion
        #region Methods

        #region Helper
        /// <summary>
        /// Builds the flat hotspot list whose positions are the indices used by selection,
        /// GetMultipleSelection and drawing. Index 0 is the path start, and each subpath then adds
        /// its points from index 1 on, because its point 0 equals the previous subpath's end.
        /// Example: a start, a three-vertex polyline, an arc and a Bezier give 0 for the start, 1–2
        /// for the polyline vertices, 3–4 for the arc midpoint and end, and 5–7 for the Bezier
        /// handles and end.
        /// </summary>
        private List<IxtadorPoint> PathPoints
        {
            get
            {
                var subpaths = editingPath.Subpaths;
                List<IxtadorPoint> temPoints = new List<IxtadorPoint>();
                temPoints.Add(editingPath.StartPoint);
                IxtadorPoint startPoint;
                for (int i = 0; i < subpaths.Count; i++)
                {
                    // Each subpath's shape is built from where the previous subpath ended (or from
                    // the path start), so GetShape is given that point.
                    startPoint = PathEditingAction.GetSubpathStartPoint(editingPath, i);
                    var sub = subpaths[i].GetShape(startPoint);
                    IxtadorPolyline polyline;
                    IxtadorEllipticalArc arc;
                    List<IxtadorPoint> arcVertices;
                    IxtadorBezierPath bezierPath;
                    switch (sub.ShapeType)
                    {
                        case IxtadorShapeType.Polyline:
                            {
                                polyline = (IxtadorPolyline)sub;
                                // The loop starts at 1 because vertex 0 is the subpath's start,
                                // which is already listed as the path start or the previous
                                // subpath's end.
                                for (int j = 1; j < polyline.Vertices.Count; j++)
                                {
                                    temPoints.Add(polyline.Vertices[j]);
                                }
                                break;
                            }
                        case IxtadorShapeType.EllipticalArc:
                            {
                                arc = (IxtadorEllipticalArc)sub;
                                // Arcs contribute their midpoint and end (GetArcVertices items 1
                                // and 2), not their centre or radius.
                                arcVertices = GetArcVertices(arc);
                                for (int j = 1; j < arcVertices.Count; j++)
                                {
                                    temPoints.Add(arcVertices[j]);
                                }
                                break;
                            }
                        case IxtadorShapeType.BezierPath:
                            {
                                bezierPath = (IxtadorBezierPath)sub;
                                // Both Bezier handles and the end become hotspots here, unlike
                                // DrawControlLines, which lists only the end.
                                for (int j = 1; j < bezierPath.ControlPoints.Count; j++)
                                {
                                    temPoints.Add(bezierPath.ControlPoints[j]);
                                }
                                break;
                            }
                    }
                }
                return temPoints;
            }
        }

        /// <summary>
        /// Lines from each Bezier end to its neighbouring handle, built from endEditingPath so they
        /// follow the live preview during a drag. Subpaths with fewer than four control points give
        /// no lines.
        /// </summary>
        private List<IxtadorLine> ControlPoints
        {
            get
            {
                var subpaths = endEditingPath.Subpaths;
                List<IxtadorLine> lines = new List<IxtadorLine>();
                IxtadorLine temLine, temLine1;
                IxtadorPoint startPoint;
                for (int i = 0; i < subpaths.Count; i++)
                {
                    if (subpaths[i].SubpathType == SubpathType.BezierPath)
                    {
                        startPoint = GetSubpathStartPoint(endEditingPath, i);
                        IxtadorBezierPath bezierPath = (IxtadorBezierPath)subpaths[i].GetShape(startPoint);
                        // Only Beziers with at least four control points draw handle lines,
                        // because indices 0 to 3 are read.
                        if (bezierPath.ControlPoints.Count >= 4)
                        {
                            // New Line shapes come from the factory, and their ends take the
                            // control points' coordinates through Set.
                            temLine = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                            temLine.StartPoint.Set(bezierPath.ControlPoints[0]);
                            temLine.EndPoint.Set(bezierPath.ControlPoints[1]);
                            lines.Add(temLine);
                            temLine1 = (IxtadorLine)ShapeFactory.CreateShape(IxtadorShapeType.Line);
                            temLine1.StartPoint.Set(bezierPath.ControlPoints[2]);
                            temLine1.EndPoint.Set(bezierPath.ControlPoints[3]);
                            lines.Add(temLine1);
                        }
                    }
                }
                return lines;
            }
        }

        /// <summary>
        /// Hit-tests the press against every hotspot. On a hit, it records the subpath and point,
        /// sets the matching drag status and pushes a point-getting action whose completion
        /// (mvi_Completed) commits the new position. The path start is tested first, then the
        /// subpaths in order with their points from index 1. The first hit wins, so where hotspots
        /// overlap the earlier one is chosen. When nothing is hit, it returns false and leaves
        /// every field unchanged.
        /// </summary>
        private bool GetHotSpot(IxtadorPoint hitPoint)
        {
            IList<Subpath> subpaths = editingPath.Subpaths;
            bool onHotspot = false;
            //When click on StartPoint
            if (OnHotspot(hitPoint.X, hitPoint.Y, editingPath.StartPoint))
            {
                // The start point is reported as subpath 0, point 0 with its own status, because
                // ChangePoint writes it to the path's StartPoint rather than into a subpath.
                onHotspot = true;
                editingSubpathIndex = 0;
                status = MoveStatus.MovingPoint;
                hotspotIndex = 0;
            }
            //When do not click StartPoint
            if (!onHotspot)
            {
                IxtadorPoint startpoint;
                // Subpaths are scanned in order, so a point shared by two subpaths (a joint) is
                // claimed by the subpath that ends there.
                for (int i = 0; i < subpaths.Count; i++)
                {
                    startpoint = PathEditingAction.GetSubpathStartPoint(editingPath, i);
                    IxtadorShape sub = subpaths[i].GetShape(startpoint);
                    IxtadorPolyline polyline;
                    List<IxtadorPoint> arcVertices;
                    IxtadorBezierPath bezierPath;
                    switch (sub.ShapeType)
                    {
                        case IxtadorShapeType.Polyline:
                            {
                                polyline = (IxtadorPolyline)sub;
                                for (int j = 1; j < polyline.Vertices.Count; j++)
                                {
                                    if (this.OnHotspot(hitPoint.X, hitPoint.Y, polyline.Vertices[j]))
                                    {
                                        onHotspot = true;
                                        editingSubpathIndex = i;
                                        hotspotIndex = j;
                                        status = MoveStatus.MovingPolyline;
                                        // Leaves only the vertex loop; the check after the switch
                                        // then stops the subpath loop as well.
                                        break;
                                    }
                                }
                                break;
                            }
                        case IxtadorShapeType.EllipticalArc:
                            {
                                arcVertices = GetArcVertices((IxtadorEllipticalArc)sub);
                                for (int j = 1; j < arcVertices.Count; j++)
                                {
                                    if (this.OnHotspot(hitPoint.X, hitPoint.Y, arcVertices[j]))
                                    {
                                        onHotspot = true;
                                        editingSubpathIndex = i;
                                        hotspotIndex = j;
                                        status = MoveStatus.MovingArc;
                                        break;
                                    }
                                }
                                break;
                            }
                        case IxtadorShapeType.BezierPath:
                            {
                                bezierPath = (IxtadorBezierPath)sub;
                                for (int j = 1; j < bezierPath.ControlPoints.Count; j++)
                                {
                                    if (this.OnHotspot(hitPoint.X, hitPoint.Y, bezierPath.ControlPoints[j]))
                                    {
                                        onHotspot = true;
                                        editingSubpathIndex = i;
                                        hotspotIndex = j;
                                        status = MoveStatus.MovingBezierPath;
                                        break;
                                    }
                                }
                                break;
                            }
                    }
                    if (onHotspot)
                    {
                        break;
                    }
                }
            }
            //When get the can move point
            if (onHotspot)
            {
                // The point-getting action is created only after status and indices are set,
                // because its completion handler reads them to know what to change.
                mviAction = this.IActionReceiver.CreatePointGettingAction();
                mviAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.mvi_Completed);
                this.IActionReceiver.PushAction(mviAction);
                // Initialize runs after PushAction, so the action is already on the receiver's
                // stack when it starts.
                mviAction.Initialize(this.IActionReceiver);
            }
            return onHotspot;
        }

        /// <summary>
        /// The centre of the path's bounding rectangle.
        /// </summary>
        private static IxtadorPoint PathCenter(IxtadorPath path)
        {
            // Boundary fills the supplied rectangle with the path's extent, and its centre serves
            // as the rotation pivot.
            IxtadorRectangle bounds = new IxtadorRectangle();
            path.Boundary(bounds);
            return bounds.Center;
        }

        /// <summary>
        /// The circular arc from start through the middle point to end, found the way a midpoint
        /// drag refits an arc (GetCircleCenter, then CreateArc, which turns the sweep to pass the
        /// middle point); null when the three points have no circle.
        /// </summary>
        private static IxtadorEllipticalArc ArcThroughPoints(IxtadorPoint arcStartPoint, IxtadorPoint arcMidPoint, IxtadorPoint arcEndPoint)
        {
            // Mind the argument order: GetCircleCenter takes the two arc ends first and the middle
            // point third.
            IxtadorPoint circleCenterPoint = GetCircleCenter(arcStartPoint, arcEndPoint, arcMidPoint);
            if (circleCenterPoint == null)
            {
                return null;
            }
            // swap is true, so CreateArc first tries a positive sweep from start to end and flips
            // to the negative one only when the middle point falls outside it.
            return CreateArc(arcStartPoint, arcMidPoint, arcEndPoint, circleCenterPoint, true);
        }

        /// <summary>
        /// Bends a one-segment Bezier so that its point nearest clickPoint moves to currentPoint:
        /// the curve drag of BezierPathEditingAction on a segment whose ends are corners.
        /// </summary>
        private static void DeformBezier(IxtadorBezierPath bezierPath, IxtadorPoint clickPoint, IxtadorPoint currentPoint)
        {
            // Reads points[3], so the curve needs at least four control points; both callers build
            // exactly four.
            IList<IxtadorPoint> points = bezierPath.ControlPoints;
            float parameter;
            // The out argument receives the curve parameter of the point nearest clickPoint. The
            // same value is passed to both adjustments, so the bend happens at that spot on the
            // curve.
            BezierPathEditingAction.CalcPointToCurveDistance(points[0], points[1], points[2], points[3], clickPoint, out parameter);
            BezierPathEditingAction.AdjustNextIsolatedTrailingPoint(bezierPath, 0, 0, parameter, currentPoint);
            BezierPathEditingAction.AdjustPreviousIsolatedTrailingPoint(bezierPath, 3, 0, parameter, currentPoint);
        }

        /// <summary>
        /// Subpaths do not hold their own start: subpath 0 starts at the path's StartPoint, and
        /// each later subpath starts at its predecessor's SubpathEndPoint. The result is a new
        /// point set from that source, so callers can change it without moving the path. Example:
        /// with three subpaths, index 2 starts at Subpaths[1].SubpathEndPoint.
        /// </summary>
        private static IxtadorPoint GetSubpathStartPoint(IxtadorPath path, int subpathIndex)
        {
            IxtadorPoint point = new IxtadorPoint();
            if (subpathIndex == 0)
            {
                point.Set(path.StartPoint);
            }
            else
            {
                point.Set(path.Subpaths[subpathIndex - 1].SubpathEndPoint);
            }
            return point;
        }

        /// <summary>
        /// Builds a new list holding Clone() of each subpath, so the caller can hand it to another
        /// path without sharing the source list.
        /// </summary>
        private static List<Subpath> CopySubpath(IList<Subpath> subpaths)
        {
            List<Subpath> copy = new List<Subpath>();
            for (int i = 0; i < subpaths.Count; i++)
            {
                copy.Add(subpaths[i].Clone());
            }
            return copy;
        }

        /// <summary>
        /// Returns three points of an elliptical arc in the order start, midpoint (at half the
        /// sweep), end. It uses the rotated-ellipse formula x = cx + a·cos t·cos r − b·sin t·sin r,
        /// y = cy + a·cos t·sin r + b·sin t·cos r, with b = RatioMinorMajor·a. Math.Cos and
        /// Math.Sin take the angles as radians. Example: centre (0,0), MajorLength 2, ratio 1,
        /// rotation 0, start 0 and sweep π give (2,0), (0,2) and (−2,0).
        /// </summary>
        private static List<IxtadorPoint> GetArcVertices(IxtadorEllipticalArc g)
        {
            var lst = new List<IxtadorPoint>();
            var v0 = new IxtadorPoint();
            var v1 = new IxtadorPoint();
            var v2 = new IxtadorPoint();

            //Arc start point
            float deg = g.StartAngle;

            v0.X = (float)(g.Center.X + g.MajorLength * Math.Cos(deg) * Math.Cos(g.RotationAngle)
                    - g.RatioMinorMajor * g.MajorLength * Math.Sin(deg) * Math.Sin(g.RotationAngle));
            v0.Y = (float)(g.Center.Y + g.MajorLength * Math.Cos(deg) * Math.Sin(g.RotationAngle)
                    + g.RatioMinorMajor * g.MajorLength * Math.Sin(deg) * Math.Cos(g.RotationAngle));

            lst.Add(v0);

            //Arc midpoint
            deg = g.StartAngle + g.SweepAngle / 2f;

            v2.X = (float)(g.Center.X + g.MajorLength * Math.Cos(deg) * Math.Cos(g.RotationAngle)
                    - g.RatioMinorMajor * g.MajorLength * Math.Sin(deg) * Math.Sin(g.RotationAngle));
            v2.Y = (float)(g.Center.Y + g.MajorLength * Math.Cos(deg) * Math.Sin(g.RotationAngle)
                    + g.RatioMinorMajor * g.MajorLength * Math.Sin(deg) * Math.Cos(g.RotationAngle));

            // The midpoint is added second although it is computed into v2, so list index 1 is the
            // midpoint and index 2 is the end; arc hotspot indices follow this order.
            lst.Add(v2);

            //Arc end point
            deg = g.StartAngle + g.SweepAngle;

            v1.X = (float)(g.Center.X + g.MajorLength * Math.Cos(deg) * Math.Cos(g.RotationAngle)
                    - g.RatioMinorMajor * g.MajorLength * Math.Sin(deg) * Math.Sin(g.RotationAngle));
            v1.Y = (float)(g.Center.Y + g.MajorLength * Math.Cos(deg) * Math.Sin(g.RotationAngle)
                    + g.RatioMinorMajor * g.MajorLength * Math.Sin(deg) * Math.Cos(g.RotationAngle));

            lst.Add(v1);

            return lst;
        }

        /// <summary>
        /// Applies one dragged position to endEditingPath according to status. editingPath is left
        /// alone, so the change stays a preview until mvi_Completed copies it back. MouseMove calls
        /// it on every move, and mvi_Completed calls it once more with the acquired point. In
        /// states other than the four hotspot-drag states it does nothing.
        /// </summary>
        private void ChangePoint(IxtadorPoint point)
        {
            // The path start lies outside every subpath, so it is set directly and the subpath
            // branches are skipped.
            if (status == MoveStatus.MovingPoint)
            {
                endEditingPath.StartPoint.Set(point);
                return;
            }
            if (status == MoveStatus.MovingPolyline)
            {
                IxtadorPoint startPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex);
                IxtadorShape vertices = endEditingPath.Subpaths[editingSubpathIndex].GetShape(startPoint);
                if (vertices.ShapeType == IxtadorShapeType.Polyline)
                {
                    IxtadorPolyline polyline = (IxtadorPolyline)vertices;
                    polyline.Vertices[hotspotIndex].Set(point);
                    // The edited polyline is written back with SetShape so the subpath reflects
                    // the moved vertex.
                    endEditingPath.Subpaths[editingSubpathIndex].SetShape(polyline);
                }
            }
            else if (status == MoveStatus.MovingBezierPath)
            {
                IxtadorPoint startPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex);
                IxtadorShape vertices = endEditingPath.Subpaths[editingSubpathIndex].GetShape(startPoint);
                if (vertices.ShapeType == IxtadorShapeType.BezierPath)
                {
                    var bezierPath = (IxtadorBezierPath)vertices;
                    ChangePoint(bezierPath, point);
                }
            }
            else if (status == MoveStatus.MovingArc)
            {
                IxtadorPoint arcStartPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex);
                IxtadorShape vertices = endEditingPath.Subpaths[editingSubpathIndex].GetShape(arcStartPoint);
                if (vertices.ShapeType == IxtadorShapeType.EllipticalArc)
                {
                    var arcSubpath = (EllipticalArcSubpath)endEditingPath.Subpaths[editingSubpathIndex];
                    // hotspotIndex follows the GetArcVertices order: 1 is the midpoint and 2 is
                    // the end.
                    if (hotspotIndex == 1)
                    {
                        // Dragging the midpoint keeps both ends fixed and refits a circular arc
                        // through the start, the dragged point and the end.
                        IxtadorPoint arcEndPoint = endEditingPath.Subpaths[editingSubpathIndex].SubpathEndPoint;
                        IxtadorPoint newCenterPoint = GetCircleCenter(arcStartPoint, arcEndPoint, point);
                        if (newCenterPoint != null)
                        {
                            // CreateArc starts in the arc's current sweep direction and flips it
                            // if the dragged point lies on the other side.
                            bool swap = ((IxtadorEllipticalArc)endEditingPath.Subpaths[editingSubpathIndex].GetShape(arcStartPoint)).SweepAngle > 0f;
                            IxtadorEllipticalArc newArc = CreateArc(arcStartPoint, point, arcEndPoint, newCenterPoint, swap);
                            if (newArc != null)
                            {
                                endEditingPath.Subpaths[editingSubpathIndex].SetShape(newArc);
                            }
                        }
                    }
                    else if (hotspotIndex == 2)
                    {
                        // Dragging the end writes only the subpath's stored EndPoint coordinates;
                        // unlike the midpoint case, no circle is refitted here.
                        arcSubpath.EndPoint.X = point.X;
                        arcSubpath.EndPoint.Y = point.Y;
                    }
                }
            }
        }

        /// <summary>
        /// Builds a circular arc (ratio 1, no rotation) around circleCenterPoint from arcStartPoint
        /// to arcEndPoint, with a sweep that covers arcMidPoint. swap chooses the first sweep
        /// tried: true puts the end angle in [start, start+2π), giving a positive sweep, and false
        /// puts it in (start−2π, start], giving a non-positive one. If the middle point's angle is
        /// not inside that range, as MathUtil.AngleInsideRange judges, the sweep is replaced by its
        /// complement in the other direction.
        /// </summary>
        private static IxtadorEllipticalArc CreateArc(IxtadorPoint arcStartPoint, IxtadorPoint arcMidPoint, IxtadorPoint arcEndPoint, IxtadorPoint circleCenterPoint, bool swap)
        {
            // All three angles are taken around the centre. Only the start and end angles set the
            // sweep; the middle angle only decides its direction.
            float ds = IxtadorPoint.FindAngle(circleCenterPoint, arcStartPoint);
            float de = IxtadorPoint.FindAngle(circleCenterPoint, arcEndPoint);
            float m = IxtadorPoint.FindAngle(circleCenterPoint, arcMidPoint);

            float da = ds;
            float db = de;
            if (swap)
            {
                // The first loop brings db to at most da, and the second raises it to the smallest
                // value not below da, so db − da ends in [0, 2π).
                while (db > da)
                    db -= 2 * (float)Math.PI;
                while (db < da)
                    db += 2 * (float)Math.PI;
            }
            else
            {
                // Mirror of the loops above: db ends in (da − 2π, da], so the sweep is zero or
                // negative.
                while (db < da)
                    db += 2 * (float)Math.PI;
                while (db > da)
                    db -= 2 * (float)Math.PI;
            }

            float da1 = db - da;

            // Example: centre (0,0), start (1,0) at angle 0, end (0,1) at π/2, middle (−1,0) at π,
            // swap true. The sweep π/2 misses π, so it becomes π/2 − 2π = −3π/2, running the long
            // way round through the middle point.
            if (!MathUtil.AngleInsideRange(m, da, da1))
            {
                if (da1 > 0)
                    da1 -= 2 * (float)Math.PI;
                else
                    da1 += 2 * (float)Math.PI;
            }

            IxtadorEllipticalArc ge = (IxtadorEllipticalArc)ShapeFactory.CreateShape(IxtadorShapeType.EllipticalArc);
            ge.Center.Set(circleCenterPoint);
            // MajorLength is the radius measured to the start point; with RatioMinorMajor 1 and
            // RotationAngle 0 the ellipse is a circle.
            ge.MajorLength = IxtadorMath.PointDistance(arcStartPoint.X, arcStartPoint.Y, circleCenterPoint.X, circleCenterPoint.Y);
            ge.RatioMinorMajor = 1.0f;
            ge.SweepAngle = da1;
            ge.RotationAngle = 0.0f;
            ge.StartAngle = da;
            // A circular-arc manipulator is attached to match the circular geometry set above.
            ge.Manipulator = ShapeFactory.GetManipulator(IxtadorManipulatorType.CircularArc);

            return ge;
        }

        /// <summary>
        /// Finds the centre of the circle through three points as the intersection of two chord
        /// perpendicular bisectors, each written as y = slope·x + intercept (a1 with c1, b1 with
        /// x2). A chord whose ends share a y value would have a vertical bisector with no finite
        /// slope, so the chords are chosen to avoid such a chord. Returns null when the three
        /// points share one y or one x, or when the two bisector slopes are equal, as they are for
        /// collinear points.
        /// </summary>
        private static IxtadorPoint GetCircleCenter(IxtadorPoint first, IxtadorPoint second, IxtadorPoint third)
        {
            double x1 = 0;
            double y1 = 0;
            double a1 = 0;
            double b1 = 0;
            double c1 = 0;
            double x2 = 0;

            double xa = first.X;
            double ya = first.Y;

            double xb = second.X;
            double yb = second.Y;

            double xc = third.X;
            double yc = third.Y;

            // Three points on one horizontal or one vertical line lie on no circle.
            if ((ya == yb && ya == yc) || (xa == xb && xa == xc))
                return null;

            // Chord AB is horizontal, so chords AC and BC are used instead. Because of the check
            // above, yc differs from both ya and yb here.
            if (yb == ya)
            {
                a1 = -(xc - xa) / (yc - ya);
                b1 = -(xb - xc) / (yb - yc);
                c1 = (ya + yc) / 2 - a1 * (xa + xc) / 2;
                x2 = (yb + yc) / 2 - b1 * (xb + xc) / 2;
            }
            else if (yb == yc)
            {
                // Chord BC is horizontal here, so chords AB and AC are used; ya differs from both
                // yb and yc.
                a1 = -(xb - xa) / (yb - ya);
                b1 = -(xa - xc) / (ya - yc);
                c1 = (ya + yb) / 2 - a1 * (xa + xb) / 2;
                x2 = (ya + yc) / 2 - b1 * (xa + xc) / 2;
            }
            else
            {
                // General case: chords AB and BC, neither of them horizontal.
                a1 = -(xb - xa) / (yb - ya);
                b1 = -(xb - xc) / (yb - yc);
                c1 = (ya + yb) / 2 - a1 * (xa + xb) / 2;
                x2 = (yb + yc) / 2 - b1 * (xb + xc) / 2;
            }
            // Equal bisector slopes mean parallel bisectors, so there is no single centre.
            if (a1 != b1)
            {
                // Solving a1·x + c1 = b1·x + x2 gives x, and substituting into the first line
                // gives y. Example: A (0,1), B (1,0), C (−1,0) take the yb == yc branch with a1 =
                // 1, b1 = −1, c1 = 0 and x2 = 0, so the centre is (0,0).
                x1 = (x2 - c1) / (a1 - b1);
                y1 = (a1 * x2 - b1 * c1) / (a1 - b1);
            }
            else
                return null;
            return new IxtadorPoint((float)x1, (float)y1);
        }

        /// <summary>
        /// Handles a right click. It records which subpath, and for a Bezier end which control
        /// point, lies under the point, and sets status for AppendToContextMenu. Subpaths are tried
        /// in order and the first hit wins; within a subpath, a Bezier end at control point 0 or 3
        /// is preferred over the outline. When nothing is hit, status and indices stay as they
        /// were.
        /// </summary>
        private void ChangeLocationPoint(IxtadorPoint point)
        {
            IList<Subpath> subpaths = editingPath.Subpaths;
            IxtadorPoint startpoint;
            for (int i = 0; i < subpaths.Count; i++)
            {
                startpoint = PathEditingAction.GetSubpathStartPoint(editingPath, i);
                IxtadorShape sub = subpaths[i].GetShape(startpoint);
                if (sub.ShapeType == IxtadorShapeType.BezierPath)
                {
                    IxtadorBezierPath pathList = (IxtadorBezierPath)sub;
                    // Control point 0 of a Bezier is the joint with the previous subpath (or with
                    // the path start), and control point 3 is the joint with the next subpath.
                    if (OnHotspot(point.X, point.Y, pathList.ControlPoints[0]))
                    {
                        editingSubpathIndex = i;
                        hotspotIndex = 0;
                        status = MoveStatus.OnBezierEndPoint;
                        return;
                    }
                    if (OnHotspot(point.X, point.Y, pathList.ControlPoints[3]))
                    {
                        editingSubpathIndex = i;
                        hotspotIndex = 3;
                        status = MoveStatus.OnBezierEndPoint;
                        return;
                    }
                }
                // Outline hits use half the selection pixel distance, converted to drawing units,
                // as the tolerance.
                if (OnShape(point.X, point.Y, sub))
                {
                    editingSubpathIndex = i;
                    // A pending point-getting drag or conversion is terminated before status is
                    // overwritten, because CancelPointGetting decides from the old status.
                    CancelPointGetting();
                    status = MoveStatus.OnSegment;
                    return;
                }
            }
        }

        /// <summary>
        /// True when the point lies within half the selection pixel distance of the given subpath
        /// shape; the public OnShape overload applies the same test to the whole path.
        /// </summary>
        private bool OnShape(float x, float y, IxtadorShape shape)
        {
            if (shape.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance / 2f))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Routes a Bezier drag: ends (0 and 3) move together with their handles, while handles (1
        /// and 2) follow the joint's connection mode.
        /// </summary>
        private void ChangePoint(IxtadorBezierPath bezierPath, IxtadorPoint hotspotPoint)
        {
            if (hotspotIndex == 0 || hotspotIndex == 3)
            {
                ChangeBezier(bezierPath, hotspotPoint);
            }
            else
            {
                ChangePath(bezierPath, hotspotPoint);
            }
        }

        /// <summary>
        /// Moves a Bezier end to hotspotPoint and shifts the handle beside it by the same offset,
        /// which keeps the curve's tangent at that end. At the path's first or last end, only this
        /// subpath changes. At an inner joint whose neighbour is also a Bezier, the neighbour's
        /// matching end and handle move by the same offset; if the neighbour is another kind, only
        /// the end moves. Example: end (0,0) dragged to (2,1) with handle (1,1) moves the handle to
        /// (3,2).
        /// </summary>
        private void ChangeBezier(IxtadorBezierPath bezierPath, IxtadorPoint hotspotPoint)
        {
            IxtadorPoint temPoint = new IxtadorPoint();
            IxtadorPoint point1;
            if (hotspotIndex == 0)
            {
                if (editingSubpathIndex == 0)
                {
                    temPoint = bezierPath.ControlPoints[hotspotIndex];
                    float dx = hotspotPoint.X - temPoint.X;
                    float dy = hotspotPoint.Y - temPoint.Y;
                    point1 = bezierPath.ControlPoints[hotspotIndex + 1];
                    // dx and dy are taken before the end is reassigned, so the handle receives the
                    // full offset.
                    bezierPath.ControlPoints[hotspotIndex + 1].Set(point1.X + dx, point1.Y + dy);
                    bezierPath.ControlPoints[hotspotIndex].Set(hotspotPoint);
                    endEditingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                    return;
                }
            }
            // With four control points this is index 3. It applies only on the last subpath, where
            // no neighbour follows.
            if (hotspotIndex == bezierPath.ControlPoints.Count - 1)
            {
                if (editingSubpathIndex == editingPath.Subpaths.Count - 1)
                {
                    temPoint = bezierPath.ControlPoints[hotspotIndex];
                    float dx = hotspotPoint.X - temPoint.X;
                    float dy = hotspotPoint.Y - temPoint.Y;
                    point1 = bezierPath.ControlPoints[hotspotIndex - 1];
                    bezierPath.ControlPoints[hotspotIndex - 1].Set(point1.X + dx, point1.Y + dy);
                    bezierPath.ControlPoints[hotspotIndex].Set(hotspotPoint);
                    endEditingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                    return;
                }
            }
            // An inner joint reached from this subpath's start. When the previous subpath is a
            // Bezier, its end (3) and its handle (2) move with the joint.
            if (hotspotIndex == 0 && editingSubpathIndex != 0)
            {
                IxtadorPoint mTemPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex - 1);
                IxtadorShape sub = endEditingPath.Subpaths[editingSubpathIndex - 1].GetShape(mTemPoint);
                if (sub.ShapeType == IxtadorShapeType.BezierPath)
                {
                    temPoint = bezierPath.ControlPoints[hotspotIndex];
                    float dx = hotspotPoint.X - temPoint.X;
                    float dy = hotspotPoint.Y - temPoint.Y;
                    bezierPath.ControlPoints[hotspotIndex].Set(hotspotPoint);
                    point1 = bezierPath.ControlPoints[hotspotIndex + 1];
                    bezierPath.ControlPoints[hotspotIndex + 1].Set(point1.X + dx, point1.Y + dy);
                    endEditingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                    IxtadorBezierPath subPath = (IxtadorBezierPath)sub;
                    // The previous handle's old position is copied before it is overwritten, then
                    // shifted by the same offset.
                    point1 = new IxtadorPoint(subPath.ControlPoints[2]);
                    subPath.ControlPoints[3].Set(hotspotPoint);
                    subPath.ControlPoints[2].Set(point1.X + dx, point1.Y + dy);
                    endEditingPath.Subpaths[editingSubpathIndex - 1].SetShape(subPath);
                    return;
                }
                bezierPath.ControlPoints[hotspotIndex].Set(hotspotPoint);
                endEditingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                return;
            }
            // An inner joint reached from this subpath's end. When the next subpath is a Bezier,
            // its start (0) and its handle (1) move with the joint.
            if (hotspotIndex == 3)
            {
                if (editingSubpathIndex != editingPath.Subpaths.Count - 1)
                {
                    IxtadorPoint mTemPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex + 1);
                    IxtadorShape sub = endEditingPath.Subpaths[editingSubpathIndex + 1].GetShape(mTemPoint);
                    if (sub.ShapeType == IxtadorShapeType.BezierPath)
                    {
                        // The end's old position is copied first so the offset survives the Set
                        // that follows.
                        temPoint = new IxtadorPoint(bezierPath.ControlPoints[hotspotIndex]);
                        float dx = hotspotPoint.X - temPoint.X;
                        float dy = hotspotPoint.Y - temPoint.Y;
                        point1 = bezierPath.ControlPoints[hotspotIndex - 1];
                        bezierPath.ControlPoints[hotspotIndex - 1].Set(point1.X + dx, point1.Y + dy);
                        bezierPath.ControlPoints[hotspotIndex].Set(hotspotPoint);
                        endEditingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                        IxtadorBezierPath subPath = (IxtadorBezierPath)sub;
                        subPath.ControlPoints[0].Set(hotspotPoint);
                        subPath.ControlPoints[1].Set(subPath.ControlPoints[1].X + dx, subPath.ControlPoints[1].Y + dy);
                        endEditingPath.Subpaths[editingSubpathIndex + 1].SetShape(subPath);
                        return;
                    }
                    // The next subpath is not a Bezier, so only this end moves and no neighbouring
                    // handle is touched.
                    bezierPath.ControlPoints[hotspotIndex].Set(hotspotPoint);
                    endEditingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                }
            }
        }

        /// <summary>
        /// Moves Bezier handle 1 or 2. Handle 1 sits beside the joint with the previous subpath,
        /// and handle 2 beside the joint with the next. When that neighbour is a Bezier, the
        /// joint's EndConnectionMode decides how the neighbour's handle across the joint follows.
        /// Cusp leaves it alone, Smooth (ChangePointsWithC1) keeps it opposite at its own length,
        /// and Symmetrical (ChangePointWithC2) mirrors it. Without a Bezier neighbour, the handle
        /// simply moves.
        /// </summary>
        private void ChangePath(IxtadorBezierPath bezierPath, IxtadorPoint hotspotPoint)
        {
            bool changed = false;
            BezierConnectionMode mode = BezierConnectionMode.Cusp;
            if (hotspotIndex == 1)
            {
                if (editingSubpathIndex != 0)
                {
                    IxtadorPoint mTemPoint = PathEditingAction.GetSubpathStartPoint(endEditingPath, editingSubpathIndex - 1);
                    IxtadorShape sub = endEditingPath.Subpaths[editingSubpathIndex - 1].GetShape(mTemPoint);
                    if (sub.ShapeType == IxtadorShapeType.BezierPath)
                    {
                        IxtadorBezierPath subpath = (IxtadorBezierPath)sub;
                        // A joint's mode is stored on the subpath that ends there, so handle 1
                        // reads the previous subpath's mode.
                        mode = ((BezierSubpath)endEditingPath.Subpaths[editingSubpathIndex - 1]).EndConnectionMode;
                        switch (mode)
                        {
                            case BezierConnectionMode.Cusp:
                                {
                                    bezierPath.ControlPoints[hotspotIndex].Set(hotspotPoint);
                                    break;
                                }
                            case BezierConnectionMode.Smooth:
                                {
                                    // Writes both the dragged handle and the previous subpath's
                                    // handle 2.
                                    ChangePointsWithC1(bezierPath, subpath, hotspotIndex, hotspotPoint);
                                    endEditingPath.Subpaths[editingSubpathIndex - 1].SetShape(subpath);
                                    break;
                                }
                            case BezierConnectionMode.Symmetrical:
                                {
                                    ChangePointWithC2(bezierPath, subpath, hotspotIndex, hotspotPoint);
                                    endEditingPath.Subpaths[editingSubpathIndex - 1].SetShape(subpath);
                                    break;
                                }
                        }
                        // changed stops the plain fallback below from running again; both subpaths
                        // are written back.
                        changed = true;
                        endEditingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                        endEditingPath.Subpaths[editingSubpathIndex - 1].SetShape(subpath);
                    }
                }
            }
            else if (hotspotIndex == 2)
            {
                if (editingSubpathIndex != endEditingPath.Subpaths.Count - 1)
                {
                    IxtadorPoint mTemPoint = PathEditingAction.GetSubpathStartPoint(endEditingPath, editingSubpathIndex + 1);
                    IxtadorShape sub = endEditingPath.Subpaths[editingSubpathIndex + 1].GetShape(mTemPoint);
                    if (sub.ShapeType == IxtadorShapeType.BezierPath)
                    {
                        IxtadorBezierPath subpath = (IxtadorBezierPath)sub;
                        // For handle 2 the joint is this subpath's own end, so this subpath's mode
                        // is read.
                        mode = ((BezierSubpath)endEditingPath.Subpaths[editingSubpathIndex]).EndConnectionMode;
                        switch (mode)
                        {
                            case BezierConnectionMode.Cusp:
                                {
                                    bezierPath.ControlPoints[hotspotIndex].Set(hotspotPoint);
                                    break;
                                }
                            case BezierConnectionMode.Smooth:
                                {
                                    ChangePointsWithC1(bezierPath, subpath, hotspotIndex, hotspotPoint);
                                    endEditingPath.Subpaths[editingSubpathIndex + 1].SetShape(subpath);
                                    break;
                                }
                            case BezierConnectionMode.Symmetrical:
                                {
                                    ChangePointWithC2(bezierPath, subpath, hotspotIndex, hotspotPoint);
                                    endEditingPath.Subpaths[editingSubpathIndex + 1].SetShape(subpath);
                                    break;
                                }
                        }
                        changed = true;
                        endEditingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                        endEditingPath.Subpaths[editingSubpathIndex + 1].SetShape(subpath);
                    }
                }
            }
            // First or last subpath, or a neighbour that is not a Bezier: only the dragged handle
            // moves.
            if (!changed)
            {
                bezierPath.ControlPoints[hotspotIndex].Set(hotspotPoint);
                endEditingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
            }
        }

        /// <summary>
        /// Symmetric joint: sets the dragged handle and places the neighbour's handle on the far
        /// side of the joint at the same distance. ang is the direction from the dragged point
        /// toward the joint, following how FindAngle is called with the from-point first elsewhere
        /// in this file. Stepping r from the joint along that direction therefore reflects the
        /// dragged handle. Example: joint (0,0) with the handle dragged to (2,1) puts the neighbour
        /// handle at (−2,−1).
        /// </summary>
        private static void ChangePointWithC2(IxtadorBezierPath current, IxtadorBezierPath subpath, int hotspotIndex, IxtadorPoint point)
        {
            IList<IxtadorPoint> regionVertices = current.ControlPoints;
            float ang, r;
            IxtadorPoint curPoint;
            if (hotspotIndex == 1)
            {
                // Handle 1 pivots on control point 0 and pairs with the previous subpath's handle
                // 2.
                curPoint = regionVertices[hotspotIndex - 1];
                ang = IxtadorPoint.FindAngle(point, curPoint);
                r = IxtadorPoint.Distance(curPoint, point);
                IxtadorPoint point1 = new IxtadorPoint();
                point1.X = (float)(curPoint.X + r * Math.Cos(ang));
                point1.Y = (float)(curPoint.Y + r * Math.Sin(ang));
                regionVertices[hotspotIndex].Set(point);
                subpath.ControlPoints[2].Set(point1);
                return;
            }
            if (hotspotIndex == 2)
            {
                // Handle 2 pivots on control point 3 and pairs with the next subpath's handle 1.
                curPoint = regionVertices[hotspotIndex + 1];
                ang = IxtadorPoint.FindAngle(point, curPoint);
                r = IxtadorPoint.Distance(curPoint, point);
                IxtadorPoint point1 = new IxtadorPoint();
                point1.X = (float)(curPoint.X + r * Math.Cos(ang));
                point1.Y = (float)(curPoint.Y + r * Math.Sin(ang));
                regionVertices[hotspotIndex].Set(point);
                subpath.ControlPoints[1].Set(point1);
            }
        }

        /// <summary>
        /// Smooth joint: as in ChangePointWithC2, the neighbour's handle is placed on the far side
        /// of the joint along the line from the dragged handle. Here it keeps its own previous
        /// distance from the joint, so only its direction changes. Example: joint (0,0), neighbour
        /// handle (−3,0), handle dragged to (0,2): the neighbour moves to (0,−3).
        /// </summary>
        private static void ChangePointsWithC1(IxtadorBezierPath current, IxtadorBezierPath subpath, int hotspotIndex, IxtadorPoint point)
        {
            IList<IxtadorPoint> regionVertices = current.ControlPoints;
            float ang, r;
            IxtadorPoint curPoint;
            if (hotspotIndex == 1)
            {
                curPoint = regionVertices[hotspotIndex - 1];
                IxtadorPoint point1 = new IxtadorPoint();
                point1.Set(subpath.ControlPoints[2]);
                ang = IxtadorPoint.FindAngle(point, curPoint);
                // r is the neighbour handle's current length, read from a copy before anything is
                // changed.
                r = IxtadorPoint.Distance(curPoint, point1);
                IxtadorPoint point2 = new IxtadorPoint();
                point2.X = (float)(curPoint.X + r * Math.Cos(ang));
                point2.Y = (float)(curPoint.Y + r * Math.Sin(ang));
                regionVertices[hotspotIndex].Set(point);
                subpath.ControlPoints[2].Set(point2);
                return;
            }
            if (hotspotIndex == 2)
            {
                curPoint = regionVertices[hotspotIndex + 1];
                IxtadorPoint point1 = new IxtadorPoint();
                point1.Set(subpath.ControlPoints[1]);
                ang = IxtadorPoint.FindAngle(point, curPoint);
                r = IxtadorPoint.Distance(curPoint, point1);
                IxtadorPoint point2 = new IxtadorPoint();
                point2.X = (float)(curPoint.X + r * Math.Cos(ang));
                point2.Y = (float)(curPoint.Y + r * Math.Sin(ang));
                regionVertices[hotspotIndex].Set(point);
                subpath.ControlPoints[1].Set(point2);
            }
        }

        /// <summary>
        /// Maps a flat PathPoints index back to the subpath and point it came from, counting points
        /// the same way PathPoints adds them (all but each subpath's first). Index 0 is the path
        /// start and is reported as (0, 0). When the index lies past the last point, it returns
        /// false with both outputs 0. Example: for a start, a three-vertex polyline and an arc,
        /// index 4 counts 1–2 in the polyline and 3–4 in the arc, giving subpath 1, point 2, the
        /// arc end.
        /// </summary>
        private bool GetMultipleSelection(int index, out int subpathIndex, out int pointIndex)
        {
            bool changed = false;
            subpathIndex = 0;
            pointIndex = 0;

            if (index == 0)
            {
                subpathIndex = 0;
                pointIndex = 0;
                changed = true;
            }
            if (!changed)
            {
                var subpaths = editingPath.Subpaths;
                IxtadorPoint temPoint;
                int ctr = 0;
                for (int i = 0; i < subpaths.Count; i++)
                {
                    temPoint = PathEditingAction.GetSubpathStartPoint(editingPath, i);
                    IxtadorShape temSubpath = subpaths[i].GetShape(temPoint);
                    switch (temSubpath.ShapeType)
                    {
                        case IxtadorShapeType.Polyline:
                            IxtadorPolyline polyline = (IxtadorPolyline)temSubpath;
                            for (int j = 1; j < polyline.Vertices.Count; j++)
                            {
                                ctr++;
                                // The loop does not stop on a match, but later points only raise
                                // ctr past index, so the first match stands.
                                if (ctr == index)
                                {
                                    subpathIndex = i;
                                    pointIndex = j;
                                    changed = true;
                                }
                            }
                            break;
                        case IxtadorShapeType.EllipticalArc:
                            var arcVertices = GetArcVertices((IxtadorEllipticalArc)temSubpath);
                            for (int j = 1; j < arcVertices.Count; j++)
                            {
                                ctr++;
                                if (ctr == index)
                                {
                                    subpathIndex = i;
                                    pointIndex = j;
                                    changed = true;
                                }
                            }
                            break;
                        case IxtadorShapeType.BezierPath:
                            var bezierPath = (IxtadorBezierPath)temSubpath;
                            for (int j = 1; j < bezierPath.ControlPoints.Count; j++)
                            {
                                ctr++;
                                if (ctr == index)
                                {
                                    subpathIndex = i;
                                    pointIndex = j;
                                    changed = true;
                                }
                            }
                            break;
                    }
                }
            }
            return changed;
        }

        /// <summary>
        /// Decides whether a right-clicked Bezier end is an inner joint whose other side is also a
        /// Bezier. The path's very start (subpath 0, point 0) and very end (last subpath, point 3)
        /// are excluded. Otherwise point 0 needs a Bezier before it and point 3 needs a Bezier
        /// after it.
        /// </summary>
        private bool CanChangeConnectionMode()
        {
            bool result = false;
            if (editingSubpathIndex != 0 || hotspotIndex != 0)
            {
                if (editingSubpathIndex != editingPath.Subpaths.Count - 1 || hotspotIndex != 3)
                {
                    // && binds tighter than ||, so each index is paired with its own neighbour
                    // test.
                    if (hotspotIndex == 0 && endEditingPath.Subpaths[editingSubpathIndex - 1].SubpathType == SubpathType.BezierPath
                        || hotspotIndex == 3 && endEditingPath.Subpaths[editingSubpathIndex + 1].SubpathType == SubpathType.BezierPath)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Converts one subpath on a clone of source and returns the clone. It returns null when
        /// the conversion does not apply (for example, a polyline to a line) or when the points lie
        /// on no circle. clickPoint picks the polyline segment and the spot to bend on a new
        /// Bezier, and currentPoint is where the curve is pulled to. The source is not changed, so
        /// MouseMove can call this on every move to preview.
        /// </summary>
        private static IxtadorPath ConvertSubpath(IxtadorPath source, int subpathIndex, IxtadorPoint clickPoint, IxtadorPoint currentPoint, ConversionKind kind)
        {
            IxtadorPath path = (IxtadorPath)source.Clone();
            bool changed = false;
            IxtadorPoint startPoint = GetSubpathStartPoint(source, subpathIndex);
            IxtadorShape shape = source.Subpaths[subpathIndex].GetShape(startPoint);
            switch (shape.ShapeType)
            {
                case IxtadorShapeType.Polyline:
                    {
                        // A polyline converts only the segment under clickPoint, so one subpath
                        // can become up to three.
                        List<Subpath> replacements = ConvertPolyline((IxtadorPolyline)shape, clickPoint, currentPoint, kind);
                        if (replacements.Count > 0)
                        {
                            // The original is removed and the pieces are inserted in order at the
                            // same index, which shifts later subpaths back.
                            path.Subpaths.RemoveAt(subpathIndex);
                            for (int n = 0; n < replacements.Count; n++)
                            {
                                path.Subpaths.Insert(subpathIndex + n, replacements[n]);
                            }
                            changed = true;
                        }
                        break;
                    }
                case IxtadorShapeType.EllipticalArc:
                    {
                        Subpath replacement = ConvertArc((IxtadorEllipticalArc)shape, clickPoint, currentPoint, kind);
                        if (replacement != null)
                        {
                            // Arcs and Beziers map to exactly one replacement subpath.
                            path.Subpaths[subpathIndex] = replacement;
                            changed = true;
                        }
                        break;
                    }
                case IxtadorShapeType.BezierPath:
                    {
                        Subpath replacement = ConvertBezier((IxtadorBezierPath)shape, currentPoint, kind);
                        if (replacement != null)
                        {
                            path.Subpaths[subpathIndex] = replacement;
                            changed = true;
                        }
                        break;
                    }
            }
            if (!changed)
            {
                return null;
            }
            return path;
        }

        /// <summary>
        /// Converts an arc either to a straight line between its ends or to a cubic Bezier. The
        /// Bezier starts straight, with its handles on the ends, and is then bent so its point
        /// nearest clickPoint goes to currentPoint. An Arc target gives null.
        /// </summary>
        private static Subpath ConvertArc(IxtadorEllipticalArc arc, IxtadorPoint clickPoint, IxtadorPoint currentPoint, ConversionKind kind)
        {
            Subpath result = null;
            // The ends are evaluated at StartAngle and at StartAngle + SweepAngle, with minor
            // radius MajorLength·RatioMinorMajor.
            IxtadorPoint start = EllipseUtil.FindPointOnEllipticalArc(arc.StartAngle, arc.RotationAngle, arc.MajorLength, arc.MajorLength * arc.RatioMinorMajor, arc.Center);
            IxtadorPoint end = EllipseUtil.FindPointOnEllipticalArc(arc.StartAngle + arc.SweepAngle, arc.RotationAngle, arc.MajorLength, arc.MajorLength * arc.RatioMinorMajor, arc.Center);
            if (kind == ConversionKind.Line)
            {
                List<IxtadorPoint> points = new List<IxtadorPoint>();
                points.Add(start);
                points.Add(end);
                result = new PolylineSubpath(points);
            }
            else if (kind == ConversionKind.Bezier)
            {
                // Each control point is a separate new point, so bending the handles does not move
                // the ends.
                IxtadorBezierPath bezierPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                bezierPath.ControlPoints.Add(new IxtadorPoint(start));
                bezierPath.ControlPoints.Add(new IxtadorPoint(start));
                bezierPath.ControlPoints.Add(new IxtadorPoint(end));
                bezierPath.ControlPoints.Add(new IxtadorPoint(end));
                DeformBezier(bezierPath, clickPoint, currentPoint);
                result = new BezierSubpath(bezierPath);
            }
            return result;
        }

        /// <summary>
        /// Converts a Bezier either to the straight line between control points 0 and 3, or to a
        /// circular arc from 0 through currentPoint to 3. It returns null for a Bezier target, for
        /// an empty control-point list, or when the three points lie on no circle.
        /// </summary>
        private static Subpath ConvertBezier(IxtadorBezierPath bezierPath, IxtadorPoint currentPoint, ConversionKind kind)
        {
            Subpath result = null;
            IList<IxtadorPoint> points = bezierPath.ControlPoints;
            if (points.Count > 0)
            {
                IxtadorPoint start = points[0];
                IxtadorPoint end = points[3];
                if (kind == ConversionKind.Line)
                {
                    List<IxtadorPoint> linePoints = new List<IxtadorPoint>();
                    linePoints.Add(new IxtadorPoint(start));
                    linePoints.Add(new IxtadorPoint(end));
                    result = new PolylineSubpath(linePoints);
                }
                else if (kind == ConversionKind.Arc)
                {
                    // The arc passes through the current mouse position, so moving the mouse
                    // reshapes the preview arc.
                    IxtadorEllipticalArc arc = ArcThroughPoints(start, currentPoint, end);
                    if (arc != null)
                    {
                        result = new EllipticalArcSubpath(arc);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Splits a polyline at the segment under clickPoint and turns that segment into either an
        /// arc through currentPoint or a bent Bezier. The vertices before and after are kept as
        /// polylines when they have at least two points. Example: vertices v0–v3 with a click on
        /// segment 1 give a [v0,v1] polyline, a converted v1→v2 piece and a [v2,v3] polyline; a
        /// click on segment 0 drops the one-point part before it. Returns an empty list when
        /// nothing was converted, including for a Line target.
        /// </summary>
        private static List<Subpath> ConvertPolyline(IxtadorPolyline polyline, IxtadorPoint clickPoint, IxtadorPoint currentPoint, ConversionKind kind)
        {
            bool converted = false;
            List<Subpath> result = new List<Subpath>();
            List<IxtadorPoint> vertices = polyline.Vertices;
            if (vertices.Count > 0)
            {
                // The segment index is the segment of the point on the polyline nearest
                // clickPoint, as PolylineUtil projects it.
                PolylineParameter parameter = PolylineUtil.FindPolylineParameterOfProjectedPointOnPolyline(polyline, clickPoint);
                int segment = parameter.Segment;
                List<IxtadorPoint> before = new List<IxtadorPoint>();
                for (int l = 0; l <= parameter.Segment; l++)
                {
                    before.Add(new IxtadorPoint(vertices[l]));
                }
                // A click on segment 0 leaves a single vertex before it, which is not kept as a
                // polyline.
                if (before.Count > 1)
                {
                    result.Add(new PolylineSubpath(before));
                }
                if (kind == ConversionKind.Arc)
                {
                    // The segment ends at the next vertex; the modulo wraps to vertex 0 when the
                    // segment index is the last vertex.
                    IxtadorEllipticalArc arc = ArcThroughPoints(vertices[segment], currentPoint, vertices[(segment + 1) % vertices.Count]);
                    if (arc != null)
                    {
                        result.Add(new EllipticalArcSubpath(arc));
                        converted = true;
                    }
                }
                else if (kind == ConversionKind.Bezier)
                {
                    // The new Bezier starts with each handle on its end, which makes a straight
                    // curve, before DeformBezier bends it.
                    IxtadorBezierPath bezierPath = (IxtadorBezierPath)ShapeFactory.CreateShape(IxtadorShapeType.BezierPath);
                    bezierPath.ControlPoints.Add(new IxtadorPoint(vertices[segment]));
                    bezierPath.ControlPoints.Add(new IxtadorPoint(vertices[segment]));
                    bezierPath.ControlPoints.Add(new IxtadorPoint(vertices[(segment + 1) % vertices.Count]));
                    bezierPath.ControlPoints.Add(new IxtadorPoint(vertices[(segment + 1) % vertices.Count]));
                    DeformBezier(bezierPath, clickPoint, currentPoint);
                    result.Add(new BezierSubpath(bezierPath));
                    converted = true;
                }
                if (converted)
                {
                    List<IxtadorPoint> after = new List<IxtadorPoint>();
                    // The after part starts at the segment's end vertex, so it joins the converted
                    // piece.
                    for (int t = parameter.Segment + 1; t < vertices.Count; t++)
                    {
                        after.Add(new IxtadorPoint(vertices[t]));
                    }
                    if (after.Count > 1)
                    {
                        result.Add(new PolylineSubpath(after));
                    }
                }
            }
            // An arc refit can fail (null) after the before part was already added, so the list is
            // cleared to report no change.
            if (!converted)
            {
                result.Clear();
            }
            return result;
        }

        /// <summary>
        /// Pushes a point-getting action for a conversion, initialized with a copy of lastPoint.
        /// Its completion reaches mvi_Completed, which calls ApplyConversion while status is
        /// Converting.
        /// </summary>
        private void StartPointGetting()
        {
            mviAction = this.IActionReceiver.CreatePointGettingAction();
            mviAction.Tooltip = StringTable.Get(34465);
            mviAction.ActionCompleted += new EventHandler<ActionResultEventArgs>(this.mvi_Completed);
            this.IActionReceiver.PushAction(mviAction);
            mviAction.Initialize(this.IActionReceiver, lastPoint.Copy());
        }

        /// <summary>
        /// Terminates the pushed point-getting action only in the states that push one (the four
        /// hotspot drags and Converting), so in other states this call does nothing.
        /// </summary>
        private void CancelPointGetting()
        {
            if (status == MoveStatus.MovingPoint || status == MoveStatus.MovingPolyline || status == MoveStatus.MovingArc
                || status == MoveStatus.MovingBezierPath || status == MoveStatus.Converting)
            {
                mviAction.Terminate();
            }
        }

        /// <summary>
        /// Moves the first selected hotspot by (dx, dy) directly in editingPath, mapping its flat
        /// index through GetMultipleSelection. An arc midpoint refits the arc through the shifted
        /// midpoint, and an arc end moves the stored end point. Polyline vertices and Bezier
        /// control points simply shift. Returns true whenever any hotspot is selected, even when
        /// the index could not be mapped.
        /// </summary>
        private bool ChangeMultiplePoints(float dx, float dy)
        {
            bool changed = false;
            int subpathIndex = 0;
            int pointIndex = 0;
            if (SelectedHotspots.Count > 0)
            {
                int index = 0;
                // Only the first entry of SelectedHotspots is used; the selection methods in this
                // class add a hotspot only when none is selected.
                int item = SelectedHotspots[index].Index;
                if (GetMultipleSelection(item, out subpathIndex, out pointIndex))
                {
                    if (subpathIndex == 0 && pointIndex == 0)
                    {
                        editingPath.StartPoint.X = editingPath.StartPoint.X + dx;
                        editingPath.StartPoint.Y = editingPath.StartPoint.Y + dy;
                    }
                    else
                    {
                        IxtadorPoint startPoint = GetSubpathStartPoint(editingPath, subpathIndex);
                        IxtadorShape sub = editingPath.Subpaths[subpathIndex].GetShape(startPoint);
                        switch (sub.ShapeType)
                        {
                            case IxtadorShapeType.Polyline:
                                {
                                    IxtadorPolyline polyline = (IxtadorPolyline)sub;
                                    IxtadorPoint vertex = polyline.Vertices[pointIndex];
                                    vertex.X = vertex.X + dx;
                                    vertex.Y = vertex.Y + dy;
                                    editingPath.Subpaths[subpathIndex].SetShape(polyline);
                                    break;
                                }
                            case IxtadorShapeType.EllipticalArc:
                                {
                                    // Arc hotspot 1 is the midpoint. It is computed with the same
                                    // formula as GetArcVertices and shifted by the offset before
                                    // the refit.
                                    if (pointIndex == 1)
                                    {
                                        EllipticalArcSubpath arcSubpath = (EllipticalArcSubpath)editingPath.Subpaths[subpathIndex];
                                        IxtadorPoint arcStartPoint = GetSubpathStartPoint(editingPath, subpathIndex);
                                        IxtadorPoint arcEndPoint = arcSubpath.SubpathEndPoint;
                                        IxtadorEllipticalArc arc = (IxtadorEllipticalArc)arcSubpath.GetShape(arcStartPoint);
                                        float deg = arc.StartAngle + arc.SweepAngle / 2f;
                                        float v0x = (float)(arc.Center.X + arc.MajorLength * Math.Cos(deg) * Math.Cos(arc.RotationAngle)
                                                - arc.RatioMinorMajor * arc.MajorLength * Math.Sin(deg) * Math.Sin(arc.RotationAngle));
                                        float v0y = (float)(arc.Center.Y + arc.MajorLength * Math.Cos(deg) * Math.Sin(arc.RotationAngle)
                                                + arc.RatioMinorMajor * arc.MajorLength * Math.Sin(deg) * Math.Cos(arc.RotationAngle));
                                        IxtadorPoint midPoint = new IxtadorPoint(v0x + dx, v0y + dy);
                                        IxtadorPoint newCenterPoint = GetCircleCenter(arcStartPoint, arcEndPoint, midPoint);
                                        if (newCenterPoint != null)
                                        {
                                            // The refit starts in the arc's current sweep
                                            // direction, as it does in ChangePoint.
                                            bool swap = arc.SweepAngle > 0f;
                                            IxtadorEllipticalArc newArc = CreateArc(arcStartPoint, midPoint, arcEndPoint, newCenterPoint, swap);
                                            if (newArc != null)
                                            {
                                                editingPath.Subpaths[subpathIndex].SetShape(newArc);
                                            }
                                        }
                                    }
                                    else if (pointIndex == 2)
                                    {
                                        EllipticalArcSubpath arcSubpath = (EllipticalArcSubpath)editingPath.Subpaths[subpathIndex];
                                        arcSubpath.EndPoint.X = arcSubpath.EndPoint.X + dx;
                                        arcSubpath.EndPoint.Y = arcSubpath.EndPoint.Y + dy;
                                    }
                                    break;
                                }
                            case IxtadorShapeType.BezierPath:
                                {
                                    IxtadorBezierPath bezierPath = (IxtadorBezierPath)sub;
                                    IxtadorPoint bezierPoint = bezierPath.ControlPoints[pointIndex];
                                    bezierPoint.X = bezierPoint.X + dx;
                                    bezierPoint.Y = bezierPoint.Y + dy;
                                    editingPath.Subpaths[subpathIndex].SetShape(bezierPath);
                                    break;
                                }
                        }
                    }
                }
                changed = true;
            }
            return changed;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// Handles completion of a point-getting action pushed by GetHotSpot or StartPointGetting.
        /// The action is always removed from the receiver first, and a cancel stops there. After a
        /// hotspot drag, the acquired point is applied to endEditingPath, and the whole start point
        /// and subpath list are copied into editingPath under one undo token. While Converting,
        /// ApplyConversion runs instead.
        /// </summary>
        private void mvi_Completed(object sender, ActionResultEventArgs e)
        {
            this.IActionReceiver.RemoveAction(mviAction);
            // On cancel, status is left unchanged and nothing is copied back.
            if (e.Canceled)
            {
                return;
            }

            if (status == MoveStatus.MovingPoint || status == MoveStatus.MovingPolyline ||
                status == MoveStatus.MovingArc || status == MoveStatus.MovingBezierPath)
            {
                // The final point is applied once more so the commit uses the acquired point, not
                // only the last mouse move.
                ChangePoint(mviAction.AcquiredPoint);
                // EditedFinish makes the next left press simply return to None.
                status = MoveStatus.EditedFinish;
                // The clone is taken before any copying, so the undo command holds the previous
                // shape.
                IxtadorShape oldShape = this.editingPath.Clone();
                ActionToken mviToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(34424));
                this.editingPath.StartPoint.Set(this.endEditingPath.StartPoint);

                // Subpaths are replaced as a whole rather than patched, so edits that touched
                // neighbouring subpaths at Bezier joints are carried over together.
                this.editingPath.Subpaths.Clear();
                this.editingPath.AddSubpaths(PathEditingAction.CopySubpath(endEditingPath.Subpaths));

                editingPath.InvalidateShape();
                this.IActionReceiver.ShapePropertyChanged(editingPath);
                ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                mviToken.AddCommand(command);
                this.IActionReceiver.UndoRedoStack.ReturnToken(mviToken);

                // endEditingPath is recloned from the committed shape so the next preview starts
                // from it.
                this.endEditingPath = (IxtadorPath)this.editingPath.Clone();

                this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                return;
            }
            if (status == MoveStatus.Converting)
            {
                ApplyConversion();
            }
        }

        /// <summary>
        /// Closes an open path as one undoable change. An already closed path is left as it is, and
        /// the menu shows this item only for open paths.
        /// </summary>
        private void ConnectPath_Click(object sender, EventArgs e)
        {
            if (!editingPath.IsClosed)
            {
                IxtadorShape oldShape = editingPath.Clone();
                ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(34424));
                editingPath.Closed = true;
                editingPath.InvalidateShape();
                this.IActionReceiver.ShapePropertyChanged(editingPath);
                ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                token.AddCommand(command);
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }

        /// <summary>
        /// Opens a closed path as one undoable change; the menu offers this item only for closed
        /// paths.
        /// </summary>
        private void BreakPath_Click(object sender, EventArgs e)
        {
            if (editingPath.IsClosed)
            {
                IxtadorShape oldShape = editingPath.Clone();
                ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(34424));
                editingPath.Closed = false;
                editingPath.InvalidateShape();
                this.IActionReceiver.ShapePropertyChanged(editingPath);
                ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                token.AddCommand(command);
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);
            }
        }

        /// <summary>
        /// Sets the right-clicked Bezier subpath's EndConnectionMode to Cusp without moving any
        /// control point.
        /// </summary>
        private void ConnectionModeNone_Click(object sender, EventArgs e)
        {
            IxtadorPoint startPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex);
            if (endEditingPath.Subpaths[editingSubpathIndex].GetShape(startPoint).ShapeType == IxtadorShapeType.BezierPath)
            {
                // Only Bezier ends carry a connection mode, so handle positions (1 and 2) are
                // ignored.
                if (hotspotIndex == 0 || hotspotIndex == 3)
                {
                    IxtadorShape oldShape = editingPath.Clone();
                    ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(34424));
                    ((BezierSubpath)editingPath.Subpaths[editingSubpathIndex]).EndConnectionMode = BezierConnectionMode.Cusp;
                    editingPath.InvalidateShape();
                    this.IActionReceiver.ShapePropertyChanged(editingPath);
                    ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                    token.AddCommand(command);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                }
            }
        }

        /// <summary>
        /// Sets the joint to Smooth and aligns the handle across the joint with the handle on this
        /// side, keeping the moved handle's own length. At end 0, this subpath's handle 1 is turned
        /// to continue the line from the previous subpath's handle 2 through the joint. At end 3,
        /// the next subpath's handle 1 is turned to continue the line from this subpath's handle 2.
        /// The mode change and the alignment form one undo step.
        /// </summary>
        private void ConnectionModeC1_Click(object sender, EventArgs e)
        {
            IxtadorPoint startPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex);
            IxtadorShape shape = endEditingPath.Subpaths[editingSubpathIndex].GetShape(startPoint);
            if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;
                if (hotspotIndex == 0 || hotspotIndex == 3)
                {
                    // The undo clone is taken before the mode is set, so undo restores both the
                    // mode and the handle.
                    IxtadorShape oldShape = editingPath.Clone();
                    ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(34424));
                    ((BezierSubpath)editingPath.Subpaths[editingSubpathIndex]).EndConnectionMode = BezierConnectionMode.Smooth;
                    if (hotspotIndex == 0)
                    {
                        if (editingSubpathIndex != 0)
                        {
                            startPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex - 1);
                            IxtadorShape previous = editingPath.Subpaths[editingSubpathIndex - 1].GetShape(startPoint);
                            if (previous.ShapeType == IxtadorShapeType.BezierPath)
                            {
                                IxtadorPoint previousControl = new IxtadorPoint(((IxtadorBezierPath)previous).ControlPoints[2]);
                                IxtadorPoint joint = new IxtadorPoint(bezierPath.ControlPoints[hotspotIndex]);
                                IxtadorPoint control = new IxtadorPoint(bezierPath.ControlPoints[hotspotIndex + 1]);
                                float ang = IxtadorPoint.FindAngle(previousControl, joint);
                                // r is this subpath's own handle length, so only the handle's
                                // direction changes. Example: previous handle (−2,0), joint (0,0)
                                // and own handle (0,3) turn the own handle to (3,0).
                                float r = IxtadorPoint.Distance(control, joint);
                                control.X = (float)(joint.X + r * Math.Cos(ang));
                                control.Y = (float)(joint.Y + r * Math.Sin(ang));
                                bezierPath.ControlPoints[hotspotIndex + 1] = new IxtadorPoint(control);
                                editingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                            }
                        }
                    }
                    else if (hotspotIndex == 3)
                    {
                        if (editingSubpathIndex != editingPath.Subpaths.Count - 1)
                        {
                            startPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex + 1);
                            IxtadorShape next = editingPath.Subpaths[editingSubpathIndex + 1].GetShape(startPoint);
                            if (next.ShapeType == IxtadorShapeType.BezierPath)
                            {
                                IxtadorBezierPath nextPath = (IxtadorBezierPath)next;
                                IxtadorPoint control = new IxtadorPoint(bezierPath.ControlPoints[2]);
                                IxtadorPoint joint = new IxtadorPoint(bezierPath.ControlPoints[hotspotIndex]);
                                IxtadorPoint nextControl = new IxtadorPoint(nextPath.ControlPoints[1]);
                                float ang = IxtadorPoint.FindAngle(control, joint);
                                // The next subpath's handle keeps its length and only turns.
                                float r = IxtadorPoint.Distance(nextControl, joint);
                                nextControl.X = (float)(joint.X + r * Math.Cos(ang));
                                nextControl.Y = (float)(joint.Y + r * Math.Sin(ang));
                                nextPath.ControlPoints[1] = new IxtadorPoint(nextControl);
                                editingPath.Subpaths[editingSubpathIndex + 1].SetShape(nextPath);
                            }
                        }
                    }
                    editingPath.InvalidateShape();
                    this.IActionReceiver.ShapePropertyChanged(editingPath);
                    ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                    token.AddCommand(command);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                }
            }
        }

        /// <summary>
        /// Sets the joint to Symmetrical and mirrors the handle on the far side of the joint, so
        /// both handles have the same length in opposite directions; this is one undo step.
        /// </summary>
        private void ConnectionModeC2_Click(object sender, EventArgs e)
        {
            IxtadorPoint startPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex);
            IxtadorShape shape = endEditingPath.Subpaths[editingSubpathIndex].GetShape(startPoint);
            if (shape.ShapeType == IxtadorShapeType.BezierPath)
            {
                IxtadorBezierPath bezierPath = (IxtadorBezierPath)shape;
                if (hotspotIndex == 0 || hotspotIndex == 3)
                {
                    IxtadorShape oldShape = editingPath.Clone();
                    ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(34424));
                    ((BezierSubpath)editingPath.Subpaths[editingSubpathIndex]).EndConnectionMode = BezierConnectionMode.Symmetrical;
                    if (hotspotIndex == 0 && editingSubpathIndex != 0)
                    {
                        startPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex - 1);
                        IxtadorShape previous = editingPath.Subpaths[editingSubpathIndex - 1].GetShape(startPoint);
                        if (previous.ShapeType == IxtadorShapeType.BezierPath)
                        {
                            IxtadorPoint previousControl = new IxtadorPoint(((IxtadorBezierPath)previous).ControlPoints[2]);
                            IxtadorPoint joint = new IxtadorPoint(bezierPath.ControlPoints[hotspotIndex]);
                            IxtadorPoint control = new IxtadorPoint(bezierPath.ControlPoints[hotspotIndex + 1]);
                            float ang = IxtadorPoint.FindAngle(previousControl, joint);
                            // Unlike the Smooth case, r is the previous handle's length, so the
                            // result is its exact reflection. Example: previous handle (−2,0) and
                            // joint (0,0) make handle 1 (2,0).
                            float r = IxtadorPoint.Distance(previousControl, joint);
                            control.X = (float)(joint.X + r * Math.Cos(ang));
                            control.Y = (float)(joint.Y + r * Math.Sin(ang));
                            bezierPath.ControlPoints[hotspotIndex + 1] = new IxtadorPoint(control);
                            editingPath.Subpaths[editingSubpathIndex].SetShape(bezierPath);
                        }
                    }
                    else if (hotspotIndex == 3)
                    {
                        if (editingSubpathIndex != editingPath.Subpaths.Count - 1)
                        {
                            startPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex + 1);
                            IxtadorShape next = editingPath.Subpaths[editingSubpathIndex + 1].GetShape(startPoint);
                            if (next.ShapeType == IxtadorShapeType.BezierPath)
                            {
                                IxtadorBezierPath nextPath = (IxtadorBezierPath)next;
                                IxtadorPoint control = new IxtadorPoint(bezierPath.ControlPoints[2]);
                                IxtadorPoint joint = new IxtadorPoint(bezierPath.ControlPoints[hotspotIndex]);
                                IxtadorPoint nextControl = new IxtadorPoint(nextPath.ControlPoints[1]);
                                float ang = IxtadorPoint.FindAngle(control, joint);
                                // The next subpath's handle 1 becomes the reflection of this
                                // subpath's handle 2 through the joint.
                                float r = IxtadorPoint.Distance(control, joint);
                                nextControl.X = (float)(joint.X + r * Math.Cos(ang));
                                nextControl.Y = (float)(joint.Y + r * Math.Sin(ang));
                                nextPath.ControlPoints[1] = new IxtadorPoint(nextControl);
                                editingPath.Subpaths[editingSubpathIndex + 1].SetShape(nextPath);
                            }
                        }
                    }
                    editingPath.InvalidateShape();
                    this.IActionReceiver.ShapePropertyChanged(editingPath);
                    ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                    token.AddCommand(command);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                }
            }
        }

        /// <summary>
        /// Conversions to an arc or a Bezier need a pull point, so they start point-getting and
        /// show a live preview; the right-click position in clickPoint chooses the segment.
        /// </summary>
        private void PolylineToArc_Click(object sender, EventArgs e)
        {
            CancelPointGetting();
            conversionKind = ConversionKind.Arc;
            status = MoveStatus.Converting;
            StartPointGetting();
        }

        private void PolylineToBezier_Click(object sender, EventArgs e)
        {
            CancelPointGetting();
            conversionKind = ConversionKind.Bezier;
            status = MoveStatus.Converting;
            StartPointGetting();
        }

        /// <summary>
        /// A line needs no extra point, so the conversion is applied at once.
        /// </summary>
        private void ArcToLine_Click(object sender, EventArgs e)
        {
            CancelPointGetting();
            conversionKind = ConversionKind.Line;
            status = MoveStatus.Converting;
            ApplyConversion();
        }

        private void ArcToBezier_Click(object sender, EventArgs e)
        {
            CancelPointGetting();
            conversionKind = ConversionKind.Bezier;
            status = MoveStatus.Converting;
            StartPointGetting();
        }

        private void BezierToLine_Click(object sender, EventArgs e)
        {
            CancelPointGetting();
            conversionKind = ConversionKind.Line;
            status = MoveStatus.Converting;
            ApplyConversion();
        }

        private void BezierToArc_Click(object sender, EventArgs e)
        {
            CancelPointGetting();
            conversionKind = ConversionKind.Arc;
            status = MoveStatus.Converting;
            StartPointGetting();
        }

        /// <summary>
        /// Replaces the shape in the document with the converted path: the old path is deleted, the
        /// new one is added and selected, and this action then reports completion. The new path is
        /// built from editingPath, the right-click point and the last mouse position. If the
        /// conversion gives nothing, the current preview clone is used in its place.
        /// </summary>
        private void ApplyConversion()
        {
            IxtadorShape shape = ConvertSubpath(editingPath, editingSubpathIndex, clickPoint, lastPoint, conversionKind);
            if (shape == null)
            {
                shape = endEditingPath;
            }
            if (shape != null)
            {
                ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(34424));
                this.IActionReceiver.ClearSelectedShapes();
                this.IActionReceiver.DeleteShapes(editingPath);
                this.IActionReceiver.AddNewShapes(shape);
                this.IActionReceiver.AddToSelectedShapes(shape);
                // The action now edits the new path, and the EditingPath setter reclones
                // endEditingPath.
                EditingPath = (IxtadorPath)shape;
                this.IActionReceiver.UndoRedoStack.ReturnToken(token);
                this.PerformActionCompleted(new ActionResultEventArgs(false, true));
            }
            // ShapeChanged makes Draw show the idle view until the next press.
            status = MoveStatus.ShapeChanged;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
        }

        #endregion

        #region Drawing

        /// <summary>
        /// Draws the idle-view handles: every hotspot from PathPoints in the editable colour, plus
        /// the lines from each Bezier end to its handle taken from the preview path. While
        /// converting, the handle lines are left out.
        /// </summary>
        private void DrawEditingHandles(IShapeDraw graphics)
        {
            int subpathIndicator = this.IActionReceiver.Environment.EditableHotspotColor;
            float lineWidth = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            int poly = this.IActionReceiver.Environment.EditingShapeColor;
            List<IxtadorPoint> points = PathPoints;
            for (int i = 0; i < points.Count; i++)
            {
                graphics.DrawHotspot(points[i], lineWidth, subpathIndicator);
            }
            if (status != MoveStatus.Converting)
            {
                List<IxtadorLine> lines = ControlPoints;
                graphics.SetDrawingColor(poly);
                for (int l = 0; l < lines.Count; l++)
                {
                    graphics.DrawLine(lines[l]);
                }
            }
        }

        /// <summary>
        /// Draws as hotspots the path start and each subpath's end-type points: polyline vertices,
        /// the arc midpoint and end, and only the end (control point 3) of a Bezier, so Bezier
        /// handles are not shown. Used during hotspot drags and multiple-hotspot previews.
        /// </summary>
        private void DrawControlLines(IShapeDraw graphics)
        {
            int subpathIndicator = this.IActionReceiver.Environment.EditableHotspotColor;
            float lineWidth = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            var subpaths = editingPath.Subpaths;
            List<IxtadorPoint> temPoints = new List<IxtadorPoint>();
            temPoints.Add(editingPath.StartPoint);
            IxtadorPoint startPoint;
            for (int i = 0; i < subpaths.Count; i++)
            {
                startPoint = PathEditingAction.GetSubpathStartPoint(editingPath, i);
                IxtadorShape sub = subpaths[i].GetShape(startPoint);
                IxtadorPolyline polyline;
                IxtadorEllipticalArc arc;
                List<IxtadorPoint> arcVertices;
                IxtadorBezierPath bezierPath;
                switch (sub.ShapeType)
                {
                    case IxtadorShapeType.Polyline:
                        {
                            polyline = (IxtadorPolyline)sub;
                            for (int j = 1; j < polyline.Vertices.Count; j++)
                            {
                                temPoints.Add(polyline.Vertices[j]);
                            }
                            break;
                        }
                    case IxtadorShapeType.EllipticalArc:
                        {
                            arc = (IxtadorEllipticalArc)sub;
                            arcVertices = PathEditingAction.GetArcVertices(arc);
                            for (int j = 1; j < arcVertices.Count; j++)
                            {
                                temPoints.Add(arcVertices[j]);
                            }
                            break;
                        }
                    case IxtadorShapeType.BezierPath:
                        {
                            bezierPath = (IxtadorBezierPath)sub;
                            if (bezierPath.ControlPoints.Count >= 3)
                            {
                                temPoints.Add(bezierPath.ControlPoints[3]);
                            }
                            break;
                        }
                }
            }
            for (int i = 0; i < temPoints.Count; i++)
            {
                graphics.DrawHotspot(temPoints[i], lineWidth, subpathIndicator);
            }
        }

        /// <summary>
        /// Highlights the point being dragged in the selected-hotspot colour; for Bezier drags it
        /// also draws the neighbouring handles through DrawActions. Positions come from
        /// editingPath, except for Bezier control points other than 3, which come from
        /// endEditingPath.
        /// </summary>
        private void DrawControlPoints(IShapeDraw graphics)
        {
            int color = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float halfWidth = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            IxtadorPoint temPoint = PathEditingAction.GetSubpathStartPoint(editingPath, editingSubpathIndex);
            // The subpath is read before status is checked; for MovingPoint it is subpath 0.
            IxtadorShape subpath = editingPath.Subpaths[editingSubpathIndex].GetShape(temPoint);
            if (status == MoveStatus.MovingPoint)
            {
                graphics.DrawHotspot(editingPath.StartPoint, halfWidth, color);
                return;
            }
            if (status == MoveStatus.MovingPolyline)
            {
                IxtadorPolyline polyline = (IxtadorPolyline)subpath;
                if (polyline.Vertices.Count > 0)
                {
                    graphics.DrawHotspot(polyline.Vertices[hotspotIndex], halfWidth, color);
                }
            }
            else if (status == MoveStatus.MovingBezierPath)
            {
                if (hotspotIndex == 3)
                {
                    IxtadorBezierPath bezierPath = (IxtadorBezierPath)subpath;
                    if (bezierPath.ControlPoints.Count >= 4)
                    {
                        graphics.DrawHotspot(bezierPath.ControlPoints[hotspotIndex], halfWidth, color);
                    }
                }
                else
                {
                    temPoint = PathEditingAction.GetSubpathStartPoint(endEditingPath, editingSubpathIndex);
                    subpath = endEditingPath.Subpaths[editingSubpathIndex].GetShape(temPoint);
                    IxtadorBezierPath bezierPath = (IxtadorBezierPath)subpath;
                    if (bezierPath.ControlPoints.Count >= 4)
                    {
                        graphics.DrawHotspot(bezierPath.ControlPoints[hotspotIndex], halfWidth, color);
                    }
                }
                DrawActions(graphics, endEditingPath, editingSubpathIndex);
            }
            else if (status == MoveStatus.MovingArc)
            {
                // Arc hotspot indices 1 and 2 select the GetArcVertices midpoint and end.
                List<IxtadorPoint> arcVertices = GetArcVertices((IxtadorEllipticalArc)subpath);
                if (arcVertices.Count > 0)
                {
                    graphics.DrawHotspot(arcVertices[hotspotIndex], halfWidth, color);
                }
            }
        }

        /// <summary>
        /// During a Bezier handle drag (hotspotIndex 1 or 2), draws this subpath's two handle lines
        /// and all its control points except the dragged one. It then draws the neighbour across
        /// the affected joint when that neighbour is a Bezier: its handle lines, its far end in the
        /// plain editable colour and its other points highlighted. The neighbour is found from
        /// editingSubpathIndex and endEditingPath, while the first subpath comes from the path and
        /// index passed in.
        /// </summary>
        private void DrawActions(IShapeDraw graphics, IxtadorPath path, int subpathIndex)
        {
            float letterHeight = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            int subpathIndicator = this.IActionReceiver.Environment.EditableHotspotColor;
            int highlight = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            IxtadorPoint temPoint = GetSubpathStartPoint(path, subpathIndex);
            IxtadorShape subpath = path.Subpaths[subpathIndex].GetShape(temPoint);

            if (subpath.ShapeType == IxtadorShapeType.BezierPath)
            {
                IList<IxtadorPoint> bezierPoints = ((IxtadorBezierPath)subpath).ControlPoints;
                if (hotspotIndex == 1 || hotspotIndex == 2)
                {
                    if (bezierPoints.Count >= 4)
                    {
                        graphics.DrawLine(bezierPoints[0], bezierPoints[1]);
                        graphics.DrawLine(bezierPoints[2], bezierPoints[3]);
                    }
                    for (int i = 0; i < bezierPoints.Count; i++)
                    {
                        if (i != hotspotIndex)
                        {
                            graphics.DrawHotspot(bezierPoints[i], letterHeight, highlight);
                        }
                    }
                }
                // Handle 1 touches the joint with the previous subpath.
                if (hotspotIndex == 1)
                {
                    int id = -1;
                    if (editingSubpathIndex != 0)
                    {
                        id = editingSubpathIndex - 1;
                    }
                    if (id > -1)
                    {
                        IxtadorPoint temPoint2 = GetSubpathStartPoint(endEditingPath, id);
                        IxtadorShape sub2 = endEditingPath.Subpaths[id].GetShape(temPoint2);
                        if (sub2.ShapeType == IxtadorShapeType.BezierPath)
                        {
                            IList<IxtadorPoint> bezierPoints2 = ((IxtadorBezierPath)sub2).ControlPoints;
                            if (bezierPoints2.Count >= 4)
                            {
                                graphics.DrawLine(bezierPoints2[0], bezierPoints2[1]);
                                graphics.DrawLine(bezierPoints2[2], bezierPoints2[3]);
                                // The previous subpath's start is its far end and gets the plain
                                // colour; its other points, including the shared joint, are
                                // highlighted.
                                graphics.DrawHotspot(bezierPoints2[0], letterHeight, subpathIndicator);
                            }
                            for (int i = 1; i < bezierPoints2.Count; i++)
                            {
                                graphics.DrawHotspot(bezierPoints2[i], letterHeight, highlight);
                            }
                            return;
                        }
                    }
                }
                else if (hotspotIndex == 2)
                {
                    int id = -1;
                    if (editingSubpathIndex != endEditingPath.Subpaths.Count - 1)
                    {
                        id = editingSubpathIndex + 1;
                    }
                    if (id > -1)
                    {
                        IxtadorPoint temPoint2 = GetSubpathStartPoint(endEditingPath, id);
                        IxtadorShape sub2 = endEditingPath.Subpaths[id].GetShape(temPoint2);
                        if (sub2.ShapeType == IxtadorShapeType.BezierPath)
                        {
                            IList<IxtadorPoint> bezierPoints2 = ((IxtadorBezierPath)sub2).ControlPoints;
                            if (bezierPoints2.Count >= 4)
                            {
                                graphics.DrawLine(bezierPoints2[0], bezierPoints2[1]);
                                graphics.DrawLine(bezierPoints2[2], bezierPoints2[3]);
                                // For the next subpath, the far end is control point 3.
                                graphics.DrawHotspot(bezierPoints2[3], letterHeight, subpathIndicator);
                            }
                            for (int i = 0; i < bezierPoints2.Count - 1; i++)
                            {
                                graphics.DrawHotspot(bezierPoints2[i], letterHeight, highlight);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Moves the first selected hotspot. When anything was selected, it adds one
        /// property-changed command, built from a clone taken beforehand, to the caller's list
        /// instead of opening its own undo token.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy, IList<ICommand> undoCommands)
        {
            IxtadorShape oldShape = editingPath.Clone();
            if (ChangeMultiplePoints(dx, dy))
            {
                ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// Same move without recording any undo step.
        /// </summary>
        public override void MoveSelectedHotspots(float dx, float dy)
        {
            ChangeMultiplePoints(dx, dy);
        }

        /// <summary>
        /// Supports only one selected hotspot. With none selected, the first hotspot under the
        /// point is toggled on. With one selected, a hit on that same hotspot toggles it, and a hit
        /// on any other stops without change. Only editable shapes respond.
        /// </summary>
        public override bool ToggleHotspotsSelections(float x, float y)
        {
            bool toggled = false;
            List<IxtadorPoint> pathHotPoints = PathPoints;
            if (IsShapeEditable(editingPath))
            {
                if (SelectedHotspots.Count == 0)
                {
                    for (int i = 0; i < pathHotPoints.Count; i++)
                    {
                        if (OnHotspot(x, y, pathHotPoints[i]))
                        {
                            ToggleHotspot(i);
                            toggled = true;
                            break;
                        }
                    }
                }
                else if (SelectedHotspots.Count == 1)
                {
                    for (int j = 0; j < pathHotPoints.Count; j++)
                    {
                        if (OnHotspot(x, y, pathHotPoints[j]))
                        {
                            // A different hotspot ends the search without toggling anything.
                            if (SelectedHotspots[0].Index != j)
                                break;
                            ToggleHotspot(j);
                            toggled = true;
                            break;
                        }
                    }
                }
            }
            return toggled;
        }

        /// <summary>
        /// Works like ToggleHotspotsSelections but never removes a hotspot. With none selected, the
        /// hit hotspot is added; with one selected, a hit on it reports success without adding
        /// another. A null argument throws before anything else.
        /// </summary>
        public override bool AddHotspotsSelections(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }
            bool added = false;
            List<IxtadorPoint> pathHotPoints = PathPoints;
            if (IsShapeEditable(editingPath))
            {
                if (SelectedHotspots.Count == 0)
                {
                    for (int i = 0; i < pathHotPoints.Count; i++)
                    {
                        if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, pathHotPoints[i]))
                        {
                            AddHotspot(i);
                            added = true;
                            break;
                        }
                    }
                }
                else if (SelectedHotspots.Count == 1)
                {
                    for (int j = 0; j < pathHotPoints.Count; j++)
                    {
                        if (OnHotspot(mouseEventArgs.X, mouseEventArgs.Y, pathHotPoints[j]))
                        {
                            if (SelectedHotspots[0].Index != j)
                                break;
                            added = true;
                            break;
                        }
                    }
                }
            }
            return added;
        }

        /// <summary>
        /// Previews a drag of the first selected hotspot by writing into endEditingPath the values
        /// from editingPath plus (dx, dy), so each call starts from the stored geometry and offsets
        /// never build up. The point changes only when the subpath has the same shape type in both
        /// paths. It then draws the DrawControlLines hotspots, the Bezier handle views for both
        /// paths and the preview path.
        /// </summary>
        public override void DrawMultipleEditing(IShapeDraw graphics, float dx, float dy)
        {
            int subpathIndex = 0;
            int pointIndex = 0;
            if (SelectedHotspots.Count > 0)
            {
                int index = 0;
                int item = SelectedHotspots[index].Index;
                if (GetMultipleSelection(item, out subpathIndex, out pointIndex))
                {
                    // Flat index 0 is the path start, offset from the stored start point.
                    if (subpathIndex == 0 && pointIndex == 0)
                    {
                        endEditingPath.StartPoint.X = editingPath.StartPoint.X + dx;
                        endEditingPath.StartPoint.Y = editingPath.StartPoint.Y + dy;
                    }
                    else
                    {
                        IxtadorPoint temPoint = GetSubpathStartPoint(endEditingPath, subpathIndex);
                        IxtadorShape sub1 = endEditingPath.Subpaths[subpathIndex].GetShape(temPoint);
                        IxtadorPoint temPoint2 = GetSubpathStartPoint(editingPath, subpathIndex);
                        IxtadorShape sub2 = editingPath.Subpaths[subpathIndex].GetShape(temPoint2);
                        if (sub1.ShapeType == sub2.ShapeType)
                        {
                            switch (sub1.ShapeType)
                            {
                                case IxtadorShapeType.Polyline:
                                    {
                                        IxtadorPolyline polyline = (IxtadorPolyline)sub1;
                                        IxtadorPolyline polyline1 = (IxtadorPolyline)sub2;
                                        polyline.Vertices[pointIndex].X = polyline1.Vertices[pointIndex].X + dx;
                                        polyline.Vertices[pointIndex].Y = polyline1.Vertices[pointIndex].Y + dy;
                                        endEditingPath.Subpaths[subpathIndex].SetShape(polyline);
                                        break;
                                    }
                                case IxtadorShapeType.EllipticalArc:
                                    {
                                        if (pointIndex == 1)
                                        {
                                            EllipticalArcSubpath arcSubpath = (EllipticalArcSubpath)endEditingPath.Subpaths[subpathIndex];
                                            IxtadorPoint arcStartPoint = GetSubpathStartPoint(endEditingPath, subpathIndex);
                                            IxtadorPoint arcEndPoint = arcSubpath.SubpathEndPoint;
                                            IxtadorEllipticalArc arc = (IxtadorEllipticalArc)sub2;
                                            // The midpoint is read from the stored arc (sub2),
                                            // shifted, and refitted against the preview arc's
                                            // ends.
                                            float deg = arc.StartAngle + arc.SweepAngle / 2f;
                                            float v0x = (float)(arc.Center.X + arc.MajorLength * Math.Cos(deg) * Math.Cos(arc.RotationAngle)
                                                    - arc.RatioMinorMajor * arc.MajorLength * Math.Sin(deg) * Math.Sin(arc.RotationAngle));
                                            float v0y = (float)(arc.Center.Y + arc.MajorLength * Math.Cos(deg) * Math.Sin(arc.RotationAngle)
                                                    + arc.RatioMinorMajor * arc.MajorLength * Math.Sin(deg) * Math.Cos(arc.RotationAngle));
                                            IxtadorPoint centerPoint = new IxtadorPoint(v0x + dx, v0y + dy);
                                            IxtadorPoint newCenterPoint = GetCircleCenter(arcStartPoint, arcEndPoint, centerPoint);
                                            if (newCenterPoint != null)
                                            {
                                                bool swap = arc.SweepAngle > 0f;
                                                IxtadorEllipticalArc newArc = CreateArc(arcStartPoint, centerPoint, arcEndPoint, newCenterPoint, swap);
                                                if (newArc != null)
                                                {
                                                    endEditingPath.Subpaths[subpathIndex].SetShape(newArc);
                                                }
                                            }
                                        }
                                        else if (pointIndex == 2)
                                        {
                                            EllipticalArcSubpath subpath1 = (EllipticalArcSubpath)endEditingPath.Subpaths[subpathIndex];
                                            EllipticalArcSubpath subpath2 = (EllipticalArcSubpath)editingPath.Subpaths[subpathIndex];
                                            subpath1.EndPoint.X = subpath2.EndPoint.X + dx;
                                            subpath1.EndPoint.Y = subpath2.EndPoint.Y + dy;
                                        }
                                        break;
                                    }
                                case IxtadorShapeType.BezierPath:
                                    {
                                        IxtadorBezierPath bezierPath = (IxtadorBezierPath)sub1;
                                        IxtadorBezierPath bezierPath1 = (IxtadorBezierPath)sub2;
                                        bezierPath.ControlPoints[pointIndex].X = bezierPath1.ControlPoints[pointIndex].X + dx;
                                        bezierPath.ControlPoints[pointIndex].Y = bezierPath1.ControlPoints[pointIndex].Y + dy;
                                        endEditingPath.Subpaths[subpathIndex].SetShape(bezierPath);
                                        break;
                                    }
                            }
                        }
                    }
                }
            }
            // subpathIndex stays 0 when nothing is selected, so DrawActions then looks at the
            // first subpath.
            DrawControlLines(graphics);
            DrawActions(graphics, editingPath, subpathIndex);
            graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
            graphics.DrawPath(endEditingPath);
            DrawActions(graphics, endEditingPath, subpathIndex);
        }

        /// <summary>
        /// Highlights only the first selected hotspot; an index at or past the length of the
        /// current list is skipped.
        /// </summary>
        public override void DrawMultipleSelectedHotspots(IShapeDraw graphics)
        {
            List<IxtadorPoint> pathHotpoints = PathPoints;
            int highlightColor = this.IActionReceiver.Environment.EditingSelectedHotspotColor;
            float crossSize = this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.HotspotPixelSize);
            if (SelectedHotspots.Count > 0)
            {
                int index = 0;
                int item = SelectedHotspots[index].Index;
                if (item < pathHotpoints.Count)
                {
                    graphics.DrawHotspot(pathHotpoints[item], crossSize, highlightColor);
                }
            }
        }

        /// <summary>
        /// Whole-path hit test with a tolerance of half the selection pixel distance, converted to
        /// drawing units; MouseDown and MouseMove use it.
        /// </summary>
        public override bool OnShape(float x, float y)
        {
            if (editingPath.ShortestDistanceFromPoint(new IxtadorPoint(x, y)) <= this.IActionReceiver.DistanceToReal(this.IActionReceiver.Environment.SelectionPixelDistance / 2f))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// True when the point is on any hotspot in PathPoints; MouseMove uses it so the move
        /// cursor is not shown over hotspots.
        /// </summary>
        public override bool OnHotspots(float x, float y)
        {
            bool on = false;
            List<IxtadorPoint> hPoints = PathPoints;
            for (int i = 0; i < hPoints.Count; i++)
            {
                if (OnHotspot(x, y, hPoints[i]))
                {
                    on = true;
                    break;
                }
            }
            return on;
        }

        /// <summary>
        /// Moves the shape for a caller that collects undo commands itself; the command holding the
        /// old clone and the new state goes into undoCommands.
        /// </summary>
        public override void MoveShape(float dx, float dy, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(editingPath))
            {
                IxtadorShape oldShape = editingPath.Clone();
                editingPath.Move(dx, dy);
                ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                undoCommands.Add(command);
            }
        }

        /// <summary>
        /// endEditingPath is recloned and offset by the total (dx, dy) on each draw, so repeated
        /// calls do not add up.
        /// </summary>
        public override void DrawMovingShapes(IShapeDraw graphics, float dx, float dy)
        {
            if (IsShapeEditable(editingPath))
            {
                graphics.SetDrawingColor(this.IActionReceiver.Environment.EditingShapeColor);
                endEditingPath = (IxtadorPath)editingPath.Clone();
                endEditingPath.Move(dx, dy);
                graphics.DrawPath(endEditingPath);
            }
        }

        /// <summary>
        /// Commits a rotation under its own undo token by turning editingPath about
        /// RotationRefPoint. status becomes ShapeChanged so Draw shows the idle view.
        /// </summary>
        protected override void RotationCompleted(float rotationAngle)
        {
            status = MoveStatus.ShapeChanged;
            ActionToken token = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(32205));
            IxtadorShape oldShape = editingPath.Clone();
            editingPath.Rotate(rotationAngle, RotationRefPoint);
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
            editingPath.InvalidateShape();
            this.IActionReceiver.ShapePropertyChanged(editingPath);
            ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
            token.AddCommand(command);
            this.IActionReceiver.UndoRedoStack.ReturnToken(token);
        }

        /// <summary>
        /// Rotates the preview by the difference from the previous call and stores the new angle,
        /// because endEditingPath keeps the earlier rotations. Example: calls with 10 and then 25
        /// rotate by 10 and then by 15.
        /// </summary>
        public override void DrawRotation(IShapeDraw graphics, float rotationAngle, IxtadorPoint rotationRefPoint)
        {
            int paintBrushColor = this.IActionReceiver.Environment.EditingShapeColor;
            endEditingPath.Rotate(rotationAngle - rotationAngleAtMoment, rotationRefPoint);
            graphics.SetDrawingColor(paintBrushColor);
            graphics.DrawShape(endEditingPath);
            rotationAngleAtMoment = rotationAngle;
        }

        /// <summary>
        /// Rotates for a caller that collects undo commands itself; the shape must be editable.
        /// </summary>
        public override void RotateShape(float rotationAngle, IxtadorPoint rotationRefPoint, IList<ICommand> undoCommands)
        {
            if (IsShapeEditable(editingPath))
            {
                if (ShapeRotatable)
                {
                    IxtadorShape oldShape = editingPath.Clone();
                    editingPath.Rotate(rotationAngle, rotationRefPoint);
                    ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                    undoCommands.Add(command);
                }
            }
        }

        /// <summary>
        /// Chooses what to paint from status. None, ShapeChanged and Converting show the idle view:
        /// the preview path, all handles, the rotation hotspots and the selected hotspot.
        /// SelectingHotspots shows only the rotation hotspots. Hotspot drags show the preview path
        /// with the dragged point highlighted, and Moving shows the moved preview. Other states
        /// draw nothing here.
        /// </summary>
        public override void Draw(IShapeDraw graphics)
        {
            int paintBrushColor = this.IActionReceiver.Environment.EditingShapeColor;
            if (status == MoveStatus.None || status == MoveStatus.ShapeChanged || status == MoveStatus.Converting)
            {
                graphics.SetDrawingColor(paintBrushColor);
                graphics.DrawPath(endEditingPath);
                DrawEditingHandles(graphics);
                DrawRotationSupportedHotspots(graphics, false);
                DrawMultipleSelectedHotspots(graphics);
                return;
            }
            if (status == MoveStatus.SelectingHotspots)
            {
                DrawRotationSupportedHotspots(graphics, true);
                return;
            }
            if (status == MoveStatus.MovingPoint || status == MoveStatus.MovingPolyline || status == MoveStatus.MovingArc || status == MoveStatus.MovingBezierPath)
            {
                graphics.SetDrawingColor(paintBrushColor);
                graphics.DrawPath(endEditingPath);
                DrawControlLines(graphics);
                DrawControlPoints(graphics);
                return;
            }
            if (status == MoveStatus.Moving)
            {
                graphics.SetDrawingColor(paintBrushColor);
                graphics.DrawPath(endEditingPath);
            }
        }

        /// <summary>
        /// Adds items to the right-click menu; the base class is called before the null check. An
        /// editable shape always gets the open or close item. Then, depending on what
        /// ChangeLocationPoint found, it adds either the two joint modes other than the current one
        /// or the two conversions for the clicked subpath's kind.
        /// </summary>
        public override void AppendToContextMenu(IList<ContextMenuItemInfo> menus)
        {
            base.AppendToContextMenu(menus);
            if (menus == null)
            {
                throw new ArgumentNullException(StringTable.Get(27424));
            }
            // No items are added while a rotation selection is in progress or when editing is not
            // allowed.
            if (IsShapeEditable(editingPath) && status != MoveStatus.SelectingHotspots)
            {
                if (this.IActionReceiver.Environment.AllowEditing)
                {
                    if (editingPath.IsClosed)
                    {
                        // Items are created once and reused, and they keep their handlers attached
                        // to this action.
                        if (breakPath == null)
                        {
                            breakPath = new ContextMenuItemInfo(StringTable.Get(34486), StringTable.Get(34527), new EventHandler(this.BreakPath_Click));
                            breakPath.Image = Properties.Resources.OpenPath;
                        }
                        menus.Add(breakPath);
                    }
                    else
                    {
                        if (connectPath == null)
                        {
                            connectPath = new ContextMenuItemInfo(StringTable.Get(34546), StringTable.Get(34589), new EventHandler(this.ConnectPath_Click));
                            connectPath.Image = Properties.Resources.ClosePath;
                        }
                        menus.Add(connectPath);
                    }

                    if (status == MoveStatus.OnBezierEndPoint)
                    {
                        // The right-click result is consumed here, so a later menu without a new
                        // right click offers neither joint modes nor conversions.
                        status = MoveStatus.None;
                        if (modeNone == null)
                        {
                            modeNone = new ContextMenuItemInfo(StringTable.Get(32306), StringTable.Get(32359), new EventHandler(this.ConnectionModeNone_Click));
                        }
                        if (modeC1 == null)
                        {
                            modeC1 = new ContextMenuItemInfo(StringTable.Get(32378), StringTable.Get(32435), new EventHandler(this.ConnectionModeC1_Click));
                        }
                        if (modeC2 == null)
                        {
                            modeC2 = new ContextMenuItemInfo(StringTable.Get(32458), StringTable.Get(32521), new EventHandler(this.ConnectionModeC2_Click));
                        }
                        // Joint modes are offered only for a Bezier subpath at an inner joint
                        // whose other side is also a Bezier.
                        IxtadorPoint temPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex);
                        if (endEditingPath.Subpaths[editingSubpathIndex].GetShape(temPoint).ShapeType == IxtadorShapeType.BezierPath
                            && CanChangeConnectionMode())
                        {
                            BezierConnectionMode bezierConnection = ((BezierSubpath)editingPath.Subpaths[editingSubpathIndex]).EndConnectionMode;
                            // The mode read is the one stored on the clicked subpath, and the menu
                            // leaves out the mode it already has.
                            switch (bezierConnection)
                            {
                                case BezierConnectionMode.Cusp:
                                    menus.Add(modeC1);
                                    menus.Add(modeC2);
                                    return;
                                case BezierConnectionMode.Smooth:
                                    menus.Add(modeNone);
                                    menus.Add(modeC2);
                                    return;
                                case BezierConnectionMode.Symmetrical:
                                    menus.Add(modeNone);
                                    menus.Add(modeC1);
                                    return;
                            }
                        }
                    }
                    else if (status == MoveStatus.OnSegment)
                    {
                        // Reset for the same reason as in the joint case: one right-click hit
                        // serves one menu.
                        status = MoveStatus.None;
                        IxtadorPoint temPoint = GetSubpathStartPoint(endEditingPath, editingSubpathIndex);
                        // The clicked subpath's kind chooses which pair of conversions is offered.
                        switch (endEditingPath.Subpaths[editingSubpathIndex].GetShape(temPoint).ShapeType)
                        {
                            case IxtadorShapeType.Polyline:
                                {
                                    if (polylineToArc == null)
                                    {
                                        polylineToArc = new ContextMenuItemInfo(StringTable.Get(34610), StringTable.Get(34653), new EventHandler(this.PolylineToArc_Click));
                                        polylineToArc.Image = Properties.Resources.ArcIcon;
                                    }
                                    if (polylineToBezier == null)
                                    {
                                        polylineToBezier = new ContextMenuItemInfo(StringTable.Get(34666), StringTable.Get(34715), new EventHandler(this.PolylineToBezier_Click));
                                        polylineToBezier.Image = Properties.Resources.ToBezier;
                                    }
                                    menus.Add(polylineToArc);
                                    menus.Add(polylineToBezier);
                                    return;
                                }
                            case IxtadorShapeType.EllipticalArc:
                                {
                                    if (arcToLine == null)
                                    {
                                        arcToLine = new ContextMenuItemInfo(StringTable.Get(34610), StringTable.Get(34734), new EventHandler(this.ArcToLine_Click));
                                        arcToLine.Image = Properties.Resources.ToLine;
                                    }
                                    if (arcToBezier == null)
                                    {
                                        arcToBezier = new ContextMenuItemInfo(StringTable.Get(34666), StringTable.Get(34715), new EventHandler(this.ArcToBezier_Click));
                                        arcToBezier.Image = Properties.Resources.ToBezier;
                                    }
                                    menus.Add(arcToLine);
                                    menus.Add(arcToBezier);
                                    return;
                                }
                            case IxtadorShapeType.BezierPath:
                                {
                                    if (bezierToLine == null)
                                    {
                                        bezierToLine = new ContextMenuItemInfo(StringTable.Get(34749), StringTable.Get(34734), new EventHandler(this.BezierToLine_Click));
                                        bezierToLine.Image = Properties.Resources.ToLine;
                                    }
                                    if (bezierToArc == null)
                                    {
                                        bezierToArc = new ContextMenuItemInfo(StringTable.Get(34798), StringTable.Get(34653), new EventHandler(this.BezierToArc_Click));
                                        bezierToArc.Image = Properties.Resources.ArcIcon;
                                    }
                                    menus.Add(bezierToLine);
                                    menus.Add(bezierToArc);
                                    return;
                                }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Needs editingPath set beforehand. It reclones the preview and creates the point fields
        /// that MouseMove, MouseDown and the conversion code later write into with Set.
        /// </summary>
        public override void Initialize(IActionReceiver actReceiver)
        {
            base.Initialize(actReceiver);
            endEditingPath = (IxtadorPath)editingPath.Clone();
            lastPoint = new IxtadorPoint();
            oldPoint = new IxtadorPoint();
            clickPoint = new IxtadorPoint();
        }

        public override void KeyDown(CanvasKeyEventArgs keyEventArgs)
        {
            if (keyEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(27359));
            }
            // Escape in any non-idle state terminates a pending point-getting action and ends this
            // action as canceled; in the idle state Escape is not handled here.
            if (keyEventArgs.KeyCode == Keys.Escape)
            {
                if (status != MoveStatus.None)
                {
                    CancelPointGetting();
                    keyEventArgs.Handled = true;
                    this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
                    this.PerformActionCompleted(new ActionResultEventArgs(true));
                }
            }
            else
            {
                // Other keys nudge the stored path.
                Nudge(keyEventArgs, editingPath);
            }
        }

        public override void KeyUp(CanvasKeyEventArgs keyEventArgs)
        {
        }

        /// <summary>
        /// Left press when idle: rotation handles are tried first, then hotspots (starting a drag),
        /// then, unless Shift is held, the outline (starting a move). A right press records the hit
        /// for the context menu and the click position for conversions. A press on a non-editable
        /// shape only clears ShapeChanged. The base class always sees the event afterwards.
        /// </summary>
        public override void MouseDown(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }

            if (IsShapeEditable(editingPath))
            {
                IxtadorPoint point = new IxtadorPoint();
                point.X = mouseEventArgs.X;
                point.Y = mouseEventArgs.Y;
                if (mouseEventArgs.Button == MouseButtons.Left)
                {
                    // Presses in other states are only marked as handled below; they do not start
                    // a new edit.
                    if (status == MoveStatus.None)
                    {
                        // Rotation handles take priority over hotspots, so a point near both
                        // starts a rotation.
                        if (CanRotate(mouseEventArgs))
                        {
                            status = MoveStatus.SelectingHotspots;
                            mouseEventArgs.Handled = true;
                        }
                        else if (GetHotSpot(point))
                        {
                            mouseEventArgs.Handled = true;
                        }
                        else if ((Control.ModifierKeys & Keys.Shift) == 0)
                        {
                            if (OnShape(mouseEventArgs.X, mouseEventArgs.Y))
                            {
                                status = MoveStatus.Moving;
                                // The move anchor and the last point are set to the same position,
                                // so the first offset is zero.
                                oldPoint = new IxtadorPoint(mouseEventArgs.X, mouseEventArgs.Y);
                                lastPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
                                mouseEventArgs.Handled = true;
                            }
                        }
                    }
                    else if (status == MoveStatus.MovingPoint || status == MoveStatus.MovingPolyline
                        || status == MoveStatus.MovingArc || status == MoveStatus.MovingBezierPath)
                    {
                        mouseEventArgs.Handled = true;
                    }
                    else if (status == MoveStatus.EditedFinish)
                    {
                        // The press after a committed drag just returns to idle.
                        mouseEventArgs.Handled = true;
                        status = MoveStatus.None;
                    }
                    // Overrides the assignments above: the event counts as handled exactly when
                    // the action is no longer idle.
                    mouseEventArgs.Handled = status != MoveStatus.None;
                }
                else if (mouseEventArgs.Button == MouseButtons.Right)
                {
                    ChangeLocationPoint(point);
                    // Recorded after ChangeLocationPoint; conversions use it to pick the segment
                    // and the bend spot.
                    clickPoint.Set(mouseEventArgs.X, mouseEventArgs.Y);
                }
            }
            else if (status == MoveStatus.ShapeChanged)
            {
                status = MoveStatus.None;
                mouseEventArgs.Handled = true;
            }

            base.MouseDown(mouseEventArgs);
        }

        /// <summary>
        /// Shows the move cursor over the outline, away from hotspots, when idle and editing is
        /// allowed, and throughout a move. It then updates lastPoint and refreshes the preview for
        /// the current status: ChangePoint for hotspot drags, a fresh offset clone for a move, and
        /// a new conversion preview while converting.
        /// </summary>
        public override void MouseMove(CanvasMouseEventArgs mouseEventArgs)
        {
            if (mouseEventArgs == null)
            {
                throw new ArgumentNullException(StringTable.Get(14097));
            }

            // && binds tighter than ||, so the Moving test alone is enough to show the move
            // cursor.
            if (status == MoveStatus.None
                && this.IActionReceiver.Environment.AllowEditing
                && OnShape(mouseEventArgs.X, mouseEventArgs.Y)
                && !OnHotspots(mouseEventArgs.X, mouseEventArgs.Y)
                || status == MoveStatus.Moving)
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Moving);
            }
            else
            {
                this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            }

            // lastPoint is shared with the conversion code, which uses it as the pull point.
            lastPoint.X = mouseEventArgs.X;
            lastPoint.Y = mouseEventArgs.Y;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);

            // Called in every state; ChangePoint ignores states that are not hotspot drags.
            ChangePoint(lastPoint);

            if (status == MoveStatus.Moving)
            {
                float dx = lastPoint.X - oldPoint.X;
                float dy = lastPoint.Y - oldPoint.Y;
                // The preview is recloned each time and moved by the total offset from the press
                // point.
                endEditingPath = (IxtadorPath)editingPath.Clone();
                endEditingPath.Move(dx, dy);
            }
            else if (status == MoveStatus.Converting)
            {
                // A conversion that yields nothing keeps the previous preview on screen.
                IxtadorPath tempPath = ConvertSubpath(editingPath, editingSubpathIndex, clickPoint, lastPoint, conversionKind);
                if (tempPath != null)
                {
                    endEditingPath = tempPath;
                }
            }
            mouseEventArgs.Handled = true;
            this.IActionReceiver.InvalidateView(InvalidateViewLevels.ActionLayers);
        }

        /// <summary>
        /// Ends a whole-path move: status returns to None, and if the pointer moved, the offset is
        /// applied to editingPath as one undo step. Other states ignore the release, because
        /// hotspot drags finish through the point-getting action.
        /// </summary>
        public override void MouseUp(CanvasMouseEventArgs mouseEventArgs)
        {
            if (status == MoveStatus.Moving)
            {
                status = MoveStatus.None;
                float dx = lastPoint.X - oldPoint.X;
                float dy = lastPoint.Y - oldPoint.Y;

                // A click without movement records no undo step.
                if (dx != 0f || dy != 0f)
                {
                    IxtadorShape oldShape = editingPath.Clone();
                    ActionToken mviToken = this.IActionReceiver.UndoRedoStack.IssueNewToken(this.IActionReceiver.CanvasId, StringTable.Get(34851));
                    editingPath.Move(dx, dy);
                    // The preview is recloned from the moved shape so later drawing starts from
                    // the committed position.
                    endEditingPath = (IxtadorPath)editingPath.Clone();
                    this.IActionReceiver.InvalidateView(InvalidateViewLevels.ShapeLayers);
                    editingPath.InvalidateShape();
                    this.IActionReceiver.ShapePropertyChanged(editingPath);
                    ICommand command = this.CreateShapePropertyChangedCmd(oldShape, editingPath);
                    mviToken.AddCommand(command);
                    this.IActionReceiver.UndoRedoStack.ReturnToken(mviToken);
                }
            }
        }

        public override void MouseWheel(CanvasMouseEventArgs mouseEventArgs)
        {
        }

        /// <summary>
        /// Cancels a pending point-getting action before status is reset, because
        /// CancelPointGetting decides from the status; it then reports the action as canceled.
        /// </summary>
        public override void Terminate()
        {
            CancelPointGetting();
            status = MoveStatus.None;
            this.IActionReceiver.CanvasCursor = CanvasCursors.GetCursor(CanvasCursorType.Selecting);
            this.PerformActionCompleted(new ActionResultEventArgs(true, false));
        }

        #endregion

        #endregion
    }
}
