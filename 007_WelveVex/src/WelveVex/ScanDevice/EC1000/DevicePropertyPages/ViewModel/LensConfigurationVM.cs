/*
 * Holds an editable copy of a lens configuration for a device property page and moves it between a
 * LensConfiguration model, the view model's own fields and XML files. InitializeVM pulls the
 * model's values into the fields, the property setters change only those fields, and UpdateData
 * pushes them back into the wrapped model through CopyTo. XmlData and SaveToFile serialize the
 * wrapped model, so they show edits only after UpdateData has run. SaveEditedToFile and Clone
 * instead build a fresh LensConfiguration from the current fields, leaving the wrapped model as it
 * was.
 */
using WelveVex.ScanDevice.EC1000;
using System.Xml;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    internal class LensConfigurationVM : DeviceConfigurationVM
    {
        #region Fields
        /// <summary>
        /// The wrapped model, set once by the constructor and never replaced. InitializeVM reads
        /// from it, UpdateData writes into it, and XmlData and SaveToFile serialize it directly.
        /// </summary>
        private LensConfiguration lensConfiguration;
        /// <summary>
        /// The fields below are the working values the page edits. They stay at their C# defaults
        /// (null name, false, zero numbers, default ZMode) until InitializeVM copies the model in.
        /// </summary>
        private string lensName;
        private bool calibrationIndicator;
        private float xKFactor;
        private float yKFactor;
        private float zKFactor;
        private uint focalLength;
        /// <summary>
        /// Spelled apeture here and in the Apeture property, but mapped to the model's Aperture
        /// property in both InitializeVM and CopyTo.
        /// </summary>
        private uint apeture;
        private ZMode zModeType;
        /// <summary>
        /// The same six values repeat for tables 1 to 4: X, Y and Z offsets as int, X and Y gain
        /// and rotation as float. InitializeVM, CopyTo and Clone each list every one of them, so a
        /// new value must be added in all three places or it will be lost in that direction.
        /// </summary>
        private int table1XOffset;
        private int table1YOffset;
        private int table1ZOffset;
        private float table1XGain;
        private float table1YGain;
        private float table1Rotation;
        private int table2XOffset;
        private int table2YOffset;
        private int table2ZOffset;
        private float table2XGain;
        private float table2YGain;
        private float table2Rotation;
        private int table3XOffset;
        private int table3YOffset;
        private int table3ZOffset;
        private float table3XGain;
        private float table3YGain;
        private float table3Rotation;
        private int table4XOffset;
        private int table4YOffset;
        private int table4ZOffset;
        private float table4XGain;
        private float table4YGain;
        private float table4Rotation;
        #endregion

        #region Constructor
        /// <summary>
        /// Stores the reference only and copies no values, so the caller must call InitializeVM
        /// before the properties reflect the model. A null configuration is accepted here but makes
        /// InitializeVM, UpdateData, SaveToFile and XmlData throw NullReferenceException later.
        /// </summary>
        public LensConfigurationVM(LensConfiguration configuration)
        {
            lensConfiguration = configuration;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Each property setter stores the value in its field and does nothing more: it raises no
        /// change notification, does no range check and leaves the model untouched, so any float or
        /// uint is accepted until it reaches the model.
        /// </summary>
        public string LensName
        {
            get
            {
                return lensName;
            }
            set
            {
                lensName = value;
            }
        }
        public bool CalibrationIndicator
        {
            get
            {
                return calibrationIndicator;
            }
            set
            {
                calibrationIndicator = value;
            }
        }
        public float XKFactor
        {
            get
            {
                return xKFactor;
            }
            set
            {
                xKFactor = value;
            }
        }
        public float YKFactor
        {
            get
            {
                return yKFactor;
            }
            set
            {
                yKFactor = value;
            }
        }
        public float ZKFactor
        {
            get
            {
                return zKFactor;
            }
            set
            {
                zKFactor = value;
            }
        }
        public uint FocalLength
        {
            get
            {
                return focalLength;
            }
            set
            {
                focalLength = value;
            }
        }
        public uint Apeture
        {
            get
            {
                return apeture;
            }
            set
            {
                apeture = value;
            }
        }
        /// <summary>
        /// Carries the model's ZMode value unchanged in both directions; no mapping or validation
        /// is applied.
        /// </summary>
        public ZMode ZModeType
        {
            get
            {
                return zModeType;
            }
            set
            {
                zModeType = value;
            }
        }
        public int Table1XOffset
        {
            get
            {
                return table1XOffset;
            }
            set
            {
                table1XOffset = value;
            }
        }
        public int Table1YOffset
        {
            get
            {
                return table1YOffset;
            }
            set
            {
                table1YOffset = value;
            }
        }
        public int Table1ZOffset
        {
            get
            {
                return table1ZOffset;
            }
            set
            {
                table1ZOffset = value;
            }
        }
        public float Table1XGain
        {
            get
            {
                return table1XGain;
            }
            set
            {
                table1XGain = value;
            }
        }
        public float Table1YGain
        {
            get
            {
                return table1YGain;
            }
            set
            {
                table1YGain = value;
            }
        }
        public float Table1Rotation
        {
            get
            {
                return table1Rotation;
            }
            set
            {
                table1Rotation = value;
            }
        }
        public int Table2XOffset
        {
            get
            {
                return table2XOffset;
            }
            set
            {
                table2XOffset = value;
            }
        }
        public int Table2YOffset
        {
            get
            {
                return table2YOffset;
            }
            set
            {
                table2YOffset = value;
            }
        }
        public int Table2ZOffset
        {
            get
            {
                return table2ZOffset;
            }
            set
            {
                table2ZOffset = value;
            }
        }
        public float Table2XGain
        {
            get
            {
                return table2XGain;
            }
            set
            {
                table2XGain = value;
            }
        }
        public float Table2YGain
        {
            get
            {
                return table2YGain;
            }
            set
            {
                table2YGain = value;
            }
        }
        public float Table2Rotation
        {
            get
            {
                return table2Rotation;
            }
            set
            {
                table2Rotation = value;
            }
        }
        public int Table3XOffset
        {
            get
            {
                return table3XOffset;
            }
            set
            {
                table3XOffset = value;
            }
        }
        public int Table3YOffset
        {
            get
            {
                return table3YOffset;
            }
            set
            {
                table3YOffset = value;
            }
        }
        public int Table3ZOffset
        {
            get
            {
                return table3ZOffset;
            }
            set
            {
                table3ZOffset = value;
            }
        }
        public float Table3XGain
        {
            get
            {
                return table3XGain;
            }
            set
            {
                table3XGain = value;
            }
        }
        public float Table3YGain
        {
            get
            {
                return table3YGain;
            }
            set
            {
                table3YGain = value;
            }
        }
        public float Table3Rotation
        {
            get
            {
                return table3Rotation;
            }
            set
            {
                table3Rotation = value;
            }
        }
        public int Table4XOffset
        {
            get
            {
                return table4XOffset;
            }
            set
            {
                table4XOffset = value;
            }
        }
        public int Table4YOffset
        {
            get
            {
                return table4YOffset;
            }
            set
            {
                table4YOffset = value;
            }
        }
        public int Table4ZOffset
        {
            get
            {
                return table4ZOffset;
            }
            set
            {
                table4ZOffset = value;
            }
        }
        public float Table4XGain
        {
            get
            {
                return table4XGain;
            }
            set
            {
                table4XGain = value;
            }
        }
        public float Table4YGain
        {
            get
            {
                return table4YGain;
            }
            set
            {
                table4YGain = value;
            }
        }
        public float Table4Rotation
        {
            get
            {
                return table4Rotation;
            }
            set
            {
                table4Rotation = value;
            }
        }
        /// <summary>
        /// A fixed category for every instance, whatever the lens values are.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory
        {
            get
            {
                return ConfigurationCategory.LensConfiguration;
            }
        }
        /// <summary>
        /// Serializes the wrapped model, not the fields. For example, if the page sets Table2XGain
        /// to 1.05 after InitializeVM loaded 1.0, XmlData still yields 1.0 until UpdateData copies
        /// the 1.05 into the model.
        /// </summary>
        public override string XmlData
        {
            get
            {
                return lensConfiguration.Serialize();
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Copies every model value into the properties. Calling it again discards any edits that
        /// UpdateData has not yet pushed back, because each property is overwritten from the model.
        /// </summary>
        public override void InitializeVM()
        {
            LensName = lensConfiguration.LensName;
            CalibrationIndicator = lensConfiguration.CalibrationIndicator;
            XKFactor = lensConfiguration.XKFactor;
            YKFactor = lensConfiguration.YKFactor;
            ZKFactor = lensConfiguration.ZKFactor;
            FocalLength = lensConfiguration.FocalLength;
            Apeture = lensConfiguration.Aperture;
            ZModeType = lensConfiguration.ZMode;
            Table1XOffset = lensConfiguration.Table1XOffset;
            Table1YOffset = lensConfiguration.Table1YOffset;
            Table1ZOffset = lensConfiguration.Table1ZOffset;
            Table1XGain = lensConfiguration.Table1XGain;
            Table1YGain = lensConfiguration.Table1YGain;
            Table1Rotation = lensConfiguration.Table1Rotation;
            Table2XOffset = lensConfiguration.Table2XOffset;
            Table2YOffset = lensConfiguration.Table2YOffset;
            Table2ZOffset = lensConfiguration.Table2ZOffset;
            Table2XGain = lensConfiguration.Table2XGain;
            Table2YGain = lensConfiguration.Table2YGain;
            Table2Rotation = lensConfiguration.Table2Rotation;
            Table3XOffset = lensConfiguration.Table3XOffset;
            Table3YOffset = lensConfiguration.Table3YOffset;
            Table3ZOffset = lensConfiguration.Table3ZOffset;
            Table3XGain = lensConfiguration.Table3XGain;
            Table3YGain = lensConfiguration.Table3YGain;
            Table3Rotation = lensConfiguration.Table3Rotation;
            Table4XOffset = lensConfiguration.Table4XOffset;
            Table4YOffset = lensConfiguration.Table4YOffset;
            Table4ZOffset = lensConfiguration.Table4ZOffset;
            Table4XGain = lensConfiguration.Table4XGain;
            Table4YGain = lensConfiguration.Table4YGain;
            Table4Rotation = lensConfiguration.Table4Rotation;
        }

        /// <summary>
        /// Commits the edits into the shared model object, so anything else holding that
        /// LensConfiguration sees the new values, and XmlData and SaveToFile now include them.
        /// </summary>
        public override void UpdateData()
        {
            CopyTo(lensConfiguration);
        }

        /// <summary>
        /// Writes the current edits without committing them: the values go into a new
        /// LensConfiguration, so the wrapped model and XmlData keep their old values. With the 1.0
        /// to 1.05 example, the file gets 1.05 while the model still holds 1.0.
        /// </summary>
        internal override void SaveEditedToFile(string filePath)
        {
            LensConfiguration configuration = new LensConfiguration();
            CopyTo(configuration);
            WriteToFile(filePath, configuration);
        }

        /// <summary>
        /// Writes the wrapped model as it is, so edits not yet applied by UpdateData are left out
        /// of the file.
        /// </summary>
        internal override void SaveToFile(string filePath)
        {
            WriteToFile(filePath, lensConfiguration);
        }

        internal override DeviceConfigurationVM Clone()
        {
            // The copy wraps its own LensConfiguration filled from this view model, so UpdateData
            // on the copy does not write into this one's model.
            LensConfiguration configuration = new LensConfiguration();
            CopyTo(configuration);
            // The object initializer also fills the clone's fields, so the clone reads the same
            // values at once without InitializeVM; calling InitializeVM on it would reload the
            // same values from its own new model.
            return new LensConfigurationVM(configuration)
            {
                LensName = LensName,
                CalibrationIndicator = CalibrationIndicator,
                XKFactor = XKFactor,
                YKFactor = YKFactor,
                ZKFactor = ZKFactor,
                FocalLength = FocalLength,
                Apeture = Apeture,
                ZModeType = ZModeType,
                Table1XOffset = Table1XOffset,
                Table1YOffset = Table1YOffset,
                Table1ZOffset = Table1ZOffset,
                Table1XGain = Table1XGain,
                Table1YGain = Table1YGain,
                Table1Rotation = Table1Rotation,
                Table2XOffset = Table2XOffset,
                Table2YOffset = Table2YOffset,
                Table2ZOffset = Table2ZOffset,
                Table2XGain = Table2XGain,
                Table2YGain = Table2YGain,
                Table2Rotation = Table2Rotation,
                Table3XOffset = Table3XOffset,
                Table3YOffset = Table3YOffset,
                Table3ZOffset = Table3ZOffset,
                Table3XGain = Table3XGain,
                Table3YGain = Table3YGain,
                Table3Rotation = Table3Rotation,
                Table4XOffset = Table4XOffset,
                Table4YOffset = Table4YOffset,
                Table4ZOffset = Table4ZOffset,
                Table4XGain = Table4XGain,
                Table4YGain = Table4YGain,
                Table4Rotation = Table4Rotation
            };
        }

        /// <summary>
        /// Assigns each listed model property from the matching field, one to one. Model properties
        /// not named here are not touched, so on a freshly constructed LensConfiguration they keep
        /// whatever that constructor gives them.
        /// </summary>
        private void CopyTo(LensConfiguration configuration)
        {
            configuration.LensName = LensName;
            configuration.CalibrationIndicator = CalibrationIndicator;
            configuration.XKFactor = XKFactor;
            configuration.YKFactor = YKFactor;
            configuration.ZKFactor = ZKFactor;
            configuration.FocalLength = FocalLength;
            configuration.Aperture = Apeture;
            configuration.ZMode = ZModeType;
            configuration.Table1XOffset = Table1XOffset;
            configuration.Table1YOffset = Table1YOffset;
            configuration.Table1ZOffset = Table1ZOffset;
            configuration.Table1XGain = Table1XGain;
            configuration.Table1YGain = Table1YGain;
            configuration.Table1Rotation = Table1Rotation;
            configuration.Table2XOffset = Table2XOffset;
            configuration.Table2YOffset = Table2YOffset;
            configuration.Table2ZOffset = Table2ZOffset;
            configuration.Table2XGain = Table2XGain;
            configuration.Table2YGain = Table2YGain;
            configuration.Table2Rotation = Table2Rotation;
            configuration.Table3XOffset = Table3XOffset;
            configuration.Table3YOffset = Table3YOffset;
            configuration.Table3ZOffset = Table3ZOffset;
            configuration.Table3XGain = Table3XGain;
            configuration.Table3YGain = Table3YGain;
            configuration.Table3Rotation = Table3Rotation;
            configuration.Table4XOffset = Table4XOffset;
            configuration.Table4YOffset = Table4YOffset;
            configuration.Table4ZOffset = Table4ZOffset;
            configuration.Table4XGain = Table4XGain;
            configuration.Table4YGain = Table4YGain;
            configuration.Table4Rotation = Table4Rotation;
        }
        /// <summary>
        /// Shared by both save paths. Setting InnerXml parses the serialized string, so output that
        /// is not well-formed XML throws XmlException here, before XmlFileWriter.Save is called for
        /// the path.
        /// </summary>
        private static void WriteToFile(string filePath, LensConfiguration configuration)
        {
            XmlDocument document = new XmlDocument();
            document.InnerXml = configuration.Serialize();
            XmlFileWriter.Save(filePath, document);
        }
        #endregion
    }
}
