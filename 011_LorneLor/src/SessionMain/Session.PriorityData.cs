using System;
using System.IO;
using System.Text;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using System.Runtime.InteropServices;

using LorneLor.CommonLib.Protocol;
using LorneLor.CommonLib.General;
using LorneLor.SessionUtils;


namespace LorneLor.SessionMain
{
	public sealed partial class Session : IRenbetixSession
	{
		#region PUBLIC FUNCTIONS
	
	

		/// <summary>
		/// Sends Priority Data packages with timeout.
		/// </summary>
		/// <param name="strData">PriorityData string</param>
		/// <param name="uiTimeout">Timeout (ms).</param>
		public uint sendPriorityData(string strData, uint uiTimeout)
		{
			// Every exit from this method, success or failure, passes its status through
			// WriteQueuedXmlLogOnError. Parse failures return 15, an Update with no files returns
			// 9, and an exception returns 23. Send results are returned unchanged.
			try
			{
				// Only the Offsets, RTTransform2D and RTTransformMatrix cases use this job object,
				// to convert their lengths into bits before encoding.
				AtJob oAtJob = new AtJob(this);
				
				// Initialize send byte array.
				byte[] byteData = new byte[0];

				// Create Priority reader and parse strData into Priority class.
				AtPriority oBaseData = new AtPriority();
				// This first parse only picks the message ID. Each case below parses the whole
				// string again into its own typed object.
				PriorityIDs oPriorityID = oBaseData.FromXML(strData);

				Logging.Instance.Log(3, "\nSMCSession.sendPriorityData(" + oPriorityID.ToString() + ") called.\n");


				// Switch for data objects.
				switch (oPriorityID)
				{
						// Abort
					case PriorityIDs.Abort:
						// Create AtAbort object and parse XML.
						AtAbort oAtAbort = new AtAbort();
						// Every case follows the same order: parse, report 15 on failure, encode
						// to bytes, then set WaitForAbort. The send after the switch reads
						// WaitForAbort, so it must be set before the break.
						if (!oAtAbort.FromXML(strData))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Abort.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtAbort.ToBytes();

						// Check if local wait specified.
						if (oAtAbort.Reason == AbortReason.Normal)
						{
							// Set local abort.
							WaitForAbort = true;
						}

						// A non-Normal abort leaves WaitForAbort at whatever the previous message
						// set. Such an abort can still take the wait-and-acknowledge path if an
						// earlier abort had set it to true.
						break;

					case  PriorityIDs.Suspend:
						// Create AtSuspend object and parse XML.
						AtSuspend oAtSuspend = new AtSuspend();
						if (!oAtSuspend.FromXML(strData))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Suspend.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtSuspend.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.Resume:
						// Create AtResume object and parse XML.
						AtResume oAtResume = new AtResume();
						if (!oAtResume.FromXML(strData))	
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Resume.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData =  oAtResume.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.Registers:
						// Create Registers object and parse XML.
						AtRegisters oAtRegisters = new AtRegisters();
						// The Raw flag is copied to the event thread before sending. That way the
						// reply is converted according to this request and not the previous one.
						if (!oAtRegisters.FromXML(strData))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg GetRegisters.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Update Raw flag for conversion.
						m_oEventThread.Raw = oAtRegisters.Raw; 

						// Get data bytes.
						byteData = oAtRegisters.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.GetCalFactors:
						// Create AtCalFactors object and parse XML.
						AtCalFactors oAtCalFactorsQ = new AtCalFactors();
						if (!oAtCalFactorsQ.FromXML(strData))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg GetCalFactors.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtCalFactorsQ.MessageIDToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.SetCalFactors:
						// Create AtCalFactors object and parse XML.
						AtCalFactors oAtCalFactorsS = new AtCalFactors();
						// Encoding depends on the controller type: the flag is true only for RTC6.
						// The parsed factors are stored in the session params only after they
						// encode, and only when the XML parsed.
						if (!oAtCalFactorsS.FromXML(strData))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg SetCalFactors.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}
						else
						{
							// Get data bytes.
							byteData = oAtCalFactorsS.ToBytes(oMarkJumpParams.ControllerType == ControllerType.RTC6);

							// Update local params.
							oMarkJumpParams.CalFactors = oAtCalFactorsS;
						}

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.Interlocks:
						// Create AtInterlocks object and parse XML.
						AtInterlocks oAtInterlocks = new AtInterlocks();
						if (!oAtInterlocks.FromXML(strData, out strErrorMsg))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Interlocks " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtInterlocks.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.SetInterlocksPolarity:
						// Create AtInterlocksPolarity object and parse XML.
						AtInterlocksPolarity oAtInterlocksPolarity = new AtInterlocksPolarity();
						if (!oAtInterlocksPolarity.FromXML(strData, out strErrorMsg))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Interlocks " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtInterlocksPolarity.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.SetAllDigitalInputsToEstop:
						// Create AtDigitalInputs object and parse XML.
						AtDigitalInputs oAtDigitalInputs = new AtDigitalInputs();
						if (!oAtDigitalInputs.FromXML(strData, out strErrorMsg))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Interlocks " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtDigitalInputs.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					// Offsets are not sent as their own message. They are re-encoded as an
					// RTTransform2D with the converted X and Y.
					case PriorityIDs.Offsets:
						// Create AtOffset object and parse XML.
						AtOffsets oAtOffsets = new AtOffsets();
						if (!oAtOffsets.FromXML(strData, out strErrorMsg))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Offsets " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Destructure offsets.
						double dOffsetX = oAtOffsets.XOffset;
						double dOffsetY = oAtOffsets.YOffset;
						// Z is converted along with X and Y, but only Dx and Dy are carried into
						// the transform that is sent.
						double dOffsetZ = oAtOffsets.ZOffset;
	
						// Convert lens offset default unit into bits.
						oAtJob.ConvertUnitsToBits(ref dOffsetX, ref dOffsetY, ref dOffsetZ, true);

						// Create and populate return message
						// NOTE!! RTTransform2D IS NOT AN ERROR.  THIS IS THE MESSAGE THAT IS
						// ACTUALLY SENT TO UPDATE THE OFFSETS.
						AtRTTransform2D oAtRTTransform2D = new AtRTTransform2D();
						// The values are cut from double to float. Bit counts beyond about seven
						// significant digits lose precision.
						oAtRTTransform2D.Dx = (float)dOffsetX;
						oAtRTTransform2D.Dy = (float)dOffsetY;

						// Get data bytes.
						byteData = oAtRTTransform2D.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;


					case PriorityIDs.Transform:
						// Create Transformobject and parse XML.
						AtTransform oAtTransform = new AtTransform();
						if (!oAtTransform.FromXML(strData, out strErrorMsg))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Transform " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtTransform.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					// Restart raises a disconnect event to listeners before the packet is actually
					// sent. Listeners are told even if the send later fails.
					case PriorityIDs.Restart:
						// Create AtRestart object and parse XML.
						AtRestart oAtRestart = new AtRestart();
						if (!oAtRestart.FromXML(strData))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Restart.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtRestart.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						// Throw disconnect event to close out listeners.
						if (OnConnectionEvent != null)
							OnConnectionEvent(remoteIPAddress, false);

						break;

					case PriorityIDs.StopCurrentSequence:
						// Create AtStopCurSeq object and parse XML.
						AtStopCurSeq oAtStopCurSeq = new AtStopCurSeq();
						if (!oAtStopCurSeq.FromXML(strData))	
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg StopCurrentSequence.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtStopCurSeq.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.StopAllSequences:
						// Create AtStopAllSeq object and parse XML.
						AtStopAllSeq oAtStopAllSeq = new AtStopAllSeq();
						if (!oAtStopAllSeq.FromXML(strData))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg StopAllSequences.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtStopAllSeq.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					// Flush does not break to the common send. It passes true directly, so it
					// always runs inline and is also sent on the data channel, whatever
					// WaitForAbort holds. It waits for an acknowledgement only if its bytes start
					// with the Abort ID.
					case PriorityIDs.Flush:
						// Create AtFlush object and parse XML.
						AtFlush oAtFlush = new AtFlush();
						if (!oAtFlush.FromXML(strData))	
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Flush.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}
						else
						{
							// The counter is pre-incremented, so the first flush of a session
							// carries index 1. The same counter is written to the log when the
							// data channel is used.
							oAtFlush.IndexFlush = ++IndexFlush;

							// Get data bytes.
							byteData = oAtFlush.ToBytes();

							// Set local wait for abort to false.
							WaitForAbort = false;
						}

						// Send Flush priority msg ignoring WaitForAbort.
						return WriteQueuedXmlLogOnError(sendPriorityData(byteData, true, uiTimeout));


					case PriorityIDs.RTTransform2D:
						// Create AtRTTransform2D object and parse XML.
						AtRTTransform2D oAtRTTransform2DReq = new AtRTTransform2D();
						if (!oAtRTTransform2DReq.FromXML(strData, out strErrorMsg))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg RTTransform2D " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Destructure transform data.
						double dDxReq = oAtRTTransform2DReq.Dx;
						double dDyReq = oAtRTTransform2DReq.Dy;
						// There is no Z in a 2D transform. A zero Z is passed only to satisfy the
						// conversion signature and is then discarded.
						double dDZ = 0;

						// Convert job transform default unit into bits.
						oAtJob.ConvertUnitsToBits(ref dDxReq, ref dDyReq, ref dDZ, true);

						// Store back job values.
						oAtRTTransform2DReq.Dx = (float)dDxReq;
						oAtRTTransform2DReq.Dy = (float)dDyReq;

						// Get data bytes.
						byteData = oAtRTTransform2DReq.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.RTTransformMatrix:
						// Create AtRTTransformMatrix object and parse XML.
						AtRTTransformMatrix oAtRTTransformMatrixReq = new AtRTTransformMatrix();
						if (!oAtRTTransformMatrixReq.FromXML(strData, out strErrorMsg))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg RTTransformMatrix " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Destructure transform data.
						double dDxReqMatrix = oAtRTTransformMatrixReq.Dx;
						double dDyReqMatrix = oAtRTTransformMatrixReq.Dy;
						// Only Dx and Dy of the matrix message are converted to bits. The rest of
						// its fields are sent as parsed.
						double dDZMatrix = 0;

						// Convert job transform default unit into bits.
						oAtJob.ConvertUnitsToBits(ref dDxReqMatrix, ref dDyReqMatrix, ref dDZMatrix, true);

						// Store back job values.
						oAtRTTransformMatrixReq.Dx = (float)dDxReqMatrix;
						oAtRTTransformMatrixReq.Dy = (float)dDyReqMatrix;

						// Get data bytes.
						byteData = oAtRTTransformMatrixReq.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;


					case PriorityIDs.License:
						// Create AtLicense object and parse XML.
						AtLicense oAtLicense = new AtLicense();
						if (!oAtLicense.FromXML(strData))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg GetLicense " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtLicense.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;


					case PriorityIDs.LicenseFile:
						// Create AtLicenseFile object and parse XML.
						AtLicenseFile oAtLicenseFile = new AtLicenseFile();
						if (!oAtLicenseFile.FromXML(strData))	
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg LicenseFile " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtLicenseFile.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;


					case PriorityIDs.DataRequest:
						// Create AtDataRequest object and parse XML.
						AtDataRequest oAtDataRequest = new AtDataRequest();
						if (!oAtDataRequest.FromXML(strData))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg DataRequest " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtDataRequest.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.SendCommand:
						// Create AtSendCommand object and parse XML.
						AtSendCommand oAtSendCommand = new AtSendCommand();
						if (!oAtSendCommand.FromXML(strData))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg SendCommand " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtSendCommand.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.ExecuteJob:
						// Create AtExecuteJob object and parse XML.
						AtExecuteJob oAtExecuteJob = new AtExecuteJob();
						if (!oAtExecuteJob.FromXML(strData, out strErrorMsg))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg ExecuteJob " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtExecuteJob.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.DFMHome:
						// Create AtDFMHome object and parse XML.
						AtDFMHome oAtDFMHome = new AtDFMHome();
						if (!oAtDFMHome.FromXML(strData, out strErrorMsg))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg DFMHome " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtDFMHome.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.DFMSetPos:
						// Create AtDFMSetPos object and parse XML.
						AtDFMSetPos oAtDFMSetPos = new AtDFMSetPos();
						if (!oAtDFMSetPos.FromXML(strData, out strErrorMsg))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg DFMSetPos " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtDFMSetPos.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.PowerScale:
						// Create AtPowerScale object and parse XML.
						AtPowerScale oAtPowerScale = new AtPowerScale();
						if (!oAtPowerScale.FromXML(strData, out strErrorMsg))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg PowerScale " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtPowerScale.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.Update:
						// Create AtUpdate object and parse XML.
						AtUpdate oAtUpdate = new AtUpdate();

						// Parse XML.
						string[] oFileList;

						// The file names come back separately from parsing. They are added to the
						// message one at a time, in list order, before encoding.
						if (!oAtUpdate.FromXML(strData, out oFileList, out strErrorMsg))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg Update " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}


						// Check for files.
						if( oFileList.Length == 0 )
						{
							// Throw event.
							m_oEventThread.ErrorNotify(9, "XML error: File name not present " + strErrorMsg);

							// Prepare appropriate error value.
							return WriteQueuedXmlLogOnError(9);
						}


						// Append package files.
						for (int i = 0; i < oFileList.Length; i++)
						{
							// Files are added after the empty-list check, so a message with zero
							// files is never encoded.
							oAtUpdate.Add(oFileList[i]);
						}


						// Get data bytes.
						byteData = oAtUpdate.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.SyncFileSystem:
						// Create SyncFileSystem object and parse XML.
						SyncFileSystem oSyncFS = new SyncFileSystem();
						if (!oSyncFS.FromXML(strData))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg SyncFileSystem.");

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oSyncFS.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.StartLogging:
						// Create StartLogging object and parse XML.
						StartLogging oStartLogging = new StartLogging();
						if (!oStartLogging.FromXML(strData, out strErrorMsg))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg StartLogging: " + strErrorMsg);
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oStartLogging.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.StopLogging:
						// Create StopLogging object and parse XML.
						StopLogging oStopLogging = new StopLogging();
						if (!oStopLogging.FromXML(strData, out strErrorMsg))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg StopLogging: " + strErrorMsg);
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oStopLogging.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.LIIMessageReader:
						// Create L-II Message reader and parse XML.
						LIIMessageReader oLIIRequested = new LIIMessageReader();
						if (!oLIIRequested.FromXML(strData, out strErrorMsg))
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error in the L-II Message: " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oLIIRequested.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.WriteDigital:
						// Create WriteDigital object and parse XML.
						AtWriteDigital oAtWriteDigital = new AtWriteDigital();
						if (!oAtWriteDigital.FromXML(strData, out strErrorMsg))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg WriteDigital " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oAtWriteDigital.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;

					case PriorityIDs.SetSMCTime:
						// Create SetSMCTime object and parse XML.
						SetSMCTime oSetSMCTime = new SetSMCTime();
						if (!oSetSMCTime.FromXML(strData, out strErrorMsg))		
						{
							// Throw event.
							m_oEventThread.ErrorNotify(15, "XML error: Invalid format in Priority msg SetSMCTime: " + strErrorMsg);

							// Prepare appropriate error value.
							// the only acceptable error is a XML Error o'rama.
							return WriteQueuedXmlLogOnError(15);
						}

						// Get data bytes.
						byteData = oSetSMCTime.ToBytes();

						// Set local wait for abort to false.
						WaitForAbort = false;

						break;


					// IDs without a case here are rejected with status 15 and are never sent.
					default :
						m_oEventThread.ErrorNotify(15, "XML error: Unrecognized or Obsolete Priority Msg ID ");

						// Prepare appropriate error value.
						// the only acceptable error is a XML Error o'rama.
						return WriteQueuedXmlLogOnError(15);
				}


				// Seems awkward but put this down here due to priority and abort packets fighting.
				return WriteQueuedXmlLogOnError(sendPriorityData(byteData, WaitForAbort, uiTimeout));
			}
			catch (Exception e) 
			{
				// An exception in parsing, encoding or sending is logged at level 0 and turned
				// into status 23.
				Logging.Instance.Log(0, "SMCSession.sendPriorityData() - Error_Exception= \n" + e.Message + "\n");
				return WriteQueuedXmlLogOnError(23);
			}
		}

		/// <summary>
		/// Unlike the XML path, this overload never resets WaitForAbort. A non-Normal abort is sent
		/// with whatever value the field already held.
		/// </summary>
		private uint sendPriorityData(AtAbort poData, uint uiTimeout)
		{
			byte[] byteData = poData.ToBytes();

			// Set local wait for abort on a normal abort.
			if (poData.Reason == AbortReason.Normal)
				WaitForAbort = true;

			
			return sendPriorityData(byteData, WaitForAbort, uiTimeout);
		}

		/// <summary>
		/// Passing false sends these bytes through the Invoke path and never waits for an abort
		/// acknowledgement.
		/// </summary>
		private uint sendPriorityData(byte[] pbyteData, uint uiTimeout)
		{
			return sendPriorityData(pbyteData, false, uiTimeout);
		}

		/// <summary>
		/// Sends Priority Data.
		/// </summary>
		/// <param name="pbyteData">Data buffer to send</param>
		/// <param name="pbWaitForAbort">True to wait for Abort after sending.</param>
		/// <param name="uiTimeout">Timeout (ms).</param>
		private uint sendPriorityData(byte[] pbyteData, bool pbWaitForAbort, uint uiTimeout)
		{
			// For uninvoke.
			ManualResetEvent oManualEvent = new ManualResetEvent(false);
			// The order of this list is a contract with InvokeSendPriorityData, which reads event,
			// data, flag and timeout at indexes 0 to 3.
			ArrayList lstParams  = new ArrayList();
			lstParams.Add(oManualEvent);
			lstParams.Add(pbyteData);
			lstParams.Add(pbWaitForAbort);
			lstParams.Add(uiTimeout);

			// Only sends that do not wait for an abort are handed to another thread. When the
			// invoke itself fails, the send runs inline on the caller's thread instead of being
			// dropped. Abort waits always run inline.
			if(pbWaitForAbort == false)
			{
				// Wait execution in a method called by other thread.
				InvokeState oState = Invoke(new ThreadStart(InvokeSendPriorityData), lstParams , oManualEvent, uiTimeout);

				// Check for timeout.
				if (oState == InvokeState.Timeout)
				{
					// A timeout returns 24 while the invoked send may still be running. Its later
					// result still lands in m_uiInvokeStatus.
					return 24u;
				}

				// Check for invoke error.
				if (oState == InvokeState.InvokeFailed)
				{
					return internalSendPriorityData(pbyteData, pbWaitForAbort, uiTimeout);
				}
			}
			else
				return internalSendPriorityData(pbyteData, pbWaitForAbort, uiTimeout);


			// Get return value from internal method.
			return m_uiInvokeStatus;
		}


		/// <summary>
		/// Runs on the invoked thread. Its parameters are found by that thread's managed ID, so
		/// they must be stored under the ID of the thread that executes this method.
		/// </summary>
		void InvokeSendPriorityData()
		{
			// Get parameters.
			ArrayList lstParams = m_lstParameters[ Thread.CurrentThread.ManagedThreadId ] as ArrayList;
			ManualResetEvent oManualEvent = (ManualResetEvent)lstParams[0];
			byte[] pbyteData = (byte[])lstParams[1];
			bool pbWaitForAbort = (bool)lstParams[2];
			// The timeout is unboxed as uint. Storing any other numeric type at index 3 would
			// throw an invalid cast.
			uint uiTimeout = (uint)lstParams[3];

			// Execute internal command.
			uint uiStatus = internalSendPriorityData(pbyteData, pbWaitForAbort, uiTimeout);

			// Set return value.
			m_uiInvokeStatus = uiStatus;

			// Send confirmation to invoke thread.
			oManualEvent.Set();
		}



		/// <summary>
		/// Sends Priority Data.
		/// </summary>
		/// <param name="pbyteData">Data buffer to send</param>
		/// <param name="pbWaitForAbort">True to wait for Abort after sending.</param>
		/// <param name="uiTimeout">Timeout (ms).</param>
		private uint internalSendPriorityData(byte[] pbyteData, bool pbWaitForAbort, uint uiTimeout)
		{
			// The post-increment gives each call its own number for the log. sendData reads the
			// counter minus one to tag its own log lines with the same number.
			int iThisCopyOfSendPriorityData = m_threadCnt++;
			Logging.Instance.Log(3, "SMCSession.sendPriorityData() called. " + iThisCopyOfSendPriorityData.ToString() + "\n");
			try 
			{
				// Check for data to send.
				if (  pbyteData == null || pbyteData.Length == 0 )
				{
					Logging.Instance.Log(3, "SMCSession.sendPriorityData() - No data to send. Return success.\n");
					// An empty or null buffer counts as success with nothing written, and no
					// acknowledgement is awaited.
					return 0u;
				}


				// Create a data-action packet to hold the command byte array.
				ActionData oActionData = new ActionData();
				oActionData.ActionContent = pbyteData;


				Logging.Instance.Log(3, "SMCSession.sendPriorityData() - Attempt send (priority channel).\n");
				// Send a packet containing send command.
				uint error = sendData(tcpPriorityChannel, tcpPriorityStream, 3u, oActionData.ToBytes(), uiTimeout);
				// Status 2 means the write itself threw. The keep-alive thread is then stopped and
				// dropped, but no reconnect is tried for this status.
				if ((error == 2u) && (m_oAliveThread != null) )
				{
					m_oAliveThread.StopThread();
					m_oAliveThread = null;
				}
	

					// If connection lost or broken, try to
					//		re-connect and resend one more time.
	
				// if connection lost or broken, then reconnect (test exercise) and send again.
				if (error == 3u)
				{
					Logging.Instance.Log("SMCSession.sendPriorityData() - error = {0}.  Retry connection.\n", (int)error);
				
					if ( this.TryConnect(ref tcpPriorityChannel, ref tcpPriorityStream, this.LocalIPAddress, this.RemoteIPAddress, this.RemoteIPPort + 1) )
					{
						Logging.Instance.Log("SMCSession.sendPriorityData() - Connected.  Re-attempt send.\n");
						error = sendData(tcpPriorityChannel, tcpPriorityStream, 3u, oActionData.ToBytes(), uiTimeout);
					}
					else
					{
						Logging.Instance.Log("SMCSession.sendPriorityData() - connection failed.\n");
					}
				}
			

					// Send data on separate data channel in parallel.

	
					// Wait for Abort Data Action to be acknowledged.
				if (error == 0u & pbWaitForAbort && ((int)PriorityIDs.Abort == BitConverter.ToInt32(oActionData.ToBytes(), 0)))
				{
					Logging.Instance.Log(3, "SMCSession.sendPriorityData() - Attempt ACK.\n");
					// The acknowledgement result replaces the send status. A failed
					// acknowledgement skips the data-channel step below.
					error = receiveAck(tcpPriorityChannel, tcpPriorityStream, uiTimeout);
					Logging.Instance.Log(3, "SMCSession.sendPriorityData() - Return from ACK = {0}\n", (int)error);
				}


	
				// After a successful priority send, the same action bytes are also sent on the
				// data channel. That status becomes the final result.
				if (error == 0u & pbWaitForAbort)
				{
					// Send Abort command.
					Logging.Instance.Log(3, "\nSMCSession.sendPriorityData() - Attempt send (data channel)= " + IndexFlush + "\n");
					uint dataChannelStatus = sendData(tcpDataChannel, tcpDataStream, 3u, oActionData.ToBytes(), uiTimeout);
					// Both 2 and 3 trigger a reconnect of the data channel. Only status 3 is
					// followed by a resend. After a reconnect from status 2, the status stays 2
					// and the abort wait is skipped.
					if ((dataChannelStatus == 2u) || (dataChannelStatus == 3u))
					{
						Logging.Instance.Log("SMCSession.sendPriorityData() - error = {0}.  Retry connection.\n", (int)dataChannelStatus);
					
						if ( this.TryConnect(ref tcpDataChannel, ref tcpDataStream, this.LocalIPAddress, this.RemoteIPAddress, this.RemoteIPPort + 1) )
						{
							if (dataChannelStatus == 3u )
							{
								Logging.Instance.Log("SMCSession.sendPriorityData() - Connected.  Re-attempt send.\n");
								dataChannelStatus = sendData(tcpDataChannel, tcpDataStream, 3u, oActionData.ToBytes(), uiTimeout);
							}
							else
								Logging.Instance.Log("SMCSession.sendPriorityData() - Connected with retrying send.\n");
						}
						else
						{
							Logging.Instance.Log("SMCSession.sendPriorityData() - connection failed.\n");
						}
					}
					if (dataChannelStatus == 0u)
					{
						// Job is sent - wait for it aborted or abort event..
						dataChannelStatus = waitForAbortEvent((int)0 + 5);
					}
					Logging.Instance.Log(2, "\nSMCSession.sendPriorityData() - finished.\n");
					error = dataChannelStatus;
				}


				return error;

			}
			catch (Exception e) 
			{
				Logging.Instance.Log(0, "SMCSession.internalSendPriorityData() - Error_Exception= \n" + e.Message + "\n");
				return 23u;
			}

		}
		#endregion


		#region UTILITIES
		/// <summary>
		/// Sends a command to the destination over the network. 
		/// </summary>
		/// <param name="poTcp">The TcpClient to send on.</param>
		/// <param name="poNet">The NetworkStream to send on.</param>
		/// <param name="puiOpcode">The Opcode of the network data.</param>
		/// <param name="pbytePacketData">The data with the opcode, if any.</param>
		/// <param name="uiTimeout">The timeout to wait for a response.</param>
		/// <returns>Error code, 0 on success.</returns>
		private uint sendData(TcpClient poTcp, NetworkStream poNet, uint puiOpcode,
			byte[] pbytePacketData, uint uiTimeout)
		{						
			// This reads the counter after the caller's post-increment, so it matches the number
			// logged by internalSendPriorityData. It is used only in log text.
			int ThisCopyOfSendData = m_threadCnt-1;

			{
				if ( pbytePacketData == null || pbytePacketData.Length == 0 )
				{
					// Nothing is written for an empty payload, and it reports success just as a
					// real send would.
					return 0u;
				}

				// A null client or stream returns 3. internalSendPriorityData treats that status
				// as the signal to reconnect and resend.
				if (poTcp != null && poNet != null)
				{
					try 
					{ 

						if (poNet.CanWrite) 
						{	
							// Create a network packet requesting to send the command that was respondFromXML.
							TransmitPacket oPacket = new TransmitPacket();
						

							// Set the Address and Port variables.												// Need to know IP address of who sent packet.
							oPacket.Address = System.Net.IPAddress.Parse("127.0.0.1");
							oPacket.RequestAddress = System.Net.IPAddress.Parse("127.0.0.1"); // Send back to incoming port.

							// Set the Opcode of the packet.														// Chained opcode lives in data, so carrier must know what to do.
							oPacket.Opcode = puiOpcode;

							// Pass along the data, if any.														// Chained opcode lives in data, so carrier must know what to do.
							oPacket.DataSize = (uint) pbytePacketData.Length;
							// DataSize is taken from the array length just above, so the header
							// and payload length agree.
							oPacket.Data = pbytePacketData;		// pbytePacketData is the data in the message , thime command structures and the actual XML sent .


							// Convert the packet to byte array.
							byte[] bytePacket = oPacket.ToBytes();

							// Write message to the stream.
							Logging.Instance.Log(3, "SMCSession.sendData().poNet.Write called." + Convert.ToString(ThisCopyOfSendData) + "\n");
							// Writes can block without limit. uiTimeout is not applied to the
							// write.
							poNet.WriteTimeout = Timeout.Infinite; // allow some more time yet...

							// A failing write is reported as 2, so the caller stops the keep-alive
							// thread.
							try { poNet.Write(bytePacket, 0, bytePacket.Length); }
							catch (Exception e) 
							{
								Logging.Instance.Log(0, "SMCSession.SendData() - Exception thrown, Aborting.\n  " + e.Message + "\n");
								// The payload is logged as UTF-8 text even when it holds binary
								// command structures.
								Logging.Instance.Log(0, string.Format("was sending {0} byte array (data array {1} bytes):\n oPacket.Address {2}\n oPacket.RequestAddress {3}\n oPacket.Opcode {4}\n oPacket.Data {5}\n", bytePacket.Length, oPacket.DataSize, oPacket.Address, oPacket.RequestAddress, oPacket.Opcode, Encoding.UTF8.GetString(oPacket.Data)));

								return 2u;
							}

							// The binary log is opened lazily on the first packet sent while
							// logging is on. All later packets are appended to that same file
							// until logging is turned off.
							if (bLogBinaryJobs)
							{
								// prepare a date-time suffix..
								string Today;
								string Now;
								string Suffix;

								DateTime vTodayInDate;
								TimeSpan vNowInMs;

								vTodayInDate = DateTime.Now;
								vTodayInDate = vTodayInDate.Date;
								Today = vTodayInDate.ToShortDateString();

								vNowInMs = DateTime.Now.TimeOfDay;
								// The suffix uses milliseconds since midnight. For example,
								// 13:00:00.000 gives 46800000.
								Now = Convert.ToInt32(vNowInMs.TotalMilliseconds).ToString();
								Suffix = "_" + Today + "_" + Now;

								// Slashes from the short date and any colons are replaced with
								// underscores so the suffix is valid in a file name.
								Suffix = Suffix.Replace("/", "_");
								Suffix = Suffix.Replace(":", "_");

								if (m_oBinaryLog == null)
								{
									string strPath = strJobLogsPath + "\\BinaryjobsSent" + Suffix + ".job";
									// FileMode.Create overwrites any file already at that path.
									m_oBinaryLog = new BinaryWriter(File.Open(strPath, FileMode.Create));
								}
								if (m_oBinaryLog != null)
								{
									// Each packet is flushed right after it is written, so the
									// file stays complete if the process stops.
									m_oBinaryLog.Write(bytePacket, 0, bytePacket.Length);

									m_oBinaryLog.Flush();
								}
							}
							else
							{
								// Turning logging off closes the file on the next send. Turning it
								// on again starts a new file with a new suffix.
								if (m_oBinaryLog != null)
								{
									m_oBinaryLog.Flush();
									m_oBinaryLog.Close();
									m_oBinaryLog = null;
								}
							}

							Logging.Instance.Log(3, "SMCSession.sendData().poNet.Write done." + Convert.ToString(ThisCopyOfSendData) + "\n");
						}
						else 
						{
							// A stream that cannot be written returns 1, which the caller does not
							// retry.
							return 1u;  // connection closed
						}
					}
					catch (Exception e) 
					{
						Logging.Instance.Log(0, "SMCSession.SendData() - Exception thrown, Aborting.\n  " + e.Message + "\n");

						// This catches exceptions from logging setup or file access as well as
						// from the network. Any of these reports 2.
						return 2u;  // connection error, should try to restore connection.
					}
				}
				else
				{
					return 3u;  // connection closed by client, no need to restore connection.
				}

				// Success means the bytes were handed to the stream. No reply is read here.
				return 0u;  // success. no error.
			}
		}

		#endregion
	}
}
