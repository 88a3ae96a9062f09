namespace A;
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using ScanMasterDesigner.Framework;

/// <summary>
/// Recent Item's List
/// </summary>
internal class RecentItemList : ICollection<RecentItem>
{
    #region Private Fields

    /// <summary>
    /// Value cahnged handler
    /// </summary>
    private EventHandler CurrentValueChanged;

    /// <summary>
    /// List of recent items that needs to be operated upon
    /// </summary>
    private List<RecentItem> recentItemsList;

    /// <summary>
    /// Maxiumum size of file history
    /// </summary>
    private int maximumSize;

    #endregion Private Fields

    #region Constructors

    /// <summary>
    /// Recent item's list
    /// </summary>
    public RecentItemList()
    {
        this.recentItemsList = new List<RecentItem>();
        this.maximumSize = IDL.A(3652);
    }

    #endregion Constructors

    /// <summary>
    /// Create and maintains a list of Most Recently Used Files (FIFO)
    /// </summary>
    public event EventHandler CollectionChanged
    {
        add
        {
            // Lock-free subscribe: read the delegate, build the combined one, and publish it only
            // if no other thread swapped the field in between; otherwise retry with the newer
            // value.
            var initialEvent = this.CurrentValueChanged;
            EventHandler currentEvent;
            EventHandler desiredEvent;
            do
            {
                currentEvent = initialEvent;
                desiredEvent = (EventHandler)Delegate.Combine(currentEvent, value);
                initialEvent = System.Threading.Interlocked.CompareExchange(ref this.CurrentValueChanged, desiredEvent, currentEvent);
            }
            while (initialEvent != currentEvent);
        }
        remove
        {
            // Same compare-and-swap retry as add, so concurrent unsubscribes never lose each
            // other's removal.
            var initialEvent = this.CurrentValueChanged;
            EventHandler currentEvent;
            EventHandler desiredEvent;
            do
            {
                currentEvent = initialEvent;
                desiredEvent = (EventHandler)Delegate.Remove(currentEvent, value);
                initialEvent = System.Threading.Interlocked.CompareExchange(ref this.CurrentValueChanged, desiredEvent, currentEvent);
            }
            while (initialEvent != currentEvent);
        }
    }

    /// <summary>
    /// Gets or sets maximum size of the item's list
    /// </summary>
    public int MaximumListItems
    {
        get { return this.maximumSize; }
        set { this.maximumSize = value; }
    }

    /// <summary>
    /// Gets the number of files in MRU List
    /// </summary>
    public int Count
    {
        get { return this.recentItemsList.Count; }
    }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is read only.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is read only; otherwise, <c>false</c>.
    /// </value>
    public bool IsReadOnly
    {
        // Whatever IDL.A returns here decides the flag; no member of this class checks it before
        // changing the list.
        get { return IDL.A(3616) != 0; }
    }

    #region Methods

    /// <summary>
    /// Add a file to MRU List
    /// </summary>
    /// <param name="item"> file name</param>
    public void Add(RecentItem item)
    {
        if (!object.ReferenceEquals(item, null))
        {
            // GetFullPath resolves relative names against the current directory and throws on a
            // null or invalid name, so such an item fails here before the list is touched.
            var toBeAdded = Path.GetFullPath(item.FileName);
            var numberOfPinnedSites = maximumSize;
            var firstUnpinnedItemIndex = IDL.A(3620);
            // Walks from the end so that RemoveAt(i) never shifts entries still to be visited.
            // firstUnpinnedItemIndex ends as the lowest unpinned index.
            for (var i = this.recentItemsList.Count - IDL.A(3624); i >= IDL.A(3640); i -= IDL.A(3636))
            {
                // remove duplicate file
                if (string.Compare(Path.GetFullPath(this.recentItemsList[i].FileName), toBeAdded, StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // A re-added file keeps the pin state of its old entry, and that entry is
                    // dropped so the path appears once.
                    item.Pinned = this.recentItemsList[i].Pinned;
                    this.recentItemsList.RemoveAt(i);
                    continue;
                }

                // Pinned entries are counted after duplicates are removed, so the old copy of the
                // incoming file never counts.
                if (this.recentItemsList[i].Pinned)
                {
                    numberOfPinnedSites -= IDL.A(3632);
                }

                if (!this.recentItemsList[i].Pinned)
                {
                    firstUnpinnedItemIndex = i;
                }
            }

            // add the file in list
            if (numberOfPinnedSites > IDL.A(3644) && this.recentItemsList.Count < this.maximumSize)
            {
                // The new item always goes to the end, so the list runs from oldest to newest.
                this.recentItemsList.Add(item);
            }
            else if (numberOfPinnedSites > IDL.A(3648) && this.recentItemsList.Count >= this.maximumSize)
            {
                // delete the top unpinned element and add the latest item
                this.recentItemsList.RemoveAt(firstUnpinnedItemIndex);
                while (this.recentItemsList.Count >= this.maximumSize)
                {
                    this.recentItemsList.RemoveAt(this.recentItemsList.FindIndex(r => !r.Pinned));
                }

                // At or above capacity the oldest unpinned entries make room. When every slot is pinned,
                // neither branch runs and the item is not added.
                this.recentItemsList.Add(item);
            }

            // Raised even when the item was not added.
            this.RaiseChangedEvent();
        }
    }

    /// <summary>
    /// Clear all the elements
    /// </summary>
    public void Clear()
    {
        this.recentItemsList.Clear();
        this.RaiseChangedEvent();
    }

    /// <summary>
    /// Check if item exists
    /// </summary>
    /// <param name="item"> file name</param>
    /// <returns>true/ false for existenace</returns>
    public bool Contains(RecentItem item)
    {
        return this.recentItemsList.Contains(item);
    }

    /// <summary>
    /// Copies To Array
    /// </summary>
    /// <param name="array">Array of objects</param>
    /// <param name="arrayIndex">index of array</param>
    public void CopyTo(RecentItem[] array, int arrayIndex)
    {
        this.recentItemsList.CopyTo(array, arrayIndex);
    }

    /// <summary>
    /// remove recently used file
    /// </summary>
    /// <param name="item"> file name</param>
    /// <returns>true/ false for existenace check</returns>
    public bool Remove(RecentItem item)
    {
        // Matching uses RecentItem equality, not the file path. The event fires even when nothing
        // was removed.
        var result = this.recentItemsList.Remove(item);
        this.RaiseChangedEvent();
        return result;
    }

    /// <summary>
    /// GetEnumerator gets enumerator for list of files.
    /// </summary>
    /// <returns>Enumerator</returns>
    public IEnumerator<RecentItem> GetEnumerator()
    {
        return this.recentItemsList.GetEnumerator();
    }

    /// <summary>
    /// IEnumerator
    /// </summary>
    /// <returns>IEnumerator</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.recentItemsList.GetEnumerator();
    }

    /// <summary>
    /// Raise the event of MRU FIFO
    /// </summary>
    private void RaiseChangedEvent()
    {
        if (CurrentValueChanged is not null)
        {
            // Handlers receive null EventArgs.
            CurrentValueChanged(this, null);
        }
    }
    #endregion Methods
}
