/*
 * Holds the parameters of an elliptical arc (center point, start and sweep angles, axis angle,
 * major axis length, minor-to-major ratio and a turn count) and exposes them under many alias
 * property names that all read and write the same few fields. The sweep angle, the turn count and
 * the Clockwise flag are coupled: the sign of the sweep gives the direction, and setting either
 * the sweep or the turn count rewrites the other. CopyShape copies every field from another arc.
 * Serialize and Deserialize write and read the same fields in one fixed order that both must keep.
 */
#region Using Directives

using System;
using System.Globalization;
using System.IO;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;


#endregion

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// IxtadorEllisticalArc class inherits from IxtadorShape. Represents an Ellisptical Arc
    /// </summary>

    [Serializable()]
    public class IxtadorEllipticalArc : IxtadorShape
    {
        #region Fields

        private IxtadorPoint centerPt;
        private float startAngle;
        private float sweepAngle;
        private float axisAngle;
        private float majorAxisLength;
        private float ratioMinorMajor;
        private float numberOfTurns;

        #endregion

        #region Constructors

        /// <summary>
        /// The arc starts as a half arc: a sweep of 180 from angle 0, with major length 1 and ratio
        /// 0.5, so the minor axis is half the major. The fields are set directly, so numberOfTurns
        /// starts at 0 and is not derived from the sweep.
        /// </summary>
        public IxtadorEllipticalArc()
        {
            centerPt = new IxtadorPoint();
            startAngle = 0;
            sweepAngle = 180;
            axisAngle = 0;
            majorAxisLength = 1;
            ratioMinorMajor = 0.5f;
            numberOfTurns = 0;
        }

        #endregion

        #region Properties

        public float AxisAngle
        {
            get { return axisAngle; }
            set { axisAngle = value; }
        }

        public StrokeSettings StrokeSettings { get; set; }

        public IxtadorPoint CenterPoint
        {
            get { return centerPt; }
            set { centerPt = value; }
        }

        /// <summary>
        /// These aliases forward to AxisAngle, StartAngle, SweepAngle, MajorLength, RatioMinorMajor
        /// or CenterPoint and hold no state of their own. Setting any alias changes every other
        /// alias of the same field.
        /// </summary>
        public float RotationAngle { get { return AxisAngle; } set { AxisAngle = value; } }

        public IxtadorPoint Center { get { return CenterPoint; } set { CenterPoint = value; } }

        public float ArcRotation { get { return AxisAngle; } set { AxisAngle = value; } }
        public float ArcCenterToStartPoint { get { return StartAngle; } set { StartAngle = value; } }
        public float ArcCenterToEndPoint { get { return SweepAngle; } set { SweepAngle = value; } }
        public float MaximumRadius { get { return MajorLength; } set { MajorLength = value; } }
        public float MaxRadToMin { get { return RatioMinorMajor; } set { RatioMinorMajor = value; } }
        public float XRotation { get { return AxisAngle; } set { AxisAngle = value; } }
        public float SemiMajorAxis { get { return MajorLength; } set { MajorLength = value; } }
        public float AxisRatio { get { return RatioMinorMajor; } set { RatioMinorMajor = value; } }
        /// <summary>
        /// EllipseUtil's names: H the major radius, V the minor to major ratio, S1 the start, S2
        /// the sweep and T1 the axis angle.
        /// </summary>
        public float H { get { return MajorLength; } set { MajorLength = value; } }
        public float V { get { return RatioMinorMajor; } set { RatioMinorMajor = value; } }
        public float S1 { get { return StartAngle; } set { StartAngle = value; } }
        public float S2 { get { return SweepAngle; } set { SweepAngle = value; } }
        public float T1 { get { return AxisAngle; } set { AxisAngle = value; } }
        public float Radius { get { return MajorLength; } set { MajorLength = value; } }
        public float MajorRadius { get { return MajorLength; } set { MajorLength = value; } }
        public float Angle { get { return AxisAngle; } set { AxisAngle = value; } }
        /// <summary>
        /// The minor axis as a ratio of the major axis, as the editing actions read it.
        /// </summary>
        public float MinorRadius { get { return RatioMinorMajor; } set { RatioMinorMajor = value; } }
        public float Ratio { get { return RatioMinorMajor; } set { RatioMinorMajor = value; } }
        /// <summary>
        /// EndAngle is computed and has no setter. A start of 30 and a sweep of -90 give an end of
        /// -60, so a clockwise arc ends below its start.
        /// </summary>
        public float EndAngle { get { return StartAngle + SweepAngle; } }

        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.EllipticalArc; }
        }


        public float SweepAngle
        {
            get { return sweepAngle; }
            set
            {
                sweepAngle = value;
                // Math.Truncate rounds toward zero and keeps the sign. A sweep of 725 gives 2
                // turns, 300 gives 0, and -400 gives -1.
                numberOfTurns = (float)Math.Truncate(sweepAngle / 360);
            }
        }


        public float MajorLength
        {
            get { return majorAxisLength; }
            set { majorAxisLength = value; }
        }


        public float RatioMinorMajor
        {
            get { return ratioMinorMajor; }
            set
            {
                // Zero and negative ratios throw here. The constructor, CopyShape and Deserialize
                // assign the field directly and do not pass through this check.
                if (value <= 0)
                {
                    throw new ArgumentOutOfRangeException(
                        "value", "RatioMinorMajor must be greater than 0");
                }
                ratioMinorMajor = value;
            }
        }

        public float StartAngle
        {
            get { return startAngle; }
            set { startAngle = value; }
        }

        public float NumberOfTurns
        {
            get { return numberOfTurns; }
            set
            {
                // The turn count is stored as its absolute value. The direction comes from the
                // sign of the existing sweep instead.
                numberOfTurns = Math.Abs(value);
                // The sweep is the turn count times 360, truncated to two decimal places. For
                // example, 1.25 turns gives 45000 / 100 = 450.
                float sweepAngle = (float)Math.Truncate(numberOfTurns *
                                                            360 * 100) / 100;

                //sweep angle will have the sign of the current swep angle.
                float sweepAngleWithSign = (Clockwise ? -sweepAngle : sweepAngle);
                // Clockwise is read before this assignment, so the sign comes from the old sweep.
                // The field is written directly, so the SweepAngle setter does not recompute
                // numberOfTurns, and a fractional count such as 1.25 is kept.
                this.sweepAngle = sweepAngleWithSign;
            }
        }

        public bool Clockwise
        {
            // Clockwise is derived, not stored: it means the sweep is below zero. A zero sweep
            // therefore never reads as clockwise.
            get { return sweepAngle < 0; }
            set
            {
                // The local variable shadows the field, hence this.sweepAngle. Setting Clockwise
                // keeps the magnitude: a sweep of 90 becomes -90. A zero sweep stays zero, so
                // Clockwise still reads false afterward.
                float sweepAngle = Math.Abs(this.sweepAngle);
                float sweepAngleWithSign = (value ? -sweepAngle : sweepAngle);
                this.sweepAngle = sweepAngleWithSign;
            }
        }

        #endregion

        #region Methods

        protected override void CopyShape(IxtadorShape sourceShape)
        {
            // The cast throws InvalidCastException if the source is not an elliptical arc.
            IxtadorEllipticalArc srcShape = (IxtadorEllipticalArc)(sourceShape);

            // The source point goes through this arc's own CenterPoint.CopyFrom instead of being
            // assigned, so this arc keeps its own point object.
            CenterPoint.CopyFrom(srcShape.CenterPoint);
            majorAxisLength = srcShape.majorAxisLength;
            ratioMinorMajor = srcShape.ratioMinorMajor;
            startAngle = srcShape.startAngle;
            sweepAngle = srcShape.sweepAngle;
            axisAngle = srcShape.axisAngle;
            // StrokeSettings is assigned without any clone call. numberOfTurns is copied as a
            // field, so it is not recomputed from the sweep.
            StrokeSettings = srcShape.StrokeSettings;
            numberOfTurns = srcShape.numberOfTurns;
        }


        #endregion

        #region IIxtadorSerialize Members

        public override string ToString()
        {
            // The invariant culture keeps the decimal separator the same on every machine locale.
            // numberOfTurns is not part of this text.
            return string.Format(CultureInfo.InvariantCulture,
                "centerPt = {0}, startAngle = {1}, sweepAngle = {2}," +
                " axisAngle = {3}, majorAxisLength = {4}," +
                " ratioMinorMajor = {5}",
                     centerPt, startAngle, sweepAngle, axisAngle, majorAxisLength,
                                ratioMinorMajor);
        }

        public override void Serialize(BinaryWriter writer,
                                                    float serializeVersion)
        {
            base.Serialize(writer, serializeVersion);
            // A boolean presence flag goes before the point, so Deserialize knows whether point
            // data follows.
            if (centerPt == null)
            {
                IxtadorBinaryIO.WriteBool(writer, false);
            }
            else
            {
                IxtadorBinaryIO.WriteBool(writer, true);
                ((IBinarySerializable)centerPt).Serialize(writer, serializeVersion);
            }

            // The order of these floats is the format. Deserialize reads them back in exactly this
            // order, so adding or reordering a field needs a matching change there, gated on a
            // version.
            IxtadorBinaryIO.WriteFloat(writer, startAngle);
            IxtadorBinaryIO.WriteFloat(writer, sweepAngle);
            IxtadorBinaryIO.WriteFloat(writer, axisAngle);
            IxtadorBinaryIO.WriteFloat(writer, majorAxisLength);
            IxtadorBinaryIO.WriteFloat(writer, ratioMinorMajor);

            // This value is written after the five floats. Deserialize reads it only for data of
            // version v1_8_2 or later.
            IxtadorBinaryIO.WriteFloat(writer, numberOfTurns);
        }

        public override void Deserialize(BinaryReader reader,
                                                        float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            // When the flag is set, the point data is read into the existing centerPt object
            // rather than into a new one.
            if (IxtadorBinaryIO.ReadBool(reader))
            {
                ((IBinarySerializable)centerPt).Deserialize(reader, deserializeVersion);
            }
            else
            {
                centerPt = null;
            }

            startAngle = IxtadorBinaryIO.ReadFloat(reader);
            sweepAngle = IxtadorBinaryIO.ReadFloat(reader);
            axisAngle = IxtadorBinaryIO.ReadFloat(reader);
            majorAxisLength = IxtadorBinaryIO.ReadFloat(reader);
            ratioMinorMajor = IxtadorBinaryIO.ReadFloat(reader);

            //above these versions the "numberOfTurns" member is included.
            if (deserializeVersion >= IxtadorCurrentBinaryVersion.v1_8_2)
            {
                // For older data the field keeps its current value, which is 0 on a newly
                // constructed arc, because it is not derived from the sweep just read.
                numberOfTurns = IxtadorBinaryIO.ReadFloat(reader);
            }
        }

        #endregion
    }
}
