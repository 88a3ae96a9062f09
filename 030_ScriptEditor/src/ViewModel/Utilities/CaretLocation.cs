/*
 * Stores a caret position as a line number and a column, both kept in the base class property
 * store and read and written through expression-named accessors.
 */
using ScanMasterDesigner.Framework.Wpf;
using System.Linq.Expressions;

namespace ScriptEditor.ViewModel.Utilities
{
    public class CaretLocation: PropertyStoreViewModelBase
    {
        #region Properties

        public int LineNumber
        {
            get { return GetFromStore(() => LineNumber); }
            set { SetToStore(() => LineNumber, value); }
        }

        public int Column
        {
            get { return GetFromStore(() => Column); }
            set { SetToStore(() => Column, value); }
        }

        #endregion
    }
}
