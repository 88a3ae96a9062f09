namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Class with the container for the information connection protocol
    /// </summary>
    public class ScanDeviceInformation
    {
        /// <summary>
        /// Gets MAC Address of the Scan Device.
        /// </summary>
        public string MAC { get; internal set; }
        /// <summary>
        /// Gets Net Mask address of the Scan Device.
        /// </summary>
        public string NetMask { get; internal set; }

        /// <summary>
        /// Gets the bitmask with the configuration of network
        /// interface of the Scan Device.
        /// e.g. 0=STATIC, 2=DCHP, 4=LL, 8=RAW
        /// </summary>
        public int NetAssign { get; internal set; }

        /// <summary>
        /// Gets IP Address of the Scan Device.
        /// </summary>
        public string DeviceIp { get; internal set; }

        /// <summary>
        /// Gets IP Address of Connected machine. 
        /// </summary>
        public string ConnectedIp { get; internal set; }

        /// <summary>
        /// Gets the string with the name for Scan Device.
        /// </summary>
        public string FriendlyName { get; internal set; }

        /// <summary>
        /// Gets the string with a short description
        /// for connection Scan Device.
        /// </summary>
        public string ConnectJob { get; internal set; }

        /// <summary>
        /// Gets the scan port in use.
        /// </summary>
        public int Port { get; internal set; }

        /// <summary>
        /// Script Engine version.
        /// </summary>
        public string ScriptEngineVersion { get; internal set; }

        /// <summary>
        /// Gets the FPGA firmware version.
        /// </summary>
        public string FpgaFirmwareVersion { get; internal set; }

        /// <summary>
        /// Gets the PetaLinux version.
        /// </summary>
        public string PetaLinuxVersion { get; internal set; }

        /// <summary>
        /// Gets the path name in use for Perm partition
        /// in the Scan Device.
        /// </summary>
        public string PermStoragePath { get; internal set; }

        /// <summary>
        /// Gets the free space disk in Perm partition
        /// in the Scan Device.
        /// </summary>
        public int FreePermStorage { get; internal set; }

        /// <summary>
        /// Gets the free space disk in Temp partition
        /// in the Scan Device.
        /// </summary>
        public int FreeTempStorage { get; internal set; }

        /// <summary>
        /// Gets the desconnected Scanhead number, if male is disconnected
        /// the head number is 0, and female is 1.
        /// </summary>
        public string HeadSN { get; internal set; }

        /// <summary>
        /// Gets the manufacture serial number, the code
        /// is defined by IXTADOR.
        /// </summary>
        public string ManufactureSN { get; internal set; }

        /// <summary>
        /// Gets the actual state of the Control Board.
        /// </summary>
        public int StateCode { get; internal set; }

        /// <summary>
        /// Gets the LastError Code of the ControlBoard
        /// </summary>
        public int LastError { get; internal set; }

        /// <summary>
        /// Gets the string with the server firmware version.
        /// </summary>
        public string ServerFirmwareVersion { get; internal set; }

        /// <summary>
        /// Gets the Host Adaptor IP address. This is the IP Address of the
        /// network interface on PC that is used to communicate with the Device.
        /// </summary>
        public string HostAdaptorIp { get; internal set; }
    }

}
