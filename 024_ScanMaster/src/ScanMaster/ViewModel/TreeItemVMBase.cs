/*
 * Common base for project-tree nodes. Each node keeps the owning project editor view model and
 * stores IsSelected in the property store. TreeItemVM is a self-reference; raising a change
 * notification for it makes bindings on it read the node again.
 */
using A;
using ScanMasterDesigner.Framework.Wpf;

namespace ScanMaster.ViewModel
{
	abstract class TreeItemVMBase : PropertyStoreViewModelBase
	{
		public abstract string Name { get; }

		private TwoDScanProjectEditorVM scanProjectVM;

		public TreeItemVMBase(TwoDScanProjectEditorVM scanProjectVM)
		{
			this.scanProjectVM = scanProjectVM;
		}

		public bool IsSelected
		{
			get => this.GetFromStore(() => this.IsSelected);
			set
			{
				this.SetToStore(() => this.IsSelected, value);
				this.RaisePropertyChanged(() => this.TreeItemVM);
			}
		}

        public TreeItemVMBase TreeItemVM
		{
            get => this;
		}

        public ProjectTreeViewModel ScanProjectTreeVM
        {
            get => this.scanProjectVM.ScanProjectTreeVM;
        }

        public void NotifyTreeItemChanged()
		{
			// Skipped while the tree view model's SuppressParentPropertyUpdate is set.
			if (!this.scanProjectVM.ScanProjectTreeVM.SuppressParentPropertyUpdate)
				this.RaisePropertyChanged(() => this.TreeItemVM);
		}
	}
}
