/*
 * Base view model for one category of device configuration. It holds a display name and a dirty
 * flag, and defines virtual hooks for loading, writing back, cloning, validating and file export
 * or import. Derived view models override these hooks. Every hook here does nothing, so a category
 * only gains the behaviour it overrides.
 */
namespace WelveVex.ScanDevice.EC1000.DevicePropertyPages.ViewModel
{
    public class DeviceConfigurationVM
    {
        private string _controlDisplayName;
        private bool _isDirty;

        public string ControlDisplayName
        {
            get => _controlDisplayName;
            set => _controlDisplayName = value;
        }

        public bool IsDirty
        {
            get => _isDirty;
            set => _isDirty = value;
        }

        /// <summary>
        /// Reports None and ignores assignments; derived classes override the getter to name their
        /// own category.
        /// </summary>
        public virtual ConfigurationCategory ConfigurationCategory {
            get => ConfigurationCategory.None;
            set {
                // Do nothing.
            }
        }

        public virtual void InitializeVM()
        {
            // Do nothing.
        }

        public virtual void UpdateData()
        {
            // Do nothing.
        }

        public virtual void UpdateData(DeviceConfigurationVM deviceConfigurationVM)
        {
            // Do nothing.
        }

        internal virtual void CheckExternalXmlFile(string filePath)
        {
            // Do nothing.
        }

        internal virtual void ExportToFile(string filePath)
        {
            // Do nothing.
        }

        internal virtual void ExportConfig(string filePath)
        {
            // Do nothing.
        }

        internal virtual void ImportConfig(string filePath)
        {
            // Do nothing.
        }

        internal virtual void SaveToDisk(string fileName)
        {
            // Do nothing.
        }

        internal virtual void SaveCopyToDisk(string fileName)
        {
            // Do nothing.
        }

        public virtual bool IsValid => true;

        public virtual string XmlData
        {
            get => string.Empty;
            set {
                // Do nothing.
            }
        }

        internal virtual DeviceConfigurationVM BuildClone()
        {
            return new DeviceConfigurationVM();
        }

        /// <summary>
        /// Derived classes override BuildClone, not Clone. The base copy is a fresh instance, so
        /// its ControlDisplayName and IsDirty start as null and false.
        /// </summary>
        internal virtual DeviceConfigurationVM Clone() => BuildClone();
    }
}
