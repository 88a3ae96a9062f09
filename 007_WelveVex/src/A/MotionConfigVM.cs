/*
 * A view-model for editing motion configuration, with one child view-model per channel.
 * InitializeVM builds the children from the MotionConfiguration's MotionConfigs. Editors then
 * change the children's plain properties, and nothing reaches the model until UpdateData copies
 * the values back. XmlData and SaveToDisk serialize only the model. Call InitializeVM before
 * MotionConfigs, UpdateData, Clone or either save method, because until then the child array is
 * null.
 */
using System.Xml;
using WelveVex.ScanDevice.EC1000;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
using WelveVex.ScanDevice.EC1000.DeviceConfigClasses;


namespace A
{
    /// <summary>
    /// The same type serves as the top-level editor and as each per-channel entry. A per-channel
    /// entry only holds copied values, and its own MotionConfigs stays null unless InitializeVM is
    /// called on it too.
    /// </summary>
    internal class MotionConfigVM : DeviceConfigurationVM
    {
        /// <summary>
        /// Held by reference, not copied, so the parent, its clones and the children all edit the
        /// model object passed in.
        /// </summary>
        MotionConfiguration motionConfig;
        IDevicePropertyPageEditorServices editorServices;
        /// <summary>
        /// Stays null until InitializeVM runs. Slot i holds the entry whose Channel is i.
        /// </summary>
        MotionConfigVM[] motionConfigs;
        private int channel;
        private string friendlyName;
        private string motionType;
        private float homeOffSetPos;
        private float stepResolution;
        private float maxMotionLimit;
        private float minMotionLimit;
        private int accelIntervals;
        private float defaultVelInMmPerSec;
        private float defaultAccelDistInMmPerSecPerSec;
        private float defaultDecelDistInMmPerSecPerSec;


        public MotionConfigVM(MotionConfiguration config,IDevicePropertyPageEditorServices services)
        {
            motionConfig = config;
            editorServices = services;
        }    

        public MotionConfigVM[] MotionConfigs 
        {
            get { return motionConfigs; }
        }

        public int Channel
        {
            set { channel = value;}
            get { return channel;}
        }

        public string FriendlyName
        {
            get { return friendlyName; }
            set{ friendlyName = value;}
        }

        public string MotionType
        {
            get{ return motionType; }
            set{ motionType = value;}
        }

        public float HomeOffSetPos
        {
            set{ homeOffSetPos = value;}
            get{ return homeOffSetPos;}
        }

        public float StepResolution
        {
            set { stepResolution = value; }
            get { return stepResolution; }
        }

        public float MaxMotionLimit
        {
            set { maxMotionLimit = value; }
            get { return maxMotionLimit; }
        }

        public float MinMotionLimit
        {
            set { minMotionLimit = value; }
            get { return minMotionLimit; }
        }

        public int AccelIntervals
        {
            set { accelIntervals = value; }
            get { return accelIntervals; }
        }

        public float DefaultVelInMmPerSec
        {
            set { defaultVelInMmPerSec = value; }
            get { return defaultVelInMmPerSec; }
        }

        public float DefaultAccelDistInMmPerSecPerSec
        {
            set { defaultAccelDistInMmPerSecPerSec = value; }
            get { return defaultAccelDistInMmPerSecPerSec; }
        }

        public float DefaultDecelDistInMmPerSecPerSec
        {
            set { defaultDecelDistInMmPerSecPerSec = value; }
            get { return defaultDecelDistInMmPerSecPerSec; }
        }
              
        /// <summary>
        /// Reflects the model, so edits held in the child view-models appear here only after
        /// UpdateData.
        /// </summary>
        public override string XmlData
        {
            get { return motionConfig.Serialize(); }
        }

        public override ConfigurationCategory ConfigurationCategory
        {
            get { return ConfigurationCategory.MotionConfiguration; }
        }

        /// <summary>
        /// Rebuilds the child array on every call, which discards any unsaved edits in the previous
        /// children.
        /// </summary>
        public override void InitializeVM()
        {
            // The array is sized by the number of child configs but indexed by Channel. Channels
            // must therefore be unique and lie in 0..Length-1. For example, with three children on
            // channels 0, 1 and 2, each slot is filled once. A channel of 3 would throw
            // IndexOutOfRangeException, and a duplicate channel overwrites the earlier entry and
            // leaves some slot null.
            motionConfigs = new MotionConfigVM[motionConfig.MotionConfigs.Length];

            foreach (MotionConfiguration config in motionConfig.MotionConfigs)
            {
                // Each child keeps a reference to its own config as well as the shared editor
                // services.
                motionConfigs[config.Channel] = new MotionConfigVM(config,editorServices);
                motionConfigs[config.Channel].Channel = config.Channel;
                motionConfigs[config.Channel].FriendlyName = config.FriendlyName;
                motionConfigs[config.Channel].MotionType = config.MotionType;
                motionConfigs[config.Channel].HomeOffSetPos = config.HomeOffSetPos;
                motionConfigs[config.Channel].StepResolution = config.StepResolution;
                motionConfigs[config.Channel].MaxMotionLimit = config.MaxMotionLimit;
                motionConfigs[config.Channel].MinMotionLimit = config.MinMotionLimit;
                motionConfigs[config.Channel].AccelIntervals = config.AccelIntervals;               
                motionConfigs[config.Channel].DefaultVelInMmPerSec = config.DefaultVelInMmPerSec;
                motionConfigs[config.Channel].DefaultAccelDistInMmPerSecPerSec = config.DefaultAccelDistInMmPerSecPerSec;
                motionConfigs[config.Channel].DefaultDecelDistInMmPerSecPerSec = config.DefaultDecelDistInMmPerSecPerSec;           
            }            
        }

        /// <summary>
        /// Pushes the edited child values into the model. It must run before SaveToDisk or XmlData
        /// if those should include the edits.
        /// </summary>
        public override void UpdateData()
        {
            UpdateConfig(motionConfig);
        }

        /// <summary>
        /// Serializes a freshly constructed MotionConfiguration after UpdateConfig has run, rather
        /// than the held model.
        /// </summary>
        internal override void SaveCopyToDisk(string fileName) 
        {
            MotionConfiguration config = new MotionConfiguration();
            UpdateConfig(config);
            SaveConfig(fileName, config);
        }

        /// <summary>
        /// Writes the model exactly as it stands, without calling UpdateData first.
        /// </summary>
        internal override void SaveToDisk(string fileName)
        {
            SaveConfig(fileName, motionConfig);
        }

        /// <summary>
        /// The clone wraps the same motionConfig instance, so its later UpdateData writes into the
        /// same model as this object.
        /// </summary>
        internal override DeviceConfigurationVM Clone() 
        {
            MotionConfigVM returnConfig = new MotionConfigVM(motionConfig, editorServices);
            returnConfig.InitializeVM();

            // Reassigns every field from the model, looked up by each child's Channel. These
            // values match what InitializeVM has just copied.
            foreach (MotionConfigVM galilMotionVM in returnConfig.MotionConfigs)
            {
                galilMotionVM.Channel = motionConfig.MotionConfigs[galilMotionVM.Channel].Channel;
                galilMotionVM.FriendlyName = motionConfig.MotionConfigs[galilMotionVM.Channel].FriendlyName;
                galilMotionVM.MotionType = motionConfig.MotionConfigs[galilMotionVM.Channel].MotionType;
                galilMotionVM.HomeOffSetPos = motionConfig.MotionConfigs[galilMotionVM.Channel].HomeOffSetPos;
                galilMotionVM.StepResolution = motionConfig.MotionConfigs[galilMotionVM.Channel].StepResolution;
                galilMotionVM.MaxMotionLimit = motionConfig.MotionConfigs[galilMotionVM.Channel].MaxMotionLimit;
                galilMotionVM.MinMotionLimit = motionConfig.MotionConfigs[galilMotionVM.Channel].MinMotionLimit;
                galilMotionVM.AccelIntervals = motionConfig.MotionConfigs[galilMotionVM.Channel].AccelIntervals;
                galilMotionVM.DefaultVelInMmPerSec = motionConfig.MotionConfigs[galilMotionVM.Channel].DefaultVelInMmPerSec;
                galilMotionVM.DefaultAccelDistInMmPerSecPerSec = motionConfig.MotionConfigs[galilMotionVM.Channel].DefaultAccelDistInMmPerSecPerSec;
                galilMotionVM.DefaultDecelDistInMmPerSecPerSec = motionConfig.MotionConfigs[galilMotionVM.Channel].DefaultDecelDistInMmPerSecPerSec;
            }
            return returnConfig;
        }

        /// <summary>
        /// Walks the model's children in order, using idx as a position counter, and copies the
        /// values from the child view-model at the same position. This matches the children by
        /// position, whereas InitializeVM placed them by Channel. The two agree only when the
        /// channels appear in order 0, 1, 2 and so on.
        /// </summary>
        private void UpdateConfig(MotionConfiguration config) 
        {
            int idx = 0;           

            foreach (MotionConfiguration galilMotionConfig in motionConfig.MotionConfigs)
            {
                galilMotionConfig.MotionConfigs[idx].Channel = motionConfigs [idx].Channel;
                galilMotionConfig.MotionConfigs[idx].FriendlyName = motionConfigs[idx].FriendlyName;
                galilMotionConfig.MotionConfigs[idx].MotionType = motionConfigs[idx].MotionType;
                galilMotionConfig.MotionConfigs[idx].HomeOffSetPos = motionConfigs[idx].HomeOffSetPos;
                galilMotionConfig.MotionConfigs[idx].StepResolution = motionConfigs[idx].StepResolution;
                galilMotionConfig.MotionConfigs[idx].MaxMotionLimit = motionConfigs[idx].MaxMotionLimit;
                galilMotionConfig.MotionConfigs[idx].MinMotionLimit = motionConfigs[idx].MinMotionLimit;
                galilMotionConfig.MotionConfigs[idx].AccelIntervals = motionConfigs[idx].AccelIntervals;                
                galilMotionConfig.MotionConfigs[idx].DefaultVelInMmPerSec = motionConfigs[idx].DefaultVelInMmPerSec;
                galilMotionConfig.MotionConfigs[idx].DefaultAccelDistInMmPerSecPerSec = motionConfigs[idx].DefaultAccelDistInMmPerSecPerSec;
                galilMotionConfig.MotionConfigs[idx].DefaultDecelDistInMmPerSecPerSec = motionConfigs[idx].DefaultDecelDistInMmPerSecPerSec;
                idx++;
            }
        }

        /// <summary>
        /// Round-trips the serialized text through XmlDocument, so the output is parsed before it
        /// is written.
        /// </summary>
        private void SaveConfig(string fileName, MotionConfiguration galilMotionConfig)
        {
            var xmlDocument = new XmlDocument();
            // Setting InnerXml parses the string and throws XmlException if Serialize returns text
            // that is not well-formed. In that case nothing is written.
            xmlDocument.InnerXml = galilMotionConfig.Serialize();
            // Writing the document to fileName is delegated to TextFieldValidator.
            TextFieldValidator.WriteXmlDocToFile(fileName, xmlDocument);
        }
    }
}
