/*
 * Stores a list of T as a sequence of fixed 1000-slot arrays, each paired with a count of how many
 * leading slots are in use, so inserts and removals shift only the items of one array instead of
 * the whole list. Position lookups walk the per-bucket counts to turn a list index into a bucket
 * and a local offset, and record that result in three cache fields that the insert, set and remove
 * paths read right after the lookup. Every mutation bumps a version counter that the lazy
 * enumerator checks before each item. Removals drop buckets that become empty, so a list with no
 * items has no buckets.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;


namespace Ixtador.Framework.Algorithms
{
    /// <summary>
    /// Generics extended list implementation, with indexer and pad index performance enhancement.
    /// </summary>
    public class PagedList<T> : IList<T>
    {
        /// <summary>
        /// Capacity of every bucket array; a bucket that reaches it is split or followed by a new
        /// bucket rather than grown.
        /// </summary>
        private const int BucketSize = 1000;

        /// <summary>
        /// Bucket arrays in list order, always the same length as bucketSizes; only the first
        /// bucketSizes[i] slots of buckets[i] hold items, and the rest hold default(T).
        /// </summary>
        private List<T[]> buckets;

        /// <summary>
        /// Used-slot count per bucket; each stored bucket has between 1 and BucketSize items, and
        /// the counts sum to itemCount.
        /// </summary>
        private List<int> bucketSizes;

        /// <summary>
        /// Index in buckets of the bucket the last lookup or search landed in; Insert, the indexer
        /// setter and _RemoveItemAt act on this position, so they must run right after the lookup
        /// that set it.
        /// </summary>
        private int cachedBucket;

        /// <summary>
        /// Offset of the found item inside cachedBucket.
        /// </summary>
        private int cachedItem;

        /// <summary>
        /// Global list index of the first item in cachedBucket, so later lookups at or past it
        /// resume the bucket walk there instead of at bucket 0.
        /// </summary>
        private int cachedBucketStart;

        private int itemCount;

        /// <summary>
        /// Bumped by every mutation, including indexer writes, so CreateEnumerable can detect
        /// changes made during enumeration.
        /// </summary>
        private int version;

        public PagedList()
        {
            buckets = new List<T[]>();
            bucketSizes = new List<int>();
            version = 0;
        }

        public PagedList(IEnumerable<T> collection)
        {
            buckets = new List<T[]>();
            bucketSizes = new List<int>();
            version = 0;

            int collectionPointer = 0;
            // Appends the items in enumeration order through Insert, starting at position 0 of the
            // empty list.
            _AddFromCollection(collectionPointer, collection);
        }

        #region IList<T> implementation

        public int Count
        {
            get { return itemCount; }
        }

        public T this[int index]
        {
            get
            {
                T item = default(T);
                if (!_TryGetItemAt(index, out item))
                {
                    // An index at or past Count finds no bucket and ends here.
                    throw new IndexOutOfRangeException();
                }

                return item;
            }
            set
            {
                if (!_SetItemAt(index, value))
                {
                    throw new IndexOutOfRangeException();
                }

                // Counts as a modification, so an open enumerator throws on its next step.
                version++;
            }
        }

        /// <summary>
        /// Puts item at local offset insertionPoint of the given bucket and shifts later items in
        /// that bucket one slot right; callers throw when it returns false.
        /// </summary>
        private bool _InsertInto(T item, int insertionPoint, int bucketNumber)
        {
            T[] currentBucket;

            int currentSize = bucketSizes[bucketNumber];

            // A full bucket cannot shift, so a new bucket is created that holds the item at slot
            // 0.
            if (currentSize == BucketSize)
            {
                currentBucket = buckets[bucketNumber];

                T[] newBucket = new T[BucketSize];

                if (bucketNumber < buckets.Count)
                {
                    newBucket[0] = item;

                    // Inserting before the first item: the new one-item bucket goes ahead of the
                    // full bucket, which stays untouched.
                    if (insertionPoint == 0)
                    {
                        currentSize = 1;

                        buckets.Insert(bucketNumber, newBucket);

                        bucketSizes.Insert(bucketNumber, currentSize);
                    }
                    else
                    {
                        // Split: the items from insertionPoint on move to slots 1 and up of the
                        // new bucket, behind the item, and the old bucket keeps its first
                        // insertionPoint items. With a full bucket and insertionPoint 600, the old
                        // bucket keeps 600 items and the new one gets 1 + 400 = 401. When
                        // insertionPoint equals BucketSize (an append), the moved tail is empty
                        // and the new bucket holds just the item.
                        T[] itemsAfterInsertion = new T[currentSize - insertionPoint];

                        Array.Copy(currentBucket, insertionPoint, itemsAfterInsertion, 0, currentSize - insertionPoint);

                        Array.Copy(itemsAfterInsertion, 0, newBucket, 1, itemsAfterInsertion.Length);

                        bucketSizes[bucketNumber] = insertionPoint;

                        // Clears the moved slots so the old bucket holds default(T) past its new
                        // size.
                        _RemoveFrom(currentBucket, insertionPoint, currentSize - insertionPoint);

                        bucketNumber = bucketNumber + 1;

                        currentSize = currentSize - insertionPoint + 1;

                        buckets.Insert(bucketNumber, newBucket);

                        bucketSizes.Insert(bucketNumber, currentSize);
                    }
                }
                else
                {
                    return false;
                }
            }
            else
            {
                currentBucket = buckets[bucketNumber];

                // Room remains: the tail from insertionPoint is copied aside, the item is written,
                // and the tail is copied back one slot later. insertionPoint may equal
                // currentSize, which gives an empty tail and a plain append.
                T[] itemsAfterInsertion = new T[currentSize - insertionPoint];

                Array.Copy(currentBucket, insertionPoint, itemsAfterInsertion, 0, currentSize - insertionPoint);

                currentBucket[insertionPoint] = item;

                Array.Copy(itemsAfterInsertion, 0, currentBucket, insertionPoint + 1, itemsAfterInsertion.Length);

                currentSize = currentSize + 1;

                bucketSizes[bucketNumber] = currentSize;
            }

            return true;
        }

        /// <summary>
        /// Resolves a list index. When the index is not before the cached start it tries the cached
        /// bucket first, then falls back to bucket 0; a hit refreshes the cache.
        /// </summary>
        private bool _TryGetItemAt(int index, out T item)
        {
            item = default(T);

            bool found = false;

            if (index >= cachedBucketStart)
            {
                found = _TryGetItemAt(index, cachedBucket, cachedBucketStart, out item);
            }

            // if not found in the current bucket, try from beginning, up to current bucket
            if (!found)
            {
                found = _TryGetItemAt(index, 0, 0, out item);
            }

            return found;
        }

        /// <summary>
        /// Walks buckets from start, where startIndex is the global index of that bucket's first
        /// item, adding sizes until the bucket holding index is reached. With sizes [1000, 400] and
        /// index 1200, bucket 0 gives 0 + 1000 &lt; 1201, so the sum becomes 1000. Bucket 1 gives
        /// 1400 &gt;= 1201, so the local offset is 200 and the cache becomes bucket 1, item 200,
        /// start 1000.
        /// </summary>
        private bool _TryGetItemAt(int index, int start, int startIndex, out T item)
        {
            bool found = false;

            item = default(T);

            int currentSum = startIndex;

            for (int i = start; i < bucketSizes.Count; i = i + 1)
            {
                int currentCount = bucketSizes[i];

                if (currentSum + currentCount >= index + 1)
                {
                    if (_TryGetItemAt(index - currentSum, i, out item))
                    {
                        found = true;

                        cachedBucket = i;

                        cachedItem = index - currentSum;

                        this.cachedBucketStart = currentSum;
                    }

                    // The first bucket whose end passes index is the only candidate, so the walk
                    // stops there whether or not the read succeeded.
                    break;
                }
                else
                {
                    currentSum = currentSum + currentCount;
                }
            }

            return found;
        }

        /// <summary>
        /// Reads a local offset within one bucket, checking it against the bucket's used count
        /// rather than the array length.
        /// </summary>
        private bool _TryGetItemAt(int index, int bucket, out T item)
        {
            item = default(T);

            if (index < bucketSizes[bucket])
            {
                var items = buckets[bucket];

                item = items[index];

                return true;
            }

            return false;
        }

        /// <summary>
        /// Searches from the first bucket, so the earliest match is always the one
        /// found. A hit updates the cache for Remove.
        /// </summary>
        private bool _IndexOf(T item_, out int indexOf)
        {
            bool found = false;

            indexOf = 0;

            if (_IndexOf(item_, 0, 0, out indexOf))
            {
                found = true;
            }

            return found;
        }

        /// <summary>
        /// Linear search from the given bucket, adding sizes to turn the in-bucket offset into a
        /// global index; a hit updates the cache the same way a position lookup does.
        /// </summary>
        private bool _IndexOf(T item_, int start, int startIndex, out int indexOf)
        {
            bool found = false;

            indexOf = -1;

            int currentSum = startIndex;

            for (int i = start; i < bucketSizes.Count; i = i + 1)
            {
                T[] items = buckets[i];

                // Contains scans all BucketSize slots, including default-filled ones past the used
                // count, so it only pre-filters; the loop below decides, looking at the used range
                // alone.
                if (items.Contains(item_))
                {
                    // bucket contains it
                    // but this is a fair algorithm, seek from its start

                    for (int j = 0; j < bucketSizes[i]; j = j + 1)
                    {
                        // Uses the default comparer, so a null stored element is compared safely.
                        if (EqualityComparer<T>.Default.Equals(items[j], item_))
                        {
                            found = true;

                            indexOf = currentSum + j;

                            cachedBucket = i;

                            cachedItem = j;

                            this.cachedBucketStart = currentSum;

                            break;
                        }
                    }
                }

                if (found)
                {
                    break;
                }

                currentSum = currentSum + bucketSizes[i];
            }

            return found;
        }

        /// <summary>
        /// Removes the item at the cached position, so a successful _TryGetItemAt or _IndexOf must
        /// come first. Later items in the bucket shift one slot left, and the freed last slot is
        /// reset to default(T).
        /// </summary>
        private void _RemoveItemAt()
        {
            int currentSize = bucketSizes[cachedBucket];

            T[] currentBucket = buckets[cachedBucket];

            T[] itemsAfterRemoval = new T[currentSize - cachedItem];

            Array.Copy(currentBucket, cachedItem, itemsAfterRemoval, 0, currentSize - cachedItem);

            // When the removed item is the last used one, the tail holds only that item and
            // nothing moves.
            if (itemsAfterRemoval.Length > 1)
            {
                Array.Copy(itemsAfterRemoval, 1, currentBucket, cachedItem, itemsAfterRemoval.Length - 1);
            }

            currentBucket[currentSize - 1] = default(T);

            currentSize = currentSize - 1;

            // A bucket left empty is removed from both lists, which keeps every stored bucket
            // non-empty.
            if (currentSize == 0)
            {
                bucketSizes.RemoveAt(cachedBucket);

                buckets.RemoveAt(cachedBucket);
            }
            else
            {
                bucketSizes[cachedBucket] = currentSize;
            }
        }

        /// <summary>
        /// Uses the same two-stage lookup as _TryGetItemAt, then writes through the cache that
        /// lookup set; the old value read into item is discarded.
        /// </summary>
        private bool _SetItemAt(int index, T item_)
        {
            bool found = false;

            T item = default(T);

            if (index >= cachedBucketStart)
            {
                found = _TryGetItemAt(index, cachedBucket, cachedBucketStart, out item);
            }

            if (!found)
            {
                found = _TryGetItemAt(index, 0, 0, out item);
            }

            if (found)
            {
                buckets[cachedBucket][cachedItem] = item_;
            }

            return found;
        }

        /// <summary>
        /// Resets count slots from start to default(T), so slots past a bucket's used count keep
        /// holding default(T).
        /// </summary>
        private static void _RemoveFrom(T[] array, int start, int count)
        {
            for (int i = 0; i < count; i = i + 1)
            {
                array[start + i] = default(T);
            }
        }

        /// <summary>
        /// Each item goes to the position after the previous one, so the collection keeps its
        /// order; each Insert bumps version, and one more bump follows at the end.
        /// </summary>
        private void _AddFromCollection(int start, IEnumerable<T> collection)
        {
            using (var collectionEnumerator = collection.GetEnumerator())
            {
                while (collectionEnumerator.MoveNext())
                {
                    var position = start;

                    start = position + 1;

                    Insert(position, collectionEnumerator.Current);
                }
            }

            version = version + 1;
        }

        public void AddRange(IEnumerable<T> collection)
        {
            // Appending starts at Count, which Insert treats as an end insert.
            var position = Count;

            _AddFromCollection(position, collection);
        }

        public ReadOnlyCollection<T> AsReadOnly()
        {
            // Wraps this list without copying, so the read-only view reflects later changes.
            return new ReadOnlyCollection<T>(this);
        }

        public int IndexOf(T item)
        {
            int indexOf = 0;

            if (_IndexOf(item, out indexOf))
            {
                return indexOf;
            }

            else
            {
                return -1;
            }
        }

        /// <summary>
        /// An index that already holds an item inserts before it, in that item's bucket at its
        /// cached offset. index == Count appends, creating the first bucket when the list is empty,
        /// and any other index throws IndexOutOfRangeException.
        /// </summary>
        public void Insert(int index, T item)
        {
            T atI = default(T);

            var itemAtIndex = _TryGetItemAt(index, out atI);

            if (itemAtIndex)
            {
                itemAtIndex = _InsertInto(item, cachedItem, cachedBucket);

                if (!itemAtIndex)
                {
                    throw new PathTooLongException("Failed to Insert an item on the list. the item count is " + Count);
                }
            }
            else
            {
                if (index == Count)
                {
                    if (index == 0)
                    {
                        // Count 0 means no buckets exist, since removals drop empty buckets, so
                        // the first bucket is created here.
                        T[] firstBucket = new T[BucketSize];

                        buckets.Insert(0, firstBucket);

                        bucketSizes.Add(0);

                        firstBucket[0] = item;

                        bucketSizes[0] = 1;

                        itemAtIndex = true;
                    }
                    else
                    {
                        int lastBucketNumber = buckets.Count - 1;

                        int lastBucketItemsCount = bucketSizes[lastBucketNumber];

                        // Inserting at the last bucket's size appends; if the last bucket is full,
                        // a new one-item bucket is added after it.
                        itemAtIndex = _InsertInto(item, lastBucketItemsCount, lastBucketNumber);
                    }

                    if (!itemAtIndex)
                    {
                        throw new PathTooLongException("Failed to Insert an item on the list. the item count is " + Count);
                    }
                }
            }

            if (itemAtIndex)
            {
                itemCount = itemCount + 1;
            }
            else
            {
                throw new IndexOutOfRangeException();
            }

            version = version + 1;
        }

        public void RemoveAt(int index)
        {
            T item = default(T);

            if (_TryGetItemAt(index, out item))
            {
                _RemoveItemAt();

                itemCount = itemCount - 1;
            }
            else
            {
                throw new IndexOutOfRangeException();
            }

            version = version + 1;
        }

        /// <summary>
        /// Appends without a lookup and leaves the cache unchanged.
        /// </summary>
        public void Add(T item)
        {
            if (buckets.Count == 0)
            {
                buckets.Add(new T[BucketSize]);

                bucketSizes.Add(0);
            }

            T[] currentList;

            int bucketNumber = buckets.Count - 1;

            int listSize = bucketSizes[bucketNumber];

            if (listSize == BucketSize)
            {
                currentList = new T[BucketSize];

                buckets.Add(currentList);

                bucketSizes.Add(0);

                currentList[0] = item;

                bucketNumber = bucketNumber + 1;

                listSize = 1;
            }
            else
            {
                currentList = buckets[bucketNumber];

                currentList[listSize] = item;

                listSize = listSize + 1;
            }

            bucketSizes[bucketNumber] = listSize;

            itemCount = itemCount + 1;

            version = version + 1;
        }

        public void Clear()
        {
            buckets.Clear();

            bucketSizes.Clear();

            cachedBucket = 0;

            // Resets the cache to the start of an empty list.
            cachedItem = -1;

            cachedBucketStart = 0;

            itemCount = 0;

            version = version + 1;
        }

        public bool Contains(T item)
        {
            for (int bucket = 0; bucket < buckets.Count; bucket = bucket + 1)
            {
                // Searches only each bucket's used slots, so default(T) past the sizes is never
                // matched; matching uses the default equality of Array.IndexOf.
                if (Array.IndexOf(buckets[bucket], item, 0, bucketSizes[bucket]) >= 0)
                {
                    return true;
                }
            }

            return false;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            for (int bucket = 0; bucket < buckets.Count; bucket = bucket + 1)
            {
                // Copies only the used slots, packing the buckets end to end from arrayIndex.
                Array.Copy(buckets[bucket], 0, array, arrayIndex, bucketSizes[bucket]);

                arrayIndex = arrayIndex + bucketSizes[bucket];
            }
        }

        public bool IsReadOnly
        {
            get { return false; }
        }

        public bool Remove(T item)
        {
            int toRemove = -1;

            // _IndexOf finds the first occurrence and caches its position, which _RemoveItemAt
            // then removes.
            if (_IndexOf(item, out toRemove) && toRemove > -1)
            {
                _RemoveItemAt();

                itemCount = itemCount - 1;

                version = version + 1;

                return true;
            }

            return false;
        }

        #endregion

        #region IEnumerable<T> implementation

        public IEnumerator<T> GetEnumerator()
        {
            return CreateEnumerable().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return CreateEnumerable().GetEnumerator();
        }

        /// <summary>
        /// Iterator bodies run lazily, so versionExpected is taken on the first MoveNext, not when
        /// the enumerator is created. Any later mutation changes version, and the next step throws
        /// InvalidOperationException.
        /// </summary>
        public IEnumerable<T> CreateEnumerable()
        {
            int versionExpected = version;

            for (int i = 0, count = buckets.Count; i < count; i = i + 1)
            {
                if (versionExpected != version)
                {
                    throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                }

                int currentSize = bucketSizes[i];

                var currentBucket = buckets[i];

                for (int j = 0; j < currentSize; j = j + 1)
                {
                    if (versionExpected != version)
                    {
                        throw new InvalidOperationException("Collection was modified; enumeration operation may not execute.");
                    }

                    yield return currentBucket[j];
                }
            }
        }

        #endregion
    }
}
