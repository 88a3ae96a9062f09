/*
 * Device license features carry consecutive codes 269 through 274, and None is zero.
 */
namespace ScanMaster.Data.Project
{
    public enum DeviceLicenseKey
    {
        None = 0,
        Tiling = 269,
        Tray = 270,
        DllAutomation = 271,
        Database = 272,
        SurfaceMarking = 273,
        Engraving = 274
    }
}
