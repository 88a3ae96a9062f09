using System;
using System.IO;
using System.Text;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Holds the status fields and the class metadata. The byte and XML writing are in
    /// StatInfoData.
    /// </summary>
    public class StatInfoReader : BaseConfig, IBaseXmlReader
    {

		/// <summary>
		/// Opcode number for this packet type.
		/// </summary>
		public const uint Opcode = 7;

		#region Members

		/// <summary> Default base file name. </summary>
		private string m_strDefaultFileName = "";

		/// <summary> Type of Class. </summary>
		private string m_strType = "StatInfoData";

		/// <summary> Version of the class. </summary>
		private string m_strVersion = "1.2";

		/// <summary> Accessor for XPositionAck. </summary>
		private Boolean m_bXPositionAck = false;

		/// <summary> Accessor for YPositionAck. </summary>
		private Boolean m_bYPositionAck = false;

		/// <summary> Accessor for XPosition. </summary>
		private Int32 m_sXPosition = 0;

		/// <summary> Accessor for YPosition. </summary>
		private Int32 m_sYPosition = 0;

		/// <summary> Accessor for XActualPosition. </summary>
		private Int32 m_sXActualPosition = 0;

		/// <summary> Accessor for YActualPosition. </summary>
		private Int32 m_sYActualPosition = 0;

		/// <summary> Accessor for XTemperatureStatus. </summary>
		private Boolean m_bXTemperatureStatus = false;

		/// <summary> Accessor for YTemperatureStatus. </summary>
		private Boolean m_bYTemperatureStatus = false;

		/// <summary> Accessor for ControllerTemperatureStatus. </summary>
		private Int16 m_sControllerTemperatureStatus = 0;

		/// <summary> Accessor for XPowerStatus. </summary>
		private Byte m_bXPowerStatus = 0;

		/// <summary> Accessor for YPowerStatus. </summary>
		private Byte m_bYPowerStatus = 0;

		/// <summary> Accessor for Interlock. </summary>
		private UInt16 m_usInterlock = 0;

		/// <summary> Accessor for CurrentDIO. </summary>
		private UInt32 m_usCurrentDIO = 0;

		/// <summary> Accessor for JobMarker. </summary>
		private ushort m_usJobMarker;

		/// <summary> Accessor for JobDataCounter. </summary>
		private Int32 m_uiJobDataCounter;

		/// <summary> Accessor for Display name for class. </summary>
		private static readonly string m_strDisplayName = "Status Information";

		/// <summary> Accessor for stream version. </summary>
		protected byte[] m_byteStreamVersion = new System.Text.ASCIIEncoding().GetBytes("StreamVersion=2");
		#endregion // Members

		public StatInfoReader() : base()
		{
		}

		/// <summary> Default base file name. </summary>

		public override string DefaultFileName
		{
			get { return m_strDefaultFileName; }
		}

		/// <summary> Type of Class. </summary>

		public override string Type
		{
			get { return m_strType; }
		}

		/// <summary> Version of the class. </summary>

		public override string Version
		{
			get { return m_strVersion; }
		}

		/// <summary> Accessor for Display name for class. </summary>

		public static string DisplayName
		{
			get { return m_strDisplayName; }
		}

		/// <summary>
		/// Returns the raw version bytes as ASCII. After parsing, this text can include trailing
		/// NUL padding.
		/// </summary>
		public String StreamVersion
		{
			get { return System.Text.Encoding.ASCII.GetString(m_byteStreamVersion, 0, m_byteStreamVersion.Length); }
			// Characters outside ASCII are stored as '?' by the ASCII encoder.
			set { m_byteStreamVersion = new System.Text.ASCIIEncoding().GetBytes(value); }
		}

		public Boolean XPositionAck
		{
			get { return m_bXPositionAck; }
			set { m_bXPositionAck = value; }
		}

		public Boolean YPositionAck
		{
			get { return m_bYPositionAck; }
			set { m_bYPositionAck = value; }
		}

		public Int32 XPosition
		{
			get { return m_sXPosition; }
			set { m_sXPosition = value; }
		}

		public Int32 YPosition
		{
			get { return m_sYPosition; }
			set { m_sYPosition = value; }
		}

		public Int32 XActualPosition
		{
			get { return m_sXActualPosition; }
			set { m_sXActualPosition = value; }
		}

		public Int32 YActualPosition
		{
			get { return m_sYActualPosition; }
			set { m_sYActualPosition = value; }
		}

		public Boolean XTemperatureStatus
		{
			get { return m_bXTemperatureStatus; }
			set { m_bXTemperatureStatus = value; }
		}

		public Boolean YTemperatureStatus
		{
			get { return m_bYTemperatureStatus; }
			set { m_bYTemperatureStatus = value; }
		}

		public Int16 ControllerTemperatureStatus
		{
			get { return m_sControllerTemperatureStatus; }
			set { m_sControllerTemperatureStatus = value; }
		}

		public Byte XPowerStatus
		{
			get { return m_bXPowerStatus; }
			set { m_bXPowerStatus = value; }
		}

		public Byte YPowerStatus
		{
			get { return m_bYPowerStatus; }
			set { m_bYPowerStatus = value; }
		}

		public UInt16 Interlock
		{
			get { return m_usInterlock; }
			set { m_usInterlock = value; }
		}

		/// <summary>
		/// Widened to 32 bits. Version 1 packets fill only the low 16 bits.
		/// </summary>
		public UInt32 CurrentDIO
		{
			get { return m_usCurrentDIO; }
			set { m_usCurrentDIO = value; }
		}

		public ushort JobMarker
		{
			get { return m_usJobMarker; }
			set { m_usJobMarker = value; }
		}

		public Int32 JobDataCounter
		{
			get { return m_uiJobDataCounter; }
			set { m_uiJobDataCounter = value; }
		}

		/// <summary>
		/// Reads Configuration from stream
		/// </summary>
		/// <param name="poData">Stream</param>
		public void FromXML(System.IO.StreamReader poData)
		{
		}

		/// <summary>
		/// Construcs a Configurtion class from an xml string.
		/// </summary>
		/// <param name="pstrData">(in) String of xml data.</param>
		public void FromXML(string pstrData)
		{

		}


    }
}
