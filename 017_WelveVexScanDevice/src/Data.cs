/*
 * Holds a serializable record of twelve string properties in four numbered groups, each group with
 * one X, one Y and one Z value. The values stay as strings: nothing here parses, validates or
 * converts them. Only auto-properties are declared, so the record carries no logic.
 */
using System;
using WelveVex.ScanDevice.ScanInterface;

namespace WelveVex.ScanDevice
{
    /// <summary>
    /// The Serializable attribute lets the standard .NET serializers persist every one of the
    /// twelve auto-properties.
    /// </summary>
    [Serializable]
    [WelveVex.ScanDevice.Base.SmapiCppIgnored]
    public class Data
    {
        public string XKFactor1
        {
            get;
            set;
        }
        
        public string YKFactor1
        {
            get;
            set;
        }
        
        public string ZKFactor1
        {
            get;
            set;
        }

        public string XKFactor2
        {
            get;
            set;
        }

        public string YKFactor2
        {
            get;
            set;
        }

        public string ZKFactor2
        {
            get;
            set;
        }

        public string XKFactor3
        {
            get;
            set;
        }

        public string YKFactor3
        {
            get;
            set;
        }

        public string ZKFactor3
        {
            get;
            set;
        }

        public string XKFactor4
        {
            get;
            set;
        }

        public string YKFactor4
        {
            get;
            set;
        }

        public string ZKFactor4
        {
            get;
            set;
        }
    }
}
