/*
 * Holds one set of USER2 settings (three offsets that share one unit, two gains, a rotation and
 * six free text values) and converts it to and from an XML string. Deserialize loads the text,
 * walks the children of the root element named AnsiStrings.tmBrmpat, and copies each recognised
 * child into a fresh instance, parsing numbers with the invariant culture. Format, cast, argument
 * and XML errors do not escape; instead the out DeserializationState is marked unsuccessful and
 * given a message, and the partly filled instance is still returned. Serialize builds the mirror
 * document: a declaration, the root element with two attributes, then one child per property, with
 * each offset passed through OffsetUnitTypeParser.AppendUnit.
 */
using System;
using System.Xml;
using System.Globalization;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// This class represents User Configuration information that is associated with a particular Reference Configuration
    /// used when the device is configured to use its USER2 memory area
    /// </summary>
    public class UserConfiguration
    {
        #region Private Variables ....................................................................................

        /// <summary>
        /// Stored as raw floats with no range checks; the three offsets have no unit of their own
        /// but share the single unit held in offsetUnitType.
        /// </summary>
        private float xOffset, yOffset, zOffset, xGain, yGain, rotation;
        /// <summary>
        /// Free text values copied unchanged between the object and the XML; they stay null until
        /// set or deserialized.
        /// </summary>
        private string userVar1, userVar2, userVar3, userVar4, userVar5, userVar6;
        private OffsetUnitType offsetUnitType;

        #endregion


        #region Constructor(s) .......................................................................................

        /// <summary>
        /// Allocates a new instance of the UserConfiguration class.
        /// </summary>
        public UserConfiguration()
        {
            // Bits is the starting unit; Deserialize only ever switches it to Millimeters, so
            // input whose offsets never test as millimetres keeps Bits.
            this.OffsetUnitType = OffsetUnitType.Bits;
        }

        #endregion


        #region Public Properties ....................................................................................

        /// <summary>
        /// Gets or sets the USER2 X offset value.
        /// </summary>
        public float XOffset
        {
            get
            {
                return xOffset;
            }
            set
            {
                xOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 Y offset value.
        /// </summary>
        public float YOffset
        {
            get
            {
                return yOffset;
            }
            set
            {
                yOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 Z offset value.
        /// </summary>
        public float ZOffset
        {
            get
            {
                return zOffset;
            }
            set
            {
                zOffset = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 OffsetUnitType value.
        /// </summary>
        public OffsetUnitType OffsetUnitType
        {
            get
            {
                return offsetUnitType;
            }
            // Setting this changes the unit appended to all three offsets on the next Serialize;
            // it does not convert the stored offset numbers.
            set
            {
                offsetUnitType = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 X gain value.
        /// </summary>
        public float XGain
        {
            get
            {
                return xGain;
            }
            set
            {
                xGain = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 Y gain value.
        /// </summary>
        public float YGain
        {
            get
            {
                return yGain;
            }
            set
            {
                yGain = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 rotation value.
        /// </summary>
        public float Rotation
        {
            get
            {
                return rotation;
            }
            set
            {
                rotation = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the USER2 UserVar1 string value.
        /// </summary>
        public string UserVar1
        {
            get
            {
                return userVar1;
            }
            set
            {
                userVar1 = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 UserVar2 string value.
        /// </summary>
        public string UserVar2
        {
            get
            {
                return userVar2;
            }
            set
            {
                userVar2 = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 UserVar3 string value.
        /// </summary>
        public string UserVar3
        {
            get
            {
                return userVar3;
            }
            set
            {
                userVar3 = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 UserVar4 string value.
        /// </summary>
        public string UserVar4
        {
            get
            {
                return userVar4;
            }
            set
            {
                userVar4 = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 UserVar5 string value.
        /// </summary>
        public string UserVar5
        {
            get
            {
                return userVar5;
            }
            set
            {
                userVar5 = value;
            }
        }

        /// <summary>
        /// Gets or sets the USER2 UserVar6 string value.
        /// </summary>
        public string UserVar6
        {
            get
            {
                return userVar6;
            }
            set
            {
                userVar6 = value;
            }
        }

        #endregion


        #region Public Methods .......................................................................................

        /// <summary>
        /// Converts data from an XTL format into an instance of a User Configuration.
        /// </summary>
        /// <param name="xmlCode">XTL data for conversion.</param>
        /// <returns>User Configuration</returns>
        /// <exception cref="System.Xml.XmlException"/>
        /// <exception cref="System.ArgumentNullException"/>
        /// <exception cref="System.InvalidCastException"/>
        /// <exception cref="System.FormatException"/>
        /// <exception cref="System.ArgumentOutOfRangeException"/>
        public static UserConfiguration Deserialize(string xmlCode)
        {
            // The state built here is overwritten by the out call and then dropped, so callers of
            // this overload get no failure report; they only receive whatever fields were read
            // before any error.
            DeserializationState state = new DeserializationState();
            return Deserialize(xmlCode, out state);
        }

        /// <summary>
        /// Converts data from an XTL format into an instance of a User Configuration.
        /// </summary>
        /// <param name="xmlCode">XTL data for conversion.</param>
        /// <param name="state">Indicates any error in deserialization.</param>
        /// <returns>User Configuration</returns>
        /// <exception cref="System.Xml.XmlException"/>
        /// <exception cref="System.ArgumentNullException"/>
        /// <exception cref="System.InvalidCastException"/>
        /// <exception cref="System.FormatException"/>
        /// <exception cref="System.ArgumentOutOfRangeException"/>
        internal static UserConfiguration Deserialize(string xmlCode, out DeserializationState state)
        {
            // A fresh state for each call; it is changed again only on the failure paths below.
            state = new DeserializationState();

            UserConfiguration userConfiguration = new UserConfiguration();
            XmlDocument xmlDocument = new XmlDocument();
            // Tracks the node currently being read, so the error branch after the try block can
            // name the element whose value failed to convert.
            XmlNode xmlNode = null;
            // Set by format, cast and argument errors; XML errors write their message directly in
            // their own catch and leave this false.
            bool isDeserializationError = false;

            try
            {
                // Malformed text throws XmlException here before any field is set, so the returned
                // instance keeps its constructor defaults.
                xmlDocument.LoadXml(xmlCode);

                foreach (XmlNode node in xmlDocument.ChildNodes)
                {
                    xmlNode = node;
                    // Only a root element with this name is read; the declaration, comments or a
                    // differently named root are passed over, leaving every property at its
                    // default.
                    if (node.Name == AnsiStrings.tmBrmpat)
                    {
                        foreach (XmlNode childNode in node.ChildNodes)
                        {
                            xmlNode = childNode;
                            string nameToken = childNode.Name;

                            // Names not listed below are ignored; if a name appears twice, the
                            // later element wins because each case simply overwrites the property.
                            switch (nameToken)
                            {

                                case AnsiStrings.tmBrmpat_UserVar1:
                                    // Convert.ToString with a string argument returns that same
                                    // string, so the text is stored unchanged and the culture has
                                    // no effect here.
                                    userConfiguration.UserVar1 = Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;

                                case AnsiStrings.tmBrmpat_UserVar2:
                                    userConfiguration.UserVar2 = Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;

                                case AnsiStrings.tmBrmpat_UserVar3:
                                    userConfiguration.UserVar3 = Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;

                                case AnsiStrings.tmBrmpat_UserVar4:
                                    userConfiguration.UserVar4 = Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;

                                case AnsiStrings.tmBrmpat_UserVar5:
                                    userConfiguration.UserVar5 = Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;

                                case AnsiStrings.tmBrmpat_UserVar6:
                                    userConfiguration.UserVar6 = Convert.ToString(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;

                                case AnsiStrings.tmBrmpat_XGain:
                                    // The invariant culture makes a period the decimal separator
                                    // on any machine, so "1.25" gives 1.25; empty or non-numeric
                                    // text throws FormatException, which is caught below.
                                    userConfiguration.XGain = Convert.ToSingle(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;

                                case AnsiStrings.tmBrmpat_YGain:
                                    userConfiguration.YGain = Convert.ToSingle(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;

                                case AnsiStrings.tmBrmpat_XOffset:
                                    // The number is parsed before the unit test, so text that
                                    // fails to convert throws first and leaves the unit untouched.
                                    // One offset that tests as millimetres sets the shared unit
                                    // for all three, and no later offset can set it back to Bits.
                                    userConfiguration.XOffset = Convert.ToSingle(childNode.InnerText, CultureInfo.InvariantCulture);
                                    if ( OffsetUnitTypeParser.IsMillimeters(childNode.InnerText))
                                    {
                                        userConfiguration.OffsetUnitType = OffsetUnitType.Millimeters;
                                    }
                                    break;

                                case AnsiStrings.tmBrmpat_YOffset:
                                    userConfiguration.YOffset = Convert.ToSingle(childNode.InnerText, CultureInfo.InvariantCulture);
                                    if (OffsetUnitTypeParser.IsMillimeters(childNode.InnerText))
                                    {
                                        userConfiguration.OffsetUnitType = OffsetUnitType.Millimeters;
                                    }
                                    break;

                                case AnsiStrings.tmBrmpat_ZOffset:
                                    userConfiguration.ZOffset = Convert.ToSingle(childNode.InnerText, CultureInfo.InvariantCulture);
                                    if (OffsetUnitTypeParser.IsMillimeters(childNode.InnerText))
                                    {
                                        userConfiguration.OffsetUnitType = OffsetUnitType.Millimeters;
                                    }
                                    break;

                                case AnsiStrings.tmBrmpat_Rotation:
                                    // Unlike the offsets, rotation is read with no unit check.
                                    userConfiguration.Rotation = Convert.ToSingle(childNode.InnerText, CultureInfo.InvariantCulture);
                                    break;

                            }
                        }
                    }
                }
            }

            catch (XmlException ex)
            {
                // XML reader errors are reported with the reader's own message and skip the
                // value-error branch below, since isDeserializationError stays false.
                state.Success = false;
                state.ErrorMessage = String.Format(CultureInfo.CurrentCulture, AnsiStrings.ExceptionMessage_Exception, ex.Message);
            }

            catch (FormatException)
            {
                // Raised by Convert.ToSingle for text that is not a number; the message is built
                // after the catch blocks from the node recorded in xmlNode.
                isDeserializationError = true;
            }

            catch (InvalidCastException)
            {
                isDeserializationError = true;
            }

            catch (ArgumentException)
            {
                // Also covers ArgumentNullException and ArgumentOutOfRangeException, which derive
                // from ArgumentException.
                isDeserializationError = true;
            }

            // Fields assigned before the failing element keep their values and elements after it
            // are never read, so the returned object is partly filled.
            if (isDeserializationError)
            {
                state.Success = false;
                string innerXmlText = String.Empty;
                // Only the first five characters of the bad value go into the message: "abcdefg"
                // is shown as "abcde", while "x1" is shown whole.
                int maxDataValueLength = 5;
                if (xmlNode.InnerXml.Length > maxDataValueLength)
                {
                    innerXmlText = xmlNode.InnerXml.Substring(0, maxDataValueLength);
                }
                else
                {
                    // The length comes from InnerText, which for an element holding plain text is
                    // no longer than its InnerXml, so the substring stays in range.
                    innerXmlText = xmlNode.InnerXml.Substring(0, xmlNode.InnerText.Length);
                }
                // The message carries the failing element's name and the clipped value, formatted
                // in the current culture for display.
                state.ErrorMessage = String.Format(CultureInfo.CurrentCulture, AnsiStrings.ExceptionMessage_InvalidValue, xmlNode.Name, innerXmlText);
            }

            // Returned on success and after every caught failure alike; callers of this overload
            // must check state to tell the two apart.
            return userConfiguration;
        }

        /// <summary>
        /// Converts a user configuration into an XTL format.
        /// </summary>
        /// <returns>XTL data.</returns>
        public string Serialize()
        {
            // A new document is built on each call and the object is only read, so repeated calls
            // give the same text until a property changes.
            XmlDocument xDoc = new XmlDocument();

            // No standalone value is passed, so the declaration carries only the version and
            // encoding.
            XmlDeclaration xDeclare = xDoc.CreateXmlDeclaration(AnsiStrings.tmBrmpat_xmlVersion, AnsiStrings.tmBrmpat_xmlEnc, null);
            XmlElement broadcontrol = xDoc.CreateElement(AnsiStrings.tmBrmpat);
            // Both attributes take fixed values from AnsiStrings and do not depend on any
            // property.
            broadcontrol.SetAttribute(AnsiStrings.tmBrmpat_Ns, AnsiStrings.tmBrmpat_NsURL);
            broadcontrol.SetAttribute(AnsiStrings.tmBrmpat_Edit, AnsiStrings.tmBrmpat_EditDate);


            // DocumentElement is still null here, so the declaration is simply added to the empty
            // document and ends up ahead of the root element appended next.
            XmlNode xRoot = xDoc.InsertBefore(xDeclare, xDoc.DocumentElement);
            XmlNode xNode = xDoc.AppendChild(broadcontrol);


            XmlElement fileName = xDoc.CreateElement(AnsiStrings.tmBrmpat_UserVar1);
            // Each element is appended first to the document element, which is broadcontrol, and
            // then to broadcontrol again; appending a node that is already a child moves it to the
            // end, so each element appears once and in the order written here.
            XmlNode fileNameBreadNode = xDoc.DocumentElement.AppendChild(fileName);
            XmlText fileNameNode = xDoc.CreateTextNode(UserVar1);
            fileName.AppendChild(fileNameNode);
            XmlNode fileNameNewNode = broadcontrol.AppendChild(fileName);
            XmlElement fieldNumber = xDoc.CreateElement(AnsiStrings.tmBrmpat_UserVar2);
            xDoc.DocumentElement.AppendChild(fieldNumber);
            XmlText fieldNumberNode = xDoc.CreateTextNode(UserVar2);
            XmlNode fieldNumberNewNode = fieldNumber.AppendChild(fieldNumberNode);
            XmlNode appendNode = broadcontrol.AppendChild(fieldNumber);


            XmlElement sequenceNumber = xDoc.CreateElement(AnsiStrings.tmBrmpat_UserVar3);
            XmlNode sequenceNumberBreadNode = xDoc.DocumentElement.AppendChild(sequenceNumber);
            XmlText sequenceNumberNode = xDoc.CreateTextNode(UserVar3);
            XmlNode sequenceNumberNewNode = sequenceNumber.AppendChild(sequenceNumberNode);
            XmlNode sequenceNumberAppendNode = broadcontrol.AppendChild(sequenceNumber);


            XmlElement transactionNumber = xDoc.CreateElement(AnsiStrings.tmBrmpat_UserVar4);
            XmlNode transactionNumberBreadNode = xDoc.DocumentElement.AppendChild(transactionNumber);
            XmlText transactionNumberNode = xDoc.CreateTextNode(UserVar4);
            XmlNode transactionNumberNewNode = transactionNumber.AppendChild(transactionNumberNode);
            broadcontrol.AppendChild(transactionNumber);


            XmlElement mediaTypeCode = xDoc.CreateElement(AnsiStrings.tmBrmpat_UserVar5);
            XmlNode mediaTypeCodeBreadNode = xDoc.DocumentElement.AppendChild(mediaTypeCode);
            XmlText mediaTypeCodeNode = xDoc.CreateTextNode(UserVar5);
            mediaTypeCode.AppendChild(mediaTypeCodeNode);
            XmlNode mediaTypeCodeNewNode = broadcontrol.AppendChild(mediaTypeCode);


            XmlElement operatorID = xDoc.CreateElement(AnsiStrings.tmBrmpat_UserVar6);
            XmlNode operatorIDBreadNode = xDoc.DocumentElement.AppendChild(operatorID);
            XmlText operatorIDNode = xDoc.CreateTextNode(UserVar6);
            XmlNode operatorIDNewNode = operatorID.AppendChild(operatorIDNode);
            broadcontrol.AppendChild(operatorID);


            XmlElement xOffset = xDoc.CreateElement(AnsiStrings.tmBrmpat_XOffset);
            XmlNode xOffsetBreadNode = xDoc.DocumentElement.AppendChild(xOffset);
            // Each offset value is written in invariant form and then passed through
            // OffsetUnitTypeParser.AppendUnit with the one shared unit, so all three offsets carry the same
            // unit.
            XmlText xOffsetNode = xDoc.CreateTextNode(OffsetUnitTypeParser.AppendUnit(XOffset.ToString(CultureInfo.InvariantCulture), this.OffsetUnitType));
            XmlNode xOffsetNewNode = xOffset.AppendChild(xOffsetNode);
            XmlNode xOffsetAppendNode = broadcontrol.AppendChild(xOffset);


            XmlElement yOffset = xDoc.CreateElement(AnsiStrings.tmBrmpat_YOffset);
            XmlNode yOffsetBreadNode = xDoc.DocumentElement.AppendChild(xOffset);
            XmlText yOffsetNode = xDoc.CreateTextNode(OffsetUnitTypeParser.AppendUnit(YOffset.ToString(CultureInfo.InvariantCulture), this.OffsetUnitType));
            XmlNode yOffsetNewNode = yOffset.AppendChild(yOffsetNode);
            XmlNode yOffsetAppendNode = broadcontrol.AppendChild(yOffset);


            XmlElement zOffset = xDoc.CreateElement(AnsiStrings.tmBrmpat_ZOffset);
            XmlNode zOffsetBreadNode = xDoc.DocumentElement.AppendChild(zOffset);
            XmlText zOffsetNode = xDoc.CreateTextNode(OffsetUnitTypeParser.AppendUnit(ZOffset.ToString(CultureInfo.InvariantCulture), this.OffsetUnitType));
            XmlNode zOffsetNewNode = zOffset.AppendChild(zOffsetNode);
            XmlNode zOffsetAppendNode = broadcontrol.AppendChild(zOffset);


            XmlElement xGain = xDoc.CreateElement(AnsiStrings.tmBrmpat_XGain);
            XmlNode xGainBreadNode = xDoc.DocumentElement.AppendChild(xGain);
            // Gains and rotation are written in invariant form with no unit, matching how
            // Deserialize reads them back: 0.5 becomes "0.5" even where the machine culture uses a
            // comma separator.
            XmlText xGainNode = xDoc.CreateTextNode(XGain.ToString(CultureInfo.InvariantCulture));
            xGain.AppendChild(xGainNode);
            XmlNode xGainNewNode = broadcontrol.AppendChild(xGain);


            XmlElement yGain = xDoc.CreateElement(AnsiStrings.tmBrmpat_YGain);
            XmlNode yGainBreadNode = xDoc.DocumentElement.AppendChild(yGain);
            XmlText yGainNode = xDoc.CreateTextNode(YGain.ToString(CultureInfo.InvariantCulture));
            XmlNode yGainNewNode = yGain.AppendChild(yGainNode);
            broadcontrol.AppendChild(yGain);


            XmlElement rotation = xDoc.CreateElement(AnsiStrings.tmBrmpat_Rotation);
            XmlNode rotationBreadNode = xDoc.DocumentElement.AppendChild(rotation);
            XmlText rotationNode = xDoc.CreateTextNode(Rotation.ToString(CultureInfo.InvariantCulture));
            rotation.AppendChild(rotationNode);
            broadcontrol.AppendChild(rotation);

            // InnerXml yields the declaration and root element as one unindented string, with
            // children ordered UserVar1 to UserVar6, the three offsets, the two gains and then
            // rotation.
            return xDoc.InnerXml;
        }

        #endregion
    }
}
