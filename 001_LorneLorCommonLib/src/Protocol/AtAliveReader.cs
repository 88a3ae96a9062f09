/*
 * Holds the alive enable flag and a retry time that defaults to 5, and decodes both from bytes:
 * Enable from the single byte at offset 4, where any nonzero value is true, and RetryTime from
 * offsets 5 to 8.
 */
using System;

namespace LorneLor.CommonLib.Protocol
{
	public class AtAliveReader 
	{
		#region private variables
        bool m_bEnable;
        uint m_uiRetryTime = 5;
        
        public static readonly int ID = 1112;

		#endregion
		public AtAliveReader() { }

		public AtAliveReader(byte[] pbyteData)
        {
            int a_uiIndex = 4;//offset 4 due to opcode

            Enable = System.BitConverter.ToBoolean(pbyteData, a_uiIndex);
            a_uiIndex++;

            RetryTime = System.BitConverter.ToUInt32(pbyteData, a_uiIndex);
            a_uiIndex += 4;
            
        }

		
		#region Properties
		public bool Enable
		{
			get { return m_bEnable; }
			set { m_bEnable = value; }
		}
		public uint RetryTime
		{
			get { return m_uiRetryTime; }
			set { m_uiRetryTime = value; }
		}
		#endregion
		


	}
}
