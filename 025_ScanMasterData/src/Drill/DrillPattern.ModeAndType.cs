using Newtonsoft.Json;

namespace ScanMaster.Data.Drill
{
    /// <summary>
    /// Explicit values fix what gets stored, so keep them unchanged.
    /// </summary>
    public enum DrillPatternExecuteMode
    {
        WholeShape = 0,
        PointByPoint = 1
    }

    /// <summary>
    /// No explicit values, so reordering members changes their numbers.
    /// </summary>
    public enum DrillPatternType
    {
        JumpAndDrill,
        PointAndShoot,
        Circle,
        Spiral,
        // The drill page's starting value for a pattern type it has not read yet.
        None
    }
}
