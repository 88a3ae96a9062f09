/*
 * Runs a worker that connects by TCP to a controller, reads fixed-size packets each followed by a
 * payload of event records, and turns each record into either a plain notification (OnEventNotify)
 * or a data event whose trailing bytes are decoded into text or XML (OnDataNotify).
 * InitializeWorkThread opens the connection, ExecuteWorkThread handles one packet per call,
 * InterruptWorkThread breaks its polling wait, and TerminateWorkThread closes the socket through
 * Dispose. Decoded results are also kept in the public m_str fields, and for several data types a
 * caller waiting on m_oRequestedDataEvent is released instead of raising OnDataNotify.
 */
namespace LorneLor.SessionMain
{
	using System;
	using System.IO;
	using System.Net;			// IPEndPoint and TCP Session
	using System.Net.Sockets;	// Tcp Session
	using System.Text;
	using System.Threading;		// Thread Synchronization Event
	using System.Xml;

	using LorneLor.CommonLib.General;
	using LorneLor.CommonLib.Protocol;
	using LorneLor.CommonLib.Threading;

	/// <summary>
	/// Description of RenbetixEventThread
	/// </summary>
	[System.Runtime.InteropServices.ComVisible( false )]
	internal class RenbetixEventThread : BaseThread
	{
		/// <summary>
		/// Chooses RegistersRawToXml (one element per 4-byte word) over the decoded RegistersToXml
		/// for type 3 register data; it is read on each register record, so it can change between
		/// packets.
		/// </summary>
		public bool Raw = false;

		/// <summary>
		/// Text of the most recent data record; cleared at the start of every data record, so IDs
		/// below 10 without a decoder leave it empty.
		/// </summary>
		public string m_strRequestedData = "";
		/// <summary>
		/// Latest register XML, copied from m_strRequestedData when a type 3 record is decoded, so
		/// later records do not overwrite it.
		/// </summary>
		public string m_strRegistersData = "";
		/// <summary>
		/// Latest calibration factor XML from a type 8 record.
		/// </summary>
		public string m_strCalFactorsData = "";
		/// <summary>
		/// Latest error message text from a type 2 record.
		/// </summary>
		public string m_strErrorMsgsData = "";
		/// <summary>
		/// Latest script message text from a type 4 record.
		/// </summary>
		public string m_strScriptMsgsData = "";
		public string m_strLicenseData = "";
		/// <summary>
		/// Latest license file identifier as hex, from a type 6 record.
		/// </summary>
		public string m_strLicenseFileData = "";
		/// <summary>
		/// Latest data request result XML from a type 7 record.
		/// </summary>
		public string m_strDataRequestResultData = "";
		/// <summary>
		/// Latest LII message XML from a type 9 record.
		/// </summary>
		public string m_strLIIMessageData = "";
		/// <summary>
		/// Guards m_bWaitingForData so that testing the flag, clearing it and signaling the event
		/// happen as one step, and one response releases a given wait.
		/// </summary>
		public readonly object m_waitingForDataLock = new object();
		/// <summary>
		/// Cleared by the reader when a type 3, 6, 7, 8 or 9 record arrives while it is true, just
		/// before m_oRequestedDataEvent is set.
		/// </summary>
		public volatile bool m_bWaitingForData = false;
		/// <summary>
		/// Manual-reset, so once set by the reader it stays signaled until someone calls Reset.
		/// </summary>
		public ManualResetEvent m_oRequestedDataEvent = new ManualResetEvent(false);

		private string localIPAddress = "";
		private string remoteIPAddress = "";
		private int remoteIPPort;
		ControllerType controllerType;
		private TcpClient tcpEventChannel;
		private NetworkStream tcpEventStream;

		/// <summary>
		/// Both delegates carry the record's raw halves: the low 16 bits of puiPayloadHigh are the
		/// event ID and the upper 16 bits its argument.
		/// </summary>
		public delegate void EventNotify(uint puiPayloadHigh, uint puiPayloadLow );
		public delegate void DataNotify(uint puiPayloadHigh, uint puiPayloadLow, string pstrData);
		/// <summary>
		/// Raised for records whose ID is 10 or above.
		/// </summary>
		public event EventNotify OnEventNotify;
		/// <summary>
		/// Raised for IDs below 10 and by ErrorNotify; it is invoked directly, so it needs a
		/// handler before any data record arrives, otherwise the call throws and ExecuteWorkThread
		/// returns false.
		/// </summary>
		public event DataNotify OnDataNotify;

		/// <summary>
		/// Set by InterruptWorkThread and cleared by ExecuteWorkThread once seen, so each interrupt
		/// ends one wait.
		/// </summary>
		private bool m_bInterrupted = false;
		protected bool Interrupted
		{
			get
			{
				return m_bInterrupted;
			}
			set
			{
				m_bInterrupted = value;
			}
		}

		#region Constructors
		/// <summary>
		/// Only stores the addresses; no socket exists until InitializeWorkThread runs.
		/// </summary>
		public RenbetixEventThread( string localAddress, string remoteAddress, int remotePort, ControllerType ControllerType)
		{
			localIPAddress = localAddress;
			remoteIPAddress = remoteAddress;
			remoteIPPort = remotePort;
			controllerType = ControllerType;
			ChildTerminateWait = 1;
		}
		#endregion

		#region Methods

		/// <summary>
		/// Closes the stream before the client and nulls both, so repeated calls (after a failed
		/// initialize and again from TerminateWorkThread) do nothing further.
		/// </summary>
		public void Dispose()
		{
			if (tcpEventStream != null)
			{
				tcpEventStream.Close();
				tcpEventStream = null;
			}

			if (tcpEventChannel != null)
			{
				tcpEventChannel.Close();
				tcpEventChannel = null;
			}
		}

		/// <summary>
		/// Worker Thread: Initialize.
		/// This is called only once by the parent thread to initialize the worker thread.
		/// </summary>
		/// <returns></returns>
		protected override bool InitializeWorkThread()
		{
			try
			{
				IPEndPoint localEP;
				if ( localIPAddress == "0.0.0.0" || localIPAddress == "")
				{
					// Port 0 lets the operating system pick the local port, in both branches.
					localEP = new IPEndPoint( IPAddress.Any, 0 );
				}
				else
				{
					localEP = new IPEndPoint( IPAddress.Parse( localIPAddress ), 0 );
				}
				tcpEventChannel = new TcpClient( localEP );
				tcpEventChannel.Connect( remoteIPAddress, remoteIPPort );
				// NoDelay turns off Nagle's algorithm so small packets are sent without waiting to
				// be combined.
				tcpEventChannel.NoDelay = true;
				// Linger disabled: Close returns at once and the seconds value is ignored.
				LingerOption lingerOption = new LingerOption(false, 1);
				tcpEventChannel.LingerState = lingerOption;
				tcpEventStream = tcpEventChannel.GetStream();
			} 
			catch( Exception ex )
			{
				Logging.Instance.Log( LogLevel.Error, "SMCEvent.InitializeWorkThread() - ERROR while Attempting to connect to SMC\n" + ex.Message + "\n" );
				// Releases whatever was opened before the failure, for example a bound client
				// whose Connect was refused.
				Dispose();
				return false;
			}
			// The base class result is returned only once the connection is up.
			return base.InitializeWorkThread();
		}

		/// <summary>
		/// Worker Thread: Execute
		/// This is the main function as executed in the worker thread
		/// </summary>
		/// <returns></returns>
		protected override bool ExecuteWorkThread()
		{
			try
			{
				Logging.Instance.Log( LogLevel.Verbose, "SMCEvent.ExecuteWorkThread() - Start Executing Work.\n" );
				// Without a connected, readable stream there is nothing to wait on, so the call
				// fails at once.
				if (tcpEventStream == null)
				{
					return false;
				}

				if (!tcpEventStream.CanRead)
				{
					return false;
				}

				// allocate packet buffer
				byte[] tcpPacketBytes = new byte[LorneLor.CommonLib.Protocol.TransmitPacket.FixedPacketSize];

				// Polls every millisecond until bytes arrive or the interrupt flag is set;
				// checking the flag on each pass lets an interrupt end the wait within about a
				// millisecond.
				while(!tcpEventStream.DataAvailable && !Interrupted)
					System.Threading.Thread.Sleep(1);

				// An interrupt consumes the flag and reports success without reading anything.
				if (Interrupted)
				{
					Interrupted = false;
					return true;
				}

				// read transmit packet.....
				int size = 0;
				int headerRead = 0;
				// Read may return fewer bytes than asked for, so it is repeated until the
				// fixed-size header is full; a return of 0 means the peer closed the connection.
				while (headerRead < tcpPacketBytes.Length)
				{
					size = tcpEventStream.Read(tcpPacketBytes, headerRead, tcpPacketBytes.Length - headerRead);
					if (size == 0)
					{
						return false;
					}
					headerRead += size;
				}
				Logging.Instance.Log( LogLevel.Trace, "SMCEvent.ExecuteWorkThread() - Read {0} bytes.\n", tcpPacketBytes.Length );

				// The header gives the opcode and the byte count of the event payload that
				// follows.
				LorneLor.CommonLib.Protocol.TransmitPacket tcpPacket = new LorneLor.CommonLib.Protocol.TransmitPacket(tcpPacketBytes);
				// A packet with a non-positive opcode or an empty payload ends the call with
				// false.
				if (tcpPacket.Opcode <= 0)
				{
					return false;
				}

				if (tcpPacket.DataSize == 0)
				{
					return false;
				}

				int bytesRead = 0;
				byte[] dataBytes = new byte[tcpPacket.DataSize];
				// Same partial-read loop for the payload, stopping once DataSize bytes are in or
				// the connection closes.
				while (bytesRead != tcpPacket.DataSize)
				{
					size = tcpEventStream.Read(dataBytes, bytesRead, dataBytes.Length - bytesRead);
					Logging.Instance.Log( LogLevel.Trace, "SMCEvent.ExecuteWorkThread() - Read {0} bytes.\n", size );
					if (size == 0)
					{
						return false;
					}
					bytesRead += size;
				}

				if (bytesRead != tcpPacket.DataSize)
				{
					return false;
				}

				Logging.Instance.Log( LogLevel.Trace, "SMCEvent.ExecuteWorkThread() - Detected a controller event.\n");

				// convert payload into pair of uints, stripping off the opcode and length
				byte[] eventBytes = new byte[LorneLor.CommonLib.Protocol.EventData.ToBytesSize];
				// The payload is a run of EventData records. A data record may be followed by its
				// own bytes; its branch adds their length to i and the loop step adds the record
				// size, so the next record starts at i + ToBytesSize + length. Example: a record
				// at 0 with PayloadLow 12 has its bytes at ToBytesSize and the next record at
				// 2*ToBytesSize + 12.
				for (int i=0; i< dataBytes.Length; i+=LorneLor.CommonLib.Protocol.EventData.ToBytesSize)
				{
					Array.Copy( dataBytes, i, eventBytes, 0, LorneLor.CommonLib.Protocol.EventData.ToBytesSize);
					// The low 16 bits of PayloadHigh are the event ID; IDs 0 to 9 are data events
					// and all others are notifications.
					LorneLor.CommonLib.Protocol.EventData eventData = new EventData(eventBytes);

					//Data Events
					if ((eventData.PayloadHigh & 0xffff) < 10)
					{	
						// Cleared per record so text from an earlier record is never reported with
						// this one.
						m_strRequestedData = "";
						// License data: the PayloadLow bytes after the record, encoded as base64;
						// no waiter is released, so it always reaches OnDataNotify.
						if ((eventData.PayloadHigh & 0xffff) == 5)	// license
						{
							// Every decoding branch first checks with PayloadFits that the bytes
							// it copies lie inside the payload; a record claiming more bytes than
							// remain ends the call with false.
							if (!PayloadFits(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize, eventData.PayloadLow))
							{
								return false;
							}
							byte[] licenseBytes = new byte[eventData.PayloadLow];
							Array.Copy( dataBytes, i+LorneLor.CommonLib.Protocol.EventData.ToBytesSize, licenseBytes, 0, (int)eventData.PayloadLow);
							m_strRequestedData = LicenseDataToText(licenseBytes);
							i += (int)eventData.PayloadLow;
						}
						else if ((eventData.PayloadHigh & 0xffff) == 6)	// license file
						{
							// License file: the record is followed by PayloadLow identifier bytes,
							// and bytes 4 to 7 after the record must also be present.
							if (!PayloadFits(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize + 4, 4) ||
								!PayloadFits(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize, eventData.PayloadLow))
							{
								return false;
							}
							byte[] seedBytes = new byte[4];
							Array.Copy( dataBytes, i+LorneLor.CommonLib.Protocol.EventData.ToBytesSize + 4, seedBytes, 0, 4);
							uint seed = System.BitConverter.ToUInt32(seedBytes, 0);

							byte[] uidBytes = new byte[eventData.PayloadLow];
							Array.Copy( dataBytes, i+LorneLor.CommonLib.Protocol.EventData.ToBytesSize, uidBytes, 0, (int)eventData.PayloadLow);
							// Each identifier byte becomes two uppercase hex digits, for example
							// bytes 0x0A 0xFF give "0AFF".
							for (int j=0; j < eventData.PayloadLow; j++)
							{
								m_strRequestedData += uidBytes[j].ToString("X2");
							}
							m_strLicenseFileData = m_strRequestedData;
							i += (int)eventData.PayloadLow;
							// unblock commands waiting for this response
							lock (m_waitingForDataLock)
							{
								// With a request waiting, it is released and continue skips
								// OnDataNotify, so the response goes only to the waiter; without
								// one, control falls through to OnDataNotify.
								if (m_bWaitingForData == true)
								{
									m_bWaitingForData = false;
									m_oRequestedDataEvent.Set();
									continue;
								}
							}
						}
						else if ((eventData.PayloadHigh & 0xffff) == 7)	// data request result
						{
							if (!PayloadFits(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize, eventData.PayloadLow))
							{
								return false;
							}
							byte[] dateRequestResultData = new byte[eventData.PayloadLow];
							Array.Copy( dataBytes, i+LorneLor.CommonLib.Protocol.EventData.ToBytesSize, dateRequestResultData, 0, (int)eventData.PayloadLow);
							// Data request result: decoded into key/value XML by
							// DataRequestDataToText.
							m_strDataRequestResultData = m_strRequestedData = DataRequestDataToText(dateRequestResultData);
							i += (int)eventData.PayloadLow;
							// unblock commands waiting for this response
							lock (m_waitingForDataLock)
							{
								if (m_bWaitingForData == true)
								{
									m_bWaitingForData = false;
									m_oRequestedDataEvent.Set();
									continue;
								}
							}
						}
						else if ((eventData.PayloadHigh & 0xffff) == 4)	// script msgs
						{
							if (!PayloadFits(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize, eventData.PayloadLow))
							{
								return false;
							}
							// Script messages: the buffer is twice PayloadLow but only PayloadLow
							// bytes are copied, so its second half is zero; dropping every zero
							// byte removes that half and any NULs before UTF-8 decoding.
							byte[] comBytes = new byte[eventData.PayloadLow * 2];
							Array.Copy( dataBytes, i+LorneLor.CommonLib.Protocol.EventData.ToBytesSize, comBytes, 0, (int)eventData.PayloadLow);
							UTF8Encoding encodingUTF8 = new UTF8Encoding();
							System.Collections.Generic.List<byte> byteList = new System.Collections.Generic.List<byte>();
							foreach (byte b in comBytes) {
								if (b != 0)
									byteList.Add(b);
							}

							comBytes = new byte[byteList.Count];
							byteList.CopyTo(comBytes);
							m_strRequestedData = encodingUTF8.GetString(comBytes);
							m_strScriptMsgsData = m_strRequestedData;
							i += (int)eventData.PayloadLow;
						}
						else if ((eventData.PayloadHigh & 0xffff) == 2)	// error msgs
						{
							if (!PayloadFits(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize, eventData.PayloadLow))
							{
								return false;
							}
							byte[] comBytes = new byte[eventData.PayloadLow * 2];
							Array.Copy( dataBytes, i+LorneLor.CommonLib.Protocol.EventData.ToBytesSize, comBytes, 0, (int)eventData.PayloadLow);
							i += (int)eventData.PayloadLow;
							// The argument in the upper 16 bits replaces PayloadLow and
							// PayloadHigh keeps only the ID, so PayloadHigh 0x00050002 is reported
							// as (2, 5, text).
							eventData.PayloadLow = eventData.PayloadHigh >> 16;
							eventData.PayloadHigh &= 0xffff;
							ASCIIEncoding encodingASCII = new ASCIIEncoding();
							m_strRequestedData = encodingASCII.GetString(comBytes);
							m_strErrorMsgsData = m_strRequestedData;
						}
						else if ((eventData.PayloadHigh & 0xffff) == 3)	// registers data
						{
							// Registers: PayloadLow counts 4-byte registers, and the byte count is
							// computed as long so PayloadFits sees the true size even for very
							// large counts.
							if (!PayloadFits(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize, (long)eventData.PayloadLow * 4))
							{
								return false;
							}
							byte[] comBytes = new byte[eventData.PayloadLow * 4];
							Array.Copy( dataBytes, i+LorneLor.CommonLib.Protocol.EventData.ToBytesSize, comBytes, 0, (int)eventData.PayloadLow * 4);
							i += (int)eventData.PayloadLow * 4;
							// From here PayloadLow carries the argument from the upper 16 bits,
							// while PayloadHigh keeps both halves.
							eventData.PayloadLow = eventData.PayloadHigh >> 16;
							if (Raw)
							{
								m_strRequestedData = RegistersRawToXml(comBytes);
							}
							else
							{
								m_strRequestedData = RegistersToXml(comBytes);
							}
							m_strRegistersData = m_strRequestedData;
							// unblock commands waiting for this response
							lock (m_waitingForDataLock)
							{
								if (m_bWaitingForData == true)
								{
									m_bWaitingForData = false;
									m_oRequestedDataEvent.Set();
									continue;
								}
							}
						}
						else if ((eventData.PayloadHigh & 0xffff) == 8)	// calfactors data
						{
							if (!PayloadFits(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize, (long)eventData.PayloadLow * 4))
							{
								return false;
							}
							byte[] comBytes = new byte[eventData.PayloadLow * 4];
							Array.Copy( dataBytes, i+LorneLor.CommonLib.Protocol.EventData.ToBytesSize, comBytes, 0, (int)eventData.PayloadLow * 4);
							i += (int)eventData.PayloadLow * 4;
							eventData.PayloadLow = eventData.PayloadHigh >> 16;
							// Calibration factors are decoded by AtCalFactors.ToXml from
							// PayloadLow 4-byte words.
							AtCalFactors calFactors = new AtCalFactors();
							m_strRequestedData = calFactors.ToXml(comBytes);
							m_strCalFactorsData = m_strRequestedData;
							// unblock commands waiting for this response
							lock (m_waitingForDataLock)
							{
								if (m_bWaitingForData == true)
								{
									m_bWaitingForData = false;
									m_oRequestedDataEvent.Set();
									continue;
								}
							}
						}
						else if ((eventData.PayloadHigh & 0xffff) == 9)	// LII Message
						{
							if (!PayloadFits(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize, eventData.PayloadLow))
							{
								return false;
							}
							byte[] comBytes = new byte[eventData.PayloadLow];
							Array.Copy(dataBytes, i + LorneLor.CommonLib.Protocol.EventData.ToBytesSize, comBytes, 0, (int)eventData.PayloadLow);
							i += (int)eventData.PayloadLow;
							eventData.PayloadLow = eventData.PayloadHigh >> 16;
							// The PayloadLow message bytes are turned into XML by
							// LIIMessageReader.
							LIIMessageReader j2Message = new LIIMessageReader();
							m_strRequestedData = j2Message.ToXml(comBytes);
							m_strLIIMessageData = m_strRequestedData;
							// unblock commands waiting for this response
							lock (m_waitingForDataLock)
							{
								if (m_bWaitingForData == true)
								{
									m_bWaitingForData = false;
									m_oRequestedDataEvent.Set();
									continue;
								}
							}
						}

						// Reached by IDs 2, 4 and 5, by IDs below 10 that have no decoder (with
						// empty text), and by the waited-for types when nobody is waiting.
						OnDataNotify(eventData.PayloadHigh, eventData.PayloadLow, m_strRequestedData);
						Logging.Instance.Log( LogLevel.Trace, "SMCEvent.ExecuteWorkThread() - Data Event: ID: 0x"
							+ (eventData.PayloadHigh & 0xffff).ToString("X") + ", Arg: " + ((int)eventData.PayloadHigh >> 16) + 
							", Payload Low: " + (int)eventData.PayloadLow + "\n"); 
					}
					else
					{
						// Notification records carry no trailing bytes, so the loop moves straight
						// to the next record.
						OnEventNotify(eventData.PayloadHigh, eventData.PayloadLow);
						Logging.Instance.Log( LogLevel.Detail, "SMCEvent.ExecuteWorkThread() - Notification Event: ID: 0x"
							+ (eventData.PayloadHigh & 0xffff).ToString("X") + ", Arg: " + ((int)eventData.PayloadHigh >> 16) + 
							", Payload Low: " + (int)eventData.PayloadLow + "\n"); 
					}
				}

				Logging.Instance.Log( LogLevel.Verbose, "SMCEvent.ExecuteWorkThread() - End Executing Work.\n");
				return true;
			} 
			catch( Exception ex )
			{
				// Any exception, such as a decoder running past its bytes or a missing handler, is
				// logged and turns into false.
				Logging.Instance.Log( "SMCEvent.ExecuteWorkThread() - Exception thrown. Abort.\n" + ex.Message );
				return false;
			}
		}

		/// <summary>
		/// Worker Thread: Terminate
		/// This is called only once by the parent thread to cleanup the worker thread prior to exiting the thread.
		/// </summary>
		/// <returns></returns>
		protected override bool TerminateWorkThread()
		{
			// Closes the connection before the base class finishes its own cleanup.
			Dispose();
			return base.TerminateWorkThread();
		}

		/// <summary>
		/// In scenarios where the user requests the interruption...
		/// </summary>
		/// <param name="pbAbort"></param>
		protected override void InterruptWorkThread(bool pbAbort)
		{
			// Set before the base call so the polling loop in ExecuteWorkThread sees it on its
			// next pass.
			Interrupted = true;
			base.InterruptWorkThread(pbAbort);
		}

		private static bool PayloadFits(byte[] data, long offset, long length)
		{
			// Works in long so PayloadLow up to 4294967295, even times 4, cannot wrap. Example: 20
			// payload bytes and offset 12: length 8 fits (8 <= 20 - 12), length 9 does not.
			return offset >= 0 && length >= 0 && offset <= data.Length && length <= data.Length - offset;
		}

		/// <summary>
		/// Base64 keeps the binary license bytes intact as text.
		/// </summary>
		private string LicenseDataToText(byte[] licenseData)
		{
			// convert to base64
			string temp = Convert.ToBase64String(licenseData);
			return temp;
		}

		/// <summary>
		/// Input layout: one count byte, then for each entry a little-endian 16-bit length and
		/// UTF-8 key, then a length and UTF-8 value. Example: 01, 03 00, 'a' 'b' 'c', 01 00, 'x'
		/// yields one DataValue with key "abc" and text "x".
		/// </summary>
		private string DataRequestDataToText(byte[] dateRequestResultData)
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter wr = new XmlTextWriter(sw);
			wr.Formatting = Formatting.Indented;

			wr.WriteStartDocument();
			wr.WriteStartElement("Data");
			
			MemoryStream ms = new MemoryStream(dateRequestResultData);
			BinaryReader br = new BinaryReader(ms);

			// A single byte, so at most 255 entries; reading past the end throws, which
			// ExecuteWorkThread's catch reports as false.
			byte lengthOfList = br.ReadByte();
			for (int i = 0; i < lengthOfList; ++i) {

				ushort length = br.ReadUInt16();
				// ReadBytes returns fewer bytes instead of throwing if the data ends early.
				byte[] keyBytes = br.ReadBytes(length);
				string keyString = Encoding.UTF8.GetString(keyBytes);

				length = br.ReadUInt16();
				byte[] valueBytes = br.ReadBytes(length);
				string valueString = Encoding.UTF8.GetString(valueBytes);
				wr.WriteStartElement("DataValue");
				wr.WriteAttributeString("key", keyString);
				wr.WriteString(valueString);
				wr.WriteEndElement();
			}

			wr.WriteEndElement();

			return sw.ToString();
		}


		/// <summary>
		/// Writes named elements only for the register indices listed in the switch, each in its
		/// own format; all other indices are left out.
		/// </summary>
		private string RegistersToXml( byte[] regData )
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter wr = new XmlTextWriter(sw);
			wr.WriteStartDocument();
			wr.WriteWhitespace("\r\n");
			wr.WriteStartElement("Data");
			wr.WriteAttributeString("type", "HardwareState");
			// determine revision... 2.0 is same as 1.0 except 2 additional registers, mux ref freq and solid state laser
			bool legacyMux = true;
			// Needs at least 30 registers (120 bytes); with fewer, BitConverter throws and
			// ExecuteWorkThread returns false.
			uint reg28 = System.BitConverter.ToUInt32(regData, 28 * 4);
			uint reg29 = System.BitConverter.ToUInt32(regData, 29 * 4);
			// A nonzero upper half in register 28 or 29 marks the newer layout (rev 2.0);
			// otherwise the dump is read as the legacy layout.
			if ((reg28 & 0xffff0000) != 0 || (reg29 & 0xffff0000) != 0)
			{
				legacyMux = false;
			}
			if (legacyMux)
			{
				wr.WriteAttributeString("rev", "1.0");
			}
			else
			{
				wr.WriteAttributeString("rev", "2.0");
			}
			for ( int i = 0; i < regData.Length/4; i++)
			{
				bool uintRegister = false;
				bool ushortRegister = false;
				bool shortRegister = false;
				bool lowHighStarStarRegister = false;
				bool highLowUShortRegister = false;
				bool signExtentionRegister = false;
				uint u = 0;
				uint temp=0;
				int byteOffset = i * 4;

				// In the legacy layout registers 15 to 40 sit one word earlier, so XDAC (19) is
				// read at byte 72 instead of 76.
				if ((legacyMux) && (i >= 15) && (i <= 40))
				{
					// shift up by 4 bytes
					byteOffset -= 4;
				}

				string KeyName = "RegName";
				bool RegisterNotUsed = false;
				// Each case either names the register and sets a format flag applied after the
				// switch, or writes its own elements and uses continue to skip that step.
				switch (i)
				{
					case 7: KeyName = "ServoStatus"; 
						uintRegister = true;
						break;
					case 19: KeyName = "XDAC"; 
						lowHighStarStarRegister = true;
						signExtentionRegister = true;
						break; 
					case 20: KeyName = "YDAC"; 
						lowHighStarStarRegister = true;
						signExtentionRegister = true;
						break; 
					case 21: KeyName = "ZDAC"; 
						lowHighStarStarRegister = true;
						signExtentionRegister = true;
						break; 
					case 22: KeyName = "A1DAC"; 
						ushortRegister = true;
						break; 
					case 23: KeyName = "A2DAC"; 
						ushortRegister = true;
						break; 
					case 25: KeyName = "XY2Chan1"; 
						lowHighStarStarRegister = true;
						signExtentionRegister = true;
						break; 
					case 26: KeyName = "XY2Chan2"; 
						lowHighStarStarRegister = true;
						signExtentionRegister = true;
						break; 
					case 27: KeyName = "XY2Chan3"; 
						lowHighStarStarRegister = true;
						signExtentionRegister = true;
						break; 
					case 28: KeyName = "XY2Status"; 
						uintRegister = true;
						break;
					case 29: 
						if (legacyMux)
							continue;
						KeyName = "LaserTiming"; 
						// Laser timing is the upper 16 bits of the word (bytes 2 and 3,
						// little-endian).
						ushort delay = System.BitConverter.ToUInt16(regData, byteOffset + 2);
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString(KeyName, delay.ToString());
						continue;
					case 30: KeyName = "LaserPower";
						ushortRegister = true;
						break;
					case 32: KeyName = "MOTFPosition";
						lowHighStarStarRegister = true;
						break;
					case 34: KeyName = "MOTF1Position";
						lowHighStarStarRegister = true;
						break;
					case 10: KeyName = "GSBStatus"; 
						uintRegister = true;
						break;
					case 33: 
						// Register 33 is written whole and then split into fields: IN is bits 0-3,
						// OUT bits 10-13, Interlock bits 6-9.
						temp = System.BitConverter.ToUInt32(regData, byteOffset);
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("DIO", "0x" + temp.ToString("X"));
						u = temp & 0x0f;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("DIO.IN", "0x" + u.ToString("X"));
						u = (temp & 0x3c00) >> 10;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("DIO.OUT", "0x" + u.ToString("X"));
						// Control places bits 14-16 above bit 4, for example temp 0x4010 gives (1
						// << 1) | 1 = 3.
						u = (temp & 0x1c000) >> 14;
						u <<= 1;
						if ((temp & 0x10) != 0)
							u |= 0x1;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("DIO.Control", "0x" + u.ToString("X"));
						u = (temp & 0x3c0) >> 6;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("DIO.Interlock", "0x" + u.ToString("X"));
						continue;
					case 38: KeyName = "XVectCmd"; 
						lowHighStarStarRegister = true;
						break;
					case 39: KeyName = "YVectCmd"; 
						lowHighStarStarRegister = true;
						break;
					case 40: KeyName = "ZVectCmd"; 
						lowHighStarStarRegister = true;
						break;
					case 41: 
						if (legacyMux)
							continue;
						temp = System.BitConverter.ToUInt32(regData, byteOffset);
						// The low and high halves of the word become two separate hex elements.
						u = temp & 0xffff;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("AuxIO_Ana1", "0x" + u.ToString("X"));
						u = (temp & 0xffff0000) >> 16;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("AuxIO_Ana2", "0x" + u.ToString("X"));
						continue;
					case 42: 
						if (legacyMux)
							continue;
						temp = System.BitConverter.ToUInt32(regData, byteOffset);
						u = temp & 0xffff;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("AuxIO_DIn", "0x" + u.ToString("X"));
						u = (temp & 0xffff0000) >> 16;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("AuxIO_DOut", "0x" + u.ToString("X"));
						continue;
					case 1: 
						temp = System.BitConverter.ToUInt32(regData, byteOffset);
						u = temp & 0xffff;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("FpgaConfig", "0x" + u.ToString("X"));
						u = (temp & 0xffff0000) >> 16;
						wr.WriteWhitespace("\r\n\t");
						wr.WriteElementString("AuxIO_ID", "0x" + u.ToString("X"));
						continue;
					case 15: 
						// for non-legacy cards, add in MUX Frequency
						if (legacyMux)
						{
							// Legacy cards have no MUX frequency register, so index 15 is left
							// out.
							RegisterNotUsed = true;
							break;
						}
						KeyName = "MOTFFrequency";
						ushortRegister = true;
						break;
					case 35:
						KeyName = "JobTimer";
						highLowUShortRegister = true;
						break;
					default: 
						RegisterNotUsed = true;
						break;
				} //end switch

				if (!RegisterNotUsed)
				{
					wr.WriteWhitespace("\r\n\t");
					if (uintRegister)
					{
						uint ui = System.BitConverter.ToUInt32(regData, byteOffset);
						wr.WriteElementString(KeyName, "0x" + ui.ToString("X"));
					}
					else if (ushortRegister)
					{
						// Only the low 16 bits of the word are shown, in decimal.
						ushort us = System.BitConverter.ToUInt16(regData, byteOffset);
						wr.WriteElementString(KeyName, us.ToString());
					}
					else if (shortRegister)
					{
						Int16 ss = System.BitConverter.ToInt16(regData, byteOffset);
						wr.WriteElementString(KeyName, ss.ToString());
					}
					else if (lowHighStarStarRegister)
					{
						// Read as a signed 32-bit value; with signExtentionRegister it is first
						// narrowed according to the controller type.
						int I = System.BitConverter.ToInt32(regData, byteOffset);
						uint temp3 = System.BitConverter.ToUInt32(regData, byteOffset);
						uint temp4 = 0;
						if (signExtentionRegister)
						{
							switch(controllerType)
							{
								case ControllerType.XY2_100:
									// XY2_100 uses the low 16 bits as a signed value.
									I = System.BitConverter.ToInt16(regData, byteOffset);
									break;
								case ControllerType.XY2_100_IR:
									// XY2_100_IR holds a 20-bit value: bit 19 is copied into bits
									// 20 to 31. Example: 0x000FFFFF becomes 0xFFFFFFFF, that is
									// -1, while 0x0007FFFF stays positive.
									temp4 = temp3 & 0x80000;
									for ( ushort j = 20 ; j < 32 ; j++)
									{
										temp3 &= ~(0x01u << j);
										temp3 |= temp4 <<  (j - 19);
									}
									// The widened word is written back into regData so it can be
									// reread as Int32; this changes the buffer passed in.
									regData[byteOffset] = (byte) (temp3 & 0xFF);
									regData[byteOffset + 1] = (byte) ((temp3 >> 8) & 0xFF);
									regData[byteOffset + 2] = (byte) ((temp3 >> 16) & 0xFF);
									regData[byteOffset + 3] = (byte) ((temp3 >> 24) & 0xFF);
									I = System.BitConverter.ToInt32(regData, byteOffset);
									break;
								case ControllerType.XY2_100_D:
									// XY2_100_D does the same for a 24-bit value, copying bit 23
									// into bits 24 to 31.
									temp4 = temp3 & 0x800000;
									for ( ushort j = 24 ; j < 32 ; j++)
									{
										temp3 &= ~(0x01u << j);
										temp3 |= temp4 <<  (j - 23);
									}
									regData[byteOffset] = (byte) (temp3 & 0xFF);
									regData[byteOffset + 1] = (byte) ((temp3 >> 8) & 0xFF);
									regData[byteOffset + 2] = (byte) ((temp3 >> 16) & 0xFF);
									regData[byteOffset + 3] = (byte) ((temp3 >> 24) & 0xFF);
									I = System.BitConverter.ToInt32(regData, byteOffset);
									break;
								// RTC5 and any other controller type keep the full 32-bit value.
								case ControllerType.RTC5:
								default:
									break;
							}
						}
						// Written in decimal; MOTFPosition is also repeated as MOTF0Position with
						// the same value.
						wr.WriteElementString( KeyName, I.ToString() );
						// insert MOTF0 position for convinience
						if (0 == String.Compare("MOTFPosition", KeyName))
						{
							wr.WriteWhitespace("\r\n\t");
							KeyName = "MOTF0Position";
							wr.WriteElementString( KeyName, I.ToString() );
						}
					}
					else if (highLowUShortRegister)
					{
						// JobTimer is shown as the whole unsigned 32-bit word in decimal.
						uint ui = System.BitConverter.ToUInt32(regData, byteOffset);
						wr.WriteElementString(KeyName, ui.ToString());
					}
				}
			} //end for
			wr.WriteWhitespace("\r\n");
			wr.WriteEndElement();
			wr.WriteEndDocument();

			return sw.ToString();
		}


		private string RegistersRawToXml( byte[] regData )
		{
			StringWriter sw = new StringWriter();
			XmlTextWriter wr = new XmlTextWriter(sw);
			wr.WriteStartDocument();
			wr.WriteWhitespace("\r\n");
			wr.WriteStartElement("Data");
			wr.WriteAttributeString("type", "HardwareState");
			wr.WriteAttributeString("rev", "1.0");
			for ( int i = 0; i < regData.Length; i+=4)
			{
				// Produces reg0, reg1 and so on with each word's unsigned decimal value; register
				// payloads are PayloadLow * 4 bytes, so every read has four bytes.
				int u = i == 0 ? 0 : i/4;
				wr.WriteWhitespace("\r\n\t");
				uint temp = System.BitConverter.ToUInt32(regData, i);
				wr.WriteElementString("reg" + u.ToString(), temp.ToString());
			} //end for
			wr.WriteWhitespace("\r\n");
			wr.WriteEndElement();
			wr.WriteEndDocument();

			return sw.ToString();
		}

		/// <summary>
		/// Used to notify anyone waiting on the WaitingForDataEvent about some sort of error so that
		/// the request can fail rather than time out
		/// </summary>
		public void ErrorNotify(uint errCode, string errMsg)
		{
			// Data type 1 goes in the payload-high slot and the error code in payload low, so
			// handlers see it like a data event with ID 1; it does not set m_oRequestedDataEvent.
			uint datatype = 1;  // 1 - error packet
			OnDataNotify(datatype, errCode, errMsg);
		}

		#endregion
	}
}
