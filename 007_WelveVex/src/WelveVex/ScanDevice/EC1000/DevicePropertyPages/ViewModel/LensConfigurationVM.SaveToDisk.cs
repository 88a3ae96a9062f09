using System.Xml;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    /// <summary>
    /// config control view model.
    /// </summary>
    internal class LensConfigurationVM : DeviceConfigurationVM
    {
        /// <summary>
        /// Configured lens data.
        /// </summary>
        private LensConfiguration lensConfigurationData;

        #region Properties used in EG1000ConfigControl
        /// <summary>
        /// Gets or sets Lens name.
        /// </summary>
        public string LensName { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether Calibration indicator used.
        /// </summary>
        public bool CalibrationIndicator { get; set; }

        /// <summary>
        /// Gets or sets X k factor.
        /// </summary>
        public float XKFactor { get; set; }

        /// <summary>
        /// Gets or sets Y k factor.
        /// </summary>
        public float YKFactor { get; set; }

        /// <summary>
        /// Gets or sets Z k factor.
        /// </summary>
        public float ZKFactor { get; set; }

        /// <summary>
        /// Gets or sets Lens Focal length.
        /// </summary>
        public uint FocalLength { get; set; }

        /// <summary>
        /// Gets or sets Lens Aperture.
        /// </summary>
        public uint Apeture { get; set; }

        /// <summary>
        /// Gets or sets Z mode.
        /// </summary>
        public ZMode ZModeType { get; set; }

        /// <summary>
        /// Gets or sets Table 1 X offset.
        /// </summary>
        public int Table1XOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 1 Y offset.
        /// </summary>
        public int Table1YOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 1 Z offset.
        /// </summary>
        public int Table1ZOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 1 X gain.
        /// </summary>
        public float Table1XGain { get; set; }

        /// <summary>
        /// Gets or sets Table 1 Y gain.
        /// </summary>
        public float Table1YGain { get; set; }

        /// <summary>
        /// Gets or sets Table 1 Rotation value.
        /// </summary>
        public float Table1Rotation { get; set; }

        /// <summary>
        /// Gets or sets Table 2 X offset.
        /// </summary>
        public int Table2XOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 2 Y offset.
        /// </summary>
        public int Table2YOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 2 Z offset.
        /// </summary>
        public int Table2ZOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 2 X gain.
        /// </summary>
        public float Table2XGain { get; set; }

        /// <summary>
        /// Gets or sets Table 2 Y gain.
        /// </summary>
        public float Table2YGain { get; set; }

        /// <summary>
        /// Gets or sets Table 2 Rotation value.
        /// </summary>
        public float Table2Rotation { get; set; }

        /// <summary>
        /// Gets or sets Table 3 X offset.
        /// </summary>
        public int Table3XOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 3 Y offset.
        /// </summary>
        public int Table3YOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 3 Z offset.
        /// </summary>
        public int Table3ZOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 3 X gain.
        /// </summary>
        public float Table3XGain { get; set; }

        /// <summary>
        /// Gets or sets Table 3 Y gain.
        /// </summary>
        public float Table3YGain { get; set; }

        /// <summary>
        /// Gets or sets Table 3 Rotation value.
        /// </summary>
        public float Table3Rotation { get; set; }

        /// <summary>
        /// Gets or sets Table 4 X offset.
        /// </summary>
        public int Table4XOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 4 Y offset.
        /// </summary>
        public int Table4YOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 4 Z offset.
        /// </summary>
        public int Table4ZOffset { get; set; }

        /// <summary>
        /// Gets or sets Table 4 X gain.
        /// </summary>
        public float Table4XGain { get; set; }

        /// <summary>
        /// Gets or sets Table 4 Y gain.
        /// </summary>
        public float Table4YGain { get; set; }

        /// <summary>
        /// Gets or sets Table 4 Rotation value.
        /// </summary>
        public float Table4Rotation { get; set; }
        #endregion

        /// <summary>
        /// Gets the ConfigurationCategory value.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory
        {
            // Identifies this page as the lens page among the device configuration view models.
            get { return ConfigurationCategory.LensConfiguration; }
        }

        /// <summary>
        /// Gets the XML data for the Config view model
        /// </summary>
        public override string XmlData
        {
            get
            {
                // Serializes the stored configuration object, so edits made in the view appear
                // here only after UpdateData() has run.
                return this.lensConfigurationData.Serialize();
            }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="LensConfigurationVM"/> class.
        /// </summary>
        /// <param name="lensConfiguration">The lens configuration.</param>
        public LensConfigurationVM(LensConfiguration lensConfiguration)
        {
            // Keeps the caller's instance without copying it, so UpdateData() changes that same
            // object.
            this.lensConfigurationData = lensConfiguration;
        }

        /// <summary>
        /// Gets called when the corresponding configuration data is initialized.
        /// </summary>
        public override void InitializeVM()
        {
            // UpdateData(LensConfiguration) must write back each property assigned here, or a load
            // and save would lose that field.
            this.LensName = this.lensConfigurationData.LensName;
            this.CalibrationIndicator = this.lensConfigurationData.CalibrationIndicator;
            this.XKFactor = this.lensConfigurationData.XKFactor;
            this.YKFactor = this.lensConfigurationData.YKFactor;
            this.ZKFactor = this.lensConfigurationData.ZKFactor;
            this.FocalLength = this.lensConfigurationData.FocalLength;
            // The view property is spelled Apeture, while the data field is Aperture. Both names
            // are used as they stand.
            this.Apeture = this.lensConfigurationData.Aperture;
            this.ZModeType = this.lensConfigurationData.ZMode;
            this.Table1XOffset = this.lensConfigurationData.Table1XOffset;
            this.Table1YOffset = this.lensConfigurationData.Table1YOffset;
            this.Table1ZOffset = this.lensConfigurationData.Table1ZOffset;
            this.Table1XGain = this.lensConfigurationData.Table1XGain;
            this.Table1YGain = this.lensConfigurationData.Table1YGain;
            this.Table1Rotation = this.lensConfigurationData.Table1Rotation;
            this.Table2XOffset = this.lensConfigurationData.Table2XOffset;
            this.Table2YOffset = this.lensConfigurationData.Table2YOffset;
            this.Table2ZOffset = this.lensConfigurationData.Table2ZOffset;
            this.Table2XGain = this.lensConfigurationData.Table2XGain;
            this.Table2YGain = this.lensConfigurationData.Table2YGain;
            this.Table2Rotation = this.lensConfigurationData.Table2Rotation;
            this.Table3XOffset = this.lensConfigurationData.Table3XOffset;
            this.Table3YOffset = this.lensConfigurationData.Table3YOffset;
            this.Table3ZOffset = this.lensConfigurationData.Table3ZOffset;
            this.Table3XGain = this.lensConfigurationData.Table3XGain;
            this.Table3YGain = this.lensConfigurationData.Table3YGain;
            this.Table3Rotation = this.lensConfigurationData.Table3Rotation;
            this.Table4XOffset = this.lensConfigurationData.Table4XOffset;
            this.Table4YOffset = this.lensConfigurationData.Table4YOffset;
            this.Table4ZOffset = this.lensConfigurationData.Table4ZOffset;
            this.Table4XGain = this.lensConfigurationData.Table4XGain;
            this.Table4YGain = this.lensConfigurationData.Table4YGain;
            this.Table4Rotation = this.lensConfigurationData.Table4Rotation;
        }

        /// <summary>
        /// Gets called before the corresponding configuration data is to be saved.
        /// </summary>
        public override void UpdateData()
        {
            // Writes into the instance given to the constructor, which XmlData and
            // SaveToDisk(string) both read.
            this.UpdateData(this.lensConfigurationData);
        }

        /// <summary>
        /// To save a copy of the current configured data.
        /// This is being used when we save a copy as another configuration.
        /// </summary>
        /// <param name="fileName">Target configuration file name.</param>
        internal override void SaveCopyToDisk(string fileName)
        {
            // Filling a fresh configuration leaves the stored instance untouched when a copy is
            // saved under another name.
            LensConfiguration newLensConfigData = new LensConfiguration();
            this.UpdateData(newLensConfigData);
            SaveToDisk(fileName, newLensConfigData);
        }

        /// <summary>
        /// To save current configured data
        /// </summary>
        /// <param name="fileName">Target configuration file name.</param>
        internal override void SaveToDisk(string fileName)
        {
            SaveToDisk(fileName, this.lensConfigurationData);
        }

        /// <summary>
        /// clones the view model into a new view model.
        /// This is needed when you create a new Device.
        /// </summary>
        /// <returns> A new view model.</returns>
        internal override DeviceConfigurationVM Clone()
        {
            // The clone wraps its own configuration object filled from this view model, so later
            // edits on one view model do not show on the other.
            LensConfiguration clonedLensConfigData = new LensConfiguration();
            this.UpdateData(clonedLensConfigData);
            return new LensConfigurationVM(clonedLensConfigData)
            {
                LensName = this.LensName,
                CalibrationIndicator = this.CalibrationIndicator,
                XKFactor = this.XKFactor,
                YKFactor = this.YKFactor,
                ZKFactor = this.ZKFactor,
                FocalLength = this.FocalLength,
                Apeture = this.Apeture,
                ZModeType = this.ZModeType,
                Table1XOffset = this.Table1XOffset,
                Table1YOffset = this.Table1YOffset,
                Table1ZOffset = this.Table1ZOffset,
                Table1XGain = this.Table1XGain,
                Table1YGain = this.Table1YGain,
                Table1Rotation = this.Table1Rotation,
                Table2XOffset = this.Table2XOffset,
                Table2YOffset = this.Table2YOffset,
                Table2ZOffset = this.Table2ZOffset,
                Table2XGain = this.Table2XGain,
                Table2YGain = this.Table2YGain,
                Table2Rotation = this.Table2Rotation,
                Table3XOffset = this.Table3XOffset,
                Table3YOffset = this.Table3YOffset,
                Table3ZOffset = this.Table3ZOffset,
                Table3XGain = this.Table3XGain,
                Table3YGain = this.Table3YGain,
                Table3Rotation = this.Table3Rotation,
                Table4XOffset = this.Table4XOffset,
                Table4YOffset = this.Table4YOffset,
                Table4ZOffset = this.Table4ZOffset,
                Table4XGain = this.Table4XGain,
                Table4YGain = this.Table4YGain,
                Table4Rotation = this.Table4Rotation
            };
        }

        /// <summary>
        /// Updating lens configuration data from the view.
        /// </summary>
        /// <param name="lensConfigData">Lens configuration data.</param>
        private void UpdateData(LensConfiguration lensConfigData)
        {
            lensConfigData.LensName = this.LensName;
            lensConfigData.CalibrationIndicator = this.CalibrationIndicator;
            lensConfigData.XKFactor = this.XKFactor;
            lensConfigData.YKFactor = this.YKFactor;
            lensConfigData.ZKFactor = this.ZKFactor;
            lensConfigData.FocalLength = this.FocalLength;
            lensConfigData.Aperture = this.Apeture;
            lensConfigData.ZMode = this.ZModeType;
            lensConfigData.Table1XOffset = this.Table1XOffset;
            lensConfigData.Table1YOffset = this.Table1YOffset;
            lensConfigData.Table1ZOffset = this.Table1ZOffset;
            lensConfigData.Table1XGain = this.Table1XGain;
            lensConfigData.Table1YGain = this.Table1YGain;
            lensConfigData.Table1Rotation = this.Table1Rotation;
            lensConfigData.Table2XOffset = this.Table2XOffset;
            lensConfigData.Table2YOffset = this.Table2YOffset;
            lensConfigData.Table2ZOffset = this.Table2ZOffset;
            lensConfigData.Table2XGain = this.Table2XGain;
            lensConfigData.Table2YGain = this.Table2YGain;
            lensConfigData.Table2Rotation = this.Table2Rotation;
            lensConfigData.Table3XOffset = this.Table3XOffset;
            lensConfigData.Table3YOffset = this.Table3YOffset;
            lensConfigData.Table3ZOffset = this.Table3ZOffset;
            lensConfigData.Table3XGain = this.Table3XGain;
            lensConfigData.Table3YGain = this.Table3YGain;
            lensConfigData.Table3Rotation = this.Table3Rotation;
            lensConfigData.Table4XOffset = this.Table4XOffset;
            lensConfigData.Table4YOffset = this.Table4YOffset;
            lensConfigData.Table4ZOffset = this.Table4ZOffset;
            lensConfigData.Table4XGain = this.Table4XGain;
            lensConfigData.Table4YGain = this.Table4YGain;
            lensConfigData.Table4Rotation = this.Table4Rotation;
        }

        /// <summary>
        /// Saves the lens configuration in the speciifed file.
        /// </summary>
        /// <param name="fileName">File name for saving lens configuration xml.</param>
        /// <param name="savingLensConfigData">Specifies what lens configuration data to persist.</param>
        private static void SaveToDisk(string fileName, LensConfiguration savingLensConfigData)
        {
            // Parsing through an XmlDocument makes malformed serialized text throw XmlException
            // here, before anything reaches the file.
            XmlDocument lensConfigData = new XmlDocument();
            lensConfigData.InnerXml = savingLensConfigData.Serialize();
            TextFieldValidator.WriteXmlDocToFile(fileName, lensConfigData);
        }
    }
}
