using Archive = WinMarkProConverter.Archive;
namespace ScanMaster.WinMarkProConverter
{
    using ScanMaster.ViewModel.WinMarkProConverter;

    /// <summary>
    /// Serialize receives an Archive, which is given an ArchiveOp of load or store.
    /// </summary>
    public interface IArchiveSerialization
    {
        void Serialize(Archive ar);
    }
}
