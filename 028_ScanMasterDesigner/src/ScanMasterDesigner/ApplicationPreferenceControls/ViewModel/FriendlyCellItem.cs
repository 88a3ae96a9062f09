using ScanMasterDesigner.Framework.Wpf;
using System;
using System.Collections.Generic;
using ScanMaster.Extender;

namespace ScanMasterDesigner.ApplicationPreferenceControls.ViewModel
{
/// <summary>
/// A selectable cell in a grid of cells.
/// </summary>
public class FriendlyCellItem : PropertyStoreViewModelBase
{
    /// <summary>
    /// Initializes a new instance of the <see cref="FriendlyCellItem"/> class.
    /// </summary>
    /// <param name="rowIndex">Index of the row.</param>
    /// <param name="columnIndex">Index of the column.</param>
    public FriendlyCellItem(int rowIndex, int columnIndex)
    {
        this.RowIndex = rowIndex;
        this.ColumnIndex = columnIndex;
    }

    /// <summary>
    /// The cell item selection handler.
    /// </summary>
    private EventHandler<CellItemSelectionArgs> cellItemSelectionHandler;

    public event EventHandler<CellItemSelectionArgs> CellSelected
    {
        add
        {
            // Delegates are immutable, so each pass builds a new combined delegate from a snapshot
            // of the field and publishes it only if no other subscriber changed the field
            // meanwhile.
            EventHandler<CellItemSelectionArgs> handler = this.cellItemSelectionHandler;
            EventHandler<CellItemSelectionArgs> assumed;
            do
            {
                assumed = handler;
                EventHandler<CellItemSelectionArgs> newHandler = (EventHandler<CellItemSelectionArgs>)Delegate.Combine((Delegate)assumed, (Delegate)value);
                // CompareExchange stores newHandler only while the field still holds assumed;
                // otherwise it returns the current value and the loop retries, so concurrent adds
                // are never lost.
                handler = System.Threading.Interlocked.CompareExchange(ref this.cellItemSelectionHandler, newHandler, assumed);
            } while (handler != assumed);
        }
        remove
        {
            EventHandler<CellItemSelectionArgs> handler = this.cellItemSelectionHandler;
            EventHandler<CellItemSelectionArgs> assumed;
            do
            {
                assumed = handler;
                // Same retry loop as add; removing a handler that was never added leaves the list
                // unchanged.
                EventHandler<CellItemSelectionArgs> newHandler = (EventHandler<CellItemSelectionArgs>)Delegate.Remove((Delegate)assumed, (Delegate)value);
                handler = System.Threading.Interlocked.CompareExchange(ref this.cellItemSelectionHandler, newHandler, assumed);
            } while (handler != assumed);
        }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is cell selected.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is cell selected; otherwise, <c>false</c>.
    /// </value>
    public bool IsCellSelected
    {
        get
        {
            return GetFromStore(() => IsCellSelected);
        }
        set
        {
            // Listeners are notified only when SetToStore returns true.
            if (SetToStore(() => IsCellSelected, value))
            {
                if (!updatingSelection)
                {
                    // The ?. reads the field once, so with no subscribers nothing is raised.
                    cellItemSelectionHandler?.Invoke(this, new CellItemSelectionArgs(this));
                }
            }
        }
    }
    /// <summary>
    /// The updating selection
    /// </summary>
    private bool updatingSelection = false;
    /// <summary>
    /// Gets or sets the index of the row.
    /// </summary>
    /// <value>The index of the row.</value>
    public int RowIndex
    {
        get;
        set;
    }

    /// <summary>
    /// Gets or sets the index of the column.
    /// </summary>
    /// <value>The index of the column.</value>
    public int ColumnIndex
    {
        get;
        set;
    }
    /// <summary>
    /// Updates the cell selection.
    /// </summary>
        public void UpdateCellSelection(bool selected)
    {
        // The flag suppresses CellSelected for this one assignment only, so code can set the
        // selection without listeners reacting.
        updatingSelection = true;
        IsCellSelected = selected;
        updatingSelection = false;
        }
    }
}
