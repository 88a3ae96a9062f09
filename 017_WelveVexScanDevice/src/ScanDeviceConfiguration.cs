/*
 * Holds settings serialized as XML under a "Configuration" root: device manager entries, a
 * hardware configuration path and four device enable flags.
 */
using System.Xml.Serialization;

namespace WelveVex.ScanDevice;

[XmlRoot("Configuration")]
public class ScanDeviceConfiguration
{
	/// <summary>
	/// Without XmlArray attributes, XmlSerializer writes this array as a wrapper element holding
	/// one child element per entry.
	/// </summary>
	public ScanDeviceManagerConfiguration[] ScanDeviceManagerConfigurations { get; set; }
	public string HardwareConfigurationPath { get; set; }
	public bool EnableEC1000 { get; set; }
	public bool EnableSC500 { get; set; }
	public bool EnableLightningII { get; set; }
	public bool EnableSMC { get; set; }
}
