using System;
using System.Text;
using System.Xml;

using System.Net;
using LorneLor.CommonLib.Extension;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// SysInfoData banfile management object.
	/// </summary>
	public class SysInfoReader : BaseConfig, IBaseXmlReader
	{
		#region Constant Public Members

		/// <summary>
		/// Opcode - 2 bytes
		/// </summary>
		public const uint Opcode=1;

		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Indicates available to start a new job
		/// </summary>
		public const uint	State_Available=0;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Indicates busy with another TCP client with same scanner ID
		/// </summary>
		public const uint	State_ClientTCP=0x01;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Indicates busy with a serial client
		/// </summary>
		public const uint	State_ClientSerial=0x02;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Indicates busy with a local client
		/// </summary>
		public const uint	State_ClientLocal=0x04;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Indicates restarting the scan system
		/// </summary>
		public const uint	State_Restarting=0x08;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Indicates waiting to respond waiting for the kernel thread to do the process
		/// </summary>
		public const uint	State_Waiting=0x10;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Indicates the scan system will pause the operation
		/// </summary>
		public const uint	State_Pausing=0x20;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Indicates communications are not connected to the scan system
		/// </summary>
		public const uint	State_WaitingTCP=0x40;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Critical non-recoverable issue.  No communications will 
		/// occur other than the SysInfo packet
		/// </summary>
		public const uint	State_NotAvailable=0x80;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// The system is busy from a kernel error.  No communications will
		/// occur other than the SysInfo packet.
		/// </summary>
		public const uint	State_Error=0x100;
		/// <summary>
		/// Scanner state used in the remote controlling SMC client.
		/// This is a result of the scan system response.
		/// Use to indicate the Scanner Object is not found
		/// Instead of creating two different status enumerations, this 
		/// is to be only used for the ScanStatus...
		/// </summary>
		public const uint State_NotFound = 0x200;

		/// <summary>
		/// The next bit after State_NotFound. Each non-zero state is a distinct bit, so a state
		/// code can be tested with a mask; State_Available is 0 and means no bit is set.
		/// </summary>
		public const uint State_FPGAFirmwareError = 0x400;

		#endregion

		#region Public Members
		#endregion

		#region Public Methods

		#endregion		

		#region Public Properties

		/// <summary>
		/// Default file name if saved from the SMCApp.  This can be changed when called Save()
		/// </summary>
		override public String DefaultFileName
		{
			get { return m_strDefaultFileName; }
		}

		/// <summary>
		/// Object type that is contained in the XML file and set as an attribute in the Data tag.
		/// </summary>		
		override public String Type
		{
			get { return m_strType; }
		}

		/// <summary>
		/// Display name to use in any ListBox used to identify this object
		/// </summary>
		public static String DisplayName
		{
			// Static and backed by a constant, so every instance shows the same name.
			get { return m_strDisplayName; }
		}

		/// <summary>
		/// Object version that is contained in the XML file and set as an attribute in the Data tag.
		/// </summary>
		override public String Version
		{
			get { return m_strVersion; }
		}

		/// <summary>
		/// Gets and sets the StreamVersion
		/// </summary>
		public String StreamVersion
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_byteStreamVersion.ValueLength(0, m_byteStreamVersion.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_byteStreamVersion, 0, liLength));
			}
			// The setter stores the string's ASCII bytes with no terminator or padding; ToBytes
			// pads the slot. Characters outside ASCII become '?' and null throws. The constructor
			// takes the number after '=' from this text to pick the layout.
			set { m_byteStreamVersion = new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the ManufactureSerialNumber.
		/// </summary>
		public String ManufactureSerialNumber
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_byteManufactureSerialNumber.ValueLength(0, m_byteManufactureSerialNumber.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_byteManufactureSerialNumber, 0, liLength));
			}
			// The setters keep the string's length, so it must fit the slot ToBytes reserves: 16
			// here, 12 for version strings, 64 for the storage path, 17 for the MAC and 16 for the
			// head serial.
			set { m_byteManufactureSerialNumber = new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the PlatformVersion.
		/// Should not be able to change this value...
		/// </summary>
		public String PlatformVersion
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_bytePlatformVersion.ValueLength(0, m_bytePlatformVersion.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_bytePlatformVersion, 0, liLength));
			}
			set { m_bytePlatformVersion=new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the ApplicationVersion.
		/// Should not be able to change this value...
		/// </summary>
		public String ApplicationVersion
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_byteApplicationVersion.ValueLength(0, m_byteApplicationVersion.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_byteApplicationVersion, 0, liLength));
			}
			set { m_byteApplicationVersion=new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the ApplicationVersionNum.
		/// </summary>
		public int ApplicationVersionNum
		{		
			// Derived from ApplicationVersion on every read, e.g. "6.0.0" gives 600.
			get
			{
				//return converted string version e.g. 6.0.0 to int
				return VersionToInt(ApplicationVersion);
			}
			// Assigned values are discarded; change ApplicationVersion instead.
			set
			{

			}
		}

		/// <summary>
		/// Joins the leading digits of the first three version components, e.g. 6.0.0 to 600.
		/// </summary>
		private static int VersionToInt(String pstrVersion)
		{
			// Each of the first three parts gives its leading digits, or "0" if it has none or is
			// missing. e.g. "4.12.3b" gives 4123, "1.0" gives 100, "rc1.2" gives 20 and an empty
			// string gives 0. Convert.ToInt32 throws when the joined digits exceed int.MaxValue.
			String[] lastrParts = pstrVersion.Split('.');
			StringBuilder lsbDigits = new StringBuilder();
			for (int i = 0; i < 3; i++)
			{
				String lstrPart = i < lastrParts.Length ? lastrParts[i] : "";
				int liLen = 0;
				while (liLen < lstrPart.Length && lstrPart[liLen] >= '0' && lstrPart[liLen] <= '9')
					liLen++;
				lsbDigits.Append(liLen > 0 ? lstrPart.Substring(0, liLen) : "0");
			}
			return Convert.ToInt32(lsbDigits.ToString());
		}

		/// <summary>
		/// Filled only from version 2 packets and later; otherwise it keeps its default.
		/// </summary>
		public String ObjectExtensionVersion
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_byteObjectExtensionVersion.ValueLength(0, m_byteObjectExtensionVersion.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_byteObjectExtensionVersion, 0, liLength));
			}
			set { m_byteObjectExtensionVersion=new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		public String FPGAFirmwareVersion
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_byteFPGAFirmwareVersion.ValueLength(0, m_byteFPGAFirmwareVersion.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_byteFPGAFirmwareVersion, 0, liLength));
			}
			// After a version 3 packet this holds the integer's decimal text. ToBytes and the
			// controller type check both rely on it starting with digits.
			set { m_byteFPGAFirmwareVersion=new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the StateCode.
		/// </summary>
		public UInt32 StateCode
		{
			get { return m_uiStateCode; }
			set { m_uiStateCode = value; }
		}

		/// <summary>
		/// Gets and sets the LastError.
		/// </summary>
		public UInt32 LastError
		{
			get { return m_uiLastError; }
			set { m_uiLastError = value; }
		}

		/// <summary>
		/// Gets and sets the PermStoragePath.
		/// </summary>
		public String PermStoragePath
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_bytePermStoragePath.ValueLength(0, m_bytePermStoragePath.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_bytePermStoragePath, 0, liLength));
			}
			set { m_bytePermStoragePath=new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the USBStoragePath.
		/// </summary>
		public String USBStoragePath
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_byteUSBStoragePath.ValueLength(0, m_byteUSBStoragePath.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_byteUSBStoragePath, 0, liLength));
			}
			set { m_byteUSBStoragePath=new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the FreeTempStorage.
		/// </summary>
		public UInt32 FreeTempStorage
		{
			get { return m_uiFreeTempStorage; }
			set { m_uiFreeTempStorage = value; }
		}

		/// <summary>
		/// Gets and sets the FreePermStorage.
		/// </summary>
		public UInt32 FreePermStorage
		{
			get { return m_uiFreePermStorage; }
			set { m_uiFreePermStorage = value; }
		}

		/// <summary>
		/// Gets and sets the FreeUSBStorage.
		/// </summary>
		public UInt32 FreeUSBStorage
		{
			get { return m_uiFreeUSBStorage; }
			set { m_uiFreeUSBStorage = value; }
		}

		/// <summary>
		/// Gets and sets the NodeMACAddress.
		/// </summary>
		public String NodeMACAddress
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_byteMACAddress.ValueLength(0, m_byteMACAddress.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_byteMACAddress, 0, liLength));
			}
			set { m_byteMACAddress=new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the NetMask.
		/// Should not be able to change this value...
		/// </summary>
		public IPAddress NetMask
		{
			get { return m_ipNetMask; }
			set { m_ipNetMask = value; }
		}

		/// <summary>
		/// Gets and sets the NetAssignType.
		/// </summary>
		public UInt32 NetAssignType
		{
			get { return m_uiNetAssignType; }
			set { m_uiNetAssignType = value; }
		}

		/// <summary>
		/// Gets and sets the Address.
		/// </summary>
		public IPAddress Address
		{
			get { return m_ipAddress; }
			set { m_ipAddress = value; }
		}

		/// <summary>
		/// Gets and sets the ConnectedAddress.
		/// </summary>
		public IPAddress ConnectedAddress
		{
			get { return m_ipConnectedAddress; }
			set { m_ipConnectedAddress = value; }
		}

		/// <summary>
		/// Gets and sets the FriendlyName.
		/// </summary>
		public String FriendlyName
		{
			get 
			{ 
				// Since the unicode encoding of 00 00 is the same as the ASCII encoding of 00 00 this
				// does not contain any data, but does contain a blank ending 00 00 marker that is
				// confusing the System.Text.Encode...trying to get the ASCII... so used Type conversion to solve

				// Optimized for memory and speed...
				byte[] temp=System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.ASCII, m_byteFriendlyName);
				
				// Encoding.Convert turns each UTF-16 character into one ASCII byte, e.g. the 18
				// bytes of "SMCDevice" become 9. The value is then cut at the terminator and
				// trailing NULs are trimmed. Non-ASCII characters come back as '?'.
				return (System.Text.Encoding.ASCII.GetString(temp, 0, temp.ValueLength(0, temp.Length, System.Text.Encoding.ASCII)).TrimEnd("\x00".ToCharArray()));
			}
			// Stored as UTF-16, two bytes per character, so a name longer than 40 characters
			// overflows the 80-byte slot in ToBytes.
			set { m_byteFriendlyName = new System.Text.UnicodeEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the ConnectedJobName.
		/// </summary>
		public String ConnectedJobName
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				byte[] temp=System.Text.Encoding.Convert(System.Text.Encoding.Unicode, System.Text.Encoding.ASCII, m_byteConnectedJobName);

				// Same conversion as FriendlyName, but trailing NULs are not trimmed.
				return (System.Text.Encoding.ASCII.GetString(temp, 0, temp.ValueLength(0, temp.Length, System.Text.Encoding.ASCII)));
			}
			set { m_byteConnectedJobName=new System.Text.UnicodeEncoding().GetBytes(value); }
		}

		/// <summary>
		/// Gets and sets the TCPPortNumber.
		/// </summary>
		public UInt64 TCPPortNumber
		{
			// Held as 64 bits because the stream slot is 8 bytes wide.
			get { return m_ulTCPPortNumber; }
			set { m_ulTCPPortNumber = value; }
		}

		/// <summary>
		/// Gets and sets the MarkHeadSerialNumber.
		/// Should not be able to change this value...
		/// </summary>
		public String MarkHeadSerialNumber
		{
			get 
			{ 
				// Find length of data when using Zero byte ending
				int liLength=m_byteMarkHeadSerialNumber.ValueLength(0, m_byteMarkHeadSerialNumber.Length, System.Text.Encoding.ASCII);

				return (System.Text.Encoding.ASCII.GetString(m_byteMarkHeadSerialNumber, 0, liLength));
			}
			set { m_byteMarkHeadSerialNumber=new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		#endregion	

		#region Public Methods		

        #region IBaseXMLReader Members

        /// <summary>
        /// Reads in a banfile from the passed string
        /// </summary>
        /// <param name="poData">File handler.</param>
        public void FromXML(System.IO.StreamReader poData)
        {
            XmlTextReader xmlRead = new XmlTextReader(poData);

            FromXML(xmlRead);

            xmlRead.Close();
        }

        /// <summary>
        /// Reads in a banfile from the passed string
        /// </summary>
        /// <param name="pstrData">String of banfile data.</param>
        public void FromXML(String pstrData)
        {
            // Create a read and write stream to be passed to main method
            System.IO.StringReader lsrRead = new System.IO.StringReader(pstrData);

            // Create an XmlTextReader for the passed string 
            XmlTextReader xmlRead = new XmlTextReader(lsrRead);

            // Call main method
            FromXML(xmlRead);

            xmlRead.Close();
            lsrRead.Close();
        }

        /// <summary>
        /// Reads in an banfile from the given XmlTextReader
        /// </summary>
        /// <param name="pxmlRead">Initialized XmlTextReader.</param>
        public void FromXML(XmlTextReader pxmlRead)
        {
            // Cycle through nodes until the end of the data
            while (true)
            {
                // The loop only checks the type attribute of each Data element and steps past
                // every other node. It ends when Read returns false at the end of the input.
                if (pxmlRead.NodeType == XmlNodeType.Element)
                {
                    // check for start node named Data..all items contained within this object
                    if (pxmlRead.Name == "Data")
                    {
                        // Make sure this is a SysInfoData object we are parsing of type and version
                        string lstrType = pxmlRead.GetAttribute("type");
                        // A Data element without a type attribute yields null here and throws
                        // NullReferenceException; a different type throws FormatException. The
                        // version attribute is not checked.
                        if (lstrType.CompareTo(Type) != 0)
                            throw new FormatException("Parsing " + lstrType + " when expecting " + Type);
                        pxmlRead.Read();
                    }
                    else
                        pxmlRead.Read();
                }
                else if (!pxmlRead.Read())
                    break;
            }
        }

        #endregion

        #endregion
        #region Constructors

        /// <summary>
        /// Creates the banfile object.
        /// </summary>
        public SysInfoReader() : base() {}

		#endregion

		#region Protected Data Members

		private uint m_uiStateCode=0;
		private uint m_uiLastError=0;
		private uint m_uiFreeUSBStorage=0;

		private String m_strDefaultFileName = "";
		private String m_strType="SysInfoData";
		private String m_strVersion="1.0";

		/// <summary>
		/// This default header makes a new object serialize in, and read back as, the version 3
		/// layout.
		/// </summary>
		protected byte[] m_byteStreamVersion=new System.Text.ASCIIEncoding().GetBytes("StreamVersion=3");
		protected byte[] m_byteManufactureSerialNumber=new System.Text.ASCIIEncoding().GetBytes("0000000000000000");
		protected byte[] m_bytePlatformVersion=new System.Text.ASCIIEncoding().GetBytes("4.2-");
		protected byte[] m_byteApplicationVersion=new System.Text.ASCIIEncoding().GetBytes("1.0.0");
		protected byte[] m_byteObjectExtensionVersion=new System.Text.ASCIIEncoding().GetBytes("1.0.0");
		/// <summary>
		/// Must stay a decimal string, because ToBytes converts it with Convert.ToUInt64.
		/// </summary>
		protected byte[] m_byteFPGAFirmwareVersion=new System.Text.ASCIIEncoding().GetBytes("20060101");
		protected byte[] m_bytePermStoragePath=new System.Text.ASCIIEncoding().GetBytes("");
		protected byte[] m_byteUSBStoragePath=new System.Text.ASCIIEncoding().GetBytes("");

		private uint m_uiFreeTempStorage=24000;
		private uint m_uiFreePermStorage=32000;

		/// <summary>
		/// 17 characters, exactly filling the MAC slot.
		/// </summary>
		protected byte[] m_byteMACAddress=new System.Text.ASCIIEncoding().GetBytes("00:00:00:00:00:00");

		private System.Net.IPAddress		m_ipNetMask=System.Net.IPAddress.Parse("255.255.255.255");

		private uint m_uiNetAssignType=1;

		private System.Net.IPAddress		m_ipAddress=System.Net.IPAddress.Parse("127.0.0.1");

		private System.Net.IPAddress		m_ipConnectedAddress=System.Net.IPAddress.Parse("0.0.0.0");

		/// <summary>
		/// UTF-16 like the wire format: 18 bytes for "SMCDevice" in an 80-byte slot.
		/// </summary>
		protected byte[] m_byteFriendlyName=new System.Text.UnicodeEncoding().GetBytes("SMCDevice");

		protected byte[] m_byteConnectedJobName=new System.Text.UnicodeEncoding().GetBytes("");

		private UInt64 m_ulTCPPortNumber=8631;

		protected byte[] m_byteMarkHeadSerialNumber=new System.Text.ASCIIEncoding().GetBytes("0000000000000000");
		
		private const string m_strDisplayName = "System Information";

		#endregion
	}
}
