/*
 * A hatch gap is set either absolutely (0) or as a percentage (1).
 */
using Newtonsoft.Json;
using System.Runtime.CompilerServices;


namespace ScanMaster.Data.Shapes
{
    public enum HatchGapMode
    {
        Absolute = 0,
        Percentage = 1,
    }
}
