/*
 * A straight line between two points with a stroke style that can copy another line and be written
 * to or read from a binary stream. The constructors create two empty points and a stroke settings
 * object, which is solid unless a dash pattern is requested. Every point property reads and writes
 * the same two fields. Serialize writes the base shape data, then a presence flag and data for
 * each point, then a flag, a pattern number and the stroke data. Deserialize reads them back in
 * the same order and reads the stroke block only for stream versions at or above v1_8_2.
 */
#region Using Directives

using System;
using System.IO;
using Ixtador.Framework.Serialize;
using Ixtador.Framework.Shapes;

#endregion

namespace Ixtador.Framework.Shapes
{
    /// <summary>
    /// IxtadorLine class inherits from IxtadorShape class. Represnets geometric line
    /// in the drawing space.
    /// </summary>

    [Serializable()]
    public class IxtadorLine : IxtadorShape, IBinarySerializable
    {
        #region Fields

        private IxtadorPoint endPt;
        private IxtadorPoint startPt;

        #endregion

        #region Constructors

        /// <summary>
        /// Gives both points and the stroke non-null values, so CopyShape and Deserialize can fill
        /// these objects in place.
        /// </summary>
        public IxtadorLine()
        {
            startPt = new IxtadorPoint();
            endPt = new IxtadorPoint();
            LineStrokeSettings = new SolidStrokeSettings();
        }

        /// <summary>
        /// Runs the parameterless constructor first, so any pattern other than Solid or Dash keeps
        /// the solid settings it created.
        /// </summary>
        public IxtadorLine(StrokePatternType lineShapeSubType)
            : this()
        {
            switch (lineShapeSubType)
            {
                case StrokePatternType.Solid:
                    this.LineStrokeSettings = new SolidStrokeSettings();
                    break;

                case StrokePatternType.Dash:
                    this.LineStrokeSettings = new DashStrokeSettings();
                    break;
            }
        }

        #endregion

        #region Properties

        public IxtadorPoint StartPoint
        {
            get { return startPt; }
            set { startPt = value; }
        }

        public IxtadorPoint EndPoint
        {
            get { return endPt; }
            set { endPt = value; }
        }

        /// <summary>
        /// Each alias forwards to StartPoint or EndPoint, so every name reads and writes the same
        /// two fields.
        /// </summary>
        public IxtadorPoint Start { get { return StartPoint; } set { StartPoint = value; } }
        public IxtadorPoint End { get { return EndPoint; } set { EndPoint = value; } }
        public IxtadorPoint X0Y0 { get { return StartPoint; } set { StartPoint = value; } }
        public IxtadorPoint X1Y1 { get { return EndPoint; } set { EndPoint = value; } }
        public IxtadorPoint P1 { get { return StartPoint; } set { StartPoint = value; } }
        public IxtadorPoint P2 { get { return EndPoint; } set { EndPoint = value; } }
        public IxtadorPoint FirstPoint { get { return StartPoint; } set { StartPoint = value; } }
        public IxtadorPoint LastPoint { get { return EndPoint; } set { EndPoint = value; } }

        public StrokeSettings LineStrokeSettings { get; set; }

        /// <summary>
        /// Reports Solid when there are no stroke settings. This matches a line read from a stream
        /// older than v1_8_2, which keeps its constructor-made solid settings.
        /// </summary>
        public StrokePatternType PatternType
        {
            get
            {
                StrokePatternType type = StrokePatternType.Solid;
                if (LineStrokeSettings != null)
                    type = LineStrokeSettings.PatternType;
                return type;
            }
        }

        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.Line; }
        }

        #endregion

        protected override void CopyShape(IxtadorShape sourceShape)
        {
            // The cast throws InvalidCastException if the source is not an IxtadorLine.
            IxtadorLine m_Shape = (IxtadorLine)sourceShape;

            // Calls CopyFrom on this line's own point objects rather than assigning the source's.
            // Both points must be non-null here. Deserialize sets a point to null when its
            // presence flag is false.
            StartPoint.CopyFrom(m_Shape.StartPoint);
            EndPoint.CopyFrom(m_Shape.EndPoint);

            // If either line has no stroke settings, this line's stroke is left as it was.
            if ((LineStrokeSettings != null) && (m_Shape.LineStrokeSettings != null))
            {
                if (LineStrokeSettings.PatternType !=
                            m_Shape.LineStrokeSettings.PatternType)
                {
                    // Builds a new object of the source's exact runtime type before copying values
                    // into it. For example, a solid line copying a dashed one gets a
                    // DashStrokeSettings through its parameterless constructor.
                    LineStrokeSettings = (StrokeSettings)Activator.CreateInstance(m_Shape.LineStrokeSettings.GetType());
                }
                LineStrokeSettings.CopyStrokeSettings(m_Shape.LineStrokeSettings);
            }
        }

        #region Methods

        public override string ToString()
        {
            // The result ends with a comma and a space, and each point appears as its own ToString
            // text.
            return string.Format("startPt = {0}, endPt = {1}, ",
                                            startPt, endPt);
        }

        #endregion

        #region IIxtadorSerialize Members

        public override void Serialize(BinaryWriter writer,
                                                    float serializeVersion)
        {
            // Base data comes first, in the same order Deserialize reads it.
            base.Serialize(writer, serializeVersion);
            if (startPt == null)
            {
                // The flag tells Deserialize whether point data follows.
                IxtadorBinaryIO.WriteBool(writer, false);
            }
            else
            {
                IxtadorBinaryIO.WriteBool(writer, true);
                ((IBinarySerializable)startPt).Serialize(writer, serializeVersion);
            }

            if (endPt == null)
            {
                IxtadorBinaryIO.WriteBool(writer, false);
            }
            else
            {
                IxtadorBinaryIO.WriteBool(writer, true);
                ((IBinarySerializable)endPt).Serialize(writer, serializeVersion);
            }

            if (LineStrokeSettings != null)
            {
                IxtadorBinaryIO.WriteBool(writer, true);
                // The pattern number is written before the stroke data, so the reader can build
                // the matching settings subclass before reading into it.
                IxtadorBinaryIO.WriteInt(writer,
                            (int)LineStrokeSettings.PatternType);
                ((IBinarySerializable)LineStrokeSettings).Serialize(writer,
                                                        serializeVersion);
            }
            else
            {
                IxtadorBinaryIO.WriteBool(writer, false);
            }
        }

        public override void Deserialize(BinaryReader reader,
                                                        float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);
            // A true flag reads into the existing point object. A false flag leaves the field
            // null.
            if (IxtadorBinaryIO.ReadBool(reader))
            {
                ((IBinarySerializable)startPt).Deserialize(reader, deserializeVersion);
            }
            else
            {
                startPt = null;
            }

            if (IxtadorBinaryIO.ReadBool(reader))
            {
                ((IBinarySerializable)endPt).Deserialize(reader, deserializeVersion);
            }
            else
            {
                endPt = null;
            }

            // Streams older than v1_8_2 hold no stroke block, so the settings made by the
            // constructor stay in place.
            if (deserializeVersion >= IxtadorCurrentBinaryVersion.v1_8_2)
            {
                if (IxtadorBinaryIO.ReadBool(reader))
                {
                    StrokePatternType lineShapeSubType =
                        (StrokePatternType)IxtadorBinaryIO.ReadInt(reader);
                    switch (lineShapeSubType)
                    {
                        case StrokePatternType.Solid:
                            this.LineStrokeSettings = new SolidStrokeSettings();
                            break;

                        case StrokePatternType.Dash:
                            this.LineStrokeSettings = new DashStrokeSettings();
                            break;
                    }

                    // Only the Solid and Dash cases replace the settings. Any other pattern number
                    // leaves the current object to read the stroke data.
                    if (LineStrokeSettings != null)
                        ((IBinarySerializable)LineStrokeSettings).Deserialize(reader,
                                                        deserializeVersion);
                }
            }
        }

        #endregion
    }
}
