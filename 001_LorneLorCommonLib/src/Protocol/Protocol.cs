using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using System.Globalization;
using System.Runtime.InteropServices;

namespace LorneLor.CommonLib.Protocol
{
	[ComVisible(false)]
	public class AtObject {
		#region Private member variables
		private ArrayList m_lstInstructions = new ArrayList();

		private GlobalMarkJumpParams poMarkJumpParams;

		private uint totalExecutionTime;
		private int objSize;
		private int objIndex = -1;
		
		private bool m_bProcessCommands;
		#endregion

		#region Constructors
		/// <summary>
		/// poMarkJumpParams gets default values on this path.
		/// </summary>
		public AtObject()
		{
			poMarkJumpParams = new GlobalMarkJumpParams(); 
		}

		public AtObject(ref GlobalMarkJumpParams oMarkJumpParams)
		{
			poMarkJumpParams = oMarkJumpParams;
		}
		#endregion
		#region Private Methods

		#endregion
		#region Public Properties
		public uint TotalExecutionTime
		{
			get {return totalExecutionTime;}
		}

		public int ObjectIndex
		{
			get { return objIndex; }
			set { objIndex = value; }
		}

		public object this[int idx]
		{
			get 
			{
				if((idx>-1) && (idx<m_lstInstructions.Count))
					return m_lstInstructions[idx];

				throw new System.InvalidOperationException("[AtObject.get_Item] Index out of range");
			}
			// Writing at index == Count appends; any other index outside 0..Count-1 throws.
			set 
			{
				if((idx>-1) && (idx<m_lstInstructions.Count))
					m_lstInstructions[idx]=value;
				else if(idx == m_lstInstructions.Count)
					m_lstInstructions.Add(value);
				else
					throw new System.InvalidOperationException("[AtObject.set_Item] Index out of range");
			}
		}

		public int SizeAccum
		{
			get { return objSize; }
		}
		#endregion
		#region Public Methods
		public int Add(AtCommand poCommand)
		{
			objSize += poCommand.CommandSize;
			return	m_lstInstructions.Add(poCommand);
		}

		/// <summary>
		/// Resets m_bProcessCommands but not the size and time totals, so commands added after
		/// Clear are processed again.
		/// </summary>
		public void Clear()
		{
			m_lstInstructions.Clear();
			objIndex = -1;
			m_bProcessCommands = false;
		}

		public int Count
		{
			get { return m_lstInstructions.Count; }
		}
		/// <summary>
		/// Reading Size processes the commands first, which changes the list and the parameters, so
		/// it differs from SizeAccum, which is the running total from Add before processing.
		/// </summary>
		public int Size
		{
			get
			{
				if (!m_bProcessCommands)
					ProcessCommands();

				int res = 0;

				foreach (AtCommand poCommand in m_lstInstructions)
				{
					res += poCommand.CommandSize;
				}

				// Adds the size of two JobMarker opcodes on top of the commands, which suggests
				// the job is framed by a start marker and an end marker.
				return res + AtCommand.OpcodeSize(General.SMCOpcodes.JobMarker) + AtCommand.OpcodeSize(General.SMCOpcodes.JobMarker); ;
			}
		}



		public byte[] ToBytes()
		{
			ArrayList lstCommandBytes = new ArrayList();
			ArrayList lstCommands = ToCommands();
			int nTotalBytes = 0;
			foreach(AtCommand pcCommand in lstCommands)
			{
				byte[] aCommandBytes = pcCommand.ToBytes();
				nTotalBytes += aCommandBytes.Length;
				lstCommandBytes.Add(aCommandBytes);
			}

			byte[] pb = new byte[nTotalBytes];

			int nOffset = 0;
			foreach(byte[] aCommBytes in lstCommandBytes)
			{
				Array.Copy(aCommBytes,0,pb,nOffset,aCommBytes.Length);
				nOffset += aCommBytes.Length;			
			}
			
			return pb;
		}

		public ArrayList ToCommands()
		{
			ArrayList arrCommands = new ArrayList();
			if (!m_bProcessCommands)
				ProcessCommands();

			foreach (AtCommand poCommand in m_lstInstructions)
			{
				arrCommands.Add(poCommand);
			}

			return arrCommands;
		}

		/// <summary>
		/// The axis-aligned shortcuts return the exact difference and skip Sqrt; the result is the
		/// same as the general formula.
		/// </summary>
		public double CalcLength(double psX1, double psY1, double psZ1, double psX2, double psY2, double psZ2)
		{
			double xDif = Math.Abs( psX2 - psX1 );
			double yDif = Math.Abs( psY2 - psY1 );
			double zDif = Math.Abs( psZ2 - psZ1 );

			if ((zDif == 0) && (xDif == 0))
				return (yDif );
			if ((zDif == 0) && (yDif == 0))
				return (xDif );
			if ((xDif == 0) && (yDif == 0))
				return (zDif );
			else
				return Math.Sqrt(Math.Pow(xDif,2.0)+Math.Pow(yDif,2.0)+Math.Pow(zDif,2.0));
		}

		public double xCalcLength(double psX1, double psY1, double psX2, double psY2)
		{
			double xDif = Math.Abs( psX2 - psX1 );
			double yDif = Math.Abs( psY2 - psY1 );

			if (xDif == 0)
				return( yDif );

			if (yDif == 0)
				return( xDif );
			else
				return Math.Sqrt(Math.Pow(xDif,2.0)+Math.Pow(yDif,2.0));
		}

		/// <summary>
		/// Returns the heading from point 1 to point 2 in degrees, from 0 up to but not including
		/// 360, measured counterclockwise from +X. Identical points give 0.
		/// </summary>
		public double CalcAngle(double dX1, double dY1, double dX2, double dY2)
		{
			double dxDif = dX2-dX1;
			double dyDif = dY2-dY1;
			double dPhi=0;

			if(dxDif == 0)
			{
				if(dyDif == 0)
					dPhi=0;
				else
					dPhi = (dyDif>0) ? (Math.PI/2) : (3*Math.PI/2);
			}
			else
			{
				if(dyDif == 0)
					dPhi = (dxDif>0) ? (0) : (Math.PI);
				else
				{
					if(dxDif<0)
						dPhi = Math.Atan(dyDif/dxDif)+Math.PI;
					else
					{
					if(dyDif<0)
						dPhi = Math.Atan(dyDif/dxDif)+2*Math.PI;
					else
				    	dPhi = Math.Atan(dyDif/dxDif);
					}
				}
			}

			dPhi = dPhi*180 / Math.PI; // convert from radians to degrees

			return dPhi;
		}

		/// <summary>
		/// Returns 1 - cos(angle), which ranges from 0 for straight on to 2 for a full reversal.
		/// The exact values at 0, 90 and 180 avoid rounding errors from Cos.
		/// </summary>
		private double CalcScaleDelay(double pdAngle)
		{
			if(pdAngle == 0.0 ) 
				return 0.0;
			if(pdAngle == 90.0)
				return 1.0;
			if(pdAngle == 180.0)
				return 2.0;

			double dAngleRads = pdAngle * (Math.PI/180); 

			double dScaleDelay = (1.0  -  Math.Cos(dAngleRads));

			return dScaleDelay;

		}

		/// <summary>
		/// Returns how many controller bits make up one job actuator bit: 1 when they match, 16 for
		/// a 4-bit difference, and 256 for SMC with 16-bit job units.
		/// </summary>
		public static double BitsToPlatformBitsRatio(GlobalMarkJumpParams markJumpParams)
		{
			double dRatio = 1;

			if((markJumpParams.ControllerType == ControllerType.EC1000_20Bit && markJumpParams.JobActuatorUnits == ActuatorUnits.bits16)
				|| (markJumpParams.ControllerType == ControllerType.SMC && markJumpParams.JobActuatorUnits == ActuatorUnits.bits20))
				dRatio = 16.0;
			else if((markJumpParams.ControllerType == ControllerType.SMC && markJumpParams.JobActuatorUnits == ActuatorUnits.bits16))
				dRatio = 16.0 * 16.0;

			return dRatio;
		}

		
		/// <summary>
		/// Runs once per object, guarded by m_bProcessCommands: it edits the command parameters in
		/// place (appends step counts and delays, inserts leading slots), so running it twice would
		/// append them again. Settings commands are folded into poMarkJumpParams and then dropped
		/// from the list.
		/// </summary>
		private void ProcessCommands()
		{
			List<int> aRemoveIndexes = new List<int>();
			AtCommand pcPreviousCommand = null;
			double dPrevPolyAngle = 0;
			int commandIndex = 1;
			float fStepSize = 0;
			UInt32 dwStepPeriod = 0;
			short nDelay = 0;

			int cmdIndex = 0, nIndex = -1;

			foreach(AtCommand pcCommand in m_lstInstructions)
			{
				cmdIndex++;
				nIndex++;
				switch (pcCommand.Opcode)
				{
					case General.SMCOpcodes.SetMarkDelay:
						poMarkJumpParams.sMarkDelay = (short) pcCommand.Parameters[0];
						//Remove this instruction because it's already being processed (It's the second time it is found)
						aRemoveIndexes.Add(nIndex);
						break;
					case General.SMCOpcodes.SetJumpDelay:
						poMarkJumpParams.sJumpDelay = (short) pcCommand.Parameters[0];
						//Remove this instruction because it's already being processed (It's the second time it is found)
						aRemoveIndexes.Add(nIndex);
						break;		
					case General.SMCOpcodes.SetPolyDelay:
						poMarkJumpParams.sPolyDelay = (short) pcCommand.Parameters[0];
						//Remove this instruction because it's already being processed (It's the second time it is found)
						aRemoveIndexes.Add(nIndex);
						break;
					case General.SMCOpcodes.SetVariJumpDelay:
						poMarkJumpParams.sVariJumpDelay = (short) pcCommand.Parameters[0];
						poMarkJumpParams.sVariJumpDelayLimit = (short) pcCommand.Parameters[1];
						poMarkJumpParams.bVariJumpDelayFlag = (poMarkJumpParams.sVariJumpDelayLimit == 0) ? false : true;
						//Remove this instruction because it's already being processed (It's the second time it is found)
						aRemoveIndexes.Add(nIndex);
						break;
					case General.SMCOpcodes.SetVariPolyDelayFlag:
						poMarkJumpParams.bVariPolyDelayFlag = ((short)pcCommand.Parameters[0] == 0) ? false : true;
						//Remove this instruction because it's already being processed (It's the second time it is found)
						aRemoveIndexes.Add(nIndex); 
						break;
					case General.SMCOpcodes.SetWobbleMode:
						poMarkJumpParams.wobbleMode = (WobbleMode) (short)pcCommand.Parameters[0];
						aRemoveIndexes.Add(nIndex);
						break; 

					case General.SMCOpcodes.SetXCalFactor:
						//Set our global cal factors
						poMarkJumpParams.CalFactors.XKFactor1 = AtCommand.CombineToFloat((short)pcCommand.Parameters[2],(short)pcCommand.Parameters[1]);
						//Remove this instruction because it's already being processed (It's the second time it is found)
						aRemoveIndexes.Add(nIndex);
						break;

					case General.SMCOpcodes.SetYCalFactor:
						//Set our global cal factors
						poMarkJumpParams.CalFactors.YKFactor1 = AtCommand.CombineToFloat((short)pcCommand.Parameters[2],(short)pcCommand.Parameters[1]);
						//Remove this instruction because it's already being processed (It's the second time it is found)
						aRemoveIndexes.Add(nIndex);
						break; 
					case General.SMCOpcodes.SetZCalFactor:
						poMarkJumpParams.CalFactors.ZKFactor1 = AtCommand.CombineToFloat((short)pcCommand.Parameters[2],(short)pcCommand.Parameters[1]);
						//Remove this instruction because it's already being processed (It's the second time it is found)
						aRemoveIndexes.Add(nIndex);
						break; 


					case General.SMCOpcodes.SetXYCalFactor:						
						float fCalFactor = AtCommand.CombineToFloat((short)pcCommand.Parameters[2],(short)pcCommand.Parameters[1]);
						//Set our global cal factors
						poMarkJumpParams.CalFactors.XKFactor1 = fCalFactor;
						poMarkJumpParams.CalFactors.YKFactor1 = fCalFactor;
						//Remove this instruction because it's already being processed (It's the second time it is found)
						aRemoveIndexes.Add(nIndex);
						break;
					case General.SMCOpcodes.SetCalFactors:						
						float fCalFactorX = AtCommand.CombineToFloat((short)pcCommand.Parameters[2],(short)pcCommand.Parameters[1]);
						poMarkJumpParams.CalFactors.XKFactor1 = fCalFactorX;
						if (pcCommand.Parameters.Count > 4 )
							poMarkJumpParams.CalFactors.YKFactor1 = AtCommand.CombineToFloat((short)pcCommand.Parameters[4],(short)pcCommand.Parameters[3]);
						if (pcCommand.Parameters.Count > 6 )
							poMarkJumpParams.CalFactors.ZKFactor1 = AtCommand.CombineToFloat((short)pcCommand.Parameters[6],(short)pcCommand.Parameters[5]);
						aRemoveIndexes.Add(nIndex);
						break;

					case General.SMCOpcodes.SetJumpSpeed:
						// The period word is cast to short first, so a value above 32767
						// sign-extends when it is widened to UInt32.
						UInt32 dwPeriodJumpParam = (UInt32)((short)(pcCommand.Parameters[0]));
						UInt32 dwJumpSpeedFixedPtParams = AtCommand.CombineToUInt32((short)(pcCommand.Parameters[2]),(short)(pcCommand.Parameters[1]));

						//The following reflects the value returned in the Status Register for Mark Speed. The HI bit is a flag indicating whether the list contoller
						//should cange or clear the sign of the values in its acceleration and movement calculations. The specified value contains this indicator so
						//clear it out here.
						UInt32 dwJumpParamNoSignFlag = dwJumpSpeedFixedPtParams & 0x7fffffff;

						float fFPJumpRatio = 1024.0F;	//Always the case for SetJumpSpeed commmand.
						// The speed word is a 12.20 fixed-point value with a factor of 1024,
						// scaled to job units by the controller/unit ratio. For example, raw
						// 1048576 / 1024 / 16 gives 64.
						float fJumpDistancePerPeriod = ((float)dwJumpParamNoSignFlag / fFPJumpRatio) / (float)(BitsToPlatformBitsRatio(poMarkJumpParams)); 
						poMarkJumpParams.JumpStepPeriod = dwPeriodJumpParam;
						poMarkJumpParams.JumpStepSize = fJumpDistancePerPeriod;
						break;

					case General.SMCOpcodes.SetMarkSpeed:
						UInt32 dwPeriodMarkParam = (UInt32)((short)(pcCommand.Parameters[0]));
						UInt32 dwMarkSpeedFixedPtParamsAdjusted = AtCommand.CombineToUInt32((short)(pcCommand.Parameters[2]),(short)(pcCommand.Parameters[1]));

						//The following reflects the value returned in the Status Register for Mark Speed. The HI bit is a flag indicating whether the list contoller
						//should cange or clear the sign of the values in its acceleration and movement calculations. The specified value contains this indicator so
						//clear it out here.
						UInt32 dwMarkParamNoSignFlag = dwMarkSpeedFixedPtParamsAdjusted & 0x7fffffff;

						//Mark definitely uses Fixed Point Ratio of 1024.
						float fFPMarkRatio = 1024.0F;
						// From the command line, the adjusted fixed point value is presented as an unsigned 32 bit number. The bits are mapped to a 12.20 fixed point number; where the actual distance in mm's per period is the 20 bit fractional
						// part scaled by the Mark Factor of 1024.
						//When Setting the Mark Speed, one has two parameters, the Period and the step size. The adjustment to these are as follows:
						// Period presented unadjusted.
						// The step size is adjusteed according the relationship between the Bits per Platform Bit (BitsToPlatformBitsRatio)
						float fMarkDistancePerPeriod = ((float)dwMarkParamNoSignFlag / fFPMarkRatio) / (float)(BitsToPlatformBitsRatio(poMarkJumpParams));

						poMarkJumpParams.MarkStepPeriod = dwPeriodMarkParam;
						poMarkJumpParams.MarkStepSize = fMarkDistancePerPeriod;


						break;
					case General.SMCOpcodes.SetVelocityComp:
						poMarkJumpParams.VelocityMode = (UInt32)((short)pcCommand.Parameters[0]);
						if(pcCommand.Parameters.Count >= 3)
						{
							poMarkJumpParams.VAggressiveness = (float)((UInt32)((short)pcCommand.Parameters[2]));
							// Only the first two parameters stay on the command; the
							// aggressiveness is kept in poMarkJumpParams instead.
							pcCommand.Parameters.RemoveRange(2,pcCommand.Parameters.Count-2);
						}
						break;
					case General.SMCOpcodes.RasterLine:
					case General.SMCOpcodes.RasterLineEx:
						pcPreviousCommand = pcCommand;
						break;
					case General.SMCOpcodes.PixelStream:
						pcPreviousCommand = pcCommand;
						break;

					case General.SMCOpcodes.JumpAbs:
					case General.SMCOpcodes.MarkAbs:

						// Pads Z with 0 for 2D commands so that every later index (Z at 2, step
						// words at 3 and 4, delay at 5) is the same for 2D and 3D.
						if (pcCommand.Parameters.Count == 2)
						{
							short nZ = 0;
							pcCommand.Parameters.Add(nZ);
						}
						
						#region Get Step Size and Time
						UInt32 dwLength = 0;
						if(pcPreviousCommand != null)
						{
							// Parameters[2] is read for both commands, so MarkAbs and JumpAbs rely
							// on the Z padding above. The length is truncated to a whole number of
							// units before it is split into words.
							dwLength = (UInt32)CalcLength((short)pcPreviousCommand.Parameters[0],(short)pcPreviousCommand.Parameters[1],(short)pcPreviousCommand.Parameters[2],
								(short)pcCommand.Parameters[0],(short)pcCommand.Parameters[1],(short)pcCommand.Parameters[2]);
						}
						if (pcCommand.Opcode == General.SMCOpcodes.JumpAbs)
						{
							pcPreviousCommand = null;
							dPrevPolyAngle = 0;
							commandIndex = 1;
						}

						short l_dwNumStepsHi, l_dwNumStepsLo;
						l_dwNumStepsHi = l_dwNumStepsLo = 0;
						if (dwLength > 0)
						{
							// The 32-bit length is split into a high and a low 16-bit word. For
							// example, 70000 (0x11170) gives high 1 and low 0x1170. The low word
							// is appended first, then the high word.
							l_dwNumStepsHi = (short)((dwLength & 0xFFFF0000) >> 16);
							l_dwNumStepsLo = (short)(dwLength & 0xFFFF);
						}

						//"Append" as low and high bytes
						pcCommand.Parameters.Add(l_dwNumStepsLo);
						pcCommand.Parameters.Add(l_dwNumStepsHi);
							
						// Poly Delay for Poly Calculation
						// If the PM has modified this, get the information and modify the parameter before converting to send
						// If the PM has not modified, keep this SMC-2001 poly delay parameter (Removed this - Too much hacking around to allow this previously)
						// The software default should be 50ms as always.
						if(pcPreviousCommand != null)
						{
							if ((pcPreviousCommand.Opcode != General.SMCOpcodes.RasterLine) && (pcPreviousCommand.Opcode != General.SMCOpcodes.RasterLineEx) &&(pcPreviousCommand.Opcode != General.SMCOpcodes.MarkListAbs2D) &&	(pcPreviousCommand.Opcode != General.SMCOpcodes.MarkListAbs3D))
							{
								if (poMarkJumpParams.bVariPolyDelayFlag == true)
								{
									double dAngle = CalcAngle((short)pcPreviousCommand.Parameters[0], (short) pcPreviousCommand.Parameters[1], (short) pcCommand.Parameters[0], (short) pcCommand.Parameters[1]);
									// The turn angle needs two earlier segments. commandIndex is
									// reset to 1 by every jump, so no poly delay is applied to the
									// first two marks after a jump.
									if( commandIndex > 2)
									{
										double dAggregateAngle = dAngle;
										double dPreviousAggregateAngle = dPrevPolyAngle;
										double dScaleDelayParam = System.Math.Abs(dAggregateAngle - dPreviousAggregateAngle);

										// This turns the raw difference between two headings into
										// the turn across 0/360. For example, 10 then 350 degrees
										// gives 360 - 340 = 20.
										if(dPreviousAggregateAngle<180 && dAggregateAngle > 180)
											dScaleDelayParam = 360 - (dAggregateAngle - dPreviousAggregateAngle);
										if(dPreviousAggregateAngle > 180 && dAggregateAngle < 180)
											dScaleDelayParam = 360 - (dPreviousAggregateAngle - dAggregateAngle);
	
										// Parameters[5] of the previous MarkAbs is its poly delay
										// slot: X, Y, Z, step low, step high, then the delay
										// appended below. The delay is written only once the next
										// segment's angle is known.
										pcPreviousCommand.Parameters[5] = (short) (CalcScaleDelay((double)dScaleDelayParam) * (double)poMarkJumpParams.sPolyDelay );
									}
									dPrevPolyAngle = dAngle;
								}
								else if( commandIndex > 2)
									pcPreviousCommand.Parameters[5] = poMarkJumpParams.sPolyDelay;
							}
							else if ((pcCommand.Opcode == General.SMCOpcodes.MarkAbsEx) && (pcPreviousCommand != null))
							{
								//Poly Lists explicitly have 0 for their poly delays. However, when otherwise vanilla Marks are transmitted with a MarkList1, (Markex), 
								//which has vector drive direction "encoded" in it, not honoring the poly delay will cause no marks to appear.
								if ((pcPreviousCommand.Opcode == General.SMCOpcodes.MarkListAbs2D) || (pcPreviousCommand.Opcode == General.SMCOpcodes.MarkListAbs3D))
								{
									//Make sure the high bits of the mark list cmd are cleared.
									short sMarkListCmd = (short)pcPreviousCommand.Parameters[0];
									// Keeps only the low 6 bits of the mark-list word (0x3f = 63)
									// and clears any flag bits above them.
									pcPreviousCommand.Parameters[0] = (short)((int)sMarkListCmd & 0x3f); //6 bits of opcode.
								}
							}
						}

						#endregion
						#region Get Step Period and Size for Delay calculation
						if (pcCommand.Opcode == General.SMCOpcodes.JumpAbs)
						{
							// The jump delay is scaled down in proportion to the jump length when
							// the jump is shorter than the limit, but it never goes below
							// sVariJumpDelay. For example, delay 100, limit 400 and length 100
							// give 25, which is then raised to the minimum if 25 is below it.
							if (dwLength != 0 && (poMarkJumpParams.bVariJumpDelayFlag == true) && (poMarkJumpParams.sVariJumpDelayLimit >=0) && (dwLength < (UInt32)poMarkJumpParams.sVariJumpDelayLimit))
							{
								nDelay = (short)(poMarkJumpParams.sJumpDelay * ((float)dwLength / (float)poMarkJumpParams.sVariJumpDelayLimit));
								if(nDelay < poMarkJumpParams.sVariJumpDelay)
									nDelay = poMarkJumpParams.sVariJumpDelay;
							}
							else
							{
								nDelay = poMarkJumpParams.sJumpDelay;
							}
							fStepSize = poMarkJumpParams.JumpStepSize;
							dwStepPeriod = poMarkJumpParams.JumpStepPeriod;	
						}
						else
						{
							nDelay = poMarkJumpParams.sMarkDelay;
							fStepSize = poMarkJumpParams.MarkStepSize;
							dwStepPeriod = poMarkJumpParams.MarkStepPeriod;	
						}
						#endregion				
						#region Calculate Execution Time				
						pcCommand.Parameters.Add(nDelay);

						// A step size of 0, meaning no speed command has been seen, is not divided
						// by; only the delay is counted.
						if (fStepSize == 0)
							pcCommand.ExecutionTime = (uint)(nDelay);
						else
						{
							// Time is the number of periods needed to cover the length (length /
							// step size × period), plus the delay. The period added below covers a
							// final partial step. For example, length 10, step 3 and period 5 give
							// 16 + delay, then +5 because 10 % 3 is not 0.
							pcCommand.ExecutionTime = (UInt32)((float)dwLength/fStepSize*(float)dwStepPeriod) + (UInt32)(nDelay);
							if (((UInt32)(fStepSize)!= 0) && ((dwLength%((UInt32)(fStepSize))) != 0))
								pcCommand.ExecutionTime += dwStepPeriod;
						}

						totalExecutionTime += pcCommand.ExecutionTime;
						#endregion

						pcPreviousCommand = pcCommand;
						commandIndex++;
	
						break;
					case General.SMCOpcodes.MarkAbsEx:
					case General.SMCOpcodes.JumpAbsEx:
							
						// A leading slot is inserted at index 0 for the delay, which shifts the
						// coordinates to 1..6; the later reads of Parameters[1] to [6] and the
						// write to Parameters[0] depend on this insert coming first.
						pcCommand.Parameters.Insert(0,(int)0);
						
						if (pcCommand.Parameters.Count == 5)
						{
							pcCommand.Parameters.Add((short)0);
							pcCommand.Parameters.Add((short)0);
						}

						#region Get Step Size and Time

						UInt32 l_dwStepSize = 0;
						if((pcPreviousCommand != null) && (pcPreviousCommand.Opcode == General.SMCOpcodes.MarkAbsEx))
						{
							// Each coordinate is rebuilt as a 32-bit value from a high word (upper
							// index) and a low word; the low word is cast through ushort so its
							// sign bit does not spread into the high half. For example, high 1 and
							// low -1 (0xFFFF) give 0x0001FFFF = 131071.
							int xPrev = (((short)pcPreviousCommand.Parameters[2])<<16) | (((ushort)((short)pcPreviousCommand.Parameters[1]))<<0);
							int yPrev = (((short)pcPreviousCommand.Parameters[4])<<16) | (((ushort)((short)pcPreviousCommand.Parameters[3]))<<0);
							int zPrev = (((short)pcPreviousCommand.Parameters[6])<<16) | (((ushort)((short)pcPreviousCommand.Parameters[5]))<<0);

							int xCur = (((short)pcCommand.Parameters[2])<<16) | (((ushort)((short)pcCommand.Parameters[1]))<<0);
							int yCur = (((short)pcCommand.Parameters[4])<<16) | (((ushort)((short)pcCommand.Parameters[3]))<<0);
							int zCur = (((short)pcCommand.Parameters[6])<<16) | (((ushort)((short)pcCommand.Parameters[5]))<<0);

							l_dwStepSize = (UInt32)CalcLength(xPrev,yPrev,zPrev,xCur,yCur,zCur);
						}
						if (pcCommand.Opcode == General.SMCOpcodes.JumpAbsEx)
						{
							pcPreviousCommand = null;
							dPrevPolyAngle = 0;
							commandIndex = 1;
						}

						short wStepSizeHigh, wStepSizeLow;

						wStepSizeHigh = wStepSizeLow = 0;
						if (l_dwStepSize > 0)
						{
							wStepSizeHigh = (short)((l_dwStepSize & 0xFFFF0000) >> 16);
							wStepSizeLow = (short)(l_dwStepSize & 0xFFFF);
						}

						//"Append" as low and high bytes
						pcCommand.Parameters.Add(wStepSizeLow);
						pcCommand.Parameters.Add(wStepSizeHigh);
							
						// Poly Delay for Poly Calculation
						// If the PM has modified this, get the information and modify the parameter before converting to send
						// If the PM has not modified, keep this SMC-2001 poly delay parameter (Removed this - Too much hacking around to allow this previously)
						// The software default should be 50ms as always.
						if(pcPreviousCommand != null)
						{
							// (Exclude MarkListAbs from the poly delay processing)
							if ((pcPreviousCommand.Opcode != General.SMCOpcodes.RasterLine) && (pcPreviousCommand.Opcode != General.SMCOpcodes.RasterLineEx)&&(pcPreviousCommand.Opcode != General.SMCOpcodes.MarkListAbs2D) && (pcPreviousCommand.Opcode != General.SMCOpcodes.MarkListAbs3D))
							{
								if (poMarkJumpParams.bVariPolyDelayFlag == true)
								{
									double xPrev = (float)((((short)pcPreviousCommand.Parameters[2])<<16) | (((ushort)((short)pcPreviousCommand.Parameters[1]))<<0));
									double yPrev = (float)((((short)pcPreviousCommand.Parameters[4])<<16) | (((ushort)((short)pcPreviousCommand.Parameters[3]))<<0));
									double xCur = (float)((((short)pcCommand.Parameters[2])<<16) | (((ushort)((short)pcCommand.Parameters[1]))<<0));
									double yCur = (float)((((short)pcCommand.Parameters[4])<<16) | (((ushort)((short)pcCommand.Parameters[3]))<<0));

									double dAngle = CalcAngle(xPrev, yPrev, xCur, yCur);
									if( commandIndex > 2)
									{
										double dAggregateAngle = dAngle;
										double dPreviousAggregateAngle = dPrevPolyAngle;
										// This variant folds any difference above 180 by
										// subtracting it from 360, like the 360-based
										// folding used in the MarkAbs branch.
										double dScaleDelayParam = (dPreviousAggregateAngle>dAggregateAngle) ? (dPreviousAggregateAngle - dAggregateAngle) : (dAggregateAngle - dPreviousAggregateAngle);
										if (dScaleDelayParam > 180)
											dScaleDelayParam = 360 - dScaleDelayParam;

										// Parameters[0] is the delay slot inserted at the start of
										// this case, so the previous MarkAbsEx's delay is
										// rewritten in place.
										pcPreviousCommand.Parameters[0] = (short) (CalcScaleDelay((double)dScaleDelayParam) * (double)poMarkJumpParams.sPolyDelay );
									}
									dPrevPolyAngle = dAngle;
								}
								else if( commandIndex > 2)
									pcPreviousCommand.Parameters[0] = poMarkJumpParams.sPolyDelay;
							}
						}

						#endregion
						#region Get Step Period and Size for Delay calculation
						if (pcCommand.Opcode == General.SMCOpcodes.JumpAbsEx)
						{
							if (l_dwStepSize != 0 && (poMarkJumpParams.bVariJumpDelayFlag == true) && (poMarkJumpParams.sVariJumpDelayLimit >=0) && (l_dwStepSize < (UInt32)poMarkJumpParams.sVariJumpDelayLimit))
							{
								nDelay = (short)(poMarkJumpParams.sJumpDelay * ((float)l_dwStepSize / (float)poMarkJumpParams.sVariJumpDelayLimit));
								if(nDelay < poMarkJumpParams.sVariJumpDelay)
									nDelay = poMarkJumpParams.sVariJumpDelay;
							}
							else
							{
								nDelay = poMarkJumpParams.sJumpDelay;
							}

							fStepSize = poMarkJumpParams.JumpStepSize;
							dwStepPeriod = poMarkJumpParams.JumpStepPeriod;	
						}
						else
						{
							nDelay = poMarkJumpParams.sMarkDelay;
							fStepSize = poMarkJumpParams.MarkStepSize;
							dwStepPeriod = poMarkJumpParams.MarkStepPeriod;	

							if(pcPreviousCommand != null)
							{
								if((pcPreviousCommand.Opcode == General.SMCOpcodes.MarkListAbs2D) ||	(pcPreviousCommand.Opcode == General.SMCOpcodes.MarkListAbs3D))
								{
									short sMarkListCmd = (short)pcPreviousCommand.Parameters[0];
									pcPreviousCommand.Parameters[0] = (short)(((int)sMarkListCmd & 63));
								}
							}
						}
						#endregion				
						
						#region Calculate Step Time				
						pcCommand.Parameters[0] = nDelay;

						if (fStepSize == 0)
							pcCommand.ExecutionTime = (uint)(nDelay);
						else
						{
							pcCommand.ExecutionTime = (UInt32)((float)l_dwStepSize/fStepSize*(float)dwStepPeriod) + (UInt32)(nDelay);
							if (((UInt32)(fStepSize) != 0) && ((l_dwStepSize%((UInt32)(fStepSize))) != 0))
								pcCommand.ExecutionTime += dwStepPeriod;
						}

						totalExecutionTime += pcCommand.ExecutionTime;
						#endregion

						pcPreviousCommand = pcCommand;
						commandIndex++;

						break;
					case General.SMCOpcodes.JumpAndFireList:
					case General.SMCOpcodes.JumpAndDrillList:
					case General.SMCOpcodes.JumpListAbs2D:
					case General.SMCOpcodes.JumpListAbs3D:
					case General.SMCOpcodes.MotfResetJump:
					case General.SMCOpcodes.MotfResetJumpEx:
						pcPreviousCommand = null;
						dPrevPolyAngle = 0;
						commandIndex = 1;
						break;
					case General.SMCOpcodes.MarkListAbs2D:
					case General.SMCOpcodes.MarkListAbs3D:
						//This modification helps calculate poly delay of the first position in a poly list.
						if(pcPreviousCommand!=null)
						{
							if(pcPreviousCommand.Opcode == General.SMCOpcodes.MarkAbs)
							{
								// Clears the poly delay of the mark just before a poly list,
								// because the list supplies its own delays.
								pcPreviousCommand.Parameters[5] = (short)0; 
							}
							else if(pcPreviousCommand.Opcode == General.SMCOpcodes.MarkAbsEx)
							{
								pcPreviousCommand.Parameters[0] = (short)0; 
							}
						}
						pcPreviousCommand = pcCommand;
						break;

					case General.SMCOpcodes.LaserOn:
					case General.SMCOpcodes.LongDelay:
					case General.SMCOpcodes.LaserScribe:
					case General.SMCOpcodes.SetMOTFDelayCompensation:
					case General.SMCOpcodes.MotfWaitForTrigger:
						pcCommand.Parameters.Insert(0,(short)0);
						break;

					case General.SMCOpcodes.SetOffset:
					case General.SMCOpcodes.SetPMFieldOffset:
						if (pcCommand.Parameters.Count == 2)
						{
							short nZOffset = 0;
							pcCommand.Parameters.Add(nZOffset);
						}

						break;
				}



			}


			// Indexes were collected in ascending order, so removing from the end keeps the
			// earlier indexes valid; removing front to back would shift every later entry and
			// delete the wrong commands.
			for (int i=aRemoveIndexes.Count;i!=0;i--)
			{
				m_lstInstructions.RemoveAt(aRemoveIndexes[i-1]);
			}

			m_bProcessCommands = true;
		}
            
        public void JobCommandsToObject (ArrayList jobCommands)
        {
            
            foreach(AtCommand command in jobCommands)
            {
                m_lstInstructions.Add (command);
            }
            
            return;
        }



        public ArrayList GetCommands()
        {
            
            ArrayList jobCommands = new ArrayList();

            foreach(AtCommand command in m_lstInstructions)
            {
                jobCommands.Add (command);
            }
            
            return jobCommands;
        }
		#endregion
	}

	public class GlobalMarkJumpParams	{
		public short sJumpDelay = 0;
		public short sMarkDelay = 0;

		public bool bVariJumpDelayFlag = false;
		public short sVariJumpDelayLimit = 0;
		public short sVariJumpDelay	=	0;

		public short sPolyDelay	=	0;
		public bool bVariPolyDelayFlag = false;

		public short Units	=	0;

		public ActuatorUnits JobActuatorUnits = ActuatorUnits.bits16;
		public bool JobActuatorUnitsSetInJob = false;
		public ActuatorUnits TableActuatorUnits = ActuatorUnits.bits16;

		public AtCalFactors CalFactors;

		public double  dOriginX;
		public double dOriginY;
		public double dOriginZ;

		public double dOffsetX;
		public double dOffsetY;
		public double dOffsetZ;

		public double dfMatrix11;
		public double dfMatrix12;
		public double dfMatrix21;
		public double dfMatrix22;

		public UInt32 MarkStepTime		=	0;
		public UInt32 JumpStepTime		=	0;
		public Int64 MaxUpdateInterval	=	0;
		public Int64 MaxSpeedError		=	0;

		public UInt32 MarkStepPeriod=0;
		public float MarkStepSize=0;		//mm/period
		public UInt32 JumpStepPeriod=0;
		public float JumpStepSize=0;		//mm/period

		//Velocity Comp - must be applied after transform from RTC to EXE16/EXE20 coordinates...
		public UInt32 VelocityMode = 0x00000000;
		public float VAggressiveness = 0.0F;

		//Must be applied after RTC to EXE16/EXE20 transform per 9/2007 MO specification.
		public double dfMotfCalFactor0		=	0;
		public double dfMotfCalFactor1		=	0;

		public double dfHeadLcy;
		public double dfHeadLxy;
		public double dfXWorkingDistance;
		public double dfYWorkingDistance;
		public ControllerType ControllerType;
		public UInt32			FPGAVersionNumber=0;

		//Wobble parameters
		public WobbleMode wobbleMode;
		public WobblePattern wobblePattern;

		public GlobalMarkJumpParams()
		{
		}
	}

	public class AtOffsets : AtOffsetsReader
	{
		CultureInfo usCulture = new CultureInfo( "en-US", false );

		public AtOffsets() : base() {}

		public byte[] ToBytes()
		{
			byte[] xOffset = BitConverter.GetBytes( this.XOffset );
			byte[] yOffset = BitConverter.GetBytes( this.YOffset );
			byte[] zOffset = BitConverter.GetBytes( this.ZOffset );
			// Layout: a 4-byte message ID, then X, Y and Z as 4-byte floats in platform byte order
			// (16 bytes in total).
			byte[] result = new byte[4 + xOffset.Length + yOffset.Length + zOffset.Length];

			//Here AtOffsets.ID maps to OMsgID (see OMsgId.cs)
			int nOffset = 0;
			Array.Copy(BitConverter.GetBytes(AtOffsets.ID), 0, result, nOffset, 4);
			nOffset += 4;

			Array.Copy(xOffset,0,result,nOffset,xOffset.Length);
			nOffset += xOffset.Length;
			Array.Copy(yOffset,0,result,nOffset,yOffset.Length);
			nOffset += yOffset.Length;
			Array.Copy(zOffset,0,result,nOffset,zOffset.Length);
			nOffset += zOffset.Length;
			return result;
		}

		public bool FromXML(string pstrData, out string strErrorMsg)
		{
			strErrorMsg = "";

			StringReader sr = new StringReader(pstrData);
			XmlTextReader reader = new XmlTextReader (sr);
			reader.XmlResolver = null;

			try
			{
				bool msgDataFound = false;
				bool hasData = reader.Read();
				while(hasData)
				{
					switch(reader.NodeType)
					{
						case XmlNodeType.Element:
							if (reader.Name.CompareTo("Data") == 0)
							{
								// GetAttribute returns null when the attribute is missing, so
								// CompareTo would throw. Here that lands in the catch and returns
								// false.
								if (reader.GetAttribute("type").CompareTo("ServiceData") == 0)
								{
									hasData = reader.Read();
									continue;
								}
								else
								{
									reader.Close();
									sr.Close();
									return false;
								}
							}
							else if (reader.Name.CompareTo("Msg") == 0)
							{

								if (reader.GetAttribute("id").CompareTo("SetOffset") == 0)
								{
									msgDataFound = true;
								}
								else
								{
									reader.Close();
									sr.Close();
									return false;
								}
							}

							if (msgDataFound == true)
							{
								string [] strParams = null;
								while (reader.Read())
								{
									if (reader.NodeType == XmlNodeType.Text)
									{
										//Get Element data values
										XmlHelper.getElementParams(ref strParams, reader.Value, 3);

										// Only 2 or 3 values are accepted; a missing Z defaults to
										// 0.
										if ((strParams.Length != 2) && (strParams.Length != 3))
										{
											strErrorMsg = "Invalid number of parameters expecting 2 or 3.";
											return false;
										}
										//Convert the string to binary data
										XOffset = Convert.ToSingle (strParams[0].Replace(',','.'), usCulture);
										YOffset = Convert.ToSingle (strParams[1].Replace(',','.'), usCulture);
										ZOffset = 0.0f;
										if (strParams.Length == 3)
											ZOffset = Convert.ToSingle (strParams[2].Replace(',','.'), usCulture);
										break;
									}
									else if (reader.NodeType == XmlNodeType.EndElement)
										break;

								}
								// All data read
								reader.Close();
								sr.Close();
								return true;
							}
							break;
					}
					hasData = reader.Read();
				}
				reader.Close();
				sr.Close();
				// Input with no SetOffset message also returns true and leaves the offsets
				// unchanged.
				return true;
			}
			catch(Exception exc)
			{
				strErrorMsg = "Session.sendPriority.Offset Data convert error - Exception =  " + exc.Message;
				reader.Close();
				sr.Close();
				return false;
			}
		}
	}

	/// <summary>
	/// Reader class for AtOffsets (not received, so no FromBytes method). 
	/// 
	/// </summary>
	public class AtOffsetsReader
	{
		public static readonly int ID = 1120;

		private float m_XOffset;
		private float m_YOffset;
		private float m_ZOffset;

		public AtOffsetsReader() {}
		public AtOffsetsReader(Byte[] pbyteData)
		{
			int nOffset=4; //0=ID

			// Reads 16-bit little-endian integers here, while AtOffsets.ToBytes writes 32-bit
			// floats, so the two layouts differ.
			this.XOffset = (short)( ( pbyteData[ nOffset ] ) | ( pbyteData[ nOffset + 1 ] << 8 ) );
			nOffset+=2;
			this.YOffset = (short)( ( pbyteData[ nOffset ] ) | ( pbyteData[ nOffset + 1 ] << 8 ) );
			nOffset+=2;
			this.ZOffset = (short)( ( pbyteData[ nOffset ] ) | ( pbyteData[ nOffset + 1 ] << 8 ) );
			nOffset+=2;
		}

		public float XOffset
		{
			get { return this.m_XOffset; }
			set { this.m_XOffset = value; }
		}

		public float YOffset
		{
			get { return this.m_YOffset; }
			set { this.m_YOffset = value; }
		}

		public float ZOffset
		{
			get { return this.m_ZOffset; }
			set { this.m_ZOffset = value; }
		}

	}

	public class AtRegisters : AtRegistersReader
	{
		public AtRegisters() : base() {}

		public byte[] ToBytes()
		{
			byte[] pb = BitConverter.GetBytes((int)RegisterValue);

			//Here AtRegisters.ID maps to OMsgID (see OMsgId.cs)
			byte[] pbFinal = new byte[4 + pb.Length];

			int nOffset = 0;
			Array.Copy(BitConverter.GetBytes(AtRegisters.ID), 0, pbFinal, nOffset, 4);
			nOffset += 4;

			Array.Copy(pb,0,pbFinal,nOffset,pb.Length);
			nOffset += pb.Length;

			return pbFinal;
		}

		public bool FromXML(string pstrData)
		{
			StringReader sr = new StringReader(pstrData);
			XmlTextReader reader = new XmlTextReader (sr);
			reader.XmlResolver = null;

			bool msgDataFound = false;
			bool hasData = reader.Read();
			while(hasData)
			{
				switch(reader.NodeType)
				{
					case XmlNodeType.Element:
						if (reader.Name.CompareTo("Data") == 0)
						{
							if (reader.GetAttribute("type").CompareTo("ServiceData") == 0)
							{
								hasData = reader.Read();
								continue;
							}
							else
							{
								reader.Close();
								sr.Close();
								return false;
							}
						}
						else if (reader.Name.CompareTo("Msg") == 0)
						{

							if (reader.GetAttribute("id").CompareTo("GetRegisters") == 0)
							{
								msgDataFound = true;
							}
							else
							{
								reader.Close();
								sr.Close();
								return false;
							}
						}

						if (msgDataFound == true)
						{
							// The raw flag is compared case-insensitively; a missing attribute
							// means false.
							if (reader.GetAttribute("raw") != null && (reader.GetAttribute("raw").ToLower().CompareTo("true") == 0))
							{
								this.Raw = true;
							}
							else
								this.Raw = false;
							
							// All data read
							reader.Close();
							sr.Close();
							return true;
						}
						break;
				}
				hasData = reader.Read();
			}
			reader.Close();
			sr.Close();
			// Unlike AtOffsets.FromXML, there is no try/catch, so malformed XML or a missing type
			// or id attribute throws to the caller.
			return true;
		}

	}

	public class AtRegistersReader
	{
		public static readonly int ID = 1118;

		public bool Raw = false;
		MecFPGARegister registerValue = MecFPGARegister.MecReg_ALL;

		public AtRegistersReader() {}
		public AtRegistersReader(Byte[] pbyteData)
		{
			int nOffset=4; //0=ID

			this.RegisterValue = (MecFPGARegister)BitConverter.ToUInt32( pbyteData, nOffset );
			nOffset+=4;
		}

		public MecFPGARegister RegisterValue
		{
			get { return this.registerValue; }
			set { this.registerValue = value; }
		}
	}

} // namespace LorneLor.CommonLib.Protocol
