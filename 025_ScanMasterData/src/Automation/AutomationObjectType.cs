/*
 * Identifies automation object kinds; the database and DLL objects report theirs.
 */
namespace ScanMaster.Data.Automation
{
    public enum AutomationObjectType
    {
        Tiling,
        TrayMarking,
        DatabaseConnectivity,
        DllManipulation
    }
}
