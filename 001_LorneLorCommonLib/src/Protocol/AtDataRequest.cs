using System.Linq;
using System.Xml.Linq;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Asks the controller for named values (&lt;Msg id='DataRequest' keys='a,b'/&gt;): the ID 1135,
    /// the key count (1 byte), then each key (2-byte UTF-8 length, then the bytes), as the
    /// controller's data request result lists its keys and values.
    /// </summary>
    public class AtDataRequest
    {
        public static readonly int ID = (int)PriorityIDs.DataRequest;

        public string[] Keys;

        public bool FromXML(string pstrData)
        {
            XElement oMsg;
            string strErrorMsg;
            if (!AtPriority.ReadMsg(pstrData, "DataRequest", out oMsg, out strErrorMsg, "keys"))
                return false;
            Keys = ((string)oMsg.Attribute("keys")).Split(',').Select(k => k.Trim()).ToArray();
            return true;
        }

        public byte[] ToBytes()
        {
            return AtPriority.ToBytes(ID, new byte[] { (byte)Keys.Length }, Keys.SelectMany(AtPriority.TextBytes).ToArray());
        }
    }
}
