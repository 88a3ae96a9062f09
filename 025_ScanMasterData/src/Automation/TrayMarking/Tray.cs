/*
 * Describes a tray of marking cells: grid size, gaps, margins, grouping, location and angle,
 * per-row and per-column shifts, and the cell list. Copy builds a deep copy through each part's
 * Clone, and ConvertToNewUnits rescales every length. Serialize and Deserialize move the whole
 * tray through a binary stream in one fixed field order. All cells are read back as
 * MarkingCellType, so the cells in CellList are expected to be of that type when the tray is
 * written.
 */
using System.Collections.ObjectModel;
using System.IO;

using Ixtador.Framework.Shapes;

namespace ScanMaster.Data.Automation.TrayMarking
{
    public class Tray
    {
        public const int MaximumCellCount = 400;

        public Collection<CellBase> CellList { get; private set; }
        public IxtadorPoint Location { get; set; }
        public int RowCount { get; set; }
        public int ColumnCount { get; set; }
        public float Angle { get; set; }
        public float RowGap { get; set; }
        public float ColumnGap { get; set; }
        public float MarginX { get; set; }
        public float MarginY { get; set; }
        public ScanStartingCell StartingCell { get; set; }
        public CellScanDirection ScanDirection { get; set; }
        public CellType MarkingCellType { get; set; }
        public Collection<TrayRow> RowData { get; private set; }
        public Collection<TrayColumn> ColumnData { get; private set; }

        public int RowsPerGroup { get; set; }
        public int ColumnsPerGroup { get; set; }
        public float GroupRowGap { get; set; }
        public float GroupColumnGap { get; set; }

        /// <summary>
        /// A new tray is a 7 by 7 grid at the origin with empty cell, row and column lists; gaps,
        /// margins and grouping start at zero.
        /// </summary>
        public Tray()
        {
            CellList = new Collection<CellBase>();
            RowData = new Collection<TrayRow>();
            ColumnData = new Collection<TrayColumn>();
            RowCount = 7;
            ColumnCount = 7;
            Location = new IxtadorPoint(0.0f, 0.0f);
        }

        public Tray Clone()
        {
            Tray newTray = new Tray();
            newTray.Copy(this);

            return newTray;
        }

        /// <summary>
        /// Every collection is rebuilt from clones and Location is cloned, so later edits to either
        /// tray do not reach the other.
        /// </summary>
        public void Copy(Tray source)
        {
            Angle = source.Angle;
            RowGap = source.RowGap;
            ColumnGap = source.ColumnGap;
            MarginX = source.MarginX;
            MarginY = source.MarginY;
            StartingCell = source.StartingCell;
            ScanDirection = source.ScanDirection;
            RowCount = source.RowCount;
            ColumnCount = source.ColumnCount;
            Location = source.Location.Clone();
            MarkingCellType = source.MarkingCellType;

            RowsPerGroup = source.RowsPerGroup;
            ColumnsPerGroup = source.ColumnsPerGroup;
            GroupRowGap = source.GroupRowGap;
            GroupColumnGap = source.GroupColumnGap;

            CellList = new Collection<CellBase>();

            foreach (CellBase cell in source.CellList)
            {
                CellList.Add(cell.Clone());
            }

            RowData = new Collection<TrayRow>();

            foreach (TrayRow row in source.RowData)
            {
                RowData.Add(row.Clone());
            }

            ColumnData = new Collection<TrayColumn>();

            foreach (TrayColumn column in source.ColumnData)
            {
                ColumnData.Add(column.Clone());
            }
        }

        /// <summary>
        /// Multiplies every length by scaleFactor: gaps, margins, group gaps, location, row and
        /// column shifts, and each cell through its own Scale. Angle, counts and grouping sizes
        /// stay as they are. With a factor of 2, a RowGap of 1.5 becomes 3.
        /// </summary>
        public void ConvertToNewUnits(float scaleFactor)
        {
            RowGap *= scaleFactor;
            ColumnGap *= scaleFactor;
            MarginX *= scaleFactor;
            MarginY *= scaleFactor;
            GroupColumnGap *= scaleFactor;
            GroupRowGap *= scaleFactor;
            Location.Scale(scaleFactor);

            foreach (TrayColumn column in ColumnData)
            {
                column.HorizontalShift = column.HorizontalShift * scaleFactor;
                column.VerticalShift = column.VerticalShift * scaleFactor;
            }

            foreach (TrayRow row in RowData)
            {
                row.HorizontalShift = row.HorizontalShift * scaleFactor;
                row.VerticalShift = row.VerticalShift * scaleFactor;
            }

            foreach (CellBase cell in CellList)
            {
                cell.Scale(scaleFactor);
            }
        }

        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write(Angle);
            writer.Write(RowGap);
            writer.Write(ColumnGap);
            writer.Write(MarginX);
            writer.Write(MarginY);
            writer.Write((int)StartingCell);
            writer.Write((int)ScanDirection);

            writer.Write(RowsPerGroup);
            writer.Write(ColumnsPerGroup);
            writer.Write(GroupRowGap);
            writer.Write(GroupColumnGap);

            // RowCount is written as the number of rows to read back, so RowData must hold exactly
            // RowCount entries. Otherwise every later field is read from the wrong offset.
            writer.Write(RowCount);

            foreach (TrayRow row in RowData)
            {
                row.Serialize(writer);
            }

            // The same rule holds for ColumnCount and ColumnData.
            writer.Write(ColumnCount);

            foreach (TrayColumn column in ColumnData)
            {
                column.Serialize(writer);
            }

            Location.Serialize(writer);
            // Only one cell type is recorded for the whole list, followed by the cell count.
            writer.Write((int)MarkingCellType);
            writer.Write(CellList.Count);

            foreach (CellBase cell in CellList)
            {
                cell.Serialize(writer, serializeVersion);
            }
        }

        /// <summary>
        /// Reads fields in the order Serialize writes them and rebuilds the row, column and cell
        /// collections from the counts in the stream.
        /// </summary>
        public void Deserialize(BinaryReader reader, float serializeVersion)
        {
            Angle = reader.ReadSingle();
            RowGap = reader.ReadSingle();
            ColumnGap = reader.ReadSingle();
            MarginX = reader.ReadSingle();
            MarginY = reader.ReadSingle();
            StartingCell = (ScanStartingCell)reader.ReadInt32();
            ScanDirection = (CellScanDirection)reader.ReadInt32();

            RowsPerGroup = reader.ReadInt32();
            ColumnsPerGroup = reader.ReadInt32();
            GroupRowGap = reader.ReadSingle();
            GroupColumnGap = reader.ReadSingle();

            // RowCount both sets the property and controls how many TrayRow records follow.
            RowCount = reader.ReadInt32();

            RowData = new Collection<TrayRow>();

            for (int i = 0; i < RowCount; i++)
            {
                TrayRow row = new TrayRow();
                row.Deserialize(reader);
                RowData.Add(row);
            }

            ColumnCount = reader.ReadInt32();

            ColumnData = new Collection<TrayColumn>();

            for (int i = 0; i < ColumnCount; i++)
            {
                TrayColumn column = new TrayColumn();
                column.Deserialize(reader);
                ColumnData.Add(column);
            }

            // Location is replaced by a new point before reading, so the previous instance is left
            // untouched.
            Location = new IxtadorPoint();
            Location.Deserialize(reader);

            MarkingCellType = (CellType)reader.ReadInt32();
            int count = reader.ReadInt32();

            CellList = new Collection<CellBase>();

            for (int i = 0; i < count; i++)
            {
                // Each cell is created empty from MarkingCellType before it reads itself;
                // CreateCell gives null for an unlisted type.
                CellBase cell = CellBase.CreateCell(MarkingCellType);
                cell.Deserialize(reader, serializeVersion);
                CellList.Add(cell);
            }
        }
    }
}
