/*
 * Holds the chosen license mechanism for XML serialization. The public parameterless constructor
 * lets XmlSerializer create an instance when it reads the root element.
 */
using System.Xml.Serialization;

namespace ScanMasterDesigner.License
{
    [XmlRoot("ScanMasterDesigner.License.Config")]
    public class LicenseConfig
    {
        private LicenseMechanism _licenseMechanism;

        public LicenseConfig() { }

        public LicenseMechanism LicenseMechanism
        {
            get { return _licenseMechanism; }
            set { _licenseMechanism = value; }
        }
    }
}
