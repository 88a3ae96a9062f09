/*
 * A shape that sets the states of a digital output port. It holds a style (single-bit or eight-bit
 * mode) and a list of per-pin Set/Clear states, plus a location and start/end points. Its binary
 * form splits at version 5. Older versions write a port type record, a port info record and four
 * ints, one of which packs the pin states into bits. Version 5 and later write the style and the
 * list directly. Loading an old file turns the stored type id and bit mask back into a style and a
 * pin list.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Globalization;
using Ixtador.Framework;
using Ixtador.Framework.Serialize;

namespace Ixtador.Framework.Shapes
{
    public class IxtadorWritePort : IxtadorShape, IBinarySerializable
    {		
		/// <summary>
		/// Created empty by the constructor. Neither CopyShape nor this class's Serialize and
		/// Deserialize touch these points.
		/// </summary>
		private IxtadorPoint m_endPoint;
		private IxtadorPoint m_startPoint;
		
		/// <summary>
		/// Storage behind X/Y/Z and the CenterX/CenterY aliases; CopyShape copies all three.
		/// </summary>
		private float m_x;
		private float m_y;
		private float m_z;

        // port settings kept for the old file format
        private IOPortInfo m_portInfo;
        private IOPortType m_portType;
        /// <summary>
        /// m_dataCell, m_dataCellCount and m_pinSetSize are written and read back only in formats
        /// before version 5; no other member here uses them.
        /// </summary>
        private int m_dataCell;
        private int m_dataCellCount;
        private int m_pinSetSize;
        /// <summary>
        /// Old-format bit mask of pin states, where bit i set means pin i is Set. Deserialize
        /// shifts it right while unpacking, so after loading it holds only the bits above the pins
        /// read.
        /// </summary>
        private int m_pinBits;

		/// <summary>
		/// One status per pin in pin order. Version-5 files store the count, so a list of any
		/// length round-trips.
		/// </summary>
		private IList<WritePinStatus> m_stausList;
        private WritePortStyle        m_writePortStyle;

        private const float SERIALIZE_VERSION5 = 5.0f;

        /// <summary>
        /// Defaults describe port W1. The records and counts set here reach a file only when saving
        /// in a format before version 5.
        /// </summary>
        public IxtadorWritePort()
            : base()
        {
            //Init Port W1 
            IOPortInfo portInfo = new IOPortInfo();
            portInfo.Name = IxtadorLanguage.RC600Language.WPort_Single + "W1";
            portInfo.Index = (int)eAttributeName.WPort1;
            m_portInfo = portInfo;

            IOPortType portType = new IOPortType();
            // TypeId 0 is the value old-format loading maps back to SingleBitMode with one pin,
            // matching the default style set below.
            portType.TypeId = 0;
            portType.Index = (int)eAttributeName.WPort1;
            portType.TypeName = IxtadorLanguage.RC600Language.fn_WriteIo_Bit;
            m_portType = portType;

            m_dataCellCount = 8;
            m_pinSetSize = IxtadorConstants.QTY_OF_DIGITAL_IO_PIN_SET;

            this.m_startPoint = new IxtadorPoint();
            this.m_endPoint = new IxtadorPoint();

            // Starts empty, so a new shape saved in version 5 writes a count of 0.
            m_stausList = new List<WritePinStatus>();

            m_writePortStyle = WritePortStyle.SingleBitMode;// default single bit mode
        }

        /// <summary>
        /// A getter/setter for the jump x point from where the laser jumps.
        /// </summary>
        public float X
        {
            get { return m_x; }
            set { m_x = value; }
        }

        /// <summary>
        /// A getter/setter for the jump y point from where the laser jumps.
        /// </summary>
        public float Y
        {
            get { return m_y; }
            set { m_y = value; }
        }
        
        /// <summary>
        /// A getter/setter for the jump z point from where the laser jumps.
        /// </summary>
        public float Z
        {
            get { return m_z; }
            set { m_z = value; }
        }
        public float CenterX { get { return X; } set { X = value; } }
        public float CenterY { get { return Y; } set { Y = value; } }
       
        /// <summary>
        /// A getter/setter for the jump start point.
        /// </summary>
        public IxtadorPoint StartPoint
        {
            get { return m_startPoint; }
            set { m_startPoint = value; }
        }

        /// <summary>
        /// A getter/setter for the jump end point.
        /// </summary>
        public IxtadorPoint EndPoint
        {
            get { return m_endPoint; }
            set { m_endPoint = value; }
        }

        /// <summary>
        /// A getter/setter for the jump point from the writePortStyle
        /// </summary>
        public WritePortStyle WritePortStyle
        {
            get { return m_writePortStyle; }
            set { m_writePortStyle = value; }
        }
        /// <summary>
        /// A getter/setter for the Pin Status List
        /// </summary>
        public IList<WritePinStatus> StausList
        {
            get { return m_stausList; }
            set { m_stausList = value; }
        }

        public override IxtadorShapeType ShapeType
        {
            get { return IxtadorShapeType.WritePort; }
        }
               
        /// <summary>
        /// Copies the location, style and pin states; the list items are enum values, so the two
        /// shapes do not share state. The list is cleared before copying, so copying a shape onto
        /// itself would leave it empty.
        /// </summary>
        protected override void CopyShape(IxtadorShape sourceShape)
        {
            IxtadorWritePort sourceWrite = (IxtadorWritePort)sourceShape;
            this.m_x = sourceWrite.m_x;
            this.m_y = sourceWrite.m_y;
            this.m_z = sourceWrite.m_z;
            this.m_writePortStyle = sourceWrite.WritePortStyle;
            this.m_stausList.Clear();

            foreach (WritePinStatus tempItem in sourceWrite.StausList)
            {
                this.m_stausList.Add(tempItem);
            }
        }

        public override string ToString()
        {
            // Ends with the pin count, formatted with the invariant culture so the digits do not
            // vary with the user's locale.
            string description = IxtadorLanguage.DxfCommand.POINT + " : Port Type" + this.WritePortStyle + "  has been Chaned." + m_stausList.Count.ToString(CultureInfo.InvariantCulture);
            return description;
        }

        #region IBinarySerializable Members

        public override void Serialize(BinaryWriter writer, float serializeVersion)
        {
            // Base fields come first in both Serialize and Deserialize. Where this class's fields
            // sit in the stream depends on the base writing and reading the same amount.
            base.Serialize(writer, serializeVersion);

            if (serializeVersion < SERIALIZE_VERSION5)
            {
                if (m_portType == null)
                {
                    writer.Write(false);
                }
                else
                {
                    // Written as TypeId, Index, TypeName. The old-format reader reads int, int,
                    // string in that order and keeps only TypeId.
                    writer.Write(true);
                    writer.Write(m_portType.TypeId);
                    writer.Write(m_portType.Index);
                    writer.Write(m_portType.TypeName);
                }

                if (m_portInfo == null)
                {
                    writer.Write(false);
                }
                else
                {
                    // This record's order is TypeId, Name, Index, unlike the port type record; the
                    // reader skips int, string, int to match.
                    writer.Write(true);
                    writer.Write(m_portInfo.TypeId);
                    writer.Write(m_portInfo.Name);
                    writer.Write(m_portInfo.Index);
                }

                // Four ints, read back in this same order. m_pinBits is written as held, not
                // rebuilt from the status list.
                writer.Write(m_dataCell);
                writer.Write(m_dataCellCount);
                writer.Write(m_pinSetSize);
                writer.Write(m_pinBits);
                // Returning here keeps the version-5 block from also being written.
                return;
            }

            if (serializeVersion >= SERIALIZE_VERSION5)
            {
                writer.Write((int)this.WritePortStyle);//write current writeportstyle

                //write the current pin status  
                if (m_stausList != null)
                {
                    writer.Write(true);
                    // Count first, then one int per status. For example, a list of Set, Clear
                    // writes true, 2 and two ints.
                    writer.Write(m_stausList.Count);
                    foreach (WritePinStatus tempWritePinStatus in m_stausList)
                    {
                        writer.Write((int)tempWritePinStatus);
                    }
                }
                else
                {
                    writer.Write(false);
                }
            }
        }

        public override void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            base.Deserialize(reader, deserializeVersion);

            if (deserializeVersion < SERIALIZE_VERSION5)
            {
                // Without a port type record, type 1 stands, giving eight-bit mode with 8 pins.
                int type = 1;
                if (reader.ReadBoolean())
                {
                    type = reader.ReadInt32();
                    reader.ReadInt32();
                    reader.ReadString();
                }
                if (reader.ReadBoolean())
                {
                    // the stored port information is not used any more
                    reader.ReadInt32();
                    reader.ReadString();
                    reader.ReadInt32();
                }

                m_dataCell = reader.ReadInt32();
                m_dataCellCount = reader.ReadInt32();
                m_pinSetSize = reader.ReadInt32();
                m_pinBits = reader.ReadInt32();

                // A type other than 0, 1 or 2 matches no case: 8 pins are unpacked and the style
                // keeps the value it had before loading.
                int pinCount = 8;
                switch (type)
                {
                    case 0:
                        this.WritePortStyle = WritePortStyle.SingleBitMode;
                        pinCount = 1;
                        break;
                    case 1:
                        this.WritePortStyle = WritePortStyle.EightBitMode;
                        pinCount = 8;
                        break;
                    case 2:
                        this.WritePortStyle = WritePortStyle.EightBitMode;
                        pinCount = 8;
                        break;
                }

                m_stausList.Clear();
                for (int i = 0; i < pinCount; i++)
                {
                    WritePinStatus pinStatus = WritePinStatus.Clear;
                    // Pin i takes bit i, lowest first. With m_pinBits 5 and type 1, the list
                    // becomes Set, Clear, Set and five Clear, and the shifts leave m_pinBits at 0.
                    // With type 0 only one pin is read, giving Set, and m_pinBits is left at 2.
                    if ((m_pinBits & 0x1) != 0)
                    {
                        pinStatus = WritePinStatus.Set;
                    }
                    m_stausList.Add(pinStatus);
                    m_pinBits = m_pinBits >> 1;
                }
                return;
            }

            if (deserializeVersion >= SERIALIZE_VERSION5)
            {
                // Deserialize the write pin count, and a variable number of pin status.
                this.WritePortStyle = (WritePortStyle)reader.ReadInt32();
                // Cleared first, so a false flag loads an empty list rather than keeping the old
                // entries.
                m_stausList.Clear();
                if (reader.ReadBoolean())
                {
                    // A count of zero or less adds no entries.
                    int count = reader.ReadInt32();// read the pin counts
                    for (int i = 0; i < count; i++)
                    {
                        // Cast back as written; an int with no named WritePinStatus member is kept
                        // as that number.
                        WritePinStatus pinStatus = (WritePinStatus)reader.ReadInt32();//read pinStatus
                        m_stausList.Add(pinStatus);
                    }
                }
            }
        }

        #endregion

	}
}
