using System;
using System.IO;
using LorneLor.CommonLib.Extension;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// Base Configuration class, defines base data to be
	///	transmitted or recieved through an Ethernet packet.
	/// </summary>
	public abstract class BaseConfig
	{
		/// <summary>
		/// Size of IP address as byte array.
		/// </summary>
		public static int iIPLength = 8;

		/// <summary>
		/// String containing the server's user-defined name.
		/// </summary>
		protected string		m_strServerName		= "";

		/// <summary>
		/// Server MAC address string.
		/// </summary>
		protected string		macAddress			= "";

		/// <summary>
		/// Default constructor for BaseConfig.
		/// </summary>
		protected BaseConfig()
		{
		}

		/// <summary>
		/// Get default file name used when saving the data.
		/// </summary>
		public abstract string DefaultFileName
		{
			// Implementations supply the file name used when this configuration is saved.
			get;
		}

		/// <summary>
		/// Get File Definition XML Data Type Name (ex. Platform)
		///			 Used to Identify XML Data Type when saving file.
		/// </summary>
		public abstract string Type
		{
			// Type and Version are written into the saved XML header so that a reader can tell the
			// data type.
			get;
		}

			/// <summary>
		/// Get File Definition XML Data Type Version
		///			 Used to Identify XML Data Type when saving file.
		/// </summary>
		public abstract string Version
		{
			get;
		}

		/// <summary>
		/// Get User-defined server name.
		/// </summary>
		public string ServerName
		{
			get
			{
				// Only settable through the protected field; the empty string default means the
				// value is never null unless a subclass assigns null.
				return m_strServerName;
			} /* get */
		}

		/// <summary>
		/// Get MAC address string.
		/// </summary>
		public string MACAddressString
		{
			get
			{
				return macAddress;
			} /* get */
		}
	}
}
