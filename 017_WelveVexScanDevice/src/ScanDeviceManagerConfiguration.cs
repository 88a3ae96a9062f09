/*
 * Describes where a scan-device gateway type lives: the assembly name, the namespace and the class
 * name, plus a display name. The XmlElement attributes map the DLL, namespace and class properties
 * to shorter element names when the object is serialized to XML. Static presets return known
 * device setups.
 */
using System.Xml.Serialization;

namespace WelveVex.ScanDevice
{
	public class ScanDeviceManagerConfiguration
	{
		public string FriendlyName
		{
			get;
			set;
		}

		[XmlElement("DLL")]
		public string DLLName
		{
			get;
			set;
		}

		[XmlElement("Namespace")]
		public string NamespaceName
		{
			get;
			set;
		}

		[XmlElement("Class")]
		public string ClassName
		{
			get;
			set;
		}

		/// <summary>
		/// Each read of this preset, and of the presets below, builds a new instance, so changing a
		/// returned object never alters later reads.
		/// </summary>
		public static ScanDeviceManagerConfiguration EC1000Configuration
		{
			get
			{
				return(new ScanDeviceManagerConfiguration() {
					FriendlyName = "EC1000",
					DLLName = "WelveVex.ScanDevice.EC1000",
					NamespaceName = "WelveVex.ScanDevice.EC1000",
					ClassName = "EC1000DeviceGateway"
				});
			}
		}

		public static ScanDeviceManagerConfiguration SC500Configuration
		{
			get
			{
				return(new ScanDeviceManagerConfiguration() {
					FriendlyName = "SC500",
					DLLName = "WelveVex.ScanDevice.SC500",
					NamespaceName = "WelveVex.ScanDevice.SC500",
					ClassName = "SC500DeviceGateway"
				});
			}
		}

		public static ScanDeviceManagerConfiguration LightningIIConfiguration
		{
			get
			{
				return(new ScanDeviceManagerConfiguration() {
					FriendlyName = "LightningII",
					DLLName = "WelveVex.ScanDevice.LightningII",
					NamespaceName = "WelveVex.ScanDevice.LightningII",
					ClassName = "LightningIIDeviceGateway"
				});
			}
		}

		/// <summary>
		/// This preset uses the same assembly and namespace as EC1000Configuration and differs only
		/// in ClassName.
		/// </summary>
		public static ScanDeviceManagerConfiguration SMCConfiguration
		{
			get
			{
				return(new ScanDeviceManagerConfiguration() {
					FriendlyName = "SMC",
					DLLName = "WelveVex.ScanDevice.EC1000",
					NamespaceName = "WelveVex.ScanDevice.EC1000",
					ClassName = "SMCDeviceGateway"
				});
			}
		}

		/// <summary>
		/// Only NamespaceName and ClassName are compared, so FriendlyName and DLLName are ignored.
		/// For example, SMCConfiguration and EC1000Configuration differ (SMCDeviceGateway against
		/// EC1000DeviceGateway), while values that differ only in letter case are equal. Null
		/// properties join as empty text, and a null argument throws NullReferenceException.
		/// </summary>
		internal bool AreEqual(ScanDeviceManagerConfiguration scanDeviceManagerConfiguration)
		{
            return (string.Compare((NamespaceName + ClassName), (scanDeviceManagerConfiguration.NamespaceName + scanDeviceManagerConfiguration.ClassName), System.StringComparison.OrdinalIgnoreCase) == 0);
		}
	}
}
