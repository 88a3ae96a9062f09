/*
 * Log-on action kinds whose explicit values 0 to 2 fix each number.
 */
namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    public enum LogOnActionType
    {
        LogOn = 0,
        LogOff = 1,
        Terminate = 2
    }
}
