/*
 * Holds a loop job's raw byte content along with fixed descriptive strings: Type "LoopJobData",
 * Version "3.0", an empty default file name and a loop count of "1". Both FromXML overloads are
 * empty, so reading XML leaves the object unchanged.
 */
using System;
using System.IO;

namespace LorneLor.CommonLib.Protocol
{
    public class LoopJobReader : BaseConfig, IBaseXmlReader
    {
        public const uint Opcode = 17;
        static readonly string m_strDisplayName = @"LoopJob";

        /// <summary>
        /// Public field, null until assigned directly or by the LoopJobData byte constructor.
        /// </summary>
        public Byte[] JobContent;

        private string m_strDefaultFileName = "";
        private string m_strType = "LoopJobData";
        private string m_strVersion = "3.0";
        private string m_strLoopCnt = "1";

        public LoopJobReader()
        {
        }

        public override string DefaultFileName
        {
            get { return m_strDefaultFileName; }
        }

        public override string Type
        {
            get { return m_strType; }
        }

        public override string Version
        {
            get { return m_strVersion; }
        }

        public static string DisplayName
        {
            get { return m_strDisplayName; }
        }

        public string LoopCnt
        {
            // There is no setter, so LoopCnt always returns "1".
            get { return m_strLoopCnt; }
        }

        public void FromXML(StreamReader poData)
        {
        }

        public void FromXML(string pstrData)
        {
        }
    }
}
