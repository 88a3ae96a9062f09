#region Using directives

using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;
using LorneLor.FTP;
using LorneLor.BroadcastMain;
using System;
using System.Net;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Threading;
using System.Collections;
using System.Collections.Generic;
using System.Xml.Linq;


#endregion

namespace LorneLor.SessionMain
{
    /// <summary>
    /// Renbetix.Session exposes the methods required by external applets to communicate
    /// with the SMC.  Renbetix.Session is an implementation of the COM Interface IRenbetixSession
    /// </summary>
    public sealed partial class Session : IRenbetixSession
    {
        #region private void receiveAck(TcpClient poTcp, NetworkStream poNet)
        /// <summary>
        /// Reads one 4-byte reply and returns 1 when the stream cannot be read or the remote end
        /// closed before replying, 2 when the read
        /// throws, 3 when either argument is null, otherwise OK. The uiTimeout argument is never
        /// applied, so a silent peer blocks the read for as long as the stream's own ReadTimeout
        /// allows.
        /// </summary>
        private uint receiveAck(TcpClient poTcp, NetworkStream poNet, uint uiTimeout)
        {
            byte[] bytData = new byte[4];

            if ((poTcp != null) && (poNet != null))
            {
                try
                {
                    if (poNet.CanRead)
                    {
                        // Get the reply from the remote end
                        if (poNet.Read(bytData, 0, bytData.Length) == 0)
                        {
                            return (1);
                        }
                    }
                    else
                    {
                        return (1);
                    }
                }
                catch (Exception eException)
                {
                    string strError = eException.Message;
                    return (2);
                }
            }
            else
            {
                return (3);
            }

            // Assembles the four bytes big-endian, so bytes 00 00 01 2A become 0x0000012A. A
            // single Read may return fewer than four bytes, and the unfilled tail stays zero. The
            // value is only logged; any value counts as an acknowledgement.
            uint puiPayloadHigh = (((uint)bytData[0]) << 24)
                            + (((uint)bytData[1]) << 16)
                            + (((uint)bytData[2]) << 8)
                            + ((uint)bytData[3]);
            Logging.Instance.Log(3, "PriorityChannel.receiveAck got value: 0x" + puiPayloadHigh.ToString("X") + "\n");

            // If we make it here we're good ack = OK
            return ((uint)RenbetixGeneralStatus.OK);
        }
        #endregion

        #region private bool TryConnect(ref TcpClient poTcp, ref NetworkStream poNet, string remoteAddress, int remotePort)
        /// <summary>
        /// Closes and discards any stream and client passed in before reconnecting, so on a false
        /// return both refs are null, or the client is null and the stream was already cleared.
        /// </summary>
        private bool TryConnect(ref TcpClient poTcp, ref NetworkStream poNet, string localAddress, string remoteAddress, int remotePort)
        {

            // If the Client connection object already exists, close it,
            // and set up a new one
            if (poNet != null)
            {
                poNet.Close();
                poNet = null;
            }
            // If there was already a client connection established for this 
            // data stream close it first.
            if (poTcp != null)
            {
                poTcp.Close();
                poTcp = null;
            }

            try
            {
                IPEndPoint ipepLocEnd;
                if (localIPAddress == "0.0.0.0" || localIPAddress == "")
                    ipepLocEnd = new IPEndPoint(IPAddress.Any, 0);
                else
                    ipepLocEnd = new IPEndPoint(IPAddress.Parse(localIPAddress), 0);

                poTcp = new TcpClient(ipepLocEnd);
                poTcp.Connect(remoteAddress, remotePort);
                // Linger is disabled, so Close returns at once and unsent data is left to the OS
                // rather than blocking the caller.
                LingerOption oLingerOption = new LingerOption(false, 1);
                poTcp.LingerState = oLingerOption;

                // Turn off Nagle (SO_NODELAY) and thus optimize all packet
                // comms for responsiveness, rather than throughput
                poTcp.NoDelay = true;
            }
            catch (Exception ex)
            {
                Logging.Instance.Log(2, "TryConnect(): poTcp.Connect failed: " + ex.Message + "\n");
                return false;
            }

            // got a connection.  Get the NetworkStream object.
            try
            {
                poNet = poTcp.GetStream();
            }
            catch (Exception ex)
            {
                // The client connected but yielded no stream; it is closed here so the caller
                // never holds a half-open connection.
                poTcp.Close();
                poTcp = null;
                Logging.Instance.Log(2, "TryConnect(): poTcp.GetStream failed: " + ex.Message + "\n");
                return false;
            }

            return true;
        }
        #endregion

		#region private bool PromptConnectRetry(ref string pstrHost, ref int piPort, ref string pstrUser, ref string pstrPass, ArrayList plstHostNames)
        /// <summary>
        /// Clears the user and password before prompting again, so a retry never resends the
        /// credentials that just failed.
        /// </summary>
        private bool PromptConnectRetry(ref string pstrHost, ref int piPort, ref string pstrUser, ref string pstrPass, ArrayList plstHostNames)
        {
			string strMessage = "Connection failed.  Validate information and click Connect.";
            pstrUser = "";
            pstrPass = "";
			return PromptConnectComplete(ref pstrHost, ref piPort, ref pstrUser, ref pstrPass, plstHostNames, strMessage);
        }
        #endregion

		#region private bool PromptConnectComplete(ref string pstrHost, ref int piPort, ref string pstrUser, ref string pstrPass, ArrayList plstHostNames)
        private bool PromptConnectComplete(ref string pstrHost, ref int piPort, ref string pstrUser, ref string pstrPass, ArrayList plstHostNames)
        {
			return PromptConnectComplete(ref pstrHost, ref piPort, ref pstrUser, ref pstrPass, plstHostNames, "");
		}
        #endregion

		#region private bool PromptConnectComplete(ref string pstrHost, ref int piPort, ref string pstrUser, ref string pstrPass, ArrayList plstHostNames, string strMessage)
        /// <summary>
        /// Always reports success without prompting and leaves every ref argument unchanged.
        /// </summary>
        private bool PromptConnectComplete(ref string pstrHost, ref int piPort, ref string pstrUser, ref string pstrPass, ArrayList plstHostNames, string strMessage)
        {
			return true;
        }
        #endregion





		/// <summary>
		/// Moves one file between a local path and a folder on the controller chosen by
		/// targetLocation. Every failure returns an error code through WriteQueuedXmlLogOnError.
		/// FileDestination.Drive has no case and so fails as ERR_FileOpenFailed.
		/// </summary>
		private uint moveFile(string strLocal, string strRemote, int targetLocation, FileTransferDirection direction, bool pbOverwrite)
		{
			string strRemotePath;
			switch (targetLocation)
			{
                case (int)FileDestination.Config:
                    strRemotePath = ConfigRemotePath;
                    break;
                case (int)FileDestination.JobFlash:
					strRemotePath = JobRemoteInternalPath;
					break;
				case (int)FileDestination.JobUSB:
					strRemotePath = JobRemoteExternalPath;
					break;
				case (int)FileDestination.Temp:
					strRemotePath = JobRemoteTempPath;
					break;
                case (int)FileDestination.Data:
                    strRemotePath = DataRemotePath;
                    break;
                default:
                    return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_FileOpenFailed, false));
			}

			// establish FTP connection
			Logging.Instance.Log(4, "SMCSession.moveFile() attempting FTP connect.\n");
			FtpConnection oConn = new FtpConnection(RemoteIPAddress, m_strUsername, m_strPassword);
			// A constructor never returns null, so this branch cannot run; a failed connect would
			// surface as an exception from the constructor instead.
			if (oConn == null)
			{
				Logging.Instance.Log(0, "SMCSession.moveFile() FTP connect FAILED.\n");
				return (WriteQueuedXmlLogOnError(10, false));
			}

			// constrain remote path to what command indicates
			string strFullRemPath = "";
			try
			{
				// The configured paths may use backslashes; FTP paths need forward slashes, so
				// C:\Jobs becomes C:/Jobs.
				strFullRemPath = strRemotePath.Replace("\\", "/");
			}
			catch (Exception ex)
			{
				Logging.Instance.Log(0, "SMCSession.moveFile() path conversion failed.  Error message: " + ex.Message + "\n");
				return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_InvalidArgument, false));
			}

			// test if location exists
			if (!oConn.GetList(strFullRemPath))
			{
				// not accessible => bad path or missing external card
				if (direction == FileTransferDirection.FromDevice)
				{
					oConn = null;
					return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_FileOpenFailed, false));
				}

				// make sure folder is somewhere 'local'
				// (in particular check for USB stick even if not present)
				string strPathToTry = "/";
				// A leading or doubled slash gives empty segments, and these are skipped when the
				// path is built.
				string[] arrIt = strFullRemPath.Split('/');
				foreach (string strIt in arrIt)
				{
					// check for USBFlash itself - could actually be there
					if (strIt.CompareTo("USBFlash") == 0)
					{
						// what's at root?
						if (oConn.GetList(strPathToTry))
						{
							FileItem[] arrContents = oConn.GetDirectoryListing();
							if ((arrContents != null) && (arrContents.Length > 0))
							{
								bool blOurStick = false;
								foreach (FileItem oIt in arrContents)
								{
									if (oIt.IsDirectory && (oIt.FileTitle.CompareTo("USBFlash") == 0))
									{
										// found USBFlash!!!
										blOurStick = true;
										break;
									}
								}

								if (!blOurStick)
								{
									oConn = null;
									return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_FileOpenFailed, false));
								}
							}
							else
							{
								// cannot get list of folder that should exist (^/)
								oConn = null;
								return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_FileOpenFailed, false));
							}
						}
					}

					// this does (or will) exist - can we see into it?
					// (skip last element)
					if (strIt.CompareTo("") != 0)
					{
						// build up path
						if (strPathToTry.Equals("/"))
							strPathToTry = "/" + strIt;
						else
							strPathToTry = strPathToTry + "/" + strIt;

						// check as above
						if (!oConn.directoryExists(strPathToTry))
						{
							try
							{
								oConn.createDirectory(strPathToTry);
							}
							catch (Exception e)
							{
								oConn = null;
								string strException = e.Message;
								return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_FileOpenFailed, false));
							}
						}
					}
				}
			}

			// now folder exists 'locally' - see if we can get it from
			// controller
			if (oConn.GetList(strFullRemPath))
			{
				// The file name match ignores case, so JOB1.XML matches job1.xml. A directory with
				// the same name does not count as a match.
				FileItem[] FileI = oConn.GetDirectoryListing();
				if ((FileI != null) && (FileI.Length > 0))
				{
					bool blFound = false;
					foreach (FileItem fileIt in FileI)
					{
						if (!fileIt.IsDirectory && (fileIt.FileTitle.ToUpper()
													.CompareTo(strRemote.ToUpper()) == 0))
						{
							blFound = true;
							break;
						}
					}

					// A missing file is fatal only for a download. For an upload, an existing file
					// is refused unless pbOverwrite is set.
					if (!blFound)
					{
						if (direction == FileTransferDirection.FromDevice)
						{
							// can't find target file
							oConn = null;
							return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_FileInvalidPath, false));
						}
					}
					else if ((direction == FileTransferDirection.ToDevice) && !pbOverwrite)
					{
						// target file already exists - 
						oConn = null;
						return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_FileAlreadyExists, false));
					}
				}
				else
				{
					// maybe can't get folder because doesn't exist
					// in sending direction, the above attempt to create shows
					// valid folder contents ... if not, fail
					if (direction == FileTransferDirection.FromDevice)
					{
						oConn = null;
						return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_FileInvalidPath, false));
					}
				}
			}
			else
			{
				// no sense in getting xxx:/xxx if can't even access current
				// file storage area
				if (direction == FileTransferDirection.FromDevice)
				{
					oConn = null;
					return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_FileInvalidPath, false));
				}
			}

			// actually attempt transfer operation here
			bool blXferSuccess = false;
			// The remote file path is always the folder plus "/" plus strRemote. Any exception
			// from the transfer is reported as ERR_IOFailure.
			if (direction == FileTransferDirection.FromDevice)
			{
				try
				{
					oConn.getFromDevice(strFullRemPath + "/" + strRemote, strLocal);
					blXferSuccess = true;
				}
				catch
				{
					blXferSuccess = false;
				}
			}
			else
			{
				try
				{
					oConn.sendToDevice(strFullRemPath + "/" + strRemote, strLocal);
					blXferSuccess = true;
				}
				catch
				{
					blXferSuccess = false;
				}
			}

			oConn = null;

			if (!blXferSuccess)
			{
				return (WriteQueuedXmlLogOnError((uint)RenbetixGeneralStatus.ERR_IOFailure, false));
			}

			return ((uint)RenbetixGeneralStatus.OK);
		}



		// Message Events
		private void EventHandler_OnEventNotify(uint puiPayloadHigh, uint puiPayloadLow)
		{
			try
			{
				if (OnMessageEvent != null)
				{
					// update internal state machine for certain event types
					if (AtCommand.ToServerOpcode((int)puiPayloadHigh & 0xFFFF) == (SMCOpcodes)0x5040)
					{
						int iEventType = (((int)puiPayloadHigh) >> 16) & 0xFFFF;
						if ((iEventType >= (int)RenbetixExecutionStatus.JOB_ABKILL) &&
							(iEventType <= (int)RenbetixExecutionStatus.MARK_ERROR))
						{
							// no reason to throttle time-critical errors -- in fact
							// it provides a level of protection against really bad exceptions
							if (iEventType >= (int)RenbetixExecutionStatus.JOB_ABKILL)
							{
								WriteQueuedXmlLogOnError((uint)iEventType, false);
							}

							// even we can't do anything in response to these types of things
							if (iEventType == 9001)
								WaitForAbort = false;
						}
					}

					if (!WaitForAbort)
					{
						OnMessageEvent(puiPayloadHigh, puiPayloadLow);
						Logging.Instance.Log((int)Logging.TYPES.LOG_DEBUG, "EventHandler_OnEventNotify() - Message Event: ID: 0x"
												+ (puiPayloadHigh & 0xFFFF).ToString("X")
												+ ", Arg: " + ((int)puiPayloadHigh >> 16)
												+ ", Payload Low: " + ((int)puiPayloadLow)
												+ "\n");
					}
				}
			}
			catch (Exception ex)
			{
				ex.StackTrace.ToString();
			}
		}

		// Data Events
		private void EventHandler_OnDataNotify(uint puiPayloadHigh, uint puiPayloadLow, string strData)
		{
			try
			{
				if (OnDataEvent != null)
				{
					OnDataEvent(puiPayloadHigh, puiPayloadLow, strData);
				}
			}
			catch (Exception ex)
			{
				ex.StackTrace.ToString();
			}
		}

		// Connection Events
		private void AliveHandler_OnConnectionNotify(string strName, bool pbConnected)
		{
			// in the event of a broken connection, close up our internal TCP connection
			if (!pbConnected)
			{
				// On disconnect, the alive thread reference is dropped before logging out. This
				// keeps the logout from waiting on the thread that delivered this notification.
				if (SessionActive)
				{
					// next call to CloseSession() is going to block until
					// we disconnect local cli/data sockets ... but if we don't
					// release the Invoke by forcing state, then call will
					// be in the wrong state anyway
					m_oAliveThread = null;
					logoutSession(0);	// can't really signal to do anything, can we?
				}
			}

			// broadcast connection status change
			broadcastMgr.updateBroadcastItemInList(nClientID, strFriendlyName,
				pbConnected ? ConnectionType.Avail : ConnectionType.Unknown, false);

			if (OnConnectionEvent != null)
				OnConnectionEvent(strName, pbConnected);
		}

        /// <summary>
        /// Runs poStartObject on a background thread and waits for poSignal, with a timeout of
        /// uiTimeout seconds (0 means wait forever). The arguments are held in m_lstParameters
        /// under the worker's ManagedThreadId until the wait ends.
        /// </summary>
        private InvokeState Invoke(ThreadStart poStartObject, ArrayList poArguments, ManualResetEvent poSignal, uint uiTimeout)
        {
            InvokeState eRetState = InvokeState.Completed;
            m_uiInvokeStatus = 0;

            Thread oWorkerThread = new Thread(poStartObject);

            if (oWorkerThread != null)
            {
                oWorkerThread.IsBackground = true;
                int iSignature = oWorkerThread.ManagedThreadId;
                lock (m_lstParameters)
                {
                    m_lstParameters.Add(iSignature, poArguments);
                }
                try
                {
                    oWorkerThread.Start();

                    // Normalize sensitivity to the total timeout duration to reasonable levels
                    bool blRet = poSignal.WaitOne(1000, false);

                    if (!blRet)
                    {
                        // Verify the thread got started
                        if ((oWorkerThread.ThreadState & ThreadState.Unstarted) == ThreadState.Unstarted)
                            return (InvokeState.InvokeFailed);

                        if (uiTimeout == 0)
                            blRet = poSignal.WaitOne(); // wait indefinitely
                        else
                            blRet = poSignal.WaitOne(((int)uiTimeout - 1) * 1000, false);

                        if (!blRet)
                        {
                            Logging.Instance.Log("Invoke(SMCSession.sendStreamData()) force SendData() to end.\n");
                            // When the worker times out, it is first forced to finish by
                            // shortening the data stream's write timeout. It is aborted only if it
                            // still has not signalled within one more second.
                            if (tcpDataStream != null)
                                tcpDataStream.WriteTimeout = 10;

                            if (!poSignal.WaitOne(1000, false))
                                oWorkerThread.Abort();
                            eRetState = InvokeState.Timeout;
                        }
                    }

                    lock (m_lstParameters)
                    {
                        m_lstParameters.Remove(iSignature);
                    }
                }
                catch (Exception ex)
                {
                    // If anything fails here, including the start or the waits, the parameter
                    // entry is not removed.
                    string strEx = ex.Message;

                    eRetState = InvokeState.InvokeFailed;
                }
            }
            else
            {
                eRetState = InvokeState.InvokeFailed;
            }

            return (eRetState);
        }

        /// <summary>
        /// Enum for the valid locations that files may be uploaded to to the SMC.
        /// </summary>
        public enum FileDestination
        {
            /// <summary>Location maps to the JOB path on the SMC (the SMC's internal flash)</summary>
            Drive = 0,

            /// <summary>Location maps to the Internal Flash on the SMC for Job Files</summary>
            JobFlash = 1,
			
            /// <summary>Location maps to the USB Flash on the SMC for Job Files</summary>
            JobUSB = 2,

            /// <summary>Location maps to the Temp (RAM disk) on the SMC for Job Files</summary>
            Temp = 3,
            
            /// <summary>Location maps to the SMC's internal flash for SMC setup/calibration/config files</summary>
            Config = 4,

            /// <summary>Location maps to the SMC's internal flash for SMC Data</summary>
            Data = 5
        }

        private enum FileTransferDirection
        {
            ToDevice = 0,
            FromDevice = 1,
		}



		/// <summary>
		/// Returns a user-level description of the associated enumerator code
		/// </summary>
		/// <param name="iCode">[in] The uint enumerator</param>
		/// <returns>Character string description.  Empty if iCode does not
		/// exist in class enumerations</returns>
		public string GetErrorCodeDescription(uint iCode)
		{
			return GlobalCodes.GetErrorCodeDescription(iCode);
		}

		/// <summary>
		/// Returns a user-level description of the associated job status code
		/// </summary>
		/// <param name="iCode">[in] Integer enumerator.  iCode must be from ExecutionState</param>
		public string GetJobStatusDescription(uint iCode)
		{
			return GlobalCodes.GetJobStatusDescription(iCode);
		}

		/// <summary>
		/// Applet Debug Logging Support Command
		/// </summary>
		/// <param name="iLevel">[in] Log Level Enumerator</param>
		/// <param name="strMsg">[in] Message to append to the log</param>
		public void DbgWrite(int iLevel, string strMsg)
		{
			Logging.Instance.Log(iLevel, strMsg);
		}

		/// <summary>
		/// Exposes the type of controller attached
		/// to the SMC.
		/// </summary>
		public uint getControllerType()
		{
			// Returns 0 when no mark/jump parameters have been loaded.
			if (oMarkJumpParams != null)
			{
				return (WriteQueuedXmlLogOnError((uint)oMarkJumpParams.ControllerType, false));
			}
			return (WriteQueuedXmlLogOnError((uint)0, false));
		}

		/// <summary>
		/// Fetches the controller config, then the correction table it names, each with a 5-second
		/// timeout. It returns units value 0 on any failure or exception.
		/// </summary>
		private ActuatorUnits getActuatorUnitsFromDefaultCorrectionTable()
		{
			// get controller config
			try
			{
				string strContController;
				uint uiRetVal = requestFixedData((int)FixedDataType.DereferenceNameFile, out strContController, 5);

				if (uiRetVal != (uint)RenbetixGeneralStatus.OK)
				{
					return ((ActuatorUnits)0);
				}

				ControlConfigReader ctrlRead = new ControlConfigReader();
				ctrlRead.FromXML(strContController);

				// get table for this config file
				uiRetVal = requestFixedData((int)FixedDataType.CorrectionFile, ctrlRead.CorrFile1, out strContController, 5);

				if (uiRetVal != (uint)RenbetixGeneralStatus.OK)
				{
					return ((ActuatorUnits)0);
				}

				CorrTableReader corrTable = new CorrTableReader();
				corrTable.FromXML(strContController);


				// cache this info just so we don't have to keep making calls to 
				// connected device to get actuator units
				if (oMarkJumpParams != null)
				{
					// Y working distance is the reference-to-work distance plus the Y
					// mirror-to-reference distance. X adds the XY mirror spacing on top, so 200 +
					// 30 + 15 gives Y = 230 and X = 245 mm.
					oMarkJumpParams.dfYWorkingDistance = corrTable.RefSurfaceToWorkSurfaceDistInMm
						+ corrTable.YMirrorToRefSurfaceDistInMm;
					oMarkJumpParams.dfXWorkingDistance = oMarkJumpParams.dfYWorkingDistance
						+ corrTable.XYMirrorDistInMm;
					oMarkJumpParams.dfHeadLcy = 0.0;
					oMarkJumpParams.dfHeadLxy = 0.0;
				}

				return (corrTable.CorrTableActuatorUnits);
			}
			catch
			{
				return ((ActuatorUnits)0);
			}
		}







	}
}
