/*
 * Represents a DataMatrix barcode as a canvas shape that holds its placement (Location, Angle,
 * flips) and symbol settings (text, format, size, hatch pattern). Geometry is not stored: each
 * query rebuilds a barcode object through GetIxtadorBarcode from the current properties. Selection
 * tests and bounds use GetPolyline, a rotated rectangle whose width comes from the generated
 * barcode data and whose height is Height. ShortestDistanceFromPoint instead measures against the
 * generated points after mapping them with the matrix from GetIxtadorBarcodeData. Move, Rotate and
 * Scale change only Location, Angle, Height, the hatch pattern and the flip flags, and Serialize
 * and Deserialize must keep the same field order.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Drawing;
using System.Drawing.Drawing2D;
using Ixtador.Framework;
using Ixtador.Framework.Barcode;
using Ixtador.Framework.Shapes;
using Ixtador.Conversion.Files;
using WelveVex.Extension;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.Extension.Util;
using WelveVex.Extension.Algorithm;
using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Rect = System.Drawing.Rectangle;
using MarkingOrder = WelveVex.ScanDevice.Base.MarkingOrder;
using BarcodeHatchPattern = WelveVex.ScanDevice.BarcodeHatchPattern;

namespace WelveVex.Extension.Shapes
{
    /// <summary>
    /// Canvas shape for a DataMatrix symbol; its drawing is handed to the canvas through
    /// DrawDataMatrix, and its geometry comes from the barcode engine.
    /// </summary>
    public class DataMatrixBarcode : ShapeBase
    {
        #region Private fields

        /// <summary>
        /// Symbol edge length in drawing units. It is the rectangle height in GetPolyline and the
        /// vertical flip offset in GetIxtadorBarcodeData. Scale also uses it as the width.
        /// </summary>
        private float _height;
        private string _text;
        private BarcodeHatchPattern _hatchPattern;
        /// <summary>
        /// Rotation in degrees; Rotate keeps it in the range (-360, 360) with the % operator.
        /// </summary>
        private float _angle;
        private bool _invert;

        /// <summary>
        /// Anchor corner of the symbol; rotations in GetPolyline and GetIxtadorBarcodeData pivot
        /// about this point.
        /// </summary>
        private Point3D _location;
        private DataMatrixFormat _format;
        private DataMatrixSize _size;
        /// <summary>
        /// Passed straight into the engine settings; it is not used elsewhere in this class.
        /// </summary>
        private bool _autoExpand;
        private bool _flipHorizontally;
        private bool _flipVertically;
        private bool _quietZone;

        /// <summary>
        /// This shape's own enum, cast by numeric value to the engine's MarkingOrder in
        /// GetIxtadorBarcode.
        /// </summary>
        private MarkingOrder _markingOrder;

        #endregion Private fields


        #region Public properties

		/// <summary>
		/// Changing this changes both the drawn size and the rectangle used for hit tests; it is
		/// not clamped, and GetIxtadorBarcodeData yields no data when it is zero or below.
		/// </summary>
		public float Height
		{
			get
			{
				return this._height;
			}
			set
			{
				this._height = value;
			}
		}

        public string Text
        {
            get { return this._text; }
            set { this._text = value; }
        }

        public BarcodeHatchPattern HatchPattern
        {
            get { return this._hatchPattern; }
            set { this._hatchPattern = value; }
        }

        public float Angle
        {
            get { return this._angle; }
            set { this._angle = value; }
        }

        public bool InvertImage
        {
            get { return this._invert; }
            set { this._invert = value; }
        }

        public Point3D Location
        {
            get { return this._location; }
            set { this._location = value; }
        }

        public DataMatrixFormat DataMatrixFormat
        {
            get { return this._format; }
            set { this._format = value; }
        }

        public DataMatrixSize DataMatrixSize
        {
            get { return this._size; }
            set { this._size = value; }
        }

        public bool AutoExpand
        {
            get { return this._autoExpand; }
            set { this._autoExpand = value; }
        }

        public bool FlipHorizontally
        {
            get { return this._flipHorizontally; }
            set { this._flipHorizontally = value; }
        }

        public bool FlipVertically
        {
            get { return this._flipVertically; }
            set { this._flipVertically = value; }
        }

        public bool QuietZone
        {
            get { return this._quietZone; }
            set { this._quietZone = value; }
        }


        public MarkingOrder MarkingOrder
        {
            get { return this._markingOrder; }
            set { this._markingOrder = value; }
        }


        /// <summary>
        /// Fixed type tag that identifies this shape kind to the framework.
        /// </summary>
        public override ShapeType ShapeType
        {
            get { return ShapeType.DataMatrixBarcode; }
        }

        #endregion Public properties

        #region Constructors

        /// <summary>
        /// Defaults: a 1.0 unit symbol at the origin with a dot hatch pattern, automatic size and
        /// empty text, so GetIxtadorBarcode can run without null checks on these members.
        /// </summary>
        public DataMatrixBarcode()
            : base()
        {
            this._location = new Point3D();
            this._hatchPattern = new DotBarcodeHatchPattern();
            this._size = DataMatrixSize.Auto;
            this._text = string.Empty;
            this._height = 1.0f;
        }

        #endregion Constructors


        #region Private methods

        /// <summary>
        /// Builds the outline used for hit tests and bounds. The four corners start at the origin
        /// as (0,0), (w,0), (w,h) and (0,h). They are rotated about the origin first and then moved
        /// to Location, so the rectangle pivots on its anchor corner. For example, w=10, h=10,
        /// Angle 0 and Location (5,5) give corners (5,5), (15,5), (15,15) and (5,15).
        /// </summary>
        private Polyline GetPolyline(DataMatrixBarcode barcode)
        {
            // Width is measured from the generated barcode data rather than from Height, so quiet
            // zone and size settings can make the outline wider than it is tall.
            float barcodeBoundingWidth = this.GetBoundingRectangle(barcode);
            float barcodeBoundingHeight = barcode.Height;

            Polyline polyline = new Polyline();

            polyline.Points.Add(new Point3D());
            polyline.Points.Add(new Point3D());
            polyline.Points.Add(new Point3D());
            polyline.Points.Add(new Point3D());

            polyline.Points[1].Move(barcodeBoundingWidth, 0.0f, 0.0f);
            polyline.Points[2].Move(barcodeBoundingWidth, barcodeBoundingHeight, 0.0f);
            polyline.Points[3].Move(0.0f, barcodeBoundingHeight, 0.0f);

            polyline.Close = true;

            // Skipping the rotation at angle zero avoids an identity transform with its rounding.
            if (barcode.Angle != 0)
            {
                polyline.Rotate(barcode.Angle, 0, 0);
            }

            polyline.Move(barcode.Location.X, barcode.Location.Y, 0.0f);

            return polyline;
        }

        /// <summary>
        /// Generates barcode data from a fresh settings object and returns the figure that
        /// BoundingBoxHelper derives from it. GetPolyline uses that figure as the outline width.
        /// </summary>
        private float GetBoundingRectangle(DataMatrixBarcode barcode)
        {
            float height = 0;

            IxtadorBarcode ixtadorBarcode = this.GetIxtadorBarcode();
            DataMatrixSettings info = ixtadorBarcode.Settings as DataMatrixSettings;
            // The settings object is built fresh by GetIxtadorBarcode, so forcing OnDemand here
            // leaves this shape's own MarkingOrder unchanged.
            info.MarkingOrder = Ixtador.Framework.MarkingOrder.OnDemand;

            // The barcodeSize output is not used here; only the point data feeds the measurement.
            BarcodeData barcodeData = Barcode.GetBarcodeData(info, out int barcodeSize);

            try
            {
                height = (float)BoundingBoxHelper.GetDataBoundingBox(barcodeData);
            }
            catch 
            {
                throw;
            }

            return height;
        }

        #endregion Private methods


        #region Public override methods

        /// <summary>
        /// Copies every symbol and placement property from a shape that must be a
        /// DataMatrixBarcode; any other type makes the cast throw InvalidCastException. Location
        /// goes through Set on this shape's existing point instead of assigning the source's point
        /// object.
        /// </summary>
        protected override void CopyShape(ShapeBase sourceShape)
        {
            DataMatrixBarcode source = (DataMatrixBarcode)sourceShape;

            this.Height = source.Height;
            this.Text = source.Text;
            this.HatchPattern = source.HatchPattern;
            this.Angle = source.Angle;
            this.InvertImage = source.InvertImage;
            this.Location.Set(source.Location);
            this.DataMatrixFormat = source.DataMatrixFormat;
            this.DataMatrixSize = source.DataMatrixSize;
            this.AutoExpand = source.AutoExpand;
            this.FlipHorizontally = source.FlipHorizontally;
            this.FlipVertically = source.FlipVertically;
            this.QuietZone = source.QuietZone;
            this.MarkingOrder = source.MarkingOrder;
        }

        /// <summary>
        /// Rendering is done by the canvas, which reads this shape's properties itself.
        /// </summary>
        public override void Draw(ICanvasDraw graphics)
        {
            graphics.DrawDataMatrix(this);
        }

        /// <summary>
        /// Creates a default instance and fills it through Copy, which leads to CopyShape for the
        /// barcode fields.
        /// </summary>
        public override ShapeBase Clone()
        {
            DataMatrixBarcode self = this;

            DataMatrixBarcode shape = new DataMatrixBarcode();
            shape.Copy(self);

            return shape;
        }

        /// <summary>
        /// Only the anchor moves; size, angle and flips stay as they are.
        /// </summary>
        public override void Move(float dx, float dy, float dz)
        {
            this.Location.Move(dx, dy, dz);
        }

        /// <summary>
        /// Rotates about the origin (0,0), not about the symbol's own corner.
        /// </summary>
        public override void Rotate(float angle)
        {
            this.Rotate(angle, 0, 0);
        }

        /// <summary>
        /// Adds the delta to Angle and turns the anchor about the reference point, so the symbol
        /// orbits the pivot and spins by the same amount. C# % keeps the sign: 350 + 20 = 370
        /// becomes 10, while -30 stays -30.
        /// </summary>
        public override void Rotate(float angle, float refPointX, float refPointY)
        {
            DataMatrixBarcode self = this;

            this.Angle += angle;
            self.Angle %= 360.0f;

            Point3D.Rotate(self.Location, angle, refPointX, refPointY);
        }

        /// <summary>
        /// Scales by one factor on both axes. The anchor and two other corners of the rotated
        /// symbol are scaled as points. Location, Angle and Height are then derived again from the
        /// scaled corners, and the flip flags are toggled for a negative factor.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            DataMatrixBarcode self = this;

            // x and y both hold the same factor, so a negative factor always enters the first flip
            // branch below.
            float x = scaleFactor;
            float y = scaleFactor;

            float origWidth;
            float origHeight;

            Point3D origBottomLeft;
            Point3D origTopLeft;
            Point3D origTopRight;

            bool gapWidthNeg;
            bool barWidthNeg;

            float angleHorizontal;
            float angleVertical;

            origHeight = self.Height;
            // Width is taken as Height, which treats the symbol as a square for this calculation.
            origWidth = self.Height;

            origTopLeft = Point3D.Copy(self.Location);
            origBottomLeft = Point3D.Copy(self.Location);
            origBottomLeft.Move(origWidth, 0.0f, 0.0f);
            // Both helper corners are turned by the current Angle about the anchor, so they lie
            // where the symbol is actually drawn before they are scaled.
            Point3D.Rotate(origBottomLeft, self.Angle, origTopLeft.X, origTopLeft.Y);

            origTopRight = Point3D.Copy(self.Location);
            origTopRight.Move(origWidth, origHeight, 0.0f);
            Point3D.Rotate(origTopRight, self.Angle, origTopLeft.X, origTopLeft.Y);

            Point3D.Scale(origTopLeft, scaleFactor);
            Point3D.Scale(origBottomLeft, scaleFactor);
            Point3D.Scale(origTopRight, scaleFactor);

            // The signs of the original extents are kept because the distance helpers return
            // lengths that cannot be negative; the sign is put back below.
            gapWidthNeg = (origWidth < 0.0f) ? true : false;
            barWidthNeg = (origHeight < 0.0f) ? true : false;

            self.Location = Point3D.Copy(origTopLeft);

            // The new Angle is the direction of the scaled bottom edge. With a negative width the
            // edge runs the other way, so the point order is swapped.
            if (origWidth < 0.0f)
            {
                self.Angle = Point3D.GetAngle(origBottomLeft, origTopLeft);
            }
            else
            {
                self.Angle = Point3D.GetAngle(origTopLeft, origBottomLeft);
            }

            // update the bounding rect
            if (gapWidthNeg)
            {
                origWidth = -Point3D.GetDistance(origTopLeft, origBottomLeft);
            }
            else
            {
                origWidth = Point3D.GetDistance(origTopLeft, origBottomLeft);
            }

            if (barWidthNeg)
            {
                // Height becomes the perpendicular distance from the scaled top-right corner to
                // the line through the anchor at the new Angle, so it stays correct when the
                // symbol is rotated.
                origHeight = -Point3D.GetDistanceFromLine(origTopLeft, self.Angle, origTopRight);
            }
            else
            {
                origHeight = Point3D.GetDistanceFromLine(origTopLeft, self.Angle, origTopRight);
            }

            // The hatch pattern is scaled by the ratio of new to old Height, so this line has to
            // run before Height is overwritten. For example, a Height of 2 scaled to 6 scales the
            // pattern by 3.
            self.HatchPattern.Scale(origHeight / self.Height);
            self.Height = origHeight;

            if (x < 0.0f)
            {
                if (y < 0.0f)
                {
                    // A negative factor mirrors both axes, which toggles both flags; the method
                    // returns here, so the single-axis branches below do not also run.
                    self.FlipHorizontally = (self.FlipHorizontally == true) ? false : true;
                    self.FlipVertically = (self.FlipVertically == true) ? false : true;
                    return;
                }
            }

            // Single-axis mirror: the anchor is shifted by Height along the rotated vertical,
            // using Math.Cos and Math.Sin on Angle as given, and one flag is toggled.
            if (x < 0.0f)
            {
                angleHorizontal = self.Angle;
                self.Location.Y = self.Location.Y - origHeight * (float)Math.Cos(angleHorizontal);
                self.Location.X = self.Location.X + origHeight * (float)Math.Sin(angleHorizontal);
                self.FlipHorizontally = (self.FlipHorizontally == true) ? false : true;
                return;
            }

            if (y < 0.0f)
            {
                angleVertical = self.Angle;
                self.Location.Y = self.Location.Y - origHeight * (float)Math.Cos(angleVertical);
                self.Location.X = self.Location.X + origHeight * (float)Math.Sin(angleVertical);
                self.FlipVertically = (self.FlipVertically == true) ? false : true;
            }
        }

        /// <summary>
        /// Tests only the rotated outline from GetPolyline, not the individual modules, so a box
        /// that crosses an empty part of the symbol still counts.
        /// </summary>
        public override bool CrossesRectangle(BoundingBox rect)
        {
            DataMatrixBarcode self = this;

            if (Algorithm.Polyline.CrossesRectangle(this.GetPolyline(self), rect))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// True only when the rotated outline lies within the box, as decided by the shared
        /// polyline algorithm.
        /// </summary>
        public override bool InsideRectangle(BoundingBox rect)
        {
            DataMatrixBarcode self = this;

            if (Algorithm.Polyline.InsideRectangle(this.GetPolyline(self), rect))
            {
                return true;
            }

            return false;
        }

        public override bool CrossesOrInsideRectangle(BoundingBox rect)
        {
            DataMatrixBarcode self = this;

            if (Algorithm.Polyline.CrossesOrInsideRectangle(this.GetPolyline(self), rect))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Measures from the point to the generated geometry after it is placed with the flip,
        /// rotate and translate matrix. When no data is produced, it returns the square root of
        /// float.MaxValue, a very large distance.
        /// </summary>
        public override float ShortestDistanceFromPoint(Point3D point)
        {
            float shortestDistanceSquared = float.MaxValue;
            
            Matrix matrix;
            BarcodeData data = GetIxtadorBarcodeData(out matrix);

            if (data != null)
            {
                // AllPoints is a flat list of x, y pairs; the loop steps by two to rebuild PointF
                // values.
                float[] cleanData = data.AllPoints;
                List<PointF> unscaledPointsList = new List<PointF>();

                for (int index = 0; index < cleanData.Length; index += 2)
                {
                    unscaledPointsList.Add(new PointF((float)cleanData[index], (float)cleanData[index + 1]));
                }

                PointF[] unscaledPoints = unscaledPointsList.ToArray();

                // TransformPoints is skipped for an empty array, leaving nothing to measure.
                if (unscaledPointsList.Count > 0)
                {
                    matrix.TransformPoints(unscaledPoints);
                }
                
                matrix.Invert();

                if (data.CodePointType == CodePointType.Points)
                {
                    for (int index = 0; index < unscaledPoints.Length; index += 1)
                    {
                        float x = point.X - unscaledPoints[index].X;
                        float y = point.Y - unscaledPoints[index].Y;
                        float newDistance = x * x + y * y;

                        if (shortestDistanceSquared > newDistance)
                        {
                            shortestDistanceSquared = newDistance;
                        }
                    }

                }

                // For circle data, the nearest centre distance is reduced by BarWidth to reach the
                // circle's edge. For example, a nearest centre 5 away with a BarWidth of 1 gives
                // 4.
                if (data.CodePointType == CodePointType.Circles)
                {
                    for (int index = 0; index < unscaledPoints.Length; index += 1)
                    {
                        float x = point.X - unscaledPoints[index].X;
                        float y = point.Y - unscaledPoints[index].Y;
                        float newDistance = x * x + y * y;

                        if (shortestDistanceSquared > newDistance)
                        {
                            shortestDistanceSquared = newDistance;
                        }
                    }

                    float unrotatedDistance = (float)Math.Sqrt(shortestDistanceSquared) - data.BarWidth;
                    shortestDistanceSquared = unrotatedDistance * unrotatedDistance;

                }
                else
                {
                    // This branch treats consecutive point pairs as line segments, index and
                    // index+1. It counts only points whose projection falls strictly inside a
                    // segment, where dot is above 0 and below len2; segment ends are not measured
                    // here.
                    for (int index = 0; index < unscaledPoints.Length; index += 2)
                    {
                        float x0 = unscaledPoints[index].X;
                        float y0 = unscaledPoints[index].Y;

                        float dx = unscaledPoints[index + 1].X - x0;
                        float dy = unscaledPoints[index + 1].Y - y0;

                        float dx0 = point.X - x0;
                        float dy0 = point.Y - y0;

                        float dot = dx * dx0 + dy * dy0; // Dot product between [x1, y1] and [x0, y0]

                        if (dot > 0)
                        {
                            float len2 = dx * dx + dy * dy; // len2 = |[x1,y1]-[x0,y0]|^2

                            if (len2 > dot)
                            {
                                // dot becomes the projection parameter t between 0 and 1. For the
                                // segment (0,0)-(10,0) and the point (4,3), dot = 40 and len2 =
                                // 100, so t = 0.4 and the foot is (4,0), giving a squared distance
                                // of 9 and a distance of 3.
                                dot /= len2;

                                float distSquared = (dot * dx + x0 - point.X) * (dot * dx + x0 - point.X) +
                                                    (dot * dy + y0 - point.Y) * (dot * dy + y0 - point.Y);

                                if (shortestDistanceSquared > distSquared)
                                {
                                    shortestDistanceSquared = distSquared;
                                }
                            }
                        }
                    }
                }
            }
            
            return (float)Math.Sqrt(shortestDistanceSquared);
        }

        /// <summary>
        /// Fills the box with the axis-aligned minimum and maximum of the four rotated outline
        /// corners; the first corner seeds all four values. It returns true in every case.
        /// </summary>
        public override bool Boundary(BoundingBox shapeBoundary)
        {
            DataMatrixBarcode self = this;

            float xMax = 0.0f;
            float yMax = 0.0f;
            float xMin = 0.0f;
            float yMin = 0.0f;

            Polyline polyline = GetPolyline(self);

            for (int i = 0; i < polyline.Points.Count; i++)
            {
                if (i == 0)
                {
                    yMax = polyline.Points[i].Y;
                    xMax = polyline.Points[i].X;
                    xMin = polyline.Points[i].X;
                    yMin = polyline.Points[i].Y;
                }

                if (yMax < polyline.Points[i].Y)
                {
                    yMax = polyline.Points[i].Y;
                }

                if (yMin > polyline.Points[i].Y)
                {
                    yMin = polyline.Points[i].Y;
                }

                if (xMax < polyline.Points[i].X)
                {
                    xMax = polyline.Points[i].X;
                }

                if (xMin > polyline.Points[i].X)
                {
                    xMin = polyline.Points[i].X;
                }
            }

            shapeBoundary.TopLeft.X = xMin;
            shapeBoundary.TopLeft.Y = yMin;
            shapeBoundary.BottomRight.X = xMax;
            shapeBoundary.BottomRight.Y = yMax;

            return true;
        }

        /// <summary>
        /// A DataMatrix symbol is not split into parts; exploding adds a single clone to the list.
        /// </summary>
        public override void Explode(IList<ShapeBase> explodedShapeList)
        {
            explodedShapeList.Add(this.Clone());
        }

        #endregion Public override methods


        /// <summary>
        /// Builds a new engine barcode each call from the current properties, so changes made
        /// earlier take effect right away and callers may alter the returned settings without
        /// touching this shape.
        /// </summary>
        internal IxtadorBarcode GetIxtadorBarcode()
        {
            IxtadorBarcode ixtadorBarcode = IxtadorShape.CreateShape(IxtadorShapeType.Barcode) as IxtadorBarcode;
            DataMatrixSettings settings = new DataMatrixSettings();
            settings.BarcodeType = BarcodeType.DataMatrix;
            settings.HatchPattern = this.HatchPattern.ToIxtadorHatchPattern();
            settings.Height = this.Height;
            settings.InvertColor = this.InvertImage;
            // The enum cast maps by underlying value, so the two MarkingOrder enums must keep
            // matching numbers.
            settings.MarkingOrder = (Ixtador.Framework.MarkingOrder)this.MarkingOrder;
            settings.AutoExpand = this.AutoExpand;

            settings.DataMatrixFormat = this.DataMatrixFormat;
            settings.DataMatrixSize = this.DataMatrixSize;
            settings.QuietZone = this.QuietZone;
            settings.Text = this.Text;

            ixtadorBarcode.Settings = settings;
            ixtadorBarcode.Angle = this.Angle;
            ixtadorBarcode.FlipHorizontal = this.FlipHorizontally;
            ixtadorBarcode.FlipVertical = this.FlipVertically;
            ixtadorBarcode.Point.Set(this.Location.X, this.Location.Y, this.Location.Z);

            return ixtadorBarcode;
        }

        /// <summary>
        /// Generates the barcode data and the matrix that places it on the canvas. Both are
        /// returned only when the engine scale and Height are positive; otherwise the data is null
        /// and the matrix is null.
        /// </summary>
        internal BarcodeData GetIxtadorBarcodeData(out Matrix matrix)
        {
            int barcodeSize;

            IxtadorBarcode ixtadorBarcode = this.GetIxtadorBarcode();
            BarcodeData data = ixtadorBarcode.GetBarcodeData(out barcodeSize);

            // set scale
            float scale = Barcode.GetScale(ixtadorBarcode.Settings as DataMatrixSettings);
            matrix = null;

            if (scale > 0 && this.Height > 0)
            {
                // Transforms are appended in order: flips in local space, then rotation by Angle
                // in degrees about the local origin, then translation to Location.
                matrix = new Matrix();

                if (this.FlipHorizontally)
                {
                    // Mirroring x and shifting by scale keeps the mirrored symbol in positive x.
                    // For example, with a scale of 5, x = 1 maps to -1 and then to 4.
                    matrix.Scale(-1, 1, MatrixOrder.Append);
                    matrix.Translate(scale, 0, MatrixOrder.Append);
                }

                if (this.FlipVertically)
                {
                    // Vertical mirroring shifts by Height, not by scale, to bring the symbol back
                    // into positive y.
                    matrix.Scale(1, -1, MatrixOrder.Append);
                    matrix.Translate(0, this.Height, MatrixOrder.Append);
                }

                matrix.Rotate(this.Angle, MatrixOrder.Append);
                matrix.Translate(this.Location.X, this.Location.Y, MatrixOrder.Append);

                return data;
            }

            return null;
        }

        #region Serialize / Deserialize

        /// <summary>
        /// Writes the base shape data, then this shape's fields in a fixed order. Deserialize reads
        /// them back in exactly that order, so both methods must change together.
        /// </summary>
        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            // serialize ShapeBase properties
            base.Serialize(this, writer, serializeVersion);

            // DataMatrix Barcode properties
            Generic.WriteBoolean(writer, this.FlipHorizontally);
            Generic.WriteBoolean(writer, this.FlipVertically);

            // A presence flag comes before each member that can be null, so the reader knows
            // whether a value follows.
            if (this.Location == null)
            {
                Generic.WriteBoolean(writer, false);
            }
            else
            {
                Generic.WriteBoolean(writer, true);
                this.Location.Serialize(writer);
            }

            Generic.WriteFloat(writer, this.Height);

            ShapeUtil.WriteNullableString(writer, this.Text);

            if (this.HatchPattern == null)
            {
                Generic.WriteBoolean(writer, false);
            }
            else
            {
                Generic.WriteBoolean(writer, true);
                // The hatch type is written before the pattern's own data so Deserialize can
                // create the matching subclass before reading it.
                Generic.WriteInt(writer, (int)this.HatchPattern.HatchPatternType);
                this.HatchPattern.Serialize(writer);
            }

            Generic.WriteFloat(writer, this.Angle);
            Generic.WriteBoolean(writer, this.InvertImage);
            Generic.WriteBoolean(writer, this.QuietZone);
            Generic.WriteInt(writer, (int)this.DataMatrixFormat);
            Generic.WriteInt(writer, (int)this.DataMatrixSize);
            Generic.WriteBoolean(writer, this.AutoExpand);
        }

        /// <summary>
        /// Reads the stream laid out by Serialize. Any change to the order or the types shifts
        /// every later field.
        /// </summary>
        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            // Deserialize ShapeBase properties
            base.Deserialize(this, reader, deserializeVersion);

            // DataMatrix Barcode properties
            this.FlipHorizontally = Generic.ReadBoolean(reader);
            this.FlipVertically = Generic.ReadBoolean(reader);
            bool hasValue;

            hasValue = Generic.ReadBoolean(reader);
            if (hasValue)
            {
                // Location is read into the existing point object that the constructor or an
                // earlier assignment created.
                this.Location.Deserialize(reader);
            }
            else
            {
                this.Location = null;
            }

            this.Height = Generic.ReadFloat(reader);
            this.Text = ShapeUtil.ReadNullableString(reader);

            hasValue = Generic.ReadBoolean(reader);
            if (hasValue)
            {
                BarcodeHatchPatternType patternType = (BarcodeHatchPatternType)Generic.ReadInt(reader);
                // Chooses the pattern class from the stored type tag. A tag not listed keeps the
                // current pattern object, which then reads the following data.
                switch (patternType)
                {
                    case BarcodeHatchPatternType.ContinuousDotHatchPattern:
                        this.HatchPattern = new ContinuousDotBarcodeHatchPattern();
                        break;

                    case BarcodeHatchPatternType.InterlacedDotHatchPattern:
                        this.HatchPattern = new InterlacedDotBarcodeHatchPattern();
                        break;

                    case BarcodeHatchPatternType.DotHatchPattern:
                        this.HatchPattern = new DotBarcodeHatchPattern();
                        break;

                    case BarcodeHatchPatternType.SolidBarHatchPattern:
                        this.HatchPattern = new SolidBarBarcodeHatchPattern();
                        break;

                    case BarcodeHatchPatternType.BitmappedHatchPattern:
                        this.HatchPattern = new BitmappedBarcodeHatchPattern();
                        break;
                }
                this.HatchPattern.Deserialize(reader, deserializeVersion);
            }
            else
            {
                this.HatchPattern = null;
            }

            this.Angle = Generic.ReadFloat(reader);
            this.InvertImage = Generic.ReadBoolean(reader);
            this.QuietZone = Generic.ReadBoolean(reader);
            // Enum values are cast back from integers without a range check, so an unknown number
            // is stored as it is.
            this.DataMatrixFormat = (DataMatrixFormat)Generic.ReadInt(reader);
            this.DataMatrixSize = (DataMatrixSize)Generic.ReadInt(reader);
            this.AutoExpand = Generic.ReadBoolean(reader);
        }

        #endregion Serialize / Deserialize
    }
}
