/*
 * Hardware kinds: General is 0, and XYTable follows implicitly as 1.
 */
namespace ScanMasterDesigner.Framework.Hardware
{
    public enum HardwareType
    {
        General = 0,
        XYTable
    }
}
