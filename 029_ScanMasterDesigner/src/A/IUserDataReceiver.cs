/*
 * Defines a contract for receiving either a single user or combined user-and-role data;
 * implementers decide what to do with each call.
 */
using ScanMasterDesigner.Framework.UsersAndGroups;
#pragma warning disable 66
#pragma warning disable 169

namespace A
{
    interface IUserDataReceiver
    {
        void ReceiveUser(ScanMasterDesigner.Framework.UsersAndGroups.User user);
        void ReceiveUserAndRoleData(ScanMasterDesigner.Framework.UsersAndGroups.UserAndRoleData data);
    }
}
