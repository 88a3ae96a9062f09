using System;
using System.IO;

namespace LorneLor.CommonLib.Protocol
{  
    public class JobReader : BaseConfig, IBaseXmlReader
    {
        /// <summary>
        /// Opcode that identifies job packets to the controller, separate from the interlock opcode
        /// 0x12.
        /// </summary>
        public const uint Opcode = 4;

        private static readonly string m_strDisplayName = "Job";
        /// <summary>
        /// Empty default file name: job content is exchanged as bytes, not loaded from a default
        /// file.
        /// </summary>
        private string m_strDefaultFileName = "";
        private string m_strType = "JobData";
        private string m_strVersion = "1.0";
        
        /// <summary>
        /// Job content byte stream containing the job program.
        /// </summary>
        public byte[] JobContent;
                
        /// <summary>
        /// Default constructor
        /// </summary>
        public JobReader()
        {                  
        }

        /// <summary>
        /// Gets the path to the default path location of this config object.
        /// </summary>
        public override string DefaultFileName
        {
            get { return m_strDefaultFileName; }
        }

        /// <summary>
        /// Gets the type of this configuration.
        /// </summary>
        public override string Type
        {
            get { return m_strType; }
        }

        /// <summary>
        /// Gets the version of this configuration.
        /// </summary>
        public override string Version
        {
            get { return m_strVersion; }
        }

        /// <summary>
        /// Gets the displayable name for this configurattion.
        /// </summary>
        public static string DisplayName
        {
            get { return m_strDisplayName; }
        }

        #region IBaseXmlReader Members

        /// <summary>
        /// Populate this instance with the contents of the stream reader.
        /// </summary>
        /// <param name="poData">Contains the XML data source.</param>
        public void FromXML(StreamReader poData)
        {
            // Not implemented
        }

        /// <summary>
        /// Populate this instance with the contents of the XML string.
        /// </summary>
        /// <param name="pstrData">XML string.</param>
        public void FromXML(string pstrData)
        {
            // Not implemented
        }

        #endregion
    }
}
