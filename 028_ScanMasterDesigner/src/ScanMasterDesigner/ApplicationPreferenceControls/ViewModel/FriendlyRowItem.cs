/*
 * Defines a row view model that owns an observable collection of cells, and event arguments that
 * hand one selected cell to interested handlers.
 */
using System;
using ScanMasterDesigner.Framework.Wpf;
using System.Collections.ObjectModel;


namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
    public class FriendlyRowItem : PropertyStoreViewModelBase 
    {

        public FriendlyRowItem()
            : base() {
            // Starts each row with an empty collection so callers can add cells at once; the
            // setter can still replace it, including with null.
            CellList = new ObservableCollection<FriendlyCellItem>();
        }
        
        private ObservableCollection<FriendlyCellItem> _CellList;
       
        public ObservableCollection<FriendlyCellItem> CellList
        {
            get { return _CellList; }
            set { _CellList = value; }
        }
       

    }

    /// <summary>
    /// This provides access to the selected cell for the caller interested.
    /// </summary>
    public class CellItemSelectionArgs : EventArgs
    {
        public CellItemSelectionArgs(FriendlyCellItem selectedCell)
        {
            // The cell is stored exactly as given, so a null selection reaches handlers unchecked.
            SelectedCell = selectedCell;
        }

        private FriendlyCellItem _SelectedCell;

        public FriendlyCellItem SelectedCell
        {
            get { return _SelectedCell; }
            set { _SelectedCell = value; }
        }

    }


}
