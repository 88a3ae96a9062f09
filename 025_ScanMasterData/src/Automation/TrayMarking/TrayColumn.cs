/*
 * Holds one tray column's index and its vertical and horizontal shift, which Tray copies, rescales
 * and stores.
 */
using System.IO;

namespace ScanMaster.Data.Automation.TrayMarking
{
    public class TrayColumn
    {
        public int Index { get; set; }
        public float VerticalShift { get; set; }
        public float HorizontalShift { get; set; }

        public TrayColumn()
        {
        }

        public TrayColumn(int index, float verticalShift, float horizontalShift)
        {
            Index = index;
            VerticalShift = verticalShift;
            HorizontalShift = horizontalShift;
        }

        /// <summary>
        /// Returns a separate object with the same three values.
        /// </summary>
        public TrayColumn Clone()
        {
            return new TrayColumn() { HorizontalShift = HorizontalShift, Index = Index, VerticalShift = VerticalShift };
        }

        /// <summary>
        /// Layout is Index as a 32-bit integer, then VerticalShift and HorizontalShift as floats;
        /// Deserialize reads the same order.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(Index);
            writer.Write(VerticalShift);
            writer.Write(HorizontalShift);
        }

        public void Deserialize(BinaryReader reader)
        {
            Index = reader.ReadInt32();
            VerticalShift = reader.ReadSingle();
            HorizontalShift = reader.ReadSingle();
        }
    }
}
