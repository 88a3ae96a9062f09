namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// BasePacket is the base class for packet readers and writers.
	/// This class defines the packet identifiers.
	/// </summary>
	public class BasePacket
	{
		/// <summary>The message ID used by server advertisements.	  </summary>
		public const int MsgServerAd = 0x01;

		/// <summary>The Identification text used internally
		/// to identify a server packet. "LECs"					  </summary>
		public const string ServerIdentify	= "LECs";

		///<summary>The Identification text used internally
		/// to identify a client packet. "LECc"					  </summary>
		public const string ClientIdentify	= "LECc";

		/// <summary>The Identification text used internally
		/// to identify a transmit packet. "LECt"					  </summary>
		public const string TransmitIdentify = "LECt";

		/// <summary>The Identification text used internally
		/// to identify a receive packet. "LECr"					  </summary>
		public const string ReceiveIdentify	= "LECr";
	}
}
