using DevComponents.DotNetBar;

namespace WelveVex.ScanDevice.EC1000
{
    /// <summary>
    /// Enumeration of Authentication Setting
    /// </summary>
    enum EAuthenticationSetting
    {
        /// <summary>security must be done offline</summary>
        OFFLINESECURITY = 0x0000,
        /// <summary>security can also be done online</summary>
        ONLINESECURITY = 0x0001,
    };

    /// <summary>
    /// Enumeration of flags for Cancel function call
    /// </summary>
    enum CancelFlags
    {
        /// <summary>all the 3 Cancel functions must be called i.e. use 0x0</summary>
        ALLTHREECANCELS = 0x0000,
        /// <summary>stop the scan processing before dimming the illuminator</summary>
        IREMITTERNOT = 0x0001,
        /// <summary>stop the scan processing before resetting the hand presence sensor module</summary>
        SENSORNOT = 0x0002,
        /// <summary>
        /// Bit flags that can be ORed together. Zero means no cancel step is skipped.
        /// </summary>
        ULTRASONICNOT = 0x0004,
    };

    enum SensorState
    {
        IDLE = 0,
        TRIGGERED = 1,
    };

    enum IlluminatorState
    {
        OFF = 0,
        ON = 1,
    };

    /// <summary>
    /// Values are the raw hexadecimal codes, and each member is named after its own code. Codes
    /// that are not listed can still arrive as unnamed numeric values.
    /// </summary>
    enum DeviceStatusCode
    {
        None = 0,
        Code1102 = 0x1102,
        Code1103 = 0x1103,
        Code1105 = 0x1105,
        Code1106 = 0x1106,
        Code1120 = 0x1120,
        Code2104 = 0x2104,
        Code3001 = 0x3001,
        Code4101 = 0x4101,
        Code4100 = 0x4100,
        Code9116 = 0x9116,
        CodeB000 = 0xB000,
        CodeB003 = 0xB003,
        Code400C = 0x400C,
        Code400D = 0x400D,
        CodeD107 = 0xD107,
        CodeD001 = 0xD001,
        CodeD002 = 0xD002,
        CodeD003 = 0xD003,
        CodeD004 = 0xD004,
        CodeD005 = 0xD005,
        CodeD006 = 0xD006,
        CodeD007 = 0xD007,
        CodeD00C = 0xD00C,
        CodeD00D = 0xD00D,
        CodeD00E = 0xD00E,
        CodeD00F = 0xD00F,
        CodeD010 = 0xD010,
        CodeD011 = 0xD011,
        CodeD012 = 0xD012,
        CodeD013 = 0xD013,
        CodeD014 = 0xD014,
        CodeD015 = 0xD015,
        CodeD016 = 0xD016,
        Code1065 = 0x1065,
    };
}
