using System.Collections.ObjectModel;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMasterDesigner.Framework.UsersAndGroups
{
    /// <summary>
    /// A node of the permission tree: a rule (or the root, with none), its check state and its
    /// child nodes. Checking a node checks or clears everything under it; a node's change makes
    /// its parent checked, cleared or mixed (null) from its children.
    /// </summary>
    public class FeatureItem : PropertyStoreViewModelBase, IFeatureItem
    {
        public FeatureItem(Feature feature, FeatureItem parentItem, bool isModifyModeDisable)
        {
            this.RuleFeature = feature;
            this.ParentItem = parentItem;
            this.IsModifyModeDisable = isModifyModeDisable;
            this.FeatureItems = new ObservableCollection<IFeatureItem>();
        }

        public ObservableCollection<IFeatureItem> FeatureItems { get; private set; }

        /// <summary>
        /// True where the tree is shown for viewing only.
        /// </summary>
        public bool IsModifyModeDisable { get; private set; }

        public bool? IsSelected
        {
            get
            {
                return this.GetFromStore<bool?>(() => this.IsSelected);
            }
            set
            {
                this.SetToStore<bool?>(() => this.IsSelected, value);
                if (!this.ChildItemChanging && value.HasValue)
                {
                    this.UpdateChildNodes(value.Value);
                }
                if (!this.ParentItemChanging)
                {
                    this.UpdateParentNode();
                }
            }
        }

        public bool IsExpanded
        {
            get
            {
                return this.GetFromStore<bool>(() => this.IsExpanded);
            }
            set
            {
                this.SetToStore<bool>(() => this.IsExpanded, value);
            }
        }

        public string Feature
        {
            get
            {
                return this.RuleFeature != null ? this.RuleFeature.Name : Properties.Resources.DynamicUiData_RuleMatrix_RootPermission;
            }
        }

        public Feature RuleFeature { get; set; }

        public bool ParentItemChanging { get; set; }

        public bool ChildItemChanging { get; set; }

        public FeatureItem ParentItem { get; set; }

        /// <summary>
        /// Sets the state shown without touching the children or the parent.
        /// </summary>
        public void SetOnlyTheFeatureSelection(bool? selected)
        {
            this.SetToStore<bool?>(() => this.IsSelected, selected);
        }

        public virtual void UpdateChildNodes(bool updatedValue)
        {
            foreach (IFeatureItem item in this.FeatureItems)
            {
                item.ParentItemChanging = true;
                item.IsSelected = updatedValue;
                item.ParentItemChanging = false;
            }
        }

        private void UpdateParentNode()
        {
            if (this.ParentItem == null)
            {
                return;
            }

            bool? state = null;
            for (int i = 0; i < this.ParentItem.FeatureItems.Count; i++)
            {
                bool? childState = this.ParentItem.FeatureItems[i].IsSelected;
                if (i > 0 && childState != state)
                {
                    state = null;
                    break;
                }
                state = childState;
            }

            this.ParentItem.ChildItemChanging = true;
            this.ParentItem.IsSelected = state;
            this.ParentItem.ChildItemChanging = false;
        }
    }
}
