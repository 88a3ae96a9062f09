/*
 * Declares a public enum of five values, numbered 0 to 4 in order.
 */
namespace ScanMaster.Scan3D.Misc
{
    public enum SurfaceMarkingOperation
    {
        Insert2DImage,
        Apply,
        ThreeDImageOnly,
        ShapeAndMappedImage,
        ShapeAndBoundingBox,
    }
}
