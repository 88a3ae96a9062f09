using System;
using System.Text;

namespace LorneLor.CommonLib.Protocol
    {
    /// <summary>
    /// Run the performance. 
    /// </summary>
    public class AtRun
        {
        // misc variables
        public static readonly int ID = 1114;
        /// <summary>
        /// Zero means the performance repeats without limit.
        /// </summary>
        private int m_iRepeatCount;
        private string m_strStorageName = "";
        private bool m_bRemoveAfterRun = true;

        #region constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public AtRun()
            {
            }

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="pbyteData">ID and data</param>
        public AtRun(byte[] pbyteData)
            {
            // RepeatCount will be 0 for unlimited.
            int iIndex = 0;

            // skip ID, we already know that's what this is
            iIndex += 4;

            // Layout: ID(4), name length(4), ASCII name, repeat count(4), remove flag(1). It must
            // match ToBytes.
            int iLen = BitConverter.ToInt32(pbyteData, iIndex);
            iIndex += 4;
            // The length is checked against the bytes that remain, so a bad length throws here and
            // never over-reads the buffer.
            if (iLen < 0 || iLen > pbyteData.Length - iIndex)
                {
                throw new ArgumentOutOfRangeException("pbyteData");
                }
            StorageName = Encoding.ASCII.GetString(pbyteData, iIndex, iLen);
            iIndex += iLen;

            // repeat count
            RepeatCount = BitConverter.ToInt32(pbyteData, iIndex);
            iIndex += 4;

            // Reading a count or flag past the end of a short buffer throws in BitConverter,
            // because those reads are not length-checked.
            RemoveAfterRun = BitConverter.ToBoolean(pbyteData, iIndex);
            iIndex += 1;
            }
        #endregion

        #region properties
        /// <summary>
        /// The name of the storage which contains the performance.
        /// </summary>
        public string StorageName
            {
            get
                {
                return m_strStorageName;
                }
            set
                {
                m_strStorageName = value;
                }
            }

        /// <summary>
        /// Total number of times the performance will be played.
        /// 0 is unlimited.
        /// </summary>
        public int RepeatCount
            {
            get
                {
                return m_iRepeatCount;
                }
            set
                {
                m_iRepeatCount = value;
                }
            }

        /// <summary>
        /// Tells whether this read only storage should be removed after play.
        /// </summary>
        public bool RemoveAfterRun
            {
            get
                {
                return m_bRemoveAfterRun;
                }
            set
                {
                m_bRemoveAfterRun = value;
                }
            }
        #endregion
        
        #region methods
        /// <summary>
        /// Serialize class data into raw bytes for xmit.
        /// </summary>
        /// <returns>Bytes ready for transmit.</returns>
        public byte[] ToBytes()
            {
            byte[] bytesRepeatCount = BitConverter.GetBytes(RepeatCount);
            byte[] bytesRemove = BitConverter.GetBytes(RemoveAfterRun);

            // The name is counted one byte per character, because ASCII encodes every char as one
            // byte, with '?' for non-ASCII. Example: name "abc", repeat 2 gives 4+4+3+4+1 = 16
            // bytes.
            byte[] bytesData = new byte[8 + StorageName.Length + bytesRepeatCount.Length + bytesRemove.Length];

            int iIndex = 0;
            Array.Copy(BitConverter.GetBytes(ID), 0, bytesData, iIndex, 4); iIndex += 4;
            Array.Copy(BitConverter.GetBytes(StorageName.Length), 0, bytesData, iIndex, 4); iIndex += 4;
            // The byte count equals StorageName.Length only because the encoding is ASCII. A
            // multi-byte encoding would overflow this array.
            Array.Copy(new System.Text.ASCIIEncoding().GetBytes(StorageName), 0, bytesData, iIndex, StorageName.Length); iIndex += StorageName.Length;
            Array.Copy(bytesRepeatCount, 0, bytesData, iIndex, bytesRepeatCount.Length); iIndex += bytesRepeatCount.Length;
            Array.Copy(bytesRemove, 0, bytesData, iIndex, bytesRemove.Length); iIndex += bytesRemove.Length;

            return bytesData;
            }
        #endregion
        }
    }
