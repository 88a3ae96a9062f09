using System;
using System.IO;
using System.Xml;
using System.Globalization;
using LorneLor.CommonLib.Extension;

namespace LorneLor.CommonLib.Protocol
{
	/// <summary>ControlConfigData contains Control data (ie. Correction1,Correction2,Correction3,
	/// 		 LaserFile, UserFile, motfCapable, and motfCalGain) that is transmitted to/from
	/// 		 a Control device.</summary>
	public class ControlConfigData : ControlConfigReader,IBaseXmlWriter,IByteData
	{
		/// <summary>
		/// Current culture does not modify.
		/// </summary>
		private CultureInfo usCulture = new CultureInfo("en-US", false);

		/// <summary>
		/// Default constructor for ControlConfigData
		/// </summary>
		public ControlConfigData():base()
		{
		}
		
		/// <summary>
		/// Constructor to initialize object from a Ethernet packet contents.
		/// </summary>
		/// <param name="pbPacketStream">Ethernet packet content.</param>
		public ControlConfigData(byte[] pbPacketStream):base()
		{
			// The layout is fixed: seven 256-byte file-name slots, then 41 bytes of scalar values,
			// 1833 bytes in total. ToBytes must write the same order and sizes.
			int iIndex = 0;
			int iLength = 0;
			// Only the meaningful part of each slot is kept, as measured by ArrayEx.ValueLength,
			// but the index always advances by the full 256 bytes.
			iLength = ArrayEx.ValueLength(pbPacketStream,iIndex,256);
			m_byteCorrFile1 = new byte[iLength];
			Array.Copy(pbPacketStream,iIndex,m_byteCorrFile1,0,iLength);
			iIndex += 256;
			iLength = ArrayEx.ValueLength(pbPacketStream,iIndex,256);
			m_byteCorrFile2 = new byte[iLength];
			Array.Copy(pbPacketStream,iIndex,m_byteCorrFile2,0,iLength);
			iIndex += 256;
			iLength = ArrayEx.ValueLength(pbPacketStream,iIndex,256);
			m_byteCorrFile3 = new byte[iLength];
			Array.Copy(pbPacketStream,iIndex,m_byteCorrFile3,0,iLength);
			iIndex += 256;
			iLength = ArrayEx.ValueLength(pbPacketStream,iIndex,256);
			m_byteCorrFile4 = new byte[iLength];
			Array.Copy(pbPacketStream,iIndex,m_byteCorrFile4,0,iLength);
			iIndex += 256;
			
			iLength = ArrayEx.ValueLength(pbPacketStream,iIndex,256);
			m_byteLaserFile = new byte[iLength];
			Array.Copy(pbPacketStream,iIndex,m_byteLaserFile,0,iLength);
			iIndex += 256;
			
			iLength = ArrayEx.ValueLength(pbPacketStream,iIndex,256);
			m_byteLensFile = new byte[iLength];
			Array.Copy(pbPacketStream,iIndex,m_byteLensFile,0,iLength);
			iIndex += 256;
			
			iLength = ArrayEx.ValueLength(pbPacketStream,iIndex,256);
			m_byteUserFile = new byte[iLength];
			Array.Copy(pbPacketStream,iIndex,m_byteUserFile,0,iLength);
			iIndex += 256;

			// The bool takes one byte, so every later field sits at an odd offset: MotfEncoderCal
			// at 1792, PipelineDelay at 1829.
			MotfCapable	= (Boolean)BitConverter.ToBoolean(pbPacketStream,iIndex);	    iIndex += 1;
			MotfEncoderCal	= (Single)BitConverter.ToSingle(pbPacketStream,iIndex);	    iIndex += 4;
			MotfCalGain	= (Single)BitConverter.ToSingle(pbPacketStream,iIndex);	    iIndex += 4;
			MotfMode	= (UInt16)BitConverter.ToUInt16(pbPacketStream,iIndex); iIndex += 2;
			MotfDirection	= (Int16)BitConverter.ToInt16(pbPacketStream,iIndex); iIndex += 2;

			// All multi-byte values use BitConverter in the machine's native byte order, on both
			// the read and the write side.
			AxisDACRange		= (UInt32)BitConverter.ToUInt32(pbPacketStream,iIndex); iIndex += 4;
			JumpPeriodOffset	= (Int32)BitConverter.ToInt32(pbPacketStream,iIndex); iIndex += 4;
			MarkPeriodOffset	= (Int32)BitConverter.ToInt32(pbPacketStream,iIndex); iIndex += 4;

			ServoConfig		= (UInt32)BitConverter.ToUInt32(pbPacketStream,iIndex); iIndex += 4;
			InterlockConfig	= (UInt16)BitConverter.ToUInt16(pbPacketStream,iIndex); iIndex += 2;

			PipelineDelay	= (UInt32)BitConverter.ToUInt32(pbPacketStream,iIndex); iIndex += 4;

		}
				
		/// <summary>
		/// Converts ControlConfigData class object contents to an Ethernet packet contents.
		/// </summary>
		/// <returns>Ethernet packet contents.</returns>
		public byte[] ToBytes()
		{
			/* Convert Boolean MOTF Capable to Array */
			byte[] byteMotfCapable = BitConverter.GetBytes( MotfCapable );

			/* Convert Single MOTF Encoder Cal to Array */
			byte[] byteEncoderCal = BitConverter.GetBytes( MotfEncoderCal );

			/* Convert Single MOTF Cal Gain to Array */
			byte[] byteCalGain = BitConverter.GetBytes( MotfCalGain );

			/* Convert the MOTF Mode to Array */
			byte[] byteMotfMode = BitConverter.GetBytes( MotfMode );
			
			/* Convert the MOTF Direction to Array */
			byte[] byteMotfDirection = BitConverter.GetBytes( MotfDirection );

			/* Convert the Axis DAC Range to Array */
			byte[] byteAxisDACRange = BitConverter.GetBytes( AxisDACRange );

			/* Convert the Jump Period Offset to Array */
			byte[] byteJumpPeriodOffset = BitConverter.GetBytes( JumpPeriodOffset );

			/* Convert the Mark Period Offset to Array */
			byte[] byteMarkPeriodOffset = BitConverter.GetBytes( MarkPeriodOffset );
		
			/* Convert the Axis Parameter Servo Config to Array */
			byte[] byteCatalystCfgServo = BitConverter.GetBytes( ServoConfig );
			
			/* Convert the Axis Parameter Intlock Config to Array */
			byte[] byteCatalystIntlockCfg = BitConverter.GetBytes( InterlockConfig );

			/* Convert the LaserPipeline Delay to Array */
			byte[] bytePipelineDelay	= BitConverter.GetBytes( PipelineDelay );

			/* Compute the total length of the byte array, seven file names of 256 bytes each */
			int length = 7 * 256 + byteMotfCapable.Length + byteEncoderCal.Length + byteCalGain.Length + byteMotfMode.Length +
				byteMotfDirection.Length + byteAxisDACRange.Length + byteJumpPeriodOffset.Length + byteMarkPeriodOffset.Length +
				byteCatalystCfgServo.Length + byteCatalystIntlockCfg.Length + bytePipelineDelay.Length;
			// 7 * 256 + 1 + 4 + 4 + 2 + 2 + 4 + 4 + 4 + 4 + 2 + 4 = 1833 bytes, the same size the
			// byte constructor reads.
			byte[] byteInfo				= new byte[length];
			// A new array is zero-filled, so each file slot is padded with zeros after its name.
			int n						= 0;

			/* Copy the XML File path string to the byte Array override the first default 256 bytes */
			System.Array.Copy(m_byteCorrFile1,0,byteInfo,n,m_byteCorrFile1.Length); n += 256;
			// Each slot advances by 256 whatever the name's length; a name longer than 256 bytes
			// would spill into the next slot or throw.
			System.Array.Copy(m_byteCorrFile2,0,byteInfo,n,m_byteCorrFile2.Length); n += 256;
			System.Array.Copy(m_byteCorrFile3,0,byteInfo,n,m_byteCorrFile3.Length); n += 256;
			System.Array.Copy(m_byteCorrFile4,0,byteInfo,n,m_byteCorrFile4.Length); n += 256;
			System.Array.Copy(m_byteLaserFile,0,byteInfo,n,m_byteLaserFile.Length); n += 256;
			System.Array.Copy(m_byteLensFile,0,byteInfo,n,m_byteLensFile.Length); n += 256;
			System.Array.Copy(m_byteUserFile,0,byteInfo,n,m_byteUserFile.Length); n += 256;

			// The scalar fields must stay in the same order as in the byte constructor, or values
			// are read into the wrong fields.
			System.Array.Copy(byteMotfCapable,0,byteInfo,n,byteMotfCapable.Length); n += byteMotfCapable.Length;
			System.Array.Copy(byteEncoderCal,0,byteInfo,n,byteEncoderCal.Length); n += byteEncoderCal.Length;
			System.Array.Copy(byteCalGain,0,byteInfo,n,byteCalGain.Length); n += byteCalGain.Length;
			System.Array.Copy(byteMotfMode,0,byteInfo,n,byteMotfMode.Length); n += byteMotfMode.Length;
			System.Array.Copy(byteMotfDirection,0,byteInfo,n,byteMotfDirection.Length); n += byteMotfDirection.Length;
			System.Array.Copy(byteAxisDACRange,0,byteInfo,n,byteAxisDACRange.Length); n += byteAxisDACRange.Length;
			System.Array.Copy(byteJumpPeriodOffset,0,byteInfo,n,byteJumpPeriodOffset.Length); n += byteJumpPeriodOffset.Length;
			System.Array.Copy(byteMarkPeriodOffset,0,byteInfo,n,byteMarkPeriodOffset.Length); n += byteMarkPeriodOffset.Length;
			System.Array.Copy(byteCatalystCfgServo,0,byteInfo,n,byteCatalystCfgServo.Length); n += byteCatalystCfgServo.Length;
			System.Array.Copy(byteCatalystIntlockCfg,0,byteInfo,n,byteCatalystIntlockCfg.Length); n += byteCatalystIntlockCfg.Length;
			System.Array.Copy(bytePipelineDelay,0,byteInfo,n,bytePipelineDelay.Length); n += bytePipelineDelay.Length;

			return byteInfo;
		}
		
		/// <summary>
		/// Uses the XmlHelper method ToXML() to return formatted data representation.
		/// </summary>
		/// <returns>XML version of ControlConfigData data.</returns>
		public string ToXML()
		{
			return XmlHelper.ToXML(this,0,false);
		}

		/// <summary>
		/// Uses the XmlHelper method ToXML() to return formatted data representation.
		/// </summary>
		/// <param name="puiIndent">Amount to indent XML data.</param>
		/// <returns>XML version of ControlConfigData data.</returns>
		public string ToXML(uint puiIndent)
		{
			return XmlHelper.ToXML(this,puiIndent,false);
		}

		/// <summary>
		/// Uses the XmlHelper method ToXMLHeader() to return header data.
		/// </summary>
		/// <returns>XML header of ControlConfigData data.</returns>
		public string ToXMLHeader()
		{
			return XmlHelper.ToXMLHeader(this);
		}

		/// <summary>
		/// Uses the XmlHelper method ToXMLFooter() to return footer data.
		/// </summary>
		/// <returns>XML footer of ControlConfigData data.</returns>
		public string ToXMLFooter()
		{
			return XmlHelper.ToXMLFooter(this);
		}

		/// <summary>
		/// Writes the object's data to a XmlTextWriter.
		/// </summary>
		/// <param name="poWrite">XmlTextWriter.</param>
		/// <param name="puiTabIndent">Amount to indent XML data.</param>
		public void ToXML(XmlTextWriter poWrite,uint puiTabIndent)
		{

			String strTabs = XmlHelper.Indent(puiTabIndent);
			// Only the bare file name, without folder or extension, is written to the XML.
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("CorrFile1",System.IO.Path.GetFileNameWithoutExtension(CorrFile1));
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("CorrFile2",System.IO.Path.GetFileNameWithoutExtension(CorrFile2));
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("CorrFile3",System.IO.Path.GetFileNameWithoutExtension(CorrFile3));
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("CorrFile4",System.IO.Path.GetFileNameWithoutExtension(CorrFile4));
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("LaserFile",System.IO.Path.GetFileNameWithoutExtension(LaserFile));
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("LensFile" ,System.IO.Path.GetFileNameWithoutExtension(LensFile));
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("UserFile" ,System.IO.Path.GetFileNameWithoutExtension(UserFile));
			// PerformanceFile and MotionFile appear in the XML but have no slot in the packet
			// bytes.
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("PerformanceFile",System.IO.Path.GetFileNameWithoutExtension(PerformanceFile));
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("MotionFile",System.IO.Path.GetFileNameWithoutExtension(MotionFile));
			
			/* Write MOTF parameters */
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("MotfCapable",(MotfCapable).ToString());
			// Only MotfEncoderCal and MotfCalGain are formatted with en-US. The other values use
			// the current culture.
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("MotfEncoderCal",(MotfEncoderCal).ToString(usCulture));
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("MotfCalGain",(MotfCalGain).ToString(usCulture));
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("MotfMode",(MotfMode).ToString());
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("MotfDirection",(MotfDirection).ToString());
			
			/* Write Parameter Catalyst Board Settings */
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("AxisDACRange",(AxisDACRange).ToString("X"));
			poWrite.WriteWhitespace("\r\n" + strTabs + "\t");
			poWrite.WriteElementString("JumpPeriodOffset", (JumpPeriodOffset).ToString());
			poWrite.WriteWhitespace("\r\n" + strTabs + "\t");
			poWrite.WriteElementString("MarkPeriodOffset", (MarkPeriodOffset).ToString());
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("ServoConfig",(ServoConfig).ToString("X"));

			/* Interlock / Laser Enable Parameters */
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("IntlockConfig",(InterlockConfig).ToString("X"));

			/* Laser Pipeline delay */
			poWrite.WriteWhitespace("\r\n"+strTabs+"\t"); poWrite.WriteElementString("LaserPipelineDelay",(PipelineDelay).ToString());
			// Restores the parent's indent so that the closing tag lines up.
			poWrite.WriteWhitespace("\r\n"+strTabs); 
		}

		/// <summary>
		/// Uses the XmlHelper.ToXMLHeader to write the object header to a XmlTextWriter.
		/// </summary>
		/// <param name="poWrite">XmlTextWriter.</param>
		public void ToXMLHeader(XmlTextWriter poWrite)
		{
			XmlHelper.ToXMLHeader(poWrite,Type,Version);
		}

		/// <summary>
		/// Uses the XmlHelper.ToXMLFooter to write the object footer to a XmlTextWriter.
		/// </summary>
		/// <param name="poWrite">XmlTextWriter.</param>
		public void ToXMLFooter(XmlTextWriter poWrite)
		{
			XmlHelper.ToXMLFooter(poWrite);
		}

		/// <summary>
		/// Compare this object's data with another's.
		/// </summary>
		/// <param name="obj">Another ControlConfigData object.</param>
		/// <returns>True if each object's data are the same.</returns>
		public override bool Equals(object obj)
		{
			// The exact runtime types must match, so a subclass instance never equals a base
			// instance.
			if((obj == null) || (GetType() != obj.GetType()))
				return false;
			ControlConfigData pFile = (ControlConfigData)obj;

			// File names are not compared, so two configurations that differ only in file names
			// are equal.
			if (CardType != pFile.CardType)
				return false;
			if (MotfCapable != pFile.MotfCapable)
				return false;
			// Floats are compared with !=, so NaN never equals NaN and an object holding NaN is
			// not equal to itself.
			if (MotfEncoderCal != pFile.MotfEncoderCal)
				return false;
			if (MotfCalGain != pFile.MotfCalGain)
				return false;
			if (MotfMode != pFile.MotfMode)
				return false;
			if (MotfDirection != pFile.MotfDirection)
				return false;
			if (AxisDACRange != pFile.AxisDACRange)
				return false;
			if (JumpPeriodOffset != pFile.JumpPeriodOffset)
				return false;
			if (MarkPeriodOffset != pFile.MarkPeriodOffset)
				return false;
			if (ServoConfig != pFile.ServoConfig)
				return false;
			if (InterlockConfig != pFile.InterlockConfig)
				return false;
			if (PipelineDelay != pFile.PipelineDelay)
				return false;
			// CompareTo uses the current culture, and it throws if ServerName is null.
			if (ServerName.CompareTo(pFile.ServerName) != 0)
				return false;

			return true;
		}
		
		/// <summary>
		/// Computes a hash code for this object based upon its data.
		/// </summary>
		public override int GetHashCode() 
		{
			// Hashes the same fields that Equals compares, so equal objects give equal hashes.
			// Overflow wraps silently in an unchecked context.
			int hash = 17;
            hash = hash * 37 + CardType.GetHashCode();
			hash = hash * 37 + MotfCapable.GetHashCode();
			hash = hash * 37 + MotfEncoderCal.GetHashCode();
			hash = hash * 37 + MotfCalGain.GetHashCode();
			hash = hash * 37 + MotfMode.GetHashCode();
			hash = hash * 37 + MotfDirection.GetHashCode();
			hash = hash * 37 + AxisDACRange.GetHashCode();
			hash = hash * 37 + JumpPeriodOffset.GetHashCode();
			hash = hash * 37 + MarkPeriodOffset.GetHashCode();
			hash = hash * 37 + ServoConfig.GetHashCode();
			hash = hash * 37 + InterlockConfig.GetHashCode();
			hash = hash * 37 + PipelineDelay.GetHashCode();
    		hash = hash * 37 + ServerName.GetHashCode();
			return hash;
		}

	}
}
