using System;
using System.Runtime.InteropServices;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// Interlock triggered event argument
    /// </summary>
    [ClassInterface(ClassInterfaceType.AutoDual), ComVisible(true)]
    public class DeviceInterlockEventArgs : EventArgs
    {
        /// <summary>
        /// All three values are fixed at construction; the class has no setters, so handlers all
        /// see the same data.
        /// </summary>
        string deviceUniqueName;
        /// <summary>
        /// Get device unique name
        /// </summary>
        public string DeviceUniqueName { get { return deviceUniqueName; } }

        string message;
        string interlockName;

        /// <summary>
        /// Get interlock name
        /// </summary>
        public string InterlockName { get { return interlockName; } }

        /// <summary>
        /// Get message in interlock
        /// </summary>
        public string Message { get { return message; } }

        /// <summary>
        /// Constructor for DeviceInterlockEventArgs
        /// </summary>
        /// <param name="deviceUniqueName">device unique name</param>
        /// <param name="interlockName">interlock name</param>
        /// <param name="message">interlock message</param>
        public DeviceInterlockEventArgs(string deviceUniqueName, string interlockName, string message)
        {
            // Stored as passed, with no null or empty check; handlers must allow for null values.
            this.deviceUniqueName = deviceUniqueName;
            this.interlockName = interlockName;
            this.message = message;
        }
    }
}
