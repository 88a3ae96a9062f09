using System.Security.Principal;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Whether the designer runs with administrator rights, which the first start needs to create
    /// the log-on data for all users of the computer.
    /// </summary>
    public static class UacHelper
    {
        public static bool IsProcessElevated()
        {
            using (WindowsIdentity identity = WindowsIdentity.GetCurrent())
            {
                return new WindowsPrincipal(identity).IsInRole(WindowsBuiltInRole.Administrator);
            }
        }
    }
}
