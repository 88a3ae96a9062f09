/*
 * Edits a scan head correction table through flat properties. InitializeVM copies eight editable
 * fields out of the held table, the properties carry user edits, and UpdateData writes them back.
 * UpdateObject is the single write path: it fills a target table from the edited properties, plus
 * every other field taken from the held table. This lets the same code write in place or build a
 * detached copy. CheckExternalXmlFile and ExportToFile differ only in whether that detached copy
 * or the held table is written out as XML. XmlData always serializes the held table, so it shows
 * edits only after UpdateData.
 */
using System.Xml;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModels
{
    internal class CorrectionTableVM : DeviceConfigurationVM
    {
        /// <summary>
        /// Held by reference and shared with any clone, since BuildClone passes this same object to
        /// the new view model.
        /// </summary>
        private CorrectionTable _correctionTable;
        private string _revision;
        private string _xAxisData;
        private string _yAxisData;
        private string _zAxisData;
        /// <summary>
        /// Edited copies of the table's ScaleFactorXX, ScaleFactorYY and ScaleFactorZZ. The
        /// off-diagonal scale factors are not editable here and pass through UpdateObject
        /// unchanged.
        /// </summary>
        private float _scaleX;
        private float _scaleY;
        private float _scaleZ;
        private string _actuatorUnits;

        /// <summary>
        /// Stores the table only. The properties stay null or zero until InitializeVM runs, and
        /// calling UpdateData before that writes those defaults into the table.
        /// </summary>
        public CorrectionTableVM(CorrectionTable correctionTable)
        {
            _correctionTable = correctionTable;
        }

        public string Revision
        {
            get => _revision;
            set => _revision = value;
        }

        public string XAxisData
        {
            get => _xAxisData;
            set => _xAxisData = value;
        }

        public string YAxisData
        {
            get => _yAxisData;
            set => _yAxisData = value;
        }

        public string ZAxisData
        {
            get => _zAxisData;
            set => _zAxisData = value;
        }

        public float ScaleX
        {
            get => _scaleX;
            set => _scaleX = value;
        }

        public float ScaleY
        {
            get => _scaleY;
            set => _scaleY = value;
        }

        public float ScaleZ
        {
            get => _scaleZ;
            set => _scaleZ = value;
        }

        public string ActuatorUnits
        {
            get => _actuatorUnits;
            set => _actuatorUnits = value;
        }

        /// <summary>
        /// Getter-only override; the base setter still exists and ignores assignments.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory => ConfigurationCategory.CorrectionTable;

        public override string XmlData => _correctionTable.Serialize();

        /// <summary>
        /// Loads the editable fields from the table and overwrites any pending edits.
        /// </summary>
        public override void InitializeVM()
        {
            Revision = _correctionTable.Revision;
            ActuatorUnits = _correctionTable.ActuatorUnits;
            XAxisData = _correctionTable.AxisXCorrectionDataString;
            YAxisData = _correctionTable.AxisYCorrectionDataString;
            ZAxisData = _correctionTable.AxisZCorrectionDataString;
            ScaleX = _correctionTable.ScaleFactorXX;
            ScaleY = _correctionTable.ScaleFactorYY;
            ScaleZ = _correctionTable.ScaleFactorZZ;
        }

        public override void UpdateData()
        {
            // Applies the edits to the held table in place; nothing is written to disk here.
            UpdateObject(_correctionTable);
        }

        /// <summary>
        /// Writes the pending edits to filePath without applying them. It fills a new table from
        /// the current edits and the held table's other fields, leaving the held table untouched.
        /// </summary>
        internal override void CheckExternalXmlFile(string filePath)
        {
            var tmpCorrTable = new CorrectionTable();
            UpdateObject(tmpCorrTable);
            SerializeObject(filePath, tmpCorrTable);
        }

        /// <summary>
        /// Writes the held table as it stands, so edits not yet applied by UpdateData are left out
        /// of the file.
        /// </summary>
        internal override void ExportToFile(string filePath)
        {
            SerializeObject(filePath, _correctionTable);
        }

        /// <summary>
        /// Copies the edited values into a new view model that wraps the same table, so UpdateData
        /// on either one writes into that one shared table.
        /// </summary>
        internal override DeviceConfigurationVM BuildClone()
        {
            return new CorrectionTableVM(_correctionTable)
            {
                Revision = Revision,
                ActuatorUnits = ActuatorUnits,
                XAxisData = XAxisData,
                YAxisData = YAxisData,
                ZAxisData = ZAxisData,
                ScaleX = ScaleX,
                ScaleY = ScaleY,
                ScaleZ = ScaleZ
            };
        }

        /// <summary>
        /// When the target is the held table, the lines copying from _correctionTable assign each
        /// field to itself, so only the edited fields change. When the target is a new table, those
        /// lines carry every other field across. For example, with ScaleX edited to 1.25,
        /// ScaleFactorXX becomes 1.25 while ScaleFactorYX keeps the held table's value.
        /// </summary>
        private void UpdateObject(CorrectionTable correctionTable)
        {
            correctionTable.Revision = Revision;
            correctionTable.AxisXCorrectionDataString = XAxisData;
            correctionTable.AxisYCorrectionDataString = YAxisData;
            correctionTable.AxisZCorrectionDataString = ZAxisData;
            correctionTable.ScaleFactorXX = ScaleX;
            correctionTable.ScaleFactorYY = ScaleY;
            correctionTable.ScaleFactorZZ = ScaleZ;
            correctionTable.Description = _correctionTable.Description;
            correctionTable.SourceScanHeadId = _correctionTable.SourceScanHeadId;
            correctionTable.SourceLensId = _correctionTable.SourceLensId;
            correctionTable.SourceLensSpacerId = _correctionTable.SourceLensSpacerId;
            correctionTable.TableRevision = _correctionTable.TableRevision;
            correctionTable.TableCreationDate = _correctionTable.TableCreationDate;
            correctionTable.HeadType = _correctionTable.HeadType;
            correctionTable.ThirdAxisPresent = _correctionTable.ThirdAxisPresent;
            correctionTable.PreserveCalFactors = _correctionTable.PreserveCalFactors;
            correctionTable.CalibrateRectangularField = _correctionTable.CalibrateRectangularField;
            correctionTable.TableDataHasBeenCorrectedFromDesign = _correctionTable.TableDataHasBeenCorrectedFromDesign;
            // ActuatorUnits comes from the ActuatorUnits property, so edits
            // made to that property are written back.
            correctionTable.ActuatorUnits = ActuatorUnits;
            correctionTable.RtcCompatibleFormat = _correctionTable.RtcCompatibleFormat;
            correctionTable.Mirrors = _correctionTable.Mirrors;
            correctionTable.Lens = _correctionTable.Lens;
            correctionTable.DistortionFactor = _correctionTable.DistortionFactor;
            correctionTable.PincushionFactor = _correctionTable.PincushionFactor;
            correctionTable.GalvoMechanicalHalfAngleDegX = _correctionTable.GalvoMechanicalHalfAngleDegX;
            correctionTable.GalvoMechanicalHalfAngleDegY = _correctionTable.GalvoMechanicalHalfAngleDegY;
            correctionTable.MirrorDistXToYUnitsMM = _correctionTable.MirrorDistXToYUnitsMM;
            correctionTable.MirrorToRefSurfaceDistYUnitsMM = _correctionTable.MirrorToRefSurfaceDistYUnitsMM;
            correctionTable.RefSurfaceToWorkSurfaceDistMM = _correctionTable.RefSurfaceToWorkSurfaceDistMM;
            correctionTable.LensFocalLengthMM = _correctionTable.LensFocalLengthMM;
            correctionTable.LensMaxMechanicalHalfAngleDeg = _correctionTable.LensMaxMechanicalHalfAngleDeg;
            correctionTable.XMirrorToObjectiveDistMM = _correctionTable.XMirrorToObjectiveDistMM;
            correctionTable.E1E2SpacingMM = _correctionTable.E1E2SpacingMM;
            correctionTable.DfmPositionFromHomeMM = _correctionTable.DfmPositionFromHomeMM;
            correctionTable.CalFactorCoefficientsZ = _correctionTable.CalFactorCoefficientsZ;
            correctionTable.CoefficientsE1E2 = _correctionTable.CoefficientsE1E2;
            correctionTable.ScaleFactorYX = _correctionTable.ScaleFactorYX;
            correctionTable.ScaleFactorZX = _correctionTable.ScaleFactorZX;
            correctionTable.ScaleFactorDX = _correctionTable.ScaleFactorDX;
            correctionTable.ScaleFactorXy = _correctionTable.ScaleFactorXy;
            correctionTable.ScaleFactorZY = _correctionTable.ScaleFactorZY;
            correctionTable.ScaleFactorDY = _correctionTable.ScaleFactorDY;
            correctionTable.ScaleFactorXZ = _correctionTable.ScaleFactorXZ;
            correctionTable.ScaleFactorYZ = _correctionTable.ScaleFactorYZ;
            correctionTable.ScaleFactorDZ = _correctionTable.ScaleFactorDZ;
            correctionTable.ActuatorMinX = _correctionTable.ActuatorMinX;
            correctionTable.ActuatorStrideX = _correctionTable.ActuatorStrideX;
            correctionTable.NumericColumnsX = _correctionTable.NumericColumnsX;
            correctionTable.ActuatorMinY = _correctionTable.ActuatorMinY;
            correctionTable.ActuatorStrideY = _correctionTable.ActuatorStrideY;
            correctionTable.NumberRowsY = _correctionTable.NumberRowsY;
            correctionTable.ActuatorMinZ = _correctionTable.ActuatorMinZ;
            correctionTable.ActuatorStrideZ = _correctionTable.ActuatorStrideZ;
            correctionTable.NumericLayersZ = _correctionTable.NumericLayersZ;
        }

        /// <summary>
        /// Setting InnerXml parses the serialized text, so malformed output throws XmlException
        /// before anything is written to filePath.
        /// </summary>
        private static void SerializeObject(string filePath, CorrectionTable correctionTable)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = correctionTable.Serialize();
            TextFieldValidator.WriteXmlDocToFile(filePath, xmlDoc);
        }
    }
}
