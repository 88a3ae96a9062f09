/*
 * Builds one controller command as an SMCOpcodes value plus an ordered list of 16-bit words, and
 * turns it into the byte block that ToBytes returns. The constructors are the only code that fills
 * the word list. Typed overloads split 32-bit values into a low word then a high word. The
 * string-array overload picks an encoding per opcode, parameter position and FPGA version, and the
 * ArrayList overload hands list-style opcodes to one of four private layout builders. CommandSize
 * sizes the block either from the word count or from the fixed table in OpcodeSize, and ToBytes
 * writes the opcode word and then each parameter word. Static helpers map numeric codes and text
 * names onto SMCOpcodes, report per-opcode item counts and sizes, and split or combine 32-bit
 * values through NumberUnion.
 */
namespace LorneLor.CommonLib.Protocol
{
	using System;
	using System.Collections;
	using System.Globalization;
	using System.Text;
	using System.Runtime.InteropServices;
	using LorneLor.CommonLib.General;

	[System.Runtime.InteropServices.ComVisible(false)]
	public class AtCommand
	{  
		public uint ExecutionTime;

		/// <summary>
		/// A fixed en-US culture with user overrides off makes '.' the decimal separator whatever
		/// the machine's regional settings are. The string constructor also turns ',' into '.'
		/// before parsing, so "1,5" and "1.5" both parse as 1.5.
		/// </summary>
		private CultureInfo usCulture = new CultureInfo("en-US",false);  
		
		#region class members

		/// <summary>
		/// Only the parameterless constructor leaves this default in place; every other constructor
		/// assigns Opcode.
		/// </summary>
		private SMCOpcodes m_enumOpcode = SMCOpcodes.JumpAbs;
		/// <summary>
		/// Holds the parameter words in send order. ToBytes unboxes each element as Int16, so a
		/// boxed int, ushort or any other type here makes ToBytes throw InvalidCastException. For
		/// that reason the constructors cast to short before adding.
		/// </summary>
		private ArrayList m_lstParameters = new ArrayList();

		#endregion

		/// <summary>
		/// The AtCommand default constructor.
		/// </summary>
		#region constructors

		public AtCommand()
		{
		}
		
		/// <summary>
		/// Leaves Parameters empty. For an opcode sized by OpcodeSize, ToBytes still returns the
		/// full fixed size with zero bytes after the opcode, for example 4 bytes in the default
		/// case.
		/// </summary>
		public AtCommand(SMCOpcodes pusOpcode)
		{
			Opcode = pusOpcode;
		}

		public AtCommand(SMCOpcodes pusOpcode, short psParam1)
		{
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
		}

		/// <summary>
		/// The int becomes two words. The word SplitInt32 returns as lowShort is added before
		/// hiShort, and every overload below that takes an int or uint keeps this low-first order,
		/// the same order the string constructor produces with explicit masks.
		/// </summary>
		public AtCommand(SMCOpcodes pusOpcode, int piParam1)
		{
			short hiShort, lowShort;
			Opcode = pusOpcode;
			SplitInt32(piParam1, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
		}

		public AtCommand(SMCOpcodes pusOpcode, short psParam1, short psParam2)
		{
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			Parameters.Add(psParam2);
		}

		public AtCommand(SMCOpcodes pusOpcode, short psParam1, int piParam2)
		{
			short hiShort, lowShort;
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			SplitInt32(piParam2, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
		}
				
		public AtCommand(SMCOpcodes pusOpcode, short psParam1, short psParam2, int piParam3)
		{
			short hiShort, lowShort;
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			Parameters.Add(psParam2);
			SplitInt32(piParam3, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
		}
				
		/// <summary>
		/// Words follow the argument order: the two shorts, then each int as its low word and its
		/// high word. That gives 2 + 2 + 2 = 6 words, or 14 bytes in a variable-size opcode.
		/// </summary>
		public AtCommand(SMCOpcodes pusOpcode, short psParam1, short psParam2, int piParam3, int piParam4)
		{
			short hiShort, lowShort;
			
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			Parameters.Add(psParam2);
			SplitInt32(piParam3, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
			SplitInt32(piParam4, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
		}

		public AtCommand(SMCOpcodes pusOpcode, short psParam1, short psParam2, short psParam3)
		{
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			Parameters.Add(psParam2);
			Parameters.Add(psParam3);
		}
		
		public AtCommand(SMCOpcodes pusOpcode, short psParam1, short psParam2, short psParam3, int piParam4)
		{
			short hiShort, lowShort;
			
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			Parameters.Add(psParam2);
			Parameters.Add(psParam3);
			SplitInt32(piParam4, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
		}
				
		public AtCommand(SMCOpcodes pusOpcode, short psParam1, short psParam2, short psParam3, int piParam4, int piParam5)
		{
			short hiShort, lowShort;
			
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			Parameters.Add(psParam2);
			Parameters.Add(psParam3);
			SplitInt32(piParam4, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
			SplitInt32(piParam5, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
		}

		public AtCommand(SMCOpcodes pusOpcode, short psParam1, int piParam2, int piParam3)
		{
			short hiShort, lowShort;
			
			Opcode = pusOpcode;
			Parameters.Add(psParam1);

			SplitInt32(piParam2, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);

			SplitInt32(piParam3, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);

		}
		
		public AtCommand(SMCOpcodes pusOpcode, short psParam1, uint piParam2)
		{
			ushort hiShort, lowShort;
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			// SplitUInt32 yields ushort halves. The (short) casts keep the bit pattern, so a half
			// of 0xFFFF is stored as -1 and still serializes as the bytes FF FF.
			SplitUInt32(piParam2, out hiShort, out lowShort);
			Parameters.Add((short)lowShort);
			Parameters.Add((short)hiShort);
		}

		public AtCommand(SMCOpcodes pusOpcode, short psParam1, uint piParam2, uint piParam3)
		{
			ushort hiShort, lowShort;
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			SplitUInt32(piParam2, out hiShort, out lowShort);
			Parameters.Add((short)lowShort);
			Parameters.Add((short)hiShort);
			SplitUInt32(piParam3, out hiShort, out lowShort);
			Parameters.Add((short)lowShort);
			Parameters.Add((short)hiShort);
		}

		public AtCommand(SMCOpcodes pusOpcode, short psParam1, short psParam2, short psParam3, short psParam4)
		{
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			Parameters.Add(psParam2);
			Parameters.Add(psParam3);
			Parameters.Add(psParam4);
		}

		public AtCommand(SMCOpcodes pusOpcode, short psParam1, short psParam2, short psParam3, short psParam4, short psParam5)
		{
			Opcode = pusOpcode;
			Parameters.Add(psParam1);
			Parameters.Add(psParam2);
			Parameters.Add(psParam3);
			Parameters.Add(psParam4);
			Parameters.Add(psParam5);
		}

		public AtCommand(SMCOpcodes pusOpcode, byte pbParam1, byte pbParam2, int piParam3, int piParam4)
		{			
			Opcode = pusOpcode;
			// The two bytes share the first word, with pbParam1 in the high byte: 0x12 and 0x34
			// give 0x1234. A pbParam1 of 0x80 or more makes the Int16 negative, but ToBytes writes
			// the same bits.
			Int16 sTemp = (Int16)(pbParam1 << 8);
			sTemp += (Int16)pbParam2;			
			Parameters.Add(sTemp);

			short hiShort, lowShort;
			SplitInt32(piParam3, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
			SplitInt32(piParam4, out hiShort, out lowShort);
			Parameters.Add(lowShort);
			Parameters.Add(hiShort);
		}

		/// <summary>
		/// Each text item is encoded according to the opcode and its position iCounter. The flags
		/// below are tested in a fixed order, so a pair that matches several flags takes the first
		/// matching branch, and a pair that matches none falls to the generic single-word branch at
		/// the end. One item can produce one word, two words, three words (the first float of a
		/// float opcode) or 64 words (a segment name), so word positions in Parameters do not line
		/// up with iCounter.
		/// </summary>
		public AtCommand(ControllerType ControllerType, uint FPGAVersion, SMCOpcodes pusOpcode, string[] plstParams)
		{
			// bFlip and bLower carry state between loop passes for the byte-pair encoding, where
			// the first byte waits in bLower until its partner arrives. After an odd number of
			// such items, the last byte is never added.
			bool bFlip = false;
			byte bLower = 0;
			Opcode = pusOpcode;

			if( (Opcode == SMCOpcodes.SetHeadOffset) || (Opcode == SMCOpcodes.SetHeadTransform) )
			{
			bFlip = false;
			}

			// iCounter is the index of the current text item in plstParams and drives every
			// position test below.
			int iCounter = 0;
			foreach(string strItem in plstParams)
			{
				
				//Booleans
				bool isBoolean = (pusOpcode == SMCOpcodes.SetLaserModeConfig || pusOpcode == SMCOpcodes.SetAxisDACConfig
					|| pusOpcode == SMCOpcodes.SetServoConfig || pusOpcode == SMCOpcodes.SetGalvoAxisConfig);
				
				//unsigned  short
				bool isShort = (pusOpcode == SMCOpcodes.SetSettleCheckMode && (iCounter == 1 || iCounter == 2)) 
					|| (pusOpcode == SMCOpcodes.SetXY2ErrorCheckMode && (iCounter == 1 || iCounter == 2))
					|| (pusOpcode == SMCOpcodes.SetGalvoErrorCheckMode && (iCounter == 1 || iCounter == 2));

				//unsigned int
				bool isUint = (pusOpcode == SMCOpcodes.SetMotfCalFactor && iCounter == 1);

				// float to 2xi16
				bool isFloatTo2Int16 = (pusOpcode == SMCOpcodes.SetTransform || pusOpcode == SMCOpcodes.SetCalFactors ||
					pusOpcode == SMCOpcodes.SetXYCalFactor || pusOpcode == SMCOpcodes.SetXCalFactor || 
					pusOpcode == SMCOpcodes.SetYCalFactor || pusOpcode == SMCOpcodes.SetZCalFactor);


				// The FPGA version decides how LaserRegulation and SpeedRegulation items after the
				// first are sent. From 343 on they are parsed as floats and sent as their IEEE
				// single bits. Below 343, the mirrored test further down sends them as signed
				// 32-bit integers. The 344 threshold splits SetVelocityCompFilters the same way,
				// and it adds SetVelocityComp item 1 to the float group only.
				if (FPGAVersion >= 343)
				{
					isFloatTo2Int16 |= (pusOpcode == SMCOpcodes.LaserRegulation && iCounter > 0) || (pusOpcode == SMCOpcodes.SpeedRegulation && iCounter > 0);
				}

				if (FPGAVersion >= 344)
				{
					isFloatTo2Int16 |= (pusOpcode == SMCOpcodes.SetVelocityCompFilters &&
						iCounter > 0) || (pusOpcode == SMCOpcodes.SetVelocityComp && iCounter == 1);
				}


				//Int32 as 2xi16
				bool isInt32 = ( pusOpcode == SMCOpcodes.LaserOn ||
					pusOpcode == SMCOpcodes.LongDelay ||
					pusOpcode == SMCOpcodes.SetLaserPowerChangeDelay ||
					pusOpcode == SMCOpcodes.LaserScribe ||
					pusOpcode == SMCOpcodes.SetMOTFDelayCompensation ||
					pusOpcode == SMCOpcodes.MotfWaitForTrigger ||
					(pusOpcode == SMCOpcodes.ApplicationEvent && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.LaserFire && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.SetLaserPulse && (iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.SetLaserStandby && (iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.WaitForIO && (iCounter == 2 || iCounter == 3)) ||
					(pusOpcode == SMCOpcodes.Segment && (iCounter == 1 || iCounter == 3)) ||
					(pusOpcode == SMCOpcodes.Run && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.Sequence && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.SetJumpSpeed && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.SetMarkSpeed && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.SetMotfTriggerEx && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.SetHeadTransform && iCounter > 0) ||
					(pusOpcode == SMCOpcodes.PolygonSync && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.PolygonEnable && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.PolygonSingleFacetMode && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.PolygonUseFacet && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.PolygonLineInset && iCounter == 1));

				//Int32 as 2x i16
				bool isExtInt32 = ((pusOpcode == SMCOpcodes.JumpAbsEx && (iCounter == 0 || iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.MarkAbsEx && (iCounter == 0 || iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.JumpRelEx && (iCounter == 0 || iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.MarkRelEx && (iCounter == 0 || iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.SetPMFieldOffsetEx && iCounter > 0)  ||
					(pusOpcode == SMCOpcodes.SetHeadOffset && iCounter > 0)  ||
					(pusOpcode == SMCOpcodes.MotfWaitForCount && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.CalibrateJumpTime && (iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.SetCorrectionTable && iCounter == 1) ||
					(pusOpcode == SMCOpcodes.SetScanBoundary && (iCounter == 1 || iCounter == 2 || iCounter == 3 || iCounter == 4)) ||
					(pusOpcode == SMCOpcodes.SetWorkingDistance && (iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.MotfResetJumpEx && (iCounter == 1 || iCounter == 2 || iCounter == 3)) ||
					(pusOpcode == SMCOpcodes.SetLissajousWobble && (iCounter == 3 || iCounter == 4)));

				// These checks mirror the version checks above, so the LaserRegulation,
				// SpeedRegulation and SetVelocityCompFilters items land in exactly one of the
				// float and integer groups. For example, LaserRegulation item 2 is an integer on
				// version 342 and a float on 343. SetVelocityComp item 1 below 344 matches neither
				// group and reaches the generic branch.
				if (FPGAVersion < 343)
				{
					isExtInt32 |= (pusOpcode == SMCOpcodes.LaserRegulation && iCounter > 0) || (pusOpcode == SMCOpcodes.SpeedRegulation && iCounter > 0);
				}

				if (FPGAVersion < 344)
				{
					isExtInt32 |= (pusOpcode == SMCOpcodes.SetVelocityCompFilters &&
						iCounter > 0);
				}

				//i16
				bool isSpecInt32 = ( pusOpcode == SMCOpcodes.SetLaserOnDelay || 
					pusOpcode == SMCOpcodes.SetOffset ||
					pusOpcode == SMCOpcodes.SetPMFieldOffset ||						
					(pusOpcode == SMCOpcodes.JumpAbs && (iCounter == 0 || iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.MarkAbs && (iCounter == 0 || iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.JumpRel && (iCounter == 0 || iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.MarkRel && (iCounter == 0 || iCounter == 1 || iCounter == 2)) ||
					(pusOpcode == SMCOpcodes.ApplicationEvent && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.LaserFire && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.SetLaserFPK && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.SetSettleCheckMode && iCounter == 3) ||
					(pusOpcode == SMCOpcodes.MotfResetJump && (iCounter == 0 || iCounter == 1 || iCounter == 2))) ;

				// two byte values packed into one i16
				bool isHexInt32 = (pusOpcode == SMCOpcodes.WaitForIO && (iCounter == 0 || iCounter == 1));

				// segment,using, run, stop, delete, disableseg, enableseg use a text field as the segment file name...
				bool isSegment = (pusOpcode == SMCOpcodes.Segment && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.Using && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.Run && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.Stop && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.DisableSeg && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.EnableSeg && iCounter == 0) ||
					(pusOpcode == SMCOpcodes.Delete && iCounter == 0);

				
				//Boolean
				if(isBoolean)
				{
					// Every item of these configuration opcodes is read as hexadecimal into one
					// word: "1" gives 1 and "A" gives 10. "FFFF" gives -1 because non-decimal text
					// is read as two's complement.
					Int16 textbyte = Convert.ToInt16(strItem, 16);
					Parameters.Add(textbyte);
				}
				//unsigned short
				else if(isShort)
				{
					// The item is parsed as hexadecimal into 32 bits and sent low word first.
					// "12345678" gives 0x5678 then 0x1234, and a short value such as "3" gives 3
					// then 0.
					uint HexWave = Convert.ToUInt32(strItem, 16);
					Int16 lowShort = (Int16)(HexWave & 0x0000FFFF);
					Parameters.Add(lowShort);

					lowShort = (Int16)((HexWave & 0xFFFF0000) >> 16);
					Parameters.Add(lowShort);
				}
				//unsigned int
				else if(isUint)
				{
					// The decimal text is scaled by 65536, truncated toward zero and sent as two
					// words, low first. "1.5" becomes 98304 = 0x00018000, written as 0x8000 then
					// 0x0001.
					int piParam2 = (Int32) (Convert.ToDouble(strItem.Replace(',', '.'),usCulture) * 65536);

					Int16 lowShort = (Int16)(piParam2 & 0x0000FFFF);
					Parameters.Add(lowShort);
					lowShort = (Int16)((piParam2 & 0xFFFF0000) >> 16);
					Parameters.Add(lowShort);
				}
				// floatTo2Int16
				else if(isFloatTo2Int16)
				{

					float fltTemp = System.Convert.ToSingle(strItem.Replace(',', '.'),usCulture);
					Int16 fltTemp2 = 0;
						

					// The first item of a float-list opcode gets an extra zero word in front of
					// its own two words. An opcode with four float items therefore writes 1 + 4 ×
					// 2 = 9 words.
					if (iCounter == 0)
					{
						Parameters.Add(fltTemp2);
					}

					// BitConverter returns the float's IEEE single bytes in machine order. On a
					// little-endian machine 1.0f (0x3F800000) yields 00 00 80 3F, so the words are
					// 0x0000 and then 0x3F80, low half first.
					byte[] bTest = System.BitConverter.GetBytes(fltTemp);
					fltTemp2 = (Int16)((Int16)bTest[0] + ((Int16)bTest[1] <<8));

					Parameters.Add(fltTemp2);
					fltTemp2 = (Int16)((Int16) bTest[2] + ((Int16)bTest[3] <<8));
					Parameters.Add(fltTemp2);
				}
				// int32as2xi16
				else if(isInt32)
				{
					// The parse is unsigned, so "-1" throws OverflowException while "4294967295"
					// is accepted and written as 0xFFFF, 0xFFFF. The value is split low word
					// first: "70000" (0x00011170) gives 0x1170 and then 0x0001.
					uint iTest = Convert.ToUInt32(strItem);
					Int16 sTemp = (Int16)(iTest & 0x0000FFFF);

					Parameters.Add(sTemp);

					sTemp = (Int16)((iTest & 0xFFFF0000)>>16);
					Parameters.Add(sTemp);			
				}
				//int32as2xi16
				else if(isExtInt32)
				{
					// The parse is signed: "-2" is 0xFFFFFFFE and goes out as 0xFFFE then 0xFFFF.
					// Text beyond the Int32 range throws OverflowException.
					int iTest =  Convert.ToInt32(strItem);
					Int16 sTemp = (Int16)(iTest & 0x0000FFFF);

					Parameters.Add(sTemp);

					sTemp = (Int16)((iTest & 0xFFFF0000)>>16);
					Parameters.Add(sTemp);
						
				}
				//i16
				else if(isSpecInt32)
				{
					// The item becomes one signed word, so text outside -32768..32767 throws
					// OverflowException.
					Int16 sTemp = Convert.ToInt16(strItem);

					Parameters.Add(sTemp);
				}
				//first byte is kept, second byte goes into the high half
				else if(isHexInt32)
				{
					// WaitForIO's first two items are decimal bytes from 0 to 255, combined into
					// one word with the first item in the low byte: "1" then "2" give 0x0201. Text
					// above 255 throws OverflowException.
					if(!bFlip)
					{
						bFlip = true;
						bLower = Convert.ToByte(strItem);
					}
					else
					{
						bFlip = false;
						Int16 sTemp = Convert.ToByte(strItem);
						sTemp = (Int16)((sTemp << 8) + bLower);
						Parameters.Add(sTemp);
					}
				}
				//segment...
				else if(isSegment)
				{
					// The name is capped at 127 characters but always occupies 64 words (128
					// bytes), and the words past the name are zero.
					int length = strItem.Length;
					if(length>127)
					{
						length=127;
					}
					// Two characters go into each word, the first in the low byte: "ABC" gives
					// 0x4241, then 0x0043, then 62 zero words. A character above 0x7FFF makes
					// Convert.ToInt16 throw OverflowException.
					for (int n = 0; n < 128; n+=2)
					{
						Int16 sTemp = 0;
						if (n < length)
						{
							sTemp = Convert.ToInt16(strItem[n]);
						}
						// the last character has no high byte partner
						if(n+1 < length)
						{
							sTemp = (short) ((strItem[n+1]<<8) + sTemp);
						}
						Parameters.Add(sTemp);
					}
				}
				//other data types
				else
				{
					Int16 sTemp = 0;
					ushort StrikeTemp = 0;

					// In the generic branch, "true" and "false" in any letter case give 1 and 0.
					// Text containing 0x or 0X is read as hexadecimal and anything else as
					// decimal. Both numeric forms must fit 0..65535, so "-1" throws, while "65535"
					// is stored as -1 and serializes as FF FF.
					if(strItem.ToLower() == "true"){sTemp = (Int16)1;}
					else if(strItem.ToLower() == "false"){sTemp = (Int16)0;}
					else
					{
						if(strItem.Contains("0x") || strItem.Contains("0X"))
						{
							StrikeTemp = Convert.ToUInt16(strItem,16);
						}
						else
						{
							StrikeTemp = Convert.ToUInt16(strItem);
						}
						sTemp = (short)StrikeTemp;
					}

					// For SetActiveCorrectionTable the high byte is kept and the low byte is
					// renumbered. Low bytes 0 and 1 become 0, 2 to 4 drop by one, and 5 and above
					// pass unchanged. For example, 0x0103 keeps high 0x0100, its low 3 becomes 2,
					// and the word is 0x0102.
					if(Opcode == SMCOpcodes.SetActiveCorrectionTable)
					{
						ushort usTemp = (ushort)(StrikeTemp & 0xFF00);
						StrikeTemp = (ushort)(StrikeTemp & 0xFF);

						if (StrikeTemp <= 1)
						{
							StrikeTemp = 0;
						}
						else if(StrikeTemp <= 4)
						{
							StrikeTemp--;
						}

						sTemp = (short)(StrikeTemp | usTemp);
					}
					else if (pusOpcode == SMCOpcodes.SetSettleCheckMode && iCounter == 3)
					{
						if(ControllerType == ControllerType.EC1000 || ControllerType == ControllerType.EC1000_20Bit)
						{
							sTemp = (Int16)(StrikeTemp*1.7f);
						}
					}

					Parameters.Add(sTemp);
				}
				// iCounter counts text items, not words written, so each position test refers to
				// the caller's item order.
				iCounter++;
			}

		}

		/// <summary>
		/// Builds the point-list layout for JumpListAbs2D/3D and MarkListAbs2D/3D, and for any
		/// other opcode the dispatcher does not claim. The first item is followed by the point
		/// count, which is derived from the remaining items. Every remaining item is then written
		/// in turn, including any left over by the integer division of the count.
		/// </summary>
		private void AtCommandListAbs(ControllerType ControllerType, SMCOpcodes pusOpcode, ArrayList plstParams)
		{
			Int16 sTemp = 0;

			Int16 j = 0;

			bool startCount = false;

			bool first = true;
				
			//write the opcode into the Command Body
			Opcode = pusOpcode;

			//write the parameters into the Command Body
			foreach(string strItem in plstParams)
			{
				if(first)
				{
					first = false;
					// The first item is read as Int32 and only its low 16 bits are kept: "70000"
					// becomes 0x1170.
					sTemp =  (Int16)(Convert.ToInt32(strItem) & 0x0000FFFF);

					Parameters.Add(sTemp);

					// The point count is (Count − 1) / 2 for 2D or (Count − 1) / 3 for the two 3D
					// opcodes. Seven items therefore give 3 points in 2D and 2 in 3D. The count is
					// sent as two words, low first.
					long iParam = (plstParams.Count - 1) / 2; //X, Y Pairs
					if(Opcode == SMCOpcodes.JumpListAbs3D || Opcode == SMCOpcodes.MarkListAbs3D)
					{
						iParam = (plstParams.Count - 1) / 3; //X, Y, Z Pairs
						startCount = true;
					}
					sTemp = (Int16)(iParam & 0x0000FFFF);
					Parameters.Add(sTemp);

					sTemp = (Int16)((iParam & 0xFFFF0000)>>16);
					Parameters.Add(sTemp);
				}
				else
				{
					// Every controller type except EC1000, including EC1000_20Bit, gets each
					// coordinate as a signed 32-bit value in two words, low first.
					if(ControllerType != ControllerType.EC1000) // 32 bit
					{
						int iParam = Convert.ToInt32(strItem);
						sTemp = (Int16)(iParam & 0x0000FFFF);
						Parameters.Add(sTemp);

						sTemp = (Int16)((iParam & 0xFFFF0000)>>16);
						Parameters.Add(sTemp);
					}
					else // 16 bit
					{			
						// EC1000 gets one signed word per coordinate, so the text must fit Int16.
						// For the 3D opcodes a zero word follows every third value, so each X, Y,
						// Z triple takes four words: 10, 20, 30 becomes 10, 20, 30, 0.
						sTemp = Convert.ToInt16(strItem);
						Parameters.Add(sTemp);
						if(startCount)
						{
							j++;
							if(j == 3)
							{
								j = 0;
								sTemp = 0; 
								Parameters.Add(sTemp);
							}
						}
					}
					
				}

			}

		}

		/// <summary>
		/// Builds the JumpAndFireList layout. Word 0 is the group count (Count − 2) / 4, so 10
		/// items give 2. Word 1 is the first item as Int16, and word 2 is the low word of the
		/// second item read as Int32. Every further item is one word on EC1000, or two words low
		/// first on other controllers. The count word is written before the first item even though
		/// both come from the first pass.
		/// </summary>
		private void AtCommandJumpAndFireList(ControllerType ControllerType, SMCOpcodes pusOpcode, ArrayList plstParams)
		{
			Int16 sTemp = 0;

			bool first = true;
			bool second = true;

			//write the opcode into the Command Body
			Opcode = pusOpcode;

			//write the parameters into the Command Body
			foreach(string strItem in plstParams)
			{
				if(first)
				{
					first = false;
					
					long iParam = (plstParams.Count - 2) / 4; //X, Y, Time, Power Pairs
					sTemp = (Int16)(iParam & 0x0000FFFF);

					Parameters.Add(sTemp);

					sTemp = Convert.ToInt16(strItem);
					
					Parameters.Add(sTemp);
				}
				else if(second)
				{
					second = false;
					sTemp =  (Int16)(Convert.ToInt32(strItem) & 0x0000FFFF);

					Parameters.Add(sTemp);
				}
				else
				{
					if(ControllerType == ControllerType.EC1000) // 16 bit
					{			
						sTemp = Convert.ToInt16(strItem);
						Parameters.Add(sTemp);
					}
					else // 32 bit
					{
						// The item is read as Int64, so unsigned 32-bit text up to 4294967295 is
						// accepted, and only the low 32 bits are sent: "4294967295" gives 0xFFFF,
						// 0xFFFF.
						long iParam = Convert.ToInt64(strItem);
						sTemp = (Int16)(iParam & 0x0000FFFF);
						Parameters.Add(sTemp);

						sTemp = (Int16)((iParam & 0xFFFF0000)>>16);
						Parameters.Add(sTemp);
					}
				}

			}

		}

		/// <summary>
		/// Builds the JumpAndDrillList layout. The first four items fill paramX, paramY, paramPath
		/// and paramLine, each read as 0..65535, and nothing is written until the fourth arrives.
		/// The remaining items are sent as signed 32-bit values, two words each, low first.
		/// </summary>
		private void AtCommandJumpAndDrillList(SMCOpcodes pusOpcode, ArrayList plstParams)
		{
			Int16 sTemp = 0;

			uint paramX = 0;
			uint paramY = 0;
			uint paramPath = 0;
			uint paramLine = 0;

			// This is the number of item pairs after the first four, so 16 items give 6. It fills
			// the low 23 bits of the header written below.
			uint vectors = (uint)(plstParams.Count - 4)/2;

			int paramCount = 0;

			//write the opcode into the Command Body
			Opcode = pusOpcode;

			//write the parameters into the Command Body
			foreach(string strItem in plstParams)
			{
				if(paramCount == 0)
				{
					paramX = (uint)Convert.ToUInt16(strItem);
				}
				else if (paramCount == 1)
				{
					paramY = (uint)Convert.ToUInt16(strItem);
				}
				else if (paramCount == 2)
				{
					paramPath = (uint)Convert.ToUInt16(strItem);
				}
				else if (paramCount == 3)
				{
					paramLine = (uint)Convert.ToUInt16(strItem);

					// paramLine is written as one word ahead of the two-word header.
					Parameters.Add((short)paramLine); //Fire Time

					// The header packs paramY & 3 into bits 28–29, paramPath & 3 into bits 26–27,
					// paramX & 7 into bits 23–25 and the pair count into bits 0–22. With paramX =
					// 5, paramY = 1, paramPath = 2 and 6 pairs, the sum is 0x10000000 + 0x08000000
					// + 0x02800000 + 6 = 0x1A800006, written as 0x0006 and then 0x1A80. Higher
					// bits of the inputs are dropped by the masks.
					uint temp = (((paramY & 0x3)<<28) + ((paramPath & 0x3)<<26) + ((paramX & 0x7)<<23) + (vectors & 0x7FFFFF));

					sTemp =  (Int16)(temp & 0x0000FFFF);
					Parameters.Add(sTemp);

					sTemp =  (Int16)((temp>>16) & 0x0000FFFF);
					Parameters.Add(sTemp);
				}
				else
				{
					int iParam = Convert.ToInt32(strItem);
					sTemp = (Int16)(iParam & 0x0000FFFF);
					Parameters.Add(sTemp);

					sTemp = (Int16)((iParam & 0xFFFF0000)>>16);
					Parameters.Add(sTemp);
				}
				paramCount++;
			}

		}

		/// <summary>
		/// Builds the WobbleTable layout: table number, table length and a reserved zero, then 1024
		/// pptrl values followed by 1024 wave values, each as two words low first. That is 3 + 4096
		/// = 4099 words, for a CommandSize of 8200 bytes. The loop always reads 1024 pairs whatever
		/// the table length says, so plstParams needs at least 2050 items or the ArrayList indexer
		/// throws ArgumentOutOfRangeException.
		/// </summary>
		private void AtCommandWobbleTable(SMCOpcodes pusOpcode, ArrayList plstParams)
		{
			Opcode = pusOpcode;
			Parameters.Add(Convert.ToInt16(plstParams[0])); // table num
			Parameters.Add(Convert.ToInt16(plstParams[1])); // table len
			Parameters.Add((short)0); // reserved ""

			Int32[] pptrl = new Int32[1024];
			Int32[] wave = new Int32[1024];

			//write the parameters into the Command Body
			for(int i=0;i<1024;i++)
			{
				// The input alternates pptrl and wave values starting at index 2: item 2 is
				// pptrl[0], item 3 is wave[0] and item 4 is pptrl[1]. The output regroups them
				// into two separate blocks.
				pptrl[i] = Convert.ToInt32(plstParams[(2*i)+2]);
				wave[i] = Convert.ToInt32(plstParams[(2*i)+3]);
			}

			Int16 sTemp = 0;

			for(int i=0;i<1024;i++)
			{
				sTemp = (Int16)((pptrl[i]>>0)  & 0x0000FFFF);
				Parameters.Add(sTemp);
				sTemp = (Int16)((pptrl[i]>>16) & 0x0000FFFF);
				Parameters.Add(sTemp);
			}
			for(int i=0;i<1024;i++)
			{
				sTemp = (Int16)((wave[i]>>0)  & 0x0000FFFF);
				Parameters.Add(sTemp);
				sTemp = (Int16)((wave[i]>>16) & 0x0000FFFF);
				Parameters.Add(sTemp);
			}
		}

		/// <summary>
		/// plstParams consists of Strings; for the list opcodes each coordinate
		/// is written as 16 bit (EC1000) or as two Int16 words (32 bit controllers).
		/// JumpAndFireList, JumpAndDrillList and WobbleTable have their own layouts.
		/// </summary>
		public AtCommand(ControllerType ControllerType, SMCOpcodes pusOpcode, ArrayList plstParams)
		{
			// The opcode picks the layout. Anything other than JumpAndFireList, JumpAndDrillList
			// or WobbleTable takes the point-list layout, so any other opcode passed here still
			// gets the first-item-plus-count header.
			if(SMCOpcodes.JumpAndFireList == pusOpcode)
			{
				AtCommandJumpAndFireList(ControllerType, pusOpcode, plstParams);
			}
			else if(SMCOpcodes.JumpAndDrillList == pusOpcode)
			{
				AtCommandJumpAndDrillList(pusOpcode, plstParams);
			}
			else if(SMCOpcodes.WobbleTable == pusOpcode)
			{
				AtCommandWobbleTable(pusOpcode, plstParams);
			}
			else
			{
				AtCommandListAbs(ControllerType, pusOpcode, plstParams);
			}
		}

		/// <summary>
		/// Copies the first numShorts entries of listBuffer into the parameters.
		/// </summary>
		/// <param name="listBuffer"></param>
		/// <param name="numShorts"></param>
		public AtCommand(SMCOpcodes pusOpcode, Int16[] listBuffer, int numShorts)
		{
			// A numShorts larger than listBuffer.Length throws IndexOutOfRangeException, and a
			// smaller value drops the tail. Each element is added as a boxed Int16, which is the
			// type ToBytes expects.
			Opcode = pusOpcode;

			for(int i=0;i<numShorts;i++)
			{
				this.Parameters.Add(listBuffer[i]);
			}
		}

		public AtCommand(SMCOpcodes pusOpcode, ArrayList listBuffer, int numShorts)
		{
			Opcode = pusOpcode;

			// The list object itself becomes Parameters rather than a copy, so later changes to
			// listBuffer show up in this command and the reverse. Its elements must already be
			// boxed Int16.
			Parameters = listBuffer;
		}

		#endregion


		#region accessors


		/// <summary>
		/// Changing Opcode after construction leaves the words as they were encoded; CommandSize
		/// and ToBytes read the current value.
		/// </summary>
		public SMCOpcodes Opcode
		{
			get { return m_enumOpcode; }
			set { m_enumOpcode = value; }
		}

		/// <summary>
		/// Assigning a new list replaces every word at once, and each of its elements must be a
		/// boxed Int16 for ToBytes.
		/// </summary>
		public ArrayList Parameters
		{
			get { return m_lstParameters; }
			set { m_lstParameters = value; }
		}
		/// <summary>
		///  Command Size in bytes
		/// </summary>
		public int CommandSize
		{
			// The listed opcodes carry a variable number of words, so their size is 2 opcode bytes
			// plus 2 bytes per word: 10 words give 22 bytes. Every other opcode gets the fixed
			// size from OpcodeSize, however many words its constructor produced.
			get 
			{
				if (Opcode == SMCOpcodes.OutputDrawList ||
					Opcode == SMCOpcodes.SetWobble ||
					Opcode == SMCOpcodes.SetWobbleEx ||
					Opcode == SMCOpcodes.RasterLine   || 
					Opcode == SMCOpcodes.RasterLineEx ||
					Opcode == SMCOpcodes.PixelStream  ||
					Opcode == SMCOpcodes.JumpAndFireList ||
					Opcode == SMCOpcodes.JumpAndDrillList ||
					Opcode == SMCOpcodes.JumpListAbs2D ||
					Opcode == SMCOpcodes.MarkListAbs2D || 
					Opcode == SMCOpcodes.JumpListAbs3D || 
					Opcode == SMCOpcodes.MarkListAbs3D || 
					Opcode == SMCOpcodes.SetLaserPulseBurst ||
					Opcode == SMCOpcodes.WobbleTable)

				{
					return (2 + Parameters.Count * 2);
				}
				else
				{
					return OpcodeSize(Opcode);
				}
			}
		}
		#endregion
		
		#region methods


		/// <summary>
		/// Serializes into a buffer of CommandSize bytes: the opcode as a 16-bit value, then each
		/// parameter word. Both use BitConverter's machine byte order, which is low byte first on
		/// little-endian machines. When a fixed-size opcode has fewer words than its size allows,
		/// the bytes after them are zero. When it has more, Array.Copy throws ArgumentException
		/// because the buffer is too short.
		/// </summary>
		public Byte[] ToBytes()
		{
			int len = CommandSize;
			Byte[] cmd = new Byte[len];

			// An opcode value above 0x7FFF wraps to a negative Int16 here, but the two bytes
			// written keep the same bits.
			Byte[] opCodeBytes = BitConverter.GetBytes((Int16)m_enumOpcode);

			int cntr = 0;
			Array.Copy(opCodeBytes,0,cmd,cntr,opCodeBytes.Length);
			cntr += opCodeBytes.Length;
			for(int i = 0; i < m_lstParameters.Count; i++)
			{
				// Each element is unboxed as Int16 and reinterpreted as UInt16, so -1 becomes
				// 0xFFFF and yields the bytes FF FF. An element of any other boxed type throws
				// InvalidCastException.
				Byte[] param = BitConverter.GetBytes((UInt16)(Int16)m_lstParameters[i]);
				Array.Copy(param,0,cmd,cntr,param.Length);
				cntr += param.Length;
			}

			if(cntr < len)
			{
				Byte[] subByte = new Byte[len-cntr];
				Array.Copy(subByte,0,cmd,cntr,subByte.Length);
				cntr += subByte.Length;
			}
			return cmd;
		}

		#endregion

		#region static members

		/// <summary>
		/// This method determines the server opcode corresponding to 
		/// opcode specified in the v11.4 SMC/v4.0.0 scanner lab 
		/// protocol document (note: this value only). 
		/// </summary> 
		public static SMCOpcodes ToServerOpcode(int piOpcodeValue)
		{
			// Maps a numeric protocol code to its SMCOpcodes member, and the comment on each case
			// gives the decimal form of the hex code. The match is exact on the int, so the full
			// 16-bit value must be passed rather than a sign-extended Int16: 0xB000 has to arrive
			// as 45056, not -20480. Codes not listed return Unknown.
			switch (piOpcodeValue)
			{
				case (0xB000): //45056
					return SMCOpcodes.JumpAbs;
				case (0xB001): //45057
					return SMCOpcodes.JumpRel;
				case (0xD133): //53555
					return SMCOpcodes.JumpAbsEx;
				case (0xD139): //53561
					return SMCOpcodes.JumpRelEx;
				case (0x3001): //12289
					return SMCOpcodes.LaserOn;
				case (0x3002): //12290
					return SMCOpcodes.LongDelay;
				case (0xB003): //45059
					return SMCOpcodes.MarkAbs;
				case (0xB004): //45060
					return SMCOpcodes.MarkRel;
				case (0xD132): //53554
					return SMCOpcodes.MarkAbsEx;
				case (0xD138): //53560
					return SMCOpcodes.MarkRelEx;
				case (0x400B): //16395
					return SMCOpcodes.WriteAnalog;
				case (0x400C): //16396
					return SMCOpcodes.WriteDigital;
				case (0x0014): //20
					return SMCOpcodes.LaserSignalOn;
				case (0x0015): //21
					return SMCOpcodes.LaserSignalOff;
				case (0x0020): //32
					return SMCOpcodes.GalvoCmdMarker;
				case (0x5040): //20544
					return SMCOpcodes.ApplicationEvent;
				case (0x0041): //65
					return SMCOpcodes.BeginJob;
				case (0x0042): //66
					return SMCOpcodes.EndJob;
				case (0x1043): //4163
					return SMCOpcodes.JobMarker;
				case (0x4100): //16640, 0x4100 = 16640
					return SMCOpcodes.SetMarkSpeed;
				case (0x4101): //16641, 0x4101 = 16641
					return SMCOpcodes.SetJumpSpeed;
				case (0x1102): //4354, 0x1102 = 4354
					return SMCOpcodes.SetLaserPower;
				case (0x1103): //4355
					return SMCOpcodes.SetLaserOffDelay;
				case (0x2104): //8452
					return SMCOpcodes.SetLaserOnDelay;
				case (0x1105): //4357, 0x1105 = 4357
					return SMCOpcodes.SetWobble;
				case (0x1155): //4437
					return SMCOpcodes.SetWobbleEx;
				case (0x1106): //4358, 0x1106 = 4358
					return SMCOpcodes.WobbleEnable;
				case (0x3131): //12593, 0x3131 = 12593
					return SMCOpcodes.SetOffset;
				case (0xD130): //53552
					return SMCOpcodes.SetTransform;
				case (0x1129): //4393
					return SMCOpcodes.TransformEnable;
				case (0x8001): //32769
					return SMCOpcodes.SetRasterMode;
				case (0x8002): //32770
					return SMCOpcodes.SetPixelMap;
				case (0x8003): //32771
					return SMCOpcodes.SetRasterParams;
				case (0x8004): //32772
					return SMCOpcodes.SetPolygonContinuousMode;
				case (0x8005): //32773
					return SMCOpcodes.SetRasterModulationMode;
				case (0x8006): //32774
					return SMCOpcodes.SetRasterPixelDepth;
				case (0xD107): //53511
					return SMCOpcodes.RasterLine;
				case (0xD108): //53512
					return SMCOpcodes.RasterLineEx;
				case (0x0108): //264
					return SMCOpcodes.SetResetJump;
				case (0x3109): //12553
					return SMCOpcodes.SetLaserPowerChangeDelay;
				case (0x1142): //4418
					return SMCOpcodes.SetDitherTracking;
				case (0x1109): //4361 , 0x1109 = 4361
					return SMCOpcodes.SetMotfMode;
				case (0x1111): //4369
					return SMCOpcodes.SetCorrTableBypass;
				case (0x1140): //4416
					return SMCOpcodes.SetMotfTrigger;
				case (0x1157): //4439
					return SMCOpcodes.SetMotfTriggerEvent;
				case (0x1143): //4419
					return SMCOpcodes.SetMotfTrackingType;
				case (0x310A): //12554
					return SMCOpcodes.SetMotfCalFactor;
				case (0x110B): //4363
					return SMCOpcodes.SetMotfDirection;
				case (0x110C): //4364, 0x110C = 4364
					return SMCOpcodes.EnableMotf;
				case (0x310D): //12557
					return SMCOpcodes.MotfWaitForCount;
				case (0x3141): //12609
					return SMCOpcodes.MotfWaitForTrigger;
				case (0x710E): //28942
					return SMCOpcodes.MotfResetJump;
				case (0x5111): //20753
					return SMCOpcodes.SetCorrectionTable;
				case (0x1112): //4370, 0x1112 = 4370
					return SMCOpcodes.SetActiveCorrectionTable;
				case (0x1113): //4371
					return SMCOpcodes.SetFIFOCounter;
				case (0x1114): //4372
					return SMCOpcodes.SetLaserModeConfig;
				case (0x1115): //4373, 0x1115 = 4373
					return SMCOpcodes.SetLaserTiming;
				case (0x9116): //37142
					return SMCOpcodes.SetLaserPulse;
				case (0x9117): //37143
					return SMCOpcodes.SetLaserStandby;
				case (0x4118): //16664, 0x4118 = 16664
					return SMCOpcodes.SetLaserFPK;
				case (0x1119): //4377, 0x1119 = 4377
					return SMCOpcodes.SetLaserModDelay;
				case (0x111A): //4378
					return SMCOpcodes.SetEnableLaser;
				case (0x111B): //4379
					return SMCOpcodes.SetLaserEnableDelay;
				case (0x111C): //4380
					return SMCOpcodes.SetLaserEnableTimeout;
				case (0x111D): //4381, 0x111D = 4381
					return SMCOpcodes.SetAxisDACConfig;
				case (0x911F): //37151
					return SMCOpcodes.WaitForIO;
				case (0x1120): //4384
					return SMCOpcodes.SetLaserPipelineDelay;
				case (0x1121): //4385
					return SMCOpcodes.SetMicrovectorDelay;
				case (0x1122): //4386
					return SMCOpcodes.SetServoConfig;
				case (0x012C): // 300
					return SMCOpcodes.SetPolyDelay;
				case (0x012D): // 301
					return SMCOpcodes.SetVariPolyDelayFlag;
				case (0x012E): // 302
					return SMCOpcodes.SetJumpDelay;
				case (0x012F): // 303
					return SMCOpcodes.SetVariJumpDelay;
				case (0x0130): // 304
					return SMCOpcodes.SetMarkDelay;
				case (0x0131): // 305
					return SMCOpcodes.ArcAbs;
				case (0x0132): // 306
					return SMCOpcodes.ArcRel;
				case (0x1401): //5121
					return SMCOpcodes.OutputDrawList;
				case (0x5403): //21507
					return SMCOpcodes.JumpListAbs3D;
				case (0x5405): //21509
					return SMCOpcodes.MarkListAbs3D;
				case (0x4144): //16708
					return SMCOpcodes.JumpAndFireList;
				case (0x4145): //16709
					return SMCOpcodes.JumpAndDrillList;
				case (0x1128): //4392
					return SMCOpcodes.SetPMFieldOrientation;
				case (0x6127): //24871
					return SMCOpcodes.SetPMFieldOffset;
				case (0x0137): // 311
					return SMCOpcodes.SetUnits;
				case (0x0138): // 312
					return SMCOpcodes.SetXYCalFactor;
				case (0x0140): // 320
					return SMCOpcodes.SetXCalFactor;
				case (0x0141): // 321
					return SMCOpcodes.SetYCalFactor;
				case (0x0139): // 313
					return SMCOpcodes.SetZCalFactor;
				case (0x0142): // 322
					return SMCOpcodes.SetCalFactors;
				case (0x013A): // 314
					return SMCOpcodes.SetOrigin;
				case (0x013B): // 315
					return SMCOpcodes.SetMarkStepTime;
				case (0x013C): // 316
					return SMCOpcodes.SetJumpStepTime;
				case (0x013D): // 317
					return SMCOpcodes.SetVectorSpeedParams;
				case (0x0143): // 323
					return SMCOpcodes.SetHeadParams;
				case (0x0144): // 324
					return SMCOpcodes.SetWobbleMode;
				case (0x0145): // 325
					return SMCOpcodes.SetWobblePattern;
				case (0x0147): // 327
					return SMCOpcodes.ClearingMove;
				case 0x1134: //4404
					return SMCOpcodes.EnableParkPosition;
				case (0x1154): //4436
					return SMCOpcodes.SetXY2AxisDisable;
				case 0x0146: // 326
					return SMCOpcodes.SetGalvoAxisDisable;
				case 0x1156: // 4438
					return SMCOpcodes.GSBusDisable;
				case (0x3135): // 12597
					return SMCOpcodes.LaserScribe;
				case (0xD136): // 53558
					return SMCOpcodes.LaserRegulation;
				case (0x3137): // 12599
					return SMCOpcodes.SetMOTFDelayCompensation;
				case (0x4147): // 16711
					return SMCOpcodes.SetVelocityComp;
				case (0xD146): // 53574
					return SMCOpcodes.SetVelocityCompFilters;
				case (0x1145): //  4421
					return SMCOpcodes.JobTimer;
				case (0x1148): // 4424
					return SMCOpcodes.SetLaserModType;
				case (0x1149):	//4425
					return SMCOpcodes.SetXY2StatusTiming;
				case (0xD14A): // 53578
					return SMCOpcodes.SpeedRegulation;
				case (0x114B): //  4427
					return SMCOpcodes.SetXY2AddressMode;
				case (0xC14C): //  49484
					return SMCOpcodes.SetSettleCheckMode;
				case (0x614D): // 24909
					return SMCOpcodes.SetCmdRangeCheckMode;
				case (0x114F): // 4431
					return SMCOpcodes.PixelStream;
				case (0x1150): // 4432
					return SMCOpcodes.SetGalvoAxisConfig;
				case (0x5151): // 20817
					return SMCOpcodes.LaserFire;
				case (0x9152): //37202
					return SMCOpcodes.SetXY2ErrorCheckMode;
				case (0x9153): //37203
					return SMCOpcodes.SetGalvoErrorCheckMode;
				case (0x5153): //20819
					return SMCOpcodes.SetMotfTriggerEx;
				case (0x110D): //4365
					return SMCOpcodes.SetSMCInsGenMode;
				case (0x9111): //37137
					return SMCOpcodes.CalibrateJumpTime;
				case (0x1304): //4868
					return SMCOpcodes.SetScanBoundary;
				case (0x4148): // 16712
					return SMCOpcodes.WobbleTable;
				case (0x1403): // 5123
					return SMCOpcodes.SetGalvoCmdDelayComp;
				case (0xe000): // 57344
					return SMCOpcodes.SetRTCCompatibility;
				default:
					return SMCOpcodes.Unknown;
			}

		}

		/// <summary>
		/// Maps text command names to opcodes by exact, case-sensitive match. Several names share a
		/// target: "JumpFire" gives JumpAbs, "PolaAbs", "PolbAbs" and "PolcAbs" give MarkAbs, and
		/// "SetGalvoDACConfig" and "SetAxisDACConfig" both give SetAxisDACConfig. Unmatched text
		/// returns Unknown.
		/// </summary>
		public static SMCOpcodes ToOpcode(string pstrOpcodeValue)
		{
			switch (pstrOpcodeValue)
			{
				case "JumpAbs":
					return SMCOpcodes.JumpAbs;
				case "JumpFire":
					return SMCOpcodes.JumpAbs;
				case "LaserOn":
					return SMCOpcodes.LaserOn;
				case "LongDelay":
					return SMCOpcodes.LongDelay;
				case "MarkAbs":
					return SMCOpcodes.MarkAbs;
				case "PolaAbs":
					return SMCOpcodes.MarkAbs;
				case "PolbAbs":
					return SMCOpcodes.MarkAbs;
				case "PolcAbs":
					return SMCOpcodes.MarkAbs;
				case "WriteAnalog":
					return SMCOpcodes.WriteAnalog;
				case "WriteDigital":
					return SMCOpcodes.WriteDigital;
				case "LaserSignalOn":
					return SMCOpcodes.LaserSignalOn;
				case "LaserSignalOff":
					return SMCOpcodes.LaserSignalOff;
				case "GalvoCmdMarker":
					return SMCOpcodes.GalvoCmdMarker;
				case "ApplicationEvent":
					return SMCOpcodes.ApplicationEvent;
				case "WaitForIO":
					return SMCOpcodes.WaitForIO;
				case "BeginJob":
					return SMCOpcodes.BeginJob;
				case "EndJob":
					return SMCOpcodes.EndJob;
				case "JobMarker":
					return SMCOpcodes.JobMarker;
				case "MotfEnable":
					return SMCOpcodes.EnableMotf;
				case "MotfWaitForCount":
					return SMCOpcodes.MotfWaitForCount;
				case "MotfWaitForTrigger":
					return SMCOpcodes.MotfWaitForTrigger;
				case "MotfResetJump":
					return SMCOpcodes.MotfResetJump;
				case "Draw":
					return SMCOpcodes.OutputDrawList;
				case "SetMarkSpeed":
					return SMCOpcodes.SetMarkSpeed;
				case "SetJumpSpeed":
					return SMCOpcodes.SetJumpSpeed;
				case "SetLaserPower":
					return SMCOpcodes.SetLaserPower;
				case "SetLaserOffDelay":
					return SMCOpcodes.SetLaserOffDelay;
				case "SetLaserOnDelay":
					return SMCOpcodes.SetLaserOnDelay;
				case "SetWobble":
					return SMCOpcodes.SetWobble;
				case "WobbleEnable":
					return SMCOpcodes.WobbleEnable;
				case "SetOffset":
					return SMCOpcodes.SetOffset;
				case "SetTransform":
					return SMCOpcodes.SetTransform;
				case "TransformEnable":
					return SMCOpcodes.TransformEnable;
				case "SetTransformEnable":
					return SMCOpcodes.TransformEnable;
				case "SetResetJump":
					return SMCOpcodes.SetResetJump;
				case "SetLaserPowerDelay":
					return SMCOpcodes.SetLaserPowerChangeDelay;
				case "SetMotfCalFactor":
					return SMCOpcodes.SetMotfCalFactor;
				case "SetMotfDirection":
					return SMCOpcodes.SetMotfDirection;
				case "SetDitherTracking":
					return SMCOpcodes.SetDitherTracking;
				case "SetMotfMode":
					return SMCOpcodes.SetMotfMode;
				case "SetMotfTrigger":
					return SMCOpcodes.SetMotfTrigger;
				case "SetMotfTriggerEvent":
					return SMCOpcodes.SetMotfTriggerEvent;
				case "SetMotfTriggerEx":
					return SMCOpcodes.SetMotfTriggerEx;
				case "SetCorrectionTable":
					return SMCOpcodes.SetCorrectionTable;
				case "SetActiveCorrectionTable":
					return SMCOpcodes.SetActiveCorrectionTable;
				case "SetCorrectionTableBypass":
					return SMCOpcodes.SetCorrTableBypass;
				case "SetJobDataCntr":
					return SMCOpcodes.SetFIFOCounter;
				case "SetLaserModeConfig":
					return SMCOpcodes.SetLaserModeConfig;
				case "SetLaserTiming":
					return SMCOpcodes.SetLaserTiming;
				case "SetLaserPulse":
					return SMCOpcodes.SetLaserPulse;
				case "SetLaserStandby":
					return SMCOpcodes.SetLaserStandby;
				case "SetLaserFPK":
					return SMCOpcodes.SetLaserFPK;
				case "SetLaserModDelay":
					return SMCOpcodes.SetLaserModDelay;
				case "SetEnableLaser":
					return SMCOpcodes.SetEnableLaser;
				case "SetLaserEnableDelay":
					return SMCOpcodes.SetLaserEnableDelay;
				case "SetLaserEnableTimeout":
					return SMCOpcodes.SetLaserEnableTimeout;
				case "SetGalvoDACConfig":
					return SMCOpcodes.SetAxisDACConfig;
				case "SetAxisDACConfig":
					return SMCOpcodes.SetAxisDACConfig;
				case "SetLaserPipelineDelay":
					return SMCOpcodes.SetLaserPipelineDelay;
				case "SetMicrovectorDelay":
					return SMCOpcodes.SetMicrovectorDelay;
				case "SetPolyDelay":
					return SMCOpcodes.SetPolyDelay;
				case "SetVariPolyDelayFlag":
					return SMCOpcodes.SetVariPolyDelayFlag;
				case "SetJumpDelay":
					return SMCOpcodes.SetJumpDelay;
				case "SetVariJumpDelay":
					return SMCOpcodes.SetVariJumpDelay;
				case "SetMarkDelay":
					return SMCOpcodes.SetMarkDelay;
				case "SetServoConfig":
					return SMCOpcodes.SetServoConfig;
				case "SetFieldOrientation":
					return SMCOpcodes.SetPMFieldOrientation;
				case "SetFieldOffset":
					return SMCOpcodes.SetPMFieldOffset;
				case "SetGalvoCmdDelayComp":
					return SMCOpcodes.SetGalvoCmdDelayComp;
				default:
					return SMCOpcodes.Unknown;
			}
		}

		/// <summary>
		/// Checks a second set of names first and passes anything unmatched to ToOpcode, so a name
		/// in either table resolves and only text unknown to both returns Unknown. The list names
		/// resolve only to the 3D list opcodes, so no text here yields JumpListAbs2D or
		/// MarkListAbs2D.
		/// </summary>
		public static SMCOpcodes ToOpcode2(string pstrOpcodeValue)
		{
			switch (pstrOpcodeValue)
			{
				case "JumpRel":
					return SMCOpcodes.JumpRel;
				case "MarkRel":
					return SMCOpcodes.MarkRel;
				case "JumpAbsEx":
					return SMCOpcodes.JumpAbsEx;	
				case "MarkAbsEx":
					return SMCOpcodes.MarkAbsEx;	
				case "JumpRelEx":
					return SMCOpcodes.JumpRelEx;
				case "MarkRelEx":
					return SMCOpcodes.MarkRelEx;
				case "SetRasterMode":
					return SMCOpcodes.SetRasterMode;
				case "SetPolygonMode":
					return SMCOpcodes.SetPolygonContinuousMode;					
				case "SetRasterModulationMode":
					 return SMCOpcodes.SetRasterModulationMode;
				case "SetRasterPixelDepth":
					 return SMCOpcodes.SetRasterPixelDepth;
				case "SetPixelMap":
					 return SMCOpcodes.SetPixelMap;
				case "SetRasterParams":
					 return SMCOpcodes.SetRasterParams;
				case "RasterLine":
					 return SMCOpcodes.RasterLine;
				case "RasterLineEx":
					return SMCOpcodes.RasterLineEx;
				case "JumpListAbs":
					return SMCOpcodes.JumpListAbs3D;
				case "JumpAbsList":
					return SMCOpcodes.JumpListAbs3D;
				case "EnableParkPosition":
					return SMCOpcodes.EnableParkPosition;
				case "SetXY2AxisDisable":
					return SMCOpcodes.SetXY2AxisDisable;
				case "SetGalvoAxisDisable":
					return SMCOpcodes.SetGalvoAxisDisable;
				case "GSBusEnable":
					return SMCOpcodes.GSBusDisable;
				case "LaserScribe":
					return SMCOpcodes.LaserScribe;
				case "LaserRegulation":
					return SMCOpcodes.LaserRegulation;
				case "SpeedRegulation":
					return SMCOpcodes.SpeedRegulation;
				case "MotfDelayComp":
					return SMCOpcodes.SetMOTFDelayCompensation;
				case "SetMotfDelayComp":
					return SMCOpcodes.SetMOTFDelayCompensation;
				case "SetVelocityComp":
					return SMCOpcodes.SetVelocityComp;
				case "ClearingMove":
					return SMCOpcodes.ClearingMove;
				case "ArcAbs":
					return SMCOpcodes.ArcAbs;
				case "ArcRel":
					return SMCOpcodes.ArcRel;
				case "JumpAndFireList":
					return SMCOpcodes.JumpAndFireList;
				case "JumpAndDrillList":
					return SMCOpcodes.JumpAndDrillList;
				case "MarkListAbs":
					return SMCOpcodes.MarkListAbs3D;
				case "MarkAbsList":
					return SMCOpcodes.MarkListAbs3D;
				case "SetUnits":
					return SMCOpcodes.SetUnits;
				case "SetXYCalFactor":
					return SMCOpcodes.SetXYCalFactor;
				case "SetXCalFactor":
					return SMCOpcodes.SetXCalFactor;
				case "SetYCalFactor":
					return SMCOpcodes.SetYCalFactor;
				case "SetZCalFactor":
					return SMCOpcodes.SetZCalFactor;
				case "SetCalFactors":
					return SMCOpcodes.SetCalFactors;
				case "SetMarkStepTime":
					return SMCOpcodes.SetMarkStepTime;
				case "SetJumpStepTime":
					return SMCOpcodes.SetJumpStepTime;
				case "SetVectorSpeedParams":
					return SMCOpcodes.SetVectorSpeedParams;
				case "SetHeadParams":
					return SMCOpcodes.SetHeadParams;
				case "SetWobbleMode":
					return SMCOpcodes.SetWobbleMode;
				case "SetWobblePattern":
					return SMCOpcodes.SetWobblePattern;
				case "WobbleTable":
					return SMCOpcodes.WobbleTable;
				case "SetOrigin":
					return SMCOpcodes.SetOrigin;
				case "JobTimer":
					return SMCOpcodes.JobTimer;
				case "SetLaserModType":					
					return SMCOpcodes.SetLaserModType;
				case "SetXY2StatusTiming":
					return SMCOpcodes.SetXY2StatusTiming;
				case "SetSettleCheckMode":
					return SMCOpcodes.SetSettleCheckMode;
				case "SetCmdRangeCheckMode":
					return SMCOpcodes.SetCmdRangeCheckMode;
				case "SetXY2AddressMode":
					return SMCOpcodes.SetXY2AddressMode;
				case "SetXY2AddressingMode":
					return SMCOpcodes.SetXY2AddressMode;
				case "PixelStream":
					return SMCOpcodes.PixelStream;
				case "SetRTCCompatibility":
					return SMCOpcodes.SetRTCCompatibility;
				case "SetGalvoAxisConfig":
					return SMCOpcodes.SetGalvoAxisConfig;
				case "LaserFire":
					return SMCOpcodes.LaserFire;
				case "SetXY2ErrorCheckMode":
					return SMCOpcodes.SetXY2ErrorCheckMode;
				case "SetGalvoErrorCheckMode":
					return SMCOpcodes.SetGalvoErrorCheckMode;
				case "SetSMCInsGenMode":
					return SMCOpcodes.SetSMCInsGenMode;
				case "SetActuatorUnits":
					return SMCOpcodes.SetActuatorUnits;
				case "CalibrateJumpTime":
					return SMCOpcodes.CalibrateJumpTime;
				case "SetHeadOffset":
					return SMCOpcodes.SetHeadOffset;
				case "SetHeadTransform":
					 return SMCOpcodes.SetHeadTransform;
				case "SetScanBoundary":
					return SMCOpcodes.SetScanBoundary;
				case "SetWorkingDistance":
					return SMCOpcodes.SetWorkingDistance;
				case "SetZCompEnable":
					return SMCOpcodes.SetZCompEnable;
				case "SetLaserPulseBurstList":
					return SMCOpcodes.SetLaserPulseBurst;
				case "SetLissajousWobble":
					return SMCOpcodes.SetLissajousWobble;
				case "Sequence":
					return SMCOpcodes.Sequence;
				case "UsingFile":
					return SMCOpcodes.Using;
				case "RunSegment":
					return SMCOpcodes.Run;
				case "StopSegment":
					return SMCOpcodes.Stop;
				case "DisableSegment":
					return SMCOpcodes.DisableSeg;
				case "EnableSegment":
					return SMCOpcodes.EnableSeg;
				case "DeleteSegment":
					return SMCOpcodes.Delete;
				case "DeleteAllSegments":
					return SMCOpcodes.DeleteAll;
				case "StopAllSequences":
					return SMCOpcodes.StopAll;
				case "StopCurrentSequence":
					return SMCOpcodes.StopSeq;
				case "SetPolygonSync":
					return SMCOpcodes.PolygonSync;
				case "SetPolygonEnable":
					return SMCOpcodes.PolygonEnable;
				case "SetPolygonSingleFacetMode":
					return SMCOpcodes.PolygonSingleFacetMode;
				case "SetPolygonUseFacet":
					return SMCOpcodes.PolygonUseFacet;
				case "SetPolygonLineInset":
					return SMCOpcodes.PolygonLineInset;
				default:
					return ToOpcode(pstrOpcodeValue);
			}
		}

		/// <summary>
		/// Returns a per-opcode count of text items in groups of 1 to 6, plus 255 for the pixel and
		/// raster stream opcodes. Opcodes not listed return 0, among them the list opcodes, Segment
		/// and Sequence. The counts are in items, not words: SetSettleCheckMode is 6 here, while
		/// the string constructor turns its items 1 and 2 into two words each.
		/// </summary>
		public static uint ParameterCount(SMCOpcodes penumOpcode)
		{
			switch (penumOpcode)
			{
				case SMCOpcodes.SetPolyDelay:
				case SMCOpcodes.SetVariPolyDelayFlag:
				case SMCOpcodes.SetJumpDelay:
				case SMCOpcodes.SetMarkDelay:
				case SMCOpcodes.SetUnits:
				case SMCOpcodes.SetXYCalFactor:
				case SMCOpcodes.SetZCalFactor:
				case SMCOpcodes.SetMarkStepTime:
				case SMCOpcodes.SetJumpStepTime:
				case SMCOpcodes.SetActuatorUnits:
				case SMCOpcodes.SetXCalFactor:
				case SMCOpcodes.SetYCalFactor:
				case SMCOpcodes.SetWobbleMode:
				case SMCOpcodes.SetWobblePattern:
				case SMCOpcodes.JobMarker:
				case SMCOpcodes.PolygonEnable:
				case SMCOpcodes.PolygonSingleFacetMode:
				case SMCOpcodes.SetLaserPower:
				case SMCOpcodes.SetLaserOffDelay:
				case SMCOpcodes.SetMotfMode:
				case SMCOpcodes.SetMotfDirection:
				case SMCOpcodes.EnableMotf:
				case SMCOpcodes.SetSMCInsGenMode:
				case SMCOpcodes.SetCorrTableBypass:
				case SMCOpcodes.SetFIFOCounter:
				case SMCOpcodes.SetLaserModeConfig:
				case SMCOpcodes.SetLaserTiming:
				case SMCOpcodes.SetEnableLaser:
				case SMCOpcodes.SetLaserEnableDelay:
				case SMCOpcodes.SetLaserEnableTimeout:
				case SMCOpcodes.SetAxisDACConfig:
				case SMCOpcodes.SetLaserPipelineDelay:
				case SMCOpcodes.SetMicrovectorDelay:
				case SMCOpcodes.SetServoConfig:
				case SMCOpcodes.SetPMFieldOrientation:
				case SMCOpcodes.TransformEnable:
				case SMCOpcodes.EnableParkPosition:
				case SMCOpcodes.SetMotfTrackingType:
				case SMCOpcodes.JobTimer:
				case SMCOpcodes.SetLaserModType:
				case SMCOpcodes.SetXY2StatusTiming:
				case SMCOpcodes.SetXY2AddressMode:
				case SMCOpcodes.SetGalvoAxisConfig:
				case SMCOpcodes.GSBusDisable:
				case SMCOpcodes.SetGalvoCmdDelayComp:
				case SMCOpcodes.SetLaserOnDelay:
				case SMCOpcodes.LaserOn:
				case SMCOpcodes.LongDelay:
				case SMCOpcodes.SetLaserPowerChangeDelay:
				case SMCOpcodes.MotfWaitForCount:
				case SMCOpcodes.LaserScribe:
				case SMCOpcodes.SetMOTFDelayCompensation:
				case SMCOpcodes.MotfWaitForTrigger:
				case SMCOpcodes.PolygonSync:
				case SMCOpcodes.PolygonUseFacet:
				case SMCOpcodes.PolygonLineInset:
				case SMCOpcodes.SetRasterMode:
				case SMCOpcodes.SetRasterParams:
				case SMCOpcodes.SetPolygonContinuousMode:
				case SMCOpcodes.SetRasterModulationMode:
				case SMCOpcodes.SetRasterPixelDepth:
				case SMCOpcodes.Stop:
				case SMCOpcodes.Delete:
				case SMCOpcodes.Using:
				case SMCOpcodes.DisableSeg:
				case SMCOpcodes.EnableSeg:
				case SMCOpcodes.SetRTCCompatibility:
					return 1;
				case SMCOpcodes.SetVariJumpDelay:
				case SMCOpcodes.SetVectorSpeedParams:
				case SMCOpcodes.SetHeadParams:
				case SMCOpcodes.SetGalvoAxisDisable:
				case SMCOpcodes.SetZCompEnable:
				case SMCOpcodes.SetWobble:
				case SMCOpcodes.WobbleEnable:
				case SMCOpcodes.SetActiveCorrectionTable:
				case SMCOpcodes.SetLaserModDelay:
				case SMCOpcodes.SetMotfTrigger:
				case SMCOpcodes.SetXY2AxisDisable:
				case SMCOpcodes.SetMotfTriggerEvent:
				case SMCOpcodes.SetMotfCalFactor:
				case SMCOpcodes.WriteAnalog:
				case SMCOpcodes.WriteDigital:
				case SMCOpcodes.SetMarkSpeed:
				case SMCOpcodes.SetJumpSpeed:
				case SMCOpcodes.SetLaserFPK:
				case SMCOpcodes.ApplicationEvent:
				case SMCOpcodes.SetCorrectionTable:
				case SMCOpcodes.LaserFire:
				case SMCOpcodes.SetWorkingDistance:
				case SMCOpcodes.Run:
					return 2;
				case SMCOpcodes.SetOrigin:
				case SMCOpcodes.SetCalFactors:
				case SMCOpcodes.SetDitherTracking:
				case SMCOpcodes.SetOffset:
				case SMCOpcodes.SetVelocityComp:
				case SMCOpcodes.SetMotfTriggerEx:
				case SMCOpcodes.SetPMFieldOffset:
				case SMCOpcodes.SetCmdRangeCheckMode:
				case SMCOpcodes.SetLaserPulse:
				case SMCOpcodes.SetLaserStandby:
				case SMCOpcodes.SetXY2ErrorCheckMode:
				case SMCOpcodes.SetGalvoErrorCheckMode:
				case SMCOpcodes.JumpAbs:
				case SMCOpcodes.JumpRel:
				case SMCOpcodes.MarkAbs:
				case SMCOpcodes.MarkRel:
				case SMCOpcodes.SetPMFieldOffsetEx:
				
				case SMCOpcodes.MarkAbsEx:
				case SMCOpcodes.JumpAbsEx:

				case SMCOpcodes.MarkRelEx:
				case SMCOpcodes.JumpRelEx:
					return 3;
				case SMCOpcodes.SetScanBoundary:
				case SMCOpcodes.MotfResetJump:
				case SMCOpcodes.WaitForIO:
				case SMCOpcodes.SetHeadOffset:
				case SMCOpcodes.SetTransform:
				case SMCOpcodes.LaserRegulation:
				case SMCOpcodes.SpeedRegulation:
					return 4;
				case SMCOpcodes.SetLissajousWobble:
				case SMCOpcodes.SetHeadTransform:

					return 5;
				case SMCOpcodes.CalibrateJumpTime:
				case SMCOpcodes.SetSettleCheckMode:
					return 6;
				case SMCOpcodes.PixelStream:
				case SMCOpcodes.SetPixelMap:
				case SMCOpcodes.RasterLine:
				case SMCOpcodes.RasterLineEx:
					return 255;
				default:
					return 0;
			}
		}
		/// <summary>
		/// Gives a lower bound on the item count for the listed opcodes: JumpAbs needs 2 of its 3
		/// items and SetSettleCheckMode 5 of its 6. Opcodes not listed fall back to ParameterCount,
		/// so for them the minimum equals that count.
		/// </summary>
		public static uint ParameterMinCount(SMCOpcodes penumOpcode)
		{
			switch (penumOpcode)
			{
				case SMCOpcodes.SetZCompEnable:
				case SMCOpcodes.WobbleEnable:
				case SMCOpcodes.SetActiveCorrectionTable:
				case SMCOpcodes.SetLaserPulseBurst:
				case SMCOpcodes.SetLaserModDelay:
				case SMCOpcodes.SetMotfCalFactor:
				case SMCOpcodes.SetMarkSpeed:
				case SMCOpcodes.SetJumpSpeed:
				case SMCOpcodes.SetVelocityComp:
				case SMCOpcodes.Run:
				return 1;
				case SMCOpcodes.SetOrigin:
				case SMCOpcodes.SetOffset:
				case SMCOpcodes.SetPMFieldOffset:
				case SMCOpcodes.JumpAbs:
				case SMCOpcodes.JumpRel:
				case SMCOpcodes.MarkAbs:
				case SMCOpcodes.MarkRel:
				case SMCOpcodes.SetPMFieldOffsetEx:
				case SMCOpcodes.MarkAbsEx:
				case SMCOpcodes.JumpAbsEx:
				case SMCOpcodes.MarkRelEx:
				case SMCOpcodes.JumpRelEx:
					return 2;
	
				case SMCOpcodes.SetHeadOffset:
				return 3;
	
				case SMCOpcodes.CalibrateJumpTime:
				case SMCOpcodes.SetSettleCheckMode:
					return 5;

				default:
					return ParameterCount(penumOpcode);
			}
		}

		/// <summary>
		/// Gives the fixed size in bytes for opcodes that CommandSize does not size from their word
		/// count. The size is 2 opcode bytes plus 2 bytes per word, so 8 bytes hold three words, 12
		/// five, 16 seven and 20 nine. Room beyond the words a constructor wrote is zero-filled by
		/// ToBytes: JumpAbsEx writes 6 coordinate words, and its 20-byte block ends with three zero
		/// words.
		/// </summary>
		public static int OpcodeSize(SMCOpcodes penumOpcode)
		{
			switch (penumOpcode)
			{
				case SMCOpcodes.SetWobble:
					return 8;
				case SMCOpcodes.LaserOn:
				case SMCOpcodes.LongDelay:
				case SMCOpcodes.SetLaserPowerChangeDelay:
				case SMCOpcodes.SetMotfCalFactor:
				case SMCOpcodes.MotfWaitForCount:
				case SMCOpcodes.SetOffset:
				case SMCOpcodes.LaserScribe:
				case SMCOpcodes.SetMOTFDelayCompensation:
				case SMCOpcodes.MotfWaitForTrigger:
				case SMCOpcodes.PolygonSync:
				case SMCOpcodes.PolygonUseFacet:
				case SMCOpcodes.WriteAnalog:
				case SMCOpcodes.WriteDigital:
				case SMCOpcodes.SetMarkSpeed:
				case SMCOpcodes.SetJumpSpeed:
				case SMCOpcodes.SetLaserFPK:
				case SMCOpcodes.SetVelocityComp:
				case SMCOpcodes.ApplicationEvent:
				case SMCOpcodes.SetCorrectionTable:
				case SMCOpcodes.LaserFire:
				case SMCOpcodes.SetMotfTriggerEx:
				case SMCOpcodes.SetPMFieldOffset:
				case SMCOpcodes.SetCmdRangeCheckMode:
					return 8;
				
				case SMCOpcodes.MotfResetJump:
				case SMCOpcodes.SetLaserPulse:
				case SMCOpcodes.SetLaserStandby:
				case SMCOpcodes.WaitForIO:
				case SMCOpcodes.SetXY2ErrorCheckMode:
				case SMCOpcodes.SetGalvoErrorCheckMode:
				case SMCOpcodes.SetWorkingDistance:
					return 12;
				
				case SMCOpcodes.JumpAbs:
				case SMCOpcodes.JumpRel:
				case SMCOpcodes.MarkAbs:
				case SMCOpcodes.MarkRel:
				case SMCOpcodes.MotfResetJumpEx:
				case SMCOpcodes.CalibrateJumpTime:
				case SMCOpcodes.SetSettleCheckMode:
				case SMCOpcodes.SetPMFieldOffsetEx:
				case SMCOpcodes.SetHeadOffset:
				case SMCOpcodes.SetLissajousWobble:
					return 16;

				case SMCOpcodes.SetScanBoundary:
				case SMCOpcodes.SetTransform:
				case SMCOpcodes.MarkAbsEx:
				case SMCOpcodes.JumpAbsEx:
				case SMCOpcodes.MarkRelEx:
				case SMCOpcodes.JumpRelEx:
				case SMCOpcodes.LaserRegulation:
				case SMCOpcodes.SetVelocityCompFilters:
				case SMCOpcodes.SpeedRegulation:
				case SMCOpcodes.SetHeadTransform:
					return 20;

				case SMCOpcodes.Segment:
					// This size covers 64 name words, two Int32 items of two words each (items 1
					// and 3) and the single generic word of item 2: 2 + 128 + 4 + 2 + 4 = 140
					// bytes.
					return (4+128+8);  // segment name + xy1 + xy2

				case SMCOpcodes.Sequence:
					// Covers the opcode plus Sequence item 0, sent as an Int32 in two words.
					return 6;

				case SMCOpcodes.Stop:
				case SMCOpcodes.Delete:
				case SMCOpcodes.Using:
				case SMCOpcodes.DisableSeg:
				case SMCOpcodes.EnableSeg:
					// These name-only segment commands need 2 opcode bytes plus the 128-byte name.
					return 130;

				case SMCOpcodes.Run:
					// Run needs 2 opcode bytes, the 128-byte name and 4 bytes for its Int32 item
					// 1.
					return 134;

				default:
					// The default is the opcode plus one word; a command with more words and no
					// entry here makes ToBytes throw.
					return 4;
			}
		}

		public static void SplitInt32(Int32 value, out Int16 hiWord, out Int16 lowWord)
		{
			NumberUnion numUnion;
			numUnion =  new NumberUnion();
			// The value is written to intValue and the two halves are read back from sLowValue and
			// sHiValue. The constructors add lowWord to Parameters before hiWord.
			numUnion.intValue = value;
			lowWord = numUnion.sLowValue;
			hiWord = numUnion.sHiValue;
		}
		public static void SplitUInt32(UInt32 value, out UInt16 hiWord, out UInt16 lowWord)
		{
			NumberUnion numUnion;
			numUnion =  new NumberUnion();
			// This is the unsigned counterpart, going through uintValue and the usLowValue and
			// usHiValue fields.
			numUnion.uintValue = value;
			lowWord = numUnion.usLowValue;
			hiWord = numUnion.usHiValue;
		}

		public static Int32 CombineToInt32(Int16 hiWord, Int16 lowWord)
		{
			NumberUnion numUnion;
			numUnion =  new NumberUnion();
			// Sets the same sLowValue and sHiValue fields that SplitInt32 reads and returns
			// intValue, so the arguments take the halves in the same roles SplitInt32 gives them.
			numUnion.sLowValue = lowWord;
			numUnion.sHiValue = hiWord;
			return numUnion.intValue;
		}

		public static UInt32 CombineToUInt32(Int16 hiWord, Int16 lowWord)
		{
			NumberUnion numUnion;
			numUnion =  new NumberUnion();
			// Sets the same two word fields and reads uintValue, giving the caller the unsigned
			// view of the pair.
			numUnion.sLowValue = lowWord;
			numUnion.sHiValue = hiWord;
			return numUnion.uintValue;
		}
		public static float CombineToFloat(Int16 hiWord, Int16 lowWord)
		{
			NumberUnion numUnion;
			numUnion =  new NumberUnion();
			// Sets both words and reads fltValue. In pairs written by the string constructor's
			// float branch, the low half of the float comes first (with little-endian BitConverter
			// output), so that first word is the lowWord argument.
			numUnion.sLowValue = lowWord;
			numUnion.sHiValue = hiWord;
			return numUnion.fltValue;
		}

		#endregion
	}
}
