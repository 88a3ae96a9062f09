using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using WelveVex.ScanDevice.Base;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// The users and roles of this computer and the user logged on: loads the log-on data,
    /// checks user names and passwords, and answers whether the logged-on user may use a feature.
    /// </summary>
    public static class UserManager
    {
        private const string LogOnDataFile = "makeloginfile.dat";

        /// <summary>
        /// The log-on data file, shared by all users of the computer.
        /// </summary>
        public static string LogOnDataFileName => Path.Combine(ApplicationFolders.AllUsersProfilePath, LogOnDataFile);

        /// <summary>
        /// The users and roles as last loaded; a user's roles and files are read when it logs on.
        /// </summary>
        public static UserAndRoleData LoadedData { get; set; }

        public static User CurrentUser { get; set; }

        public static bool UserChanged { get; set; }

        /// <summary>
        /// True before the log-on data has been created, which needs administrator rights.
        /// </summary>
        public static bool IsFirstTime()
        {
            return !File.Exists(LogOnDataFileName);
        }

        /// <summary>
        /// Creates the log-on data on the first start (an administrator, an engineer and an operator,
        /// each in a role of the same name, with log-on off) and loads the users and roles.
        /// Returns false when they cannot be loaded.
        /// </summary>
        public static bool Initialize()
        {
            if (IsFirstTime())
            {
                Directory.CreateDirectory(Path.GetDirectoryName(LogOnDataFileName));
                CreateDefaultData().Serialize();
            }
            LoadedData = UserAndRoleData.Deserialize();
            return LoadedData != null;
        }

        private static UserAndRoleData CreateDefaultData()
        {
            UserAndRoleData data = new UserAndRoleData();
            Dictionary<string, bool> rules = new Dictionary<string, bool>();
            RuleMatrix.SetAllRules(rules, true);
            AddDefaultUser(data, A.Resources.DynamicUIData_UserAndRoleData_Administrator, A.Resources.DynamicUIData_UserAndRoleData_PasswordText_Admin, A.Resources.DynamicUIData_UserAndRoleData_AdministratorRole, rules);
            rules = new Dictionary<string, bool>();
            RuleMatrix.SetAllRules(rules, true);
            RuleMatrix.AddAdminPrivilegesRule(rules, false);
            AddDefaultUser(data, A.Resources.DynamicUIData_UserAndRoleData_Engineer, A.Resources.DynamicUIData_UserAndRoleData_PasswordText_Engin, A.Resources.DynamicUIData_UserAndRoleData_EngineerRole, rules);
            rules = new Dictionary<string, bool>();
            RuleMatrix.SetAllRules(rules, false);
            RuleMatrix.AddMarkingProcessRule(rules, true);
            AddDefaultUser(data, A.Resources.DynamicUIData_UserAndRoleData_Operator, A.Resources.DynamicUIData_UserAndRoleData_PasswordText_Operator, A.Resources.DynamicUIData_UserAndRoleData_OperatorRole, rules);
            return data;
        }

        private static void AddDefaultUser(UserAndRoleData data, string userName, string password, string roleName, Dictionary<string, bool> rules)
        {
            Role role = new Role(roleName, rules);
            data.AllRoles.Add(role.RoleId, role);
            User user = new User(userName, password);
            user.AssignedRoles.Add(role.RoleId);
            data.AllUsers.Add(user);
        }

        /// <summary>
        /// Whether a loaded user has this name (exactly) and this password.
        /// </summary>
        public static bool IsValidUser(string userName, string password)
        {
            return GetValidUser(userName, password) != null;
        }

        /// <summary>
        /// The loaded user with this name and password, or null.
        /// </summary>
        public static User GetValidUser(string userName, string password)
        {
            string hash = UserManagerHelper.CreateMD5Hash(password);
            foreach (User user in LoadedData.AllUsers)
            {
                if (string.Equals(user.UserName, userName, StringComparison.Ordinal) && string.Equals(user.Password, hash, StringComparison.Ordinal))
                {
                    return user;
                }
            }
            return null;
        }

        /// <summary>
        /// Reads the user's roles and files from the log-on data, for a user that logs on.
        /// </summary>
        public static void UpdateUser(User user)
        {
            UserAndRoleData data = UserAndRoleData.DeserializeUser(user);
            if (data != null)
            {
                LoadedData = data;
            }
        }

        /// <summary>
        /// Everything is allowed while log-on is off; otherwise the logged-on user must have a role
        /// that allows the feature or, for a group of features, one of them.
        /// </summary>
        public static bool IsFeatureAllowed(Feature feature)
        {
            if (LoadedData == null || !LoadedData.LogOnEnabled)
            {
                return true;
            }
            if (CurrentUser == null)
            {
                return false;
            }
            Dictionary<string, bool> keys = new Dictionary<string, bool>();
            A.RuleEntry.ConfigureFeatureRule(feature, true, keys);
            foreach (string key in keys.Keys)
            {
                if (UserManagerHelper.IsFeatureAllowed(LoadedData, CurrentUser, key))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Whether the file is in the job list of the logged-on user.
        /// </summary>
        public static bool IsAllowedFile(string fileName)
        {
            if (CurrentUser == null)
            {
                return false;
            }
            foreach (string file in CurrentUser.FileSet)
            {
                if (string.Equals(file, fileName, StringComparison.OrdinalIgnoreCase))
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Asks the logged-on user for its password and a new one, and stores the new one.
        /// </summary>
        public static void TryToChangePassword()
        {
            if (CurrentUser == null)
            {
                return;
            }
            using (ChangePasswordDialog dialog = new ChangePasswordDialog(CurrentUser))
            {
                if (dialog.ShowDialog() != DialogResult.OK)
                {
                    return;
                }
                UserAndRoleData data = UserAndRoleData.DeserializeFully();
                if (data == null)
                {
                    return;
                }
                foreach (User user in data.AllUsers)
                {
                    if (user.Equals(CurrentUser))
                    {
                        user.Password = dialog.NewPasswordHash;
                    }
                }
                data.Serialize();
                CurrentUser.Password = dialog.NewPasswordHash;
            }
        }
    }
}
