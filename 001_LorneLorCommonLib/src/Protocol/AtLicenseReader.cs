/*
 * Unpacks a license message laid out as ID 1127, Key, a one-byte read-request flag, a data length
 * and the license bytes, at offsets 0, 4, 8, 9 and 13. The ID is skipped when reading. The
 * properties hold the results and can be assigned directly.
 */
using System;
using System.Xml.Serialization;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// LicenseReader is for unpacking a license which was transferred using the XML "Licenses" node.
	/// </summary>
	public class AtLicenseReader
	{
		public static readonly int ID = 1127;
		private int key;
		private byte[] licenseData;
		private bool isReadRequest;

		public bool IsReadRequest
		{
			get{ return this.isReadRequest; }
			set{ this.isReadRequest = value; }
		}

		public byte[] LicenseData
		{
			get{ return this.licenseData; }
			set{ this.licenseData = value; }
		}

		
		public int Key
		{
			get{ return this.key; }
			set{ this.key = value;}
		}

		public AtLicenseReader()
		{}

		public AtLicenseReader(byte[] pbyteData)
		{
			int index = 4;

			//Read the Key
			this.Key = BitConverter.ToInt32(pbyteData, index);
			index += 4;

			this.isReadRequest = BitConverter.ToBoolean(pbyteData, index);
			index += 1;

			int licenseDataLength = BitConverter.ToInt32(pbyteData, index);
			index += 4;

			// A negative length, or one larger than the bytes after offset 13, throws instead of
			// reading past the buffer; a length of zero gives an empty array.
			if(licenseDataLength < 0 || licenseDataLength > pbyteData.Length - index)
			{
				throw new ArgumentException("License data length exceeds message size.", "pbyteData");
			}
			
			this.LicenseData = new byte[ licenseDataLength ];
			Array.Copy(pbyteData, index, this.LicenseData, 0, licenseDataLength);		
		}

	}
}
