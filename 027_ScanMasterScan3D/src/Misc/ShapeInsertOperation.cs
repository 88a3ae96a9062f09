/*
 * Declares an internal enum of four values, numbered 0 to 3 in order.
 */
namespace ScanMaster.Scan3D.Misc
{
    enum ShapeInsertOperation
    {
        Box3D,
        Cylinder,
        Pyramid,
        Donut
    }
}
