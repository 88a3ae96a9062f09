/*
 * Stores an append-only list in fixed arrays of 1000 elements, adding a new array only when the
 * last one is full, so existing items are never moved during growth. Count is derived from the
 * number of pages and lastPageCount, and each index maps to page index/1000 and slot index%1000.
 * Insert, Remove and RemoveAt throw NotSupportedException. Items can only be appended, overwritten
 * through the indexer, or cleared all at once. Enumeration walks a snapshot copied when the
 * enumerator is created.
 */
namespace Ixtador.Framework.Algorithms
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Büyük boyutlu verilerin depolanması için gerekir.
    /// Genişledikçe alan sayfalar şeklinde genişletilir.
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public class PagedGrowOnlyCollection<T> : IList<T>, ICollection<T>, IEnumerable<T>, IEnumerable
    {
        #region Fields

        /// <summary>
        /// Bir sayfada varsayılan eleman sayısı
        /// </summary>
        private const int DefaultPageSize = 1000;
        /// <summary>
        /// Elemanların tutulduğu sayfalar.
        /// </summary>
        private List<T[]> pages;
        /// <summary>
        /// Son sayfadaki eleman sayısı.
        /// </summary>
        private int lastPageCount;
        #endregion

        #region Constructors

        public PagedGrowOnlyCollection()
            : base()
        {
            pages = new List<T[]>();
        }

        #endregion

        #region Properties

        /// <summary>
        /// Eleman sayısı.
        /// </summary>
        public int Count
        {
            // Every page except the last is full. So 3 pages with lastPageCount 500 give 1000·2 +
            // 500 = 2500.
            get => pages.Count == 0 ? 0 : 1000 * (pages.Count - 1) + lastPageCount;
        }

        /// <summary>
        /// Dizi sayfalar.
        /// </summary>
        public IList<T[]> Pages
        {
            get => pages;
        }

        /// <summary>
        /// Index numarasına göre eleman.
        /// </summary>
        public T this[int index]
        {
            get
            {
                T result;
                result = default(T);
                // An index at or beyond Count makes TryGetItem fail, which surfaces as a plain
                // Exception rather than an ArgumentOutOfRangeException.
                if (!TryGetItem(index, out result))
                {
                    throw new Exception("Bilinmeyen index sayısı!");
                }
                return result;
            }
            set
            {
                if (!TrySetItem(index, value))
                {
                    throw new Exception("Bilinmeyen index sayısı!");
                }
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Index numarasına göre elemanı sayfalardan seçer. Sayfa numarasını ve sayfa içindeki sırayı index numarasından hesaplar.
        /// </summary>
        /// <param name="index">Eleman index numarası</param>
        /// <param name="item"> Seçilen eleman</param>
        /// <returns></returns>
        private bool TryGetItem(int index, out T item)
        {
            item = default(T);
            bool flag = false;
            if (index < Count)
            {
                // Example: index 2345 gives page 2 and slot 345. Slots past lastPageCount on the
                // last page are rejected by the Count check, even though the array holds them.
                int number = index / 1000;
                int num = index - number * 1000;
                item = pages[number][num];
                flag = true;
            }
            return flag;
        }

        private bool TrySetItem(int index, T item)
        {
            bool flag = false;
            if (index < Count)
            {
                int number = index / 1000;
                int num = index - number * 1000;
                // Only overwrites an existing slot and cannot extend the collection, so new items
                // must go through Add.
                pages[number][num] = item;
                flag = true;
            }
            return flag;
        }

        public void Add(T item)
        {
            // The first Add after construction or Clear creates the first page. lastPageCount is
            // then 0, so the item goes through the normal path below into slot 0.
            if (pages.Count == 0)
            {
                pages.Add(new T[1000]);
            }
            T[] array;
            // A full last page is never written again; a fresh page takes the item in its slot 0.
            if (lastPageCount == 1000)
            {
                array = new T[1000];
                pages.Add(array);
                array[0] = item;
                lastPageCount = 1;
                return ;
            }
            array = pages[pages.Count - 1];
            array[lastPageCount] = item;
            lastPageCount += 1;
        }

        /// <summary>
        /// Tüm elemanları temizler.
        /// </summary>
        public void Clear()
        {
            // Pages are dropped rather than emptied, so Count becomes 0 and the next Add starts a
            // new first page.
            pages.Clear();
            lastPageCount = 0;
        }

        public bool Contains(T item)
        {
            int pageIndex = 0;
            foreach (T[] page in pages)
            {
                // Only the used part of the last page is scanned.
                int length = ++pageIndex == pages.Count ? lastPageCount : page.Length;
                if (Array.IndexOf(page, item, 0, length) >= 0)
                {
                    return true;
                }
            }
            return false;
        }

        public void CopyTo(T[] array, int arrayIndex)
        {
            // Full pages are copied 1000 at a time and the last page only up to lastPageCount.
            // array therefore needs Count free slots from arrayIndex, or Array.Copy throws.
            if (pages.Count == 0)
            {
                return;
            }
            for (int i = 0; i < pages.Count - 1; i++)
            {
                Array.Copy(pages[i], 0, array, arrayIndex, 1000);
                arrayIndex += 1000;
            }
            Array.Copy(pages[pages.Count - 1], 0, array, arrayIndex, lastPageCount);
        }

        public bool IsReadOnly
        {
            get => false;
        }

        public bool Remove(T item)
        {
            throw new NotSupportedException("Silme işlemi desteklenmiyor.");
        }

        public int IndexOf(T item)
        {
            int num = 0;
            foreach (T[] array in pages)
            {
                // The page check also runs over unused slots of the last page, so the inner
                // loop stops at Count.
                if (array.Contains(item))
                {
                    T[] array2 = array;
                    int num2 = 0;
                    while (num2 < array2.Length && num < Count)
                    {
                        T s = array2[num2];
                        if (EqualityComparer<T>.Default.Equals(s, item))
                        {
                            return num;
                        }
                        num++;
                        num2++;
                    }
                    continue;
                }
                // A page without the item advances the running index by a whole page. This keeps
                // num equal to the global index of the next page's first slot.
                num += 1000;
            }
            return -1;
        }

        public void Insert(int index, T item)
        {
            throw new NotSupportedException();
        }

        public void RemoveAt(int index)
        {
            throw new NotSupportedException();
        }

        public IEnumerator<T> GetEnumerator()
        {
            return new PagedGrowOnlyCollection<T>.Enumerator(this);
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return new PagedGrowOnlyCollection<T>.Enumerator(this);
        }

        #endregion

        [Serializable]
        [StructLayout(LayoutKind.Sequential)]
        internal class Enumerator : IEnumerator<T>, IDisposable, IEnumerator
        {
            /// <summary>
            /// Copies all items into flatShapeList when the enumerator is created, so later Adds or
            /// indexer writes are not seen by this enumeration.
            /// </summary>
            internal Enumerator(PagedGrowOnlyCollection<T> owner)
            {
                collection = owner;
                flatShapeList = new List<T>();
                if (owner.pages.Count > 0)
                {
                    for (int i = 0; i < owner.pages.Count - 1; i++)
                    {
                        T[] array = owner.pages[i];
                        for (int j = 0; j < 1000; j++)
                        {
                            flatShapeList.Add(array[j]);
                        }
                    }
                    for (int k = 0; k < owner.lastPageCount; k++)
                    {
                        T[] array2 = owner.pages[owner.pages.Count - 1];
                        flatShapeList.Add(array2[k]);
                    }
                }
                enumerator = flatShapeList.GetEnumerator();
            }

            /// <summary>
            /// MoveNext and Current delegate to the List enumerator over the snapshot.
            /// </summary>
            public bool MoveNext()
            {
                return this.enumerator.MoveNext();
            }

            void IEnumerator.Reset()
            {
                shapeIndex = 0;
                layerIndex = 0;
                current = default(T);
                // Moves the snapshot's enumerator back before its first item. The snapshot itself
                // is not rebuilt from the collection.
                this.enumerator.Reset();
            }

            public T Current
            {
                get => this.enumerator.Current;
            }

            object IEnumerator.Current
            {
                get => this.enumerator.Current;
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }

            /// <summary>
            /// Only records the disposed state; no resources are released here.
            /// </summary>
            private void Dispose(bool disposing)
            {
                if (!this.isDisposed)
                {
                    this.isDisposed = true;
                }
            }

            private int layerIndex;

            private int shapeIndex;

            private T current;

            private PagedGrowOnlyCollection<T> collection;

            private List<T> flatShapeList;

            private IEnumerator<T> enumerator;

            private bool isDisposed;
        }
    }
}
