using System;

namespace LorneLor.CommonLib.General
{
    /// <summary>
    /// Members after ClientErrors number upward from 1, so inserting one shifts every later code;
    /// LastCode stays last as an end marker.
    /// </summary>
    public enum DataEventCodes
    {
        ClientErrors = 1,
        ServerErrors,
        RegisterData,
        ScriptGeneratedMessage,
        LicenseData,
        LicenseFileData,
        DateRequestResult,
        CalFactors,
        HsciSerialInfo,
        LastCode
    };

    /// <summary>
    /// Values are explicit and have gaps (9, 19 to 31), so a new member needs its own explicit
    /// number rather than relying on order.
    /// </summary>
    public enum DataTypes
    {
        SysInfo = 1,
        LensConfig = 2,
        Action = 3,
        Job = 4,
        ControlConfig = 5,
        LaserConfig = 6,
        StatInfo = 7,
        Event = 8,
        AdminConfig = 10,
        SyncMasterConfig = 11,
        PolygonConfig = 12,
        CorrTable = 13,
        Alive = 14,
        UserConfig = 15,
        PerformanceMatrix = 16,
        LoopJob = 17,
        InterlockConfig = 18,
        ServoConfig = 32,
        ScanPackConfig = 33,
        MotionConfig = 34,
        ScriptJobData = 164,
    };

    /// <summary>
    /// Sizes are in bytes; ID is the 128-byte segment name that SeqCmd and SeqUsing also carry
    /// after their 2-byte halfword.
    /// </summary>
    public enum SizeOfSeg
    {
        ID = 128,
        Header = 140,
        SeqRun = 134,
        SeqCmd = 2 + 128,   // 2 Bytes(one halfword) and Segment name(128)
        SeqUsing = 2 + 128,   // 2 Bytes(one halfword) and Segment name(128)
        Sequence = 6,
    }

    public interface ISerialPortsMgr
    {
        void LogToSerialPort(string message);
    }

    /// <summary>
    /// Codes are explicit and not contiguous; 0 is the only success value.
    /// </summary>
    public enum JobOpStatus
    {
        Success = 0,
        NoFilesFound = 100,
        NoDrive = 101,
        JobException = 105,
        NotInHostControl = 106,
        ErrorJobBusy = 108,
        ErrorSoftware = 110,
        LoadFail = 111,
        NoObjects = 112,
        JobFileFormat = 114,
        FileNotFound = 121,
        Idle = 122,
        Busy = 123,
        NoJob = 124,
        InControl = 125,
        NotInControl = 126,
        BadCommand = 127,
        BadArg = 128,
        ArgOutOfRange = 129,
        Suspended = 130,
        AbortDetected = 131,
        ArgCountNotMatched = 132,
        Abort = 202,
        CannotOpenPort = 207,
        PortNotOpen = 208,
        PortTimeout = 209,
        WrongPortNumber = 210,
        PortWriteFailed = 211
    };

    /// <summary>
    /// Opcodes are out of numeric order and several take implicit values: JumpRel is 45057 and
    /// MarkRel is 45060, one past the member before each.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum SMCOpcodes
    {
        SetPolyDelay = 300,
        SetVariPolyDelayFlag = 301,
        SetJumpDelay = 302,
        SetVariJumpDelay = 303,
        SetMarkDelay = 304,
        ArcAbs = 305,
        ArcRel = 306,
        SetUnits = 311,
        SetXYCalFactor = 312,
        SetZCalFactor = 313,
        SetOrigin = 314,
        SetMarkStepTime = 315,
        SetJumpStepTime = 316,
        SetActuatorUnits = 318,
        SetVectorSpeedParams = 317,
        SetXCalFactor = 320,
        SetYCalFactor = 321,
        SetCalFactors = 322,
        SetHeadParams = 323,
        SetWobbleMode = 324,
        SetWobblePattern = 325,
        SetGalvoAxisDisable = 326,
        SetZCompEnable = 327,
        ClearingMove = 328,

        /// <summary>
        /// Unknown and Skip are negative so they never collide with a real opcode.
        /// </summary>
        Unknown = -2,
        Skip = -1,
        LaserSignalOn = 20,
        LaserSignalOff = 21,
        GalvoCmdMarker = 32,
        BeginJob = 65,
        EndJob = 66,
        SetResetJump = 264,
        SetExternalPause = 4097,
        JobMarker = 4163,
        PolygonEnable = 4196,
        PolygonSingleFacetMode = 4197,
        SetLaserPower = 4354,
        SetLaserOffDelay = 4355,
        SetWobble = 4357,
        WobbleEnable = 4358,
        SetMotfMode = 4361,
        SetMotfDirection = 4363,
        EnableMotf = 4364,
        SetSMCInsGenMode = 4365,
        SetSMCISRMode = 4366,
        SetSMCISRSync = 4367,
        SetDIOPolarity = 4368,
        SetCorrTableBypass = 4369,
        SetActiveCorrectionTable = 4370,
        SetFIFOCounter = 4371,
        SetLaserModeConfig = 4372,
        SetLaserTiming = 4373,
        SetLaserModDelay = 4377,
        SetEnableLaser = 4378,
        SetLaserEnableDelay = 4379,
        SetLaserEnableTimeout = 4380,
        SetAxisDACConfig = 4381,
        SetLaserPipelineDelay = 4384,
        SetMicrovectorDelay = 4385,
        SetServoConfig = 4386,
        SetPMFieldOrientation = 4392,
        TransformEnable = 4393,
        EnableParkPosition = 4404,
        SetMotfTrigger = 4416,
        SetDitherTracking = 4418,
        SetMotfTrackingType = 4419,
        JobTimer = 4421,
        SetLaserModType = 4424,
        SetXY2StatusTiming = 4425,
        SetXY2AddressMode = 4427,
        PixelStream = 4431,
        SetGalvoAxisConfig = 4432,
        SetXY2AxisDisable = 4436,
        SetWobbleEx = 4437,
        GSBusDisable = 4438,
        SetMotfTriggerEvent = 4439,
        SPKSetPointParams = 4608,
        SPKSetSpiralParams = 4609,
        SPKSetVectorParams = 4610,
        SPKSetCircleParams = 4611,
        SPKMarkCircles = 4612,
        SPKMarkPoints = 4613,
        SPKMarkSpirals = 4614,
        SPKMarkVectors = 4615,
        SPKSetLaserPulseTableParams = 4616,
        SPKSetLaserPulseTable = 4617,
        SPKSetVectorLaserTableParams = 4618,
        SPKSetVectorLaserTable = 4619,
        SPKPark = 4620,
        SPKSetLaserParams = 4621,
        SPKSetServoParams = 4622,
        SetScanBoundary = 4868,
        OutputDrawList = 5121,
        SetLaserPulseBurst = 5122,
        SetGalvoCmdDelayComp = 5123,
        SetLaserOnDelay = 8452,
        LaserOn = 12289,
        LongDelay = 12290,
        SetLaserPowerChangeDelay =12553,
        SetMotfCalFactor = 12554,
        MotfWaitForCount = 12557,
        SetPMMarkSpeedPct = 12579,
        SetPMLaserPowerPct = 12580,
        SetPMPulseWidthPct = 12581,
        SetPMPulsePeriodPct = 12582,
        SetPMFieldOrientationEx = 12584,

        SetOffset = 12593,
        LaserScribe = 12597,
        SetMOTFDelayCompensation = 12599,
        MotfWaitForTrigger = 12609,
        PolygonSync = 13293,
        PolygonUseFacet = 13296,
        PolygonLineInset = 13297,
        WriteAnalog = 16395,
        WriteDigital = 16396,
        SetMarkSpeed = 16640,
        SetJumpSpeed = 16641,
        SetLaserFPK = 16664,
        JumpAndFireList = 16708,
        JumpAndDrillList = 16709,
        SetVelocityComp = 16711,
        WobbleTable = 16712,

        ApplicationEvent = 20544,
        SetCorrectionTable = 20753,
        SetZAbs = 20771,
        LaserFire = 20817,
        SetMotfTriggerEx = 20819,
        OutputTDData = 21504,
        JumpListAbs2D = 21506,
        JumpListAbs3D = 21507,
        MarkListAbs2D = 21508,
        MarkListAbs3D = 21509,
        SetPMFieldOffset = 24871,
        SetCmdRangeCheckMode = 24909,
        MotfResetJump = 28942,

        SetRasterMode = 32769,
        SetPixelMap = 32770,
        SetRasterParams = 32771,
        SetPolygonContinuousMode = 32772,
        SetRasterModulationMode = 32773,
        SetRasterPixelDepth = 32774,
        CalibrateJumpTime = 37137,
        SetLaserPulse = 37142,
        SetLaserStandby = 37143,
        WaitForIO = 37151,

        SetXY2ErrorCheckMode = 37202,
        SetGalvoErrorCheckMode = 37203,
        SetWorkingDistance = 37204,
        JumpAndFireListEx = 41294,
        SetRotaryMotfCofr = 41301,
        JumpAbs = 45056,
        JumpRel,
        MarkAbs = 45059,
        MarkRel,
        MotfResetJumpEx = 49422,
        SetSettleCheckMode = 49484,
        SetPMFieldOffsetEx = 49493,
        SetHeadOffset = 49494,
        SetLissajousWobble = 49495,
        RasterLine = 53511,
        RasterLineEx = 53512,
        SetTransform = 53552,
        MarkAbsEx = 53554,
        JumpAbsEx = 53555,
        LaserRegulation = 53558,
        JumpRelEx = 53561,
        MarkRelEx = 53560,
        SetVelocityCompFilters = 53574,
        SpeedRegulation = 53578,
        SetHeadTransform = 53579,
        SetRTCCompatibility = 57344,
        /// <summary>
        /// The segment and sequence commands run in steps of one from 0xABCA (43978) to 0xABD4
        /// (43988).
        /// </summary>
        Segment = 0xABCA,
        Sequence = 0xABCB,
        Run = 0xABCC,
        Stop = 0xABCD,
        StopAll = 0xABCE,
        Delete = 0xABCF,
        DeleteAll = 0xABD0,
        Using = 0xABD1,
        DisableSeg = 0xABD2,
        EnableSeg = 0xABD3,
        StopSeq = 0xABD4,
    }
}
