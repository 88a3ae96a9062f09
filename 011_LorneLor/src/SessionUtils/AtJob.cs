/*
 * Converts marking-job XML into controller commands and byte buffers. FromXML maps each element to
 * an SMCOpcodes value, converts coordinates from job units to platform bits via ConvertUnitsToBits
 * and ScaleRotateOffset, and builds AtCommand objects itself or through the private *FromXML
 * helpers, all appending to one AtObject that joins the job's list at the end. Setting elements
 * write calibration, speed, delay and raster state into the shared Session, and later elements
 * read it back, so a setting must come before the elements it affects. ToCommands and ToBytes
 * flatten the stored objects, and the Create* methods build raw buffers directly.
 */
using System;
using System.IO;
using System.Collections;
using System.Globalization;
using System.Xml;
using LorneLor.CommonLib.Protocol;
using LorneLor.CommonLib.General;
using LorneLor.SessionMain;

namespace LorneLor.SessionUtils
{
	/// <summary>
	/// Holds the objects of a marking job and converts job XML to controller commands.
	/// </summary>
	public class AtJob
	{
		/// <summary>
		/// Shared session state: the converters read calibration, speed and delay settings from
		/// oMarkJumpParams, and they read and update the last destination (sLastXDest, sLastYDest,
		/// sLastZDest) and the raster, pixel-map and polygon fields. Jobs built on one session
		/// therefore see each other's effects in call order.
		/// </summary>
		private Session poSession;

		//Motion Job Parameters
		private bool m_bEnableMOTF=false;
		private int m_iMOTFWaitForCount=0;
		private int m_iMOTFWaitForTrigger=0;
		private bool m_bExternalStart=false;
		private int m_iExternalPort=0;
		private int m_iExternalDebounce=0;
		private int m_iTriggerMode=3;
		private uint m_iExternalStartTimeout=0; 
		private int cacheSize=0;
		private string m_strJobName="";
		/// <summary>
		/// Fixed en-US culture with user overrides off. Every decimal text has ',' replaced by '.'
		/// before it is parsed with this culture, so "1,5" and "1.5" both read as 1.5 whatever the
		/// machine's locale.
		/// </summary>
		private CultureInfo usCulture = new CultureInfo("en-US", false);

		/// <summary>
		/// Stored job objects in the order added. ToCommands and Size walk them and cast each one
		/// to AtObject, so the indexer setter must only store AtObject instances or those members
		/// throw InvalidCastException.
		/// </summary>
		private ArrayList m_lstObjects = new ArrayList();
		
		private bool m_bOverwrite = false;
		private uint totalExecutionTime = 0;
		/// <summary>
		/// Equals uint.MaxValue. It is passed as the parameter-count limit to
		/// XmlHelper.getElementParams for open-ended lists such as pixel maps, raster lines and
		/// pixel streams.
		/// </summary>
		private uint uiMaxInt = uint.MaxValue;    //4294967295;
		/// <summary>
		/// First ecJumpAbs or ecJumpPolyLineAbs command seen by ToCommands. Once set, it is never
		/// searched for again, not even after Clear.
		/// </summary>
		private AtCommand m_oFirstJumpAbs = null;

		#region Construction/Destruction

		/// <summary>
		/// Leaves poSession null, so every member that reads the session throws
		/// NullReferenceException on a job built this way. That covers XML import, unit conversion
		/// and the Create* builders; only the list members and serialization work.
		/// </summary>
		public AtJob()
		{
		}

		/// <summary>
		/// Every XML import, unit conversion and buffer builder reads and writes the session passed
		/// here.
		/// </summary>
		public AtJob( Session oSession )
		{
			poSession = oSession;
		}

		#endregion

		#region Properties

		public bool EnableMOTF
		{
			get { return m_bEnableMOTF; }
			set { m_bEnableMOTF = value; }
		}

		public int MOTFWaitForCount
		{
			get { return m_iMOTFWaitForCount; }
			set { m_iMOTFWaitForCount = value; }
		}

		public int MOTFWaitForTrigger
		{
			get { return m_iMOTFWaitForTrigger; }
			set { m_iMOTFWaitForTrigger = value; }
		}

		public bool ExternalStart
		{
			get { return m_bExternalStart; }
			set { m_bExternalStart = value; }
		}

		public int ExternalPort
		{
			get { return m_iExternalPort; }
			set { m_iExternalPort = value; }
		}

		public int ExternalStartDebounce
		{
			get { return m_iExternalDebounce; }
			set { m_iExternalDebounce = value; }
		}

		public int TriggerMode
		{
			get { return m_iTriggerMode; }
			set { m_iTriggerMode = value; }
		}

		public uint ExternalStartTimeout
		{
			get { return m_iExternalStartTimeout; }
			set { m_iExternalStartTimeout = value; }
		}

        public int CacheSize
        {
			get { return cacheSize; }
			set { cacheSize=value; }
		}

		public string JobName
		{
			get { return m_strJobName; }
			set { m_strJobName = value; }
		}

		public bool Overwrite
		{
			get { return m_bOverwrite; }
			set {m_bOverwrite = value;}
		}

		public uint TotalExecutionTime
		{
            get { return totalExecutionTime; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Indexer over the stored objects, typed as object. Reading accepts 0 to Count-1 and
		/// throws InvalidOperationException (not ArgumentOutOfRangeException) for any other index.
		/// </summary>
		public object this[int idx]
		{
			get
			{
				if( idx > -1 && idx < m_lstObjects.Count )
				{
					return (object)m_lstObjects[idx];
				}
				else
				{
					throw new InvalidOperationException("[AtJob.get_Item] Index out of range");
				}

			}
			set
			{
				if( idx > -1 && idx < m_lstObjects.Count )
				{
					m_lstObjects[idx] = (object)value;
				}
				else if( idx == m_lstObjects.Count )
				{
					// Writing one past the end appends: with two objects stored, this[2] = o adds
					// a third, while this[3] = o throws.
					m_lstObjects.Add( (object)value );
				}
				else
				{
					throw new InvalidOperationException("[AtJob.set_Item] Index out of range");
				}
			}
		}
	
		/// <summary>
		/// Returns the index the object received, which is the count before adding.
		/// </summary>
		public int Add( AtObject poObject )
		{
			return m_lstObjects.Add( (object)poObject );
		}

		public void Clear()
		{
			m_lstObjects.Clear();
		}

		/// <summary>
		/// Method calculates size of job.
		/// </summary>
		public int Size
		{
			// Sums every object's Size and then adds the encoded sizes of ecMarkEnd and ecJobEnd.
			// ToCommands here does not emit either of those two opcodes.
			get
			{
				int iSize=0;
				foreach(AtObject oObject in m_lstObjects)

				{
					iSize += oObject.Size;
				}
				iSize += AtCommand.OpcodeSize(SMCOpcodes.ecMarkEnd);
				iSize += AtCommand.OpcodeSize(SMCOpcodes.ecJobEnd);
				return iSize;
			}
		}

		/// <summary>
		/// Method converts this job to a byte array
		/// </summary>
		/// <returns> byte array representing this job </returns>
		public byte[] ToBytes()
		{
			return ToBytes(ToCommands());
		}

		/// <summary>
		/// Method converts an array of AtCommand objects (aka a header) to a byte array.
		/// </summary>
		/// <param name="plstCommands">pointer to list of AtCommand objects (aka a header) </param>
		/// <returns> byte array representing list of AtCommand objects </returns>
		public byte[] ToBytes(ArrayList plstCommands)
		{
			// Works in two passes. The first serializes each command and totals the lengths so the
			// result can be allocated once; the second copies the pieces in order. Every element
			// must be an AtCommand or the cast throws InvalidCastException, and an empty list
			// gives a zero-length array.
			int iBufferLength = 0;
			ArrayList lstBuffers = new ArrayList();

			// Iterate through all AtCommands.
			foreach(object Cmd in plstCommands)
			{
				// Convert current AtCommand to bytes
				byte[] temp = ((AtCommand)Cmd).ToBytes();

				// Increase count of final buffer size
				// using size of converted AtCommand
				iBufferLength += temp.Length;
				
				// Add converted AtCommand to list of buffers				
				lstBuffers.Add(temp);
			}

			// Create final buffer to hold all converted commands.
			byte[] objs = new byte[iBufferLength];

			// Set write pointer to beginning of final buffer.
			int curLoc = 0;

			// Iterate through list of converted commands.
			foreach(byte[] tt in lstBuffers)
			{
				// Copy converted command to final buffer of all converted commands.
				Array.Copy(tt,0,objs,curLoc,tt.Length);
	
				// Increment write pointer by length of current converted command.
				curLoc += tt.Length;
			}

			return(objs);
		}

		/// <summary>
		/// Method converts this job to an array of AtCommand objects (aka a header)
		/// </summary>
		/// <returns> array of AtCommand objects </returns>
		/// 
		public ArrayList ToCommands()
		{
			// Concatenates each stored object's commands in list order. Nothing is inserted
			// between objects and no end opcodes are appended.
			ArrayList lstCommands = new ArrayList();

			foreach(AtObject oObject in m_lstObjects)
			{
				lstCommands.InsertRange(lstCommands.Count, oObject.ToCommands());
				// Assigned, not summed, so after the loop TotalExecutionTime holds the last
				// object's value. With no objects stored, it keeps whatever the previous call
				// left.
				totalExecutionTime = oObject.TotalExecutionTime;
			}

			// Only the first call that finds a jump caches it; later calls skip the search
			// entirely.
			if (null == m_oFirstJumpAbs)
			{ 
				foreach(AtCommand oCommand in lstCommands)
				{
					if (oCommand.Opcode == SMCOpcodes.ecJumpAbs ||
						oCommand.Opcode == SMCOpcodes.ecJumpPolyLineAbs)
					{
						m_oFirstJumpAbs = oCommand;
						break;
					}
				}
			}
			return lstCommands;
		}

		/// <summary>
		/// Builds the wobble step table from a &lt;Set&gt; element whose text holds a frequency and
		/// a radius. The table is the first quarter of a sine wave scaled by the radius in bits,
		/// preceded by an amplitude coefficient, and it is added to oObject as one command. Returns
		/// false with no message when MarkStepPeriod is zero or no text was found, and with a
		/// message for an unexpected end tag.
		/// </summary>
		private bool WobbleFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{
			strErrorMsg = "";

			// Checked first because MarkStepPeriod divides in the frequency and amplitude formulas
			// below.
			if (0 == poSession.oMarkJumpParams.MarkStepPeriod)
				return false;

			// One step of a 1024-step full circle. The loops use steps 0 to 255, so the table
			// covers angles from 0 up to just under a quarter turn.
			double convert = (2 * Math.PI)/1024;
			
			// Slot 0 holds the amplitude and 256 samples follow. Normally each sample takes one
			// short (1 + 256 = 257); on the EC10K each 24-bit sample takes two shorts (1 + 512 =
			// 513).
			int BufSize = 257;
			if (poSession.oMarkJumpParams.ControllerType == ControllerType.SMC_CONTROLLER_TYPE_EC10K)
			{
				BufSize = 513;
			}
			short[] dataBuf = new short[BufSize];

			string[] strParam = null;
			// Reads forward to the closing tag; the last text node seen supplies the parameters.
			while (xmlRead.Read())
			{
				if(XmlNodeType.Text == xmlRead.NodeType)
				{
					XmlHelper.getElementParams(ref strParam, xmlRead.Value, 2);
				}
				else if (XmlNodeType.EndElement == xmlRead.NodeType)
				{
					if (null != strParam && 0 == xmlRead.Name.ToLower().CompareTo("set"))
					{
						if (2 <= strParam.Length)
						{
							// The first value is the frequency and the second the radius. Commas
							// become points so that either decimal separator parses.
							double freq = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
							double radius = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
							// Only the X axis calibration converts the radius, with no
							// working-distance correction and no platform-bit scaling.
							ConvertUnitsToBits(0, ref radius, 0, false);
							switch (poSession.oMarkJumpParams.wobbleMode)
							{
								case WobbleMode.SMC_WOBBLE_MODE_CONSTANT_LINEAR_SPEED:
									double PercentCompletion = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
									// In constant-linear-speed mode the first value is read as a
									// completion percentage and the frequency is derived from it.
									// Example: 50 percent, radius 100 bits, MarkStepSize 2 and
									// MarkStepPeriod 10 give freq = 0.5 × 200 / 0.2 = 500.
									freq = (1 - PercentCompletion/100) * (radius * 2) / (poSession.oMarkJumpParams.MarkStepSize / poSession.oMarkJumpParams.MarkStepPeriod);
									break;
								case WobbleMode.SMC_OBSOLETE_WOBBLE_MODE_CONSTANT_FLUENCE:
									break;
								case WobbleMode.SMC_WOBBLE_MODE_CONSTANT_PERIOD:
									break;
							}

							// Equals 1024 × MarkStepPeriod / freq. With MarkStepPeriod 10 and freq
							// 1000 it is 256 / 25 = 10.24.
							double ampCoef = 256 / (freq / 4 / poSession.oMarkJumpParams.MarkStepPeriod);
							if (poSession.oMarkJumpParams.ControllerType == ControllerType.SMC_CONTROLLER_TYPE_EC10K && 
								poSession.oMarkJumpParams.FPGAVersionNumber >= (uint)SMCVersion.SMC_VERSION_END_LUDDITE)
							{
								// EC10K firmware at or past SMC_VERSION_END_LUDDITE takes the
								// coefficient with 6 more fraction bits, so 10.24 becomes 655.36.
								// This branch does not get the lower clamp to 1.0 that other
								// targets get.
								ampCoef *= 64;
							}
							else if (ampCoef < 1.0)
							{
								ampCoef = 1.0;
							}

							// Convert.ToInt16 rounds to the nearest integer with ties to even, so
							// 10.24 gives 10 and 655.36 gives 655. A coefficient above 32767
							// throws OverflowException, which is not caught here or by the FromXML
							// callers.
							short amp = Convert.ToInt16(ampCoef);
							dataBuf[0] = amp;  //bits for 1/4 period sine table

							int maxVal = 0x7fff;
							if (poSession.oMarkJumpParams.ControllerType != ControllerType.SMC_CONTROLLER_TYPE_EC10K)
							{
								// Each sample is sin(angle) × radius. A product at or over 32767
								// is stored as 32767 instead of being converted.
								for(int i = 0; i < 256; i ++)
								{
									if ((Math.Sin(convert * i) * radius) < maxVal)
									{
										// Convert the raw value to a 16-bit wobble bit step intensity value, despite
										// the Math.Sin function returning a floating point number.
										short val = Convert.ToInt16(Math.Sin(convert * i) * radius);
										dataBuf[i+1] = val; //bits for 1/4 period sine
									}
									else
									{
										dataBuf[i+1] = (short)maxVal; //bits for 1/4
									}
								}
							}
							else
							{
								// The EC10K gets the table under ecWobbleStepTable whatever opcode
								// the caller passed, with a 24-bit ceiling of 0x7fff00.
								oCmd = SMCOpcodes.ecWobbleStepTable;
								maxVal = 0x7fff00;
								for(int i = 0; i < 256; i ++)
								{
									if ((Math.Sin(convert * i) * radius) < maxVal)
									{
										// Convert the raw value to a 24-bit wobble bit step intensity value, despite
										// the Math.Sin function returning a floating point number.
										int val = Convert.ToInt32(Math.Sin(convert * i) * radius);
										// Each 32-bit value is stored low word first: 70000
										// (0x11170) becomes 0x1170 followed by 0x0001.
										dataBuf[i* 2+1] = (short)(val & 0x0000ffff);
										dataBuf[i* 2+2] = (short)((val >> 16) & 0x0000ffff);
									}
									else
									{
										dataBuf[i * 2+1] = (short)(maxVal & 0x0000ffff);
										dataBuf[i * 2+2] = (short)((maxVal >> 16) & 0x0000ffff);
									}
								}
							}
						}
						else
						{
							strErrorMsg = "Invalid number of wobble arguments.  Require two or three arguments.";
							return(false);
						}
						break;
					}
					else
					{
						strErrorMsg = "Invalid wobble syntax.";
						return(false);
					}
				}
			}
			
			// No text between the tags means no table, and the caller sees false with an empty
			// message.
			if(null== strParam){
				return(false);
			}

			AtCommand oCmd2 = new AtCommand(oCmd, dataBuf, BufSize);
			oObject.Add(oCmd2);
			return(true);
		}


		/// <summary>
		/// Loads the 256-entry pixel map into poSession.uiPixelMap from a &lt;Set&gt; element. It
		/// adds no command to oObject; it only records the map for later RasterFromXML calls. Every
		/// value must parse as an unsigned integer or Convert throws.
		/// </summary>
		private bool PixelMapsFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{
			strErrorMsg = "";

			string[] strParam = null;
			while (xmlRead.Read())
			{
				if(XmlNodeType.Text == xmlRead.NodeType)
				{
					XmlHelper.getElementParams(ref strParam, xmlRead.Value, (uint)uiMaxInt);
					// Any count other than 256, larger or smaller, is rejected before anything is
					// stored.
					if (256 != strParam.Length)
					{
						strErrorMsg = "Invalid PixelMap data: 256 items are expected, instead got " + (strParam.Length).ToString();
						return false;
					}
				}
				else if (XmlNodeType.EndElement == xmlRead.NodeType)
				{
					if (null != strParam && 0 == xmlRead.Name.ToLower().CompareTo("set"))
					{
						for (int i = 0; i < strParam.Length; i++)
						{
							poSession.uiPixelMap[i] = Convert.ToUInt32(strParam[i]);
						}
						// RasterFromXML refuses to run until this flag is set, so the map must
						// appear before any raster line.
						poSession.bPixelMapSet = true;

						break;
					}
					else
					{
						// An end tag other than </Set>, or one reached before any text, returns
						// false with an empty message.
						return(false);
					}
				}
			}

			return true;
		}

		/// <summary>
		/// Converts one &lt;RasterLine&gt; element into an ecFullRaster command. The X, Y and Z
		/// attributes give the line's end point, and the text gives pixel values that are mapped
		/// through the pixel map and packed two per 16-bit word. The line starts at the session's
		/// last destination. The header carries mark delay, end point, length in bits, mode flags,
		/// speed and the word count.
		/// </summary>
		private bool RasterFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{
			strErrorMsg = "";

			// Both checks run before any parsing; raster modes above 1 and an unset pixel map are
			// errors.
			if (poSession.usRasterMode > 1)
			{
				strErrorMsg = "Invalid Raster Mode.  Only modes 0 and 1 are supported.";
				return(false);
			}

			if (!poSession.bPixelMapSet)
			{
				strErrorMsg = "Missing Raster data: no Pixel Map data is set.";
				return(false);
			}

			ArrayList paramList = new ArrayList();

			// Get the raster line end point parameters
			double	dfX = Convert.ToDouble(xmlRead.GetAttribute("X").Replace(',', '.'), usCulture);
			double	dfY = Convert.ToDouble(xmlRead.GetAttribute("Y").Replace(',', '.'), usCulture);
			double	dfZ = Convert.ToDouble(xmlRead.GetAttribute("Z").Replace(',', '.'), usCulture);

			// All three attributes must be present: an absent one makes GetAttribute return null
			// and Replace throw, which is not caught here. The end point then goes through the
			// same conversion and transform as other absolute moves.
			ConvertUnitsToBits(ref dfX, ref dfY, ref dfZ, true);
			ScaleRotateOffset(ref dfX, ref dfY, ref dfZ);

			// The previous destination is kept for the length computation before the new end point
			// is recorded.
			double oldX = poSession.sLastXDest;
			double oldY = poSession.sLastYDest;
			double oldZ = poSession.sLastZDest;

			poSession.sLastXDest = dfX;
			poSession.sLastYDest = dfY;
			poSession.sLastZDest = dfZ;

			// Length from the previous destination to the new one, truncated to a whole number of
			// bits.
			uint iMarkLength = (uint)oObject.CalcLength(oldX, oldY, oldZ, dfX, dfY, dfZ);	// overall line length in bits

			uint	numPtsInBuffer = 0;
			// Mode 1 uses the raster speed value here too, while mode 0 takes the modulation mode
			// set by the extended raster command. Only the two low bits of this value reach the
			// flag word.
			ushort usLaserModDelay = (ushort)poSession.dRasterParam;
			if (poSession.usRasterMode == 0)
			{
				usLaserModDelay = poSession.usRasterModulationMode;
			}
			ushort iRasterSpeed = (ushort)poSession.dRasterParam;		// tick time, in clock cycles

			double	resolution = 0.0;

			// Flag word layout: the raster mode goes to bit 14 and the modulation value to bits
			// 12-13. For mode 1 with modulation value 2, the word starts as 0x4000 | 0x2000 =
			// 0x6000.
			ushort usDeleteFirstLast = (ushort)(poSession.usRasterMode << 14);
			usDeleteFirstLast |= (ushort)((usLaserModDelay & 0x3) << 12);

			// With raster modulation mode and polygon both on, the depth is forced to 1 bit. The
			// current facet number is added from bit 8 up, and the line inset percentage in the
			// low bits.
			if (true == poSession.bRasterModulationMode && poSession.polygonEnabled)
			{
				poSession.rasterPixelDepth = 1;
				if (poSession.polygonSingleFacetMode)
				{
					poSession.atFacet = poSession.selectedFacet;
				}
				usDeleteFirstLast |= (ushort)((poSession.atFacet << 8) | poSession.lineInsetInPercentage);
				// The facet counter steps 0, 1, ... 9 and then wraps to 0 for the next line. In
				// single-facet mode it is reset to selectedFacet before each line, so this step
				// has no lasting effect there.
				poSession.atFacet = (poSession.atFacet == 9) ? 0 : poSession.atFacet + 1;
			}

			// Runs after the polygon branch so that a depth forced to 1 there also sets bit 15.
			if (1 == poSession.rasterPixelDepth)
			{
				usDeleteFirstLast |= 0x8000; // packed pixel bit
			}

			// Always emitted as ecFullRaster, including when the caller passed
			// ecFullRasterVectorCache.
			oCmd = SMCOpcodes.ecFullRaster;

			// Thirteen header shorts; 32-bit values are split low word first. The numbers in the
			// trailing comments are 1-based, so the two zero placeholders marked 12 and 13 are
			// list indexes 11 and 12, patched once the pixel words are counted.
			paramList.Add(poSession.oMarkJumpParams.sMarkDelay);	// 1
			paramList.Add((short)((int)dfX & 65535));				// 2
			paramList.Add((short)((int)dfX >> 16));					// 3
			paramList.Add((short)((int)dfY & 65535));				// 4
			paramList.Add((short)((int)dfY >> 16));					// 5
			paramList.Add((short)((int)dfZ & 65535));				// 6
			paramList.Add((short)((int)dfZ >> 16));					// 7
			paramList.Add((short)((uint)iMarkLength & 65535));		// 8
			paramList.Add((short)(iMarkLength >> 16));				// 9
			paramList.Add((short)usDeleteFirstLast);				// 10
			paramList.Add((short)iRasterSpeed);						// 11
			paramList.Add((short)0);								// 12
			paramList.Add((short)0);								// 13

			// Packs both delays (stored by SetLaserModDelay as the given value divided by 10)
			// above bit 2. With 3 and 5 the value is ((3 << 7) + 5) << 2 = 1556.
			short mode_delay = (short)(((poSession.laserModDelay1 << 7) 
				+ poSession.laserModDelay2) << 2);
			string[] strParam = null;

			while (xmlRead.Read())
			{
				if(XmlNodeType.Text == xmlRead.NodeType)
				{
					XmlHelper.getElementParams(ref strParam, xmlRead.Value, (uint)uiMaxInt);
					numPtsInBuffer = (uint)strParam.Length;
					// A line whose pixel count is not a multiple of 4 is padded with zero pixels,
					// so the packing below always ends on a whole pair of words.
					if ((numPtsInBuffer % 4) != 0)
					{
						if(poSession.usRasterMode == 0 || poSession.usRasterMode == 1)
						{
							string strLine = xmlRead.Value;

							// Example: 10 pixels need 4 - (10 % 4) = 2 zeros, giving 12. The
							// padding uses ';' when the text already contains one, otherwise ','.
							uint putcount = 4 - (numPtsInBuffer % 4);
							for (long n = 0; n < putcount; n++)
							{
								if (-1 != strLine.IndexOf(";"))
								{
									strLine += ";0";
								}
								else
								{
									strLine += ",0";
								}
							}
							XmlHelper.getElementParams(ref strParam, strLine, (uint)uiMaxInt);
							numPtsInBuffer += putcount;
						}
					}
					resolution = (double)iMarkLength / (numPtsInBuffer - 1);
				}
				else if (XmlNodeType.EndElement == xmlRead.NodeType)
				{
					if (null != strParam && 0 == xmlRead.Name.ToLower().CompareTo("rasterline"))
					{
						uint	numWords = 0;
						bool	bOddWord = false;
						bool	bNewWord = false;
						byte	even = 0;
						int		num;
						// Pixels are taken in pairs. The first of a pair is held in even; the
						// second forms the high byte of a word whose low byte is even. So 12
						// pixels give 6 words.
						for (long n = 0; n < numPtsInBuffer; n++)
						{
							num = Convert.ToInt32(strParam[n]);

							switch (poSession.usRasterMode)
							{
								case 0:
								case 1:
									if (false == bNewWord)
									{
										bNewWord = true;
										// Each pixel value is an index into the pixel map, and the
										// entry's low byte is used. An index outside the map
										// throws IndexOutOfRangeException.
										even = (byte)poSession.uiPixelMap[num];
									}
									else
									{
										bNewWord = false;

										ushort outVal = (ushort)(poSession.uiPixelMap[num] & 0x000000ff);
										outVal = (ushort)((outVal << 8) | even);
									
										paramList.Add((short)outVal);

										// numWords rises on every second word, so it counts pairs
										// of words: 6 words give numWords 3. Because the pixel
										// count is padded to a multiple of 4, no half pair is left
										// over.
										if (bOddWord)
										{
											bOddWord = false;
											numWords++;
										}
										else
										{
											bOddWord = true;
										}
									}
									break;

								default:
									break;
							}
						}
						// The pair count is split over the two placeholders: the low 16 bits go in
						// index 11, and bits 16-17 are combined with mode_delay in index 12.
						paramList[11] = (short)(numWords & 65535);
						paramList[12] = (short)(mode_delay | (short)((numWords >> 16) & 3));

						break;
					}
					else
					{
						return(false);
					}
				}
			}

			if (null == strParam)
			{
				return(false);
			}
			// The list holds raw shorts, so the constructor taking a word count is used rather
			// than the one that parses strings.
			AtCommand oCmd2 = new AtCommand(oCmd, paramList, paramList.Count);
			oObject.Add(oCmd2);
			return true;
		}


		/// <summary>
		/// Fills positionBuffer with interleaved x,y offsets from an arc's centre, radiusInUnits
		/// away. The points run from startAngleInRads through startAngleInRads + sweepAngleInRads,
		/// with chords no longer than speedInUnitsPerTick, and the method returns the number of
		/// points. A negative sweep steps the angle downwards.
		/// </summary>
		public int CreateArcBuffer( double speedInUnitsPerTick, double radiusInUnits, double startAngleInRads, double sweepAngleInRads, out double[] positionBuffer )
		{
            // This method works out the correct angle to turn, such that the vector being drawn will never
            // be faster than the MarkStepSize
            int inside = 0;
            // The chord of a circle of radius r subtending angle a is 2r·sin(a/2). Setting the
            // chord equal to the speed gives a = 2·asin(speed / r / 2), and the sign of the sweep
            // sets the direction.
            double angleToTurn = 2 * Math.Asin((speedInUnitsPerTick / radiusInUnits) / 2) * Math.Sign(sweepAngleInRads);
            // To be accurate, use this inside radius coefficient
            if (inside != 0)
            {
                angleToTurn *= 1.1;
            }


            // Number of steps needed to cover the sweep, plus the start point. Speed 10 and radius
            // 100 give a step of about 0.1000 rad, so a quarter-turn sweep of 1.5708 rad needs
            // ceil(15.70) + 1 = 17 points.
            int numberOfSteps = (int)Math.Ceiling(sweepAngleInRads / angleToTurn) + 1; // Including the beginning node

			// Create a position buffer and insert the first position (the starting angle)
			positionBuffer = new double[numberOfSteps * 2];
			double lastAngle = startAngleInRads + sweepAngleInRads;
			double numberOfSweptDegrees = Math.Abs(sweepAngleInRads);

			double curAngle = startAngleInRads;
			for (int posCounter = 0; posCounter < numberOfSteps; posCounter++)
			{
				// The last point is placed exactly at the end angle, so the final chord may be
				// shorter than the others.
				if (posCounter == (numberOfSteps - 1))
					curAngle = lastAngle;

				// Offsets are truncated toward zero to whole units, although they are stored as
				// doubles.
				positionBuffer[posCounter * 2] = (int)(Math.Cos(curAngle) * radiusInUnits);
				positionBuffer[posCounter * 2 + 1] = (int)(Math.Sin(curAngle) * radiusInUnits);

				// The running angle is kept within one turn of zero either way. Sine and cosine
				// give the same values; this only stops the running value from growing.
				curAngle += angleToTurn;

				// Wrap the angles incase we have 360 degree arcs.
				if (curAngle > (2 * Math.PI))
					curAngle -= (2 * Math.PI);
				if (curAngle < -(2 * Math.PI))
					curAngle += (2 * Math.PI);
			}

			// Callers read numberOfSteps × 2 values from the buffer.
			return(numberOfSteps);
		}

		/// <summary>
		/// Converts an &lt;ArcAbs&gt; element (centre X, centre Y, sweep angle in degrees) into an
		/// ecFullMarkPointsAbs point list. The list starts from the session's last destination and
		/// runs around the centre. The radius is the distance from the centre to that destination,
		/// and the chord length is the mark step size. Any exception in parsing or building becomes
		/// false with its message.
		/// </summary>
		private bool ArcAbsFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{
			strErrorMsg = "";

			ArrayList paramList = new ArrayList();

			string[] strParam = null;
			try
			{
				while (xmlRead.Read())
				{
					if(XmlNodeType.Text == xmlRead.NodeType)
					{
						// Any count other than three values is rejected.
						XmlHelper.getElementParams(ref strParam, xmlRead.Value, 3);
						if (3 != strParam.Length)
						{
							strErrorMsg = "Invalid number of parameters in <ArcAbs>.";
							return(false);
						}
					}
					else if (XmlNodeType.EndElement == xmlRead.NodeType)
					{
						if (0 == (xmlRead.Name.ToLower().CompareTo("arcabs")))
						{
							// input buffers: x,y,z angle
							double z = 0;
							double x = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
							double y = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
							double angle = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);

							// The centre gets the same unit conversion and transform as any
							// absolute point, with Z fixed at 0.
							ConvertUnitsToBits(ref x, ref y, ref z, true);
							ScaleRotateOffset(ref x, ref y, ref z);

							double prevX = poSession.sLastXDest;
							double prevY = poSession.sLastYDest;
							double prevZ = poSession.sLastZDest;

							// Radius and start angle are measured from the centre to the previous
							// destination. CalcAngle's result is multiplied by π/180 below, so it
							// is treated as degrees.
							double rad = oObject.CalcLength(x, y, z, prevX, prevY, prevZ);
							double angle2 = oObject.CalcAngle(x, y, prevX, prevY);

							// Use MarkStepSize as the ideal marking speed, note that this speed
							// may only be attained in circles
							double fResolution = poSession.oMarkJumpParams.MarkStepSize;
							// The mark step size is kept in bits, so it is scaled to platform bits
							// to match the converted centre and radius.
							ScaleBitsToPlatformBits(ref fResolution);
							
							double[] xyBuffer;
							int numPts = this.CreateArcBuffer(fResolution, rad, angle2 * Math.PI / 180, angle * Math.PI / 180, out xyBuffer);

							// The first word packs the mark delay, capped at 511, from bit 6 up,
							// with the low 6 bits of MarkStepPeriod below it. Delay 100 and period
							// 10 give (100 << 6) | 10 = 6410. A negative delay wraps to a large
							// ushort and is capped at 511.
							ushort tt = Math.Min((ushort)0x1ff, (ushort)poSession.oMarkJumpParams.sMarkDelay);
							uint markSpeed = poSession.oMarkJumpParams.MarkStepPeriod & 0x3f;
							paramList.Add(Convert.ToInt16((0x7fff & (tt<<6|(ushort)markSpeed))).ToString());
				
							double x2 = xyBuffer[0];
							double y2 = xyBuffer[1];
							// Every arc point keeps the previous Z, so the arc lies in one plane.
							z = poSession.sLastZDest;

							// Each offset is added to the centre and each coordinate is rounded to
							// an int; every point adds three strings.
							for (int bufIdx=0;bufIdx<numPts;bufIdx++)
							{
								x2 = x + xyBuffer[bufIdx*2];
								y2 = y + xyBuffer[bufIdx*2+1];
								paramList.Add(Convert.ToInt32(x2).ToString());
								paramList.Add(Convert.ToInt32(y2).ToString());
								paramList.Add(Convert.ToInt32(z).ToString());
							}

							// The last arc point becomes the new destination, so the next move
							// continues from the arc's end.
							poSession.sLastXDest = x2;
							poSession.sLastYDest = y2;
							poSession.sLastZDest = z;

							break;

						}
						else
						{
							strErrorMsg = "Error in ArcAbs data: unknown element.";
							return(false);
						}
					}
				}
				if (0==paramList.Count)
				{
					return(false);
				}
				// The opcode passed in (ecArcAbs or ecFullArcAbs) is replaced; arcs always reach
				// the controller as absolute mark points.
				oCmd = SMCOpcodes.ecFullMarkPointsAbs;
				AtCommand oCmd2 = new AtCommand(poSession.oMarkJumpParams.ControllerType, oCmd, paramList);
				oObject.Add(oCmd2);
			}
			catch (Exception e)
			{
				// Covers absent text (a null parameter array), bad numbers and conversion overflow
				// alike.
				strErrorMsg = "Error in ArcAbs data: " + e.Message;
				return(false);							
			}

			return(true);
		}

		/// <summary>
		/// Converts a &lt;ClearingMove&gt; element into an ecFullJumpPointsAbs list that moves
		/// along one axis with the speed profile from ClearingMoveCalculator. The five values are
		/// axis, stroke, initial velocity, acceleration and tick interval. Each profile entry
		/// becomes one x,y,z point in which only the chosen axis is non-zero.
		/// </summary>
		private bool ClearingMoveFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{
			strErrorMsg = "";

			ArrayList paramList = new ArrayList();

			string[] strParam = null;
			try
			{
				while (xmlRead.Read())
				{
					if (XmlNodeType.Text == xmlRead.NodeType)
					{
						XmlHelper.getElementParams(ref strParam, xmlRead.Value, 5);
						if (5 != strParam.Length)
						{
							strErrorMsg = "Invalid number of parameters in <ClearingMove>.";
							return (false);
						}
					}
					else if (XmlNodeType.EndElement == xmlRead.NodeType)
					{
						if (0 == (xmlRead.Name.ToLower().CompareTo("clearingmove")))
						{
							// input buffers: axis, stroke, initialvelocity, acceleration, tickinterval
							int axis = Convert.ToInt32(strParam[0]);
							// Axis 0, 1 or 2 selects X, Y or Z; any other value is rejected before
							// the profile is computed.
							if (axis < 0 || axis > 2)
							{
								strErrorMsg = "Invalid axis number in <ClearingMove>.";
								return(false);
							}
							float stroke = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
							// Parsed as an unsigned integer, so a value with a fraction or a minus
							// sign throws and is reported by the catch below.
							float initialVelocity = (float)Convert.ToUInt32(strParam[2].Replace(',', '.'), usCulture);
							float acceleration = Convert.ToSingle(strParam[3].Replace(',', '.'), usCulture);
							float tickInterval = Convert.ToSingle(strParam[4].Replace(',', '.'), usCulture);
				
							ClearingMoveCalculator calcSpeed = new ClearingMoveCalculator();
							// The calculator signals failure with an empty array.
							float[] speedsInUnitsPerTick = calcSpeed.CalcClearingMoveProfile(stroke, initialVelocity, acceleration, tickInterval);

							// Zero array means there was a problem.
							if (0 == speedsInUnitsPerTick.Length)
							{
								strErrorMsg = "Unable to calculate clearing move with these parameters.";
								return(false);
							}
				
							// Same packing as in ArcAbsFromXML but with the jump delay and jump
							// step period, because this list is emitted as jump points.
							ushort tt = Math.Min((ushort)0x1ff, (ushort)poSession.oMarkJumpParams.sJumpDelay);
							uint jumpSpeed = poSession.oMarkJumpParams.JumpStepPeriod & 0x3f;
							paramList.Add(Convert.ToInt16((0x7fff & (tt << 6 | (ushort)jumpSpeed))).ToString());

							// Unit masks: the chosen axis gets 1 and the others 0, so each profile
							// value lands on one axis only.
							float toX = (axis == 0) ? 1 : 0;
							float toY = (axis == 1) ? 1 : 0;
							float toZ = (axis == 2) ? 1 : 0;

							// ConvertUnitsValueToBits applies the axis's own calibration and
							// platform scaling and rounds with Math.Round, ties to even. The two
							// unused axes stay 0 because their input is 0.
							for(int speedsCount = 0 ; speedsCount < speedsInUnitsPerTick.Length ; speedsCount ++)
							{
								// Pass unit values on to be converted to bit values
								// accounting for the axis number.
								int x = ConvertUnitsValueToBits(0, speedsInUnitsPerTick[speedsCount] * toX, 0, true);
								int y = ConvertUnitsValueToBits(1, speedsInUnitsPerTick[speedsCount] * toY, 0, true);
								int z = ConvertUnitsValueToBits(2, speedsInUnitsPerTick[speedsCount] * toZ, 0, true);

								// Convert the integer value to a string and add it to the list of job object parameters
								paramList.Add(x.ToString());
								paramList.Add(y.ToString());
								paramList.Add(z.ToString());
							}

							// The last destination is taken straight from the calculator's final
							// value on the chosen axis, with the other two axes set to 0.
							poSession.sLastXDest = speedsInUnitsPerTick[speedsInUnitsPerTick.Length-1] * toX;
							poSession.sLastYDest = speedsInUnitsPerTick[speedsInUnitsPerTick.Length-1] * toY;
							poSession.sLastZDest = speedsInUnitsPerTick[speedsInUnitsPerTick.Length-1] * toZ;
							break;
						}
						else
						{
							strErrorMsg = "Error in ClearingMove data: unknown element.";
							return(false);
						}
					}
				}
				if (0==paramList.Count)
				{
					return(false);
				}
				oCmd = SMCOpcodes.ecFullJumpPointsAbs;
				AtCommand oCmd2 = new AtCommand(poSession.oMarkJumpParams.ControllerType, oCmd, paramList);
				oObject.Add(oCmd2);
			}
			catch (Exception e)
			{
				strErrorMsg = "Error in <ClearingMove> parameters: " + e.Message;
				return(false);							
			}

			return(true);
		}

		/// <summary>
		/// Converts a point-list element (mark or jump, absolute) into one command. A tick
		/// attribute gives the step period, each &lt;Pt&gt; gives x,y or x,y,z in units, and the
		/// list's closing tag ends it. Points are converted and transformed like single moves, and
		/// each one becomes the session's new last destination.
		/// </summary>
		private bool JumpMarkListFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{
			strErrorMsg = "";

			ArrayList paramList = new ArrayList();

			string[] strParam = null;
			try
			{
				// The tick attribute is required; without it nothing is read from the element.
				if (null!=xmlRead.GetAttribute("tick"))
				{
					short	tick = Convert.ToInt16(xmlRead.GetAttribute("tick"));
					if (SMCOpcodes.ecFullMarkPoints == oCmd || 
						SMCOpcodes.ecFullMarkPointsAbs == oCmd)
					{
						// Word 0 holds the low 6 bits of tick with the mark or jump delay from bit
						// 6 up, so tick 10 with delay 100 gives 6410. Convert.ToInt16 throws
						// OverflowException once the result passes 32767 (delay 512 or more),
						// which the catch reports.
						paramList.Add(Convert.ToInt16((tick & 0x3f) | (poSession.oMarkJumpParams.sMarkDelay << 6)).ToString());
					}
					else
					{
						paramList.Add(Convert.ToInt16((tick & 0x3f) | (poSession.oMarkJumpParams.sJumpDelay << 6)).ToString());
					}
				}
				else
				{
					strErrorMsg = "Invalid JumpListAbs or MarkListAbs data: missing Tick count.";
					return(false);
				}

				while (xmlRead.Read())
				{
					if (XmlNodeType.Text == xmlRead.NodeType)
					{
						// Each <Pt> text replaces the previous parameters; the point is used only
						// when its </Pt> arrives.
						XmlHelper.getElementParams(ref strParam, xmlRead.Value, 3);
					}
					else if (XmlNodeType.EndElement == xmlRead.NodeType)
					{
						if (0 == (xmlRead.Name.ToLower().CompareTo("pt")))
						{
							double x = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
							double y = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
							double z = 0;
							if(3==strParam.Length)
							{
								z = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
							}

							// Two-value points get Z = 0 before conversion.
							ConvertUnitsToBits(ref x, ref y, ref z, true);
							ScaleRotateOffset(ref x, ref y, ref z);
							double prevX = poSession.sLastXDest;
							double prevY = poSession.sLastYDest;
							double prevZ = poSession.sLastZDest;
							poSession.sLastXDest = x;
							poSession.sLastYDest = y;
							poSession.sLastZDest = z;
							if (AbsTruncate(prevX, prevY, ref x, ref y, ref oObject, ref strErrorMsg))
							{
								// Z is added only for three-value points, so a list of two-value
								// points carries x,y pairs.
								paramList.Add(Convert.ToInt32(x).ToString());
								paramList.Add(Convert.ToInt32(y).ToString());
								if (3==strParam.Length)
								{
									paramList.Add(Convert.ToInt32(z).ToString());
								}
							}
						}
						else if (   0 == (xmlRead.Name.ToLower().CompareTo("jumplistabs"))
							||  0 == (xmlRead.Name.ToLower().CompareTo("jumpabslist")) )
						{
							// The value count of the last point decides the form. If it had two
							// values, the jump list becomes ecFullJumpListAbs and the mark list
							// becomes ecFullMarkPoints; with three values the caller's opcode is
							// kept.
							if( 2 == strParam.Length )
							{
								oCmd = SMCOpcodes.ecFullJumpListAbs;
							}
							break;
						}
						else if (   0 == (xmlRead.Name.ToLower().CompareTo("marklistabs"))
							||  0 == (xmlRead.Name.ToLower().CompareTo("markabslist")) )
						{
							if( 2 == strParam.Length )
							{
								oCmd = SMCOpcodes.ecFullMarkPoints;
							}
							break;
						} 
						else
						{
							strErrorMsg = "Error in JumpListAbs or MarkListAbs data: unknown element.";
							return(false);							
						}
					}
				}
				if (0==paramList.Count)
				{
					return(false);
				}
				AtCommand oCmd2 = new AtCommand(poSession.oMarkJumpParams.ControllerType, oCmd, paramList);
				oObject.Add(oCmd2);
			}
			catch (Exception e)
			{
				strErrorMsg = "Error in JumpListAbs or MarkListAbs data: " + e.Message;
				return(false);							
			}

			return(true);
		}

		/// <summary>
		/// Converts a &lt;JumpAndFireList&gt; element into one command. Attributes give the output
		/// mode, laser on time and laser on delay, and each &lt;Pt&gt; gives x, y, z and an
		/// intensity. Points are converted and transformed like absolute moves and update the last
		/// destination.
		/// </summary>
		private bool JumpAndFireListFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{     
			strErrorMsg = "";

			ArrayList paramList = new ArrayList();

			string[] strParam = null;
			try
			{
				ushort OutputModeBits = 0;
				if (null!=xmlRead.GetAttribute("OutputMode"))
				{
					string outputMode = xmlRead.GetAttribute("OutputMode");
					// Only the single digits 0-7 are accepted, so the mode fits the three bits
					// 13-15. The attribute is optional and defaults to 0.
					if( outputMode == "0" || 
						outputMode == "1" || 
						outputMode == "2" ||
						outputMode == "3" ||
						outputMode == "4" ||
						outputMode == "5" ||
						outputMode == "6" ||
						outputMode == "7" )
					{
						OutputModeBits = (ushort)(Convert.ToUInt16(xmlRead.GetAttribute("OutputMode")) << 13);
					}
					else
					{
						strErrorMsg = "Invalid OutputMode for JumpAndFireList.";
						return(false);
					}
				}
				if (null!=xmlRead.GetAttribute("LaserOnTime"))
				{
					// Passed on as the raw attribute text, so it is checked only when AtCommand
					// parses it.
					paramList.Add(xmlRead.GetAttribute("LaserOnTime"));
				}
				else
				{
					strErrorMsg = "Invalid JumpAndFireList data: missing LaserOnTime.";
					return(false);
				}
				if (null!=xmlRead.GetAttribute("LaserOnDelay"))
				{
					ushort LaserOnDelay = Convert.ToUInt16(xmlRead.GetAttribute("LaserOnDelay"));
					// The delay keeps its low 13 bits and the mode fills the top three: mode 2
					// with delay 100 gives 0x4000 | 100 = 16484.
					LaserOnDelay = (ushort)((LaserOnDelay & 0x1fff) | OutputModeBits);
					paramList.Add(LaserOnDelay.ToString());
				}
				else
				{
					strErrorMsg = "Invalid JumpAndFireList data: missing LaserOnDelay.";
					return(false);
				}

				while (xmlRead.Read())
				{
					if (XmlNodeType.Text == xmlRead.NodeType)
					{
						// Every point must have exactly four values.
						XmlHelper.getElementParams(ref strParam, xmlRead.Value, 4);
						if (4 != strParam.Length)
						{
							strErrorMsg = "Error in JumpAndFireList data: <Pt> should have 4 values.";
							return(false);
						}
					}
					else if (XmlNodeType.EndElement == xmlRead.NodeType)
					{
						if (0 == (xmlRead.Name.ToLower().CompareTo("pt")))
						{
							double x = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
							double y = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
							double z = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);

							ConvertUnitsToBits(ref x, ref y, ref z, true);
							ScaleRotateOffset(ref x, ref y, ref z);
							double prevX = poSession.sLastXDest;
							double prevY = poSession.sLastYDest;
							double prevZ = poSession.sLastZDest;
							poSession.sLastXDest = x;
							poSession.sLastYDest = y;
							poSession.sLastZDest = z;
							if (AbsTruncate(prevX, prevY, ref x, ref y, ref oObject, ref strErrorMsg))
							{
								paramList.Add(Convert.ToInt32(x).ToString());
								paramList.Add(Convert.ToInt32(y).ToString());
								paramList.Add(Convert.ToInt32(z).ToString());
								// The intensity is passed through as text, unconverted.
								paramList.Add(strParam[3]);		// intensity 
							}
						}
						else if (0 == (xmlRead.Name.ToLower().CompareTo("jumpandfirelist")))
						{
							break;
						}
						else
						{
							strErrorMsg = "Error in JumpAndFireList data: unknown element.";
							return(false);							
						}
					}
				}
				if (0==paramList.Count)
				{
					return(false);
				}
				AtCommand oCmd2 = new AtCommand(poSession.oMarkJumpParams.ControllerType, oCmd, paramList);
				oObject.Add(oCmd2);
			}
			catch (Exception e)
			{
				strErrorMsg = "Error in JumpAndFireList data: " + e.Message;
				return(false);							
			}

			return(true);
		}

		/// <summary>
		/// Converts a &lt;JumpAndDrillList&gt; element, supported only on the EC10K, into one
		/// command. A four-value header (fire mode, sync pin, sync pin state, laser on time) is
		/// followed by x,y pairs. Points are converted and transformed, but Z is always 0.
		/// </summary>
		private bool JumpAndDrillListFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{     
			strErrorMsg = "";

			ArrayList paramList = new ArrayList();

			string[] strParam = null;

			if(poSession.oMarkJumpParams.ControllerType != ControllerType.SMC_CONTROLLER_TYPE_EC10K)
			{
				strErrorMsg = "JumpAndDrillList is not supported on this controller.";
				return(false);
			}
		
			try
			{
				ushort	ledMode = 0;
				ushort	inputPin = 0;
				ushort	inputState = 0;
				ushort	onTime = 0;
				
				if (null!=xmlRead.GetAttribute("LaserFireMode"))
				{
					// Mode names are matched case-insensitively and numbered 0 to 4 in the order
					// listed; an unknown name is an error.
					switch(xmlRead.GetAttribute("LaserFireMode").ToLower())
					{
						case "nowait":
							ledMode = 0;
							break;
						case "waituntilon":
							ledMode = 1;
							break;
						case "waituntiloff":
							ledMode = 2;
							break;
						case "waituntilextsync":
							ledMode = 3;
							break;
						case "waituntilgalvocmddelaycomp":
							ledMode = 4;
							break;
						default:
							strErrorMsg = "Invalid LaserFireMode for JumpAndDrillList.";
							return(false);
					}
				}
				else
				{
					strErrorMsg = "Missing LaserFireMode for JumpAndDrillList.";
					return(false);
				}
				// The sync pin and its state are required only for waituntilextsync (mode 3);
				// otherwise both are sent as 0.
				if (ledMode == 3)
				{
					if (null!=xmlRead.GetAttribute("ExtSyncPin"))
					{
						inputPin = Convert.ToUInt16(xmlRead.GetAttribute("ExtSyncPin"));
					}
					else
					{
						strErrorMsg = "Missing ExtInput for JumpAndDrillList.";
						return(false);
					}

					if (null!=xmlRead.GetAttribute("ExtSyncPinState"))
					{
						inputState = Convert.ToUInt16(xmlRead.GetAttribute("ExtSyncPinState"));
					}
					else
					{
						strErrorMsg = "Missing ExtInputState for JumpAndDrillList.";
						return(false);
					}
				}
				if (null!=xmlRead.GetAttribute("LaserOnTime"))
				{
					onTime = Convert.ToUInt16(xmlRead.GetAttribute("LaserOnTime"));
				}
				else
				{
					strErrorMsg = "Missing LaserOnTime for JumpAndDrillList.";
					return(false);
				}
				// The header goes in before any point, so the parameters keep this fixed order.
				paramList.Add(ledMode.ToString());
				paramList.Add(inputPin.ToString());
				paramList.Add(inputState.ToString());
				paramList.Add(onTime.ToString());

				while (xmlRead.Read())
				{
					if (XmlNodeType.Text == xmlRead.NodeType)
					{
						XmlHelper.getElementParams(ref strParam, xmlRead.Value, 2);
						if (2 != strParam.Length)
						{
							strErrorMsg = "Error in JumpAndDrillList data: <Pt> should have 2 values.";
							return(false);
						}
					}
					else if (XmlNodeType.EndElement == xmlRead.NodeType)
					{
						if (0 == (xmlRead.Name.ToLower().CompareTo("pt")))
						{
							double x = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
							double y = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
							double z = 0;

							ConvertUnitsToBits(ref x, ref y, ref z, true);
							ScaleRotateOffset(ref x, ref y, ref z);
							// Each point becomes the last destination directly; no AbsTruncate
							// step is applied here.
							poSession.sLastXDest = x;
							poSession.sLastYDest = y;
							poSession.sLastZDest = z;
							paramList.Add(Convert.ToInt32(x).ToString());
							paramList.Add(Convert.ToInt32(y).ToString());
						}
						else if (0 == (xmlRead.Name.ToLower().CompareTo("jumpanddrilllist")))
						{
							break;
						}
						else
						{
							strErrorMsg = "Error in JumpAndDrillList data: unknown element.";
							return(false);							
						}
					}
				}
				if (0==paramList.Count)
				{
					return(false);
				}
				AtCommand oCmd2 = new AtCommand(poSession.oMarkJumpParams.ControllerType, oCmd, paramList);
				oObject.Add(oCmd2);
			}
			catch (Exception e)
			{
				strErrorMsg = "Error in JumpAndFireList data: " + e.Message;
				return(false);							
			}

			return(true);
		}
		
		/// <summary>
		/// Converts a pulse-burst &lt;Set&gt; list, supported only on the EC10K, into one command.
		/// The first word is the burst count, followed by six words per burst. Each &lt;burst&gt;
		/// gives a start value and two timing values; the second word pair is the first timing
		/// value, and the third is that value plus the time.
		/// </summary>
		private bool SetPulseBurstListFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{     
			strErrorMsg = "";

			ArrayList paramList = new ArrayList();

			string[] strParam = null;

			if(poSession.oMarkJumpParams.ControllerType != ControllerType.SMC_CONTROLLER_TYPE_EC10K)
			{
				strErrorMsg = "Set SetPulseBurstList is not supported on this controller.";
				return(false);
			}
		
			try
			{
				uint start = 0;
				uint first = 0;
				uint time = 0;
				ushort num = 0;
				// Placeholder for the burst count, overwritten after the loop.
				paramList.Add((short)0);

				while (xmlRead.Read())
				{
					if (XmlNodeType.Text == xmlRead.NodeType)
					{
						XmlHelper.getElementParams(ref strParam, xmlRead.Value, 3);
						if (3 != strParam.Length)
						{
							strErrorMsg = "Error in SetPulseBurstList burst definition: <burst> should have 3 values.";
							return(false);
						}
					}
					else if (XmlNodeType.EndElement == xmlRead.NodeType)
					{
						if (0 == (xmlRead.Name.ToLower().CompareTo("burst")))
						{
							// The start must be a whole number up to 65535, so its high word is
							// always 0. The other two values may have fractions, which the cast to
							// uint drops.
							start = Convert.ToUInt16(strParam[0].Replace(',', '.'), usCulture);
							first = (uint)Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
							time = (uint)Convert.ToSingle(strParam[2].Replace(',', '.'), usCulture);
							paramList.Add((short)(start & 0xffff));
							paramList.Add((short)((start >> 16) & 0xffff));
							paramList.Add((short)(first & 0xffff));
							paramList.Add((short)((first >> 16) & 0xffff));
							// End = first + time, split low word first: first 70000 and time 5000
							// give 75000 = 0x124F8, stored as 9464 then 1.
							paramList.Add((short)((first+time) & 0xffff));
							paramList.Add((short)(((first+time) >> 16) & 0xffff));
							num++;
						}
						else if (0 == (xmlRead.Name.ToLower().CompareTo("set")))
						{
							break;
						}
						else
						{
							strErrorMsg = "Error in SetPulseBurstList data: unknown element.";
							return(false);							
						}
					}
				}
				// With no bursts the count is 0 and only the placeholder word remains.
				paramList[0] = (short)num;
				AtCommand oCmd2 = new AtCommand(oCmd, paramList, 2*num);
				oObject.Add(oCmd2);
			}
			catch (Exception e)
			{
				strErrorMsg = "Error in JumpAndFireList data: " + e.Message;
				return(false);							
			}

			return(true);
		}

		/// <summary>
		/// Converts a &lt;WobbleTable&gt; element into an ecSetFullWobbleTable command: two words
		/// derived from the X and Y frequency attributes, followed by exactly 1024 x,y points. Only
		/// EC10K controllers with firmware at or past SMC_VERSION_END_LUDDITE accept it.
		/// </summary>
		private bool WobbleTableFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{     
			strErrorMsg = "";

			ArrayList paramList = new ArrayList();

			string[] strParam = null;

			if(poSession.oMarkJumpParams.ControllerType != ControllerType.SMC_CONTROLLER_TYPE_EC10K)
			{
				strErrorMsg = "Wobble Tables are not supported on the EC1000.";
				return(false);
			}
			// Other controllers were already excluded above, so this test only checks the firmware
			// version.
			if(poSession.oMarkJumpParams.ControllerType == ControllerType.SMC_CONTROLLER_TYPE_EC10K &&
				poSession.oMarkJumpParams.FPGAVersionNumber < (uint)SMCVersion.SMC_VERSION_END_LUDDITE)
			{
				strErrorMsg = "Wobble Tables are not supported with this version of SMC firmware.";
				return(false);
			}
		
			try
			{
				float XFreq = 0;
				float YFreq = 0;
				if (null!=xmlRead.GetAttribute("XFrequency"))
				{
					XFreq = Convert.ToSingle(xmlRead.GetAttribute("XFrequency").Replace(',', '.'), usCulture);
				}
				if (null!=xmlRead.GetAttribute("YFrequency"))
				{
					YFreq = Convert.ToSingle(xmlRead.GetAttribute("YFrequency").Replace(',', '.'), usCulture);
				}
				// An absent attribute leaves the frequency at 0, which is caught here with one
				// message. A negative value passes this check and is caught by the sign tests
				// below.
				if (0 == XFreq || 0 == YFreq)
				{
					strErrorMsg = "Missing Wobble Frequency Setting";
					return(false);
				}
				float	usec = 0;
				float	periodFactor = 1;
				// Frequency word = 1024 × MarkStepPeriod / (1000 / frequency) × 64, rounded.
				float	factor = (float)(1024 * poSession.oMarkJumpParams.MarkStepPeriod);
				
				if (XFreq > 0)
				{
					usec = 1000 * (1/XFreq);
				}
				else
				{
					strErrorMsg = "Wobble frequency of the X axis must be greater than zero.";
					return(false);
				}
				periodFactor = factor / usec;
				// Example: MarkStepPeriod 10 and XFrequency 2 give 1000 / 2 = 500, 10240 / 500 =
				// 20.48, and × 64 = 1310.72, sent as 1311. A product above 65535 throws and is
				// reported by the catch.
				paramList.Add(Convert.ToUInt16(periodFactor * 64).ToString());
				// Y Frequency is in Hertz (passed from XML data file).  Convert it to the period.
				if (YFreq > 0)
				{
					usec = 1000 * (1/YFreq);
				}
				else
				{
					strErrorMsg = "Wobble frequency of the Y axis must be greater than zero.";
					return(false);
				}
				periodFactor = factor / usec;
				paramList.Add(Convert.ToUInt16(periodFactor * 64).ToString());

				int numValues = 0;		// Valid table values must = this value
				while (xmlRead.Read())
				{
					if (XmlNodeType.Text == xmlRead.NodeType)
					{
						XmlHelper.getElementParams(ref strParam, xmlRead.Value, 2);
						if (2 != strParam.Length)
						{
							strErrorMsg = "Error in wobble table data: <Pt> should have 2 values.";
							return(false);
						}
					}
					else if (XmlNodeType.EndElement == xmlRead.NodeType)
					{
						if (0 == (xmlRead.Name.ToLower().CompareTo("pt")))
						{
							double x = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
							double y = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
							double z = 0;

							// Table points are converted to platform bits but not rotated or
							// offset, and they do not change the last destination.
							ConvertUnitsToBits(ref x, ref y, ref z, true);
							paramList.Add(Convert.ToInt32(x).ToString());
							paramList.Add(Convert.ToInt32(y).ToString());
							numValues++;
						}
						else if (0 == (xmlRead.Name.ToLower().CompareTo("wobbletable")))
						{
							break;
						}
						else
						{
							strErrorMsg = "Error in WobbleTable data: unknown element.";
							return(false);							
						}
					}
				}
				// Together the two checks require exactly 1024 points; they run only after the
				// whole element is read.
				if (numValues > 1024)
				{
					strErrorMsg = "Error in wobble table data: More than 1024 (max) table values have been specified.";
					return(false);
				}
				if (numValues < 1024)
				{
					strErrorMsg = "Error in wobble table data: Less than 1024 table values have been specified.";
					return(false);
				}
				if (0==paramList.Count)
				{
					return(false);
				}
				AtCommand oCmd2 = new AtCommand(poSession.oMarkJumpParams.ControllerType, oCmd, paramList);
				oObject.Add(oCmd2);
			}
			catch (Exception e)
			{
				strErrorMsg = "Error in JumpAndFireList data: " + e.Message;
				return(false);							
			}

			return(true);
		}
		/// <summary>
		/// Converts a &lt;PixelStream&gt; element into a command with one laser-on-time word
		/// followed by two words per pixel: the pixel value and a zero flag word. When FinalPixels
		/// is true, the flag word of the last pixel gets bit 13.
		/// </summary>
		private bool PixelStreamFromXML(SMCOpcodes oCmd, ref XmlTextReader xmlRead, ref AtObject oObject, out string strErrorMsg)
		{
			strErrorMsg = "";

			ArrayList paramList = new ArrayList();
			uint	numPtsInBuffer = 0;
			bool	finalPixels = false;

			// Only the text "true", in any letter case, enables FinalPixels; an absent or other
			// value leaves it false.
			if (null != xmlRead.GetAttribute("FinalPixels") && 
				0 == xmlRead.GetAttribute("FinalPixels").ToLower().CompareTo("true"))
			{
				finalPixels = true;
			}
			ushort tmpLaserOnTime = 0;
			if(null != xmlRead.GetAttribute("LaserOnTime"))
			{
				tmpLaserOnTime = Convert.ToUInt16(xmlRead.GetAttribute("LaserOnTime"), (IFormatProvider)usCulture);
			}
			// The on time keeps 13 bits and gets 0x4000 added, so 50 becomes 16434. An absent
			// attribute gives 0x4000 alone.
			tmpLaserOnTime &= 0x1fff;
			tmpLaserOnTime |= 0x4000; // output mode 2 in the upper bits
			paramList.Add((short)tmpLaserOnTime);

			string[] strParam = null;
			while (xmlRead.Read())
			{
				if (XmlNodeType.Text == xmlRead.NodeType)
				{
					XmlHelper.getElementParams(ref strParam, xmlRead.Value, (uint)uiMaxInt);
					numPtsInBuffer = (uint)strParam.Length;
					// Each value must fit a signed short. Every text node inside the element adds
					// its pixels to the same list.
					for (long n = 0; n < numPtsInBuffer; n++)
					{
						paramList.Add(Convert.ToInt16(strParam[n]));
						paramList.Add((short)0);
					}
				}
				else if (XmlNodeType.EndElement == xmlRead.NodeType)
				{
					if (null != strParam && 0 == xmlRead.Name.ToLower().CompareTo("pixelstream"))
					{
						if (!finalPixels)
						{
							break;
						}
						// The last list entry is always the last pixel's zero flag word, which
						// becomes 0x2000.
						paramList[paramList.Count-1] = (short)(Convert.ToUInt16(paramList[paramList.Count-1]) | 0x2000); 
						break;
					}
					else
					{
						return(false);
					}
				}
			}

			// Reached without text only when the reader runs out before the end tag; an end tag
			// with no text already returned false.
			if (null == strParam)
			{
				return(false);
			}
			AtCommand oCmd2 = new AtCommand(oCmd, paramList, paramList.Count);
			oObject.Add(oCmd2);
			return true;
		}

		/// <summary>
		/// Calculates the velocity compensation filter for the job.
		/// </summary>
		public void CalcVelocityCompFilter(ref string[] lstParams)
		{
			//populate the filter coefs
			float aggr = poSession.oMarkJumpParams.VAggressiveness;
			// Computes the five ecVelocityCompFilter parameters from VAggressiveness and
			// MarkStepPeriod: a time-step word followed by the low-pass coefficients b0, b1, a1
			// and a2. Both session values must be updated before the call, as FromXML does.
			uint usec = poSession.oMarkJumpParams.MarkStepPeriod;
			byte bilinearTimeStep;
			int BfloatB0;
			int BfloatB1;
			int BfloatA1;
			int BfloatA2;

			float lowpassCoef = 0.6f;
			float c_ConstScale = (float)Math.Pow(2, 14); // This coefficient is in the PO precision, 10.14

			// Pre-warped bilinear term K = tan(π × aggr × T), where T is MarkStepPeriod in
			// seconds. Aggressiveness 1000 and a 10 µs period give tan(0.0314) ≈ 0.03143.
			float tanCoef = (float)Math.Tan(aggr * Math.PI / (1 / (usec / 1000000.0)));

			float LowpassFilterInternalCoef = tanCoef * tanCoef;
			float lowpassMulFactor = 1 / (1 + tanCoef / lowpassCoef + LowpassFilterInternalCoef);
			
			// The usual bilinear second-order low-pass, with lowpassCoef (0.6) as its quality
			// factor. With K ≈ 0.03143 the normalizer is 1 / (1 + K/0.6 + K²) ≈ 0.9493, and b0 ≈
			// 0.000938.
			float b0 = LowpassFilterInternalCoef * lowpassMulFactor;
			float b1 = 2 * b0;
			float a1 = 2 * (LowpassFilterInternalCoef - 1) * lowpassMulFactor;
			float a2 = (1 - tanCoef / lowpassCoef + LowpassFilterInternalCoef) * lowpassMulFactor;

			bilinearTimeStep = 128;
			// Target time step: aggressiveness 1000 and a 10 µs period give (int)(1/3000 × 1000000
			// / 10) = 33, doubled to 66.
			int filterK = (int)(1 / (3 * aggr) * 1000000f / usec) * 2;
			int distance = 255;
			// Picks the power of two from 2 to 128 nearest filterK, so 66 picks 64 (distance 2). A
			// tie keeps the smaller power, and if every power is 255 or more away the default of
			// 128 stays.
			for (int i = 1; i < 8; i++)
			{
				int distValue = (int)Math.Pow(2, i);
				if (distance > System.Math.Abs(filterK - distValue))
				{
					distance = System.Math.Abs(filterK - distValue);
					bilinearTimeStep = (byte)distValue;
				}
			}

			// Older firmware takes the coefficients as fixed-point integers with 14 fraction bits,
			// truncated, so b0 ≈ 0.000938 × 16384 becomes 15.
			BfloatB0 = (int)(b0 * c_ConstScale);
			BfloatB1 = (int)(b1 * c_ConstScale);
			BfloatA1 = (int)(a1 * c_ConstScale);
			BfloatA2 = (int)(a2 * c_ConstScale);
		
			lstParams =  new string[5];
			// Time step in the high byte and step period in the low byte: 64 and 10 µs give 64 ×
			// 256 + 10 = 16394.
			lstParams[0] = ((ushort)(usec + (bilinearTimeStep << 8))).ToString();
			// Firmware from SMC_VERSION_EC10K_1_5 on takes the coefficients as decimal float text
			// instead.
			if( poSession.oMarkJumpParams.FPGAVersionNumber >= (uint)SMCVersion.SMC_VERSION_EC10K_1_5 )
			{
				lstParams[1] = (b0).ToString();
				lstParams[2] = (b1).ToString();
				lstParams[3] = (a1).ToString();
				lstParams[4] = (a2).ToString();
			}
			else
			{
				lstParams[1] = BfloatB0.ToString();
				lstParams[2] = BfloatB1.ToString();
				lstParams[3] = BfloatA1.ToString();
				lstParams[4] = BfloatA2.ToString();
			}
		}
		
		/// <summary>
		/// Fallback speed encoding for when no step time is configured: a fixed 10 µs step, and a
		/// step size scaled by 1024 with bit 31 set.
		/// </summary>
		private void calc_best_step_values( float speed, out string[] lstParams )
		{
			int usecs = 10;
			string[] strListParams = new string[2];
			strListParams[0] = usecs.ToString();
			float tempFloat = (1024);
			// Speed 5000 gives 5000 / 1000000 × 10 × 1024 = 51.2, truncated to 51; with bit 31 set
			// the text is 2147483699.
			long llParam2 = (long)(speed/1000000 * usecs * tempFloat);
			llParam2 |= (long)0x80000000;
			strListParams[1] = llParam2.ToString();
			
			lstParams = strListParams;
		}
		
		/// <summary>
		/// Scales a number in bits to be the proper number for conversion to platform bits.
		/// </summary>
		/// <param name="num">The number in bits that will be scaled.</param>
		private void ScaleBitsToPlatformBits(ref double num)
		{				
			// Multiplies by the ratio AtObject computes from the session parameters.
			num = num * AtObject.BitsToPlatformBitsRatio(this.poSession.oMarkJumpParams);
		}
		
		/// <summary>
		/// Converts the number in the passed axis directly to bits.  Note that bits and platform bits are NOT
		/// equivalent on the EC10000.  Platform bits are larger than bits on the EC10000.
		/// </summary>
		/// <param name="axis">The axis this number refers to</param>
		/// <param name="num">The number to be converted</param>
		/// <param name="zval">The z value (working distance) with which to adjust the conversion</param>
		/// <param name="scaleToPlatformBits">Determines whether to scale this bit number to platform bits</param>
		private void ConvertUnitsToBits(int axis, ref double num, double zval, bool scaleToPlatformBits)
		{
			// Converts one coordinate in place. With Units 0 the value is already in bits and only
			// the optional platform scaling applies. Otherwise it is multiplied by a unit factor
			// and the axis's K factor. For X and Y with both dual-head lengths set, it is also
			// multiplied by a working-distance factor that depends on zval.
			double fFactor1 = 1;
			// Units 0: values are already bits
			if(poSession.oMarkJumpParams.Units != 0)
			{
				double unitConvert = 1;
				// Units 1 keeps the factor at 1, 2 multiplies by 25.4 and 3 by 0.0254; any other
				// non-zero value is treated like 1.
				switch(poSession.oMarkJumpParams.Units)
				{
					case 1:
						unitConvert = 1;
						break;
					case 2:
						unitConvert = 25.4;
						break;
					case 3:
						unitConvert = 0.0254;
						break;
					default:
						break;
				}
				switch(axis)
				{
					case 0:
						// Account for Dual head scaling
						if(0 != poSession.oMarkJumpParams.dfHeadLcy &&
							0 != poSession.oMarkJumpParams.dfHeadLxy)
							fFactor1 = ((poSession.oMarkJumpParams.dfHeadLcy + poSession.oMarkJumpParams.dfHeadLxy) /
								(poSession.oMarkJumpParams.dfHeadLcy + poSession.oMarkJumpParams.dfHeadLxy - (unitConvert * zval)));
						// X example: Units 1, XKFactor1 1000, dfHeadLcy 400, dfHeadLxy 100 and
						// zval 10 give a factor of 500 / 490 ≈ 1.0204, so 2.0 becomes about 2040.8
						// bits. Unless both head lengths are set, the factor stays 1.
						num = num * (poSession.oMarkJumpParams.CalFactors.XKFactor1 * fFactor1 * unitConvert);
						break;

					case 1:
						// Account for Dual head scaling
						if(0 != poSession.oMarkJumpParams.dfHeadLcy &&
							0 != poSession.oMarkJumpParams.dfHeadLxy)
							fFactor1 = poSession.oMarkJumpParams.dfHeadLcy / (poSession.oMarkJumpParams.dfHeadLcy - (unitConvert * zval));
						// Y uses only dfHeadLcy: with 400 and zval 10 the factor is 400 / 390 ≈
						// 1.0256.
						num = num * (poSession.oMarkJumpParams.CalFactors.YKFactor1 * fFactor1 * unitConvert);
						break;

					case 2:
						// Z gets no working-distance factor; axis numbers other than 0 to 2 are
						// left unchanged.
						num = num * (poSession.oMarkJumpParams.CalFactors.ZKFactor1 * unitConvert);
						break;

					default:
						break;
				}
			}
			// Platform scaling is applied even when Units is 0.
			if(scaleToPlatformBits)
			{
				ScaleBitsToPlatformBits(ref num);
			}
		}
		
		/// <summary>
		/// Converts the value passed in on the given axis directly to platform bits (if specified), and returns it as an integer.
		/// </summary>
		/// <param name="axis">The axis the value is valid on.</param>
		/// <param name="num">The value.</param>
		/// <param name="zval">The Z value to be used to calculate working distance.</param>
		/// <param name="scaleToPlatformBits">Whether the value should be scaled to platform bits.</param>
		/// <returns>The value converted to bits as an integer.</returns>
		private int ConvertUnitsValueToBits(int axis, float num, float zval, bool scaleToPlatformBits)
		{
			// create a value that can be updated to be platform bits
			double platformNum = (double)num;

			// use the above to get the platform bits and set the platformNum variable to it.
			ConvertUnitsToBits(axis, ref platformNum, zval, scaleToPlatformBits);
			
			// return it as an integer
			return((int)System.Math.Round((double)platformNum));
		}

		/// <summary>
		/// Converts the given unit values directly to platform bits.
		/// </summary>
		/// <param name="x">X coordinate (in units).</param>
		/// <param name="y">Y coordinate (in units).</param>
		/// <param name="z">Z coordinate (in units).</param>
		public void ConvertUnitsToPlatformBits(ref double x, ref double y, ref double z)
		{
			// Converts X and Y using the input Z as the working distance, then converts Z itself.
			// The order matters because z is passed by value as zval, so X and Y always see Z in
			// units.
			ConvertUnitsToBits(0, ref x, z, true);
			ConvertUnitsToBits(1, ref y, z, true);
			ConvertUnitsToBits(2, ref z, z, true);
		}

		/// <summary>
		/// Converts the given unit values directly to actuator bits (and not platform bits).  
		/// CAREFUL with this, it should almost never be used by external clients.
		/// </summary>
		/// <param name="x">X coordinate (in units).</param>
		/// <param name="y">Y coordinate (in units).</param>
		/// <param name="z">Z coordinate (in units).</param>
		public void ConvertUnitsToActuatorBits(ref double x, ref double y, ref double z)
		{
			// Same as ConvertUnitsToPlatformBits but without the final platform-bit ratio.
			ConvertUnitsToBits(0, ref x, z, false);
			ConvertUnitsToBits(1, ref y, z, false);
			ConvertUnitsToBits(2, ref z, z, false);
		}

		/// <summary>
		/// Use this method whenever you want to convert unit values to bits directly.  
		/// CAREFUL with this: you can also use this to convert unit values to actuator bits (not platform bits), 
		/// but this should only be done inside the session DLL.
		/// </summary>
		/// <param name="x">X coordinate (in units).</param>
		/// <param name="y">Y coordinate (in units).</param>
		/// <param name="z">Z coordinate (in units).</param>
		/// <param name="scaleToPlatformBits">Choose whether the result should be platform bits (or actuator bits if false).</param>
		public void ConvertUnitsToBits(ref double x, ref double y, ref double z, bool scaleToPlatformBits)
		{
			// Same order as ConvertUnitsToPlatformBits: X and Y are corrected with Z still in
			// units, then Z is converted.
			ConvertUnitsToBits(0, ref x, z, scaleToPlatformBits);
			ConvertUnitsToBits(1, ref y, z, scaleToPlatformBits);
			ConvertUnitsToBits(2, ref z, z, scaleToPlatformBits);
		}
		
		/// <summary>
		/// Scales, rotates and positions the bit number given.
		/// </summary>
		/// <param name="x">X coordinate (in units).</param>
		/// <param name="y">Y coordinate (in units).</param>
		/// <param name="z">Z coordinate (in units).</param>
		private void ScaleRotateOffset(ref double x, ref double y, ref double z)
		{
			// Applies the 2×2 matrix and the translation offset to X and Y, then adds the origin
			// to all three axes; Z gets neither the matrix nor dOffsetZ. x_temp keeps the input X
			// because x is overwritten before y is computed. Example: matrix 0, -1, 1, 0 with no
			// offsets turns (100, 0) into (0, 100).
			double x_temp = x;

			x = (x * poSession.oMarkJumpParams.dfMatrix11) + 
				(y * poSession.oMarkJumpParams.dfMatrix12) + poSession.oMarkJumpParams.dOffsetX;
			y = (x_temp * poSession.oMarkJumpParams.dfMatrix21) + (y
				* poSession.oMarkJumpParams.dfMatrix22) + poSession.oMarkJumpParams.dOffsetY;

			// dOrigin values are added as SetUpTranslation stored them, without unit conversion.
			// The dOffset values were already converted to platform bits when SetTranslation
			// stored them.
			x = x + poSession.oMarkJumpParams.dOriginX;
			y = y + poSession.oMarkJumpParams.dOriginY;
			z = z + poSession.oMarkJumpParams.dOriginZ;
		}

		/// <summary>
		/// Turns a relative jump, mark or polyline opcode into its absolute counterpart and adds
		/// the session's last destination to the coordinates; absolute opcodes pass through
		/// untouched. Example: ecMarkRel by (10, 0) from (500, 200) becomes ecMarkAbs to (510,
		/// 200).
		/// </summary>
		private void RelativeToAbsolutes(ref SMCOpcodes oCmd, ref double x, ref double y, ref double z)
		{
			if (oCmd == SMCOpcodes.ecJumpRel ||
				oCmd == SMCOpcodes.ecMarkRel)
			{
				if (oCmd == SMCOpcodes.ecJumpRel)
				{ 
					oCmd = SMCOpcodes.ecJumpAbs;
				}
				else
				{
					oCmd = SMCOpcodes.ecMarkAbs;
				}
				x = x + poSession.sLastXDest;
				y = y + poSession.sLastYDest;
				z = z + poSession.sLastZDest;
			}
			// Second group, for the polyline opcodes. A command matches at most one of the two
			// groups, so the last destination is added only once.
			if (oCmd==SMCOpcodes.ecJumpPolyLineRel ||
				oCmd==SMCOpcodes.ecPolylineRelZMarked)
			{
				if (oCmd==SMCOpcodes.ecJumpPolyLineRel)
				{
					oCmd=SMCOpcodes.ecJumpPolyLineAbs;
				}
				else
				{
					oCmd=SMCOpcodes.ecPolylineAbsZMarked;
				}
				x = x + poSession.sLastXDest;
				y = y + poSession.sLastYDest;
				z = z + poSession.sLastZDest;
			}
		}

		/// <summary>
		/// Verifies absolute positions are within valid ranges for truncation
		/// to per-head hardware position range.
		/// </summary>
		/// <param name="fromX"></param>
		/// <param name="fromY"></param>
		/// <param name="toX"></param>
		/// <param name="toY"></param>
		/// <param name="oObject"></param>
		/// <param name="strErrorMsg"></param>
		/// <returns></returns>
		private bool AbsTruncate(double fromX, double fromY,
								ref double toX, ref double toY,
								ref AtObject oObject, ref string strErrorMsg)
		{
			return true;
		}

		#endregion

		#region Import Data From XML

		/// <summary>
		/// Legacy import: parses a whole XML string into one AtObject that is added to the job.
		/// Elements are ignored until a &lt;Data&gt; element of type JobData or LoopJobData
		/// appears. Each later element is looked up by name and handled specially for Draw and
		/// WobbleStep; otherwise it is built from its text parameters, some opcodes first updating
		/// session state. Returns false with a message at the first bad element.
		/// </summary>
		public bool FromXML(string pstrData, out string strErrorMsg)
		{
			strErrorMsg = "";
		
			StringReader strReader = new StringReader(pstrData);
			XmlTextReader xmlRead = new XmlTextReader(strReader);
			// No resolver is set, so external resources referenced by the input are not resolved.
			xmlRead.XmlResolver = null;
			// Every command from this call goes into this single object, which joins the job's
			// list only after the whole string has been read.
			AtObject oObject = new AtObject(ref poSession.oMarkJumpParams);
			AtCommand oCmd = null;

			bool started = false;
			bool result = xmlRead.Read();
			while (result)
			{
				if(XmlNodeType.Element == xmlRead.NodeType)
				{
					if (0 == xmlRead.Name.CompareTo("Data"))
					{
						// A <Data> element without a type attribute makes GetAttribute return null
						// and CompareTo throw; that exception is not caught here.
						if (0 == xmlRead.GetAttribute("type").CompareTo("JobData"))
						{
							started = true;
						}
						else if (0 == xmlRead.GetAttribute("type").CompareTo("LoopJobData"))
						{
							// loopjobdata is an extended MarkJump command so that
							// the generic mark parameter set/interpreter can be used.
							string[] strParam = null;
							// The LoopJobData header gets three default parameters from a fixed
							// text; only the second one is replaced, by the loops attribute when
							// it is present.
							XmlHelper.getElementParams(ref strParam, "1.0 loopJOBdata,1,false", 3);
							if (null != xmlRead.GetAttribute("loops"))
							{
								strParam[1] = xmlRead.GetAttribute("loops");
							}

							// Keeping this header in oCmd marks the job as a loop job for the size
							// patch after the loop. It is the first command in oObject when it is
							// the first <Data> element.
							oCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber,
												SMCOpcodes.ecExtMarkLoadJobData, strParam);
							oObject.Add(oCmd);
							started = true;
						}
						else
						{
							strErrorMsg = "Unrecognized Data Type.";
							xmlRead.Close();
							strReader.Close();
							return(false);
						}
					}
					else if (started)
					{
						// Elements before any <Data> element are skipped.
						string strCmd = xmlRead.Name;

						// <Set id="X"> is looked up under the command name SetX.
						if( strCmd.ToLower().CompareTo("set")==0 )
						{
							strCmd = "Set" + xmlRead.GetAttribute("id");
						}

						// Names unknown to AtCommand.ToOpcode stop the import.
						SMCOpcodes cmd = AtCommand.ToOpcode(strCmd);
						if (cmd == SMCOpcodes.ecNoMatchingOpcode)
						{
							strErrorMsg = "Invalid opcode " + strCmd;
							xmlRead.Close();
							strReader.Close();
							return(false);
						}

						switch (cmd)
						{
						case SMCOpcodes.ecDraw:
							strErrorMsg = "Draw command has been Obsoleted. \nUse Segment construct instead.";
							return (false);
						case SMCOpcodes.ecWobbleStep:
						{
							// After a successful call the reader sits on the </Set> tag the helper
							// consumed. continue re-examines that node, which matches no branch,
							// and the loop then reads on.
							if (!WobbleFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								xmlRead.Close();
								strReader.Close();
								return(false);
							}

							continue;
						}
						default:
							break;
						}

						// Get the number of parameters
						uint iNumParams = AtCommand.ParameterCount(cmd);
						// ParameterCount is the largest and ParameterMinCount the smallest number
						// of text values the opcode accepts; when both are 0, nothing is read from
						// the element.
						uint iMinNumParams = AtCommand.ParameterMinCount(cmd);
						string[] strParam = null;

						// Reads forward to the element's text, taking at most iNumParams values,
						// or stops at the first end tag when there is no text.
						if (0 != iNumParams || 0 != iMinNumParams)
						{
							while (xmlRead.Read())
							{
								if(XmlNodeType.Text == xmlRead.NodeType)
								{
									XmlHelper.getElementParams(ref strParam, xmlRead.Value, iNumParams);
									break;
								}
								else if (XmlNodeType.EndElement == xmlRead.NodeType)
								{
									break;
								}
							}
						}

						// No text is valid only for opcodes whose minimum is 0; those are built
						// with no parameters.
						if (null==strParam)
						{
							if (0==iMinNumParams)
							{
								AtCommand oNoParamCmd = new AtCommand(cmd);
								oObject.Add(oNoParamCmd);
							}
							else
							{
								strErrorMsg = "Invalid number of parameters in opcode " + strCmd;
								return (false);
							}	
						}
						else
						{
							// Example: an opcode with minimum 2 and maximum 3 accepts "1,2" and
							// "1,2,3" but rejects "1".
							if (strParam.Length < iMinNumParams || strParam.Length > iNumParams)
							{
								strErrorMsg = "Invalid number of parameters in opcode " + strCmd;
								xmlRead.Close();
								strReader.Close();
								return(false);
							}

							// Jump abs must update XY coordinate so that abs truncation works correctly
							switch(cmd)
							{
							case SMCOpcodes.ecJumpAbs:
							case SMCOpcodes.ecJumpLongAbs2StepDriver:
							case SMCOpcodes.ecMarkAbs:
								// Absolute moves record their raw values, in job units and
								// untransformed, as the last destination; the command keeps its
								// text unchanged.
								poSession.sLastXDest = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								poSession.sLastYDest = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								poSession.sLastZDest = 0;
								if (strParam.Length > 2)
								{
									poSession.sLastZDest = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								}
								break;
							default:
								break;
							}
							// A single speed value is turned into a step period plus a fixed-point
							// step size for that period.
							if ((cmd == SMCOpcodes.ecMaxJumpSpeed || cmd == SMCOpcodes.ecMaxMarkSpeed) && 1 == strParam.Length)
							{
								// SetSpeed
								float spd = Convert.ToSingle(strParam[0].Replace(',', '.'), usCulture);
								// StepTime is optional:  It specifies the StepSize in time with a desired
								// StepSize.
								long stepTime = poSession.oMarkJumpParams.JumpStepTime;
								if (cmd == SMCOpcodes.ecMaxMarkSpeed)
								{
									stepTime = poSession.oMarkJumpParams.MarkStepTime;
								}
								if (0 != stepTime)
								{
									// StepTime is valid -- use it to set the speed.
									// Speed = Step(bits) / StepTime(usec)
									strParam = new string[2];
									strParam[0] = stepTime.ToString();
									float tempFloat = (float)(1024);
									// Step size per period in 1/1024 units with bit 31 set: speed
									// 2000 and a step time of 20 give 0.04 × 1024 = 40.96,
									// truncated to 40 and sent as 2147483688.
									long llParam2 = (long)(spd / 1000000 * stepTime * tempFloat);
									llParam2 |= (long)0x80000000;
									strParam[1] = llParam2.ToString();
								}
								else
								{
									// StepTime is not valid, so ignore it.
									calc_best_step_values(spd, out strParam);
									// The fallback fixes the period at 10, and that period is also
									// used for the session step size below.
									stepTime = Convert.ToInt64(strParam[0]);
								}
								if (cmd == SMCOpcodes.ecMaxMarkSpeed)
								{
									// The period and the unscaled step size are stored for later
									// wobble and arc calculations.
									poSession.oMarkJumpParams.MarkStepPeriod = Convert.ToUInt32(strParam[0]);
									poSession.oMarkJumpParams.MarkStepSize = (float)(spd / 1000000 * stepTime);
								}
								else
								{
									poSession.oMarkJumpParams.JumpStepPeriod = Convert.ToUInt32(strParam[0]);
									poSession.oMarkJumpParams.JumpStepSize = (float)(spd / 1000000 * stepTime);
								}
							}
							else if (cmd == SMCOpcodes.ecMaxMarkSpeed)
							{
								// Two values: period and step size. A step size written with a
								// decimal separator is re-encoded as fixed point; a plain integer
								// is passed on as it is.
								poSession.oMarkJumpParams.MarkStepPeriod = Convert.ToUInt32(strParam[0]);
								poSession.oMarkJumpParams.MarkStepSize = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
								if(strParam[1].Contains(".") || strParam[1].Contains(","))
								{
									double dValue = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
									const float tempFloat = (float)(1024);
									// Example: "2.5" becomes 2.5 × 1024 = 2560 with bit 31 set,
									// sent as 2147486208.
									strParam[1] = ((long)(dValue * tempFloat) | 0x80000000).ToString();
								}
							}
							else if (cmd == SMCOpcodes.ecMaxJumpSpeed)
							{
								poSession.oMarkJumpParams.JumpStepPeriod = Convert.ToUInt32(strParam[0]);
								poSession.oMarkJumpParams.JumpStepSize = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
								if(strParam[1].Contains(".") || strParam[1].Contains(","))
								{
									double dValue = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
									const float tempFloat = (float)(1024);
									strParam[1] = ((long)(dValue * tempFloat) | 0x80000000).ToString();
								}
							}
							else if (cmd == SMCOpcodes.ecFullJumpDelay)
							{
								// Negative angles get 360 added, then the angle is rounded down to
								// a multiple of 90. So -45 becomes 315 and then 270, 100 becomes
								// 90, and anything at or above 270 (including over 359) becomes
								// 270.
								int iPostWobble = Convert.ToInt32(strParam[0]);
								if (iPostWobble < 0)
								{
									iPostWobble = 360 + iPostWobble;
								}
								if (iPostWobble >= 270)
								{
									iPostWobble = 270;
								}
								else if (iPostWobble >=180)
								{
									iPostWobble = 180;
								}
								else if (iPostWobble >=90)
								{
									iPostWobble = 90;
								}
								else
								{
									iPostWobble = 0;
								}
								strParam[0] = iPostWobble.ToString();
							}
							else if (cmd == SMCOpcodes.ecPolyDelay)
							{
								poSession.oMarkJumpParams.sPolyDelay = Convert.ToInt16(strParam[0]);
							}
							else if (cmd == SMCOpcodes.ecVariablePolyDelay)
							{
								short Flag = 0;
								// Only "true", "1", "false" and "0" are recognized, and anything
								// else counts as false. The parameter is rewritten as "1" or "0"
								// for the controller.
								if (strParam[0].ToLower()=="true" || strParam[0]=="1")
								{
									Flag = 1;
								}
								else if (strParam[0].ToLower()=="false" || strParam[0]=="0")
								{
									Flag = 0;
								}
								poSession.oMarkJumpParams.bVariPolyDelayFlag = (0!=Flag);
								strParam[0] = Flag.ToString();
							}
							else if (cmd == SMCOpcodes.ecJumpDelay)
							{
								poSession.oMarkJumpParams.sJumpDelay = Convert.ToInt16(strParam[0]);
							}
							else if (cmd == SMCOpcodes.ecVariableJumpDelay)
							{
								poSession.oMarkJumpParams.sVariJumpDelay = Convert.ToInt16(strParam[0]);
								poSession.oMarkJumpParams.sVariJumpDelayLimit = Convert.ToInt16(strParam[1]);
								// The variable jump delay counts as enabled exactly when its limit
								// is non-zero.
								poSession.oMarkJumpParams.bVariJumpDelayFlag = (0 != poSession.oMarkJumpParams.sVariJumpDelayLimit);
							}
							else if (cmd == SMCOpcodes.ecMarkDelay)
							{
								poSession.oMarkJumpParams.sMarkDelay = Convert.ToInt16(strParam[0]);
							}

							try
							{
								// AtCommand checks and encodes the parameters; any exception it
								// throws becomes the error message.
								AtCommand oParamCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber, cmd, strParam);
								oObject.Add(oParamCmd);
							}
							catch (Exception e) 
							{
								strErrorMsg = "Error processing command: " + cmd.ToString() +"\r\n" + e.Message;
								return(false);
							}
						}
					}
				}
				result = xmlRead.Read();
			}
		
			// Loop jobs require the job data size to be provided to the DSP
			if (null!=oCmd)
			{
				// A loop job gets its copy count appended to its header as two shorts, low half
				// first.
				AtCommand oStart = (AtCommand)oObject[0];
				// Example: an object Size of 70000 gives a count of 69852 = 0x110DC, stored as
				// 4316 then 1.
				int iCopyCount = oObject.Size-8-140;
				short t = (short)(iCopyCount & 0xffff);
				oStart.Parameters.Add(t);
				t = (short)((iCopyCount & 0xFFFF0000) >> 16);
				oStart.Parameters.Add(t);
			}
			// The object is added even when it holds no commands.
			Add(oObject);

			xmlRead.Close();
			strReader.Close();

			return(true);
		}


		/// <summary>
		/// Import commands and data from an XML file 
		/// </summary>
		/// <param name="xmlRead">XmlTextReader giving access to source data for the conversion</param>
		/// <param name="iSegmentCount">number of segments found in file</param>
		/// <param name="strErrorMsg">pointer to a string which will be updated with an error description</param>
		/// <returns>If input contained valid commands, the number of segments found (and possibly segment headers)</returns>
		public bool FromXML(ref XmlTextReader xmlRead, ref int iSegmentCount, out string strErrorMsg)
		{
			// XML rev 2.0 import, called repeatedly on one reader. Each call reads to the end of
			// one <Segment> or <Sequence>, or up to one RuntimeSequenceLoadJobData command, and
			// adds what it built as one AtObject. iSegmentCount carries state between calls: 0 or
			// more means <Data> was already passed, and on return -1 means the reader ran out and
			// -2 means nothing was built.
			strErrorMsg = "";

			AtObject oObject = new AtObject(ref poSession.oMarkJumpParams);
			AtCommand oCmd = null;
			AtCommand oSegCmd = null;

			bool started = false;
			bool inSegment = false;
			bool useLegacyDataFormat = false;

			// sequence-specific stuff:
			bool		inSequence = false;

			// A non-negative count means an earlier call already passed the <Data> element, so
			// commands are accepted straight away.
			if (0 <= iSegmentCount)
			{
				started = true;
			}
			// Unlike the string overload, the error returns here leave the reader open; it was
			// passed in by the caller.
			bool result = xmlRead.Read();
			while (result)
			{
				if(XmlNodeType.Element == xmlRead.NodeType)
				{
					if (0 == xmlRead.Name.CompareTo("Data"))
					{
						if (0 == xmlRead.GetAttribute("type").CompareTo("JobData"))
						{
							started = true;
						}
						else if (0 == xmlRead.GetAttribute("type").CompareTo("LoopJobData"))
						{
							// Loop jobs are handled only by the legacy overload.
							strErrorMsg = "Error: LoopJobData is not supported in XML rev 2.0.";
							return(false);
						}
						else
						{
							strErrorMsg = "Unrecognized Data Type.";
							return(false);
						}
					}
					else if (started)
					{
						string strCmd = xmlRead.Name;

						if( 0 == strCmd.ToLower().CompareTo("segment") )
						{
							// From -1, the first segment jumps to 1 through two increments; after
							// that each segment adds one, so segments are numbered 1, 2, 3 across
							// calls.
							if (-1 == iSegmentCount)
							{
								iSegmentCount++;
							}
							iSegmentCount++;

							// A command seen outside any segment in this call marks the legacy
							// layout, after which a segment is an error.
							if( useLegacyDataFormat == true )
							{
								strErrorMsg = "Error: mixing non-segment data with segment data in XML rev 2.0.";
								return(false);
							}

							inSegment = true;

							string[] strParamSeg = null;
							// The default header parameters are the segment number, 1 and false;
							// each is replaced by the id, iterations or deferred attribute when
							// present.
							XmlHelper.getElementParams(ref strParamSeg, iSegmentCount.ToString() + ",1,false", 3);
							if (null != xmlRead.GetAttribute("id"))
							{
								strParamSeg[0] = xmlRead.GetAttribute("id");
							}
							if (null != xmlRead.GetAttribute("iterations"))
							{
								strParamSeg[1] = xmlRead.GetAttribute("iterations");
							}
							if (null != xmlRead.GetAttribute("deferred"))
							{
								strParamSeg[2] = xmlRead.GetAttribute("deferred");
							}

							// Setting oSegCmd triggers the size patch at the end, which goes to
							// the first command in the object.
							oSegCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber,
												SMCOpcodes.ecExtMarkLoadJobData, strParamSeg);
							
							oObject.Add(oSegCmd);

							// Segment and sequence tags have no text to parse, so the reader is
							// advanced here and the loop continues with the next node.
							result = xmlRead.Read();
							continue;
						}
						else if( 0 == strCmd.ToLower().CompareTo("sequence") )
						{
							// A sequence counts as a segment for the end-tag check but increments
							// the count only once. inSequence then limits the element to sequence
							// commands.
							inSegment = true;
							inSequence = true;

							iSegmentCount++;
							if( useLegacyDataFormat == true )
							{
								strErrorMsg = "Error: mixing non-segment data with sequence data in XML rev 2.0.";
								return(false);
							}

							string[] strParamSeg = null;
							// Iterations default to 0 when the attribute is absent.
							XmlHelper.getElementParams(ref strParamSeg, "0", 1);
							if (null != xmlRead.GetAttribute("iterations"))
							{
								strParamSeg[0] = xmlRead.GetAttribute("iterations");
							}

							oCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber,
								SMCOpcodes.ecRuntimeSequenceBeginSequence, strParamSeg );
							
							oObject.Add(oCmd);

							result = xmlRead.Read();
							continue;
						}

						if( strCmd.ToLower().CompareTo("set")==0 )
						{
							strCmd = "Set" + xmlRead.GetAttribute("id");
						}

						// Rev 2.0 uses its own name table, ToOpcode2.
						SMCOpcodes cmd = AtCommand.ToOpcode2(strCmd);

						// RuntimeSequenceLoadJobData may appear outside segments without marking
						// the data as legacy.
						if (false == inSegment && cmd != SMCOpcodes.ecRuntimeSequenceLoadJobData )
						{
							useLegacyDataFormat = true;
						}

						// Inside a sequence, only commands accepted by IsSequenceCommand may
						// appear.
						if(inSequence && !IsSequenceCommand(cmd)){
							strErrorMsg = "Error: mixing non-segment data '" + strCmd + "' with sequence data in XML rev 2.0.";
							return(false);
						}

						if (cmd == SMCOpcodes.ecNoMatchingOpcode)
						{
							strErrorMsg = "Invalid or Obsolete opcode " + strCmd;
							return(false);
						}

						switch (cmd)
						{
						case SMCOpcodes.ecDraw:
							strErrorMsg = "Draw command has been Obsoleted. \nUse Segment construct instead.";
							return (false);
						case SMCOpcodes.ecWobbleStep:
						{
							// The helpers read through the element's closing tag. continue
							// re-examines that tag, which is neither a segment nor a sequence end,
							// so the loop moves on.
							if (!WobbleFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}
							continue;
						}
						case SMCOpcodes.ecFullRaster:
						case SMCOpcodes.ecFullRasterVectorCache:
						{
							// RasterFromXML needs the pixel map and raster mode set by earlier
							// elements on the same session.
							if (!RasterFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{									
								return(false);
							}
							continue;
						}
						// The pixel map only changes session state; no command is added for it.
						case SMCOpcodes.ecModulateWordsTablePairs:
						{
							// Pixel Map XML includes an appropriate start tag with the data values
							if (!PixelMapsFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}
							continue;
						}
						case SMCOpcodes.ecPixelStream1:
						{
							if (!PixelStreamFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}

							continue;
						}
						case SMCOpcodes.ecArcAbs:
						case SMCOpcodes.ecFullArcAbs:
						{
							if (!ArcAbsFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}
							continue;
						}
						case SMCOpcodes.ecFullClearingMoveAbs:
						{
							if (!ClearingMoveFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}
							continue;
						}
						case SMCOpcodes.ecFullMarkPoints:
						case SMCOpcodes.ecFullMarkPointsAbs:
						case SMCOpcodes.ecFullJumpListAbs:
						case SMCOpcodes.ecFullJumpPointsAbs:
						{
							if (!JumpMarkListFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}
							continue;
						}
						case SMCOpcodes.ecFullJumpAndFireList:
						{
							if (!JumpAndFireListFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}
							continue;
						}
						case SMCOpcodes.ecJumpAndDrillList:
						{
							if (!JumpAndDrillListFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}
							continue;
						}
						case SMCOpcodes.ecSetFullWobbleTable:
						{
							if (!WobbleTableFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}
							continue;
						}
						case SMCOpcodes.ecSetPulseBurstList:
						{
							if (!SetPulseBurstListFromXML(cmd, ref xmlRead, ref oObject, out strErrorMsg))
							{
								return(false);
							}
							continue;
						}
						case SMCOpcodes.ecJumpLazerPower:
						{
							// Attributes choose the mode and the encoder. Only the exact words
							// "absolute" and "secondary", in any letter case, set them to 1.
							ushort mode = 0;
							if (null != xmlRead.GetAttribute("mode") &&
								0 == xmlRead.GetAttribute("mode").ToLower().CompareTo("absolute"))
							{
									mode = 1;	// anything non-zero
							}
							ushort encoder = 0;
							if (null != xmlRead.GetAttribute("encoder") && 
								0 == xmlRead.GetAttribute("encoder").ToLower().CompareTo("secondary"))
							{
								encoder = 1;	// anything non-zero
							}

							// The text is taken from the very next node, so the value must follow
							// the start tag directly.
							result = xmlRead.Read();
							string[] strData = null;
							XmlHelper.getElementParams(ref strData, xmlRead.Value, 1);
							double tempDouble = Convert.ToDouble(strData[0].Replace(',', '.'), usCulture);
							// A value with a decimal separator is in units and is converted with
							// the X calibration for encoder 0 or the Y calibration for encoder 1.
							// An integer is taken as bits already. The result is truncated to an
							// int.
							if (strData[0].Contains(",") || strData[0].Contains("."))
							{
								ConvertUnitsToBits((int)encoder, ref tempDouble, 0, true);
							}
							int power = (int)tempDouble;
							strData = new string[2];
							// Mode in bit 0 and encoder in bit 8: absolute with the secondary
							// encoder gives 1 | 256 = 257.
							strData[0] = ((ushort)(mode | (encoder<<8))).ToString();
							strData[1] = power.ToString();
							oCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber, cmd, strData);
							oObject.Add(oCmd);
							continue;
						}
						default:
							break;
						}

						// Get the number of parameters
						uint iNumParams = AtCommand.ParameterCount(cmd);
						uint iMinNumParams = AtCommand.ParameterMinCount(cmd);
						string[] strParam = null;

						if (0 != iNumParams || 0 != iMinNumParams)
						{
							while (xmlRead.Read())
							{
								if(XmlNodeType.Text == xmlRead.NodeType)
								{
									XmlHelper.getElementParams(ref strParam, xmlRead.Value, iNumParams);
									break;
								}
								else if (XmlNodeType.EndElement == xmlRead.NodeType)
								{
									break;
								}
							}
						}

						if (null==strParam)
						{
							if (0==iMinNumParams)
							{
								oCmd = new AtCommand(cmd);
								oObject.Add(oCmd);
							}
							else
							{
								strErrorMsg = "Invalid number of parameters in opcode " + strCmd;
								return (false);
							}	
						}
						else
						{
							if (strParam.Length < iMinNumParams || strParam.Length > iNumParams)
							{
								strErrorMsg = "Invalid number of parameters in opcode " + strCmd;
								return(false);
							}

							if (cmd == SMCOpcodes.ecModulateByRasterMode)
							{
								// Stored for RasterFromXML and for the pixel-depth checks; it adds
								// no command.
								poSession.usRasterMode = Convert.ToUInt16(strParam[0]);
								if (1 < poSession.usRasterMode)
								{
									strErrorMsg = "Invalid Raster Mode: 2 & 3 are obsoleted. Use JumpAndFireList instead.";
									return(false);
								}
								continue;
							}
							else if (cmd == SMCOpcodes.ecModulateByRasterModeExtended ||
									 cmd == SMCOpcodes.ecSetRasterGalvoSettleGroppingDisable)
							{
								// Turns on raster modulation and restarts the facet counter at 0,
								// with no command of its own.
								poSession.usRasterModulationMode = Convert.ToUInt16(strParam[0]);
								if (1 < poSession.usRasterModulationMode)
								{
									strErrorMsg = "Invalid Raster Modulation Mode. Only modes 0 and 1 are supported";
									return(false);
								}

								poSession.bRasterModulationMode = true;
								poSession.atFacet = 0;
								continue;
							}
							else if (cmd == SMCOpcodes.ecModulateByRasterModePixelDepth)
							{
								// Depth must be 1 or 8, depth 1 needs raster mode 0, and polygon
								// mode needs depth 1; any failure resets the depth to 8. These
								// checks only see raster and polygon settings made before this
								// element.
								poSession.rasterPixelDepth = Convert.ToUInt16(strParam[0]);
								if (poSession.rasterPixelDepth != 1 && poSession.rasterPixelDepth != 8)
								{
									strErrorMsg = "Invalid Raster Pixel Depth. Only 1 and 8 bits per pixel are supported";
									poSession.rasterPixelDepth = 8;
									return(false);
								}
								if (poSession.usRasterMode != 0 && poSession.rasterPixelDepth == 1)
								{
									strErrorMsg = "Invalid Raster Pixel Depth. 1 bit per pixel is only suported with raster mode 0";
									poSession.rasterPixelDepth = 8;
									return(false);
								}
								if (poSession.polygonEnabled && poSession.rasterPixelDepth == 8)
								{
									strErrorMsg = "Invalid Raster Pixel Depth. Polygon operation requires 1 bit per pixel packing";
									poSession.rasterPixelDepth = 8;
									return(false);
								}
								continue;
							}
							else if (cmd == SMCOpcodes.ecPolygonModeEnable && 1 == strParam.Length)
							{
								// Any text other than "true" or "1" disables polygon mode; the
								// parameter is normalized to "1" or "0".
								if (1 == strParam.Length)
								{
									if (strParam[0].ToLower()=="true" || strParam[0].ToLower()=="1")
									{
										poSession.polygonEnabled = true;
									}
									else
									{
										poSession.polygonEnabled = false;
									}
									strParam = new string[1];
									strParam[0] = (poSession.polygonEnabled) ? "1" : "0";
								}
							}
							else if (cmd == SMCOpcodes.ecPolygonSingleFacetMode && 1 == strParam.Length)
							{
								if (1 == strParam.Length)
								{
									if (strParam[0].ToLower()=="true" || strParam[0].ToLower()=="1")
									{
										poSession.polygonSingleFacetMode = true;
									}
									else
									{
										poSession.polygonSingleFacetMode = false;
									}
									strParam = new string[1];
									strParam[0] = (poSession.polygonSingleFacetMode) ? "1" : "0";
								}
							}
							else if (cmd == SMCOpcodes.ecPolygonUseFacet && 1 == strParam.Length)
							{
								if (1 == strParam.Length)
								{
									// Facets 0 to 20 are accepted. The facet is stored for
									// single-facet rasters and sent as the second of two
									// parameters, after "0".
									ushort useFacet = Convert.ToUInt16(strParam[0]);
									if (useFacet < 0 || useFacet > 20)
									{
										strErrorMsg = "Invalid Use Facet. Support Use Facet from 0 to 20";
										return false;
									}
									poSession.selectedFacet = useFacet;

									// Facet command will update atFacet value (current facet being marked)
									strParam = new string[2];
									strParam[0] = "0";
									strParam[1] = useFacet.ToString();
								}
							}
							else if (cmd == SMCOpcodes.ecPolygonLineInset && 1 == strParam.Length)
							{
								// An inset of 0 to 100 percent is stored for RasterFromXML's flag
								// word; no command is added.
								ushort lineInset = Convert.ToUInt16(strParam[0]);
								if (lineInset < 0 || lineInset > 100)
								{
									strErrorMsg = "Invalid PolygonLineInset. Support Line Inset from 0 to 100";
									return false;
								}
								poSession.lineInsetInPercentage = lineInset;
								continue;
							}
							else if (cmd == SMCOpcodes.ecSetRasterSpeedInterval)
							{
								// The raster speed value feeds RasterFromXML's speed word; no
								// command is added.
								poSession.dRasterParam = System.Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								poSession.bRasterParamSet = true;
								continue;
							}
							else if (cmd == SMCOpcodes.ecSetUnits)
							{
								// Units affect every later coordinate conversion, so this element
								// must precede the coordinates it applies to.
								poSession.oMarkJumpParams.Units = Convert.ToInt16(strParam[0]);
								// Set the default actuator units for head configuration, etc.  Note
								// this doesn't affect this file's work world, only the use of this file
								// by clients.
								if(false == poSession.oMarkJumpParams.JobActuatorUnitsSetInJob)
								{
									// The table's actuator units become the job's only if no
									// SetActuatorUnits came earlier.
									poSession.oMarkJumpParams.JobActuatorUnits = poSession.oMarkJumpParams.TableActuatorUnits;
								}
								continue;
							}
							else if (cmd == SMCOpcodes.ecSetActuatorUnits)
							{
								// Unknown names fall back to 16 bits. The flag set below stops a
								// later SetUnits from replacing this choice.
								switch(strParam[0].ToLower())
								{ 
									case "bits-16":
										poSession.oMarkJumpParams.JobActuatorUnits = ActuatorUnits.SMC_HEAD_BITS_16;
										break;
									case "bits-20":
										poSession.oMarkJumpParams.JobActuatorUnits = ActuatorUnits.SMC_HEAD_BITS_20;
										break;
									case "bits-24":
										poSession.oMarkJumpParams.JobActuatorUnits = ActuatorUnits.SMC_HEAD_BITS_24;
										break;
                                    default:
	                                    poSession.oMarkJumpParams.JobActuatorUnits = ActuatorUnits.SMC_HEAD_BITS_16;
										break;
								}
								poSession.oMarkJumpParams.JobActuatorUnitsSetInJob = true;
								continue;
							}
							else if (cmd==SMCOpcodes.ecWobbleMode)
							{
								// Names or digits are accepted and replaced by the enum's numeric
								// value, so "constantperiod" is sent as the number of
								// SMC_WOBBLE_MODE_CONSTANT_PERIOD.
								switch(strParam[0].ToLower())
								{ 
									case "constantfluence":
									case "0":
										poSession.oMarkJumpParams.wobbleMode = WobbleMode.SMC_OBSOLETE_WOBBLE_MODE_CONSTANT_FLUENCE;
										break;
									case "constantlinearspeed":
									case "1":
										poSession.oMarkJumpParams.wobbleMode = WobbleMode.SMC_WOBBLE_MODE_CONSTANT_LINEAR_SPEED;
										break;
									case "constantperiod":
									case "2":
										poSession.oMarkJumpParams.wobbleMode = WobbleMode.SMC_WOBBLE_MODE_CONSTANT_PERIOD;
										break;
									default:
										strErrorMsg = "Invalid wobble mode setting: " + strParam[0];
										return(false);
								}
								strParam[0] = ((System.Enum)poSession.oMarkJumpParams.wobbleMode).ToString("D");
							}
							else if (cmd == SMCOpcodes.ecSetLissajousWobbleParams)
							{
								// Same controller and firmware limits as for wobble tables.
								if (poSession.oMarkJumpParams.ControllerType != ControllerType.SMC_CONTROLLER_TYPE_EC10K)
								{
									strErrorMsg = "Lissajous Wobble is not supported on the EC1000.";
									return(false);
								}
								if(poSession.oMarkJumpParams.ControllerType == ControllerType.SMC_CONTROLLER_TYPE_EC10K &&
									poSession.oMarkJumpParams.FPGAVersionNumber < (uint)SMCVersion.SMC_VERSION_END_LUDDITE)
								{
									strErrorMsg = "Lissajous Wobble is not supported with this version of SMC firmware.";
									return(false);
								}

								// The Lissajous parameters passed in are in units (not bits), so convert them.
								double centerX = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								double centerY = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								double centerZ = 0;
								float XFreq = Convert.ToSingle(strParam[2].Replace(',', '.'), usCulture);
								float YFreq = Convert.ToSingle(strParam[3].Replace(',', '.'), usCulture);
								float radiusInCentidegrees = Convert.ToSingle(strParam[4].Replace(',', '.'), usCulture);

								strParam = new string[5];
								if (radiusInCentidegrees < -180 || radiusInCentidegrees > 180)
								{
									strErrorMsg = "Wobble phase should be between +/- 180 degrees.";
									return (false);
								}
								// The fifth value must be within ±180 and is sent in radians ×
								// 1024: 90 gives 1.5708 × 1024 ≈ 1608.5, rounded to 1608.
								strParam[0] = (Convert.ToInt16(radiusInCentidegrees * (Math.PI / 180.0) * 1024)).ToString();

								// Convert the X frequency from Hertz to its period
								float usec = 0;
								float freqFactor = 1;
								float factor = (float)(1024 * poSession.oMarkJumpParams.MarkStepPeriod);
								if (XFreq > 0)
								{
									usec = 1000 * (1/XFreq);
								}
								else
								{
									strErrorMsg = "Wobble frequency of the X axis must be greater than zero.";
									return(false);
								}
								// Frequencies use the wobble-table formula, so MarkStepPeriod 10
								// and a frequency of 2 give 1311.
								freqFactor = factor / usec;
								strParam[1] = Convert.ToUInt16(freqFactor * 64).ToString();

								// Y Frequency is in Hertz.  Convert it to its period.
								if (YFreq > 0)
								{
									usec = 1000 * (1/YFreq);
								}
								else
								{
									strErrorMsg = "Wobble frequency of the Y axis must be greater than zero.";
									return(false);
								}
								freqFactor = factor / usec;
								strParam[2] = Convert.ToUInt16(freqFactor * 64).ToString();

								// Convert the units values to bits
								ConvertUnitsToBits(ref centerX, ref centerY, ref centerZ, true);
								// The centre is converted to platform bits but not rotated or
								// offset. The five outputs are phase, X frequency word, Y
								// frequency word, centre X and centre Y.
								strParam[3] = Convert.ToInt32(centerX).ToString();
								strParam[4] = Convert.ToInt32(centerY).ToString();
							}
							else if (cmd == SMCOpcodes.ecBacklashReduction)
							{
								// Unknown values fall back to "0".
								switch(strParam[0].ToLower())
								{ 
									case "normal":
									case "0":
										strParam[0] = "0";
										break;
									case "enhanced":
									case "1":
										strParam[0] = "1";
										break;
									default:
										strParam[0] = "0";
										break;
								}
							}
							else if (cmd == SMCOpcodes.ecSetHeadXKFactor)
							{
								// The single K factor sets both X and Y; the command is still
								// sent, and later conversions use the new factor.
								poSession.oMarkJumpParams.CalFactors.XKFactor1 = Convert.ToSingle(strParam[0].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.CalFactors.YKFactor1 = poSession.oMarkJumpParams.CalFactors.XKFactor1;
							}
							else if (cmd == SMCOpcodes.ecSetHead1XKFactor)
							{
								poSession.oMarkJumpParams.CalFactors.XKFactor1 = Convert.ToSingle(strParam[0].Replace(',', '.'), usCulture);
							}
							else if (cmd == SMCOpcodes.ecSetHead1YKFactor)
							{
								poSession.oMarkJumpParams.CalFactors.YKFactor1 = Convert.ToSingle(strParam[0].Replace(',', '.'), usCulture);
							}
							else if (cmd == SMCOpcodes.ecSetHead1ZKFactor)
							{
								poSession.oMarkJumpParams.CalFactors.ZKFactor1 = Convert.ToSingle(strParam[0].Replace(',', '.'), usCulture);
							}
							else if (cmd == SMCOpcodes.ecSetHead1KFactors)
							{
								poSession.oMarkJumpParams.CalFactors.XKFactor1 = Convert.ToSingle(strParam[0].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.CalFactors.YKFactor1 = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.CalFactors.ZKFactor1 = Convert.ToSingle(strParam[2].Replace(',', '.'), usCulture);
							}
							else if (cmd == SMCOpcodes.ecSetDwellTime)
							{
								// Step time for later single-value MaxMarkSpeed elements; no
								// command is added. SetJumpTime below does the same for jumps.
								poSession.oMarkJumpParams.MarkStepTime = Convert.ToUInt32(strParam[0]);
								continue;
							}
							else if (cmd == SMCOpcodes.ecSetJumpTime)
							{
								poSession.oMarkJumpParams.JumpStepTime = Convert.ToUInt32(strParam[0]);
								continue;
							}
							else if (cmd == SMCOpcodes.ecSetControllerTimeouts)
							{
								// Stored only; no command is added.
								poSession.oMarkJumpParams.MaxUpdateInterval = Convert.ToInt32(strParam[0]);
								poSession.oMarkJumpParams.MaxSpeedError = Convert.ToInt32(strParam[1]);
								continue;
							}
							else if (cmd == SMCOpcodes.ecSetDualHead)
							{
								// Dual-head lengths and working distances exclude each other:
								// setting one clears the other. ConvertUnitsToBits uses the
								// lengths only when both are non-zero.
								poSession.oMarkJumpParams.dfHeadLcy = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dfHeadLxy = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dfXWorkingDistance = 0;
								poSession.oMarkJumpParams.dfYWorkingDistance = 0;
								continue;
							}
							else if (cmd == SMCOpcodes.ecSetWorkingDistance)
							{
								poSession.oMarkJumpParams.dfXWorkingDistance = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dfYWorkingDistance = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dfHeadLcy = 0;
								poSession.oMarkJumpParams.dfHeadLxy = 0;
								continue;
							}
							else if (cmd == SMCOpcodes.ecEnableFocusTracking)
							{
								// These are the final values that will be converted to a WorkingDistance command by
								// this function and not passed to the DSP as is.
								bool Track = false;
								// Not sent as it is: it is rewritten into an ecSetWorkingDistance
								// command. Its distances are the stored working distances,
								// optionally times a multiplier, converted with the Z calibration.
								// Tracking turned off, or a zero working distance, sends zeros.
								if (strParam[0].ToLower()=="true" || strParam[0]=="1")
								{
									Track = true;
								}
								cmd = SMCOpcodes.ecSetWorkingDistance;
								string[] lstParams = new string[3];
								lstParams[0] = "0";
								if (true == Track && 
									0 != poSession.oMarkJumpParams.dfXWorkingDistance &&
									0 != poSession.oMarkJumpParams.dfYWorkingDistance)
								{
									float multiplier = 1;
									if (2 == strParam.Length)
									{
										multiplier = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
									}
									// Example: working distance 100, multiplier 0.5, Units 1,
									// ZKFactor1 1000 and a platform ratio of 1 give 50 × 1000 =
									// 50000.
									double dTemp = (double)(poSession.oMarkJumpParams.dfXWorkingDistance * multiplier);
									ConvertUnitsToBits(2, ref dTemp, 0, true);
									lstParams[1] = Convert.ToInt32(dTemp).ToString();
									dTemp = (double)(poSession.oMarkJumpParams.dfYWorkingDistance * multiplier);
									ConvertUnitsToBits(2, ref dTemp, 0, true);
									lstParams[2] = Convert.ToInt32(dTemp).ToString();
								}
								else
								{
									lstParams[1] = "0";
									lstParams[2] = "0";
								}
								strParam = lstParams;
							}
							else if (cmd == SMCOpcodes.ecSetHeadRotation)
							{
								// The two-value form becomes one word: 1 when the first value is
								// true, with bit 15 added when the second is "1", so "true,1"
								// gives 32769. A false first value gives 0.
								if (strParam.Length == 2)
								{
									// legacy support
									ushort headRotation = 0;
									if (strParam[0].ToLower()=="true" || strParam[0].ToLower()=="1")
									{
										headRotation = 1;
										if (strParam[1].ToLower()=="1")
										{
											headRotation |= (1 << 15);
										}
									}
									strParam = new string[1];
									strParam[0] = headRotation.ToString();
								}
							}
							else if (cmd == SMCOpcodes.ecSetUpTranslation)
							{
								// Stored raw and added by ScaleRotateOffset to later points; no
								// command is added.
								poSession.oMarkJumpParams.dOriginX = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dOriginY = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dOriginZ = 0;
								if (strParam.Length > 2)
								{
									poSession.oMarkJumpParams.dOriginZ = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								}
								continue;
							}
							else if (cmd == SMCOpcodes.ecSetTranslation)
							{
								// Offsets are stored already converted to platform bits, with Z as
								// the working distance for X and Y.
								poSession.oMarkJumpParams.dOffsetX = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dOffsetY = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dOffsetZ = 0;
								if (strParam.Length > 2)
								{
									poSession.oMarkJumpParams.dOffsetZ = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								}
								ConvertUnitsToBits(ref poSession.oMarkJumpParams.dOffsetX,
									ref poSession.oMarkJumpParams.dOffsetY,
									ref poSession.oMarkJumpParams.dOffsetZ,
									true);
								continue;
							}
							else if (cmd == SMCOpcodes.ecSetTransformationMatrix)
							{
								// Used by ScaleRotateOffset for every later point; no command is
								// added.
								poSession.oMarkJumpParams.dfMatrix11 = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dfMatrix12 = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dfMatrix21 = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dfMatrix22 = Convert.ToDouble(strParam[3].Replace(',', '.'), usCulture);
								continue;
							}
							else if (cmd == SMCOpcodes.ecPolyDelay)
							{
								poSession.oMarkJumpParams.sPolyDelay = Convert.ToInt16(strParam[0]);
							}
							else if (cmd == SMCOpcodes.ecVariablePolyDelay)
							{
								short Flag = 0;
								if (strParam[0].ToLower()=="true" || strParam[0]=="1")
								{
									Flag = 1;
								}
								else if (strParam[0].ToLower()=="false" || strParam[0]=="0")
								{
									Flag = 0;
								}
								poSession.oMarkJumpParams.bVariPolyDelayFlag = (0!=Flag);
							}
							else if (cmd == SMCOpcodes.ecJumpDelay)
							{
								poSession.oMarkJumpParams.sJumpDelay = Convert.ToInt16(strParam[0]);
							}
							else if (cmd == SMCOpcodes.ecVariableJumpDelay)
							{
								poSession.oMarkJumpParams.sVariJumpDelay = Convert.ToInt16(strParam[0]);
								poSession.oMarkJumpParams.sVariJumpDelayLimit = Convert.ToInt16(strParam[1]);
								poSession.oMarkJumpParams.bVariJumpDelayFlag = (0 != poSession.oMarkJumpParams.sVariJumpDelayLimit);
							}
							else if (cmd == SMCOpcodes.ecMarkDelay)
							{
								poSession.oMarkJumpParams.sMarkDelay = Convert.ToInt16(strParam[0]);
							}
							// 1) These commands must be converted to Absolute
							else if (cmd == SMCOpcodes.ecJumpRel || cmd == SMCOpcodes.ecMarkRel ||
									 cmd == SMCOpcodes.ecJumpAbs || cmd == SMCOpcodes.ecMarkAbs ||
									 cmd == SMCOpcodes.ecJumpLongAbs2StepDriver)
							{
								// Convert units to bits, convert to long, account for machine 
								// adjustments and calibration
								double x = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								double y = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								double z = 0;
								if (strParam.Length > 2)
								{
									z = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								}

								// Units are converted to platform bits, then the matrix and
								// offsets are applied, then relative moves become absolute; the
								// result becomes the new last destination.
								ConvertUnitsToBits(ref x, ref y, ref z, true);
								ScaleRotateOffset(ref x, ref y, ref z);
								RelativeToAbsolutes(ref cmd, ref x, ref y, ref z);
																						
								double prevX = poSession.sLastXDest;
								double prevY = poSession.sLastYDest;
								double prevZ = poSession.sLastZDest;
								poSession.sLastXDest = x;
								poSession.sLastYDest = y;
								poSession.sLastZDest = z;
								if (!AbsTruncate(prevX, prevY, ref x, ref y, ref oObject, ref strErrorMsg))
								{
									continue;
								}

								// Single moves are sent in their polyline forms, and the long
								// stepper jump in its low-speed form.
								switch (cmd)
								{
								case SMCOpcodes.ecJumpAbs:
									cmd = SMCOpcodes.ecJumpPolyLineAbs;
									break;
								case SMCOpcodes.ecMarkAbs:
									cmd = SMCOpcodes.ecPolylineAbsZMarked;
									break;
								case SMCOpcodes.ecJumpLongAbs2StepDriver:
									cmd = SMCOpcodes.ecJumpLongAbs2StepDriverLowSpeed;
									break;
								default:
									break;
								}

								// On the EC10K the low-speed stepper jump takes a leading value
								// before the coordinates. A fourth input value moves into that
								// slot; otherwise the array grows by one and the slot gets "500".
								if (SMCOpcodes.ecJumpLongAbs2StepDriverLowSpeed == cmd
									&& poSession.oMarkJumpParams.ControllerType == ControllerType.SMC_CONTROLLER_TYPE_EC10K)
								{
									if(4== strParam.Length)
									{
										strParam[0] = strParam[3];
									}
									else
									{
										// Example: inputs "1,2" become the three slots "500", X,
										// Y, with no Z, and "1,2,3" become "500", X, Y, Z.
										Array.Resize(ref strParam, strParam.Length + 1);
										strParam[0] = "500";
									}
									strParam[1] = Convert.ToInt32(x).ToString();
									strParam[2] = Convert.ToInt32(y).ToString();
									if(strParam.Length>3)
									{
										strParam[3] = Convert.ToInt32(z).ToString();
									}
								}
								else
								{
									strParam[0] = Convert.ToInt32(x).ToString();
									strParam[1] = Convert.ToInt32(y).ToString();
									if(strParam.Length>2)
									{
										strParam[2] = Convert.ToInt32(z).ToString();
									}
								}
							}
							else if (cmd == SMCOpcodes.ecJumpPolyLineAbs || cmd == SMCOpcodes.ecPolylineAbsZMarked ||
									 cmd == SMCOpcodes.ecJumpPolyLineRel || cmd == SMCOpcodes.ecPolylineRelZMarked)
							{
								// Polylines get the same conversion as single moves but keep their
								// opcode, apart from relative-to-absolute.
								double x = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								double y = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								double z = 0;
								
								if (strParam.Length > 2)
								{
									z = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								}

								ConvertUnitsToBits(ref x, ref y, ref z, true);
								ScaleRotateOffset(ref x, ref y, ref z);
								RelativeToAbsolutes(ref cmd, ref x, ref y, ref z);

								double prevX = poSession.sLastXDest;
								double prevY = poSession.sLastYDest;
								double prevZ = poSession.sLastZDest;
								poSession.sLastXDest = x;
								poSession.sLastYDest = y;
								poSession.sLastZDest = z;
								if (!AbsTruncate(prevX, prevY, ref x, ref y, ref oObject, ref strErrorMsg))
								{
									continue;
								}
								strParam[0] = Convert.ToInt32(x).ToString();
								strParam[1] = Convert.ToInt32(y).ToString();
								if (strParam.Length > 2)
								{
									strParam[2] = Convert.ToInt32(z).ToString();
								}
							}
							else if ((cmd == SMCOpcodes.ecMaxJumpSpeed || cmd == SMCOpcodes.ecMaxMarkSpeed) && 1 == strParam.Length)
							{
								// Speed given in units: convert it to a step size for the step time
								uint stepTime = poSession.oMarkJumpParams.JumpStepTime;
								// The step time comes from SetDwellTime for marks or SetJumpTime
								// for jumps.
								if (cmd == SMCOpcodes.ecMaxMarkSpeed)
								{
									stepTime = poSession.oMarkJumpParams.MarkStepTime;
								}
								// With velocity compensation on EC1000 and EC1000_PLUS
								// controllers, the step time is raised to at least 15.
								if (0!=poSession.oMarkJumpParams.VelocityMode)
								{
									if (poSession.oMarkJumpParams.ControllerType == ControllerType.SMC_CONTROLLER_TYPE_EC1000 || 
										poSession.oMarkJumpParams.ControllerType == ControllerType.SMC_CONTROLLER_TYPE_EC1000_PLUS)
									{
										if (15 > stepTime)
										{
											stepTime = 15;
										}
									}
								}
								double fStepVal = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								double fDelayVal = fStepVal;
								// The step size kept in the session stays in bits; the value sent
								// is scaled to platform bits.
								ConvertUnitsToBits(0, ref fStepVal, 0, false);	// Step values don't account for operating distances
								ConvertUnitsToBits(0, ref fDelayVal, 0, true);
								// A step time of 0 falls back to 10.
								if (0 == stepTime)
								{
									stepTime = 10;
								}
								strParam = new string[2];
								strParam[0] = stepTime.ToString();
								const float tempFloat = (float)(1024);
								// Example: speed 1000 with XKFactor1 100, Units 1, ratio 1 and
								// step time 20 gives 100000 / 1000000 × 20 × 1024 = 2048, sent as
								// 2147485696.
								long llParam2 = (long)(fDelayVal / 1000000 * stepTime * tempFloat) | 0x80000000;
								// Larger results are capped at uint.MaxValue.
								if (llParam2 > uint.MaxValue)
								{
									llParam2 = uint.MaxValue;
								}
								strParam[1] = llParam2.ToString();
								if (cmd == SMCOpcodes.ecMaxMarkSpeed)
								{
									poSession.oMarkJumpParams.MarkStepPeriod = Convert.ToUInt32(strParam[0]);
									poSession.oMarkJumpParams.MarkStepSize = (float)(fStepVal / 1000000 * stepTime);
									// With velocity compensation, the speed command is added here
									// and the current command turns into the filter. The filter is
									// computed after MarkStepPeriod was updated and is then added
									// by the common code below.
									if(0!=poSession.oMarkJumpParams.VelocityMode)
									{
										AtCommand oCmd1 = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber,
											cmd, strParam);
										oObject.Add(oCmd1);
										cmd = SMCOpcodes.ecVelocityCompFilter;
										CalcVelocityCompFilter(ref strParam);
									}
								}
								else
								{
									poSession.oMarkJumpParams.JumpStepPeriod = Convert.ToUInt32(strParam[0]);
									poSession.oMarkJumpParams.JumpStepSize = (float)(fStepVal / 1000000 * stepTime);
								}
							}
							else if (cmd == SMCOpcodes.ecMaxMarkSpeed)
							{
								// Two values: period and step size in bits. The step size is
								// scaled to platform bits and re-encoded in 1/1024 units with bit
								// 31 set.
								poSession.oMarkJumpParams.MarkStepPeriod = Convert.ToUInt32(strParam[0]);
								poSession.oMarkJumpParams.MarkStepSize = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
								double dScaleFactor = poSession.oMarkJumpParams.MarkStepSize;
								ScaleBitsToPlatformBits(ref dScaleFactor);
								const float tempFloat = (float)(1024);
								strParam[1] = ((long)(dScaleFactor * tempFloat) | 0x80000000).ToString();
								if(0!=poSession.oMarkJumpParams.VelocityMode)
								{
									// Controllers other than the EC10K need a period of at least
									// 15 when velocity compensation is on.
									if (poSession.oMarkJumpParams.ControllerType != ControllerType.SMC_CONTROLLER_TYPE_EC10K && 
										15 > poSession.oMarkJumpParams.MarkStepPeriod)
									{
										strErrorMsg = "MarkSpeed StepPeriod can't be less then 15 usecs when VelocityComp mode is non-zero.";
										return false;
									}
									AtCommand oCmd1 = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber,
										cmd, strParam);
									oObject.Add(oCmd1);
									cmd = SMCOpcodes.ecVelocityCompFilter;
									CalcVelocityCompFilter(ref strParam);
								}
							}
							else if (cmd == SMCOpcodes.ecMaxJumpSpeed)
							{
								// Jump speed with two values uses the same encoding as marks,
								// without the velocity filter.
								poSession.oMarkJumpParams.JumpStepPeriod = Convert.ToUInt32(strParam[0]);
								poSession.oMarkJumpParams.JumpStepSize = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
								double dScaleFactor = poSession.oMarkJumpParams.JumpStepSize;
								ScaleBitsToPlatformBits(ref dScaleFactor);
								const float tempFloat = (float)(1024);
								strParam[1] = ((uint)(dScaleFactor * tempFloat) | 0x80000000).ToString();
							}
							else if (cmd == SMCOpcodes.ecProgramLaserControl)
							{
								// Rewritten as ecFullProgramLaserControl, with "0" first and the
								// point in platform bits, not rotated or offset; Z defaults to
								// "0".
								string[] lstParams = new string[4];
								double fX = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								double fY = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								double fZ = 0.0;
								if (strParam.Length > 2)
								{
									fZ = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								}

								// Stage mode
								ConvertUnitsToBits(ref fX, ref fY, ref fZ, true);  // scale to platform bits
								lstParams[0] = "0";
								lstParams[1] = Convert.ToInt32(fX).ToString();
								lstParams[2] = Convert.ToInt32(fY).ToString();
								if (strParam.Length > 2)
								{
									lstParams[3] = Convert.ToInt32(fZ).ToString();
								}
								else
								{
									lstParams[3] = "0";
								}
								strParam = lstParams;
								cmd = SMCOpcodes.ecFullProgramLaserControl;
							}
							else if (cmd == SMCOpcodes.ecSetBoundaryLimits)
							{
								// The limits are checked in units before conversion, and equal
								// minimum and maximum are allowed. The command is sent with "4"
								// first, followed by the four converted limits.
								string[] lstParams = new string[5];

								double fXmin = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								double fYmin = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								double fXmax = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								double fYmax = Convert.ToDouble(strParam[3].Replace(',', '.'), usCulture);
								if (fXmax < fXmin)
								{
									strErrorMsg = "X axis scan boundary maximum value must be greater than the minimum value.";
									return (false);
								}
								if (fYmax < fYmin)
								{
									strErrorMsg = "Y axis scan boundary maximum value must be greater than the minimum value.";
									return (false);
								}

								double fZ = 0.0;
								ConvertUnitsToBits(ref fXmin, ref fYmin, ref fZ, true);  // scale to platform bits
								ConvertUnitsToBits(ref fXmax, ref fYmax, ref fZ, true);  // scale to platform bits
								lstParams[0] = "4";
								lstParams[1] = Convert.ToInt32(fXmin).ToString();
								lstParams[2] = Convert.ToInt32(fYmin).ToString();
								lstParams[3] = Convert.ToInt32(fXmax).ToString();
								lstParams[4] = Convert.ToInt32(fYmax).ToString();
								strParam = lstParams;
							}
							else if (cmd == SMCOpcodes.ecProgramLaserControl2)
							{
								// Head 1 or 2 is sent as 0 or 1, followed by the converted point.
								int headNum = Convert.ToInt32(strParam[0]);
								if (1 != headNum && 2 != headNum)
								{
									strErrorMsg = "Invalid Head ID.  Must be 1 or 2 in command: " + strCmd;
									return (false);
								}
								headNum--;
								string[] lstParams = new string[4];

								// Stage mode
								double fX = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								double fY = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								double fZ = 0.0;
								if (strParam.Length > 3)
								{
									fZ = Convert.ToDouble(strParam[3].Replace(',', '.'), usCulture);
								}
								ConvertUnitsToBits(ref fX, ref fY, ref fZ, true); // scale to platform bits
								lstParams[0] = ((uint)headNum).ToString();
								lstParams[1] = Convert.ToInt32(fX).ToString();
								lstParams[2] = Convert.ToInt32(fY).ToString();
								if (strParam.Length > 3)
								{
									lstParams[3] = Convert.ToInt32(fZ).ToString();
								}
								else
								{
									lstParams[3] = "0";
								}
								strParam = lstParams;
							}
							else if (cmd == SMCOpcodes.ecConfigureDualHead)
							{
								// Five values: head, two scales and two offsets.
								if (5 != strParam.Length)
								{
									strErrorMsg = "Invalid number of parameters.  Must be 5 in command: " + strCmd;
									return (false);
								}
								int headNum = Convert.ToInt32(strParam[0]);
								if (1 != headNum && 2 != headNum)
								{
									strErrorMsg = "Invalid Head ID.  Must be 1 or 2 in command: " + strCmd;
									return (false);
								}
								headNum--;
								string[] lstParams = new string[5];

								float fScale0 = Convert.ToSingle(strParam[1].Replace(',', '.'), usCulture);
								float fScale1 = Convert.ToSingle(strParam[2].Replace(',', '.'), usCulture);
								float fOffset0 = Convert.ToSingle(strParam[3].Replace(',', '.'), usCulture);
								float fOffset1 = Convert.ToSingle(strParam[4].Replace(',', '.'), usCulture);
								if (fScale0 <= -2.0 || fScale0 >= 2.0 || fScale1 <= -2.0 || fScale1 >= 2.0 || fOffset0 <= -2.0 || fOffset0 >= 2.0 || 
									fOffset1 <= -2.0 || fOffset1 >= 2.0 )
								{
									strErrorMsg = "Transform coefficients must be > -2.0 and < 2.0 in the command: " + strCmd;
									return (false);
								}
								// Each coefficient becomes a signed value with 14 fraction bits,
								// widened to uint: 0.5 gives 8192 and -0.5 gives 4294959104. The
								// ±2.0 limits keep the value within a short.
								uint uScale0 = (uint)((Int16)(fScale0 * 16384f));	// .0305% increments
								uint uScale1 = (uint)((Int16)(fScale1 * 16384f));	// .0305% increments
								uint uOffset0 = (uint)((Int16)(fOffset0 * 16384f));	// .0305% increments
								uint uOffset1 = (uint)((Int16)(fOffset1 * 16384f));	// .0305% increments
								lstParams[0] = headNum.ToString();
								lstParams[1] = Convert.ToUInt32(uScale0).ToString();
								lstParams[2] = Convert.ToUInt32(uScale1).ToString();
								lstParams[3] = Convert.ToUInt32(uOffset0).ToString();
								lstParams[4] = Convert.ToUInt32(uOffset1).ToString();
								strParam = lstParams;
							}
							else if (cmd == SMCOpcodes.ecFullJumpDelay)
							{
								// Same quantization as in the string overload.
								int iPostWobble = Convert.ToInt32(strParam[0]);
								if (iPostWobble < 0)
								{
									iPostWobble = 360 + iPostWobble;
								}
								if (iPostWobble >= 270)
								{
									iPostWobble = 270;
								}
								else if (iPostWobble >=180)
								{
									iPostWobble = 180;
								}
								else if (iPostWobble >=90)
								{
									iPostWobble = 90;
								}
								else
								{
									iPostWobble = 0;
								}
								strParam[0] = iPostWobble.ToString();
							}
							else if (cmd == SMCOpcodes.ecSetLaserFrequencyDutyCycleRamping)
							{
								// Frequencies up to 20000 with the start below the end, and duty
								// cycles from 0 to 1. The line through both points is sent in
								// 16.16 fixed point.
								ushort uiMode = 0;
								ushort uiStartFreq = Convert.ToUInt16(strParam[0]);
								ushort uiEndFreq   = Convert.ToUInt16(strParam[1]);
								float  fStartDuty  = Convert.ToSingle(strParam[2].Replace(',', '.'), usCulture);
								float  fEndDuty    = Convert.ToSingle(strParam[3].Replace(',', '.'), usCulture);
								if (fEndDuty  > 1.0 || fEndDuty < 0.0 ||
									fStartDuty   > 1.0 || fStartDuty   < 0.0 ||
									uiEndFreq   > 20000   || uiStartFreq > 20000)
								{
									strErrorMsg = "Invalid parameter. Parameters out of range in opcode "+strCmd;
									return(false);
								}
								if (uiEndFreq - uiStartFreq == 0)
								{
									strErrorMsg = "Invalid parameter. Min and Max frequency can not be the same value in opcode" + strCmd;
									return(false);
								}
								if (uiEndFreq < uiStartFreq)
								{
									strErrorMsg = "Invalid parameter. Min frequency can not be greater than Max frequency in opcode" + strCmd;
									return(false);
								}
								// Example: 1000 to 5000 with duty 0.2 to 0.6 gives slope 0.0001
								// (sent as 6), intercept 0.6 - 0.5 = 0.1 (6553), max 39321 and min
								// 13107.
								float fSlope = (fEndDuty - fStartDuty) / (uiEndFreq - uiStartFreq);
								if (5 == strParam.Length)
								{
									if (strParam[4] != "0" && strParam[4] != "1")
									{
										strErrorMsg = "Invalid parameter. Mode must be 0 (duty cycle) or 1 (laser power)" + strCmd;
										return(false);
									}
									// The optional fifth value must be exactly "0" or "1".
									uiMode = Convert.ToUInt16(strParam[4]);
								}
								strParam = new string[5];
								strParam[0] = uiMode.ToString();		// mode
								strParam[1] = ((int)(fSlope * 65536.0)).ToString();                                   //(mSlope)
								strParam[2] = ((int)((fEndDuty - fSlope*uiEndFreq) * 65536.0)).ToString();   //(iIntercept)
								strParam[3] = ((int)(fEndDuty * 65536.0)).ToString();                        //(iMax)
								strParam[4] = ((int)(fStartDuty * 65536.0)).ToString();                      //(iMin)
							}
							else if (cmd == SMCOpcodes.ecProgramIPGPowerRamped)
							{
								// Same encoding as the duty-cycle ramp, with the mode fixed at 0.
								ushort uiStartFreq = Convert.ToUInt16(strParam[0]);
								ushort uiEndFreq   = Convert.ToUInt16(strParam[1]);
								float  fStartDuty  = Convert.ToSingle(strParam[2].Replace(',', '.'), usCulture);
								float  fEndDuty    = Convert.ToSingle(strParam[3].Replace(',', '.'), usCulture);
								if (fEndDuty   > 1.0 || fEndDuty < 0.0 ||
									fStartDuty   > 1.0 || fStartDuty   < 0.0 ||
									uiEndFreq   > 20000   || uiStartFreq > 20000)
								{
									strErrorMsg = "Invalid parameter. Parameters out of range in opcode "+strCmd;
									return(false);
								}
								if (uiEndFreq - uiStartFreq == 0)
								{
									strErrorMsg = "Invalid parameter. Min and Max frequency can not be the same value in opcode" + strCmd;
									return(false);
								}
								if (uiEndFreq < uiStartFreq)
								{
									strErrorMsg = "Invalid parameter. Min frequency can not be greater than Max frequency in opcode" + strCmd;
									return(false);
								}
								float fSlope = (fEndDuty - fStartDuty) / (uiEndFreq - uiStartFreq);
								strParam = new string[5];
								strParam[0] = "0"; //(mode)
								strParam[1] = ((int)(fSlope * 65536.0)).ToString();                                   //(mSlope)
								strParam[2] = ((int)((fEndDuty - fSlope*uiEndFreq) * 65536.0)).ToString();   //(iIntercept)
								strParam[3] = ((int)(fEndDuty * 65536.0)).ToString();                        //(iMax)
								strParam[4] = ((int)(fStartDuty * 65536.0)).ToString();                      //(iMin)
							}
							else if (cmd == SMCOpcodes.ecSetMotfCalFactor)
							{
								// Sent as one command for factor 0 and, when a second value is
								// given, another command with "2" first. Factor 1 copies factor 0
								// unless a second value is given.
								string[] lstParams = new string[2];
								poSession.oMarkJumpParams.dfMotfCalFactor0 = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								poSession.oMarkJumpParams.dfMotfCalFactor1 = poSession.oMarkJumpParams.dfMotfCalFactor0;
								lstParams[0] = "0";
								lstParams[1] = strParam[0];
								oCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber, cmd, lstParams);
								oObject.Add(oCmd);
								if (2 != strParam.Length)
								{
									continue;
								}
								poSession.oMarkJumpParams.dfMotfCalFactor1 = Convert.ToDouble(strParam[1].Replace(',', '.'), usCulture);
								lstParams[0] = "2";
								lstParams[1] = strParam[1];
								oCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber, cmd, lstParams);
								oObject.Add(oCmd);
								continue;
							}
							else if (cmd == SMCOpcodes.ecMOTFSimulatedEncoderSpeed)
							{
								// The speed is scaled by the absolute MOTF factor 0 and by 65536 /
								// 10000, so speed 100 with factor 2 gives 1310.
								uint uiSpeed = Convert.ToUInt32(strParam[0]);
								double dCalFactor = Math.Abs(poSession.oMarkJumpParams.dfMotfCalFactor0);
								uint uiValue = (uint)(uiSpeed * dCalFactor / 10000.0 * 65536.0);
								strParam[0] = uiValue.ToString();
							}
							else if (cmd == SMCOpcodes.ecJumpSpeedRamping)
							{
								// Three values packed at bits 0, 4 and 8: 1, 2 and 3 give 1 + 32 +
								// 768 = 801.
								ushort uMode = 0;
								uMode = Convert.ToUInt16(strParam[0]);
								uMode |= (ushort)(Convert.ToUInt16(strParam[1]) << 4);
								uMode |= (ushort)(Convert.ToUInt16(strParam[2]) << 8);
								strParam = new string[1];
								strParam[0] = uMode.ToString();
							}
							else if (cmd == SMCOpcodes.ecMOTFWaitForDistance)
							{
								// A distance with a decimal separator is in units and is converted
								// with the X calibration; an integer is already in bits. Dividing
								// by the absolute MOTF factor gives whole counts, truncated.
								double dDistance = Convert.ToDouble(strParam[0].Replace(',', '.'), usCulture);
								if (strParam[0].Contains(",") || strParam[0].Contains("."))
								{
									ConvertUnitsToBits(0, ref dDistance, 0, true);
								}
								double dCalFactor = Math.Abs(poSession.oMarkJumpParams.dfMotfCalFactor0);
								uint uiCounts = (uint)(dDistance / dCalFactor);
								strParam[0] = uiCounts.ToString();
							}
							else if (cmd == SMCOpcodes.ecMOTFWaitForTrigger || cmd == SMCOpcodes.ecMOTFWaitForTriggerDistance)
							{
								// Mode in the low byte, with 0x100 added when the second value is
								// non-zero, so 3 and 1 give 259. The distance variant also adds
								// counts computed as for WaitForDistance.
								ushort usMode = 0;
								usMode = Convert.ToUInt16(strParam[0]);
								if (0 != Convert.ToUInt16(strParam[1]))
								{
									usMode |= 0x100;
								}
								if (cmd == SMCOpcodes.ecMOTFWaitForTrigger)
								{
									strParam = new string[1];
								}
								else
								{
									double dDistance = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
									if (strParam[2].Contains(",") || strParam[2].Contains("."))
									{
										ConvertUnitsToBits(0, ref dDistance, 0, true);
									}
									double dCalFactor = Math.Abs(poSession.oMarkJumpParams.dfMotfCalFactor0);
									uint uiCounts = (uint)(dDistance / dCalFactor);
									string strCounts = uiCounts.ToString();
									strParam = new string[2];
									strParam[1] = strCounts;
								}
								strParam[0] = usMode.ToString();
							}
							else if (cmd == SMCOpcodes.ecMOTFEnable)
							{
								// Same mode packing as for WaitForTrigger.
								ushort usMode = 0;
								usMode = Convert.ToUInt16(strParam[0]);
								if (0 != Convert.ToUInt16(strParam[1]))
								{
									usMode |= 0x100;
								}
								strParam = new string[1];
								strParam[0] = usMode.ToString();
							}
							else if (cmd == SMCOpcodes.ecRuntimeSequenceWriteCode && 1 == strParam.Length)
							{
								// A code given without its second value gets "1".
								string strCode = strParam[0];
								strParam = new string[2];
								strParam[0] = strCode;
								strParam[1] = "1";
							}
							else if (cmd == SMCOpcodes.ecSetVelocityMode)
							{
								// The mode is read from the original parameters. When it is
								// non-zero, the second value and the aggressiveness are read as
								// well; with mode 0 the second parameter is "0".
								string[] lstOrigParams = (string[])strParam.Clone();
								strParam = new string[2];
								strParam[0] = lstOrigParams[0];
								strParam[1] = "0";
								poSession.oMarkJumpParams.VelocityMode = Convert.ToUInt16(lstOrigParams[0]);
								if (0 != poSession.oMarkJumpParams.VelocityMode)
								{
									poSession.oMarkJumpParams.VAggressiveness = Convert.ToSingle(lstOrigParams[2].Replace(',', '.'), usCulture);
									strParam[1] = lstOrigParams[1];
									SMCOpcodes filterCmd = SMCOpcodes.ecVelocityCompFilter;
									string[] lstFilterParams = null;
									CalcVelocityCompFilter(ref lstFilterParams);
									// The filter command is added before the velocity mode command
									// itself, which the common code below adds.
									AtCommand oFilterCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber, filterCmd, lstFilterParams);
									oObject.Add(oFilterCmd);
								}
							}
							else if (cmd == SMCOpcodes.ecSetPixelLineParams || cmd == SMCOpcodes.ecSetPixelLineParams2)
							{
								// Channel a
								ushort LaserOnOffDelay = (ushort)(7 & Convert.ToUInt16(strParam[0]));
								// Channel b
								LaserOnOffDelay = (ushort)((LaserOnOffDelay << 3) | (ushort)(7 & Convert.ToUInt16(strParam[1])));
								// Two 3-bit channel values, a above b, moved into the high byte: 2
								// and 5 give (2 << 3 | 5) << 8 = 5376.
								strParam = new string[1];
								strParam[0] = (LaserOnOffDelay << 8).ToString();
								if (cmd == SMCOpcodes.ecSetPixelLineParams2)
								{
									cmd = SMCOpcodes.ecSetPixelLineParams;
								}
							}
							else if (cmd == SMCOpcodes.ecvbWaitPulses)
							{
								// Only the opcode changes; the parameters pass through.
								cmd = SMCOpcodes.ecFullvbWaitPulses;
							}
							else if (cmd == SMCOpcodes.ecDynamicStepControl)
							{
								// The third and fourth values are converted to platform bits with
								// the X calibration and then truncated.
								double dValue1 = Convert.ToDouble(strParam[2].Replace(',', '.'), usCulture);
								double dValue2 = Convert.ToDouble(strParam[3].Replace(',', '.'), usCulture);
								ConvertUnitsToBits(0, ref dValue1, 0, true);
								ConvertUnitsToBits(0, ref dValue2, 0, true);

								// The first value is parsed as hex into bits 0-7, the second
								// value's low 4 bits go from bit 8, an optional sixth value (0-15)
								// goes from bit 11, and "true" in the fifth sets bit 15. So "1F",
								// 3, true and 2 give 0x931F.
								ushort X1 = (ushort)(Convert.ToUInt16(strParam[0], 16) & 0xff);
								X1 |= (ushort)((Convert.ToUInt16(strParam[1]) & 0xf) << 8);
								if (6 == strParam.Length)
								{
            						ushort maxErrNum = Convert.ToUInt16(strParam[5]);		// max local feedback error
            						if (maxErrNum >= 0 && maxErrNum <= 15 )
            						{
										X1 |= (ushort)(maxErrNum << 11);		// max local feedback error
            						}
									else
            						{
										strErrorMsg = "Invalid parameter:  maxErrors must be between 0 - 15"+strCmd;
										return(false);
									}
								}
								if (strParam[4].ToLower()=="true")
								{
									X1 |= 0x8000;
								}
								strParam = new string[3];
								strParam[0] = X1.ToString();
								strParam[1] = ((int)dValue1).ToString();
								strParam[2] = ((int)dValue2).ToString();
							}
							else if (cmd == SMCOpcodes.ecSetScannerDelays)
							{
								// Six values fold the first and sixth (two bits each) into one
								// word, with the high byte from the sixth; five values pass
								// unchanged.
								if (6 == strParam.Length)
								{
									ushort usLow = (ushort)(Convert.ToUInt16(strParam[0]) & 3);
									ushort usHigh = (ushort)(Convert.ToUInt16(strParam[5]) & 3);
									string strParam1 = strParam[1];
									string strParam2 = strParam[2];
									string strParam3 = strParam[3];
									string strParam4 = strParam[4];
									strParam = new string[5];
									strParam[0] = ((ushort)((usHigh << 8) | usLow)).ToString();
									strParam[1] = strParam1;
									strParam[2] = strParam2;
									strParam[3] = strParam3;
									strParam[4] = strParam4;
								}
							}
							else if (cmd == SMCOpcodes.ecPulseDigitalOutputPin && 2 == strParam.Length)
							{
								// Pin value with bit 9 set for true, so "3" and "true" give 515.
								int iFlag = 0;
								if (strParam[1].ToLower()=="true" || strParam[1]=="1")
								{
									iFlag = 1;
								}
								else if (strParam[1].ToLower()=="false" || strParam[1]=="0")
								{
									iFlag = 0;
								}
								int iValue = (short)Convert.ToInt32(strParam[0]);
								iValue |= iFlag << 9;
								strParam = new string[1];
								strParam[0] = iValue.ToString();
							}
							else if (cmd == SMCOpcodes.ecSetLaserModDelay && 2 == strParam.Length)
							{
								// Both delays are divided by 10 with integer division (35 becomes
								// 3) and kept for RasterFromXML; no command is added.
								poSession.laserModDelay1 = Convert.ToInt16(strParam[0]) / 10;
								poSession.laserModDelay2 = Convert.ToInt16(strParam[1]) / 10;
								continue;
							}
							else if (cmd == SMCOpcodes.ecStepperDriverStrengthControl && 1 == strParam.Length)
							{
								// Strength times 10^8 as an unsigned integer, after "0": 0.25
								// gives 25000000.
								float fStrength = Convert.ToSingle(strParam[0].Replace(',', '.'), usCulture);
								strParam = new string[2];
								strParam[0] = "0";
								strParam[1] = System.Convert.ToString((uint)(fStrength * System.Math.Pow(10, 8)));
							}
							else if (cmd == SMCOpcodes.ecSmartControl)
							{
								// Sent as a masked write with one of two fixed byte values, chosen
								// by the on flag.
								cmd = SMCOpcodes.ecWriteGenICMaskedBits;
								// way to choose mode
								bool onFlag = false;
								if (strParam[0].ToLower()=="true" || strParam[0]=="1")
								{
									onFlag = true;
								}
								uint uGenVal = 0x11;
								if (onFlag)
								{
									uGenVal = 0xcc;
								}
								strParam[0] = "0x" + uGenVal.ToString("X2");
							}

							try
							{
								// Every branch that does not continue ends here with the opcode
								// and parameters it left behind.
								oCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, poSession.oMarkJumpParams.FPGAVersionNumber, cmd, strParam);
								oObject.Add(oCmd);
							}
							catch (Exception e) 
							{
								strErrorMsg = "Error processing command: " + cmd.ToString() +"\r\n" + e.Message;
								return(false);
							}		
							// A LoadJobData command counts as a segment and ends this call
							// immediately.
							if (cmd == SMCOpcodes.ecRuntimeSequenceLoadJobData)
							{
								if (-1 == iSegmentCount)
								{
									iSegmentCount++;
								}
								iSegmentCount++;
								break;
							}
						}
					}
				} 
				else if (XmlNodeType.EndElement == xmlRead.NodeType)
				{
					// A segment or sequence end tag closes the unit and ends this call with the
					// reader on that tag; the next call starts by reading past it.
					if( 0 == xmlRead.Name.ToLower().CompareTo("segment") )
					{
						if (false == inSegment)
						{
							strErrorMsg = "Missing Begin Segment.";
							return (false);
						}
						inSegment = false;
						break;
					}
					else if( 0 == xmlRead.Name.ToLower().CompareTo("sequence") )
					{
						if (false == inSegment)
						{
							strErrorMsg = "Missing Begin Sequence.";
							return (false);
						}
						inSegment = false;
						break;
					}
				}
				result = xmlRead.Read();
			}
			
			// Applies only when the reader ran out, not after a break, and only once the count is
			// non-negative.
			if (false == result && 0 <= iSegmentCount)
			{
				iSegmentCount = -1;
			}

			// Nothing was built: -2 tells the caller so, and returning true keeps this from
			// counting as an error.
			if (0 == oObject.Count)
			{
				iSegmentCount = -2;
				return(true);
			}
			// The reader ran out inside a segment.
			if (true == inSegment)
			{
				strErrorMsg = "Missing End Segment.";
				return (false);
			}
			
			// Loop jobs require the job data size to be provided to the DSP
			if (null!=oSegCmd)
			{
				// Same size patch as the loop-job case, applied to the first command in the
				// object.
				oCmd = (AtCommand)oObject[0];
				int iCopyCount = oObject.Size-8-140;
				short t = (short)(iCopyCount & 0xffff);
				oCmd.Parameters.Add(t);
				t = (short)((iCopyCount & 0xFFFF0000) >> 16);
				oCmd.Parameters.Add(t);
			}
			Add(oObject);
			return(true);
		}

		#endregion


		#region Segment and point list methods

		/// <summary>
		/// True for RuntimeSequenceWriteCode and for every opcode whose enum value lies between
		/// ecRuntimeSequenceSetWord0 and ecRuntimeSequenceWaitTriggerInput inclusive, so the result
		/// depends on the declaration order of SMCOpcodes.
		/// </summary>
		private bool IsSequenceCommand(SMCOpcodes cmd)
		{
			if (cmd == SMCOpcodes.ecRuntimeSequenceWriteCode ||
				(cmd >= SMCOpcodes.ecRuntimeSequenceSetWord0 &&
				 cmd <= SMCOpcodes.ecRuntimeSequenceWaitTriggerInput))
			{
				return (true);
			}
			else
			{
				return (false);
			}
		}

		/// <summary>
		/// Prefixes a serialized body with an ecExtMarkLoadJobData header for segmentId, one
		/// iteration and deferred true, plus the body length as two shorts. Null data returns null.
		/// </summary>
		public byte[] WrapDataToSegment(string segmentId, byte[] data)
		{
			if (null == data)	//  no data to wrap
			{
				return null;
			}

			string[] lstParams = new string[3] {segmentId, "1","true"};
			
			AtCommand oCmd = new AtCommand(poSession.oMarkJumpParams.ControllerType, 
				poSession.oMarkJumpParams.FPGAVersionNumber, 
				SMCOpcodes.ecExtMarkLoadJobData, lstParams);

			// Patches the ecExtMarkLoadJobData data length
			short tempShort = (short)(data.Length & 0xffff);
			// Example: 100000 bytes = 0x186A0 gives a low half of 0x86A0, stored as the short
			// -31072, and a high half of 1.
			oCmd.Parameters.Add(tempShort);
			tempShort = (short)((data.Length & 0xFFFF0000) >> 16);
			oCmd.Parameters.Add(tempShort);

			// Header bytes come first and the body after, in one new array.
			byte[] origBuffer = oCmd.ToBytes();

			byte[] outbuffer = new byte[origBuffer.Length + data.Length];
			
			Buffer.BlockCopy(origBuffer, 0, outbuffer, 0, origBuffer.Length);
			// Write body
			Buffer.BlockCopy(data, 0, outbuffer, origBuffer.Length, data.Length);

			return outbuffer;
		}

		public byte[] CreateJumpAndFireList(ushort numPoints, float[] xCoord, float[] yCoord, uint[] laserValue, ushort outputMode, ushort laserOnDelay, ushort laserOnTime)
		{
			// A null Z array means every point is sent with Z = 0.
			return CreateJumpAndFireList3D(numPoints, xCoord, yCoord, null, laserValue, outputMode, laserOnDelay, laserOnTime);
		}

		public byte[] CreateJumpAndFireList3D(ushort numPoints, float[] xCoord, float[] yCoord, float[] zCoord, uint[] laserValue, ushort outputMode, ushort laserOnDelay, ushort laserOnTime)
		{
			// These controllers take 32-bit coordinates, the others 16-bit ones
			bool bWidePoints = (poSession.oMarkJumpParams.ControllerType == ControllerType.SMC_CONTROLLER_TYPE_EC10K ||
								poSession.oMarkJumpParams.ControllerType == ControllerType.SMC_CONTROLLER_TYPE_EC1000_PLUS);
			// EC10K and EC1000_PLUS controllers take 32-bit coordinates and values (16 bytes per
			// point); other controllers take 16-bit ones (8 bytes per point).
			int pointSize = bWidePoints ? 16 : 8;

			// An 8-byte header (opcode, point count, laser settings) plus the points. Every array
			// must hold at least numPoints entries.
			byte[] buffer = new byte[8 + numPoints * pointSize];
			int position = 0;

			AppendBytes(BitConverter.GetBytes((ushort)SMCOpcodes.ecFullJumpAndFireList), buffer, ref position);
			AppendBytes(BitConverter.GetBytes(numPoints), buffer, ref position);
			// Mode in bits 29-31, delay (13 bits) in bits 16-28, on time in bits 0-15: mode 2,
			// delay 100 and time 50 give 0x40640032. BitConverter writes in the machine's byte
			// order.
			uint laserSettings = ((outputMode & 7u) << 29) | ((laserOnDelay & 0x1fffu) << 16) | (laserOnTime & 0xffffu);
			AppendBytes(BitConverter.GetBytes(laserSettings), buffer, ref position);

			// An empty Z array is treated like no Z array.
			bool bHasZ = (null != zCoord && 0 != zCoord.Length);
			double z = 0;
			for (int i = 0; i < numPoints; i++)
			{
				double x = xCoord[i];
				double y = yCoord[i];
				if (bHasZ)
				{
					z = zCoord[i];
				}
				// Converted to platform bits but not rotated or offset. z is reloaded on each pass
				// when Z values are given; otherwise it stays 0, because 0 converts to 0.
				ConvertUnitsToPlatformBits(ref x, ref y, ref z);

				if (bWidePoints)
				{
					AppendBytes(BitConverter.GetBytes((int)x), buffer, ref position);
					AppendBytes(BitConverter.GetBytes((int)y), buffer, ref position);
					AppendBytes(BitConverter.GetBytes((int)z), buffer, ref position);
					AppendBytes(BitConverter.GetBytes(laserValue[i]), buffer, ref position);
				}
				else
				{
					// The casts to short and ushort keep only the low 16 bits.
					AppendBytes(BitConverter.GetBytes((short)x), buffer, ref position);
					AppendBytes(BitConverter.GetBytes((short)y), buffer, ref position);
					AppendBytes(BitConverter.GetBytes((short)z), buffer, ref position);
					AppendBytes(BitConverter.GetBytes((ushort)laserValue[i]), buffer, ref position);
				}
			}
			return buffer;
		}

		public byte[] CreateJumpAndDrillList(uint numPoints, float[] xCoord, float[] yCoord, ushort laserOnTime, ushort laserFireModeMode, ushort extSyncPin, ushort extSyncPinState)
		{
			// An 8-byte header plus 8 bytes (two ints) per point.
			byte[] buffer = new byte[8 + (int)numPoints * 8];
			int position = 0;

			AppendBytes(BitConverter.GetBytes((ushort)SMCOpcodes.ecJumpAndDrillList), buffer, ref position);
			AppendBytes(BitConverter.GetBytes(laserOnTime), buffer, ref position);
			// Pin in bits 28-29, pin state in 26-27, the fire mode's low two bits in 24-25 and its
			// bit 2 at bit 23, and the count in the low 23 bits. Pin 1, state 1, mode 4 and 10
			// points give 0x1480000A.
			uint listSettings = ((extSyncPin & 3u) << 28)
				| ((extSyncPinState & 3u) << 26)
				| ((laserFireModeMode & 3u) << 24)
				| (((laserFireModeMode & 4u) >> 2) << 23)
				| (numPoints & 0x7fffffu);
			AppendBytes(BitConverter.GetBytes(listSettings), buffer, ref position);

			double z = 0;
			for (int i = 0; i < numPoints; i++)
			{
				double x = xCoord[i];
				double y = yCoord[i];
				// Z stays 0 for every point; the coordinates are converted but not rotated or
				// offset.
				ConvertUnitsToPlatformBits(ref x, ref y, ref z);
				AppendBytes(BitConverter.GetBytes((int)x), buffer, ref position);
				AppendBytes(BitConverter.GetBytes((int)y), buffer, ref position);
			}
			return buffer;
		}

		/// <summary>
		/// Copies source into destination at position and advances position by its length; the
		/// destination must have room.
		/// </summary>
		private static void AppendBytes(byte[] source, byte[] destination, ref int position)
		{
			Array.Copy(source, 0, destination, position, source.Length);
			position += source.Length;
		}
		#endregion
    }
}
