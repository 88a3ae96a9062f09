/*
 * Holds the permission tree as eight static top-level feature objects, built once in the static
 * constructor and readable through properties whose setters are private. ConfigureRule walks any
 * feature by reflection and writes one upper-cased key per leaf into a dictionary the caller owns.
 * SetAllRules, the Add methods and RuleEntry's group handlers all use it to turn one allow flag
 * into entries for a whole subtree. The class keeps no state besides the tree. GetRuleName is a
 * separate lookup from one exact type name to one rule name.
 */
using System;
using System.Collections.Generic;
using A;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Repersents Applicaiton rule object.
    /// </summary>
    public static class RuleMatrix
    {
        #region Constants

        /// <summary>
        /// The rule matrix RootNamespace
        /// </summary>
        public const string RootNamespace = "scanmaster";

        /// <summary>
        /// The rule matrix with children RootNamespaceWithChildren.
        /// </summary>
        public const string RootNamespaceWithChildren = "scanmaster.*";
        #endregion

        #region Fields

        /// <summary>
        /// Backing fields for the eight top-level trees; they are assigned only by the static
        /// constructor through the private setters, and nothing in this class reassigns them
        /// afterwards.
        /// </summary>
        private static ApplicationRule _applicationRule;

        private static ProjectManagementRule _projectManagementRule;

        private static DeviceManagementRule _deviceManagementRule;

        private static MarkingProcessRule _markingProcessRule;

        private static DesignCanvasRule _designCanvasRule;

        private static ProjectContentRule _projectContentRule;

        private static ProfileRule _profileRule;

        private static AdminPrivilegesRule _adminPrivilegesRule;
        #endregion

        #region Static

        /// <summary>
        /// static initilization.
        /// </summary>
        static RuleMatrix()
        {
            // The static constructor runs before the first use of any member, so all eight
            // properties are set by then; if one constructor throws, later use of the type throws
            // TypeInitializationException. Each tree gets a text from UsersAndGroupsTexts, its own
            // string and the shared string that ApplyRule matches to set all rules.
            ApplicationRule = new ApplicationRule(UsersAndGroupsTexts.DynamicUiData_RuleMatrix_Application, HDL.A(44667), HDL.A(42207));
            ProjectManagementRule = new ProjectManagementRule(UsersAndGroupsTexts.DynamicUiData_RuleMatrix_ProjectManagement, HDL.A(44690), HDL.A(42207));
            MarkingProcessRule = new MarkingProcessRule(UsersAndGroupsTexts.DynamicUiData_RuleMatrix_MarkingProcess, HDL.A(44725), HDL.A(42207));
            DesignCanvasRule = new DesignCanvasRule(UsersAndGroupsTexts.DynamicUiData_RuleMatrix_DesignCanvas, HDL.A(44754), HDL.A(42207));
            ProjectContentRule = new ProjectContentRule(UsersAndGroupsTexts.DynamicUiData_RuleMatrix_ProjectContent, HDL.A(44779), HDL.A(42207));
            AdminPrivilegesRule = new AdminPrivilegesRule(UsersAndGroupsTexts.DynamicUiData_RuleMatrix_AdministrativePrivilages, HDL.A(44808), HDL.A(42207));
            DeviceManageRule = new DeviceManagementRule(UsersAndGroupsTexts.DynamicUiData_RuleMatrix_DeviceManagement, HDL.A(44857), HDL.A(42207));
            ProfileRule = new ProfileRule(UsersAndGroupsTexts.DynamicUiData_RuleMatrix_Profile, HDL.A(44890), HDL.A(42207));
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the Applicaiton rule
        /// </summary>
        /// <value>The application rule.</value>
        public static ApplicationRule ApplicationRule
        {
            // Returns the shared instance rather than a copy, because these features are reference
            // types; any change made to a child feature is seen by every later ConfigureRule walk.
            get
            {
                try
                {
                    return _applicationRule;
                }
                catch (Exception ex)
                {
                    HEL.C(ex);
                    throw;
                }
            }

            // Private, so only the static constructor can replace the tree; outside code can read
            // each top-level rule but not swap it.
            private set
            {
                try
                {
                    _applicationRule = value;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the project management rule.
        /// </summary>
        /// <value>The prject management rule.</value>
        public static ProjectManagementRule ProjectManagementRule
        {
            get
            {
                try
                {
                    return _projectManagementRule;
                }
                catch (Exception ex)
                {
                    HEL.C(ex);
                    throw;
                }
            }

            private set
            {
                try
                {
                    _projectManagementRule = value;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the device management rule.
        /// </summary>
        /// <value>The device management rule.</value>
        public static DeviceManagementRule DeviceManageRule
        {
            // Exposed as DeviceManageRule although its field and type use the longer name;
            // RuleEntry reaches the device tree through this property.
            get
            {
                try
                {
                    return _deviceManagementRule;
                }
                catch (Exception ex)
                {
                    HEL.C(ex);
                    throw;
                }
            }

            private set
            {
                try
                {
                    _deviceManagementRule = value;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the marking process rule.
        /// </summary>
        /// <value>The marking process rule.</value>
        public static MarkingProcessRule MarkingProcessRule
        {
            get
            {
                try
                {
                    return _markingProcessRule;
                }
                catch (Exception ex)
                {
                    HEL.C(ex);
                    throw;
                }
            }

            private set
            {
                try
                {
                    _markingProcessRule = value;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the design canvas rule.
        /// </summary>
        /// <value>The design canvas rule.</value>
        public static DesignCanvasRule DesignCanvasRule
        {
            get
            {
                try
                {
                    return _designCanvasRule;
                }
                catch (Exception ex)
                {
                    HEL.C(ex);
                    throw;
                }
            }

            private set
            {
                try
                {
                    _designCanvasRule = value;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the project content rule.
        /// </summary>
        /// <value>The project content rule.</value>
        public static ProjectContentRule ProjectContentRule
        {
            get
            {
                try
                {
                    return _projectContentRule;
                }
                catch (Exception ex)
                {
                    HEL.C(ex);
                    throw;
                }
            }

            private set
            {
                try
                {
                    _projectContentRule = value;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the profile rule.
        /// </summary>
        /// <value>The profile rule.</value>
        public static ProfileRule ProfileRule
        {
            get
            {
                try
                {
                    return _profileRule;
                }
                catch (Exception ex)
                {
                    HEL.C(ex);
                    throw;
                }
            }

            private set
            {
                try
                {
                    _profileRule = value;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, value);
                    throw;
                }
            }
        }

        /// <summary>
        /// Gets or sets the admin privileges rule.
        /// </summary>
        public static AdminPrivilegesRule AdminPrivilegesRule
        {
            get
            {
                try
                {
                    return _adminPrivilegesRule;
                }
                catch (Exception ex)
                {
                    HEL.C(ex);
                    throw;
                }
            }

            private set
            {
                try
                {
                    _adminPrivilegesRule = value;
                }
                catch (Exception ex)
                {
                    HEL.A(ex, value);
                    throw;
                }
            }
        }
        #endregion

        #region Methods

        /// <summary>
        /// Sets all rules.
        /// </summary>
        /// <param name="rules">The rules.</param>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        internal static void SetAllRules(Dictionary<string, bool> rules, bool allow)
        {
            try
            {
                // Every tree is expanded with the same flag, so the final values do not depend on
                // this order; if one call throws, the trees before it have already been written
                // into the caller's dictionary.
                RuleMatrix.ConfigureRule(ApplicationRule, allow, rules);
                RuleMatrix.ConfigureRule(ProjectManagementRule, allow, rules);
                RuleMatrix.ConfigureRule(DeviceManageRule, allow, rules);
                RuleMatrix.ConfigureRule(MarkingProcessRule, allow, rules);
                RuleMatrix.ConfigureRule(DesignCanvasRule, allow, rules);
                RuleMatrix.ConfigureRule(ProjectContentRule, allow, rules);
                RuleMatrix.ConfigureRule(ProfileRule, allow, rules);
                RuleMatrix.ConfigureRule(AdminPrivilegesRule, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, rules, allow);
                throw;
            }
        }

        /// <summary>
        /// Adds the administrative privileges rule.
        /// </summary>
        /// <param name="rules">The rules.</param>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        internal static void AddAdminPrivilegesRule(Dictionary<string, bool> rules, bool allow)
        {
            try
            {
                // Expands the whole admin privileges tree, while RuleEntry's single-name path
                // writes only that feature's own RuleKey.
                RuleMatrix.ConfigureRule(RuleMatrix.AdminPrivilegesRule, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, rules, allow);
                throw;
            }
        }

        /// <summary>
        /// Adds the marking process rule.
        /// </summary>
        /// <param name="rules">The rules.</param>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        internal static void AddMarkingProcessRule(Dictionary<string, bool> rules, bool allow)
        {
            try
            {
                // Adds or updates every marking process leaf key, using the same upsert as all
                // other paths.
                RuleMatrix.ConfigureRule(RuleMatrix.MarkingProcessRule, allow, rules);
            }
            catch (Exception ex)
            {
                HEL.D(ex, rules, allow);
                throw;
            }
        }

        /// <summary>
        /// Configures the rule of a feature and its sub features.
        /// </summary>
        /// <param name="feature">The feature.</param>
        /// <param name="allow">if set to <c>true</c> [allow].</param>
        /// <param name="rules">The rules.</param>
        internal static void ConfigureRule(Feature feature, bool allow, Dictionary<string, bool> rules)
        {
            System.Reflection.PropertyInfo[] properties = default;
            System.Reflection.PropertyInfo[] array = default;
            int i = default;
            Feature subFeature = default;
            try
            {
                // A feature with public Feature properties is a branch and one without is a leaf.
                // Only leaves get dictionary entries, each keyed by its RuleKey value in upper case.
                properties = Array.FindAll(feature.GetType().GetProperties(), p => typeof(Feature).IsAssignableFrom(p.PropertyType));

                // For example, a branch with two leaf properties keyed "a.x" and "a.y" leaves
                // "A.X" and "A.Y" in the dictionary; the branch's own RuleKey is never stored.
                if (properties.Length > 0)
                {
                    #region Property exist in the class
                    array = properties;
                    for (i = 0; i < array.Length; i++)
                    {
                        // Null values and values that are not features are skipped, so a branch
                        // with no set children contributes nothing.
                        subFeature = array[i].GetValue(feature, null) as Feature;
                        if (subFeature != null)
                        {
                            string fullName = subFeature.RuleKey;

                            // The walk is depth-first, with each child subtree fully written
                            // before the next property is read.
                            RuleMatrix.ConfigureRule(subFeature, allow, rules);
                        }
                    }
                    #endregion
                }
                else
                {
                    #region No Child Property exist in the class
                    // Upsert with the invariant upper-case key; the same key reached twice in one
                    // walk simply keeps the flag, because every write in a call uses the same
                    // value.
                    if (!rules.ContainsKey(feature.RuleKey.ToUpperInvariant()))
                    {
                        rules.Add(feature.RuleKey.ToUpperInvariant(), allow);
                    }
                    else
                    {
                        rules[feature.RuleKey.ToUpperInvariant()] = allow;
                    }
                    #endregion
                }
            }
            catch (Exception ex)
            {
                // The partial walk state goes to HEL.D for reporting, and entries written before
                // the failure remain in the dictionary.
                HEL.D(ex, feature, allow, rules, properties, array, i, subFeature);
                throw;
            }
        }
        #endregion

        #region Others

        /// <summary>
        /// Gets the name of the rule.
        /// </summary>
        /// <param name="typeName">Name of the type.</param>
        /// <returns>return type string</returns>
        public static string GetRuleName(string typeName)
        {
            string name = default;
            try
            {
                // Any type name other than the one matched below returns this empty string.
                name = string.Empty;

                // string.Equals(string) compares ordinally and with case, unlike the
                // case-insensitive matches in RuleEntry, so a difference in case returns empty; a
                // null typeName throws here and is passed to HEL.D.
                if (typeName.Equals(HDL.A(44601)))
                {
                    name = HDL.A(44634);
                }

                return name;
            }
            catch (Exception ex)
            {
                HEL.D(ex, typeName, name);
                throw;
            }
        }
        #endregion
    }
}
