using System;
using System.Globalization;
using System.Linq;
using System.Xml;
using LorneLor.CommonLib.Protocol;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// The controller's lens configuration file (LensConfigData) as the lens page edits it. It is
    /// LorneLor's LensConfigData (the page's names of its members forward to them); the tables' Z
    /// offsets, which it lacks, are read and written here beside its elements (Tbl1ZOff..Tbl4ZOff).
    /// </summary>
    internal class LensConfiguration : LensConfigData, IBaseXmlWriter
    {
        public bool CalibrationIndicator { get { return CalibrateFlag; } set { CalibrateFlag = value; } }

        public float XKFactor { get { return KFactor; } set { KFactor = value; } }

        public new uint FocalLength { get { return (uint)base.FocalLength; } set { base.FocalLength = (int)value; } }

        public new uint Aperture { get { return (uint)base.Aperture; } set { base.Aperture = (int)value; } }

        public new ZMode ZMode { get { return (ZMode)base.ZMode; } set { base.ZMode = (short)value; } }

        public int Table1ZOffset { get; set; }

        public int Table2ZOffset { get; set; }

        public int Table3ZOffset { get; set; }

        public int Table4ZOffset { get; set; }

        public string Serialize()
        {
            return ToXML();
        }

        /// <summary>
        /// Reads the file's XML; a file that is no lens configuration, or holds a value that is not
        /// one, is reported in the state.
        /// </summary>
        internal static LensConfiguration Deserialize(string xmlCode, out DeserializationState state)
        {
            state = new DeserializationState();
            LensConfiguration configuration = new LensConfiguration();
            try
            {
                configuration.FromXML(xmlCode);
                XmlDocument document = new XmlDocument();
                document.LoadXml(xmlCode);
                foreach (XmlElement element in document.DocumentElement.ChildNodes.OfType<XmlElement>())
                {
                    int table = Array.IndexOf(new[] { "Tbl1ZOff", "Tbl2ZOff", "Tbl3ZOff", "Tbl4ZOff" }, element.Name);
                    int offset = table < 0 ? 0 : Convert.ToInt32(element.InnerText, CultureInfo.InvariantCulture);
                    switch (table)
                    {
                        case 0: configuration.Table1ZOffset = offset; break;
                        case 1: configuration.Table2ZOffset = offset; break;
                        case 2: configuration.Table3ZOffset = offset; break;
                        case 3: configuration.Table4ZOffset = offset; break;
                    }
                }
            }
            catch (Exception exception)
            {
                state.Success = false;
                state.ErrorMessage = exception.Message;
            }

            return configuration;
        }

        /// <summary>LensConfigData's elements, then the tables' Z offsets.</summary>
        public new void ToXML(XmlTextWriter writer, uint tabIndent)
        {
            base.ToXML(writer, tabIndent);
            int[] offsets = { Table1ZOffset, Table2ZOffset, Table3ZOffset, Table4ZOffset };
            for (int table = 0; table < offsets.Length; table++)
            {
                writer.WriteWhitespace("\r\n" + XmlHelper.Indent(tabIndent) + "\t");
                writer.WriteElementString("Tbl" + (table + 1) + "ZOff", offsets[table].ToString(CultureInfo.InvariantCulture));
            }

            writer.WriteWhitespace("\r\n" + XmlHelper.Indent(tabIndent));
        }
    }
}
