/*
 * Holds one scanner-device configuration as typed properties and converts it to and from an XML
 * fragment. The constructor gives every setting the reader knows a default. FailWithException
 * starts from those defaults and overwrites only the elements it finds under the matching root
 * element. It reports XML, format, cast and argument failures through a DeserializationState
 * rather than throwing them. InjectXMLDocument goes the other way: it writes a declaration, a root
 * element carrying type and version attributes, and one child element per setting, in text forms
 * that match what the reader expects.
 */
using System;
using System.Globalization;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000
{

    /// <summary>
    /// Used for deserialization purposes to store the XML values from a chunk of XML
    /// </summary>
    partial class XMLData
    {

        /// <summary>
        /// These are the values a read falls back to. FailWithException starts from a new instance,
        /// so any element missing from the XML keeps these values, as does every element after the
        /// one where parsing stopped. isAdministrative starts true, and only a version attribute
        /// whose third part parses as an integer can change it.
        /// </summary>
        public XMLData()
        {
            isAdministrative = true;
            LatestVersion = DefaultLatestVersion;
            NumFacets = 10;
            // Empty strings rather than null, so InjectXMLDocument can call ToString on the
            // correction values of an instance that was never read from XML.
            WobbleCorrectionInMicrons = "";
            SOSCorrectionInMicrons = "";
            SOSOffSetInDegrees = 12f;
            NumOfEffectivePole = 32;
            ScanFieldInDegrees = 12.34f;
            EnablePort = 3;
            AtSyncPort = 2;
            EnablePortActiveLevel = ActiveLevel.High;
            AtSyncPortActiveLevel = ActiveLevel.High;
            SpeedControlMode = SpeedMode.Discrete;
            DiscreteSpeedControlPorts = DefaultDiscreteSpeedControlPorts;
            DiscreteSpeedSelection = 0;
            DiscreteSpeedsInLinesPerSec = DefaultDiscreteSpeedsInLinesPerSec;
            VariableSpeedEnablePortActiveLevel = ActiveLevel.Low;
            VariableSpeedEnablePort = 4;
            VariableSpeedRangeInLinesPerSec = DefaultVariableSpeedRangeInLinesPerSec;
            VariableSpeedSetPointInLinesPerSec = 450f;
            SingleFacetMode = false;
            SelectedFacets = 1;
            LineInsetInPercentage = 0;
        }

        private bool _isAdmin;

        /// <summary>
        /// Derived on read from the root's version attribute, not from any child element;
        /// InjectXMLDocument does not write it.
        /// </summary>
        public bool isAdministrative
        {
            get { return _isAdmin; }
            set { _isAdmin = value; }
        }

        private string _latestVersion;

        /// <summary>
        /// Written as the root's version attribute, and read back from the second root attribute
        /// when its name matches EXMLVersion.
        /// </summary>
        public string LatestVersion
        {
            get { return _latestVersion; }
            set { _latestVersion = value; }
        }

        private int _numFacets;
        public int NumFacets
        {
            get { return _numFacets; }
            set { _numFacets = value; }
        }

        private string _wobble;

        /// <summary>
        /// Kept as raw text: the reader copies the element text unchanged and nothing here checks
        /// that it is numeric.
        /// </summary>
        public string WobbleCorrectionInMicrons
        {
            get { return _wobble; }
            set { _wobble = value; }
        }

        private string _sos;

        public string SOSCorrectionInMicrons
        {
            get { return _sos; }
            set { _sos = value; }
        }

        private float _offset;

        public float SOSOffSetInDegrees
        {
            get { return _offset; }
            set { _offset = value; }
        }

        private float _fieldAngle;

        public float ScanFieldInDegrees
        {
            get { return _fieldAngle; }
            set { _fieldAngle = value; }
        }

        private int _polar;

        public int NumOfEffectivePole
        {
            get { return _polar; }
            set { _polar = value; }
        }

        private int _enable;

        public int EnablePort
        {
            get { return _enable; }
            set { _enable = value; }
        }

        private int _atsync;

        public int AtSyncPort
        {
            get { return _atsync; }
            set { _atsync = value; }
        }

        private ActiveLevel _enPort;

        /// <summary>
        /// Travels in XML as the enum member name, and the reader maps it back by a
        /// case-insensitive substring test.
        /// </summary>
        public ActiveLevel EnablePortActiveLevel
        {
            get { return _enPort; }
            set { _enPort = value; }
        }

        private ActiveLevel _atSync;
        public ActiveLevel AtSyncPortActiveLevel
        {
            get { return _atSync; }
            set { _atSync = value; }
        }

        private SpeedMode _speedControlMode;
        public SpeedMode SpeedControlMode
        {
            get { return _speedControlMode; }
            set { _speedControlMode = value; }
        }

        private string _discreteSpeedPorts;

        /// <summary>
        /// Raw text as well; the reader copies it unchanged and nothing here splits or validates
        /// the port list.
        /// </summary>
        public string DiscreteSpeedControlPorts
        {
            get { return _discreteSpeedPorts; }
            set { _discreteSpeedPorts = value; }
        }

        private int _discreteSpeedSelection;

        /// <summary>
        /// Stored without any check against the number of entries in DiscreteSpeedsInLinesPerSec.
        /// </summary>
        public int DiscreteSpeedSelection
        {
            get { return _discreteSpeedSelection; }
            set { _discreteSpeedSelection = value; }
        }

        private string _discreteSpeeds;

        public string DiscreteSpeedsInLinesPerSec
        {
            get { return _discreteSpeeds; }
            set { _discreteSpeeds = value; }
        }

        private ActiveLevel _variableSpeedEnable;

        public ActiveLevel VariableSpeedEnablePortActiveLevel
        {
            get { return _variableSpeedEnable; }
            set { _variableSpeedEnable = value; }
        }

        private int _varaibleSpeedPort;

        public int VariableSpeedEnablePort
        {
            get { return _varaibleSpeedPort; }
            set { _varaibleSpeedPort = value; }
        }

        private string _variableSpeedRanges;

        public string VariableSpeedRangeInLinesPerSec
        {
            get { return _variableSpeedRanges; }
            set { _variableSpeedRanges = value; }
        }

        private float _variableSpeed;

        public float VariableSpeedSetPointInLinesPerSec
        {
            get { return _variableSpeed; }
            set { _variableSpeed = value; }
        }

        private bool _singleFacet;

        public bool SingleFacetMode
        {
            get { return _singleFacet; }
            set { _singleFacet = value; }
        }

        private int _selectedFacets;

        /// <summary>
        /// Carried in XML as hexadecimal with a 0x prefix, unlike the decimal integers around it;
        /// for example 5 is written 0x05 and read back as 5.
        /// </summary>
        public int SelectedFacets
        {
            get { return _selectedFacets; }
            set { _selectedFacets = value; }
        }

        private float _jumpSpeed;

        public float JumpSpeed
        {
            get { return _jumpSpeed; }
            set { _jumpSpeed = value; }
        }

        private int _lineInset;

        public int LineInsetInPercentage
        {
            get { return _lineInset; }
            set { _lineInset = value; }
        }


        /// <summary>
        /// Reads the values from the incoming XML fragment.
        /// </summary>
        /// <param name="inputString">The XML fragment to read</param>
        /// <param name="ds">Deserialization State information so we can see why it failed</param>
        /// <returns>The data read from the XML fragment</returns>
        internal static XMLData FailWithException(string inputString, out DeserializationState ds)
        {

            //if we don't reset this in code, it will remember whether or not this failed previously
            ds = new DeserializationState();

            //puts the data into a new object.
            XMLData dat = new XMLData();

            XmlDocument doc = new XmlDocument();
            // With no resolver, LoadXml does not fetch external resources, such as DTDs, that the
            // input refers to.
            doc.XmlResolver = null;
            // Tracks the node being processed, so the payload-error report after the try block can
            // name and quote the node where parsing stopped.
            XmlNode node = null;

            //check if there is a payload error along with preserving our current XMLException code
            bool payLoadError = false;

            try
            {
                // Malformed input throws XmlException here and ends the call through the first
                // catch, which returns the constructor defaults.
                doc.LoadXml(inputString);


                // Walks the document's top-level nodes, such as the declaration and the root, and
                // finds the root by name rather than assuming DocumentElement.
                foreach (XmlNode n in doc.ChildNodes)
                {
                    node = n;

                    // The type check is positional: it reads the first attribute, which matches
                    // InjectXMLDocument setting the type attribute before the version attribute.
                    if (n.Name == EXMLDocumentString)
                    {
                        //if the node attributes are not null and equal to the exact type we need
                        if ((n.Attributes != null) && (n.Attributes[0].InnerText == EXMLTypeValue))
                        {

                            //if no child nodes... fail
                            if (!n.HasChildNodes)
                            {
                                // An empty root is reported as a payload error; node still points
                                // at the root, so the message names the root and quotes an empty
                                // start.
                                throw new FormatException();
                            }

                            // Elements may come in any order. Names not in the switch are skipped,
                            // and a repeated element overwrites the earlier value, so the last one
                            // wins.
                            foreach (XmlNode node2 in n.ChildNodes)
                            {
                                node = node2;

                                //Update the node comparison
                                string nn = node2.Name;

                                // Matching is exact and case-sensitive, so an element named
                                // numfacets is ignored and NumFacets keeps its default.
                                switch (nn)
                                {
                                    case "NumFacets":
                                        // Convert.ToInt16 with invariant culture takes decimal
                                        // text from -32768 to 32767. Text such as 'ten' throws
                                        // FormatException, which becomes a payload error naming
                                        // NumFacets.
                                        dat.NumFacets = Convert.ToInt16(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "WobbleCorrectionInMicrons":
                                        // Convert.ToString on a string returns it unchanged, so
                                        // the correction text is stored exactly as written.
                                        dat.WobbleCorrectionInMicrons = Convert.ToString(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "SOSCorrectionInMicrons":
                                        dat.SOSCorrectionInMicrons = Convert.ToString(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "SOSOffSetInDegrees":
                                        // Invariant culture means the decimal separator must be a
                                        // dot: '12.5' gives 12.5 whatever the machine's locale,
                                        // while '12,5' is not read as 12.5.
                                        dat.SOSOffSetInDegrees = Convert.ToSingle(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "ScanFieldInDegrees":
                                        dat.ScanFieldInDegrees = Convert.ToSingle(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "NumOfEffectivePole":
                                        dat.NumOfEffectivePole = Convert.ToInt16(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "EnablePort":
                                        dat.EnablePort = Convert.ToInt16(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "AtSyncPort":
                                        dat.AtSyncPort = Convert.ToInt16(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "EnablePortActiveLevel":
                                        // The test is case-insensitive and by substring: 'High',
                                        // 'HIGH' or 'ActiveHigh' give High, and any other text,
                                        // including an empty element or a typo, gives Low without
                                        // an error.
                                        dat.EnablePortActiveLevel = node2.InnerText.ToLower().Contains("high") ? ActiveLevel.High : ActiveLevel.Low;
                                        break;

                                    case "AtSyncPortActiveLevel":
                                        dat.AtSyncPortActiveLevel = node2.InnerText.ToLower().Contains("high") ? ActiveLevel.High : ActiveLevel.Low;
                                        break;

                                    case "SpeedControlMode":
                                        // Any text containing 'discrete' in any case gives
                                        // Discrete; everything else, including an empty element,
                                        // gives Variable.
                                        dat.SpeedControlMode = node2.InnerText.ToLower().Contains("discrete") ? SpeedMode.Discrete : SpeedMode.Variable;
                                        break;

                                    case "DiscreteSpeedControlPorts":
                                        dat.DiscreteSpeedControlPorts = Convert.ToString(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "DiscreteSpeedSelection":
                                        dat.DiscreteSpeedSelection = Convert.ToInt16(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "DiscreteSpeedsInLinesPerSec":
                                        dat.DiscreteSpeedsInLinesPerSec = Convert.ToString(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "VariableSpeedEnablePortActiveLevel":
                                        dat.VariableSpeedEnablePortActiveLevel = node2.InnerText.ToLower().Contains("high") ? ActiveLevel.High : ActiveLevel.Low;
                                        break;

                                    case "VariableSpeedEnablePort":
                                        dat.VariableSpeedEnablePort = Convert.ToInt16(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "VariableSpeedRangeInLinesPerSec":
                                        dat.VariableSpeedRangeInLinesPerSec = Convert.ToString(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "VariableSpeedSetPointInLinesPerSec":
                                        dat.VariableSpeedSetPointInLinesPerSec = Convert.ToSingle(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "SingleFacetMode":
                                        // Convert.ToBoolean accepts 'True' or 'False' in any case,
                                        // which is the form InjectXMLDocument writes. '1', 'yes'
                                        // or an empty element throw FormatException and become a
                                        // payload error.
                                        dat.SingleFacetMode = Convert.ToBoolean(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;

                                    case "SelectedFacets":
                                        // Parsed as base 16, and Convert.ToInt32 accepts an
                                        // optional 0x prefix, so the writer's '0x05' reads back as
                                        // 5 and '0x1F' as 31. Plain text '10' is read as 16, not
                                        // 10.
                                        dat.SelectedFacets = Convert.ToInt32(node2.InnerText, 16);
                                        break;

                                    case "LineInsetInPercentage":
                                        dat.LineInsetInPercentage = Convert.ToInt16(node2.InnerText, CultureInfo.InvariantCulture);
                                        break;
                                }
                            }
                        }
                    }

                    // Version handling is a second pass over the same root that runs only after
                    // every child element was read, so an exception from any child skips it and
                    // LatestVersion and isAdministrative keep their defaults.
                    if (n.Name == EXMLDocumentString)
                    {
                        if (n.Attributes != null)
                        {
                            // Needs exactly two attributes, in type-then-version order; a root
                            // with a third attribute, or with the version first, leaves the
                            // version defaults in place.
                            if ((n.Attributes.Count == 2))
                            {
                                if ((n.Attributes[0].InnerText == EXMLTypeValue))
                                {
                                    if (n.Attributes[1].Name == EXMLVersion)
                                    {
                                        // LatestVersion takes the whole attribute text before its
                                        // form is checked, so a version such as '2' is kept even
                                        // though it cannot change isAdministrative.
                                        dat.LatestVersion = n.Attributes[1].InnerText;
                                        // Only a three-part version changes isAdministrative:
                                        // '1.0.487' sets it true, '1.0.12' sets it false, and
                                        // '1.0' or '1.0.x' leave the default true.
                                        var line = n.Attributes[1].InnerText.Split('.');
                                        if (line.Length == 3)
                                        {
                                            int t = 0;
                                            if (int.TryParse(line[2], out t))
                                            {
                                                dat.isAdministrative = t == 487 ? true : false;
                                            }
                                        }

                                    }
                                }
                            }
                        }
                    }

                }
            }
            catch (XmlException ex)
            {
                // Parsing never reached the settings, so the returned object holds only
                // constructor defaults.
                ds.Success = false;
                ds.ErrorMessage = string.Format(CultureInfo.CurrentCulture, "Control Data is not XML; {0}", ex.Message);
                return dat;
            }
            catch (FormatException)
            {
                // Format, cast and argument errors do not return here; the flag hands them to the
                // shared report below, which uses node to describe where parsing stopped.
                payLoadError = true;
            }
            catch (InvalidCastException)
            {
                payLoadError = true;
            }
            catch (ArgumentException)
            {
                payLoadError = true;
            }

            //if there was a payload error
            if (payLoadError)
            {
                ds.Success = false;
                string payload = string.Empty;

                //gets the first bytes of the payload "up to a given number of characters"
                int XMLStringPayloadMax = 5;
                // Quotes at most five characters of the failing node's markup: NumFacets text
                // 'abcdefg' is quoted as 'abcde', while text 'abc' is quoted whole.
                if (node.InnerXml.Length > XMLStringPayloadMax)
                {
                    payload = node.InnerXml.Substring(0, XMLStringPayloadMax);
                }
                else
                {
                    payload = node.InnerXml.Substring(0, node.InnerText.Length);
                }

                ds.ErrorMessage = string.Format(CultureInfo.CurrentCulture,
                        "The {0} node was found, but the data was corrupted. It starts with: \'{1}\'", node.Name, payload);
            }

            // A non-null object is returned on success and after a payload error. After an error
            // it holds the values parsed before the failing element and defaults for the rest, so
            // only ds tells a partial read apart.
            return dat;
        }


        /// <summary>
        /// Returns an XML document filled with the current values.
        /// </summary>
        /// <returns>the XML text</returns>
        public string InjectXMLDocument(WelveVex.ScanDevice.EC1000.DevicePropertyPages.DeviceType type)
        {
            //describes some of the document this will read
            XmlDocument doc = new XmlDocument();
            // The declaration comes from the class's version and encoding constants; its
            // standalone value is left unset.
            XmlDeclaration dec = doc.CreateXmlDeclaration(XmlDeclaration_Version, XmlDeclaration_Encoding, null);
            XmlElement el = doc.CreateElement(EXMLDocumentString);

            // Type is set before version because the reader checks attributes by position,
            // expecting the type at index 0 and the version at index 1.
            el.SetAttribute(EXMLTypeString, EXMLTypeValue);
            el.SetAttribute(EXMLVersion, LatestVersion);

            // DocumentElement is still null here, and InsertBefore with a null reference node
            // appends. The declaration therefore becomes the first child, ahead of the root that
            // XmlDocument requires it to precede.
            doc.InsertBefore(dec, doc.DocumentElement);
            XmlNode dd = doc.AppendChild(el);

            //now append the other items to the child document...

            XmlElement sf = doc.CreateElement("NumFacets");
            // Once el is appended it is the DocumentElement, so each setting element becomes a
            // child of the root, in the same order as the reader's switch.
            doc.DocumentElement.AppendChild(sf);

            // Integers are written in invariant decimal form; the reader accepts only -32768 to
            // 32767, so the round trip holds only within that range.
            XmlNode subrootTest1 = sf.AppendChild
                (doc.CreateTextNode(NumFacets.ToString(CultureInfo.InvariantCulture)));

            XmlNode sub1 = el.AppendChild(sf);

            //----WOB----

            XmlElement wob = doc.CreateElement("WobbleCorrectionInMicrons");
            doc.DocumentElement.AppendChild(wob);

            // Strings are written as they are; XmlDocument escapes characters such as < and & in
            // the text node, and the reader gets the original text back through InnerText.
            XmlNode subrootWob = wob.AppendChild
                (doc.CreateTextNode(WobbleCorrectionInMicrons.ToString(CultureInfo.InvariantCulture)));

            XmlNode subwob = el.AppendChild(wob);

            //----SOS----
            XmlElement sos = doc.CreateElement("SOSCorrectionInMicrons");
            doc.DocumentElement.AppendChild(sos);

            XmlNode subrootsos = sos.AppendChild
                (doc.CreateTextNode(SOSCorrectionInMicrons.ToString(CultureInfo.InvariantCulture)));

            XmlNode subsos = el.AppendChild(sos);

            //----SOSOffset
            XmlElement sosOff = doc.CreateElement("SOSOffSetInDegrees");
            doc.DocumentElement.AppendChild(sosOff);

            // Invariant culture writes a dot separator, such as 12.34, which the reader's
            // invariant Convert.ToSingle parses back.
            XmlNode subrootSosOff = sosOff.AppendChild
                (doc.CreateTextNode(SOSOffSetInDegrees.ToString(CultureInfo.InvariantCulture)));

            XmlNode subSosOff = el.AppendChild(sosOff);

            //----ScanFeild
            XmlElement scanField = doc.CreateElement("ScanFieldInDegrees");
            doc.DocumentElement.AppendChild(scanField);

            XmlNode subrootScanField = scanField.AppendChild
                (doc.CreateTextNode(ScanFieldInDegrees.ToString(CultureInfo.InvariantCulture)));

            XmlNode subscanField = el.AppendChild(scanField);

            //----NumOfEffectivePole
            XmlElement NofE = doc.CreateElement("NumOfEffectivePole");
            doc.DocumentElement.AppendChild(NofE);

            XmlNode subrootNofE = NofE.AppendChild
                (doc.CreateTextNode(NumOfEffectivePole.ToString(CultureInfo.InvariantCulture)));

            XmlNode subNofe = el.AppendChild(NofE);

            //----Enable Port
            XmlElement EnableP = doc.CreateElement("EnablePort");
            doc.DocumentElement.AppendChild(EnableP);

            XmlNode subrootEnableP = EnableP.AppendChild
                (doc.CreateTextNode(EnablePort.ToString(CultureInfo.InvariantCulture)));

            XmlNode subEnableP = el.AppendChild(EnableP);

            //----At Sync Port
            XmlElement AtSync = doc.CreateElement("AtSyncPort");
            doc.DocumentElement.AppendChild(AtSync);

            XmlNode subrootAtSync = AtSync.AppendChild
                (doc.CreateTextNode(AtSyncPort.ToString(CultureInfo.InvariantCulture)));

            XmlNode subAt = el.AppendChild(AtSync);

            //----Enable Port Active Level
            XmlElement EAL = doc.CreateElement("EnablePortActiveLevel");
            doc.DocumentElement.AppendChild(EAL);

            // Writes the enum member name, such as High or Low, which the reader maps back through
            // its case-insensitive substring test.
            XmlNode subrootEAL = EAL.AppendChild
                (doc.CreateTextNode(EnablePortActiveLevel.ToString(CultureInfo.InvariantCulture)));

            XmlNode subEAL = el.AppendChild(EAL);

            //----AtSyncPortActiveLevel
            XmlElement ALA = doc.CreateElement("AtSyncPortActiveLevel");
            doc.DocumentElement.AppendChild(ALA);

            XmlNode subrootALA = ALA.AppendChild
                (doc.CreateTextNode(AtSyncPortActiveLevel.ToString(CultureInfo.InvariantCulture)));

            XmlNode subALA = el.AppendChild(ALA);

            //----SpeedControlMode
            XmlElement sspeed = doc.CreateElement("SpeedControlMode");
            doc.DocumentElement.AppendChild(sspeed);

            // Writes Discrete or Variable; the reader keys only on whether the text contains
            // 'discrete'.
            XmlNode subrootsspeed = sspeed.AppendChild
                (doc.CreateTextNode(SpeedControlMode.ToString(CultureInfo.InvariantCulture)));

            XmlNode subsspeed = el.AppendChild(sspeed);

            //----DiscreteSpeedControlPorts
            XmlElement dcSP = doc.CreateElement("DiscreteSpeedControlPorts");
            doc.DocumentElement.AppendChild(dcSP);

            XmlNode subrootdcSP = dcSP.AppendChild
                (doc.CreateTextNode(DiscreteSpeedControlPorts.ToString(CultureInfo.InvariantCulture)));

            XmlNode subdcSP = el.AppendChild(dcSP);

            //----DiscreteSpeedSelection
            XmlElement dsSel = doc.CreateElement("DiscreteSpeedSelection");
            doc.DocumentElement.AppendChild(dsSel);

            XmlNode subrootdsSel = dsSel.AppendChild
                (doc.CreateTextNode(DiscreteSpeedSelection.ToString(CultureInfo.InvariantCulture)));

            XmlNode subdsSel = el.AppendChild(dsSel);

            //----DiscreteSpeedsInLinesPerSec
            XmlElement dsInline = doc.CreateElement("DiscreteSpeedsInLinesPerSec");
            doc.DocumentElement.AppendChild(dsInline);

            XmlNode subrootdsInLine = dsInline.AppendChild
                (doc.CreateTextNode(DiscreteSpeedsInLinesPerSec.ToString(CultureInfo.InvariantCulture)));

            XmlNode subdsInline = el.AppendChild(dsInline);

            //----VariableSpeedEnablePortActiveLevel
            XmlElement vsEPA = doc.CreateElement("VariableSpeedEnablePortActiveLevel");
            doc.DocumentElement.AppendChild(vsEPA);

            XmlNode subrootsep = vsEPA.AppendChild
                (doc.CreateTextNode(VariableSpeedEnablePortActiveLevel.ToString(CultureInfo.InvariantCulture)));

            XmlNode subvsEPA = el.AppendChild(vsEPA);

            //----VariableSpeedEnablePort
            XmlElement vsEP = doc.CreateElement("VariableSpeedEnablePort");
            doc.DocumentElement.AppendChild(vsEP);

            XmlNode subrootvep = vsEP.AppendChild
                (doc.CreateTextNode(VariableSpeedEnablePort.ToString(CultureInfo.InvariantCulture)));

            XmlNode subvsEP = el.AppendChild(vsEP);

            //----VariableSpeedRangeInLinesPerSec
            XmlElement vsRange = doc.CreateElement("VariableSpeedRangeInLinesPerSec");
            doc.DocumentElement.AppendChild(vsRange);

            XmlNode subrootvr = vsRange.AppendChild
                (doc.CreateTextNode(VariableSpeedRangeInLinesPerSec.ToString(CultureInfo.InvariantCulture)));

            XmlNode subvsRange = el.AppendChild(vsRange);

            //----VariableSpeedSetPointInLinesPerSec
            XmlElement vsSetP = doc.CreateElement("VariableSpeedSetPointInLinesPerSec");
            doc.DocumentElement.AppendChild(vsSetP);

            XmlNode subrootvsSet = vsSetP.AppendChild
                (doc.CreateTextNode(VariableSpeedSetPointInLinesPerSec.ToString(CultureInfo.InvariantCulture)));

            XmlNode subvsSetP = el.AppendChild(vsSetP);

            //----SingleFaceMode
            XmlElement sfMode = doc.CreateElement("SingleFacetMode");
            doc.DocumentElement.AppendChild(sfMode);

            // Writes True or False, the forms Convert.ToBoolean reads back.
            XmlNode subrootsfMode = sfMode.AppendChild
                (doc.CreateTextNode(SingleFacetMode.ToString(CultureInfo.InvariantCulture)));

            XmlNode subsfMode = el.AppendChild(sfMode);

            //--SelectedFacets
            XmlElement sF = doc.CreateElement("SelectedFacets");
            doc.DocumentElement.AppendChild(sF);

            // X2 pads to at least two hex digits: 1 becomes 0x01 and 300 becomes 0x12C, and the
            // reader's base-16 parse accepts the 0x prefix.
            XmlNode subrootsf = sF.AppendChild
                (doc.CreateTextNode("0x" + SelectedFacets.ToString("X2")));

            XmlNode subsf = el.AppendChild(sF);

            //----LineInset
            XmlElement inset = doc.CreateElement("LineInsetInPercentage");
            doc.DocumentElement.AppendChild(inset);

            XmlNode subrootInset = inset.AppendChild
                (doc.CreateTextNode(LineInsetInPercentage.ToString(CultureInfo.InvariantCulture)));

            XmlNode subInset = el.AppendChild(inset);

            // InnerXml holds the declaration followed by the root and all its children as one
            // string without indentation.
            return doc.InnerXml;
        }

    }


}
