/*
 * Holds one lens setup and loads it from XML: a name, a calibrate flag, three K factors, focal
 * length, aperture, Z mode, and an X/Y offset, X/Y gain and rotation for each of four tables. The
 * string and StreamReader overloads of FromXML wrap their input in an XmlTextReader and pass it to
 * the XmlTextReader overload. That overload walks the nodes once and assigns each recognized
 * element's text through the public setters. Anything the XML omits keeps its current value, which
 * on a fresh object is the field default. Equals and GetHashCode cover every property plus the
 * inherited ServerName, while the four EqualsTableN methods each compare a single table.
 */
using LorneLor.CommonLib.Extension;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

namespace LorneLor.CommonLib.Protocol
{
    public class LensConfigReader : BaseConfig, IBaseXmlReader
    {
        public const uint Opcode = 2;
        /// <summary>
        /// Static and shared by every instance; only the static DisplayName property reads it, and
        /// the parsing code never touches it.
        /// </summary>
        static readonly string m_strDisplayName = @"Lens Configuration";

        /// <summary>
        /// Calibration flag and Z mode start at false and 0 and change only through their setters,
        /// which FromXML also uses.
        /// </summary>
        private bool m_bCalibrateFlag = false;
        private short m_sZMode = 0;

        /// <summary>
        /// Table offsets are whole numbers held as int. All eight start at 0, and a table whose
        /// offset elements are absent from the XML keeps 0.
        /// </summary>
        private int m_sTable1XOffset = 0;
        private int m_sTable1YOffset = 0;

        private int m_sTable2XOffset = 0;
        private int m_sTable2YOffset = 0;

        private int m_sTable3XOffset = 0;
        private int m_sTable3YOffset = 0;

        private int m_sTable4XOffset = 0;
        private int m_sTable4YOffset = 0;

        /// <summary>
        /// Rotations start at 0 and are parsed like the gains: commas are replaced by points, then
        /// the text is read with the en-US culture.
        /// </summary>
        private float m_fTable1Rotation = 0;

        private float m_fTable2Rotation = 0;

        private float m_fTable3Rotation = 0;

        private float m_fTable4Rotation = 0;

        /// <summary>
        /// The en-US culture is built with user overrides turned off, so float parsing always
        /// treats '.' as the decimal separator whatever the machine locale is. Together with
        /// Replace(',', '.'), text such as "1,5" becomes "1.5" and parses to 1.5.
        /// </summary>
        System.Globalization.CultureInfo usCulture = new CultureInfo("en-US", false);

        /// <summary>
        /// FromXML throws when a Data element's type attribute differs from Type. Type is
        /// "LensConfigData", not the class name.
        /// </summary>
        string m_strDefaultFileName = "LensConfig.xml";
        string m_strType = "LensConfigData";
        string m_strVersion = "3.0";

        /// <summary>
        /// The lens name is kept as UTF-16 bytes from UnicodeEncoding. The getter converts these
        /// bytes to ASCII, so characters outside ASCII come back as '?'.
        /// </summary>
        protected byte[] m_byteLensName = new UnicodeEncoding().GetBytes("Default");
        /// <summary>
        /// Defaults: every K factor is 500, focal length is 163 and aperture is 15. These values
        /// stay in place whenever the parsed XML lacks the element or its text.
        /// </summary>
        private float m_iKFactor = 500;
        private float m_iYKFactor = 500;
        private float m_iZKFactor = 500;
        private int m_iFocalLength = 163;
        private int m_iAperture = 15;
        /// <summary>
        /// All eight gains start at 1.0. Each is a float parsed from XML with the same comma
        /// handling as the K factors.
        /// </summary>
        private float m_fTable1XGain = 1.0f;
        private float m_fTable1YGain = 1.0f;

        private float m_fTable2XGain = 1.0f;
        private float m_fTable2YGain = 1.0f;

        private float m_fTable3XGain = 1.0f;
        private float m_fTable3YGain = 1.0f;

        private float m_fTable4XGain = 1.0f;
        private float m_fTable4YGain = 1.0f;

        public LensConfigReader()
        {
        }

        /// <summary>
        /// DefaultFileName, Type and Version return strings fixed at construction; no member of
        /// this class changes them.
        /// </summary>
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
        public string LensName
        {
            get 
            {
                Byte[] bBytesLensName;
                // Encoding.Convert turns the UTF-16 bytes into one ASCII byte per character. The
                // string is then cut to the count the ValueLength extension returns for the whole
                // converted buffer.
                bBytesLensName = Encoding.Convert(Encoding.Unicode, Encoding.ASCII, m_byteLensName);
                return Encoding.ASCII.GetString(bBytesLensName, 0,
                    bBytesLensName.ValueLength(0, bBytesLensName.Length, Encoding.ASCII));
            }
            // The value is re-encoded as UTF-16 bytes. A null value makes GetBytes throw
            // ArgumentNullException.
            set { m_byteLensName = new UnicodeEncoding().GetBytes(value); }
        }

        /// <summary>
        /// These are plain pass-through properties. FromXML assigns through them as well, so any
        /// check added to a setter also applies to parsed values.
        /// </summary>
        public bool CalibrateFlag
        {
            get { return m_bCalibrateFlag; }
            set { m_bCalibrateFlag = value; }
        }

        /// <summary>
        /// The three K factors are floats parsed with the comma-to-point replacement. YKFactor has
        /// a fallback to KFactor at the end of FromXML; ZKFactor has none.
        /// </summary>
        public float KFactor
        {
            get { return m_iKFactor; }
            set { m_iKFactor = value; }
        }

        public float YKFactor
        {
            get { return m_iYKFactor; }
            set { m_iYKFactor = value; }
        }

        public float ZKFactor
        {
            get { return m_iZKFactor; }
            set { m_iZKFactor = value; }
        }

        /// <summary>
        /// Focal length and aperture are parsed with Convert.ToInt32 under the current culture, so
        /// fractional text such as "163.5" throws FormatException.
        /// </summary>
        public int FocalLength
        {
            get { return m_iFocalLength; }
            set { m_iFocalLength = value; }
        }

        public int Aperture
        {
            get { return m_iAperture; }
            set { m_iAperture = value; }
        }

        /// <summary>
        /// Z mode is a short, so parsed text outside -32768..32767 throws OverflowException.
        /// </summary>
        public short ZMode
        {
            get { return m_sZMode; }
            set { m_sZMode = value; }
        }

        /// <summary>
        /// Filled from the TblNXOff and TblNYOff elements by Convert.ToInt32. Text with a fraction,
        /// such as "12.5", throws FormatException.
        /// </summary>
        public int Table1XOffset
        {
            get { return m_sTable1XOffset; }
            set { m_sTable1XOffset = value; }
        }

        public int Table1YOffset
        {
            get { return m_sTable1YOffset;  }
            set { m_sTable1YOffset = value; }
        }

        public int Table2XOffset
        {
            get { return m_sTable2XOffset; }
            set { m_sTable2XOffset = value; }
        }

        public int Table2YOffset
        {
            get { return m_sTable2YOffset; }
            set { m_sTable2YOffset = value; }
        }

        public int Table3XOffset
        {
            get { return m_sTable3XOffset; }
            set { m_sTable3XOffset = value; }
        }

        public int Table3YOffset
        {
            get { return m_sTable3YOffset; }
            set { m_sTable3YOffset = value; }
        }

        public int Table4XOffset
        {
            get { return m_sTable4XOffset; }
            set { m_sTable4XOffset = value; }
        }

        public int Table4YOffset
        {
            get { return m_sTable4YOffset; }
            set { m_sTable4YOffset = value; }
        }

        /// <summary>
        /// Filled from the TblNXGain and TblNYGain elements. Equals compares gains by exact float
        /// equality, so 1.0 and 1.0000001 count as different.
        /// </summary>
        public float Table1XGain
        {
            get { return m_fTable1XGain; }
            set { m_fTable1XGain = value; }
        }

        public float Table1YGain
        {
            get { return m_fTable1YGain; }
            set { m_fTable1YGain = value; }
        }

        public float Table2XGain
        {
            get { return m_fTable2XGain; }
            set { m_fTable2XGain = value; }
        }

        public float Table2YGain
        {
            get { return m_fTable2YGain; }
            set { m_fTable2YGain = value; }
        }

        public float Table3XGain
        {
            get { return m_fTable3XGain; }
            set { m_fTable3XGain = value; }
        }

        public float Table3YGain
        {
            get { return m_fTable3YGain; }
            set { m_fTable3YGain = value; }
        }

        public float Table4XGain
        {
            get { return m_fTable4XGain; }
            set { m_fTable4XGain = value; }
        }

        public float Table4YGain
        {
            get { return m_fTable4YGain; }
            set { m_fTable4YGain = value; }
        }

        /// <summary>
        /// Filled from the TblNRotation elements. Equals and the matching EqualsTableN method both
        /// compare them exactly.
        /// </summary>
        public float Table1Rotation
        {
            get { return m_fTable1Rotation; }
            set { m_fTable1Rotation = value; }
        }

        public float Table2Rotation
        {
            get { return m_fTable2Rotation; }
            set { m_fTable2Rotation = value; }
        }

        public float Table3Rotation
        {
            get { return m_fTable3Rotation; }
            set { m_fTable3Rotation = value; }
        }

        public float Table4Rotation
        {
            get { return m_fTable4Rotation; }
            set { m_fTable4Rotation = value; }
        }

        /// <summary>
        /// Reads from the caller's StreamReader starting at its current position; an empty stream
        /// assigns nothing.
        /// </summary>
        public void FromXML(StreamReader poData)
        {
            // The cast picks the TextReader constructor, so the XML is read as already-decoded
            // characters rather than as raw bytes.
            XmlTextReader xmlRead = new XmlTextReader((TextReader)poData);

            FromXML(xmlRead);
            xmlRead.Close();
        }
    
        public void FromXML(string pstrData)
        {
            // An empty string returns before any parsing, leaving every property unchanged. A null
            // string throws NullReferenceException at Length.
            if (pstrData.Length == 0)
            {
                //illegal data?  Everything needs to be filled in.
                return;
            }

            // The string is wrapped in a StringReader so that it shares the XmlTextReader overload
            // with the stream path.
            StringReader strRead = new StringReader(pstrData);
            XmlTextReader xmlRead = new XmlTextReader((TextReader)strRead);

            FromXML(xmlRead);
            xmlRead.Close();
            strRead.Close();
        }

        /// <summary>
        /// Single pass with one stepping rule. On an Element node the matching case calls Read
        /// once, landing on the element's text; the next turn sees a non-element node, and the else
        /// branch reads past it. For an empty element such as &lt;KFactor/&gt;, that Read lands on
        /// whatever follows, so the Text check fails and nothing is assigned. If the following node
        /// is itself an element, the next turn handles it without an extra Read.
        /// </summary>
        public void FromXML(XmlTextReader pxmlRead)
        {
            // Records whether a YKFactor element with text was parsed. If none was, YKFactor is
            // copied from KFactor after the loop.
            bool bCorrectColdModVersion = false;

            while (true)
            {

                // A new reader sits before the first node with NodeType None. The first turn
                // therefore falls to the else branch, whose Read moves onto the first node.
                if (pxmlRead.NodeType == XmlNodeType.Element)
                {
                    switch (pxmlRead.Name)
                    {
                        case "Data":
                            {
                                // A Data element without a type attribute yields null here. The
                                // CompareTo call below then throws NullReferenceException instead
                                // of FormatException.
                                string szDataType = pxmlRead.GetAttribute("type");
                                // A type mismatch ends parsing with FormatException. Properties
                                // already set from elements read before this point keep their new
                                // values.
                                if (szDataType.CompareTo(this.Type) != 0)
                                {
                                    throw new FormatException("Parsing " + szDataType + 
                                        " when expecting " + Type);
                                }

                                // Step past the Data start tag so the loop continues with its
                                // first child node.
                                pxmlRead.Read();
                                break;
                            }
                        case "LensName":
                            {
                                pxmlRead.Read();
                                // Each case checks for Text, so an empty element leaves its
                                // property unchanged. CDATA content arrives as a CDATA node and is
                                // ignored in the same way.
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // The setter stores the text as UTF-16 bytes, and the getter
                                    // later returns it through the ASCII conversion.
                                    LensName = pxmlRead.Value;
                                }
                                break;
                            }
                        case "CalFlag":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // Convert.ToBoolean accepts "true" or "false" in any letter
                                    // case, with surrounding whitespace. Any other text, such as
                                    // "1", throws FormatException.
                                    CalibrateFlag = Convert.ToBoolean(pxmlRead.Value); 
                                }
                                break;
                            }
                        case "KFactor":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // Commas become points before an en-US parse, so "500,5" gives
                                    // 500.5. Text with a thousands separator such as "1,000.5"
                                    // becomes "1.000.5" and throws FormatException.
                                    KFactor = Convert.ToSingle(
                                        pxmlRead.Value.Replace(',', '.'), usCulture);
                                }
                                break;
                            }
                        case "ZKFactor":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // Parsed the same way as KFactor; an absent ZKFactor keeps its
                                    // previous value.
                                    ZKFactor = Convert.ToSingle(
                                        pxmlRead.Value.Replace(',', '.'), usCulture);
                                }
                                break;
                            }
                        case "YKFactor":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    YKFactor = Convert.ToSingle(
                                        pxmlRead.Value.Replace(',', '.'), usCulture);
                                    // Only a YKFactor element with text sets the flag; an empty
                                    // <YKFactor/> counts as absent.
                                    bCorrectColdModVersion = true;
                                }
                                break;
                            }
                        case "FocalLen":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // Integer elements get no comma replacement and use the
                                    // current culture. "163" gives 163, non-numeric text throws
                                    // FormatException, and values beyond the int range throw
                                    // OverflowException.
                                    FocalLength = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Aperture":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Aperture = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "ZMode":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // Convert.ToInt16 throws OverflowException for values such as
                                    // "40000" that exceed the short range.
                                    ZMode = Convert.ToInt16(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Tbl1XOff":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // The offset cases all follow the KFactor pattern but parse to
                                    // int, so "-25" gives -25.
                                    Table1XOffset = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Tbl1YOff":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table1YOffset = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Tbl2XOff":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table2XOffset = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Tbl2YOff":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table2YOffset = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Tbl3XOff":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table3XOffset = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Tbl3YOff":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table3YOffset = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Tbl4XOff":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table4XOffset = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Tbl4YOff":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table4YOffset = Convert.ToInt32(pxmlRead.Value);
                                }
                                break;
                            }
                        case "Tbl1XGain":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // Gains, like the K factors, have ',' swapped for '.' before
                                    // an en-US parse, so "0,98" yields 0.98.
                                    Table1XGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl1YGain":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table1YGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl2XGain":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table2XGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl2YGain":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table2YGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl3XGain":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table3XGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl3YGain":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table3YGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl4XGain":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table4XGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl4YGain":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table4YGain = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl1Rotation":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    // Rotation text is parsed the same way as the gains: "-1,5"
                                    // becomes -1.5.
                                    Table1Rotation = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl2Rotation":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table2Rotation = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl3Rotation":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table3Rotation = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        case "Tbl4Rotation":
                            {
                                pxmlRead.Read();
                                if (pxmlRead.NodeType == XmlNodeType.Text)
                                {
                                    Table4Rotation = Convert.ToSingle(pxmlRead.Value.Replace(',', '.'),
                                                   usCulture);

                                }
                                break;
                            }
                        default:
                            {
                                // Unknown elements, including the root, get one Read to step
                                // inside. Their text is then skipped by the else branch, and their
                                // children are dispatched normally.
                                pxmlRead.Read();
                                break;
                            }

                    }
                }
                else if (pxmlRead.Read() == false)
                {
                    // Read returning false means the input is exhausted. This is the only way out
                    // of the loop other than an exception.
                    break; //out of while(true) loop
                }
            }

            // When the input lacked YKFactor text, YKFactor copies KFactor. Example: KFactor 420
            // with no YKFactor gives YKFactor 420, and with neither element a fresh object gets
            // 500. Any YKFactor value held before this call is overwritten in that case.
            if (bCorrectColdModVersion == false)
            {
                YKFactor = KFactor;
            }

        }

        /// <summary>
        /// Requires exactly the same runtime type, so a derived instance never equals a base one.
        /// Floats are compared with !=, so an object holding a NaN gain or factor is not equal even
        /// to itself.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            LensConfigReader lensConfigObj = (LensConfigReader)obj;

            if (Table1Rotation != lensConfigObj.Table1Rotation)
            {
                return false;
            }
            if (Table2Rotation != lensConfigObj.Table2Rotation)
            {
                return false;
            }
            if (Table3Rotation != lensConfigObj.Table3Rotation)
            {
                return false;
            }
            if (Table4Rotation != lensConfigObj.Table4Rotation)
            {
                return false;
            }
            if (Aperture != lensConfigObj.Aperture)
            {
                return false;
            }
            if (ZMode != lensConfigObj.ZMode)
            {
                return false;
            }
            if (CalibrateFlag != lensConfigObj.CalibrateFlag)
            {
                return false;
            }
            if (Table1XGain != lensConfigObj.Table1XGain)
            {
                return false;
            }
            if (Table1XOffset != lensConfigObj.Table1XOffset)
            {
                return false;
            }
            if (Table1YGain != lensConfigObj.Table1YGain)
            {
                return false;
            }
            if (Table1YOffset != lensConfigObj.Table1YOffset)
            {
                return false;
            }
            if (Table2XGain != lensConfigObj.Table2XGain)
            {
                return false;
            }
            if (Table2XOffset != lensConfigObj.Table2XOffset)
            {
                return false;
            }
            if (Table2YGain != lensConfigObj.Table2YGain)
            {
                return false;
            }
            if (Table2YOffset != lensConfigObj.Table2YOffset)
            {
                return false;
            }
            if (Table3XGain != lensConfigObj.Table3XGain)
            {
                return false;
            }
            if (Table3XOffset != lensConfigObj.Table3XOffset)
            {
                return false;
            }
            if (Table3YGain != lensConfigObj.Table3YGain)
            {
                return false;
            }
            if (Table3YOffset != lensConfigObj.Table3YOffset)
            {
                return false;
            }
            if (Table4XGain != lensConfigObj.Table4XGain)
            {
                return false;
            }
            if (Table4XOffset != lensConfigObj.Table4XOffset)
            {
                return false;
            }
            if (Table4YGain != lensConfigObj.Table4YGain)
            {
                return false;
            }
            if (Table4YOffset != lensConfigObj.Table4YOffset)
            {
                return false;
            }
            if (FocalLength != lensConfigObj.FocalLength)
            {
                return false;
            }
            if (KFactor != lensConfigObj.KFactor)
            {
                return false;
            }
            // LensName is compared after its ASCII round trip, using string CompareTo, which
            // follows the current culture rather than an ordinal comparison.
            if (LensName.CompareTo(lensConfigObj.LensName) != 0)
            {
                return false;
            }
            // ServerName comes from the base type and is compared the same way; FromXML neither
            // reads nor sets it.
            if (ServerName.CompareTo(lensConfigObj.ServerName) != 0)
            {
                return false;
            }
            if (ZKFactor != lensConfigObj.ZKFactor)
            {
                return false;
            }
            if (YKFactor != lensConfigObj.YKFactor)
            {
                return false;
            }
            // Reached only when all twenty-nine checks above match.
            return true;
        }

        /// <summary>
        /// Folds the same twenty-nine values as Equals, in the same order, so objects that Equals
        /// accepts hash alike. A field added to one method must also be added to the other.
        /// </summary>
        public override int GetHashCode()
        {
            // Seed 17 with multiplier 37: each step computes 37 * running value + next hash, and
            // int overflow wraps in an unchecked context.
            int itemp = 17;
            itemp = 37 * itemp + Table1Rotation.GetHashCode();
            itemp = 37 * itemp + Table2Rotation.GetHashCode();
            itemp = 37 * itemp + Table3Rotation.GetHashCode();
            itemp = 37 * itemp + Table4Rotation.GetHashCode();
            itemp = 37 * itemp + Aperture.GetHashCode();
            itemp = 37 * itemp + ZMode.GetHashCode();
            itemp = 37 * itemp + CalibrateFlag.GetHashCode();
            itemp = 37 * itemp + Table1XGain.GetHashCode();
            itemp = 37 * itemp + Table1XOffset.GetHashCode();
            itemp = 37 * itemp + Table1YGain.GetHashCode();
            itemp = 37 * itemp + Table1YOffset.GetHashCode();
            itemp = 37 * itemp + Table2XGain.GetHashCode();
            itemp = 37 * itemp + Table2XOffset.GetHashCode();
            itemp = 37 * itemp + Table2YGain.GetHashCode();
            itemp = 37 * itemp + Table2YOffset.GetHashCode();
            itemp = 37 * itemp + Table3XGain.GetHashCode();
            itemp = 37 * itemp + Table3XOffset.GetHashCode();
            itemp = 37 * itemp + Table3YGain.GetHashCode();
            itemp = 37 * itemp + Table3YOffset.GetHashCode();
            itemp = 37 * itemp + Table4XGain.GetHashCode();
            itemp = 37 * itemp + Table4XOffset.GetHashCode();
            itemp = 37 * itemp + Table4YGain.GetHashCode();
            itemp = 37 * itemp + Table4YOffset.GetHashCode();
            itemp = 37 * itemp + FocalLength.GetHashCode();
            itemp = 37 * itemp + KFactor.GetHashCode();
            // Hashes the ASCII string from the getter, which is the same value Equals compares.
            itemp = 37 * itemp + LensName.GetHashCode();
            itemp = 37 * itemp + ServerName.GetHashCode();
            itemp = 37 * itemp + ZKFactor.GetHashCode();
            itemp = 37 * itemp + YKFactor.GetHashCode();

            return itemp;
        }

        /// <summary>
        /// Compares only table 1's rotation, gains and offsets. Two configs that differ only in
        /// lens name, K factors or another table's values return true. It applies the same type
        /// check as Equals.
        /// </summary>
        public bool EqualsTable1(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            LensConfigReader lensConfigObj = (LensConfigReader)obj;

            if (Table1Rotation != lensConfigObj.Table1Rotation)
            {
                return false;
            }
            if (Table1XGain != lensConfigObj.Table1XGain)
            {
                return false;
            }
            if (Table1XOffset != lensConfigObj.Table1XOffset)
            {
                return false;
            }
            if (Table1YGain != lensConfigObj.Table1YGain)
            {
                return false;
            }
            if (Table1YOffset != lensConfigObj.Table1YOffset)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same comparison as EqualsTable1, over table 2's five values.
        /// </summary>
        public bool EqualsTable2(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            LensConfigReader lensConfigObj = (LensConfigReader)obj;

            if (Table2Rotation != lensConfigObj.Table2Rotation)
            {
                return false;
            }
            if (Table2XGain != lensConfigObj.Table2XGain)
            {
                return false;
            }
            if (Table2XOffset != lensConfigObj.Table2XOffset)
            {
                return false;
            }
            if (Table2YGain != lensConfigObj.Table2YGain)
            {
                return false;
            }
            if (Table2YOffset != lensConfigObj.Table2YOffset)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same comparison as EqualsTable1, over table 3's five values.
        /// </summary>
        public bool EqualsTable3(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            LensConfigReader lensConfigObj = (LensConfigReader)obj;

            if (Table3Rotation != lensConfigObj.Table3Rotation)
            {
                return false;
            }
            if (Table3XGain != lensConfigObj.Table3XGain)
            {
                return false;
            }
            if (Table3XOffset != lensConfigObj.Table3XOffset)
            {
                return false;
            }
            if (Table3YGain != lensConfigObj.Table3YGain)
            {
                return false;
            }
            if (Table3YOffset != lensConfigObj.Table3YOffset)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Same comparison as EqualsTable1, over table 4's five values.
        /// </summary>
        public bool EqualsTable4(object obj)
        {
            if (obj == null || GetType() != obj.GetType())
            {
                return false;
            }

            LensConfigReader lensConfigObj = (LensConfigReader)obj;

            if (Table4Rotation != lensConfigObj.Table4Rotation)
            {
                return false;
            }
            if (Table4XGain != lensConfigObj.Table4XGain)
            {
                return false;
            }
            if (Table4XOffset != lensConfigObj.Table4XOffset)
            {
                return false;
            }
            if (Table4YGain != lensConfigObj.Table4YGain)
            {
                return false;
            }
            if (Table4YOffset != lensConfigObj.Table4YOffset)
            {
                return false;
            }
            return true;
        }
    }
}
