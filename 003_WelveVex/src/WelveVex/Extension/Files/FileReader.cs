using System;
using System.Text;

namespace WelveVex.Extension.Files
{
    /// <summary>
    /// The base class for file reader to parse the vector scan file.
    /// </summary>
    public class FileReader
    {
        private string mLog;

        /// <summary>
        /// The log recorded while reading the file.
        /// </summary>
        public string Log
        {
            get { return mLog; }
            set { mLog = value; }
        }

        /// <summary>
        /// Read the file using the correspond sub reader.
        /// </summary>
        /// <param name="filePath">The full file path which indicates the loading file location.</param>
        /// <returns>The file document instance.</returns>
        public FileDocument Read(string filePath)
        {
            StringBuilder log = null;
            FileDocument returnValue = null;
            try
            {
                log = new StringBuilder();

                // The sub reader is invoked by type name through the extension handler and writes
                // its messages into the builder. Any result that is not a FileDocument becomes
                // null through the as cast.
                FileDocument document = 
                    (TypeExtensionHandler.Instance.Invoke("WelveVex.Extension.Files.FileSubReader",
                                                          new object[]
                                                          {
                                                              filePath, log
                                                          })) as FileDocument;   
  
                // Log is set only when the call returns. If an exception is thrown, Log keeps the
                // value from an earlier read.
                Log = log.ToString();
                returnValue = document;
            }
            catch (WelveVex.Extension.License.LicenseException)
            {
                // The license exception is replaced by a plain Exception with this message and no
                // inner exception.
                throw new Exception("Cannot find license file");
            }

            return returnValue;
        }
    }
}
