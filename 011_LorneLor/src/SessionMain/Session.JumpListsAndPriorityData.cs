/*
 * Sends script and job data to a connected device over a session and exchanges priority messages
 * with it, split into three groups. The first group decodes XML that holds base64 segments into
 * one byte array and streams it under a fixed opcode. The second group has each jump-and-fire or
 * jump-and-drill sender build its payload with an AtJob and send it through sendStreamData,
 * optionally wrapped in a segment. When bLogXmlJobs is set, each of these senders also rebuilds an
 * equivalent XML text only for logging, and passes the status through WriteQueuedXmlLogOnError.
 * The priority group turns abort, register and file-sync messages into bytes, may set the shared
 * WaitForAbort flag, and getPriorityData claims the event thread's single waiting-for-data slot
 * before it sends and then reads the reply from that thread's fields.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Xml;
using System.Xml.Schema;
using System.Windows.Forms;
using System.Threading;


using LorneLor.CommonLib.Protocol;
using LorneLor.SessionUtils;
using LorneLor.CommonLib.General;



namespace LorneLor.SessionMain
{
    public sealed partial class Session : IRenbetixSession
    
    {
        /// <summary>
        /// Decodes the XML first, so a malformed document or bad base64 throws here before anything
        /// is written to the session; the status returned is always cmdOk, whatever sendStreamData
        /// reports.
        /// </summary>
        public uint SendScriptJobData(string strData, uint uiTimeout)
        {
            // Parse XML, collecting all base64-decoded bytes to a single array
            byte[] byteData = ParseScriptJobDataXml(strData);

            // Write to Session
            sendStreamData(ScriptJobDataOpCode, byteData, uiTimeout);

            return (uint)cmdError.cmdOk;
        }


        /// <summary>
        /// Reads only the first ScriptData element and base64-decodes each child's inner text as
        /// one segment, in document order; LoadXml throws XmlException on malformed text and
        /// FromBase64String throws FormatException on a bad segment. If there is no ScriptData
        /// element, or it has no children, the result is an empty array.
        /// </summary>
        public byte[] ParseScriptJobDataXml(string strData)
        {
            // count the expected output size
            int total_length = 0;
            // Segments are kept until all are decoded because the output size is only known after
            // the last one.
            List<byte[]> script_data_segments = new List<byte[]>();

            // convert the string data into xml
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(strData);

            // find out how many script data segments there are
            XmlNodeList script_data_nodes = xml.GetElementsByTagName("ScriptData");
            if (script_data_nodes.Count >= 1)
            {
                // make a list of base64-encoded xml strings
                XmlNode script_data_node = script_data_nodes[0];
                if (script_data_node.HasChildNodes)
                {
                    // store all the string representations of the raw data
                    foreach (XmlNode script_stream_node in script_data_node)
                    {
                        // Each child's InnerText is decoded, so markup nested inside a child
                        // contributes only its text.
                        byte[] decoded_bytes = System.Convert.FromBase64String(script_stream_node.InnerText);
                        total_length += decoded_bytes.Length;
                        script_data_segments.Add(decoded_bytes);
                    }
                }
            }

            // copy each segment of the data into the array
            byte[] script_raw_data = new byte[total_length];
            // Running write offset; it advances by each segment's length so segments sit end to
            // end with no gaps.
            int total_copied = 0;
            foreach (byte[] decoded_bytes in script_data_segments)
            {

                System.Array.Copy(decoded_bytes, 0, script_raw_data, total_copied, decoded_bytes.Length);
                total_copied += decoded_bytes.Length;

            }

            return (script_raw_data);
        }

        /// <summary>
        /// Same flow as SendScriptJobData but reads ScriptStreamData and sends under
        /// ScriptStreamDataOpCode; cmdOk is returned whatever the write reports.
        /// </summary>
        public uint SendScriptStreamData(string strData, uint uiTimeout)
        {
            byte[] byteData = ParseScriptStreamDataXml(strData);

            // Write to Session
            sendStreamData(ScriptStreamDataOpCode, byteData, uiTimeout);
            return (uint)cmdError.cmdOk;
        }


        /// <summary>
        /// Mirrors ParseScriptJobDataXml for the ScriptStreamData element: only the first such
        /// element counts, each child is one base64 segment, and with no element or no children the
        /// result is empty.
        /// </summary>
        public byte[] ParseScriptStreamDataXml(string strData)
        {
            // count the expected output size
            int total_length = 0;
            List<byte[]> script_stream_segments = new List<byte[]>();

            // convert the string data into xml
            XmlDocument xml = new XmlDocument();
            xml.LoadXml(strData);

            // find out how many script data segments there are
            XmlNodeList script_stream_nodes = xml.GetElementsByTagName("ScriptStreamData");
            if (script_stream_nodes.Count >= 1)
            {
                // make a list of base64-encoded xml strings
                XmlNode script_stream_node = script_stream_nodes[0];
                if (script_stream_node.HasChildNodes)
                {
                    // store all the string representations of the raw data
                    foreach (XmlNode child_node in script_stream_node)
                    {
                        // Invalid base64 in any child throws FormatException, and no partial array
                        // is returned.
                        byte[] decoded_bytes = System.Convert.FromBase64String(child_node.InnerText);
                        total_length += decoded_bytes.Length;
                        script_stream_segments.Add(decoded_bytes);
                    }
                }
            }

            // copy each segment of the data into the array
            byte[] script_raw_data = new byte[total_length];
            int total_copied = 0;
            foreach (byte[] decoded_bytes in script_stream_segments)
            {

                System.Array.Copy(decoded_bytes, 0, script_raw_data, total_copied, decoded_bytes.Length);
                total_copied += decoded_bytes.Length;

            }

            return (script_raw_data);
        }

        #region SMCSession.cs

        /// <summary>
        /// Builds, for logging only, a text version of a 2D jump-and-fire job; the bytes actually
        /// sent come from AtJob. Each point is written as x; y; 0; laser value, so Z is always 0,
        /// and numbers are formatted with the current culture.
        /// </summary>
        private string CreateJumpAndFireList2D_XML(
                              UInt16 numPoints,
                              float[] xCoord, float[] yCoord,
                              UInt32[] laserValue,
                              UInt16 outputMode,
            UInt16 laserOnDelay, UInt16 laserOnTime)
        {
            string strXMLPacket = "<Data type='JobData' rev='2.0'>\n";
            strXMLPacket += String.Format("<JumpAndFireList LaserOnTime='{0}' LaserOnDelay='{1}' OutputMode='{2}'>\n", laserOnTime, laserOnDelay, outputMode);

            string strEndData = "</JumpAndFireList>\n</Data>\n";

            // Sizing assumes about 50 characters per point line; for 100 points the capacity is
            // the header and footer lengths plus 5000.
            int nTotalRequired = strXMLPacket.Length + (50 * numPoints) + strEndData.Length;
            // The maximum capacity is 10% above the estimate, and StringBuilder throws
            // ArgumentOutOfRangeException on any Append that would go past it, so long point lines
            // count against this limit.
            System.Text.StringBuilder sbTest = new System.Text.StringBuilder(nTotalRequired, (int)(nTotalRequired * 1.1));
            sbTest.Append(strXMLPacket);

            // Reads numPoints entries from xCoord, yCoord and laserValue, so each array must hold
            // at least that many or an IndexOutOfRangeException is thrown.
            for (int I = 0; I < numPoints; I++)
            {
                sbTest.Append(String.Format("<Pt>{0}; {1}; 0; {2}</Pt>\n", xCoord[I], yCoord[I], laserValue[I]));
            }

            sbTest.Append(strEndData);

            strXMLPacket = sbTest.ToString();

            return strXMLPacket;
        }

        // Pass in laser values and let firmware compensate

        public uint sendJumpAndFireList2D(
                              UInt16 numPoints,
                              float[] xCoord, float[] yCoord,
                              UInt32[] laserValue,
                              UInt16 outputMode,
            UInt16 laserOnDelay, UInt16 laserOnTime)
        {
            // A new AtJob is created per call and given this session.
            AtJob oJob = new AtJob(this);
            uint uiStatus;

            // The payload sent to the device is encoded by AtJob; the XML below is never sent.
            byte[] byteData = oJob.CreateJumpAndFireList(numPoints, xCoord, yCoord, laserValue, outputMode, laserOnDelay, laserOnTime);
            uiStatus = sendStreamData(byteData, TransmitTimeout);
            // The log text is built only after the send and only when logging is on, so the cost
            // of building it is paid only then.
            if (bLogXmlJobs)
            {
                string xmlString = CreateJumpAndFireList2D_XML(numPoints, xCoord, yCoord, laserValue, outputMode, laserOnDelay, laserOnTime);
                logXmlJobs(xmlString);
            }
            // Every path returns the send status after passing it through WriteQueuedXmlLogOnError
            // with false.
            return (WriteQueuedXmlLogOnError(uiStatus, false));
        }

        /// <summary>
        /// Same logging text as the 2D version but with a Z column; a null zCoord writes 0 for
        /// every point instead of failing.
        /// </summary>
        private string CreateJumpAndFireList3D_XML(
                              UInt16 numPoints,
                              float[] xCoord, float[] yCoord, float[] zCoord,
                              UInt32[] laserValue,
                              UInt16 outputMode,
            UInt16 laserOnDelay, UInt16 laserOnTime)
        {
            string strXMLPacket = "<Data type='JobData' rev='2.0'>\n";
            strXMLPacket += String.Format("<JumpAndFireList LaserOnTime='{0}' LaserOnDelay='{1}' OutputMode='{2}'>\n", laserOnTime, laserOnDelay, outputMode);

            string strEndData = "</JumpAndFireList>\n</Data>\n";

            int nTotalRequired = strXMLPacket.Length + (50 * numPoints) + strEndData.Length;
            System.Text.StringBuilder sbTest = new System.Text.StringBuilder(nTotalRequired, (int)(nTotalRequired * 1.1));
            sbTest.Append(strXMLPacket);

            for (int I = 0; I < numPoints; I++)
            {
                // Z is read per point only when the array exists, so zCoord may be null while
                // xCoord and yCoord may not.
                float zCoordVal = (null == zCoord) ? 0 : zCoord[I];
                sbTest.Append(String.Format("<Pt>{0}; {1}; {2}; {3}</Pt>\n", xCoord[I], yCoord[I], zCoordVal, laserValue[I]));
            }

            sbTest.Append(strEndData);

            strXMLPacket = sbTest.ToString();

            return strXMLPacket;
        }

        // Pass in laser values and let firmware compensate
        public uint sendJumpAndFireList3D(
                              UInt16 numPoints,
            float[] xCoord, float[] yCoord, float[] zCoord,
                              UInt32[] laserValue,
                              UInt16 outputMode,
            UInt16 laserOnDelay, UInt16 laserOnTime)
        {
            // A new AtJob per call encodes the 3D list; this is sent with the two-argument
            // sendStreamData, the same way as the 2D list.
            AtJob oJob = new AtJob(this);
            uint uiStatus;

            byte[] byteData = oJob.CreateJumpAndFireList3D(numPoints, xCoord, yCoord, zCoord, laserValue, outputMode, laserOnDelay, laserOnTime);
            uiStatus = sendStreamData(byteData, TransmitTimeout);
            if (bLogXmlJobs)
            {
                string xmlString = CreateJumpAndFireList3D_XML(numPoints, xCoord, yCoord, zCoord, laserValue, outputMode, laserOnDelay, laserOnTime);
                logXmlJobs(xmlString);
            }
            return (WriteQueuedXmlLogOnError(uiStatus, false));
        }


        /// <summary>
        /// Logging text for a segmented 3D list: a Segment element with iteration 1 and deferred
        /// true wraps the JumpAndFireList, with no outer Data element, unlike the plain versions.
        /// </summary>
        private string CreateJumpAndFireList3DSegment_XML(
                              UInt16 numPoints,
                              float[] xCoord, float[] yCoord, float[] zCoord,
                              UInt32[] laserValue,
                              UInt16 outputMode,
            UInt16 laserOnDelay, UInt16 laserOnTime, string segmentId)
        {
            // segmentId is concatenated as is, so quotes or markup in it end up in the attribute
            // unescaped.
            string strXMLPacket = "<Segment id='" + segmentId + "' iteration='1' deferred='true'>\n";
            strXMLPacket += String.Format("<JumpAndFireList LaserOnTime='{0}' LaserOnDelay='{1}' OutputMode='{2}'>\n", laserOnTime, laserOnDelay, outputMode);

            string strEndData = "</JumpAndFireList>\n</Segment>\n";

            // Uses the same 50-characters-per-point estimate and the same 10% maximum-capacity
            // limit as the plain builders.
            int nTotalRequired = strXMLPacket.Length + (50 * numPoints) + strEndData.Length;
            System.Text.StringBuilder sbTest = new System.Text.StringBuilder(nTotalRequired, (int)(nTotalRequired * 1.1));
            sbTest.Append(strXMLPacket);

            for (int I = 0; I < numPoints; I++)
            {
                float zCoordVal = (null == zCoord) ? 0 : zCoord[I];
                sbTest.Append(String.Format("<Pt>{0}; {1}; {2}; {3}</Pt>\n", xCoord[I], yCoord[I], zCoordVal, laserValue[I]));
            }

            sbTest.Append(strEndData);

            strXMLPacket = sbTest.ToString();

            return strXMLPacket;
        }

        // Pass in laser values and let firmware compensate
        public uint sendJumpAndFireListSegment3D(
                              UInt16 numPoints,
            float[] xCoord, float[] yCoord, float[] zCoord,
                              UInt32[] laserValue,
                              UInt16 outputMode,
            UInt16 laserOnDelay, UInt16 laserOnTime, string segmentId)
        {
            // Encodes the list, then wraps it in a segment with segmentId, then sends; the
            // wrapping must follow encoding because it takes the finished bytes.
            AtJob oJob = new AtJob(this);
            uint uiStatus;

            byte[] byteTempData = oJob.CreateJumpAndFireList3D(numPoints, xCoord, yCoord, zCoord, laserValue, outputMode, laserOnDelay, laserOnTime);

            byte[] byteDataWithSegment = oJob.WrapDataToSegment(segmentId, byteTempData);

            // Unlike the unsegmented senders, this call names the data type ScriptJobData
            // explicitly through the three-argument sendStreamData.
            uiStatus = sendStreamData((uint)DataTypes.ScriptJobData, byteDataWithSegment, TransmitTimeout);
            if (bLogXmlJobs)
            {
                string xmlString = CreateJumpAndFireList3DSegment_XML(numPoints, xCoord, yCoord, zCoord, laserValue, outputMode, laserOnDelay, laserOnTime, segmentId);
                logXmlJobs(xmlString);
            }
            return (WriteQueuedXmlLogOnError(uiStatus, false));
        }


        /// <summary>
        /// Drill-list sender: AtJob encodes the points together with fire mode and external sync
        /// settings. numPoints is UInt32 here, whereas the fire lists use UInt16.
        /// </summary>
        public uint sendJumpAndDrillList(
                            UInt32 numPoints,
                            float[] xCoord, float[] yCoord, UInt16 laserOnTime,
                            UInt16 laserFireMode, UInt16 extSyncPin, UInt16 extSyncPinState)
        {

            AtJob oJob = new AtJob(this);
            UInt32 uiStatus;

            // Only xCoord and yCoord are per point; laser on time, fire mode and sync pin settings
            // apply to the whole list.
            byte[] byteData = oJob.CreateJumpAndDrillList(numPoints, xCoord, yCoord, laserOnTime, laserFireMode, extSyncPin, extSyncPinState);
            uiStatus = sendStreamData(byteData, TransmitTimeout);
            if (bLogXmlJobs)
            {
                string xmlString = CreateJumpAndDrillList_XML(numPoints, xCoord, yCoord, laserOnTime, laserFireMode, extSyncPin, extSyncPinState);
                logXmlJobs(xmlString);
            }
            // The status is passed through WriteQueuedXmlLogOnError with false before it is
            // returned.
            return (WriteQueuedXmlLogOnError(uiStatus, false));
        }




        /// <summary>
        /// Logging text for a drill list; the fire mode number is written as a lowercase name, and
        /// points carry only x and y.
        /// </summary>
        private string CreateJumpAndDrillList_XML(
                               UInt32 numPoints,
                            float[] xCoord, float[] yCoord, UInt16 laserOnTime,
                            UInt16 laserFireMode, UInt16 extSyncPin, UInt16 extSyncPinState)
        {
            string strXMLPacket = "<Data type='JobData' rev='2.0'>\n";
            string strLaserFireMode;
            // Any value outside the five known AtDrillList modes is written as nowait, the same
            // name used for NoWait itself.
            switch (laserFireMode)
            {
                case (ushort)AtDrillList.LaserFireMode.NoWait:
                    strLaserFireMode = "nowait";
                    break;
                case (ushort)AtDrillList.LaserFireMode.WaitUntilOn:
                    strLaserFireMode = "waituntilon";
                    break;
                case (ushort)AtDrillList.LaserFireMode.WaitUntilOff:
                    strLaserFireMode = "waituntiloff";
                    break;
                case (ushort)AtDrillList.LaserFireMode.WaitUntilExtSync:
                    strLaserFireMode = "waituntilextsync";
                    break;
                case (ushort)AtDrillList.LaserFireMode.WaitUntilGalvoCmdDelayComp:
                    strLaserFireMode = "waituntilgalvocmddelaycomp";
                    break;
                default:
                    strLaserFireMode = "nowait";
                    break;
            }

            strXMLPacket += String.Format("<JumpAndDrillList LaserOnTime='{0}' LaserFireMode='{1}' ExtSyncPin='{2}'" +
                                                    " ExtSyncPinState='{3}'>\n",
                                                    laserOnTime,
                                                    strLaserFireMode,
                                                    extSyncPin,
                                                    extSyncPinState);

            string strEndData = "</JumpAndDrillList>\n</Data>\n";

            // numPoints is cast to int for sizing; 50 characters per point is estimated as in the
            // fire-list builders.
            int nTotalRequired = strXMLPacket.Length + (50 * (int)numPoints) + strEndData.Length;
            System.Text.StringBuilder sbTest = new System.Text.StringBuilder(nTotalRequired, (int)(nTotalRequired * 1.1));
            sbTest.Append(strXMLPacket);

            // Comparing the int index with the UInt32 count promotes both to long, so the loop
            // still runs numPoints times.
            for (int I = 0; I < numPoints; I++)
            {
                sbTest.Append(String.Format("<Pt>{0}; {1}</Pt>\n", xCoord[I], yCoord[I]));
            }

            sbTest.Append(strEndData);

            strXMLPacket = sbTest.ToString();

            return strXMLPacket;

        }

        /// <summary>
        /// Segmented drill logging text: unlike the segmented fire-list text, it keeps the outer
        /// Data element and nests the Segment inside it.
        /// </summary>
        private string CreateJumpAndDrillListSegment_XML(
                               UInt32 numPoints,
                            float[] xCoord, float[] yCoord, UInt16 laserOnTime,
                            UInt16 laserFireMode, UInt16 extSyncPin, UInt16 extSyncPinState, string segmentId)
        {
            string strXMLPacket = "<Data type='JobData' rev='2.0'>\n";
            // segmentId is inserted without escaping, as in the fire-list segment builder.
            strXMLPacket += "<Segment id='" + segmentId + "' iteration='1' deferred='true'>\n";
            string strLaserFireMode;
            switch (laserFireMode)
            {
                case (ushort)AtDrillList.LaserFireMode.NoWait:
                    strLaserFireMode = "nowait";
                    break;
                case (ushort)AtDrillList.LaserFireMode.WaitUntilOn:
                    strLaserFireMode = "waituntilon";
                    break;
                case (ushort)AtDrillList.LaserFireMode.WaitUntilOff:
                    strLaserFireMode = "waituntiloff";
                    break;
                case (ushort)AtDrillList.LaserFireMode.WaitUntilExtSync:
                    strLaserFireMode = "waituntilextsync";
                    break;
                case (ushort)AtDrillList.LaserFireMode.WaitUntilGalvoCmdDelayComp:
                    strLaserFireMode = "waituntilgalvocmddelaycomp";
                    break;
                default:
                    strLaserFireMode = "nowait";
                    break;
            }

            strXMLPacket += String.Format("<JumpAndDrillList LaserOnTime='{0}' LaserFireMode='{1}' ExtSyncPin='{2}'" +
                                                    " ExtSyncPinState='{3}'>\n",
                                                    laserOnTime,
                                                    strLaserFireMode,
                                                    extSyncPin,
                                                    extSyncPinState);

            // Closes JumpAndDrillList, then Segment, then Data, the reverse of the opening order
            // above.
            string strEndData = "</JumpAndDrillList>\n</Segment>\n</Data>\n";

            int nTotalRequired = strXMLPacket.Length + (50 * (int)numPoints) + strEndData.Length;
            System.Text.StringBuilder sbTest = new System.Text.StringBuilder(nTotalRequired, (int)(nTotalRequired * 1.1));
            sbTest.Append(strXMLPacket);

            for (int I = 0; I < numPoints; I++)
            {
                sbTest.Append(String.Format("<Pt>{0}; {1}</Pt>\n", xCoord[I], yCoord[I]));
            }

            sbTest.Append(strEndData);

            strXMLPacket = sbTest.ToString();

            return strXMLPacket;

        }

        /// <summary>
        /// Encodes the drill list with AtJob, wraps the bytes in a segment named segmentId, and
        /// sends them as ScriptJobData; XML logging and the WriteQueuedXmlLogOnError step match the
        /// other senders.
        /// </summary>
        public uint sendJumpAndDrillListSegment(
                            UInt32 numPoints,
                            float[] xCoord, float[] yCoord, UInt16 laserOnTime,
                            UInt16 laserFireMode, UInt16 extSyncPin, UInt16 extSyncPinState, string segmentId)
        {
            AtJob oJob = new AtJob(this);
            UInt32 uiStatus;

            byte[] byteTempData = oJob.CreateJumpAndDrillList(numPoints, xCoord, yCoord, laserOnTime, laserFireMode, extSyncPin, extSyncPinState);

            byte[] byteDataWithSegment = oJob.WrapDataToSegment(segmentId, byteTempData);

            uiStatus = sendStreamData((uint)DataTypes.ScriptJobData, byteDataWithSegment, TransmitTimeout);
            if (bLogXmlJobs)
            {
                string xmlString = CreateJumpAndDrillListSegment_XML(numPoints, xCoord, yCoord, laserOnTime, laserFireMode, extSyncPin, extSyncPinState, segmentId);
                logXmlJobs(xmlString);
            }           
            return (WriteQueuedXmlLogOnError(uiStatus, false));
        }

        #endregion

        #region UIPacketsMain.cs

        /// <summary>
        /// Polls the WaitForAbort flag every msZZZ milliseconds until something else clears it or
        /// the time limit passes; it returns Error_Timeout when the limit is passed and cmdOk after
        /// logging the elapsed time otherwise.
        /// </summary>
        private uint waitForAbortEvent(int timeoutInSec)
        {
            // wait for Abort event to show up. This function should be called only from 
            // waitUntilJobDone(). 
            uint uiStatus = (uint)cmdError.cmdOk;
            int totalSleptMs = 0;
            // At 0 the counter would never grow, and the loop would end only when the flag
            // cleared.
            int msZZZ = 10; // do not make smaller than1 
            // With timeoutInSec of 2, the loop may run until 2010 ms of sleep; 2010 is above 2000,
            // so the check below reports a timeout. If the flag is already clear on entry, nothing
            // is slept and success is logged after 0 ms.
            while (totalSleptMs <= timeoutInSec * 1000 && (this.WaitForAbort))
            {
                Thread.Sleep(msZZZ);
                totalSleptMs += msZZZ;
            }
            // Timeout is decided from slept time alone; time spent outside Sleep is not counted,
            // so the real wait can be longer.
            if (totalSleptMs > (timeoutInSec * 1000))
            {
                // we timed out so close
                uiStatus = ErrorCodes.Error_Timeout;
            }
            else
            {
                string strLogMessage;
                strLogMessage = "\nSMCSession.waitForAbortEvent() - got Abort event after " + totalSleptMs.ToString() + "msec.\n";
                Logging.Instance.Log(LogLevel.INFO_LOG, strLogMessage);

            }
            return (uiStatus);
        }

        /// <summary>
        /// Send a message with a higher priority than draw station jobs.
        /// </summary>
        /// <param name="strData">Xml string of the message to send</param>
        private uint sendPriorityData(string strData)
        {
            // The XML must parse as an AtAbort; on failure the event thread is told and
            // cmdXmlError is returned without sending.
            AtAbort oAbort = new AtAbort();

            if (!oAbort.FromXML(strData))
            {
                // error, invalid data
                m_oEventThread.ErrorNotify((uint)cmdError.cmdXmlError, "XML error: Invalid format in Priority msg Abort.");
                return (uint)cmdError.cmdXmlError;
            }
            byte[] pbyteData = oAbort.ToBytes();

            // An Aborted reason sets the shared WaitForAbort flag, which waitForAbortEvent polls
            // until it is cleared.
            if (oAbort.Reason == AbortReason.Aborted)
            {
                WaitForAbort = true;

            }
            // The current flag value is passed, so a message that is not an abort still sends true
            // if an earlier abort left the flag set.
            return (sendPriorityData(pbyteData, WaitForAbort, TransmitTimeout));
        }

        /// <summary>
        /// Send a message with a higher priority than draw station jobs.
        /// XML data is supplied as an AtAbort object.
        /// </summary>
        /// <param name="poData">AtAbort XML data to send</param>
        private uint sendPriorityData(AtAbort poData)
        {
            // Same as the string overload but starts from an already-built AtAbort, so no parse
            // step or XML error path applies.
            byte[] pbyteData = poData.ToBytes();

            if (poData.Reason == AbortReason.Aborted)
            {
                WaitForAbort = true;
            }

            return (sendPriorityData(pbyteData, WaitForAbort, TransmitTimeout));
        }
        /// <summary>
        /// Register messages never ask to wait for an abort, so false is always passed.
        /// </summary>
        private uint sendPriorityData(AtRegisters poData)
        {
            byte[] pbyteData = poData.ToBytes();
            return (sendPriorityData(pbyteData, false, TransmitTimeout));
        }
        /// <summary>
        /// File-sync messages likewise pass false for the abort wait.
        /// </summary>
        private uint sendPriorityData(SyncFileSystem poData)
        {
            byte[] pbyteData = poData.ToBytes();
            return (sendPriorityData(pbyteData, false, TransmitTimeout));
        }


        /// <summary>
        /// Send priority data to machine.
        /// </summary>
        /// <param name="pbyteData">Bytes of priority data</param>
        private uint sendPriorityData(byte[] pbyteData)
        {
            // Uses the session's TransmitTimeout in place of a caller-supplied one.
            return (sendPriorityData(pbyteData, TransmitTimeout));
        }

        /// <summary>
        /// Public entry point for sending a priority XML message with a caller timeout; its status
        /// goes through WriteQueuedXmlLogOnError with false.
        /// </summary>
        public uint sendPriorityDataBridge(string strData, uint uiTimeout)
        {
            return (WriteQueuedXmlLogOnError(sendPriorityData(strData, uiTimeout), false));
        }

        /// <summary>
        /// Send a priority message and wait for the data it requests.
        /// </summary>
        /// <param name="pstrRequestedData"></param>
        public uint getPriorityData(string strPriorityMessage, out string pstrRequestedData, uint uiTimeout)
        {
            // Starts as cmdTimedOut, so if there is no event thread or the slot is never free,
            // that is what is returned.
            uint uiStatus = (uint)cmdError.cmdTimedOut;

            // The out value is set first so every return path leaves it defined, empty unless a
            // reply is read.
            pstrRequestedData = "";

            DateTime startTime = DateTime.Now;
            // uiTimeout is in seconds throughout this method; a zero value is raised to 1 so there
            // is at least a one-second window to claim the slot and wait.
            if (uiTimeout == 0)
            {
                uiTimeout = 1;
            }

            int msLeft = (int)uiTimeout;

            // The session's logout (the alive thread's, when the connection drops) clears the event
            // thread: a request keeps the one it started with, and without one it sends nothing.
            RenbetixEventThread oEventThread = m_oEventThread;
            // With no event thread the loop is skipped and nothing is sent.
            bool bTryAgain = oEventThread != null;
            while (bTryAgain)
            {
                // The lock makes checking and claiming the event thread's single waiting-for-data
                // slot one step, so two requests cannot both send at once.
                lock (oEventThread.m_waitingForDataLock)
                {
                    if (!oEventThread.m_bWaitingForData)
                    {
                        oEventThread.m_bWaitingForData = true;
                        // The reply event is reset before sending, so a signal left from an
                        // earlier request is not taken as this reply.
                        oEventThread.m_oRequestedDataEvent.Reset();
                        // Despite its name msLeft holds seconds: with uiTimeout 5 and the slot
                        // claimed after 1.4 s, 5 minus 1.4 rounds to 4, which is passed to the
                        // send and later waited on as 4000 ms.
                        msLeft = (int)System.Math.Round((double)uiTimeout - (DateTime.Now - startTime).TotalSeconds);
                        if (msLeft < 0)
                        {
                            msLeft = 0;
                        }
                        uiStatus = sendPriorityData(strPriorityMessage, (uint)msLeft);
                        break;
                    }
                }

                // Slot busy: retry every millisecond until uiTimeout seconds have passed since the
                // start.
                if (bTryAgain)
                {
                    bTryAgain = (DateTime.Now - startTime).TotalMilliseconds < uiTimeout * 1000;
                    Thread.Sleep(1); // give event thread a chance to process
                }
            }

            // get the requested data
            if (uiStatus == (uint)cmdError.cmdOk)
            {
                // The message is parsed again as an AtPriority only to learn which reply field to
                // read.
                PriorityIDs id = (new AtPriority()).FromXML(strPriorityMessage);
                if (uiTimeout > 0)
                {
                    // Waits for the event thread to signal the reply; the wait's result is not
                    // used, so the field below is read either way.
                    oEventThread.m_oRequestedDataEvent.WaitOne(msLeft * 1000, false);
                }

                // Each known priority ID has its own field on the event thread; every other ID
                // reads the general requested-data field.
                switch (id)
                {
                    case PriorityIDs.License:
                        {
                            pstrRequestedData = oEventThread.m_strLicenseData;
                        }
                        break;
                    case PriorityIDs.LicenseFile:
                        {
                            pstrRequestedData = oEventThread.m_strLicenseFileData;
                        }
                        break;
                    case PriorityIDs.Registers:
                        {
                            pstrRequestedData = oEventThread.m_strRegistersData;
                        }
                        break;

                    case PriorityIDs.DataRequestResult:
                        {
                            pstrRequestedData = oEventThread.m_strDataRequestResultData;
                        }
                        break;

                    case PriorityIDs.Cal_Factors:
                        {
                            pstrRequestedData = oEventThread.m_strCalFactorsData;
                        }
                        break;

                    case PriorityIDs.LII_Message:
                        {
                            pstrRequestedData = oEventThread.m_strLIIMessageData;
                        }
                        break;

                    default:
                        // uiTimeout is at least 1 by this point, so this branch always copies
                        // m_strRequestedData.
                        if (uiTimeout > 0)
                        {
                            pstrRequestedData = oEventThread.m_strRequestedData;
                        }
                        break;
                }
            }

            // The status is returned through WriteQueuedXmlLogOnError with false, like the other
            // public senders.
            return WriteQueuedXmlLogOnError(uiStatus, false);
        }
        #endregion

    }
}
