/*
 * Holds the parameters and raw axis data of a scan-device correction table, and converts them to
 * and from XML text whose root element is Data. Deserialize starts from a default-constructed
 * table and reads the rev attribute first. It walks the TableParams sections only when that
 * revision parses to 2.0 or higher, while axis data and supplemental layers are read at any
 * revision. Serialize writes every field except revision under the same element names and always
 * stamps the latest revision, so its output reads back through Deserialize with the TableParams
 * branch taken. The constructor's defaults stand for any element the input lacks.
 */
using System.Globalization;
using System.Xml;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// A plain holder of values: every property setter only stores its value, with no validation.
    /// Range rules such as a positive stride, a non-zero count or a non-null coefficient object are
    /// not enforced on assignment. Deserialize assigns some fields directly and others through
    /// properties, which has the same effect because no setter does anything else.
    /// </summary>
    public class CorrectionTable
    {
        /// <summary>
        /// Revision text as found in the rev attribute or set by a caller; it stays a string and is
        /// converted afresh by GetRevision on each read of CurrentVersion.
        /// </summary>
        private string revision;

        private string sourceScanHeadId;

        private string sourceLensId;

        private string sourceLensSpacerId;

        private string description;

        private string tableRevision;

        private string tableCreationDate;

        private string headType;

        /// <summary>
        /// Configuration flags, false until set; Serialize writes them as True or False and
        /// Deserialize reads them back through XmlConvert.ToBoolean after lowercasing.
        /// </summary>
        private bool thirdAxisPresent;

        private bool preserveCalFactors;

        private bool calibrateRectangularField;

        private bool tableDataHasBeenCorrectedFromDesign;

        private string actuatorUnits;

        private bool mirrors;

        private bool lens;

        /// <summary>
        /// Design error values from the DesignErrorComponents section; they stay 0 when the section
        /// or element is absent or the revision is below 2.0.
        /// </summary>
        private float distortionFactor;

        private float pincushionFactor;

        /// <summary>
        /// HeadParameters values, each held as a float and written with the invariant culture, so
        /// the decimal separator in the XML is always a point whatever the machine's locale.
        /// </summary>
        private float galvoMechanicalHalfAngleDegX;

        private float galvoMechanicalHalfAngleDegY;

        private float mirrorDistXToYUnitsMM;

        private float mirrorToRefSurfaceDistYUnitsMM;

        private float refSurfaceToWorkSurfaceDistMM;

        private float lensFocalLengthMM;

        private float lensMaxMechanicalHalfAngleDeg;

        private float xMirrorToObjectiveDistMM;

        private float spacingE1E2Mm;

        private float dfmPositionFromHomeMM;

        /// <summary>
        /// Coefficient sets for the ZCalFactorCoeffs and e1e2Coeffs elements. The constructor
        /// creates empty instances, and Deserialize replaces them only when those elements appear.
        /// Serialize calls into both without a null check, so they must be non-null when a table is
        /// written.
        /// </summary>
        private CorrectionTableCoefficients calFactorCoeffsZ;

        private CorrectionTableCoefficients coefficientsE1E2;

        /// <summary>
        /// Twelve entries of the mmToActuatorSpaceTransform section. Element Xx maps to
        /// scaleFactorXX, Yx to scaleFactorYX, Xy to scaleFactorXy and so on, with the letter case
        /// of the field names varying. Only the XX, YY and ZZ entries start non-zero, at 500 each;
        /// the rest start at 0.
        /// </summary>
        private float scaleFactorXX;

        private float scaleFactorYX;

        private float scaleFactorZX;

        private float scaleFactorDX;

        private float scaleFactorXy;

        private float scaleFactorYY;

        private float scaleFactorZY;

        private float scaleFactorDY;

        private float scaleFactorXZ;

        private float scaleFactorYZ;

        private float scaleFactorZZ;

        private float scaleFactorDZ;

        /// <summary>
        /// TableStructure values, three per axis. The counts are ints parsed with
        /// XmlConvert.ToInt32, and nothing here checks them against the length or contents of the
        /// axis data strings.
        /// </summary>
        private float actuatorMinX;

        private float actuatorStrideX;

        private int numericColumnsX;

        private float actuatorMinY;

        private float actuatorStrideY;

        private int numberRowsY;

        private float actuatorMinZ;

        private float actuatorStrideZ;

        private int numericLayersZ;

        /// <summary>
        /// Correction data of the main table, kept as the raw inner text of the x-axis, y-axis and
        /// z-axis elements directly under Data; nothing in this class parses or checks what the
        /// text contains.
        /// </summary>
        private string axisXCorrectionDataString;

        private string axisYCorrectionDataString;

        private string axisZCorrectionDataString;

        /// <summary>
        /// ZOffset attribute of the supplemental Layer element, held as text and never converted to
        /// a number, so any text is carried through unchanged.
        /// </summary>
        private string supplementalLayerZOffset;

        /// <summary>
        /// Inner text of the axis elements inside the Layer element. If the input has several Layer
        /// elements, each one overwrites these fields, so the last one read wins.
        /// </summary>
        private string axisXSupplementalLayerDataString;

        private string axisYSupplementalLayerDataString;

        private string axisZSupplementalLayerDataString;

        /// <summary>
        /// CylinderImprintParams values. The two string fields stay null until set or read, and
        /// Serialize substitutes a fixed text only when they hold an empty string.
        /// </summary>
        private float cylinderRadius_mm;

        private string cylinderAxis;

        private float cylinderOffset_mm;

        private string cylinderSurface;

        private float xFieldOfView_mm;

        private float yFieldOfView_mm;

        /// <summary>
        /// Format revisions compared as floats. GetRevision turns revision text into the same float
        /// representation, so parsing "2.1" yields exactly Version2100 and "2.0" yields
        /// Version2000.
        /// </summary>
        public const float Version1000 = 1f;

        public const float Version2000 = 2f;

        public const float Version2100 = 2.1f;

        public const float Version2200 = 2.2f;

        public const float Version2300 = 2.3f;

        /// <summary>
        /// Formats Version2300 with one decimal in the invariant culture, giving "2.3" on every
        /// locale. The constructor uses it as the initial revision, and Serialize writes it as the
        /// rev attribute.
        /// </summary>
        public static string LatestVersion => string.Format(CultureInfo.InvariantCulture, "{0:0.0}", Version2300);

        /// <summary>
        /// Setting this changes CurrentVersion, which Deserialize consults to decide whether
        /// TableParams is read. Serialize ignores this value and always writes LatestVersion.
        /// </summary>
        public string Revision
        {
            get
            {
                return revision;
            }

            set
            {
                revision = value;
            }
        }

        /// <summary>
        /// Recomputed on every access. Text that does not parse yields 1.0; for example, a Revision
        /// of "draft" reports Version1000, just as a missing rev attribute does after Deserialize.
        /// </summary>
        public float CurrentVersion => GetRevision(revision);

        public string Description
        {
            get
            {
                return description;
            }

            set
            {
                description = value;
            }
        }

        /// <summary>
        /// Read from ReferenceInformation as SourceScanHeadID, with the capital ID in the element
        /// name, and only at revision 2.0 or above.
        /// </summary>
        public string SourceScanHeadId
        {
            get
            {
                return sourceScanHeadId;
            }

            set
            {
                sourceScanHeadId = value;
            }
        }

        public string SourceLensId
        {
            get
            {
                return sourceLensId;
            }

            set
            {
                sourceLensId = value;
            }
        }

        public string SourceLensSpacerId
        {
            get
            {
                return sourceLensSpacerId;
            }

            set
            {
                sourceLensSpacerId = value;
            }
        }

        public string TableRevision
        {
            get
            {
                return tableRevision;
            }

            set
            {
                tableRevision = value;
            }
        }

        public string TableCreationDate
        {
            get
            {
                return tableCreationDate;
            }

            set
            {
                tableCreationDate = value;
            }
        }

        public string HeadType
        {
            get
            {
                return headType;
            }

            set
            {
                headType = value;
            }
        }

        /// <summary>
        /// Read from the Configuration section only at revision 2.0 or above; otherwise it keeps
        /// its default of false.
        /// </summary>
        public bool ThirdAxisPresent
        {
            get
            {
                return thirdAxisPresent;
            }

            set
            {
                thirdAxisPresent = value;
            }
        }

        public bool PreserveCalFactors
        {
            get
            {
                return preserveCalFactors;
            }

            set
            {
                preserveCalFactors = value;
            }
        }

        public bool CalibrateRectangularField
        {
            get
            {
                return calibrateRectangularField;
            }

            set
            {
                calibrateRectangularField = value;
            }
        }

        public bool TableDataHasBeenCorrectedFromDesign
        {
            get
            {
                return tableDataHasBeenCorrectedFromDesign;
            }

            set
            {
                tableDataHasBeenCorrectedFromDesign = value;
            }
        }

        public string ActuatorUnits
        {
            get
            {
                return actuatorUnits;
            }

            set
            {
                actuatorUnits = value;
            }
        }

        /// <summary>
        /// Auto-property with no backing field. It is stored under Configuration as
        /// RTCCompatibleFormat, with RTC in capitals, and must be spelt that way in the XML to be
        /// read.
        /// </summary>
        public bool RtcCompatibleFormat { get; set; }

        public bool Mirrors
        {
            get
            {
                return mirrors;
            }

            set
            {
                mirrors = value;
            }
        }

        public bool Lens
        {
            get
            {
                return lens;
            }

            set
            {
                lens = value;
            }
        }

        public float DistortionFactor
        {
            get
            {
                return distortionFactor;
            }

            set
            {
                distortionFactor = value;
            }
        }

        public float PincushionFactor
        {
            get
            {
                return pincushionFactor;
            }

            set
            {
                pincushionFactor = value;
            }
        }

        public float GalvoMechanicalHalfAngleDegX
        {
            get
            {
                return galvoMechanicalHalfAngleDegX;
            }

            set
            {
                galvoMechanicalHalfAngleDegX = value;
            }
        }

        public float GalvoMechanicalHalfAngleDegY
        {
            get
            {
                return galvoMechanicalHalfAngleDegY;
            }

            set
            {
                galvoMechanicalHalfAngleDegY = value;
            }
        }

        public float MirrorDistXToYUnitsMM
        {
            get
            {
                return mirrorDistXToYUnitsMM;
            }

            set
            {
                mirrorDistXToYUnitsMM = value;
            }
        }

        public float MirrorToRefSurfaceDistYUnitsMM
        {
            get
            {
                return mirrorToRefSurfaceDistYUnitsMM;
            }

            set
            {
                mirrorToRefSurfaceDistYUnitsMM = value;
            }
        }

        public float RefSurfaceToWorkSurfaceDistMM
        {
            get
            {
                return refSurfaceToWorkSurfaceDistMM;
            }

            set
            {
                refSurfaceToWorkSurfaceDistMM = value;
            }
        }

        public float LensFocalLengthMM
        {
            get
            {
                return lensFocalLengthMM;
            }

            set
            {
                lensFocalLengthMM = value;
            }
        }

        public float LensMaxMechanicalHalfAngleDeg
        {
            get
            {
                return lensMaxMechanicalHalfAngleDeg;
            }

            set
            {
                lensMaxMechanicalHalfAngleDeg = value;
            }
        }

        public float XMirrorToObjectiveDistMM
        {
            get
            {
                return xMirrorToObjectiveDistMM;
            }

            set
            {
                xMirrorToObjectiveDistMM = value;
            }
        }

        /// <summary>
        /// Backed by spacingE1E2Mm and stored as the E1E2Spacing-mm element of HeadParameters.
        /// </summary>
        public float E1E2SpacingMM
        {
            get
            {
                return spacingE1E2Mm;
            }

            set
            {
                spacingE1E2Mm = value;
            }
        }

        public float DfmPositionFromHomeMM
        {
            get
            {
                return dfmPositionFromHomeMM;
            }

            set
            {
                dfmPositionFromHomeMM = value;
            }
        }

        /// <summary>
        /// Stored as the element Xx. The transform element names mix one capital and one lowercase
        /// letter, and Deserialize matches them case-sensitively, so an element named XX in a file
        /// is skipped.
        /// </summary>
        public float ScaleFactorXX
        {
            get
            {
                return scaleFactorXX;
            }

            set
            {
                scaleFactorXX = value;
            }
        }

        public float ScaleFactorYX
        {
            get
            {
                return scaleFactorYX;
            }

            set
            {
                scaleFactorYX = value;
            }
        }

        public float ScaleFactorZX
        {
            get
            {
                return scaleFactorZX;
            }

            set
            {
                scaleFactorZX = value;
            }
        }

        public float ScaleFactorDX
        {
            get
            {
                return scaleFactorDX;
            }

            set
            {
                scaleFactorDX = value;
            }
        }

        public float ScaleFactorYY
        {
            get
            {
                return scaleFactorYY;
            }

            set
            {
                scaleFactorYY = value;
            }
        }

        /// <summary>
        /// Backed by scaleFactorXy and stored as the element Xy.
        /// </summary>
        public float ScaleFactorXy
        {
            get
            {
                return scaleFactorXy;
            }

            set
            {
                scaleFactorXy = value;
            }
        }

        public float ScaleFactorZY
        {
            get
            {
                return scaleFactorZY;
            }

            set
            {
                scaleFactorZY = value;
            }
        }

        public float ScaleFactorDY
        {
            get
            {
                return scaleFactorDY;
            }

            set
            {
                scaleFactorDY = value;
            }
        }

        public float ScaleFactorZZ
        {
            get
            {
                return scaleFactorZZ;
            }

            set
            {
                scaleFactorZZ = value;
            }
        }
        public float ScaleFactorXZ
        {
            get
            {
                return scaleFactorXZ;
            }

            set
            {
                scaleFactorXZ = value;
            }
        }

        public float ScaleFactorYZ
        {
            get
            {
                return scaleFactorYZ;
            }

            set
            {
                scaleFactorYZ = value;
            }
        }

        public float ScaleFactorDZ
        {
            get
            {
                return scaleFactorDZ;
            }

            set
            {
                scaleFactorDZ = value;
            }
        }

        public float ActuatorMinX
        {
            get
            {
                return actuatorMinX;
            }

            set
            {
                actuatorMinX = value;
            }
        }

        public float ActuatorStrideX
        {
            get
            {
                return actuatorStrideX;
            }

            set
            {
                actuatorStrideX = value;
            }
        }

        /// <summary>
        /// Stored as X-NumCols; the constructor default is 65.
        /// </summary>
        public int NumericColumnsX
        {
            get
            {
                return numericColumnsX;
            }

            set
            {
                numericColumnsX = value;
            }
        }

        public float ActuatorMinY
        {
            get
            {
                return actuatorMinY;
            }

            set
            {
                actuatorMinY = value;
            }
        }

        public float ActuatorStrideY
        {
            get
            {
                return actuatorStrideY;
            }

            set
            {
                actuatorStrideY = value;
            }
        }

        /// <summary>
        /// Stored as Y-NumRows; the constructor default is 65.
        /// </summary>
        public int NumberRowsY
        {
            get
            {
                return numberRowsY;
            }

            set
            {
                numberRowsY = value;
            }
        }

        public float ActuatorMinZ
        {
            get
            {
                return actuatorMinZ;
            }

            set
            {
                actuatorMinZ = value;
            }
        }

        public float ActuatorStrideZ
        {
            get
            {
                return actuatorStrideZ;
            }

            set
            {
                actuatorStrideZ = value;
            }
        }

        /// <summary>
        /// Stored as Z-NumLayers; the constructor default is 1.
        /// </summary>
        public int NumericLayersZ
        {
            get
            {
                return numericLayersZ;
            }

            set
            {
                numericLayersZ = value;
            }
        }

        /// <summary>
        /// Filled from the x-axis element that is a direct child of Data, not the one inside a
        /// supplemental Layer, which goes to AxisXSupplementalLayerDataString.
        /// </summary>
        public string AxisXCorrectionDataString
        {
            get
            {
                return axisXCorrectionDataString;
            }

            set
            {
                axisXCorrectionDataString = value;
            }
        }

        public string AxisYCorrectionDataString
        {
            get
            {
                return axisYCorrectionDataString;
            }

            set
            {
                axisYCorrectionDataString = value;
            }
        }

        public string AxisZCorrectionDataString
        {
            get
            {
                return axisZCorrectionDataString;
            }

            set
            {
                axisZCorrectionDataString = value;
            }
        }

        /// <summary>
        /// Written back as the ZOffset attribute of the single Layer element Serialize produces.
        /// </summary>
        public string SupplementalLayerZOffset
        {
            get
            {
                return supplementalLayerZOffset;
            }

            set
            {
                supplementalLayerZOffset = value;
            }
        }

        public string AxisXSupplementalLayerDataString
        {
            get
            {
                return axisXSupplementalLayerDataString;
            }

            set
            {
                axisXSupplementalLayerDataString = value;
            }
        }

        public string AxisYSupplementalLayerDataString
        {
            get
            {
                return axisYSupplementalLayerDataString;
            }

            set
            {
                axisYSupplementalLayerDataString = value;
            }
        }

        public string AxisZSupplementalLayerDataString
        {
            get
            {
                return axisZSupplementalLayerDataString;
            }

            set
            {
                axisZSupplementalLayerDataString = value;
            }
        }

        /// <summary>
        /// Serialize reaches this object when it writes ZCalFactorCoeffs, so assigning null here
        /// makes a later Serialize throw a NullReferenceException.
        /// </summary>
        public CorrectionTableCoefficients CalFactorCoefficientsZ
        {
            get
            {
                return calFactorCoeffsZ;
            }

            set
            {
                calFactorCoeffsZ = value;
            }
        }

        public CorrectionTableCoefficients CoefficientsE1E2
        {
            get
            {
                return coefficientsE1E2;
            }

            set
            {
                coefficientsE1E2 = value;
            }
        }

        public float CylinderRadius_mm
        {
            get
            {
                return cylinderRadius_mm;
            }

            set
            {
                cylinderRadius_mm = value;
            }
        }

        /// <summary>
        /// Serialize writes Y for this element when the value is the empty string.
        /// </summary>
        public string CylinderAxis
        {
            get
            {
                return cylinderAxis;
            }

            set
            {
                cylinderAxis = value;
            }
        }

        public float CylinderOffset_mm
        {
            get
            {
                return cylinderOffset_mm;
            }

            set
            {
                cylinderOffset_mm = value;
            }
        }

        /// <summary>
        /// Serialize writes None for this element when the value is the empty string.
        /// </summary>
        public string CylinderSurface
        {
            get
            {
                return cylinderSurface;
            }

            set
            {
                cylinderSurface = value;
            }
        }

        public float XFieldOfView_mm
        {
            get
            {
                return xFieldOfView_mm;
            }

            set
            {
                xFieldOfView_mm = value;
            }
        }

        public float YFieldOfView_mm
        {
            get
            {
                return yFieldOfView_mm;
            }

            set
            {
                yFieldOfView_mm = value;
            }
        }

        /// <summary>
        /// Sets the defaults that apply to any element missing from parsed XML. These are revision
        /// 2.3, diagonal transform entries of 500, 16-bit actuator units, a 65 by 65 grid with one
        /// Z layer, and empty coefficient objects. With a minimum of −32768 and a stride of 1024,
        /// min + (65 − 1) × stride = −32768 + 65536 = 32768.
        /// </summary>
        public CorrectionTable()
        {
            // A table built in code therefore reports CurrentVersion 2.3 until Revision is
            // changed.
            Revision = LatestVersion;
            ScaleFactorXX = 500f;
            ScaleFactorYY = 500f;
            ScaleFactorZZ = 500f;
            // Plain text; nothing in the class interprets it or checks the actuator values against
            // it.
            ActuatorUnits = "bits-16";
            ActuatorMinX = -32768f;
            ActuatorStrideX = 1024f;
            NumericColumnsX = 65;
            ActuatorMinY = -32768f;
            ActuatorStrideY = 1024f;
            NumberRowsY = 65;
            ActuatorMinZ = -32768f;
            ActuatorStrideZ = 1024f;
            // One Z layer by default, while X and Y default to 65 entries each.
            NumericLayersZ = 1;
            // Created here so that Serialize can call their Serialize methods on a freshly
            // constructed table without first checking for null.
            CalFactorCoefficientsZ = new CorrectionTableCoefficients();
            CoefficientsE1E2 = new CorrectionTableCoefficients();
        }

        /// <summary>
        /// Parses xmlCode into a new table. LoadXml throws XmlException when the text is not
        /// well-formed. XmlConvert throws FormatException when a boolean, float or integer element
        /// has text it cannot parse, and OverflowException when an integer does not fit in an int.
        /// In those cases no partial result is returned. Unknown elements and attributes are
        /// skipped silently, and absent ones leave the constructor defaults.
        /// </summary>
        public static CorrectionTable Deserialize(string xmlCode)
        {
            var ret = new CorrectionTable();
            var xmlDoc = new XmlDocument();
            // With no resolver, external resources such as an outside DTD are not fetched while
            // the text is loaded.
            xmlDoc.XmlResolver = null;
            xmlDoc.LoadXml(xmlCode);
            // Only top-level nodes are examined. The XML declaration and comments fall through,
            // and because a document has one root element, at most one Data element is processed.
            // A root with any other name leaves every default, including revision 2.3.
            foreach (XmlNode node in xmlDoc.ChildNodes)
            {
                if (node.Name == "Data")
                {
                    // Without a rev attribute the table is treated as format 1.0. That makes the
                    // TableParams check below fail, so such a file yields only axis data and
                    // supplemental layers.
                    ret.Revision = "1.0";
                    // Attributes are read before any child element, so the version test inside
                    // TableParams sees the final revision even when TableParams comes first in the
                    // file.
                    foreach (XmlAttribute att in node.Attributes)
                    {
                        if (att.Name == "rev")
                        {
                            ret.Revision = att.Value;
                        }
                    }

                    // Children of Data may come in any order. A repeated element name overwrites
                    // the earlier value, and names are compared case-sensitively.
                    foreach (XmlNode node2 in node.ChildNodes)
                    {
                        switch (node2.Name)
                        {
                            case "x-axis":
                                // Convert.ToString on a string returns that string, so the inner
                                // text is stored verbatim, with its whitespace and line breaks.
                                ret.axisXCorrectionDataString = System.Convert.ToString(
                                    node2.InnerText,
                                    CultureInfo.InvariantCulture);
                                break;
                            case "y-axis":
                                ret.axisYCorrectionDataString = System.Convert.ToString(
                                    node2.InnerText,
                                    CultureInfo.InvariantCulture);
                                break;
                            case "z-axis":
                                ret.axisZCorrectionDataString = System.Convert.ToString(
                                    node2.InnerText,
                                    CultureInfo.InvariantCulture);
                                break;
                            case "TableParams":
                                // Sections inside TableParams are read only for revision 2.0 and
                                // above. For example, rev="1.5" gives 1.5f, which is below 2f, so
                                // the whole section is skipped and the constructor defaults
                                // remain.
                                if (ret.CurrentVersion >= Version2000)
                                {
                                    // Each child is tested against every section name with
                                    // separate if statements rather than else-if, so a child
                                    // matching no name is ignored, and a repeated section is read
                                    // again and overwrites the values from the earlier one.
                                    foreach (XmlNode node3 in node2.ChildNodes)
                                    {
                                        if (node3.Name == "ReferenceInformation")
                                        {
                                            foreach (XmlNode node4 in node3.ChildNodes)
                                            {
                                                switch (node4.Name)
                                                {
                                                    // ScanSystemDescription and Description both set the
                                                    // same property, so whichever appears later wins.
                                                    // Serialize writes only Description.
                                                    case "ScanSystemDescription":
                                                        ret.Description = node4.InnerText;
                                                        break;
                                                    case "SourceScanHeadID":
                                                        ret.SourceScanHeadId = node4.InnerText;
                                                        break;
                                                    case "SourceLensID":
                                                        // Fields and their properties are interchangeable
                                                        // here, since the setters only store the value.
                                                        ret.sourceLensId = node4.InnerText;
                                                        break;
                                                    case "SourceLensSpacerID":
                                                        ret.SourceLensSpacerId = node4.InnerText;
                                                        break;
                                                    case "Description":
                                                        ret.Description = node4.InnerText;
                                                        break;
                                                    case "TableRevision":
                                                        ret.tableRevision = node4.InnerText;
                                                        break;
                                                    case "TableCreationDate":
                                                        ret.tableCreationDate = node4.InnerText;
                                                        break;
                                                    case "HeadType":
                                                        ret.headType = node4.InnerText;
                                                        break;
                                                }
                                            }
                                        }

                                            // Configuration holds the flags and ActuatorUnits;
                                            // each flag value must be a word XmlConvert.ToBoolean
                                            // accepts once lowercased.
                                            if (node3.Name == "Configuration")
                                        {
                                            foreach (XmlNode node5 in node3.ChildNodes)
                                            {
                                                switch (node5.Name)
                                                {
                                                    case "ThirdAxisPresent":
                                                        // Serialize writes booleans as True or False, which
                                                        // XmlConvert.ToBoolean rejects as written.
                                                        // Lowercasing first lets those values read back,
                                                        // along with true, false, 1 and 0. Any other text
                                                        // throws FormatException.
                                                        ret.ThirdAxisPresent = XmlConvert.ToBoolean(
                                                            node5.InnerText.ToLower(CultureInfo.InvariantCulture));
                                                        break;
                                                    case "PreserveCalFactors":
                                                        ret.PreserveCalFactors = XmlConvert.ToBoolean(
                                                            node5.InnerText.ToLower(CultureInfo.InvariantCulture));
                                                        break;
                                                    case "CalibrateRectangularField":
                                                        ret.CalibrateRectangularField = XmlConvert.ToBoolean(
                                                            node5.InnerText.ToLower(CultureInfo.InvariantCulture));
                                                        break;
                                                    case "TableDataHasBeenCorrectedFromDesign":
                                                        ret.TableDataHasBeenCorrectedFromDesign =
                                                            XmlConvert.ToBoolean(
                                                                node5.InnerText.ToLower(CultureInfo.InvariantCulture));
                                                        break;
                                                    case "ActuatorUnits":
                                                        // Unlike the flags, ActuatorUnits is kept as free
                                                        // text and is not checked against anything.
                                                        ret.actuatorUnits = node5.InnerText;
                                                        break;
                                                    case "RTCCompatibleFormat":
                                                        ret.RtcCompatibleFormat = XmlConvert.ToBoolean(
                                                            node5.InnerText.ToLower(CultureInfo.InvariantCulture));
                                                        break;
                                                }
                                            }
                                        }

                                            // DesignErrorComponents mixes two boolean flags with
                                            // two float factors.
                                            if (node3.Name == "DesignErrorComponents")
                                        {
                                            foreach (XmlNode node6 in node3.ChildNodes)
                                            {
                                                switch (node6.Name)
                                                {
                                                    case "Mirrors":
                                                        ret.Mirrors = XmlConvert.ToBoolean(
                                                            node6.InnerText.ToLower(CultureInfo.InvariantCulture));
                                                        break;
                                                    case "Lens":
                                                        ret.Lens = XmlConvert.ToBoolean(
                                                            node6.InnerText.ToLower(CultureInfo.InvariantCulture));
                                                        break;
                                                    case "DistortionFactor":
                                                        // XmlConvert.ToSingle expects the invariant number
                                                        // format, which matches the strings Serialize
                                                        // writes. A comma decimal such as 0,5 throws
                                                        // FormatException.
                                                        ret.DistortionFactor = XmlConvert.ToSingle(node6.InnerText);
                                                        break;
                                                    case "PincushionFactor":
                                                        ret.PincushionFactor = XmlConvert.ToSingle(node6.InnerText);
                                                        break;
                                                }
                                            }
                                        }

                                            // HeadParameters carries the geometric values and the
                                            // two coefficient sets.
                                            if (node3.Name == "HeadParameters")
                                        {
                                            foreach (XmlNode node7 in node3.ChildNodes)
                                            {
                                                switch (node7.Name)
                                                {
                                                    // Element names in this section carry a unit suffix
                                                    // such as -deg or -mm that must match exactly. A
                                                    // name without the suffix is ignored and the field
                                                    // keeps 0.
                                                    case "XGalvoMechHalfAngle-deg":
                                                        ret.GalvoMechanicalHalfAngleDegX = XmlConvert.ToSingle(
                                                            node7.InnerText);
                                                        break;
                                                    case "YGalvoMechHalfAngle-deg":
                                                        ret.GalvoMechanicalHalfAngleDegY = XmlConvert.ToSingle(
                                                            node7.InnerText);
                                                        break;
                                                    case "XtoYMirrorDist-mm":
                                                        ret.MirrorDistXToYUnitsMM = XmlConvert.ToSingle(
                                                            node7.InnerText);
                                                        break;
                                                    case "YMirrorToRefSurfaceDist-mm":
                                                        ret.MirrorToRefSurfaceDistYUnitsMM =
                                                            XmlConvert.ToSingle(
                                                                node7.InnerText);
                                                        break;
                                                    case "RefSurfaceToWorkSurfaceDist-mm":
                                                        ret.RefSurfaceToWorkSurfaceDistMM = XmlConvert.ToSingle(
                                                            node7.InnerText);
                                                        break;
                                                    case "LensFocalLength-mm":
                                                        ret.LensFocalLengthMM = XmlConvert.ToSingle(
                                                            node7.InnerText);
                                                        break;
                                                    case "LensMaxMechHalfAngle-deg":
                                                        ret.LensMaxMechanicalHalfAngleDeg = XmlConvert.ToSingle(
                                                            node7.InnerText);
                                                        break;
                                                    case "XMirrorToObjectiveDist-mm":
                                                        ret.xMirrorToObjectiveDistMM = XmlConvert.ToSingle(
                                                            node7.InnerText);
                                                        break;
                                                    case "E1E2Spacing-mm":
                                                        ret.spacingE1E2Mm = XmlConvert.ToSingle(node7.InnerText);
                                                        break;
                                                    case "DFMPositionFromHome-mm":
                                                        ret.dfmPositionFromHomeMM = XmlConvert.ToSingle(node7.InnerText);
                                                        break;
                                                    case "ZCalFactorCoeffs":
                                                        // InnerXml, not InnerText, is passed, so the
                                                        // coefficient object receives the child markup of
                                                        // ZCalFactorCoeffs. On write, the same element is
                                                        // filled by CorrectionTableCoefficients.Serialize.
                                                        ret.calFactorCoeffsZ = new CorrectionTableCoefficients(
                                                            node7.InnerXml);
                                                        break;
                                            
                                                        case "e1e2Coeffs":
                                                            // Same handling for e1e2Coeffs. If the element is
                                                            // missing, the empty instance from the constructor
                                                            // stays in place.
                                                            ret.coefficientsE1E2 = new CorrectionTableCoefficients(node7.InnerXml);
                                                        break;
                                            }
                                        }
                                    }

                                            // The twelve transform entries. Any entry left out of
                                            // the file keeps its default, so a file listing only
                                            // Xx leaves YY and ZZ at 500.
                                            if (node3.Name == "mmToActuatorSpaceTransform")
                                            {
                                                foreach (XmlNode node8 in node3.ChildNodes)
                                                {
                                                    switch (node8.Name)
                                                    {
                                                        case "Xx":
                                                            ret.ScaleFactorXX = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Yx":
                                                            ret.ScaleFactorYX = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Zx":
                                                            ret.ScaleFactorZX = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Dx":
                                                            ret.ScaleFactorDX = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Xy":
                                                            ret.ScaleFactorXy = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Yy":
                                                            ret.ScaleFactorYY = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Zy":
                                                            ret.ScaleFactorZY = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Dy":
                                                            ret.ScaleFactorDY = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Xz":
                                                            ret.ScaleFactorXZ = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Yz":
                                                            ret.ScaleFactorYZ = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Zz":
                                                            ret.ScaleFactorZZ = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                        case "Dz":
                                                            ret.ScaleFactorDZ = XmlConvert.ToSingle(node8.InnerText);
                                                            break;
                                                    }
                                                }
                                            }

                                            // Counts use XmlConvert.ToInt32, so 65 parses but 65.0
                                            // throws FormatException; the minimum and stride
                                            // values accept decimals.
                                            if (node3.Name == "TableStructure")
                                            {
                                                foreach (XmlNode node10 in node3.ChildNodes)
                                                {
                                                    switch (node10.Name)
                                                    {
                                                        case "XActuatorMin":
                                                            ret.ActuatorMinX = XmlConvert.ToSingle(node10.InnerText);
                                                            break;
                                                        case "XActuatorStride":
                                                            ret.ActuatorStrideX = XmlConvert.ToSingle(node10.InnerText);
                                                            break;
                                                        case "X-NumCols":
                                                            ret.NumericColumnsX = XmlConvert.ToInt32(node10.InnerText);
                                                            break;
                                                        case "YActuatorMin":
                                                            ret.ActuatorMinY = XmlConvert.ToSingle(node10.InnerText);
                                                            break;
                                                        case "YActuatorStride":
                                                            ret.ActuatorStrideY = XmlConvert.ToSingle(node10.InnerText);
                                                            break;
                                                        case "Y-NumRows":
                                                            ret.NumberRowsY = XmlConvert.ToInt32(node10.InnerText);
                                                            break;
                                                        case "ZActuatorMin":
                                                            ret.ActuatorMinZ = XmlConvert.ToSingle(node10.InnerText);
                                                            break;
                                                        case "ZActuatorStride":
                                                            ret.ActuatorStrideZ = XmlConvert.ToSingle(node10.InnerText);
                                                            break;
                                                        case "Z-NumLayers":
                                                            ret.NumericLayersZ = XmlConvert.ToInt32(node10.InnerText);
                                                            break;
                                                    }
                                                }
                                            }

                                            // The axis and surface are taken as raw text. An
                                            // element that is present but empty stores an empty
                                            // string, which Serialize later writes as Y or None.
                                            if (node3.Name == "CylinderImprintParams")
                                            {
                                                foreach (XmlNode node9 in node3.ChildNodes)
                                                {
                                                    switch (node9.Name)
                                                    {
                                                        case "CylinderRadius-mm":
                                                            ret.cylinderRadius_mm = XmlConvert.ToSingle(node9.InnerText);
                                                            break;

                                                        case "CylinderAxis":
                                                            ret.cylinderAxis = node9.InnerText;
                                                            break;
                                                        case "CylinderOffset-mm":
                                                            ret.cylinderOffset_mm = XmlConvert.ToSingle(node9.InnerText);
                                                            break;
                                                        case "CylinderSurface":
                                                            ret.cylinderSurface = node9.InnerText;
                                                            break;
                                                        case "XFieldOfView-mm":
                                                            ret.xFieldOfView_mm = XmlConvert.ToSingle(node9.InnerText);
                                                            break;

                                                        case "YFieldOfView-mm":
                                                            ret.yFieldOfView_mm = XmlConvert.ToSingle(node9.InnerText);
                                                            break;
                                                }
                                            }
                                        }
                                    }
                                }

                                break;
                            // Read at every revision, unlike TableParams. Only children named
                            // Layer are looked at, and each one overwrites the same fields.
                            case "SupplementalLayers":
                                foreach (XmlNode node3 in node2.ChildNodes)
                                {
                                    if (node3.Name == "Layer")
                                    {
                                        // for layerZOffset attribute
                                        if (node3.Attributes != null && node3.Attributes.Count > 0 && node3.Attributes[0] != null &&
                                            node3.Attributes[0].Name == "ZOffset")
                                        {
                                            // Only the first attribute is tested, so ZOffset is
                                            // read only when it comes first on the Layer element;
                                            // otherwise the offset keeps its previous value, null
                                            // on a new table.
                                            ret.supplementalLayerZOffset = System.Convert.ToString(
                                                node3.Attributes[0].InnerText,
                                                CultureInfo.InvariantCulture);
                                        }

                                        // Layer children reuse the axis element names of the main
                                        // table. They land in the supplemental fields because of
                                        // where they sit in the document, not because of their
                                        // names.
                                        foreach (XmlNode node4 in node3.ChildNodes)
                                        {
                                            switch (node4.Name)
                                            {
                                                case "x-axis":
                                                    ret.axisXSupplementalLayerDataString = System.Convert.ToString(
                                                        node4.InnerText,
                                                        CultureInfo.InvariantCulture);
                                                    break;
                                                case "y-axis":
                                                    ret.axisYSupplementalLayerDataString = System.Convert.ToString(
                                                        node4.InnerText,
                                                        CultureInfo.InvariantCulture);
                                                    break;
                                                case "z-axis":
                                                    ret.axisZSupplementalLayerDataString = System.Convert.ToString(
                                                        node4.InnerText,
                                                        CultureInfo.InvariantCulture);
                                                    break;
                                            }
                                        }
                                    }
                                }

                                break;
                        }
                    }
                }
            }

            // Returned even when the input had no Data root; in that case it equals a freshly
            // constructed table.
            return ret;
        }

        /// <summary>
        /// Builds the XML in a fixed order. It writes TableParams with its seven sections, then
        /// x-axis, y-axis, z-axis and SupplementalLayers, all under one Data element. Every field
        /// except revision is written, and null strings become elements with no text. The result is
        /// the document's InnerXml, with the declaration first and no indentation.
        /// </summary>
        public string Serialize()
        {
            var xmlDoc = new XmlDocument();
            var xmlDeclaration = xmlDoc.CreateXmlDeclaration("1.0", "utf-8", null);

            var newDataNode = xmlDoc.CreateElement("Data");
            // Of these attributes, Deserialize reads only rev. Rev always carries LatestVersion
            // rather than the Revision property, so a table loaded as 1.0 is saved as 2.3.
            newDataNode.SetAttribute("type", "CorrTableData");
            newDataNode.SetAttribute("rev", LatestVersion);

            // DocumentElement is still null here, and InsertBefore with a null reference node
            // appends. The declaration therefore becomes the first child, which is why this runs
            // before AppendChild adds Data.
            xmlDoc.InsertBefore(xmlDeclaration, xmlDoc.DocumentElement);

            xmlDoc.AppendChild(newDataNode);
            var newTableParamsNode = xmlDoc.CreateElement("TableParams");
            newDataNode.AppendChild(newTableParamsNode);

            var newReferenceInformationNode =
                xmlDoc.CreateElement("ReferenceInformation"); // create a new element node
            newTableParamsNode.AppendChild(newReferenceInformationNode);

            var newDescNode = xmlDoc.CreateElement("Description"); // create a new element node
            newReferenceInformationNode.AppendChild(newDescNode);
            // CreateTextNode escapes markup characters on output, so a description containing < or
            // & is stored as text and reads back unchanged through InnerText.
            var txtDescriptionNode = xmlDoc.CreateTextNode(Description);

            newDescNode.AppendChild(txtDescriptionNode);

            // ReSharper disable PossibleNullReferenceException
            newDescNode = xmlDoc.CreateElement("SourceScanHeadID");
            newReferenceInformationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(sourceScanHeadId);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("SourceLensID");
            newReferenceInformationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(SourceLensId);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("SourceLensSpacerID");
            newReferenceInformationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(SourceLensSpacerId);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("TableRevision");
            newReferenceInformationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(this.tableRevision);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("TableCreationDate");
            newReferenceInformationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(this.tableCreationDate);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("HeadType");
            newReferenceInformationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(this.headType);
            // ReSharper restore PossibleNullReferenceException
            // ReSharper disable All
            newDescNode.AppendChild(txtDescriptionNode);
            // ReSharper restore All    

            var newConfigurationNode = xmlDoc.CreateElement("Configuration"); // create a new element node
            newTableParamsNode.AppendChild(newConfigurationNode);

            // Configuration is written in the order ThirdAxisPresent, PreserveCalFactors,
            // CalibrateRectangularField, TableDataHasBeenCorrectedFromDesign, ActuatorUnits,
            // RTCCompatibleFormat; Deserialize does not depend on the order.
            newDescNode = xmlDoc.CreateElement("ThirdAxisPresent");
            newConfigurationNode.AppendChild(newDescNode);
            // bool.ToString gives True or False with a capital letter, and Deserialize lowercases
            // this before XmlConvert.ToBoolean so it reads back.
            txtDescriptionNode = xmlDoc.CreateTextNode(ThirdAxisPresent.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("PreserveCalFactors");
            newConfigurationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(PreserveCalFactors.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("CalibrateRectangularField");
            newConfigurationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(CalibrateRectangularField.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("TableDataHasBeenCorrectedFromDesign");
            newConfigurationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(
                TableDataHasBeenCorrectedFromDesign.ToString(CultureInfo.InvariantCulture));

            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("ActuatorUnits");
            newConfigurationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(actuatorUnits);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("RTCCompatibleFormat");
            newConfigurationNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(RtcCompatibleFormat.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            // Written at every save, so a reload at revision 2.3 restores these values, which a
            // 1.0 file never carries.
            XmlNode newDesignErrorComponentsNode = xmlDoc.CreateElement("DesignErrorComponents"); 
            newTableParamsNode.AppendChild(newDesignErrorComponentsNode);

            newDescNode = xmlDoc.CreateElement("Mirrors");
            newDesignErrorComponentsNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(Mirrors.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Lens");
            newDesignErrorComponentsNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(Lens.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("DistortionFactor");
            newDesignErrorComponentsNode.AppendChild(newDescNode);
            // The invariant culture keeps the decimal point, so a machine whose locale uses a
            // comma still writes 0.5, the form XmlConvert.ToSingle requires.
            txtDescriptionNode = xmlDoc.CreateTextNode(DistortionFactor.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("PincushionFactor");
            newDesignErrorComponentsNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(PincushionFactor.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            var newHeadParametersNode = xmlDoc.CreateElement("HeadParameters"); // create a new element node
            newTableParamsNode.AppendChild(newHeadParametersNode);

            // Element names carry their unit suffix exactly as Deserialize matches them.
            newDescNode = xmlDoc.CreateElement("XGalvoMechHalfAngle-deg");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(GalvoMechanicalHalfAngleDegX.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("YGalvoMechHalfAngle-deg");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(GalvoMechanicalHalfAngleDegY.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("XtoYMirrorDist-mm");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(MirrorDistXToYUnitsMM.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("YMirrorToRefSurfaceDist-mm");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(
                MirrorToRefSurfaceDistYUnitsMM.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("RefSurfaceToWorkSurfaceDist-mm");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(RefSurfaceToWorkSurfaceDistMM.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("LensFocalLength-mm");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(LensFocalLengthMM.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("LensMaxMechHalfAngle-deg");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(
                LensMaxMechanicalHalfAngleDeg.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("XMirrorToObjectiveDist-mm");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(xMirrorToObjectiveDistMM.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("E1E2Spacing-mm");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(spacingE1E2Mm.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("DFMPositionFromHome-mm");
            newHeadParametersNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(dfmPositionFromHomeMM.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("ZCalFactorCoeffs");
            newHeadParametersNode.AppendChild(newDescNode);
            // Writes the coefficient set into the element just appended; calFactorCoeffsZ must be
            // non-null here.
            calFactorCoeffsZ.Serialize(xmlDoc, newDescNode);

            newDescNode = xmlDoc.CreateElement("e1e2Coeffs");
            newHeadParametersNode.AppendChild(newDescNode);
            // Same for the e1e2Coeffs element; coefficientsE1E2 must be non-null here.
            coefficientsE1E2.Serialize(xmlDoc, newDescNode);

            var newMmToActuatorSpaceTransformNode =
                xmlDoc.CreateElement("mmToActuatorSpaceTransform"); // create a new element node
            newTableParamsNode.AppendChild(newMmToActuatorSpaceTransformNode);

            newDescNode = xmlDoc.CreateElement("Xx");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            // Transform entries are written in the order Xx, Yx, Zx, Dx, then the y and z groups.
            // Each element name is the one Deserialize maps back to the same property.
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorXX.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Yx");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorYX.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Zx");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorZX.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Dx");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorDX.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Xy");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorXy.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Yy");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorYY.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Zy");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorZY.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Dy");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorDY.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Xz");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorXZ.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Yz");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorYZ.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Zz");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorZZ.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Dz");
            newMmToActuatorSpaceTransformNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(ScaleFactorDZ.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            var newTableStructureNode = xmlDoc.CreateElement("TableStructure");
            newTableParamsNode.AppendChild(newTableStructureNode);

            // Table structure is written as three values per axis, minimum, stride and count.
            newDescNode = xmlDoc.CreateElement("XActuatorMin");
            newTableStructureNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(actuatorMinX.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("XActuatorStride");
            newTableStructureNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(actuatorStrideX.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("X-NumCols");
            newTableStructureNode.AppendChild(newDescNode);
            // Integers are written with the invariant culture, giving plain digits that
            // XmlConvert.ToInt32 accepts.
            txtDescriptionNode = xmlDoc.CreateTextNode(numericColumnsX.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("YActuatorMin");
            newTableStructureNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(actuatorMinY.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("YActuatorStride");
            newTableStructureNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(actuatorStrideY.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Y-NumRows");
            newTableStructureNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(numberRowsY.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("ZActuatorMin");
            newTableStructureNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(actuatorMinZ.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("ZActuatorStride");
            newTableStructureNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(actuatorStrideZ.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("Z-NumLayers");
            newTableStructureNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(numericLayersZ.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            var newCylinderImprintParamsNode =
                xmlDoc.CreateElement("CylinderImprintParams"); // create a new element node
            newTableParamsNode.AppendChild(newCylinderImprintParamsNode);

            newDescNode = xmlDoc.CreateElement("CylinderRadius-mm");
            newCylinderImprintParamsNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(cylinderRadius_mm.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("CylinderAxis");
            newCylinderImprintParamsNode.AppendChild(newDescNode);
            // Only an empty string is replaced with Y. A null value passes through and is written
            // with no text, which reads back as an empty string.
            txtDescriptionNode = xmlDoc.CreateTextNode(cylinderAxis == "" ? "Y" : cylinderAxis);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("CylinderOffset-mm");
            newCylinderImprintParamsNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(cylinderOffset_mm.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("CylinderSurface");
            newCylinderImprintParamsNode.AppendChild(newDescNode);
            // Same rule with None: an empty string becomes None, and null is written with no text.
            txtDescriptionNode = xmlDoc.CreateTextNode(cylinderSurface == "" ? "None" : cylinderSurface);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("XFieldOfView-mm");
            newCylinderImprintParamsNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(xFieldOfView_mm.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("YFieldOfView-mm");
            newCylinderImprintParamsNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(yFieldOfView_mm.ToString(CultureInfo.InvariantCulture));
            newDescNode.AppendChild(txtDescriptionNode);

            var newXAxisNode = xmlDoc.CreateElement("x-axis"); // create a new element node
            // DocumentElement is newDataNode, and the later newDataNode.AppendChild moves this
            // node rather than copying it, because AppendChild first removes a node from its
            // current parent. The x-axis element ends up once, after TableParams.
            xmlDoc.DocumentElement?.AppendChild(newXAxisNode);
            var xTxt = xmlDoc.CreateTextNode(axisXCorrectionDataString); // create a text node
            newXAxisNode.AppendChild(xTxt);
            newDataNode.AppendChild(newXAxisNode);

            var newYAxisNode = xmlDoc.CreateElement("y-axis"); // create a new element node
            // Same move-on-append as x-axis: y-axis ends up once, after x-axis.
            xmlDoc.DocumentElement?.AppendChild(newYAxisNode);
            var yTxt = xmlDoc.CreateTextNode(axisYCorrectionDataString); // create a text node
            newYAxisNode.AppendChild(yTxt);
            newDataNode.AppendChild(newYAxisNode);

            var newZAxisNode = xmlDoc.CreateElement("z-axis"); // create a new element node
            // z-axis likewise ends up once, after y-axis.
            xmlDoc.DocumentElement?.AppendChild(newZAxisNode);
            var zTxt = xmlDoc.CreateTextNode(axisZCorrectionDataString); // create a text node
            newZAxisNode.AppendChild(zTxt);
            newDataNode.AppendChild(newZAxisNode);

            var newSupplementalLayersNode = xmlDoc.CreateElement("SupplementalLayers"); // create a new element node
            // Attached now so the Layer is built in place. The final AppendChild on newDataNode
            // moves it to the end of Data, where it already sits.
            xmlDoc.DocumentElement?.AppendChild(newSupplementalLayersNode);

            var newLayerNode = xmlDoc.CreateElement("Layer"); // create a new element node
            newSupplementalLayersNode.AppendChild(newLayerNode);
            // ZOffset is the Layer's only attribute, so it sits in the first position that
            // Deserialize checks.
            newLayerNode.SetAttribute("ZOffset", supplementalLayerZOffset);

            // The supplemental axis elements reuse the main table's names. Deserialize tells them
            // apart only by their Layer parent.
            newDescNode = xmlDoc.CreateElement("x-axis");

            newLayerNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(axisXSupplementalLayerDataString);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("y-axis");
            newLayerNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(axisYSupplementalLayerDataString);
            newDescNode.AppendChild(txtDescriptionNode);

            newDescNode = xmlDoc.CreateElement("z-axis");
            newLayerNode.AppendChild(newDescNode);
            txtDescriptionNode = xmlDoc.CreateTextNode(axisZSupplementalLayerDataString);
            newDescNode.AppendChild(txtDescriptionNode);

            // Leaves SupplementalLayers as the last child of Data, after the three axis elements.
            newDataNode.AppendChild(newSupplementalLayersNode);

            // InnerXml includes the declaration, whose encoding label says utf-8. The returned
            // string itself is not encoded, so a caller writing it out picks the actual encoding.
            return xmlDoc.InnerXml;
        }

        /// <summary>
        /// Parses revision text with NumberStyles.Any in the invariant culture. Text that does not
        /// parse, including null, gives Version1000. NumberStyles.Any also allows a group
        /// separator, so "2,1" reads as 21 rather than 2.1, and it tolerates surrounding whitespace
        /// and an exponent.
        /// </summary>
        public static float GetRevision(string revision)
        {
            var dataValue = Version1000;
            // TryParse sets dataValue to 0 when it fails, so the fallback below returns
            // Version1000 explicitly instead of dataValue.
            if (float.TryParse(revision, NumberStyles.Any, CultureInfo.InvariantCulture, out dataValue))
            {
                return dataValue;
            }

            return Version1000;
        }
    }
}
