using System;
using System.Collections.Generic;
using Ixtador.Framework.Serialize;
using System.IO;

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// This class holds a spiral segment.
    /// </summary>
    public class IxtadorSpiral : IxtadorShape, IBinarySerializable
    {
        private IxtadorPoint centerPoint;   // The center point of the spiral.
        private float pitch;            // Pitch of the spiral.
        private float innerRadius;      // The radius of the center of the spiral.
        private float outerRadius;      // The outer radius of the spiral.
        private float innerRotations;   // The number of rotations from center of spiral until outer roataition boundry.
        private float outerRotations;   // The number of rotations from inner radius to the outer radius.
        private bool clockwise;         // If the spiral is clockwise.
        private bool outwards;          // If the spiral moves out as it moves arround the spiral.
        private bool returnToStart;     // If the spiral closes in on itself at the end.
        private float angle;            // The angle of the line from the center of the circle.

        /// <summary>
        /// Default constructor that creates a spiral.
        /// </summary>
        public IxtadorSpiral()
        {
            // A new point per spiral keeps copies from sharing a center; pitch is nonzero because
            // it divides both radii in GetSpiralPoints.
            centerPoint = new IxtadorPoint();
            pitch = 0.01f;
            outerRadius = 0.78f;
            outwards = true;
        }

        #region Properties
        //-------------------------- Properties --------------------------
        /// <summary>
        /// Gets or sets the center of the spiral.
        /// </summary>
        /// <value>IxtadorPoint containing the center of the spiral.</value>
        public IxtadorPoint CenterPoint
        {
            get { return centerPoint; }
            set { centerPoint = value; }
        }

        /// <summary>
        /// Gets or sets the pitch of the spiral (distance between windings).
        /// </summary>
        /// <value>Float value with the pitch of the spiral.</value>
        public float Pitch
        {
            get { return pitch; }
            set { pitch = value; }
        }

        /// <summary>
        /// Gets or sets the radius of the center of the spiral.
        /// </summary>
        /// <value>Float value with the center of the radius.</value>
        public float InnerRadius
        {
            get { return innerRadius; }
            set { innerRadius = value; }
        }

        /// <summary>
        /// Gets or sets the radius of the outer edge of the spiral.
        /// </summary>
        /// <value>Float value with the radius of the outer edge.</value>
        public float OuterRadius
        {
            get { return outerRadius; }
            set { outerRadius = value; }
        }

        /// <summary>
        /// Gets or sets the angle of the line from the center of the spiral.
        /// </summary>
        public float Angle
        {
            get { return angle; }
            set { angle = value; }
        }

        /// <summary>
        /// Gets or sets the number of rotations from center of spiral until outer roataition boundry
        /// </summary>
        public float InnerRotations
        {
            get { return innerRotations; }
            set { innerRotations = value; }
        }

        /// <summary>
        /// Gets or sets the number of rotations from the inner radius to the outer radius.
        /// </summary>
        public float OuterRotations
        {
            get { return outerRotations; }
            set { outerRotations = value; }
        }

        /// <summary>
        /// Gets or sets the value of true if spiral is clockwise.
        /// </summary>
        /// <value>Boolean value indicating if the spiral direction clockwise (true) or not (false).</value>
        public bool Clockwise
        {
            get { return clockwise; }
            set { clockwise = value; }
        }

        /// <summary>
        /// Gets or sets the value of true if spiral moves out as it moves arround the spiral.
        /// </summary>
        /// <value>Bool value of direction of spiral.</value>
        public bool Outwards
        {
            get { return outwards; }
            set { outwards = value; }
        }

        /// <summary>
        /// Gets or sets the value of true if spiral closes in on itself at the end.
        /// </summary>
        /// <value>Bool value indicating of the spiral is return to start.</value>
        public bool ReturnToStart
        {
            get { return returnToStart; }
            set { returnToStart = value; }
        }

        /// <summary>
        /// The spiral's values under the names SpiralUtil reads: the outer radius, the rotations
        /// until the outer boundary, the angle of the line from the centre in degrees, the
        /// direction, whether it winds outwards, and the centre and its Z.
        /// </summary>
        public float Radius { get { return outerRadius; } }
        public float NumberOfLoops { get { return innerRotations; } }
        public float StartAngle { get { return (float)(angle * 180.0 / Math.PI); } }
        public bool ClockDirection { get { return clockwise; } }
        public bool RadiusOutsideSpiral { get { return outwards; } }
        public IxtadorPoint Center { get { return centerPoint; } }
        public float Z { get { return centerPoint.Z; } }
        #endregion

        /// <summary>
        /// Protected method that implements the internal workings for the Copy method.
        /// </summary>
        /// <param name="sourceShape">The spiral to copy from.</param>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorSpiral spiral = sourceShape as IxtadorSpiral;
            // The center is copied into a new point so the two spirals never share one center
            // object. The cast gives null for a non-spiral source, which then throws here.
            centerPoint = new IxtadorPoint(spiral.centerPoint);
            pitch = spiral.pitch;
            innerRadius = spiral.innerRadius;
            outerRadius = spiral.outerRadius;
            innerRotations = spiral.innerRotations;
            outerRotations = spiral.outerRotations;
            clockwise = spiral.clockwise;
            outwards = spiral.outwards;
            returnToStart = spiral.returnToStart;
            angle = spiral.angle;
        }

        /// <summary>
        /// Gets the shape type.
        /// </summary>
        /// <value>IxtadorShapeType.IxtadorSpiral</value>
        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.Spiral; }
        }

        /// <summary>
        /// Method that returns an array of point that define a spiral. What is returned
        /// is defined by the values in the spiral shape.
        /// </summary>
        /// <param name="minimumSegmentSize">The smallest size of a segment</param>
        /// <returns>The points along the spiral.</returns>
        public IxtadorPoint[] GetSpiralPoints(float minimumSegmentSize)
        {
            List<IxtadorPoint> points = new List<IxtadorPoint>();
            float theta1;               // Number of turns at start of spiral
            float theta2;               // Number of turns at end of spiral

            // Turns are radius over pitch, so pitch must be nonzero. With pitch 0.01 and outer
            // radius 0.78, theta2 is 78 turns.
            theta1 = innerRadius / pitch;
            theta2 = outerRadius / pitch;

            if (!clockwise)
            {
                double xt, yt;
                float px;
                float startAngle;

                px = outerRadius * (float)System.Math.Cos(angle);
                // Sets the phase so the last point, at t equal to theta2 and radius outerRadius,
                // lies on the line at angle from the center. The 2πθ2 term cancels the phase the
                // loop adds at theta2.
                startAngle = (float)(System.Math.Atan2(outerRadius * (float)System.Math.Sin(angle) / pitch / theta2, px / pitch / theta2) - 2.0 * System.Math.PI * theta2);
                float tOld = 0.0f;
                float t = theta1;

                while (true)
                {
                    // Radius grows linearly with t (pitch * t), giving an Archimedean spiral; one
                    // unit of t is one full turn.
                    xt = pitch * t * System.Math.Cos(2.0 * System.Math.PI * t + startAngle);
                    yt = pitch * t * System.Math.Sin(2.0 * System.Math.PI * t + startAngle);
                    points.Add(new IxtadorPoint((float)xt + centerPoint.X, (float)yt + centerPoint.Y, centerPoint.Units));

                    tOld = t;
                    // Exact float equality works because t is set to theta2 itself when it
                    // overshoots, so the loop always ends with a point on the outer radius.
                    if (t == theta2)
                    {
                        break;
                    }
                    // Solving for equal swept area gives the next t; segments grow shorter in
                    // angle as the radius grows. Example: pitch 0.01, minimum segment 0.0628 and
                    // tOld 0 give t = 1.
                    t = (float)System.Math.Sqrt(minimumSegmentSize / (2.0 * System.Math.PI) / pitch + tOld * tOld);
                    // Limits each step to a tenth of a turn so inner windings are never drawn as
                    // coarse chords.
                    if (t - tOld > 0.1f)
                    {
                        t = tOld + 0.1f;
                    }
                    // Clamping to theta2 makes the final point land exactly on the outer radius
                    // and ends the loop on the next pass.
                    if (t > theta2)
                    {
                        t = theta2;
                    }
                }
            }
            else
            {
                // Clockwise
                double xt, yt;
                float px;
                float startAngle;

                px = outerRadius * (float)System.Math.Cos(angle);
                startAngle = (float)(System.Math.Atan2(outerRadius * (float)System.Math.Sin(angle) / pitch / theta2, px / pitch / theta2) - 2.0 * System.Math.PI * theta2);
                float tOld = 0.0f;
                float t = theta1;

                while (true)
                {
                    xt = pitch * t * System.Math.Cos(2.0 * System.Math.PI * t + startAngle);
                    // Negating y mirrors the spiral across the x axis to make it turn clockwise; x
                    // and the phase are the same as the other branch.
                    yt = -pitch * t * System.Math.Sin(2.0 * System.Math.PI * t + startAngle);
                    points.Add(new IxtadorPoint((float)xt + centerPoint.X, (float)yt + centerPoint.Y, centerPoint.Units));

                    tOld = t;
                    if (t == theta2)
                    {
                        break;
                    }
                    // Same step rule as the counterclockwise branch; both must stay alike so the
                    // two directions have the same spacing.
                    t = (float)System.Math.Sqrt(minimumSegmentSize / (2.0 * System.Math.PI) / pitch + tOld * tOld);
                    if (t - tOld > 0.1f)
                    {
                        t = tOld + 0.1f;
                    }
                    if (t > theta2)
                    {
                        t = theta2;
                    }
                }
            }

            IxtadorPoint[] pointsArray = new IxtadorPoint[points.Count];
            points.CopyTo(pointsArray);
            return pointsArray;
        }

        /// <summary>
        /// Serialize out the spiral.
        /// </summary>
        /// <param name="writer">A BinaryWriter that is opened for binary writting</param>
        /// <param name="serializeVersion">The version of the IO.</param>
        public override void Serialize(System.IO.BinaryWriter writer, float serializeVersion)
        {
            // The base shape fields come first; Deserialize must read every field in this same
            // order and type.
            base.Serialize(writer, serializeVersion);
            centerPoint.Serialize(writer);
            writer.Write(pitch);
            writer.Write(innerRadius);
            writer.Write(outerRadius);
            writer.Write(innerRotations);
            writer.Write(outerRotations);
            writer.Write(clockwise);
            writer.Write(outwards);
            writer.Write(returnToStart);
            writer.Write(angle);
        }

        /// <summary>
        /// Deserializes the spiral.
        /// </summary>
        /// <param name="reader">A binary reader that is opened for binary reading</param>
        /// <param name="deserializeVersion">The version of the IO.</param>
        public override void Deserialize(System.IO.BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            centerPoint.Deserialize(reader);
            pitch = reader.ReadSingle();
            innerRadius = reader.ReadSingle();
            outerRadius = reader.ReadSingle();
            // Files before version 2.05 stored rotation counts as 32-bit integers; later files
            // store them as singles. Both end as floats.
            if (deserializeVersion < 2.05f)
            {
                innerRotations = reader.ReadInt32();
                outerRotations = reader.ReadInt32();
            }
            else
            {
                innerRotations = reader.ReadSingle();
                outerRotations = reader.ReadSingle();
            }
            clockwise = reader.ReadBoolean();
            outwards = reader.ReadBoolean();
            returnToStart = reader.ReadBoolean();
            angle = reader.ReadSingle();
        }
    }
}
