/*
 * Supplies a marking process break length and the application's default unit.
 */
using Ixtador.Framework;

namespace ScanMaster.Data.Project
{
    public interface IDefaultProperty
    {
        float MarkingProcessBreakLength { get; }
        Unit ApplicationDefaultUnit { get; }
    }
}
