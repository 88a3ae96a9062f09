/*
 * Declares a public enum of four values, numbered 0 to 3 in order.
 */
namespace ScanMaster.Scan3D.Misc
{
    public enum Primitive3DShape
    {
        Box,
        Cylinder,
        Cone,
        Sphere
    }
}
