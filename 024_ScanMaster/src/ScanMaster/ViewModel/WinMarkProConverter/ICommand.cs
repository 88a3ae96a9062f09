using Archive = WinMarkProConverter.Archive;
namespace ScanMaster.ViewModel.WinMarkProConverter
{
    using ScanMaster.ViewModel.WinMarkProConverter.Variables;
    /// <summary>
    /// An entity imported from the older file format; the array members describe how the entity is
    /// repeated in rows and columns.
    /// </summary>
    public interface ICommand
    {
        int ArrayRows { get; set; }
        int ArrayColumns { get; set; }
        float ColumnSpacing { get; set; }
        float RowSpacing { get; set; }
        float ArrayAngle { get; set; }
        bool MarkArray { get; set; }
        bool ShowArray { get; set; }
        /// <summary>
        /// Gives the magic number that identifies this entity's record type.
        /// </summary>
        MagicNumber CommandType { get; }
        void SaveProperties(string Prop, string strValue);
        /// <summary>
        /// Reads this entity from the archive and may update the shared laser properties passed by
        /// ref.
        /// </summary>
        void ReadEntity(Archive ar, ICommand _iCommand, ref GlobalLaserProperties commonProp);
    }
}
