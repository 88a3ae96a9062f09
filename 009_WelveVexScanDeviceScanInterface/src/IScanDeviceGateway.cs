using WelveVex.ScanDevice.Base;
using System;

namespace WelveVex.ScanDevice.ScanInterface
{
    /// <summary>
    /// Defines a common interface that needs to be implemented by all device gateways
    /// </summary>
    public interface IScanDeviceGateway
    {
        /// <summary>
        /// Retrieves the device interface that encapsulates access to the device driver functionalities
        /// </summary>
        /// <param name="deviceUniqueName">Unique name of the device</param>
        /// <returns>The IScanDevice interface</returns>
        IScanDevice GetDevice(string deviceUniqueName);

        /// <summary>
        /// Retrieves the friendly (preferred display) name of the specified device
        /// </summary>
        /// <param name="deviceUniqueName">Unique name of the device</param>
        /// <returns>The friendly name of the device</returns>
        string GetDeviceFriendlyName(string deviceUniqueName);

        /// <summary>
        /// Retrieves the names of devices available
        /// </summary>
        string[] DeviceList { get; }

        /// <summary>
        /// Perform any initialization/setup logic required by the device using a configuration file.
        /// hardwareConfigurationPath is a path to the accompanying configuration file for the constructor above.
        /// </summary>
        ScanDeviceManagerInitializeStatus Initialize(string hardwareConfigurationPath);

        /// <summary>
        /// Event is raised when the device status has changed for a device identified by device name
        /// passed as StatusChangedEventArgs member DeviceName. The event is only raised when there 
        /// are any event handlers registered with DeviceManager object. 
        /// Refer to the device manager class for more details on the event
        /// </summary>
        event EventHandler<StatusChangedEventArgs> DeviceStatusChanged;

        /// <summary>
        /// Event is raised when a new device is plugged into the computer, or a device is removed
        /// from the computer.
        /// Clients of this interface are highly recommended to subscribe to this event and refresh
        /// the device list accordingly; the device list may be retrieved via this interface's {@link IScanDeviceGateway::DeviceList} property.
        /// </summary>
        event EventHandler DeviceListChanged;

        /// <summary>
        /// Event is raised when a door interlock trigerred for the device identified by device name passed 
        /// as InterlockEventArgs member DeviceName. 
        /// </summary>
        event EventHandler<InterlockEventArgs> DeviceInterlockTriggered;

        /// <summary>
        /// Closes the device gateway object, all resources will be closed/disposed gracefully.
        /// </summary>
        void Close();

        /// <summary>
        /// The device class name that this device gateway is a part of (Eg: SmartScanner)
        /// </summary>
        string DeviceClass { get; }

        /// <summary>
        /// Gets the offline device interface
        /// </summary>
        IScanOfflineDevice GetOfflineDevice();

        /// <summary>
        /// Returns true if the Task Pack data is compatible with the device.
        /// </summary>
        bool IsStoredDocumentDataCompatible(Byte[] storedDocumentData);

        /// <summary>
        /// Restart the scan device manager's device rescanning automatically. This call is to be called
        /// after sorne configuration files have been changed
        /// </summary>
        void RescanDevices();
    }
}
