using System.Xml;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Helpers of the configuration pages and their view models.
    /// </summary>
    internal static class TextFieldValidator
    {
        /// <summary>
        /// Writes a configuration document to its file, replacing the file.
        /// </summary>
        internal static void WriteXmlDocToFile(string fileName, XmlDocument xmlDoc)
        {
            xmlDoc.Save(fileName);
        }
    }
}
