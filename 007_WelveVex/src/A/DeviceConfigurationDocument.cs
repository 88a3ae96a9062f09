/*
 * Reads and writes a device configuration as one XML document built from five sections, and each
 * section class parses and writes its own part. Deserialize walks the top-level nodes and picks
 * the one with the expected name and first attribute. It passes each known child's inner markup to
 * the matching section constructor. Serialize writes the same five child elements, in the same
 * order, under a root that carries a version attribute. XML, format, cast and argument errors are
 * reported through the DeserializationState out parameter. ExtendedSettings is the fifth section,
 * and the rest of the file holds an FNV-1a string hash plus interfaces and enums for the profile
 * editor, device status and transfers.
 */
namespace A
{
    using A;
    using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
    using DevComponents.DotNetBar;
    using DevComponents.DotNetBar.Controls;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Globalization;
    using System.Windows.Forms;
    using System.Xml;

    /// <summary>
    /// Holds one section object for each of the five child elements in the serialized form, plus a
    /// version string and a flag. Each property is a plain field wrapper with no checks, so a
    /// caller can set null; Serialize would then fail when it calls that section's writer.
    /// </summary>
    internal class DeviceConfigurationDocument
    {
        private MIJ firstSection;
        private OIJ secondSection;
        private KIJ thirdSection;
        private PIJ fourthSection;
        private ExtendedSettings fifthSection;
        private string version;
        private bool syncMasterEnabled;

        /// <summary>
        /// Every section starts as an empty default object, so Deserialize only has to replace the
        /// sections it actually finds in the input. The version comes from the same string that
        /// Serialize uses as the XML declaration version.
        /// </summary>
        public DeviceConfigurationDocument()
        {
            this.version = BJJ.A(4937);
            this.FirstSection = new MIJ();
            this.SecondSection = new OIJ();
            this.ThirdSection = new KIJ();
            this.FourthSection = new PIJ();
            this.FifthSection = new ExtendedSettings();
        }

        public MIJ FirstSection
        {
            get
            {
                return this.firstSection;
            }
            set
            {
                this.firstSection = value;
            }
        }

        public OIJ SecondSection
        {
            get
            {
                return this.secondSection;
            }
            set
            {
                this.secondSection = value;
            }
        }

        public KIJ ThirdSection
        {
            get
            {
                return this.thirdSection;
            }
            set
            {
                this.thirdSection = value;
            }
        }

        public PIJ FourthSection
        {
            get
            {
                return this.fourthSection;
            }
            set
            {
                this.fourthSection = value;
            }
        }

        public bool SyncMasterEnabled
        {
            get
            {
                return this.syncMasterEnabled;
            }
            set
            {
                this.syncMasterEnabled = value;
            }
        }

        public ExtendedSettings FifthSection
        {
            get
            {
                return this.fifthSection;
            }
            set
            {
                this.fifthSection = value;
            }
        }

        /// <summary>
        /// The result is filled in place. A section whose element is missing keeps its constructor
        /// default, and a section parsed before an error stays set. On failure the caller still
        /// gets a partly filled document and must check state. The version is never read from the
        /// input; it keeps the constructor value.
        /// </summary>
        internal static DeviceConfigurationDocument Deserialize(string xml, out WelveVex.ScanDevice.EC1000.DeserializationState state)
        {
            state = new WelveVex.ScanDevice.EC1000.DeserializationState();
            DeviceConfigurationDocument result = new DeviceConfigurationDocument();
            XmlDocument document = new XmlDocument();
            // Tracks the node visited most recently so that an error message can name the element
            // being parsed when the exception was thrown.
            XmlNode node = null;
            bool flag = false;
            try
            {
                string innerXml;
                document.LoadXml(xml);
                IEnumerator enumerator = document.ChildNodes.GetEnumerator();
                try
                {
                    XmlNode current;
                    while (enumerator.MoveNext())
                    {
                        current = (XmlNode)enumerator.Current;
                        node = current;
                        // Only a top-level node with the expected name is read, and its first
                        // attribute must have the expected text. The check uses position, not
                        // attribute name, so that attribute must come first; Serialize writes it
                        // before the version attribute.
                        if ((current.Name == BJJ.A(3999)) && ((current.Attributes != null) && (current.Attributes.Count > 0) && (current.Attributes[0].InnerText == BJJ.A(32657))))
                        {
                            IEnumerator enumerator2 = current.ChildNodes.GetEnumerator();
                            try
                            {
                                while (enumerator2.MoveNext() == true)
                                {
                                    XmlNode node2 = (XmlNode)enumerator2.Current;
                                    node = node2;
                                    innerXml = node2.Name;
                                    // Child names are matched exactly. A child with any other name
                                    // is ignored, and a repeated child replaces the section read
                                    // earlier.
                                    if (innerXml == BJJ.A(174560))
                                    {
                                        result.FirstSection = new MIJ(node2.InnerXml);
                                    }
                                    else if (innerXml == BJJ.A(174660))
                                    {
                                        result.SecondSection = new OIJ(node2.InnerXml);
                                    }
                                    else if (innerXml == BJJ.A(170522))
                                    {
                                        result.ThirdSection = new KIJ(node2.InnerXml);
                                    }
                                    else if (innerXml == BJJ.A(171242))
                                    {
                                        result.FourthSection = new PIJ(node2.InnerXml);
                                    }
                                    else if (innerXml == BJJ.A(171294))
                                    {
                                        result.FifthSection = new ExtendedSettings(node2.InnerXml);
                                    }
                                }
                            }
                            finally
                            {
                                IDisposable disposable = enumerator2 as IDisposable;
                                if (disposable != null)
                                {
                                    disposable.Dispose();
                                }
                            }
                        }
                    }
                }
                finally
                {
                    IDisposable disposable2 = enumerator as IDisposable;
                    if (disposable2 != null)
                    {
                        disposable2.Dispose();
                    }
                }
            }
            catch (XmlException exception)
            {
                // Markup errors from LoadXml land here, and so do errors from a section
                // constructor that assigns the inner markup to an element. The parser's own
                // message goes into the formatted text.
                state.Success = false;
                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, BJJ.A(175294), exception.Message);
            }
            catch (FormatException)
            {
                // Bad values inside a section, such as text that Convert.ToBoolean or
                // Convert.ToSingle cannot parse, only set the flag. The message is built below
                // from the node last visited. Exception types not listed here propagate to the
                // caller.
                flag = true;
            }
            catch (InvalidCastException)
            {
                flag = true;
            }
            catch (ArgumentException)
            {
                flag = true;
            }
            if (flag)
            {
                state.Success = false;
                string str2 = string.Empty;
                // Caps the snippet quoted in the error message. For example, if the failing node's
                // markup is "<a>12</a>", only "<a>12" is used.
                int num = 5;
                if (node.InnerXml.Length > num)
                {
                    str2 = node.InnerXml.Substring(0, num);
                }
                else
                {
                    str2 = node.InnerXml.Substring(0, node.InnerText.Length);
                }
                state.ErrorMessage = string.Format(CultureInfo.CurrentCulture, BJJ.A(175381), node.Name, str2);
            }
            return result;
        }

        /// <summary>
        /// Builds a fresh document on each call, with an XML declaration and a root holding a fixed
        /// first attribute and this.version. Under the root it places the five section elements, in
        /// the same order and with the same names that Deserialize matches.
        /// </summary>
        public string Serialize(WelveVex.ScanDevice.EC1000.DevicePropertyPages.DeviceType deviceType)
        {
            XmlDocument document = new XmlDocument();
            XmlDeclaration newChild = document.CreateXmlDeclaration(BJJ.A(4937), BJJ.A(4944), null);
            XmlElement element = document.CreateElement(BJJ.A(3999));
            element.SetAttribute(BJJ.A(4955), BJJ.A(32657));
            element.SetAttribute(BJJ.A(4008), this.version);
            document.InsertBefore(newChild, document.DocumentElement);
            document.AppendChild(element);
            XmlElement element2 = document.CreateElement(BJJ.A(174560));
            // element was appended as the document element, so DocumentElement and element are the
            // same node. The later AppendChild on element re-adds the same child, which stays
            // last, so sections come out in the order written. Each section's writer output
            // becomes the child's inner markup and must be well-formed, or assigning InnerXml
            // throws.
            document.DocumentElement.AppendChild(element2);
            element2.InnerXml = this.FirstSection.D();
            element.AppendChild(element2);
            element2 = document.CreateElement(BJJ.A(174660));
            document.DocumentElement.AppendChild(element2);
            element2.InnerXml = this.SecondSection.E();
            element.AppendChild(element2);
            element2 = document.CreateElement(BJJ.A(170522));
            document.DocumentElement.AppendChild(element2);
            element2.InnerXml = this.ThirdSection.C();
            element.AppendChild(element2);
            element2 = document.CreateElement(BJJ.A(171242));
            document.DocumentElement.AppendChild(element2);
            element2.InnerXml = this.FourthSection.A();
            element.AppendChild(element2);
            element2 = document.CreateElement(BJJ.A(171294));
            document.DocumentElement.AppendChild(element2);
            element2.InnerXml = this.FifthSection.ToXml();
            element.AppendChild(element2);
            // Returns the whole document as one string, declaration included, with no indentation.
            return document.InnerXml;
        }
    }

    /// <summary>
    /// Fifth section: an on/off state, a text and a float. Text defaults to empty, State to
    /// ONOFF.False, and Value to 0.
    /// </summary>
    internal class ExtendedSettings
    {
        private ONOFF state;
        private string text;
        private float value;

        public ExtendedSettings()
        {
            this.text = "";
            this.state = ONOFF.False;
        }

        /// <summary>
        /// Takes the section element's inner markup, not the element itself. Empty markup throws
        /// FormatException, which Deserialize turns into an error state. Unknown child names are
        /// skipped, and a missing child leaves that field at its default.
        /// </summary>
        public ExtendedSettings(string xml)
        {
            this.text = "";
            this.state = ONOFF.False;
            XmlDocument document = new XmlDocument();
            XmlElement element = document.CreateElement(BJJ.A(99216));
            element.InnerXml = xml;
            if (element.Name == BJJ.A(99216))
            {
                if (!element.HasChildNodes)
                {
                    throw new FormatException();
                }
                foreach (XmlNode node in element)
                {
                    string name = node.Name;
                    if (name == BJJ.A(171469))
                    {
                        // Maps the boolean onto ONOFF, where True is 0 and False is 1: "true"
                        // gives 0, which is ONOFF.True. ToXml writes the enum name "True" or
                        // "False", and Convert.ToBoolean accepts that text regardless of case. Any
                        // other text, such as "yes", throws FormatException.
                        this.State = (ONOFF)(Convert.ToBoolean(node.InnerText, CultureInfo.InvariantCulture) ? 0 : 1);
                    }
                    else if (name == BJJ.A(175590))
                    {
                        this.Text = Convert.ToString(node.InnerText, CultureInfo.InvariantCulture);
                    }
                    else if (name == BJJ.A(175613))
                    {
                        // Parsed with the invariant culture, so "1.5" reads as 1.5 whatever the
                        // machine's culture. ToXml writes with the same culture to match.
                        this.Value = Convert.ToSingle(node.InnerText, CultureInfo.InvariantCulture);
                    }
                }
            }
        }

        public ONOFF State
        {
            get
            {
                return this.state;
            }
            set
            {
                this.state = value;
            }
        }

        public string Text
        {
            get
            {
                return this.text;
            }
            set
            {
                this.text = value;
            }
        }

        public float Value
        {
            get
            {
                return this.value;
            }
            set
            {
                this.value = value;
            }
        }

        /// <summary>
        /// Writes the three children in the order state, text, value. It returns only the wrapper's
        /// inner markup, which is the form the string constructor expects. XmlText escapes
        /// characters such as '&lt;' in Text.
        /// </summary>
        public string ToXml()
        {
            XmlDocument document = new XmlDocument();
            XmlElement newChild = document.CreateElement(BJJ.A(175555));
            XmlElement element2 = document.CreateElement(BJJ.A(171469));
            XmlElement element3 = document.CreateElement(BJJ.A(175590));
            XmlElement element4 = document.CreateElement(BJJ.A(175613));
            XmlText text = document.CreateTextNode(this.State.ToString(CultureInfo.InvariantCulture));
            XmlText text2 = document.CreateTextNode(this.Text.ToString(CultureInfo.InvariantCulture));
            float num = this.Value;
            XmlText text3 = document.CreateTextNode(num.ToString(CultureInfo.InvariantCulture));
            newChild.AppendChild(element2);
            newChild.AppendChild(element3);
            newChild.AppendChild(element4);
            element2.AppendChild(text);
            element3.AppendChild(text2);
            element4.AppendChild(text3);
            return newChild.InnerXml;
        }
    }

    internal sealed class Fnv1aHash
    {
        /// <summary>
        /// FNV-1a over the string's UTF-16 chars. Null returns 0, and an empty string returns the
        /// offset basis 0x811c9dc5. Each char is XORed in whole, not byte by byte. For "a" (0x61):
        /// 0x811c9dc5 ^ 0x61 = 0x811c9da4, and times 0x1000193 mod 2^32 that is 0xe40c292c.
        /// </summary>
        internal static uint Compute(string text)
        {
            uint num = 0;
            if (text != null)
            {
                num = 0x811c9dc5;
                for (int i = 0; i < text.Length; i++)
                {
                    // The multiply by the FNV prime wraps modulo 2^32 because uint arithmetic is
                    // unchecked by default. Under a checked context it would throw
                    // OverflowException.
                    num = ((text[i] ^ num) * 0x1000193);
                }
            }
            return num;
        }
    }

    internal interface IProfilePoint
    {
        float X { get; }

        float Y { get; }

        void Refresh();

        bool IsSelected { get; }
    }

    internal enum EditorStep
    {
        Step0,
        Step1,
        Step2,
        Step3,
        Step4,
        Step5,
        Step6,
        Step7,
        Step8,
        Step9
    }

    internal interface IEnergyProfileEditor
    {
        WelveVex.ScanDevice.EC1000.EnergyProfileEditMode EditMode { get; }

        void Draw(Graphics graphics, PictureBox pictureBox);

        void OnMouseDown(PictureBox pictureBox, MouseEventArgs e, Point location);

        void OnMouseMove(PictureBox pictureBox, MouseEventArgs e);

        void OnMouseUp(PictureBox pictureBox, MouseEventArgs e);

        void Initialize(PictureBox profileBox, PictureBox scaleBox, float minimumX, float maximumX, float minimumY, float maximumY, float step, string xLabel, string yLabel);

        void FillGrid(DataGridViewX grid);

        event EventHandler ProfileChanged;

        PointF CurrentPoint { get; }

        object GetCellValue(int row, int column);
    }

    internal interface IBarEnergyProfileHost
    {
        WelveVex.ScanDevice.EC1000.BarGraphEnergyProfile BarEnergyProfile { get; }

        bool AcceptDataGridChanges { get; set; }
    }

    internal enum Corner
    {
        TopLeft,
        TopRight,
        BottomRight,
        BottomLeft
    }

    internal enum Edge
    {
        Left,
        Top,
        Right,
        Bottom
    }

    internal enum HitTarget
    {
        None,
        Point,
        Segment,
        /// <summary>
        /// Handle is 4, so the values are not contiguous and no member has the value 3.
        /// </summary>
        Handle = 4
    }

    internal enum LayoutOrientation
    {
        Horizontal,
        Vertical
    }

    internal enum AxisScale
    {
        Linear,
        Logarithmic
    }

    internal enum ValueMode
    {
        Absolute,
        Relative
    }

    internal enum LinkState
    {
        Disconnected,
        Connected
    }

    internal enum StepDirection
    {
        /// <summary>
        /// Backward is -1 and Forward is 1, so casting to int gives a signed unit step.
        /// </summary>
        Backward = -1,
        Forward = 1
    }

    internal interface IStoredDocumentSource
    {
        uint Send(byte[] data);
        WelveVex.ScanDevice.Base.StoredScanDocumentEntry[] GetStoredScanDocumentList();

        string DeviceName { get; }
    }

    /// <summary>
    /// Apart from None, each member's name spells its value in hex. Code1102 is 0x1102, which is
    /// 4354, and Code9116 is 0x9116, which is 37142. Members are not in numeric order; for example,
    /// Code4101 comes before Code4100.
    /// </summary>
    internal enum DeviceStatusCode
    {
        None,
        Code1102 = 4354,
        Code1103 = 4355,
        Code1105 = 4357,
        Code1106 = 4358,
        Code1107 = 4359,
        Code1108 = 4360,
        Code1120 = 4384,
        Code2104 = 8452,
        Code3001 = 12289,
        Code4101 = 16641,
        Code4100 = 16640,
        Code9116 = 37142,
        CodeB000 = 45056,
        CodeB003 = 45059,
        Code400C = 16396,
        Code400D = 16397,
        CodeD107 = 53511,
        CodeD001 = 53249,
        CodeD002 = 53250,
        CodeD003 = 53251,
        CodeD004 = 53252,
        CodeD005 = 53253,
        CodeD006 = 53254,
        CodeD007 = 53255,
        CodeD00C = 53260,
        CodeD00D = 53261,
        CodeD00E = 53262,
        CodeD00F = 53263,
        CodeD010 = 53264,
        CodeD011 = 53265,
        CodeD012 = 53266,
        CodeD013 = 53267,
        CodeD014 = 53268,
        CodeD015 = 53269,
        CodeD016 = 53270,
        Code1065 = 4197
    }

    internal enum TransferMode
    {
        Binary,
        Text
    }
}
