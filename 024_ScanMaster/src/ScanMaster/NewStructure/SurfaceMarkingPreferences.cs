namespace ScanMaster.NewStructure
{
    /// <summary>
    /// The surface marking steps, kept with the 2D project type preference (its members are those
    /// the surface marking editor reads; none is read by what builds yet).
    /// </summary>
    public class SurfaceMarkingPreferences
    {
    }
}
