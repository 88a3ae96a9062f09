/*
 * Holds the sizing of a tiling grid (row and column counts, cell size as values and as
 * percentages, arrangement mode and gap) and copies and stores it in a fixed binary order. Clone
 * builds an independent copy field by field. Serialize and Deserialize must keep the same field
 * sequence, because the reader relies on position alone.
 */
using Ixtador.Framework.DataStructures;
using System.IO;

namespace ScanMaster.Data.Automation.Tiling
{
    #region CellGridInfo
    public class CellGridInfo
    {
        public TilingMode Mode { get; set; }
        public float CellWidthValue { get; set; }
        public float CellHeightValue { get; set; }
        public float CellWidthPercentage { get; set; }
        public float CellHeightPercentage { get; set; }
        public int Rows { get; set; }
        public int Columns { get; set; }
        public CellArrangeMode CellArrangeMode { get; set; }
        public float GridGap { get; set; } //the gap between two adjacent rows + the gap between two adjacent columns

        public CellGridInfo()
        {
            // The defaults describe a single 100 by 100 cell with full percentages and no gap,
            // while Mode and CellArrangeMode stay at their enum defaults.
            Rows = 1;
            Columns = 1;
            CellWidthValue = 100;
            CellHeightValue = 100;
            CellWidthPercentage = 100;
            CellHeightPercentage = 100;
            GridGap = 0;
        }

        public CellGridInfo Clone()
        {
            return new CellGridInfo { Mode = Mode, Rows = Rows, Columns = Columns, CellWidthValue = CellWidthValue, CellHeightValue = CellHeightValue, CellWidthPercentage = CellWidthPercentage, CellHeightPercentage = CellHeightPercentage, CellArrangeMode = CellArrangeMode, GridGap = GridGap };
        }

        public void Serialize(BinaryWriter writer, float serializeVersion)
        {
            writer.Write((int)Mode);
            writer.Write(Rows);
            writer.Write(Columns);
            writer.Write(CellWidthValue);
            writer.Write(CellHeightValue);
            writer.Write(CellWidthPercentage);
            writer.Write(CellHeightPercentage);
            writer.Write((int)CellArrangeMode);
            writer.Write(GridGap);
        }

        public void Deserialize(BinaryReader reader, float deserializeVersion)
        {
            Mode = (TilingMode)reader.ReadInt32();
            Rows = reader.ReadInt32();
            Columns = reader.ReadInt32();
            CellWidthValue = reader.ReadSingle();
            CellHeightValue = reader.ReadSingle();
            CellWidthPercentage = reader.ReadSingle();
            CellHeightPercentage = reader.ReadSingle();
            CellArrangeMode = (CellArrangeMode)reader.ReadInt32();
            // GridGap is read only for data at version 20.18 or later; older data leaves it at
            // whatever the object held, which is 0 for a freshly constructed one.
            if (deserializeVersion >= 20.18f)
            {
                GridGap = reader.ReadSingle();
            }
        }
    }
    #endregion
}
