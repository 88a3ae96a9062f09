/*
 * Models one column of cells with its index, its row cells and a selection flag; the index and
 * cells are plain fields, while the selection flag lives in the inherited property store.
 */
using ScanMasterDesigner.Framework.Wpf;
using System.Collections.ObjectModel;

namespace ScanMaster.Automation.Tiling
{
    public class ColumnCellData : PropertyStoreViewModelBase
    {
        public ColumnCellData()
        {
            // Starts empty so cells can be added right after construction without a null check.
            RowCellData = new ObservableCollection<CellData>();
        }

        private ObservableCollection<CellData> _rowCellData;

        public ObservableCollection<CellData> RowCellData
        {
            get => _rowCellData;
            // A plain assignment, so replacing the whole collection raises no change notification
            // from this setter.
            set => _rowCellData = value;
        }

        private int _columnIndex;

        public int ColumnIndex
        {
            get => _columnIndex;
            set => _columnIndex = value;
        }

        public bool IsSelected
        {
            get => GetFromStore(() => IsSelected);
            set => SetToStore(() => IsSelected, value);
        }

        /// <summary>
        /// Constant, so every column reports that it can take focus.
        /// </summary>
        public bool CanFocus => true;
    }
}
