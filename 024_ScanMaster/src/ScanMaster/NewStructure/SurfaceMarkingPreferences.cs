namespace ScanMaster.NewStructure
{
    /// <summary>
    /// The surface marking steps, kept with the 2D project type preference; the surface marking
    /// editor reads them.
    /// </summary>
    public class SurfaceMarkingPreferences
    {
        /// <summary>
        /// The step a new surface marking image moves by.
        /// </summary>
        public double SurfaceMarkingMoveStep { get; set; }

        /// <summary>
        /// The step a new surface marking image turns by, in degrees.
        /// </summary>
        public double SurfaceMarkingRotationStep { get; set; }
    }
}
