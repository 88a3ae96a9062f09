/*
 * Describes a tree item that carries a feature, a parent item and two flags for parent and child
 * changes.
 */
using System.Windows.Controls;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    public interface IFeatureItem
    {
        /// <summary>
        /// Nullable, so the selection can be true, false or null.
        /// </summary>
        bool? IsSelected { get; set; }
        string Feature { get; }
        Feature RuleFeature { get; set; }
        bool ParentItemChanging { get; set; }
        bool ChildItemChanging { get; set; }
        FeatureItem ParentItem { get; set; }
    }
}
