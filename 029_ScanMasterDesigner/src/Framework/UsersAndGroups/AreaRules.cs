namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// Leaf rule: Adding and removing the items of an area.
    /// </summary>
    public class AddRemoveRule : Feature
    {
        public AddRemoveRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    /// <summary>
    /// Leaf rule: Changing the items of an area.
    /// </summary>
    public class ModifyRule : Feature
    {
        public ModifyRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    /// <summary>
    /// Leaf rule: Viewing the items of an area.
    /// </summary>
    public class ViewRule : Feature
    {
        public ViewRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    /// <summary>
    /// Leaf rule: Exporting the items of an area.
    /// </summary>
    public class ExportRule : Feature
    {
        public ExportRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    /// <summary>
    /// Leaf rule: Renaming the items of an area.
    /// </summary>
    public class RenameRule : Feature
    {
        public RenameRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
        }
    }

    /// <summary>
    /// Leaf rule: The administrative privileges: editing users, roles and their permissions.
    /// </summary>
    public class AdminPrivilegesRule : Feature
    {
        public AdminPrivilegesRule(string ruleText, string ruleName, string parentNamespace)
            : base(ruleText, ruleName, parentNamespace)
        {
        }
    }
}
