using System;
using System.Collections.Generic;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Questions and changes on user and role data: password hashes, names, group membership and
    /// the permissions a user has through its roles.
    /// </summary>
    public static class UserManagerHelper
    {
        /// <summary>
        /// The MD5 hash of the UTF-8 text, as lower-case hex. It throws where the system allows only
        /// FIPS-validated algorithms, which the designer checks at start-up.
        /// </summary>
        public static string CreateMD5Hash(string text)
        {
            using (MD5 md5 = new MD5CryptoServiceProvider())
            {
                StringBuilder hash = new StringBuilder();
                foreach (byte b in md5.ComputeHash(Encoding.UTF8.GetBytes(text)))
                {
                    hash.Append(b.ToString("x2", CultureInfo.InvariantCulture));
                }
                return hash.ToString();
            }
        }

        public static bool UserNameIsExisting(UserAndRoleData data, string userName)
        {
            foreach (User user in data.AllUsers)
            {
                if (string.Equals(user.UserName, userName, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        public static bool RoleNameIsExisting(UserAndRoleData data, string roleName)
        {
            foreach (Role role in data.AllRoles.Values)
            {
                if (string.Equals(role.RoleName, roleName, StringComparison.Ordinal))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The first of "User1", "User2"... (in the display language) that no user has.
        /// </summary>
        public static string GetNextDefaultUserName(UserAndRoleData data)
        {
            string name;
            for (int number = 1; UserNameIsExisting(data, name = GetUserOrRoleText(UserRoleEditType.User) + number); number++)
            {
            }
            return name;
        }

        /// <summary>
        /// The first of "Role1", "Role2"... (in the display language) that no role has.
        /// </summary>
        public static string GetNextDefaultRoleName(UserAndRoleData data)
        {
            string name;
            for (int number = 1; RoleNameIsExisting(data, name = GetUserOrRoleText(UserRoleEditType.Role) + number); number++)
            {
            }
            return name;
        }

        public static string GetUserOrRoleText(UserRoleEditType editType)
        {
            return editType == UserRoleEditType.User ? Properties.Resources.DynamicUiData_UserManagerHelper_User : Properties.Resources.DynamicUiData_UserManagerHelper_Role;
        }

        /// <summary>
        /// GetUserOrRoleText with its first letter in upper case, to begin a message.
        /// </summary>
        public static string pGetCapitalizeTxt(UserRoleEditType editType)
        {
            string text = GetUserOrRoleText(editType);
            return text.Length == 0 ? text : char.ToUpper(text[0], CultureInfo.CurrentCulture) + text.Substring(1);
        }

        public static bool IsUserInGroup(User user, string roleId)
        {
            return user.AssignedRoles.Contains(roleId);
        }

        internal static bool IsUserInRole(Role role, User user)
        {
            return IsUserInGroup(user, role.RoleId);
        }

        /// <summary>
        /// The roles the user belongs to.
        /// </summary>
        public static List<Role> GetRoleSet(UserAndRoleData data, User user)
        {
            List<Role> roles = new List<Role>();
            foreach (string roleId in user.AssignedRoles)
            {
                if (data.AllRoles.TryGetValue(roleId, out Role role))
                {
                    roles.Add(role);
                }
            }
            return roles;
        }

        /// <summary>
        /// Whether one of the user's roles allows the feature with the given key (Feature.RuleKey).
        /// </summary>
        public static bool IsFeatureAllowed(UserAndRoleData data, User user, string featureKey)
        {
            return IsAllowedWithoutRole(data, user, featureKey, null);
        }

        /// <summary>
        /// Whether one of the user's roles other than the given one allows the feature, that is
        /// whether the user keeps the feature when it leaves that role.
        /// </summary>
        public static bool IsAllowedWithoutRole(UserAndRoleData data, User user, string featureKey, string roleId)
        {
            string key = featureKey.ToUpperInvariant();
            foreach (Role role in GetRoleSet(data, user))
            {
                if (role.RoleId != roleId && role.Rules.TryGetValue(key, out bool allowed) && allowed)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The users that may open the files of their job list but may not browse for projects.
        /// </summary>
        public static IList<User> GetUsersWithOnlyJobFileList(UserAndRoleData data)
        {
            List<User> users = new List<User>();
            foreach (User user in data.AllUsers)
            {
                if (!IsFeatureAllowed(data, user, RuleMatrix.ProjectManagementRule.OpenProjectbyBrowsing.RuleKey)
                    && IsFeatureAllowed(data, user, RuleMatrix.ProjectManagementRule.OpenJobListFilesOnly.RuleKey))
                {
                    users.Add(user);
                }
            }
            return users;
        }

        /// <summary>
        /// Adds the imported roles and users whose names the data does not have yet; users and
        /// roles of the same name, the logged-on user among them, are kept as they are.
        /// </summary>
        public static void MergeUserAndRoleData(UserAndRoleData data, UserAndRoleData imported, User currentUser)
        {
            Dictionary<string, string> roleIds = new Dictionary<string, string>();
            foreach (Role role in imported.AllRoles.Values)
            {
                Role existing = null;
                foreach (Role candidate in data.AllRoles.Values)
                {
                    if (string.Equals(candidate.RoleName, role.RoleName, StringComparison.Ordinal))
                    {
                        existing = candidate;
                    }
                }
                if (existing == null)
                {
                    data.AllRoles.Add(role.RoleId, role);
                    existing = role;
                }
                roleIds[role.RoleId] = existing.RoleId;
            }
            foreach (User user in imported.AllUsers)
            {
                if (!user.Equals(currentUser) && !UserNameIsExisting(data, user.UserName))
                {
                    List<string> assigned = new List<string>(user.AssignedRoles);
                    user.AssignedRoles.Clear();
                    foreach (string roleId in assigned)
                    {
                        if (roleIds.TryGetValue(roleId, out string id))
                        {
                            user.AssignedRoles.Add(id);
                        }
                    }
                    data.AllUsers.Add(user);
                }
            }
        }

        /// <summary>
        /// Gives every role a new id and points the users' role lists at the new ids, so imported
        /// roles never share an id with roles already on this computer.
        /// </summary>
        public static void RegenerateKeys(UserAndRoleData data)
        {
            Dictionary<string, string> roleIds = new Dictionary<string, string>();
            Dictionary<string, Role> roles = new Dictionary<string, Role>();
            foreach (Role role in data.AllRoles.Values)
            {
                string id = Guid.NewGuid().ToString();
                roleIds[role.RoleId] = id;
                role.RoleId = id;
                roles.Add(id, role);
            }
            data.AllRoles = roles;
            foreach (User user in data.AllUsers)
            {
                for (int index = 0; index < user.AssignedRoles.Count; index++)
                {
                    if (roleIds.TryGetValue(user.AssignedRoles[index], out string id))
                    {
                        user.AssignedRoles[index] = id;
                    }
                }
            }
        }
    }
}
