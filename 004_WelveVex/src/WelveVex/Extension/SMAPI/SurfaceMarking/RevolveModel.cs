using WelveVex.ScanDevice;
using WelveVex.ScanDevice.Base;
using Ixtador.Framework.Shapes;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System;
using System.Linq;
using Point = Ixtador.Framework.Shapes.IxtadorPoint;

namespace WelveVex.Extension.SMAPI.SurfaceMarking
{
    /// <summary>
    /// An implementation of <see cref="Model3D"/> that converts a 2D model of a wire into a 3D
    /// shape by revolving around Z axis.
    /// </summary>
    public class RevolveModel : Model3D
    {
        private IxtadorPolyline _xzWire;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="revolveXZWire">The revolve 2D XZ polyline wire - [N,2] where N is the number of 2D points.</param>
		public RevolveModel(double[,] revolveXZWire)
        {
            DirectionOfCenterAxis = new ModelAxisVector();
            // Length counts every element of the [N,2] array, so halving it gives N; an empty
            // array makes the index below -1 and throws.
            int wireLength = revolveXZWire.Length / 2;
            _xzWire = new IxtadorPolyline();
            // The wire is always stored from its lower Z end to its higher one, and Z is shifted
            // so the first stored point sits at Z = 0; for example rows (3,10),(5,4) give points
            // (5,0),(3,6) and origin Y = 4.
            if (revolveXZWire[0, 1] < revolveXZWire[wireLength - 1, 1])
            {
                double axisOfRevolveZ = revolveXZWire[0, 1];
                // The revolve axis height is kept in the origin's Y component.
                OriginPoint = new Point3D(0, (float)axisOfRevolveZ, 0);
                for (int i = 0; i < wireLength; i = i + 1)
                {
                    Point point = new Point((float)revolveXZWire[i, 0], (float)(revolveXZWire[i, 1] - axisOfRevolveZ));
                    _xzWire.Points.Add(point);
                }
            }
            else
            {
                double axisOfRevolveZ = revolveXZWire[wireLength - 1, 1];
                OriginPoint = new Point3D(0, (float)axisOfRevolveZ, 0);
                for (int i = wireLength - 1; i >= 0; i = i - 1)
                {
                    Point point = new Point((float)revolveXZWire[i, 0], (float)(revolveXZWire[i, 1] - axisOfRevolveZ));
                    _xzWire.Points.Add(point);
                }
            }
        }

        /// <summary>
        /// Construct a new instance of RevolveModel.
        /// </summary>
        public RevolveModel()
        {
            _xzWire = new IxtadorPolyline();
        }

        /// <inheritdoc />
        public override ModelType ModelType
        {
            get { return ModelType.Revolve; }
        }

        internal IxtadorPolyline WireInput
        {
            get { return _xzWire; }
        }

        /// <summary>
        /// The revolve axis.
        /// </summary>
        [JsonProperty(PropertyName = "revolve_axis"), JsonConverter(typeof(StringEnumConverter))]
        private ThreeDRotationAxis RevolveAxis { get; set; }

        /// <summary>
        /// Profile points are the extruded shape 2D points.
        /// </summary>
        [JsonProperty(PropertyName = "profile_points")]
        public double[,] ProfilePoints
        {
            get
            {
                // Reading converts the current model back to a polyline array, so a read after a
                // write need not return the same array that was written.
                return ThreeDPointUtility.ToPolyline3(this);
            }
            set
            {
                InitWire(value);
            }
        }

        /// <summary>
        /// The XY wire of the revolved profile
        /// </summary>
        public double[,] XYWire
        {
            get
            {
                // The array is sized from the stored wire but filled from the generated wire; if
                // the generated wire has more points, the writes go past the end and throw.
                var wirePoints = new double[WireInput.Points.Count, 3];
                var scaledWire = GetScaledWire();
                for (int i = 0; i < scaledWire.Points.Count; i++)
                {
                    var point = scaledWire.Points[i];
                    wirePoints[i, 0] = point.X;
                    wirePoints[i, 1] = 0;
                    wirePoints[i, 2] = point.Z;
                }
                return wirePoints;
            }
        }


        /// <summary>
        /// Unlike the array constructor, this keeps the original Z values and sets no origin; it
        /// only reverses the points so the wire runs from low Z to high Z.
        /// </summary>
        private void InitWire(double[,] revolveXZWire)
        {
            int wireLength = revolveXZWire.Length / 2;
            // A fresh polyline is used on every set, so points from a previous value are not kept.
            _xzWire = new IxtadorPolyline();
            for (int i = 0; i < wireLength; i = i + 1)
            {
                Point point = new Point((float)revolveXZWire[i, 0], (float)(revolveXZWire[i, 1]));
                _xzWire.Points.Add(point);
            }

            //wire from END to START
            if (revolveXZWire[0, 1] > revolveXZWire[wireLength - 1, 1])
            {
                _xzWire.Points.Reverse();
            }
        }

        /// <summary>
        /// Fit the revolve wire points to a scan size.
        /// The scaling factor for the X coordinates is uniform, in order to preserve the shape and size correctness at 90 degrees XY.
        /// </summary>
        /// <param name="radialSize">Max radial size, aligned with the smallest XY axis</param>
        /// <param name="axialSize">Requested axial scan size</param>
        public void FitToSize(float radialSize, float axialSize)
        {
            // Z is remapped linearly so the first point keeps its Z and the span becomes
            // axialSize; for example Z from 2 to 6 with axialSize 8 gives focusShift 2 and zOffset
            // -2, so 2 stays 2 and 6 becomes 10.
            float zStart = _xzWire.Points[0].Z;
            float zEnd = _xzWire.Points[_xzWire.Points.Count - 1].Z;
            //focus shift is the constant adjustment for z values.
            float focusShift = (axialSize) / (zEnd - zStart);
            float zOffset = zStart * (1f - focusShift);

            //calculate the scale
            float maxX = _xzWire.Points[0].X;
            for (int i = 0; i < _xzWire.Points.Count; i++)
            {
                if (maxX < _xzWire.Points[i].X)
                {
                    maxX = _xzWire.Points[i].X;
                }
            }
            // Every X value is scaled by the same factor so the largest radius equals radialSize;
            // a largest X of zero makes this divide by zero.
            float scale = radialSize / maxX;

            //apply scale to wire
            foreach (Point p in _xzWire.Points)
            {
                p.X *= scale;
                p.Z = p.Z * focusShift + zOffset;
            }
        }

        /// <summary>
        /// Scale the wire to Spec size according to the max and min of xzinput.
        /// </summary>
        public IxtadorPolyline GetScaledWire()
        {
            IxtadorPolyline wire = new IxtadorPolyline();
            if (_xzWire.Points.Count > 0)
            {
                // Both corners start from the same value and get the same scaling, so the distance
                // computed below follows from the transform alone.
                Point3D scaleX = new Point3D(float.MaxValue, float.MaxValue, float.MaxValue);
                Point3D scaleY = new Point3D(float.MaxValue, float.MaxValue, float.MaxValue);
                global::A.MatrixTransform.Transform(scaleX, this.CurrentStateMatrix);
                global::A.MatrixTransform.Transform(scaleY, this.CurrentStateMatrix);

                double dx = scaleX.X - scaleY.X;
                double dy = scaleX.Y - scaleY.Y;
                double dz = scaleX.Z - scaleY.Z;

                double scale = Math.Sqrt(dx * dx + dy * dy + dz * dz);
                // These offsets keep the first point fixed while the others are scaled about it:
                // p' = p·s + p0·(1 − s).
                double scaleR = _xzWire.Points[0].X * (1 - scale);
                double scaleR2 = _xzWire.Points[0].Y * (1 - scale);
                double scaleHeight = _xzWire.Points[0].Z * (1 - scale);
                for (int i = 0; i < _xzWire.Points.Count; i++)
                {
                    var point3d = _xzWire.Points[i];
                    double scaleR_ = point3d.X * scale + scaleR;
                    double scaleHeight_ = point3d.Z * scale + scaleHeight;
                    double scaleR2_ = point3d.Y * scale + scaleR2;
                    // The Z and Y results are passed in swapped positions compared with how they
                    // were computed.
                    Point p = new Point((float)scaleR_, (float)scaleHeight_, (float)scaleR2_);
                    wire.Points.Add(p);
                }
            }

            return wire;
        }
	}
}
