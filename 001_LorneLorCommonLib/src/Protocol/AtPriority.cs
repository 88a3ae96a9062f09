using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Picks the priority a ServiceData message names (the id of its Msg element), and reads the
    /// Msg element for the priority packets that parse it.
    /// </summary>
    public class AtPriority
    {
        // Msg ids that differ from the name of their priority; the others are the name itself.
        private static readonly Dictionary<string, PriorityIDs> m_oMsgIds = new Dictionary<string, PriorityIDs>
        {
            { "GetRegisters", PriorityIDs.Registers },
            { "SetInterlockEnable", PriorityIDs.Interlocks },
            { "SetInterlockPolarity", PriorityIDs.InterlocksPolarity },
            { "SetOffset", PriorityIDs.Offsets },
            { "SetTransform", PriorityIDs.Transform },
            { "SetRTJobTransform2D", PriorityIDs.RTTransform2D },
            { "SetRTJobTransformMatrix", PriorityIDs.RTTransformMatrix },
            { "SetAllDigitalInputsToEstop", PriorityIDs.DigitalInputs },
        };

        /// <summary>Unknown when the string holds no Msg id naming a priority.</summary>
        public PriorityIDs FromXML(string pstrData)
        {
            string strId;
            try
            {
                strId = (string)XElement.Parse(pstrData).DescendantsAndSelf("Msg").FirstOrDefault()?.Attribute("id");
            }
            catch (XmlException)
            {
                return PriorityIDs.Unknown;
            }
            PriorityIDs eId;
            if (strId == null)
                return PriorityIDs.Unknown;
            if (m_oMsgIds.TryGetValue(strId, out eId))
                return eId;
            if (strId.Length > 0 && char.IsLetter(strId[0]) && Enum.TryParse(strId, out eId))
                return eId;
            return PriorityIDs.Unknown;
        }

        /// <summary>
        /// The Msg element of a Data element of type ServiceData whose Msg id is pstrId, holding
        /// the given attributes; false with a message otherwise.
        /// </summary>
        internal static bool ReadMsg(string pstrData, string pstrId, out XElement poMsg, out string pstrErrorMsg, params string[] pastrAttributes)
        {
            poMsg = null;
            try
            {
                XElement oData = XElement.Parse(pstrData);
                if (oData.Name == "Data" && (string)oData.Attribute("type") == "ServiceData")
                    poMsg = oData.Elements("Msg").FirstOrDefault(m => (string)m.Attribute("id") == pstrId);
            }
            catch (XmlException e)
            {
                pstrErrorMsg = e.Message;
                return false;
            }
            if (poMsg == null)
            {
                pstrErrorMsg = "Expecting a ServiceData message " + pstrId + ".";
                return false;
            }
            foreach (string strName in pastrAttributes)
            {
                if (poMsg.Attribute(strName) == null)
                {
                    pstrErrorMsg = "Missing attribute " + strName + ".";
                    poMsg = null;
                    return false;
                }
            }
            pstrErrorMsg = "";
            return true;
        }

        /// <summary>A priority packet: the 4-byte ID, then each field's bytes in order.</summary>
        internal static byte[] ToBytes(int piID, params byte[][] pabyteFields)
        {
            return BitConverter.GetBytes(piID).Concat(pabyteFields.SelectMany(a => a)).ToArray();
        }

        /// <summary>A text field: its UTF-8 byte count (2 bytes), then the bytes.</summary>
        internal static byte[] TextBytes(string pstrText)
        {
            byte[] abyteText = Encoding.UTF8.GetBytes(pstrText);
            return BitConverter.GetBytes((ushort)abyteText.Length).Concat(abyteText).ToArray();
        }
    }
}
