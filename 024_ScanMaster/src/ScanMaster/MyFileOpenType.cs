/*
 * Kind of file being opened: vector, raster or drill.
 */
namespace ScanMaster
{
    public enum MyFileOpenType
    {
        Vector,
        Raster,
        Drill
    }
}
