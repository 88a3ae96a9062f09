using System.Xml.Linq;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Homes the dynamic focus module (&lt;Msg id='DFMHome'/&gt;): the packet is the ID 1133 alone.
    /// </summary>
    public class AtDFMHome
    {
        public static readonly int ID = (int)PriorityIDs.DFMHome;

        public bool FromXML(string pstrData, out string strErrorMsg)
        {
            XElement oMsg;
            return AtPriority.ReadMsg(pstrData, "DFMHome", out oMsg, out strErrorMsg);
        }

        public byte[] ToBytes()
        {
            return AtPriority.ToBytes(ID);
        }
    }
}
