using System;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Exception is thrown when the scan device configuration cannot be loaded.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ConfigurationLoadingException : Exception
    {
        public ConfigurationLoadingException(string message)
            : base(message)
        {
        }

        public ConfigurationLoadingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when no loaded device gateway has the requested device class.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DeviceClassNotFoundException : Exception
    {
        public DeviceClassNotFoundException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when an operation needs a device that is not connected.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DeviceNotConnectedException : Exception
    {
        public DeviceNotConnectedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when no device has the requested unique name.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DeviceNotFoundException : Exception
    {
        public DeviceNotFoundException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when a device class offers no offline device.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class OfflineServicesNotSupportedException : Exception
    {
        public OfflineServicesNotSupportedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when the device rejects a priority message.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class PriorityMessageFailedException : Exception
    {
        public PriorityMessageFailedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when a device gateway named in the configuration cannot be created.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class ScanDeviceGatewayLoadingException : Exception
    {
        public ScanDeviceGatewayLoadingException(string message)
            : base(message)
        {
        }

        public ScanDeviceGatewayLoadingException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when the device rejects stream data.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class SendStreamDataFailedException : Exception
    {
        public SendStreamDataFailedException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when stored document data cannot be read for the device.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class StoredDocumentDataIncompatibleException : Exception
    {
        public StoredDocumentDataIncompatibleException(string message)
            : base(message)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when storing, renaming or deleting a stored scan document fails.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class StoredScanDocumentOperationFailedException : Exception
    {
        public StoredScanDocumentOperationFailedException(string message)
            : base(message)
        {
        }

        public StoredScanDocumentOperationFailedException(string message, Exception innerException)
            : base(message, innerException)
        {
        }
    }

    /// <summary>
    /// Exception is thrown when the device is already in use.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DeviceAlreadyInUseException : Exception
    {
        /// <summary>
        /// Unique name of the device that is in use.
        /// </summary>
        public string DeviceName { get; private set; }

        public DeviceAlreadyInUseException(string message)
            : base(message)
        {
        }

        public DeviceAlreadyInUseException(string message, string deviceName)
            : base(message)
        {
            DeviceName = deviceName;
        }
    }

    /// <summary>
    /// Exception is thrown when the communication with the device fails.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DeviceCommunicationFailureException : Exception
    {
        /// <summary>
        /// Name of the device that failed.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// The message the device gave.
        /// </summary>
        public string DeviceMessage { get; private set; }

        public DeviceCommunicationFailureException(string message, string deviceName, string deviceMessage)
            : base(message)
        {
            DeviceName = deviceName;
            DeviceMessage = deviceMessage;
        }
    }

    /// <summary>
    /// Exception is thrown when the device fails.
    /// </summary>
    [Serializable]
    [ClassInterface(ClassInterfaceType.AutoDual)]
    [ComVisible(true)]
    public class DeviceFailureException : Exception
    {
        /// <summary>
        /// Name of the device that failed.
        /// </summary>
        public string DeviceName { get; private set; }

        /// <summary>
        /// The message the device gave.
        /// </summary>
        public string DeviceMessage { get; private set; }

        public DeviceFailureException(string message, string deviceName, string deviceMessage)
            : base(message)
        {
            DeviceName = deviceName;
            DeviceMessage = deviceMessage;
        }

        public DeviceFailureException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        public DeviceFailureException(string message, string deviceName, string deviceMessage, Exception innerException)
            : base(message, innerException)
        {
            DeviceName = deviceName;
            DeviceMessage = deviceMessage;
        }
    }
}
