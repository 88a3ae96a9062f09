/*
 * Represents a horizontal text shape whose glyph geometry comes from an IxtadorText built from
 * this object's properties. Each geometry query rebuilds that text from the current properties,
 * turns it into an RTF string and caches the resulting integer coordinate array. A matrix then
 * scales those coordinates down by SystemConfig.RtfCoordinateSystem, rotates them by Angle and
 * moves them to Location. Hit tests, distance and bounding-box queries all run on the transformed
 * points. Editing operations change only the stored properties, and binary serialization writes
 * and reads the same fields in a fixed, version-dependent order.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Ixtador.Framework.Shapes;
using Ixtador.Framework.Text;
using WelveVex.Extension.Controls.Canvas;
using System.IO;
using System.Drawing.Drawing2D;
using WelveVex.Extension.Util;
using WelveVex.ScanDevice.Base;
using WelveVex.ScanDevice;

namespace WelveVex.Extension.Shapes
{
    /// <summary>
    /// Text shape drawn on the canvas. Its outline is derived from properties on demand rather than
    /// stored as geometry.
    /// </summary>
    [System.Diagnostics.DebuggerDisplay("Location = { Location }")]
    public class HorizontalText : ShapeBase
    {
        /// <summary>
        /// Sets defaults for a new shape: a fresh Location object, a dot duration of 6 and fixed
        /// starting scale factors. Clone overwrites all of these through CopyShape.
        /// </summary>
        public HorizontalText()
        {
            Location = new Point3D();
            DotDurationMicroseconds = 6;
            ScaleX = 0.00079921262f;
            ScaleY = 0.00119881889f;
        }

        /// <summary>
        /// Holds the coordinates from the most recent Init. Every GetCoordinate call replaces them,
        /// and callers receive this same array reference.
        /// </summary>
        private int[] _coordinates;

        public Point3D Location { get; set; }
        public int DotDurationMicroseconds { get; set; }
        /// <summary>
        /// Stored in radians; the matrix builders convert it to degrees with Angle * 180 / π, so
        /// π/2 becomes 90.
        /// </summary>
        public float Angle { get; set; }
        public float ItalicAngle { get; set; }
        public float ScaleX { get; set; }
        public float ScaleY { get; set; }
        public bool Kerning { get; set; }
        public bool WordWrap { get; set; }
        public float TextBoxWidth { get; set; }
        public float TextBoxHeight { get; set; }
        public float LineSpace { get; set; }
        public TextLineSpaceStyle LineSpaceStyle { get; set; }

        public TextHorizontalAlign HorizontalAlign { get; set; }
        public TextVerticalAlign VerticalAlign { get; set; }

        public string FontFaceName { get; set; }
        public FontStyle FontStyle { get; set; }
        public string Text { get; set; }
        public float TextHeight { get; set; }

        /// <summary>
        /// Rebuilds the geometry from scratch on each call. Every character gets its own
        /// CharacterSetting with the same font, style, italic angle and kerning, so "AB" yields two
        /// identical settings differing only in Character. Null or empty Text yields an empty list
        /// that still goes through RtfGenerator.
        /// </summary>
        private void Init()
        {
            IxtadorText text = GlobalShapeFactory.CreateShape(IxtadorShapeType.Text) as IxtadorText;
            text.HorizontalAlign = HorizontalAlign;
            text.VerticalAlign = VerticalAlign;
            text.TextHeight = TextHeight;
            text.LineSpace = LineSpace;
            text.LineSpaceStyle = LineSpaceStyle;
            text.Location = new IxtadorPoint(Location.X, Location.Y, Location.Z);
            text.Angle = Angle;
            text.ScaleX = ScaleX;
            text.ScaleY = ScaleY;
            text.TextBoxWidth = TextBoxWidth;
            text.TextBoxHeight = TextBoxHeight;
            text.WordWrap = WordWrap;
            List<CharacterSetting> characterSettingList = new List<CharacterSetting>();
            if (!string.IsNullOrEmpty(Text))
            {
                for (int i = 0, length = Text.Length; i < length; i += 1)
                {
                    char ch = Text[i];
                    CharacterSetting characterSetting = new CharacterSetting();
                    characterSetting.FontName = FontFaceName;
                    characterSetting.FontStyle = FontStyle;
                    characterSetting.ItalicAngle = ItalicAngle;
                    characterSetting.Kerning = Kerning;
                    characterSetting.Character = ch;
                    characterSettingList.Add(characterSetting);
                }
            }
            RtfGenerator gen = new RtfGenerator();
            text.Text = gen.RtfFromListSettings(characterSettingList);

            // The coordinates are in the text engine's own units; the matrices below convert them
            // to drawing units.
            _coordinates = text.CalculateTextCoordinates();
        }

        /// <summary>
        /// Always recomputes rather than reusing the cached array, so property changes made since
        /// the last call are reflected.
        /// </summary>
        internal int[] GetCoordinate()
        {
            Init();
            return _coordinates;
        }

        /// <summary>
        /// The caller receives a new Matrix and owns it, so it must dispose it. With
        /// MatrixOrder.Append the steps apply in call order: scale, then rotate, then translate.
        /// </summary>
        internal int[] GetCoordinate(out Matrix matrix)
        {
            Init();
            matrix = new Matrix();
            // Unlike GetMatrix, this scale includes ScaleX and ScaleY as well as the division by
            // RtfCoordinateSystem.
            matrix.Scale(ScaleX / SystemConfig.RtfCoordinateSystem, ScaleY / SystemConfig.RtfCoordinateSystem, MatrixOrder.Append);
            matrix.Rotate(Angle * 180f / (float)Math.PI, MatrixOrder.Append);
            matrix.Translate(Location.X, Location.Y, MatrixOrder.Append);

            return _coordinates;
        }

        /// <summary>
        /// Transform used by the hit tests and Boundary. It divides by RtfCoordinateSystem only,
        /// without ScaleX or ScaleY. The first Scale uses the default order, which does not matter
        /// on an identity matrix. Later steps are appended, so the order is scale, rotate,
        /// translate.
        /// </summary>
        private Matrix GetMatrix()
        {
            Matrix matrix = new Matrix();
            matrix.Scale(1 / SystemConfig.RtfCoordinateSystem, 1 / SystemConfig.RtfCoordinateSystem);
            matrix.Rotate(Angle * 180f / (float)Math.PI, MatrixOrder.Append);
            matrix.Translate(Location.X, Location.Y, MatrixOrder.Append);

            return matrix;
        }

        #region ShapeBase implement
        public override ShapeType ShapeType
        {
            get
            {
                return ShapeType.LitText;
            }
        }

        /// <summary>
        /// Writes into this shape's existing Location object instead of taking the source's
        /// reference, so the two shapes do not share a point instance.
        /// </summary>
        protected override void CopyShape(ShapeBase sourceShape)
        {
            HorizontalText source = (HorizontalText)sourceShape;
            Location.Set(source.Location);
            FontFaceName = source.FontFaceName;
            FontStyle = source.FontStyle;
            Text = source.Text;
            ItalicAngle = source.ItalicAngle;
            Angle = source.Angle;
            DotDurationMicroseconds = source.DotDurationMicroseconds;
            HorizontalAlign = source.HorizontalAlign;
            VerticalAlign = source.VerticalAlign;
            Kerning = source.Kerning;
            LineSpace = source.LineSpace;
            LineSpaceStyle = source.LineSpaceStyle;
            ScaleX = source.ScaleX;
            ScaleY = source.ScaleY;
            TextHeight = source.TextHeight;
            TextBoxWidth = source.TextBoxWidth;
            TextBoxHeight = source.TextBoxHeight;
            WordWrap = source.WordWrap;
        }

        /// <summary>
        /// Copies property values only. The copy recomputes its own coordinates the first time
        /// geometry is requested.
        /// </summary>
        public override ShapeBase Clone()
        {
            var shape = this;
            var clonedShape = new HorizontalText();
            clonedShape.CopyShape(shape);

            return clonedShape;
        }

        public override void Move(float dx, float dy, float dz)
        {
            // The dz argument is ignored; text stays on its plane and only X and Y move.
            Location.Move(dx, dy, 0);
        }

        /// <summary>
        /// Turns the text in two ways: its own Angle grows by the given amount, and its anchor
        /// point is rotated by ShapeUtil.RotatePoint. Rotating a copy and then calling Set keeps
        /// the same Location instance.
        /// </summary>
        public override void Rotate(float angle)
        {
            HorizontalText shape = this;
            Angle = Angle + angle;
            Point3D point = PointUtil.Clone(shape.Location);
            ShapeUtil.RotatePoint(point, angle);
            shape.Location.Set(point);
        }

        /// <summary>
        /// Same as the single-argument Rotate, except the anchor is rotated about (refPointX,
        /// refPointY).
        /// </summary>
        public override void Rotate(float angle, float refPointX, float refPointY)
        {
            HorizontalText shape = this;
            Angle = Angle + angle;
            Point3D point = PointUtil.Clone(shape.Location);
            ShapeUtil.Rotate(point, angle, refPointX, refPointY);
            shape.Location.Set(point);
        }

        /// <summary>
        /// Multiplies both axis scales and the anchor by the same factor. For example, a factor of
        /// 2 doubles ScaleX and ScaleY and sends Location through Location.ScaleShape(2).
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            ScaleX = ScaleX * scaleFactor;
            ScaleY = ScaleY * scaleFactor;
            Location.ScaleShape(scaleFactor);
        }

        /// <summary>
        /// Treats boundaryVertices as consecutive start/end pairs and reports a hit as soon as any
        /// segment intersects the rectangle. The first four vertices are not tested here. The
        /// extrema are not used.
        /// </summary>
        public override bool CrossesRectangle(BoundingBox rect)
        {
            Matrix transformation = GetMatrix();
            // ToPointFArray applies the matrix to the coordinates. The matrix is then disposed,
            // because the transformed arrays no longer need it.
            PointF[] boundaryVertices = ShapeUtil.ToPointFArray(GetCoordinate(), transformation, out PointF[] extrema);
            transformation.Dispose();

            for (int i = 4; i < boundaryVertices.Length; i += 2)
            {
                PointF startPoint = boundaryVertices[i];
                PointF endPoint = boundaryVertices[i + 1];
                if (ShapeUtil.SegmentRectIntersection(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, rect))
                    return true;
            }

            return false;
        }

        /// <summary>
        /// Requires every tested segment and every extremum point to lie inside the rectangle. If
        /// there is no geometry at all, the result is false rather than vacuously true.
        /// </summary>
        public override bool InsideRectangle(BoundingBox rect)
        {
            Matrix transformation = GetMatrix();
            PointF[] boundaryVertices = ShapeUtil.ToPointFArray(GetCoordinate(), transformation, out PointF[] extrema);
            transformation.Dispose();

            if (boundaryVertices.Length == 0 && extrema.Length == 0)
                return false;

            for (int i = 4; i < boundaryVertices.Length; i += 2)
            {
                PointF startPoint = boundaryVertices[i];
                PointF endPoint = boundaryVertices[i + 1];

                if (!ShapeUtil.SegmentIsInRectangle(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, rect))
                    return false;
            }

            for (int i = 0; i < extrema.Length; i += 1)
            {
                if (!ShapeUtil.PointIsInRectangle(rect, extrema[i].X, extrema[i].Y))
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns true on the first segment that either crosses or lies within the rectangle. If
        /// none does, it returns true on the first extremum point inside it. With no geometry, both
        /// loops are skipped and the result is false.
        /// </summary>
        public override bool CrossesOrInsideRectangle(BoundingBox rect)
        {
            Matrix transformation = GetMatrix();
            PointF[] boundaryVertices = ShapeUtil.ToPointFArray(GetCoordinate(), transformation, out PointF[] extrema);
            transformation.Dispose();

            for (int i = 4; i < boundaryVertices.Length; i += 2)
            {
                PointF startPoint = boundaryVertices[i];
                PointF endPoint = boundaryVertices[i + 1];

                if (
                    ShapeUtil.SegmentRectIntersection(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, rect) ||
                    ShapeUtil.SegmentIsInRectangle(startPoint.X, startPoint.Y, endPoint.X, endPoint.Y, rect)
                )
                {
                    return true;
                }
            }

            for (int i = 0; i < extrema.Length; i += 1)
            {
                if (ShapeUtil.PointIsInRectangle(rect, extrema[i].X, extrema[i].Y))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Works in squared distances and takes the square root once at the end. The minimum starts
        /// at 2, so the result never exceeds √2 ≈ 1.414. With no geometry, 2 is returned as is,
        /// without the square root.
        /// </summary>
        public override float ShortestDistanceFromPoint(Point3D point)
        {
            float distanceMin = 2f;
            float distance = 2f;
            Matrix transformation = GetMatrix();
            PointF[] boundaryVertices = ShapeUtil.ToPointFArray(GetCoordinate(), transformation, out PointF[] extrema);
            transformation.Dispose();
            if (boundaryVertices.Length == 0 && extrema.Length == 0)
                return distance;

            // Find the shortest distance to the Polygon boundary
            for (int i = 0; i < boundaryVertices.Length; i += 2)
            {
                float x1 = boundaryVertices[i].X;
                float y1 = boundaryVertices[i].Y;
                float dx = boundaryVertices[i + 1].X - x1;
                float dy = boundaryVertices[i + 1].Y - y1;
                // Dot product of the segment direction and the vector from the segment start to
                // the point. It is positive only when the point projects forward along the
                // segment.
                float u = (dx * (point.X - x1) + dy * (point.Y - y1));

                if (u > 0.0f)
                {
                    float len2 = dx * dx + dy * dy;

                    // Requiring u < len2 keeps only projections strictly inside the segment;
                    // endpoint cases are covered by the extrema loop. Example: segment (0,0)-(2,0)
                    // and point (1,1) give u=2 and len2=4, so u becomes 0.5, the foot is (1,0) and
                    // the squared distance is 1. For point (3,1), u=6 exceeds 4, so the segment is
                    // skipped.
                    if (len2 > u)
                    {
                        u = u / len2;

                        float temp = (u * dx + x1 - point.X) * (u * dx + x1 - point.X) + (u * dy + y1 - point.Y) * (u * dy + y1 - point.Y);

                        if (distanceMin > temp)
                            distanceMin = temp;
                    }
                }
            }

            // Find the shortest distance to the extrema exist in coordinates
            for (int i = 0; i < extrema.Length; i += 1)
            {
                float temp = (point.X - extrema[i].X) * (point.X - extrema[i].X) + (point.Y - extrema[i].Y) * (point.Y - extrema[i].Y);

                if (distanceMin > temp)
                    distanceMin = temp;
            }

            distance = (float)Math.Sqrt(distanceMin);

            return distance;
        }

        /// <summary>
        /// Drawing is left entirely to the canvas, which receives the shape itself.
        /// </summary>
        public override void Draw(ICanvasDraw graphics)
        {
            graphics.DrawShape(this);
        }

        /// <summary>
        /// Gets the untransformed min/max box of the coordinates, maps its four corners through
        /// GetMatrix, then takes their axis-aligned extent. All four corners are needed because
        /// after rotation any of them can be the extreme one.
        /// </summary>
        public override bool Boundary(BoundingBox shapeBoundary)
        {
            int[] coor = GetCoordinate();
            Point3D minPoint = new Point3D();
            Point3D maxPoint = new Point3D();
            if (ShapeUtil.GetShapeBoundary(coor, minPoint, maxPoint))
            {
                Point3D[] points = new Point3D[4];
                Matrix matrix = GetMatrix();
                points[0] = PointUtil.Clone(minPoint);
                points[1] = PointUtil.Create(maxPoint.X, minPoint.Y);
                points[2] = PointUtil.Clone(maxPoint);
                points[3] = PointUtil.Create(minPoint.X, maxPoint.Y);
                ShapeUtil.ApplyTranformationMatrix(matrix, points);
                matrix.Dispose();

                // Y is treated as increasing upward: the smallest Y becomes bottom and the largest
                // becomes top.
                float left = Single.MaxValue;
                float bottom = Single.MaxValue;
                float right = Single.MinValue;
                float top = Single.MinValue;
                foreach (Point3D point in points)
                {
                    if (left > point.X)
                        left = point.X;

                    if (bottom > point.Y)
                        bottom = point.Y;

                    if (right < point.X)
                        right = point.X;

                    if (top < point.Y)
                        top = point.Y;
                }

                // Only X and Y of the boundary are written; Z is left as it was. On false,
                // shapeBoundary is not touched at all.
                shapeBoundary.MinPoint.X = left;
                shapeBoundary.MinPoint.Y = bottom;
                shapeBoundary.MaxPoint.X = right;
                shapeBoundary.MaxPoint.Y = top;

                return true;
            }

            return false;
        }

        /// <summary>
        /// Text is not broken into smaller shapes; exploding yields a single independent copy of
        /// this shape.
        /// </summary>
        public override void Explode(IList<ShapeBase> explodedShapeList)
        {
            explodedShapeList.Add(this.Clone());
        }

        /// <summary>
        /// The field order here must match Deserialize exactly. The flag before Location records
        /// whether a location was written.
        /// </summary>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            // Base-class data comes first and Text immediately after; Deserialize reads them back
            // in the same order.
            ShapeUtil.Serialize(writer, Text);
            if (Location == null)
            {
                writer.Write(false);
            }
            else
            {
                writer.Write(true);
                Location.Serialize(writer);
            }
            writer.Write(TextBoxWidth);
            writer.Write(TextBoxHeight);
            writer.Write(Angle);
            writer.Write(ScaleX);
            writer.Write(ScaleY);
            writer.Write(TextHeight);
            // Enums are stored as their Int32 values, so reordering enum members would change what
            // older data loads as.
            writer.Write((Int32)HorizontalAlign);
            writer.Write((Int32)VerticalAlign);
            writer.Write(WordWrap);
            writer.Write(LineSpace);
            writer.Write((Int32)LineSpaceStyle);
            // Writers below version 4.1 stop here, and the matching reader then expects no font
            // fields.
            if (serializeVersion >= 4.1f)// Starting from IXTADOR API 4.1, more font settings are added.
            {
                ShapeUtil.Serialize(writer, FontFaceName);
                writer.Write((Int32)FontStyle);
                writer.Write(ItalicAngle);
                writer.Write(Kerning);
            }
        }

        /// <summary>
        /// Reads fields in exactly the order Serialize writes them; any mismatch shifts every later
        /// read.
        /// </summary>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            Text = ShapeUtil.Deserialize(reader);
            bool locationExist = reader.ReadBoolean();

            // Reading into the existing Location requires that it is not null. A load with no
            // location resets it to a new default point.
            if (locationExist)
            {
                Location.Deserialize(reader);
            }
            else
            {
                Location = new Point3D();
            }

            TextBoxWidth = reader.ReadSingle();
            TextBoxHeight = reader.ReadSingle();
            Angle = reader.ReadSingle();
            ScaleX = reader.ReadSingle();
            ScaleY = reader.ReadSingle();
            TextHeight = reader.ReadSingle();
            HorizontalAlign = (TextHorizontalAlign)reader.ReadInt32();
            VerticalAlign = (TextVerticalAlign)reader.ReadInt32();
            WordWrap = reader.ReadBoolean();
            LineSpace = reader.ReadSingle();
            LineSpaceStyle = (TextLineSpaceStyle)reader.ReadInt32();
            // A version strictly between 4 and 4.1 matches neither branch. In that case no font
            // fields are read, and the font properties keep the values they already had.
            if (deserializeVersion <= 4f) // If Serialize Version <=4, no font settings are serialized. Add the default settings in that case.
            {
                // Fallback font settings used for data written without font fields.
                FontFaceName = "Tahoma";
                FontStyle = FontStyle.Regular;
                ItalicAngle = 0.1f;
                Kerning = false;
            }
            else if (deserializeVersion >= 4.1f)
            {
                FontFaceName = ShapeUtil.Deserialize(reader);
                FontStyle = (FontStyle)reader.ReadInt32();
                ItalicAngle = reader.ReadSingle();
                Kerning = reader.ReadBoolean();
            }
        }
        #endregion
    }
}
