/*
 * Holds lens-correction parameters and moves them between three forms: a fixed-layout byte packet,
 * an XML fragment and a key=value text file. The byte-array constructor and ToBytes mirror each
 * other field by field in the same order, so a field added or moved must change in both. The text
 * file carries only the name, aperture, focal length, the three K factors and the 3D mode, and
 * FromFile and ToFile share those key names. The table offsets, gains, rotations and calibrate
 * flag travel only in the byte packet and XML. FindLensFile and GetPrivateString find a lens file
 * in a folder by the value on its name= line.
 */
using System;
using System.IO;
using System.Xml;
using System.Security;
using System.Xml.Serialization;
using System.Globalization;

using LorneLor.CommonLib.Extension;

namespace LorneLor.CommonLib.Protocol
{				
	/// <summary>
	/// Contains all parameters common between AutoCal, CamMgr 
	///	and the terminal for lens correction.
	/// </summary>
	public class LensConfigData : LensConfigReader, IBaseXmlWriter, IByteData
	{
		// We need to provide US-culture by creating our own culture-class. 
		private CultureInfo usCulture = new CultureInfo("en-US", false);

		/// <summary>
		/// Implements a default constructor that allows for binary deserialization.
		/// </summary>
		public LensConfigData(){}

		/// <summary>
		/// Read from byte stream
		/// </summary>
		/// <param name="pbPacketStream"></param>
		public LensConfigData(byte[] pbPacketStream)
		{	
			// Reads fields at fixed offsets in the same order ToBytes writes them. The full layout
			// is 343 bytes: the 256-byte name, a 1-byte flag, three 4-byte floats, two 4-byte
			// ints, then the 2-byte and 4-byte table values. A shorter array makes BitConverter
			// throw.
			int i = 0;

			// Only the length returned here is copied into the name array, but the offset below
			// still advances by the whole 256-byte slot.
			int iNameLength = ArrayEx.ValueLength(pbPacketStream, i, 256);
			
			m_byteLensName = new byte[iNameLength];

			Array.Copy(pbPacketStream, i, m_byteLensName, 0, iNameLength);
			// Skipping the whole slot keeps every later field at a fixed offset whatever the name
			// length, so the flag is always at byte 256 and KFactor at byte 257.
			i += 256;

			// ToBoolean treats any nonzero byte as true. ToBytes writes the flag back as a single
			// byte.
			CalibrateFlag  = (Boolean)BitConverter.ToBoolean(pbPacketStream, i);
			i += 1;

			// BitConverter uses the machine's byte order, so both ends of the packet must agree on
			// endianness for these multi-byte values.
			KFactor		   =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			YKFactor	   =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			ZKFactor	   =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;

			// FocalLength and Aperture are 4-byte integers at offsets 269 and 273.
			FocalLength    =		 BitConverter.ToInt32(pbPacketStream, i);
			i += 4;
			Aperture	   =		 BitConverter.ToInt32(pbPacketStream, i);
			i += 4;

			// ZMode takes 2 bytes at offset 277. The table 1 and 2 offsets follow as 2-byte values
			// at 279, 281, 283 and 285.
			ZMode		   =		 BitConverter.ToInt16(pbPacketStream, i);
			i += 2;

			Table1XOffset  =		 BitConverter.ToInt16(pbPacketStream, i);
			i += 2;
			Table1YOffset  =		 BitConverter.ToInt16(pbPacketStream, i);
			i += 2;
			Table2XOffset  =		 BitConverter.ToInt16(pbPacketStream, i);
			i += 2;
			Table2YOffset  =		 BitConverter.ToInt16(pbPacketStream, i);
			i += 2;

			// The gains for tables 1 and 2 start at offset 287, and the two rotations follow at
			// 303 and 307.
			Table1XGain    =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			Table1YGain    =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			Table2XGain    =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			Table2YGain    =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;

			Table1Rotation =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			Table2Rotation =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;

			// Tables 3 and 4 repeat the same offset, gain and rotation pattern from offset 311,
			// and the last rotation ends at byte 343.
			Table3XOffset  =		 BitConverter.ToInt16(pbPacketStream, i);
			i += 2;
			Table3YOffset  =		 BitConverter.ToInt16(pbPacketStream, i);
			i += 2;
			Table4XOffset  =		 BitConverter.ToInt16(pbPacketStream, i);
			i += 2;
			Table4YOffset  =		 BitConverter.ToInt16(pbPacketStream, i);
			i += 2;

			Table3XGain    =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			Table3YGain    =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			Table4XGain    =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			Table4YGain    =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;

			Table3Rotation =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
			Table4Rotation =		 BitConverter.ToSingle(pbPacketStream, i);
			i += 4;
		}

		/// <summary>
		/// Read the lens information from the file specified.
		/// </summary>
		/// <param name="pstrPathFile"></param>
		public LensConfigData(string pstrPathFile)
		{
			// An empty path or a missing file leaves every field at its default without throwing.
			// A null path throws when Length is read.
			if (pstrPathFile.Length > 0 && File.Exists(pstrPathFile))
			{
				FromFile(pstrPathFile);
			}
		}

		/// <summary>
		/// Create byte stream for communication with Leo card, CamMgr and the terminal.
		/// </summary>
		/// <returns></returns>
		public byte[] ToBytes()
		{
			// Each field is converted on its own, so the packet size below can be summed from the
			// real byte lengths.
			byte[] pbCalibrateFlag = BitConverter.GetBytes(CalibrateFlag);
			byte[] pbKFactor    = BitConverter.GetBytes(KFactor);
			byte[] pbYKFactor   = BitConverter.GetBytes(YKFactor);
			byte[] pbZKFactor   = BitConverter.GetBytes(ZKFactor);
			byte[] pbFocalLength= BitConverter.GetBytes(FocalLength);
			byte[] pbAperture   = BitConverter.GetBytes(Aperture);
			byte[] pbZMode		= BitConverter.GetBytes(ZMode);
			// Offsets are cast to short so each takes 2 bytes, which matches the ToInt16 reads in
			// the byte-array constructor.
			byte[] pbTable1XOff = BitConverter.GetBytes((short)Table1XOffset);
			byte[] pbTable1YOff = BitConverter.GetBytes((short)Table1YOffset);
			byte[] pbTable2XOff = BitConverter.GetBytes((short)Table2XOffset);
			byte[] pbTable2YOff = BitConverter.GetBytes((short)Table2YOffset);
			byte[] pbTable1XGain= BitConverter.GetBytes(Table1XGain);
			byte[] pbTable1YGain= BitConverter.GetBytes(Table1YGain);
			byte[] pbTable2XGain= BitConverter.GetBytes(Table2XGain);
			byte[] pbTable2YGain= BitConverter.GetBytes(Table2YGain);
			byte[] pbTable1Rotation=BitConverter.GetBytes(Table1Rotation);
			byte[] pbTable2Rotation=BitConverter.GetBytes(Table2Rotation);
			byte[] pbTable3XOff = BitConverter.GetBytes((short)Table3XOffset);
			byte[] pbTable3YOff = BitConverter.GetBytes((short)Table3YOffset);
			byte[] pbTable4XOff = BitConverter.GetBytes((short)Table4XOffset);
			byte[] pbTable4YOff = BitConverter.GetBytes((short)Table4YOffset);
			byte[] pbTable3XGain= BitConverter.GetBytes(Table3XGain);
			byte[] pbTable3YGain= BitConverter.GetBytes(Table3YGain);
			byte[] pbTable4XGain= BitConverter.GetBytes(Table4XGain);
			byte[] pbTable4YGain= BitConverter.GetBytes(Table4YGain);
			byte[] pbTable3Rotation=BitConverter.GetBytes(Table3Rotation);
			byte[] pbTable4Rotation=BitConverter.GetBytes(Table4Rotation);

			// The size is the 256-byte name slot plus the sum of all field lengths. A new byte
			// array starts zeroed, so a name shorter than 256 bytes leaves zero padding in its
			// slot.
			byte[] pbPacketStream = new byte[256 + pbCalibrateFlag.Length +
												pbKFactor.Length + 
												pbYKFactor.Length + 
												pbZKFactor.Length+
												pbFocalLength.Length +
												pbAperture.Length+
												pbZMode.Length +
												pbTable1XOff.Length +
												pbTable1YOff.Length +
												pbTable2XOff.Length +
												pbTable2YOff.Length+
												pbTable1XGain.Length +
												pbTable1YGain.Length +
												pbTable2XGain.Length +
												pbTable2YGain.Length+
												pbTable1Rotation.Length +
												pbTable2Rotation.Length +
												pbTable3XOff.Length +
												pbTable3YOff.Length +
												pbTable4XOff.Length +
												pbTable4YOff.Length +
												pbTable3XGain.Length +
												pbTable3YGain.Length +
												pbTable4XGain.Length +
												pbTable4YGain.Length +
												pbTable3Rotation.Length+
												pbTable4Rotation.Length];
			int i = 0;

			//Note: logic used is such that the lens name cannot include NULL characters
			// This field is 256 Bytes long
			Array.Copy(m_byteLensName, 0, pbPacketStream, i, m_byteLensName.Length);
			// The offset advances by the whole slot, not by the name length, so the flag lands at
			// byte 256 where the reading constructor expects it.
			i += 256;

			Array.Copy(pbCalibrateFlag, 0, pbPacketStream, i, pbCalibrateFlag.Length);
			i += pbCalibrateFlag.Length;

			Array.Copy(pbKFactor, 0, pbPacketStream, i, pbKFactor.Length);
			i += pbKFactor.Length;

			Array.Copy(pbYKFactor, 0, pbPacketStream, i, pbYKFactor.Length);
			i += pbYKFactor.Length;

			Array.Copy(pbZKFactor, 0, pbPacketStream, i, pbZKFactor.Length);
			i += pbZKFactor.Length;

			Array.Copy(pbFocalLength, 0, pbPacketStream, i, pbFocalLength.Length);
			i += pbFocalLength.Length;

			Array.Copy(pbAperture, 0, pbPacketStream, i, pbAperture.Length);
			i += pbAperture.Length;

			Array.Copy(pbZMode, 0, pbPacketStream, i, pbZMode.Length);
			i += pbZMode.Length;

			Array.Copy(pbTable1XOff, 0, pbPacketStream, i, pbTable1XOff.Length);
			i += pbTable1XOff.Length;
			Array.Copy(pbTable1YOff, 0, pbPacketStream, i, pbTable1YOff.Length);
			i += pbTable1YOff.Length;
			Array.Copy(pbTable2XOff, 0, pbPacketStream, i, pbTable2XOff.Length);
			i += pbTable2XOff.Length;
			Array.Copy(pbTable2YOff, 0, pbPacketStream, i, pbTable2YOff.Length);
			i += pbTable2YOff.Length;

			Array.Copy(pbTable1XGain, 0, pbPacketStream, i, pbTable1XGain.Length);
			i += pbTable1XGain.Length;
			Array.Copy(pbTable1YGain, 0, pbPacketStream, i, pbTable1YGain.Length);
			i += pbTable1YGain.Length;
			Array.Copy(pbTable2XGain, 0, pbPacketStream, i, pbTable2XGain.Length);
			i += pbTable2XGain.Length;
			Array.Copy(pbTable2YGain, 0, pbPacketStream, i, pbTable2YGain.Length);
			i += pbTable2YGain.Length;

			Array.Copy(pbTable1Rotation, 0, pbPacketStream, i, pbTable1Rotation.Length);
			i += pbTable1Rotation.Length;
			Array.Copy(pbTable2Rotation, 0, pbPacketStream, i, pbTable2Rotation.Length);
			i += pbTable2Rotation.Length;

			
			// Tables 3 and 4 follow tables 1 and 2 in the order the reading constructor uses.
			// Reordering either side shifts every later field.
			Array.Copy(pbTable3XOff, 0, pbPacketStream, i, pbTable3XOff.Length);
			i += pbTable3XOff.Length;
			Array.Copy(pbTable3YOff, 0, pbPacketStream, i, pbTable3YOff.Length);
			i += pbTable3YOff.Length;
			Array.Copy(pbTable4XOff, 0, pbPacketStream, i, pbTable4XOff.Length);
			i += pbTable4XOff.Length;
			Array.Copy(pbTable4YOff, 0, pbPacketStream, i, pbTable4YOff.Length);
			i += pbTable4YOff.Length;

			Array.Copy(pbTable3XGain, 0, pbPacketStream, i, pbTable3XGain.Length);
			i += pbTable3XGain.Length;
			Array.Copy(pbTable3YGain, 0, pbPacketStream, i, pbTable3YGain.Length);
			i += pbTable3YGain.Length;
			Array.Copy(pbTable4XGain, 0, pbPacketStream, i, pbTable4XGain.Length);
			i += pbTable4XGain.Length;
			Array.Copy(pbTable4YGain, 0, pbPacketStream, i, pbTable4YGain.Length);
			i += pbTable4YGain.Length;

			Array.Copy(pbTable3Rotation, 0, pbPacketStream, i, pbTable3Rotation.Length);
			i += pbTable3Rotation.Length;
			Array.Copy(pbTable4Rotation, 0, pbPacketStream, i, pbTable4Rotation.Length);
			i += pbTable4Rotation.Length;

			return pbPacketStream;
		}

		/// <summary>
		/// To string builder in XML
		/// </summary>
		/// <returns></returns>
		public string ToXML()
		{
			return XmlHelper.ToXML(this, 0, false);
		}

		/// <summary>
		/// To string builder in XML
		/// </summary>
		/// <param name="puiTabIndent"></param>
		/// <returns></returns>
		public string ToXML(uint puiTabIndent)
		{
			return XmlHelper.ToXML(this, puiTabIndent, false);
		}

		/// <summary>
		/// Create XML header.
		/// </summary>
		/// <returns></returns>
		public string ToXMLHeader()
		{
			return XmlHelper.ToXMLHeader(this);
		}

		/// <summary>
		/// Create XML footer.
		/// </summary>
		/// <returns></returns>
		public string ToXMLFooter()
		{
			return XmlHelper.ToXMLFooter(this);
		}


		/// <summary>
		/// Create XML content.
		/// </summary>
		/// <param name="poWrite"></param>
		/// <param name="puiTabIndent"></param>
		public void ToXML(XmlTextWriter poWrite, uint puiTabIndent)
		{
			// Each element is preceded by a line break, the caller's indent and one extra tab, so
			// the elements sit one level deeper than puiTabIndent.
			string strTemplate = "\t";
			string strIndent = XmlHelper.Indent(puiTabIndent);

			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"LensName", LensName);
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			// Integers, the flag and the K factors are formatted with the current culture, while
			// the gains and rotations below use usCulture.
			poWrite.WriteElementString(@"CalFlag", CalibrateFlag.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"KFactor", KFactor.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"YKFactor", YKFactor.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"ZKFactor", ZKFactor.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"FocalLen", FocalLength.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Aperture", Aperture.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"ZMode", ZMode.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl1XOff", Table1XOffset.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl1YOff", Table1YOffset.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl2XOff", Table2XOffset.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl2YOff", Table2YOffset.ToString());

			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			// Formatting with en-US keeps '.' as the decimal separator whatever the machine's
			// culture, so these values read the same on any system.
			poWrite.WriteElementString(@"Tbl1XGain", Table1XGain.ToString(usCulture));
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl1YGain", Table1YGain.ToString(usCulture));
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl2XGain", Table2XGain.ToString(usCulture));
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl2YGain", Table2YGain.ToString(usCulture));

			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl1Rotation", Table1Rotation.ToString(usCulture));
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl2Rotation", Table2Rotation.ToString(usCulture));
			
			poWrite.WriteWhitespace("\r\n" + strIndent);
			poWrite.WriteElementString(@"Tbl3XOff", Table3XOffset.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl3YOff", Table3YOffset.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl4XOff", Table4XOffset.ToString());
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl4YOff", Table4YOffset.ToString());

			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl3XGain", Table3XGain.ToString(usCulture));
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl3YGain", Table3YGain.ToString(usCulture));
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl4XGain", Table4XGain.ToString(usCulture));
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl4YGain", Table4YGain.ToString(usCulture));

			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl3Rotation", Table3Rotation.ToString(usCulture));
			poWrite.WriteWhitespace("\r\n" + strIndent + strTemplate);
			poWrite.WriteElementString(@"Tbl4Rotation", Table4Rotation.ToString(usCulture));

			// The last break uses only the outer indent, so whatever is written next lines up with
			// the enclosing level.
			poWrite.WriteWhitespace("\r\n" + strIndent);
		}

		/// <summary>
		/// Create XML header.
		/// </summary>
		/// <param name="poWrite"></param>
		public void ToXMLHeader(XmlTextWriter poWrite)
		{
			// Passes this object's Type and Version to XmlHelper to build the header.
			XmlHelper.ToXMLHeader(poWrite, Type, Version);
		}

		/// <summary>
		/// Create XML footer.
		/// </summary>
		/// <param name="poWrite"></param>
		public void ToXMLFooter(XmlTextWriter poWrite)
		{
			XmlHelper.ToXMLFooter(poWrite);
		}

		/// <summary>
		/// Zoom XML Data from File.
		/// </summary>
		/// <param name="pstrFileName"></param>
		public void FromFile(string pstrFileName)
		{
			// Parses key=value lines. Lines without '=' are skipped, and keys must match exactly,
			// including case.
			StreamReader sr = null;
			try
			{
				sr = new StreamReader(pstrFileName);
				string strLine = sr.ReadLine();

				while (strLine != null)
				{
					// Only the first '=' splits the line, so a value may itself contain '='. For
					// example, 'name=A=B' sets LensName to 'A=B'.
					int iPosition = strLine.IndexOf('=');
					if (iPosition >= 0)
					{
						string strKey = strLine.Substring(0, iPosition);
						string strValue = strLine.Substring(iPosition + 1);

						// Convert parses with the current culture, the same culture ToFile uses to
						// format these values. Unknown keys are ignored.
						if (strKey.CompareTo(@"calfactor")==0)
							KFactor=Convert.ToSingle(strValue);
						else if (strKey.CompareTo(@"ycalfactor")==0)
							YKFactor=Convert.ToSingle(strValue);
						else if (strKey.CompareTo(@"zcalfactor")==0)
							ZKFactor=Convert.ToSingle(strValue);
						else if (strKey.CompareTo(@"name")==0)
							LensName=strValue;
						else if(strKey.CompareTo(@"focallength")==0 )
							FocalLength=Convert.ToInt32(strValue);
						else if(strKey.CompareTo(@"aperture")==0 )
							Aperture=Convert.ToInt32(strValue);
						else if(strKey.CompareTo(@"3D")==0 )
							ZMode=Convert.ToInt16(strValue);
					}

					strLine = sr.ReadLine();
				}
				sr.Close();
			}
			catch
			{
				// Any parse or I/O exception ends reading without being rethrown. Fields set from
				// earlier lines keep their new values, and the reader is closed.
				if (sr != null)
					sr.Close();
			}
		}

		/// <summary>
		/// Create .txt file to write out all the lens information.
		/// </summary>
		/// <param name="pstrFileName"></param>
		public void ToFile(string pstrFileName)
		{
			StreamWriter sw = null;
			try
			{
				// Passing false overwrites an existing file instead of appending to it.
				sw = new StreamWriter(pstrFileName,false);

				// The three header lines and the blank line contain no '=', so FromFile passes
				// over them.
				sw.WriteLine(@"Copyright ?" + @"2008" + @" " + @"Northwind Optics Ltd.");
				sw.WriteLine(@"Lens Correction File");
				sw.WriteLine(@"Created " + DateTime.Now.ToShortDateString());
				sw.WriteLine(@"");

				// These are the keys FromFile reads. Table values and the calibrate flag are not
				// saved to this file.
				sw.WriteLine(@"name=" + LensName);
				sw.WriteLine(@"aperture=" + Aperture.ToString());
				sw.WriteLine(@"focallength=" + FocalLength.ToString());
				sw.WriteLine(@"calfactor=" + KFactor.ToString());
				sw.WriteLine(@"ycalfactor=" + YKFactor.ToString());
				sw.WriteLine(@"zcalfactor=" + ZKFactor.ToString());
				sw.WriteLine(@"3D=" + ZMode.ToString());

				// Any write error is passed on to the caller after the writer is closed.
				sw.Close();
			}
			catch
			{
				if (sw != null)
					sw.Close();
				throw;
			}
		}

		///<summary>
		///	Copy one object to the another object.
		///</summary>
		///<parma name="obj"> Lens config data object to be copy to.</parma> 
		public void Copy(Object obj)
		{
			// A null argument, or an object whose runtime type differs from this one (a subclass
			// included), leaves this instance unchanged.
			if(obj == null)
				return ;

			if(this.GetType()!=obj.GetType())
				return ;
	
			LensConfigData oLensConfig= (LensConfigData)obj;

			// Every field of the byte packet is copied, the name through LensName. A new field
			// needs a line here as well.
			this.Table1Rotation = oLensConfig.Table1Rotation;
			this.Table2Rotation = oLensConfig.Table2Rotation;
			this.Table3Rotation = oLensConfig.Table3Rotation;
			this.Table4Rotation = oLensConfig.Table4Rotation;
			this.Aperture = oLensConfig.Aperture;
			this.ZMode = oLensConfig.ZMode;
			this.CalibrateFlag = oLensConfig.CalibrateFlag;
			this.Table1XGain = oLensConfig.Table1XGain;
			this.Table1XOffset = oLensConfig.Table1XOffset;
			this.Table1YGain = oLensConfig.Table1YGain;
			this.Table1YOffset = oLensConfig.Table1YOffset;
			this.FocalLength = oLensConfig.FocalLength;
			this.KFactor = oLensConfig.KFactor;
			this.LensName = oLensConfig.LensName;
			this.Table2XGain = oLensConfig.Table2XGain;
			this.Table2XOffset = oLensConfig.Table2XOffset;
			this.Table2YGain = oLensConfig.Table2YGain;
			this.Table2YOffset = oLensConfig.Table2YOffset;
			this.Table3XGain = oLensConfig.Table3XGain;
			this.Table3XOffset = oLensConfig.Table3XOffset;
			this.Table3YGain = oLensConfig.Table3YGain;
			this.Table3YOffset = oLensConfig.Table3YOffset;
			this.Table4XGain = oLensConfig.Table4XGain;
			this.Table4XOffset = oLensConfig.Table4XOffset;
			this.Table4YGain = oLensConfig.Table4YGain;
			this.Table4YOffset = oLensConfig.Table4YOffset;
			this.ZKFactor = oLensConfig.ZKFactor;
			this.YKFactor = oLensConfig.YKFactor;
		}

		/// <summary>
		/// if PathFile exists-seach for Ini file that has [name] that matches DisplayName.
		/// if the system has 1000 lens files, this could take a while??
		/// </summary>
		/// <param name="pstrDisplayName"></param>
		/// <param name="pstrPath"></param>
		/// <param name="pstrSuggestedFile"></param>
		/// <returns></returns>
		public static string FindLensFile(string pstrDisplayName, string pstrPath, string pstrSuggestedFile)
		{
			// Returns an empty string when either input is empty. On a match the result is a file
			// name, not a full path.
			if (pstrDisplayName.Length == 0 || pstrPath.Length == 0)
				return "";

			// The suggested file is tried first and gets .txt appended when it has no extension.
			// For example, 'Lens50' checks Lens50.txt in pstrPath but returns 'Lens50' unchanged
			// on a match.
			if (pstrSuggestedFile.Length > 0)
			{
				string strPathFile = Path.Combine(pstrPath, pstrSuggestedFile);
				if (Path.GetExtension(pstrSuggestedFile).Length == 0)
					strPathFile += @".txt";

				if (File.Exists(strPathFile))
				{
					if (GetPrivateString(strPathFile, @"name").CompareTo(pstrDisplayName) == 0)
						return pstrSuggestedFile;
				}
			}

			// Otherwise each .txt file directly in the folder, not in subfolders, is opened in
			// turn until a name value matches.
			string[] pstrFiles = Directory.GetFiles(pstrPath, "*.txt");
			if (pstrFiles.Length==0)
				return "";

			string strDisplayName;
			foreach (string strPathFile in pstrFiles)
			{
				strDisplayName = GetPrivateString(strPathFile, @"name");
				// If two files share a name, which one is returned depends on the order
				// Directory.GetFiles lists them, and that order is not guaranteed.
				if (strDisplayName.CompareTo(pstrDisplayName) == 0)
					return Path.GetFileName(strPathFile);
			}
			return "";
		}


		/// <summary>
		/// get the value between the '=' and the end of 
		/// the line for name that matches pstrName
		/// </summary>
		/// <param name="pstrPathFile"></param>
		/// <param name="pstrName"></param>
		/// <returns></returns>
		private static string GetPrivateString(string pstrPathFile, string pstrName)
		{
			// Any read error returns an empty string, the same as a missing key, so callers cannot
			// tell the two apart.
			try
			{
				StreamReader sr = new StreamReader(pstrPathFile);
				string strLine = sr.ReadLine();
				while (strLine!=null)
				{
					// The first line containing the key followed by '=' ends the search, so later
					// lines with the same key are never read.
					string strMatch = pstrName + "=";
					int iPosition=strLine.IndexOf(strMatch);
					if (iPosition>=0)
					{
						sr.Close();
						return strLine.Substring(strMatch.Length);
					}
					strLine = sr.ReadLine();
				}
				sr.Close();
			}
			catch
			{

			}
			return "";
		}
	}
}
