/*
 * Holds the state every tray cell shares: a center point, an offset, an angle, a marking flag and
 * an optional list of scan image ids. Subclasses extend Serialize, Deserialize, Scale and Copy by
 * calling the base first and then handling their own size fields, so the base fields always come
 * first in the stream. CreateCell builds an empty cell of a given type, which a reader then fills
 * with Deserialize.
 */
using System;
using System.Collections.ObjectModel;
using System.IO;

using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Automation.TrayMarking
{
    public abstract class CellBase
    {
        public abstract CellType CellContainerType { get; } // Please add any new cell types to CreateCell()
        public abstract CellBase Clone();

        public Collection<Guid> ScanImageIds { get; private set; }
        public float OffsetX { get; set; }
        public float OffsetY { get; set; }
        public float Angle { get; set; }
        public bool Marking { get; set; }
        public IxtadorPoint CenterPoint { get; set; }

        /// <summary>
        /// Layout is Marking, OffsetX, OffsetY, CenterPoint, Angle, then a presence flag. When ids
        /// exist, the flag is followed by their count and 16 bytes per id, so two ids take 4 + 32
        /// bytes after the flag.
        /// </summary>
        public virtual void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write(Marking);
            writer.Write(OffsetX);
            writer.Write(OffsetY);
            CenterPoint.Serialize(writer);
            writer.Write(Angle);

            if (ScanImageIds != null)
            {
                writer.Write(true);
                writer.Write(ScanImageIds.Count);

                foreach (Guid id in ScanImageIds)
                {
                    writer.Write(id.ToByteArray());
                }
            }
            else
            {
                writer.Write(false);
            }
        }

        /// <summary>
        /// Reads in the exact order Serialize writes. CenterPoint must already exist, because it
        /// deserializes into the current instance; the subclass constructors create it.
        /// </summary>
        public virtual void Deserialize(BinaryReader reader, float serializeVersion)
        {
            Marking = reader.ReadBoolean();
            OffsetX = reader.ReadSingle();
            OffsetY = reader.ReadSingle();
            CenterPoint.Deserialize(reader);
            Angle = reader.ReadSingle();

            if (reader.ReadBoolean())
            {
                int count = reader.ReadInt32();

                ScanImageIds = new Collection<Guid>();

                for (int i = 0; i < count; i++)
                {
                    byte[] buffer = reader.ReadBytes(16);

                    Guid guid = new Guid(buffer);

                    ScanImageIds.Add(guid);
                }
            }
        }

        /// <summary>
        /// Unlisted types give null.
        /// </summary>
        public static CellBase CreateCell(CellType type)
        {
            switch(type)
            {
                case CellType.Rectangular:
                    return new RectangularCell();
                case CellType.Circular:
                    return new CircularCell();
                default:
                    return null;
            }
        }

        public virtual void Scale(float scaleFactor)
        {
            CenterPoint.Scale(scaleFactor);
            OffsetX *= scaleFactor;
            OffsetY *= scaleFactor;
        }

        /// <summary>
        /// Clones the center point and copies the ids into a new collection, so later edits to
        /// source's id list do not reach this cell.
        /// </summary>
        public virtual void Copy(CellBase source)
        {
            Angle = source.Angle;
            CenterPoint = source.CenterPoint.Clone();
            Marking = source.Marking;
            OffsetX = source.OffsetX;
            OffsetY = source.OffsetY;

            if (source.ScanImageIds != null)
            {
                ScanImageIds = new Collection<Guid>();

                foreach (Guid id in source.ScanImageIds)
                {
                    ScanImageIds.Add(id);
                }
            }
            else
            {
                ScanImageIds = null;
            }
        }

        /// <summary>
        /// Stores the given collection itself, not a copy.
        /// </summary>
        public virtual void SetScanImageIds(Collection<Guid> scanImageIds)
        {
            ScanImageIds = scanImageIds;
        }
    }
}
