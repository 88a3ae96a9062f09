using LorneLor.CommonLib.General;

namespace LorneLor.CommonLib.Protocol
{
    /// <summary>
    /// Fixed data (configuration files) the session requests by type; the numbers are the data
    /// types of the stream (DataTypes) that requestFixedData switches on.
    /// </summary>
    public enum FixedDataType
    {
        FDT_DeviceInfo = (int)DataTypes.SysInfo,
        FDT_LensType = (int)DataTypes.LensConfig,
        FDT_ControlConfig = (int)DataTypes.ControlConfig,
        FDT_Laserflags = (int)DataTypes.LaserConfig,
        FDT_AdminData = (int)DataTypes.AdminConfig,
        FDT_SyncMaster = (int)DataTypes.SyncMasterConfig,
        FDT_Polygon = (int)DataTypes.PolygonConfig,
        FDT_CorrectionTable = (int)DataTypes.CorrTable,
        FDT_UserConfig = (int)DataTypes.UserConfig,
        FDT_PerformanceMatrixConfig = (int)DataTypes.PerformanceMatrix,
        FDT_Interlock = (int)DataTypes.InterlockConfig,
        FDT_ServoDataArray = (int)DataTypes.ServoConfig,
        FDT_ScanPack = (int)DataTypes.ScanPackConfig,
        FDT_Motion = (int)DataTypes.MotionConfig,

        // The controller config that names the default correction file, and that file.
        DereferenceNameFile = FDT_ControlConfig,
        CorrectionFile = FDT_CorrectionTable,
    }

    /// <summary>
    /// Opcodes of the data channel's stream packets: job data and correction tables go under
    /// their data types; command data carries one command word, such as the parameter command.
    /// </summary>
    public enum ProtocolOpCodes
    {
        OPCODE_CMD_DATA,
        OPCODE_PARAM_CMD,
        OPCODE_JOB_DATA = (int)DataTypes.Job,
        OPCODE_DYN_CORR_SETTABLE = (int)DataTypes.CorrTable,
    }

    /// <summary>Command words sent in command data or as priority IDs.</summary>
    public static class CmdOpCodes
    {
        public enum Constants
        {
            SET_DYN_CORR_HEAD_OFFSETS_OPCODE,
            WRITE_MARKJUMP_CALFACTORS_OPCODE = (int)PriorityIDs.SetCalFactors,
        }
    }

    /// <summary>Results of the session's commands, on the scale of ErrorCodes.</summary>
    public enum cmdError : uint
    {
        cmdOk = ErrorCodes.Success,
        cmdXmlError = ErrorCodes.Error_DataUnknown,
        cmdTimedOut = ErrorCodes.Error_Timeout,
    }

    /// <summary>General results of the session (files, replies), on the scale of ErrorCodes.</summary>
    public enum RenbetixGeneralStatus : uint
    {
        OK = ErrorCodes.Success,
        ERR_InvalidArgument = ErrorCodes.Error_InvalidParameter,
        ERR_NotInitialized = ErrorCodes.Error_DataNotFound,
        ERR_FileInvalidPath = ErrorCodes.Error_PathNotFound,
        ERR_FileOpenFailed = ErrorCodes.Error_Access,
        ERR_ServiceDataInvalid = ErrorCodes.Error_DataUnknown,
        ERR_FileAlreadyExists = ErrorCodes.Error_DataExists,
        ERR_IOFailure = ErrorCodes.Error_SocketException,
    }

    /// <summary>
    /// Execution events a controller application event (0x5040) carries in its high word: the
    /// server events from a job abort (9001) to the end of their range.
    /// </summary>
    public enum RenbetixExecutionStatus
    {
        JOB_ABKILL = (int)ServerEvents.ProcessAbort,
        MARK_ERROR = (int)ServerEvents.End,
    }

    /// <summary>FPGA versions the job encoder tests for.</summary>
    public enum SMCVersion
    {
        SMC_VERSION_END_LUDDITE,
        SMC_VERSION_EC10K_1_5,
    }

    /// <summary>Opcodes of the alive channel's packets.</summary>
    public enum eAtProtocolCode
    {
        ALIVE = (int)DataTypes.Alive,
    }
}
