/*
 * Defines archive load/store direction and a contract for archive-serialized objects.
 */
namespace WinMarkProConverter
{
    public enum ArchiveOp {
load,
store
}

public interface IArchiveSerialization
{
    void Serialize(Archive ar);
}
}
