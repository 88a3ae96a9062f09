/*
 * Holds one undo/redo history entry for data binding, with a display name and a selection flag.
 * Only a change to Selected is announced through the base view model's notification; setting Name
 * raises none.
 */
using System.Runtime.CompilerServices;
using System.Linq.Expressions;


namespace ScanMasterDesigner.Framework.Wpf.Controls.Ribbon
{
    public class UndoRedoHistoryData : ViewModelBase
    {
        #region Private members

        private bool selected;

        private string name;

        #endregion
        public UndoRedoHistoryData()
        {

        }

        public string Name
        {
            get
            {
                return name;
            }
            set
            {
                name = value;
            }
        }

        public bool Selected
        {
            get
            {
                return this.selected;
            }
            set
            {
                this.selected = value;
                // The lambda names the property for the notification, so bound views refresh when
                // an entry's selection changes.
                this.RaisePropertyChanged<bool>(() => Selected);
            }
        }
    }
}
