using System;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// One event record sent by the controller: PayloadHigh then PayloadLow, 4 bytes each. The low
	/// 16 bits of PayloadHigh carry the event (or data) id and the high 16 bits its argument.
	/// </summary>
	public class EventData
	{
		public const int ToBytesSize = 8;

		private uint m_uiPayloadHigh;
		private uint m_uiPayloadLow;

		public EventData() {}

		public EventData(byte[] pbyteData)
		{
			m_uiPayloadHigh = BitConverter.ToUInt32(pbyteData, 0);
			m_uiPayloadLow = BitConverter.ToUInt32(pbyteData, 4);
		}

		public uint PayloadHigh
		{
			get { return m_uiPayloadHigh; }
			set { m_uiPayloadHigh = value; }
		}

		public uint PayloadLow
		{
			get { return m_uiPayloadLow; }
			set { m_uiPayloadLow = value; }
		}
	}
}
