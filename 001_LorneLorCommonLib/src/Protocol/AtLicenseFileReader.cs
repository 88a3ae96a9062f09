/*
 * Unpacks a license file message from bytes. The layout is the four-byte ID 1128, a four-byte Key,
 * a one-byte read-request flag, a four-byte data length and then that many data bytes, so the
 * header is 13 bytes in all. The properties hold the decoded values and can also be set directly.
 */
using System;
using System.Xml.Serialization;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// AtLicenseFileReader is for unpacking a license file message.
	/// </summary>
	public class AtLicenseFileReader
	{
		public static readonly int ID = 1128;
		private int key;
		private byte[] licenseFileData;
		private bool isReadRequest;

		public bool IsReadRequest
		{
			get{ return this.isReadRequest; }
			set{ this.isReadRequest = value; }
		}

		public byte[] LicenseFileData
		{
			get{ return this.licenseFileData; }
			set{ this.licenseFileData = value; }
		}

		
		public int Key
		{
			get{ return this.key; }
			set{ this.key = value;}
		}

		public AtLicenseFileReader()
		{}

		public AtLicenseFileReader(byte[] pbyteData)
		{
			int index = 4;

			//Read the Key
			this.Key = BitConverter.ToInt32(pbyteData, index);
			index += 4;

			this.isReadRequest = BitConverter.ToBoolean(pbyteData, index);
			index += 1;

			int licenseFileDataLength = BitConverter.ToInt32(pbyteData, index);
			index += 4;

			// The length must fit in what follows the 13-byte header. A 20-byte message leaves 7
			// bytes, so a length of 7 is accepted, while 8 or any negative value throws.
			if(licenseFileDataLength < 0 || licenseFileDataLength > pbyteData.Length - index)
			{
				throw new ArgumentException("License file data length exceeds message size.", "pbyteData");
			}
			
			this.LicenseFileData = new byte[ licenseFileDataLength ];
			Array.Copy(pbyteData, index, this.LicenseFileData, 0, licenseFileDataLength);		
		}

	}
}
