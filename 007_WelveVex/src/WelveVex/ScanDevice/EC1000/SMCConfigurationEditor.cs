namespace WelveVex.ScanDevice.EC1000
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Windows.Forms;
    using ConfigurationFiles;
    using LorneLor.CommonLib.Protocol;
    using WelveVex.ScanDevice.Base;
    using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
    using WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel;

    /// <summary>
    /// An SMC controller's configuration as its property pages edit it: the editor services the
    /// pages reach. It reads the controller's control configuration file and the laser, lens and
    /// user files that file names (from the controller's config folder, through the session's
    /// fixed data), keeps a view model per file (ConfigurationPageFactory), shows the pages the
    /// factory has for them and writes the edited files back.
    /// </summary>
    internal class SMCConfigurationEditor : IDevicePropertyPageEditorServices
    {
        private const uint _timeout = 10;

        /// <summary>The session's data type of each configuration file this editor reads.</summary>
        private static readonly Dictionary<ConfigurationCategory, FixedDataType> dataTypes = new Dictionary<ConfigurationCategory, FixedDataType>
        {
            { ConfigurationCategory.ControllerConfiguration, FixedDataType.FDT_ControlConfig },
            { ConfigurationCategory.LaserConfiguration, FixedDataType.FDT_Laserflags },
            { ConfigurationCategory.LensConfiguration, FixedDataType.FDT_LensType },
            { ConfigurationCategory.UserConfiguration, FixedDataType.FDT_UserConfig },
        };

        private static readonly Dictionary<ActiveFileType, ConfigurationCategory> roles = new Dictionary<ActiveFileType, ConfigurationCategory>
        {
            { ActiveFileType.ActiveControlConfigFile, ConfigurationCategory.ControllerConfiguration },
            { ActiveFileType.ActiveLaserConfigFile, ConfigurationCategory.LaserConfiguration },
            { ActiveFileType.ActiveLensConfigFiles, ConfigurationCategory.LensConfiguration },
            { ActiveFileType.ActiveUserConfigFile, ConfigurationCategory.UserConfiguration },
        };

        private readonly SMCDevice device;

        private readonly ConfigurationFileManager files = new ConfigurationFileManager();

        private readonly Dictionary<string, DeviceConfigurationVM> viewModels = new Dictionary<string, DeviceConfigurationVM>(StringComparer.OrdinalIgnoreCase);

        internal SMCConfigurationEditor(SMCDevice device)
        {
            this.device = device;
            DeviceType = DeviceType.SMC;
        }

        /// <summary>The view models of the files read or added, by file name.</summary>
        internal IDictionary<string, DeviceConfigurationVM> ViewModels
        {
            get { return viewModels; }
        }

        /// <summary>
        /// Reads the control configuration file and the files it names; the session's error when
        /// the control configuration cannot be read.
        /// </summary>
        internal uint Load()
        {
            string fileName = new ControlConfigData().DefaultFileName;
            uint result = Read(ConfigurationCategory.ControllerConfiguration, fileName);
            if (result != 0)
            {
                return result;
            }

            files.SetActiveFile(ActiveFileType.ActiveControlConfigFile, fileName);
            ControlConfigurationVM control = (ControlConfigurationVM)viewModels[fileName];
            ActiveFileChanged(ActiveFileType.ActiveLaserConfigFile, control.ActiveLaserFile);
            ActiveFileChanged(ActiveFileType.ActiveLensConfigFiles, control.ActiveLensFile);
            ActiveFileChanged(ActiveFileType.ActiveUserConfigFile, control.ActiveUserFile);
            return 0;
        }

        private uint Read(ConfigurationCategory category, string fileName)
        {
            string xml;
            uint result = device.RequestFixedData(fileName, (int)dataTypes[category], out xml, _timeout);
            if (result == 0)
            {
                Add(fileName, ConfigurationPageFactory.CreateViewModel(xml, fileName, category, this), category);
            }

            return result;
        }

        private void Add(string fileName, DeviceConfigurationVM viewModel, ConfigurationCategory category)
        {
            if (viewModel != null)
            {
                viewModels[fileName] = viewModel;
                if (!files.ContainsFile(fileName))
                {
                    files.AddFile(fileName, category);
                }
            }
        }

        /// <summary>
        /// Writes the files whose view models were edited back to the controller's config folder;
        /// the first error of the session, or 0.
        /// </summary>
        internal uint Save()
        {
            foreach (KeyValuePair<string, DeviceConfigurationVM> file in viewModels.Where(file => file.Value.IsDirty).ToList())
            {
                file.Value.UpdateData();
                uint result = device.SendFixedData(file.Value.XmlData, file.Key, _timeout);
                if (result != 0)
                {
                    return result;
                }

                file.Value.IsDirty = false;
            }

            return 0;
        }

        /// <summary>
        /// Shows a page for each file the page factory has one for; OK (shown when okEnabled)
        /// writes the edits back once no page holds a refused value.
        /// </summary>
        internal void ShowDialog(bool okEnabled)
        {
            using (Form dialog = new Form { Text = device.FriendlyName, ClientSize = new System.Drawing.Size(560, 520), StartPosition = FormStartPosition.CenterScreen })
            {
                TabControl tabs = new TabControl { Dock = DockStyle.Fill };
                List<DeviceConfigurationPageBase> pages = new List<DeviceConfigurationPageBase>();
                foreach (KeyValuePair<string, DeviceConfigurationVM> file in viewModels)
                {
                    DeviceConfigurationPageBase page = ConfigurationPageFactory.CreatePage(file.Value, this);
                    if (page != null)
                    {
                        page.Dock = DockStyle.Fill;
                        TabPage tab = new TabPage(file.Key);
                        tab.Controls.Add(page);
                        tabs.TabPages.Add(tab);
                        pages.Add(page);
                    }
                }

                FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
                Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                Button ok = new Button { Text = "OK", Visible = okEnabled };
                ok.Click += (sender, e) =>
                {
                    DeviceConfigurationPageBase refused = pages.FirstOrDefault(page => page.ContainsErrors());
                    if (refused != null)
                    {
                        tabs.SelectedTab = (TabPage)refused.Parent;
                        return;
                    }

                    uint result = Save();
                    if (result != 0)
                    {
                        MessageBox.Show(dialog, device.GetErrorCodeDescription(result), dialog.Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    dialog.DialogResult = DialogResult.OK;
                };
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                dialog.Controls.Add(tabs);
                dialog.Controls.Add(buttons);
                dialog.CancelButton = cancel;
                dialog.ShowDialog();
            }
        }

        public DeviceType DeviceType { get; set; }

        /// <summary>The scan head's interface (the control configuration's servo interface type).</summary>
        public int HeadInterfaceType
        {
            get
            {
                ControlConfigurationVM control = GetDevicePropertyPageVM(ActiveFileType.ActiveControlConfigFile) as ControlConfigurationVM;
                return control == null ? 0 : control.ServoInterfaceType;
            }
        }

        public string FirmwareVersion
        {
            get { return device.Ver; }
        }

        public IEnumerable<string> ControlConfigFiles { get { return files.ControllerConfigurationFiles; } }

        public IEnumerable<string> CorrectionTableFiles { get { return files.CorrectionTableFiles; } }

        public IEnumerable<string> LaserConfigFiles { get { return files.LaserConfigurationFiles; } }

        public IEnumerable<string> LensConfigFiles { get { return files.LensConfigurationFiles; } }

        public IEnumerable<string> PerformanceAdjustFiles { get { return files.PerformanceAdjustmentFiles; } }

        public IEnumerable<string> UserConfigFiles { get { return files.UserConfigurationFiles; } }

        public IEnumerable<string> InterlockFiles { get { return files.InterlockConfigurationFiles; } }

        /// <summary>No vector files are kept: the file manager lists none.</summary>
        public IEnumerable<string> VectorFiles { get { return Enumerable.Empty<string>(); } }

        public IEnumerable<string> ServoConfigFiles { get { return files.ServoConfigurationFiles; } }

        public IEnumerable<string> SyncMasterFiles { get { return files.SyncMasterConfigurationFiles; } }

        public IEnumerable<string> PolygonFiles { get { return files.PolygonConfigurationFiles; } }

        public IEnumerable<string> MotionFiles { get { return files.MotionConfigurationFiles; } }

        public void ActiveFileChanged(DeviceConfigurationVM callerdeviceConfigVM, ActiveFileType activeFileType, string fileName)
        {
            ActiveFileChanged(activeFileType, fileName);
        }

        /// <summary>Makes the file the active one of its role, reading it from the controller the first time.</summary>
        public void ActiveFileChanged(ActiveFileType activeFileType, string fileName)
        {
            files.SetActiveFile(activeFileType, fileName);
            ConfigurationCategory category;
            if (!string.IsNullOrEmpty(fileName) && !viewModels.ContainsKey(fileName) && roles.TryGetValue(activeFileType, out category))
            {
                Read(category, fileName);
            }
        }

        public string AddFileFromDisk()
        {
            return AddFileFromDisk(ActiveFileType.None);
        }

        /// <summary>
        /// Reads a configuration file the user picks on the PC into a view model of its role; it
        /// is written to the controller with the other edits. The file's name, or null.
        /// </summary>
        public string AddFileFromDisk(ActiveFileType activeFileType)
        {
            ConfigurationCategory category;
            using (OpenFileDialog dialog = new OpenFileDialog { Filter = "XML (*.xml)|*.xml" })
            {
                if (!roles.TryGetValue(activeFileType, out category) || dialog.ShowDialog() != DialogResult.OK)
                {
                    return null;
                }

                string fileName = Path.GetFileName(dialog.FileName);
                DeviceConfigurationVM viewModel = ConfigurationPageFactory.CreateViewModel(File.ReadAllText(dialog.FileName), fileName, category, this);
                if (viewModel == null)
                {
                    return null;
                }

                viewModel.IsDirty = true;
                Add(fileName, viewModel, category);
                return fileName;
            }
        }

        public DeviceConfigurationVM GetDevicePropertyPageVM(ActiveFileType activeFileType)
        {
            string fileName = files.GetActiveFile(activeFileType);
            DeviceConfigurationVM viewModel;
            return !string.IsNullOrEmpty(fileName) && viewModels.TryGetValue(fileName, out viewModel) ? viewModel : null;
        }

        public StoredScanDocumentEntry[] GetStoredScanDocumentList()
        {
            return device.GetStoredScanDocumentList();
        }
    }
}
