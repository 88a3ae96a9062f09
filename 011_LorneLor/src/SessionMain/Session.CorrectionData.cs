/*
 * Loads a scanner correction table from an .xml or .ctb file, applies a caller-supplied geometric
 * transform, and streams the result to the controller. Each sendCorrectionData overload works in
 * two guarded phases. The first reads and parses the file into a CorrTableReader and may update
 * the shared oMarkJumpParams calibration values. The second sends commands in a fixed order,
 * stopping at the first failure: a parameter command carrying the remapped table ID, then the
 * table data, then calibration factors for newer XML revisions, then head offsets for some IDs.
 * Exits that return a code do so through WriteQueuedXmlLogOnError. sendJobData forwards a whole
 * job file under an opcode chosen by its extension.
 */
using System;

using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;

namespace LorneLor.SessionMain
{

	/// <summary>
	/// Summary description for Session.
	/// </summary>
	public sealed partial class Session : IRenbetixSession
	{
		#region Private Functions

        /// <summary>
        /// Scales correction table data values to correct for the conversion from 
        /// 3 point correction tables to 5 point correction tables
        /// Base units ( baseUnits ) are ported to the new units ( newUnits )
        /// </summary>
        /// <param name="baseUnits">Units of the original correction table.</param>
        private void scaleCorrData (ActuatorUnits baseUnits, ActuatorUnits newUnits, ref CorrTableReader oTableData) 
        {            
            // scale stays 1 when both units are the same or the pair is not listed, so the loop
            // below leaves values unchanged. Each 4-bit step is a factor of 16 (2^4), and the
            // 16-to-24-bit step is 2^8 = 256.
            double scale = 1;
            switch (baseUnits) 
            {
                case ActuatorUnits.BITS16:
                    switch (newUnits) 
                    {
                        case ActuatorUnits.BITS20:
                            // Example: a BITS16 offset of 3 becomes 48 in BITS20 units.
                            scale = 16f;
                            break;
                        case ActuatorUnits.BITS24:
                            scale = 256f;
                            break;
                    }
                    break;
                case ActuatorUnits.BITS20:
                    switch (newUnits) 
                    {
                        case ActuatorUnits.BITS16:
                            // Down-conversions divide. 1 / 16f is float arithmetic widened to
                            // double; 1/16 is exact in binary, so no rounding is added.
                            scale = 1 / 16f;
                            break;
                        case ActuatorUnits.BITS24:
                            scale = 16f;
                            break;
                    }
                    break;
                case ActuatorUnits.BITS24:
                    switch (newUnits)
                    {
                        case ActuatorUnits.BITS16:
                            scale = 1 / 256f;
                            break;
                        case ActuatorUnits.BITS20:
                            scale = 1 / 16f;
                            break;
                    }
                    break;
            }
            // Scales the X, Y and Z of every offset entry in place on the object oTableData refers
            // to. For example, BITS20 to BITS24 multiplies each value by 16, so an X of 100
            // becomes 1600. An empty CorrectOffsets array makes this a no-op.
            for (int i = 0; i < oTableData.CorrectOffsets.Length; i++) 
            {
                oTableData.CorrectOffsets[i].X = (double)oTableData.CorrectOffsets[i].X * scale;
                oTableData.CorrectOffsets[i].Y = (double)oTableData.CorrectOffsets[i].Y * scale;
                oTableData.CorrectOffsets[i].Z = (double)oTableData.CorrectOffsets[i].Z * scale;
            }
        }

		#endregion
		
		#region Transmit Data Functions

        public uint sendCorrectionData( uint uiTableID, string strCorrTableFileName, 
                                        double dM00, double dM01, double dM10, double dM11, 
                                        double dDx, double dDy, uint uiTimeout, bool bWaitForACK )
        {
            LorneLor.CommonLib.General.Logging.Instance.Log (2, "SMCSession.sendCorrectionData() called." + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
            // Kept at method scope so the final catch can write the XML text into the log. It
            // stays empty for .ctb input.
            string strFileXML = "";
			// 0 means no XML revision was read. Only values above 1 trigger the calibration-factor
			// path, so .ctb files never send factors.
			int   iRevision = 0;
			// For .ctb input this instance is filled by ConvertScanlabFile. For .xml input it is
			// parked in oXmlTable and only restored when a matching Data element is found.
			CorrTableReader oTableData = new CorrTableReader ();
			try {
                // ToLower makes the extension test case-insensitive, so "TABLE.XML" takes this
                // branch.
                if (System.IO.Path.GetExtension(strCorrTableFileName).ToLower().CompareTo(".xml") == 0) {
                    System.IO.StreamReader srCorrTableFile;
                    srCorrTableFile = new System.IO.StreamReader(strCorrTableFileName);
                    //Read the entire file into a string
					strFileXML = srCorrTableFile.ReadToEnd ();
					srCorrTableFile.Close ();
					// The raw XML is logged before any parsing, so even a file that later fails is
					// recorded.
					logXmlJobs(strFileXML);
					// Set up an xml reader to read desired table params.
					System.Xml.XmlTextReader oReader = new System.Xml.XmlTextReader (new System.IO.StringReader (strFileXML));
					// With no resolver, the reader does not fetch external resources referenced by
					// the document.
					oReader.XmlResolver = null;
					CorrTableReader oXmlTable = oTableData;
					// Clearing oTableData means that if no matching Data element is found, the
					// send phase sees null and reports ERR_XML_ERROR.
					oTableData = null;
					while (oReader.Read ()) {
						if (oReader.NodeType == System.Xml.XmlNodeType.Element) {
							// Only the first element named Data is examined. The break below ends
							// the scan whether or not its type matched.
							if (oReader.Name == "Data") {
								string attrType = oReader.GetAttribute ("type");
								string attrRev	= oReader.GetAttribute ("rev");
								try {
									// The revision is the first character of rev, so "2.1" gives
									// 2. A missing attribute (null) or a non-digit throws, and the
									// catch falls back to 1, which skips the calibration-factor
									// update.
									iRevision = System.Convert.ToInt32(attrRev.Substring(0,1));
								} catch {
									iRevision = 1;
								}
							
								// The type must be non-empty and equal the Type of a fresh
								// CorrTableReader. A missing type attribute makes attrType null
								// and throws, which the outer catch maps to
								// ERR_UNRECOGNIZED_FILE_FORMAT. FromXML is given the whole
								// document text, not the reader's position.
								if (0 < attrType.Length && attrType.CompareTo (((BaseConfig)new CorrTableReader ()).Type) == 0 && null != oXmlTable) {
									oTableData = oXmlTable;
									((IBaseXmlReader)oTableData).FromXML (strFileXML);
									if (iRevision>1) {
										// The low byte of the table ID picks the calibration slot.
										// For example, 0x0102 gives 2 and fills slot 2. Low bytes
										// 1, 2 and 3 map to slots 1–3, and any other value,
										// including 0, fills slot 4.
										uint uiHead = uiTableID & 0x0FF;
										if      (uiHead == 1){
											oMarkJumpParams.CalFactors.XKFactor1=oTableData.KFactor;	
											oMarkJumpParams.CalFactors.YKFactor1=oTableData.YKFactor;
											oMarkJumpParams.CalFactors.ZKFactor1=oTableData.ZKFactor;
										}
										else if (uiHead == 2){
											oMarkJumpParams.CalFactors.XKFactor2=oTableData.KFactor;
											oMarkJumpParams.CalFactors.YKFactor2=oTableData.YKFactor;	
											oMarkJumpParams.CalFactors.ZKFactor2=oTableData.ZKFactor;
										}
										else if (uiHead == 3){
											oMarkJumpParams.CalFactors.XKFactor3=oTableData.KFactor;
											oMarkJumpParams.CalFactors.YKFactor3=oTableData.YKFactor;	
											oMarkJumpParams.CalFactors.ZKFactor3=oTableData.ZKFactor;
										}
										else {
											oMarkJumpParams.CalFactors.XKFactor4=oTableData.KFactor;	
											oMarkJumpParams.CalFactors.YKFactor4=oTableData.YKFactor;	
											oMarkJumpParams.CalFactors.ZKFactor4=oTableData.ZKFactor;
										}						
										// The X working distance adds the X-Y mirror spacing on
										// top of the Y distance; the Y distance omits it. Both are
										// stored in the shared oMarkJumpParams, not in the table.
										oMarkJumpParams.dfXWorkingDistance = oTableData.RefSurfaceToWorkSurfaceDistInMm + oTableData.YMirrorToRefSurfaceDistInMm + oTableData.XYMirrorDistInMm;
										oMarkJumpParams.dfYWorkingDistance = oTableData.RefSurfaceToWorkSurfaceDistInMm + oTableData.YMirrorToRefSurfaceDistInMm;			
										// Both head lengths are reset to zero whenever a revision
										// above 1 is loaded, replacing any earlier values.
										oMarkJumpParams.dfHeadLcy = 0 ;
										oMarkJumpParams.dfHeadLxy = 0 ;
									}
								}
								break;
							}
						}
					}
				}
				else if (System.IO.Path.GetExtension(strCorrTableFileName).ToLower().CompareTo(".ctb") == 0) {
                    // The .ctb file is read fully into memory. The int cast limits the read to
                    // files whose length fits in an int.
                    System.IO.FileStream fs = System.IO.File.Open(strCorrTableFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                    byte[] tmpBuffer = br.ReadBytes((int)br.BaseStream.Length);
					br.Close ();
					fs.Close ();
					// A nonzero return from ConvertScanlabFile rejects the table before anything
					// is sent.
					if (0 != ConvertScanlabFile (tmpBuffer, ref oTableData)) {
						return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_CORR_TABLE_INVALID );
					}
				}
				else {
					// Any extension other than .xml or .ctb is rejected here, before the file is
					// opened.
					LorneLor.CommonLib.General.Logging.Instance.Log (0, "SMCSession.sendCorrectionData() ERROR opening file: " + strCorrTableFileName + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
					return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_UNRECOGNIZED_FILE_FORMAT );
				}
			} catch (Exception e) {
				// Any exception while reading or parsing, including a missing file or malformed
				// XML, is reported as an unrecognized format.
				LorneLor.CommonLib.General.Logging.Instance.Log (0, "SMCSession.sendCorrectionData() ERROR opening file: " + strCorrTableFileName + LorneLor.CommonLib.ConstantValues.Constants.LF + "" + e.Message);
				return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_UNRECOGNIZED_FILE_FORMAT );
			}

			try 
			{
				byte[] paCorrData = null;
				// In this overload the abort flag is checked once, after parsing and before any
				// command is sent, for both file types.
				if (WaitForAbort)
				{
					return WriteQueuedXmlLogOnError( (uint)ErrorMessage.ERR_ABORTING );
				}
				if (null != oTableData) 
				{
					uint uiError;
                    // The offsets go into the matrix unchanged. Compare the three-axis overload,
                    // which multiplies them by the table's K factors.
                    double dOffX = dDx;
					double dOffY = dDy;
                    //built matrix and transform correction table
					Matrix oBuild = new Matrix();
					
                    // SetMatrix takes the four 2×2 coefficients plus the X and Y translation
                    // directly, with no identity reset first.
                    oBuild.SetMatrix(dM00, dM01, dM10, dM11, dOffX, dOffY); 

                    //Apply transform matrix here, pass x and y scale params to transfomtable method
                    CorrTableReader oNewTable = oTableData.TransformTable(oTableData, oBuild);

					///////////Prepare Parameter Command 
					paCorrData = new byte[4];
					byte[] abValues;					
					//**********  SET CORRECTION TABLE ID ***************

					ushort usValue = 0;	
					// The upper byte of the ID is kept as is, and only the lower byte is remapped
					// below.
					ushort usPrivUpper = (ushort) ((ushort)uiTableID & 0xFF00);
					ushort usPrivLower = (ushort) ((ushort)uiTableID & 0x00FF);

					//Dynamic tables require an ID offset to use available expriss commands
					if (usPrivLower <= 1) {
						usPrivLower = 0;
					}
					else if (usPrivLower <= 4) {
						usPrivLower -= 1;
					}

					usValue = (ushort) (usPrivLower | usPrivUpper);	

                    // Bit 8 (0x100) is set for 20- and 24-bit tables and cleared otherwise.
                    // Because bit 8 is the lowest bit of the upper byte, this overrides whatever
                    // uiTableID had there. Example: ID 2 with 20-bit data gives 0x0101.
                    if ( oTableData.CorrTableActuatorUnits == ActuatorUnits.BITS20) {
						if ( oMarkJumpParams.ControllerType == ControllerType.eFm3000 ) {
							usValue |= (0x1 << 8);
						} 
						else if ( oMarkJumpParams.ControllerType == ControllerType.eFm4000 ) {
							// On eFm4000, 20-bit values are multiplied by 16 into 24-bit units.
							// This runs on oTableData after oNewTable was produced from it; the
							// table bytes sent below come from oNewTable, while the head offsets
							// are read from oTableData.
							scaleCorrData( ActuatorUnits.BITS20, ActuatorUnits.BITS24, ref oTableData );
							usValue |= (0x1 << 8);
						}
						else {
							// Other controllers reject 20-bit data here, before the table ID
							// command is sent.
							LorneLor.CommonLib.General.Logging.Instance.Log (0, "20-bit correction data is not valid for this EC1000 controller configuration" + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
							return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_CORR_TABLE_INVALID );
						}
                    } else if (oTableData.CorrTableActuatorUnits == ActuatorUnits.BITS24) {
                        // 24-bit data is accepted only for eFm4000, and no scaling is applied.
                        if (oMarkJumpParams.ControllerType == ControllerType.eFm4000) {
                            usValue |= (0x1 << 8);
                        } else {
                            LorneLor.CommonLib.General.Logging.Instance.Log(0, "24-bit correction data is not valid for EC1000 controllers" + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
                            return WriteQueuedXmlLogOnError((uint)CommonLib.General.ErrorMessage.ERR_CORR_TABLE_INVALID);
                        }
                    } else {
						// unchecked is required because ~(0x1 << 8) is a negative int constant,
						// which cannot otherwise convert to ushort.
						usValue &= unchecked((ushort)~(0x1 << 8));	
					}

					// The logged ID is one above the value sent. The addition is done in int, so
					// 0xFFFF logs as 65536 rather than wrapping.
					LorneLor.CommonLib.General.Logging.Instance.Log (0, "Setting Corr Table ID " + (System.Convert.ToString(usValue + 1)) + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
					// Layout of the 4-byte packet: the opcode ushort at byte 0 and the table ID
					// ushort at byte 2, both in the host byte order BitConverter uses.
					abValues = System.BitConverter.GetBytes( (ushort)ProtocolOpCodes.OPCODE_PARAM_CMD ); 
					System.Array.Copy(abValues, 0, paCorrData, 0, abValues.Length); 
					abValues = System.BitConverter.GetBytes( usValue ); 
					System.Array.Copy(abValues, 0, paCorrData, 2, abValues.Length); 
					//Send parameter command to set correction table ID for this data

					if ( 0 != (uiError = sendStreamData( (uint)ProtocolOpCodes.OPCODE_CMD_DATA, paCorrData, uiTimeout ) ) ) 
					{
						return WriteQueuedXmlLogOnError(uiError);
					}

					//Just use the max value for buffer size
					paCorrData = new byte[oNewTable.TotalPoints * 3 * 8];
					int iCount=0;
					int	iSkip=0;
					int	iUsed=0;
					// Serializes the transformed table into paCorrData.
					oNewTable.ProcessCorrectionData(oNewTable,ref paCorrData,out iCount,ref iSkip,out iUsed);

					uiError = sendStreamData( (uint)ProtocolOpCodes.OPCODE_DYN_CORR_SETTABLE, paCorrData, uiTimeout );

					// Calibration factors go out only after the table was accepted and the XML
					// revision was above 1. They carry the K factors stored during parsing, with
					// the byte layout selected by whether the controller is eFm4000.
					if (uiError==0 && iRevision>1) {
						oMarkJumpParams.CalFactors.ID = (uint) CmdOpCodes.Constants.WRITE_MARKJUMP_CALFACTORS_OPCODE;
						uiError = sendPriorityData(
							oMarkJumpParams.CalFactors.ToBytes(oMarkJumpParams.ControllerType == ControllerType.eFm4000) ,false,uiTimeout);
					}
				
					// Head offsets are only sent if every earlier step returned 0.
					if ( 0 == uiError )
					{
						//Do not use for EC1000
						if ((0 == usPrivLower) || (2 == usPrivLower)) {
							int iHead		=	((2 == usPrivLower) ? 1 : 0);
							ushort ushDivID	=	(ushort) iHead;

							// The log line shows X and Y only, although Z is also sent.
							LorneLor.CommonLib.General.Logging.Instance.Log (0, String.Format("Setting offset for head {0}: X = {1}, Y = {2}", ushDivID,  oTableData.XOffset, oTableData.YOffset ) + "\r\n");
							//SET NEW OFFSETS
							abValues = System.BitConverter.GetBytes( (ushort)CmdOpCodes.Constants.SET_DYN_CORR_HEAD_OFFSETS_OPCODE ); 
							System.Array.Copy(abValues, 0, paCorrData, 0, abValues.Length); 
							abValues = System.BitConverter.GetBytes( ushDivID ); 
							System.Array.Copy(abValues, 0, paCorrData, 2, abValues.Length); 
							abValues = System.BitConverter.GetBytes(  oTableData.XOffset ); 
							System.Array.Copy(abValues, 0, paCorrData, 4, abValues.Length); 
							abValues = System.BitConverter.GetBytes(  oTableData.YOffset); 
							System.Array.Copy(abValues, 0, paCorrData, 8, abValues.Length); 
							abValues = System.BitConverter.GetBytes(  oTableData.ZOffset); 
							System.Array.Copy(abValues, 0, paCorrData, 12, abValues.Length); 
							uiError = sendStreamData( (uint)ProtocolOpCodes.OPCODE_CMD_DATA, paCorrData, uiTimeout );
						}
					}
	
					// Returns 0 only if every command sent above succeeded; otherwise it returns
					// the first failing code.
					return WriteQueuedXmlLogOnError(uiError);
				} else 
				{
                    // Reached only from the XML path when no Data element of the right type was
                    // found. The error is raised on the event thread as well as returned.
                    m_oEventThread.ErrorNotify((uint)ErrorMessage.ERR_XML_ERROR , "XML error: Unrecognized file format in sendCorrectionData( ). ");
                    return WriteQueuedXmlLogOnError((uint)ErrorMessage.ERR_XML_ERROR);
				}
			} catch (Exception e) {
				// Exceptions in the send phase map to ERR_SENDING_CORR_TABLE, and the log includes
				// any XML text that was read.
				LorneLor.CommonLib.General.Logging.Instance.Log (0, "SMCSession.sendCorrectionData() - Error_Exception= \n" + e.Message + "\n" + strFileXML);
				return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_SENDING_CORR_TABLE );
			}
		}


        /// <summary>
        /// Overloaded sendCorrectionData with only 1-Axis scaling parameters
        /// </summary>
        public uint sendCorrectionData( uint uiTableID, string strCorrTableFileName, 
                                        double dScaleX, double dScaleY, double dRotation, double dDx, double dDy, uint uiTimeout, bool bWaitForACK )
        {
            // Same two-phase flow as the matrix overload, but the transform is built from X/Y
            // scale, rotation and translation on an identity matrix. Revision-2 factors go to slot
            // 1 or 2 only, and the abort flag is checked on the XML path before parsing.
            LorneLor.CommonLib.General.Logging.Instance.Log (2, "SMCSession.sendCorrectionData() called." + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
			string strFileXML = "";
			int   iRevision = 0;

			// Filled directly by ConvertScanlabFile for .ctb, or parked and restored during the
			// XML scan, as in the matrix overload.
			CorrTableReader oTableData = new CorrTableReader ();
			try {
                if (System.IO.Path.GetExtension(strCorrTableFileName).ToLower().CompareTo(".xml") == 0) {
                    System.IO.StreamReader srCorrTableFile;
                    srCorrTableFile = new System.IO.StreamReader(strCorrTableFileName);
                    //Read the entire file into a string
					strFileXML = srCorrTableFile.ReadToEnd ();
					srCorrTableFile.Close ();
					logXmlJobs(strFileXML);
					// The abort check sits inside the XML branch, right after the file is logged.
					// .ctb input reaches the send phase without an abort check in this overload.
					if (WaitForAbort)
					{
						return WriteQueuedXmlLogOnError( (uint)ErrorMessage.ERR_ABORTING );
					}
					// Set up an xml reader to read desired table params.
					System.Xml.XmlTextReader oReader = new System.Xml.XmlTextReader (new System.IO.StringReader (strFileXML));
					oReader.XmlResolver = null;
					CorrTableReader oXmlTable = oTableData;
					// Left null unless a matching Data element is found, which steers the send
					// phase to ERR_XML_ERROR.
					oTableData = null;
					while (oReader.Read ()) {
						if (oReader.NodeType == System.Xml.XmlNodeType.Element) {
							if (oReader.Name == "Data") {
								string attrType = oReader.GetAttribute ("type");
								string attrRev	= oReader.GetAttribute ("rev");
								try {
									// The first character of rev gives the revision, e.g. "3"
									// gives 3. A missing or non-numeric value falls back to 1.
									iRevision = System.Convert.ToInt32(attrRev.Substring(0,1));
								} catch {
									iRevision = 1;
								}
							
								if (0 < attrType.Length && attrType.CompareTo (((BaseConfig)new CorrTableReader ()).Type) == 0 && null != oXmlTable) {
									oTableData = oXmlTable;
									((IBaseXmlReader)oTableData).FromXML (strFileXML);
									if (iRevision>1) {
										uint uiHead = uiTableID & 0x0FF;
										// Only two slots are used here: low byte 1 or 3 goes to
										// slot 1, and every other value, including 2 and 0, goes
										// to slot 2.
										if (uiHead == 1 || uiHead == 3) {
											oMarkJumpParams.CalFactors.XKFactor1=oTableData.KFactor;	
											oMarkJumpParams.CalFactors.YKFactor1=oTableData.YKFactor;
											oMarkJumpParams.CalFactors.ZKFactor1=oTableData.ZKFactor;
										}
										else {
											oMarkJumpParams.CalFactors.XKFactor2=oTableData.KFactor;
											oMarkJumpParams.CalFactors.YKFactor2=oTableData.YKFactor;	
											oMarkJumpParams.CalFactors.ZKFactor2=oTableData.ZKFactor;
										}
									
										// Same working-distance sums as the matrix overload,
										// written into the shared oMarkJumpParams.
										oMarkJumpParams.dfXWorkingDistance = oTableData.RefSurfaceToWorkSurfaceDistInMm + oTableData.YMirrorToRefSurfaceDistInMm + oTableData.XYMirrorDistInMm;
										oMarkJumpParams.dfYWorkingDistance = oTableData.RefSurfaceToWorkSurfaceDistInMm + oTableData.YMirrorToRefSurfaceDistInMm;			
										oMarkJumpParams.dfHeadLcy = 0 ;
										oMarkJumpParams.dfHeadLxy = 0 ;
									}
								}
								break;
							}
						}
					}
				}
				else if (System.IO.Path.GetExtension(strCorrTableFileName).ToLower().CompareTo(".ctb") == 0) {
                    System.IO.FileStream fs = System.IO.File.Open(strCorrTableFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                    byte[] tmpBuffer = br.ReadBytes((int)br.BaseStream.Length);
					br.Close ();
					fs.Close ();
					if (0 != ConvertScanlabFile (tmpBuffer, ref oTableData)) {
						return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_CORR_TABLE_INVALID );
					}
				}
				else {
					LorneLor.CommonLib.General.Logging.Instance.Log (0, "SMCSession.sendCorrectionData() ERROR opening file: " + strCorrTableFileName + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
					return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_UNRECOGNIZED_FILE_FORMAT );
				}
			} catch (Exception e) {
				LorneLor.CommonLib.General.Logging.Instance.Log (0, "SMCSession.sendCorrectionData() ERROR opening file: " + strCorrTableFileName + LorneLor.CommonLib.ConstantValues.Constants.LF + "" + e.Message);
				return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_UNRECOGNIZED_FILE_FORMAT );
			}

			try 
			{
				byte[] paCorrData = null;
				if (null != oTableData) 
				{
					uint uiError;
					double dOffX = dDx;
					double dOffY = dDy;
					Matrix oBuild = new Matrix();
					// Starts from identity so that ModifyMatrix applies scale, offset and rotation
					// to a clean matrix.
					oBuild.SetToIdentity();			
					oBuild.ModifyMatrix(dScaleX, dScaleY, dOffX, dOffY, dRotation);  
					
					//Apply transform matrix here, pass x and y scale params to transfomtable method
					CorrTableReader oNewTable = oTableData.TransformTable(oTableData, oBuild);

					///////////Prepare Parameter Command 
					paCorrData = new byte[4];
					byte[] abValues;					
					//**********  SET CORRECTION TABLE ID ***************
					ushort usValue = 0;	
					ushort usPrivUpper = (ushort) ((ushort)uiTableID & 0xFF00);
					ushort usPrivLower = (ushort) ((ushort)uiTableID & 0x00FF);
					
					//Dynamic tables require an ID offset to use available expriss commands
					if (usPrivLower <= 1) {
						usPrivLower = 0;
					}
					else if (usPrivLower <= 4) {
						usPrivLower -= 1;
					}
					
					usValue = (ushort) (usPrivLower | usPrivUpper);	

                    // Same units and controller checks as the matrix overload, including the ×16
                    // rescale of oTableData for 20-bit data on eFm4000.
                    if ( oTableData.CorrTableActuatorUnits == ActuatorUnits.BITS20) {
						if ( oMarkJumpParams.ControllerType == ControllerType.eFm3000 ) {
							usValue |= (0x1 << 8);
						} 
						else if ( oMarkJumpParams.ControllerType == ControllerType.eFm4000 ) {
							scaleCorrData( ActuatorUnits.BITS20, ActuatorUnits.BITS24, ref oTableData );
							usValue |= (0x1 << 8);
						}
						else {
							LorneLor.CommonLib.General.Logging.Instance.Log (0, "20-bit correction data is not valid for this EC1000 controller configuration" + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
							return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_CORR_TABLE_INVALID );
						}
                    } else if (oTableData.CorrTableActuatorUnits == ActuatorUnits.BITS24) {
                        if (oMarkJumpParams.ControllerType == ControllerType.eFm4000) {
                            usValue |= (0x1 << 8);
                        } else {
                            LorneLor.CommonLib.General.Logging.Instance.Log(0, "24-bit correction data is not valid for EC1000 controllers" + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
                            return WriteQueuedXmlLogOnError((uint)CommonLib.General.ErrorMessage.ERR_CORR_TABLE_INVALID);
                        }
                    } else {
						usValue &= unchecked((ushort)~(0x1 << 8));	
					}

					// Logs the ID plus one, computed as an int.
					LorneLor.CommonLib.General.Logging.Instance.Log (0, "Setting Corr Table ID " + (System.Convert.ToString(usValue + 1)) + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
					abValues = System.BitConverter.GetBytes( (ushort)ProtocolOpCodes.OPCODE_PARAM_CMD ); 
					System.Array.Copy(abValues, 0, paCorrData, 0, abValues.Length); 
					abValues = System.BitConverter.GetBytes( usValue ); 
					System.Array.Copy(abValues, 0, paCorrData, 2, abValues.Length); 
					
					// If the table ID is rejected, the table is not sent.
					if ( 0 != (uiError = sendStreamData( (uint)ProtocolOpCodes.OPCODE_CMD_DATA, paCorrData, uiTimeout ) ) ) 
					{
						return WriteQueuedXmlLogOnError(uiError);
					}

					//Just use the max value for buffer size
					paCorrData = new byte[oTableData.TotalPoints * 3 * 8];
					int iCount=0;
					int	iSkip=0;
					int	iUsed=0;
					oNewTable.ProcessCorrectionData(oNewTable,ref paCorrData,out iCount,ref iSkip,out iUsed);
					
					uiError = sendStreamData( (uint)ProtocolOpCodes.OPCODE_DYN_CORR_SETTABLE, paCorrData, uiTimeout );
					// Factors are sent only for XML revisions above 1, and only after the table
					// send succeeded.
					if (uiError==0 && iRevision>1) {
						oMarkJumpParams.CalFactors.ID = (uint) CmdOpCodes.Constants.WRITE_MARKJUMP_CALFACTORS_OPCODE;
						uiError = sendPriorityData(
							oMarkJumpParams.CalFactors.ToBytes(oMarkJumpParams.ControllerType == ControllerType.eFm4000) ,false,uiTimeout);
					}
					if ( 0 == uiError ) {
						//Do not use for EC1000
						if ((0 == usPrivLower) || (2 == usPrivLower)) {
							int iHead		=	((2 == usPrivLower) ? 1 : 0);
							ushort ushDivID	=	(ushort) iHead;

							LorneLor.CommonLib.General.Logging.Instance.Log (0, String.Format("Setting offset for head {0}: X = {1}, Y = {2}", ushDivID,  oTableData.XOffset, oTableData.YOffset ) + "\r\n");
							//SET NEW OFFSETS
							abValues = System.BitConverter.GetBytes( (ushort)CmdOpCodes.Constants.SET_DYN_CORR_HEAD_OFFSETS_OPCODE ); 
							System.Array.Copy(abValues, 0, paCorrData, 0, abValues.Length); 
							abValues = System.BitConverter.GetBytes( ushDivID ); 
							System.Array.Copy(abValues, 0, paCorrData, 2, abValues.Length); 
							abValues = System.BitConverter.GetBytes(  oTableData.XOffset ); 
							System.Array.Copy(abValues, 0, paCorrData, 4, abValues.Length); 
							abValues = System.BitConverter.GetBytes(  oTableData.YOffset); 
							System.Array.Copy(abValues, 0, paCorrData, 8, abValues.Length); 
							abValues = System.BitConverter.GetBytes(  oTableData.ZOffset); 
							System.Array.Copy(abValues, 0, paCorrData, 12, abValues.Length); 
							uiError = sendStreamData( (uint)ProtocolOpCodes.OPCODE_CMD_DATA, paCorrData, uiTimeout );
						}
					}
					// Returns the first nonzero error from the steps above, or 0.
					return WriteQueuedXmlLogOnError(uiError);
				} else 
				{
                    // No usable table came out of the XML, so the error is both raised and
                    // returned.
                    m_oEventThread.ErrorNotify((uint)ErrorMessage.ERR_XML_ERROR, "XML error: Unrecognized file format in sendCorrectionData( ). ");
                    return WriteQueuedXmlLogOnError((uint)ErrorMessage.ERR_XML_ERROR);
				}
			} catch (Exception e) {
				// Send-phase exceptions are logged with the XML text and mapped to
				// ERR_SENDING_CORR_TABLE.
				LorneLor.CommonLib.General.Logging.Instance.Log (0, "SMCSession.sendCorrectionData() - Error_Exception= \n" + e.Message + "\n" + strFileXML);
				return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_SENDING_CORR_TABLE );
			}
		}

        /// <summary>
        /// Overloaded sendCorrectionData that passes all 3 rotational axis and a Z offset parameter
        /// </summary>
        public uint sendCorrectionData( uint uiTableID, string strCorrTableFileName, 
                                        double dScaleX, double dScaleY, double dRotationX, double dRotationY, double dRotationZ, 
                                        double dDx, double dDy, double dDz, uint uiTimeout, bool bWaitForACK)
        {
            // Three-axis variant: X and Y rotation plus a Z offset are handed to a TransformTable
            // overload, and Z rotation goes into the 2D matrix. The translations are first
            // multiplied by the table's K factors.
            LorneLor.CommonLib.General.Logging.Instance.Log (2, "SMCSession.sendCorrectionData() called." + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
			string strFileXML = "";
			int   iRevision = 0;
			// Either filled by ConvertScanlabFile or parked and restored by the XML scan below.
			CorrTableReader oTableData = new CorrTableReader ();
			
			try {
				if ( System.IO.Path.GetExtension(strCorrTableFileName).ToLower().CompareTo (".xml") == 0 )    
				{
                    System.IO.StreamReader srCorrTableFile;
                    srCorrTableFile = new System.IO.StreamReader(strCorrTableFileName);

					//Read the entire file into a string
					strFileXML = srCorrTableFile.ReadToEnd ();
					srCorrTableFile.Close ();
					logXmlJobs(strFileXML);
					// As in the scale overload, the abort flag is checked only on the XML path,
					// before parsing.
					if (WaitForAbort)
					{
						return WriteQueuedXmlLogOnError( (uint)ErrorMessage.ERR_ABORTING );
					}
					// Set up an xml reader to read desired table params.
					System.Xml.XmlTextReader oReader = new System.Xml.XmlTextReader (new System.IO.StringReader (strFileXML));
					oReader.XmlResolver = null;
					CorrTableReader oXmlTable = oTableData;
					oTableData = null;
					while (oReader.Read ()) {
						if (oReader.NodeType == System.Xml.XmlNodeType.Element) {
							if (oReader.Name == "Data") {
								string attrType = oReader.GetAttribute ("type");
								string attrRev	= oReader.GetAttribute ("rev");
								try {
									// Takes the first character of rev; a failure sets revision 1,
									// so no factors are stored.
									iRevision = System.Convert.ToInt32(attrRev.Substring(0,1));
								} catch {
									iRevision = 1;
								}
							
								if (0 < attrType.Length && attrType.CompareTo (((BaseConfig)new CorrTableReader ()).Type) == 0 && null != oXmlTable) {
									oTableData = oXmlTable;
									((IBaseXmlReader)oTableData).FromXML (strFileXML);
									if (iRevision>1) {
										uint uiHead = uiTableID & 0x0FF;
										// Low byte 1 or 3 fills slot 1; all other values fill slot
										// 2.
										if (uiHead == 1 || uiHead == 3) {
											oMarkJumpParams.CalFactors.XKFactor1=oTableData.KFactor;	
											oMarkJumpParams.CalFactors.YKFactor1=oTableData.YKFactor;
											oMarkJumpParams.CalFactors.ZKFactor1=oTableData.ZKFactor;
										}
										else {
											oMarkJumpParams.CalFactors.XKFactor2=oTableData.KFactor;
											oMarkJumpParams.CalFactors.YKFactor2=oTableData.YKFactor;	
											oMarkJumpParams.CalFactors.ZKFactor2=oTableData.ZKFactor;
										}
									
										oMarkJumpParams.dfXWorkingDistance = oTableData.RefSurfaceToWorkSurfaceDistInMm + oTableData.YMirrorToRefSurfaceDistInMm + oTableData.XYMirrorDistInMm;
										oMarkJumpParams.dfYWorkingDistance = oTableData.RefSurfaceToWorkSurfaceDistInMm + oTableData.YMirrorToRefSurfaceDistInMm;			
										oMarkJumpParams.dfHeadLcy = 0 ;
										oMarkJumpParams.dfHeadLxy = 0 ;
									}
								}
								break;
							}
						}
					}
				}
                else if ( System.IO.Path.GetExtension(strCorrTableFileName).ToLower().CompareTo (".ctb") == 0 )    
                {
                    System.IO.FileStream fs = System.IO.File.Open(strCorrTableFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                    System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
                    byte[] tmpBuffer = br.ReadBytes((int)br.BaseStream.Length);
                    br.Close ();
                    fs.Close ();
                    // A conversion failure rejects the table without sending anything.
                    if (0 != ConvertScanlabFile (tmpBuffer, ref oTableData)) {
                        return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_CORR_TABLE_INVALID );
                    }
                }
                else
                {
                    LorneLor.CommonLib.General.Logging.Instance.Log (0, 
                            "SMCSession.sendCorrectionData() ERROR opening file: " + strCorrTableFileName + 
                            LorneLor.CommonLib.ConstantValues.Constants.LF + "");
                    // Unknown extensions are rejected without opening the file.
                    return WriteQueuedXmlLogOnError( (uint)ErrorMessage.ERR_UNRECOGNIZED_FILE_FORMAT );
                }
			}
			catch (Exception e)
			{
				LorneLor.CommonLib.General.Logging.Instance.Log (0, 
                        "SMCSession.sendCorrectionData() ERROR opening file: " + strCorrTableFileName + 
                        LorneLor.CommonLib.ConstantValues.Constants.LF + "" + e.Message);
				// Read or parse exceptions, such as a missing file, are reported as an
				// unrecognized format.
				return WriteQueuedXmlLogOnError( (uint)ErrorMessage.ERR_UNRECOGNIZED_FILE_FORMAT );
			}

			try 
			{
				byte[] paCorrData = null;
				if (null != oTableData) 
				{
					uint uiError;
					// Offsets are converted by the per-axis K factors loaded from the table, e.g.
					// dDx = 0.5 with KFactor 2000 gives 1000. These products only exist after
					// parsing, so this must follow the read phase.
					double dOffX = dDx * oTableData.KFactor;
					double dOffY = dDy * oTableData.YKFactor;
					double dOffZ = dDz * oTableData.ZKFactor;
					Matrix oBuild = new Matrix();
					oBuild.SetToIdentity();			
					// Only Z rotation and the X/Y terms go into the matrix; X/Y rotation and the Z
					// offset are passed separately below.
					oBuild.ModifyMatrix(dScaleX, dScaleY, dOffX, dOffY, dRotationZ);  
					
					//Apply transform matrix here, pass x and y scale params to transfomtable method
					CorrTableReader oNewTable = new CorrTableReader();
					// The freshly constructed reader is replaced by the transformed table returned
					// here.
					oNewTable = oTableData.TransformTable(oTableData, oBuild, dRotationX, dRotationY, dOffZ);

					///////////Prepare Parameter Command 
					paCorrData = new byte[4];
					byte[] abValues;					
					//**********  SET CORRECTION TABLE ID ***************
					ushort usValue = 0;	
					ushort usPrivUpper = (ushort) ((ushort)uiTableID & 0xFF00);
					ushort usPrivLower = (ushort) ((ushort)uiTableID & 0x00FF);
					
					//Dynamic tables require an ID offset to use available expriss commands
					if (usPrivLower <= 1) {
						usPrivLower = 0;
					}
					else if (usPrivLower <= 4) {
						usPrivLower -= 1;
					}
					
					usValue = (ushort) (usPrivLower | usPrivUpper);	

					// 20-bit data is accepted on eFm3000 as is and on eFm4000 after ×16 scaling;
					// 24-bit data only on eFm4000. Any other units clear bit 8.
					if (oTableData.CorrTableActuatorUnits == ActuatorUnits.BITS20) {
						if ( oMarkJumpParams.ControllerType == ControllerType.eFm3000 ) {
							usValue |= (0x1 << 8);
						} 
						else if ( oMarkJumpParams.ControllerType == ControllerType.eFm4000 ) {
							scaleCorrData( ActuatorUnits.BITS20, ActuatorUnits.BITS24, ref oTableData );
							usValue |= (0x1 << 8);
						}
						else {
							LorneLor.CommonLib.General.Logging.Instance.Log (0, "20-bit correction data is not valid for this EC1000 controller configuration" + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
							return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_CORR_TABLE_INVALID );
						}
                    } else if (oTableData.CorrTableActuatorUnits == ActuatorUnits.BITS24) {
                        if (oMarkJumpParams.ControllerType == ControllerType.eFm4000) {
                            usValue |= (0x1 << 8);
                        } else {
                            LorneLor.CommonLib.General.Logging.Instance.Log(0, "24-bit correction data is not valid for EC1000 controllers" + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
                            return WriteQueuedXmlLogOnError((uint)CommonLib.General.ErrorMessage.ERR_CORR_TABLE_INVALID);
                        }
					} else {
						usValue &= unchecked((ushort)~(0x1 << 8));	
					}
					// The logged ID is one above the value sent.
					LorneLor.CommonLib.General.Logging.Instance.Log (0, "Setting Corr Table ID " + (System.Convert.ToString(usValue + 1)) + LorneLor.CommonLib.ConstantValues.Constants.LF + "");
					abValues = System.BitConverter.GetBytes( (ushort)ProtocolOpCodes.OPCODE_PARAM_CMD ); 
					System.Array.Copy(abValues, 0, paCorrData, 0, abValues.Length); 
					abValues = System.BitConverter.GetBytes( usValue ); 
					System.Array.Copy(abValues, 0, paCorrData, 2, abValues.Length); 
					//Send parameter command to set correction table ID for this data
					if ( 0 != (uiError = sendStreamData( (uint)ProtocolOpCodes.OPCODE_CMD_DATA, paCorrData, uiTimeout ) ) ) 
					{
						return WriteQueuedXmlLogOnError(uiError);
					}					
					
					//Just use the max value for buffer size
					paCorrData = new byte[oTableData.TotalPoints * 3 * 8];
					int iCount=0;
					int	iSkip=0;
					int	iUsed=0;
					oNewTable.ProcessCorrectionData(oNewTable,ref paCorrData,out iCount,ref iSkip,out iUsed);
					
					uiError = sendStreamData( (uint)ProtocolOpCodes.OPCODE_DYN_CORR_SETTABLE, paCorrData, uiTimeout );
					// Calibration factors follow the table only for XML revision 2 or above.
					if (uiError==0 && iRevision>1) {
						oMarkJumpParams.CalFactors.ID = (uint) CmdOpCodes.Constants.WRITE_MARKJUMP_CALFACTORS_OPCODE;
						
						uiError = sendPriorityData(
							oMarkJumpParams.CalFactors.ToBytes(oMarkJumpParams.ControllerType == ControllerType.eFm4000) ,false,uiTimeout);
					}
					if ( 0 == uiError ) {//Do not use for EC1000
						// After the remap, 0 or 2 picks head 0 or head 1. Other IDs skip the
						// offset command.
						if ((0 == usPrivLower) || (2 == usPrivLower)) {
							int iHead		=	((2 == usPrivLower) ? 1 : 0);
							ushort ushDivID	=	(ushort) iHead;
							LorneLor.CommonLib.General.Logging.Instance.Log (0, String.Format("Setting offset for head {0}: X = {1}, Y = {2}", ushDivID,  oTableData.XOffset, oTableData.YOffset ) + "\r\n");
							//SET NEW OFFSETS
							abValues = System.BitConverter.GetBytes( (ushort)CmdOpCodes.Constants.SET_DYN_CORR_HEAD_OFFSETS_OPCODE ); 
							System.Array.Copy(abValues, 0, paCorrData, 0, abValues.Length); 
							abValues = System.BitConverter.GetBytes( ushDivID ); 
							System.Array.Copy(abValues, 0, paCorrData, 2, abValues.Length); 
							abValues = System.BitConverter.GetBytes(  oTableData.XOffset ); 
							System.Array.Copy(abValues, 0, paCorrData, 4, abValues.Length); 
							abValues = System.BitConverter.GetBytes(  oTableData.YOffset); 
							System.Array.Copy(abValues, 0, paCorrData, 8, abValues.Length); 
							abValues = System.BitConverter.GetBytes(  oTableData.ZOffset); 
							System.Array.Copy(abValues, 0, paCorrData, 12, abValues.Length); 
							uiError = sendStreamData( (uint)ProtocolOpCodes.OPCODE_CMD_DATA, paCorrData, uiTimeout );
						}
					}

					// Returns 0 on full success, otherwise the first failing code.
					return WriteQueuedXmlLogOnError(uiError);
				} 
				else 
				{
                    // Only the XML path can leave oTableData null, when no Data element with the
                    // expected type was found.
                    m_oEventThread.ErrorNotify((uint)ErrorMessage.ERR_XML_ERROR , "XML error: Unrecognized file format in sendCorrectionData( ). ");
                    return WriteQueuedXmlLogOnError((uint)ErrorMessage.ERR_XML_ERROR);
				}
			} catch (Exception e) {
				// Send-phase exceptions become ERR_SENDING_CORR_TABLE.
				LorneLor.CommonLib.General.Logging.Instance.Log (0, "SMCSession.sendCorrectionData() - Error_Exception= \n" + e.Message + "\n" + strFileXML);
				return WriteQueuedXmlLogOnError( (uint)ErrorMessage.ERR_SENDING_CORR_TABLE);
			}
		}
		


		/// <summary>
		/// Reads the whole file, then chooses the opcode from its extension. The file is opened
		/// before the extension is checked, and exceptions from opening or reading are not caught
		/// here, so they propagate to the caller.
		/// </summary>
		public uint sendJobData ( string	strStorageName, 
			uint	uiTimeout )
		{
			LorneLor.CommonLib.General.Logging.Instance.Log (2, "SMCSession.sendJobData () called." + LorneLor.CommonLib.ConstantValues.Constants.LF + "");

			System.IO.FileStream fs             = new System.IO.FileStream(strStorageName, System.IO.FileMode.Open, System.IO.FileAccess.Read );
            System.IO.BinaryReader br = new System.IO.BinaryReader(fs);
			// The length is cast to int, so only files whose size fits in an int are read.
			byte[] jobBytes				        = br.ReadBytes((int) fs.Length);
			br.Close ();
			fs.Close ();

			// EndsWith is case-sensitive here, so "JOB.WLB" falls through to
			// ERR_INVALID_FILE_TYPE.
			if ( strStorageName.EndsWith( ".wlb" ) == true )
			{
				// .wlb content goes out under the generic command-data opcode.
				return WriteQueuedXmlLogOnError( sendStreamData( (uint)ProtocolOpCodes.OPCODE_CMD_DATA, jobBytes, uiTimeout ) );
			}
			else if((strStorageName.EndsWith( ".job" ) == true) || (strStorageName.EndsWith( ".psl" ) == true))
			{
				// .job and .psl files share the job-data opcode.
				return WriteQueuedXmlLogOnError( sendStreamData( (uint)ProtocolOpCodes.OPCODE_JOB_DATA, jobBytes, uiTimeout ) );
			}
			else if( strStorageName.EndsWith( ".lsj" ) == true)
			{
				// .lsj files use ScriptJobDataOpCode, a member of this class rather than a
				// protocol enum value.
				return WriteQueuedXmlLogOnError( sendStreamData( ScriptJobDataOpCode, jobBytes, uiTimeout ) );
			}
			else
			{
				// Any other extension returns ERR_INVALID_FILE_TYPE without sending anything.
				return WriteQueuedXmlLogOnError( (uint)CommonLib.General.ErrorMessage.ERR_INVALID_FILE_TYPE );
			}
		}

		#endregion

	}
}
