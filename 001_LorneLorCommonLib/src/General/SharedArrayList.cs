/*
 * Keeps a list of values, each under an integer id with a share count, so that adding an existing
 * id bumps its count and removing it only drops the entry once the count reaches zero. String ids
 * become integers through CalcId, and every lookup is a linear scan for the first node with that
 * id. The list itself holds SharedNode entries, so the indexer unwraps the value while enumeration
 * and CopyTo expose the nodes.
 */
using System;
using System.Collections;
namespace LorneLor.CommonLib.General{
    public class SharedArrayList: ICollection
    {
        private ArrayList recordList = new ArrayList();

        public SharedArrayList()
        {
        }

        public object this[int index]
        {
            get
            {
                return ((SharedNode)recordList[index]).m_oNodeValue;
            }
        }

        /// <summary>
        /// Strings with the same GetHashCode map to one entry.
        /// </summary>
        public int IndexOf(string strId)
        {
            int iHashId = CalcId(strId);
            return IndexOf(iHashId);
        }
        public int IndexOf(int iId)
        {
            int iIndex = 0;
            foreach (SharedNode oNode in recordList)
            {
                if (oNode.m_iId == iId)
                {
                    return iIndex;
                }
                iIndex++;
            }
            return -1;
        }

        public int Add(object poValue, string strId)
        {
            int iHashId = CalcId(strId);
            return Add(poValue, iHashId);
        }
        /// <summary>
        /// For a new id, adds a node with count 1 and returns its index; for an existing id,
        /// increments the count and returns the old index, keeping the stored value and ignoring
        /// poValue.
        /// </summary>
        public int Add(object poValue, int iId)
        {
            int iIndex = IndexOf(iId);
            if (-1 == iIndex)
            {
                var oNode = new SharedNode();
                oNode.m_oNodeValue = poValue;
                oNode.m_iId = iId;
                oNode.m_uiRefCount = 1;
                return recordList.Add(oNode);
            }
            ((SharedNode)recordList[iIndex]).m_uiRefCount++;
            return iIndex;
        }

        public int Add(string strId)
        {
            int iHashId = CalcId(strId);
            return Add(iHashId);
        }
        /// <summary>
        /// Only shares an entry that already exists: returns -1 and adds nothing when the id is
        /// absent.
        /// </summary>
        public int Add( int iId)
        {
            int iIndex = IndexOf(iId);
            if (-1 != iIndex)
            {
                ((SharedNode)recordList[iIndex]).m_uiRefCount++;
            }
            return iIndex;
        }

        public void Remove(string strId)
        {
            int iHashId = CalcId(strId);
            Remove(iHashId);
        }
        /// <summary>
        /// Removes one share; an unknown id is ignored.
        /// </summary>
        public void Remove(int iId)
        {
            int iIndex = IndexOf(iId);
            if (-1 != iIndex)
            {
                RemoveAt(iIndex);
            }
        }

        /// <summary>
        /// When the count falls to 0 the node is removed, which shifts every later index down by
        /// one, so indexes saved from Add then point at other entries.
        /// </summary>
        public void RemoveAt(int iLocation)
        {
            SharedNode oNode = (SharedNode)recordList[iLocation];
            oNode.m_uiRefCount = oNode.m_uiRefCount - 1;
            if (oNode.m_uiRefCount <= 0)
            {
                recordList.RemoveAt(iLocation);
            }
        }

        public uint ShareCountAt(int iLocation)
        {
            return ((SharedNode)recordList[iLocation]).m_uiRefCount;
        }

        /// <summary>
        /// Uses string.GetHashCode, which on .NET Core is randomized per process, so these ids
        /// differ between runs; a null strId throws NullReferenceException.
        /// </summary>
        public static int CalcId(string strId)
        {
            return strId.GetHashCode();
        }

        #region ICollection Members

        /// <summary>
        /// A plain ArrayList reports false, and no method here takes a lock.
        /// </summary>
        public bool IsSynchronized
        {
            get { return recordList.IsSynchronized; }
        }

        public int Count
        {
            get { return recordList.Count; }
        }

        public void CopyTo(Array array, int index)
        {
            recordList.CopyTo(array, index);
        }

        public object SyncRoot
        {
            get { return recordList.SyncRoot; }
        }

        #endregion

        #region IEnumerable Members

        /// <summary>
        /// Enumerates SharedNode objects, not the stored values.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            return recordList.GetEnumerator();
        }

        #endregion
    }
    /// <summary>
    /// One entry: the value, how many Add calls share it, and the id it is found by.
    /// </summary>
    class SharedNode
    {
        public object m_oNodeValue;
        public uint m_uiRefCount;
        public int m_iId;
    }
}
