/*
 * Moves a LightningII hardware configuration between its in-memory form and XML files.
 * SaveToXmlFile writes a Data root holding two top-level values followed by elements for the
 * transformation, motion and laser parameter groups, storing file references as bare file names
 * and numbers in invariant culture. LoadConfigerationFromXml walks that layout with one shared
 * XmlTextReader and hands each group to a loader that consumes nodes up to the group's end tag and
 * fills the configuration passed by ref. The Transformation loader resolves the correction table
 * file against the folder given to the constructor and parses it into CorrectionTableData and the
 * calibration parameters. A separate set of static readers turns the Pin entries of an IO
 * configuration file into pin descriptors, asking the native device API which card serves each
 * axis. Small Read*FromXml helpers read the single text node after an element and report whether
 * it parsed.
 */
using System;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using System.Text;
using System.Xml;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice.LightningII.HardwareConfiguration
{
    /// <summary>
    /// Functions to Load Configurations from text Files.
    /// </summary>
    internal sealed class ConfigurationLoader
    {
        /// <summary>
        /// Base folder against which the correction table file name from the Transformation section
        /// is resolved; set once by the constructor and read by LoadTransformationParameters and
        /// LoadScannerParametersFromCalibrationFile.
        /// </summary>
        private string hardwareConfigurationPath;

        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigurationLoader"/> class. 
        /// </summary>
        /// <param name="hardwareConfigurationPath">The path of the hardware configiguration.</param>
        public ConfigurationLoader(string hardwareConfigurationPath)
        {
            // Stored as given; nothing checks here that the folder exists, so a wrong path only
            // shows up when a correction table is looked up inside it.
            this.hardwareConfigurationPath = hardwareConfigurationPath;
        }

        /// <summary>
        /// Gets or sets the correction table data.
        /// </summary>
        public CorrectionTable CorrectionTableData
        {
            get
            {
                return correctionTableData;
            }

            set
            {
                correctionTableData = value;
            }
        }

        /// <summary>
        /// Backing field for CorrectionTableData; it is null until a correction table is loaded.
        /// LoadScannerParametersFromCalibrationFile assigns it through the property and then reads
        /// the table values straight from this field, so both refer to the same table.
        /// </summary>
        private CorrectionTable correctionTableData;

        /// <summary>
        /// Saves a hardware configuration in XML format.
        /// </summary>
        /// <param name="filePath">The file path.</param>
        /// <param name="hardwareConfiguration">The hardware Configuration.</param>
        /// <returns>A bool indicating success.</returns>
        public static bool SaveToXmlFile(string filePath, LightningIIHardwareConfiguration hardwareConfiguration)
        {
            bool result = false;
            // The XmlTextWriter constructor creates the file at filePath or overwrites an existing
            // one; a bad path or a locked file surfaces as an exception from here rather than as a
            // false return.
            var xmlWriter = new XmlTextWriter(filePath, Encoding.ASCII);

            if (xmlWriter != null)
            {
                // The declaration text is written verbatim and must come before the first
                // WriteStartElement so it stays the first thing in the file, ahead of the indented
                // Data element.
                xmlWriter.WriteRaw("<?xml version=\"1.0\" encoding=\"utf-8\"?>");
                xmlWriter.Formatting = Formatting.Indented;
                // Root element with a type attribute naming the file kind.
                // LoadConfigerationFromXml does not check this attribute; it only looks for the
                // known element names beneath the root.
                xmlWriter.WriteStartElement("Data");
                xmlWriter.WriteAttributeString("type", "L2HardwareConfig");

                // ReadLicenseFromCard and IoConfigurationFile sit directly under Data, so the
                // loader handles them in its top-level switch rather than through a group loader.
                xmlWriter.WriteElementString(
                    "ReadLicenseFromCard",
                    hardwareConfiguration.ReadLicenseFromCard.ToString(CultureInfo.InvariantCulture));
                // Only the file name is kept and the folder part is dropped, e.g. a path ending in
                // io.xml is saved as io.xml.
                xmlWriter.WriteElementString(
                    "IoConfigurationFile",
                    Path.GetFileName(hardwareConfiguration.IoConfigurationFile));

                // Transformation group. Its CorrectionTableFile entry is again a bare file name,
                // which LoadTransformationParameters joins to the loader's base folder, so the
                // table file has to sit in that folder for the saved file to load again.
                xmlWriter.WriteStartElement("Transformation");
                xmlWriter.WriteElementString(
                    "FocalLength",
                    hardwareConfiguration.FocalLength.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "FullFieldAngle",
                    hardwareConfiguration.FullFieldAngle.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "CorrectionTableFile",
                    Path.GetFileName(hardwareConfiguration.CorrectionFilePath));
                xmlWriter.WriteEndElement();

                // PointParameters group. Enum members are written as their integer values so
                // ReadIntFromXml can read them back, after which the loaders cast them to the enum
                // again.
                xmlWriter.WriteStartElement("PointParameters");
                xmlWriter.WriteElementString(
                    "Acknowledge",
                    ((int)hardwareConfiguration.PointParams.Acknowledge).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "AckEvent",
                    ((int)hardwareConfiguration.PointParams.AckEvent).ToString(CultureInfo.InvariantCulture));
                // Values passed through Math.Round keep 8 decimals, e.g. 0.123456789 is saved as
                // 0.12345679. The invariant culture writes a '.' separator, which
                // ReadDoubleFromXml parses with the same culture, so the file reads back the same
                // on any machine locale.
                xmlWriter.WriteElementString(
                    "Velocity",
                    Math.Round(hardwareConfiguration.PointParams.Velocity, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                // LinkRate and LinkSettleTc are written without Math.Round, so they keep whatever
                // digits the default number format gives.
                xmlWriter.WriteElementString(
                    "LinkRate",
                    hardwareConfiguration.PointParams.LinkRate.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LinkSettleTc",
                    hardwareConfiguration.PointParams.LinkSettleTc.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LinkError",
                    Math.Round(hardwareConfiguration.PointParams.LinkError, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "Mode",
                    ((int)hardwareConfiguration.PointParams.Mode).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LaserOnAdj",
                    Math.Round(hardwareConfiguration.PointParams.LaserOnAdj, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteEndElement();

                // Vector group. Element names such as Mode, LinkRate and Acknowledge repeat across
                // groups; each loader only consumes nodes up to its own end tag, which keeps the
                // same name in different groups apart.
                xmlWriter.WriteStartElement("VectorParameters");
                xmlWriter.WriteElementString(
                    "Mode",
                    ((int)hardwareConfiguration.VectorParams.Mode).ToString(CultureInfo.InvariantCulture));
                // EndVelocityRatio is saved under the element name EndVelocityFactor, and
                // LoadVectorParameters maps that name back to EndVelocityRatio, so renaming either
                // side needs the other changed too.
                xmlWriter.WriteElementString(
                    "EndVelocityFactor",
                    Math.Round(hardwareConfiguration.VectorParams.EndVelocityRatio, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "MidVelocity",
                    Math.Round(hardwareConfiguration.VectorParams.MidVelocity, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "BreakAngle",
                    Math.Round(hardwareConfiguration.VectorParams.BreakAngle, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "Accel",
                    hardwareConfiguration.VectorParams.Accel.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "MaxRadialError",
                    Math.Round(hardwareConfiguration.VectorParams.MaxRadialError, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "LinkRate",
                    hardwareConfiguration.VectorParams.LinkRate.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "VertexSettleTc",
                    hardwareConfiguration.VectorParams.VertexSettleTc.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LinkSettleTc",
                    hardwareConfiguration.VectorParams.LinkSettleTc.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "MaxAccelRatio",
                    hardwareConfiguration.VectorParams.MaxAccelRatio.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "Acknowledge",
                    ((int)hardwareConfiguration.VectorParams.Acknowledge).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "AckEvent",
                    ((int)hardwareConfiguration.VectorParams.AckEvent).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LaserOnAdjust",
                    Math.Round(hardwareConfiguration.VectorParams.LaserOnAdjust, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "LaserOffAdjust",
                    Math.Round(hardwareConfiguration.VectorParams.LaserOffAdjust, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteEndElement();

                // Circle group. It carries both RevsPerCircle, read back as an integer, and
                // FRevPerCircle, read back as a double.
                xmlWriter.WriteStartElement("CircleParameters");
                xmlWriter.WriteElementString(
                    "CircleLinkRate",
                    hardwareConfiguration.CircleParams.CircleLinkRate.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "CircleSettleTc",
                    hardwareConfiguration.CircleParams.CircleSettleTc.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LinkRate",
                    hardwareConfiguration.CircleParams.LinkRate.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "MaxRadius",
                    Math.Round(hardwareConfiguration.CircleParams.MaxRadius, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "MinRadius",
                    Math.Round(hardwareConfiguration.CircleParams.MinRadius, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "DeltaRadius",
                    Math.Round(hardwareConfiguration.CircleParams.DeltaRadius, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "MaxVelocity",
                    Math.Round(hardwareConfiguration.CircleParams.MaxVelocity, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "Mode",
                    ((int)hardwareConfiguration.CircleParams.Mode).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "MaxAccelRatio",
                    hardwareConfiguration.CircleParams.MaxAccelRatio.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "MaxFreqRatio",
                    hardwareConfiguration.CircleParams.MaxFreqRatio.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "RevsPerCircle",
                    hardwareConfiguration.CircleParams.RevsPerCircle.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LinkError",
                    Math.Round(hardwareConfiguration.CircleParams.LinkError, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "LinkSettleTc",
                    hardwareConfiguration.CircleParams.LinkSettleTc.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "Acknowledge",
                    ((int)hardwareConfiguration.CircleParams.Acknowledge).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "AckEvent",
                    ((int)hardwareConfiguration.CircleParams.AckEvent).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "DeltaZ",
                    Math.Round(hardwareConfiguration.CircleParams.DeltaZ, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "StartAngle",
                    Math.Round(hardwareConfiguration.CircleParams.StartAngle, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "FRevPerCircle",
                    Math.Round(hardwareConfiguration.CircleParams.FRevPerCircle, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteEndElement();

                // Spiral group. Its StartAngle is written without rounding, while the circle
                // group's StartAngle goes through Math.Round; both are read back as doubles.
                xmlWriter.WriteStartElement("SpiralParameters");
                xmlWriter.WriteElementString(
                    "MaxRadius",
                    Math.Round(hardwareConfiguration.SpiralParams.MaxRadius, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "MinRadius",
                    Math.Round(hardwareConfiguration.SpiralParams.MinRadius, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "DeltaRadius",
                    Math.Round(hardwareConfiguration.SpiralParams.DeltaRadius, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "MaxVelocity",
                    Math.Round(hardwareConfiguration.SpiralParams.MaxVelocity, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "MaxAccelRatio",
                    hardwareConfiguration.SpiralParams.MaxAccelRatio.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LinkRate",
                    hardwareConfiguration.SpiralParams.LinkRate.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LinkSettleTc",
                    hardwareConfiguration.SpiralParams.LinkSettleTc.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "NumStarts",
                    hardwareConfiguration.SpiralParams.NumStarts.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "Mode",
                    ((int)hardwareConfiguration.SpiralParams.Mode).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "StartAngle",
                    hardwareConfiguration.SpiralParams.StartAngle.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "Direction",
                    ((int)hardwareConfiguration.SpiralParams.Direction).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "MaxFreqRatio",
                    hardwareConfiguration.SpiralParams.MaxFreqRatio.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "LinkError",
                    Math.Round(hardwareConfiguration.SpiralParams.LinkError, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "Acknowledge",
                    ((int)hardwareConfiguration.SpiralParams.Acknowledge).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "AckEvent",
                    ((int)hardwareConfiguration.SpiralParams.AckEvent).ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement();
                // LaserParameters opens here and stays open across its three nested groups; it is
                // closed by the first of the two WriteEndElement calls after LaserOffParameters.
                xmlWriter.WriteStartElement("LaserParameters");
                xmlWriter.WriteElementString(
                    "OutFallTime",
                    Math.Round(hardwareConfiguration.LaserParameters.OutFallTime, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "OutRiseTime",
                    Math.Round(hardwareConfiguration.LaserParameters.OutRiseTime, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));

                // PulseLaser, LaserVector and LaserOffParameters are nested inside
                // LaserParameters. LoadLaserParameters hands each to its own reader, so their
                // shared names Power, PWMFrequency and PWMWidth end up in different members.
                xmlWriter.WriteStartElement("PulseLaser");
                xmlWriter.WriteElementString(
                    "Count",
                    hardwareConfiguration.LaserParameters.Count.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "Dwell",
                    Math.Round(hardwareConfiguration.LaserParameters.PulseDwell, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "Power",
                    hardwareConfiguration.LaserParameters.PulsePower.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "Width",
                    Math.Round(hardwareConfiguration.LaserParameters.PulseWidth, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("LaserVector");
                xmlWriter.WriteElementString(
                    "Power",
                    hardwareConfiguration.LaserParameters.VectorPower.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "PWMFrequency",
                    hardwareConfiguration.LaserParameters.VectorPwmFrequency.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "PWMWidth",
                    Math.Round(hardwareConfiguration.LaserParameters.VectorPwmWidth, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "Velocity",
                    Math.Round(hardwareConfiguration.LaserParameters.VectorVelocity, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteEndElement();

                xmlWriter.WriteStartElement("LaserOffParameters");
                xmlWriter.WriteElementString(
                    "PWMFrequency",
                    hardwareConfiguration.LaserParameters.OffPwmFrequency.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteElementString(
                    "PWMWidth",
                    Math.Round(hardwareConfiguration.LaserParameters.OffPwmWidth, 8).ToString(CultureInfo.InvariantCulture.NumberFormat));
                xmlWriter.WriteElementString(
                    "Power",
                    hardwareConfiguration.LaserParameters.OffPower.ToString(CultureInfo.InvariantCulture));
                xmlWriter.WriteEndElement();
                // Closes LaserParameters.
                xmlWriter.WriteEndElement();

                // Closes the Data root. No ServoParameters group is written, so loading a file
                // saved here leaves ServoParams at whatever the configuration held before the
                // load.
                xmlWriter.WriteEndElement();
                // Close flushes the buffered text to the file and releases it.
                xmlWriter.Close();
                // true means the whole document was written and the file closed.
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Loads the configuration from XML.
        /// </summary>
        /// <param name="configurationXmlPath">The configuration XML path.</param>
        /// <param name="realSyncDomainHandle">real Sync Domain Handle</param>
        /// <param name="hardwareConfiguration">The hardware Configuration.</param>
        /// <exception cref="System.InvalidOperationException">
        /// </exception>
        /// <returns>A bool indicating success.</returns>
        public bool LoadConfigerationFromXml(
                string configurationXmlPath,
                uint realSyncDomainHandle,
            ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            // Starts true so a file containing none of the known elements still counts as loaded;
            // each handled element overwrites it with the outcome of that step.
            bool result = true;

            if (File.Exists(configurationXmlPath))
            {
                XmlTextReader xmlTextReader = new XmlTextReader(configurationXmlPath);

                if (xmlTextReader != null)
                {
                    // With no resolver, the reader does not fetch external resources such as a
                    // referenced DTD while parsing.
                    xmlTextReader.XmlResolver = null;
                    try
                    {
                        // Each node of the document passes through this loop once, except the
                        // nodes consumed by the loaders and readers called from it. When a loader
                        // returns it has already read its group's end tag, and reading goes on
                        // with the next node.
                        while (xmlTextReader.Read())
                        {
                            if (xmlTextReader.NodeType == XmlNodeType.Element)
                            {
                                // Case-sensitive match. Data itself and unknown elements fall to
                                // the default case, but their children are still visited one by
                                // one, so a known group is found at any depth.
                                switch (xmlTextReader.Name)
                                {
                                    // Unlike the other group loaders this one uses instance state:
                                    // the base folder and CorrectionTableData. It can throw
                                    // CalibrationFileLoadingException, which the handler below
                                    // passes on unchanged.
                                    case "Transformation":
                                        result = LoadTransformationParameters(xmlTextReader, ref hardwareConfiguration);
                                        break;
                                    case "PointParameters":
                                        result = LoadPointParameters(xmlTextReader, ref hardwareConfiguration);
                                        break;
                                    case "VectorParameters":
                                        result = LoadVectorParameters(xmlTextReader, ref hardwareConfiguration);
                                        break;
                                    case "CircleParameters":
                                        result = LoadCircleParameters(xmlTextReader, ref hardwareConfiguration);
                                        break;
                                    case "SpiralParameters":
                                        result = LoadSpiralParameters(xmlTextReader, ref hardwareConfiguration);
                                        break;
                                    // ServoParameters is read when present, although SaveToXmlFile
                                    // never writes it.
                                    case "ServoParameters":
                                        result = LoadServoParameters(xmlTextReader, ref hardwareConfiguration);
                                        break;
                                    case "LaserParameters":
                                        result = LoadLaserParameters(xmlTextReader, ref hardwareConfiguration);
                                        break;
                                    // Accepts decimal or 0x-prefixed hex, e.g. 0x10 gives 16. The
                                    // value is stored even when decimal parsing fails, in which
                                    // case it is 0 and the walk stops.
                                    case "ReadLicenseFromCard":
                                        int Lic = 0;
                                        result = ReadIntFromXml(xmlTextReader, out Lic);
                                        hardwareConfiguration.ReadLicenseFromCard = Lic;
                                        break;
                                    // Only the stored name is kept; this method does not open the
                                    // IO configuration file.
                                    case "IoConfigurationFile":
                                        string ConfigFile = string.Empty;
                                        result = ReadStringFromXml(xmlTextReader, out ConfigFile);
                                        hardwareConfiguration.IoConfigurationFile = ConfigFile;
                                        break;
                                    default:
                                        break;
                                }
                            }

                            // A failed step stops the walk: later groups are not read and keep
                            // their earlier values in hardwareConfiguration, and the method
                            // returns false.
                            if (result == false)
                            {
                                break;
                            }
                        }
                    }

                    catch (CalibrationFileLoadingException)
                    {
                        // Calibration failures from LoadTransformationParameters reach the caller
                        // with their own type and message.
                        throw;
                    }
                    catch (XmlException)
                    {
                        // Malformed XML reaches callers as InvalidOperationException carrying a
                        // localized invalid-format message, the exception listed in the
                        // documentation comment.
                        throw new InvalidOperationException(
                          LocalizingResources.ExceptionMsg_LightningIIHardwareConfiguration_InvalidXmlFormat);
                    }

                    catch (Exception)
                    {
                        throw;
                    }

                    // Reached only when no exception was thrown, whether the walk reached the end
                    // of the document or stopped on a failed step.
                    xmlTextReader.Close();
                }
            }
            else
            {
                result = false;
                throw new HardwareConfigurationFileLoadingException(
                    LocalizingResources.ErrMsg_LightningIIDevice_ErrorLoadingConfiguration);
            }

            return result;
        }

        /// <summary>
        /// Reads the int from XML.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="value">The return value.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool ReadIntFromXml(XmlReader xmlReader, out int value)
        {
            bool result = false;

            value = 0;
            // Reads exactly one node past the current element, so the reader must sit on the
            // element's start tag and the number must be its first child, with no comment or
            // whitespace before it.
            if (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Text)
                {
                    string strVal = xmlReader.Value;
                    // Any occurrence of 0x switches to hex and drops everything before it, e.g.
                    // 0x1F parses as 31. Only the lowercase prefix is recognised; 0X1F goes to the
                    // decimal branch and fails there.
                    int tryCnvt = strVal.IndexOf("0x", StringComparison.Ordinal);
                    if (tryCnvt >= 0)
                    {
                        strVal = strVal.Substring(tryCnvt + 2);
                        // int.Parse throws FormatException or OverflowException, rather than
                        // returning false, when the text after 0x is not a valid hex number such
                        // as 0xZZ. Up to eight hex digits are accepted, 0xFFFFFFFF giving -1.
                        value = int.Parse(strVal, NumberStyles.HexNumber, CultureInfo.InvariantCulture);
                        result = true;
                    }
                    else
                    {
                        // Decimal text uses the current culture and integer style, so surrounding
                        // whitespace and a leading sign are allowed; on failure value is 0.
                        result = int.TryParse(strVal, out value);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the double from XML.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="value">The return value.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool ReadDoubleFromXml(XmlReader xmlReader, out double value)
        {
            bool result = false;

            value = 0;
            if (xmlReader.Read())
            {
                // An empty element such as <FocalLength/> or <FocalLength></FocalLength> has no
                // Text node next, so the result is false and value stays 0.
                if (xmlReader.NodeType == XmlNodeType.Text)
                {
                    // NumberStyles.Float with the invariant format accepts forms like 1.5E-3 and a
                    // leading sign but not a thousands separator such as 1,000.5; on failure value
                    // is 0 and false is returned.
                    result = double.TryParse(
                        xmlReader.Value,
                        NumberStyles.Float,
                        CultureInfo.InvariantCulture.NumberFormat,
                        out value);
                }
            }

            return result;
        }

        /// <summary>
        /// Read strings from XML.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="value">The return value.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool ReadStringFromXml(XmlReader xmlReader, out string value)
        {
            bool result = false;

            value = string.Empty;
            if (xmlReader.Read())
            {
                // Text wrapped in CDATA is a different node type and is rejected. Accepted text is
                // returned as stored, without trimming; an empty element gives string.Empty and
                // false.
                if (xmlReader.NodeType == XmlNodeType.Text)
                {
                    value = xmlReader.Value;
                    result = true;
                }
            }

            return result;
        }

        /////////////////// load  IO configuration

        /// <summary>
        /// Loads the IO configurations.
        /// </summary>
        /// <param name="ioConfigerationFilePath">The io configeration file path.</param>
        /// <param name="realSyncDomainHandle">real Sync Domain Handle</param>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool LoadIoConfigurations(
                string ioConfigerationFilePath,
                uint realSyncDomainHandle,
                ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            // Stays true when the file has no Lightning2IOConfigeration element; with several such
            // elements only the last one's result is kept.
            bool result = true;
            XmlTextReader xmlTextReader = new XmlTextReader(ioConfigerationFilePath);

            if (xmlTextReader != null)
            {
                xmlTextReader.XmlResolver = null;
                // Exceptions thrown while reading outside the IO block are not caught here;
                // ReadIoPinConfigurations turns an XmlException inside the block into a false
                // result.
                while (xmlTextReader.Read())
                {
                    if (xmlTextReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlTextReader.Name == "Lightning2IOConfigeration")
                        {
                            // ReadIoPinConfigurations consumes nodes up to the block's end tag, so
                            // this loop then resumes after it.
                            result = ReadIoPinConfigurations(xmlTextReader, realSyncDomainHandle, ref hardwareConfiguration);
                        }
                    }
                }

                xmlTextReader.Close();
            }
            else
            {
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Read Pin Configuration Entries.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="realSyncDomainHandle">real Sync Domain Handle</param>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool ReadIoPinConfigurations(
                XmlTextReader xmlReader,
                uint realSyncDomainHandle,
                ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            bool result = true;

            // Resets the count so this block replaces earlier pins; an existing array is kept and
            // overwritten from index 0.
            hardwareConfiguration.PinCount = 0;
            try
            {
                while (xmlReader.Read())
                {
                    if (xmlReader.NodeType == XmlNodeType.Element)
                    {
                        if (xmlReader.Name == "Pin")
                        {
                            ////Next row must be a pin name
                            if (xmlReader.AttributeCount == 1)
                            {
                                // The single attribute, whatever its name, is taken as the pin
                                // name.
                                string pinName = xmlReader.GetAttribute(0);
                                PinDescriptor pinDescriptor;

                                // Reads the pin's child elements up to </Pin>. The name is set
                                // afterwards because ReadPinFromPinConfiguration hands back a
                                // freshly created descriptor.
                                result = ReadPinFromPinConfiguration(xmlReader, out pinDescriptor, realSyncDomainHandle);
                                if (result == true)
                                {
                                    pinDescriptor.PinName = pinName;

                                    // At most 16 pins are stored; a 17th and later pins are still
                                    // parsed but dropped without changing result.
                                    if (hardwareConfiguration.PinCount < 16)
                                    {
                                        if (hardwareConfiguration.PinDescriptorArray == null)
                                        {
                                            // Created on first use with room for exactly 16
                                            // entries, matching the limit checked above.
                                            hardwareConfiguration.PinDescriptorArray = new PinDescriptor[16];
                                        }

                                        // Post-increment stores at the current count and then
                                        // advances it, e.g. the third pin goes to index 2 and
                                        // PinCount becomes 3.
                                        hardwareConfiguration.PinDescriptorArray[hardwareConfiguration.PinCount++] = pinDescriptor;
                                    }
                                }
                            }
                            else
                            {
                                // A Pin element with zero or several attributes is not read as a
                                // pin; its Port and PinNumber children then reach this loop and
                                // are ignored, as only Pin elements are handled here.
                                result = false;
                            }
                        }
                    }
                    else if (xmlReader.NodeType == XmlNodeType.EndElement)
                    {
                        if (xmlReader.Name == "Lightning2IOConfigeration")
                        {
                            // Stops at the end of the IO block so the caller's loop continues
                            // after it.
                            break;
                        }
                    }
                }
            }
            catch (XmlException)
            {
                // Malformed XML inside the block becomes a false result rather than an exception.
                result = false;
            }

            return result;
        }

        /// <summary>
        /// Read pin definiton from pin configuration.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="pin">The pin.</param>
        /// <param name="realSyncDomainHandle">real Sync Domain Handle</param>
        /// <returns>A bool indicating success.</returns>
        private static bool ReadPinFromPinConfiguration(XmlTextReader xmlReader, out PinDescriptor pin, uint realSyncDomainHandle)
        {
            bool result = true;

            // Starts from a new descriptor, so members not given in the XML keep the values a new
            // PinDescriptor has.
            pin = new PinDescriptor();
            // Holds the Port element's attribute for the GSB lookup after the loop; stays empty
            // when Port does not carry exactly one attribute.
            string strAxis = string.Empty;
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    string xmlName = xmlReader.Name;

                    switch (xmlName)
                    {
                        case "Port":
                            if (xmlReader.AttributeCount == 1)
                            {
                                // The attribute is read before ReadStringFromXml moves the reader
                                // off the element, since attributes can only be read while the
                                // reader is positioned on it.
                                strAxis = xmlReader.GetAttribute(0); // Either  "x" "y" or "z"
                            }

                            string strPort = string.Empty;
                            result = ReadStringFromXml(xmlReader, out strPort);
                            if (result == false)
                            {
                                // When the port text is missing, the port keeps its earlier value
                                // and the loop goes on to the remaining child elements; result is
                                // decided by the last Port or PinNumber handled.
                                continue;
                            }

                            // Lowercase a, b and c map to ports A to C; anything else, such as A
                            // or d, gives L2PortUndefined, which leads to the axis lookup after
                            // the loop.
                            L2Port port = GetPortFromStringName(strPort);
                            pin.Port = port;
                            break;

                        case "PinNumber":
                            string strPinId = string.Empty;
                            // The outcome of reading the text is replaced by the integer parse
                            // below, so an empty PinNumber fails through TryParse on an empty
                            // string.
                            result = ReadStringFromXml(xmlReader, out strPinId); // we now LOAD Gsb location at next stage
                            int pinId = 0;
                            // Decimal only, unlike ReadIntFromXml: 0x05 fails here and sets result
                            // to false.
                            if (int.TryParse(strPinId, out pinId) == false)
                            {
                                result = false;
                                continue;
                            }
                            
                            pin.PinId = pinId;
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // Reading ends at </Pin>, leaving the reader on that end tag for
                    // ReadIoPinConfigurations to continue from.
                    if (xmlReader.Name == "Pin")
                    {
                        break;
                    }
                }
            }

            ////Now we can find our GSB number required to determine which instance to use by the axis type requested.

            if (result == true && pin.Port == L2Port.L2PortUndefined)
            {
                // Only pins without port a, b or c get a GSB location, taken from the card serving
                // the named axis; with no axis attribute the location is 0.
                pin.GsbLocation = GetGsbLocationByStringAxis(strAxis, realSyncDomainHandle);
            }

            return result;
        }

        /// <summary>
        /// Get Gsb Location from axis where available devices is MAX_CARDS_PER_SYSTEM = 16
        /// </summary>
        /// <param name="strAxis">Contains axis type either of "x" "y" or "z"</param>
        /// <param name="realSyncDomainHandle">real Sync Domain Handle</param>
        /// <returns>Returns GSB location if axsis in use, elst returns 0</returns>
        private static uint GetGsbLocationByStringAxis(string strAxis, uint realSyncDomainHandle)
        {
            // 0 is returned when no axis is given, when the axis is not x, y or z, or when too few
            // devices are reported.
            uint rtnVal = 0;

            // An empty axis skips the native query entirely.
            if (string.IsNullOrEmpty(strAxis) == false)
            {
                DeviceDescriptor[] dia = new DeviceDescriptor[16];
                // Unmanaged buffer sized as 16 times the marshalled size of one DeviceDescriptor,
                // enough for the 16 entries requested below.
                int sizeAva = 16 * Marshal.SizeOf(new DeviceDescriptor());
                IntPtr ptrava = Marshal.AllocCoTaskMem(sizeAva);
                uint AvailableDevice = 0;

                // The native call gets the domain handle and room for 16 descriptors, and reports
                // through AvailableDevice how many devices it found.
                LightningIIApiNativeMethods.spk_get_available_devices(realSyncDomainHandle, ptrava, 16u, out AvailableDevice);
                // The managed copy is a fixed 5000 bytes, so copying sizeAva bytes needs sizeAva
                // of at most 5000, that is a descriptor of no more than 312 bytes.
                byte[] infoAva = new byte[5000];
                Marshal.Copy(ptrava, infoAva, 0, sizeAva);
                var memavaStream = new BinaryReader(new MemoryStream(infoAva));
                // All 16 slots are decoded even when fewer devices were found. Each is read as
                // four consecutive 32-bit values in the order L2_address, DeviceType,
                // DeviceSerialNumber, GsbLocation, so this has to match the native layout; with
                // 16-byte descriptors, entry 2 starts at byte 32.
                for (int nt = 0; nt < 16; ++nt)
                {
                    dia[nt].L2_address = memavaStream.ReadUInt32();
                    dia[nt].DeviceType = memavaStream.ReadUInt32();
                    dia[nt].DeviceSerialNumber = memavaStream.ReadUInt32();
                    dia[nt].GsbLocation = memavaStream.ReadUInt32();
                }

                memavaStream.Close();

                // 1. Defines the x-axis in the physical instrument.
                // 2. Defines the y-axis in the physical instrument.
                // 3. Defines the z-axis in the physical instrument.

                switch (strAxis)
                {
                    case "x":
                        if (AvailableDevice >= 1)
                        {
                            rtnVal = dia[0].GsbLocation;
                        }

                        break;
                    case "y":
                        if (AvailableDevice >= 2)
                        {
                            rtnVal = dia[1].GsbLocation;
                        }

                        break;
                    case "z":
                        if (AvailableDevice >= 3)
                        {
                            rtnVal = dia[2].GsbLocation;
                        }

                        break;
                    default:
                        break;
                }
            }

            return rtnVal;
        }

        /// <summary>
        /// Converts a string to a port.
        /// </summary>
        /// <param name="strPort">The string port.</param>
        /// <returns>The port.</returns>
        private static L2Port GetPortFromStringName(string strPort)
        {
            L2Port port = L2Port.L2PortUndefined;
            // Exact, case-sensitive match on a single lowercase letter; since ReadStringFromXml
            // does not trim, surrounding whitespace in the XML text also gives L2PortUndefined.
            switch (strPort)
            {
                case "a":
                    port = L2Port.L2PortA;
                    break;
                case "b":
                    port = L2Port.L2PortB;
                    break;
                case "c":
                    port = L2Port.L2PortC;
                    break;

                default:
                    break;
            }

            return port;
        }

        /// <summary>
        /// Loads all available transformation parameters from a xml file.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        /// <returns>A bool indicating success.</returns>
        private bool LoadTransformationParameters(XmlReader xmlReader, ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            // Starts true so a Transformation section with no known children succeeds.
            bool result = true;
            double doubleVal = 0;
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "FocalLength":
                            doubleVal = 0;
                            // Values are stored even when parsing fails, so a bad FocalLength sets
                            // it to 0 before the loop stops.
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            hardwareConfiguration.FocalLength = doubleVal;
                            break;

                        case "FullFieldAngle":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            hardwareConfiguration.FullFieldAngle = doubleVal;
                            break;

                        case "CorrectionTableFile":
                            string correcFilePath = string.Empty;
                            // An empty CorrectionTableFile makes ReadStringFromXml fail; that is
                            // treated as a calibration error and thrown rather than returned as
                            // false.
                            result = ReadStringFromXml(xmlReader, out correcFilePath);
                            hardwareConfiguration.CorrectionFilePath = correcFilePath;

                            if (!result)
                            {
                                throw new CalibrationFileLoadingException(
                                LocalizingResources.ExceptionMsg_LightningIIHardwareConfiguration_ErrorLoadingCalibrationFile);
                            }

                            // The file name is resolved against the base folder given to the
                            // constructor; Path.Combine returns correcFilePath unchanged when it
                            // is already rooted.
                            hardwareConfiguration.CorrectionFilePath = Path.Combine(this.hardwareConfigurationPath, correcFilePath);

                            if (!File.Exists(hardwareConfiguration.CorrectionFilePath))
                            {
                                // The stored path is cleared before throwing, so the configuration
                                // does not keep a path to a file that is absent.
                                hardwareConfiguration.CorrectionFilePath = string.Empty;
                                throw new CalibrationFileLoadingException(
                                LocalizingResources.ExceptionMsg_LightningIIHardwareConfiguration_ErrorLoadingCalibrationFile);
                            }

                            try
                            {
                                // Parses the table while the section is being read, so
                                // CorrectionTableData and CalibrationParams are set by the time
                                // LoadConfigerationFromXml returns.
                                this.LoadScannerParametersFromCalibrationFile(ref hardwareConfiguration);
                            }

                            catch
                            {
                                // Any failure while parsing the table, whatever its type, is
                                // reported as CalibrationFileLoadingException with the same
                                // localized message.
                                throw new CalibrationFileLoadingException(
                                    LocalizingResources.ExceptionMsg_LightningIIHardwareConfiguration_ErrorLoadingCalibrationFile);
                            }

                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // Stops at </Transformation> so the caller continues with the next section.
                    if (xmlReader.Name == "Transformation")
                    {
                        break;
                    }
                }

                // A failed read stops the section with the reader still inside it; the caller's
                // loop stops too, because this false becomes its result.
                if (result == false)
                {
                    break;
                }
            }

            return result;
        }

        /// <summary>
        /// Loads scanner parameters from calibration file.
        /// </summary>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        private void LoadScannerParametersFromCalibrationFile(ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            // CorrectionFilePath already holds the combined path here; when that path is rooted,
            // combining it with the base folder again leaves it as it is.
            string filepath = Path.Combine(this.hardwareConfigurationPath, hardwareConfiguration.CorrectionFilePath);

            // Starts from default values; members not set below keep them.
            CalibrationParamerters cuCalibrationParamerters = default(CalibrationParamerters);

            // When the file is absent nothing is changed and no exception is thrown;
            // LoadTransformationParameters has already checked that it exists.
            if (File.Exists(filepath))
            {
                // The property gets an empty table before reading, so if reading or parsing
                // throws, it holds that empty table rather than the previous one.
                this.CorrectionTableData = new CorrectionTable();
                string text;
                // The file is opened for reading only; StreamReader decodes it as UTF-8 unless a
                // byte order mark names another encoding.
                using (var reader = new StreamReader(new FileStream(filepath, FileMode.Open, FileAccess.Read)))
                {
                    text = reader.ReadToEnd();
                }
                // Cuts the text at the first NUL character, e.g. content followed by a run of zero
                // padding keeps only the content; text without NUL is used whole.
                int length = text.IndexOf('\0');
                if (length != -1)
                {
                    text = text.Substring(0, length);
                }

                // CorrectionTable.Deserialize turns the text into a table; the values below are
                // read from that table.
                this.CorrectionTableData = CorrectionTable.Deserialize(text);
                // Scale factors are stored as magnitudes: a ScaleFactorXX of -1.25 becomes 1.25,
                // so any sign in the table does not reach the calibration factors.
                cuCalibrationParamerters.XCalibrationFactor = Math.Abs(this.CorrectionTableData.ScaleFactorXX);
                cuCalibrationParamerters.YCalibrationFactor = Math.Abs(this.CorrectionTableData.ScaleFactorYY);
                cuCalibrationParamerters.ZCalibrationFactor = Math.Abs(this.CorrectionTableData.ScaleFactorZZ);

                // Distances and galvo half angles are copied without change.
                cuCalibrationParamerters.XyMirrorDistInMm = this.correctionTableData.MirrorDistXToYUnitsMM;
                cuCalibrationParamerters.YMirrorToRefSurfaceDistInMm = this.correctionTableData.MirrorToRefSurfaceDistYUnitsMM;
                cuCalibrationParamerters.RefSurfaceToWorkSurfaceDistInMm = this.correctionTableData.RefSurfaceToWorkSurfaceDistMM;

                cuCalibrationParamerters.XGalvoMechHalfAngleDeg = this.correctionTableData.GalvoMechanicalHalfAngleDegX;
                cuCalibrationParamerters.YGalvoMechHalfAngleDeg = this.correctionTableData.GalvoMechanicalHalfAngleDegY;
                cuCalibrationParamerters.ThirdAxisPresent = this.correctionTableData.ThirdAxisPresent;

                // Written back through the ref parameter, so the caller's configuration receives
                // the new calibration parameters.
                hardwareConfiguration.CalibrationParams = cuCalibrationParamerters;
            }
        }

        private static int halfFieldWidth = 8388607;

        /// <summary>
        /// Copies the point parameters from a  xml to an internal representation.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool LoadPointParameters(XmlReader xmlReader, ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            bool result = true;
            double doubleVal = 0;
            int intVal = 0;
            // A fresh instance: any element missing from the section leaves its member at the
            // value of a new PointParameters, and the whole group replaces what the configuration
            // held.
            var pointparams = new PointParameters();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "Acknowledge":
                            // The integer is cast to the enum without validation, so a number with
                            // no matching member is kept as that raw value.
                            result = ReadIntFromXml(xmlReader, out intVal);
                            pointparams.Acknowledge = (AcknowledgeType)intVal;
                            break;

                        case "AckEvent":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            pointparams.AckEvent = (AcknowledgeEvent)intVal;
                            break;

                        case "Velocity":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            pointparams.Velocity = doubleVal;
                            break;

                        case "LinkRate":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            pointparams.LinkRate = doubleVal;
                            break;

                        case "LinkSettleTc":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            pointparams.LinkSettleTc = doubleVal;
                            break;

                        case "LinkError":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            pointparams.LinkError = doubleVal;
                            break;

                        case "Mode":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            pointparams.Mode = (PointMode)intVal;
                            break;

                        case "LaserOnAdj":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            pointparams.LaserOnAdj = doubleVal;
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // The section must end with an explicit </PointParameters> end tag; without
                    // one this loop keeps reading the elements that follow in the document.
                    if (xmlReader.Name == "PointParameters")
                    {
                        break;
                    }
                }

                if (result == false)
                {
                    break;
                }
            }

            // Assigned even after a failed read, so the configuration gets the values read up to
            // the failing element.
            hardwareConfiguration.PointParams = pointparams;
            return result;
        }

        /// <summary>
        /// Copies the vector parameters from a  xml to an internal representation.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool LoadVectorParameters(XmlReader xmlReader, ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            bool result = true;
            double doubleVal = 0;
            int intVal = 0;
            // As with the point group, a new instance replaces the stored one, so omitted elements
            // fall back to the values of a new VectorParameters.
            VectorParameters vectorparams = new VectorParameters();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "Mode":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            vectorparams.Mode = (VectorMode)intVal;
                            break;

                        case "EndVelocityFactor":
                            // The XML name EndVelocityFactor feeds the EndVelocityRatio member,
                            // matching the name SaveToXmlFile writes.
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.EndVelocityRatio = doubleVal;
                            break;

                        case "MidVelocity":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.MidVelocity = doubleVal;
                            break;

                        case "BreakAngle":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.BreakAngle = doubleVal;
                            break;

                        case "Accel":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.Accel = doubleVal;
                            break;

                        case "MaxRadialError":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.MaxRadialError = doubleVal;
                            break;

                        case "LinkRate":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.LinkRate = doubleVal;
                            break;

                        case "VertexSettleTc":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.VertexSettleTc = doubleVal;
                            break;

                        case "LinkSettleTc":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.LinkSettleTc = doubleVal;
                            break;

                        case "MaxAccelRatio":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.MaxAccelRatio = doubleVal;
                            break;

                        case "Acknowledge":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            vectorparams.Acknowledge = (AcknowledgeType)intVal;
                            break;

                        case "AckEvent":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            vectorparams.AckEvent = (AcknowledgeEvent)intVal;
                            break;

                        case "LaserOnAdjust":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.LaserOnAdjust = doubleVal;
                            break;

                        case "LaserOffAdjust":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            vectorparams.LaserOffAdjust = doubleVal;
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // Stops at </VectorParameters>, which the section must contain, so the caller
                    // continues after it.
                    if (xmlReader.Name == "VectorParameters")
                    {
                        break;
                    }
                }

                if (result == false)
                {
                    break;
                }
            }

            // Stored even after a failed read, with values up to the failing element.
            hardwareConfiguration.VectorParams = vectorparams;
            return result;
        }

        /// <summary>
        /// Copies the circle parameters from a  xml to an internal representation.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool LoadCircleParameters(XmlReader xmlReader, ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            bool result = true;
            double doubleVal = 0;
            int intVal = 0;
            // A new instance replaces the stored circle group, so omitted elements take the values
            // of a new CircleParameters.
            CircleParameters circleparams = new CircleParameters();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "Mode":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            circleparams.Mode = (CircleMode)intVal;
                            break;

                        case "CircleLinkRate":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.CircleLinkRate = doubleVal;
                            break;

                        case "CircleSettleTc":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.CircleSettleTc = doubleVal;
                            break;

                        case "LinkRate":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.LinkRate = doubleVal;
                            break;

                        case "MaxRadius":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.MaxRadius = doubleVal;
                            break;

                        case "MinRadius":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.MinRadius = doubleVal;
                            break;

                        case "DeltaRadius":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.DeltaRadius = doubleVal;
                            break;

                        case "MaxVelocity":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.MaxVelocity = doubleVal;
                            break;

                        case "MaxAccelRatio":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.MaxAccelRatio = doubleVal;
                            break;

                        case "MaxFreqRatio":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.MaxFreqRatio = doubleVal;
                            break;

                        case "RevsPerCircle":
                            // RevsPerCircle is read as an integer, so a value like 2.5 fails and
                            // stops the section, while FRevPerCircle below takes fractional
                            // values.
                            result = ReadIntFromXml(xmlReader, out intVal);
                            circleparams.RevsPerCircle = intVal;
                            break;

                        case "LinkError":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.LinkError = doubleVal;
                            break;

                        case "LinkSettleTc":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.LinkSettleTc = doubleVal;
                            break;

                        case "Acknowledge":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            circleparams.Acknowledge = (AcknowledgeType)intVal;
                            break;

                        case "AckEvent":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            circleparams.AckEvent = (AcknowledgeEvent)intVal;
                            break;

                        case "DeltaZ":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.DeltaZ = doubleVal;
                            break;

                        case "StartAngle":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.StartAngle = doubleVal;
                            break;

                        case "FRevPerCircle":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            circleparams.FRevPerCircle = doubleVal;
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // Stops at </CircleParameters>, which the section must contain, so the caller
                    // continues after it.
                    if (xmlReader.Name == "CircleParameters")
                    {
                        break;
                    }
                }

                if (result == false)
                {
                    break;
                }
            }

            // Stored even after a failed read, with values up to the failing element.
            hardwareConfiguration.CircleParams = circleparams;
            return result;
        }

        /// <summary>
        /// Copies the spiral parameters from a  xml to an internal representation.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool LoadSpiralParameters(XmlReader xmlReader, ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            bool result = true;
            double doubleVal = 0;
            int intVal = 0;
            // A new instance replaces the stored spiral group, so omitted elements take the values
            // of a new SpiralParameters.
            SpiralParameters spiralparams = new SpiralParameters();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "Mode":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            spiralparams.Mode = (SpiralMode)intVal;
                            break;

                        case "MaxRadius":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.MaxRadius = doubleVal;
                            break;

                        case "MinRadius":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.MinRadius = doubleVal;
                            break;

                        case "DeltaRadius":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.DeltaRadius = doubleVal;
                            break;

                        case "MaxVelocity":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.MaxVelocity = doubleVal;
                            break;

                        case "MaxAccelRatio":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.MaxAccelRatio = doubleVal;
                            break;

                        case "LinkRate":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.LinkRate = doubleVal;
                            break;

                        case "LinkError":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.LinkError = doubleVal;
                            break;

                        case "LinkSettleTc":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.LinkSettleTc = doubleVal;
                            break;

                        case "NumStarts":
                            // NumStarts is an integer, accepted in decimal or with a 0x hex
                            // prefix.
                            result = ReadIntFromXml(xmlReader, out intVal);
                            spiralparams.NumStarts = intVal;
                            break;

                        case "StartAngle":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.StartAngle = doubleVal;
                            break;

                        case "Direction":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            // Cast without validation, like the other enum values read in this
                            // class.
                            spiralparams.Direction = (SpiralDirection)intVal;
                            break;

                        case "MaxFreqRatio":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            spiralparams.MaxFreqRatio = doubleVal;
                            break;

                        case "Acknowledge":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            spiralparams.Acknowledge = (AcknowledgeType)intVal;
                            break;

                        case "AckEvent":
                            result = ReadIntFromXml(xmlReader, out intVal);
                            spiralparams.AckEvent = (AcknowledgeEvent)intVal;
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // Stops at </SpiralParameters>, which the section must contain, so the caller
                    // continues after it.
                    if (xmlReader.Name == "SpiralParameters")
                    {
                        break;
                    }
                }

                if (result == false)
                {
                    break;
                }
            }

            // Stored even after a failed read, with values up to the failing element.
            hardwareConfiguration.SpiralParams = spiralparams;
            return result;
        }

        /// <summary>
        /// Copies the servo parameters from a  xml to an internal representation.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool LoadServoParameters(XmlReader xmlReader, ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            bool result = true;
            double doubleVal = 0;
            // Only reached for files containing a ServoParameters group; a new instance then
            // replaces ServoParams, so omitted entries take the values of a new ServoParameters.
            ServoParameters servoparams = new ServoParameters();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "BandWidthHz":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.BandWidthHz = doubleVal;
                            break;

                        case "Damping":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.Damping = doubleVal;
                            break;

                        case "CommandGain":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.CommandGain = doubleVal;
                            break;

                        case "PositionFF":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.PositionFF = doubleVal;
                            break;

                        case "VelocityFF":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.VelocityFF = doubleVal;
                            break;

                        case "AccelFF":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.AccelFF = doubleVal;
                            break;

                        case "IntegratorBandWidthHz":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.IntegratorBandWidthHz = doubleVal;
                            break;

                        case "MaxAccel":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.MaxAccel = doubleVal;
                            break;

                        case "MaxVelocity":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.MaxVelocity = doubleVal;
                            break;

                        case "FilterTimeSec":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            servoparams.FilterTimeSec = doubleVal;
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    if (xmlReader.Name == "ServoParameters")
                    {
                        break;
                    }
                }

                if (result == false)
                {
                    break;
                }
            }

            // Stored even after a failed read, with values up to the failing element.
            hardwareConfiguration.ServoParams = servoparams;
            return result;
        }

        /// <summary>
        /// Copies the laser parameters from a  xml to an internal representation.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="hardwareConfiguration">The hardware configuration.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool LoadLaserParameters(XmlReader xmlReader, ref LightningIIHardwareConfiguration hardwareConfiguration)
        {
            bool result = true;
            double doubleVal = 0;
            // One instance is shared by this loop and the three nested readers through ref, so
            // values from every nested group end up in the same object.
            LightningIILaserParameters laserParams = new LightningIILaserParameters();
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "OutFallTime":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParams.OutFallTime = doubleVal;
                            break;

                        case "OutRiseTime":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParams.OutRiseTime = doubleVal;
                            break;

                        case "PulseLaser":
                            // Each nested reader stops at its own end tag, returning the reader to
                            // this loop while still inside LaserParameters.
                            result = ReadPulseLaserEntries(xmlReader, ref laserParams);
                            break;

                        case "LaserVector":
                            result = ReadLaserVectorEntries(xmlReader, ref laserParams);
                            break;

                        case "LaserOffParameters":
                            result = ReadLaserOffEntries(xmlReader, ref laserParams);
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // Nested end tags such as </PulseLaser> are consumed by the nested readers, so
                    // this check only meets the group's own end tag.
                    if (xmlReader.Name == "LaserParameters")
                    {
                        break;
                    }
                }

                if (result == false)
                {
                    break;
                }
            }

            // Replaces the stored laser parameters as a whole, including members whose nested
            // groups were absent.
            hardwareConfiguration.LaserParameters = laserParams;
            return result;
        }

        /// <summary>
        /// Reads the pulse laser entries.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="laserParameters">The laser parameters.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool ReadPulseLaserEntries(XmlReader xmlReader, ref LightningIILaserParameters laserParameters)
        {
            bool result = true;
            double doubleVal = 0;
            int intVal = 0;
            // Consumes nodes up to </PulseLaser>; names here are only matched inside that group.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "Count":
                            // Count is an integer, accepted in decimal or with a 0x hex prefix.
                            result = ReadIntFromXml(xmlReader, out intVal);
                            laserParameters.Count = intVal;
                            break;

                        case "Dwell":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.PulseDwell = doubleVal;
                            break;

                        case "Power":
                            // PulsePower is written without rounding by SaveToXmlFile and read
                            // back here as a double.
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.PulsePower = doubleVal;
                            break;

                        case "Width":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.PulseWidth = doubleVal;
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    if (xmlReader.Name == "PulseLaser")
                    {
                        break;
                    }
                }

                if (result == false)
                {
                    break;
                }
            }

            // false marks the first value that failed to parse, leaving later entries of the group
            // unread; LoadLaserParameters then stops as well.
            return result;
        }

        /// <summary>
        /// Reads the laser vector entries.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="laserParameters">The laser parameters.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool ReadLaserVectorEntries(XmlReader xmlReader, ref LightningIILaserParameters laserParameters)
        {
            bool result = true;
            double doubleVal = 0;
            // Power, PWMFrequency and PWMWidth map to the Vector members here because this reader
            // only runs inside LaserVector.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "Power":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.VectorPower = doubleVal;
                            break;

                        case "PWMFrequency":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.VectorPwmFrequency = doubleVal;
                            break;

                        case "PWMWidth":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.VectorPwmWidth = doubleVal;
                            break;

                        case "Velocity":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.VectorVelocity = doubleVal;
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    if (xmlReader.Name == "LaserVector")
                    {
                        break;
                    }
                }

                if (result == false)
                {
                    break;
                }
            }

            // false stops LoadLaserParameters as well.
            return result;
        }

        /// <summary>
        /// Reads the laser off entries.
        /// </summary>
        /// <param name="xmlReader">The XML reader.</param>
        /// <param name="laserParameters">The laser parameters.</param>
        /// <returns>A bool indicating success.</returns>
        private static bool ReadLaserOffEntries(XmlReader xmlReader, ref LightningIILaserParameters laserParameters)
        {
            bool result = true;
            double doubleVal = 0;
            // The same names as in LaserVector map to the Off members here, because this reader
            // only runs inside LaserOffParameters.
            while (xmlReader.Read())
            {
                if (xmlReader.NodeType == XmlNodeType.Element)
                {
                    switch (xmlReader.Name)
                    {
                        case "PWMFrequency":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.OffPwmFrequency = doubleVal;
                            break;

                        case "PWMWidth":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.OffPwmWidth = doubleVal;
                            break;

                        case "Power":
                            result = ReadDoubleFromXml(xmlReader, out doubleVal);
                            laserParameters.OffPower = doubleVal;
                            break;

                        default:
                            break;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    if (xmlReader.Name == "LaserOffParameters")
                    {
                        break;
                    }
                }

                if (result == false)
                {
                    break;
                }
            }

            // false stops LoadLaserParameters as well.
            return result;
        }
    }
}
