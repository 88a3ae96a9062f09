namespace WelveVex.ScanDevice.LightningII
{
    /// <summary>
    /// Stores the information of a high speed board.
    /// </summary>
    /// <remarks>
    /// This structure is a straigh clone of the DB_DEVICE_DESCRIPTOR structure in C++.
    /// </remarks>
    internal struct DeviceDescriptor
    {
        private uint l2Address;
        private uint deviceType;
        private uint deviceSerialNumber;
        private uint gsbLocation;

        /// <summary>
        /// These setters have no getter, so the values stored through them cannot be read back
        /// through this type.
        /// </summary>
        public uint L2_address { set { l2Address = value; } }
        public uint DeviceType { set { deviceType = value; } }
        public uint DeviceSerialNumber { set { deviceSerialNumber = value; } }

        /// <summary>
        /// GsbLocation is the only field here that callers can read back.
        /// </summary>
        public uint GsbLocation
        {
            get { return gsbLocation; }
            set { gsbLocation = value; }
        }
    }
}
