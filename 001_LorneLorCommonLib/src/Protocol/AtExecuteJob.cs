using System.Xml.Linq;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Runs a job stored on the controller (&lt;Msg id='ExecuteJob' name='Plate.xml'/&gt;): the ID
    /// 1131, then the job's name (2-byte UTF-8 length, then the bytes).
    /// </summary>
    public class AtExecuteJob
    {
        public static readonly int ID = (int)PriorityIDs.ExecuteJob;

        public string Name;

        public bool FromXML(string pstrData, out string strErrorMsg)
        {
            XElement oMsg;
            if (!AtPriority.ReadMsg(pstrData, "ExecuteJob", out oMsg, out strErrorMsg, "name"))
                return false;
            Name = (string)oMsg.Attribute("name");
            return true;
        }

        public byte[] ToBytes()
        {
            return AtPriority.ToBytes(ID, AtPriority.TextBytes(Name));
        }
    }
}
