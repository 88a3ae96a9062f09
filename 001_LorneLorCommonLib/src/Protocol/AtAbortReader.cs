/*
 * Holds the reason of an abort message and decodes it from bytes, reading a 4-byte int at offset
 * 4, just past the opcode, without checking the ID.
 */
using System;

namespace LorneLor.CommonLib.Protocol
{
	public class AtAbortReader 
    {
        public static readonly int ID = 1111;

        public AtAbortReader() {}

        public AtAbortReader(byte[] pbyteData)
        {
            int a_uiIndex = 4;//offset 4 due to opcode
            Reason = (AbortReason)System.BitConverter.ToInt32(pbyteData, a_uiIndex);
            a_uiIndex += 4;

        }
        private AbortReason m_enumReason;

        public AbortReason Reason
        {
            get { return m_enumReason; }
            set { m_enumReason = value; }
        }

    }
}
