using System;
using System.Xml.Linq;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Flush message (&lt;Msg id='Flush'/&gt;): the ID 1125, then the session's flush count, 4 bytes
    /// each.
    /// </summary>
    public class AtFlush
    {
        public static readonly int ID = (int)PriorityIDs.Flush;

        public int IndexFlush;

        public bool FromXML(string pstrData)
        {
            XElement oMsg;
            string strErrorMsg;
            return AtPriority.ReadMsg(pstrData, "Flush", out oMsg, out strErrorMsg);
        }

        public byte[] ToBytes()
        {
            return AtPriority.ToBytes(ID, BitConverter.GetBytes(IndexFlush));
        }
    }
}
