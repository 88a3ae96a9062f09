using System.Collections.ObjectModel;
using System.Xml;
using LorneLor.CommonLib.Protocol;
using WelveVex.ScanDevice.ScanInterface;


namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    /// <summary>
    /// One entry per language, holding the four interlock texts for that language.
    /// </summary>
    internal class InterlockDefinitionVM
    {
        /// <summary>
        ///     Gets or sets name of the language.
        /// </summary>
        public string LanguageName { get; set; }

        /// <summary>
        ///     Gets or sets the text to associate with the leftmost DB9 pin connectivity.
        /// </summary>
        public string InterlockOneDescription { get; set; }

        /// <summary>
        ///     Gets or sets the text to associate with the second from the left DB9 pin connectivity.
        /// </summary>
        public string InterlockTwoDescription { get; set; }

        /// <summary>
        ///     Gets or sets the text to associate with the second from the right DB9 pin connectivity.
        /// </summary>
        public string InterlockThreeDescription { get; set; }

        /// <summary>
        ///     Gets or sets the text to associate with the rightmost DB9 pin connectivity.
        /// </summary>
        public string InterlockFourDescription { get; set; }
    }

    /// <summary>
    /// View model for interlock configuration.
    /// </summary>
    internal class InterlockConfigurationVM : DeviceConfigurationVM
    {
        private InterlockConfigData interlockConfigurationData;

        /// <summary>
        /// Null until InitializeVM() runs. UpdateData(), SaveCopyToDisk() and Clone() enumerate
        /// this list, so they need InitializeVM() or Clone() to have set it first.
        /// </summary>
        public ObservableCollection<InterlockDefinitionVM> InterlockDefinitionVMList { get; set; }

        /// <summary>
        ///     Gets the category of this device configuration.
        /// </summary>
        public override ConfigurationCategory ConfigurationCategory
        {
            get
            {
                return ConfigurationCategory.InterlockConfiguration;
            }
        }

        /// <summary>
        ///     Gets the data provided from an XML representation of the interlock configuration.
        /// </summary>
        public override string XmlData
        {
            get
            {
                return this.interlockConfigurationData.ToXML();
            }
        }

        /// <summary>
        ///     Used to initialize field data values.
        /// </summary>
        public override void InitializeVM()
        {
            // A new collection is built on every call, so any unapplied edits are discarded and
            // views bound to the old instance keep the old list.
            this.InterlockDefinitionVMList = new ObservableCollection<InterlockDefinitionVM>();

            // List order follows the stored definitions, and UpdateData() writes them back in the
            // same order. Duplicate language names are copied as they are.
            foreach (InterlockDefinition interlockDefinitionItem in this.interlockConfigurationData.InterlockDefinitions)
            {
                InterlockDefinitionVM interlockDefinitionItemVM = new InterlockDefinitionVM
                {
                    LanguageName            = interlockDefinitionItem.LanguageName,
                    InterlockOneDescription = interlockDefinitionItem.InterlockOneDescription,
                    InterlockTwoDescription = interlockDefinitionItem.InterlockTwoDescription,
                    InterlockThreeDescription = interlockDefinitionItem.InterlockThreeDescription,
                    InterlockFourDescription = interlockDefinitionItem.InterlockFourDescription,
                };

                this.InterlockDefinitionVMList.Add(interlockDefinitionItemVM);
            }
        }

        /// <summary>
        ///     Update the view data.
        /// </summary>
        public override void UpdateData()
        {
            // Replaces the wrapped configuration's definitions in place, so XmlData and
            // SaveToDisk() then reflect the edits.
            this.UpdateData(this.interlockConfigurationData);
        }

        /// <summary>
        ///     Save the data to disk.
        /// </summary>
        /// <param name="fileName">The name of the file to created in SaveCopyToDisk().</param>
        internal override void SaveCopyToDisk(string fileName)
        {
            // Writing into a fresh configuration keeps the wrapped one untouched while saving
            // pending edits. Only the definitions are filled; any other setting keeps the new
            // object's default.
            InterlockConfigData savingInterlockConfiguration = new InterlockConfigData();
            this.UpdateData(savingInterlockConfiguration);
            SaveToDisk(fileName, savingInterlockConfiguration);
        }

        /// <summary>
        /// Returns a copy of this view model.
        /// </summary>
        /// <returns></returns>
        internal override DeviceConfigurationVM Clone()
        {
            // The wrapped configuration is shared rather than copied, so applying edits from
            // either view model changes both.
            InterlockConfigurationVM interlockConfigurationVM =  new InterlockConfigurationVM(this.interlockConfigurationData);
            interlockConfigurationVM.InterlockDefinitionVMList = new ObservableCollection<InterlockDefinitionVM>();

            // Each entry is copied into a new object, so edits in the clone do not reach this
            // list.
            foreach (var interlockDefinition in this.InterlockDefinitionVMList)
            {
                InterlockDefinitionVM interlockDefinitionVM = new InterlockDefinitionVM
                {
                    LanguageName = interlockDefinition.LanguageName,
                    InterlockOneDescription = interlockDefinition.InterlockOneDescription,
                    InterlockTwoDescription = interlockDefinition.InterlockTwoDescription,
                    InterlockThreeDescription = interlockDefinition.InterlockThreeDescription,
                    InterlockFourDescription = interlockDefinition.InterlockFourDescription,
                };
                interlockConfigurationVM.InterlockDefinitionVMList.Add(interlockDefinitionVM);
            }
            return interlockConfigurationVM;
        }

        /// <summary>
        ///     Save the data to disk.
        /// </summary>
        /// <param name="fileName">The name of the file to created in SaveToDisk().</param>
        internal override void SaveToDisk(string fileName)
        {
            // Saves the wrapped configuration as it stands; edits not yet applied through
            // UpdateData() are left out.
            SaveToDisk(fileName, this.interlockConfigurationData);
        }

        /// <summary>
        ///     Initializes a new instance of the view model for the given interlock configuration.
        /// </summary>
        /// <param name="interlockConfiguration">The interlock configuration data.</param>
        public InterlockConfigurationVM(InterlockConfigData interlockConfiguration)
        {
            this.interlockConfigurationData = interlockConfiguration;
        }

        /// <summary>
        ///     Replaces the interlock definitions of the target with the edited ones.
        /// </summary>
        /// <param name="targetConfiguration">The interlock configuration to fill.</param>
        private void UpdateData(InterlockConfigData targetConfiguration)
        {
            // Clearing first makes the target mirror the edited list exactly. An empty list leaves
            // no definitions, and a removed language is dropped.
            targetConfiguration.InterlockDefinitions.Clear();

            foreach (InterlockDefinitionVM interlockDefinitionItemVM in this.InterlockDefinitionVMList)
            {
                InterlockDefinition interlockDefinitionItem = new InterlockDefinition
                {
                    LanguageName = interlockDefinitionItemVM.LanguageName,
                    InterlockOneDescription = interlockDefinitionItemVM.InterlockOneDescription,
                    InterlockTwoDescription = interlockDefinitionItemVM.InterlockTwoDescription,
                    InterlockThreeDescription = interlockDefinitionItemVM.InterlockThreeDescription,
                    InterlockFourDescription = interlockDefinitionItemVM.InterlockFourDescription,
                };

                targetConfiguration.InterlockDefinitions.Add(interlockDefinitionItem);
            }
        }

        /// <summary>
        ///     Writes the serialized interlock configuration to the given file.
        /// </summary>
        /// <param name="fileName">The name of the file to write.</param>
        /// <param name="savingInterlockConfiguration">The interlock configuration to save.</param>
        private static void SaveToDisk(string fileName, InterlockConfigData savingInterlockConfiguration)
        {
            XmlDocument xmlDocument = new XmlDocument();
            // Parsing through InnerXml rejects malformed serialized text before the file is
            // written.
            xmlDocument.InnerXml = savingInterlockConfiguration.ToXML();
            TextFieldValidator.WriteXmlDocToFile(fileName, xmlDocument);
        }
    }
}
