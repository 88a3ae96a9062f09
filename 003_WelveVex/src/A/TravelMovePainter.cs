/*
 * Builds and paints two overlays for the shapes on a CanvasControl: travel moves between shapes,
 * and direction arrows along each shape's path. Jumps are computed lazily. InvalidateJumps only
 * raises a flag, and Paint then calls RebuildJumps, which walks the layers and shapes through
 * AddShapeJumps and the per-kind path walkers. All of these end in AddJump, which shares one pen
 * position object and fills the flat _jumpPoints list. Direction arrows are not cached:
 * DrawDirections walks the shapes again on every Paint while ShowDirections is set. Paint
 * refreshes _pixelSize first, and the marker and endpoint drawing read that field.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using WelveVex.Extension.Controls;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Shapes;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Barcode;
using Color = System.Drawing.Color;

namespace A
{
    class TravelMovePainter
    {
        /// <summary>
        /// Only AddJump adds to this list and only Paint reads it. RebuildJumps passes it to CCD.A
        /// before refilling it. The list instance is created once in the constructor and never
        /// replaced.
        /// </summary>
        private List<PointF> _jumpPoints;
        /// <summary>
        /// Starts false. Until InvalidateJumps runs while ShowJumps is on, Paint never calls
        /// RebuildJumps and _jumpPoints stays empty. Paint reassigns the flag right after each
        /// rebuild.
        /// </summary>
        private bool _jumpsDirty;
        private bool _showJumps;
        /// <summary>
        /// The control whose layers RebuildJumps and DrawDirections walk, and which DrawJumpArrow
        /// passes to ZBD.A for the arrow size. It is separate from the ICanvasDraw surface that
        /// each draw method receives.
        /// </summary>
        private CanvasControl _canvas;
        private bool _showDirections;
        /// <summary>
        /// Set from the draw surface at the start of Paint and read by the marker drawing.
        /// </summary>
        private float _pixelSize;
        /// <summary>
        /// Passed together with _pixelSize to every FCD.A endpoint call in the direction drawing.
        /// It is set once in the constructor from four lookups and never changed.
        /// </summary>
        private Color _markerColor;

        /// <summary>
        /// Keeps the control for later layer walks. No shapes are read here, so the jump list
        /// starts empty and nothing is drawn until Paint runs.
        /// </summary>
        public TravelMovePainter(CanvasControl canvas)
        {
            _canvas = canvas;
            _jumpPoints = new List<PointF>();
            _markerColor = JZC.A(RI.A(14904), RI.A(14908), RI.A(14912), RI.A(14916));
        }

        /// <summary>
        /// Changing this does not flag a rebuild; that happens only through InvalidateJumps().
        /// </summary>
        public bool ShowJumps { get => _showJumps; set => _showJumps = value; }
        /// <summary>
        /// Directions need no invalidation, because DrawDirections reads the shapes directly each
        /// time Paint runs with this set. With this on and ShowJumps off, Paint still rebuilds a
        /// dirty jump list, since it checks either flag before the rebuild.
        /// </summary>
        public bool ShowDirections { get => _showDirections; set => _showDirections = value; }

        /// <summary>
        /// Draws the arrowhead for one travel move. It is built like DrawDirectionArrow, but placed
        /// at BCD.A of the two endpoints, turned by the angle from ACD.A of the same four values,
        /// and sized from the control through ZBD.A rather than from the surface. It sets nothing
        /// on the surface itself, so it draws with whatever state Paint left there.
        /// </summary>
        private void DrawJumpArrow(ICanvasDraw canvas, float startX, float startY, float endX, float endY)
        {
            Point3D center = null;
            float angle = 0;
            float size = 0;
            Point3D upperWing = null;
            Point3D lowerWing = null;
            try
            {
                center = BCD.A(startX, startY, endX, endY);
                angle = ACD.A(startX, startY, endX, endY);
                size = ZBD.A(_canvas, RI.eiu(13820));
                // For each wing, the first coordinate is reduced by size and the second is raised
                // or lowered by size over a lookup value. The upper wing adds and the lower
                // subtracts, so the two mirror each other before they are turned.
                upperWing = ZL.A(HK.A(center) - size, FK.A(center) + size / RI.eiu(13824), RI.eiu(13828));
                lowerWing = ZL.A(HK.A(center) - size, FK.A(center) - size / RI.eiu(13832), RI.eiu(13836));
                // Both wings go to VSB.A with the same angle and the tip's coordinates, so the
                // pair keeps its mirror shape. Each wing is then joined to the tip through YDC.A.
                VSB.A(upperWing, angle, HK.A(center), FK.A(center));
                VSB.A(lowerWing, angle, HK.A(center), FK.A(center));
                YDC.A(canvas, upperWing, center);
                YDC.A(canvas, lowerWing, center);
            }
            catch (Exception ex)
            {
                // Locals are declared before the try so the catch can hand QJ every value reached
                // so far, including defaults for steps that never ran. The bare throw then
                // rethrows the same exception with its stack trace intact. Every other method here
                // follows the same pattern.
                QJ.A(ex, new object[] { this, canvas, startX, startY, endX, endY, center, angle, size, upperWing, lowerWing });
                throw;
            }
        }

        /// <summary>
        /// Replays a text outline given as an int array of records, each starting with an opcode.
        /// One opcode yields a stroke, measured from a running pen (x, y) in the text's own space,
        /// whose ends pass through the transform before reaching AddJump. The other opcode only
        /// moves the pen. Records with any other opcode are skipped.
        /// </summary>
        private void AddTextJumps(int[] path, Matrix transform, Point3D current)
        {
            float x = 0;
            float y = 0;
            Point3D from = null;
            Point3D to = null;
            PointF[] origin = null;
            int index = 0;
            try
            {
                x = RI.eiu(13888);
                y = RI.eiu(13892);
                from = IK.A();
                to = IK.A();
                origin = new PointF[RI.A(13896)];
                origin[RI.A(13900)] = new PointF(RI.eiu(13904), RI.eiu(13908));
                PXB.A(transform, origin);
                RBB.A(ZL.A(RI.eiu(13912), RI.eiu(13916), RI.eiu(13920)), transform);
                // The stride is a fixed lookup for every record, so a record takes the same number
                // of slots whether it draws, moves or is skipped.
                for (index = RI.A(13924); index < path.Length; index += RI.A(13964))
                {
                    if (path[index] == RI.A(13928))
                    {
                        GK.A(from, x);
                        CK.A(from, y);
                        RBB.A(from, transform);
                        // The end point is the pen plus the record's offsets, converted through
                        // RBB.A. The x and y values themselves are never transformed, so offsets
                        // keep accumulating in text space.
                        GK.A(to, x + path[index + RI.A(13932)]);
                        CK.A(to, y + path[index + RI.A(13936)]);
                        RBB.A(to, transform);
                        AddJump(from, to, current);
                        // The pen then advances by offsets read from the same record, and the next
                        // stroke is measured from there.
                        x += path[index + RI.A(13940)];
                        y += path[index + RI.A(13944)];
                    }
                    else if (path[index] == RI.A(13948))
                    {
                        // A move record shifts the pen without recording anything. The gap appears
                        // as a jump only when the next stroke starts somewhere other than current.
                        x += path[index + RI.A(13952)];
                        y += path[index + RI.A(13956)];
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.H(ex, this, path, transform, current, x, y, from, to, origin, index);
                throw;
            }
        }

        /// <summary>
        /// Follows the same opcode walk as AddTextJumps, but over a float path with no transform,
        /// so the points reach AddJump unchanged.
        /// </summary>
        private void AddHatchJumps(float[] path, Point3D current)
        {
            float x = 0;
            float y = 0;
            Point3D from = null;
            Point3D to = null;
            int index = 0;
            try
            {
                x = RI.eiu(13968);
                y = RI.eiu(13972);
                from = IK.A();
                to = IK.A();
                for (index = RI.A(13976); index < path.Length; index += RI.A(14008))
                {
                    if (path[index] == RI.eiu(13980))
                    {
                        GK.A(from, x);
                        CK.A(from, y);
                        GK.A(to, x + path[index + RI.A(13984)]);
                        CK.A(to, y + path[index + RI.A(13988)]);
                        AddJump(from, to, current);
                        // Here the pen is set to the stroke's end point instead of being advanced
                        // by separate offsets, so consecutive strokes chain exactly.
                        x = HK.A(to);
                        y = FK.A(to);
                    }
                    else if (path[index] == RI.eiu(13992))
                    {
                        x += path[index + RI.A(13996)];
                        y += path[index + RI.A(14000)];
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.G(ex, this, path, current, x, y, from, to, index);
                throw;
            }
        }

        /// <summary>
        /// Turns a barcode's flat coordinate array into jumps. The kind returned by NXB.A decides
        /// whether the points are visited one by one or read as connected segments.
        /// </summary>
        private void AddBarcodeJumps(BarcodeData barcode, Matrix transform, Point3D current)
        {
            float[] coordinates = null;
            List<PointF> points = null;
            PointF[] transformed = null;
            int coordinateIndex = 0;
            int dotIndex = 0;
            int cellIndex = 0;
            int lineIndex = 0;
            try
            {
                coordinates = RXB.A(barcode);
                points = PTB.A();
                // Coordinates are read in pairs: the value at the index becomes the first
                // component of a PointF, and the value a lookup offset later becomes the second.
                for (coordinateIndex = RI.A(14012); coordinateIndex < coordinates.Length; coordinateIndex += RI.A(14020))
                {
                    JTB.A(points, new PointF(coordinates[coordinateIndex], coordinates[coordinateIndex + RI.A(14016)]));
                }
                transformed = new PointF[QXB.A(points)];
                AAD.A(points, transformed);
                // The transform is applied only when the point count exceeds a lookup threshold.
                // At or below it, the points stay in barcode space.
                if (QXB.A(points) > RI.A(14024))
                {
                    PXB.A(transform, transformed);
                }
                // The transform is given to OXB.A here, after its last use in this method.
                OXB.A(transform);
                if ((int)NXB.A(barcode) == RI.A(14028))
                {
                    for (dotIndex = RI.A(14032); dotIndex < transformed.Length; dotIndex += RI.A(14036))
                    {
                        // Both ends of each jump are the same point, so the pen does not move
                        // after it arrives. The effect is a jump to every point the pen is not
                        // already on.
                        AddJump(WelveVex.Extension.Algorithm.Point3DExtensions.A(transformed[dotIndex]), WelveVex.Extension.Algorithm.Point3DExtensions.A(transformed[dotIndex]), current);
                    }
                }
                else if ((int)NXB.A(barcode) == RI.A(14040))
                {
                    for (cellIndex = RI.A(14044); cellIndex < transformed.Length; cellIndex += RI.A(14048))
                    {
                        AddJump(WelveVex.Extension.Algorithm.Point3DExtensions.A(transformed[cellIndex]), WelveVex.Extension.Algorithm.Point3DExtensions.A(transformed[cellIndex]), current);
                    }
                }
                else if (transformed.Length != 0)
                {
                    // For any other kind, the points form a chain: each step pairs the point a
                    // lookup offset back with the current one, and the pen follows the chain.
                    for (lineIndex = RI.A(14052); lineIndex < transformed.Length; lineIndex += RI.A(14060))
                    {
                        AddJump(WelveVex.Extension.Algorithm.Point3DExtensions.A(transformed[lineIndex - RI.A(14056)]), WelveVex.Extension.Algorithm.Point3DExtensions.A(transformed[lineIndex]), current);
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.A(ex, new object[] { this, barcode, transform, current, coordinates, points, transformed, coordinateIndex, dotIndex, cellIndex, lineIndex });
                throw;
            }
        }

        /// <summary>
        /// Dispatches on OTB.A(shape) to find where the shape begins and ends, then passes those
        /// points to AddJump. Kinds with complex paths hand off to the path walkers, which call
        /// AddJump once per stroke. A type not listed in the switch adds nothing and leaves current
        /// unchanged. The same current object is passed to every call, including the recursion into
        /// groups.
        /// </summary>
        private void AddShapeJumps(ShapeBase shape, Point3D current)
        {
            Point3D start = null;
            Point3D end = null;
            Line line = null;
            Arc arc = null;
            Circle circle = null;
            Dot dot = null;
            Polyline polyline = null;
            Hatch hatch = null;
            ShapeType shapeType = default;
            IEnumerator<ShapeBase> children = null;
            ShapeBase child = null;
            Matrix textTransform = null;
            int[] textPath = null;
            LinearBarcode linearBarcode = null;
            Matrix linearTransform = null;
            Matrix qrTransform = null;
            BarcodeData qrData = null;
            Matrix dataMatrixTransform = null;
            BarcodeData dataMatrixData = null;
            try
            {
                start = IK.A();
                end = IK.A();
                shapeType = OTB.A(shape);
                switch (shapeType)
                {
                    case ShapeType.Line:
                        line = shape as Line;
                        VTB.A(start, CAC.A(line));
                        VTB.A(end, BAC.A(line));
                        AddJump(start, end, current);
                        break;
                    case ShapeType.Arc:
                        arc = shape as Arc;
                        // The start uses the angle FTB.A(arc) and the end uses that angle plus
                        // ETB.A(arc), each scaled by LK.A(arc). Both are then shifted through
                        // USB.A by the coordinates of MK.A(arc).
                        KK.A(start, LK.A(arc) * (float)DK.A(FTB.A(arc)), LK.A(arc) * (float)EK.A(FTB.A(arc)), RI.eiu(14116));
                        KK.A(end, LK.A(arc) * (float)DK.A(FTB.A(arc) + ETB.A(arc)), LK.A(arc) * (float)EK.A(FTB.A(arc) + ETB.A(arc)), RI.eiu(14120));
                        USB.A(start, HK.A(MK.A(arc)), FK.A(MK.A(arc)), EO.A(MK.A(arc)));
                        USB.A(end, HK.A(MK.A(arc)), FK.A(MK.A(arc)), EO.A(MK.A(arc)));
                        AddJump(start, end, current);
                        break;
                    case ShapeType.Circle:
                        circle = shape as Circle;
                        // Start and end are built from HTB.A(circle) and lookup values, then
                        // shifted by the coordinates of GTB.A(circle), matching the point that
                        // DrawArcDirection treats as the circle's center.
                        KK.A(start, HTB.A(circle), RI.eiu(14124), RI.eiu(14128));
                        KK.A(end, HTB.A(circle), RI.eiu(14132), RI.eiu(14136));
                        USB.A(start, HK.A(GTB.A(circle)), FK.A(GTB.A(circle)), EO.A(GTB.A(circle)));
                        USB.A(end, HK.A(GTB.A(circle)), FK.A(GTB.A(circle)), EO.A(GTB.A(circle)));
                        AddJump(start, end, current);
                        break;
                    case ShapeType.Dot:
                        dot = shape as Dot;
                        // A dot's start and end are the same point. It records a jump only when
                        // the pen is elsewhere, and then leaves the pen on the dot.
                        KK.A(start, JYB.A(dot), HYB.A(dot), FYB.A(dot));
                        KK.A(end, JYB.A(dot), HYB.A(dot), FYB.A(dot));
                        AddJump(start, end, current);
                        break;
                    case ShapeType.Polyline:
                        polyline = shape as Polyline;
                        // Start and end are read only when the point list is longer than a
                        // threshold. Otherwise both keep the values IK.A gave them, and AddJump
                        // still runs with those values.
                        if (SXB.A(MTB.A(polyline)) > RI.A(14140))
                        {
                            VTB.A(start, OWB.A(MTB.A(polyline), RI.A(14144)));
                            // KEC.B marks the polylines that DrawPolylineDirection closes back to
                            // their first point. Such a polyline takes its end from a fixed index,
                            // while an open one ends at an index counted back from the point
                            // count.
                            if (KEC.B(polyline))
                            {
                                VTB.A(end, OWB.A(MTB.A(polyline), RI.A(14148)));
                            }
                            else
                            {
                                VTB.A(end, OWB.A(MTB.A(polyline), SXB.A(MTB.A(polyline)) - RI.A(14152)));
                            }
                        }
                        AddJump(start, end, current);
                        break;
                    case ShapeType.Group:
                        // Children are read through an enumerator and recursed into with the same
                        // current, so jumps inside a group chain on from the shape before it.
                        // Children are not tested with KGC.A here, whereas DrawShapeDirection
                        // tests each child again.
                        children = CTB.A(OYB.A((Group)shape));
                        try
                        {
                            while (KM.A(children))
                            {
                                child = BTB.A(children);
                                AddShapeJumps(child, current);
                            }
                        }
                        finally
                        {
                            // The finally runs JM.A on the enumerator even when a child throws.
                            // The null test covers an exception raised before the enumerator was
                            // obtained.
                            if (children != null)
                            {
                                JM.A(children);
                            }
                        }
                        break;
                    case ShapeType.Hatch:
                        hatch = shape as Hatch;
                        AddHatchJumps(hatch.ekt(), current);
                        break;
                    case ShapeType.HorizontalText:
                        // The text shape returns its path and hands back its transform through the
                        // out parameter. That transform goes to OXB.A after AddTextJumps finishes.
                        textPath = (shape as HorizontalText).A(out textTransform);
                        AddTextJumps(textPath, textTransform, current);
                        OXB.A(textTransform);
                        break;
                    case ShapeType.LinearBarcode:
                        linearBarcode = shape as LinearBarcode;
                        linearTransform = linearBarcode.ekv();
                        // A barcode for which no transform comes back is skipped: it adds no jump
                        // and does not move the pen.
                        if (linearTransform != null)
                        {
                            AddBarcodeJumps(linearBarcode.eku(), linearTransform, current);
                            OXB.A(linearTransform);
                        }
                        break;
                    case ShapeType.QRCodeBarcode:
                        qrData = (shape as QRCodeBarcode).A(out qrTransform);
                        if (qrTransform != null)
                        {
                            AddBarcodeJumps(qrData, qrTransform, current);
                            OXB.A(qrTransform);
                        }
                        break;
                    case ShapeType.DataMatrixBarcode:
                        dataMatrixData = (shape as DataMatrixBarcode).A(out dataMatrixTransform);
                        if (dataMatrixTransform != null)
                        {
                            AddBarcodeJumps(dataMatrixData, dataMatrixTransform, current);
                            OXB.A(dataMatrixTransform);
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                QJ.A(ex, new object[] { this, shape, current, start, end, line, arc, circle, dot, polyline, hatch, shapeType, children, child, textTransform, textPath, linearBarcode, linearTransform, qrTransform, qrData, dataMatrixTransform, dataMatrixData });
                throw;
            }
        }

        /// <summary>
        /// Recomputes the whole jump list in canvas order: layers by index, then shapes by index
        /// within each layer, leaving out shapes that fail KGC.A. One pen object spans all layers,
        /// so the move from the last shape of one layer to the first shape of the next is recorded
        /// too.
        /// </summary>
        private void RebuildJumps()
        {
            Point3D current = null;
            IList<Layer> layers = null;
            int layerIndex = 0;
            IList<ShapeBase> shapes = null;
            int shapeIndex = 0;
            ShapeBase shape = null;
            try
            {
                CCD.A(_jumpPoints);
                // The pen starts at whatever IK.A returns, so the first shape yields a jump unless
                // it begins at that point.
                current = IK.A();
                layers = NQC.A(ZWC.A(_canvas));
                for (layerIndex = RI.A(14248); layerIndex < WQC.A(layers); layerIndex += RI.A(14260))
                {
                    shapes = DBC.B(MQC.A(layers, layerIndex));
                    for (shapeIndex = RI.A(14252); shapeIndex < KTB.A(shapes); shapeIndex += RI.A(14256))
                    {
                        shape = NTB.A(shapes, shapeIndex);
                        if (KGC.A(shape))
                        {
                            AddShapeJumps(shape, current);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, current, layers, layerIndex, shapes, shapeIndex, shape);
                throw;
            }
        }

        /// <summary>
        /// Records a travel move only when the pen is not already at the shape's start, so shapes
        /// that join end to start add nothing. The move is written as two entries, the old position
        /// and then the new start, and Paint reads them back in that pairing.
        /// </summary>
        private void AddJump(Point3D start, Point3D end, Point3D current)
        {
            try
            {
                // Only two coordinates of start are compared. A start that differs from the pen
                // only in its third coordinate adds no jump.
                if (!DCD.A(current, HK.A(start), FK.A(start)))
                {
                    JTB.A(_jumpPoints, PAD.A(current));
                    JTB.A(_jumpPoints, PAD.A(start));
                }
                // The pen moves to the shape's end whether or not a jump was recorded, so the next
                // call measures from here.
                VTB.A(current, end);
            }
            catch (Exception ex)
            {
                QJ.E(ex, this, start, end, current);
                throw;
            }
        }

        /// <summary>
        /// Draws direction arrows for the shapes of every layer, read straight from the control
        /// each call. The KGC.A test happens per shape inside DrawShapeDirection, which also
        /// applies it to each group child.
        /// </summary>
        public void DrawDirections(ICanvasDraw canvas)
        {
            IList<Layer> layers = null;
            int layerIndex = 0;
            IList<ShapeBase> shapes = null;
            int shapeIndex = 0;
            ShapeBase shape = null;
            try
            {
                // XBD.A with RBD.A is applied once before the walk. DrawDirectionArrow and
                // DrawStartMarker call XBD.A again with KZC.A for each thing they draw.
                XBD.A(canvas, RBD.A());
                layers = NQC.A(ZWC.A(_canvas));
                for (layerIndex = RI.A(14264); layerIndex < WQC.A(layers); layerIndex += RI.A(14276))
                {
                    shapes = DBC.B(MQC.A(layers, layerIndex));
                    for (shapeIndex = RI.A(14268); shapeIndex < KTB.A(shapes); shapeIndex += RI.A(14272))
                    {
                        shape = NTB.A(shapes, shapeIndex);
                        DrawShapeDirection(canvas, shape);
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.D(ex, this, canvas, layers, layerIndex, shapes, shapeIndex, shape);
                throw;
            }
        }

        /// <summary>
        /// Routes a shape that passes KGC.A to the drawer for its kind. Lines, polylines, arcs and
        /// circles also get endpoint marks through FCD.A, while hatches, text and barcodes get only
        /// arrows along their strokes.
        /// </summary>
        private void DrawShapeDirection(ICanvasDraw canvas, ShapeBase shape)
        {
            Line line = null;
            Polyline polyline = null;
            Arc arc = null;
            Circle circle = null;
            Group group = null;
            Hatch hatch = null;
            HorizontalText text = null;
            ShapeType shapeType = default;
            int childIndex = 0;
            LinearBarcode linearBarcode = null;
            Matrix linearTransform = null;
            Matrix qrTransform = null;
            BarcodeData qrData = null;
            Matrix dataMatrixTransform = null;
            BarcodeData dataMatrixData = null;
            try
            {
                if (KGC.A(shape))
                {
                    shapeType = OTB.A(shape);
                    switch (shapeType)
                    {
                        case ShapeType.Line:
                            line = (Line)shape;
                            // Whether the start marker is drawn comes from a lookup compared with
                            // zero. The same comparison applies to every line, and the polyline,
                            // arc and circle cases use their own lookups.
                            DrawLineDirection(canvas, line, RI.A(14284) != 0);
                            break;
                        case ShapeType.Polyline:
                            polyline = (Polyline)shape;
                            DrawPolylineDirection(canvas, polyline, RI.A(14288) != 0);
                            break;
                        case ShapeType.Arc:
                            arc = (Arc)shape;
                            DrawArcDirection(canvas, FTB.A(arc), ETB.A(arc), RI.eiu(14292), LK.A(arc), LK.A(arc), MK.A(arc), RI.A(14296) != 0);
                            break;
                        case ShapeType.Circle:
                            circle = (Circle)shape;
                            // A circle is drawn as an arc. Lookup values supply the start angle,
                            // sweep and rotation, and both radii come from HTB.A(circle).
                            DrawArcDirection(canvas, RI.eiu(14300), RI.eiu(14304), RI.eiu(14308), HTB.A(circle), HTB.A(circle), GTB.A(circle), RI.A(14312) != 0);
                            break;
                        case ShapeType.Group:
                            group = (Group)shape;
                            // Children are reached by index, and each goes back through this
                            // method, so every child gets its own KGC.A test and its own kind
                            // dispatch.
                            for (childIndex = RI.A(14316); childIndex < KTB.A(OYB.A(group)); childIndex += RI.A(14320))
                            {
                                DrawShapeDirection(canvas, NTB.A(OYB.A(group), childIndex));
                            }
                            break;
                        case ShapeType.Hatch:
                            hatch = shape as Hatch;
                            DrawHatchDirection(canvas, hatch);
                            break;
                        case ShapeType.HorizontalText:
                            text = shape as HorizontalText;
                            DrawTextDirection(canvas, text);
                            break;
                        case ShapeType.LinearBarcode:
                            linearBarcode = shape as LinearBarcode;
                            linearTransform = linearBarcode.ekv();
                            if (linearTransform != null)
                            {
                                DrawBarcodeDirection(canvas, linearBarcode.eku(), linearTransform);
                                OXB.A(linearTransform);
                            }
                            break;
                        case ShapeType.QRCodeBarcode:
                            qrData = (shape as QRCodeBarcode).A(out qrTransform);
                            if (qrData != null)
                            {
                                DrawBarcodeDirection(canvas, qrData, qrTransform);
                                OXB.A(qrTransform);
                            }
                            break;
                        case ShapeType.DataMatrixBarcode:
                            dataMatrixData = (shape as DataMatrixBarcode).A(out dataMatrixTransform);
                            if (dataMatrixData != null)
                            {
                                DrawBarcodeDirection(canvas, dataMatrixData, dataMatrixTransform);
                                OXB.A(dataMatrixTransform);
                            }
                            break;
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.A(ex, new object[] { this, canvas, shape, line, polyline, arc, circle, group, hatch, text, shapeType, childIndex, linearBarcode, linearTransform, qrTransform, qrData, dataMatrixTransform, dataMatrixData });
                throw;
            }
        }

        /// <summary>
        /// Draws arrows along the chain of barcode points, reading and transforming them the same
        /// way AddBarcodeJumps does. The two kinds that AddBarcodeJumps visits point by point are
        /// excluded, so only chained barcodes get arrows, and an empty point list draws nothing.
        /// </summary>
        private static void DrawBarcodeDirection(ICanvasDraw canvas, BarcodeData barcode, Matrix transform)
        {
            float[] coordinates = null;
            List<PointF> points = null;
            PointF[] transformed = null;
            int coordinateIndex = 0;
            int lineIndex = 0;
            try
            {
                coordinates = RXB.A(barcode);
                points = PTB.A();
                for (coordinateIndex = RI.A(14400); coordinateIndex < coordinates.Length; coordinateIndex += RI.A(14408))
                {
                    JTB.A(points, new PointF(coordinates[coordinateIndex], coordinates[coordinateIndex + RI.A(14404)]));
                }
                transformed = new PointF[QXB.A(points)];
                AAD.A(points, transformed);
                if (QXB.A(points) > RI.A(14412))
                {
                    PXB.A(transform, transformed);
                }
                OXB.A(transform);
                if ((int)NXB.A(barcode) != RI.A(14416) && (int)NXB.A(barcode) != RI.A(14420) && transformed.Length != 0)
                {
                    for (lineIndex = RI.A(14424); lineIndex < transformed.Length; lineIndex += RI.A(14432))
                    {
                        DrawSegmentDirection(canvas, WelveVex.Extension.Algorithm.Point3DExtensions.A(transformed[lineIndex - RI.A(14428)]), WelveVex.Extension.Algorithm.Point3DExtensions.A(transformed[lineIndex]));
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.G(ex, canvas, barcode, transform, coordinates, points, transformed, coordinateIndex, lineIndex);
                throw;
            }
        }

        /// <summary>
        /// Puts one arrow at QVB.A of the two points, aimed by NK.A of the same pair. Hatch, text
        /// and barcode strokes use it, and none of them draw endpoint marks.
        /// </summary>
        private static void DrawSegmentDirection(ICanvasDraw canvas, Point3D start, Point3D end)
        {
            Point3D middle = null;
            float angle = 0;
            try
            {
                middle = QVB.A(start, end);
                angle = NK.A(start, end);
                DrawDirectionArrow(canvas, middle, angle);
            }
            catch (Exception ex)
            {
                QJ.C(ex, canvas, start, end, middle, angle);
                throw;
            }
        }

        /// <summary>
        /// Follows the same opcode walk as AddHatchJumps over hatch.ekt(), but draws an arrow for
        /// each stroke instead of recording a jump. Move records only shift the pen.
        /// </summary>
        private static void DrawHatchDirection(ICanvasDraw canvas, Hatch hatch)
        {
            float[] path = null;
            float x = 0;
            float y = 0;
            Point3D from = null;
            Point3D to = null;
            int index = 0;
            try
            {
                path = hatch.ekt();
                x = RI.eiu(14436);
                y = RI.eiu(14440);
                from = IK.A();
                to = IK.A();
                for (index = RI.A(14444); index < path.Length; index += RI.A(14476))
                {
                    if (path[index] == RI.eiu(14448))
                    {
                        GK.A(from, x);
                        CK.A(from, y);
                        GK.A(to, x + path[index + RI.A(14452)]);
                        CK.A(to, y + path[index + RI.A(14456)]);
                        DrawSegmentDirection(canvas, from, to);
                        x = HK.A(to);
                        y = FK.A(to);
                    }
                    else if (path[index] == RI.eiu(14460))
                    {
                        x += path[index + RI.A(14464)];
                        y += path[index + RI.A(14468)];
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.G(ex, canvas, hatch, path, x, y, from, to, index);
                throw;
            }
        }

        /// <summary>
        /// Mirrors AddTextJumps: strokes are measured in text space and converted through RBB.A
        /// before an arrow is drawn, while x and y stay untransformed.
        /// </summary>
        private static void DrawTextDirection(ICanvasDraw canvas, HorizontalText text)
        {
            Matrix transform = null;
            int[] path = null;
            float x = 0;
            float y = 0;
            Point3D from = null;
            Point3D to = null;
            int index = 0;
            try
            {
                path = text.A(out transform);
                x = RI.eiu(14480);
                y = RI.eiu(14484);
                from = IK.A();
                to = IK.A();
                for (index = RI.A(14488); index < path.Length; index += RI.A(14528))
                {
                    if (path[index] == RI.A(14492))
                    {
                        GK.A(from, x);
                        CK.A(from, y);
                        RBB.A(from, transform);
                        GK.A(to, x + path[index + RI.A(14496)]);
                        CK.A(to, y + path[index + RI.A(14500)]);
                        RBB.A(to, transform);
                        DrawSegmentDirection(canvas, from, to);
                        x += path[index + RI.A(14504)];
                        y += path[index + RI.A(14508)];
                    }
                    else if (path[index] == RI.A(14512))
                    {
                        x += path[index + RI.A(14516)];
                        y += path[index + RI.A(14520)];
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.E(ex, canvas, text, transform, path, x, y, from, to, index);
                throw;
            }
        }

        /// <summary>
        /// Draws a two-stroke arrowhead at position, pointing by angle, with its size taken from
        /// the surface. Because it is static it reads no fields, so unlike the endpoint and marker
        /// drawing it does not rely on Paint having set _pixelSize.
        /// </summary>
        private static void DrawDirectionArrow(ICanvasDraw canvas, Point3D position, float angle)
        {
            float size = 0;
            Point3D upperWing = null;
            Point3D lowerWing = null;
            try
            {
                // Uses the same call whose result Paint stores in _pixelSize, so arrows scale with the
                // draw surface.
                size = ECD.A(canvas);
                upperWing = ZL.A(HK.A(position) - size, FK.A(position) + size / RI.eiu(14532), RI.eiu(14536));
                VSB.A(upperWing, angle, HK.A(position), FK.A(position));
                lowerWing = ZL.A(HK.A(position) - size, FK.A(position) - size / RI.eiu(14540), RI.eiu(14544));
                VSB.A(lowerWing, angle, HK.A(position), FK.A(position));
                // XBD.A with KZC.A is applied before the two wing strokes, as Paint does before
                // drawing the jump lines.
                XBD.A(canvas, KZC.A());
                YDC.A(canvas, upperWing, position);
                YDC.A(canvas, lowerWing, position);
            }
            catch (Exception ex)
            {
                QJ.F(ex, canvas, position, angle, size, upperWing, lowerWing);
                throw;
            }
        }

        /// <summary>
        /// The marker radius scales with _pixelSize, which Paint sets before any drawing. Called
        /// outside Paint, it uses the value from the last Paint call, or zero before the first.
        /// </summary>
        private void DrawStartMarker(ICanvasDraw canvas, float x, float y, float z)
        {
            Arc marker = null;
            try
            {
                XBD.A(canvas, KZC.A());
                marker = UTB.A();
                KK.A(MK.A(marker), x, y, z);
                TTB.A(marker, _pixelSize * RI.eiu(14548));
                STB.A(marker, RI.eiu(14552));
                RTB.A(marker, RI.eiu(14556));
                YUB.A(canvas, marker);
            }
            catch (Exception ex)
            {
                QJ.F(ex, this, canvas, x, y, z, marker);
                throw;
            }
        }

        /// <summary>
        /// Marks both ends through FCD.A, optionally adds the start marker, and places one arrow at
        /// QVB.A of the ends. The arrow's angle comes from XUB.A of the start's coordinates and the
        /// end. The points come through JBB.A rather than being the line's own objects.
        /// </summary>
        private void DrawLineDirection(ICanvasDraw canvas, Line line, bool markStart)
        {
            Point3D start = null;
            Point3D end = null;
            Point3D middle = null;
            float angle = 0;
            try
            {
                start = JBB.A(CAC.A(line));
                end = JBB.A(BAC.A(line));
                middle = QVB.A(start, end);
                angle = XUB.A(HK.A(start), FK.A(start), end);
                FCD.A(canvas, start, _pixelSize, _markerColor);
                FCD.A(canvas, end, _pixelSize, _markerColor);
                if (markStart)
                {
                    DrawStartMarker(canvas, HK.A(start), FK.A(start), RI.eiu(14560));
                }
                DrawDirectionArrow(canvas, middle, angle);
            }
            catch (Exception ex)
            {
                QJ.G(ex, this, canvas, line, markStart, start, end, middle, angle);
                throw;
            }
        }

        /// <summary>
        /// Open and closed polylines take separate branches. The open branch walks each consecutive
        /// pair of points, drawing an arrow at the pair's midpoint and marking the earlier point,
        /// then marks the final point and returns. The closed branch walks its pairs the same way,
        /// then adds the segment from the last point back to the first with its own arrow. In the
        /// closed branch, the vertex marks after the first point are drawn only when markStart is
        /// set.
        /// </summary>
        private void DrawPolylineDirection(ICanvasDraw canvas, Polyline polyline, bool markStart)
        {
            Point3D next = null;
            int index = 0;
            Point3D point = null;
            Point3D middle = null;
            float angle = 0;
            int lastIndex = 0;
            Point3D lastPoint = null;
            Point3D firstPoint = null;
            Point3D closingMiddle = null;
            float closingAngle = 0;
            int closedIndex = 0;
            Point3D closedPoint = null;
            Point3D closedNext = null;
            Point3D closedMiddle = null;
            float closedAngle = 0;
            try
            {
                if (!KEC.B(polyline))
                {
                    next = null;
                    for (index = RI.A(14564); index < SXB.A(MTB.A(polyline)) - RI.A(14600); index += RI.A(14596))
                    {
                        point = JBB.A(OWB.A(MTB.A(polyline), index));
                        next = JBB.A(OWB.A(MTB.A(polyline), index + RI.A(14568)));
                        // The midpoint combines the two points one coordinate at a time, each
                        // divided by a lookup value, with the third coordinate set from a lookup.
                        middle = ZL.A(HK.A(point) / RI.eiu(14572) + HK.A(next) / RI.eiu(14576), FK.A(point) / RI.eiu(14580) + FK.A(next) / RI.eiu(14584), RI.eiu(14588));
                        angle = XUB.A(HK.A(point), FK.A(point), next);
                        if (index == 0)
                        {
                            if (markStart)
                            {
                                DrawStartMarker(canvas, HK.A(point), FK.A(point), RI.eiu(14592));
                            }
                            FCD.A(canvas, point, _pixelSize, _markerColor);
                        }
                        FCD.A(canvas, point, _pixelSize, _markerColor);
                        DrawDirectionArrow(canvas, middle, angle);
                    }
                    // After the loop, next still holds the last point visited, so the final vertex
                    // gets its mark here.
                    FCD.A(canvas, next, _pixelSize, _markerColor);
                    return;
                }
                if (KEC.B(polyline))
                {
                    for (closedIndex = RI.A(14604); closedIndex < SXB.A(MTB.A(polyline)) - RI.A(14636); closedIndex += RI.A(14632))
                    {
                        closedPoint = JBB.A(OWB.A(MTB.A(polyline), closedIndex));
                        closedNext = JBB.A(OWB.A(MTB.A(polyline), closedIndex + RI.A(14608)));
                        closedMiddle = ZL.A(HK.A(closedPoint) / RI.eiu(14612) + HK.A(closedNext) / RI.eiu(14616), FK.A(closedPoint) / RI.eiu(14620) + FK.A(closedNext) / RI.eiu(14624), RI.eiu(14628));
                        closedAngle = XUB.A(HK.A(closedPoint), FK.A(closedPoint), closedNext);
                        if (closedIndex == 0)
                        {
                            if (markStart)
                            {
                                DrawStartMarker(canvas, HK.A(closedPoint), FK.A(closedPoint), EO.A(closedPoint));
                            }
                            FCD.A(canvas, closedPoint, _pixelSize, _markerColor);
                        }
                        if (markStart)
                        {
                            FCD.A(canvas, closedPoint, _pixelSize, _markerColor);
                        }
                        DrawDirectionArrow(canvas, closedMiddle, closedAngle);
                    }
                    // The closing edge runs from the point at the count less a lookup back to the
                    // point at a lookup index. Its midpoint and angle are computed like those of
                    // the loop's segments, but the two coordinates are summed before dividing.
                    lastIndex = SXB.A(MTB.A(polyline)) - RI.A(14640);
                    lastPoint = JBB.A(OWB.A(MTB.A(polyline), lastIndex));
                    firstPoint = JBB.A(OWB.A(MTB.A(polyline), RI.A(14644)));
                    closingMiddle = ZL.A((HK.A(lastPoint) + HK.A(firstPoint)) / RI.eiu(14648), (FK.A(lastPoint) + FK.A(firstPoint)) / RI.eiu(14652), RI.eiu(14656));
                    closingAngle = XUB.A(HK.A(lastPoint), FK.A(lastPoint), firstPoint);
                    if (markStart)
                    {
                        FCD.A(canvas, lastPoint, _pixelSize, _markerColor);
                    }
                    DrawDirectionArrow(canvas, closingMiddle, closingAngle);
                }
            }
            catch (Exception ex)
            {
                QJ.A(ex, new object[] { this, canvas, polyline, markStart, next, index, point, middle, angle, lastIndex, lastPoint, firstPoint, closingMiddle, closingAngle, closedIndex, closedPoint, closedNext, closedMiddle, closedAngle });
                throw;
            }
        }

        /// <summary>
        /// Draws arrows along an arc by splitting its sweep into segmentCount pieces. Every point
        /// comes from A.C.A, given an angle together with the shared rotation, radii and center.
        /// Endpoint marks and the optional start marker follow the segment arrows.
        /// </summary>
        private void DrawArcDirection(ICanvasDraw canvas, float startAngle, float sweepAngle, float rotation, float radiusX, float radiusY, Point3D center, bool markStart)
        {
            Point3D start = null;
            Point3D end = null;
            Point3D middle = null;
            int segmentCount = 0;
            int segment = 0;
            float segmentStart = 0;
            float segmentEnd = 0;
            Point3D segmentFrom = null;
            Point3D segmentTo = null;
            Point3D segmentMiddle = null;
            float segmentAngle = 0;
            float angle = 0;
            try
            {
                start = global::A.C.A(startAngle, rotation, radiusX, radiusY, center);
                end = global::A.C.A(startAngle + sweepAngle, rotation, radiusX, radiusY, center);
                middle = global::A.C.A(startAngle + sweepAngle / RI.eiu(14740), rotation, radiusX, radiusY, center);
                // The count is proportional to the sweep, and the int cast truncates toward zero:
                // a product of 3.9 gives 3, and -3.9 gives -3. The loop bound goes through GCD.A
                // of the count, and counts below a threshold take the other formula for each
                // segment's angles.
                segmentCount = (int)(sweepAngle / RI.eiu(14744) * RI.eiu(14748));
                for (segment = RI.A(14752); segment < GCD.A(segmentCount); segment += RI.A(14776))
                {
                    if (segmentCount < RI.A(14756))
                    {
                        segmentStart = startAngle + sweepAngle / segmentCount * -segment;
                        segmentEnd = startAngle + sweepAngle / segmentCount * RI.eiu(14760) * (segment + RI.A(14764));
                    }
                    else
                    {
                        segmentStart = startAngle + sweepAngle / segmentCount * segment;
                        segmentEnd = startAngle + sweepAngle / segmentCount * (segment + RI.A(14768));
                    }
                    segmentFrom = global::A.C.A(segmentStart, rotation, radiusX, radiusY, center);
                    segmentTo = global::A.C.A(segmentEnd, rotation, radiusX, radiusY, center);
                    // Each segment's arrow sits at the point for the mean of its two angles, aimed
                    // from its first point toward its second.
                    segmentMiddle = global::A.C.A((segmentStart + segmentEnd) / RI.eiu(14772), rotation, radiusX, radiusY, center);
                    segmentAngle = XUB.A(HK.A(segmentFrom), FK.A(segmentFrom), segmentTo);
                    DrawDirectionArrow(canvas, segmentMiddle, segmentAngle);
                }
                FCD.A(canvas, start, _pixelSize, _markerColor);
                if (markStart)
                {
                    DrawStartMarker(canvas, HK.A(start), FK.A(start), EO.A(start));
                }
                FCD.A(canvas, end, _pixelSize, _markerColor);
                // When GCD.A of the count is at or below a threshold, one extra arrow is placed at
                // the middle point, aimed from start to end. Arcs that yield few or no segments
                // therefore still show a direction.
                if (GCD.A(segmentCount) <= RI.A(14780))
                {
                    angle = XUB.A(HK.A(start), FK.A(start), end);
                    DrawDirectionArrow(canvas, middle, angle);
                }
            }
            catch (Exception ex)
            {
                QJ.A(ex, new object[] { this, canvas, startAngle, sweepAngle, rotation, radiusX, radiusY, center, markStart, start, end, middle, segmentCount, segment, segmentStart, segmentEnd, segmentFrom, segmentTo, segmentMiddle, segmentAngle, angle });
                throw;
            }
        }

        /// <summary>
        /// Only flags the jump list for rebuild, and Paint does the work on its next call. Nothing is
        /// flagged while jumps are hidden.
        /// </summary>
        public void InvalidateJumps()
        {
            try
            {
                if (_showJumps)
                {
                    _jumpsDirty = RI.A(14872) != 0;
                }
            }
            catch (Exception ex)
            {
                QJ.A(ex, this);
                throw;
            }
        }

        /// <summary>
        /// Draws the overlays for one frame. It refreshes _pixelSize, rebuilds stale jumps, draws
        /// the jump lines with their arrowheads, and then draws the direction arrows, so directions
        /// are drawn after jumps. With both flags off nothing is drawn and a pending rebuild waits.
        /// </summary>
        public void Paint(ICanvasDraw canvas)
        {
            int index = 0;
            PointF point = default;
            try
            {
                // _pixelSize is refreshed before the flag checks, so it updates on every call even
                // when nothing is drawn.
                _pixelSize = ECD.A(canvas);
                if (_showJumps || _showDirections)
                {
                    // The rebuild runs even when only directions are shown, although only the jump
                    // drawing below reads the list.
                    if (_jumpsDirty)
                    {
                        RebuildJumps();
                        _jumpsDirty = RI.A(14876) != 0;
                    }
                    if (_showJumps)
                    {
                        YBD.A(canvas);
                        XBD.A(canvas, KZC.A());
                        WBD.A(canvas);
                        // Each pass reads a jump's start from HCD.A at index and its end at index
                        // plus a lookup offset. Every coordinate is fetched afresh into point,
                        // which is passed by ref to NUB.A or LUB.A.
                        for (index = RI.A(14880); index < QXB.A(_jumpPoints); index += RI.A(14900))
                        {
                            YBD.A(canvas);
                            point = HCD.A(_jumpPoints, index);
                            var startX = NUB.A(ref point);
                            point = HCD.A(_jumpPoints, index);
                            var startY = LUB.A(ref point);
                            point = HCD.A(_jumpPoints, index + RI.A(14884));
                            var endX = NUB.A(ref point);
                            point = HCD.A(_jumpPoints, index + RI.A(14888));
                            var endY = LUB.A(ref point);
                            // ICD.A draws the move itself. The same four values, read again below,
                            // then place its arrowhead through DrawJumpArrow.
                            ICD.A(canvas, startX, startY, endX, endY);
                            WBD.A(canvas);
                            point = HCD.A(_jumpPoints, index);
                            startX = NUB.A(ref point);
                            point = HCD.A(_jumpPoints, index);
                            startY = LUB.A(ref point);
                            point = HCD.A(_jumpPoints, index + RI.A(14892));
                            endX = NUB.A(ref point);
                            point = HCD.A(_jumpPoints, index + RI.A(14896));
                            endY = LUB.A(ref point);
                            DrawJumpArrow(canvas, startX, startY, endX, endY);
                        }
                    }
                    // Directions are checked separately from jumps, so either overlay can be shown
                    // alone.
                    if (_showDirections)
                    {
                        DrawDirections(canvas);
                    }
                }
            }
            catch (Exception ex)
            {
                QJ.E(ex, this, canvas, index, point);
                throw;
            }
        }
    }
}
