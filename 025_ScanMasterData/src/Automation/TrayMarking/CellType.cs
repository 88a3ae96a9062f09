/*
 * Tray marking cell shape: rectangular or circular.
 */
namespace ScanMaster.Data.Automation.TrayMarking
{
    public enum CellType
    {
        Rectangular,
        Circular
    }
}
