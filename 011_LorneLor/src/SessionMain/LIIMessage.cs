/*
 * Builds an XML service-data request for an LII message and sends it over the priority channel of
 * the attached Session, returning a status code. A Session must be attached, through the
 * constructor or attachSession, and active before sending. Otherwise no request is built and the
 * send returns 99. The LIIMessageReader overload wraps the string overload, parses the reply and
 * folds any driver error code into its own return value.
 */
using LorneLor.CommonLib.Protocol;
using LorneLor.CommonLib.General;
using System;
using System.Linq;
using System.Xml.Linq;

namespace LorneLor.SessionMain
{
    public class LIIMessage
    {
        /// <summary>
        /// Shared by every send, and null until a session is attached; detachSession puts it back
        /// to null.
        /// </summary>
        Session m_session;

        public LIIMessage()
        {
            m_session = null;
        }
        public LIIMessage(Session session)
        {
            m_session = session;
        }

        public void attachSession(Session session)
        {
            m_session = session;
        }
        public void detachSession()
        {
            m_session = null;
        }

        /// <summary>
        /// On early exit, response stays empty and 99 is returned. Otherwise the result is whatever
        /// getPriorityData returns, using the session's TransmitTimeout.
        /// </summary>
        public uint sendAndGetL2Priority(out string response, int gsbLoc, LIIMessageType type,
            LIIMessageFunctionId funcId, int subFunc = 0, byte[] data = null)
        {
            response = "";

            // sanity check: if session is valid, build a request
            if ((m_session != null) && m_session.SessionActive)
            {
                string strMessage;
                // Because data is typed byte[], this binds to the byte[] overload, which always
                // returns OK, so its return value is ignored.
                assembleXML(out strMessage, gsbLoc, type, funcId, subFunc, data);
                // and send it on its way
                return (m_session.getPriorityData(strMessage, out response, m_session.TransmitTimeout));
            }

            return (99);
        }
        /// <summary>
        /// Result precedence: a non-OK transport code is returned unchanged; a reply that cannot be
        /// parsed gives ERR_ServiceDataInvalid; a parsed reply with a non-OK ErrorCode gives that
        /// code.
        /// </summary>
        public uint sendAndGetL2Priority(out LIIMessageReader response, int gsbLoc, LIIMessageType type,
            LIIMessageFunctionId funcId, int subFunc = 0, byte[] data = null)
        {
            response = new LIIMessageReader();
            // If the send fails, this preset ErrorCode is left in response, so callers reading it
            // see ERR_NotInitialized.
            response.ErrorCode = (uint)RenbetixGeneralStatus.ERR_NotInitialized;

            string strResponse;
            uint retVal = sendAndGetL2Priority(out strResponse, gsbLoc, type, funcId, subFunc, data);

            // attempt to process response
            if (retVal == (uint)RenbetixGeneralStatus.OK)
            {
                string strTemp;
                if (response.XMLToLIIData(strResponse, out strTemp))
                {
                    // if we successfully parsed it, still need to check for driver error
                    if (response.ErrorCode != (uint)RenbetixGeneralStatus.OK)
                    {
                        retVal = response.ErrorCode;
                    }
                }
                else
                {
                    retVal = (uint)RenbetixGeneralStatus.ERR_ServiceDataInvalid;
                    Logging.Instance.Log((int)Logging.TYPES.LOG_ERROR, "LIIUnit.sendAndGeL2Priority() - Error= " + strTemp + "\n");
                }
            }

            return (retVal);
        }

        /// <summary>
        /// Example: gsbLoc 3, subFunc 0 and data {10,255} produce a root Data element holding Msg,
        /// then DataLength "2", then a nested Data "10,255".
        /// </summary>
        private uint assembleXML(out string xml, int gsbLoc, LIIMessageType type, LIIMessageFunctionId function, int subFunc = 0, byte[] data = null)
        {
            XElement xDoc = new XElement("Data",
                new XAttribute("type", "ServiceData"),
                new XElement("Msg",
                    new XAttribute("id", "LIIMessage"),
                    new XAttribute("GsbLocation", gsbLoc),
                    new XAttribute("MessageType", (int)type),
                    new XAttribute("Function", (int)function)
                )
            );

            // A sub-function of 0 is indistinguishable from none, so the SubFunction attribute is
            // left out.
            if (subFunc != 0)
            {
                // The Msg element built above is the only one, so First() cannot fail here.
                xDoc.Descendants("Msg").First().Add(new XAttribute("SubFunction", subFunc.ToString()));
            }

            // A null or empty array adds neither DataLength nor Data.
            if ((data != null) && (data.Length > 0))
            {
                xDoc.Add(new XElement("DataLength", data.Length.ToString()));
                xDoc.Add(new XElement("Data", String.Join<byte>(",", data)));
            }

            xml = xDoc.ToString();
            return ((uint)RenbetixGeneralStatus.OK);
        }

        private uint assembleXML(out string xml, int gsbLoc, LIIMessageType type,
            LIIMessageFunctionId function, int subFunc = 0, string data = null)
        {
            XElement xDoc = new XElement("Data",
                new XAttribute("type", "ServiceData"),
                new XElement("Msg",
                    new XAttribute("id", "LIIMessage"),
                    new XAttribute("GsbLocation", gsbLoc),
                    new XAttribute("MessageType", (int)type),
                    new XAttribute("Function", (int)function)
                )
            );

            if (subFunc != 0)
            {
                xDoc.Descendants("Msg").First().Add(new XAttribute("SubFunction", subFunc.ToString()));
            }

            if (data != null)
            {
                data = data.Trim();
                throw (new Exception("need more usage info to implement"));
            }

            xml = xDoc.ToString();
            return ((uint)RenbetixGeneralStatus.OK);
        }
    }
}
