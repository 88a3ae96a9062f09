/*
 * Edits a user configuration through thirteen auto-properties: three offsets, an offset unit, two
 * gains, a rotation and six user strings. InitializeVM loads them from the wrapped
 * UserConfiguration, and the private UpdateData writes them back. XmlData and SaveToDisk serialize
 * the wrapped object, so edits reach them only after UpdateData. SaveCopyToDisk writes current
 * values into a new UserConfiguration and leaves the wrapped one unchanged, while Clone shares the
 * wrapped object with the original.
 */
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    class UserConfigurationVM : DeviceConfigurationVM
    {
        #region VMProperties

        /// <summary>
        /// The auto-properties start at 0, at the enum's zero value or at null until InitializeVM
        /// runs.
        /// </summary>
        public float XOffset { get; set; }

        public float YOffset { get; set; }

        public float ZOffset { get; set; }

        public OffsetUnitType OffsetUnitType { get; set; }

        public float XGain { get; set; }

        public float YGain { get; set; }

        public float Rotation { get; set; }

        public string UserVar1 { get; set; }

        public string UserVar2 { get; set; }

        public string UserVar3 { get; set; }

        public string UserVar4 { get; set; }

        public string UserVar5 { get; set; }

        public string UserVar6 { get; set; }

        #endregion

        #region PrivateFields

        /// <summary>
        /// Set once by the constructor; the same reference is handed to every clone.
        /// </summary>
        private UserConfiguration userConfigurationData;

        #endregion
        
        #region PublicMethods

        public override ConfigurationCategory ConfigurationCategory
        {
            get
            {
                return ConfigurationCategory.UserConfiguration;
            }
        }

        /// <summary>
        /// Serializes the wrapped object with no device type argument; the text reflects edits only
        /// after UpdateData.
        /// </summary>
        public override string XmlData => userConfigurationData.Serialize();
        
        /// <summary>
        /// Overwrites every property from the model, discarding edits not yet committed.
        /// </summary>
        public override void InitializeVM()
        {
            XOffset = userConfigurationData.XOffset;

            YOffset = userConfigurationData.YOffset;

            ZOffset = userConfigurationData.ZOffset;

            OffsetUnitType = userConfigurationData.OffsetUnitType;

            XGain = userConfigurationData.XGain;

            YGain = userConfigurationData.YGain;

            Rotation = userConfigurationData.Rotation;

            UserVar1 = userConfigurationData.UserVar1;

            UserVar2 = userConfigurationData.UserVar2;

            UserVar3 = userConfigurationData.UserVar3;

            UserVar4 = userConfigurationData.UserVar4;

            UserVar5 = userConfigurationData.UserVar5;

            UserVar6 = userConfigurationData.UserVar6;
        }

        public override void UpdateData()
        {
            UpdateData(userConfigurationData);
        }

        internal override void SaveCopyToDisk(string fileName)
        {
            // Filling a fresh object lets the file hold the view model's values without changing
            // the wrapped model.
            UserConfiguration savingUserConfigData = new UserConfiguration();
            UpdateData(savingUserConfigData);
            SaveToDisk(fileName, savingUserConfigData);
        }

        internal override void SaveToDisk(string fileName)
        {
            SaveToDisk(fileName, userConfigurationData);
        }

        internal override DeviceConfigurationVM Clone()
        {
           // The initializer copies all thirteen properties; a new property must be added here as
           // well as in InitializeVM and UpdateData.
           return new UserConfigurationVM(this.userConfigurationData)
                {
                    XOffset = this.XOffset,
                    YOffset = this.YOffset,
                    ZOffset = this.ZOffset,
                    OffsetUnitType = this.OffsetUnitType,
                    XGain = this.XGain,
                    YGain = this.YGain,
                    Rotation = this.Rotation,
                    UserVar1 = this.UserVar1,
                    UserVar2 = this.UserVar2,
                    UserVar3 = this.UserVar3,
                    UserVar4 = this.UserVar4,
                    UserVar5 = this.UserVar5,
                    UserVar6 = this.UserVar6
                };
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Keeps the reference only; InitializeVM must be called before the properties reflect the
        /// model.
        /// </summary>
        public UserConfigurationVM(UserConfiguration userConfiguration)
        {
            userConfigurationData = userConfiguration;
        }

        #endregion

        #region PrivateMethods

        /// <summary>
        /// The parameter hides the field of the same name, so the assignments go to whichever
        /// object is passed, either the wrapped model or a fresh copy.
        /// </summary>
        private void UpdateData(UserConfiguration userConfigurationData)
        {
            userConfigurationData.XOffset = this.XOffset;
            userConfigurationData.YOffset = this.YOffset;
            userConfigurationData.ZOffset = this.ZOffset;
            userConfigurationData.OffsetUnitType = this.OffsetUnitType;
            userConfigurationData.XGain = this.XGain;
            userConfigurationData.YGain = this.YGain;
            userConfigurationData.Rotation = this.Rotation;
            userConfigurationData.UserVar1 = this.UserVar1;
            userConfigurationData.UserVar2 = this.UserVar2;
            userConfigurationData.UserVar3 = this.UserVar3;
            userConfigurationData.UserVar4 = this.UserVar4;
            userConfigurationData.UserVar5 = this.UserVar5;
            userConfigurationData.UserVar6 = this.UserVar6;
        }

        /// <summary>
        /// Static because it uses only its arguments; setting InnerXml parses the serialized text
        /// and throws XmlException if it is not well-formed.
        /// </summary>
        private static void SaveToDisk(string fileName, 
                                UserConfiguration savingUserConfigData)
        {
            System.Xml.XmlDocument xmlDoc = new System.Xml.XmlDocument();
            xmlDoc.InnerXml = savingUserConfigData.Serialize();
            TextFieldValidator.WriteXmlDocToFile(fileName, xmlDoc);
        }


        #endregion
    }
}
