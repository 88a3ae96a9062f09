using System;
using System.Globalization;
using System.Xml.Linq;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Moves the dynamic focus module to a position (&lt;Msg id='DFMSetPos' pos='2.5'/&gt;, in
    /// mm): the ID 1134, then the position as a 4-byte float.
    /// </summary>
    public class AtDFMSetPos
    {
        public static readonly int ID = (int)PriorityIDs.DFMSetPos;

        public float Position;

        public bool FromXML(string pstrData, out string strErrorMsg)
        {
            XElement oMsg;
            if (!AtPriority.ReadMsg(pstrData, "DFMSetPos", out oMsg, out strErrorMsg, "pos"))
                return false;
            if (!float.TryParse((string)oMsg.Attribute("pos"), NumberStyles.Float, CultureInfo.InvariantCulture, out Position))
            {
                strErrorMsg = "Invalid pos.";
                return false;
            }
            return true;
        }

        public byte[] ToBytes()
        {
            return AtPriority.ToBytes(ID, BitConverter.GetBytes(Position));
        }
    }
}
