/*
 * Public and internal enums for the device's configuration files, I/O pins, laser, servo and
 * motion settings. Most are plain two-to-four-value choices numbered from 0.
 * ConfigurationCategory, ExternalPauseControlPinType, GalvoCommandRangePortType and MotfDirection
 * give explicit values, and those gaps matter when a value is stored or cast to int.
 * ServoConfigTypes is a [Flags] enum whose members are meant to be combined bitwise.
 * LaserSyncEnable and LimiterType put their "on" choice at 0, so the default value selects it.
 */
namespace WelveVex.ScanDevice.EC1000
{
    using WelveVex.ScanDevice.EC1000.DevicePropertyPages;
    using System;

    public enum ActiveFileType
    {
        None,
        ActiveAdminConfigFile,
        ActiveCorrectionTableFile1,
        ActiveCorrectionTableFile2,
        ActiveCorrectionTableFile3,
        ActiveCorrectionTableFile4,
        ActiveLaserConfigFile,
        ActiveLensConfigFiles,
        ActiveControlConfigFile,
        ActiveUserConfigFile,
        ActivePerformanceConfigFile,
        ActiveInterlockFile,
        ActiveServoConfigFile,
        ActiveVectorFile,
        ActiveSyncMasterConfigFile,
        ActivePolygonConfigFile,
        ActiveMotionConfigFile
    }

    public enum ActiveLevel
    {
        High,
        Low
    }

    public enum Comport
    {
        None,
        Com0,
        Com1,
        Com2
    }

    public enum ConfigurationCategory
    {
        None,
        AdminConfiguration,
        ControllerConfiguration,
        LaserConfiguration,
        LensConfiguration,
        UserConfiguration,
        CorrectionTable,
        PerformanceAdjustments,
        InterlockConfiguration,
        ServoConfiguration,
        LightningIIHardwareConfiguration,
        SyncMasterConfiguration,
        PolygonConfiguration,
        MotionConfiguration,
        AdminConfigurationMain = 0x65,
        ControllerConfigurationMain = 0x66,
        LaserConfigurationMain = 0x67,
        LensConfigurationMain = 0x68,
        UserConfigurationMain = 0x69,
        CorrectionTableMain = 0x6A,
        PerformanceAdjustmentsMain = 0x6B,
        InterlockConfigurationMain = 0x6C,
        ServoConfigurationMain = 0x6D,
        LightningIIHardwareConfigurationMain = 110,
        SyncMasterConfigurationMain = 0x6F,
        PolygonConfigurationMain = 0x70,
        MotionConfigurationMain = 0x71
    }

    public enum EC1000ClientType
    {
        LANStream,
        Pendant,
        LAN,
        RS232
    }

    public enum EC1000PendantType
    {
        QTERMJ10
    }

    public enum EnergyProfileEditMode
    {
        Bezier,
        Bar,
        Value
    }

    public enum ExternalPauseControlPinType
    {
        Start,
        UserIn1,
        UserIn2,
        UserIn3,
        UserIn4,
        SpareIn,
        Interlock1,
        Interlock2,
        Interlock3,
        Interlock4,
        LaserStat3,
        LaserStat4,
        LaserStat5,
        LaserStat6,
        /// <summary>
        /// The auxiliary inputs start at 0x10, so 14 and 15 have no member, and AuxiliaryInN is 16
        /// + N. For example, AuxiliaryIn4 is 20.
        /// </summary>
        AuxiliaryIn0 = 0x10,
        AuxiliaryIn1 = 0x11,
        AuxiliaryIn2 = 0x12,
        AuxiliaryIn3 = 0x13,
        AuxiliaryIn4 = 20,
        AuxiliaryIn5 = 0x15,
        AuxiliaryIn6 = 0x16,
        AuxiliaryIn7 = 0x17,
        AuxiliaryIn8 = 0x18,
        AuxiliaryIn9 = 0x19,
        AuxiliaryIn10 = 0x1A,
        AuxiliaryIn11 = 0x1B,
        AuxiliaryIn12 = 0x1C,
        AuxiliaryIn13 = 0x1D,
        AuxiliaryIn14 = 30,
        AuxiliaryIn15 = 0x1F
    }

    public enum GalvoCommandRangePortType
    {
        None,
        UserOut1,
        UserOut2,
        UserOut3,
        UserOut4,
        /// <summary>
        /// Auxiliary outputs start at 16 after UserOut4 at 4, and AuxiliaryOutN is 16 + N. The
        /// three port members follow at 100, 101 and 102.
        /// </summary>
        AuxiliaryOut0 = 0x10,
        AuxiliaryOut1 = 0x11,
        AuxiliaryOut2 = 0x12,
        AuxiliaryOut3 = 0x13,
        AuxiliaryOut4 = 20,
        AuxiliaryOut5 = 0x15,
        AuxiliaryOut6 = 0x16,
        AuxiliaryOut7 = 0x17,
        AuxiliaryOut8 = 0x18,
        AuxiliaryOut9 = 0x19,
        AuxiliaryOut10 = 0x1A,
        AuxiliaryOut11 = 0x1B,
        AuxiliaryOut12 = 0x1C,
        AuxiliaryOut13 = 0x1D,
        AuxiliaryOut14 = 30,
        AuxiliaryOut15 = 0x1F,
        SystemStatusPort = 100,
        AuxiliaryOutPort,
        LaserDigitalPort
    }

    public enum IPMode
    {
        Static,
        AutoDetect
    }

    internal enum ISRGenMode
    {
        FrameSync,
        Program
    }

    public enum InitType
    {
        RS232Serial,
        Eathernet
    }

    public enum InputBoxMode
    {
        None,
        XmlFileUpload,
        SelectLanguage
    }

    public enum Laser1Config
    {
        GatingSignal,
        ModulationSignal
    }

    public enum Laser2Config
    {
        NotLaserOn1,
        LaserOn1AndNotLasersEnabled,
        NotLasersEnabled,
        AlwaysAsserted
    }

    public enum LaserModType
    {
        Async,
        Sync
    }

    public enum LaserPowerPort
    {
        DigitalOutput,
        AnalogOutput
    }

    public enum LaserPowerPortMode
    {
        EightBitMode,
        SevenBitMode
    }

    public enum LaserSyncEnable
    {
        True,
        False
    }

    public enum LaserSyncMode
    {
        Asynchronous,
        InternalLaserFpk,
        InternalLaserMod1,
        External
    }

    public enum LimiterType
    {
        Acceleration,
        None
    }

    internal enum MicroStepMode
    {
        Free,
        ISR
    }

    public enum MotfDirection
    {
        /// <summary>
        /// Values step by 90, not by one, so a cast to int gives 0, 90, 180 or 270, not an index.
        /// </summary>
        LeftToRightInTheXAxis = 0,
        BottomToTopInTheYAxis = 90,
        RightToLeftInTheXAxis = 180,
        TopToBottomInTheYAxis = 270
    }

    public enum MotfMode
    {
        UseEncoder,
        SimulateEncoder
    }

    public enum OffsetUnitType
    {
        Bits,
        Millimeters
    }

    public enum ResetLaserEnableMode
    {
        OnTimeoutOnly,
        OnFrequencyChangeAlso
    }

    public enum SaveType
    {
        None,
        SaveToDisk,
        SaveAsNewFileToCard
    }

    /// <summary>
    /// Apart from None, each member is a single bit, and settings are combined with the | operator.
    /// For example, XYServoEnablePolarity | EnableXYServos is 1 | 4 = 5.
    /// </summary>
    [Flags]
    public enum ServoConfigTypes
    {
        None,
        XYServoEnablePolarity,
        ZServoEnablePolarity,
        EnableXYServos = 4,
        EnableZServos = 8,
        EnableDirectJumps = 8,
        XYServoReadyPolarity = 0x10,
        ZServoReadyPolarity = 0x20,
        XYNotReadyExceptionEnable = 0x40,
        ZNotReadyExceptionEnable = 0x80
    }

    public enum SpeedMode
    {
        Discrete,
        Variable
    }

    public enum SyncSource
    {
        InternalSync,
        ExternalSync
    }

    public enum ZMode
    {
        TwoDimensional,
        ThreeDimensional
    }
}
