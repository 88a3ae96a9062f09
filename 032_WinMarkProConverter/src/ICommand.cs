/*
 * Contract for a command read from an archive. It exposes array-replication settings (rows,
 * columns, spacing, angle, mark/show flags) and a MagicNumber that identifies the command kind.
 * ReadEntity receives a shared GlobalLaserProperties by ref, so implementations can update it.
 */
using WinMarkProConverter.Variables;

namespace WinMarkProConverter
{
    public interface ICommand
    {
        #region Archive IO
        int ArrayRows { get; set; }
        int ArrayColumns { get; set; }
        float ColumnSpacing { get; set; }
        float RowSpacing { get; set; }
        float ArrayAngle { get; set; }
        bool MarkArray { get; set; }
        bool ShowArray { get; set; }
        #endregion

        MagicNumber CommandType { get; }
        void SaveProperties(string Prop, string strValue);
        void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp);
    }
}
