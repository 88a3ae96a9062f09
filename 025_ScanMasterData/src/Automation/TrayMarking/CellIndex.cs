/*
 * Identifies a tray cell by row and column, with value comparison, cloning, a text form and a
 * two-integer binary layout.
 */
using System;
using System.Globalization;
using System.IO;

namespace ScanMaster.Data.Automation.TrayMarking
{
    public class CellIndex
    {
        public int RowIndex { get; set; }
        public int ColumnIndex { get; set; }

        public CellIndex()
        {
        }

        public CellIndex(int rowIndex, int columnIndex)
        {
            RowIndex = rowIndex;
            ColumnIndex = columnIndex;
        }

        public CellIndex Clone()
        {
            return new CellIndex() { ColumnIndex = ColumnIndex, RowIndex = RowIndex };
        }

        /// <summary>
        /// Compares by value; null never matches.
        /// </summary>
        public bool AreEqual(CellIndex index)
        {
            if (index != null)
            {
                if (index.RowIndex == RowIndex && index.ColumnIndex == ColumnIndex)
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Row comes first, so row 2, column 3 shows as "2, 3".
        /// </summary>
        public override string ToString()
        {
            return String.Format(CultureInfo.CurrentCulture, "{0}, {1}", RowIndex, ColumnIndex);
        }

        /// <summary>
        /// Writes RowIndex then ColumnIndex as 32-bit integers; Deserialize reads them back in the
        /// same order.
        /// </summary>
        public void Serialize(BinaryWriter writer)
        {
            writer.Write(RowIndex);
            writer.Write(ColumnIndex);
        }

        public void Deserialize(System.IO.BinaryReader reader)
        {
            RowIndex = reader.ReadInt32();
            ColumnIndex = reader.ReadInt32();
        }
    }
}
