/*
 * Kinds of DLL; Error is the first member, so default(DLLCategory) is Error.
 */
namespace DLLReader
{
    public enum DLLCategory
    {
        Error,
        Com,
        DotNet,
        Activex,
        Regular,
    }
}
