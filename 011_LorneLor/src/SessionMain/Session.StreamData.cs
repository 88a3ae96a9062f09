/*
 * Turns XML job, correction-table and configuration strings into binary packets and sends them to
 * the controller over the session's data channel, and pulls configuration XML files back from the
 * device. Public entry points run their work through Invoke on another thread. They pass arguments
 * in m_lstParameters keyed by that thread's ID and read results from m_uiInvokeStatus and
 * m_strData once the ManualResetEvent is set; if Invoke fails, they call the same work directly.
 * Public results pass through WriteQueuedXmlLogOnError, which on a nonzero code dumps the queue of
 * recently sent XML jobs to a file. logXmlJobs records sent jobs either straight to a file or into
 * that time-limited queue.
 */
using System;
using System.Collections;
using System.Runtime.InteropServices;
using System.IO;
using System.Net.Sockets;
using System.Threading;
using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;
using LorneLor.FTP;
using System.Xml;
using System.Windows.Forms;
using System.Text; 
using LorneLor.SessionUtils;
using System.Linq;
using System.Threading.Tasks;

namespace LorneLor.SessionMain
{
	public sealed partial class Session : IRenbetixSession
	{
		#region Internal functions
		/// <summary>
		/// Downloads the stored XML for one fixed-data type and parses it into a new config object
		/// of that type, leaving the raw text in m_strData. Returns 0 on success, 15 for an unknown
		/// type or unparsable XML, 14 for an empty or unreadable download, 25 when there is no file
		/// name, 23 on any other exception, or the nonzero code from moveFile.
		/// </summary>
		private uint internalRequestFixedData(int piDataType, string strStorageName, out string pstrData, uint uiTimeout)
		{
			LorneLor.CommonLib.General.Logging.Instance.Log(4, "SMCSession.internalRequestFixedData() called.\n");

			pstrData = "";

			try
			{

				LorneLor.CommonLib.Protocol.BaseConfig oFixedPackage = null;

				// Each recognised FixedDataType value picks the config class whose FromXML or
				// ToXML is used below; any other value leaves oFixedPackage null.
				switch (piDataType)
				{
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_AdminData):
						oFixedPackage = new LorneLor.CommonLib.Protocol.AdminConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_DeviceInfo):
						oFixedPackage = new LorneLor.CommonLib.Protocol.SysInfoData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_LensType):
						oFixedPackage = new LorneLor.CommonLib.Protocol.LensConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_ControlConfig):
						oFixedPackage = new LorneLor.CommonLib.Protocol.ControlConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_Laserflags):
						oFixedPackage = new LorneLor.CommonLib.Protocol.LaserConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_CorrectionTable):
						oFixedPackage = new LorneLor.CommonLib.Protocol.CorrTableData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_UserConfig):
						oFixedPackage = new LorneLor.CommonLib.Protocol.UserConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_PerformanceMatrixConfig):
						oFixedPackage = new LorneLor.CommonLib.Protocol.PerformanceMatrixData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_Interlock):
						oFixedPackage = new LorneLor.CommonLib.Protocol.InterlockConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_ScanPack):
						oFixedPackage = new LorneLor.CommonLib.Protocol.ScanPackConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_ServoDataArray):
						oFixedPackage = new LorneLor.CommonLib.Protocol.ServoConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_SyncMaster):
						oFixedPackage = new LorneLor.CommonLib.Protocol.SyncMasterConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_Polygon):
						oFixedPackage = new LorneLor.CommonLib.Protocol.PolygonConfigData();
						break;
					case (int)(LorneLor.CommonLib.Protocol.FixedDataType.FDT_Motion):
						oFixedPackage = new LorneLor.CommonLib.Protocol.MotionConfigData();
						break;
				}

				if (oFixedPackage == null)
				{
					m_oEventThread.ErrorNotify(15u, "XML error: Unrecognized data type in requestFixedData( )");
                    return 15u;
				}

				//----------------------------------------------------
				// Request data from controller

				string strFilename = null;
				// A null storage name falls back to the type's default file name; otherwise only
				// the base name is kept and .xml is forced, so "cfg\Lens.bak" becomes "Lens.xml".
				// A non-null name never gives an empty result, since even "" becomes ".xml", so
				// only an empty DefaultFileName reaches the else branch below.
				if( strStorageName == null )
				{
					strFilename = oFixedPackage.DefaultFileName;
				}
				else
				{
					strFilename = Path.GetFileNameWithoutExtension(strStorageName) + ".xml";
				}

				//---------------------------//
				if (strFilename.Length > 0)
				{
					// Request file from Target
					string strDestination = Path.GetTempFileName();

					// Copies the device file into a local temp file; on a nonzero result the temp
					// file is deleted before the code is returned.
					uint uiResult = moveFile(strDestination, strFilename, 4, FileTransferDirection.FromDevice, true);

					if (uiResult != 0) //if not successful return error
					{
						File.Delete(strDestination);
						return (uiResult);
					}

					try
					{
						// Parse the resulting file.
						StreamReader oReader = new StreamReader(strDestination);
						// A zero-length download is treated as a read failure (14) rather than an
						// empty document; the temp file is removed in both branches.
						if (oReader.BaseStream.Length != 0)
						{
							m_strData = oReader.ReadToEnd();
							oReader.Close();

							// Delete the temporary file.
							File.Delete(strDestination);
						}
						else
						{
							oReader.Close();

							// Delete the temporary file.
							File.Delete(strDestination);

							return 14u;
						}

						// Logs at most the first 80 characters, so a 30-character document is
						// logged whole and a long one is cut off.
						LorneLor.CommonLib.General.Logging.Instance.Log(0, "SMCSession.internalRequestFixedData() - read '" + m_strData.Substring(0, System.Math.Min(80, m_strData.Length)) + " ...'\n");
					}
					catch
					{
						return 14u;
					}

					// Parsing works only from m_strData because the temp file is already deleted;
					// a parse exception is reported through the event thread as well as returned
					// as 15.
					try
					{
						((LorneLor.CommonLib.Protocol.IBaseXmlReader)oFixedPackage).FromXML(m_strData);
					}
					catch (Exception e)
					{
						LorneLor.CommonLib.General.Logging.Instance.Log(0, "SMCSession.internalRequestFixedData() - Exception thrown = " + e.ToString() + "\n");
						m_oEventThread.ErrorNotify(15u, "XML error: Unrecognized data in requestFixedData( ) exception Err: " + e.ToString());
						return 15u;
					}
				}
				else
				{
					// With no file name to fetch, the caller gets the type's default XML
					// serialisation in m_strData together with code 25, not 0.
					m_strData = ((LorneLor.CommonLib.Protocol.IBaseXmlWriter)oFixedPackage).ToXML();

					return 25u;
				}	
				//--------------------------//
			}
			catch (Exception oEx)
			{
				LorneLor.CommonLib.General.Logging.Instance.Log(0, "SMCSession.internalRequestFixedData() - Error_Exception= \n" + oEx.Message + "\n");
				return 23u;
			}
            return 0;
		}
        #endregion

        #region Exposed functions

        //------------------------------------------------------------------
        public uint getFixedDataList(out string pstrData, uint uiTimeout)
		{
			// Runs internalGetFixedDataList through Invoke and waits up to uiTimeout; the XML list
			// comes back in m_strData, which InvokeGetFixedDataList fills before it sets the
			// event.
			pstrData = "";

			try
			{
				ManualResetEvent oEvent = new ManualResetEvent(false);
				ArrayList oParameters = new ArrayList();

				// The order, event then timeout, must match the indexes that
				// InvokeGetFixedDataList reads.
				oParameters.Add(oEvent);
				oParameters.Add(uiTimeout);

				InvokeState eState = Invoke( new ThreadStart(InvokeGetFixedDataList), oParameters, oEvent, uiTimeout );

                // On timeout the caller gets an empty string and code 24 without reading
                // m_strData.
                if ( eState == InvokeState.Timeout )
				{
					pstrData = "";
					return (WriteQueuedXmlLogOnError(24u, false));
				}
				else 
				if ( eState == InvokeState.InvokeFailed )
				{
					// If Invoke could not dispatch, the same work runs on the calling thread with
					// m_strData as the output.
					uint uiResult = internalGetFixedDataList(out m_strData, uiTimeout);
					pstrData = m_strData;
					return (WriteQueuedXmlLogOnError(uiResult, false));
				}

				pstrData = m_strData;

                // Success path: the status stored by the worker is returned, and a nonzero value
                // also triggers the queued XML log dump.
                return (WriteQueuedXmlLogOnError(m_uiInvokeStatus, false));
			}
			catch (Exception oEx)
			{
				LorneLor.CommonLib.General.Logging.Instance.Log(0, "SMCSession.getFixedDataList() - Error_Exception= \n" + oEx.Message + "\n");
				return (WriteQueuedXmlLogOnError(23u, false));
			}
		}

		private void InvokeGetFixedDataList()
		{
			// Arguments are looked up in m_lstParameters by this thread's managed ID, in the order
			// getFixedDataList added them.
			ArrayList oParameters = m_lstParameters[System.Threading.Thread.CurrentThread.ManagedThreadId] as ArrayList;

			ManualResetEvent oEvent = (ManualResetEvent)(oParameters[0]);
			uint uiTimeout = (uint)(oParameters[1]);

			uint uiResult;

			uiResult = internalGetFixedDataList(out m_strData, uiTimeout);

			m_uiInvokeStatus = uiResult;

			// Set comes after both m_strData and m_uiInvokeStatus are stored, so the waiting
			// caller reads finished results.
			oEvent.Set();
		}
		//-----------------------------------------------------------------
		private uint internalGetFixedDataList(out string pstrData, uint uiTimeout)
		{
			// Builds an XML index of the configuration files on the device, grouped by the type
			// named in each file's Data element. When m_strData is passed as the out argument,
			// pstrData and m_strData are the same variable, so the final assignment to m_strData
			// is what the caller receives.
			LorneLor.CommonLib.General.Logging.Instance.Log(4, "SMCSession.internalGetFixedDataList() called.\n");
			pstrData = "";

			try
			{
				//------------------------------------------------------
				// Get a list of configuration files
				ArrayList[] listType = new ArrayList[10];

				// Ten buckets, one per known type. The first entry in each bucket is the type
				// name, which becomes the id attribute; later entries are file names.
				for (int i = 0; i < listType.Length; i++)
				{
					listType[i] = new ArrayList();
				}

				// See FixedDataType for the list of file types
				listType[0].Add("AdminData");
				listType[1].Add("ControlConfigData");
				listType[2].Add("LensConfigData");
				listType[3].Add("LaserConfigData");
				listType[4].Add("CorrTableData");
				listType[5].Add("UserConfigData");
				listType[6].Add("PerformanceMatrixData");
				listType[7].Add("L2HardwareConfig");
				listType[8].Add("ServoConfigData");
				listType[9].Add("Interlocks");

				// get configuration filenames
				FileItem[] arrFileItems;
				// Fills arrFileItems with the .xml files found in the remote config folder.
				getAllConfigFileNames(out arrFileItems);

				StringWriter stringWriter = new StringWriter();
				XmlTextWriter xmlWriter = new XmlTextWriter(stringWriter);

				for (int i = 0; i < arrFileItems.Length; i++)
				{
					// Any extension is replaced with .xml, so "Servo.XML" is requested as
					// "Servo.xml".
					String strFilename = Path.GetFileNameWithoutExtension(arrFileItems[i].FileTitle) + ".xml";

					if (strFilename.Length > 0)
					{
						string strDestination = Path.GetTempFileName();

						// Files are downloaded one at a time. The first failed transfer returns
						// its code and aborts the whole list; an empty or unreadable file aborts
						// it with 14.
						uint uiResult = moveFile(strDestination, strFilename, 4, FileTransferDirection.FromDevice, true);
						if (uiResult != 0) //if not successful return error
						{
							File.Delete(strDestination);
							return (uiResult); // return to the caller without further processing
						}

						try
						{
							// Parse the temporary file
							StreamReader oReader = new StreamReader(strDestination);
							if (oReader.BaseStream.Length != 0)
							{
								m_strData = oReader.ReadToEnd();
								oReader.Close();

								// Delete temporary file
								File.Delete(strDestination);
							}
							else
							{
								oReader.Close();

								// Delete temporary file
								File.Delete(strDestination);

								return 14u;
							}
						}
						catch
						{
							return 14u;
						}
					}

					string strData;
					// Reads the type attribute of the Data element from the text just downloaded;
					// a file whose type matches none of the ten names is left out of the list.
					oXmlBookmarkReader.ReadFromXML(m_strData, 0, "Data", "type", out strData);

					if (strData == "AdminData")
					{
						listType[0].Add(strFilename);
					}
					else if (strData == "ControlConfigData")
					{
						listType[1].Add(strFilename);
					}
					else if (strData == "LensConfigData")
					{
						listType[2].Add(strFilename);
					}
					else if (strData == "LaserConfigData")
					{
						listType[3].Add(strFilename);
					}
					else if (strData == "CorrTableData")
					{
						listType[4].Add(strFilename);
					}
					else if (strData == "UserConfigData")
					{
						listType[5].Add(strFilename);
					}
					else if (strData == "PerformanceMatrixData")
					{
						listType[6].Add(strFilename);
					}
					else if (strData == "L2HardwareConfig")
					{
						listType[7].Add(strFilename);
					}
					else if (strData == "ServoConfigData")
					{
						listType[8].Add(strFilename);
					}
					else if (strData == "Interlocks")
					{
						listType[9].Add(strFilename);
					}
				}

				// Start writing xml response string
				xmlWriter.WriteWhitespace("\r\n");
				// Output shape: a FixedDataList root with rev 2.0, one FixedDataType element per
				// bucket with the type name as id, and one File child per matched file, indented
				// with tabs and CRLF.
				xmlWriter.WriteStartElement("FixedDataList");
				xmlWriter.WriteAttributeString("rev", "2.0");
				xmlWriter.WriteWhitespace("\r\n");
				// Each bucket starts with its type name, so all ten FixedDataType elements are
				// written even when the device has no file of that type.
				foreach (ArrayList list in listType)
				{
					bool bIsFirstEntry = true;
					foreach (string strName in list)
					{
						if (bIsFirstEntry)
						{
							bIsFirstEntry = false;
							xmlWriter.WriteWhitespace("\t");
							xmlWriter.WriteStartElement("FixedDataType");
							xmlWriter.WriteAttributeString("id", strName);
							xmlWriter.WriteWhitespace("\r\n");
						}
						else
						{
							xmlWriter.WriteWhitespace("\t\t");
							xmlWriter.WriteElementString("File", strName);
							xmlWriter.WriteWhitespace("\r\n");
						}
					}
					xmlWriter.WriteWhitespace("\t");
					xmlWriter.WriteEndElement();
					xmlWriter.WriteWhitespace("\r\n");
				}

				xmlWriter.WriteEndElement();
				xmlWriter.WriteWhitespace("\r\n");

				// Write response to var.
				m_strData = stringWriter.ToString();
			}
			catch (Exception oEx)
			{
				LorneLor.CommonLib.General.Logging.Instance.Log(0, "SMCSession.internalGetFixedDataList() - Error_Exception= \n" + oEx.Message + "\n");
				return 23u;
			}
			return 0;
		}

		//-----------------------------------------------------------------
		private bool getAllConfigFileNames(out FileItem[] listConfigFiles)
		{
			// Lists the remote config folder over a new FTP connection and keeps only
			// non-directory entries with a .xml extension. Returns false and leaves
			// listConfigFiles null when the listing call fails or returns nothing.
			listConfigFiles = null;

			FtpConnection oCon = new FtpConnection(RemoteIPAddress, m_strUsername, m_strPassword);
			if (oCon == null)
			{
				LorneLor.CommonLib.General.Logging.Instance.Log(0, @"ERROR: FTP commection failed.");
				return (false);
			}

			String strConfigFolderPath = this.ConfigRemotePath;

			if ( oCon.GetList( strConfigFolderPath ) == true)
			{
				// count files
				LorneLor.FTP.FileItem[] listTargetFiles = oCon.GetDirectoryListing();

				if ((listTargetFiles != null) && (listTargetFiles.Length > 0))
				{
					// Two passes over the listing: the first counts matching entries so the array
					// can be sized exactly, and the second fills it. Non-xml files are therefore
					// logged once in each pass.
					int iCnt = 0;
					foreach (FileItem oEntry in listTargetFiles)
					{
						if (!oEntry.IsDirectory)
						{
							// GetExtension plus ToLower makes both "a.XML" and "a.xml" match,
							// while "a.xml.bak" is skipped.
							if ((Path.GetExtension(oEntry.FileTitle)).ToLower().CompareTo(".xml") == 0)
							{
								iCnt++;
							}
							else
							{
								LorneLor.CommonLib.General.Logging.Instance.Log(4, "GetAllConfigFileNames() Invalid file in Target ignored: " + strConfigFolderPath + "/" + oEntry.FileTitle);
							}
						}
					}

					// If the folder holds only directories or non-xml files, this array has zero
					// length and the method still returns true.
					listConfigFiles = new FileItem[iCnt];
					iCnt = 0;
					foreach (FileItem oEntry in listTargetFiles)
					{
						if (!oEntry.IsDirectory)
						{
							if ((Path.GetExtension(oEntry.FileTitle)).ToLower().CompareTo(".xml") == 0)
							{
								listConfigFiles[iCnt++] = oEntry;
							}
							else
							{
								LorneLor.CommonLib.General.Logging.Instance.Log(4, "GetAllConfigFileNames() Invalid file in Target ignored: " + strConfigFolderPath + "/" + oEntry.FileTitle);
							}
						}
					}
				}
				else
				{
					oCon = null;
					LorneLor.CommonLib.General.Logging.Instance.Log(0, @"ERROR: FTP files to download do not exist in target.");
					return (false);
				}
			}
			else
			{
				oCon = null;
				LorneLor.CommonLib.General.Logging.Instance.Log(0, @"ERROR: FTP files to download do not exist in target.");
				return (false);
			}

			oCon = null;
			return (true);
		}

		//-----------------------------------------------------------------
		private uint sendStreamData( string strData )
		{
			// Convenience overload: uses TransmitTimeout, asks for no acknowledgement and discards
			// the execution time.
			uint uiExecTime = 0;
			return sendStreamData(strData, TransmitTimeout, false, out uiExecTime);
		}

		//-----------------------------------------------------------------
		private uint sendStreamData(AtJob poData)
		{
			// Returns 19 without serialising when an abort is pending; the byte-array overload
			// called below sends with opcode 4.
			if (WaitForAbort) return 19u;
			
			byte[] byteData = poData.ToBytes();

			return sendStreamData(byteData, TransmitTimeout); //push the actual stream to the target device.
		}

		//-----------------------------------------------------------------
		public uint sendStreamData(byte[] pbyteData)
		{
            // Public byte-array send with opcode 4 and TransmitTimeout; a nonzero result also
            // flushes the queued XML log.
            if (WaitForAbort) return (WriteQueuedXmlLogOnError(19u, false));

			return (WriteQueuedXmlLogOnError(sendStreamData(pbyteData, TransmitTimeout), false));
		}

		//-----------------------------------------------------------------
		public uint sendStreamDataSegment(byte[] pbyteData)
		{
            // Same as sendStreamData(byte[]) but with opcode 17. The string path uses 17 for
            // non-final job segments and for loop jobs.
            if (WaitForAbort) return (WriteQueuedXmlLogOnError(19u, false));

            return (WriteQueuedXmlLogOnError(sendStreamData(17u, pbyteData, TransmitTimeout), false));
		}

		//-----------------------------------------------------------------
		public uint sendStreamData(string strData, uint uiTimeout)
		{
			uint uiExecTime = 0;
            return (WriteQueuedXmlLogOnError( sendStreamData(strData, uiTimeout, false, out uiExecTime), false));
		}

		private void logXmlJobs( string strData )
		{
			// With job logging on, an nLogXmlSeconds above zero sends entries only to the
			// in-memory queue. Otherwise each job is appended to a file that is opened on first
			// use and kept open in m_oXmlLog until logging is switched off.
			if ( this.bLogXmlJobs == true )
			{
				if (nLogXmlSeconds > 0)
				{
					logXmlJobsToQueue(strData);
					return;
				}

				string date;
				string time;
				string logFileTime;

				date = System.DateTime.Now.Date.ToShortDateString().ToString();
				// Time is whole milliseconds since midnight, so 13:00:00.250 gives 46800250.
				// Slashes and colons from the culture's short date are replaced with underscores
				// so the value can be used in a file name.
				time = Convert.ToInt32(DateTime.Now.TimeOfDay.TotalMilliseconds).ToString();
				logFileTime = "_" + date + "_" + time;
				
				logFileTime = logFileTime.Replace("/", "_");
				logFileTime = logFileTime.Replace(":", "_");
				
				// The timestamp names the file only when it is first opened; later jobs are
				// appended to that same file and use their own timestamp only in the header line.
				if (null == m_oXmlLog)
				{
					// Open file.
                    String t = this.strJobLogsPath + "\\" + "XmljobsSent" + logFileTime + ".log";
                    m_oXmlLog = new StreamWriter( t, true);
					m_oXmlLog.AutoFlush = true;
				}

				// Write the string.
				m_oXmlLog.WriteLine("*********************************** following Job sent: " + logFileTime + "\r\n");
				m_oXmlLog.WriteLine(strData + "\r\n\r\n\r\n\r\n\r\n");
			}
			else
			{
				// Turning bLogXmlJobs off closes the open file at the next call, after a closing
				// note is written.
				if (null != m_oXmlLog)
				{
					// Close it.
					m_oXmlLog.WriteLine("LogFile was closed by user");
					m_oXmlLog.Flush();
					m_oXmlLog.Close( );
					m_oXmlLog = null;
				}
			}
		}

		/// <summary>
		/// Adds one formatted job entry to m_XmlLogQueue, first dropping entries older than
		/// nLogXmlSeconds. With nLogXmlSeconds at 30, an entry stamped 45 seconds earlier is
		/// removed and one from 20 seconds ago stays.
		/// </summary>
		private void logXmlJobsToQueue(string strData)
		{
			string date;
			string time;
			string logFileTime;

			DateTime now = DateTime.Now;
			date = now.Date.ToShortDateString().ToString();
			time = Convert.ToInt32(now.TimeOfDay.TotalMilliseconds).ToString();
			logFileTime = "_" + date + "_" + time;

			logFileTime = logFileTime.Replace("/", "_");
			logFileTime = logFileTime.Replace(":", "_");

			StringBuilder log = new StringBuilder();
			log.AppendLine("*********************************** following Job sent: " + logFileTime + "\r\n");
			log.AppendLine(strData + "\r\n\r\n\r\n\r\n\r\n");

			// The lock is shared with WriteQueuedXmlLogOnError, which drains the same queue from a
			// background task.
			lock (m_oXmlLogQueueLock)
			{
				// Pruning stops at the first entry that is recent enough, which assumes entries
				// are queued in time order.
				while (m_XmlLogQueue.Count > 0 && (now - m_XmlLogQueue.Peek().TimeStamp).TotalSeconds > nLogXmlSeconds)
				{
					m_XmlLogQueue.Dequeue();
				}
				m_XmlLogQueue.Enqueue(new LogItem(now, log.ToString()));
			}
		}

		/// <summary>
		/// Returns errorCode unchanged so callers can wrap their return value, and does nothing
		/// else for zero. For a nonzero code, a background task writes all queued job entries to a
		/// new timestamped file, adds a trailer naming the code, and empties the queue. The caller
		/// does not wait for the file.
		/// </summary>
		private uint WriteQueuedXmlLogOnError(uint errorCode = 0, bool isLogout = false)
		{
			if (errorCode > 0)
			{
				Task.Run(() => {
					var now = DateTime.Now;
					string date = now.Date.ToShortDateString().ToString();
					string time = Convert.ToInt32(now.TimeOfDay.TotalMilliseconds).ToString();
					string logFileTime = "_" + date + "_" + time;

					logFileTime = logFileTime.Replace("/", "_");
					logFileTime = logFileTime.Replace(":", "_");

					lock (m_oXmlLogQueueLock)
					{
						// With an empty queue no file is created.
						if (m_XmlLogQueue.Count > 0)
						{
							// Unlike logXmlJobsToQueue, this pruning keeps at least one entry, so
							// the last job sent before the error is written even if it is older
							// than nLogXmlSeconds.
							while (m_XmlLogQueue.Count > 1 && (now - m_XmlLogQueue.Peek().TimeStamp).TotalSeconds > nLogXmlSeconds)
							{
								m_XmlLogQueue.Dequeue();
							}
							using (StreamWriter m_oXmlLog = new StreamWriter(strJobLogsPath + "\\" + "XmljobsSent" + logFileTime + ".log"))
							{
								while (m_XmlLogQueue.Count > 0)
								{
									LogItem log = m_XmlLogQueue.Dequeue();
									m_oXmlLog.WriteLine(log.LogString);
								}

								// The trailer records when the dump happened and whether logout or
								// an error code triggered it.
								m_oXmlLog.Write("***** {0} --- ", now.ToString("yyyy-MM-dd HH:mm:ss.fff"));
								if(isLogout)
                                {
									m_oXmlLog.WriteLine("Log trigged by logout{0} *****", errorCode == 0 ? "" : ", with error " + errorCode);
								}
								else
								{
									m_oXmlLog.WriteLine("Log trigged by error {0} *****", errorCode);
								}
							}
						}
					}
				});
			}
			return errorCode;
		}

		/// <summary>
		/// Builds input string and sends packet to controller
		/// </summary>
		/// <param name="strData">strData - input string array of parameters</param>
		/// <param name="uiTimeout">uiTimeout - Timeout in milliseconds</param>
		/// <param name="bWaitForACK">bWaitForACK - true means wait for Acknowledge, false otherwise</param>
		/// <param name="puiExecutionTime">puiExecutionTime - returns the estimated time for execution of the parameter plus time needed for jumps</param>
		/// <returns>0 - on success, error code otherwise</returns>
		public uint sendStreamData(string strData, uint uiTimeout, bool bWaitForACK, out uint puiExecutionTime)
		{
			LorneLor.CommonLib.General.Logging.Instance.Log(2, "SMCSession.sendStreamData(" + strData.Length.ToString() + ") called.\n");
			puiExecutionTime = 0;
			// When job logging is enabled, the job text is logged before any checks, so jobs
			// rejected below still appear in the log file or queue.
			logXmlJobs(strData);

			uint uiResult;

			try
			{
				if (WaitForAbort) return (WriteQueuedXmlLogOnError(19u, false));

				// Clearing XmlResolver stops the reader from fetching external resources
				// referenced by the input.
				XmlTextReader oReader = new XmlTextReader(new StringReader(strData));
				oReader.XmlResolver = null;

				byte[] byteRawData = null;

				// Only the first Data element decides how the string is handled, because every
				// branch below returns. Input without a Data element ends with error 15.
				while (oReader.Read())
				{
					if (oReader.NodeType == XmlNodeType.Element && oReader.Name == "Data")
					{
						String strType = oReader.GetAttribute("type");
						String strRev = oReader.GetAttribute("rev");

						// The major revision is the first character of rev: "2.0" gives 2 and
						// "1.5" gives 1, while a missing or non-numeric rev falls through the
						// catch to 1.
						Int32 iRev = 2;
						try
						{
							iRev = Convert.ToInt32(strRev.Substring(0, 1));
						}
						catch
						{
							iRev = 1;
						}

						if (strType.Length > 0)
						{
							// Correction tables are recognised by matching the Type reported by a
							// new CorrTableReader.
							if (strType.CompareTo(((LorneLor.CommonLib.Protocol.BaseConfig)new LorneLor.CommonLib.Protocol.CorrTableReader()).Type) == 0)
							{
								LorneLor.CommonLib.Protocol.CorrTableReader oCorrTable = new LorneLor.CommonLib.Protocol.CorrTableReader();

								if (oCorrTable != null)
								{
									// Parse
									((LorneLor.CommonLib.Protocol.IBaseXmlReader)oCorrTable).FromXML(strData);

									// Revision 2 and later also carry K factors and mirror
									// distances that update oMarkJumpParams. The X working
									// distance adds three distances and Y adds two: with 300, 20
									// and 15 mm, X is 335 and Y is 320. Head Lcy and Lxy are reset
									// to 0.
									if (iRev > 1)
									{
										// Set K Factors;
										oMarkJumpParams.CalFactors.XKFactor1 = oCorrTable.KFactor;
										oMarkJumpParams.CalFactors.YKFactor1 = oCorrTable.YKFactor;
										oMarkJumpParams.CalFactors.ZKFactor1 = oCorrTable.ZKFactor;


										// Set X Working distance (YDownBeam + YMirror to ref surface + XY mirror distance)
										oMarkJumpParams.dfXWorkingDistance = oCorrTable.RefSurfaceToWorkSurfaceDistInMm + oCorrTable.YMirrorToRefSurfaceDistInMm + oCorrTable.XYMirrorDistInMm;

										// Set Y Working distance (YDownBeam + YMirror to ref surface)
										oMarkJumpParams.dfYWorkingDistance = oCorrTable.RefSurfaceToWorkSurfaceDistInMm + oCorrTable.YMirrorToRefSurfaceDistInMm;

										// Set Lcy and Lxy
										oMarkJumpParams.dfHeadLcy = 0;
										oMarkJumpParams.dfHeadLxy = 0;
									}
								}

								// Convert to target format and return.
								byteRawData = new byte[(int)(oCorrTable.TotalPoints * 3 * 8)];

								// The raw buffer is sized at 3 × 8 bytes per point, so 1000 points
								// need 24000 bytes; ProcessCorrectionData fills it in place.
								int iTableSize;
								int iBinSize = 0;//not used anymore but cannot be removed from function
								int iCorrectedPoints; //not used anymore but cannot be removed from function
								oCorrTable.ProcessCorrectionData(oCorrTable, ref byteRawData, out iTableSize, ref iBinSize, out iCorrectedPoints);

								// The table is sent with opcode 13. For revision 2 or later, and
								// only if that send succeeded, the calibration factors follow as
								// priority data; the flag passed to ToBytes is true only for a dmc
								// controller.
								uiResult = sendStreamData(13u, byteRawData, uiTimeout);

								//get calibration parameters (location of correction field), if applicable to controller 
								if (uiResult == 0 && iRev > 1)
								{
									oMarkJumpParams.CalFactors.ID = 1138;
                                    
									uiResult = sendPriorityData(oMarkJumpParams.CalFactors.ToBytes( (oMarkJumpParams.ControllerType == ControllerType.dmc)), false, uiTimeout);
                                }
                                return (WriteQueuedXmlLogOnError(uiResult, false));
							}
							else if (strType.CompareTo("JobData") == 0 || strType.CompareTo("LoopJobData") == 0)
							{
								// Revision 1.0 jobs are parsed into an AtJob, and its total
								// execution time is reported back. JobData is sent with opcode 4
								// and LoopJobData with 17. When an acknowledgement is wanted the
								// high bit is added, giving 0x80000004 or 0x80000011, which makes
								// internalSendStreamData wait for the ack.
								if (strRev.CompareTo("1.0") == 0)
								{
									LorneLor.SessionUtils.AtJob oAtData = new LorneLor.SessionUtils.AtJob(this);

									// Parse the data out of the XML string.
									if (!oAtData.FromXML(strData, out strErrorMsg))
									{
										m_oEventThread.ErrorNotify(15u, "XML error: sendStreamData() " + strErrorMsg);
										return (WriteQueuedXmlLogOnError(15u, false));
									}
									// Convert to byte array.
									byteRawData = oAtData.ToBytes();
									puiExecutionTime = oAtData.TotalExecutionTime;
									if (bWaitForACK)
									{
										if (strType.CompareTo("JobData") == 0)
											return (WriteQueuedXmlLogOnError(sendStreamData(0x80000004u, byteRawData, uiTimeout), false));
										else
											return (WriteQueuedXmlLogOnError(sendStreamData(0x80000011u, byteRawData, uiTimeout), false));
									}
									else
									{
										if (strType.CompareTo("JobData") == 0)
											return (WriteQueuedXmlLogOnError(sendStreamData(4u, byteRawData, uiTimeout), false));
										else
											return (WriteQueuedXmlLogOnError(sendStreamData(17u, byteRawData, uiTimeout), false));
									}
								}
							}

							// Revision 2.0 JobData is one segment: the last segment uses opcode 4
							// and earlier ones use 17, with the high bit added when an
							// acknowledgement is wanted. JobData with any other revision, and
							// LoopJobData 2.0, fall through to the unrecognised-type error.
							if (strType.CompareTo("JobData") == 0 && strRev.CompareTo("2.0") == 0)
							{
								bool bLast = false;
								bool bContinuous = false;
								byte[] byteData = null;

								uint ret = getJobSegmentData(strData, ref byteData, ref bLast, ref bContinuous);
								if (ret != 0)
									return ret;

								uint dwOpcode;
								if (bLast)
								{
									dwOpcode = 4u;
								}
								else
								{
									dwOpcode = 17u;
								}

								if (bWaitForACK)
									return (WriteQueuedXmlLogOnError(sendStreamData(dwOpcode | 0x80000000u, byteData, uiTimeout), false));
								else
									return (WriteQueuedXmlLogOnError(sendStreamData(dwOpcode, byteData, uiTimeout), false));
							}
							else if (strType.CompareTo("ScriptJobData") == 0)
							{
                                // Script job types go to their own senders with the full XML
                                // string.
                                return WriteQueuedXmlLogOnError(SendScriptJobData(strData, uiTimeout), false);
                            }
							else if (strType.CompareTo("ScriptStreamJobData") == 0)
							{
                                return WriteQueuedXmlLogOnError(SendScriptStreamData(strData, uiTimeout), false);
                            }
							else
							{
								m_oEventThread.ErrorNotify(15u, "XML error: sendStreamData( ) Unrecognized data type: " + strType);
								return (WriteQueuedXmlLogOnError(15u, false));
							}
						}
					}
				}

				m_oEventThread.ErrorNotify(15u, "XML error: Unrecognized file format in sendStreamData( ). ");
				return (WriteQueuedXmlLogOnError(15u, false));
			}
			catch (Exception oEx)
			{
				// Any exception, malformed XML included, is logged with the full input, reported
				// through the event thread and returned as 38.
				LorneLor.CommonLib.General.Logging.Instance.Log(0, "SMCSession.sendStreamData() - Error: " + oEx.Message + "\n" + strData);
				m_oEventThread.ErrorNotify(38u, "XML Error: sendStreamData() " + oEx.Message + "\n" + strData);
				return (WriteQueuedXmlLogOnError(38u, false));
			}
        }

        public uint sendStreamData2(string strData, uint uiTimeout, bool bWaitForACK, out uint puiExecutionTime)
        {
            // The result passes through WriteQueuedXmlLogOnError a second time. Each dump empties
            // the queue under the lock, so the second dump writes a file only if entries were
            // queued in between.
            uint result = sendStreamData(strData, uiTimeout, bWaitForACK, out puiExecutionTime);
            return WriteQueuedXmlLogOnError(result, false);
        }

        //-----------------------------------------------------------------
        private uint sendStreamData(AtJob poData, uint uiTimeout)
		{
			// Uses the caller's timeout instead of TransmitTimeout; otherwise the same as the
			// single-argument AtJob overload.
			if (WaitForAbort) return 19u;
			
			byte[] byteData = poData.ToBytes();

			return sendStreamData(byteData, uiTimeout); //push the actual stream to the target device.
		}

		//-----------------------------------------------------------------
		private uint sendStreamData(byte[] pbyteData, uint uiTimeout)
		{
			// Raw job bytes default to opcode 4.
			return sendStreamData(4u, pbyteData, uiTimeout);
		}

		//-----------------------------------------------------------------
		private uint sendStreamData(uint puiOpcode, byte[] pbyteData)
		{
			return sendStreamData(puiOpcode, pbyteData, TransmitTimeout);
		}
 
		//-----------------------------------------------------------------
		private uint sendStreamData(uint puiOpcode, byte[] pbyteData, uint uiTimeout)
		{
			// Returns 31 without sending when SendStreamRefCount is above five, that is, when six
			// or more sends are already waiting on Invoke.
			if ( this.SendStreamRefCount > 5 ) return 31u;

			ManualResetEvent oEvent = new ManualResetEvent(false);
			ArrayList oParameters = new ArrayList();

			// The order event, opcode, data, timeout must match the indexes that
			// InvokeSendStreamData reads.
			oParameters.Add(oEvent);
			oParameters.Add(puiOpcode);
			oParameters.Add(pbyteData);
			oParameters.Add(uiTimeout);

			this.SendStreamRefCount++;
			InvokeState eState = Invoke(new ThreadStart(InvokeSendStreamData), oParameters, oEvent, uiTimeout );

            // The count drops as soon as Invoke returns, whatever the outcome, and before the
            // fallback below runs.
            this.SendStreamRefCount--;

            if ( eState == InvokeState.Timeout )
			{
				return 24u;
			}
			else 
			if ( eState == InvokeState.InvokeFailed )
			{
				// If Invoke fails, the send runs directly on this thread; this direct send is not
				// counted in SendStreamRefCount.
				return internalSendStreamData(puiOpcode, pbyteData, uiTimeout);
			}
			
			return (uint)m_uiInvokeStatus;
		}

		/// <summary>
		/// Each get and each set takes the session lock on its own.
		/// </summary>
		private int SendStreamRefCount
		{
			get 
			{
				lock (this)
				{
					return this.sendStreamRefCount;	
				}
			}
			set 
			{
				lock (this)
				{
					this.sendStreamRefCount = value;
				}
			}
		}

		private void InvokeSendStreamData()
		{
			// Arguments come from m_lstParameters under this thread's ID; the result goes back in
			// m_uiInvokeStatus before the event is set.
			ArrayList oParameters = m_lstParameters[System.Threading.Thread.CurrentThread.ManagedThreadId] as ArrayList;

			ManualResetEvent oEvent = (ManualResetEvent)(oParameters[0]);
			uint uiOpcode = (uint)(oParameters[1]);
			byte[] pbyteData = (byte[])(oParameters[2]);
			uint uiTimeout = (uint)(oParameters[3]);

			uint uiResult;

			uiResult = internalSendStreamData(uiOpcode, pbyteData, uiTimeout);

			m_uiInvokeStatus = uiResult;

			oEvent.Set();
		}

		//-----------------------------------------------------------------
		private uint internalSendStreamData(uint puiOpcode, byte[] pbyteData, uint uiTimeout)
		{
			// m_threadCnt gives each call a number that is used only to pair the entry and exit
			// log lines.
			int iThreadCnt = m_threadCnt++;

			LorneLor.CommonLib.General.Logging.Instance.Log(3, "SMCSession.sendStreamData() called. " + iThreadCnt.ToString() + "\n");

			try
			{
				if (WaitForAbort)
					return 19u;

				// Null or empty data counts as success and does not touch the connection.
				if ((pbyteData == null) || (pbyteData.Length == 0))
				{
					LorneLor.CommonLib.General.Logging.Instance.Log(4, "SMCSession.sendStreamData() - No data to send. Return success.\n");
					return 0u;
				}

				LorneLor.CommonLib.Protocol.BaseConfig poData = null;

				// The opcode chooses the wrapper: 3 gives ActionData, exactly 4 gives JobData, and
				// any other value, such as 13 or 17, gives LoopJobData.
				if (puiOpcode == 3u)
				{
					poData = new LorneLor.CommonLib.Protocol.ActionData();
					((LorneLor.CommonLib.Protocol.ActionData)poData).ActionContent = pbyteData;
				}
				else if (puiOpcode == 4u)
				{
					poData = new LorneLor.CommonLib.Protocol.JobData();
					((LorneLor.CommonLib.Protocol.JobData)poData).JobContent = pbyteData;
				}
				else
				{
					poData = new LorneLor.CommonLib.Protocol.LoopJobData();
					((LorneLor.CommonLib.Protocol.LoopJobData)poData).JobContent = pbyteData;
				}

				// The event and keep-alive threads are started here if they exist but are not
				// running.
				if ((m_oEventThread != null) && (m_oEventThread.IsThreadRunning == false))
				{
					m_oEventThread.StartThread();
				}
				if ((m_oAliveThread != null) && (m_oAliveThread.IsThreadRunning == false))
				{
					m_oAliveThread.StartThread();
				}

                LorneLor.CommonLib.General.Logging.Instance.Log( 2, "SMCSession.sendStreamData(" + pbyteData.Length.ToString() + ") Attempt send (data channel).\n" );

				uint uiResult = sendData(tcpDataChannel, tcpDataStream, puiOpcode, ((LorneLor.CommonLib.Protocol.IByteData)poData).ToBytes(), uiTimeout);

				LorneLor.CommonLib.General.Logging.Instance.Log(2, "SMCSession.sendStreamData() Data sent.\n");

				// Result 2 stops and drops the keep-alive thread; because m_oAliveThread is then
				// null, later sends do not restart it. Result 3 reconnects the data channel once
				// and, if that works, resends once.
				if (uiResult == 2u)
				{
					if (m_oAliveThread != null)
					{
						m_oAliveThread.StopThread();
						m_oAliveThread = null;
					}
				}
				else if (uiResult == 3u)
				{
					LorneLor.CommonLib.General.Logging.Instance.Log("SMCSession.sendStreamData() - error = {0}.  Retry connection.\n", (int)uiResult);

					if (TryConnect(ref tcpDataChannel, ref tcpDataStream, LocalIPAddress, RemoteIPAddress, RemoteIPPort))
					{
						LorneLor.CommonLib.General.Logging.Instance.Log("SMCSession.sendStreamData() - Connected.  Re-attempt send.\n");

						uiResult = sendData(tcpDataChannel, tcpDataStream, puiOpcode, ((LorneLor.CommonLib.Protocol.IByteData)poData).ToBytes(), uiTimeout);
					}
					else
					{
						LorneLor.CommonLib.General.Logging.Instance.Log("SMCSession.sendStreamData() - connection failed.\n");
					}
				}

				// Only a successful send with the high opcode bit set waits for an
				// acknowledgement, and the ack result replaces the send result.
				if ((uiResult == 0u) &&
					((puiOpcode & 0x80000000u) != 0))
				{
					// Wait for ack, if we've asked for it.
					uiResult = receiveAck(tcpDataChannel, tcpDataStream, uiTimeout);
				}

				LorneLor.CommonLib.General.Logging.Instance.Log(3, "SMCSession.sendStreamData() - exit.  " + iThreadCnt.ToString() + "\n");
				return uiResult;
			}
			catch (Exception oEx)
			{
				LorneLor.CommonLib.General.Logging.Instance.Log(0, "SMCSession.internalSendStreamData() - Error_Exception= \n" + oEx.Message + "\n");
			}
			// Reached only after an exception, which gives 23.
			return 23u;
		}

		/// <summary>
		/// Converts a binary correction table into X and Y offsets from the ideal grid and writes
		/// them into oCorrRet.CorrectOffsets. The input must be exactly NUM_BYTES_IN_CTB long or
		/// one byte longer, and any extra byte is ignored; any other length returns 9.
		/// </summary>
		private uint ConvertScanlabFile(byte[] byteCache, ref LorneLor.CommonLib.Protocol.CorrTableReader oCorrRet)
		{
			if ((byteCache.Length != NUM_BYTES_IN_CTB) &&
				((byteCache.Length - 1) != NUM_BYTES_IN_CTB))
			{
				return 9u;
			}

			short[] sValues = new short[NUM_VALUES_IN_CTB];
			// Copies the raw bytes into 16-bit values in host byte order.
			System.Buffer.BlockCopy(byteCache, 0, sValues, 0, NUM_BYTES_IN_CTB);

			for (int i = 0; i < sValues.Length; i++)
			{
				// XOR with Int16.MinValue flips the top bit, turning offset-binary values into
				// signed ones: stored 0x8000 becomes 0 and 0x0000 becomes -32768.
				sValues[i] = (short)(sValues[i] ^ Int16.MinValue);
			}

			// iPointIndex runs through all values without being reset: the first
			// NUM_CAL_POINTS_PER_SIDE squared values form the X table and the rest form the Y
			// table. iIndex restarts at 0 for the Y pass, so both passes fill the same
			// CorrectOffsets entries.
			int iIndex = 0;
			int iPointIndex = 0;
			// X table
			for (int Y = 0; Y < NUM_CAL_POINTS_PER_SIDE; Y++)
			{
				for (int X = 0; X < NUM_CAL_POINTS_PER_SIDE; X++)
				{
					// iPointIndex advances once per inner iteration starting from 0, so iXMod
					// always equals X here.
					int iXMod = iPointIndex % NUM_CAL_POINTS_PER_SIDE;
					int OddNumberImprovementHack = 0; // see scanlab CTB_detailed_file_format.pdf
					if (64 == iXMod)
					{
						OddNumberImprovementHack = -1;
					}
					// The ideal value starts at -32768 and steps by STRIDE_BETWEEN_CAL_POINTS per
					// column, one lower at column 64. For X = 2 it is -32768 + 2 ×
					// STRIDE_BETWEEN_CAL_POINTS, and the stored offset is the measured value minus
					// that.
					int HWIdealValue = (Int16.MinValue + OddNumberImprovementHack + (iPointIndex % NUM_CAL_POINTS_PER_SIDE) * STRIDE_BETWEEN_CAL_POINTS);
					oCorrRet.CorrectOffsets[iIndex++].X = sValues[iPointIndex++] - (HWIdealValue);
				}
			}

			iIndex = 0;
			// Y table
			for (int X = 0; X < NUM_CAL_POINTS_PER_SIDE; X++)
			{
				for (int Y = 0; Y < NUM_CAL_POINTS_PER_SIDE; Y++)
				{
					int OddNumberImprovementHack = 0; // see scanlab CTB_detailed_file_format.pdf
					// In the Y pass the ideal value follows the outer loop variable X, so every
					// value in one run of the inner loop is compared with the same ideal.
					if (64 == X)
					{
						OddNumberImprovementHack = -1;
					}
					int HWIdealValue = (Int16.MinValue + OddNumberImprovementHack + X * STRIDE_BETWEEN_CAL_POINTS);
					oCorrRet.CorrectOffsets[iIndex++].Y = sValues[iPointIndex++] - (HWIdealValue);
				}
			}

			return 0;
		}
		#endregion
	}
}
