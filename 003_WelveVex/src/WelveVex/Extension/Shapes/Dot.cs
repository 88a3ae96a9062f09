using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using WelveVex.Extension.Controls.Canvas;
using WelveVex.ScanDevice.Base;

namespace WelveVex.Extension.Shapes
{
    /// <summary>
    /// Represents the dot shape.
    /// </summary>
    [DebuggerDisplay("X = {X}, Y = {Y}, Z = {Z}")]
    public class Dot : ShapeBase
    {
        #region | Declarations |

        private float _x;
        private float _y;
        private float _z;

        #endregion

        #region | Constructor | Destructor |

        /// <summary>
        /// Initializes a new instance of the <see cref="Dot"/> class.
        /// </summary>
        public Dot()
        {
        }

        #endregion

        #region | Properties |

        /// <summary> 
        /// The x value of the dot. 
        /// </summary> 
        public float X
        {
            get
            {
                return _x;
            }
            set
            {
                _x = value;
            }
        }

        public float Y
        {
            get
            {
                return _y;
            }
            set
            {
                _y = value;
            }
        }

        public float Z
        {
            get
            {
                return _z;
            }
            set
            {
                _z = value;
            }
        }

        /// <summary>
        /// The type of the shape.
        /// </summary>
        public override ShapeType ShapeType
        {
            get { return ShapeType.Dot; }
        }

        #endregion

        #region | Methods |

        /// <summary>
        /// Copy the data from the given source to the current dot instance.
        /// </summary>
        /// <param name="sourceShape">Source of the shape from where to copy the shape data properties.</param>
        protected override void CopyShape(ShapeBase sourceShape)
        {
            // Throws InvalidCastException unless the source is a Dot. Clone always passes this, so
            // that path holds.
            Dot dot = (Dot)sourceShape;

            X = dot.X;
            Y = dot.Y;
            Z = dot.Z;
        }

        /// <summary>
        /// Creates a new dot instance which is a copy of this dot instance.
        /// </summary>
        public override ShapeBase Clone()
        {
            // Create a new dot instance.
            var newDot = new Dot();

            // Copy the shape data properties.
            newDot.CopyShape(this);

            return newDot;
        }

        public override void Move(float dx, float dy, float dz)
        {
            X = X + dx;
            Y = Y + dy;
            Z = Z + dz;         
        }

        /// <summary>
        /// Rotates about (refPointX, refPointY) by angle in radians and leaves Z unchanged.
        /// Example: dot (2,0), reference (1,0), angle π/2 gives cos 0 and sin 1, so X = 0 - 0 + 1 +
        /// 0 = 1 and Y = 0 + 2 + 0 - 1 = 1, ending at (1,1).
        /// </summary>
        public override void Rotate(float angle, float refPointX, float refPointY)
        {
            float cosA = (float)(Math.Cos(angle));
            float sinA = (float)(Math.Sin(angle));

            // Both inputs are captured first because X is overwritten before Y is computed.
            float tX = X;
            float tY = Y;

            X = tX * cosA - tY * sinA + refPointX * (1 - cosA) + refPointY * sinA;
            Y = tY * cosA + tX * sinA + refPointY * (1 - cosA) - refPointX * sinA;

        }

        /// <summary>
        /// Rotates the dot around the origin by the given angle.
        /// </summary>
        /// <param name="angle">Angle to rotate in radians.</param>
        public override void Rotate(float angle)
        {
            // Captured before X changes; the math runs in double and is narrowed to float only at
            // the end.
            double x1 = X;
            double y1 = Y;

            X = (float)(x1 * Math.Cos(angle) - y1 * Math.Sin(angle));
            Y = (float)(y1 * Math.Cos(angle) + x1 * Math.Sin(angle));
        }

        /// <summary>
        /// Scales about the origin, so position changes along with size. Z is left untouched.
        /// </summary>
        public override void Scale(float scaleFactor)
        {
            X = X * scaleFactor;
            Y = Y * scaleFactor;
        }

        /// <summary>
        /// Returns the shortest distance from a given point to this dot.
        /// </summary>
        /// <param name="point">The point from which to find the shortest distance to the dot.</param>
        public override float ShortestDistanceFromPoint(Point3D point)
        {
            // Only X and Y are passed, so Z plays no part in the distance.
            return CommonUtilities.DistanceToPoint(point, X, Y);
        }

        /// <summary>
        /// Draws this dot instance on the given Graphics object.
        /// </summary>
        /// <param name="graphics">Graphics object to draw with.</param>
        public override void Draw(ICanvasDraw graphics)
        {
            ShapeDrawer.DrawDot(graphics, X, Y, Z);
        }

        /// <summary>
        /// Checks if the shape crosses an edge of the given rectangle.
        /// </summary>
        /// <param name="rect">Rectangle which the shape will be checked against.</param>
        public override bool CrossesRectangle(BoundingBox rect)
        {
            // Naturally a dot can never cross a rectangle.
            return false;
        }

        /// <summary>
        /// Check if the entire shape is within the given rectangle.
        /// </summary>
        /// <param name="rect">Rectangle which the shape will be checked against.</param>
        public override bool InsideRectangle(BoundingBox rect)
        {
            return CommonUtilities.IsDotWithinRect(rect, X, Y);
        }

        /// <summary>
        /// Checks if the shape is either crossing an edge or is within the given rectangle.
        /// </summary>
        /// <param name="rect">Rectangle to check against.</param>
        public override bool CrossesOrInsideRectangle(BoundingBox rect)
        {
            // For a single point, crossing an edge and lying inside reduce to the same test as
            // InsideRectangle.
            return CommonUtilities.IsDotWithinRect(rect, X, Y);
        }

        /// <summary>
        /// Sets the boundary that the shape fits inside.
        /// </summary>
        /// <param name="shapeBoundary">The rectangle that will fit the shape.</param>
        public override bool Boundary(BoundingBox shapeBoundary)
        {
            // Both corners get the same coordinates, so a dot always reports a boundary located at
            // its own position.
            CommonUtilities.SetMinMax(shapeBoundary.TopLeft, X, Y, Z);
            CommonUtilities.SetMinMax(shapeBoundary.BottomRight, X, Y, Z);

            return true;
        }

        /// <summary>
        /// A dot cannot be split further. A clone is added so the list never shares this instance.
        /// </summary>
        public override void Explode(IList<ShapeBase> explodedShapeList)
        {
            explodedShapeList.Add(this.Clone());
        }

        /// <summary>
        /// Serializes the properties of the shape data using the given binary writer.
        /// </summary>
        /// <param name="writer">The binary writer used for writing properties data of the shape.</param>
        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Serialize different properties of the shape.
            SerializeShapeProperties(this, writer, serializeVersion);

            // The order X, Y, Z after the common properties must match Deserialize exactly.
            BinaryUtilities.Write(writer, X);
            BinaryUtilities.Write(writer, Y);
            BinaryUtilities.Write(writer, Z);
        }

        /// <summary>
        /// Deserializes the properties of the shape data using the given binary reader.
        /// </summary>
        /// <param name="reader">The binary reader used for reading properties data of the shape.</param>
        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            // Deserialize different properties of the shape.
            DeserializeShapeProperties(this, reader, deserializeVersion);

            // Reads in the same order Serialize writes.
            X = BinaryUtilities.ReadFloat(reader);
            Y = BinaryUtilities.ReadFloat(reader);
            Z = BinaryUtilities.ReadFloat(reader);
        }

        #endregion
    }
}
