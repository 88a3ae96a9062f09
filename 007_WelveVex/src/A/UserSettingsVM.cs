/*
 * Lets the user offsets, gains, rotation and six user variables of a UserConfiguration be edited
 * through a view-model, following the same pattern as SyncMasterSettingsVM. InitializeVM copies
 * the stored values into fields, edits change only the fields, and UpdateData writes them back
 * through CopyTo. XmlData and SaveToDisk serialise the shared configuration as last applied, while
 * SaveCopyToDisk serialises a fresh UserConfiguration filled from the current fields. Clone copies
 * the field values but keeps the same configuration reference, so all copies apply into one
 * object.
 */
using System.Xml;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
namespace A
{
    internal class UserSettingsVM : DeviceConfigurationVM
    {
        /// <summary>
        /// Shared configuration that InitializeVM reads from and UpdateData writes to; copies made
        /// by Clone share this instance.
        /// </summary>
        private UserConfiguration _configuration;
        /// <summary>
        /// Float fields start at 0 until InitializeVM replaces them.
        /// </summary>
        private float _xOffset;
        private float _yOffset;
        private float _zOffset;
        private OffsetUnitType _offsetUnitType;
        private float _xGain;
        private float _yGain;
        private float _rotation;
        /// <summary>
        /// Unlike the string fields in SyncMasterSettingsVM, these have no initialiser. They stay
        /// null until InitializeVM runs, and CopyTo or Clone before then passes null along.
        /// </summary>
        private string _userVar1;
        private string _userVar2;
        private string _userVar3;
        private string _userVar4;
        private string _userVar5;
        private string _userVar6;
        /// <summary>
        /// Stores the reference without reading it or checking it for null. A null configuration
        /// surfaces only when InitializeVM, UpdateData, XmlData or SaveToDisk dereference it.
        /// </summary>
        public UserSettingsVM(UserConfiguration configuration)
        {
            _configuration = configuration;
        }
        public float XOffset
        {
            get
            {
                return _xOffset;
            }
            set
            {
                _xOffset = value;
            }
        }
        public float YOffset
        {
            get
            {
                return _yOffset;
            }
            set
            {
                _yOffset = value;
            }
        }
        public float ZOffset
        {
            get
            {
                return _zOffset;
            }
            set
            {
                _zOffset = value;
            }
        }
        public OffsetUnitType OffsetUnitType
        {
            get
            {
                return _offsetUnitType;
            }
            set
            {
                _offsetUnitType = value;
            }
        }
        public float XGain
        {
            get
            {
                return _xGain;
            }
            set
            {
                _xGain = value;
            }
        }
        public float YGain
        {
            get
            {
                return _yGain;
            }
            set
            {
                _yGain = value;
            }
        }
        public float Rotation
        {
            get
            {
                return _rotation;
            }
            set
            {
                _rotation = value;
            }
        }
        public string UserVar1
        {
            get
            {
                return _userVar1;
            }
            set
            {
                _userVar1 = value;
            }
        }
        public string UserVar2
        {
            get
            {
                return _userVar2;
            }
            set
            {
                _userVar2 = value;
            }
        }
        public string UserVar3
        {
            get
            {
                return _userVar3;
            }
            set
            {
                _userVar3 = value;
            }
        }
        public string UserVar4
        {
            get
            {
                return _userVar4;
            }
            set
            {
                _userVar4 = value;
            }
        }
        public string UserVar5
        {
            get
            {
                return _userVar5;
            }
            set
            {
                _userVar5 = value;
            }
        }
        public string UserVar6
        {
            get
            {
                return _userVar6;
            }
            set
            {
                _userVar6 = value;
            }
        }
        public override ConfigurationCategory ConfigurationCategory
        {
            get
            {
                return ConfigurationCategory.UserConfiguration;
            }
        }
        /// <summary>
        /// Serialised afresh on every read from the shared configuration, so field edits show up
        /// only after UpdateData.
        /// </summary>
        public override string XmlData
        {
            get
            {
                return _configuration.Serialize();
            }
        }
        /// <summary>
        /// Replaces all fields with the stored values, so unapplied edits are lost. Keep the field
        /// list in step with CopyTo and Clone.
        /// </summary>
        public override void InitializeVM()
        {
            XOffset = _configuration.XOffset;
            YOffset = _configuration.YOffset;
            ZOffset = _configuration.ZOffset;
            OffsetUnitType = _configuration.OffsetUnitType;
            XGain = _configuration.XGain;
            YGain = _configuration.YGain;
            Rotation = _configuration.Rotation;
            UserVar1 = _configuration.UserVar1;
            UserVar2 = _configuration.UserVar2;
            UserVar3 = _configuration.UserVar3;
            UserVar4 = _configuration.UserVar4;
            UserVar5 = _configuration.UserVar5;
            UserVar6 = _configuration.UserVar6;
        }
        public override void UpdateData()
        {
            // Because clones share _configuration, this also changes what every clone's XmlData
            // returns.
            CopyTo(_configuration);
        }
        /// <summary>
        /// Saves the current fields, applied or not, without changing the shared configuration. Any
        /// UserConfiguration member that CopyTo does not set keeps the value a new instance starts
        /// with.
        /// </summary>
        internal override void SaveCopyToDisk(string path)
        {
            UserConfiguration configuration = new UserConfiguration();
            CopyTo(configuration);
            Save(path, configuration);
        }
        internal override void SaveToDisk(string path)
        {
            // Saves only what UpdateData last applied, not pending edits.
            Save(path, _configuration);
        }
        /// <summary>
        /// The new view-model gets equal field values but the same _configuration, so UpdateData on
        /// either overwrites what the other applied.
        /// </summary>
        internal override DeviceConfigurationVM Clone()
        {
            return new UserSettingsVM(_configuration)
            {
                XOffset = XOffset,
                YOffset = YOffset,
                ZOffset = ZOffset,
                OffsetUnitType = OffsetUnitType,
                XGain = XGain,
                YGain = YGain,
                Rotation = Rotation,
                UserVar1 = UserVar1,
                UserVar2 = UserVar2,
                UserVar3 = UserVar3,
                UserVar4 = UserVar4,
                UserVar5 = UserVar5,
                UserVar6 = UserVar6
            };
        }
        /// <summary>
        /// Writes each field to the member InitializeVM reads it from, so InitializeVM followed by
        /// CopyTo with no edits writes back the values just read.
        /// </summary>
        private void CopyTo(UserConfiguration target)
        {
            target.XOffset = XOffset;
            target.YOffset = YOffset;
            target.ZOffset = ZOffset;
            target.OffsetUnitType = OffsetUnitType;
            target.XGain = XGain;
            target.YGain = YGain;
            target.Rotation = Rotation;
            target.UserVar1 = UserVar1;
            target.UserVar2 = UserVar2;
            target.UserVar3 = UserVar3;
            target.UserVar4 = UserVar4;
            target.UserVar5 = UserVar5;
            target.UserVar6 = UserVar6;
        }
        /// <summary>
        /// Static because, unlike the SyncMasterSettingsVM version, it needs no device type.
        /// Assigning InnerXml parses the text, so malformed output from Serialize throws
        /// XmlException before KEJ.A is called.
        /// </summary>
        private static void Save(string path, UserConfiguration configuration)
        {
            XmlDocument document = new XmlDocument();
            document.InnerXml = configuration.Serialize();
            KEJ.A(path, document);
        }
    }
}
