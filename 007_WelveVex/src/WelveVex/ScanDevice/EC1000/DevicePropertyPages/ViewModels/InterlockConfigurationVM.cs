/*
 * Edits the per-language interlock descriptions of an interlock configuration. InitializeVM turns
 * each InterlockDefinition into an InterlockDefinitionVM in a fresh observable list, whose entries
 * then take user edits. UpdateObject rebuilds a configuration's definitions from that list.
 * UpdateData rebuilds the held configuration, CheckExternalXmlFile rebuilds a new one and writes
 * it out, and ExportToFile writes the held one as it stands. InitializeVM must run first, because
 * the list is null until then and the methods that loop over it would throw
 * NullReferenceException.
 */
using System.Collections.ObjectModel;
using System.Xml;
using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModels
{
    /// <summary>
    /// Mutable copy of one InterlockDefinition: a language name and four description texts, with no
    /// change notification.
    /// </summary>
    internal class InterlockDefinitionVM
    {
        public InterlockDefinitionVM()
        {
            
        }
        private string _languageName;
        public string LanguageName
        {
            get => _languageName;
            set => _languageName = value;
        }
        
        private string _interlockOneDescription;
        public string InterlockOneDescription
        {
            get => _interlockOneDescription;
            set => _interlockOneDescription = value;
        }
        
        private string _interlockTwoDescription;
        public string InterlockTwoDescription
        {
            get => _interlockTwoDescription;
            set => _interlockTwoDescription = value;
        }
        private string _interlockThreeDescription;
        public string InterlockThreeDescription
        {
            get => _interlockThreeDescription;
            set => _interlockThreeDescription = value;
        }
        
        private string _interlockFourDescription;
        public string InterlockFourDescription
        {
            get => _interlockFourDescription;
            set => _interlockFourDescription = value;
        }
    }
    internal class InterlockConfigurationVM : DeviceConfigurationVM
    {
        private InterlockConfiguration _interlockConfiguration;
        /// <summary>
        /// Null until InitializeVM or BuildClone assigns it.
        /// </summary>
        private ObservableCollection<InterlockDefinitionVM> _interlockDefinitionVMList;
        public InterlockConfigurationVM(InterlockConfiguration interlockConfiguration)
        {
            _interlockConfiguration = interlockConfiguration;
        }
        
        public ObservableCollection<InterlockDefinitionVM> InterlockDefinitionVMList
        {
            get => _interlockDefinitionVMList;
            set => _interlockDefinitionVMList = value;
        }

        public override ConfigurationCategory ConfigurationCategory => ConfigurationCategory.InterlockConfiguration;

        public override string XmlData => _interlockConfiguration.Serialize();

        /// <summary>
        /// Replaces the whole collection rather than clearing it and keeps the source order, so
        /// pending edits in the old collection are dropped.
        /// </summary>
        public override void InitializeVM()
        {
            InterlockDefinitionVMList = new ObservableCollection<InterlockDefinitionVM>();
            foreach (InterlockDefinition definition in _interlockConfiguration.InterlockDefinitions)
            {
                InterlockDefinitionVM tempInterlockDefinitionVM = new InterlockDefinitionVM()
                {
                    LanguageName = definition.LanguageName,
                    InterlockOneDescription = definition.InterlockOneDescription,
                    InterlockTwoDescription = definition.InterlockTwoDescription,
                    InterlockThreeDescription = definition.InterlockThreeDescription,
                    InterlockFourDescription = definition.InterlockFourDescription,
                };
                InterlockDefinitionVMList.Add(tempInterlockDefinitionVM);
            }
        }
        
        public override void UpdateData()
        {
            UpdateObject(_interlockConfiguration);
        }
        
        /// <summary>
        /// Writes the edited list to filePath as a new configuration, without changing the held
        /// one.
        /// </summary>
        internal override void CheckExternalXmlFile(string filePath)
        {
            var interlockConfiguration = new InterlockConfiguration();
            UpdateObject(interlockConfiguration);
            SerializeObject(filePath, interlockConfiguration);
        }
        
        /// <summary>
        /// Copies every entry into new InterlockDefinitionVM objects, so editing the clone's
        /// entries leaves this list alone. Both view models still share one InterlockConfiguration.
        /// </summary>
        internal override DeviceConfigurationVM BuildClone()
        {
            InterlockConfigurationVM interlockConfigurationVM = new InterlockConfigurationVM(_interlockConfiguration);
            interlockConfigurationVM.InterlockDefinitionVMList = new ObservableCollection<InterlockDefinitionVM>();
            foreach (InterlockDefinitionVM definitionVm in InterlockDefinitionVMList)
            {
                InterlockDefinitionVM interlockDefinitionVM = new InterlockDefinitionVM()
                {
                    LanguageName = definitionVm.LanguageName,
                    InterlockOneDescription = definitionVm.InterlockOneDescription,
                    InterlockTwoDescription = definitionVm.InterlockTwoDescription,
                    InterlockThreeDescription = definitionVm.InterlockThreeDescription,
                    InterlockFourDescription = definitionVm.InterlockFourDescription
                };
                interlockConfigurationVM.InterlockDefinitionVMList.Add(interlockDefinitionVM);
            }

            return interlockConfigurationVM;
        }
        
        /// <summary>
        /// Writes the held configuration, so edits not yet applied by UpdateData are absent from
        /// the file.
        /// </summary>
        internal override void ExportToFile(string filePath)
        {
            SerializeObject(filePath, _interlockConfiguration);
        }
        
        /// <summary>
        /// Clears before adding, so the target ends up with exactly the list's entries in list
        /// order. An empty list leaves it with no definitions, and duplicate language names are
        /// kept as given.
        /// </summary>
        private void UpdateObject(InterlockConfiguration interlockConfiguration)
        {
            interlockConfiguration.InterlockDefinitions.Clear();
            foreach (InterlockDefinitionVM definition in InterlockDefinitionVMList)
            {
                InterlockDefinition tempInterlockDefinition = new InterlockDefinition()
                {
                    LanguageName = definition.LanguageName,
                    InterlockOneDescription = definition.InterlockOneDescription,
                    InterlockTwoDescription = definition.InterlockTwoDescription,
                    InterlockThreeDescription = definition.InterlockThreeDescription,
                    InterlockFourDescription = definition.InterlockFourDescription
                };

                interlockConfiguration.InterlockDefinitions.Add(tempInterlockDefinition);
            }
        }
        
        /// <summary>
        /// Setting InnerXml parses the serialized text, throwing XmlException on malformed output
        /// before the file write is attempted.
        /// </summary>
        private static void SerializeObject(string filePath, InterlockConfiguration interlockConfiguration)
        {
            var xmlDoc = new XmlDocument();
            xmlDoc.InnerXml = interlockConfiguration.Serialize();
            XmlSerializeHelper.SerializeFile(filePath, xmlDoc);
        }
    }
}
