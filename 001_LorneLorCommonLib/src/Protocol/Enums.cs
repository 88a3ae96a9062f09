/*
 * Collects the enums, interfaces and one union struct that the protocol code shares for talking to
 * controllers. These cover message priorities, event and error codes, LII message types and
 * function ids, FPGA register numbers, and job settings such as units, wobble and laser
 * modulation. Many enums add a second set of names equal to existing members, so code written
 * against either naming compares and switches on the same numbers. The interfaces set how objects
 * write themselves to XML or bytes and read themselves back from XML, and NumberUnion reads one
 * 32-bit word several ways.
 */
using System;
using System.Runtime.InteropServices;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Unnamed members count on from Job = 0, so Terminate is 1 and DontKeepJobs is 4. Because Job,
    /// Normal and Aborted are all 0, ToString on that value may return any of the three names, so
    /// compare values rather than names.
    /// </summary>
    public enum AbortReason
    {
        Job = 0,
        Terminate,
        StartButKeepJobs,
        RestartButKeepJobs,
        DontKeepJobs,

        // Names the sessions use for the same reasons: a normal (user) abort ends the running
        // job, and a logout ends the session.
        Normal = Job,
        Aborted = Job,
        Logout = Terminate
    }

    /// <summary>
    /// Values run from bits16 = 0 to Millimeters = 5, and the aliases reuse 0, 1 and 2. A switch
    /// cannot list an alias beside the member it equals, since C# rejects duplicate case labels.
    /// </summary>
    public enum ActuatorUnits
    {
        bits16,
        bits20,
        bits24,
        fieldFraction,
        radians,
        Millimeters,

        // The session's names for the bit widths.
        BITS16 = bits16,
        BITS20 = bits20,
        BITS24 = bits24,
        SMC_HEAD_BITS_16 = bits16,
        SMC_HEAD_BITS_20 = bits20,
        SMC_HEAD_BITS_24 = bits24,
    }

    public enum AdjustType
    {
        Normal,
        ClearOnAbort
    }

    /// <summary>
    /// ComVisible(false) keeps this enum out of the COM type library even when the assembly is
    /// COM-visible.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum AppEvents
    {
        BeginJob,
        EndJob,
        BeginObject,
        EndObject,
        BeginTask,
        EndTask,
        MarkProgress,
        UpdateSysInfo,
        UpdateStatInfo,
        JobAbort,
        ConnectionLost,
        Error,
        DriverError,
        /// <summary>
        /// DriverError is 12, so 13 and 14 have no name. The count resumes from 15, running from
        /// GetRegisters = 16 to DownloadGlobalConfig = 24.
        /// </summary>
        FixDataProcessed = 15,
        GetRegisters,
        DFMProcessed,
        GetRegister,
        DownloadControlConfig,
        DownloadLensConfig,
        DownloadCorrFile,
        DownloadLaserConfig,
        DownloadMotionConfig,
        DownloadGlobalConfig
    }

    /// <summary>
    /// Members count from EC1000 = 0 to eFm4000 = 11. The aliases below reuse 2, 0 and 1.
    /// </summary>
    public enum ControllerType
    {
        EC1000,
        EC1000_20Bit,
        SMC,
        ControllerType_MT918,
        RTC5,
        RTC6,
        XY2_100,
        XY2_100_IR,
        XY2_100_D,
        dmc,
        eFm3000,
        eFm4000,

        // The job encoder's names: the EC10K is the SMC (24-bit samples), the EC1000 PLUS the
        // 20-bit EC1000 (32-bit points).
        SMC_CONTROLLER_TYPE_EC10K = SMC,
        SMC_CONTROLLER_TYPE_EC1000 = EC1000,
        SMC_CONTROLLER_TYPE_EC1000_PLUS = EC1000_20Bit,
    }

    /// <summary>The priorities for communication messages.</summary>
    public enum PriorityIDs
    {
        /// <summary>
        /// Apart from Unknown, the priorities form an unbroken run from 1111 to 1146.
        /// </summary>
        Unknown = -1,
        Abort = 1111,
        Alive = 1112,
        Adjust = 1113,
        Run = 1114,
        Update = 1115,
        Suspend = 1116,
        Resume = 1117,
        Registers = 1118,
        Interlocks = 1119,
        Offsets = 1120,
        Transform = 1121,
        Restart = 1122,
        StopCurrentSequence = 1123,
        StopAllSequences = 1124,
        Flush = 1125,
        RTTransform2D = 1126,
        Licenses = 1127,
        LicenseFile = 1128,
        DigitalInputs = 1129,
        SendCommand = 1130,
        ExecuteJob = 1131,
        InterlocksPolarity = 1132,
        DFMHome = 1133,
        DFMSetPos = 1134,
        DataRequest = 1135,
        RTTransformMatrix = 1136,
        GetCalFactors = 1137,
        SetCalFactors = 1138,
        SyncFileSystem = 1139,
        StartLogging = 1140,
        StopLogging = 1141,
        LIIMessage = 1142,
        HsciProbeMsg = 1143,
        PowerScale = 1144,
        WriteDigital = 1145,
        SetSMCTime = 1146,

        // The session's names for the same priorities (requests and the replies they wait for).
        License = Licenses,
        Cal_Factors = GetCalFactors,
        LII_Message = LIIMessage,
        LIIMessageReader = LIIMessage,
        SetInterlocksPolarity = InterlocksPolarity,
        SetAllDigitalInputsToEstop = DigitalInputs,
        DataRequestResult = DataRequest,
    }

    /// <summary>
    /// Implementers load their state from XML passed either as a whole string or through a
    /// StreamReader.
    /// </summary>
    public interface IBaseXmlReader
    {
        string Type { get; }
        void FromXML(string pstrData);
        void FromXML(System.IO.StreamReader poData);
    }

    /// <summary>
    /// Each XML output comes in two forms: one returns a string and the other writes into a
    /// caller-supplied XmlTextWriter. The uint indent cannot be negative.
    /// </summary>
    public interface IBaseXmlWriter
    {
        string ToXML();
        string ToXML(uint puiTabIndent);
        string ToXMLHeader();
        string ToXMLFooter();

        void ToXML(System.Xml.XmlTextWriter poWrite, uint puiTabIndent);
        void ToXMLHeader(System.Xml.XmlTextWriter poWrite);
        void ToXMLFooter(System.Xml.XmlTextWriter poWrite);
    }
    /// <summary>
    /// Implementers produce their contents as a byte array.
    /// </summary>
    public interface IByteData
    {
        byte[] ToBytes();
    }

    public enum LIIErrorMessage
    {
        /// <summary>
        /// SUCCESS and NO_ERROR are both 0, and the error codes run from 0 to 24 without gaps.
        /// </summary>
        L2MSG_SUCCESS = 0,
        L2MSG_NO_ERROR = 0,
        L2MSG_IN_PROCESS_MSG_TYPE = 1,
        L2MSG_INVALID_MSG_TYPE = 2,
        L2MSG_INVALID_DESTINATION = 3,
        L2MSG_INVALID_FUNCTION_TYPE = 4,
        L2MSG_INVALID_SUB_FUNCTION = 5,
        L2MSG_INVALID_MSG_LENGTH = 6,
        L2MSG_INVALID_STRUCT_REVISION = 7,
        L2MSG_INVALID_STRUCT_LENGTH = 8,
        L2MSG_INVALID_MSG_PARAMETER = 9,
        L2MSG_DSP_COM_FAILED = 10,
        L2MSG_DSP_COM_TIMEOUT = 11,
        L2MSG_DSP_COM_BAD_COMMAND = 12,
        L2MSG_DSP_COM_EARLY_WR_CMPL = 13,
        L2MSG_DSP_COM_NO_SYNC = 14,
        L2MSG_INVALID_ADDRESS = 15,
        L2MSG_FLASH_ERASE_ERROR = 16,
        L2MSG_FLASH_WRITE_ERROR = 17,
        L2MSG_FLASH_NO_DATA = 18,
        L2MSG_FLASH_READ_ERROR = 19,
        L2MSG_RESET_SERVO_FAILED = 20,
        L2MSG_GSB_COM_FAILED = 21,
        L2MSG_GSB_COM_TIMEOUT = 22,
        L2MSG_GSB_COM_BAD_COMMAND = 23,
        L2MSG_INVALID_TABLE_ENTRY = 24,

        // DSP Addresses
        L2MSG_DSP_ADDR_TABLE_BASE = 0x0B8000,
        /// <summary>
        /// These table numbers share values with error codes: 0x07 is 7, like
        /// INVALID_STRUCT_REVISION, and 0x12 is 18, like FLASH_NO_DATA. A bare value cast to this
        /// enum can therefore print either name, and the message context has to say which set it
        /// belongs to.
        /// </summary>
        L2MSG_DSP_ADDR_TABLE_CONTROL = 0x07,
        L2MSG_DSP_ADDR_TABLE_ENCODER = 0x09,
        L2MSG_DSP_ADDR_TABLE_SYSTEM = 0x0A,
        L2MSG_DSP_ADDR_TABLE_DRIVER = 0x0B,
        L2MSG_DSP_ADDR_TABLE_ENCODER_STATE = 0x12,
        L2MSG_DSP_ADDR_TABLE_TEMP_ESTIM = 0x1F,

        // FLASH offsets
        L2FLASH_TUNEMASTER_ADDR = 0x050000,
        L2FLASH_SERNO_ADDR = 0x060000,
        L2FLASH_DSP_PROG_ADDR = 0x070000,
        L2FLASH_DOMAIN_ADDR = 0x080000,
        L2FLASH_PROBES_ADDR = 0x090000,
        L2FLASH_ENCODER_ADDR = 0x0A0000,
        L2FLASH_SYSTEM_ADDR = 0x0B0000,
        L2FLASH_DRIVER_ADDR = 0x0C0000,
        L2FLASH_TUNE_ADDR = 0x0D0000,
        L2FLASH_RESERVED_ADDR = 0x0E0000,
        L2FLASH_NAME_ADDR = 0x0F0000
    }
    /// <summary>
    /// Implicit members count on from the member above them, and each explicit value restarts that
    /// count. TUNE follows CONFIG_ARRAY = 2 and becomes 3, the same as CONTROLLER = 3. Likewise
    /// SAVE_TUNE lands on 18, the same as SAVE_CONTROL.
    /// </summary>
    public enum LIIMessageFunctionId
    {
        L2MSG_NULL = 0,
        L2MSG_BOARD_PROBE_CONFIG = 1,
        L2MSG_CONFIG_ARRAY,
        L2MSG_TUNE,
        L2MSG_CONTROLLER = 3,
        L2MSG_SYSTEM,
        L2MSG_PROBES_AVAILABLE,
        L2MSG_DRIVER,
        L2MSG_GET_AVAILABLE_DEVICES,
        L2MSG_BRIDGE_PROBE_TRIGGER,
        L2MSG_BRIDGE_PROBE_CONFIG,
        L2MSG_DATA_CONFIG,
        L2MSG_GALVO_FLASH,
        L2MSG_STATUS,
        L2MSG_CONTINUE,
        L2MSG_ENCODER_STRUCT,
        L2MSG_ANALOG_STRUCT,
        L2MSG_DSP_TABLE_VARIABLE,
        L2MSG_SET_MOTOR_STATE,
        L2MSG_SAVE_TUNE,
        L2MSG_SAVE_CONTROL = 18,
        L2MSG_SAVE_SYSTEM,
        L2MSG_SAVE_ENCODER,
        L2MSG_SAVE_DRIVER,
        L2MSG_SAVE_PROBES,
        /// <summary>
        /// The explicit values here reorder the count. SAVE_TUNEMASTER is 27, while SAVE_DOMAIN is
        /// 24, making SAVE_DSP 25 and SAVE_NIOS 26. SAVE_FPGA is 28 and VERSION is 23, then NAME =
        /// 29 starts the run that ends at SAVE_TEMP_PARAM = 45.
        /// </summary>
        L2MSG_SAVE_TUNEMASTER = 27,
        L2MSG_SAVE_DOMAIN = 24,
        L2MSG_SAVE_DSP,
        L2MSG_SAVE_NIOS,
        L2MSG_SAVE_FPGA = 28,
        L2MSG_VERSION = 23,
        L2MSG_NAME = 29,
        L2MSG_CMD_CHAN,
        L2MSG_FACTORY_ENCODER,
        L2MSG_MOF_CONFIG,
        L2MSG_MOF_STATUS,
        L2MSG_LCC_STATUS,
        L2MSG_SERVO_PARAMS,
        L2MSG_SERNO_STRING,
        L2MSG_TUNE_SELECTION,
        L2MSG_WAIT_CONFIG,
        L2MSG_LASER_CONTROL,
        L2MSG_USER_DATA,
        L2MSG_BOARD_SING_PROBE_CONFIG,
        L2MSG_AXIS_AVAILABLE,
        L2MSG_DSP_ERROR,
        L2MSG_TEMP_PARAM,
        L2MSG_SAVE_TEMP_PARAM
    }
    public enum LIIMessageType
    {
        /// <summary>
        /// Runs in declaration order from 0 for L2MSG_NULL_TYPE to 15 for L2MSG_RESTART_DSP.
        /// </summary>
        L2MSG_NULL_TYPE = 0,
        L2MSG_READ_NIOS,
        L2MSG_WRITE_NIOS,
        L2MSG_READ_DSP,
        L2MSG_WRITE_DSP,
        L2MSG_READ_FLASH,
        L2MSG_WRITE_FLASH,
        L2MSG_ERASE_FLASH,
        L2MSG_READ_FUNCTION,
        L2MSG_WRITE_FUNCTION,
        L2MSG_READ_BRIDGE,
        L2MSG_WRITE_BRIDGE,
        L2MSG_READ_CONTINUATION,
        L2MSG_WRITE_CONTINUATION,
        L2MSG_SHUTDOWN,
        L2MSG_RESTART_DSP
    }
    public enum LaserModulationSyncSrc
    {
        Int = 0,
        Ext = 1
    }
    public enum LaserModulationType
    {
        Sync = 0,
        Async = 1,
    }
    public enum MarkerType
    {
        CyclePercent,
        ObjectPercent,
    }
    public enum MecFPGARegister
    {
        /// <summary>
        /// Named registers run from 0 to 43 without gaps. MecReg_ILLEGAL (-1), MecReg_LAST (44) and
        /// MecReg_ALL (45) sit outside that run.
        /// </summary>
        MecReg_ILLEGAL = -1,
        MecReg_CMDFIFO = 0,
        MecReg_CONFIG = 1,
        MecReg_CONTROL = 2,
        MecReg_STATUS = 3,
        MecReg_INTR2FPGACS = 4,
        MecReg_INTR2FPGACOM = 5,
        MecReg_INTR2FPGADATA = 6,
        MecReg_GALVOSTATUS = 7,
        MecReg_INTR2ARMCS = 8,
        MecReg_INTR2ARMCOM1 = 9,
        MecReg_HSCISTATUS = 10,
        MecReg_INTR2ARMREPLY1 = 11,
        MecReg_INTR2ARMCOM2 = 12,
        MecReg_INTR2ARMDATA2 = 13,
        MecReg_INTR2ARMREPLY2 = 14,
        MecReg_MOTFFREQUENCY = 15,
        MecReg_CURRENTCMD = 16,
        MecReg_CURRENTCMDCOUNT = 17,
        MecReg_CURRENTSERVO = 18,
        MecReg_CURRENTDACX = 19,
        MecReg_CURRENTDACY = 20,
        MecReg_CURRENTDACZ = 21,
        MecReg_CURRENTT1DAC = 22,
        MecReg_CURRENTT2DAC = 23,
        MecReg_CURRENTXY2CTRL = 24,
        MecReg_CURRENTXY2CHAN1 = 25,
        MecReg_CURRENTXY2CHAN2 = 26,
        MecReg_CURRENTXY2CHAN3 = 27,
        MecReg_CURRENTXY2STAT = 28,
        MecReg_CURRENTLSRCTRL = 29,
        MecReg_CURRENTLSRPOWER = 30,
        MecReg_CURRENTLSRFREQ = 31,
        MecReg_CURRENTMOTF0 = 32,
        MecReg_CURRENTDIO = 33,
        MecReg_CURRENTMOTF1 = 34,
        MecReg_CURRENTTIMESTAMP = 35,
        MecReg_FPGASYNC = 36,
        MecReg_FPGAECHO = 37,
        MecReg_CURRENTVECTX = 38,
        MecReg_CURRENTVECTY = 39,
        MecReg_CURRENTVECTZ = 40,
        MecReg_AUXSPIANAIN = 41,
        MecReg_AUXSPIDIGIO = 42,
        MecReg_MISSEDCOUNT = 43,
        MecReg_LAST = 44,
        MecReg_ALL = 45,
    }

    /// <summary>
    /// Every field starts at byte 0 or byte 2 of one 4-byte block, so writing one field changes how
    /// the others read. On a little-endian machine, setting fltValue = 1.0f gives uintValue
    /// 0x3F800000, usHiValue 0x3F80 and usLowValue 0. Setting intValue = -1 gives usLowValue 0xFFFF
    /// and sLowValue -1.
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct NumberUnion
    {
        /// <summary>Signed integer value</summary>
        [FieldOffset(0)]
        public int intValue;

        /// <summary>Unsigned integer value</summary>
        [FieldOffset(0)]
        public uint uintValue;

        /// <summary>Floating point value</summary>
        [FieldOffset(0)]
        public float fltValue;

        // Low & Hi values in an UNSIGNED Integer.  This makes it easier to do bit manipulations.
        [FieldOffset(0)]
        public System.Int16 sLowValue;
        [FieldOffset(0)]
        public ushort usLowValue;
        /// <summary>
        /// The Hi fields read bytes 2 and 3, which hold the top 16 bits only on a little-endian
        /// machine.
        /// </summary>
        [FieldOffset(2)]
        public System.Int16 sHiValue;
        [FieldOffset(2)]
        public ushort usHiValue;
    }
    [System.Runtime.InteropServices.ComVisible(false)]
    public enum ServerEvents
    {
        /// <summary>
        /// Apart from BufferFull (8001) and Error (0xA678), the codes lie between Start = 9000 and
        /// End = 10999. Listing members out of numeric order has no effect, since each one carries
        /// an explicit value.
        /// </summary>
        BufferFull = 8001,
        Start = 9000,
        ProcessAbort = 9001,
        FifoEmptyTimeout = 9002,
        EventTimeout = 9003,
        BadOpcode = 9004,
        FirmwareBug = 9005,
        WriteDigitalBad = 9006,
        SetLaserPowerBad = 9007,
        SetCorrectionTableBad = 9008,
        SetLaserPulseBad = 9009,
        WaitForIOBad = 9010,
        WaitForIOTimeout = 9011,
        SetLaserStandbyBad = 9012,
        CPLDTimeout = 9013,
        LaserActiveTimeout = 9014,
        ServoFault = 9020,
        Interlock = 9021,
        SetMblazeRegBad = 9101,
        GetMblazeRegBad = 9102,
        Error = 0xA678,
        SetDACValueBad = 9103,
        GetCorrectionTableBad = 9104,
        End = 10999
    }

    /// <summary>
    /// Specifies the wobble mode of the system
    /// </summary>
    public enum WobbleMode
    {
        ConstantFluence = 0,    //CONST_FLUENCE - Constant Fluence with respect to marking distance
        ConstantLinearSpeed,    //CONST_LINSPEED - Constant Linear Speed with respect to marking distance
        ConstantPeriod,         //CONST_PERIOD - Constant Period with respect to marking distance
        /// <summary>
        /// Takes the value 3. The SMC_ aliases below reuse only 0 to 2, so this mode has no SMC_
        /// name.
        /// </summary>
        WOBBLE_OFF,

        SMC_OBSOLETE_WOBBLE_MODE_CONSTANT_FLUENCE = ConstantFluence,
        SMC_WOBBLE_MODE_CONSTANT_LINEAR_SPEED = ConstantLinearSpeed,
        SMC_WOBBLE_MODE_CONSTANT_PERIOD = ConstantPeriod,
    }

    public enum WobblePattern
    {
        Circle = 0, /* Circular Wobble with uniform transition */
        Triangle,   /* Triangular Wobble with uniform transition */
        Sine,       /* Sine Wave Wobble with uniform transition */
        /// <summary>
        /// Takes the value 3, after Circle 0, Triangle 1 and Sine 2.
        /// </summary>
        LssLin,
    }
    public enum XY2AddressingMode
    {
        Normal = 0,
        Enhanced
    }
    public enum XY2StatusTimingType
    {
        Late = 0,
        Early
    }
}
