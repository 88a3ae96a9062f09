/*
 * Internal interface for a class that can be handed a User, or a combined user and role data
 * object.
 */
using ScanMasterDesigner.Framework.UsersAndGroups;

namespace ScanMasterDesigner.Framework;

internal interface IUserDataTarget
{
	void SetUser(User user);

	void SetUserAndRoleData(UserAndRoleData userAndRoleData);
}
