/*
 * Moves configuration and job data from the host to a controller and lists, renames, deletes and
 * copies files on it. Fixed XML data is parsed, re-indented, written to a temp file in an encoding
 * chosen by controller type and transferred. Job XML is routed by the type and rev attributes of
 * its Data element to one of three binary data types, and internalSendBinaryData turns each type
 * into a file name. saveJobData, the byte[] sendBinaryData and the public requestFixedData pass an
 * ArrayList of parameters and a ManualResetEvent to Invoke. Their worker methods read that list
 * back, store the status in m_uiInvokeStatus (and the text in m_strData for fixed data) and then
 * set the event; if Invoke reports InvokeFailed the work runs on the calling thread. Listing,
 * renaming and deleting use a fresh FtpConnection per call, and requestFileCount refills the
 * per-location lists that requestJobFileItemByIndex reads by index.
 */
using System;
using System.Collections;
using System.IO;
using System.Text;
using System.Threading;
using System.Windows.Forms;
using System.Xml;

using LorneLor.CommonLib.General;
using LorneLor.CommonLib.Protocol;

using LorneLor.FTP;
using LorneLor.SessionUtils;

namespace LorneLor.SessionMain
{
    public sealed partial class Session : IRenbetixSession
    {
        #region sendFixedData
        /// <summary>
        /// Stores the fixed data as strStorageName's base name + ".xml" in the controller's config
        /// folder. There is no config object here to name it from, so a null name fails with 23.
        /// </summary>
        public uint sendFixedData(string strData, string strStorageName, uint uiTimeout)
        {
            // The internal call is given no config object and false for its transform flag.
            // Whatever status it returns, success or an error code, goes through
            // WriteQueuedXmlLogOnError with false before reaching the caller.
            return WriteQueuedXmlLogOnError(internalSendFixedData(null, strData, strStorageName, false, uiTimeout), false);
        }

        #region internalSendFixedData
        /// <summary>
        /// Shared worker for fixed data. It checks for an abort, derives the controller file name,
        /// proves strData is well-formed XML and rewrites it indented into a temp file. It then
        /// moves that file to location 4 and, on success, announces the file name with an AtUpdate
        /// priority message. poData is read only when strStorageName is null, and uiTimeout is used
        /// only for the priority message.
        /// </summary>
        private uint internalSendFixedData(BaseConfig poData,
                                           string     strData,
                                           string     strStorageName,
                                           bool       pbApplyTransforms,
                                           uint       uiTimeout)
        {
            Logging.Instance.Log(2, "SMCSession.sendFixedData() called.\n");
            try
            {
                /*------------------------------------------------------
                  Abort handling
                ------------------------------------------------------*/
                if (WaitForAbort) return 19u;

                /*------------------------------------------------------
                  Determine target file name
                ------------------------------------------------------*/
                string strFileName;
                if (strStorageName == null) {
                    // The prefix is joined to the config object's default name, e.g. a
                    // DefaultFileName of "Lens.xml" gives "SMCLens.xml".
                    strFileName = "SMC" + poData.DefaultFileName;
                    if (string.IsNullOrEmpty(strFileName))
                        return 15u;
                } else {
                    // Any folder and extension in the given name are dropped and .xml is appended,
                    // e.g. "D:\cfg\Laser.dat" becomes "Laser.xml", so the controller file name
                    // never carries a host path.
                    strFileName = Path.GetFileNameWithoutExtension(strStorageName) + ".xml";
                }

                /*------------------------------------------------------
                  Write an *indented* copy of the XML
                ------------------------------------------------------*/
                string tempFile = Path.GetTempFileName();

                /* -- 1) Make sure strData is well-formed ---------------*/
                var xmlDoc = new XmlDocument();
                // Parsing first means malformed input is rejected with 38 before anything is
                // written to the temp file or sent to the controller; from here on the parsed
                // document is the only source of what is written.
                try { xmlDoc.LoadXml(strData); }
                catch (Exception ex) {
                    Logging.Instance.Log(0, $"SMCSession.sendFixedData() - Error: {ex.Message}\n");
                    // The parse failure is both logged and raised through the event thread as
                    // error 38, so listeners see the XML message as well as the caller getting the
                    // code.
                    m_oEventThread.ErrorNotify(38u, $"XML Error: sendFixedData() {ex.Message}");
                    return 38u;
                }

                /* -- 2) Re-serialise with pretty indentation -----------*/
                var sb = new StringBuilder();
                // Disposing both writers at the end of the using blocks flushes the indented text
                // into sb before it is read below.
                using (var sw  = new StringWriter(sb))
                using (var xtw = new XmlTextWriter(sw)) {
                    // Indented formatting puts line breaks and indentation between elements, so
                    // the file on the controller is a readable copy of the same nodes.
                    xtw.Formatting = Formatting.Indented;
                    // WriteTo writes the whole document, including any XML declaration node it
                    // holds, into the text writer.
                    xmlDoc.WriteTo(xtw);
                }

                /* -- 3) Save with the encoding the controller type expects */
                StreamWriter tw = null;

                // The encoding depends on the controller type held in oMarkJumpParams: MT918 gets
                // UTF-8, every other type gets UTF-16 little-endian through Encoding.Unicode. With
                // both encodings StreamWriter puts a byte-order mark at the start of the new file.
                if (oMarkJumpParams.ControllerType == ControllerType.ControllerType_MT918)
                {
                    tw = new StreamWriter(tempFile, false, Encoding.UTF8);
                }
                else
                {
                    tw = new StreamWriter(tempFile, false, Encoding.Unicode);
                }

                if (tw == null) return 14u;

                // sb already holds the complete indented text, so one Write call puts the whole
                // document into the temp file.
                tw.Write(sb.ToString());
                // The writer is flushed and closed before moveFile runs, so the transfer reads a
                // complete file that is no longer held open.
                tw.Flush(); tw.Close();

                /* -- 4) Transfer to controller -------------------------*/
                uint uiResult = moveFile(tempFile, strFileName, 4,
                                        FileTransferDirection.ToDevice, true);

                // The temp copy is deleted whatever status moveFile returned.
                File.Delete(tempFile);

                // Only a successful transfer is announced: an AtUpdate carrying the controller
                // file name is sent as priority data. The status of that priority send is not
                // checked; the method returns the transfer status.
                if (uiResult == 0u) {
                    AtUpdate upd = new AtUpdate();
                    upd.Add(strFileName);
                    sendPriorityData(upd.ToBytes(), uiTimeout);
                }
                return uiResult;
            }
            catch (Exception ex) {
                // Any other exception from the steps above, such as a file or transfer error, is
                // logged at level 0, raised as error 23 through the event thread and returned.
                Logging.Instance.Log(0, $"SMCSession.sendFixedData() - Error_Exception:\n{ex.Message}\n");
                m_oEventThread.ErrorNotify(23u, $"Error: sendFixedData() {ex.Message}");
                return 23u;
            }
        }
        #endregion
        #endregion

        #region getJobSegmentData
        /*==============================================================
        getJobSegmentData()
        Reads every job block of the XML, appends their bytes and
        tells whether the commands are segment or non-segment ones.
        Mixing both kinds is rejected.
        ==============================================================*/
        private uint getJobSegmentData(string strData, ref byte[] byteDataTotal, ref bool bNotSegment, ref bool bJob)
        {
            // One AtJob instance is reused for every block of the document; Clear at the top of
            // each pass keeps one block's fields from carrying into the next.
            AtJob oJob = new AtJob(this);
            byte[] previousData = null;
            byte[] segmentData = null;
            // iReadState starts at -1 and is passed by reference so FromXML can report where
            // reading stands; the do-while runs at least once, stops early on -2 and otherwise
            // ends after a pass that leaves it at -1.
            int iReadState = -1;
            // bSegment is local and records that some block carried one of the three segment
            // codes; bNotSegment belongs to the caller and records the opposite, so together they
            // detect a mix across blocks.
            bool bSegment = false;
            ushort usCommand = 0;
            // The reader is created once and shared by reference with every FromXML call, so each
            // call continues in the document where the previous one stopped.
            StringReader oStringReader = new StringReader(strData);
            XmlTextReader oReader = new XmlTextReader(oStringReader);

            do
            {
                oJob.Clear();
                // On a parse failure FromXML fills the strErrorMsg field, which goes into the
                // error text; 15 is returned and the bytes already gathered stay in byteDataTotal.
                if (!oJob.FromXML(ref oReader, ref iReadState, out strErrorMsg))
                {
                    m_oEventThread.ErrorNotify(15u, "XML error: sendStreamData() " + strErrorMsg);
                    return 15u;
                }

                // When FromXML reports -2 the current pass appends nothing and the loop ends with
                // the blocks gathered so far.
                if (iReadState == -2)
                    break;

                // byteDataTotal must be null on entry for the first block to start the buffer;
                // internalSaveJobData passes null.
                if (byteDataTotal == null)
                {
                    byteDataTotal = oJob.ToBytes();
                    // The command code is read little-endian from the first two bytes, e.g. bytes
                    // 0x10 and 0x02 give 0x10 + (0x02 << 8) = 528. An empty first block leaves
                    // usCommand at 0.
                    if (byteDataTotal.Length != 0)
                        usCommand = (ushort)(byteDataTotal[0] + (byteDataTotal[1] << 8));
                }
                else
                {
                    previousData = byteDataTotal;
                    segmentData = oJob.ToBytes();
                    // Appending copies the old buffer and the new block into a fresh array, e.g.
                    // 12 bytes held plus an 8-byte block give a 20-byte buffer with the new block
                    // starting at offset 12.
                    byteDataTotal = new byte[previousData.Length + segmentData.Length];
                    Buffer.BlockCopy(previousData, 0, byteDataTotal, 0, previousData.Length);
                    Buffer.BlockCopy(segmentData, 0, byteDataTotal, previousData.Length, segmentData.Length);
                    // In this branch the code comes from the first two bytes of the newly appended
                    // block, not from the start of the buffer.
                    usCommand = (ushort)(segmentData[0] + (segmentData[1] << 8));
                }

                // As 43985 and 43979 both differ from 43978, this holds for every code except
                // 43978. Traced case by case: 43978 leaves bJob as it was, 43979 and 43985 set it
                // true, and any other code sets it true only for the next check to reset it to
                // false.
                if (usCommand == 43985 || usCommand == 43979 || usCommand != 43978)
                    bJob = true;

                // Any code outside the three segment codes marks the batch as non-segment, which
                // makes internalSaveJobData send data type 4 instead of 17.
                if (usCommand != 43978 && usCommand != 43985 && usCommand != 43979)
                {
                    bNotSegment = true;
                    bJob = false;
                }

                // The three codes 43978, 43979 and 43985 together count as segment commands.
                if (usCommand == 43978 || usCommand == 43985 || usCommand == 43979)
                    bSegment = true;

                // The non-short-circuit & gives the same result as && here. Once both kinds have
                // been seen in any order, e.g. a segment block followed by a non-segment block,
                // the whole batch fails with 15.
                if (bSegment & bNotSegment)
                {
                    m_oEventThread.ErrorNotify(15u, "XML error: sendStreamData() : Mixed segment and non-segment commands");
                    return 15u;
                }
            } while (iReadState != -1);

            // After the last block the readers are closed, and 0 tells the caller that
            // byteDataTotal, bNotSegment and bJob are final.
            oReader.Close();
            oStringReader.Close();
            return 0u;
        }
        #endregion

        #region saveJobData
        /// <summary>
        /// Runs internalSaveJobData through Invoke, waiting on the event for up to uiTimeout; the
        /// worker hands its status back in m_uiInvokeStatus.
        /// </summary>
        public uint saveJobData(int targetLocation, string strStorageName, string strJobData, uint puiAccessType, uint uiTimeout)
        {
            try
            {
                // The event starts unset; InvokeSaveJobData sets it only after storing its status.
                ManualResetEvent oTimeout = new ManualResetEvent(false);
                ArrayList oParameters = new ArrayList();
                // The order of these six entries is the contract with InvokeSaveJobData, which
                // reads them back by index 0 to 5 with fixed casts. Reordering or inserting an
                // entry on one side only makes a cast throw or hands a value to the wrong
                // parameter.
                oParameters.Add(oTimeout);
                oParameters.Add(targetLocation);
                oParameters.Add(strStorageName);
                oParameters.Add(strJobData);
                oParameters.Add(puiAccessType);
                oParameters.Add(uiTimeout);

                InvokeState eInvokeReturn = Invoke(new ThreadStart(InvokeSaveJobData), oParameters, oTimeout, uiTimeout);
                // On timeout 24 is returned and m_uiInvokeStatus is not read.
                if (eInvokeReturn == InvokeState.Timeout)
                    return WriteQueuedXmlLogOnError(24u, false);

                // When Invoke reports InvokeFailed, internalSaveJobData runs directly on the
                // calling thread with the same arguments.
                if (eInvokeReturn == InvokeState.InvokeFailed)
                    return WriteQueuedXmlLogOnError(internalSaveJobData(targetLocation, strStorageName, strJobData, puiAccessType, uiTimeout), false);

                // Any other InvokeState is taken to mean the worker has stored its result in
                // m_uiInvokeStatus.
                return WriteQueuedXmlLogOnError(m_uiInvokeStatus, false);
            }
            catch (Exception ex)
            {
                // Exceptions raised outside internalSaveJobData's own catch, for example by
                // Invoke, are logged and give 23.
                Logging.Instance.Log(0, "SMCSession.saveJobData() - Error_Exception= \n" + ex.Message + "\n");
                return WriteQueuedXmlLogOnError(23u, false);
            }
        }

        /// <summary>
        /// Worker passed to Invoke; it looks up its parameter list in m_lstParameters under the
        /// current thread's managed thread id.
        /// </summary>
        private void InvokeSaveJobData()
        {
            ArrayList oParameters =
                m_lstParameters[Thread.CurrentThread.ManagedThreadId] as ArrayList;

            // Indices 0 to 5 mirror the Add order in saveJobData; each cast must match the type
            // that was boxed there.
            ManualResetEvent oTimeout       = (ManualResetEvent)oParameters[0];
            int              targetLocation = (int)oParameters[1];
            string           storageNm      = (string)oParameters[2];
            string           jobData        = (string)oParameters[3];
            uint             accessType     = (uint)oParameters[4];
            uint             timeoutMS      = (uint)oParameters[5];

            uint uiResult = internalSaveJobData(targetLocation, storageNm, jobData, accessType, timeoutMS);

            // The status is stored before oTimeout.Set, so a caller woken by the event reads the
            // final value.
            m_uiInvokeStatus = uiResult;
            oTimeout.Set();
        }
        #endregion

        #region internalSaveJobData
        /*==============================================================
        internalSaveJobData()
        Uploads a job, segment job or script job to the controller,
        depending on the <Data type="" rev=""> wrapper of the XML.
        ==============================================================*/
        private uint internalSaveJobData(
            int    targetLocation,
            string strStorageName,
            string strJobData,
            uint   puiAccessType,
            uint   uiTimeout)
        {
            Logging.Instance.Log(2,
                "SMCSession.saveJobData() called.\n");

            try
            {
                /* -------------------------------------------------
                1)  Abort requested?
                ------------------------------------------------- */
                if (WaitForAbort)
                    return 19u;

                /* -------------------------------------------------
                2)  Pull <Data type=""> from the document
                ------------------------------------------------- */
                XmlTextReader r = new XmlTextReader(new StringReader(strJobData));

                // Only elements named exactly Data are considered. The first one with a non-empty
                // type decides the whole call, because every branch below returns.
                while (r.Read())
                {
                    if (r.NodeType != XmlNodeType.Element || r.Name != "Data")
                        continue;

                    string type = r.GetAttribute("type");   // JobData / ScriptJobData / LoopJobData
                    string rev = r.GetAttribute("rev");     // "1.0" / "2.0"

                    // A Data element with an empty type is skipped and the search goes on to the
                    // next Data element in the document.
                    if (type.Length == 0)
                        continue;

                    /* ---------------------------------------------
                    2·A  Legacy job (rev 1.0)
                    --------------------------------------------- */
                    if ((type.CompareTo("JobData") == 0 || type.CompareTo("LoopJobData") == 0) &&
                        rev.CompareTo("1.0") == 0)
                    {
                        // Legacy documents are parsed in one go from the full string, not block by
                        // block, and both JobData and LoopJobData are sent as data type 4.
                        AtJob jobLegacy = new AtJob(this);
                        // On failure FromXML fills the strErrorMsg field, which is added to the
                        // error text raised as 15.
                        if (!jobLegacy.FromXML(strJobData, out strErrorMsg))
                        {
                            m_oEventThread.ErrorNotify(
                                15u,
                                "XML error: saveJobData( ) " + strErrorMsg);
                            return 15u;
                        }

                        byte[] jobBytes = jobLegacy.ToBytes();

                        // sendBinaryData goes through Invoke again and wraps its status with
                        // WriteQueuedXmlLogOnError. The final true has no effect for type 4, since
                        // only type 17 reads the job-extension flag when naming the file.
                        return sendBinaryData(
                            4,
                            targetLocation,
                            jobBytes,
                            strStorageName,
                            true,      // pbOverwrite
                            uiTimeout,
                            true);     // bJobExtension
                    }

                    /* ---------------------------------------------
                    2·B  Segment job (rev 2.0)
                    --------------------------------------------- */
                    if (type.CompareTo("JobData") == 0 && rev.CompareTo("2.0") == 0)
                    {
                        // bJob starts true and bNotSegment false. A document whose blocks all
                        // carry segment codes keeps bJob true, so type 17 names the file with
                        // .job.
                        bool bNotSegment = false,
                            bJob = true;
                        // jobSegmentData must start null; getJobSegmentData begins its buffer with
                        // the first block only when it finds null.
                        byte[] jobSegmentData = null;
                        // 17 is the segment-job data type, used unless some block turns out to be
                        // non-segment.
                        int pDataTypeToUse = 17;

                        uint jsResult =
                            getJobSegmentData(
                                strJobData,
                                ref jobSegmentData,
                                ref bNotSegment,
                                ref bJob);

                        // A parse failure or a mix of segment and non-segment blocks comes back as
                        // 15 and is returned unchanged.
                        if (jsResult != 0u)
                            return jsResult;

                        // Non-segment commands switch the upload to type 4, so such a rev 2.0
                        // document is stored like a legacy job, as a .wlb file or under
                        // m_strJobFile.
                        if (bNotSegment) pDataTypeToUse = 4;

                        return sendBinaryData(
                            pDataTypeToUse,
                            targetLocation,
                            jobSegmentData,
                            strStorageName,
                            true,
                            uiTimeout,
                            bJob);
                    }

                    /* ---------------------------------------------
                    2·C  Script job
                    --------------------------------------------- */
                    if (type.CompareTo("ScriptJobData") == 0)
                    {
                        bool bJobExtension = true;
                        // The script branch does not look at rev; the bytes from
                        // ParseScriptJobDataXml go out as type 164, named .lsj or m_strJobFile.
                        byte[] scriptData = ParseScriptJobDataXml(strJobData);
                        return sendBinaryData(164, targetLocation, scriptData, strStorageName, true, uiTimeout, bJobExtension);
                    }

                    // A type not handled above, or JobData or LoopJobData with any other rev, e.g.
                    // JobData with rev "3.0", ends the call with 15 without looking at later Data
                    // elements.
                    m_oEventThread.ErrorNotify(15u, "XML error: saveJobData() Unrecognized data type: " + type);
                    return 15u;
                }

                /* If we got through the whole document          *
                * without a recognised <Data type=""> wrapper: */
                m_oEventThread.ErrorNotify(
                    15u,
                    "XML error: Unrecognized file format in saveJobData( ). ");
                // Reached when the document has no Data element or only ones with an empty type.
                return 15u;
            }
            catch (Exception ex)
            {
                // Exceptions while reading or converting, such as malformed XML reported by
                // XmlTextReader, are logged and raised as 38, the XML error code, rather than 23.
                Logging.Instance.Log(0,
                    "SMCSession.saveJobData() - Error: "
                    + ex.Message + "\n");

                m_oEventThread.ErrorNotify(
                    38u,
                    "XML error: saveJobData() " + ex.Message);

                return 38u;
            }
        }
        #endregion

        #region sendBinaryData
        /// <summary>
        /// Private shortcut for config objects: location 1, an empty storage name, overwrite and
        /// job extension set. poData must implement IByteData or the cast throws.
        /// </summary>
        private uint sendBinaryData(int piDataType, BaseConfig poData, uint uiTimeout)
        {
            return sendBinaryData(piDataType, 1, ((IByteData)poData).ToBytes(), "", true, uiTimeout, true);
        }

        /// <summary>
        /// Converts poData to bytes through IByteData and forwards to the byte[] overload with
        /// bJobExtension true, so a type 17 upload from here is named .job.
        /// </summary>
        public uint sendBinaryData(int piDataType, int fileDestination, BaseConfig poData, string strStorageName, bool pbOverwrite, uint uiTimeout)
        {
            return WriteQueuedXmlLogOnError(sendBinaryData(piDataType, fileDestination, ((IByteData)poData).ToBytes(), strStorageName, pbOverwrite, uiTimeout, true), false);
        }

        /// <summary>
        /// Private shortcut for raw bytes with location 1 and an empty name, which makes
        /// internalSendBinaryData use its default file name for the type.
        /// </summary>
        private uint sendBinaryData(int piDataType, byte[] pstrData, uint uiTimeout)
        {
            return sendBinaryData(piDataType, 1, pstrData, "", true, uiTimeout, true);
        }

        /// <summary>
        /// Marshals the upload through Invoke as saveJobData does; ArrayList.Add stores the same
        /// array reference for pstrData, and uiTimeout bounds the wait.
        /// </summary>
        public uint sendBinaryData(int piDataType, int fileDestination, byte[] pstrData, string strStorageName, bool pbOverwrite, uint uiTimeout, bool bJobExtension)
        {
            ManualResetEvent oTimeout = new ManualResetEvent(false);
            ArrayList oParameters = new ArrayList();
            // The order of these eight entries is the contract with InvokeSendBinaryData, which
            // reads them back by index 0 to 7 with fixed casts.
            oParameters.Add(oTimeout);
            oParameters.Add(piDataType);
            oParameters.Add(fileDestination);
            oParameters.Add(pstrData);
            oParameters.Add(strStorageName);
            oParameters.Add(pbOverwrite);
            oParameters.Add(uiTimeout);
            oParameters.Add(bJobExtension);

            InvokeState eInvokeReturn = Invoke(new ThreadStart(InvokeSendBinaryData), oParameters, oTimeout, uiTimeout);
            // On timeout 24 is returned and m_uiInvokeStatus is not read.
            if (eInvokeReturn == InvokeState.Timeout)
                return WriteQueuedXmlLogOnError(24u, false);

            // When Invoke reports InvokeFailed, internalSendBinaryData runs directly on the
            // calling thread with the same arguments.
            if (eInvokeReturn == InvokeState.InvokeFailed)
                return WriteQueuedXmlLogOnError(internalSendBinaryData(piDataType, fileDestination, pstrData, strStorageName, pbOverwrite, uiTimeout, bJobExtension), false);

            // Any other InvokeState is taken to mean the worker has stored its status in
            // m_uiInvokeStatus.
            return WriteQueuedXmlLogOnError(m_uiInvokeStatus, false);
        }

        /// <summary>
        /// Worker passed to Invoke; it finds its parameter list in m_lstParameters under the
        /// current thread's managed thread id.
        /// </summary>
        private void InvokeSendBinaryData()
        {
            ArrayList oParameters =
                m_lstParameters[Thread.CurrentThread.ManagedThreadId] as ArrayList;

            // Indices 0 to 7 mirror the Add order in sendBinaryData; each cast must match the
            // boxed type, e.g. bool for index 5.
            ManualResetEvent oTimeout      = (ManualResetEvent)oParameters[0];
            int              dataType      = (int)oParameters[1];
            int              destination   = (int)oParameters[2];
            byte[]           data          = (byte[])oParameters[3];
            string           storageNm     = (string)oParameters[4];
            bool             overwrite     = (bool)oParameters[5];
            uint             timeoutMS     = (uint)oParameters[6];
            bool             jobExtension  = (bool)oParameters[7];

            uint uiResult = internalSendBinaryData(dataType, destination, data, storageNm, overwrite, timeoutMS, jobExtension);

            // The status is stored before oTimeout.Set, so a caller woken by the event reads the
            // final value.
            m_uiInvokeStatus = uiResult;
            oTimeout.Set();
        }

        /// <summary>
        /// Picks a file name from piDataType, then either writes the bytes to a local file when
        /// targetLocation is 0 or writes a temp file that moveFile transfers to the given
        /// controller location.
        /// </summary>
        private uint internalSendBinaryData(int piDataType, int targetLocation, byte[] pstrData, string strStorageName, bool pbOverwrite, uint uiTimeout, bool bJobExtension)
        {
            Logging.Instance.Log(2, "SMCSession.sendBinaryData() called.\n");
            try
            {
                /*------------------------------------------------------
                  Determine target file name from the data type
                ------------------------------------------------------*/
                string strFileName = "";
                // The data type decides the extension: 4 gives .wlb, 17 gives .job or .psl by
                // bJobExtension, 164 gives .lsj. E.g. type 17 with "C:\jobs\Part.xml" and
                // bJobExtension false gives "Part.psl".
                switch (piDataType)
                {
                    case 4:
                        // With no storage name, types 4 and 164 both fall back to the m_strJobFile
                        // field as the file name.
                        if (string.IsNullOrEmpty(strStorageName))
                            strFileName = m_strJobFile;
                        else
                            strFileName = Path.GetFileNameWithoutExtension(strStorageName) + ".wlb";
                        break;

                    case 17:
                        string strExtension = bJobExtension ? ".job" : ".psl";
                        // With no storage name type 17 uses "LocalJob" plus the chosen extension,
                        // e.g. "LocalJob.job".
                        if (string.IsNullOrEmpty(strStorageName))
                            strFileName = "LocalJob" + strExtension;
                        else
                            strFileName = Path.GetFileNameWithoutExtension(strStorageName) + strExtension;
                        break;

                    case 164:
                        if (string.IsNullOrEmpty(strStorageName))
                            strFileName = m_strJobFile;
                        else
                            strFileName = Path.GetFileNameWithoutExtension(strStorageName) + ".lsj";
                        break;

                    default:
                        // Any other type is rejected with 15 before a file is opened.
                        m_oEventThread.ErrorNotify(15u, "XML error: Unrecognized data type in saveJobData( )");
                        return 15u;
                }

                /*------------------------------------------------------
                  Local target: write beside the given storage name
                ------------------------------------------------------*/
                if (targetLocation == 0)
                {
                    // The local file goes into the folder of strStorageName joined with a
                    // backslash, e.g. "C:\jobs\Part.xml" with type 4 gives "C:\jobs\Part.wlb".
                    // FileMode.Create replaces an existing file, and pbOverwrite is not consulted
                    // on this path.
                    BinaryWriter localWriter = new BinaryWriter(File.Open(Path.GetDirectoryName(strStorageName) + "\\" + strFileName, FileMode.Create));
                    if (localWriter == null) return 14u;

                    // BinaryWriter.Write(byte[]) writes the raw bytes with no length prefix, so
                    // the file holds exactly pstrData.
                    localWriter.Write(pstrData);
                    localWriter.Flush();
                    localWriter.Close();
                    return 0u;
                }

                /*------------------------------------------------------
                  Controller target: write a temp file and transfer it
                ------------------------------------------------------*/
                string tempFile = Path.GetTempFileName();
                // The file from GetTempFileName already exists; FileMode.Create truncates it
                // before the bytes are written.
                BinaryWriter writer = new BinaryWriter(File.Open(tempFile, FileMode.Create));
                if (writer == null) return 14u;

                writer.Write(pstrData);
                writer.Flush();
                // Closing before the transfer ensures moveFile reads every byte from a file that
                // is no longer held open.
                writer.Close();

                // pbOverwrite is passed to moveFile on this path; the temp file is deleted
                // afterwards whatever status the transfer returned.
                uint uiResult = moveFile(tempFile, strFileName, targetLocation, FileTransferDirection.ToDevice, pbOverwrite);
                File.Delete(tempFile);

                // On an MT918 controller a successful transfer is followed by a SyncFileSystem
                // priority message, and that message's status becomes the result, so a failed sync
                // turns a completed transfer into an error code.
                if (uiResult == 0u && oMarkJumpParams.ControllerType == ControllerType.ControllerType_MT918)
                {
                    SyncFileSystem oSync = new SyncFileSystem();
                    uiResult = sendPriorityData(oSync);
                }
                return uiResult;
            }
            catch (Exception ex)
            {
                // Exceptions are logged but not raised through the event thread, and the method
                // falls through to return 23.
                Logging.Instance.Log(0, "SMCSession.internalSendBinaryData() - Error_Exception= \n" + ex.Message + "\n");
            }
            return 23u;
        }
        #endregion

        #region moveFile
        /// <summary>
        /// Reorders the arguments for the five-argument moveFile, which takes fileToMove,
        /// storagePath and then the location, and turns any exception it throws into 23.
        /// </summary>
        private uint moveFile(int targetLocation, string fileToMove, string storagePath, FileTransferDirection direction, bool overWrite)
        {
            Logging.Instance.Log(2, "SMCSession.moveFile() called.\n");
            try
            {
                return moveFile(fileToMove, storagePath, targetLocation, direction, overWrite);
            }
            catch (Exception ex)
            {
                Logging.Instance.Log(0, "SMCSession.MoveFileByFTP() - Error_Exception= \n" + ex.Message + "\n");
                return 23u;
            }
        }
        #endregion

        #region requestJobList
        /// <summary>
        /// Refreshes the listing for the location through requestFileCount, then copies the
        /// matching job list property into jobList with the count.
        /// </summary>
        public uint requestJobNameList(int targetLocation,
                               out int piJobCount,
                               out string jobList,
                               uint uiTimeout)
        {
            // Both outputs are set first, so every failure path leaves a count of 0 and an empty
            // string.
            piJobCount = 0;
            jobList    = "";

            try
            {
                int  iFileCount;          // how many files we found
                // requestFileCount must run before the list property is read: it clears and
                // refills the item list for this location and reports how many files it kept.
                uint result =
                    requestFileCount(targetLocation, out iFileCount);

                // 12 for an unknown location, 10 or 23 from requestFileCount are passed through
                // WriteQueuedXmlLogOnError.
                if (result != 0) {
                    return WriteQueuedXmlLogOnError(result, false);
                }

                /* ----------------------------------------------
                 An empty directory gives zero files             */
                if (iFileCount == 0) {
                    // An empty folder, or a listing that GetList could not obtain, both reach here
                    // with count 0 and return 0 with an empty list.
                    piJobCount = 0;
                    jobList    = "";
                    return 0;
                }

                /* -------------  normal copy-out  ---------------- */
                switch (targetLocation)
                {
                    // Locations 1, 2 and 3 map to FlashJobList, USBJobList and TempJobList.
                    case 1:
                        jobList = FlashJobList;
                        break;

                    case 2:
                        jobList = USBJobList;
                        break;
                    
                    case 3:
                        jobList = TempJobList;
                        break;

                    default:
                        jobList = "";
                        break;
                }

                // The count reported is the number of non-directory entries requestFileCount kept
                // for this location.
                piJobCount = iFileCount;
                return 0;
            }
            catch (Exception ex)
            {
                // Exceptions are logged at level 0 and give 23.
                Logging.Instance.Log(
                    0, $"SMCSession.requestJobNameList() - Error_Exception= \n{ex.Message}\n");
                return WriteQueuedXmlLogOnError(23u, false);
            }
        }
        #endregion
        #region requestUserDataFileList
        /// <summary>
        /// Serves only locations 3 and 5; any other location returns 9 without contacting the
        /// controller.
        /// </summary>
        public uint requestUserDataFileList(int iTargetLocation, out int piDataFileCount, out string dataFileList, uint uiTimeout)
        {
            piDataFileCount = 0;
            dataFileList = "";

            switch (iTargetLocation)
            {
                case 3:
                case 5:
                    try
                    {
                        int iFileCount = 0;
                        // requestFileCount refills dataFileItemList for 5 or tempJobFileItemList
                        // for 3 before the list text is read.
                        uint result = requestFileCount(iTargetLocation, out iFileCount);
                        if (result != 0)
                        {
                            return WriteQueuedXmlLogOnError(result, false);
                        }

                        // Zero files returns 0 with an empty list and count.
                        if (iFileCount == 0)
                        {
                            piDataFileCount = 0;
                            dataFileList = "";
                            return 0;
                        }

                        // Location 5 returns DataFileList, whose listing left out names containing
                        // .wlb, .job or .lsj; location 3 returns TempJobList, the same text
                        // requestJobNameList gives for that location.
                        if (iTargetLocation == 5)
                        {
                            dataFileList = DataFileList;
                        }
                        else if (iTargetLocation == 3)
                        {
                            dataFileList = TempJobList;
                        }
                        else
                        {
                            dataFileList = "";
                        }

                        piDataFileCount = iFileCount;
                        return 0;
                    }
                    catch (Exception ex)
                    {
                        // Exceptions are logged and give 23.
                        Logging.Instance.Log(0, "SMCSession.requestDataFileList() - Error_Exception= \n" + ex.Message + "\n");
                        return WriteQueuedXmlLogOnError(23u, false);
                    }
                default:
                    // 9 is the code for a location this method does not serve.
                    return WriteQueuedXmlLogOnError(9u, false);
            }
        }
        #endregion
        #region requestFileCount
        /*--------------------------------------------------------------------
        requestFileCount()
        --------------------------------------------------------------------
        Fills the ArrayList that backs the given location
        (flash, USB, temp or data files) from the FTP directory listing.
        Returns:	0   = success
                        10  = no FTP connection
                        12  = bad target
                        23  = exception
        --------------------------------------------------------------------*/
        private uint requestFileCount(int  targetLocation,
                                    out int iFileCount)
        {
            iFileCount = 0;

            try
            {
                // A new FtpConnection is built on each call from RemoteIPAddress and the stored
                // user name and password fields.
                FtpConnection tmpConn = new FtpConnection(
                    RemoteIPAddress, m_strUsername, m_strPassword);
                if (tmpConn == null)
                    return 10u;

                string directory;
                // The location picks both the remote folder, with backslashes turned into forward
                // slashes, e.g. "jobs\int" becomes "jobs/int", and the list to refill. Clearing
                // before listing means a failed listing leaves the list empty rather than holding
                // older entries.
                switch (targetLocation)
                {
                    case 1:
                        directory = JobRemoteInternalPath.Replace("\\", "/");
                        flashJobFileItemList.Clear();
                        break;

                    case 2:
                        directory = JobRemoteExternalPath.Replace("\\", "/");
                        usbJobFileItemList.Clear();
                        break;

                    case 3:
                        directory = JobRemoteTempPath.Replace("\\", "/");
                        tempJobFileItemList.Clear();
                        break;

                    case 5:
                        directory = DataRemotePath.Replace("\\", "/");
                        dataFileItemList.Clear();
                        break;

                    default:
                        // Any location other than 1, 2, 3 and 5 returns 12 before any list is
                        // cleared.
                        return 12u;
                }

                // populate the list
                int count = 0;
                // If GetList fails, count stays 0 and the method still returns 0.
                if (tmpConn.GetList(directory))
                {
                    FileItem[] items = tmpConn.GetDirectoryListing();
                    if (items != null && items.Length > 0)
                    {
                        foreach (FileItem item in items)
                        {
                            // Directory entries are neither stored nor counted.
                            if (item.IsDirectory)            // skip sub-dirs
                                continue;

                            switch (targetLocation)
                            {
                                case 1:
                                    flashJobFileItemList.Add(item);
                                    // Because the list was cleared above, its Count equals the
                                    // files added so far, e.g. three files give 3.
                                    count = flashJobFileItemList.Count;
                                    break;

                                case 2:
                                    usbJobFileItemList.Add(item);
                                    count = usbJobFileItemList.Count;
                                    break;

                                case 3:
                                    tempJobFileItemList.Add(item);
                                    count = tempJobFileItemList.Count;
                                    break;

                                // For location 5 the extension test is a substring match anywhere
                                // in FilePath, so "a.job" and also "a.job.bak" are left out and
                                // not counted.
                                case 5:
                                    // user files filter out job/script extensions
                                    if (!item.FilePath.Contains(".wlb") &&
                                        !item.FilePath.Contains(".job") &&
                                        !item.FilePath.Contains(".lsj"))
                                    {
                                        dataFileItemList.Add(item);
                                        count = dataFileItemList.Count;
                                    }
                                    break;
                            }
                        }
                    }
                }

                tmpConn = null;
                // count holds the size of the refilled list, or 0 if nothing was listed.
                iFileCount = count;
                return 0;                      // Ok
            }
            catch (Exception ex)
            {
                Logging.Instance.Log(0,
                    $"SMCSession.requestFileCount() - Error_Exception= \n{ex.Message}\n");
                // Exceptions are logged and give 23; the list for the location may already have
                // been cleared.
                return 23u;
            }
        }
        #endregion

        #region requestJobFileItemByIndex
        /*--------------------------------------------------------------------
        requestJobFileItemByIndex()
        Returns the FileItem in slot iJobIndex for the given location.
        Any validation or format issue leaves the return value null.
        --------------------------------------------------------------------*/
        public FileItem requestJobFileItemByIndex(int targetLocation,
                                                int  iJobIndex)
        {
            try
            {
                // The lists are filled by requestFileCount, so an index refers to the listing from
                // the last requestJobNameList or requestFileCount call for the same location;
                // location 5 is not served here and gives null.
                switch (targetLocation)
                {
                    case 1:
                        if (flashJobFileItemList == null)                return null;
                        // iJobIndex + 1 > Count is the same test as iJobIndex >= Count, e.g. Count
                        // 3 accepts 0, 1 and 2. For int.MaxValue the sum wraps negative in the
                        // default unchecked context, the indexer then throws and the catch still
                        // returns null.
                        if (iJobIndex < 0 || iJobIndex + 1 > flashJobFileItemList.Count) return null;
                        return (FileItem)flashJobFileItemList[iJobIndex];

                    case 2:
                        if (usbJobFileItemList == null)                  return null;
                        if (iJobIndex < 0 || iJobIndex + 1 > usbJobFileItemList.Count)   return null;
                        return (FileItem)usbJobFileItemList[iJobIndex];

                    case 3:
                        if (tempJobFileItemList == null)                 return null;
                        if (iJobIndex < 0 || iJobIndex + 1 > tempJobFileItemList.Count)  return null;
                        return (FileItem)tempJobFileItemList[iJobIndex];

                    default:
                        return null;
                }
            }
            catch
            {
                // Any exception, such as a failed cast to FileItem, also yields null.
                return null;
            }
        }
        #endregion

        #region manageJobData
        #region manageJobData
        /// <summary>
        /// Runs internalManageJobData directly on the calling thread, not through Invoke, and
        /// routes its status through WriteQueuedXmlLogOnError.
        /// </summary>
        public uint manageJobData(int targetLocation, string strCurrentStorageName, string strNewStorageName, uint puiActionType, uint uiTimeout)
        {
            try
            {
                uint ret = internalManageJobData(targetLocation, strCurrentStorageName, strNewStorageName, puiActionType);
                return WriteQueuedXmlLogOnError(ret, false);
            }
            catch (Exception ex)
            {
                Logging.Instance.Log(0, "SMCSession.ManageJobData() - Error_Exception= \n" + ex.Message + "\n");
                return WriteQueuedXmlLogOnError(23u, false);
            }
        }
        #endregion
        #region copyJobData
        /// <summary>
        /// Fetches the job strStorageName from the location into the local file of that name, the
        /// one sendJobData sends.
        /// </summary>
        public uint copyJobData(int iTargetLocation, string strStorageName, uint uiTimeout)
        {
            // strStorageName goes in as fileToMove and its bare file name as storagePath, e.g.
            // "C:\jobs\A.job" and "A.job", with overwrite set and FromDevice as the direction.
            return WriteQueuedXmlLogOnError(moveFile(iTargetLocation, strStorageName, Path.GetFileName(strStorageName), FileTransferDirection.FromDevice, true), false);
        }
        #endregion
        #region isPlainFileName
        /// <summary>
        /// Accepts only a bare name: "A.job" passes, while "sub\A.job" or "sub/A.job" fail because
        /// Path.GetFileName strips the folder part; "." and ".." are rejected so a delete or rename
        /// cannot name the folder itself or its parent.
        /// </summary>
        private static bool isPlainFileName(string strName)
        {
            return !string.IsNullOrEmpty(strName)
                && strName == Path.GetFileName(strName)
                && strName != "."
                && strName != "..";
        }
        #endregion
        #region internalManageJobData
        private uint internalManageJobData(int targetLocation, string strCurrentStorageName, string strNewStorageName, uint puiActionType)
        {
            try
            {
                // The new name is checked only for a rename, since a delete (action 0) does not
                // use it; a bad name returns 12 before any connection is made.
                if (!isPlainFileName(strCurrentStorageName) ||
                    (puiActionType != 0 && !isPlainFileName(strNewStorageName)))
                    return 12u;

                FtpConnection tmpConn = new FtpConnection(RemoteIPAddress, m_strUsername, m_strPassword);
                if (tmpConn == null) return 10u;

                string remoteFolder = "";
                // Locations 1, 2 and 3 select the internal, external and temp job folders, with
                // backslashes turned into forward slashes.
                switch (targetLocation)
                {
                    case 1:
                        remoteFolder = JobRemoteInternalPath.Replace("\\", "/");
                        break;
                    case 2:
                        remoteFolder = JobRemoteExternalPath.Replace("\\", "/");
                        break;
                    case 3:
                        remoteFolder = JobRemoteTempPath.Replace("\\", "/");
                        break;
                    default:
                        remoteFolder = "";
                        break;
                }

                // Action 0 deletes; any other action value renames within the same folder, e.g.
                // "A.job" to "B.job" becomes a rename of folder + "/A.job" to folder + "/B.job".
                if (puiActionType == 0)
                {
                    // Delete
                    tmpConn.delete(remoteFolder + "/" + strCurrentStorageName);
                }
                else
                {
                    // Rename
                    tmpConn.rename(remoteFolder + "/" + strCurrentStorageName, remoteFolder + "/" + strNewStorageName);
                }

                tmpConn = null;
                // 0 is returned once the delete or rename call comes back without an exception.
                return 0;
            }
            catch (Exception ex)
            {
                // Exceptions are logged and the method falls through to 23.
                Logging.Instance.Log(0, "SMCSession.internalManageJobData() - Error_Exception= \n" + ex.Message + "\n");
            }
            return 23u;
        }
        #endregion
        #endregion

        #region manageUserDataFile
        #region manageUserDataFile
        /// <summary>
        /// Runs internalManageUserDataFile directly on the calling thread and routes its status, 9,
        /// 10, 12, 23 or 0, through WriteQueuedXmlLogOnError.
        /// </summary>
        public uint manageUserDataFile(int iTargetLocation, string strCurrentStorageName, string strNewStorageName, uint puiActionType, uint uiTimeout)
        {
            try
            {
                return WriteQueuedXmlLogOnError(internalManageUserDataFile(iTargetLocation, strCurrentStorageName, strNewStorageName, puiActionType), false);
            }
            catch (Exception ex)
            {
                Logging.Instance.Log(0, "SMCSession.ManageUserData() - Error_Exception= \n" + ex.Message + "\n");
                return WriteQueuedXmlLogOnError(23u, false);
            }
        }
        #endregion
        #region copyUserDataFile
        public uint copyUserDataFile(int iRemoteLocation, string strLocalStoragePath, string strRemoteStorageName, bool bToController, uint uiTimeout)
        {
            // bToController picks ToDevice or FromDevice; in both directions strLocalStoragePath
            // is passed as fileToMove and strRemoteStorageName as storagePath.
            return WriteQueuedXmlLogOnError(moveFile(iRemoteLocation, strLocalStoragePath, strRemoteStorageName,
                bToController ? FileTransferDirection.ToDevice : FileTransferDirection.FromDevice, true), false);
        }
        #endregion
        #region requestUserDataFile
        /// <summary>
        /// Locations 3 and 5 run the same steps as internalManageJobData: validate names, open a
        /// connection, then delete or rename. They differ only in the folder the inner switch
        /// picks: 3 the temp job folder, 5 the data folder.
        /// </summary>
        private uint internalManageUserDataFile(int iTargetLocation, string strCurrentStorageName, string strNewStorageName, uint puiActionType)
        {
            switch (iTargetLocation)
            {
                case 3:
                    try
                    {
                        // A bad current name, or a bad new name on a rename, returns 12 before any
                        // connection is made.
                        if (!isPlainFileName(strCurrentStorageName) ||
                            (puiActionType != 0 && !isPlainFileName(strNewStorageName)))
                            return 12u;

                        FtpConnection tmpConn = new FtpConnection(RemoteIPAddress, m_strUsername, m_strPassword);

                        if (tmpConn == null) return 10;

                        string remoteFolder = "";
                        switch (iTargetLocation)
                        {
                            case 3:
                                remoteFolder = JobRemoteTempPath.Replace("\\", "/");
                                break;
                            case 5:
                                remoteFolder = DataRemotePath.Replace("\\", "/");
                                break;
                            default:
                                remoteFolder = "";
                                break;
                        }

                        // Action 0 deletes; every other value renames within the chosen folder.
                        if (puiActionType == 0)
                        {
                            // Delete
                            tmpConn.delete(remoteFolder + "/" + strCurrentStorageName);
                        }
                        else
                        {
                            // Rename
                            tmpConn.rename(remoteFolder + "/" + strCurrentStorageName, remoteFolder + "/" + strNewStorageName);
                        }

                        tmpConn = null;
                        return 0u;
                    }
                    catch (Exception ex)
                    {
                        Logging.Instance.Log(0, "SMCSession.internalManageUserDataFile() - Error_Exception= \n" + ex.Message + "\n");
                        return 23u;
                    }
                // Same steps as location 3, with the inner switch choosing DataRemotePath.
                case 5:
                    try
                    {
                        if (!isPlainFileName(strCurrentStorageName) ||
                            (puiActionType != 0 && !isPlainFileName(strNewStorageName)))
                            return 12u;

                        FtpConnection tmpConn = new FtpConnection(RemoteIPAddress, m_strUsername, m_strPassword);

                        if (tmpConn == null) return 10;

                        string remoteFolder = "";
                        switch (iTargetLocation)
                        {
                            case 3:
                                remoteFolder = JobRemoteTempPath.Replace("\\", "/");
                                break;
                            case 5:
                                remoteFolder = DataRemotePath.Replace("\\", "/");
                                break;
                            default:
                                remoteFolder = "";
                                break;
                        }

                        if (puiActionType == 0)
                        {
                            // Delete
                            tmpConn.delete(remoteFolder + "/" + strCurrentStorageName);
                        }
                        else
                        {
                            // Rename
                            tmpConn.rename(remoteFolder + "/" + strCurrentStorageName, remoteFolder + "/" + strNewStorageName);
                        }

                        tmpConn = null;
                        return 0u;
                    }
                    catch (Exception ex)
                    {
                        Logging.Instance.Log(0, "SMCSession.internalManageUserDataFile() - Error_Exception= \n" + ex.Message + "\n");
                        return 23u;
                    }
                default:
                    // Any other location returns 9.
                    return 9u;
            }
        }
        #endregion
        #endregion

        #region requestFixedData
        /// <summary>
        /// Request the instrument's fixed data files (i.e. all data file types
        /// except job files 'MI_JOB_DATA' and script files 'MI_SCRIPT_DATA').
        /// </summary>
        /// <param name="iDataType">The data file type being requested.</param>
        /// <param name="poData">The container to be filled with the data.</param>
        /// <param name="uiTimeout">The timeout in milliseconds to wait for a response from the instrument.</param>
        /// <returns>An error that can be mapped to a RenbetixResponse, or 0 if successful.</returns>
        private uint requestFixedData(int iDataType, out BaseConfig poData, uint uiTimeout)
        {
            // Shortcut that asks for the data with no storage name.
            return requestFixedData(iDataType, null, out poData, uiTimeout);
        }

        /// <summary>
        /// Request the instrument's fixed data files (i.e. all data file types
        /// except job files 'MI_JOB_DATA' and script files 'MI_SCRIPT_DATA').
        /// </summary>
        /// <param name="iDataType">The data file type being requested.</param>
        /// <param name="strStorageName">
        /// The name of the file from which to retrieve the fixed data.
        /// Needed for some types of fixed data.
        /// </param>
        /// <param name="poData">The container to be filled with the data.</param>
        /// <param name="iTimeout">The timeout in milliseconds to wait for a response from the instrument.</param>
        /// <returns>An error that can be mapped to a RenbetixResponse, or 0 if successful.</returns>
        private uint requestFixedData(int iDataType, string strStorageName, out BaseConfig poData, uint iTimeout)
        {
            // poData is null on every failure path and for any data type not listed below.
            poData = null;

            string rawDataStr;
            // Reads the raw XML through the public string overload, which goes through Invoke and
            // WriteQueuedXmlLogOnError.
            uint ret = requestFixedData(iDataType, strStorageName, out rawDataStr, iTimeout);
            if (ret != 0u)
            {
                return ret;
            }

            // Each listed type gets its own config class, filled through its reader type's
            // FromXML, e.g. type 6 yields a LaserConfigData. Any other type returns 0 with poData
            // still null.
            switch (iDataType)
            {
                case 2:
                    LensConfigData lensData = new LensConfigData();
                    ((LensConfigReader)lensData).FromXML(rawDataStr);
                    poData = lensData;
                    break;

                case 5:
                    ControlConfigData controlData = new ControlConfigData();
                    ((ControlConfigReader)controlData).FromXML(rawDataStr);
                    poData = controlData;
                    break;

                case 6:
                    LaserConfigData laserData = new LaserConfigData();
                    ((LaserConfigReader)laserData).FromXML(rawDataStr);
                    poData = laserData;
                    break;

                case 13:
                    CorrTableData corrData = new CorrTableData();
                    ((CorrTableReader)corrData).FromXML(rawDataStr);
                    poData = corrData;
                    break;

                case 15:
                    UserConfigData userConfigData = new UserConfigData();
                    ((UserConfigReader)userConfigData).FromXML(rawDataStr);
                    poData = userConfigData;
                    break;

                case 16:
                    PerformanceMatrixData pmData = new PerformanceMatrixData();
                    // PerformanceMatrixData is filled by calling FromXML on it directly, without a
                    // reader cast.
                    pmData.FromXML(rawDataStr);
                    poData = pmData;
                    break;

                case 18:
                    InterlockConfigData interlockConfigData = new InterlockConfigData();
                    ((InterlockConfigReader)interlockConfigData).FromXML(rawDataStr);
                    poData = interlockConfigData;
                    break;

                case 32:
                    ServoConfigData servoConfigData = new ServoConfigData();
                    ((ServoConfigReader)servoConfigData).FromXML(rawDataStr);
                    poData = servoConfigData;
                    break;

                case 33:
                    ScanPackConfigData scanPackConfigData = new ScanPackConfigData();
                    ((ScanPackConfigReader)scanPackConfigData).FromXML(rawDataStr);
                    poData = scanPackConfigData;
                    break;
            }

            // 0 is returned once the raw text was read, whichever branch the switch took.
            return 0;
        }
        /// <summary>
        /// Request the instrument's fixed data files (i.e. all data file types
        /// except job data files 'MI_JOB_DATA' and script data files 'MI_SCRIPT_DATA').
        /// </summary>
        /// <param name="iDataType">The data file type being requested.</param>
        /// <param name="pstrData">The container to be filled with the data.</param>
        /// <param name="uiTimeout">The timeout in milliseconds to wait for a response from the instrument.</param>
        /// <returns>An error that can be mapped to a RenbetixResponse, or 0 if successful.</returns>
        public uint requestFixedData(int iDataType, out string pstrData, uint uiTimeout)
        {
            // Forwards a null storage name to the overload that takes one.
            string strStorageName = null;
            return WriteQueuedXmlLogOnError(requestFixedData(iDataType, strStorageName, out pstrData, uiTimeout), false);
        }

        /// <summary>
        /// Same path as the string overload but forwards strStorageName, for data types where the
        /// file name is part of the request.
        /// </summary>
        public uint requestFixedDataBridge(int iDataType, string strStorageName, out string pstrData, uint uiTimeout)
        {
            return WriteQueuedXmlLogOnError(requestFixedData(iDataType, strStorageName, out pstrData, uiTimeout), false);
        }

        /// <summary>
        /// Request the instrument's fixed data files (i.e. all data file types
        /// except job data files 'MI_JOB_DATA' and script data files 'MI_SCRIPT_DATA').
        /// </summary>
        /// <param name="iDataType">The data file type being requested.</param>
        /// <param name="strStorageName">
        /// The name of the file from which to retrieve the fixed data.
        /// Needed for some types of fixed data (lens data for example), so that it can
        /// be returned with the rest of the data.
        /// </param>
        /// <param name="pstrData">The container to be filled with the data.</param>
        /// <param name="uiTimeout">The timeout in milliseconds to wait for a response from the instrument.</param>
        /// <returns>An error that can be mapped to a RenbetixResponse, or 0 if successful.</returns>
        public uint requestFixedData(int iDataType, string strStorageName, out string pstrData, uint uiTimeout)
        {
            // pstrData starts empty, so the timeout and exception paths return an empty string.
            pstrData = "";

            try
            {
                ManualResetEvent oTimeout = new ManualResetEvent(false);
                ArrayList oParameters = new ArrayList();
                // The order of these four entries is the contract with InvokeRequestFixedData,
                // which reads them back by index 0 to 3.
                oParameters.Add(oTimeout);
                oParameters.Add(iDataType);
                oParameters.Add(strStorageName);
                oParameters.Add(uiTimeout);
                // Both log lines are written at level 0 with the storage name, the second adding
                // the InvokeState that came back.
                Logging.Instance.Log(0, "requestFixedData.imvoke InvokeRequestFixedData() for '" + strStorageName + "') called\n");
                InvokeState eInvokeReturn = Invoke(new ThreadStart(InvokeRequestFixedData), oParameters, oTimeout, uiTimeout);
                Logging.Instance.Log(0, "requestFixedData.imvoke InvokeRequestFixedData() for '" + strStorageName + "') rtn = " + eInvokeReturn + "\n");
                if (eInvokeReturn == InvokeState.Timeout)
                {
                    // On timeout the caller gets an empty string and 24; m_strData is not read.
                    pstrData = "";
                    return WriteQueuedXmlLogOnError(24u, false);
                }
                else if (eInvokeReturn == InvokeState.InvokeFailed)
                {
                    // If the invoke fails, do it directly.
                    uint ret = internalRequestFixedData(iDataType, strStorageName, out m_strData, uiTimeout);
                    // The direct call fills m_strData through its out parameter, the same field
                    // the worker writes, and the text is copied out from there.
                    pstrData = m_strData;
                    return WriteQueuedXmlLogOnError(ret, false);
                }

                // Otherwise the worker is taken to have written m_strData and m_uiInvokeStatus
                // before setting the event; both are session fields, read here right after the
                // wait.
                pstrData = m_strData;
                return WriteQueuedXmlLogOnError(m_uiInvokeStatus, false);
            }
            catch (Exception ex)
            {
                // Exceptions are logged and give 23 with pstrData still empty.
                Logging.Instance.Log(0, "SMCSession.RequestFixedData() - Error_Exception= \n" + ex.Message + "\n");
                return WriteQueuedXmlLogOnError(23u, false);
            }
        }
        #endregion
        #region InvokeRequestFixedData
        /*==============================================================
        InvokeRequestFixedData()
        Wrapper that the Invoke helper expects.  The read itself is
        done by internalRequestFixedData; its result is logged.
        ==============================================================*/
        private void InvokeRequestFixedData()
        {
            /* ------------------------------------------------------------------
            1.  Pull parameters out of the shared ArrayList
            ------------------------------------------------------------------ */
            ArrayList oParameters =
                m_lstParameters[Thread.CurrentThread.ManagedThreadId] as ArrayList;

            // Indices 0 to 3 mirror the Add order in requestFixedData; each cast must match the
            // boxed type.
            ManualResetEvent oTimeout  = (ManualResetEvent)oParameters[0];
            int              dataType  = (int)oParameters[1];
            string           storageNm = (string)oParameters[2];
            uint             timeoutMS = (uint)oParameters[3];

            /* ------------------------------------------------------------------
            2.  Ask the real implementation for the data
            ------------------------------------------------------------------ */
            uint uiResult = internalRequestFixedData(
                                dataType, storageNm, out m_strData, timeoutMS);

            // The log line records the storage name and the status before it is handed back.
            Logging.Instance.Log(
                0,
                $"InvokeRequestFixedData().internalRequestFixedData('{storageNm}') rtn = {uiResult}\n");

            /* ------------------------------------------------------------------
            3.  Hand status back to the waiting caller and release the wait-handle
            ------------------------------------------------------------------ */
            m_uiInvokeStatus = uiResult;
            // Set comes last, so the waiting caller finds both m_strData and m_uiInvokeStatus
            // filled when it wakes.
            oTimeout.Set();
        }
        #endregion
    }
}
