/*
 * Supplies the undo/redo history entries for a ribbon item and passes clicks on an entry on to an
 * outside command. UpdateHistory replaces the whole list from an array of names, so bound views
 * see a reset and then one add per name. ClickCommandVM wraps OnUndoRedoHistoryClick, which
 * forwards the clicked index only when UndoRedoHistoryClickCommand has been assigned.
 */
using System.Collections.ObjectModel;

namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    public class UndoRedoHistoryVM : RibbonItemData
    {
        #region Private members
        /// <summary>
        /// The undo entries
        /// </summary>
        private ObservableCollection<UndoRedoHistoryData> undoEntries;

        private int lastSelectedIndex;

        private DelegateCommand<int> undoRedoHistoryClickCommand;

        #endregion

        public UndoRedoHistoryVM()
        {
            undoEntries = new ObservableCollection<UndoRedoHistoryData>();

            // -1 means no entry has been selected yet; nothing in this class changes it
            // afterwards.
            LastSelectedIndex = -1;
        }

        public int LastSelectedIndex
        {
            get
            {
                return lastSelectedIndex;
            }
            set
            {
                lastSelectedIndex = value;
            }
        }

        public DelegateCommand<int> UndoRedoHistoryClickCommand
        {
            get
            {
                return undoRedoHistoryClickCommand;
            }
            set
            {
                undoRedoHistoryClickCommand = value;
            }
        }

        public DelegateCommand<int> ClickCommandVM
        {
            get
            {
                // A new command instance is built on every read of this property.
                return new DelegateCommand<int>(OnUndoRedoHistoryClick);
            }
        }

        private void OnUndoRedoHistoryClick(int index)
        {
            if (UndoRedoHistoryClickCommand != null)
            {
                UndoRedoHistoryClickCommand.Execute(index);
            }
        }

        public ObservableCollection<UndoRedoHistoryData> UndoEntries
        {
            get
            {
                return this.undoEntries;
            }
        }

        /// <summary>
        /// Resetting all the Undo Entries Refresh it with the Latest undo Entries Updated done in screen
        /// </summary>
        public void UpdateHistory(string[] undoRedoHistory)
        {
            // Clearing first keeps the entries in step with the given array and its order; a null
            // array would throw only after the list was already emptied.
            this.undoEntries.Clear();
            //Repopulate the Undo Entries Historty 
            foreach (var undoEntry in undoRedoHistory)
            {
                UndoRedoHistoryData undoRedoHistoryData = new UndoRedoHistoryData() { Name = undoEntry };
                this.undoEntries.Add(undoRedoHistoryData);
            }
        }
    }
}
