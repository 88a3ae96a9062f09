/*
 * Draws a zoomable, pannable preview of a shape document onto a GDI+ Graphics surface. World
 * coordinates become pixels through centerX/centerY, zoom, displayScale and UnitScale; the drawing
 * primitives pass points through ToScreen before stroking them with one shared Pen. BeginRender
 * must run first, because it supplies the Graphics and clears it. Render then draws the work-area
 * grid, the optional axes, the shapes of visible layers in their own colours, and last the shapes
 * given to SetShapes in shapeColor. DrawShape picks a drawing routine by shape type and flattens
 * curves, text and barcodes into line segments, so the pen's colour, width and dash state carry
 * over from call to call.
 */
using WelveVex.Extension.SMAPI.Controls;
using WelveVex.Extension.SMAPI.Operation;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using ImageMagick;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.IO.Compression;
using System.Runtime.InteropServices;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;

namespace A
{
    /// <summary>
    /// Acts as the IDraw target handed to each shape's Draw in DrawShapeList, and owns the pen it
    /// disposes; the Graphics it draws on belongs to the caller of BeginRender and is never
    /// disposed here.
    /// </summary>
    internal class ShapePreviewRenderer : IDraw, IDisposable
    {
        /// <summary>
        /// Result of GetArcDirection; DrawTextStrokes draws an arc only for Clockwise or
        /// CounterClockwise, while None and Unknown skip the chords but still move the pen to the
        /// arc's end offset.
        /// </summary>
        private enum ArcDirection
        {
            Clockwise,
            CounterClockwise,
            None,
            Unknown
        }

        /// <summary>
        /// Assigned only by BeginRender; every drawing call dereferences it, so drawing before
        /// BeginRender fails.
        /// </summary>
        private Graphics graphics;

        /// <summary>
        /// Set to 1 in the constructor and not changed anywhere here; it multiplies into every
        /// world-to-screen conversion and divides into every screen-to-world one.
        /// </summary>
        private float displayScale;

        private Pen pen;

        /// <summary>
        /// Must be assigned before Render or any coordinate conversion, because UnitScale passes it
        /// to SWH.A and CollectLayerShapes walks its CurrentLayout.
        /// </summary>
        private ShapeDocument document;

        /// <summary>
        /// centerX and centerY are the world point that ToScreen places at the middle of the view,
        /// at viewWidth/2 and viewHeight/2.
        /// </summary>
        private float centerX;

        private float centerY;

        /// <summary>
        /// Raised by the Zoom, CenterX and CenterY setters only when the value really changes, and
        /// lowered again by AcceptChanges.
        /// </summary>
        private bool viewChanged;

        /// <summary>
        /// Overlay list that SetShapes replaces and Render draws last, in shapeColor, over the
        /// layer shapes.
        /// </summary>
        private List<ScanShape> shapes;

        private float zoom;

        /// <summary>
        /// viewHeight and viewWidth are the pixel size given to SetViewSize; they fix the screen
        /// centre and the visible world extent used by the View* properties.
        /// </summary>
        private float viewHeight;

        private float viewWidth;

        /// <summary>
        /// World distance between the parallel rows that DrawGrid draws across the work area.
        /// </summary>
        private float gridSpacing;

        /// <summary>
        /// workAreaStart and workAreaEnd are opposite corners of the rectangle DrawGrid outlines
        /// and fills; both start at the origin, which gives a rectangle with no height.
        /// </summary>
        private Point3D workAreaStart;

        private Point3D workAreaEnd;

        private bool showAxes;

        private Color axisColor;

        /// <summary>
        /// Hotspot size in screen units; HotspotRealSize converts it to world units at the current
        /// zoom.
        /// </summary>
        private float hotspotSize;

        private Color backgroundColor;

        private Color gridColor;

        private Color shapeColor;

        private bool disposed;

        public ShapeDocument Document
        {
            set
            {
                document = value;
            }
        }

        public float Zoom
        {
            get
            {
                return zoom;
            }
            set
            {
                // The comparison keeps viewChanged down when the same zoom is written again.
                if (zoom != value)
                {
                    zoom = value;
                    viewChanged = true;
                }
            }
        }

        /// <summary>
        /// Read anew on every access, so each conversion uses the document's current state;
        /// ToScreen divides by it and ToReal multiplies by it, so the two stay inverse only while
        /// it is non-zero.
        /// </summary>
        private float UnitScale => RWH.A(DistanceUnit.Millimeters, SWH.A(document), 0.1447f);

        /// <summary>
        /// Half the view height in pixels is turned into world units by the same chain as
        /// ToRealLength and added to centerY. Example: viewHeight 600, displayScale 1, zoom 2,
        /// UnitScale 1 and centerY 10 give 10 + 300/2 = 160. Top is the larger Y because ToScreen
        /// flips the Y axis.
        /// </summary>
        public float ViewTop => centerY + viewHeight / 2f / displayScale / zoom * UnitScale;

        /// <summary>
        /// Mirror of ViewTop: with the same numbers, 10 - 150 = -140, so the visible band is 300
        /// world units tall.
        /// </summary>
        public float ViewBottom => centerY - viewHeight / 2f / displayScale / zoom * UnitScale;

        /// <summary>
        /// Example: viewWidth 800, displayScale 1, zoom 2, UnitScale 1 and centerX 0 give a left
        /// edge of -200 and, in ViewRight, a right edge of 200.
        /// </summary>
        public float ViewLeft => centerX - viewWidth / 2f / displayScale / zoom * UnitScale;

        public float ViewRight => centerX + viewWidth / 2f / displayScale / zoom * UnitScale;

        public float CenterX
        {
            get
            {
                return centerX;
            }
            set
            {
                if (centerX != value)
                {
                    centerX = value;
                    viewChanged = true;
                }
            }
        }

        public float CenterY
        {
            get
            {
                return centerY;
            }
            set
            {
                if (centerY != value)
                {
                    centerY = value;
                    viewChanged = true;
                }
            }
        }

        public float GridSpacing
        {
            get
            {
                return gridSpacing;
            }
            set
            {
                gridSpacing = value;
            }
        }

        public bool ShowAxes
        {
            get
            {
                return showAxes;
            }
            set
            {
                showAxes = value;
            }
        }

        public Color AxisColor
        {
            get
            {
                return axisColor;
            }
            set
            {
                axisColor = value;
            }
        }

        public Color BackgroundColor
        {
            get
            {
                return backgroundColor;
            }
            set
            {
                backgroundColor = value;
            }
        }

        public Color GridColor
        {
            get
            {
                return gridColor;
            }
            set
            {
                gridColor = value;
            }
        }

        /// <summary>
        /// Keeps hotspots a constant size on screen. Example: hotspotSize 1 at zoom 4, with
        /// displayScale 1 and UnitScale 1, is 0.25 world units.
        /// </summary>
        public float HotspotRealSize => ToRealLength(hotspotSize);

        public Color ShapeColor
        {
            get
            {
                return shapeColor;
            }
            set
            {
                shapeColor = value;
            }
        }

        public Point3D WorkAreaStart
        {
            get
            {
                return workAreaStart;
            }
            set
            {
                workAreaStart = value;
            }
        }

        public Point3D WorkAreaEnd
        {
            get
            {
                return workAreaEnd;
            }
            set
            {
                workAreaEnd = value;
            }
        }

        /// <summary>
        /// Sets the defaults that Render relies on: unit zoom and scale, an empty overlay list, a
        /// dashed pen, a semi-transparent grid and background, a 0.8 grid spacing and a work area
        /// collapsed to the origin.
        /// </summary>
        public ShapePreviewRenderer()
        {
            displayScale = 1f;
            zoom = 1f;
            viewChanged = true;
            shapes = new List<ScanShape>();
            pen = new Pen(MTG.A());
            // dashedPen refers to the same Pen object, so the pattern of 4 units on and 2 off
            // lands on the shared pen. The pen therefore starts dashed, and stays dashed until
            // DisableDashMode or DrawDashedFilledRectangle turns it solid.
            Pen dashedPen = pen;
            float[] dashPattern = new float[2];
            dashPattern[0] = 4f;
            dashPattern[1] = 2f;
            dashedPen.DashPattern = dashPattern;
            pen.DashStyle = DashStyle.Custom;
            axisColor = OWH.A();
            // Grid lines use alpha 110, so shapes under them stay visible.
            gridColor = Color.FromArgb(110, 120, 150, 120);
            workAreaStart = new Point3D(0f, 0f, 0f);
            workAreaEnd = new Point3D(0f, 0f, 0f);
            gridSpacing = 0.8f;
            hotspotSize = 1f;
            // Alpha 200 black; BeginRender clears the surface with this colour.
            backgroundColor = Color.FromArgb(200, 0, 0, 0);
            // The default overlay colour comes from ColorFromValue, which packs the integer into
            // an ARGB value.
            shapeColor = ColorFromValue(-1314477);
        }

        /// <summary>
        /// Gathers the visible shapes of visible layers into the list EOE.A returns, then draws
        /// them with a thin pen, each in its own colour.
        /// </summary>
        private void DrawLayerShapes()
        {
            IList<ScanShape> layerShapes = EOE.A();
            CollectLayerShapes(layerShapes);
            // The width stays on the shared pen after this call, until SetPenWidth or
            // DrawShapeList's text branch changes it.
            pen.Width = 0.1f;
            DrawShapeList(layerShapes, pen, true);
        }

        /// <summary>
        /// Draws the visible shapes in list order, so later shapes paint over earlier ones. With
        /// useShapeColor true, each shape sets the pen colour to its own Color, and the last colour
        /// stays on the pen afterwards. With it false, the pen keeps the caller's colour, and text
        /// shapes get a 1.5 width that is restored as soon as the text is drawn. A null list draws
        /// nothing.
        /// </summary>
        private void DrawShapeList(IList<ScanShape> shapeList, Pen drawPen, bool useShapeColor)
        {
            if (shapeList == null)
            {
                return;
            }
            for (int i = 0; i < shapeList.Count; i++)
            {
                ScanShape scanShape = shapeList[i];
                if (scanShape.Visible)
                {
                    if (useShapeColor)
                    {
                        drawPen.Color = scanShape.Color;
                    }
                    // Only the single-colour overlay pass thickens text; the layer pass draws text
                    // at whatever width the pen has.
                    if (!useShapeColor && scanShape.Type == ScanShapeType.Text)
                    {
                        float width = drawPen.Width;
                        drawPen.Width = 1.5f;
                        scanShape.Draw(this);
                        drawPen.Width = width;
                    }
                    else
                    {
                        scanShape.Draw(this);
                    }
                }
            }
        }

        /// <summary>
        /// Appends in layer-index order and then shape order, so shapes on higher layers are drawn
        /// later and end up on top. Hidden layers and hidden shapes are both filtered out here,
        /// before DrawShapeList checks Visible again.
        /// </summary>
        private void CollectLayerShapes(IList<ScanShape> target)
        {
            for (int i = 0; i < document.CurrentLayout.LayersCount; i++)
            {
                if (document.CurrentLayout.GetLayer(i).Visible)
                {
                    IList<ScanShape> shapesList = document.CurrentLayout.GetLayer(i).ShapesList;
                    for (int j = 0; j < shapesList.Count; j++)
                    {
                        if (shapesList[j].Visible)
                        {
                            target.Add(shapesList[j]);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The colour persists on the shared pen for every later primitive until it is set again.
        /// </summary>
        public void SetColor(Color color)
        {
            pen.Color = color;
        }

        /// <summary>
        /// Takes whole pixels; DrawAxes and DrawGrid use 2 and 3, and the width carries over to
        /// whatever is drawn next.
        /// </summary>
        private void SetPenWidth(int width)
        {
            pen.Width = width;
        }

        /// <summary>
        /// Only entries of type Polyline are drawn; any other shape in the list is skipped. This is
        /// how the output of Convert2Lines and YIE.dqj becomes visible.
        /// </summary>
        private void DrawPolylines(IList<ScanShape> shapeList)
        {
            for (int i = 0; i < shapeList.Count; i++)
            {
                if (shapeList[i].Type == ScanShapeType.Polyline)
                {
                    PolylineShape polylineShape = (PolylineShape)shapeList[i];
                    DrawPolyline(polylineShape.VerticeList, polylineShape.Closed);
                }
            }
        }

        /// <summary>
        /// Reads the stroke stream opcode by opcode. Opcode 0 draws a line to pen+(next two
        /// values), 1 moves the pen by them, 2 moves the pen and draws a cross there, and 3 draws
        /// an arc and consumes twelve more entries. Positions start at (0,0) and go through
        /// DrawLine and ToScreen like world points. The temporary Graphics transform then places
        /// the result at the text's insert point, scaled and rotated.
        /// </summary>
        private void DrawTextStrokes(TextShape text, int[] strokes)
        {
            // Saving here and restoring after the loop keeps this transform from leaking into the
            // shapes drawn after the text.
            GraphicsState gstate = graphics.Save();
            Point3D viewCenter = ToScreen(centerX, centerY, 0f);
            Matrix matrix = new Matrix();
            // With MatrixOrder.Append each step acts after the earlier ones. Screen points are
            // shifted so the view centre's screen position is the origin, divided by AMG.A(),
            // rotated, and then moved so that origin sits on the insert point's screen position.
            matrix.Translate(0f - viewCenter.X, 0f - viewCenter.Y, MatrixOrder.Append);
            matrix.Scale(1f / AMG.A(), 1f / AMG.A(), MatrixOrder.Append);
            // RotateAngle is in radians; it is converted to degrees for Matrix.Rotate and negated
            // to match the Y flip in ToScreen.
            matrix.Rotate((0f - text.RotateAngle) * 180f / (float)Math.PI, MatrixOrder.Append);
            matrix.Translate(viewCenter.X, viewCenter.Y, MatrixOrder.Append);
            Point3D insertPoint = ToScreen(text.InsertPoint.X, text.InsertPoint.Y, text.InsertPoint.Z);
            matrix.Translate(insertPoint.X - viewCenter.X, insertPoint.Y - viewCenter.Y, MatrixOrder.Append);
            graphics.Transform = matrix;
            float penX = 0f;
            float penY = 0f;
            float pi = (float)Math.PI;
            float factor = AMG.A();
            // The first four matrix elements are multiplied by AMG.A() to take the 1/AMG.A() scale
            // back out. The two sample points pushed through the matrix then set dotScale, twice
            // the square root of the product of their Y and X separations, which sizes only the
            // crosses drawn for opcode 2.
            float m11 = matrix.Elements[0] * factor;
            float m12 = matrix.Elements[1] * factor;
            float m21 = matrix.Elements[2] * factor;
            float m22 = matrix.Elements[3] * factor;
            float offsetX = matrix.Elements[4];
            float offsetY = matrix.Elements[5];
            float sampleX = 0.1f;
            float sampleY = 0.1f;
            float firstX = sampleX * m11 + sampleY * m21 + offsetX;
            float firstY = sampleX * m12 + sampleY * m22 + offsetY;
            float unitX = 1f;
            sampleY = 0f;
            float secondX = unitX * m11 + sampleY * m21 + offsetX;
            float dotScale = (float)Math.Sqrt((unitX * m12 + sampleY * m22 + offsetY - firstY) * (secondX - firstX)) * 2f;
            for (int index = 0; index < strokes.Length; index++)
            {
                // Operands are offsets from the current pen position, not absolute coordinates, so
                // each opcode depends on the position left by the one before it.
                if (strokes[index] == 0)
                {
                    float nextX = penX + strokes[index + 1];
                    float nextY = penY + strokes[index + 2];
                    DrawLine(penX, penY, nextX, nextY);
                    penX = nextX;
                    penY = nextY;
                }
                else if (strokes[index] == 1)
                {
                    penX += strokes[index + 1];
                    penY += strokes[index + 2];
                }
                else if (strokes[index] == 2)
                {
                    penX += strokes[index + 1];
                    penY += strokes[index + 2];
                    DrawDot(penX, penY, 0f, 1f * dotScale);
                }
                else if (strokes[index] == 3)
                {
                    float startX = penX;
                    float startY = penY;
                    float endX;
                    float endY;
                    // The arc centre is pen + (entry 2, entry 3), and the radius is the length of
                    // that offset. Example: offsets (3, 4) give radius 5.
                    float arcCenterX = penX + strokes[index + 2];
                    float arcCenterY = penY + strokes[index + 3];
                    float squaredX = strokes[index + 2] * strokes[index + 2];
                    float squaredY = strokes[index + 3] * strokes[index + 3];
                    float radius = (float)Math.Sqrt(squaredX + squaredY);
                    // The direction comes from entries 8 and 9 as the first point, and from
                    // entries 10 and 11 minus entries 8 and 9 as the second point.
                    ArcDirection direction = GetArcDirection(strokes[index + 8], strokes[index + 9], strokes[index + 10] - strokes[index + 8], strokes[index + 11] - strokes[index + 9]);
                    if (direction == ArcDirection.CounterClockwise)
                    {
                        // Atan2 is given the components as (y, x), and the
                        // same argument order is used for both angles. Keep it consistent if
                        // either line changes.
                        float startAngle = (float)Math.Atan2(-strokes[index + 5], -strokes[index + 4]);
                        float endAngle = (float)Math.Atan2(strokes[index + 7] - strokes[index + 3], strokes[index + 6] - strokes[index + 2]);
                        // The two loops bring endAngle into the range just above startAngle, up to
                        // one turn ahead, so the sweep runs counter-clockwise. Example: start 0
                        // and end -π/2 become start 0 and end 3π/2, a sweep of 270 degrees.
                        while (endAngle > startAngle)
                        {
                            endAngle -= 2f * pi;
                        }
                        while (endAngle < startAngle)
                        {
                            endAngle += 2f * pi;
                        }
                        // The arc is drawn in 10-degree chords. endAngle is pulled back one step
                        // so the loop stops before the last chord. Example: a sweep from 0 to 90
                        // degrees draws chords up to 80 degrees in the loop, and the final chord
                        // below covers 80 to 90.
                        float step = (float)Math.PI / 18f;
                        endAngle -= step;
                        float angle = startAngle;
                        while (angle < endAngle)
                        {
                            penX = arcCenterX + radius * (float)Math.Cos(angle);
                            penY = arcCenterY + radius * (float)Math.Sin(angle);
                            angle += step;
                            endX = arcCenterX + radius * (float)Math.Cos(angle);
                            endY = arcCenterY + radius * (float)Math.Sin(angle);
                            DrawLine(penX, penY, endX, endY);
                            penX = endX;
                            penY = endY;
                        }
                        // The closing chord ends at endAngle + step, the normalised end angle, so
                        // the arc ends on its true endpoint even when the sweep is not a whole
                        // number of steps.
                        penX = arcCenterX + radius * (float)Math.Cos(angle);
                        penY = arcCenterY + radius * (float)Math.Sin(angle);
                        endX = arcCenterX + radius * (float)Math.Cos(endAngle + step);
                        endY = arcCenterY + radius * (float)Math.Sin(endAngle + step);
                        DrawLine(penX, penY, endX, endY);
                        penX = endX;
                        penY = endY;
                    }
                    else if (direction == ArcDirection.Clockwise)
                    {
                        float startAngle = (float)Math.Atan2(-strokes[index + 5], -strokes[index + 4]);
                        float endAngle = (float)Math.Atan2(strokes[index + 7] - strokes[index + 3], strokes[index + 6] - strokes[index + 2]);
                        // Mirror of the counter-clockwise case: endAngle is brought into the range
                        // just below startAngle, up to one turn behind, and the angle steps
                        // downward.
                        while (endAngle < startAngle)
                        {
                            endAngle += 2f * pi;
                        }
                        while (endAngle > startAngle)
                        {
                            endAngle -= 2f * pi;
                        }
                        float step = (float)Math.PI / 18f;
                        // One step is added back so the loop stops a chord early; the closing
                        // chord below reaches endAngle - step, the normalised end.
                        endAngle += step;
                        float angle = startAngle;
                        while (angle > endAngle)
                        {
                            penX = arcCenterX + radius * (float)Math.Cos(angle);
                            penY = arcCenterY + radius * (float)Math.Sin(angle);
                            angle -= step;
                            endX = arcCenterX + radius * (float)Math.Cos(angle);
                            endY = arcCenterY + radius * (float)Math.Sin(angle);
                            DrawLine(penX, penY, endX, endY);
                            penX = endX;
                            penY = endY;
                        }
                        penX = arcCenterX + radius * (float)Math.Cos(angle);
                        penY = arcCenterY + radius * (float)Math.Sin(angle);
                        endX = arcCenterX + radius * (float)Math.Cos(endAngle - step);
                        endY = arcCenterY + radius * (float)Math.Sin(endAngle - step);
                        DrawLine(penX, penY, endX, endY);
                        penX = endX;
                        penY = endY;
                    }
                    // After an arc the pen is set from the arc's starting position plus entries 4
                    // and 5, not from the last chord point, so the next opcode continues from the
                    // stored end offset.
                    penX = startX + strokes[index + 4];
                    penY = startY + strokes[index + 5];
                    // Together with the loop's own increment, this puts the next opcode 13 entries
                    // after this one.
                    index += 12;
                }
            }
            graphics.Restore(gstate);
        }

        /// <summary>
        /// Walks a hatch path of float opcodes: 0 draws a relative line, 1 moves the pen, and 2
        /// passes over its two operands without drawing. Positions start at (0,0) in world units,
        /// and no transform is applied beyond ToScreen inside DrawLine.
        /// </summary>
        private void DrawPathData(float[] pathData)
        {
            float penX = 0f;
            float penY = 0f;
            for (int i = 0; i < pathData.Length; i++)
            {
                // Opcodes are compared as exact floats, so a value of 0.5 matches no branch and
                // the loop moves on by one entry.
                if (pathData[i] == 0f)
                {
                    float nextX = penX + pathData[i + 1];
                    float nextY = penY + pathData[i + 2];
                    DrawLine(penX, penY, nextX, nextY);
                    penX = nextX;
                    penY = nextY;
                }
                else if (pathData[i] == 1f)
                {
                    penX += pathData[i + 1];
                    penY += pathData[i + 2];
                }
                else if (pathData[i] == 2f)
                {
                    i += 2;
                }
            }
        }

        /// <summary>
        /// Classifies a pair of points into a turning direction. Four half-plane tests run in
        /// order: both X on the left, both X on the right, both Y above, both Y below. Each needs
        /// one value strictly past zero and the other not on the far side, and the first match
        /// returns. Example: start (-1, 2) and end (-1, -2) pass the first test, and startY &gt;
        /// endY gives Clockwise. Pairs that fall in none of the half-planes go to the sign
        /// comparison at the end.
        /// </summary>
        private static ArcDirection GetArcDirection(float startX, float startY, float endX, float endY)
        {
            ArcDirection result = ArcDirection.None;
            if ((startX <= 0f && endX < 0f) || (startX < 0f && endX <= 0f))
            {
                if (startY > endY)
                {
                    result = ArcDirection.Clockwise;
                }
                else if (startY < endY)
                {
                    result = ArcDirection.CounterClockwise;
                }
                else if (startX < endX)
                {
                    if (startY > 0f)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else if (startY < 0f)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                }
                else if (startX > endX)
                {
                    if (startY > 0f)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else if (startY < 0f)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                }
                else if (startX == endX)
                {
                    result = ArcDirection.None;
                }
                else
                {
                    result = ArcDirection.Unknown;
                }
                return result;
            }
            // Reached only when the points are not both on the left. Example: start (1, 2) and end
            // (1, -2) give startY > endY here, and the result is None.
            if ((startX > 0f && endX >= 0f) || (startX >= 0f && endX > 0f))
            {
                if (startY > endY)
                {
                    result = ArcDirection.None;
                }
                else if (startY < endY)
                {
                    result = ArcDirection.Unknown;
                }
                else if (startX < endX)
                {
                    if (startY > 0f)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else if (startY < 0f)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else
                    {
                        result = ArcDirection.Unknown;
                    }
                }
                else if (startX > endX)
                {
                    if (startY > 0f)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else if (startY < 0f)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else
                    {
                        result = ArcDirection.Unknown;
                    }
                }
                else if (startX == endX)
                {
                    result = ArcDirection.None;
                }
                else
                {
                    result = ArcDirection.Unknown;
                }
                return result;
            }
            // Reached only when neither X test matched, so the points sit on opposite sides of the
            // Y axis or both have X equal to 0.
            if ((startY > 0f && endY >= 0f) || (startY >= 0f && endY > 0f))
            {
                if (startX > endX)
                {
                    result = ArcDirection.None;
                }
                else if (startX < endX)
                {
                    result = ArcDirection.Unknown;
                }
                else if (startY < endY)
                {
                    if (startX > 0f)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else if (startX < 0f)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                }
                else if (startY > endY)
                {
                    if (startX > 0f)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else if (startX < 0f)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                }
                else if (startY == endY)
                {
                    result = ArcDirection.None;
                }
                else
                {
                    result = ArcDirection.Unknown;
                }
                return result;
            }
            if ((startY <= 0f && endY < 0f) || (startY < 0f && endY <= 0f))
            {
                if (startX > endX)
                {
                    result = ArcDirection.None;
                }
                else if (startX < endX)
                {
                    result = ArcDirection.Unknown;
                }
                else if (startY < endY)
                {
                    if (startX > 0f)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else if (startX < 0f)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                }
                else if (startY > endY)
                {
                    if (startX > 0f)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else if (startX < 0f)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                }
                else if (startY == endY)
                {
                    result = ArcDirection.None;
                }
                else
                {
                    result = ArcDirection.Unknown;
                }
                return result;
            }
            // Sign codes for each coordinate: 1 for negative, 2 for zero, 3 for positive. The
            // codes only tell whether two coordinates are on the same side of an axis.
            int startXSign;
            int startYSign;
            int endXSign;
            int endYSign;
            if (startX < 0f)
            {
                startXSign = 1;
            }
            else if (startX > 0f)
            {
                startXSign = 3;
            }
            else
            {
                startXSign = 2;
            }
            if (endX < 0f)
            {
                endXSign = 1;
            }
            else if (endX > 0f)
            {
                endXSign = 3;
            }
            else
            {
                endXSign = 2;
            }
            if (startY < 0f)
            {
                startYSign = 1;
            }
            else if (startY > 0f)
            {
                startYSign = 3;
            }
            else
            {
                startYSign = 2;
            }
            if (endY < 0f)
            {
                endYSign = 1;
            }
            else if (endY > 0f)
            {
                endYSign = 3;
            }
            else
            {
                endYSign = 2;
            }
            // Only pairs whose X signs and Y signs both differ are classified; any other pair
            // keeps None. The sum of the two X values, or else of the two Y values, picks the
            // side. Example: start (-2, 1) and end (1, -1) give an X sum of -1 < 0 and startY >
            // endY, so the result is Clockwise. Start (-1, 1) and end (1, -1) have both sums at 0
            // and fall through to None.
            if (startXSign != endXSign && startYSign != endYSign)
            {
                if (startX + endX > 0f)
                {
                    if (startY < endY)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else if (startY > endY)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                    return result;
                }
                if (startX + endX < 0f)
                {
                    if (startY < endY)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else if (startY > endY)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                    return result;
                }
                if (startY + endY > 0f)
                {
                    if (startX < endX)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else if (startX > endX)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                    return result;
                }
                if (startY + endY < 0f)
                {
                    if (startX < endX)
                    {
                        result = ArcDirection.CounterClockwise;
                    }
                    else if (startX > endX)
                    {
                        result = ArcDirection.Clockwise;
                    }
                    else
                    {
                        result = ArcDirection.None;
                    }
                    return result;
                }
            }
            return result;
        }

        /// <summary>
        /// Copies the points into an array so that TransformPoints does not change the caller's
        /// list. The matrix output is treated as world coordinates, because DrawDot, DrawCircle and
        /// DrawLine all map through ToScreen afterwards. A null list draws nothing.
        /// </summary>
        private void DrawPoints(List<PointF> points, Matrix matrix, BarcodeFilledDataType filledType, float dottingWidth)
        {
            if (points != null)
            {
                PointF[] array = new PointF[points.Count];
                points.CopyTo(array);
                // A one-point list is left untransformed; lists of two or more go through the
                // barcode matrix.
                if (points.Count > 1)
                {
                    matrix.TransformPoints(array);
                }
                if (filledType == BarcodeFilledDataType.Dot)
                {
                    // In Dot and Circle modes only even-indexed points are used, so the
                    // odd-indexed points are skipped. Dots are crosses 20 screen units tall.
                    for (int i = 0; i < array.Length; i += 2)
                    {
                        DrawDot(array[i].X, array[i].Y, 20f);
                    }
                }
                else if (filledType == BarcodeFilledDataType.Circle)
                {
                    for (int i = 0; i < array.Length; i += 2)
                    {
                        // A throwaway CircleShape carries each centre and the dotting width into
                        // DrawCircle, which flattens it through Convert2Lines.
                        CircleShape circleShape = new CircleShape();
                        circleShape.Center.CopyInfo(array[i].X, array[i].Y, 0f);
                        circleShape.DottingWidth = dottingWidth;
                        DrawCircle(circleShape);
                    }
                }
                else if (array.Length != 0)
                {
                    // For any other fill type, points are taken in pairs (0,1), (2,3) and so on,
                    // each pair drawn as a segment; a trailing unpaired point is ignored.
                    for (int i = 1; i < array.Length; i += 2)
                    {
                        DrawLine(array[i - 1].X, array[i - 1].Y, array[i].X, array[i].Y);
                    }
                }
            }
        }

        /// <summary>
        /// Same copy and transform as DrawPoints, but always draws consecutive pairs as segments.
        /// Example: four points draw the segments 0–1 and 2–3.
        /// </summary>
        private void DrawLinePairs(List<PointF> points, Matrix matrix)
        {
            if (points != null)
            {
                PointF[] array = new PointF[points.Count];
                points.CopyTo(array);
                if (points.Count > 1)
                {
                    matrix.TransformPoints(array);
                }
                if (array.Length != 0)
                {
                    for (int i = 1; i < array.Length; i += 2)
                    {
                        DrawLine(array[i - 1].X, array[i - 1].Y, array[i].X, array[i].Y);
                    }
                }
            }
        }

        /// <summary>
        /// The marking order decides which passes run and in what order; the combined orders draw
        /// both passes, and a value matching no case draws nothing.
        /// </summary>
        private void DrawBarcodeData(BarcodeData data, Matrix matrix, MarkingOrder order)
        {
            switch (order)
            {
                case MarkingOrder.Continuous:
                    DrawBarcodeVertices(data, matrix);
                    break;
                case MarkingOrder.RepeatedProcess:
                    DrawBarcodeHotspots(data, matrix);
                    break;
                case MarkingOrder.ContinuousRepeatedProcess:
                    DrawBarcodeVertices(data, matrix);
                    DrawBarcodeHotspots(data, matrix);
                    break;
                case MarkingOrder.RepeatedProcessContinuous:
                    DrawBarcodeHotspots(data, matrix);
                    DrawBarcodeVertices(data, matrix);
                    break;
            }
        }

        /// <summary>
        /// The vertex array holds flat x,y pairs. Example: [1, 2, 3, 4] becomes the points (1,2)
        /// and (3,4), which DrawPoints renders according to VerticeFilledDataType.
        /// </summary>
        private void DrawBarcodeVertices(BarcodeData data, Matrix matrix)
        {
            float[] verticeDataArray = data.VerticeDataArray;
            List<PointF> list = new List<PointF>();
            if (verticeDataArray != null)
            {
                for (int i = 0; i < verticeDataArray.Length; i += 2)
                {
                    list.Add(new PointF(verticeDataArray[i], verticeDataArray[i + 1]));
                }
                DrawPoints(list, matrix, data.VerticeFilledDataType, data.HotspotSize);
            }
        }

        /// <summary>
        /// Takes the first two values of each group of four as a point, then pairs those points
        /// into segments. Example: [x0, y0, a, b, x1, y1, c, d] yields (x0,y0) and (x1,y1), one
        /// segment between them.
        /// </summary>
        private void DrawBarcodeHotspots(BarcodeData data, Matrix matrix)
        {
            float[] hotspotDataArray = data.HotspotDataArray;
            List<PointF> list = new List<PointF>();
            if (hotspotDataArray != null)
            {
                for (int i = 0; i < hotspotDataArray.Length; i += 4)
                {
                    list.Add(new PointF(hotspotDataArray[i], hotspotDataArray[i + 1]));
                }
                DrawLinePairs(list, matrix);
            }
        }

        /// <summary>
        /// Same dispatch as DrawBarcodeData, but the coordinates come from IXH.A and JXH.A applied
        /// to the data and barcode.Bill.
        /// </summary>
        private void DrawBarcodeBill(BarcodeData data, Matrix matrix, MarkingOrder order, IxtadorBarcode barcode)
        {
            switch (order)
            {
                case MarkingOrder.Continuous:
                    DrawBillVertices(data, matrix, barcode);
                    break;
                case MarkingOrder.RepeatedProcess:
                    DrawBillHotspots(data, matrix, barcode);
                    break;
                case MarkingOrder.ContinuousRepeatedProcess:
                    DrawBillVertices(data, matrix, barcode);
                    DrawBillHotspots(data, matrix, barcode);
                    break;
                case MarkingOrder.RepeatedProcessContinuous:
                    DrawBillHotspots(data, matrix, barcode);
                    DrawBillVertices(data, matrix, barcode);
                    break;
            }
        }

        private void DrawBillVertices(BarcodeData data, Matrix matrix, IxtadorBarcode barcode)
        {
            // A null result means there is nothing to draw; otherwise the list is read as flat x,y
            // pairs.
            IList<float> billPoints = IXH.A(data, barcode.Bill);
            if (billPoints == null)
            {
                return;
            }
            List<PointF> list = new List<PointF>();
            for (int i = 0; i < billPoints.Count; i += 2)
            {
                list.Add(new PointF(billPoints[i], billPoints[i + 1]));
            }
            DrawPoints(list, matrix, data.VerticeFilledDataType, data.HotspotSize);
        }

        private void DrawBillHotspots(BarcodeData data, Matrix matrix, IxtadorBarcode barcode)
        {
            IList<float> hotspotPoints = JXH.A(data, barcode.Bill);
            if (hotspotPoints == null)
            {
                return;
            }
            List<PointF> list = new List<PointF>();
            // Stride 4, as in DrawBarcodeHotspots: one point per group of four values.
            for (int i = 0; i < hotspotPoints.Count; i += 4)
            {
                list.Add(new PointF(hotspotPoints[i], hotspotPoints[i + 1]));
            }
            DrawLinePairs(list, matrix);
        }

        /// <summary>
        /// The order comes from YUG.A(DJF.A(barcodeShape)), not from barcode.BarcodeMarkingOrder,
        /// and the fill type passed for the text part differs per case. Dot draws crosses; Line and
        /// Fill both take DrawPoints' pair-of-segments branch.
        /// </summary>
        private void DrawLinearBarcodeParts(BarcodeData data, Matrix matrix, LinearBarcodeShape barcodeShape, IxtadorBarcode barcode)
        {
            switch (YUG.A(DJF.A(barcodeShape)))
            {
                case MarkingOrder.Continuous:
                    DrawBarcodeText(FJF.A(barcodeShape).Z, data.HotspotSize, data, BarcodeFilledDataType.Dot, matrix, barcode);
                    break;
                case MarkingOrder.RepeatedProcess:
                    DrawBarcodeBars(FJF.A(barcodeShape).Z, data, matrix, barcode);
                    break;
                case MarkingOrder.ContinuousRepeatedProcess:
                    DrawBarcodeText(FJF.A(barcodeShape).Z, data.HotspotSize, data, BarcodeFilledDataType.Line, matrix, barcode);
                    DrawBarcodeBars(FJF.A(barcodeShape).Z, data, matrix, barcode);
                    break;
                case MarkingOrder.RepeatedProcessContinuous:
                    DrawBarcodeBars(FJF.A(barcodeShape).Z, data, matrix, barcode);
                    DrawBarcodeText(FJF.A(barcodeShape).Z, data.HotspotSize, data, BarcodeFilledDataType.Fill, matrix, barcode);
                    break;
            }
        }

        /// <summary>
        /// Bar coordinates from KXH.A are read as flat x,y pairs and drawn as consecutive segments.
        /// </summary>
        private void DrawBarcodeBars(float elevation, BarcodeData data, Matrix matrix, IxtadorBarcode barcode)
        {
            IList<float> barPoints = KXH.A(data, barcode.Bill);
            if (barPoints == null)
            {
                return;
            }
            List<PointF> list = new List<PointF>();
            for (int i = 0; i < barPoints.Count; i += 2)
            {
                list.Add(new PointF(barPoints[i], barPoints[i + 1]));
            }
            DrawLinePairs(list, matrix);
        }

        /// <summary>
        /// Text coordinates from LXH.A are read as flat x,y pairs; filledType and dottingWidth pick
        /// how DrawPoints renders them.
        /// </summary>
        private void DrawBarcodeText(float elevation, float dottingWidth, BarcodeData data, BarcodeFilledDataType filledType, Matrix matrix, IxtadorBarcode barcode)
        {
            IList<float> textPoints = LXH.A(data, barcode.Bill);
            if (textPoints == null)
            {
                return;
            }
            List<PointF> list = new List<PointF>();
            for (int i = 0; i < textPoints.Count; i += 2)
            {
                list.Add(new PointF(textPoints[i], textPoints[i + 1]));
            }
            DrawPoints(list, matrix, filledType, dottingWidth);
        }

        /// <summary>
        /// Draws the world X and Y axes across the whole visible extent, so they reach the view
        /// edges at any zoom or pan. The axis colour and a width of 2 stay on the pen afterwards.
        /// </summary>
        private void DrawAxes()
        {
            if (showAxes)
            {
                SetColor(axisColor);
                SetPenWidth(2);
                DrawLine(0f, ViewBottom, 0f, ViewTop);
                DrawLine(ViewLeft, 0f, ViewRight, 0f);
            }
        }

        /// <summary>
        /// Outlines the work area, then fills it with parallel rows in two passes. The first pass
        /// uses angle 0. The second sets angle to 10, rotates the corners and grid origin by
        /// -angle, finds the rows in that rotated frame, and DrawGridLines rotates each row back by
        /// angle. The pen keeps whatever dash state it had, so the grid is dashed unless dashing
        /// was turned off earlier.
        /// </summary>
        private void DrawGrid()
        {
            SetColor(gridColor);
            SetPenWidth(3);
            float spacing = gridSpacing;
            float firstSpacing = spacing;
            float originX = 50f;
            float originY = 50f;
            Point3D start = YKG.A(workAreaStart);
            Point3D end = YKG.A(workAreaEnd);
            Point3D[] corners = new Point3D[4];
            for (int i = 0; i < 4; i++)
            {
                corners[i] = new Point3D();
            }
            float angle = 0f;
            // The corners run around the rectangle in order, so consecutive corners form edges.
            // With closed set to false, the polyline strokes the three edges from corner 0 to
            // corner 3.
            corners[0].CopyInfo(start);
            corners[1].CopyInfo(start.X, end.Y, 0f);
            corners[2].CopyInfo(end);
            corners[3].CopyInfo(end.X, start.Y, 0f);
            Point3D origin = new Point3D(originX, originY, 0f);
            DrawPolyline(corners, false);
            for (int j = 0; j < 4; j++)
            {
                corners[j].Rotate(0f - angle, 0f, 0f);
            }
            origin.Rotate(0f - angle, 0f, 0f);
            float minY = corners[0].Y;
            float maxY = corners[2].Y;
            // The smallest and largest rotated Y bound the range of rows that can cross the
            // rectangle.
            for (int k = 0; k < 4; k++)
            {
                if (minY > corners[k].Y)
                {
                    minY = corners[k].Y;
                }
                if (maxY < corners[k].Y)
                {
                    maxY = corners[k].Y;
                }
            }
            // Snaps the first row onto the lattice anchored at origin.Y. Example: taking minY 0.3,
            // origin.Y 50 and spacing 0.8, (0.3 - 50) % 0.8 is -0.1 because C# keeps the
            // dividend's sign, so startY = 0.1 + 0.3 = 0.4, and 50 - 0.4 is 62 spacings.
            float startY = (0f - (minY - origin.Y) % firstSpacing) + minY;
            float endY = (maxY + origin.Y) % firstSpacing + maxY;
            DrawGridLines(firstSpacing, angle, corners, startY, endY);
            // The second pass re-seeds the corners and origin from the unrotated values, so the
            // rotations of the two passes do not add up.
            angle += 10f;
            corners[0].CopyInfo(start);
            corners[1].CopyInfo(start.X, end.Y, 0f);
            corners[2].CopyInfo(end);
            corners[3].CopyInfo(end.X, start.Y, 0f);
            origin.CopyInfo(originX, originY, 0f);
            for (int l = 0; l < 4; l++)
            {
                corners[l].Rotate(0f - angle, 0f, 0f);
            }
            origin.Rotate(0f - angle, 0f, 0f);
            minY = corners[0].Y;
            maxY = corners[2].Y;
            for (int m = 0; m < 4; m++)
            {
                if (minY > corners[m].Y)
                {
                    minY = corners[m].Y;
                }
                if (maxY < corners[m].Y)
                {
                    maxY = corners[m].Y;
                }
            }
            startY = (0f - (minY - origin.Y) % spacing) + minY;
            endY = (maxY + origin.Y) % spacing + maxY;
            DrawGridLines(spacing, angle, corners, startY, endY);
        }

        /// <summary>
        /// For each row between startY and endY, collects the X positions where the corner walk
        /// crosses the row, toggling above each time a corner lands on the other side. Only the
        /// first two crossings are used. They are rotated back by angle with x·cos − y·sin and
        /// y·cos + x·sin and drawn as one segment, so a row with fewer than two crossings draws
        /// nothing.
        /// </summary>
        private void DrawGridLines(float spacing, float angle, Point3D[] corners, float startY, float endY)
        {
            float lineY = startY;
            List<float> crossings = new List<float>();
            for (; lineY <= endY; lineY += spacing)
            {
                crossings.Clear();
                Point3D previous = corners[0];
                bool above = previous.Y > lineY;
                for (int i = 0; i < 4; i++)
                {
                    Point3D current = corners[i];
                    if (above ^ (current.Y > lineY))
                    {
                        above = !above;
                        float deltaY = current.Y - previous.Y;
                        // A flat edge at the crossing has no single intersection, so both of its
                        // endpoints are taken.
                        if (deltaY == 0f)
                        {
                            crossings.Add(previous.X);
                            crossings.Add(current.X);
                        }
                        else
                        {
                            // Linear interpolation along the edge. Example: previous (0,0),
                            // current (4,4) and row Y 1 give crossX = 1·4/4 + 0 = 1. The check
                            // that follows keeps only X values lying between the edge's endpoints.
                            float crossX = (lineY - previous.Y) * (current.X - previous.X) / deltaY + previous.X;
                            if ((crossX - previous.X) * (crossX - current.X) <= 0f)
                            {
                                crossings.Add(crossX);
                            }
                        }
                    }
                    previous = current;
                }
                if (crossings.Count >= 2)
                {
                    float x1 = (float)(crossings[0] * Math.Cos(angle) - lineY * Math.Sin(angle));
                    float y1 = (float)(lineY * Math.Cos(angle) + crossings[0] * Math.Sin(angle));
                    float x2 = (float)(crossings[1] * Math.Cos(angle) - lineY * Math.Sin(angle));
                    float y2 = (float)(lineY * Math.Cos(angle) + crossings[1] * Math.Sin(angle));
                    DrawLine(x1, y1, x2, y2);
                }
            }
        }

        /// <summary>
        /// Replaces the overlay contents rather than adding to them; the list holds its own copy of
        /// the references, so later changes to the caller's list do not alter what Render draws.
        /// </summary>
        private void StoreShapes(IList<ScanShape> shapeList)
        {
            shapes.Clear();
            shapes.AddRange(shapeList);
        }

        /// <summary>
        /// Sizes are in pixels; they set the screen centre for ToScreen and ToReal and the visible
        /// range reported by the View* properties.
        /// </summary>
        public void SetViewSize(float width, float height)
        {
            viewHeight = height;
            viewWidth = width;
        }

        /// <summary>
        /// Lowers the change flag that the Zoom, CenterX and CenterY setters raise; nothing else
        /// happens here.
        /// </summary>
        public void AcceptChanges()
        {
            if (viewChanged)
            {
                viewChanged = false;
            }
        }

        public void SetShapes(IList<ScanShape> shapeList)
        {
            StoreShapes(shapeList);
        }

        /// <summary>
        /// Order matters: the grid and axes go first so shapes paint over them, then the layer
        /// shapes in their own colours, then the overlay shapes in shapeColor. BeginRender and the
        /// Document setter must have been called before this.
        /// </summary>
        public void Render()
        {
            DrawGrid();
            DrawAxes();
            DrawLayerShapes();
            SetColor(shapeColor);
            DrawShapeList(shapes, pen, false);
        }

        /// <summary>
        /// Clearing here, rather than in Render, lets a caller draw its own content between
        /// BeginRender and Render.
        /// </summary>
        public void BeginRender(Graphics target)
        {
            graphics = target;
            graphics.Clear(backgroundColor);
        }

        /// <summary>
        /// The int is widened and added to the unsigned constant as a long; in an unchecked context
        /// the explicit cast keeps the low 32 bits, which FromArgb reads as alpha, red, green and
        /// blue.
        /// </summary>
        public static Color ColorFromValue(int value)
        {
            return Color.FromArgb((int)(4278255360u + value));
        }

        /// <summary>
        /// Both endpoints go through ToScreen, and the point conversion is done by RXH.A before
        /// GDI+ strokes the line with the shared pen.
        /// </summary>
        public void DrawLine(Point3D startPoint, Point3D endPoint)
        {
            Point3D screenStart = ToScreen(startPoint.X, startPoint.Y, startPoint.Z);
            Point3D screenEnd = ToScreen(endPoint.X, endPoint.Y, endPoint.Z);
            graphics.DrawLine(pen, RXH.A(screenStart), RXH.A(screenEnd));
        }

        /// <summary>
        /// Same as the Point3D overload with Z fixed at 0; most of the internal drawing routes
        /// through this one.
        /// </summary>
        public void DrawLine(float startPointX, float startPointY, float endPointX, float endPointY)
        {
            graphics.DrawLine(pen, RXH.A(ToScreen(startPointX, startPointY, 0f)), RXH.A(ToScreen(endPointX, endPointY, 0f)));
        }

        /// <summary>
        /// Uses a cross height of 3 screen units, which is the size shown for dot shapes and drill
        /// centres.
        /// </summary>
        public void DrawDot(float x, float y, float z)
        {
            DrawDot(x, y, z, 3f);
        }

        /// <summary>
        /// Draws a cross with a small open centre, sized in screen units so it looks the same at
        /// any zoom. A third of crossHeight becomes each arm's outer reach, and a tenth of that
        /// becomes the gap. Example: crossHeight 3 with zoom, displayScale and UnitScale all 1
        /// gives arms from 0.1 to 1 world unit on each side, plus a zero-length line at the centre.
        /// </summary>
        public void DrawDot(float x, float y, float z, float crossHeight)
        {
            float armLength = crossHeight / 3f;
            float outer = ToRealLength(armLength);
            float inner = ToRealLength(armLength / 10f);
            DrawLine(x - outer, y, x - inner, y);
            DrawLine(x + outer, y, x + inner, y);
            DrawLine(x, y - outer, x, y - inner);
            DrawLine(x, y + outer, x, y + inner);
            DrawLine(x, y, x, y);
        }

        /// <summary>
        /// A closed polyline gets one extra slot, which repeats the first vertex after the others
        /// so DrawLines returns to the start. Two or more screen points are stroked with the shared
        /// pen; a one-element array is handed to DrawDot instead.
        /// </summary>
        public void DrawPolyline(IList<Point3D> verticeList, bool closed)
        {
            int count = (closed ? verticeList.Count + 1 : verticeList.Count);
            PointF[] array = new PointF[count];
            for (int i = 0; i < verticeList.Count; i++)
            {
                Point3D vertex = verticeList[i];
                Point3D screenPoint = ToScreen(vertex.X, vertex.Y, vertex.Z);
                array[i] = RXH.A(screenPoint);
            }
            if (closed && verticeList.Count > 1)
            {
                Point3D first = verticeList[0];
                Point3D screenFirst = ToScreen(first.X, first.Y, first.Z);
                array[count - 1] = RXH.A(screenFirst);
            }
            if (array.Length > 1)
            {
                graphics.DrawLines(pen, array);
            }
            else if (array.Length == 1)
            {
                DrawDot(array[0].X, array[0].Y, 20f);
            }
        }

        /// <summary>
        /// Manipulator shapes go to CSG.A whatever their Type; other shapes are routed by Type to
        /// the matching routine, and a type with no case draws nothing. Visibility is not checked
        /// here.
        /// </summary>
        public void DrawShape(ScanShape shape)
        {
            if (shape is IScanShapeManipulator manipulator)
            {
                CSG.A(manipulator, this);
            }
            else
            {
                switch (shape.Type)
                {
                    case ScanShapeType.Line:
                        {
                            LineShape lineShape = (LineShape)shape;
                            DrawLine(lineShape.StartPoint, lineShape.EndPoint);
                            break;
                        }
                    case ScanShapeType.Polyline:
                        {
                            PolylineShape polylineShape = (PolylineShape)shape;
                            DrawPolyline(polylineShape.VerticeList, polylineShape.Closed);
                            break;
                        }
                    case ScanShapeType.Circle:
                        {
                            CircleShape circleShape = (CircleShape)shape;
                            DrawCircle(circleShape);
                            break;
                        }
                    case ScanShapeType.Arc:
                        {
                            ArcShape arcShape = (ArcShape)shape;
                            DrawArc(arcShape);
                            break;
                        }
                    case ScanShapeType.Ellipse:
                        {
                            EllipseShape ellipseShape = (EllipseShape)shape;
                            DrawEllipse(ellipseShape);
                            break;
                        }
                    case ScanShapeType.EllipticalArc:
                        {
                            EllipticalArcShape ellipticalArcShape = (EllipticalArcShape)shape;
                            DrawEllipticalArc(ellipticalArcShape);
                            break;
                        }
                    case ScanShapeType.Dot:
                        {
                            DotShape dotShape = (DotShape)shape;
                            DrawDot(dotShape.InsertPoint.X, dotShape.InsertPoint.Y, dotShape.InsertPoint.Z);
                            break;
                        }
                    case ScanShapeType.Text:
                        {
                            TextShape textShape = (TextShape)shape;
                            DrawText(textShape);
                            break;
                        }
                    case ScanShapeType.QRCode:
                        {
                            QRCodeBarcodeShape qrCodeShape = (QRCodeBarcodeShape)shape;
                            DrawQRCode(qrCodeShape);
                            break;
                        }
                    case ScanShapeType.DataMatrix:
                        {
                            DataMatrixBarcodeShape dataMatrixShape = (DataMatrixBarcodeShape)shape;
                            DrawDataMatrix(dataMatrixShape);
                            break;
                        }
                    case ScanShapeType.Barcode:
                        {
                            LinearBarcodeShape linearBarcodeShape = (LinearBarcodeShape)shape;
                            DrawLinearBarcode(linearBarcodeShape);
                            break;
                        }
                    case ScanShapeType.MicroQRCode:
                        {
                            MicroQRCodeBarcodeShape microQRCodeShape = (MicroQRCodeBarcodeShape)shape;
                            DrawMicroQRCode(microQRCodeShape);
                            break;
                        }
                    case ScanShapeType.PDF417:
                        {
                            PdfBarcodeShape pdfBarcodeShape = (PdfBarcodeShape)shape;
                            DrawPdfBarcode(pdfBarcodeShape);
                            break;
                        }
                    case ScanShapeType.MacroPdf417:
                        {
                            MacroPdfBarcodeShape macroPdfBarcodeShape = (MacroPdfBarcodeShape)shape;
                            DrawMacroPdfBarcode(macroPdfBarcodeShape);
                            break;
                        }
                    case ScanShapeType.Hatch:
                        {
                            HatchShape hatchShape = (HatchShape)shape;
                            DrawHatch(hatchShape);
                            break;
                        }
                    case ScanShapeType.Spiral:
                        {
                            SpiralShape spiralShape = (SpiralShape)shape;
                            DrawSpiral(spiralShape);
                            break;
                        }
                    case ScanShapeType.Degree3Bezier:
                        {
                            Degree3BezierShape bezierShape = (Degree3BezierShape)shape;
                            DrawBezierPath(bezierShape);
                            break;
                        }
                    case ScanShapeType.DynamicText:
                        {
                            DynamicTextShape dynamicTextShape = (DynamicTextShape)shape;
                            DrawDynamicText(dynamicTextShape);
                            break;
                        }
                    case ScanShapeType.DynamicArcText:
                        {
                            DynamicArcTextShape dynamicArcTextShape = (DynamicArcTextShape)shape;
                            DrawDynamicArcText(dynamicArcTextShape);
                            break;
                        }
                    case ScanShapeType.RasterImage:
                        {
                            RasterImageShape rasterImageShape = (RasterImageShape)shape;
                            DrawRasterImage(rasterImageShape);
                            break;
                        }
                    case ScanShapeType.DashLine:
                        {
                            DashLineShape dashLineShape = (DashLineShape)shape;
                            DrawDashLine(dashLineShape);
                            break;
                        }
                    case ScanShapeType.Drill:
                        {
                            DrillShape drillShape = (DrillShape)shape;
                            DrawDrill(drillShape);
                            break;
                        }
                    // Group members go back through DrawShape one by one, so nested groups recurse
                    // to any depth.
                    case ScanShapeType.Group:
                        {
                            GroupShape groupShape = (GroupShape)shape;
                            DrawGroup(groupShape.ShapeList);
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Same loop as DrawGroup; neither checks Visible, unlike DrawShapeList.
        /// </summary>
        public void DrawShapes(IList<ScanShape> shapeList)
        {
            for (int i = 0; i < shapeList.Count; i++)
            {
                DrawShape(shapeList[i]);
            }
        }

        public void DrawGroup(IList<ScanShape> shapeList)
        {
            for (int i = 0; i < shapeList.Count; i++)
            {
                DrawShape(shapeList[i]);
            }
        }

        /// <summary>
        /// The flattening tolerance is a fiftieth... no: it is the radius divided by 80, then
        /// clamped. Example: radius 40 gives 0.5; radius 100000 gives 1250, which is over 1000 and
        /// becomes 20; radius 0.05 gives 0.000625, which is under 0.001 and becomes 1e-5. The
        /// resulting polylines are drawn by DrawPolylines.
        /// </summary>
        public void DrawArc(ArcShape arc)
        {
            List<ScanShape> list = EOE.A();
            float tolerance = arc.Radius / 80f;
            if (tolerance > 1000f)
            {
                tolerance = 20f;
            }
            else if (tolerance < 0.001f)
            {
                tolerance = 1E-05f;
            }
            arc.Convert2Lines(list, tolerance);
            DrawPolylines(list);
        }

        /// <summary>
        /// Like DrawArc but based on the diameter: radius 40 gives 2·40/80 = 1. The same two clamps
        /// apply.
        /// </summary>
        public void DrawCircle(CircleShape circle)
        {
            List<ScanShape> list = EOE.A();
            float tolerance = 2f * circle.Radius / 80f;
            if (tolerance > 1000f)
            {
                tolerance = 20f;
            }
            else if (tolerance < 0.001f)
            {
                tolerance = 1E-05f;
            }
            circle.Convert2Lines(list, tolerance);
            DrawPolylines(list);
        }

        /// <summary>
        /// CorvePointsData is drawn directly as a path stream through DrawPathData, without
        /// flattening or a transform.
        /// </summary>
        public void DrawHatch(HatchShape hatch)
        {
            float[] corvePointsData = hatch.CorvePointsData;
            DrawPathData(corvePointsData);
        }

        /// <summary>
        /// (minX, maxY) is the top-left on screen because ToScreen flips Y. Width and height use
        /// absolute differences converted to pixels and truncated to integers. Example: a 10 by 5
        /// world box at zoom 2, with unit scales, is 20 by 10 pixels. The pen's dash state is left
        /// as it is.
        /// </summary>
        public void DrawNonDashedFilledRectangle(float minX, float minY, float maxX, float maxY, Brush fillBrush, Color boundaryColor)
        {
            Point3D topLeft = ToScreen(minX, maxY, 0f);
            float realWidth = Math.Abs(maxX - minX);
            float realHeight = Math.Abs(maxY - minY);
            int width = (int)ToScreenLength(realWidth);
            int height = (int)ToScreenLength(realHeight);
            Rectangle rectangle = new Rectangle((int)topLeft.X, (int)topLeft.Y, width, height);
            SetColor(boundaryColor);
            graphics.FillRectangle(fillBrush, rectangle);
            graphics.DrawRectangle(pen, rectangle);
        }

        /// <summary>
        /// Turns dashing on for the border and then off, so the pen is solid afterwards even if it
        /// was dashed before this call.
        /// </summary>
        public void DrawDashedFilledRectangle(float minX, float minY, float maxX, float maxY, Brush fillBrush, Color boundaryColor)
        {
            Point3D topLeft = ToScreen(minX, maxY, 0f);
            float realWidth = Math.Abs(maxX - minX);
            float realHeight = Math.Abs(maxY - minY);
            int width = (int)ToScreenLength(realWidth);
            int height = (int)ToScreenLength(realHeight);
            Rectangle rectangle = new Rectangle((int)topLeft.X, (int)topLeft.Y, width, height);
            SetColor(boundaryColor);
            EnableDashMode();
            graphics.FillRectangle(fillBrush, rectangle);
            graphics.DrawRectangle(pen, rectangle);
            DisableDashMode();
        }

        /// <summary>
        /// Fills any polygon, not just a rectangle; the first vertex is repeated to close it, so
        /// the list needs at least one vertex.
        /// </summary>
        public void DrawFilledRectangle(IList<Point3D> verticeList, Brush fillBrush)
        {
            int count = verticeList.Count + 1;
            PointF[] array = new PointF[count];
            for (int i = 0; i < verticeList.Count; i++)
            {
                Point3D vertex = verticeList[i];
                Point3D screenPoint = ToScreen(vertex.X, vertex.Y, vertex.Z);
                array[i] = RXH.A(screenPoint);
            }
            Point3D first = verticeList[0];
            Point3D screenFirst = ToScreen(first.X, first.Y, first.Z);
            array[count - 1] = RXH.A(screenFirst);
            graphics.FillPolygon(fillBrush, array);
        }

        /// <summary>
        /// Sets a 3-on, 2-off pattern, shorter than the constructor's 4-on, 2-off pattern.
        /// </summary>
        public void EnableDashMode()
        {
            pen.DashStyle = DashStyle.Custom;
            Pen dashedPen = pen;
            float[] dashPattern = new float[2];
            dashPattern[0] = 3f;
            dashPattern[1] = 2f;
            dashedPen.DashPattern = dashPattern;
        }

        public void DisableDashMode()
        {
            pen.DashStyle = DashStyle.Solid;
        }

        /// <summary>
        /// Fills a square of side hotSpotSize in world units, centred on the point, with the same
        /// colour for fill and border.
        /// </summary>
        public void DrawHotspot(Point3D point, float hotSpotSize, Color hotSpotColor)
        {
            float halfSize = hotSpotSize / 2f;
            SolidBrush brush = new SolidBrush(hotSpotColor);
            DrawNonDashedFilledRectangle(point.X - halfSize, point.Y - halfSize, point.X + halfSize, point.Y + halfSize, brush, hotSpotColor);
        }

        /// <summary>
        /// IJE.dru turns the text into the integer stroke stream that DrawTextStrokes reads.
        /// </summary>
        public void DrawText(TextShape text)
        {
            int[] strokes = IJE.dru(text);
            DrawTextStrokes(text, strokes);
        }

        public void DrawQRCode(QRCodeBarcodeShape qrcode)
        {
            // IJE.B returns the barcode data and the matrix that maps its points into world
            // coordinates; the matrix is disposed once the data has been drawn.
            BarcodeData data = IJE.B(qrcode, out Matrix matrix);
            if (data != null)
            {
                DrawBarcodeData(data, matrix, qrcode.BarcodeMarkingOrder);
                matrix.Dispose();
            }
        }

        public void DrawDataMatrix(DataMatrixBarcodeShape dataMatrix)
        {
            BarcodeData data = IJE.B(dataMatrix, out Matrix matrix);
            if (data != null)
            {
                DrawBarcodeData(data, matrix, dataMatrix.BarcodeMarkingOrder);
                matrix.Dispose();
            }
        }

        /// <summary>
        /// DrawShape has no case that calls this, so it runs only when a caller invokes it
        /// directly.
        /// </summary>
        public void DrawSemiT70516(SemiT70516BarcodeShape semiT70516BarcodeShape)
        {
            BarcodeData data = IJE.B(semiT70516BarcodeShape, out Matrix matrix);
            if (data != null)
            {
                DrawBarcodeData(data, matrix, semiT70516BarcodeShape.BarcodeMarkingOrder);
                matrix.Dispose();
            }
        }

        /// <summary>
        /// IJE.drq supplies the placement matrix; when it is null nothing is drawn. The bill and
        /// the parts both use the data that TNG.A reads from the bill starting at index 0, and
        /// share one matrix, which is disposed after both passes.
        /// </summary>
        public void DrawLinearBarcode(LinearBarcodeShape barcode)
        {
            Matrix matrix = IJE.drq(barcode);
            if (matrix != null)
            {
                IxtadorBarcode bill = BJE.A(barcode);
                int index = 0;
                BarcodeData data = TNG.A(bill, ref index);
                DrawBarcodeBill(data, matrix, barcode.BarcodeMarkingOrder, bill);
                DrawLinearBarcodeParts(data, matrix, barcode, bill);
                matrix.Dispose();
            }
        }

        public void DrawMicroQRCode(MicroQRCodeBarcodeShape microQRcode)
        {
            BarcodeData data = IJE.B(microQRcode, out Matrix matrix);
            if (data != null)
            {
                DrawBarcodeData(data, matrix, microQRcode.BarcodeMarkingOrder);
                matrix.Dispose();
            }
        }

        public void DrawPdfBarcode(PdfBarcodeShape pdfBarcodeShape)
        {
            BarcodeData data = IJE.B(pdfBarcodeShape, out Matrix matrix);
            if (data != null)
            {
                DrawBarcodeData(data, matrix, pdfBarcodeShape.BarcodeMarkingOrder);
                matrix.Dispose();
            }
        }

        public void DrawMacroPdfBarcode(MacroPdfBarcodeShape macroPdfBarcodeShape)
        {
            BarcodeData data = IJE.B(macroPdfBarcodeShape, out Matrix matrix);
            if (data != null)
            {
                DrawBarcodeData(data, matrix, macroPdfBarcodeShape.BarcodeMarkingOrder);
                matrix.Dispose();
            }
        }

        /// <summary>
        /// FNG.A gives the tolerance, and anything at or below 0.001 becomes 1e-5. Example: 0.0005
        /// becomes 1e-5. Unlike DrawArc and DrawCircle there is no upper clamp.
        /// </summary>
        public void DrawEllipse(EllipseShape ellipse)
        {
            List<ScanShape> list = EOE.A();
            float tolerance = FNG.A(ellipse);
            if (tolerance <= 0.001f)
            {
                tolerance = 1E-05f;
            }
            ellipse.Convert2Lines(list, tolerance);
            DrawPolylines(list);
        }

        public void DrawEllipticalArc(EllipticalArcShape ellipticalArc)
        {
            List<ScanShape> list = EOE.A();
            float tolerance = FNG.A(ellipticalArc);
            if (tolerance <= 0.001f)
            {
                tolerance = 1E-05f;
            }
            ellipticalArc.Convert2Lines(list, tolerance);
            DrawPolylines(list);
        }

        public void DrawSpiral(SpiralShape spiral)
        {
            List<ScanShape> list = EOE.A();
            float tolerance = FNG.A(spiral);
            if (tolerance <= 0.001f)
            {
                tolerance = 1E-05f;
            }
            spiral.Convert2Lines(list, tolerance);
            DrawPolylines(list);
        }

        public void DrawBezierPath(Degree3BezierShape bezierShape)
        {
            List<ScanShape> list = EOE.A();
            float tolerance = FNG.A(bezierShape);
            if (tolerance <= 0.001f)
            {
                tolerance = 1E-05f;
            }
            bezierShape.Convert2Lines(list, tolerance);
            DrawPolylines(list);
        }

        /// <summary>
        /// The text is exploded with its outline included; only the Polyline pieces of the result
        /// are drawn.
        /// </summary>
        public void DrawDynamicText(DynamicTextShape dynamicTextShape)
        {
            float tolerance = FNG.A(dynamicTextShape);
            if (tolerance <= 0.001f)
            {
                tolerance = 1E-05f;
            }
            IList<ScanShape> list = YIE.dqj(dynamicTextShape, ExplodeMode.IncludeOutline, tolerance);
            DrawPolylines(list);
        }

        /// <summary>
        /// Like DrawDynamicText but exploded with ExplodeMode.Default.
        /// </summary>
        public void DrawDynamicArcText(DynamicArcTextShape dynamicArcTextShape)
        {
            float tolerance = FNG.A(dynamicArcTextShape);
            if (tolerance <= 0.001f)
            {
                tolerance = 1E-05f;
            }
            IList<ScanShape> list = YIE.dqj(dynamicArcTextShape, ExplodeMode.Default, tolerance);
            DrawPolylines(list);
        }

        /// <summary>
        /// Gets an image from the first available source: CZH.A when NFF.A rejects CPF.A's value; a
        /// PNG written by AZH.A when AQF.A is non-null; or a raw 16-bit grey buffer from XYH.A.
        /// Only images built here are disposed at the end; the one from CZH.A is left to its owner.
        /// The image is drawn with its top-left at the insert point, rotated, and stretched to the
        /// shape's real size.
        /// </summary>
        public void DrawRasterImage(RasterImageShape rasterImageShape)
        {
            Image image = null;
            bool ownsImage = false;
            if (!NFF.A(CPF.A(rasterImageShape)))
            {
                image = CZH.A(CPF.A(rasterImageShape));
            }
            else if (AQF.A(rasterImageShape) != null)
            {
                MemoryStream compressedStream = new MemoryStream();
                DeflateStream deflateStream = new DeflateStream(compressedStream, CompressionLevel.Optimal);
                MemoryStream pngStream = new MemoryStream();
                AZH.A(AQF.A(rasterImageShape), pngStream, MagickFormat.Png);
                // Rewinding is needed before each read, since writing and CopyTo both leave the
                // position at the end of the stream.
                pngStream.Seek(0L, SeekOrigin.Begin);
                pngStream.CopyTo(deflateStream);
                pngStream.Seek(0L, SeekOrigin.Begin);
                // The decoded image is copied into a new Bitmap because an Image made by
                // FromStream needs its stream kept open, and pngStream is closed right after.
                using (Image decoded = Image.FromStream(pngStream))
                {
                    image = new Bitmap(decoded);
                }
                ownsImage = true;
                pngStream.Close();
                deflateStream.Close();
                compressedStream.Close();
            }
            else if (XYH.A(rasterImageShape) != null)
            {
                // Pixel width comes from realLinesInterval times ImageResolution, and height from
                // realPointsInterval times TTAsPerLine, both passed through PTG.A and truncated.
                int width = (int)PTG.A(rasterImageShape.realLinesInterval * (float)rasterImageShape.ImageResolution);
                int height = (int)PTG.A(rasterImageShape.realPointsInterval * (float)rasterImageShape.TTAsPerLine);
                byte[] grayData = XYH.A(rasterImageShape);
                Bitmap bitmap = new Bitmap(width, height, PixelFormat.Format24bppRgb);
                BitmapData bitmapData = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, PixelFormat.Format24bppRgb);
                // The buffer covers Stride bytes per row, so any padding at row ends stays zero;
                // pixels are written at row·Stride + column·3.
                byte[] pixels = new byte[bitmapData.Stride * bitmapData.Height];
                int sourceIndex = 0;
                for (int row = 0; row < height; row++)
                {
                    int rowOffset = row * bitmapData.Stride;
                    for (int column = 0; column < width; column++)
                    {
                        // Each pixel takes two source bytes, low byte first, scaled from 0–65535
                        // to 0–255. Example: bytes 0 and 128 give 32768·255/65535 = 127 with
                        // integer division. The same value goes into all three channels, giving
                        // grey, so grayData needs at least 2·width·height bytes.
                        ushort low = grayData[sourceIndex++];
                        byte gray = (byte)(((grayData[sourceIndex++] << 8) + low) * 255 / 65535);
                        pixels[column * 3 + rowOffset] = gray;
                        pixels[column * 3 + rowOffset + 1] = gray;
                        pixels[column * 3 + rowOffset + 2] = gray;
                    }
                }
                Marshal.Copy(pixels, 0, bitmapData.Scan0, pixels.Length);
                bitmap.UnlockBits(bitmapData);
                image = bitmap;
                ownsImage = true;
            }
            if (image != null)
            {
                Point3D insertPoint = ToScreen(rasterImageShape.InsertPoint.X, rasterImageShape.InsertPoint.Y, 0f);
                GraphicsState gstate = graphics.Save();
                graphics.TranslateTransform(insertPoint.X, insertPoint.Y);
                // The rotation is applied after the translation to the insert point, so the image
                // turns about its top-left corner; RotateAngle is converted from radians to
                // degrees and negated for the flipped Y axis.
                graphics.RotateTransform((float)((double)(0f - rasterImageShape.RotateAngle) * 180.0 / Math.PI));
                graphics.DrawImage(image, 0f, 0f, ToScreenLength(rasterImageShape.realLinesInterval), ToScreenLength(rasterImageShape.realPointsInterval));
                graphics.Restore(gstate);
                if (ownsImage)
                {
                    image.Dispose();
                }
            }
        }

        /// <summary>
        /// Splits the line into dashes of DashLength separated by SpaceWidth, measured from the
        /// start point. Example: a 10-unit line with dash 2 and space 1 has period 3, giving
        /// dashCount 3 and remainder 1, so dashes run over 0–2, 3–5 and 6–8. The remainder 1 is
        /// shorter than a dash, so a last piece runs from 9 to the end at 10.
        /// </summary>
        public void DrawDashLine(DashLineShape dashLineShape)
        {
            float startX = dashLineShape.StartPoint.X;
            float startY = dashLineShape.StartPoint.Y;
            float endX = dashLineShape.EndPoint.X;
            float endY = dashLineShape.EndPoint.Y;
            float length = dashLineShape.DashLength;
            float spaceWidth = dashLineShape.SpaceWidth;
            double lineLength = Math.Sqrt((endX - startX) * (endX - startX) + (endY - startY) * (endY - startY));
            int dashCount = (int)(lineLength / (double)(length + spaceWidth));
            double remainder = lineLength % (double)(length + spaceWidth);
            // dashX/dashY is one dash along the line's direction, and periodX/periodY is one dash
            // plus one space.
            double dashX = (double)(length * (endX - startX)) / lineLength;
            double dashY = (double)(length * (endY - startY)) / lineLength;
            double periodX = (double)(length + spaceWidth) * (endX - startX) / lineLength;
            double periodY = (double)(length + spaceWidth) * (endY - startY) / lineLength;
            float segmentStartX;
            float segmentStartY;
            float segmentEndX;
            float segmentEndY;
            for (int i = 0; i < dashCount; i++)
            {
                segmentStartX = (float)(startX + (double)i * periodX);
                segmentStartY = (float)(startY + (double)i * periodY);
                segmentEndX = (float)((double)segmentStartX + dashX);
                segmentEndY = (float)((double)segmentStartY + dashY);
                DrawLine(segmentStartX, segmentStartY, segmentEndX, segmentEndY);
            }
            if (remainder > 0.0)
            {
                segmentStartX = (float)(startX + (double)dashCount * periodX);
                segmentStartY = (float)(startY + (double)dashCount * periodY);
                // When the leftover is at least a full dash, a whole dash is drawn there instead.
                // Example: an 11-unit line leaves remainder 2 and draws its last dash over 9–11.
                if (remainder >= (double)length)
                {
                    segmentEndX = (float)((double)segmentStartX + dashX);
                    segmentEndY = (float)((double)segmentStartY + dashY);
                }
                else
                {
                    segmentEndX = endX;
                    segmentEndY = endY;
                }
                DrawLine(segmentStartX, segmentStartY, segmentEndX, segmentEndY);
            }
        }

        /// <summary>
        /// Draws a default-size cross at each drill centre; Z is passed along but DrawDot does not
        /// use it.
        /// </summary>
        public void DrawDrill(DrillShape drillShape)
        {
            foreach (Point3D center in drillShape.CrossCentersArray)
            {
                DrawDot(center.X, center.Y, center.Z);
            }
        }

        /// <summary>
        /// Exploded with the text box included. DrawShape has no case that calls this, so it is
        /// used only by direct callers.
        /// </summary>
        public void DrawArcText(ArcTextShape arcTextShape)
        {
            float tolerance = FNG.A(arcTextShape);
            if (tolerance <= 0.001f)
            {
                tolerance = 1E-05f;
            }
            IList<ScanShape> list = YIE.dqj(arcTextShape, ExplodeMode.IncludeBox, tolerance);
            DrawPolylines(list);
        }

        /// <summary>
        /// Converts world to pixels: the offset from the view centre is scaled, Y is negated so
        /// world up is screen up, and the half view size is added. Example: centre (10, 20), zoom
        /// 2, displayScale 1, UnitScale 1 and an 800 by 600 view map world (15, 25) to (410, 290).
        /// Z is converted as a length.
        /// </summary>
        public Point3D ToScreen(float x, float y, float z)
        {
            float screenX = (x - centerX) * displayScale * zoom / UnitScale + viewWidth / 2f;
            float screenY = (0f - (y - centerY)) * displayScale * zoom / UnitScale + viewHeight / 2f;
            return new Point3D(screenX, screenY, ToScreenLength(z));
        }

        /// <summary>
        /// Exact inverse of ToScreen: with the same settings, (410, 290) gives 10 + 10/2 = 15 and
        /// 20 + 10/2 = 25.
        /// </summary>
        public Point3D ToReal(float x, float y, float z)
        {
            float realX = centerX + (x - viewWidth / 2f) / displayScale / zoom * UnitScale;
            float realY = centerY + (viewHeight / 2f - y) / displayScale / zoom * UnitScale;
            return new Point3D(realX, realY, ToRealLength(z));
        }

        /// <summary>
        /// Scales a length with no offset, keeping its sign; a world length of 3 at zoom 2, with
        /// unit scales, is 6 pixels.
        /// </summary>
        public float ToScreenLength(float length)
        {
            return length * zoom / UnitScale * displayScale;
        }

        /// <summary>
        /// Inverse of ToScreenLength; DrawDot and HotspotRealSize use it to keep screen-sized marks
        /// constant as zoom changes.
        /// </summary>
        public float ToRealLength(float length)
        {
            return length / displayScale / zoom * UnitScale;
        }

        /// <summary>
        /// Releases the pen; the Graphics given to BeginRender stays with the caller.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            // The disposed flag makes later calls do nothing, so the pen is disposed once.
            if (!disposed && disposing && pen != null)
            {
                pen.Dispose();
            }
            disposed = true;
        }
    }
}
