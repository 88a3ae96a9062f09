/*
 * Holds one tray row's index with its vertical and horizontal shift, and copies them or stores
 * them as an int and two floats in that order.
 */
using System;
using System.IO;

namespace ScanMaster.Data.Automation.TrayMarking
{
    public class TrayRow
    {
        public int Index { get; set; }
        public float VerticalShift { get; set; }
        public float HorizontalShift { get; set; }

        public TrayRow()
        {

        }

        public TrayRow(int index, float verticalShift, float horizontalShift)
        {
            Index = index;
            VerticalShift = verticalShift;
            HorizontalShift = horizontalShift;
        }

        public TrayRow Clone()
        {
            // All three fields are value types, so the copy is fully independent.
            return new TrayRow { HorizontalShift = HorizontalShift, Index = Index, VerticalShift = VerticalShift };
        }

        public void Serialize(BinaryWriter writer)
        {
            writer.Write(Index);
            writer.Write(VerticalShift);
            writer.Write(HorizontalShift);
        }

        /// <summary>
        /// Reads 12 bytes, a four-byte int and two four-byte floats, in the order Serialize wrote
        /// them.
        /// </summary>
        public void Deserialize(BinaryReader reader)
        {
            Index = reader.ReadInt32();
            VerticalShift = reader.ReadSingle();
            HorizontalShift = reader.ReadSingle();
        }
    }
}
