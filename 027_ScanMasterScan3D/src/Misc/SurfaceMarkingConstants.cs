/*
 * Keeps one string in a public static field that is not readonly.
 */
namespace ScanMaster.Scan3D.Misc
{
    public static class SurfaceMarkingConstants
    {
        public static string shapeDeleteActionName = "DeleteSMShape";
    }
}
