using System;
using System.Collections;
using System.Text;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>
	/// AtUpdateReader contains functions to parse AtUpdate Ethernet packets.
	/// </summary>
	public class AtUpdateReader
	{
		/// <summary>AtUpdate Ethernet packet type ID (0x45B).			  </summary>
		public static readonly int ID = 0x45B;

		/// <summary>List of filenames before AtUpdate Command.</summary>
		protected ArrayList m_lstFilenames	   = new ArrayList();

		/// <summary>Additional information sent with the AtUpdate Command.</summary>
		protected String	m_strAdditionalInfo = "";

		/// <summary>
		/// Default constructor for AtUpdateReader.
		/// </summary>
		public AtUpdateReader()
		{
		}

		/// <summary>
		/// Constructor for AtUpdateReader based upon Ethernet packet contents.
		/// </summary>
		/// <param name="pbyteData">Ethernet packet contents; parsing starts after the first four bytes.</param>
		public AtUpdateReader(byte[] pbyteData)
		{
			// The first four bytes are skipped without being read; the additional-info length
			// prefix starts at offset 4.
			int iIndex = 4;
			int iLength = 0;

			// A packet too short to hold the length prefix leaves the filename list empty and
			// AdditionalInfo as "".
			if (pbyteData.Length - iIndex < 4)
				return;
			iLength = BitConverter.ToInt32(pbyteData, iIndex);
			iIndex += 4;
			// A zero or negative length means no additional info, and parsing goes straight on to
			// the filename entries.
			if (iLength > 0)
			{
				if (iLength > pbyteData.Length - iIndex)
					return;
				AdditionalInfo = Encoding.ASCII.GetString(pbyteData,iIndex,iLength);
				iIndex += iLength;
			}
			// Each entry is a 4-byte length followed by that many ASCII bytes; a leftover tail of
			// fewer than four bytes is ignored.
			while (pbyteData.Length - iIndex >= 4)
			{
				iLength = BitConverter.ToInt32(pbyteData,iIndex);
				iIndex += 4;
				// A negative length or one that overruns the buffer stops the parsing, and the
				// names already read are kept.
				if (iLength < 0 || iLength > pbyteData.Length - iIndex)
					break;
				string strFilename = Encoding.ASCII.GetString(pbyteData,iIndex,iLength);
				iIndex += iLength;
				// Zero-length entries are consumed but not added, so the list holds only non-empty
				// names.
				if (strFilename.Length > 0)
				{
					m_lstFilenames.Add(strFilename);
				}
			}
		}

		/// <summary>
		/// Gets a list of filenames to be updated.
		/// </summary>
		public ArrayList FileNames
		{
			get
			{
				return m_lstFilenames;
			} /* get */
		}

		/// <summary>
		/// Gets/sets the command that may indicate where to apply or
		/// where to write the updated file.
		/// </summary>
		public String AdditionalInfo
		{
			get
			{
				return m_strAdditionalInfo;
			} /* get */
			set
			{
				m_strAdditionalInfo = value;
			} /* set */
		}
	}
}
