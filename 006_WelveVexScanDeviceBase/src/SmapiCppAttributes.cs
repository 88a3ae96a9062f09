using System;

namespace WelveVex.ScanDevice.Base
{
    /// <summary>
    /// Marks a member that is left out of the C++ interface.
    /// </summary>
    [SmapiCppIgnored]
    public class SmapiCppIgnoredAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the SmapiCppIgnoredAttribute class.
        /// </summary>
        public SmapiCppIgnoredAttribute()
        {
        }
    }

    /// <summary>
    /// Marks a member that is included in the C++ interface.
    /// </summary>
    [SmapiCppIgnored]
    public class SmapiCppIncludedAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the SmapiCppIncludedAttribute class.
        /// </summary>
        public SmapiCppIncludedAttribute()
        {
        }
    }
}
