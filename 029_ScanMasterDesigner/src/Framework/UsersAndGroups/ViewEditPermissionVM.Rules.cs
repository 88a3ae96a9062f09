using System.Collections.Generic;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    public partial class ViewEditPermissionVM
    {
        /// <summary>
        /// The rules outside the area groups: the administrative privileges, last in the tree.
        /// </summary>
        private void AddRemainingRules(FeatureItem first)
        {
            first.FeatureItems.Add(new FeatureItem(RuleMatrix.AdminPrivilegesRule, first, _isModifyModeDisable));
        }

        /// <summary>
        /// Writes the tree's states under the keys getMergedSelectedFlagRecursively reads them
        /// from: a rule leaf under its rule, a content row under its rule plus "_ADDREMOVE",
        /// "_EXPORT", "_MODIFY" and "_VIEW".
        /// </summary>
        private void UpdateRuleMatrixValueRecursively(IFeatureItem feature, Dictionary<string, bool> ruleset)
        {
            FeatureItem item = feature as FeatureItem;
            if (item == null)
            {
                return;
            }

            if (item is ChildFeatureItem)
            {
                foreach (RowItem row in ((ChildFeatureItem)item).RowItems)
                {
                    string rule = row.RuleFeature.ParentRule.ToUpperInvariant();
                    ruleset[rule + "_ADDREMOVE"] = row.AddRemoveIsSelected;
                    ruleset[rule + "_EXPORT"] = row.ExportIsSelected;
                    ruleset[rule + "_MODIFY"] = row.ModifyIsSelected;
                    ruleset[rule + "_VIEW"] = row.ViewIsSelected;
                }
            }
            else if (item.FeatureItems.Count > 0)
            {
                foreach (IFeatureItem child in item.FeatureItems)
                {
                    UpdateRuleMatrixValueRecursively(child, ruleset);
                }
            }
            else if (item.RuleFeature != null)
            {
                ruleset[item.RuleFeature.ParentRule.ToUpperInvariant()] = item.IsSelected == true;
            }
        }
    }
}
