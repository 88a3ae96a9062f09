/*
 * Variable kinds numbered 0 to 4: serial number, laser, and three dynamic kinds.
 */
using Ixtador.Framework;

namespace ScanMaster.Data.SerialNumber
{
    public enum VariableType
    {
        SerialNumber = 0,
        Laser = 1,
        DynamicBarcode = 2,
        DynamicText = 3,
        DynamicPathText=4
    }
}
