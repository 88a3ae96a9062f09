using System;
using System.Xml.Linq;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Sets a digital output at once (&lt;Msg id='WriteDigital' pin='3' value='1'/&gt;): the ID 1145,
    /// then the pin and the value, 4 bytes each.
    /// </summary>
    public class AtWriteDigital
    {
        public static readonly int ID = (int)PriorityIDs.WriteDigital;

        public int Pin;
        public int Value;

        public bool FromXML(string pstrData, out string strErrorMsg)
        {
            XElement oMsg;
            if (!AtPriority.ReadMsg(pstrData, "WriteDigital", out oMsg, out strErrorMsg, "pin", "value"))
                return false;
            if (!int.TryParse((string)oMsg.Attribute("pin"), out Pin) || !int.TryParse((string)oMsg.Attribute("value"), out Value))
            {
                strErrorMsg = "Invalid pin or value.";
                return false;
            }
            return true;
        }

        public byte[] ToBytes()
        {
            return AtPriority.ToBytes(ID, BitConverter.GetBytes(Pin), BitConverter.GetBytes(Value));
        }
    }
}
