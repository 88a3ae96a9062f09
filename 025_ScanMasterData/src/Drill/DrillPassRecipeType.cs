/*
 * Four drill pass recipe kinds numbered 0 to 3; None follows implicitly as 4.
 */
using Newtonsoft.Json;

namespace ScanMaster.Data.Drill
{
    public enum DrillPassRecipeType
    {
        JumpAndDrill = 0,
        PointAndShoot = 1,
        Circle = 2,
        Spiral = 3,
        None
    }
}
