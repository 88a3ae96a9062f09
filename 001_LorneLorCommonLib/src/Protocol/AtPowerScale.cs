using System;
using System.Globalization;
using System.Xml.Linq;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Scales the laser power (&lt;Msg id='PowerScale' scale='0.8'/&gt;): the ID 1144, then
    /// the scale as a 4-byte float.
    /// </summary>
    public class AtPowerScale
    {
        public static readonly int ID = (int)PriorityIDs.PowerScale;

        public float Scale;

        public bool FromXML(string pstrData, out string strErrorMsg)
        {
            XElement oMsg;
            if (!AtPriority.ReadMsg(pstrData, "PowerScale", out oMsg, out strErrorMsg, "scale"))
                return false;
            if (!float.TryParse((string)oMsg.Attribute("scale"), NumberStyles.Float, CultureInfo.InvariantCulture, out Scale))
            {
                strErrorMsg = "Invalid scale.";
                return false;
            }
            return true;
        }

        public byte[] ToBytes()
        {
            return AtPriority.ToBytes(ID, BitConverter.GetBytes(Scale));
        }
    }
}
