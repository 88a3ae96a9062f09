using System;
using System.Globalization;
using System.Xml.Linq;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Makes digital inputs act as an emergency stop (&lt;Msg id='SetAllDigitalInputsToEstop'
    /// config='0F'/&gt;, a hex mask of inputs, as the interlock message gives its config): the ID
    /// 1129, then the mask, 4 bytes each.
    /// </summary>
    public class AtDigitalInputs
    {
        public static readonly int ID = (int)PriorityIDs.DigitalInputs;

        public int Config;

        public bool FromXML(string pstrData, out string strErrorMsg)
        {
            XElement oMsg;
            if (!AtPriority.ReadMsg(pstrData, "SetAllDigitalInputsToEstop", out oMsg, out strErrorMsg, "config"))
                return false;
            if (!int.TryParse((string)oMsg.Attribute("config"), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out Config))
            {
                strErrorMsg = "Invalid config.";
                return false;
            }
            return true;
        }

        public byte[] ToBytes()
        {
            return AtPriority.ToBytes(ID, BitConverter.GetBytes(Config));
        }
    }
}
