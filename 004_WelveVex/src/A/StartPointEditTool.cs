/*
 * Lets the user change where one line, polyline or arc begins, or reverse its direction, through a
 * canvas context menu. Attach takes a shape from the canvas selection and starts a TME select
 * tool, whose A event runs OnSelected to switch to another shape and start a fresh select tool.
 * Draw paints the shape with its nodes and direction arrows and records node positions in
 * nodePoints. IsOnNode and IsNear test clicks against those positions. MouseDown stores the click
 * position and either passes the click to the select tool or opens the menu, whose handlers edit
 * the shape and refresh the canvas. Cancel, reached from the Finish item or a key, stops the
 * select tool and raises Completed.
 */
using WelveVex.Extension.SMAPI.Controls;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Drawing;
using System.Windows.Forms;

namespace A
{

    internal class StartPointEditTool : KME
    {
        /// <summary>
        /// Set by Attach and by OnSelected; every menu check and edit below returns at once while it is
        /// null.
        /// </summary>
        private CanvasControl canvas;
        /// <summary>
        /// Replaced by every run of OnSelected. Cancel calls H on whichever instance is current.
        /// </summary>
        private TME selectTool;
        /// <summary>
        /// The shape being edited. Menu building, painting and editing all branch on the
        /// ScanShapeType that CYF.A returns for it.
        /// </summary>
        private ScanShape shape;
        /// <summary>
        /// The three menu items are created on the first menu that has a shape and then reused, so
        /// each handler is attached only once.
        /// </summary>
        private ContextMenuItemInfo startPointItem;
        private ContextMenuItemInfo reverseItem;
        private ContextMenuItemInfo finishItem;
        /// <summary>
        /// Rebuilt on every paint by Draw and filled by the DrawNodes overloads, so hit tests only
        /// match the nodes drawn most recently. It stays null until the first paint that has a
        /// shape.
        /// </summary>
        private List<Point3D> nodePoints;
        /// <summary>
        /// Overwritten with the pointer's X and Y on every mouse event in MouseDown, so the context menu
        /// and the start-point edits act on the last click position.
        /// </summary>
        private Point3D cursorPoint;
        private EventHandler<EventArgs> completed;

        public StartPointEditTool()
        {
            this.cursorPoint = new Point3D();
        }

        /// <summary>
        /// The selection and point are read from the select tool that raised the event before that
        /// tool is replaced. The new TME is created and attached even when the list is null or too
        /// short, so picking still works afterwards.
        /// </summary>
        private void OnSelected(object sender, EventArgs e)
        {
            QZH.B(this.canvas);
            IList<ScanShape> selected = this.selectTool.I;
            IList<ScanShape> list = selected;
            if (list != null)
            {
                int count = LNH.A(list);
                if (count > YME.A(22576))
                {
                    this.shape = XWH.A(list, YME.A(22580));
                    KBI.B(this.canvas, list);
                    this.cursorPoint = this.selectTool.I;
                }
            }
            this.selectTool = new TME();
            this.selectTool.A += this.OnSelected;
            this.selectTool.C(this.canvas);
            this.canvas.B((JME)YME.A(22584));
        }

        /// <summary>
        /// Loops over the nodes from the most recent paint and returns as soon as one passes
        /// IsNear. It needs Draw to have run with a shape first, because foreach over a null
        /// nodePoints would throw.
        /// </summary>
        public bool IsOnNode(float x, float y)
        {
            bool result = YME.A(22588) != 0;
            foreach (Point3D node in this.nodePoints)
            {
                if (this.IsNear(x, y, TGF.A(node), SGF.A(node)))
                {
                    return YME.A(22592) != 0;
                }
            }
            return result;
        }

        /// <summary>
        /// Builds a square test area: the tolerance comes from AII.A using the canvas and its A
        /// value, and each axis difference, after WRE.A, must be strictly below it. With a
        /// tolerance of 4, a result of exactly 4 on either axis counts as not near.
        /// </summary>
        private bool IsNear(float x1, float y1, float x2, float y2)
        {
            float tolerance = AII.A(this.canvas, this.canvas.A);
            if (WRE.A(x1 - x2) < tolerance)
            {
                if (WRE.A(y1 - y2) < tolerance)
                {
                    return YME.A(22596) != 0;
                }
            }
            return YME.A(22600) != 0;
        }

        /// <summary>
        /// The menu is rebuilt on every right-hand request and shown at cursorPoint, the position
        /// MouseDown stored for this click.
        /// </summary>
        private void ShowContextMenu()
        {
            IList<ContextMenuItemInfo> list = OAI.A();
            this.FillContextMenu(list);
            this.canvas.A(list, this.cursorPoint);
        }

        /// <summary>
        /// Items are added in a fixed order: start point, reverse, finish. KII.A is first called on
        /// the start and reverse items with default flags. The type branches below may call it
        /// again, and the last call for each item wins. With no shape, nothing is added and the
        /// menu comes out empty.
        /// </summary>
        private void FillContextMenu(IList<ContextMenuItemInfo> items)
        {
            if (items == null)
            {
                throw QVH.A(XME.A(11593));
            }
            if (this.shape != null)
            {
                if (this.startPointItem == null)
                {
                    this.startPointItem = MII.A(XME.A(11604), PII.A(), new EventHandler(this.OnSetStartPoint));
                }
                LII.A(items, this.startPointItem);
                if (this.reverseItem == null)
                {
                    this.reverseItem = MII.A(XME.A(11631), OII.A(), new EventHandler(this.OnReverse));
                }
                LII.A(items, this.reverseItem);
                if (this.finishItem == null)
                {
                    this.finishItem = MII.A(XME.A(12), NII.A(), new EventHandler(this.OnFinish));
                }
                LII.A(items, this.finishItem);
                KII.A(this.startPointItem, YME.A(22604) != 0);
                KII.A(this.reverseItem, YME.A(22608) != 0);
                // For this type, the start-point flag changes only when the click lies on a drawn
                // node.
                if ((int)CYF.A(this.shape) == YME.A(22612))
                {
                    if (this.IsOnNode(TGF.A(this.cursorPoint), SGF.A(this.cursorPoint)))
                    {
                        KII.A(this.startPointItem, YME.A(22616) != 0);
                    }
                    KII.A(this.reverseItem, YME.A(22620) != 0);
                }
                if ((int)CYF.A(this.shape) == YME.A(22624))
                {
                    // The polyline's start-point flag depends both on QXF.A for the polyline and
                    // on the click being on a node. Returning here skips the arc test.
                    if (QXF.A(this.shape as PolylineShape))
                    {
                        if (this.IsOnNode(TGF.A(this.cursorPoint), SGF.A(this.cursorPoint)))
                        {
                            KII.A(this.startPointItem, YME.A(22628) != 0);
                        }
                    }
                    KII.A(this.reverseItem, YME.A(22632) != 0);
                    return;
                }
                if ((int)CYF.A(this.shape) == YME.A(22636))
                {
                    // An arc needs three things before its start-point flag is set again: a
                    // nearest point from IJE.drr, an absolute sweep that passes XKG.A's check
                    // against two bounds, and the click lying within IsNear of that nearest point.
                    ArcShape arcShape = this.shape as ArcShape;
                    float sweep = MXF.A(arcShape);
                    Point3D nearest = IJE.drr(arcShape, this.cursorPoint);
                    float absSweep = WRE.A(sweep);
                    if (nearest != null)
                    {
                        if (XKG.A(absSweep, YME.drl(22640), YME.drl(22644)))
                        {
                            if (this.IsNear(TGF.A(nearest), SGF.A(nearest), TGF.A(this.cursorPoint), SGF.A(this.cursorPoint)))
                            {
                                KII.A(this.startPointItem, YME.A(22648) != 0);
                            }
                        }
                    }
                    KII.A(this.reverseItem, YME.A(22652) != 0);
                }
            }
        }

        /// <summary>
        /// The canvas A call at the end runs whatever the shape type, even for a type none of the
        /// branches handles.
        /// </summary>
        private void OnReverse(object sender, EventArgs e)
        {
            ScanShapeType type = CYF.A(this.shape);
            if ((int)type == YME.A(22656))
            {
                this.Reverse(this.shape as PolylineShape);
            }
            else if ((int)type == YME.A(22660))
            {
                this.Reverse(this.shape as ArcShape);
            }
            else if ((int)type == YME.A(22664))
            {
                this.Reverse(this.shape as LineShape);
            }
            this.canvas.A((JME)YME.A(22668), YME.A(22672) != 0);
        }

        /// <summary>
        /// Unlike OnReverse, there is no trailing canvas call here, because each SetStartPoint
        /// overload refreshes the canvas itself.
        /// </summary>
        private void OnSetStartPoint(object sender, EventArgs e)
        {
            ScanShapeType type = CYF.A(this.shape);
            if ((int)type == YME.A(22676))
            {
                this.SetStartPoint(this.shape as PolylineShape);
                return;
            }
            if ((int)type == YME.A(22680))
            {
                this.SetStartPoint(this.shape as ArcShape);
                return;
            }
            if ((int)type == YME.A(22684))
            {
                this.SetStartPoint(this.shape as LineShape);
            }
        }

        /// <summary>
        /// Finish uses the same teardown as the cancel key.
        /// </summary>
        private void OnFinish(object sender, EventArgs e)
        {
            this.Cancel();
        }

        /// <summary>
        /// Runs only when the click is near the point from SXF.A. It then swaps the two endpoints
        /// in the same way Reverse(LineShape) does, and a copy from YKG.A is stored so the line
        /// does not share a point object with itself.
        /// </summary>
        private void SetStartPoint(LineShape line)
        {
            if (this.IsNear(TGF.A(this.cursorPoint), SGF.A(this.cursorPoint), TGF.A(SXF.A(line)), SGF.A(SXF.A(line))))
            {
                Point3D startPoint = UXF.A(line);
                GDF.A(line, YKG.A(SXF.A(line)));
                EDF.A(line, startPoint);
                // Every edit ends with the same three calls: canvas B with the shape, QZH.B on the
                // canvas, then dsq with the edited shape.
                this.canvas.B(this.shape);
                QZH.B(this.canvas);
                this.canvas.dsq(line);
            }
        }

        /// <summary>
        /// The first vertex within IsNear of the click becomes startIndex. If none matches,
        /// startIndex keeps its initial value.
        /// </summary>
        private void SetStartPoint(PolylineShape polyline)
        {
            int startIndex = YME.A(22688);
            int index = YME.A(22692);
            foreach (Point3D point in PXF.A(polyline))
            {
                if (this.IsNear(TGF.A(this.cursorPoint), SGF.A(this.cursorPoint), TGF.A(point), SGF.A(point)))
                {
                    startIndex = index;
                    break;
                }
                index += YME.A(22696);
            }
            // Two copy passes build the new order. The first takes vertices from startIndex to the
            // end, and the second takes those from its own start value up to startIndex. The
            // result is written back through IJE.A.
            List<Point3D> list = VCF.A();
            for (int j = startIndex; j < COG.A(PXF.A(polyline)); j += YME.A(22700))
            {
                UCF.A(list, DOG.A(PXF.A(polyline), j));
            }
            for (int k = YME.A(22704); k < startIndex; k += YME.A(22708))
            {
                UCF.A(list, DOG.A(PXF.A(polyline), k));
            }
            IJE.A(polyline, list);
            this.canvas.B(this.shape);
            QZH.B(this.canvas);
            this.canvas.dsq(polyline);
        }

        /// <summary>
        /// The nearest point on the arc goes through PNG.A with the arc centre's negated
        /// coordinates, and so does its YKG.A copy. FJE.A then turns the copy into an angle, which
        /// WEF.A stores on the arc as a float.
        /// </summary>
        private void SetStartPoint(ArcShape arc)
        {
            Point3D nearest = IJE.drr(arc, this.cursorPoint);
            PNG.A(nearest, -TGF.A(OXF.A(arc)), -SGF.A(OXF.A(arc)), YME.drl(22712));
            Point3D offset = YKG.A(nearest);
            PNG.A(offset, -TGF.A(OXF.A(arc)), -SGF.A(OXF.A(arc)), YME.drl(22716));
            double angle = FJE.A(offset);
            WEF.A(arc, (float)angle);
            this.canvas.B(this.shape);
            QZH.B(this.canvas);
            this.canvas.dsq(arc);
        }

        /// <summary>
        /// Swaps the endpoints: the old UXF.A point is saved, GDF.A receives a copy of the SXF.A
        /// point, and EDF.A receives the saved point.
        /// </summary>
        private void Reverse(LineShape line)
        {
            Point3D startPoint = UXF.A(line);
            GDF.A(line, YKG.A(SXF.A(line)));
            EDF.A(line, startPoint);
            this.canvas.B(this.shape);
            QZH.B(this.canvas);
            this.canvas.dsq(line);
        }

        /// <summary>
        /// Copies the points into a new list and passes it to RII.A. For a polyline where QXF.A
        /// holds and the list is long enough, the element read by NNG.A is removed with ONG.A and
        /// reinserted with QII.A. YQG.A is then called on the polyline, and the list is added back
        /// one point at a time in its new order.
        /// </summary>
        private void Reverse(PolylineShape polyline)
        {
            List<Point3D> list = VCF.A();
            for (int i = YME.A(22720); i < COG.A(PXF.A(polyline)); i += YME.A(22724))
            {
                UCF.A(list, DOG.A(PXF.A(polyline), i));
            }
            RII.A(list);
            if (QXF.A(polyline))
            {
                if (LNG.A(list) > YME.A(22728))
                {
                    Point3D lastPoint = NNG.A(list, LNG.A(list) - YME.A(22732));
                    ONG.A(list, LNG.A(list) - YME.A(22736));
                    QII.A(list, YME.A(22740), lastPoint);
                }
            }
            YQG.A(polyline);
            foreach (Point3D item in list)
            {
                YCF.A(polyline, item);
            }
            this.canvas.B(this.shape);
            QZH.B(this.canvas);
            this.canvas.dsq(polyline);
        }

        /// <summary>
        /// WEF.A receives start plus sweep and VEF.A receives the negated sweep. For example, a
        /// start of 30 and a sweep of 90 give WEF.A(120) and VEF.A(-90), provided WEF.A leaves
        /// MXF.A as it was. The order matters, because MXF.A is read again after WEF.A.
        /// </summary>
        private void Reverse(ArcShape arc)
        {
            WEF.A(arc, LXF.A(arc) + MXF.A(arc));
            VEF.A(arc, -MXF.A(arc));
            this.canvas.B(this.shape);
            QZH.B(this.canvas);
            this.canvas.dsq(arc);
        }

        /// <summary>
        /// Draws both end nodes, an optional start marker circle, and one arrow at center, angled
        /// by ZOG.A from start toward end. Both endpoints are added to nodePoints so IsOnNode can
        /// hit them.
        /// </summary>
        private void DrawNodes(IDraw draw, LineShape line, bool markStart)
        {
            Color color = DRG.A(YME.A(22744), YME.A(22748), YME.A(22752), YME.A(22756));
            float size = FII.A(draw);
            Point3D startPoint = YKG.A(UXF.A(line));
            Point3D endPoint = YKG.A(SXF.A(line));
            Point3D center = PPE.A(TGF.A(startPoint) / YME.drl(22760) + TGF.A(endPoint) / YME.drl(22764), SGF.A(startPoint) / YME.drl(22768) + SGF.A(endPoint) / YME.drl(22772), YME.drl(22776));
            float angle = ZOG.A(TGF.A(startPoint), SGF.A(startPoint), endPoint);
            GII.A(draw, startPoint, size, color);
            GII.A(draw, endPoint, size, color);
            if (markStart)
            {
                YHI.A(draw, OWH.A());
                CircleShape marker = CFF.A();
                PDF.A(KXF.A(marker), TGF.A(startPoint));
                NDF.A(KXF.A(marker), SGF.A(startPoint));
                AFF.A(marker, size * YME.drl(22780));
                ZRG.A(draw, marker);
            }
            DrawArrow(draw, center, angle);
            UCF.A(this.nodePoints, startPoint);
            UCF.A(this.nodePoints, endPoint);
        }

        /// <summary>
        /// Open polylines draw every vertex as a node, with an arrow per segment. Closed ones (when
        /// QXF.A is true) add nodes after the first only when markStart is set, and draw an extra
        /// arrow on the closing segment from the last vertex back to the vertex at index
        /// YME.A(22884).
        /// </summary>
        private void DrawNodes(IDraw draw, PolylineShape polyline, bool markStart)
        {
            Color color = DRG.A(YME.A(22784), YME.A(22788), YME.A(22792), YME.A(22796));
            float size = FII.A(draw);
            if (!QXF.A(polyline))
            {
                Point3D nextPoint = null;
                for (int i = YME.A(22800); i < COG.A(PXF.A(polyline)) - YME.A(22836); i += YME.A(22832))
                {
                    Point3D startPoint = YKG.A(DOG.A(PXF.A(polyline), i));
                    nextPoint = YKG.A(DOG.A(PXF.A(polyline), i + YME.A(22804)));
                    Point3D center = PPE.A(TGF.A(startPoint) / YME.drl(22808) + TGF.A(nextPoint) / YME.drl(22812), SGF.A(startPoint) / YME.drl(22816) + SGF.A(nextPoint) / YME.drl(22820), YME.drl(22824));
                    float angle = ZOG.A(TGF.A(startPoint), SGF.A(startPoint), nextPoint);
                    // When i is zero, the first vertex is drawn and recorded here and again just
                    // below, so it appears twice in nodePoints.
                    if (i == 0)
                    {
                        if (markStart)
                        {
                            YHI.A(draw, OWH.A());
                            CircleShape marker = CFF.A();
                            PDF.A(KXF.A(marker), TGF.A(startPoint));
                            NDF.A(KXF.A(marker), SGF.A(startPoint));
                            AFF.A(marker, size * YME.drl(22828));
                            ZRG.A(draw, marker);
                        }
                        GII.A(draw, startPoint, size, color);
                        UCF.A(this.nodePoints, startPoint);
                    }
                    GII.A(draw, startPoint, size, color);
                    UCF.A(this.nodePoints, startPoint);
                    DrawArrow(draw, center, angle);
                }
                // The final vertex never starts a segment, so it is drawn and recorded after the
                // loop using the last nextPoint.
                GII.A(draw, nextPoint, size, color);
                UCF.A(this.nodePoints, nextPoint);
                return;
            }
            if (QXF.A(polyline))
            {
                for (int j = YME.A(22840); j < COG.A(PXF.A(polyline)) - YME.A(22876); j += YME.A(22872))
                {
                    Point3D firstPoint = YKG.A(DOG.A(PXF.A(polyline), j));
                    Point3D secondPoint = YKG.A(DOG.A(PXF.A(polyline), j + YME.A(22844)));
                    Point3D segmentCenter = PPE.A(TGF.A(firstPoint) / YME.drl(22848) + TGF.A(secondPoint) / YME.drl(22852), SGF.A(firstPoint) / YME.drl(22856) + SGF.A(secondPoint) / YME.drl(22860), YME.drl(22864));
                    float segmentAngle = ZOG.A(TGF.A(firstPoint), SGF.A(firstPoint), secondPoint);
                    if (j == 0)
                    {
                        if (markStart)
                        {
                            YHI.A(draw, OWH.A());
                            CircleShape startMarker = CFF.A();
                            PDF.A(KXF.A(startMarker), TGF.A(firstPoint));
                            NDF.A(KXF.A(startMarker), SGF.A(firstPoint));
                            AFF.A(startMarker, size * YME.drl(22868));
                            ZRG.A(draw, startMarker);
                        }
                        GII.A(draw, firstPoint, size, color);
                        UCF.A(this.nodePoints, firstPoint);
                    }
                    if (markStart)
                    {
                        GII.A(draw, firstPoint, size, color);
                        UCF.A(this.nodePoints, firstPoint);
                    }
                    DrawArrow(draw, segmentCenter, segmentAngle);
                }
                // Closing segment: runs from the last vertex to the vertex read at index
                // YME.A(22884), and gets its own centre and angle.
                int lastIndex = COG.A(PXF.A(polyline)) - YME.A(22880);
                Point3D lastPoint = YKG.A(DOG.A(PXF.A(polyline), lastIndex));
                Point3D closingPoint = YKG.A(DOG.A(PXF.A(polyline), YME.A(22884)));
                Point3D closingCenter = PPE.A((TGF.A(lastPoint) + TGF.A(closingPoint)) / YME.drl(22888), (SGF.A(lastPoint) + SGF.A(closingPoint)) / YME.drl(22892), YME.drl(22896));
                float closingAngle = ZOG.A(TGF.A(lastPoint), SGF.A(lastPoint), closingPoint);
                if (markStart)
                {
                    GII.A(draw, lastPoint, size, color);
                    UCF.A(this.nodePoints, lastPoint);
                }
                DrawArrow(draw, closingCenter, closingAngle);
            }
        }

        /// <summary>
        /// Places the start, end and middle points on the circle described by center, diameter and
        /// the angles. It splits the sweep into segments, drawing one arrow per segment at the
        /// angle halfway between that segment's two ends. When HII.A(segments) is at or below the
        /// threshold, a single chord-angled arrow is drawn at middlePoint as well.
        /// </summary>
        private void DrawArcNodes(IDraw draw, Point3D center, float diameter, float startAngle, float sweepAngle, bool markStart)
        {
            Color color = DRG.A(YME.A(22900), YME.A(22904), YME.A(22908), YME.A(22912));
            float size = FII.A(draw);
            Point3D startPoint = FJE.B(startAngle, diameter, center);
            Point3D endPoint = FJE.B(startAngle + sweepAngle, diameter, center);
            Point3D middlePoint = FJE.B(startAngle + sweepAngle / YME.drl(22916), diameter, center);
            // segments follows the sign of sweepAngle, so a negative sweep falls into the first
            // branch of the loop with its own angle formula, and HII.A(segments) sets the loop
            // count.
            int segments = (int)(sweepAngle / YME.drl(22920) * YME.drl(22924));
            for (int i = YME.A(22928); i < HII.A(segments); i += YME.A(22952))
            {
                float fromAngle;
                float toAngle;
                if (segments < YME.A(22932))
                {
                    fromAngle = startAngle + sweepAngle / segments * -i;
                    toAngle = startAngle + sweepAngle / segments * YME.drl(22936) * (i + YME.A(22940));
                }
                else
                {
                    fromAngle = startAngle + sweepAngle / segments * i;
                    toAngle = startAngle + sweepAngle / segments * (i + YME.A(22944));
                }
                Point3D fromPoint = FJE.B(fromAngle, diameter, center);
                Point3D toPoint = FJE.B(toAngle, diameter, center);
                Point3D arrowCenter = FJE.B((fromAngle + toAngle) / YME.drl(22948), diameter, center);
                float arrowAngle = ZOG.A(TGF.A(fromPoint), SGF.A(fromPoint), toPoint);
                DrawArrow(draw, arrowCenter, arrowAngle);
            }
            GII.A(draw, startPoint, size, color);
            UCF.A(this.nodePoints, startPoint);
            if (markStart)
            {
                YHI.A(draw, OWH.A());
                CircleShape marker = CFF.A();
                PDF.A(KXF.A(marker), TGF.A(startPoint));
                NDF.A(KXF.A(marker), SGF.A(startPoint));
                AFF.A(marker, size * YME.drl(22956));
                ZRG.A(draw, marker);
            }
            GII.A(draw, endPoint, size, color);
            UCF.A(this.nodePoints, endPoint);
            if (HII.A(segments) <= YME.A(22960))
            {
                float angle = ZOG.A(TGF.A(startPoint), SGF.A(startPoint), endPoint);
                DrawArrow(draw, middlePoint, angle);
            }
        }

        /// <summary>
        /// Builds two wing points, each size behind the tip on X and offset above and below it on
        /// Y. QNG.A is applied to each with angle and the tip's coordinates, and a line is drawn
        /// from each wing to the tip.
        /// </summary>
        private static void DrawArrow(IDraw draw, Point3D tip, float angle)
        {
            float size = FII.A(draw);
            Point3D upperPoint = PPE.A(TGF.A(tip) - size, SGF.A(tip) + size / YME.drl(22964), YME.drl(22968));
            QNG.A(upperPoint, angle, TGF.A(tip), SGF.A(tip));
            Point3D lowerPoint = PPE.A(TGF.A(tip) - size, SGF.A(tip) - size / YME.drl(22972), YME.drl(22976));
            QNG.A(lowerPoint, angle, TGF.A(tip), SGF.A(tip));
            YHI.A(draw, OWH.A());
            WRG.A(draw, upperPoint, tip);
            WRG.A(draw, lowerPoint, tip);
        }

        private void DrawNodes(IDraw draw, ArcShape arc, bool markStart)
        {
            this.DrawArcNodes(draw, OXF.A(arc), NXF.A(arc), LXF.A(arc), MXF.A(arc), markStart);
        }

        private void DrawNodes(IDraw draw, CircleShape circle, bool markStart)
        {
            // A circle has no stored start or sweep, so fixed constants are passed for both, and
            // circles are drawn through the arc routine.
            this.DrawArcNodes(draw, KXF.A(circle), JXF.A(circle), YME.drl(22980), YME.drl(22984), markStart);
        }

        /// <summary>
        /// Same compare-and-swap subscription loop as the other tool's Completed event.
        /// </summary>
        public event EventHandler<EventArgs> Completed
        {
            add
            {
                EventHandler<EventArgs> eventHandler = this.completed;
                EventHandler<EventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)(object)MKH.A(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.completed, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
            remove
            {
                EventHandler<EventArgs> eventHandler = this.completed;
                EventHandler<EventArgs> eventHandler2;
                do
                {
                    eventHandler2 = eventHandler;
                    EventHandler<EventArgs> value2 = (EventHandler<EventArgs>)(object)NKH.A(eventHandler2, value);
                    eventHandler = System.Threading.Interlocked.CompareExchange<EventHandler<EventArgs>>(ref this.completed, value2, eventHandler2);
                }
                while (eventHandler != eventHandler2);
            }
        }

        /// <summary>
        /// Shape types other than the four handled here are still painted by SII.A, but they get no
        /// nodes, so nodePoints stays empty for them.
        /// </summary>
        public void Draw(IDraw draw)
        {
            if (this.shape != null)
            {
                YHI.A(draw, DRG.A(YME.A(22988), YME.A(22992), YME.A(22996), YME.A(23000)));
                SII.A(draw, this.shape);
                this.nodePoints = VCF.A();
                if ((int)CYF.A(this.shape) == YME.A(23004))
                {
                    LineShape lineShape = this.shape as LineShape;
                    this.DrawNodes(draw, lineShape, YME.A(23008) != 0);
                    return;
                }
                if ((int)CYF.A(this.shape) == YME.A(23012))
                {
                    PolylineShape polylineShape = this.shape as PolylineShape;
                    this.DrawNodes(draw, polylineShape, YME.A(23016) != 0);
                    return;
                }
                if ((int)CYF.A(this.shape) == YME.A(23020))
                {
                    ArcShape arcShape = this.shape as ArcShape;
                    this.DrawNodes(draw, arcShape, YME.A(23024) != 0);
                    return;
                }
                if ((int)CYF.A(this.shape) == YME.A(23028))
                {
                    CircleShape circleShape = this.shape as CircleShape;
                    this.DrawNodes(draw, circleShape, YME.A(23032) != 0);
                }
            }
        }

        /// <summary>
        /// The canvas is stored before the count check, so Cancel and the menu handlers can use it
        /// later. With an empty selection the shape stays null, Completed is raised and canvas B is
        /// called immediately.
        /// </summary>
        public void Attach(CanvasControl canvasControl)
        {
            this.canvas = canvasControl;
            ReadOnlyCollection<ScanShape> shapes = VII.A(canvasControl);
            int count = WII.A(shapes);
            if (count > YME.A(23036))
            {
                this.shape = UII.A(VII.A(canvasControl), YME.A(23040));
                this.selectTool = new TME();
                this.selectTool.A += this.OnSelected;
                this.selectTool.C(canvasControl);
                canvasControl.A((JME)YME.A(23044), YME.A(23048) != 0);
                return;
            }
            if (this.completed != null)
            {
                this.completed(this, new EventArgs());
            }
            canvasControl.B((JME)YME.A(23052));
        }

        /// <summary>
        /// The position is stored for every click, even when no shape is set, so a menu opened
        /// later uses the latest point. Each handled button sets e.A to a YME flag once it has
        /// acted.
        /// </summary>
        public void MouseDown(YLE e)
        {
            PDF.A(this.cursorPoint, e.A);
            NDF.A(this.cursorPoint, e.B);
            if (this.shape != null)
            {
                if ((int)e.A == YME.A(23056))
                {
                    this.selectTool.D(e);
                    e.A = YME.A(23060) != 0;
                    return;
                }
                if ((int)e.A == YME.A(23064))
                {
                    this.ShowContextMenu();
                    e.A = YME.A(23068) != 0;
                }
            }
        }

        public void MouseMove(YLE e)
        {
        }

        public void MouseUp(YLE e)
        {
        }

        /// <summary>
        /// A null argument throws. Only the key matching YME.A(23072) is handled: it runs Cancel
        /// and then passes a flag to XII.A.
        /// </summary>
        public void KeyDown(KeyEventArgs e)
        {
            if (e == null)
            {
                throw QVH.A(XME.A(11646));
            }
            if ((int)YII.A(e) == YME.A(23072))
            {
                this.Cancel();
                XII.A(e, YME.A(23076) != 0);
            }
        }

        /// <summary>
        /// H is called on the select tool before Completed is raised, and canvas B comes last,
        /// after subscribers have run.
        /// </summary>
        public void Cancel()
        {
            if (this.selectTool != null)
            {
                this.selectTool.H();
            }
            if (this.completed != null)
            {
                this.completed(this, new EventArgs());
            }
            this.canvas.B((JME)YME.A(23080));
        }
    }
}
