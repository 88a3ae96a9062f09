/*
 * Extends a feature item with an observable list of permission rows. A selection change on the
 * item is forwarded to every row, which sets all four of its permission flags at once through
 * SelectAllCells.
 */
namespace ScanMasterDesigner.Framework.UsersAndGroups;

using System.Collections.ObjectModel;

public class ChildFeatureItem: FeatureItem
    {
        #region properties

        public ObservableCollection<RowItem> RowItems {
            get {
                return this.GetFromStore<ObservableCollection<RowItem>>(() => this.RowItems);
            }
            set
            {
                this.SetToStore<ObservableCollection<RowItem>>(() => this.RowItems, value);
            }
        }

        #endregion

        #region constructors/destructors

        public ChildFeatureItem(Feature feature, FeatureItem parentItem, bool enableItemEditing)
            : base(feature, parentItem, enableItemEditing)
        {
            // Starts with an empty list so UpdateChildNodes can iterate before any rows are added.
            this.RowItems = new ObservableCollection<RowItem>();
        }

        #endregion

        public override void UpdateChildNodes(bool updatedValue) {
            foreach (var rowItem in this.RowItems)
            {
                rowItem.SelectAllCells(updatedValue);
            }
        }
    }
