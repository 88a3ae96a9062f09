using System.Xml;
using WelveVex.ScanDevice.ScanInterface;


namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    /// <summary>
    ///     Represents information regarding the scanahead correction table format.
    /// </summary>
    internal class CorrectionTableConfigurationVM : DeviceConfigurationVM
    {
        /// <summary>
        /// The wrapped table is the baseline: it holds every setting this page does not show, and
        /// only UpdateData() or SaveToDisk() write through it.
        /// </summary>
        private CorrectionTable correctionTableConfigurationData;

        /// <summary>
        ///     Gets or sets the revision number of the correction table definition.
        /// </summary>
        public string Revision { get; set; }

        /// <summary>
        ///     Gets or sets the correction coefficient data for the X axes provided as a delimited string.
        /// </summary>
        public string XAxisData { get; set; }

        /// <summary>
        ///     Gets or sets the correction coefficient data for the Y axes provided as a delimited string.
        /// </summary>
        public string YAxisData { get; set; }

        /// <summary>
        ///     Gets or sets the correction coefficient data for the Z axes provided as a delimited string.
        /// </summary>
        public string ZAxisData { get; set; }

        /// <summary>
        ///     Gets or sets the scale of Xn.
        ///     This is the XX scale factor that produces Xn and is required
        ///     to scale X correctly for the control board.
        ///     X is normally scaled to fit within the +/- 32k integer range.
        ///     This factor is used to convert dimensionless X to Xn.
        ///     The set command refers to Xn not X to correspond to the values
        ///     used in cal and the correction header.
        ///     For non-XYZ16 cards Xn is replaced with X.
        ///     (for        SXXRTC this is the actuator units command (ActuatorUnits),
        ///     for SXXFPGA it is the actuator units field (ScaleFactorUnits).
        /// </summary>
        public float ScaleX { get; set; }

        /// <summary>
        ///     Gets or sets the scale of Yn.
        ///     This is the Y scale factor that produces Yn and is required
        ///     to scale Y correctly for the control board.
        /// </summary>
        public float ScaleY { get; set; }

        /// <summary>
        ///     Gets or sets the scale of Zn.
        ///     This is the Z scale factor that produces Zn and is required
        ///     to scale Z correctly for the control board.
        /// </summary>
        public float ScaleZ { get; set; }

        /// <summary>
        ///     Gets or sets the units of the actuators.
        ///     Set to DEF or blank for defaults that Cal produces.
        /// </summary>
        public string ActuatorUnits { get; set; }

        /// <summary>
        ///     Gets the category of this device configuration.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory
        {
            get
            {
                return ConfigurationCategory.CorrectionTable;
            }
        }

        /// <summary>
        ///     Gets the data provided from an XML representation of the correction table.
        /// </summary>
        public override string XmlData
        {
            get
            {
                return this.correctionTableConfigurationData.Serialize();
            }
        }

        /// <summary>
        ///     Used to initialize field data values.
        /// </summary>
        public override void InitializeVM()
        {
            // Copies the wrapped table into the editable fields. Edits stay local until
            // UpdateData() pushes them back, so Clone() and SaveCopyToDisk() can work on unapplied
            // values.
            this.Revision = correctionTableConfigurationData.Revision;

            this.ActuatorUnits = correctionTableConfigurationData.ActuatorUnits;
            this.XAxisData = correctionTableConfigurationData.AxisXCorrectionDataString;
            this.YAxisData = correctionTableConfigurationData.AxisYCorrectionDataString;
            this.ZAxisData = correctionTableConfigurationData.AxisZCorrectionDataString;
            this.ScaleX = correctionTableConfigurationData.ScaleFactorXX;
            this.ScaleY = correctionTableConfigurationData.ScaleFactorYY;
            this.ScaleZ = correctionTableConfigurationData.ScaleFactorZZ;

        }

        /// <summary>
        ///     Update the view data.
        /// </summary>
        public override void UpdateData()
        {
            // Writes the edited fields into the wrapped table itself, so the next read of XmlData
            // reflects the edits.
            this.UpdateData(correctionTableConfigurationData);
        }

        /// <summary>
        ///     Save the data to disk.
        /// </summary>
        /// <param name="fileName">The name of the file to created in SaveCopyToDisk().</param>
        internal override void SaveCopyToDisk(string fileName)
        {
            // A fresh table is filled from the edited fields plus the wrapped table's other
            // settings, so the copy holds the pending edits while the wrapped table stays as it
            // was.
            CorrectionTable savingCorrectionTableConfigData = new CorrectionTable();
            this.UpdateData(savingCorrectionTableConfigData);
            SaveToDisk( fileName,savingCorrectionTableConfigData);
        }

        /// <summary>
        ///     Save the data to disk.
        /// </summary>
        /// <param name="fileName">The name of the file to created in SaveToDisk().</param>
        internal override void SaveToDisk(string fileName)
        {
            // This writes the wrapped table as it stands; edits not yet applied through
            // UpdateData() are not included, unlike SaveCopyToDisk().
            SaveToDisk( fileName,this.correctionTableConfigurationData);
        }

        /// <summary>
        /// Returns a copy of this view model.
        /// </summary>
        /// <returns></returns>
        internal override DeviceConfigurationVM Clone()
        {
            // The clone shares the same wrapped table rather than a copy, so UpdateData() on
            // either view model changes the data both see.
            return new CorrectionTableConfigurationVM(this.correctionTableConfigurationData)
            {
                Revision = Revision,
                ActuatorUnits = ActuatorUnits,
                XAxisData = XAxisData,
                YAxisData = YAxisData,
                ZAxisData = ZAxisData,
                ScaleX = ScaleX,
                ScaleY = ScaleY,
                ScaleZ = ScaleZ,
            };
        }

        /// <summary>
        ///     Initializes a new instance of the view model for the given correction table.
        /// </summary>
        /// <param name="correctionTableConfiguration">The correction table data.</param>
        public CorrectionTableConfigurationVM(CorrectionTable correctionTableConfiguration)
        {
            this.correctionTableConfigurationData = correctionTableConfiguration;
        }

        /// <summary>
        ///     Writes the edited values into the target table and carries over all
        ///     remaining settings from the current correction table.
        /// </summary>
        /// <param name="target">The correction table to fill.</param>
        private void UpdateData(CorrectionTable target)
        {
            // The revision, the actuator units, the three axis strings and the three diagonal
            // scale factors come from the view model; every other field is carried over from the
            // wrapped table.
            CorrectionTable source = this.correctionTableConfigurationData;

            target.Revision = this.Revision;

            target.AxisXCorrectionDataString = this.XAxisData;
            target.AxisYCorrectionDataString = this.YAxisData;
            target.AxisZCorrectionDataString = this.ZAxisData;
            target.ScaleFactorXX = this.ScaleX;
            target.ScaleFactorYY = this.ScaleY;
            target.ScaleFactorZZ = this.ScaleZ;

            // When target and source are the same object, as in UpdateData(), these assignments
            // leave the values unchanged. A setting added to CorrectionTable but not listed here
            // is lost from copies made by SaveCopyToDisk().
            target.Description = source.Description;
            target.SourceScanHeadId = source.SourceScanHeadId;
            target.SourceLensId = source.SourceLensId;
            target.SourceLensSpacerId = source.SourceLensSpacerId;
            target.TableRevision = source.TableRevision;
            target.TableCreationDate = source.TableCreationDate;
            target.HeadType = source.HeadType;
            target.ThirdAxisPresent = source.ThirdAxisPresent;
            target.PreserveCalFactors = source.PreserveCalFactors;
            target.CalibrateRectangularField = source.CalibrateRectangularField;
            target.TableDataHasBeenCorrectedFromDesign = source.TableDataHasBeenCorrectedFromDesign;
            target.ActuatorUnits = this.ActuatorUnits;
            target.RtcCompatibleFormat = source.RtcCompatibleFormat;
            target.Mirrors = source.Mirrors;
            target.Lens = source.Lens;
            target.DistortionFactor = source.DistortionFactor;
            target.PincushionFactor = source.PincushionFactor;
            target.GalvoMechanicalHalfAngleDegX = source.GalvoMechanicalHalfAngleDegX;
            target.GalvoMechanicalHalfAngleDegY = source.GalvoMechanicalHalfAngleDegY;
            target.MirrorDistXToYUnitsMM = source.MirrorDistXToYUnitsMM;
            target.MirrorToRefSurfaceDistYUnitsMM = source.MirrorToRefSurfaceDistYUnitsMM;
            target.RefSurfaceToWorkSurfaceDistMM = source.RefSurfaceToWorkSurfaceDistMM;
            target.LensFocalLengthMM = source.LensFocalLengthMM;
            target.LensMaxMechanicalHalfAngleDeg = source.LensMaxMechanicalHalfAngleDeg;
            target.XMirrorToObjectiveDistMM = source.XMirrorToObjectiveDistMM;
            target.E1E2SpacingMM = source.E1E2SpacingMM;
            target.DfmPositionFromHomeMM = source.DfmPositionFromHomeMM;
            target.CalFactorCoefficientsZ = source.CalFactorCoefficientsZ;
            target.CoefficientsE1E2 = source.CoefficientsE1E2;

            // Off-diagonal scale factors are not editable here and are always taken from the
            // source.
            target.ScaleFactorYX = source.ScaleFactorYX;
            target.ScaleFactorZX = source.ScaleFactorZX;
            target.ScaleFactorDX = source.ScaleFactorDX;
            target.ScaleFactorXy = source.ScaleFactorXy;
            target.ScaleFactorZY = source.ScaleFactorZY;
            target.ScaleFactorDY = source.ScaleFactorDY;
            target.ScaleFactorXZ = source.ScaleFactorXZ;
            target.ScaleFactorYZ = source.ScaleFactorYZ;
            target.ScaleFactorDZ = source.ScaleFactorDZ;

            // Grid geometry is carried over unchanged, while the axis data strings above may be
            // edited; nothing here checks that the edited data still fits these column, row and
            // layer counts.
            target.ActuatorMinX = source.ActuatorMinX;
            target.ActuatorStrideX = source.ActuatorStrideX;
            target.NumericColumnsX = source.NumericColumnsX;
            target.ActuatorMinY = source.ActuatorMinY;
            target.ActuatorStrideY = source.ActuatorStrideY;
            target.NumberRowsY = source.NumberRowsY;
            target.ActuatorMinZ = source.ActuatorMinZ;
            target.ActuatorStrideZ = source.ActuatorStrideZ;
            target.NumericLayersZ = source.NumericLayersZ;
        }

        /// <summary>
        ///     Writes the serialized correction table to the given file.
        /// </summary>
        /// <param name="fileName">The name of the file to write.</param>
        /// <param name="savingCorrectionTableConfigData">The correction table to save.</param>
        private static void SaveToDisk(string fileName, CorrectionTable savingCorrectionTableConfigData)
        {
            // Setting InnerXml parses the serialized text, so a malformed result throws before
            // anything is written to the file.
            XmlDocument xmlDocument = new XmlDocument();
            xmlDocument.InnerXml = savingCorrectionTableConfigData.Serialize();
            TextFieldValidator.WriteXmlDocToFile(fileName, xmlDocument);
        }
    }
}
