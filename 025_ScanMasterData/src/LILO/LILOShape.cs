/*
 * LILO options: direction is Inner or Outer, and kind is Line or Arc.
 */
using Newtonsoft.Json;
using ScanMaster.Data.Shapes;


namespace ScanMaster.Data.LILO
{
    public enum LILODirectionMode
    {
        Inner,
        Outer
    }

    public enum LILOType
    {
        Line,
        Arc
    }
}
