namespace ScanMaster.NewStructure
{
    /// <summary>
    /// The steps by which surface marking moves and rotates a projected or wrapped 2D image, among
    /// the 2D project type's preferences (written from the 3D project's caller, which hands them to
    /// each new surface marking model as its position and angle steps).
    /// </summary>
    public class SurfaceMarkingPreferences
    {
        public double SurfaceMarkingMoveStep { get; set; }

        public double SurfaceMarkingRotationStep { get; set; }
    }
}
